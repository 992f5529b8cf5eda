using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf12.Elements;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// PDF 1.7 Table 323.
	/// </summary>
	public class StructureElementElement : Element
	{
		/// <summary>
		/// Holds the element factories used by the array and element accessors, so each property
		/// passes the same shared delegate instead of looking it up on every call.
		/// </summary>
		private static class StaticConstructor
		{
			public static Element.Factory factory_EntryK = ElementFactories.StructureElementKidFactory;
			public static Element.Factory factory_EntryA = ElementFactories.AttributesElementFactory;
			public static Element.Factory factory_EntryC = ElementFactories.AutodetectFactory;
			public static Element.Factory factory_EntryAF = ElementFactories.FileSpecificationFactory;
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryK;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StructureElementElement> mEntryRef;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NamespaceElement mEntryNS;
		
		#region ** custom/extra
		
		/// <summary>
		/// New structure elements default to indirect objects, and the constructors that take
		/// options may override this.
		/// </summary>
		public StructureElementElement() : base()
		{
			Indirect = true;
		}
		public StructureElementElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Fails unless the atom is a dictionary, as checked in Assign.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public StructureElementElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Default options leave the indirect setting from the parameterless constructor unchanged.
		/// The new dictionary is created in the same host document as the relation.
		/// </summary>
		public StructureElementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		/// <summary>
		/// Succeeds only when the base assignment works and the underlying atom is a dictionary.
		/// Any other atom kind is rejected even if the base accepts it.
		/// </summary>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return (base.Assign(atom, host) && this.Atom is Atoms.DictAtom);
		}
		
		public override object Clone()
		{
			// The clone keeps this element's indirect setting.
			return StructureElementElement.Clone<StructureElementElement>(this, Indirect);
		}

		#endregion
		
		#region ** validation
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and P are the two required entries beyond those the base class requires.
			entries.AddRange(new string[]{am.bkh(-420750033), am.bkh(-420773322)});
		}
		
		/// <summary>
		/// The base class answers first, and any version it returns wins. Otherwise the entry
		/// length is switched on, so only keys of the listed lengths are compared. Unknown or null
		/// keys return PDFVersion.None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.None) return version;
			
			if (entry == null) return version;
			switch(entry.Length)
			{
				case 1:
					switch(entry[0])
					{
						case 'A': return PDFVersion.PDF10; // A
						case 'C': return PDFVersion.PDF10; // C
						case 'E': return PDFVersion.PDF15; // E
						case 'K': return PDFVersion.PDF10; // K
						case 'P': return PDFVersion.PDF10; // P
						case 'R': return PDFVersion.PDF10; // R
						case 'S': return PDFVersion.PDF10; // S
						case 'T': return PDFVersion.PDF10; // T
					}
					break;
				case 2:
					if (entry == am.bkh(-420743499)) return PDFVersion.PDF20; // AF
					if (entry == am.bkh(-420805436)) return PDFVersion.PDF10; // ID
					if (entry == am.bkh(-420746837)) return PDFVersion.PDF20; // NS
					if (entry == am.bkh(-420798387)) return PDFVersion.PDF10; // Pg
					break;
				case 3:
					if (entry == am.bkh(-420797955)) return PDFVersion.PDF10; // Alt
					if (entry == am.bkh(-420795689)) return PDFVersion.PDF20; // Ref
					break;
				case 4:
					if (entry == am.bkh(-420743847)) return PDFVersion.PDF14; // Lang
					if (entry == am.bkh(-420760090)) return PDFVersion.PDF10; // Type
					break;
				case 7:
					if (entry == am.bkh(-420788155)) return PDFVersion.PDF20; // Phoneme
					break;
				case 10:
					if (entry == am.bkh(-420788115)) return PDFVersion.PDF14; // ActualText
					break;
				case 16:
					if (entry == am.bkh(-420788142)) return PDFVersion.PDF20; // PhoneticAlphabet
					break;
			}
			return version;
		}
		
		public override void Validate(Validation validation)
		{
			// Start returns false when this element should not be validated now, and the method
			// then exits before any entry is checked. The finally block still clears the context
			// and calls Finish.
			try { if (!validation.Start(this)) return; base.Validate(validation);

				// Entry accessors read ValidationContext to report problems while they run, so it
				// is set before any entry is touched and cleared in the outer finally.
				ValidationContext = validation;

				validation.Start(am.bkh(-420760090)); // "Type"
				{
					string v = EntryType; // Name
					// A missing Type is accepted. Only a Type that is present with a different
					// value is reported.
					if (v != am.bkh(-420790483) && v != null) validation.ReportIncorrectEntryValue(v);
				}

				validation.Start(am.bkh(-420750033)); // "S"
				if(EntryS == null) validation.ReportMissingRequiredEntry();
					
				validation.Start(am.bkh(-420773322)); // "P"
				Element entryP = EntryP; // Dictionary
				if (entryP != null)
				{
					// P must be an indirect reference. A direct dictionary is reported but is
					// still validated.
					if (entryP.Ref == null) if (ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryP.Validate(validation);
				}

				validation.Start(am.bkh(-420805436)); // "ID"
				// Reading the property is enough to run its accessor under the current entry. No
				// further rule is checked for this value.
				var entryID = EntryID; // ByteString

				validation.Start(am.bkh(-420798387)); // "Pg"
				PageObjectElement entryPg = EntryPg; // Dictionary // Indirect
				if (entryPg != null)
				{
					if (entryPg.Ref == null) if (ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryPg.Validate(validation);
				}
				
				validation.Start(am.bkh(-420755886)); // "K"
				ArrayElement<Element> entryK = EntryK; // Array of Dictionary // Number // Element // Byte String
				if (entryK != null)
				{
					int count = entryK.Count;
					// The array carries the context only while its members are validated, and the
					// finally block resets it even if a member throws. Reading EntryK just above
					// ensures mEntryK is populated before this assignment.
					mEntryK.ValidationContext = ValidationContext;
					try
					{
						for (int i = 0; i < count; i++)
						{
							Element element1 = entryK[i];
							if (element1 != null) element1.Validate(validation);
						}
					}
					finally { mEntryK.ValidationContext = null; }
				}

				validation.Start(am.bkh(-420750951)); // "A"
				ArrayElement<Element> entryA = EntryA; // Array of Dictionary
				if (entryA != null)
				{
					int count = entryA.Count;
					mEntryA.ValidationContext = ValidationContext;
					try
					{
						for (int i = 0; i < count; i++)
						{
							Element element1 = entryA[i];
							if (element1 != null) element1.Validate(validation);
						}
					}
					finally { mEntryA.ValidationContext = null; }
				}

				validation.Start(am.bkh(-420743548)); // "C"
				Element entryC = EntryC; // Element
				if (entryC != null && (entryC.Atom) is Atoms.NameAtom)
				{
					string key = ((Atoms.NameAtom)entryC.Atom).Text;
				}
				// Only arrays of C get their members validated. A single name is read but has no
				// further checks.
				if (entryC != null && entryC.GetType().IsGenericType && entryC.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					IList<Element> list = entryC as IList<Element>;
					if (list != null)
					{
						int count = list.Count;
						for (int i = 0; i < count; i++)
						{
							Element element1 = list[i];
							if (element1 != null) element1.Validate(validation);
						}
					}
				}

				validation.Start(am.bkh(-420750981)); // "R"
				int? entryR = EntryR; // Integer
				// R must be non-negative. Zero is accepted.
				if (entryR != null && entryR < 0) validation.ReportIncorrectEntryValue(entryR.ToString());

				validation.Start(am.bkh(-420746848)); // "T"
				var entryT = EntryT; // Text String

				validation.Start(am.bkh(-420743847)); // "Lang"
				var entryLang = EntryLang; // Text String

				validation.Start(am.bkh(-420797955)); // "Alt"
				var entryAlt = EntryAlt; // Text String

				validation.Start(am.bkh(-420743893)); // "E"
				var entryE = EntryE; // Text String
				
				validation.Start(am.bkh(-420788115)); // "ActualText"
				var entryActualText = EntryActualText; // Text String

				validation.Start(am.bkh(-420795689)); // "Ref"
				ArrayElement<StructureElementElement> entryRef = EntryRef; // Array of StructureElement
				if (entryRef != null)
				{
					int count = entryRef.Count;
					mEntryRef.ValidationContext = ValidationContext;
					try
					{
						for (int i = 0; i < count; i++)
						{
							StructureElementElement element1 = entryRef[i];
							if (element1 != null) element1.Validate(validation);
						}
					}
					finally { mEntryRef.ValidationContext = null; }
				}

				validation.Start(am.bkh(-420743499)); // "AF"
				ArrayElement<FileSpecificationElement> entryAF = EntryAF; // Array of Dictionary // Indirect
				if (entryAF != null)
				{
					int count = entryAF.Count;
					mEntryAF.ValidationContext = ValidationContext;
					try
					{
						for (int i = 0; i < count; i++)
						{
							FileSpecificationElement element1 = entryAF[i];
							if (element1 != null) element1.Validate(validation);
						}
					}
					finally { mEntryAF.ValidationContext = null; }
				}

				validation.Start(am.bkh(-420746837)); // "NS"
				NamespaceElement entryNS = EntryNS; // Dictionary // Indirect
				if (entryNS != null)
				{
					if (entryNS.Ref == null) if (ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryNS.Validate(validation);
				}

				validation.Start(am.bkh(-420788142)); // "PhoneticAlphabet"
				var entryPhoneticAlphabet = EntryPhoneticAlphabet; // Name

				validation.Start(am.bkh(-420788155)); // "Phoneme"
				var entryPhoneme = EntryPhoneme; // Text String

			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		
		#endregion
		
		#region ** object model
		
		/// <summary>
		/// The type of PDF object that this dictionary describes; if present, must be StructElem for a structure element.
		/// </summary>
		public string EntryType
		{ 
			get { return this.GetName(am.bkh(-420760090)); }
			set { this.SetName(am.bkh(-420760090), value); }
		}
		
		/// <summary>
		/// The structure type, a name object identifying the nature of the structure element and its role within the document, such as a chapter, paragraph, or footnote.
		/// </summary>
		public string EntryS
		{ 
			get { return this.GetName(am.bkh(-420750033)); }
			set { this.SetName(am.bkh(-420750033), value); }
		}

		/// <summary>
		/// The structure element that is the immediate parent.
		/// </summary>
		public Element EntryP
		{
			// The parent is cached in mEntryP after the first successful read. If P is absent or
			// does not resolve, nothing is cached and the lookup repeats on the next access.
			get
			{
				if (mEntryP == null)
				{
					var pAtom = this.DictAtom[am.bkh(-420773322)]; // P
					var atom = Host.Resolve(pAtom);
					if (atom != null)
					{
						// Only a dictionary whose Type entry is a name matching the tree-root type
						// is wrapped as a StructureTreeRootElement. Anything else, including a
						// dictionary with no Type, is treated as an ordinary structure element.
						if (atom is Atoms.DictAtom && (((Atoms.DictAtom)atom)[am.bkh(-420760090)] is Atoms.NameAtom) && ((((Atoms.NameAtom)((Atoms.DictAtom)atom)[am.bkh(-420760090)]).Text == am.bkh(-420746494))))
						{
							mEntryP = this.GetElement<StructureTreeRootElement>(am.bkh(-420773322), true, null);
						}
						else
						{
							mEntryP = this.GetElement<StructureElementElement>(am.bkh(-420773322), true, null);
                        }
					}
				}
				return mEntryP;
			}
			// Known parent types keep their own typed wrapper. Any other non-null element falls
			// back to autodetection, and null removes P from the dictionary.
			set
			{
				if (value is StructureElementElement)
				{
					mEntryP = this.SetElement<StructureElementElement>(am.bkh(-420773322), true, null, value as StructureElementElement);
				}
				else if (value is StructureTreeRootElement)
				{
					mEntryP = this.SetElement<StructureTreeRootElement>(am.bkh(-420773322), true, null, value as StructureTreeRootElement);
				}
				else if (value != null)
				{
					mEntryP = this.SetElement<Element>(am.bkh(-420773322), true, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryP = this.SetElement<Element>(am.bkh(-420773322), false, null, null);
				}
			}
		}
		
		public string EntryID // ByteString 
		{ 
			get { return this.GetString(am.bkh(-420805436)); }
			set { this.SetString(am.bkh(-420805436), value); }
		}

		/// <summary>
		/// A page object representing a page on which some or all of the content items designated by the 
		/// K entry are rendered.
		/// </summary>
		public PageObjectElement EntryPg
		{
			get
			{
				if (mEntryPg == null) mEntryPg = this.GetElement<PageObjectElement>(am.bkh(-420798387), true, null);
				return mEntryPg;
			}
			set { mEntryPg = this.SetElement<PageObjectElement>(am.bkh(-420798387), true, null, value); }
		}

		/// <summary>
		/// A marked-content identifier denoting a marked-content sequence that forms part of this
		/// structure element. 
		/// </summary>
		public ArrayElement<Element> EntryK
		{ 
			get 
			{
				// Arguments passed are the key, a flag, a flag and a flag, then the factory. K and
				// A pass the same flag pattern, which differs from C, Ref and AF.
				if (mEntryK == null) mEntryK = this.GetArrayElement<Element>(am.bkh(-420755886), false, true, false, StaticConstructor.factory_EntryK);
				return mEntryK; 
			}
			set { mEntryK = this.SetArrayElement<Element>(am.bkh(-420755886), false, true, false, StaticConstructor.factory_EntryK, value); }
		}
		
		/// <summary>
		/// A dictionary containing attributes that describe the layout or appearance of the structure element.
		/// </summary>
		public ArrayElement<Element> EntryA
		{ 
			get 
			{
				if (mEntryA == null) mEntryA = this.GetArrayElement<Element>(am.bkh(-420750951), false, true, false, StaticConstructor.factory_EntryA);
				return mEntryA; 
			}
			set { mEntryA = this.SetArrayElement<Element>(am.bkh(-420750951), false, true, false, StaticConstructor.factory_EntryA, value); }
		}

		/// <summary>
		/// The attribute owner or an array of owners for the attribute objects included in A.
		/// </summary>
		public Element EntryC
		{ 
			get 
			{
				// C may hold a single name or an array of names. Any other resolved kind leaves
				// mEntryC null, so the getter reports nothing for it.
				if (mEntryC == null)
				{
					var entry = this.DictAtom[am.bkh(-420743548)]; // C
					var atom = Host.Resolve(entry);
					if (atom != null) 
					{ 
						if ((atom) is Atoms.NameAtom) 
						{ 
							// The element wraps the original entry, not the resolved atom, so a
							// name stored through a reference keeps that reference.
							mEntryC = new Element(entry, Host);
						} 
						else if ((atom) is Atoms.ArrayAtom) 
						{ 
							mEntryC = this.GetArrayElement<Element>(am.bkh(-420743548), false, false, false, StaticConstructor.factory_EntryC);
						} 
					}
                }
				return mEntryC; 
			}
			// A non-null value that does not hold a name is stored as an array. If it is not an
			// ArrayElement<Element>, the cast yields null and that null is what gets passed on.
			set
			{
				if (value != null && (value.Atom) is Atoms.NameAtom)
				{
					mEntryC = this.SetElement<Element>(am.bkh(-420743548), false, StaticConstructor.factory_EntryC, value);
				}
				else if (value != null)
				{
					mEntryC = this.SetArrayElement<Element>(am.bkh(-420743548), false, false, false, StaticConstructor.factory_EntryC, value as ArrayElement<Element>);
				}
				else
				{
					mEntryC = this.SetElement<Element>(am.bkh(-420743548), false, null, null);
				}
			}
		}
		
		/// <summary>
		/// The integer ordering number of this element with respect to all structure elements with the same 
		/// structure type that have the same parent in the structure tree.
		/// </summary>
		public int? EntryR
		{ 
			get { return this.GetNum(am.bkh(-420750981)); }
			set { this.SetNum(am.bkh(-420750981), value); }
		}
		
		/// <summary>
		/// The title of the structure element.
		/// </summary>
		public string EntryT
		{ 
			get { return this.GetString(am.bkh(-420746848)); }
			set { this.SetString(am.bkh(-420746848), value); }
		}
		
		/// <summary>
		/// A language identifier specifying the natural language for all text in the structure element except for
		/// structure elements or marked content items with an overriding Lang attribute.
		/// </summary>
		public string EntryLang
		{ 
			get { return this.GetString(am.bkh(-420743847)); }
			set { this.SetString(am.bkh(-420743847), value); }
		}
		
		/// <summary>
		/// Alternate descriptive text for the element, which support accessibility, able to 
		/// represent in natural language text of that element in a document.
		/// </summary>
		public string EntryAlt
		{ 
			get { return this.GetString(am.bkh(-420797955)); }
			set { this.SetString(am.bkh(-420797955), value); }
		}
		
		/// <summary>
		/// Expanded textual replacement for an element and its children.
		/// </summary>
		public string EntryE
		{ 
			get { return this.GetString(am.bkh(-420743893)); }
			set { this.SetString(am.bkh(-420743893), value); }
		}
		
		/// <summary>
		/// Text that is an exact replacement for structure element and its children.
		/// </summary>
		public string EntryActualText
		{ 
			get { return this.GetString(am.bkh(-420788115)); }
			set { this.SetString(am.bkh(-420788115), value); }
		}

		/// <summary>
		/// The Ref array is a mechanism for identifying a replaced structure element.
		/// </summary>
		public ArrayElement<StructureElementElement> EntryRef
		{ 
			get 
			{ 
				// Ref passes no factory, so its members are created directly as
				// StructureElementElement.
				if (mEntryRef == null) mEntryRef = this.GetArrayElement<StructureElementElement>(am.bkh(-420795689), true, false, false, null);
				return mEntryRef;
			}
			set { mEntryRef = this.SetArrayElement<StructureElementElement>(am.bkh(-420795689), true, false, false, null, value); }
		}

		/// <summary>
		/// An array of the structure element’s associated files.
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryAF
		{ 
			get
			{
				if (mEntryAF == null) mEntryAF = this.GetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, StaticConstructor.factory_EntryAF);
				return mEntryAF; 
			}
			set { mEntryAF = this.SetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, StaticConstructor.factory_EntryAF, value); }
		}

		/// <summary>
		/// The namespace to which the structure type of this element belongs.
		/// </summary>
		public NamespaceElement EntryNS
		{ 
			get
			{
				if (mEntryNS == null) mEntryNS = this.GetElement<NamespaceElement>(am.bkh(-420746837), true, null);
				return mEntryNS; 
			}
			set { mEntryNS = this.SetElement<NamespaceElement>(am.bkh(-420746837), true, null, value); }
		}

		/// <summary>
		/// The phonetic alphabet used by the Phoneme entry.
		/// </summary>
		public string EntryPhoneticAlphabet
		{ 
			get { return this.GetName(am.bkh(-420788142)); }
			set { this.SetName(am.bkh(-420788142), value); }
		}

		/// <summary>
		/// A Unicode string indicating the standard pronunciation of the stand-alone element 
		/// or the pronunciation of the expanded abbreviation.
		/// </summary>
		public string EntryPhoneme
		{ 
			get { return this.GetString(am.bkh(-420788155)); }
			set { this.SetString(am.bkh(-420788155), value); }
		}

		#endregion

		#region ** overrides
		
		/// <summary>
		/// Clear the cache.
		/// </summary>
		public override void ClearCache()
		{
			// Every cached wrapper is dropped so the next access rereads the dictionary. A field
			// added to this class for caching must also be reset here.
			base.ClearCache();
			
			mEntryP = null;
			mEntryPg = null;
			mEntryK = null;
			mEntryA = null;
			mEntryC = null;
			mEntryRef = null;
			mEntryAF = null;
			mEntryNS = null;

		}
		
		#endregion

	}
}
