/*
 * Wraps a sound stream object: a StreamObject whose dictionary describes the sampled audio.
 * Creating one allocates a new StreamObject in the host's Soup, and Assign refuses any atom whose
 * object is not a stream. Version lookup and validation both consult the underlying StreamElement
 * before the sound-specific keys. Those keys are then checked for presence, allowed names or, in
 * one case, only noted as seen. The CP entry is cached in mEntryCP and reset by ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	#region SoundObjectStreamElement
	public class SoundObjectStreamElement : Element {
		#region SoundObjectStreamElement()
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryCP;

		/// <summary>
		/// Sound streams start as indirect objects, which the sound action and annotation
		/// validators require.
		/// </summary>
		public SoundObjectStreamElement() { Indirect = true; }

		public SoundObjectStreamElement(Atom atom, IndirectObject host)
			: this()    {
			if ( !Assign(atom, host) ) throw new ArgumentException(am.bkh(-420744256));
		}
		
		public SoundObjectStreamElement(IndirectObject obj)
			: this() {
			if ( !Assign(obj) ) throw new ArgumentException(am.bkh(-420744436));
		}

		public SoundObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Builds a fresh StreamObject in the host's Soup rather than a plain dictionary, so
		/// Assign's stream check passes.
		/// </summary>
		protected override void Create(IndirectObject host) {
		    Assign(new StreamObject(host.Soup));
		}

		/// <summary>
		/// Both conditions must hold. An atom that assigns but resolves to a non-stream object
		/// makes the constructors throw.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Object is StreamObject;
		}
		#endregion
		
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		#region RequiredEntries / GetEntryVersion / Validate
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries (entries);
			entries.AddRange(new string[] {
				am.bkh(-420750981)
			});
		}

		/// <summary>
		/// The order of lookup is base class, then stream-level keys, then the seven keys named
		/// here as PDF10. The first non-Default answer is returned.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if ( version != PDFVersion.Default ) return version;
			
			{
				StreamElement stream = StreamElement;
				if ( stream != null ) {
					version = stream.GetEntryVersion(entry);
					if ( version != PDFVersion.Default ) return version;
				}
			}
			
			if ( entry == am.bkh(-420760090)
				|| entry == am.bkh(-420750981)
				|| entry == am.bkh(-420743548)
				|| entry == am.bkh(-420754515)
				|| entry == am.bkh(-420743893)
				|| entry == am.bkh(-420791823)
				|| entry == am.bkh(-420798214) )
				version = PDFVersion.PDF10;

			return version;
		}

		public override void Validate(Validation validation) {
			try {
				if ( !validation.Start(this) ) return;
				base.Validate(validation);

				ValidationContext = validation;

			    {
					StreamElement stream = StreamElement;
					if ( stream != null ) stream.Validate(validation);
					// A missing stream element is reported against this element's own context,
					// since no key-level Start has run yet.
					if ( stream == null ) validation.ReportMissingRequiredEntry();
				}
				
				validation.Start(am.bkh(-420760090));
				{
					string Type = EntryType;
					// Type is optional, but when present it must equal the same name used as the
					// sound key in the action and annotation classes.
					if ( Type != am.bkh(-420744059) && Type != null ) validation.ReportIncorrectEntryValue(Type);
				}
					
				validation.Start(am.bkh(-420750981));
				// This key is required, and its presence is tested through HasValue on the parsed
				// real. Any number passes.
				if ( !EntryR.HasValue ) validation.ReportMissingRequiredEntry();

				validation.Start(am.bkh(-420743548));
				int? C = EntryC;

				validation.Start(am.bkh(-420754515));
				int? B = EntryB;

				validation.Start(am.bkh(-420743893));
				{
					string E = EntryE;
					// E may be absent or one of three fixed names. For example, any fourth name is
					// reported with its value.
					if ( E != am.bkh(-420785575) && E != am.bkh(-420785577) && E != am.bkh(-420785600) && E != null ) validation.ReportIncorrectEntryValue(E);
				}
					
				validation.Start(am.bkh(-420791823));
				string CO = EntryCO;

				validation.Start(am.bkh(-420798214));
				{
					Element CP = EntryCP;
					// CP is not validated here. Only its Ref is passed to Seen, and only while a
					// validation context is active.
					if ( CP != null && ValidationContext != null ) ValidationContext.Seen(CP.Ref);
				}
			} catch ( Exception e ) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		public StreamElement StreamElement {
			get {
				return GetStreamElement();
				}
		}
		public string EntryType {
			get {
				return GetName(am.bkh(-420760090));
				}
			set {
				SetName(am.bkh(-420760090), value);
			}
		}
		public double? EntryR {
			get {
				return GetReal(am.bkh(-420750981));
				}
			set {
				SetReal(am.bkh(-420750981), value);
			}
		}
		public int? EntryC {
			get {
				return GetNum(am.bkh(-420743548));
				}
			set {
				SetNum(am.bkh(-420743548), value);
			}
		}
		public int? EntryB {
			get {
				return GetNum(am.bkh(-420754515));
				}
			set {
				SetNum(am.bkh(-420754515), value);
			}
		}
		public string EntryE {
			get {
				return GetName(am.bkh(-420743893));
				}
			set {
				SetName(am.bkh(-420743893), value);
			}
		}
		public string EntryCO {
			get {
				return GetName(am.bkh(-420791823));
				}
			set {
				SetName(am.bkh(-420791823), value);
			}
		}
		/// <summary>
		/// Typed as a plain Element because any object may appear here. It is cached like the other
		/// element entries.
		/// </summary>
		public Element EntryCP		{
			get {
				if ( mEntryCP == null ) mEntryCP = GetElement<Element>(am.bkh(-420798214), false, null);
				return mEntryCP;
			}
			set {
				mEntryCP = SetElement<Element>(am.bkh(-420798214), false, null, value);
			}
		}
		#endregion

		public override void ClearCache() {
			base.ClearCache();
			mEntryCP = null;
		}
	}
	#endregion
}
