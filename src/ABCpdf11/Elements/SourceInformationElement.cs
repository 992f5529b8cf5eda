/*
 * Wraps a dictionary describing where captured content came from: an AU entry that is either a
 * string or a URL alias element, optional text and number entries, and an optional command element
 * C. Assign accepts only dictionary atoms. The AU getter inspects the resolved atom to choose
 * which wrapper to build. Validate checks each key in order, requires AU and requires C to be
 * indirect when present. mEntryAU and mEntryC cache the two element entries until ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	#region SourceInformationElement
	public class SourceInformationElement : Element {
		#region SourceInformationElement()
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryAU;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected WebCaptureCommandElement mEntryC;

		public SourceInformationElement() {}

		public SourceInformationElement(Atom atom, IndirectObject host)
			: this()    {
			if ( !Assign(atom, host) ) throw new ArgumentException(am.bkh(-420744256));
		}
		
		public SourceInformationElement(IndirectObject obj)
			: this() {
			if ( !Assign(obj) ) throw new ArgumentException(am.bkh(-420744436));
		}
		
		public SourceInformationElement(Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Non-dictionary atoms make Assign fail, so the atom and object constructors throw
		/// ArgumentException for them.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion
		
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		#region RequiredEntries / GetEntryVersion / Validate
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries (entries);
			entries.AddRange(new string[] {
				am.bkh(-420785217)
			});
		}

		/// <summary>
		/// The five keys this class reads are all PDF10, unless the base class already answered for
		/// the key.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if ( version != PDFVersion.Default ) return version;
			
			if ( entry == am.bkh(-420785217)
				|| entry == am.bkh(-420804876)
				|| entry == am.bkh(-420743893)
				|| entry == am.bkh(-420750033)
				|| entry == am.bkh(-420743548) )
				version = PDFVersion.PDF10;

			return version;
		}

		public override void Validate(Validation validation) {
			try {
				if ( !validation.Start(this) ) return;
				base.Validate(validation);

				ValidationContext = validation;
				
				validation.Start(am.bkh(-420785217));
				{
					Element AU = EntryAU;
					if ( AU == null ) validation.ReportMissingRequiredEntry();
					if ( AU != null && AU.Atom is StringAtom ) {
						string ASCII = ((StringAtom)AU.Atom).Text;
					}
					// AU is validated whichever wrapper the getter built, a plain Element or a
					// UrlAliasElement.
					if ( AU != null ) AU.Validate(validation);
				}
					
				validation.Start(am.bkh(-420804876));
				string Ts = EntryTS;

				validation.Start(am.bkh(-420743893));
				string E = EntryE;

				validation.Start(am.bkh(-420750033));
				int? S = EntryS;

				validation.Start(am.bkh(-420743548));
				WebCaptureCommandElement C = EntryC;
				if ( C != null ) {
					// A command held directly in the dictionary has a null Ref and is reported as
					// not indirect, then validated anyway.
					if ( C.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					C.Validate(validation);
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
		/// <summary>
		/// When the entry is absent or resolves to null, nothing is cached and null is returned, so
		/// later reads look again.
		/// </summary>
		public Element EntryAU		{
			get {
				if ( mEntryAU == null ) {
					Atom atom = DictAtom[am.bkh(-420785217)];
					// The raw atom may be a reference, so it is resolved through Host before its
					// kind is tested.
					Atom recovered = Host.Resolve(atom);
					if ( recovered != null ) {
						if ( recovered is StringAtom ) {
							// A string value is wrapped from the original atom, not the resolved
							// one. Any other resolved kind is read as a UrlAliasElement.
							mEntryAU = new Element(atom, Host);
						} else {
							mEntryAU = GetElement<UrlAliasElement>(am.bkh(-420785217), false, null);
						}
					}
				}
				return mEntryAU;
			}
			set {
				// String atoms and unknown element types go through AutodetectFactory,
				// UrlAliasElement keeps its own type, and null clears the entry.
				if ( value != null && value.Atom is StringAtom ) {
					mEntryAU = SetElement<Element>(am.bkh(-420785217), false, ElementFactories.AutodetectFactory, value);
				} else if ( value is UrlAliasElement ) {
					mEntryAU = SetElement<UrlAliasElement>(am.bkh(-420785217), false, null, value as UrlAliasElement);
				} else if ( value != null ) {
					mEntryAU = SetElement<Element>(am.bkh(-420785217), false, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryAU = SetElement<Element>(am.bkh(-420785217), false, null, null);
				}
			}
		}
		public string EntryTS {
			get {
				return GetString(am.bkh(-420804876));
				}
			set {
				SetString(am.bkh(-420804876), value);
			}
		}
		public string EntryE {
			get {
				return GetString(am.bkh(-420743893));
				}
			set {
				SetString(am.bkh(-420743893), value);
			}
		}
		public int? EntryS {
			get {
				return GetNum(am.bkh(-420750033));
				}
			set {
				SetNum(am.bkh(-420750033), value);
			}
		}
		public WebCaptureCommandElement EntryC		{
			get {
				if ( mEntryC == null ) mEntryC = GetElement<WebCaptureCommandElement>(am.bkh(-420743548), true, null);
				return mEntryC;
			}
			set {
				mEntryC = SetElement<WebCaptureCommandElement>(am.bkh(-420743548), true, null, value);
			}
		}
		#endregion

		public override void ClearCache() {
			base.ClearCache();
			mEntryAU = null;
			mEntryC = null;
		}
	}
	#endregion
}
