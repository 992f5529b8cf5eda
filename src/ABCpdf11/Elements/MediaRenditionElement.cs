using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// <para>MediaRenditionElement (Table 13.13) is an element defined by the PDF specification.</para>
	/// <para>MediaRenditionElement encapsulates a media player’s presentation of media to the user.</para>
	/// </summary>
	public class MediaRenditionElement : RenditionElement {

		#region Initialisation

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaRenditionElement"></see> class.
		/// </summary>
		public MediaRenditionElement() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaRenditionElement"></see> class.
		/// </summary>
		public MediaRenditionElement(Atoms.Atom atom, Objects.IndirectObject host): this() {
			// A constructed instance always wraps an atom that Assign accepted; otherwise
			// construction fails.
			if (!Assign(atom, host)) throw new ArgumentException("invalid init atom");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaRenditionElement"></see> class.
		/// </summary>
		public MediaRenditionElement(Objects.IndirectObject obj): this() {
			if (!Assign(obj)) throw new ArgumentException("invalid init object");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaRenditionElement"></see> class.
		/// </summary>
		public MediaRenditionElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The relation only supplies the host; nothing of its content is copied.
			Create(relation.Host);
		}
		#endregion

		#region Clone
		/// <summary>
		/// <para>Clones this instance.</para>
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public override object Clone() {
			return Clone<MediaRenditionElement>(this, Indirect);
		}
		#endregion

		#region GetRequiredEntries
		/// <summary>
		/// Sets the dictionary's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// S and P are added on top of whatever the base rendition requires.
			entries.AddRange(new string[]{k.S, k.P});
		}
		#endregion

		#region GetEntryVersion

		/// <summary>
		/// Returns the minimum PDF version supporting the given entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// A version above PDF 1.0 from the base is returned unchanged.
			if (version != PDFVersion.PDF10) return version;
			switch(entry) {
				case k.Type:
					version = PDFVersion.PDF10;
					break;
				case k.S:
					version = PDFVersion.PDF10;
					break;
				case k.C:
					version = PDFVersion.PDF10;
					break;
				case k.P:
					version = PDFVersion.PDF10;
					break;
				case k.SP:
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

				validation.Start(k.Type);                 
				var entrytype = EntryType;
				if (entrytype != v.MediaRendition && entrytype != null) validation.ReportIncorrectEntryValue(entrytype);

				validation.Start(k.S);
				var entrys = EntryS;
				// A missing S is reported as absent only, without a second incorrect-value report.
				if (entrys == null) validation.ReportMissingRequiredEntry();
				// S must name the media rendition subtype MR when present.
				if (entrys != v.MR && entrys != null) validation.ReportIncorrectEntryValue(entrys);

				validation.Start(k.C);
				var entryc = EntryC;
				if (entryc != null) entryc.Validate(validation);

				validation.Start(k.P);
				var entryp = EntryP;
				// P is required, yet a missing P is not reported here; only a present P is
				// validated.
				if (entryp != null) entryp.Validate(validation);

				validation.Start(k.SP);
				var entrysp = EntrySP;
				if (entrysp != null) entrysp.Validate(validation);

			}
			catch(Exception ex) {
				// Exceptions from nested validation become reports instead of propagating.
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaClipElement mEntryC;
		/// <summary>
		/// <para>(Optional) The media clip to play. The media clip describes the content.</para>
		/// </summary>
		public MediaClipElement EntryC {
			// Unlike the other getters this one does not test the cache, so every read looks the
			// entry up again and refreshes mEntryC.
			get { return mEntryC = GetElement<MediaClipElement>(k.C, false, ElementFactories.AutodetectFactory); }
			set { mEntryC = SetElement<MediaClipElement>(k.C, false, ElementFactories.AutodetectFactory, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaPlayParametersElement mEntryP;
		/// <summary>
		/// <para>(Required) A media play parameters dictionary, which specifies parameters for media playback.</para>
		/// </summary>
		public MediaPlayParametersElement EntryP {
			get { if (mEntryP == null) mEntryP = GetElement<MediaPlayParametersElement>(k.P, false, null); return mEntryP; }
			set { mEntryP = SetElement<MediaPlayParametersElement>(k.P, false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaScreenParametersElement mEntrySP;
		/// <summary>
		/// <para>(Optional) A media screen parameters dictionary, which specifies parameters for playback to a screen.</para>
		/// </summary>
		public MediaScreenParametersElement EntrySP {
			get { if (mEntrySP == null) mEntrySP = GetElement<MediaScreenParametersElement>(k.SP, false, null); return mEntrySP; }
			set { mEntrySP = SetElement<MediaScreenParametersElement>(k.SP, false, null, value); }
		}
		#endregion

		#region ClearCache
		/// <summary>
		/// Called when adding/removing dictionary properties.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Clearing the cached children makes the getters re-read the dictionary after keys
			// change.
			mEntryC = null;
			mEntryP = null;
			mEntrySP = null;
		}
		#endregion
	}
}
