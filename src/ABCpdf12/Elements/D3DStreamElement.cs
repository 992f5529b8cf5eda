/*
 * Wraps a PDF stream object as a typed element for 3D stream dictionaries, exposing each
 * dictionary entry as a property that resolves a typed child element on first read and caches it
 * in a field. Constructors either bind to an existing atom or object, throwing ArgumentException
 * when it is not a stream, or create a new stream in the host of a related element.
 * GetEntryVersion reports the minimum PDF version for each entry, checking the base class first
 * and then the stream part. Validate checks the entries in a fixed order, calling validation.Start
 * with each key before checking it so that reports attach to that entry. ClearCache drops every
 * cached child so the next read goes back to the dictionary.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Provides access to a Stream element which holds Type 3D streams.
	/// </summary>
	/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.StreamElement" />
	/// <platform>Microsoft Windows, Linux, and macOS</platform>
	/// <supportedVersions>
	/// <version>8</version>
	/// <version>9</version>
	/// <version>10</version>
	/// <version>11</version>
	/// <version>12</version>
	/// <version>13</version>
	/// <version>14</version>
	/// </supportedVersions>
	public class D3DStreamElement : Element {
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DViewElement> mEntryVA;
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDV;
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryResources;
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryOnInstantiate;
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected D3DAnimationStyleElement mEntryAN;
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;
		private static class Factories {
			public static Element.Factory First;
			public static Element.Factory Second;
		}
		/// <exclude/>
		public D3DStreamElement() : base() {
#pragma warning disable CS0618
			// New instances start out indirect, and every other constructor chains through this
			// one, so they all start indirect unless told otherwise.
			Indirect = true;
#pragma warning restore
		}
		/// <exclude/>
		public D3DStreamElement(Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
			: this() {
			// Assign returns false when the atom does not resolve to a stream object, so binding
			// to a plain dictionary throws here.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <exclude/>
		public D3DStreamElement(IndirectObject obj)
			: this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <exclude/>
		public D3DStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// With CreationOptions.Default neither branch runs, so the element stays indirect from
			// the parameterless constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The relation only supplies the host; the new stream is created in that host but is
			// not attached to the relation as an entry.
			Create(relation.Host);
		}
		/// <summary>
		/// Create an empty D3DStreamElement on host.
		/// </summary>
		protected override void Create(IndirectObject host) {
#pragma warning disable CS0618
			// Creates a fresh, empty StreamObject in the host's soup and binds this element to it.
			Assign(new StreamObject(host.Soup));
#pragma warning restore
		}
		/// <exclude/>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Short-circuits: the base assignment runs first, then the bound object must be a
			// StreamObject for the result to be true.
			return base.Assign(atom, host) && Object is StreamObject;
		}
		/// <exclude/>
		public override object Clone() {
			// The clone keeps this element's current Indirect setting.
			return Element.Clone<D3DStreamElement>(this, Indirect);
		}
		/// <exclude/>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Adds two keys to the base list, the same keys that EntrySubtype and EntryColorSpace
			// use.
			entries.AddRange(new string[] { am.bkh(-420772616), am.bkh(-420759576) });
		}
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			// PDF10 means no specific requirement, so any higher answer from the base class wins
			// outright.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.PDF10) return result;
			StreamElement streamElement = StreamElement;
			if (streamElement != null) {
				// The stream part is consulted next, so stream-level keys keep their own versions.
				result = streamElement.GetEntryVersion(entry);
				if (result != PDFVersion.PDF10) return result;
			}
			// Only the key used by EntryAN maps above PDF10. For example, if the base and the
			// stream both answer PDF10 for that key, the result is PDF17. Unknown keys fall
			// through and return PDF10.
			if (entry == am.bkh(-420792259))
				result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420792278))
				result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420760626))
				result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420792296))
				result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420792285))
				result = PDFVersion.PDF17;
			else if (entry == am.bkh(-420760090))
				result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420772616))
				result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420759576))
				result = PDFVersion.PDF10;
			return result;
		}
		/// <exclude/>
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish is called even when Start
				// declines.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set so that children can reach the validation, as the array loop and the
				// indirect check below do.
				ValidationContext = validation;
				StreamElement streamElement = StreamElement;
				if (streamElement != null) streamElement.Validate(validation);
				else validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				// The entry is optional, so null passes; any other value that differs from the
				// expected name is reported.
				if (entryType != am.bkh(-420804686) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkh(-420772616));
				string entrySubtype = EntrySubtype;
				// A null value is reported as missing, and the next check skips it, so it is
				// reported only once.
				if (entrySubtype == null) validation.ReportMissingRequiredEntry();
				if (entrySubtype != am.bkh(-420792308) && entrySubtype != am.bkh(-420792198) && entrySubtype != null)
					validation.ReportIncorrectEntryValue(entrySubtype);
				validation.Start(am.bkh(-420792259));
				int size;
				int i;
				ArrayElement<D3DViewElement> arrayElement = EntryVA;
				if (arrayElement != null) {
					D3DViewElement item;
					size = arrayElement.Count;
					try {
						// mEntryVA is the same object as arrayElement because the EntryVA getter
						// caches into it. The finally block clears the context even if an item
						// throws. Null items are skipped.
						mEntryVA.ValidationContext = ValidationContext;
						for (i = 0; i < size; i++) {
							item = arrayElement[i];
							if (item != null) {
								item.Validate(validation);
							}
						}
					} finally {
						mEntryVA.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420792278));
				Element element = EntryDV;
				if ((element != null) && (element.Atom is NumAtom)) {
					double entryDVNumValue = (element.Atom as NumAtom).Num;
				}
				// The entry may be a number, a name, a string or a view dictionary; only the name
				// form is checked against three allowed names.
				if ((element != null) && (element.Atom is NameAtom)) {
					string entryDVNameValue = (element.Atom as NameAtom).Text;
					if (entryDVNameValue != am.bkh(-420757864) && entryDVNameValue != am.bkh(-420805267) && entryDVNameValue != am.bkh(-420743909) && entryDVNameValue != null)
						validation.ReportIncorrectEntryValue(entryDVNameValue);
				}
				if ((element != null) && (element.Atom is StringAtom)) {
					string entryDVStringValue = (element.Atom as StringAtom).Text;
				}
				// Whatever form the entry takes, it is then validated as an element.
				if ((element != null)) element.Validate(validation);
				validation.Start(am.bkh(-420760626));
				NameTreeNodeElement<Element> entryResources = EntryResources;
				if (entryResources != null) entryResources.Validate(validation);
				validation.Start(am.bkh(-420792296));
				StreamElement entryOnInstantiate = EntryOnInstantiate;
				if (entryOnInstantiate != null) {
					// A null Ref means the stream is stored directly, which this entry does not
					// allow, so it is reported.
					if ((entryOnInstantiate.Ref == null) && (ValidationContext != null)) ValidationContext.ReportNotIndirectObject();
					entryOnInstantiate.Validate(validation);
				}
				validation.Start(am.bkh(-420792285));
				D3DAnimationStyleElement entryAN = EntryAN;
				if (entryAN != null) entryAN.Validate(validation);
				validation.Start(am.bkh(-420759576));
				ColorSpaceElement entryColorSpace = EntryColorSpace;
				if (entryColorSpace != null) entryColorSpace.Validate(validation);
			} catch (Exception exception) { validation.ReportException(this, exception);
			} finally {
				// Cleared even after an exception so that the element is not left tied to this
				// validation run.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Convenience property that gives access to the raw Stream data and its subdictionary.
		/// </summary>
		/// <seealso cref="P:WebAlvetor.ABCpdf12.Elements.D3DStreamElement.StreamElement" />
		public StreamElement StreamElement {
			get { return GetStreamElement(); }
		}
		/// <summary>
		/// (Optional) The type of PDF object that this dictionary describes;
		/// 3D for a 3D stream.
		/// </summary>
		/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.NameElement" />
		public string EntryType {
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}
		/// <summary>
		/// (Required) The subtype of the 3D stream.
		/// </summary>
		/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.NameElement" />
		public string EntrySubtype {
			get { return GetName(am.bkh(-420772616)); }
			set { SetName(am.bkh(-420772616), value); }
		}
		/// <summary>
		/// (Optional) An array of 3D views available for this stream.
		/// </summary>
		/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.D3DViewElement" />
		public ArrayElement<D3DViewElement> EntryVA {
			get {
				// A missing entry leaves the field null, so the lookup is repeated on each read
				// until a value exists.
				if (mEntryVA == null) mEntryVA = GetArrayElement<D3DViewElement>(am.bkh(-420792259));
				return mEntryVA;
			}
			// The setter writes the dictionary entry and caches the element it returns.
			set { mEntryVA = SetArrayElement<D3DViewElement>(am.bkh(-420792259), false, false, false, (Element.Factory)null, value); }
		}
		/// <summary>
		/// (Optional) The initial view that should be displayed, given as a number, a name, a string or a view.
		/// </summary>
		/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.Element" />
		/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.NameElement" />
		/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.StringElement" />
		/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.D3DViewElement" />
		public Element EntryDV {
			get {
				if (mEntryDV == null) {
					// The raw atom is kept while the resolved one is used only for the type test.
					// For example, a reference to a number is wrapped as a plain Element around
					// the reference atom.
					Atom atom = DictAtom[am.bkh(-420792278)];
					Atom deref = Host.Resolve(atom);
					if (deref is NumAtom) mEntryDV = new Element(atom, Host);
					else if (deref is NameAtom) mEntryDV = new Element(atom, Host);
					else if (deref is StringAtom) mEntryDV = new Element(atom, Host);
					else mEntryDV = GetElement<D3DViewElement>(am.bkh(-420792278));
				}
				return mEntryDV;
			}
			set {
				// The setter picks the path by atom type: numbers, names, strings and other
				// elements go through the autodetect factory, a D3DViewElement is stored with no
				// factory, and null is passed on with no factory.
				if ((value != null) && (value.Atom is NumAtom)) mEntryDV = SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value);
				else if ((value != null) && (value.Atom is NameAtom)) mEntryDV = SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value);
				else if ((value != null) && (value.Atom is StringAtom)) mEntryDV = SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value);
				else if ((value is D3DViewElement)) mEntryDV = SetElement<D3DViewElement>(am.bkh(-420792278), false, null, value as D3DViewElement);
				else if ((value != null)) mEntryDV = SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value);
				else mEntryDV = SetElement<Element>(am.bkh(-420792278), false, null, null);
			}
		}
		/// <summary>
		/// (Optional) A name tree containing the named resources for the 3D artwork.
		/// </summary>
		/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.NameTreeNodeElement`1" />
		public NameTreeNodeElement<Element> EntryResources {
			get {
				if (mEntryResources == null) {
					mEntryResources = GetElement<NameTreeNodeElement<Element>>(am.bkh(-420760626));
					// The name tree's ElementFactory is cleared after it is fetched.
					if (mEntryResources != null) mEntryResources.ElementFactory = null;
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<NameTreeNodeElement<Element>>(am.bkh(-420760626), false, null, value); }
		}
		/// <summary>
		/// (Optional) An indirect stream associated with the instantiation of the 3D artwork.
		/// </summary>
		/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.StreamElement" />
		public StreamElement EntryOnInstantiate {
			get {
				// Unlike the other entries, both the getter and the setter pass true as the second
				// argument, matching Validate's check that this stream is indirect.
				if (mEntryOnInstantiate == null) mEntryOnInstantiate = GetElement<StreamElement>(am.bkh(-420792296), true);
				return mEntryOnInstantiate;
			}
			set { mEntryOnInstantiate = SetElement<StreamElement>(am.bkh(-420792296), true, null, value); }
		}
		/// <summary>
		/// (Optional; PDF 1.7) A dictionary of playback animation styles.
		/// </summary>
		/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.D3DAnimationStyleElement" />
		public D3DAnimationStyleElement EntryAN {
			get {
				if (mEntryAN == null) mEntryAN = GetElement<D3DAnimationStyleElement>(am.bkh(-420792285));
				return mEntryAN;
			}
			set { mEntryAN = SetElement<D3DAnimationStyleElement>(am.bkh(-420792285), false, null, value); }
		}
		/// <summary>
		/// (Required) The color space in which color values passed to the artwork (for example, as annotation properties) are to be interpreted.
		/// </summary>
		/// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.ColorSpaceElement" />
		public ColorSpaceElement EntryColorSpace {
			get {
				// ColorSpaceFactory is used for both get and set, so the concrete color space
				// element is chosen from the stored value.
				if (mEntryColorSpace == null) mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set { mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory, value); }
		}
		/// <exclude/>
		public override void ClearCache() {
			// All six cached children are dropped so the next read re-resolves from the
			// dictionary; without this, changes made to the dictionary outside these setters would
			// be hidden behind stale cached elements.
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
