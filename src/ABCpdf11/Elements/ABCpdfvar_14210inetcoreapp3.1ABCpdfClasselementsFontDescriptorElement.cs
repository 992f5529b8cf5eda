using System.Collections.Generic;

#pragma warning disable 1591 // missing XML comment

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary><para>FontDescriptorElement wraps the font descriptor element.</para></summary>
	public class FontDescriptorElement : Element
	{
		/// <summary>Cache for EntryFontBBox.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryFontBBox;
		/// <summary>Cache for EntryFontFile.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile;
		/// <summary>Cache for EntryFontFile2.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile2;
		/// <summary>Cache for EntryFontFile3.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFontStreamElement mEntryFontFile3;
		/// <summary>Cache for EntryStyle.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryStyle;
		/// <summary>Cache for EntryFD.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryFD;
		/// <summary>Cache for EntryCIDSet.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryCIDSet;
		/// <summary>Creates a new instance of the wrapper.</summary>
		public FontDescriptorElement()
		{
			// Font descriptors default to indirect objects; only the relation constructor can
			// switch this, through CreationOptions.Direct.
			Indirect = true;
		}
		/// <summary>Creates a wrapper from a given <link WebAlvetor.ABCpdf11.Atoms.Atom, atom> and <link WebAlvetor.ABCpdf11.Objects.IndirectObject, host>.</summary>
		public FontDescriptorElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			// Assign returns false unless the base accepts the pair and the atom is a dictionary,
			// so a wrapper is never left half built.
			if (!Assign(atom, host))
				throw new System.ArgumentException("Incorrect atom or host");
		}
		/// <summary>Creates a wrapper from a given <link WebAlvetor.ABCpdf11.Objects.IndirectObject, obj>.</summary>
		public FontDescriptorElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException("Incorrect indirect object");
		}
		/// <summary>Creates a wrapper from a given relation.</summary>
		public FontDescriptorElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves the indirect setting from the parameterless constructor unchanged;
			// only an explicit Indirect or Direct overrides it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new dictionary is created in the same document as the relation, so relation must
			// not be null.
			Create(relation.Host);
		}
		/// <exclude />
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			if (!base.Assign(atom, host))
				return false;
			// Any non-dictionary atom is rejected, even if the base accepted it.
			if (!(Atom is Atoms.DictAtom))
				return false;
			return true;
		}
		/// <exclude />
		public override object Clone()
		{
			return Element.Clone<FontDescriptorElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These names are appended after the base entries, so the list holds both; FontFamily,
			// FontFile and the other optional entries are absent on purpose.
			entries.AddRange(new string[] {"Type","FontName","Flags","FontBBox","ItalicAngle","Ascent","Descent","CapHeight","StemV"});
		}
		/// <summary>
		///  Returns the version of PDF that added or removed the given entry.
		/// </summary>
		/// <param name="entry">Dictionary entry name.</param>
		public override WebAlvetor.ABCpdf11.PDFVersion GetEntryVersion(string entry)
		{
			WebAlvetor.ABCpdf11.PDFVersion retval = base.GetEntryVersion(entry);
			// A non-zero base result wins, so entries the base class knows are never looked up
			// here.
			if (retval != 0)
				return retval;
			// Unknown names leave retval at zero, which callers treat as no version information.
			switch (entry)
			{
				case "Type": retval = PDFVersion.PDF10; break;
				case "FontName": retval = PDFVersion.PDF10; break;
				case "FontFamily": retval = PDFVersion.PDF15; break;
				case "FontStretch": retval = PDFVersion.PDF15; break;
				case "FontWeight": retval = PDFVersion.PDF15; break;
				case "Flags": retval = PDFVersion.PDF10; break;
				case "FontBBox": retval = PDFVersion.PDF10; break;
				case "ItalicAngle": retval = PDFVersion.PDF10; break;
				case "Ascent": retval = PDFVersion.PDF10; break;
				case "Descent": retval = PDFVersion.PDF10; break;
				case "Leading": retval = PDFVersion.PDF10; break;
				case "CapHeight": retval = PDFVersion.PDF10; break;
				case "XHeight": retval = PDFVersion.PDF10; break;
				case "StemV": retval = PDFVersion.PDF10; break;
				case "StemH": retval = PDFVersion.PDF10; break;
				case "AvgWidth": retval = PDFVersion.PDF10; break;
				case "MaxWidth": retval = PDFVersion.PDF10; break;
				case "MissingWidth": retval = PDFVersion.PDF10; break;
				case "FontFile": retval = PDFVersion.PDF10; break;
				case "FontFile2": retval = PDFVersion.PDF11; break;
				case "FontFile3": retval = PDFVersion.PDF12; break;
				// The flags combine: CharSet was added in PDF 1.1 and deprecated in 2.0, so both
				// bits are set.
				case "CharSet": retval = PDFVersion.PDF11 | PDFVersion.PDF20Deprecated; break;
				case "Style": retval = PDFVersion.PDF10; break;
				case "Lang": retval = PDFVersion.PDF15; break;
				case "FD": retval = PDFVersion.PDF10; break;
				// CIDSet carries both its introduction version and the PDF 2.0 deprecation flag.
				case "CIDSet": retval = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated; break;
			}
			return retval;
		}

		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false when this element should not be checked again, such as one
				// already visited; Finish still runs through the finally block.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set only for this pass so nested reports can reach it; finally
				// always clears it.
				ValidationContext=validation;
				#region Type
				validation.Start("Type");
				switch(EntryType)
				{
					case "FontDescriptor":
						break;
					case null:
						validation.ReportMissingRequiredEntry();
						break;
					default:
						// Any other name, including one differing only in case, counts as an
						// incorrect value.
						validation.ReportIncorrectEntryValue(EntryType);
						break;
				}
				#endregion
				#region FontName
				validation.Start("FontName");
				if (EntryFontName==null)
					validation.ReportMissingRequiredEntry();
				#endregion
				#region FontFamily
				validation.Start("FontFamily");
				// Reading the entry is the only check; a bad type surfaces through the getter or
				// the catch below, not as a specific report.
				var s=EntryFontFamily;
				#endregion
				#region FontStretch
				validation.Start("FontStretch");
				s=EntryFontStretch;
				switch(s)
				{
					case "Normal":
					case "UltraCondensed":
					case "ExtraCondensed":
					case "Condensed":
					case "SemiCondensed":
					case "Expanded":
					case "SemiExpanded":
					case "ExtraExpanded":
					case "UltraExpanded":
						break;
					// FontStretch is optional, so a missing value is accepted, but any name
					// outside the nine listed is reported.
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue(s);
						break;
				}
				#endregion
				#region FontWeight
				validation.Start("FontWeight");
				var i=EntryFontWeight;
				#endregion
				#region Flags
				validation.Start("Flags");
				if (EntryFlags==null)
					validation.ReportMissingRequiredEntry();
				#endregion
				#region FontBBox
				validation.Start("FontBBox");
				// FontBBox is required by GetRequiredEntries, yet a missing box is not reported
				// here; only a present one is validated.
				var e=EntryFontBBox;
				if (e!=null)
					e.Validate(validation);
				#endregion
				#region ItalicAngle
				validation.Start("ItalicAngle");
				if (EntryItalicAngle==null)
					validation.ReportMissingRequiredEntry();
				#endregion
				#region Ascent
				validation.Start("Ascent");
				// Ascent, Descent, CapHeight and StemV are required but only read here, so their
				// absence is not reported in this method.
				var d=EntryAscent;
				#endregion
				#region Descent
				validation.Start("Descent");
				d=EntryDescent;
				#endregion
				#region Leading
				validation.Start("Leading");
				d=EntryLeading;
				#endregion
				#region CapHeight
				validation.Start("CapHeight");
				d=EntryCapHeight;
				#endregion
				#region XHeight
				validation.Start("XHeight");
				d=EntryXHeight;
				#endregion
				#region StemV
				validation.Start("StemV");
				d=EntryStemV;
				#endregion
				#region StemH
				validation.Start("StemH");
				d=EntryStemH;
				#endregion
				#region AvgWidth
				validation.Start("AvgWidth");
				d=EntryAvgWidth;
				#endregion
				#region MaxWidth
				validation.Start("MaxWidth");
				d=EntryMaxWidth;
				#endregion
				#region MissingWidth
				validation.Start("MissingWidth");
				d=EntryMissingWidth;
				#endregion
				#region FontFile
				validation.Start("FontFile");
				var efs=EntryFontFile;
				if (efs!=null)
				{
					// Embedded font streams must be indirect objects; a direct stream has no Ref
					// and is reported, yet its content is still validated.
					if (efs.Ref==null&&ValidationContext!=null)
						ValidationContext.ReportNotIndirectObject();
					efs.Validate(validation);
				}
				#endregion
				#region FontFile2
				validation.Start("FontFile2");
				var efs2=EntryFontFile2;
				if (efs2!=null)
				{
					if (efs2.Ref==null&&ValidationContext!=null)
						ValidationContext.ReportNotIndirectObject();
					efs2.Validate(validation);
				}
				#endregion
				#region FontFile3
				validation.Start("FontFile3");
				var efs3=EntryFontFile3;
				if (efs3!=null)
				{
					if (efs3.Ref==null&&ValidationContext!=null)
						ValidationContext.ReportNotIndirectObject();
					efs3.Validate(validation);
				}
				#endregion
				#region CharSet
				validation.Start("CharSet");
				var s2=EntryCharSet;
				#endregion
				#region Style
				validation.Start("Style");
				var el=EntryStyle;
				if (el!=null)
					el.Validate(validation);
				#endregion
			
				#region Lang
				validation.Start("Lang");
				var s3=EntryLang;
				#endregion
				#region FD
				validation.Start("FD");
				var e2=EntryFD;
				if (e2!=null)
					e2.Validate(validation);
				#endregion
				#region CIDSet
				validation.Start("CIDSet");
				var cidSet=EntryCIDSet;
				if (cidSet!=null)
				{
					// CIDSet follows the same rule as the font file streams: it must be referenced
					// indirectly.
					if (cidSet.Ref==null&&ValidationContext!=null)
						ValidationContext.ReportNotIndirectObject();
					cidSet.Validate(validation);
				}
				#endregion
			}
			catch (System.Exception exception)
			{
				// Any exception from a getter or nested validation becomes a report, so one bad
				// entry does not abort the whole document check.
				validation.ReportException(this,exception);
			}
			finally
			{
				// Clearing the context before Finish keeps a later validation from reporting into
				// a stale context.
				ValidationContext=null;validation.Finish(this);
			}
		}

		#region Entries
		/// <summary>Gets/sets the Type parameter (see the PDF manual for more details).</summary>
		public string EntryType{get{return GetName("Type");}set{SetName("Type",value);}}
		/// <summary>Gets/sets the FontName parameter (see the PDF manual for more details).</summary>
		public string EntryFontName{get{return GetName("FontName");}set{SetName("FontName",value);}}
		/// <summary>Gets/sets the FontFamily parameter (see the PDF manual for more details).</summary>
		public string EntryFontFamily{get{return GetString("FontFamily");}set{SetString("FontFamily",value);}}
		/// <summary>Gets/sets the FontStretch parameter (see the PDF manual for more details).</summary>
		public string EntryFontStretch{get{return GetName("FontStretch");}set{SetName("FontStretch",value);}}
		/// <summary>Gets/sets the FontWeight parameter (see the PDF manual for more details).</summary>
		public int? EntryFontWeight{get{return GetNum("FontWeight");}set{SetNum("FontWeight",value);}}
		/// <summary>Gets/sets the Flags parameter (see the PDF manual for more details).</summary>
		public int? EntryFlags{get{return GetNum("Flags");}set{SetNum("Flags",value);}}
		/// <summary>Gets/sets the FontBBox parameter (see the PDF manual for more details).</summary>
		public RectangleElement EntryFontBBox{get{if (mEntryFontBBox==null) mEntryFontBBox=GetElement<RectangleElement>("FontBBox",false,null);return mEntryFontBBox;}set{mEntryFontBBox=SetElement<RectangleElement>("FontBBox",false,null,value);}}
		/// <summary>Gets/sets the ItalicAngle parameter (see the PDF manual for more details).</summary>
		public double? EntryItalicAngle{get{return GetReal("ItalicAngle");}set{SetReal("ItalicAngle",value);}}
		/// <summary>Gets/sets the Ascent parameter (see the PDF manual for more details).</summary>
		public double? EntryAscent{get{return GetReal("Ascent");}set{SetReal("Ascent",value);}}
		/// <summary>Gets/sets the Descent parameter (see the PDF manual for more details).</summary>
		public double? EntryDescent{get{return GetReal("Descent");}set{SetReal("Descent",value);}}
		/// <summary>Gets/sets the Leading parameter (see the PDF manual for more details).</summary>
		public double? EntryLeading{get{return GetReal("Leading");}set{SetReal("Leading",value);}}
		/// <summary>Gets/sets the CapHeight parameter (see the PDF manual for more details).</summary>
		public double? EntryCapHeight{get{return GetReal("CapHeight");}set{SetReal("CapHeight",value);}}
		/// <summary>Gets/sets the XHeight parameter (see the PDF manual for more details).</summary>
		public double? EntryXHeight{get{return GetReal("XHeight");}set{SetReal("XHeight",value);}}
		/// <summary>Gets/sets the StemV parameter (see the PDF manual for more details).</summary>
		public double? EntryStemV{get{return GetReal("StemV");}set{SetReal("StemV",value);}}
		/// <summary>Gets/sets the StemH parameter (see the PDF manual for more details).</summary>
		public double? EntryStemH{get{return GetReal("StemH");}set{SetReal("StemH",value);}}
		/// <summary>Gets/sets the AvgWidth parameter (see the PDF manual for more details).</summary>
		public double? EntryAvgWidth{get{return GetReal("AvgWidth");}set{SetReal("AvgWidth",value);}}
		/// <summary>Gets/sets the MaxWidth parameter (see the PDF manual for more details).</summary>
		public double? EntryMaxWidth{get{return GetReal("MaxWidth");}set{SetReal("MaxWidth",value);}}
		/// <summary>Gets/sets the MissingWidth parameter (see the PDF manual for more details).</summary>
		public double? EntryMissingWidth{get{return GetReal("MissingWidth");}set{SetReal("MissingWidth",value);}}
		/// <summary>Gets/sets the FontFile parameter (see the PDF manual for more details).</summary>
		public EmbeddedFontStreamElement EntryFontFile{get{if (mEntryFontFile==null) mEntryFontFile=GetElement<EmbeddedFontStreamElement>("FontFile",true,null);return mEntryFontFile;}set{mEntryFontFile=SetElement<EmbeddedFontStreamElement>("FontFile",true,null,value);}}
		/// <summary>Gets/sets the FontFile2 parameter (see the PDF manual for more details).</summary>
		public EmbeddedFontStreamElement EntryFontFile2{get{if (mEntryFontFile2==null) mEntryFontFile2=GetElement<EmbeddedFontStreamElement>("FontFile2",true,null);return mEntryFontFile2;}set{mEntryFontFile2=SetElement<EmbeddedFontStreamElement>("FontFile2",true,null,value);}}
		/// <summary>Gets/sets the FontFile3 parameter (see the PDF manual for more details).</summary>
		public EmbeddedFontStreamElement EntryFontFile3{get{if (mEntryFontFile3==null) mEntryFontFile3=GetElement<EmbeddedFontStreamElement>("FontFile3",true,null);return mEntryFontFile3;}set{mEntryFontFile3=SetElement<EmbeddedFontStreamElement>("FontFile3",true,null,value);}}

		/// <summary>Gets/sets the CharSet parameter (see the PDF manual for more details).</summary>
		public string EntryCharSet{get{return GetString("CharSet");}set{SetString("CharSet",value);}}
		/// <summary>Gets/sets the Style parameter (see the PDF manual for more details).</summary>
		public Element EntryStyle{get{if (mEntryStyle==null) mEntryStyle=GetElement<Element>("Style",false,null);return mEntryStyle;}set{mEntryStyle=SetElement<Element>("Style",false,null,value);}}
		
		/// <summary>Gets/sets the Lang parameter (see the PDF manual for more details).</summary>
		public string EntryLang{get{return GetName("Lang");}set{SetName("Lang",value);}}
		/// <summary>Gets/sets the FD parameter (see the PDF manual for more details).</summary>
		public Element EntryFD{get{if (mEntryFD==null) mEntryFD=GetElement<Element>("FD",false,null);return mEntryFD;}set{mEntryFD=SetElement<Element>("FD",false,null,value);}}
		/// <summary>Gets/sets the CIDSet parameter (see the PDF manual for more details).</summary>
		public StreamElement EntryCIDSet{get{if (mEntryCIDSet==null) mEntryCIDSet=GetElement<StreamElement>("CIDSet",true,null);return mEntryCIDSet;}set{mEntryCIDSet=SetElement<StreamElement>("CIDSet",true,null,value);}}
		#endregion

		/// <summary>Resets internal caches. Any newly added child elements must be cleared here.</summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Each cached child wrapper is dropped so the next getter rebuilds it from the current
			// dictionary; a cache added without a line here would go stale.
			mEntryFontBBox=null;
			mEntryFontFile=null;
			mEntryFontFile2=null;
			mEntryFontFile3=null;
			mEntryStyle=null;
			mEntryFD=null;
			mEntryCIDSet=null;
		}
	}
}
