using System;
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>
	///Represents a CIDFont element in a PDF document.
	///</summary>
	public class CIDFontElement : FontElement
	{
		#region Construction
		
		///<summary>
		///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CIDFontElement"></see> class.
		///The new element is empty. It is created pre-indirected, so can be freely assigned to indirect and direct element entries.
		///Use <see cref="Direct"></see> to change this behavior after construction.
		///</summary>
		///
		public CIDFontElement()
		{
			// Starting indirect lets the element be stored under both indirect and direct entries;
			// the other constructors chain here, so they begin indirect too.
			Indirect = true;
		}

		///<summary>
		///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CIDFontElement"></see> class.
		///Chooses an appropriate concrete element class, and instantiates the result.
		///</summary>
		///<param name="atom">An indirect or a dict atom.</param>
		///<param name="host">The host indirect object.</param>
		///
		public CIDFontElement(Atom atom, IndirectObject host) : this()
		{
			// A failed Assign throws instead of leaving a half-assigned element, so callers never
			// receive an unusable instance.
			if (!Assign(atom, host)) throw new ArgumentException(XRefs.kCannotConstructElement);
		}

		///<summary>
		///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CIDFontElement"></see> class.
		///</summary>
		///<param name="obj">An indirect or a dict atom.</param>
		///
		public CIDFontElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(XRefs.kCannotConstructElement);
		}
		
		///<summary>
		///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CIDFontElement"></see> class.
		///</summary>
		///<param name="relation">An existing element in a document. The new element is created within this.</param>
		///<param name="options">Options.</param>
		///
		public CIDFontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default changes nothing, so the element stays indirect as set by the
			// parameterless constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new object is created in the relation's host, so it belongs to the same document
			// as the relation.
			Create(relation.Host);
		}
		#endregion

		#region Methods

		///<summary>
		///Clones this element, using the same host as the original.
		///The clone is indirect if original is indirect.
		///</summary>
		///
		public override object Clone() { return Clone(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base entries come first and these are appended after them. AddRange does not
			// remove duplicates.
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]{"Type", "Subtype", "BaseFont", "CIDSystemInfo", "FontDescriptor"});
		}

		///<summary>
		///Gets the PDF version required to use a named entry.
		///</summary>
		///<param name="entry">The entry.</param>
		///<returns>The PDF version.</returns>
		///
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A base version above PDF10 takes precedence. Every entry below maps to PDF10, so the
			// result always comes from the base.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10) return version;
			switch (entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "CIDToGIDMap": return PDFVersion.PDF10;
				case "CIDSystemInfo": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF10;
				case "BaseFont": return PDFVersion.PDF10;
				case "FontDescriptor": return PDFVersion.PDF10;
				case "DW": return PDFVersion.PDF10;
				case "W": return PDFVersion.PDF10;
				case "DW2": return PDFVersion.PDF10;
				case "W2": return PDFVersion.PDF10;
				default: return PDFVersion.PDF10;
			}
		}

		///<summary>
		///Performs validation on this element. This method is called by <see cref="M:WebAlvetor.ABCpdf12.Doc.Validate"></see> and should not be called directly by users of this interface.
		///</summary>
		///<param name="validation">Provided by Doc.Validate.</param>
		///
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the method returns at once, but the finally block
				// still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext lets nested checks report against this element. It is cleared
				// in the finally block even when an exception is thrown.
				ValidationContext = validation;

				
				validation.Start("Type");
				string EntryType = this.EntryType;
				// A missing entry is only reported as missing. A present entry is reported only
				// when its value is wrong.
				if (EntryType == null) validation.ReportMissingRequiredEntry();
				if (EntryType != null && EntryType != "Font") validation.ReportIncorrectEntryValue(EntryType);
			
				validation.Start("Subtype");
				string EntrySubtype = this.EntrySubtype;
				if (EntrySubtype == null) validation.ReportMissingRequiredEntry();
				// Only the two CID font subtypes are accepted. Any other name is reported as
				// incorrect.
				if (EntrySubtype != null && EntrySubtype != "CIDFontType0" && EntrySubtype != "CIDFontType2" ) validation.ReportIncorrectEntryValue(EntrySubtype);
			
				validation.Start("BaseFont");
				if (this.EntryBaseFont == null) validation.ReportMissingRequiredEntry();
			
				validation.Start("CIDSystemInfo");
				CIDSystemInfoElement _EntryCIDSystemInfo = this.EntryCIDSystemInfo;
				if (_EntryCIDSystemInfo == null) validation.ReportMissingRequiredEntry();
				if (_EntryCIDSystemInfo != null) _EntryCIDSystemInfo.Validate(validation);
			
				validation.Start("FontDescriptor");
				FontDescriptorElement _EntryFontDescriptor = this.EntryFontDescriptor;
				if (_EntryFontDescriptor == null) validation.ReportMissingRequiredEntry();
				if (_EntryFontDescriptor != null)
				{
					// The FontDescriptor must be an indirect object. A null Ref means it is stored
					// directly in this dictionary.
					if (_EntryFontDescriptor.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					_EntryFontDescriptor.Validate(validation);
				}
			
				validation.Start("DW");
				int? EntryDW = this.EntryDW;
			
				validation.Start("W");
				ArrayElement<Element> _EntryW = this.EntryW;
				if (_EntryW != null)
				{
					int __EntryWCount = _EntryW.Count;
					try
					{
						// The array's context is set only while its items are validated. The
						// finally block clears it even if an item throws.
						mEntryW.ValidationContext = ValidationContext;
						for (int i = 0; i < __EntryWCount; i++)
						{
							Element __EntryW = _EntryW[i];
							if (__EntryW != null) __EntryW.Validate(validation);
						}
					}
					finally
					{
						mEntryW.ValidationContext = null;
					}
				}
			
				validation.Start("DW2");
				IList<double> _EntryDW2 = this.EntryDW2;
				if (_EntryDW2 != null)
				{
					int _EntryDW2Count = _EntryDW2.Count;
					// DW2 must hold exactly two numbers. For example, three numbers reports
					// expected 2, found 3, and checking then continues.
					if (_EntryDW2Count != 2) validation.ReportIncorrectNumberOfEntries(2, _EntryDW2Count);
					try
					{
						mEntryDW2.ValidationContext = ValidationContext;
						for (int i = 0; i < _EntryDW2Count; i++)
						{
							double __EntryDW2 = _EntryDW2[i];
						}
					}
					finally
					{
						mEntryDW2.ValidationContext = null;
					}
				}
			
				validation.Start("W2");
				ArrayElement<Element> _EntryW2 = this.EntryW2;
				if (_EntryW2 != null)
				{
					int __EntryW2Count = _EntryW2.Count;
					try
					{
						mEntryW2.ValidationContext = ValidationContext;
						for (int i = 0; i < __EntryW2Count; i++)
						{
							Element __EntryW2 = _EntryW2[i];
							if (__EntryW2 != null) __EntryW2.Validate(validation);
						}
					}
					finally
					{
						mEntryW2.ValidationContext = null;
					}
				}
			
				validation.Start("CIDToGIDMap");
				Element _EntryCIDToGIDMap = this.EntryCIDToGIDMap;
				// A name value must be Identity. A stream value is not compared against names and
				// is validated as an element below.
				if (_EntryCIDToGIDMap != null && _EntryCIDToGIDMap.Atom is NameAtom)
				{
					string __EntryCIDToGIDMap = ((NameAtom)_EntryCIDToGIDMap.Atom).Text;
					if (__EntryCIDToGIDMap != "Identity" && __EntryCIDToGIDMap != null) validation.ReportIncorrectEntryValue(__EntryCIDToGIDMap);
				}
				if (_EntryCIDToGIDMap != null && _EntryCIDToGIDMap != null) _EntryCIDToGIDMap.Validate(validation);
			}
			catch (Exception ex)
			{
				// The exception is reported, not rethrown, so a single malformed entry does not
				// abort the wider document validation.
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is cleared before Finish, so nothing after this element reports
				// against it.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region CIDFontElement

		///<summary>
		///Required.
		///The name of the entry (read / write).
		///</summary>
		///
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		///<summary>
		///Required.
		///The name of the entry (read / write).
		///</summary>
		///
		public string EntryBaseFont
		{
			get { return GetName("BaseFont"); }
			set { SetName("BaseFont", value); }
		}

		///<summary>
		///Required.
		///The CIDSystemInfo of the entry (read / write).
		///</summary>
		///
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CIDSystemInfoElement mEntryCIDSystemInfo;
		public CIDSystemInfoElement EntryCIDSystemInfo
		{
			get
			{
				// The value is cached after the first successful read, and ClearCache resets it. A
				// null result is looked up again on every get.
				if (mEntryCIDSystemInfo == null) mEntryCIDSystemInfo = GetElement<CIDSystemInfoElement>("CIDSystemInfo", false, null);
				return mEntryCIDSystemInfo;
			}
			set { mEntryCIDSystemInfo = SetElement<CIDSystemInfoElement>("CIDSystemInfo", false, null, value); }
		}

		///<summary>
		///Required.
		///The FontDescriptor of the entry (read / write).
		///</summary>
		///
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;
		public FontDescriptorElement EntryFontDescriptor
		{
			get
			{
				// Unlike CIDSystemInfo, this passes true, which matches the rule in Validate that
				// FontDescriptor must be indirect.
				if (mEntryFontDescriptor == null) mEntryFontDescriptor = GetElement<FontDescriptorElement>("FontDescriptor", true, null);
				return mEntryFontDescriptor;
			}
			set { mEntryFontDescriptor = SetElement<FontDescriptorElement>("FontDescriptor", true, null, value); }
		}

		///<summary>
		///Optional.
		///The DW of the entry (read / write).
		///</summary>
		///
		public int? EntryDW
		{
			get { return GetNum("DW"); }
			set { SetNum("DW", value); }
		}

		///<summary>
		///Optional.
		///The W of the entry (read / write).
		///</summary>
		///
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryW;
		public ArrayElement<Element> EntryW
		{
			get
			{
				if (mEntryW == null) mEntryW = GetArrayElement<Element>("W", false, false, false, ElementFactories.AutodetectFactory);
				return mEntryW;
			}
			set { mEntryW = SetArrayElement<Element>("W", false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		///<summary>
		///Optional.
		///The DW2 of the entry (read / write).
		///</summary>
		///
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDW2;
		public IList<double> EntryDW2
		{
			get
			{
				if (mEntryDW2 == null) mEntryDW2 = GetAtomicArrayElement<double>("DW2", false, AtomicTypes.Numbers);
				return mEntryDW2;
			}
			set
			{
				mEntryDW2 = SetAtomicArrayElement<double>("DW2", AtomicTypes.Numbers, mEntryDW2, value);
			}
		}

		///<summary>
		///Optional.
		///The W2 of the entry (read / write).
		///</summary>
		///
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryW2;
		public ArrayElement<Element> EntryW2
		{
			get
			{
				if (mEntryW2 == null) mEntryW2 = GetArrayElement<Element>("W2", false, false, false, ElementFactories.AutodetectFactory);
				return mEntryW2;
			}
			set { mEntryW2 = SetArrayElement<Element>("W2", false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		///<summary>
		///Optional.
		///The element should be explicitly specified, such as with <see cref="M:InitElement(WebAlvetor.ABCpdf12.Objects.IndirectObject,System.Type,WebAlvetor.ABCpdf12.Elements.CreationOptions)"></see>, if it needs to be of a particular type.
		///The CIDToGIDMap of the entry (read / write).
		///</summary>
		///
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryCIDToGIDMap;
		public Element EntryCIDToGIDMap
		{
			get
			{
				if (mEntryCIDToGIDMap == null)
				{
					// The atom is resolved through the host, so a reference that points to a name
					// is still treated as a name. The unresolved atom is what gets wrapped.
					Atom atom = DictAtom["CIDToGIDMap"];
					Atom resolved = Host.Resolve(atom);
					if (resolved != null)
					{
						// A name is wrapped as a plain Element. Any other resolved value is read
						// as a stream.
						if (resolved is NameAtom)
							mEntryCIDToGIDMap = new Element(atom, Host);
						else mEntryCIDToGIDMap = GetElement<StreamElement>("CIDToGIDMap", true, null);
					}
				}
				return mEntryCIDToGIDMap;
			}
			set
			{
				// Names are stored as given. Streams and other values go through the indirect
				// path. Null clears the entry.
				if (value != null && value.Atom is NameAtom)
					mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", false, ElementFactories.AutodetectFactory, value);
				else if (value is StreamElement)
					mEntryCIDToGIDMap = SetElement<StreamElement>("CIDToGIDMap", true, null, value as StreamElement);
				else if (value != null) mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", true, ElementFactories.AutodetectFactory, value);
				else mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", false, null, null);
			}
		}
		#endregion

		#region IHasCache

		///<summary>
		///Clears this element of internal caches. Called if the underlying IndirectObject changes.
		///</summary>
		///
		public override void ClearCache()
		{
			// Every cached field is reset, so the next get re-reads the dictionary after the
			// underlying object has changed.
			base.ClearCache();
			mEntryCIDSystemInfo = null;
			mEntryFontDescriptor = null;
			mEntryW = null;
			mEntryDW2 = null;
			mEntryW2 = null;
			mEntryCIDToGIDMap = null;
		}
		#endregion
	}
}
