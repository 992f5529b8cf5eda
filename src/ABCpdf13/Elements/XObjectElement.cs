using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// XObjectElement represents PDF XObject stream object.
	/// </summary>
	public class XObjectElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FileSpecificationElement> mEntryAF;

		/// <summary>
		/// Creates a new XObject element.
		/// </summary>
		public XObjectElement() : base() 
		{
			// XObjects are streams, so new instances default to indirect.
			Indirect = true;
		}

        /// <summary>
        /// Creates a new instance from the atom.
        /// </summary>
        public XObjectElement(Atoms.Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(ABCMsg.I(-420744256));
        }
        /// <summary>
        /// Creates a new instance from the indirect object.
        /// </summary>
        public XObjectElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(ABCMsg.I(-420744436));
        }
        /// <summary>
        /// Create a new direct or indirect instance within the relation owner.
        /// </summary>
        /// <param name="relation">The relation owner.</param>
        /// <param name="options">Direct or indirect creation option.</param>
        public XObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
        }

        /// <summary>
        /// Create a stream object within the host context.
        /// </summary>
        protected override void Create(IndirectObject host)
        {
            // Replaces the base creation so the backing object is always a new stream in the
            // host's soup.
            Assign(new StreamObject(host.Soup));
        }
		
		/// <summary>
		/// Sets the indirect object.
		/// </summary>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) 
		{
			// Binding succeeds only when the resulting object is a stream.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		/// <summary>
		/// Clones the object.
		/// </summary>
		public override object Clone()
		{
			return (XObjectElement)Element.Clone(this, this.Indirect);
		}

		/// <summary>
		/// Gets version of the override at the mentioned entry.
		/// Only those required with version equal to 1.0 are checked.
		/// </summary>
		/// <returns>Version of the override at the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;

			// Stream dictionary keys such as length and filters are versioned by the stream rules
			// before the XObject table.
			StreamElement stream = StreamElement;
			if (stream != null) 
			{
				version = stream.GetEntryVersion(entry);
				if (version != PDFVersion.Unknown) return version;
			}

			if (entry == ABCMsg.I(-420760090))
				version = PDFVersion.PDF10;
			else if (entry == ABCMsg.I(-420743499))
				version = PDFVersion.PDF20;
			return version;
		}

		#region Validation
		/// <summary>
		/// Validates the object.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
                ValidationContext = validation;

				StreamElement dictionary = StreamElement;
				if (dictionary != null) dictionary.Validate(validation);
				// A missing stream dictionary is reported as a missing required entry.
				if (dictionary == null) validation.ReportMissingRequiredEntry();

				validation.Start(ABCMsg.I(-420760090));
				string type = EntryType;
				// An absent type is allowed; any other value than the expected name is reported.
				if (type != ABCMsg.I(-420770560) && type != null) validation.ReportIncorrectEntryValue(type);

				validation.Start(ABCMsg.I(-420743499));
				ArrayElement<FileSpecificationElement> AF = EntryAF;
				if (AF != null)
				{
					int c = AF.Count;
					// The array shares this object's validation context while its items are
					// checked and is always cleared afterwards; null items are skipped.
					try { mEntryAF.ValidationContext = ValidationContext; for (int i = 0; i < c; i++) { FileSpecificationElement e = AF[i]; if (e != null) e.Validate(validation); } }
					finally { mEntryAF.ValidationContext = null; }
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
                ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

        #region Properties
        public StreamElement StreamElement
        {
            get { return GetStreamElement(); }
        }
        public String EntryType
        {
            get
            {
                return GetName(ABCMsg.I(-420760090));
            }
            set
            {
                SetName(ABCMsg.I(-420760090), value);
            }
        }
        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get
            {
                if (mEntryAF == null)
                    mEntryAF = GetArrayElement<FileSpecificationElement>(ABCMsg.I(-420743499), false, false, false, ElementFactories.FileSpecificationFactory);
                return mEntryAF;
            }
            set
            {
                mEntryAF = SetArrayElement(ABCMsg.I(-420743499), false, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        #endregion

        #region ClearCache
		/// <summary>
		/// Clear the cache.
		/// </summary>
		public override void ClearCache() 
		{
			base.ClearCache();
			// Reset so a later read rebuilds the array from the current dictionary.
			mEntryAF = null;
		}
		#endregion
	}
}
