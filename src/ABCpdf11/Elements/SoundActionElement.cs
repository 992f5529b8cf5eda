/*
 * Wraps a PDF dictionary for an action that plays a sound stream, exposing its entries as typed
 * properties and checking them during a Validation pass. The constructors either attach to an
 * existing atom or indirect object, throwing ArgumentException when Assign rejects it, or build a
 * new object in another element's host. Validate goes through each known key in order under
 * validation.Start. The sound element is kept in mEntrySound after its first successful read, and
 * ClearCache drops it so the next read goes back to the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	#region SoundActionElement
	public class SoundActionElement : ActionElement {
		#region SoundActionElement()
		/// <summary>
		/// Cache for EntrySound. Null means not yet read or absent, so the getter repeats the
		/// lookup on every read until an element is found.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SoundObjectStreamElement mEntrySound;

		public SoundActionElement() {}

		public SoundActionElement(Atom atom, IndirectObject host)
			: this()    {
			if ( !Assign(atom, host) ) throw new ArgumentException(am.bkh(-420744256));
		}
		
		public SoundActionElement(IndirectObject obj)
			: this() {
			if ( !Assign(obj) ) throw new ArgumentException( am.bkh(-420744436));
		}
		
		/// <summary>
		/// The Direct and Indirect options override the indirect flag before Create runs. Default
		/// leaves the flag as the parameterless constructor set it.
		/// </summary>
		public SoundActionElement(Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		#region RequiredEntries / GetEntryVersion / Validate
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries (entries);
			entries.AddRange(new string[] {
				am.bkh(-420750033),
				am.bkh(-420744059)
			});
		}

		/// <summary>
		/// A non-Default answer from the base class wins. Otherwise the six keys this class reads
		/// all map to PDF10, and any other key stays Default.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if ( version != PDFVersion.Default ) return version;
			
			if ( entry == am.bkh(-420750033)
				|| entry == am.bkh(-420744059)
				|| entry == am.bkh(-420797795)
				|| entry == am.bkh(-420797699)
				|| entry == am.bkh(-420797900)
				|| entry == am.bkh(-420785565) )
				version = PDFVersion.PDF10;

			return version;
		}
		
		public override void Validate(Validation validation) {
			try {
				// An early return here still runs the finally block, so Finish is called for every
				// Start(this), whether or not it was accepted.
				if ( !validation.Start(this) ) return;
				base.Validate(validation);

				ValidationContext = validation;
				
				validation.Start(am.bkh(-420750033));
				{
					string S = EntryS;
					if ( S == null ) validation.ReportMissingRequiredEntry();
					if ( S != am.bkh(-420744059) && S != null ) validation.ReportIncorrectEntryValue(S);
				}

				validation.Start(am.bkh(-420744059));
				{
					SoundObjectStreamElement Sound = EntrySound;
					if ( Sound == null ) validation.ReportMissingRequiredEntry();
					if ( Sound != null ) {
						// A sound held as a direct object has a null Ref and is reported as not
						// indirect. It is still validated after that report.
						if ( Sound.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
						Sound.Validate(validation);
					}
				}

				validation.Start(am.bkh(-420797795));
				{
					double? Volume = EntryVolume;
					// Comparisons on a null double? are false, so a missing volume passes. A value
					// of 1.5 fails the second test, while 0.5 passes both.
					if ( Volume < 0 ) validation.ReportIncorrectEntryValue(Volume.ToString());
					if ( Volume > 1 ) validation.ReportIncorrectEntryValue(Volume.ToString());
				}

				validation.Start(am.bkh(-420797699));
				bool? Synchronous = EntrySynchronous;

				validation.Start(am.bkh(-420797900));
				bool? Repeat = EntryRepeat;

				validation.Start(am.bkh(-420785565));
				bool? Mix = EntryMix;
			} catch ( Exception e ) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		public SoundObjectStreamElement EntrySound		{
			get {
				if ( mEntrySound == null ) mEntrySound = GetElement<SoundObjectStreamElement>(am.bkh(-420744059), true, null);
				return mEntrySound;
			}
			set {
				mEntrySound = SetElement<SoundObjectStreamElement>(am.bkh(-420744059), true, null, value);
			}
		}
		public double? EntryVolume {
			get {
				return GetReal(am.bkh(-420797795));
				}
			set {
				SetReal(am.bkh(-420797795), value);
			}
		}
		public bool? EntrySynchronous {
			get {
				return GetBool(am.bkh(-420797699));
				}
			set {
				SetBool(am.bkh(-420797699), value);
			}
		}
		public bool? EntryRepeat {
			get {
				return GetBool(am.bkh(-420797900));
				}
			set {
				SetBool(am.bkh(-420797900), value);
			}
		}
		public bool? EntryMix {
			get {
				return GetBool(am.bkh(-420785565));
				}
			set {
				SetBool(am.bkh(-420785565), value);
			}
		}
		#endregion

		public override void ClearCache() {
			base.ClearCache();
			mEntrySound = null;
		}
	}
	#endregion
}
