using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// <para>MediaScreenParametersElement (Table 13.29) is an element defined by the PDF specification.</para>
	/// <para>Dictionary defining parameters for playing a media clip to a screen.</para>
	/// </summary>
	public class MediaScreenParametersElement : Element {

		#region Initialisation

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaScreenParametersElement"></see> class.
		/// </summary>
		public MediaScreenParametersElement() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaScreenParametersElement"></see> class.
		/// </summary>
		public MediaScreenParametersElement(Atoms.Atom atom, Objects.IndirectObject host): this() {
			// A constructed instance always wraps a dictionary atom that Assign accepted.
			if (!Assign(atom, host)) throw new ArgumentException("invalid init atom");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaScreenParametersElement"></see> class.
		/// </summary>
		public MediaScreenParametersElement(Objects.IndirectObject obj): this() {
			if (!Assign(obj)) throw new ArgumentException("invalid init object");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaScreenParametersElement"></see> class.
		/// </summary>
		public MediaScreenParametersElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Assign
		/// <summary>
		/// Assigns an Atom and IndirectObject to this Element.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// A non-dictionary atom is rejected after base assignment succeeds.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion

		#region Clone
		/// <summary>
		/// <para>Clones this instance.</para>
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public override object Clone() {
			return Clone<MediaScreenParametersElement>(this, Indirect);
		}
		#endregion

		#region GetEntryVersion

		/// <summary>
		/// Returns the minimum PDF version supporting the given entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// A higher version from the base overrides the PDF 1.0 listed below.
			if (version != PDFVersion.PDF10) return version;
			switch(entry) {
				case k.Type:
					version = PDFVersion.PDF10;
					break;
				case k.MH:
					version = PDFVersion.PDF10;
					break;
				case k.BE:
					version = PDFVersion.PDF10;
					break;
				default:
					break;
			}
			return version;
		}
		#endregion

		#region Validate

		/// <summary>
		/// Validates PDF output.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				// When Start returns false, finally still runs Finish and clears the context.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(k.Type);                 
				var entrytype = EntryType;
				// Type is optional; only a present value other than MediaScreenParams is flagged.
				if (entrytype != v.MediaScreenParams && entrytype != null) validation.ReportIncorrectEntryValue(entrytype);

				validation.Start(k.MH);
				var entrymh = EntryMH;
				// MH and BE are typed as plain Element, so only the generic element checks run on
				// them here.
				if (entrymh != null) entrymh.Validate(validation);

				validation.Start(k.BE);
				var entrybe = EntryBE;
				if (entrybe != null) entrybe.Validate(validation);

			}
			catch(Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// <para>(Optional) The type of PDF object that this dictionary describes; must be MediaScreenParams for a media screen parameters dictionary.</para>
		/// </summary>
		public string EntryType {
			get { return GetName(k.Type); }
			set { SetName(k.Type, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMH;
		/// <summary>
		/// <para>(Optional) A dictionary whose entries specify the mustHonor screen parameters.</para>
		/// </summary>
		public Element EntryMH {
			// The element is cached until ClearCache; a missing key is looked up again on each
			// read.
			get { if (mEntryMH == null) mEntryMH = GetElement<Element>(k.MH, false, null); return mEntryMH; }
			set { mEntryMH = SetElement<Element>(k.MH, false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryBE;
		/// <summary>
		/// <para>(Optional) A dictionary whose entries specify the bestEffort screen parameters.</para>
		/// </summary>
		public Element EntryBE {
			get { if (mEntryBE == null) mEntryBE = GetElement<Element>(k.BE, false, null); return mEntryBE; }
			set { mEntryBE = SetElement<Element>(k.BE, false, null, value); }
		}
		#endregion

		#region ClearCache
		/// <summary>
		/// Called when adding/removing dictionary properties.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Cached children are dropped so the getters re-read after dictionary changes.
			mEntryMH = null;
			mEntryBE = null;
		}
		#endregion
	}
}
