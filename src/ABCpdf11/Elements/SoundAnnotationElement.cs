/*
 * Wraps a markup annotation dictionary that carries a sound stream and an optional name entry. The
 * annotation is built on MarkupAnnotationElement and follows the same attach-or-create
 * constructors as the other elements. Validate checks the subtype, requires the sound stream as an
 * indirect object and then reads the name. The sound element is cached and reset by ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	#region SoundAnnotationElement
	public class SoundAnnotationElement : MarkupAnnotationElement {
		#region SoundAnnotationElement()
		/// <summary>
		/// Holds the sound element once it has been found. It stays null for as long as the entry
		/// is missing, so lookups repeat.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SoundObjectStreamElement mEntrySound;

		/// <summary>
		/// Annotations default to indirect objects. The relation constructor can still switch this
		/// with CreationOptions.Direct.
		/// </summary>
		public SoundAnnotationElement() { Indirect = true; }

		public SoundAnnotationElement(Atom atom, IndirectObject host)
			: this()    {
			if ( !Assign(atom, host) ) throw new ArgumentException(am.bkh(-420744256));
		}
		
		public SoundAnnotationElement(IndirectObject obj)
			: this() {
			if ( !Assign(obj) ) throw new ArgumentException(am.bkh(-420744436));
		}

		public SoundAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default )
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
				am.bkh(-420772616),
				am.bkh(-420744059)
			});
		}

		/// <summary>
		/// Base-class versions take priority. Only the subtype, sound and name keys are added here,
		/// all as PDF10.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if ( version != PDFVersion.Default ) return version;
			
			if ( entry == am.bkh(-420772616)
				|| entry == am.bkh(-420744059)
				|| entry == am.bkh(-420805212) )
				version = PDFVersion.PDF10;

			return version;
		}
		
		public override void Validate(Validation validation) {
			try {
				if ( !validation.Start(this) ) return;
				base.Validate(validation);

				ValidationContext = validation;
				
				validation.Start(am.bkh(-420772616));
				{
					string Subtype = EntrySubtype;
					if ( Subtype == null ) validation.ReportMissingRequiredEntry();
					// The subtype must equal the same name that keys the sound entry. A missing
					// subtype is reported once, as missing, and is not also reported as incorrect.
					if ( Subtype != am.bkh(-420744059) && Subtype != null ) validation.ReportIncorrectEntryValue(Subtype);
				}

				validation.Start(am.bkh(-420744059));
				{
					SoundObjectStreamElement Sound = EntrySound;
					if ( Sound == null ) validation.ReportMissingRequiredEntry();
					if ( Sound != null ) {
						// ValidationContext was set just above and is cleared in finally, so this
						// check only fires within this Validate call.
						if ( Sound.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
						Sound.Validate(validation);
					}
				}

				validation.Start(am.bkh(-420805212));
				string Name = EntryName;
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
		public string EntryName {
			get {
				return GetName(am.bkh(-420805212));
				}
			set {
				SetName(am.bkh(-420805212), value);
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
