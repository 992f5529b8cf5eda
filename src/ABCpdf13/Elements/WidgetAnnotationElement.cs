/*
 * Wraps a PDF widget annotation dictionary and exposes its entries as typed properties built on
 * the base element's GetName, GetElement and SetElement helpers. Child-element properties are
 * cached lazily in protected fields, and ClearCache drops those caches so the next read goes back
 * to the underlying atom. Validate walks the entries in a fixed sequence, opening a validation
 * scope with validation.Start before reading each one, and it also validates the element returned
 * by GetFieldElement. GetEntryVersion asks the base annotation first, then that field element, and
 * only then falls back to its own key table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// WidgetAnnotationElement represents PDF widget annotation object.
	/// </summary>
	public class WidgetAnnotationElement : AnnotationElement
	{
		/// <summary>
		/// While one of these cache fields is null, every read of its getter calls GetElement
		/// again, so an absent entry is looked up on each access.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AppearanceCharacteristicsElement mEntryMK;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AnnotationAdditionalActionsElement mEntryAA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FieldElement mEntryParent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PaperMetaDataGenerationParametersElement mEntryPMD;

		/// <summary>
		/// Creates a new widget annotation element.
		/// </summary>
		public WidgetAnnotationElement() : base() 
		{
			// New widgets default to indirect; only the relation constructor can switch this off
			// before calling Create.
			Indirect = true;
		}

        /// <summary>
        /// Creates a new instance from the atom.
        /// </summary>
        public WidgetAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false when the atom cannot back this element, and the constructor
            // throws rather than return an unassigned instance.
            if (!Assign(atom, host)) throw new ArgumentException(ABCMsg.I(-420744256));
        }
        /// <summary>
        /// Creates a new instance from the indirect object.
        /// </summary>
        public WidgetAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(ABCMsg.I(-420744436));
        }
        /// <summary>
        /// Create a new direct or indirect instance within the relation owner.
        /// </summary>
        /// <param name="relation">The relation owner.</param>
        /// <param name="options">Direct or indirect creation option.</param>
        public WidgetAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With CreationOptions.Default neither branch runs, so Indirect keeps the true value
            // set by the parameterless constructor.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
        }
		
		/// <summary>
		/// Clones the object.
		/// </summary>
		public override object Clone()
		{
			// The current Indirect flag is passed through, so the copy keeps the same direct or
			// indirect mode.
			return (WidgetAnnotationElement)Element.Clone(this, this.Indirect);
		}

		/// <summary>
		/// Gets required keys.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base annotation's required keys come first and three more are appended;
			// duplicates are not filtered.
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] {
				ABCMsg.I(-420772616),
				ABCMsg.I(-420760770),
                ABCMsg.I(-420789999)
			});
		}

		/// <summary>
		/// Gets version of the override at the mentioned entry.
		/// Only those required with version equal to 1.0 are checked.
		/// </summary>
		/// <returns>Version of the override at the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The first result that is not Unknown wins, in the order base annotation, field
			// element, local table. If the field element reports a version for a key, this table
			// is never consulted, and keys missing from it stay Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;

			FieldElement field = FieldElement;
			if (field != null) 
			{
				version = field.GetEntryVersion(entry);
				if (version != PDFVersion.Unknown) return version;
			}

			if (entry == ABCMsg.I(-420772616))
				version = PDFVersion.PDF10;
			else if (entry == ABCMsg.I(-420745424))
				version = PDFVersion.PDF10;
			else if (entry == ABCMsg.I(-420785959))
				version = PDFVersion.PDF10;
			else if (entry == ABCMsg.I(-420750951))
				version = PDFVersion.PDF11;
			else if (entry == ABCMsg.I(-420746463))
				version = PDFVersion.PDF12;
			else if (entry == ABCMsg.I(-420745682))
				version = PDFVersion.PDF12;
			else if (entry == ABCMsg.I(-420760770))
				version = PDFVersion.PDF10;
			else if (entry == ABCMsg.I(-420789999))
				version = PDFVersion.PDF17Extension3;
			return version;
		}

        #region Validation
		/// <summary>
		/// Validates the object.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation)
		{
			// The early return when Start fails still runs the finally block, so Finish is called
			// and ValidationContext is reset on every path.
			try
			{
                if (!validation.Start(this)) return;

				base.Validate(validation);
                ValidationContext = validation;

                FieldElement field = this.FieldElement;
				if (field != null) field.Validate(validation);
				
				validation.Start(ABCMsg.I(-420772616));
				string subtype = EntrySubtype;
				// A null subtype counts only as missing; a non-null value other than the one
				// allowed name counts only as incorrect. At most one of the two reports fires.
				if (subtype == null) validation.ReportMissingRequiredEntry();
				if (subtype != ABCMsg.I(-420761948) && subtype != null) validation.ReportIncorrectEntryValue(subtype);

				validation.Start(ABCMsg.I(-420745424));
                string h = EntryH;
				// A null value is accepted as absent; any other value outside the five allowed
				// names is reported.
				if (h != ABCMsg.I(-420743424) 
					&& h != ABCMsg.I(-420743416) 
                    && h != ABCMsg.I(-420747089)
                    && h != ABCMsg.I(-420773322)
                    && h != ABCMsg.I(-420746848)
                    && h != null) validation.ReportIncorrectEntryValue(h);
                
				validation.Start(ABCMsg.I(-420785959));
				AppearanceCharacteristicsElement mk = EntryMK;
				if (mk != null) mk.Validate(validation);

                validation.Start(ABCMsg.I(-420750951));
                ActionElement a = EntryA;
                if (a != null) a.Validate(validation);

				validation.Start(ABCMsg.I(-420746463));
				AnnotationAdditionalActionsElement aa = EntryAA;
				if (aa != null) aa.Validate(validation);

				validation.Start(ABCMsg.I(-420745682));
				BorderStyleElement bs = EntryBS;
				if (bs != null) bs.Validate(validation);

				validation.Start(ABCMsg.I(-420760770));
				FieldElement parent = EntryParent;
				if (parent != null)
				{
                    // A parent with no Ref is stored inline rather than as an indirect object;
                    // this is reported, but the parent is still validated.
                    if (parent.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					parent.Validate(validation);
				}

                validation.Start(ABCMsg.I(-420789999));
                PaperMetaDataGenerationParametersElement pmd = EntryPMD;
                if (pmd != null) pmd.Validate(validation);
			}
			catch (Exception exception)
			{
				// Any exception is reported against this element instead of propagating, and the
				// entries after the failing one in the sequence are skipped.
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
        public FieldElement FieldElement
        {
            // This property is not cached, so each read calls GetFieldElement again.
            get { return GetFieldElement(); }
        }
        public String EntryH
        {
            get
            {
                return GetName(ABCMsg.I(-420745424));
            }
            set
            {
                SetName(ABCMsg.I(-420745424), value);
            }
        }
        public AppearanceCharacteristicsElement EntryMK
        {
            get
            {
                if (mEntryMK == null)
                    mEntryMK = GetElement<AppearanceCharacteristicsElement>(ABCMsg.I(-420785959), false);
                return mEntryMK;
            }
            set
            {
                mEntryMK = SetElement(ABCMsg.I(-420785959), false, value);
            }
        }
        public ActionElement EntryA
        {
            get
            {
                // The autodetect factory chooses the concrete ActionElement type, so callers may
                // receive a subclass.
                if (mEntryA == null)
                    mEntryA = GetElement<ActionElement>(ABCMsg.I(-420750951), false, ElementFactories.AutodetectFactory);
                return mEntryA;
            }
            set
            {
                mEntryA = SetElement(ABCMsg.I(-420750951), false, ElementFactories.AutodetectFactory, value);
            }
        }
        public AnnotationAdditionalActionsElement EntryAA
        {
            get
            {
                if (mEntryAA == null)
                    mEntryAA = GetElement<AnnotationAdditionalActionsElement>(ABCMsg.I(-420746463), false);
                AnnotationAdditionalActionsElement aa = mEntryAA;
                // Whenever a field element or Owner exists, each read replaces SomeEntriesOK with
                // a new set of four keys; otherwise the set is left as it was.
                if (aa != null && (FieldElement != null || Owner != null))
                    aa.SomeEntriesOK = new HashSet<String>(new String[] { ABCMsg.I(-420755886), ABCMsg.I(-420757864), ABCMsg.I(-420746856), ABCMsg.I(-420743548) });
                return aa;
            }
            set
            {
                mEntryAA = SetElement(ABCMsg.I(-420746463), false, value);
            }
        }
        public BorderStyleElement EntryBS
        {
            get
            {
                if (mEntryBS == null)
                    mEntryBS = GetElement<BorderStyleElement>(ABCMsg.I(-420745682), false);
                return mEntryBS;
            }
            set
            {
                mEntryBS = SetElement(ABCMsg.I(-420745682), false, value);
            }
        }
        public FieldElement EntryParent
        {
            get
            {
                // This is the only entry that passes true as the second argument and uses the
                // FieldElementFromAtom factory; the setter at 266 passes the same values.
                if (mEntryParent == null)
                    mEntryParent = GetElement<FieldElement>(ABCMsg.I(-420760770), true, ElementFactories.FieldElementFromAtom);
                return mEntryParent;
            }
            set
            {
                mEntryParent = SetElement(ABCMsg.I(-420760770), true, ElementFactories.FieldElementFromAtom, value);
            }
        }
        public PaperMetaDataGenerationParametersElement EntryPMD
        {
            get
            {
                if (mEntryPMD == null)
                    mEntryPMD = GetElement<PaperMetaDataGenerationParametersElement>(ABCMsg.I(-420789999), false);
                return mEntryPMD;
            }
            set
            {
                mEntryPMD = SetElement(ABCMsg.I(-420789999), false, value);
            }
        }
        #endregion

        #region ClearCache
		/// <summary>
		/// Clear the cache.
		/// </summary>
		public override void ClearCache() 
		{
			// The base caches are cleared first, then all six entry caches are cleared.
			// FieldElement has no cache here and needs no reset.
			base.ClearCache();
			mEntryMK = null;
			mEntryA = null;
			mEntryAA = null;
			mEntryBS = null;
			mEntryParent = null;
            mEntryPMD = null;
		}
		#endregion
	} 
} 
