// D3DStreamElement.cs
//

#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operators;
using WebAlvetor.ABCpdf11.OperatorTables;

#endregion

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Wraps a PDF stream object and exposes its dictionary entries Type, Subtype, VA, DV,
	/// Resources, OnInstantiate, AN and ColorSpace as typed properties. The element-valued entries
	/// are built lazily on first read and cached in the protected fields below.
	/// </summary>
	public class D3DStreamElement : Element {
		/// <summary>
		/// Each cache field is filled by the first read of its property and replaced by its setter.
		/// ClearCache sets it back to null; an absent entry leaves it null, so the dictionary is
		/// read again on every get.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<D3DViewElement> mEntryVA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryDV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<Element> mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement mEntryOnInstantiate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected D3DAnimationStyleElement mEntryAN;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ColorSpaceElement mEntryColorSpace;

		public D3DStreamElement() {
			// Every constructor chains here, so new instances start indirect; only the relation
			// constructor with an explicit Direct option turns this off.
			Indirect = true;
		}

		public D3DStreamElement(Atom atom, IndirectObject host)
			: this() {
			// Assign fails unless the base assignment succeeds and the wrapped object is a
			// StreamObject, so wrapping any non-stream object throws here.
			if (!Assign(atom, host)) throw new ArgumentException(Global_.Def("an error occurred"));
		}

		public D3DStreamElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) throw new ArgumentException(Global_.Def("an error occurred"));
		}

		public D3DStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// With CreationOptions.Default, neither branch runs and Indirect stays true from the
			// default constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Creates a fresh StreamObject in the relation's host soup and assigns it to this
			// element.
			Create(relation.Host);
		}

		protected override void Create(IndirectObject host) {
			Assign(new StreamObject(host.Soup));
		}

		public override bool Assign(Atom atom, IndirectObject host) {
			// The stream check runs only after the base assignment succeeds, thanks to
			// short-circuiting.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		public override object Clone() {
			return Element.Clone<D3DStreamElement>(this, Indirect);
		}

		/// <exclude/>
public StreamElement StreamElement { get { return GetStreamElement(); } }

		/// <exclude/>
internal override void GetRequiredEntries(List<string> entries) {
			// Subtype and ColorSpace are appended after whatever the base class requires.
			base.GetRequiredEntries(entries);
			string[] entryNames = new string[] {
					"Subtype", 
					"ColorSpace"
				};
			entries.AddRange(entryNames);
		}

		/// <exclude/>
public override PDFVersion GetEntryVersion(string entry) {
			// The first version above PDF10 wins, checked in this order: base result, then stream
			// peer, then the table below. For "AN", base and peer both give PDF10, so the result
			// is PDF17. An unknown name falls to default and returns the PDF10 already held.
			PDFVersion entryHighest = base.GetEntryVersion(entry);
			if (entryHighest != PDFVersion.PDF10) return entryHighest;
			StreamElement entryStreamPeer = StreamElement;
			if (entryStreamPeer != null) {
				entryHighest = entryStreamPeer.GetEntryVersion(entry);
				if (entryHighest != PDFVersion.PDF10) return entryHighest;
			}
			switch (entry) {
				case "Type": return PDFVersion.PDF10;
				case "VA": return PDFVersion.PDF10;
				case "DV": return PDFVersion.PDF10;
				case "Resources": return PDFVersion.PDF10;
				case "OnInstantiate": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF10;
				case "AN": return PDFVersion.PDF17;
				case "ColorSpace": return PDFVersion.PDF10;
				default: return entryHighest;
			}
		}

		/// <exclude/>
