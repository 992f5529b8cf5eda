using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Represents the Field MDP Transform element. Used only in signature reference.
	/// Based on PDF 1.7 specification section 12.8 (Digital Signatures).
	/// </summary>
	public class FieldMDPTransformParametersElement : TransformParametersElement
	{
		/// <summary>
		/// Creates a new element.
		/// </summary>
		public FieldMDPTransformParametersElement()
			: base()
		{
		}

		/// <summary>
		/// Creates a new element.
		/// </summary>
		/// <param name="atom">The atom to assign to the new element.</param>
		/// <param name="host">The object containing the atom.</param>
		public FieldMDPTransformParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			// Throws when assignment fails, so the caller never gets a half-built element.
			if (!this.Assign(atom, host))
				throw new System.ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Creates a new element.
		/// </summary>
		/// <param name="obj">The indirect object that is to hold the new element.</param>
		public FieldMDPTransformParametersElement(IndirectObject obj)
			: this()
		{
			if (!this.Assign(obj))
				throw new System.ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Creates a new element with the same host as the specified relation.
		/// </summary>
		/// <param name="relation">The element that is the creation relation.</param>
		/// <param name="options">Creation options.</param>
		public FieldMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			// Only the host of the relation is used for creation.
			this.Create(relation.Host);
		}

		/// <summary>
		/// Clones the object.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return Clone<FieldMDPTransformParametersElement>(this, Indirect);
		}

        #region Required Entries

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // These two names are added to the entries required by the base class.
            entries.AddRange(new string[] { am.bkh(-420744002), am.bkh(-420792778) });
        }

        #endregion

        #region Dependent Data

        /// <summary>
        /// Identifies the PDF specification version in which a given entry (property) is supported.
        /// </summary>
        /// <param name="entry">The entry (property).</param>
        /// <returns>The required version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            // Entries known to the base class keep the base version; zero means the entry is not
            // known here.
            if (result != 0) return result;
            if (entry == am.bkh(-420760090)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420744002)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420792778)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420746856)) result = PDFVersion.PDF10;
            return result;
        }



        /// <summary>
        /// Validates the integrity of this document object.
        /// </summary>
        /// <param name="validation">The object describing the validation to be performed.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;

                base.Validate(validation);

                this.ValidationContext = validation;

                validation.Start(am.bkh(-420760090));
                // R: required; constrained name
                string s1 = this.EntryType;
                // A missing Type is not reported; only a wrong value is.
                if (s1 != am.bkh(-420791161) && s1 != null) validation.ReportIncorrectEntryValue(s1);

                validation.Start(am.bkh(-420744002));
                // R: required; constrained name
                string s2 = this.EntryAction;
                // A missing Action is reported as missing and then passes the value check, so it
                // is reported once.
                if (s2 == null) validation.ReportMissingRequiredEntry();
                if (s2 != am.bkh(-420792471) && s2 != am.bkh(-420792473) && s2 != am.bkh(-420792495) && s2 != null) validation.ReportIncorrectEntryValue(s2);

                validation.Start(am.bkh(-420792778));
                // R: required; array [sorted is not checked]; text strings
                IList<string> c1 = this.EntryFields;
                if (c1 != null)
                {
                    int c = c1.Count;
                    try
                    {
                        // The context is always cleared in the finally block, even when reading an
                        // item throws.
                        this.mEntryFields.ValidationContext = this.ValidationContext;
                        for (int n1 = 0; n1 < c; n1++)
                        {
                            // Items are read but never checked.
                            string s3 = c1[n1];
                        }
                    }
                    finally
                    {
                        this.mEntryFields.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420746856));
                // R: optional; constrained name
                string s4 = this.EntryV;
                // The optional entry may be missing; only a present name outside the two accepted
                // ones is reported.
                if (s4 != am.bkh(-420791063) && s4 != am.bkh(-420757951) && s4 != null) validation.ReportIncorrectEntryValue(s4);

            }
            catch (Exception exc)
            {
                validation.ReportException(this, exc);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Domain Entries

        /// <summary>
        /// Required, constrained name.
        /// </summary>
        public string EntryAction
        {
            get { return this.GetName(am.bkh(-420744002)); }
            set { this.SetName(am.bkh(-420744002), value); }
        }

        /// <summary>
        /// Required, array; sorted; text strings.
        /// </summary>
        public IList<string> EntryFields
        {
            get
            {
                if (this.mEntryFields == null) this.mEntryFields = this.GetAtomicArrayElement<string>(am.bkh(-420792778), false, AtomicTypes.Strings);
                return this.mEntryFields;
            }
            // The cached array is passed in and replaced by the returned wrapper.
            set { this.mEntryFields = this.SetAtomicArrayElement<string>(am.bkh(-420792778), AtomicTypes.Strings, mEntryFields, value); }
        }

        /// <summary>
        /// Optional, constrained name.
        /// </summary>
        public string EntryV
        {
            get { return this.GetName(am.bkh(-420746856)); }
            set { this.SetName(am.bkh(-420746856), value); }
        }

        #endregion

        #region Private Elements

#pragma warning disable 1591

		// private elements

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFields;

		#endregion

        /// <summary>
        /// Clears any cached data.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Only the fields array is cached, so it is the only thing reset here.
            this.mEntryFields = null;
        }
    }
}
