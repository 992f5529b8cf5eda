using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	/// <summary>
	/// Wrapper for TrueType font level 2 elements, which support simple character encodings.
	/// </summary>
	public class TrueTypeFontElement : FontElement {

		/// <summary>
		/// Constructor for TrueType font elements.
		/// </summary>
		public TrueTypeFontElement() {
			Indirect = true;
		}
		/// <summary>
		/// Constructor for TrueType font elements based on atom and host.
		/// </summary>
		/// <param name="atom">Atom to use as the base for the element.</param>
		/// <param name="host">Host indirect object.</param>
		public TrueTypeFontElement(Atom atom, IndirectObject host) : this() {
			// Throws rather than leaving a half-built wrapper, so a constructed element always has
			// a valid atom and host.
			if (!Assign(atom,host)) throw new ArgumentException(XStrings.Elements_ElementAssignmentInvalid);
		}
		/// <summary>
		/// Constructor for TrueType font elements based on another indirect object.
		/// </summary>
		/// <param name="obj">Indirect object.</param>
		public TrueTypeFontElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(XStrings.Elements_ElementAssignmentInvalid);
		}
		/// <summary>
		/// Constructor for TrueType font elements based on a relation, using the relation to determine the host object.
		/// </summary>
		/// <param name="relation">Relation to use as the base for the TrueType font element.</param>
		/// <param name="options">Creation options for the element (defaults to element decides).</param>
		public TrueTypeFontElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <summary>
		/// Return a new element of the correct type with the same component indirect object as this one, or another specified object.
		/// </summary>
		/// <returns>New element.</returns>
		public override object Clone() {
			return Element.Clone<TrueTypeFontElement>(this,Indirect);
		}
		/// <summary>
		/// Return a list of entries which must be present when a resource is added.
		/// </summary>
		/// <param name="entries">A list of entries, at this level and lower.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				PdfName.T_Type,
				PdfName.T_Subtype,
				PdfName.T_Name,
				PdfName.T_BaseFont,
				PdfName.T_FirstChar,
				PdfName.T_LastChar,
				PdfName.T_Widths,
				PdfName.T_FontDescriptor,
			});
		}
		/// <summary>
		/// Return the PDF version in which a dictionary entry first appeared.
		/// </summary>
		/// <param name="entry">Name of a dictionary entry.</param>
		/// <returns>PDF version associated with the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v=base.GetEntryVersion(entry);
			// A version later than 1.0 from the base class wins; the switch below only refines
			// entries the base reports as 1.0.
			if (v!=PDFVersion.PDF10) return v;
			switch (entry) {
				case PdfName.T_Type:
					return PDFVersion.PDF10;
				case PdfName.T_Subtype:
					return PDFVersion.PDF10;
				case PdfName.T_Name:
					return PDFVersion.PDF10;
				case PdfName.T_BaseFont:
					return PDFVersion.PDF10;
				case PdfName.T_FirstChar:
					return PDFVersion.PDF10;
				case PdfName.T_LastChar:
					return PDFVersion.PDF10;
				case PdfName.T_Widths:
					return PDFVersion.PDF10;
				case PdfName.T_FontDescriptor:
					return PDFVersion.PDF10;
				case PdfName.T_Encoding:
					return PDFVersion.PDF10;
				case PdfName.T_ToUnicode:
					// ToUnicode is the one entry here that is newer than 1.0, so a font carrying
					// it needs at least PDF 1.2.
					return PDFVersion.PDF12;
			}
			return v;
		}
		/// <summary>
		/// Check for problems.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element has already been visited or should be
				// skipped, which stops repeat visits and cycles.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so nested array wrappers report against this element;
				// the finally block clears it even when an entry throws.
				ValidationContext=validation;
				#region Type
				validation.Start(PdfName.T_Type);
				String type=EntryType;
				if (type==null) validation.ReportMissingRequiredEntry();
				else if (type!=PdfName.T_Font) validation.ReportIncorrectEntryValue(type);
				#endregion
				#region Subtype
				validation.Start(PdfName.T_Subtype);
				String subtype=EntrySubtype;
				if (subtype==null) validation.ReportMissingRequiredEntry();
				else if (subtype!=PdfName.T_TrueType) validation.ReportIncorrectEntryValue(subtype);
				#endregion
				#region Name
				validation.Start(PdfName.T_Name);
				String name=EntryName;
				#endregion
				#region BaseFont
				validation.Start(PdfName.T_BaseFont);
				String basefont=EntryBaseFont;
				// Only presence is checked for BaseFont; any name is accepted.
				if (basefont==null) validation.ReportMissingRequiredEntry();
				#endregion
				#region FirstChar
				validation.Start(PdfName.T_FirstChar);
				int? firstchar=EntryFirstChar;
				#endregion
				#region LastChar
				validation.Start(PdfName.T_LastChar);
				int? lastchar=EntryLastChar;
				#endregion
				#region Widths
				validation.Start(PdfName.T_Widths);
				IList<double> widths=EntryWidths;
				if (widths!=null) {
					int n=widths.Count;
					try {
						// The loop only reads each width so the array wrapper can report values
						// that fail to convert as numbers; the context is cleared in finally so
						// later uses of the cached array report nothing.
						mEntryWidths.ValidationContext=ValidationContext;
						for (int i=0; i<n; i++) {
							double val=widths[i];
						}
					} finally {
						mEntryWidths.ValidationContext=null;
					}
				}
				#endregion
				#region FontDescriptor
				validation.Start(PdfName.T_FontDescriptor);
				FontDescriptorElement fontdescriptor=EntryFontDescriptor;
				if (fontdescriptor!=null) {
					// The font descriptor must be an indirect object; a direct dictionary is
					// reported but still validated.
					if (fontdescriptor.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					fontdescriptor.Validate(validation);
				}
				#endregion
				#region Encoding
				validation.Start(PdfName.T_Encoding);
				Element encoding=EntryEncoding;
				// A name encoding must be one of the three predefined simple encodings; a
				// dictionary or stream encoding is passed to its own validation instead.
				if (encoding!=null && encoding.Atom is NameAtom) {
					string text=((NameAtom)encoding.Atom).Text;
					if (text!=PdfName.T_MacRomanEncoding && text!=PdfName.T_MacExpertEncoding && text!=PdfName.T_WinAnsiEncoding && text!=null) validation.ReportIncorrectEntryValue(text);
				}
				if (encoding!=null) encoding.Validate(validation);
				#endregion
				#region ToUnicode
				validation.Start(PdfName.T_ToUnicode);
				StreamElement tounicode=EntryToUnicode;
				if (tounicode!=null) {
					if (tounicode.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					tounicode.Validate(validation);
				}
				#endregion
			} catch (Exception e) {
				validation.ReportException(this,e);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Entry: Subtype (Name - Required).
		/// </summary>
		public string EntrySubtype {
			get {return GetName(PdfName.T_Subtype);}
			set {SetName(PdfName.T_Subtype,value);}
		}
		/// <summary>
		/// Entry: Name (Name - Optional before V1.2).
		/// </summary>
		public string EntryName {
			get {return GetName(PdfName.T_Name);}
			set {SetName(PdfName.T_Name,value);}
		}
		/// <summary>
		/// Entry: BaseFont (Name - Required).
		/// </summary>
		public string EntryBaseFont {
			get {return GetName(PdfName.T_BaseFont);}
			set {SetName(PdfName.T_BaseFont,value);}
		}
		/// <summary>
		/// Entry: FirstChar (Integer - Required).
		/// </summary>
		public int? EntryFirstChar {
			get {return GetNum(PdfName.T_FirstChar);}
			set {SetNum(PdfName.T_FirstChar,value);}
		}
		/// <summary>
		/// Entry: LastChar (Integer - Required).
		/// </summary>
		public int? EntryLastChar {
			get {return GetNum(PdfName.T_LastChar);}
			set {SetNum(PdfName.T_LastChar,value);}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWidths;
		/// <summary>
		/// Entry: Widths (List of Numbers - Required).
		/// </summary>
		public IList<double> EntryWidths {
			get {
				// Cached on first read; ClearCache must drop it, or the wrapper keeps showing the
				// old array after the dictionary changes underneath.
				if (mEntryWidths==null) mEntryWidths=GetAtomicArrayElement<double>(PdfName.T_Widths,false,AtomicTypes.Numbers);
				return mEntryWidths;
			}
			set {mEntryWidths=SetAtomicArrayElement<double>(PdfName.T_Widths,AtomicTypes.Numbers,mEntryWidths,value);}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;
		/// <summary>
		/// Entry: FontDescriptor (Dictionary - Required).
		/// </summary>
		public FontDescriptorElement EntryFontDescriptor {
			get {
				// The true argument marks the descriptor as expected to be indirect, matching the
				// check in Validate.
				if (mEntryFontDescriptor==null) mEntryFontDescriptor=GetElement<FontDescriptorElement>(PdfName.T_FontDescriptor,true,null);
				return mEntryFontDescriptor;
			}
			set {mEntryFontDescriptor=SetElement<FontDescriptorElement>(PdfName.T_FontDescriptor,true,null,value);}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryEncoding;
		/// <summary>
		/// Entry: Encoding (Name/Dictionary/Stream - Optional).
		/// </summary>
		public Element EntryEncoding {
			get {
				// Encoding may be a name or a dictionary, so the raw value is resolved first to
				// pick the wrapper. A name is wrapped as a plain element around the unresolved
				// atom; anything else becomes an EncodingElement. A missing entry leaves the cache
				// null, so it is looked up again on the next read.
				if (mEntryEncoding==null) {
					Atom raw=DictAtom[PdfName.T_Encoding];
					Atom resolved=Host.Resolve(raw);
					if (resolved!=null) {
						if (resolved is NameAtom) mEntryEncoding=new Element(raw,Host); else mEntryEncoding=GetElement<EncodingElement>(PdfName.T_Encoding,false,null);
					}
				}
				return mEntryEncoding;
			}
			set {
				// Names and unknown element types go through the autodetect factory; passing null
				// removes the entry.
				if (value!=null && value.Atom is NameAtom) mEntryEncoding=SetElement<Element>(PdfName.T_Encoding,false,ElementFactories.AutodetectFactory,value);
				else if (value is EncodingElement) mEntryEncoding=SetElement<EncodingElement>(PdfName.T_Encoding,false,null,value as EncodingElement);
				else if (value!=null) mEntryEncoding=SetElement<Element>(PdfName.T_Encoding,false,ElementFactories.AutodetectFactory,value);
				else mEntryEncoding=SetElement<Element>(PdfName.T_Encoding,false,null,null);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode;
		/// <summary>
		/// Entry: ToUnicode (Stream - Optional).
		/// </summary>
		public StreamElement EntryToUnicode {
			get {
				if (mEntryToUnicode==null) mEntryToUnicode=GetElement<StreamElement>(PdfName.T_ToUnicode,true,null);
				return mEntryToUnicode;
			}
			set {mEntryToUnicode=SetElement<StreamElement>(PdfName.T_ToUnicode,true,null,value);}
		}
		/// <summary>
		/// Clear the cache.
		/// </summary>
		public override void ClearCache() {
			// Every lazily cached entry wrapper must be cleared here, so any new cached entry
			// needs a matching line.
			base.ClearCache();
			mEntryWidths=null;
			mEntryFontDescriptor=null;
			mEntryEncoding=null;
			mEntryToUnicode=null;
		}
	}

}
