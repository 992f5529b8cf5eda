using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// FreeText
    /// </summary>
    public class FreeTextAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCL = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderEffectElement mEntryBE = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRD = null;
        /// <summary>
        /// More arguments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS = null;

		/// <summary>
		/// Create FreeTextAnnotation.
		/// </summary>
        public FreeTextAnnotationElement() : base()
        {
			// Free-text annotations are created as indirect objects by default; the relation
			// constructor may override this through its options.
			this.Indirect = true;
            return;
        }
		/// <summary>
		/// Construct FreeTextAnnotation from atom in ObjectHost.
		/// </summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		/// <exception cref="System.ArgumentException">FreeTextAnnotation can only be constructed from a dictionary
		/// or stream atom</exception>
		public FreeTextAnnotationElement (Atom atom, IndirectObject host) : this()
		{
			// Assign returns false unless the atom is a dictionary or stream, and the constructor
			// turns that into an ArgumentException.
			if (this.Assign (atom, host) == false)
				throw (new ArgumentException ("FreeTextAnnotation can only be constructed from a dictionary or stream atom"));
		}
		/// <summary>
		/// Create element from IndirectObject.
		/// </summary>
		/// <param name="obj">IndirectObject to use as object.</param>
		/// <exception cref="System.ArgumentException">FreeTextAnnotation can only be constructed from a dictionary
		/// or stream atom</exception>
		/// <seealso cref="IndirectObject" />
		/// <seealso cref="Element.Ref" />
		public FreeTextAnnotationElement (IndirectObject obj) : this()
		{
			if (this.Assign (obj) == false)
				throw (new ArgumentException ("FreeTextAnnotation can only be constructed from a dictionary or stream atom"));
		}
		/// <summary>
		/// Create element based on existing relation (parent) Element.
		/// </summary>
		/// <param name="relation">Parent element that should contain the new element.</param>
		/// <param name="options">Creation options.</param>
		public FreeTextAnnotationElement (Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default keeps the indirect setting made by the parameterless constructor.
			if (options == CreationOptions.Indirect)
				this.Indirect = true;

			if (options == CreationOptions.Direct)
				this.Indirect = false;

			this.Create (relation.Host);
		}
		/// <summary>
		/// Creates a clone of the instance.
		/// </summary>
		/// <returns>Clone</returns>
		/// <seealso cref="FreeTextAnnotationElement" />
		/// <seealso cref="Element.Clone" />
        public override Object Clone ()
		{
			return Element.Clone<FreeTextAnnotationElement> (this, this.Indirect);
		}
		/// <summary>
		/// Returns list of all entries required by PDF specification.
		/// </summary>
		/// <param name="entries">List of strings to concatenate entries to.</param>
		/// <seealso cref="Element.ValidateEntries" />
		/// <seealso cref="Element.ReportMissingRequiredEntry" />
        internal override void GetRequiredEntries (List<String> entries)
		{
			base.GetRequiredEntries (entries);

            // DA is added as required on top of the base markup-annotation entries.
            entries.AddRange (new string[]
		                  {
                              "Subtype",
                              "DA",    
			});
        }
		/// <summary>
		/// Returns PDF version an entry was first supported for given element.
		/// </summary>
		/// <param name="entry">Entry.</param>
		/// <returns>The version of PDF the entry was introduced or <see cref="PDFVersion.PDFAll" />.</returns>
		/// <seealso cref="Element.PDFVersion" />
		/// <seealso cref="Element.GetEntryVersion" />
        public override PDFVersion GetEntryVersion (string entry)
        {
            // A version already decided by the base class is returned unchanged.
            PDFVersion version = base.GetEntryVersion (entry);
            if (version != PDFVersion.PDFAll)
                return version;
            
            if (entry == "Subtype")
            {
                version = PDFVersion.PDF10;
            } else
            if (entry == "DA")
            {
                version = PDFVersion.PDF10;
            } else
            if (entry == "Q")
            {
				version = PDFVersion.PDF14;
            } else
            if (entry == "DS")
            {
				version = PDFVersion.PDF15;
            } else
            if (entry == "CL")
            {
				version = PDFVersion.PDF16;
            } else
            if (entry == "IT")
            {
				version = PDFVersion.PDF16;
            } else
            if (entry == "BE")
            {
				version = PDFVersion.PDF16;
            } else
            if (entry == "RD")
            {
				version = PDFVersion.PDF16;
            } else
            if (entry == "BS")
            {
				version = PDFVersion.PDF16;
            } else
            if (entry == "LE")
            {
				// The LE version depends on the current line-ending value, with 1.6 passed as the
				// base version; reading EntryLE here makes the result depend on the document's
				// content.
				version = AnnotationElement.GetLineEndingVersion (this.EntryLE, PDFVersion.PDF16);
            }

			return version;
        }
		/// <summary>
		/// Returns list of all entries required by PDF specification.
		/// </summary>
		/// <param name="validation">Validation report.</param>
		/// <seealso cref="Element.Validate" />
        public override void Validate (Validation validation)
		{
			try
			{
				if (validation.Start (this) == false)
					return;

				base.Validate (validation);
				// Set after base.Validate because the base may reset this property on its own
				// exit.
				this.ValidationContext = validation; // for small efficiency reasons we use the ValidtionContext property as a quick reference avoiding parameter boxing -- but be careful to reset it back to null on exit!

				validation.Start ("Subtype");
				string entry_Subtype = this.EntrySubtype;
				if (entry_Subtype == null)
				    validation.ReportMissingRequiredEntry ();
				// Null was already reported as missing, so only a present wrong value is reported
				// here.
				if (entry_Subtype != "FreeText" && entry_Subtype != null)
				    validation.ReportIncorrectEntryValue (entry_Subtype);
				
				validation.Start ("DA");
				String entry_DA = this.EntryDA;
				if (entry_DA == null)
				     validation.ReportMissingRequiredEntry ();

				validation.Start ("Q");
				int? entry_Q = this.EntryQ;
				// Q must lie from 0 to 2 inclusive; for example 3 or -1 is reported and 1 passes.
				if (entry_Q.HasValue && entry_Q < 0)
					validation.ReportIncorrectEntryValue (entry_Q.ToString ());
				if (entry_Q.HasValue && entry_Q > 2)
					validation.ReportIncorrectEntryValue (entry_Q.ToString ());
				
				validation.Start ("DS");
				String entry_DS = this.EntryDS;
				
				validation.Start ("CL");
				IList<double> entry_CL = this.EntryCL;
				if (entry_CL != null)
				{
					int c = entry_CL.Count;
					try
					{
						// Reading each item under this context is what reports non-numeric
						// entries; the CL array length itself is not checked.
						this.mEntryCL.ValidationContext = this.ValidationContext;
						for (int i = 0; i < c; ++i)
						{
                            double it = entry_CL [i];
						}
					}
					finally
					{
                        this.mEntryCL.ValidationContext = null;
					}
				}
			
			    // IT accepts only the three free-text intents; an absent IT is allowed.
			    validation.Start ("IT");
				string entry_IT = this.EntryIT;
				if (entry_IT != "FreeText"
					&& entry_IT != "FreeTextCallout"
					&& entry_IT != "FreeTextTypeWriter"
					&& entry_IT != null)
					this.ValidationContext?.ReportIncorrectEntryValue (entry_IT);
				
				validation.Start ("BE");
				BorderEffectElement entry_BE = this.EntryBE;
				if (entry_BE != null)
					entry_BE.Validate (validation);
				
				validation.Start ("RD");
				RectangleElement entry_RD = this.EntryRD;
				if (entry_RD != null)
					entry_RD.Validate (validation);
				
				validation.Start ("BS");
				BorderStyleElement entry_BS = this.EntryBS;
				if (entry_BS != null)
					entry_BS.Validate (validation);
				
				validation.Start ("LE");
				string entry_LE = this.EntryLE;
				// Each listed line-ending name is accepted with no further action; the length test
				// runs before the string compare, and any other non-null name is reported.
				if (entry_LE != null && entry_LE.Length == 4 && entry_LE == "None")
				{
				}
				else
				if (entry_LE != null && entry_LE.Length == 6 && entry_LE == "Square")
				{
				}
				else
				if (entry_LE != null && entry_LE.Length == 7 && entry_LE == "Diamond")
				{
				}
				else
				if (entry_LE != null && entry_LE.Length == 6 && entry_LE == "Circle")
				{
				}
				else
				if (entry_LE != null && entry_LE.Length == 10 && entry_LE == "ROpenArrow")
				{
				}
				else
				if (entry_LE != null && entry_LE.Length == 12 && entry_LE == "RClosedArrow")
				{
				}
				else
				if (entry_LE != null && entry_LE.Length == 9 && entry_LE == "OpenArrow")
				{
				}
				else
				if (entry_LE != null && entry_LE.Length == 11 && entry_LE == "ClosedArrow")
				{
				}
				else
				if (entry_LE != null && entry_LE.Length == 4 && entry_LE == "Butt")
				{
				}
				else
				if (entry_LE != null && entry_LE.Length == 5 && entry_LE == "Slash")
				{
				}
				else
				if (entry_LE != null)
					this.ValidationContext?.ReportIncorrectEntryValue (entry_LE);
			}
			catch (Exception exc)
			{
				validation.ReportException (this, exc);
			}
			finally
			{
				// Always cleared, even after an early return or an exception.
				this.ValidationContext = null;
				validation.Finish (this);
			}
		}

		/// <summary>
		/// DA
		/// </summary>
        public String EntryDA
		{
            get { return this.GetString ("DA"); }
            set { this.SetString ("DA", value); }
		}
		/// <summary>
		/// Q
		/// </summary>
        public int? EntryQ
		{
            get { return this.GetNum ("Q"); }
            set { this.SetNum ("Q", value); }
		}
		/// <summary>
		/// DS
		/// </summary>
        public String EntryDS
		{
            get { return this.GetString ("DS"); }
            set { this.SetString ("DS", value); }
		}
		/// <summary>
		/// CL
		/// </summary>
		/// <seealso cref="AtomicArrayElement{double}" />
        public IList<double> EntryCL
		{
			get
			{
				if (this.mEntryCL == null)
                    this.mEntryCL = this.GetAtomicArrayElement<double> ("CL", false, AtomicTypes.Numbers);

                return this.mEntryCL;
			}
			set
			{
                this.mEntryCL = this.SetAtomicArrayElement ("CL", AtomicTypes.Numbers, this.mEntryCL, value);
			}
		}
		/// <summary>
		/// IT
		/// </summary>
        public override String EntryIT
		{
            get { return this.GetName ("IT"); }
            set { this.SetName ("IT", value); }
		}
		/// <summary>
		/// BE
		/// </summary>
		/// <seealso cref="BorderEffectElement" />
        public BorderEffectElement EntryBE
		{
			get
			{
				if (this.mEntryBE == null)
                    this.mEntryBE = this.GetElement<BorderEffectElement> ("BE", false);

                return this.mEntryBE;
			}
			set
			{
                this.mEntryBE = this.SetElement ("BE", false, null, value);
			}
		}
		/// <summary>
		/// RD
		/// </summary>
		/// <seealso cref="RectangleElement" />
        new public RectangleElement EntryRD
		{
			// The new modifier hides the base class property, so a caller that holds this object
			// as its base type reads the base property instead.
			get
			{
				if (this.mEntryRD == null)
                    this.mEntryRD = this.GetElement<RectangleElement> ("RD", false);

                return this.mEntryRD;
			}
			set
			{
                this.mEntryRD = this.SetElement ("RD", false, null, value);
			}
		}
		/// <summary>
		/// BS
		/// </summary>
		/// <seealso cref="BorderStyleElement" />
        new public BorderStyleElement EntryBS
		{
			get
			{
				if (this.mEntryBS == null)
                    this.mEntryBS = this.GetElement<BorderStyleElement> ("BS", false);

                return this.mEntryBS;
			}
			set
			{
                this.mEntryBS = this.SetElement ("BS", false, null, value);
			}
		}
		/// <summary>
		/// LE
		/// </summary>
        public String EntryLE
		{
            get { return this.GetName ("LE"); }
            set { this.SetName ("LE", value); }
		}
		/// <summary>
		/// Clears element cache.
		/// </summary>
		/// <seealso cref="Element.ClearCache" />
        public override void ClearCache()
        {
            // Only element-typed caches are reset; DA, Q, DS, IT and LE are read directly each
            // time.
            base.ClearCache ();

            this.mEntryCL = null;
            this.mEntryBE = null;
            this.mEntryRD = null;
            this.mEntryBS = null;
        }
    }
}
