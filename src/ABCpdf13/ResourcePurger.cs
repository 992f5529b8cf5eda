/*
 * Finds, for a page and every form XObject reachable from its content, the XObject and font names
 * that each content stream uses, then rewrites those objects' resource dictionaries, as the two
 * flags select, to hold only those names. Scan walks the graph recursively and records one RezInfo
 * per object ID in _infos, and Purge works only from that map, so Scan must come first. Names are
 * resolved through one Resorcerer, whose cache is shared by every Scan on this instance.
 * PurgeFonts must already be true when Scan runs, because a RezInfo gets a font map only if the
 * flag was set when it was created.
 */
using System;
using System.Collections.Generic;
using System.Text;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13 {
	internal class ResourcePurger {
		public bool PurgeImages = false;
		public bool PurgeFonts = false;

		Resorcerer resorcerer = new Resorcerer();

		/// <summary>
		/// Keyed by object ID; a form shared by several pages keeps the RezInfo of the first page
		/// that scanned it.
		/// </summary>
		internal Dictionary<int, RezInfo> _infos = new Dictionary<int, RezInfo>();

		public ResourcePurger() {
		}

		public void Scan( Page page ) {
			// done stops cycles and repeated forms within one Scan; unlike _infos, it is not kept
			// between Scan calls.
			var done = new HashSet<int>();
			Scan1( page, page, done );
		}

		void Scan1( Page page, IndirectObject io, HashSet<int> done ) {
			if( io == null || done.Contains( io.ID ) ) return;
			done.Add( io.ID );
			Page pageAsPage = io as Page;
			FormXObject fxo = io as FormXObject;
			RezInfo rezInfo = null;
			_infos.TryGetValue( io.ID, out rezInfo );
			if( rezInfo == null ) {
				rezInfo = new RezInfo( page, io, this.PurgeFonts );
				_infos[ io.ID ] = rezInfo;
			} // in case the page is just a copy of a prior one
			// A form first met under an earlier page already belongs to that page's RezInfo, so it
			// is not scanned again for this one.
			if( rezInfo.Page.ID != page.ID ) return;
			// A page supplies its content data and a form XObject supplies its decompressed
			// stream; any other object leaves content null.
			byte[] content = pageAsPage != null ? pageAsPage.GetContentData() : null;
			if( fxo != null ) {
				// The call with a null buffer returns the length needed, and the second call fills
				// the buffer of that size.
				content = new byte[ fxo.CopyDecompressedData( null, 0, int.MaxValue ) ];
				fxo.CopyDecompressedData( content, 0, int.MaxValue );
			}
			ArrayAtom atom = ArrayAtom.FromContentStream( content );
			// Each match of the fixed operator gives its position in the atom array; only operands
			// that are names are recorded.
			foreach( var i in OpAtom.Find( atom, am.bkh( -420770980 ) ) ) {
				NameAtom name = OpAtom.GetParameter( atom, i.Item2 ) as NameAtom;
				if( name != null ) rezInfo.XObjs[ name.Text ] = null; // retain order of key insertion
			}
			// Skipped when the font map is null, that is when PurgeFonts was false when this
			// object's RezInfo was created.
			if( rezInfo.Fonts != null )
			foreach( var i in OpAtom.Find( atom, am.bkh( -420770591 ) ) ) {
				Atom[] parms = OpAtom.GetParameters( atom, i.Item2 );
				if( parms != null ) {
					// The first parameter is cast directly, so a first operand that is not a name
					// throws InvalidCastException.
					NameAtom name = (NameAtom)parms[ 0 ];
					rezInfo.Fonts[ name.Text ] = null; // retain order of key insertion
				}
			}
			// get the underlying object for the XObjects
			{
                if (rezInfo.XObjs != null) {
                    Dictionary<string, AtomAndObject> objs = new Dictionary<string, AtomAndObject>();
                    foreach (var kv in rezInfo.XObjs) {
                        // Looks in io's own resources first and then in the page's; a name found
                        // in neither aborts the scan with an exception that carries io.ID and the
                        // key.
                        AtomAndObject obj = resorcerer.GetResource(io, page, ResourceType.XObject, kv.Key);
                        if (obj == null) {
                            throw new Exception(string.Format(am.bkh(-420823997), io.ID, kv.Key));
                        }
                        objs[kv.Key] = obj;
                    }
                    // Replaces the map of null placeholders, so after Scan every value holds the
                    // resolved atom and object.
                    rezInfo.XObjs = objs;
                }
            }
			// get the underlying object for the fonts
			{
                if (rezInfo.Fonts != null) {
                    Dictionary<string, AtomAndObject> objs = new Dictionary<string, AtomAndObject>();
                    foreach (var kv in rezInfo.Fonts) {
                        AtomAndObject obj = resorcerer.GetResource(io, page, ResourceType.Font, kv.Key);
                        if (obj == null) {
                            throw new Exception(string.Format(am.bkh(-420823665), io.ID, kv.Key));
                        }
                        objs[kv.Key] = obj;
                    }
                    rezInfo.Fonts = objs;
                }
            }
			// strip down again to just forms
			foreach( var kv in rezInfo.XObjs ) {
				// Only forms are followed; images and other XObjects stay in the map but are not
				// scanned.
				if( kv.Value.Object is FormXObject ) Scan1( page, kv.Value.Object, done );
			}
		}

		public void Purge() {
			// make all the foms self contained (we can factor out later, if purging)
			foreach( var kv in _infos )
				IndirectObject.MakeResourcesSelfContained( kv.Value.IO );
			// reference by id and strip down to just the forms
			foreach( var kv in _infos ) {
				RezInfo rezInfo = kv.Value;
				DictAtom pageResources = rezInfo.IO.Resolve( Atom.GetItem( rezInfo.IO.Atom, am.bkh( -420760626 ) ) ) as DictAtom;
				if( PurgeImages ) {
					// SetItem installs a new empty dictionary under the fixed key and returns it;
					// only the names seen in the content are copied back, as clones of the atoms
					// found during Scan, so every other entry drops out.
					DictAtom xObjs = (DictAtom)Atom.SetItem( pageResources, am.bkh( -420770560 ), new DictAtom() );
					foreach( var kv1 in rezInfo.XObjs ) xObjs[ kv1.Key ] = kv1.Value.Atom.Clone();
				}
				if( PurgeFonts ) {
					// The same for fonts; this loop needs Fonts to have been filled by Scan, which
					// happens only if PurgeFonts was already true then.
					DictAtom fonts = (DictAtom)Atom.SetItem( pageResources, am.bkh( -420770329 ), new DictAtom() );
					foreach( var kv1 in rezInfo.Fonts ) fonts[ kv1.Key ] = kv1.Value.Atom.Clone();
				}
			}
		}

		/// <summary>
		/// Record for one scanned object: the page it was scanned under, the object itself, and
		/// name-to-resource maps for XObjects and fonts, the font map being null when fonts are not
		/// purged.
		/// </summary>
		internal class RezInfo {
			public readonly Page Page;
			public readonly IndirectObject IO;
			public Dictionary<string, AtomAndObject> XObjs;
			public Dictionary<string, AtomAndObject> Fonts;

			RezInfo() {
			}
			public RezInfo( Page page, IndirectObject io, bool purgeFonts ) {
				this.Page = page;
				this.IO = io;
				this.XObjs = new Dictionary<string, AtomAndObject>();
				this.Fonts = purgeFonts ? new Dictionary<string, AtomAndObject>() : null;
			}
			/// <summary>
			/// Builds a multi-line debug dump; every null value is printed as the same placeholder
			/// string.
			/// </summary>
			public string ToStringDbg() {
				StringBuilder sb = new StringBuilder( am.bkh(-420823864) );
				sb.AppendLine( am.bkh(-420824007) + ( Page != null ? Page.ID.ToString() : am.bkh(-420746820) ) );
				sb.AppendLine( am.bkh(-420824011) + ( IO != null ? IO.ID.ToString() : am.bkh(-420746820) ) );
				ToStringDbg1( am.bkh(-420824029), XObjs, sb );
				ToStringDbg1( am.bkh(-420832907), Fonts, sb );
				sb.AppendLine( am.bkh(-420790721) );
				return sb.ToString();
			}
			/// <summary>
			/// A null map prints a single header line; otherwise there is one line per key with the
			/// atom and the resolved object's ID, then a closing line.
			/// </summary>
			void ToStringDbg1( string header, Dictionary<string, AtomAndObject> objs, StringBuilder sb ) {
				if( objs == null ) { sb.AppendLine( header + am.bkh(-420824033) ); return; }
				sb.AppendLine( header + am.bkh(-420824053) );
				foreach( var kv in objs ) {
					string key = kv.Key == null ? am.bkh(-420746820) : kv.Key;
					string value = am.bkh(-420746820);
					if( kv.Value != null ) {
						string atom = am.bkh(-420824064) + ( kv.Value.Atom != null ? kv.Value.Atom.ToString() : am.bkh(-420746820) ) ;
						string obj = string.Format( am.bkh(-420823940), kv.Value.Object != null ? (object)kv.Value.Object.ID : am.bkh(-420746820) );
						value = am.bkh(-420823955) + atom + am.bkh(-420750288) + obj + am.bkh(-420749715);
					}
					sb.AppendLine( am.bkh(-420823974) + key + am.bkh(-420823983) + value );
				}
				sb.AppendLine( am.bkh(-420771725) );
			}
		}
	}
}
