using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// <para>MediaScreenParametersMhBeElement (Table 13.29) is an element defined by the PDF specification.</para>
	/// <para>Dictionary defining parameters for playing a media clip to a screen.</para>
	/// </summary>
	public class MediaScreenParametersMhBeElement : Element {

		#region Initialisation

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaScreenParametersMhBeElement"></see> class.
		/// </summary>
		public MediaScreenParametersMhBeElement() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaScreenParametersMhBeElement"></see> class.
		/// </summary>
		public MediaScreenParametersMhBeElement(Atoms.Atom atom, Objects.IndirectObject host): this() {
			// A constructed instance always wraps a dictionary atom that Assign accepted.
			if (!Assign(atom, host)) throw new ArgumentException("invalid init atom");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaScreenParametersMhBeElement"></see> class.
		/// </summary>
		public MediaScreenParametersMhBeElement(Objects.IndirectObject obj): this() {
			if (!Assign(obj)) throw new ArgumentException("invalid init object");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaScreenParametersMhBeElement"></see> class.
		/// </summary>
		public MediaScreenParametersMhBeElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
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
			// Non-dictionary atoms are rejected after base assignment.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion

		#region Clone
		/// <summary>
		/// <para>Clones this instance.</para>
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public override object Clone() {
			return Clone<MediaScreenParametersMhBeElement>(this, Indirect);
		}
		#endregion

		#region GetRequiredEntries
		/// <summary>
		/// Sets the dictionary's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// F is the only key this dictionary adds to the base required list.
			entries.AddRange(new string[]{k.F});
		}
		#endregion

		#region GetEntryVersion

		/// <summary>
		/// Returns the minimum PDF version supporting the given entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10) return version;
			switch(entry) {
				case k.W:
					version = PDFVersion.PDF10;
					break;
				case k.B:
					version = PDFVersion.PDF10;
					break;
				case k.O:
					version = PDFVersion.PDF10;
					break;
				case k.M:
					version = PDFVersion.PDF10;
					break;
				case k.F:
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
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(k.W);
				// W is read but has no range check.
				var entryw = EntryW;

				validation.Start(k.B);
				var entryb = EntryB;
				if (entryb != null) {
				    int count = entryb.Count;
				    // B must hold exactly three components; a wrong count is reported, but the
				    // items present are still checked.
				    if (count != 3) validation.ReportIncorrectNumberOfEntries(3,count);
					try {
						mEntryB.ValidationContext = ValidationContext;
						for (int i= 0; i < count; i++) {
							var ie = entryb[i];
				            // Each component must lie in 0 to 1 inclusive, e.g. [0.5 0 1] passes
				            // and [1.2 0 0] reports 1.2.
				            if (ie < 0) validation.ReportIncorrectEntryValue(ie.ToString());
				            if (ie > 1) validation.ReportIncorrectEntryValue(ie.ToString());
						}
					}
					finally {
						// Cleared in finally so a failing item does not leave the array holding
						// the context.
						mEntryB.ValidationContext = null;
					}
				}

				validation.Start(k.O);
				var entryo = EntryO;
				// A missing O is null, and comparisons with null are false in C#, so an absent O
				// passes; present values must be within 0 to 1.
				if (entryo < 0) validation.ReportIncorrectEntryValue(entryo.ToString());
				if (entryo > 1) validation.ReportIncorrectEntryValue(entryo.ToString());

				validation.Start(k.M);
				// M is read but has no range check.
				var entrym = EntryM;

				validation.Start(k.F);
				var entryf = EntryF;
				// F is required, yet only a present F is validated; absence is not reported here.
				if (entryf != null) entryf.Validate(validation);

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
		/// <para>(Optional) If the Mustshonor preferences specified in this dictionary cannot be achieved, the width in pixels of the playback area on the screen; if omitted, the producer may use any width.</para>
		/// </summary>
		public int? EntryW {
			get { return GetNum(k.W); }
			set { SetNum(k.W, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryB;
		/// <summary>
		/// <para>(Optional) If the mustHonor preferences specified in this dictionary cannot be achieved, an array of three numbers in the range 0.0 to 1.0, representing the color components for DeviceRGB of the background screen color. If omitted the value resolves to an array [0.0 0.0 0.0] representing the color black.</para>
		/// </summary>
		public IList<double> EntryB {
			get { if (mEntryB == null) mEntryB = GetAtomicArrayElement<double>(k.B, false, AtomicTypes.Numbers); return mEntryB; }
			// The current cached wrapper is passed in so the setter can work from it when
			// replacing the array.
			set { mEntryB = SetAtomicArrayElement<double>(k.B, AtomicTypes.Numbers, mEntryB, value); }
		}
		/// <summary>
		/// <para>(Optional) If the Mustshonor preferences specified in this dictionary cannot be achieved, the optimum viewing zoom for video to be played full screen.</para>
		/// </summary>
		public double? EntryO {
			get { return GetReal(k.O); }
			set { SetReal(k.O, value); }
		}
		/// <summary>
		/// <para>(Optional) The monitor to use. Where 1 = Primary monitor, 2 = Secondary monitor etc.</para>
		/// </summary>
		public int? EntryM {
			get { return GetNum(k.M); }
			set { SetNum(k.M, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FloatingWindowParametersElement mEntryF;
		/// <summary>
		/// <para>(Required) If the Mustshonor preferences specified in this dictionary cannot be achieved, floating window parameters used to position video on the screen.</para>
		/// </summary>
		public FloatingWindowParametersElement EntryF {
			get { if (mEntryF == null) mEntryF = GetElement<FloatingWindowParametersElement>(k.F, false, null); return mEntryF; }
			set { mEntryF = SetElement<FloatingWindowParametersElement>(k.F, false, null, value); }
		}
		#endregion

		#region ClearCache
		/// <summary>
		/// Called when adding/removing dictionary properties.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Only the reference-typed caches need clearing; the scalar entries are read from the
			// dictionary each time.
			mEntryB = null;
			mEntryF = null;
		}
		#endregion
	}
}
