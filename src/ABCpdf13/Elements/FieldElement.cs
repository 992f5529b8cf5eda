/*
 * Wraps a PDF interactive form field dictionary and exposes its entries as typed properties. The
 * constructors and Assign accept only dictionary atoms. Object-valued entries (parent, kids,
 * value, default value, additional actions, rich value, options) are parsed on first read into
 * protected cache fields, which the setters replace and ClearCache resets. Scalar entries are read
 * from and written to the dictionary on every access. Validate checks the entries in a fixed
 * order, calling validation.Start before each key, recursing into the parent, kids, the widget
 * annotation and other related elements, and ending with validation.Finish. GetEntryVersion asks
 * the base class first, then the widget annotation, then its own key table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Represents the Field element. Used only in AcroForm.
	/// Based on PDF 1.7 specification section 12.7 (Interactive Forms).
	/// </summary>
	public class FieldElement : Element
	{
		/// <summary>
		/// Creates a new element.
		/// </summary>
		public FieldElement()
			: base()
		{
			// Every constructor chains through here, so a new field is indirect unless the
			// relation constructor's options change it afterwards.
			this.Indirect = true;
		}

		/// <summary>
		/// Creates a new element.
		/// </summary>
		/// <param name="atom">The atom to assign to the new element.</param>
		/// <param name="host">The object containing the atom.</param>
		public FieldElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails for any atom that is not a dictionary, so a wrapper around a
			// non-dictionary atom can never be constructed; the caller gets an ArgumentException
			// instead.
			if (!this.Assign(atom, host))
				throw new System.ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Creates a new element.
		/// </summary>
		/// <param name="obj">The indirect object that is to hold the new element.</param>
		public FieldElement(IndirectObject obj)
			: this()
		{
			// The same dictionary-only rule applies when wrapping a whole indirect object, through
			// whichever Assign overload the base class routes to.
			if (!this.Assign(obj))
				throw new System.ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Creates a new element with the same host as the specified relation.
		/// </summary>
		/// <param name="relation">The element that is the creation relation.</param>
		/// <param name="options">Creation options.</param>
		public FieldElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// With CreationOptions.Default neither test matches, so Indirect keeps the true value
			// set by the parameterless constructor. A null relation fails on relation.Host before
			// anything is created.
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		/// <summary>
		/// Assigns the specified element properties.
		/// </summary>
		/// <param name="atom">An element atom.</param>
		/// <param name="host">The object holding the atom.</param>
		/// <returns>True if successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed first; the dictionary test then rejects names,
			// arrays, streams and other atoms even if the base accepted them.
			return base.Assign(atom, host) && this.Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}

		/// <summary>
		/// Clones the object.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Passes the current Indirect flag, so a clone keeps the direct or indirect placement
			// of the original.
			return Clone<FieldElement>(this, Indirect);
		}

        #region Required Entries

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds the keys also used by EntryFT, EntryParent, EntryKids and EntryDA to whatever
            // the base class already listed; duplicates from the base are not removed.
            entries.AddRange(new string[] { am.bkh(-420792858), am.bkh(-420760770), am.bkh(-420772470), am.bkh(-420792561) });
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
            // A non-zero answer from the base class wins outright; zero means the base does not
            // know the key, so lookup continues.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0) return result;
            WidgetAnnotationElement annot = this.WidgetAnnotationElement;
            if (annot != null)
            {
                // The widget annotation's table is consulted before this class's own, so a key
                // known to both gets the annotation's version.
                result = annot.GetEntryVersion(entry);
                if (result != 0) return result;
            }
            // Each branch compares against a key used by one of the Entry properties below. For
            // example, the key read by EntryDS maps to PDF15 only when neither the base nor the
            // annotation returned a version. An unmatched key leaves result at zero.
            if (entry == am.bkh(-420792858)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420760770)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420772470)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420746848)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420791876)) result = PDFVersion.PDF13;
            else if (entry == am.bkh(-420805063)) result = PDFVersion.PDF13;
            else if (entry == am.bkh(-420745576)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420746856)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420792278)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420746463)) result = PDFVersion.PDF12;
            else if (entry == am.bkh(-420792561)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420792463)) result = PDFVersion.PDF10;
            else if (entry == am.bkh(-420791083)) result = PDFVersion.PDF15;
            else if (entry == am.bkh(-420792410)) result = PDFVersion.PDF15;
            else if (entry == am.bkh(-420758183)) result = PDFVersion.PDF14;
            else if (entry == am.bkh(-420792572)) result = PDFVersion.PDF10;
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
                // Returning here still runs the finally block, so Finish is called and
                // ValidationContext cleared even when the validation declines to process this
                // element.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                // Set after base validation and cleared in finally; the array loops below copy it
                // onto the kids and options arrays while their items are validated.
                this.ValidationContext = validation;

                WidgetAnnotationElement annot = this.WidgetAnnotationElement;
                // The widget annotation is validated before any field entry, so its reports come
                // first for this element.
                if (annot != null) annot.Validate(validation);

                validation.Start(am.bkh(-420792858));
                // R: optional with conditions; constrained name; inheritable
                string s1 = this.EntryFT;
                // Only four names or an absent entry pass. Any other name is reported with its
                // text as the incorrect value.
                if (s1 != am.bkh(-420792876) && s1 != am.bkh(-420792865) && s1 != am.bkh(-420792894) && s1 != am.bkh(-420794285) && s1 != null) validation.ReportIncorrectEntryValue(s1);

                validation.Start(am.bkh(-420760770));
                // R: optional; dictionary
                FieldElement x1 = this.EntryParent;
                // Validating the parent re-enters this method on another FieldElement, whose own
                // Start and Finish bracket its reports.
                if (x1 != null) x1.Validate(validation);

                validation.Start(am.bkh(-420772470));
                // R: optional; array; indirect references
                ArrayElement<FieldElement> AKids = this.EntryKids;
                if (AKids != null)
                {
                    // AKids and mEntryKids refer to the same array here, because the getter stored
                    // it in the cache before returning it.
                    int c = AKids.Count;
                    try
                    {
                        // The context is cleared in finally, so an exception from one kid does not
                        // leave the array holding a stale validation.
                        this.mEntryKids.ValidationContext = this.ValidationContext;
                        for (int n1 = 0; n1 < c; n1++)
                        {
                            FieldElement x2 = AKids[n1];
                            if (x2 != null) x2.Validate(validation);
                        }
                    }
                    finally
                    {
                        this.mEntryKids.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420746848));
                // R: optional; text string
                string s2 = this.EntryT;

                validation.Start(am.bkh(-420791876));
                // R: optional; text string
                string s3 = this.EntryTU;

                validation.Start(am.bkh(-420805063));
                // R: optional; text string; inheritable
                string s4 = this.EntryTM;

                validation.Start(am.bkh(-420745576));
                // R: optional; number; inheritable
                int? i1 = this.EntryFf;

                validation.Start(am.bkh(-420746856));
                // R: optional; any; see spec
                Element x3 = this.EntryV;
                // A name value is accepted as it stands; its text is read but no set of allowed
                // names is checked here.
                if (x3 != null && x3.Atom is WebAlvetor.ABCpdf13.Atoms.NameAtom)
                {
                    string s5 = ((NameAtom)x3.Atom).Text;
                }
                // The generic-definition test matches AtomicArrayElement of any item type, and the
                // as-cast then keeps only string lists, so other item types skip the per-item
                // read.
                if (x3 != null && x3.GetType().IsGenericType && x3.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
                {
                    IList<string> c1 = x3 as IList<string>;
                    if (c1 != null)
                    {
                        int c = c1.Count;
                        for (int n1 = 0; n1 < c; n1++)
                        {
                            string s5 = c1[n1];
                        }
                    }
                }
                // Every non-null value, whatever its kind, gets its own Validate call after the
                // kind-specific reads.
                if (x3 != null) x3.Validate(validation);

                validation.Start(am.bkh(-420792278));
                // R: optional; any; inheritable
                Element x4 = this.EntryDV;
                // The default value goes through the same three steps as the value entry above:
                // name read, string list read, then element validation.
                if (x4 != null && x4.Atom is WebAlvetor.ABCpdf13.Atoms.NameAtom)
                {
                    string s5 = ((NameAtom)x4.Atom).Text;
                }
                if (x4 != null && x4.GetType().IsGenericType && x4.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
                {
                    IList<string> c1 = x4 as IList<string>;
                    if (c1 != null)
                    {
                        int c = c1.Count;
                        for (int n1 = 0; n1 < c; n1++)
                        {
                            string s5 = c1[n1];
                        }
                    }
                }
                if (x4 != null) x4.Validate(validation);

                validation.Start(am.bkh(-420746463));
                // R: optional; dictionary
                FormFieldAdditionalActionsElement x5 = this.EntryAA;
                // Reading EntryAA may assign SomeEntriesOK on the actions element before it
                // validates itself.
                if (x5 != null) x5.Validate(validation);

                validation.Start(am.bkh(-420792561));
                // R: optional; string [should contain valid operators - not checked]; inheritable
                string s6 = this.EntryDA;

                validation.Start(am.bkh(-420792463));
                // R: optional; integer [should be 0,1,2]; inheritable
                int? i2 = this.EntryQ;
                // Comparisons on a null int? are false, so an absent entry reports nothing. A
                // stored 3 fails the second test and reports "3"; -1 fails the first and reports
                // "-1".
                if (i2 < 0) validation.ReportIncorrectEntryValue(i2.ToString());
                if (i2 > 2) validation.ReportIncorrectEntryValue(i2.ToString());

                validation.Start(am.bkh(-420791083));
                // R: optional; text string
                string s7 = this.EntryDS;

                validation.Start(am.bkh(-420792410));
                // R: optional; retrieve as either text string or text stream; used if supported
                Element r = this.EntryRV;
                // A string-valued rich value only has its text read; a stream value is validated
                // by the call below.
                if (r != null && r.Atom is WebAlvetor.ABCpdf13.Atoms.StringAtom)
                {
                    string s8 = ((StringAtom)r.Atom).Text;
                }
                if (r != null) r.Validate(validation);

                validation.Start(am.bkh(-420758183));
                // R: optional; indirect reference array of strings or text streams; sorted [always sorts elements where possible, so not checked]
                ArrayElement<Element> ARef = this.EntryOpt;
                if (ARef != null)
                {
                    int c = ARef.Count;
                    try
                    {
                        // As with the kids, the options array carries this element's context only
                        // while its items are validated and loses it in finally, even on an
                        // exception.
                        this.mEntryOpt.ValidationContext = this.ValidationContext;
                        for (int n1 = 0; n1 < c; n1++)
                        {
                            Element x6 = ARef[n1];
                            if (x6 != null) x6.Validate(validation);
                        }
                    }
                    finally
                    {
                        this.mEntryOpt.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420792572));
                // R: optional; integer [should be positive]
                int? i3 = this.EntryMaxLen;

            }
            catch (Exception exc)
            {
                // An exception is recorded against this field instead of propagating. It stops the
                // remaining entry checks for this field, but the caller's validation carries on.
                validation.ReportException(this, exc);
            }
            finally
            {
                this.ValidationContext = null;
                // Finish runs on every path out of the try, including the early return and the
                // exception path, so Start and Finish calls on the element stay paired.
                validation.Finish(this);
            }
        }

        #endregion

        #region Domain Entries

        /// <summary>
        /// Gets the associated widget annotation. Can be null for a directly referenced field.
        /// </summary>
        public WidgetAnnotationElement WidgetAnnotationElement { get { return this.GetWidgetElement(); } }

        /// <summary>
        /// Required, inheritable, constrained "Name". Getter constrained "Name". Setter unconstrained "String".
        /// </summary>
        public string EntryFT
        {
            // Not cached, so every read goes back to the dictionary and sees changes made
            // elsewhere.
            get { return this.GetName(am.bkh(-420792858)); }
            set { this.SetName(am.bkh(-420792858), value); }
        }

        /// <summary>
        /// Optional, indirect reference.
        /// </summary>
        public FieldElement EntryParent
        {
            get
            {
                // Parsed once and then served from mEntryParent until the setter or ClearCache
                // replaces it. The setter stores whatever SetElement returns, not necessarily the
                // value passed in.
                if (this.mEntryParent == null) this.mEntryParent = this.GetElement<FieldElement>(am.bkh(-420760770), false, ElementFactories.FieldElementFromAtom);
                return this.mEntryParent;
            }
            set { this.mEntryParent = this.SetElement<FieldElement>(am.bkh(-420760770), false, ElementFactories.FieldElementFromAtom, value); }
        }

        /// <summary>
        /// Optional, dependent, indirect referenced array of indirect referenced dicts.
        /// </summary>
        public ArrayElement<FieldElement> EntryKids
        {
            get
            {
                // The kids array is cached the same way. Validate relies on this cache being
                // filled by the getter before it sets the array's ValidationContext.
                if (this.mEntryKids == null) this.mEntryKids = this.GetArrayElement<FieldElement>(am.bkh(-420772470), true, false, false, ElementFactories.FieldElementFromAtom);
                return this.mEntryKids;
            }
            set { this.mEntryKids = this.SetArrayElement<FieldElement>(am.bkh(-420772470), true, false, false, ElementFactories.FieldElementFromAtom, value); }
        }

        /// <summary>
        /// Optional, indirect text string.
        /// </summary>
        public string EntryT
        {
            get { return this.GetString(am.bkh(-420746848)); }
            set { this.SetString(am.bkh(-420746848), value); }
        }

        /// <summary>
        /// Optional, indirect text string.
        /// </summary>
        public string EntryTU
        {
            get { return this.GetString(am.bkh(-420791876)); }
            set { this.SetString(am.bkh(-420791876), value); }
        }

        /// <summary>
        /// Optional, inheritable, indirect text string.
        /// </summary>
        public string EntryTM
        {
            get { return this.GetString(am.bkh(-420805063)); }
            set { this.SetString(am.bkh(-420805063), value); }
        }

        /// <summary>
        /// Optional, inheritable, indirect number.
        /// </summary>
        public int? EntryFf
        {
            // Returns null when the entry is absent. Values pass through GetNum and SetNum without
            // range checks here.
            get { return this.GetNum(am.bkh(-420745576)); }
            set { this.SetNum(am.bkh(-420745576), value); }
        }

        /// <summary>
        /// Optional, indirect, any (depends on the FT value).
        /// </summary>
        public Element EntryV
        {
            get
            {
                if (this.mEntryV == null)
                {
                    // The raw atom may be a reference. Resolve follows it, so the type tests below
                    // look at the target while the name case still wraps the raw atom.
                    Atom atom = this.DictAtom[am.bkh(-420746856)];
                    Atom val = this.Host.Resolve(atom);
                    if (val != null)
                    {
                        // The first matching test wins. For example, a single string value becomes
                        // an atomic string array, and a dictionary containing any one of three
                        // keys becomes a SignatureElement.
                        if (val is NameAtom)
                        {
                            this.mEntryV = new Element(atom, this.Host);
                        }
                        else if (val is ArrayAtom || val is StringAtom)
                        {
                            this.mEntryV = this.GetAtomicArrayElement<string>(am.bkh(-420746856), true, AtomicTypes.Strings);
                        }
                        else if (val is NullAtom)
                        {
                            // A stored null leaves the cache empty, so each later read resolves
                            // the entry again and returns null.
                            this.mEntryV = null;
                        }
                        else if (val is DictAtom && ((((DictAtom)val)[am.bkh(-420743852)] != null) || (((DictAtom)val)[am.bkh(-420792684)] != null) || (((DictAtom)val)[am.bkh(-420792333)] != null)))
                        {
                            this.mEntryV = this.GetElement<SignatureElement>(am.bkh(-420746856), false, null);
                        }
                        else
                        {
                            // Anything not matched above, such as a dictionary without those three
                            // keys, falls through to a StreamElement lookup.
                            this.mEntryV = this.GetElement<StreamElement>(am.bkh(-420746856), false, null);
                        }
                    }
                }
                return this.mEntryV;
            }
            set
            {
                // The setter tests in a fixed order. A name-atom element is stored through the
                // autodetect factory before any type test, and a null value removes the entry and
                // clears the cache.
                if (value != null && value.Atom is NameAtom)
                {
                    this.mEntryV = this.SetElement<Element>(am.bkh(-420746856), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is AtomicArrayElement<string>)
                {
                    // A string array is passed both as the existing array element and as the list
                    // of new items for SetAtomicArrayElement.
                    this.mEntryV = this.SetAtomicArrayElement<string>(am.bkh(-420746856), AtomicTypes.Strings, value as AtomicArrayElement<string>, value as IList<string>);
                }
                else if (value != null && value.Atom is NullAtom)
                {
                    this.mEntryV = this.SetElement<Element>(am.bkh(-420746856), false, null, value);
                }
                else if (value is SignatureElement)
                {
                    this.mEntryV = this.SetElement<SignatureElement>(am.bkh(-420746856), false, null, value as SignatureElement);
                }
                else if (value is StreamElement)
                {
                    this.mEntryV = this.SetElement<StreamElement>(am.bkh(-420746856), false, null, value as StreamElement);
                }
                else if (value != null)
                {
                    this.mEntryV = this.SetElement<Element>(am.bkh(-420746856), false, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    this.mEntryV = this.SetElement<Element>(am.bkh(-420746856), false, null, null);
                }
            }
        }

        /// <summary>
        /// Optional, indirect, any (depends on the FT value).
        /// </summary>
        public Element EntryDV
        {
            get
            {
                if (this.mEntryDV == null)
                {
                    Atom atom = this.DictAtom[am.bkh(-420792278)];
                    Atom val = this.Host.Resolve(atom);
                    if (val != null)
                    {
                        if (val is NameAtom)
                        {
                            // The default value is resolved and classified exactly like EntryV;
                            // only the key differs.
                            this.mEntryDV = new Element(atom, this.Host);
                        }
                        else if (val is ArrayAtom || val is StringAtom)
                        {
                            this.mEntryDV = this.GetAtomicArrayElement<string>(am.bkh(-420792278), true, AtomicTypes.Strings);
                        }
                        else if (val is NullAtom)
                        {
                            this.mEntryDV = null;
                        }
                        else if (val is DictAtom && ((((DictAtom)val)[am.bkh(-420743852)] != null) || (((DictAtom)val)[am.bkh(-420792684)] != null) || (((DictAtom)val)[am.bkh(-420792333)] != null)))
                        {
                            this.mEntryDV = this.GetElement<SignatureElement>(am.bkh(-420792278), false, null);
                        }
                        else
                        {
                            this.mEntryDV = this.GetElement<StreamElement>(am.bkh(-420792278), false, null);
                        }
                    }
                }
                return this.mEntryDV;
            }
            set
            {
                // The setter mirrors EntryV's setter branch for branch, on the default value's
                // key.
                if (value != null && value.Atom is NameAtom)
                {
                    this.mEntryDV = this.SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is AtomicArrayElement<string>)
                {
                    this.mEntryDV = this.SetAtomicArrayElement<string>(am.bkh(-420792278), AtomicTypes.Strings, value as AtomicArrayElement<string>, value as IList<string>);
                }
                else if (value != null && value.Atom is NullAtom)
                {
                    this.mEntryDV = this.SetElement<Element>(am.bkh(-420792278), false, null, value);
                }
                else if (value is SignatureElement)
                {
                    this.mEntryDV = this.SetElement<SignatureElement>(am.bkh(-420792278), false, null, value as SignatureElement);
                }
                else if (value is StreamElement)
                {
                    this.mEntryDV = this.SetElement<StreamElement>(am.bkh(-420792278), false, null, value as StreamElement);
                }
                else if (value != null)
                {
                    this.mEntryDV = this.SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    this.mEntryDV = this.SetElement<Element>(am.bkh(-420792278), false, null, null);
                }
            }
        }

        /// <summary>
        /// Optional, indirect dict.
        /// </summary>
        public FormFieldAdditionalActionsElement EntryAA
        {
            get
            {
                if (this.mEntryAA == null) this.mEntryAA = this.GetElement<FormFieldAdditionalActionsElement>(am.bkh(-420746463), false, null);
                FormFieldAdditionalActionsElement formFieldAdditionalActions = this.mEntryAA;
                // The allowed-key set is rebuilt on every read, and only when this field has a
                // widget annotation or an Owner. Otherwise SomeEntriesOK keeps whatever value it
                // already had.
                if (formFieldAdditionalActions != null && (this.WidgetAnnotationElement != null || Owner != null))
                {
                    // Ten keys are placed in a new HashSet each time, replacing any set assigned
                    // earlier.
                    formFieldAdditionalActions.SomeEntriesOK = new HashSet<string>(new string[] { am.bkh(-420743893), am.bkh(-420743901), am.bkh(-420743909), am.bkh(-420743917), am.bkh(-420743711), am.bkh(-420743714), am.bkh(-420743721), am.bkh(-420743732), am.bkh(-420743739), am.bkh(-420743886) });
                }
                return formFieldAdditionalActions;
            }
            set { this.mEntryAA = this.SetElement<FormFieldAdditionalActionsElement>(am.bkh(-420746463), false, null, value); }
        }

        /// <summary>
        /// Optional, inheritable, indirect string.
        /// </summary>
        public string EntryDA
        {
            get { return this.GetString(am.bkh(-420792561)); }
            set { this.SetString(am.bkh(-420792561), value); }
        }

        /// <summary>
        /// Optional, inheritable, indirect integer.
        /// </summary>
        public int? EntryQ
        {
            // Validate reports values outside 0 to 2, but the setter stores any integer, including
            // negatives.
            get { return this.GetNum(am.bkh(-420792463)); }
            set { this.SetNum(am.bkh(-420792463), value); }
        }

        /// <summary>
        /// Optional, indirect text string.
        /// </summary>
        public string EntryDS
        {
            get { return this.GetString(am.bkh(-420791083)); }
            set { this.SetString(am.bkh(-420791083), value); }
        }

        /// <summary>
        /// Optional, either indirect text string or text stream.
        /// </summary>
        public Element EntryRV
        {
            get
            {
                if (this.mEntryRV == null)
                {
                    Atom atom = this.DictAtom[am.bkh(-420792410)];
                    Atom val = this.Host.Resolve(atom);
                    if (val != null)
                    {
                        // A string (after resolving any reference) is wrapped as a plain Element
                        // over the raw atom. Every other resolved value is read as a
                        // TextStreamElement.
                        if (val is StringAtom)
                        {
                            this.mEntryRV = new Element(atom, this.Host);
                        }
                        else
                        {
                            this.mEntryRV = this.GetElement<TextStreamElement>(am.bkh(-420792410), true, null);
                        }
                    }
                }
                return this.mEntryRV;
            }
            set
            {
                // The second argument is false for the string and removal branches and true for
                // the text stream and other-element branches. Null removes the entry.
                if (value != null && value.Atom is StringAtom)
                {
                    this.mEntryRV = this.SetElement<Element>(am.bkh(-420792410), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is TextStreamElement)
                {
                    this.mEntryRV = this.SetElement<TextStreamElement>(am.bkh(-420792410), true, null, value as TextStreamElement);
                }
                else if (value != null)
                {
                    this.mEntryRV = this.SetElement<Element>(am.bkh(-420792410), true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    this.mEntryRV = this.SetElement<Element>(am.bkh(-420792410), false, null, null);
                }
            }
        }

        /// <summary>
        /// Optional, indirect referenced array of indirect text strings or text streams; sorted.
        /// </summary>
        public ArrayElement<Element> EntryOpt
        {
            get
            {
                // No element factory is passed, so items are created by whatever default
                // GetArrayElement uses, unlike the kids array, which uses the field factory.
                if (this.mEntryOpt == null) this.mEntryOpt = this.GetArrayElement<Element>(am.bkh(-420758183), false, false, false, null);
                return this.mEntryOpt;
            }
            set { this.mEntryOpt = this.SetArrayElement<Element>(am.bkh(-420758183), false, false, false, null, value); }
        }

        /// <summary>
        /// Optional, indirect integer.
        /// </summary>
        public int? EntryMaxLen
        {
            get { return this.GetNum(am.bkh(-420792572)); }
            set { this.SetNum(am.bkh(-420792572), value); }
        }

        #endregion

        #region Private Elements

#pragma warning disable 1591

		// private elements

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FieldElement mEntryParent;
		/// <summary>
		/// The cache fields are filled lazily by their matching getters and replaced by the
		/// setters. Validate sets ValidationContext directly on the kids and options caches.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryKids;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormFieldAdditionalActionsElement mEntryAA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryRV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryOpt;

		#endregion

        /// <summary>
        /// Clears any cached data.
        /// </summary>
        public override void ClearCache()
        {
            // Resetting the caches makes the next read re-parse the dictionary. Without this,
            // getters keep returning wrappers built from the dictionary's earlier state.
            base.ClearCache();
            this.mEntryParent = null;
            this.mEntryKids = null;
            this.mEntryV = null;
            this.mEntryDV = null;
            this.mEntryAA = null;
            this.mEntryRV = null;
            this.mEntryOpt = null;
        }
    }
}
