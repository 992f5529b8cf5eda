using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// <para>MediaPlayersElement (Table 13.15) is an element defined by the PDF specification.</para>
	/// <para>MediaPlayersElement is a dictionary containing information about media players.</para>
	/// </summary>
	public class MediaPlayersElement : Element {

		#region Initialisation

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaPlayersElement"></see> class.
		/// </summary>
		public MediaPlayersElement() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaPlayersElement"></see> class.
		/// </summary>
		public MediaPlayersElement(Atoms.Atom atom, Objects.IndirectObject host): this() {
			// Throwing here means a constructed instance is always bound to a dictionary atom;
			// Assign rejects any other atom kind.
			if (!Assign(atom, host)) throw new ArgumentException("invalid init atom");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaPlayersElement"></see> class.
		/// </summary>
		public MediaPlayersElement(Objects.IndirectObject obj): this() {
			if (!Assign(obj)) throw new ArgumentException("invalid init object");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaPlayersElement"></see> class.
		/// </summary>
		public MediaPlayersElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			// Default leaves Indirect at whatever the base constructor set, so only the two
			// explicit options override it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the same host as the relation element, so relation
			// must already be bound to a host.
			Create(relation.Host);
		}
		#endregion

		#region Assign
		/// <summary>
		/// Assigns an Atom and IndirectObject to this Element.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The base assignment runs first; a non-dictionary atom then yields false even though
			// the base has already accepted it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion

		#region Clone
		/// <summary>
		/// <para>Clones this instance.</para>
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public override object Clone() {
			return Clone<MediaPlayersElement>(this, Indirect);
		}
		#endregion

		#region GetEntryVersion

		/// <summary>
		/// Returns the minimum PDF version supporting the given entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// A version higher than PDF 1.0 from the base wins; the switch below can only confirm
			// PDF 1.0 for the listed keys.
			if (version != PDFVersion.PDF10) return version;
			switch(entry) {
				case k.Type:
					version = PDFVersion.PDF10;
					break;
				case k.MU:
					version = PDFVersion.PDF10;
					break;
				case k.A:
					version = PDFVersion.PDF10;
					break;
				case k.NU:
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
				// Start returning false ends validation at once; the finally block still calls
				// Finish for this element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so child arrays below can borrow this context; it is
				// cleared in finally.
				ValidationContext = validation;

				validation.Start(k.Type);                 
				var entrytype = EntryType;
				// Type is optional, so only a present value other than MediaPlayers is reported.
				if (entrytype != v.MediaPlayers && entrytype != null) validation.ReportIncorrectEntryValue(entrytype);

				validation.Start(k.MU);
				var entrymu = EntryMU;
				if (entrymu != null) {
				    int count = entrymu.Count;
					try {
						// The backing field is used here because reading EntryMU above has filled
						// it whenever entrymu is non-null.
						mEntryMU.ValidationContext = ValidationContext;
						for (int i= 0; i < count; i++) {
							var ie = entrymu[i];
							// Null items are skipped rather than reported, so an array with
							// unresolved entries still validates its other items.
							if (ie == null) continue;
							ie.Validate(validation);
						}
					}
					finally {
						// Cleared in finally so an exception from an item cannot leave the array
						// holding a stale context.
						mEntryMU.ValidationContext = null;
					}
				}

				validation.Start(k.A);
				var entrya = EntryA;
				if (entrya != null) {
				    int count = entrya.Count;
					try {
						mEntryA.ValidationContext = ValidationContext;
						for (int i= 0; i < count; i++) {
							var ie = entrya[i];
							if (ie == null) continue;
							ie.Validate(validation);
						}
					}
					finally {
						mEntryA.ValidationContext = null;
					}
				}

				validation.Start(k.NU);
				var entrynu = EntryNU;
				if (entrynu != null) {
				    int count = entrynu.Count;
					try {
						mEntryNU.ValidationContext = ValidationContext;
						for (int i= 0; i < count; i++) {
							var ie = entrynu[i];
							if (ie == null) continue;
							ie.Validate(validation);
						}
					}
					finally {
						mEntryNU.ValidationContext = null;
					}
				}

			}
			catch(Exception ex) {
				// Any exception is turned into a validation report, so Validate itself does not
				// throw for bad content.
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
		/// <para>(Optional) The type of PDF object that this dictionary describes; must be MediaPlayers for a media players dictionary.</para>
		/// </summary>
		public string EntryType {
			get { return GetName(k.Type); }
			set { SetName(k.Type, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<MediaPlayerInfoElement> mEntryMU;
		/// <summary>
		/// <para>(Optional) An array of media player information dictionaries that is a finite, ordered hierarchy of preferred Media Players.</para>
		/// </summary>
		public ArrayElement<MediaPlayerInfoElement> EntryMU {
			// The array wrapper is cached until ClearCache; a missing MU key leaves the field null
			// and it is looked up again next time.
			get { if (mEntryMU == null) mEntryMU = GetArrayElement<MediaPlayerInfoElement>(k.MU, false, false, false, null); return mEntryMU; }
			set { mEntryMU = SetArrayElement<MediaPlayerInfoElement>(k.MU, false, false, false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<MediaPlayerInfoElement> mEntryA;
		/// <summary>
		/// <para>(Optional) An array of media player information dictionaries that usage is media player-dependent and the player may not support.</para>
		/// </summary>
		public ArrayElement<MediaPlayerInfoElement> EntryA {
			get { if (mEntryA == null) mEntryA = GetArrayElement<MediaPlayerInfoElement>(k.A, false, false, false, null); return mEntryA; }
			set { mEntryA = SetArrayElement<MediaPlayerInfoElement>(k.A, false, false, false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<MediaPlayerInfoElement> mEntryNU;
		/// <summary>
		/// <para>(Optional) An array of anonymous media player information dictionaries, either MU or A-compatible.</para>
		/// </summary>
		public ArrayElement<MediaPlayerInfoElement> EntryNU {
			get { if (mEntryNU == null) mEntryNU = GetArrayElement<MediaPlayerInfoElement>(k.NU, false, false, false, null); return mEntryNU; }
			set { mEntryNU = SetArrayElement<MediaPlayerInfoElement>(k.NU, false, false, false, null, value); }
		}
		#endregion

		#region ClearCache
		/// <summary>
		/// Called when adding/removing dictionary properties.
		/// </summary>
		public override void ClearCache() {
			// Dropping the cached arrays forces the getters to re-read the dictionary after its
			// keys change.
			base.ClearCache();
			mEntryMU = null;
			mEntryA = null;
			mEntryNU = null;
		}
		#endregion
	}
}