public string EntryType {
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <exclude/>
public string EntrySubtype {
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		/// <exclude/>
public ArrayElement<D3DViewElement> EntryVA {
			get {
            if (mEntryVA == null) mEntryVA = GetArrayElement<D3DViewElement>("VA", false, false, false);
            return mEntryVA;
			}
			set { mEntryVA = SetArrayElement("VA", false, false, false, null, value); }
		}

		/// <exclude/>
public Element EntryDV {
			get {
            if (mEntryDV == null) {
               // DV is read raw and then resolved through the host, so an indirect reference is
               // looked through for the type test. A number, name or string is wrapped as a plain
               // Element over the unresolved atom. Any other value, such as a dictionary, is read
               // as a D3DViewElement.
               var atm = DictAtom["DV"];
               var atmRe = Host.Resolve(atm);
               if (atmRe != null) {
                  if (atmRe is NumAtom) mEntryDV = new Element(atm, Host);
                  else if (atmRe is NameAtom) mEntryDV = new Element(atm, Host);
                  else if (atmRe is StringAtom) mEntryDV = new Element(atm, Host);
                  else mEntryDV = GetElement<D3DViewElement>("DV");
               }
            } 
		      return mEntryDV;
         }
			set {
            // A number, name, string or any non-view element is written through the autodetect
            // factory. A D3DViewElement is written with no factory, and null is passed on with no
            // factory.
            if (value != null && value.Atom is NumAtom) mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
            else if (value != null && value.Atom is NameAtom) mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
            else if (value != null && value.Atom is StringAtom) mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
            else if (value is D3DViewElement) mEntryDV = SetElement<D3DViewElement>("DV", false, null, value as D3DViewElement);
            else if (value != null) mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
            else mEntryDV = SetElement<Element>("DV", false, null, null);
         }
		}

		/// <exclude/>
public NameTreeNodeElement<Element> EntryResources {
			get {
            if (mEntryResources == null) {
               mEntryResources = GetElement<NameTreeNodeElement<Element>>("Resources", false);
               // The ElementFactory is cleared only once, when the node is first loaded into the
               // cache.
               if (mEntryResources != null) mEntryResources.ElementFactory = null;
            }
            return mEntryResources;
			}
			set { mEntryResources = SetElement<NameTreeNodeElement<Element>>("Resources", false, null, value); }
		}

		/// <exclude/>
public StreamElement EntryOnInstantiate {
			get {
            // OnInstantiate is read and written with the same true flag. Validate separately
            // reports it when it has no Ref.
            if (mEntryOnInstantiate == null) mEntryOnInstantiate = GetElement<StreamElement>("OnInstantiate", true);
            return mEntryOnInstantiate;
			}
			set { mEntryOnInstantiate = SetElement<StreamElement>("OnInstantiate", true, null, value); }
		}

		/// <exclude/>
public D3DAnimationStyleElement EntryAN {
			get {
            if (mEntryAN == null) mEntryAN = GetElement<D3DAnimationStyleElement>("AN", false);
            return mEntryAN;
			}
			set { mEntryAN = SetElement<D3DAnimationStyleElement>("AN", false, null, value); }
		}

		/// <exclude/>
public ColorSpaceElement EntryColorSpace {
			get {
            // Reads and writes both go through ColorSpaceFactory, so that factory picks the
            // concrete color space class.
            if (mEntryColorSpace == null) mEntryColorSpace = GetElement<ColorSpaceElement>("ColorSpace", false, ElementFactories.ColorSpaceFactory);
            return mEntryColorSpace;
			}
			set { mEntryColorSpace = SetElement<ColorSpaceElement>("ColorSpace", false, ElementFactories.ColorSpaceFactory, value); }
		}

		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish is called and the context
				// is cleared even when Start declines.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Reports from nested checks, such as ReportNotIndirectObject, go through this
				// context until the finally block clears it.
				ValidationContext = validation;
				Element entryElemRefer;
				string entryNameRefer;
				int i;
				// The stream peer is validated before any entry. If it is missing, the report is
				// made before any entry Start is called.
				StreamElement entryStreamPeer = StreamElement;
				if (entryStreamPeer != null) {
					entryStreamPeer.Validate(validation);
				}
				if (entryStreamPeer == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start("Type");
				string entryType = EntryType;
				// Type passes only when absent or equal to "FunctionType"; any other name is
				// reported as incorrect.
				switch (entryType) {
					case null: break;
					case "FunctionType": break;
					default: validation.ReportIncorrectEntryValue(entryType); break;
				}
				validation.Start("Subtype");
				string entrySubtype = EntrySubtype;
				// A missing Subtype is reported here. The null case in the switch below then
				// passes, so the same problem is not reported twice.
				if (entrySubtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				switch (entrySubtype) {
					case null: break;
					case "BspD3D": break;
					case "AnimatedD3D": break;
					default: validation.ReportIncorrectEntryValue(entrySubtype); break;
				}
				validation.Start("VA");
				ArrayElement<D3DViewElement> entryViews = EntryVA;
				if (entryViews != null) {
					int count = entryViews.Count;
					Element view;
					try {
						// The EntryVA read just above filled mEntryVA, so it is the same array as
						// entryViews. Its context is cleared in finally even if a view throws;
						// null slots are skipped.
						mEntryVA.ValidationContext = ValidationContext;
						for (i = 0; i < count; i++) {
							view = entryViews[i];
							if (view != null) {
								view.Validate(validation);
							}
						}
					}
					finally {
						mEntryVA.ValidationContext = null;
					}
				}
				validation.Start("DV");
				entryElemRefer = EntryDV;
				if (entryElemRefer != null) {
					if (entryElemRefer.Atom is NumAtom) {
						double entryNum = ((NumAtom)entryElemRefer.Atom).Num;
					}
				}
				if (entryElemRefer != null) {
					if (entryElemRefer.Atom is NameAtom) {
						entryNameRefer = ((NameAtom)entryElemRefer.Atom).Text;
						// Only the name form of DV is checked against this list. Number and string
						// forms are accepted whatever their value, then validated as elements
						// below.
						switch (entryNameRefer) {
							case null: break;
							case "BitsPerSample": break;
							case "DeviceType": break;
							case "DefaultForeground": break;
							default: validation.ReportIncorrectEntryValue(entryNameRefer); break;
						}
					}
				}
				if (entryElemRefer != null) {
					if (entryElemRefer.Atom is StringAtom) {
						string entryText = ((StringAtom)entryElemRefer.Atom).Text;
					}
				}
				if (entryElemRefer != null) {
					entryElemRefer.Validate(validation);
				}
				validation.Start("Resources");
				NameTreeNodeElement<Element> entryTreeRefer = EntryResources;
				if (entryTreeRefer != null) {
					entryTreeRefer.Validate(validation);
				}
				validation.Start("OnInstantiate");
				entryStreamPeer = EntryOnInstantiate;
				if (entryStreamPeer != null) {
					// A direct OnInstantiate stream is reported but still validated.
					if (entryStreamPeer.Ref == null) {
						if (ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					}
					entryStreamPeer.Validate(validation);
				}
				validation.Start("AN");
				D3DAnimationStyleElement entryStatePeer = EntryAN;
				if (entryStatePeer != null) {
					entryStatePeer.Validate(validation);
				}
				validation.Start("ColorSpace");
				ColorSpaceElement entrySpacePeer = EntryColorSpace;
				if (entrySpacePeer != null) {
					entrySpacePeer.Validate(validation);
				}
			}
			catch(Exception e) {
				// Any exception from reading or checking an entry becomes a report against this
				// element instead of propagating.
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				// Finish is always paired with the Start at the top, whatever path the try block
				// took.
				validation.Finish(this);
			}
		}

		/// <exclude/>
public override void ClearCache() {
			// Dropping every cached wrapper makes the next read of each property rebuild it from
			// the current dictionary.
			base.ClearCache();
			mEntryVA = null;
			mEntryDV = null;
			mEntryResources = null;
			mEntryOnInstantiate = null;
			mEntryAN = null;
			mEntryColorSpace = null;
		}
	}
}
