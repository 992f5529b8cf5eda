using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

	/// <summary>
	/// SeparationElement
	/// </summary>
	public class SeparationElement : Element {
	
		/// <summary>
		/// Create a SeparationElement.
		/// </summary>
		public SeparationElement() {
		}
		
		/// <summary>
		/// Create a SeparationElement.
		/// </summary>
		/// <param name="atom">Creation atom.</param>
		/// <param name="host">Creation host.</param>
		public SeparationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}

		}
		
		/// <summary>
		/// Create a SeparationElement.
		/// </summary>
		/// <param name="obj">Creation object.</param>
		public SeparationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		} 
		
		/// <summary>
		/// Create a SeparationElement.
		/// </summary>
		/// <param name="relation">The relation for the new element.</param>
		/// <param name="options">Creation options.</param>
		public SeparationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		
		/// <summary>
		/// Assign this element.
		/// </summary>
		/// <param name="atom">Assignment atom.</param>
		/// <param name="host">Assignment host.</param>
		/// <returns>A <see cref="System.Boolean"/></returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		/// <summary>
		/// Clone this element (deep copy exluding indirect element references)
		/// </summary>
		/// <returns>A clone of the element</returns>
		public override object Clone() {
			return Clone<SeparationElement>(this, Indirect);
		}
		
		/// <summary>
		/// Get Required Entries
		/// </summary>
		/// <param name="entries">The list to add the required entry names to.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Both Pages and DeviceColorant are listed as required, but Validate only reports a
			// missing Pages.
			entries.AddRange(new string[] {am.bkh(-420746692), am.bkh(-420785962),});
		}
		
		/// <summary>
		/// Find the PDF version that an entry was first defined in.
		/// </summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>A <see cref="PDFVersion"/> enumeration value indicating PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return version;
			}
			if (entry == am.bkh(-420746692)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420785962)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420759576)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}
		
		/// <summary>
		/// Validate this element.
		/// </summary>
		/// <param name="validation">The validation context.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420746692));

				// Reading the property fills mEntryPages, which the try block below relies on
				// being non-null.
				ArrayElement<PageObjectElement> pages = EntryPages;
				if (pages == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (pages != null) {
					int pages__count = pages.Count;
					try {
						mEntryPages.ValidationContext = ValidationContext;
						for (int j = 0; j < pages__count; ++j) {
							PageObjectElement child = pages[j];
							if (child != null) {
								child.Validate(validation);
							}
						}
					}
					finally {
						mEntryPages.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420785962));

				Element DeviceColorant = EntryDeviceColorant;
				// The colorant is read as either a name or a string for its text; no other type
				// and no particular value is reported.
				if (DeviceColorant != null && DeviceColorant.Atom is NameAtom) {
					string Name = (DeviceColorant.Atom as NameAtom).Text;
				}
				if (DeviceColorant != null && DeviceColorant.Atom is StringAtom) {
					string Name = (DeviceColorant.Atom as StringAtom).Text;
				}
				validation.Start(am.bkh(-420759576));

				ArrayElement<ColorSpaceElement> colorSpaces = EntryColorSpace;
				if (colorSpaces != null) {
					int colorspace_count = colorSpaces.Count;
					try {
						mEntryColorSpace.ValidationContext = ValidationContext;
						// Color spaces are optional; each present, non-null slot is validated with
						// the array sharing this context.
						for (int i = 0; i < colorspace_count; ++i) {
							ColorSpaceElement child = colorSpaces[i];
							if (child != null) {
								child.Validate(validation);
							}
						}
					}
					finally {
						mEntryColorSpace.ValidationContext = null;
					}
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// Get set the Pages entry
		/// </summary>
		public ArrayElement<PageObjectElement> EntryPages {
			get {
				if (mEntryPages == null) {
					// The second argument differs from the other arrays here and is passed as true
					// for Pages.
					mEntryPages = GetArrayElement<PageObjectElement>(am.bkh(-420746692), true, false, false, null);
				}
				return mEntryPages;
			}
			set { 
				mEntryPages = SetArrayElement<PageObjectElement>(am.bkh(-420746692), true, false, false, null, value);
			}
		}
		/// <summary>
		/// Get set the DeviceColorant entry
		/// </summary>
		public Element EntryDeviceColorant {
			get {
				if (mEntryDeviceColorant == null) {
					// The raw atom may be a reference; the type test uses the resolved value, but
					// the element is built on the unresolved atom.
					Atom atom = DictAtom[am.bkh(-420785962)];
					Atom ref_atom = Host.Resolve(atom);
					// Only a name or a string is cached; any other type leaves the cache null, so
					// the getter returns null and retries the lookup on every read.
					if (ref_atom != null) {
						if (ref_atom is NameAtom) {
							mEntryDeviceColorant = new Element(atom, Host);
						}
						else if (ref_atom is StringAtom) {
							mEntryDeviceColorant = new Element(atom, Host);
						}
					}
				}
				return mEntryDeviceColorant;
			}
			set {
				if (value != null && value.Atom is NameAtom) {
					mEntryDeviceColorant = SetElement<Element>(am.bkh(-420785962), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null && value.Atom is StringAtom) {
					mEntryDeviceColorant = SetElement<Element>(am.bkh(-420785962), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null) {
					mEntryDeviceColorant = SetElement<Element>(am.bkh(-420785962), false, ElementFactories.AutodetectFactory, value);
				}
				else {
					// A null value is written with no factory to remove or clear the entry, and
					// the cache becomes whatever SetElement returns.
					mEntryDeviceColorant = SetElement<Element>(am.bkh(-420785962), false, null, null);
				}
			}
		}
		/// <summary>
		/// Get set the ColorSpace entry
		/// </summary>
		public ArrayElement<ColorSpaceElement> EntryColorSpace {
			get {
				if (mEntryColorSpace == null) {
					mEntryColorSpace = GetArrayElement<ColorSpaceElement>(am.bkh(-420759576), false, false, false, ElementFactories.ColorSpaceFactory);
				}
				return mEntryColorSpace;
			}
			set { 
				mEntryColorSpace = SetArrayElement<ColorSpaceElement>(am.bkh(-420759576), false, false, false, ElementFactories.ColorSpaceFactory, value);
			}
		}
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<PageObjectElement> mEntryPages;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected Element mEntryDeviceColorant;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<ColorSpaceElement> mEntryColorSpace;
		/// <summary>
		/// Clear any cached object references held by this element.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryPages = null;
			mEntryDeviceColorant = null;
			mEntryColorSpace = null;
		}
		
	}
}
