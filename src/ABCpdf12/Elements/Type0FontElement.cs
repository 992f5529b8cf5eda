using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	/// <summary>
	/// Wrapper for Type 0 font elements, which use an integer character code space.
	/// </summary>
	public class Type0FontElement : FontElement {

		
		/// <summary>
		/// Constructor for Type 0 font elements.
		/// </summary>
		public Type0FontElement() {
			Indirect=true;
		}
		/// <summary>
		/// Constructor for Type 0 font elements based on an Atom and a host.
		/// </summary>
		/// <param name="atom">Atom to use as the base for the element.</param>
		/// <param name="host">Host indirect object.</param>
		public Type0FontElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom,host)) throw new ArgumentException(XStrings.Elements_ElementAssignmentInvalid);
		}
		/// <summary>
		/// Constructor for Type 0 font elements based on another indirect object.
		/// </summary>
		/// <param name="obj">Indirect object.</param>
		public Type0FontElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(XStrings.Elements_ElementAssignmentInvalid);
		}
		/// <summary>
		/// Constructor for Type 0 font elements based on a relation, using the relation to determine the host object.
		/// </summary>
		/// <param name="relation">Relation to use as the base for the Type 0 font element.</param>
		/// <param name="options">Creation options for the element (defaults to element decides).</param>
		public Type0FontElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <summary>
		/// Return a new element of the correct type with the same component indirect object as this one, or another specified object.
		/// </summary>
		/// <returns>New element.</returns>
		public override object Clone() {
			return Element.Clone<Type0FontElement>(this,Indirect);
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
				PdfName.T_BaseFont,
				PdfName.T_Encoding,
				PdfName.T_DescendantFonts,
			});
		}
		/// <summary>
		/// Return the PDF version in which a dictionary entry first appeared.
		/// </summary>
		/// <param name="entry">Name of a dictionary entry.</param>
		/// <returns>PDF version associated with the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v=base.GetEntryVersion(entry);
			if (v!=PDFVersion.PDF10) return v;
			switch (entry) {
				case PdfName.T_Type:
					return PDFVersion.PDF10;
				case PdfName.T_Subtype:
					return PDFVersion.PDF10;
				case PdfName.T_BaseFont:
					return PDFVersion.PDF10;
				case PdfName.T_Encoding:
					return PDFVersion.PDF10;
				case PdfName.T_DescendantFonts:
					return PDFVersion.PDF10;
				case PdfName.T_ToUnicode:
					// Unlike the simple TrueType font, ToUnicode is reported as 1.0 for this font
					// type.
					return PDFVersion.PDF10;
			}
			return v;
		}
		/// <summary>
		/// Check for problems.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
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
				else if (subtype!=PdfName.T_Type0) validation.ReportIncorrectEntryValue(subtype);
				#endregion
				#region BaseFont
				validation.Start(PdfName.T_BaseFont);
				String basefont=EntryBaseFont;
				if (basefont==null) validation.ReportMissingRequiredEntry();
				#endregion
				#region Encoding
				validation.Start(PdfName.T_Encoding);
				Element encoding=EntryEncoding;
				// Any name is accepted here for a Type 0 encoding; only presence and nested
				// validation are checked.
				if (encoding!=null && encoding.Atom is NameAtom) {
					string text=((NameAtom)encoding.Atom).Text;
				}
				if (encoding!=null) encoding.Validate(validation);
				#endregion
				#region DescendantFonts
				validation.Start(PdfName.T_DescendantFonts);
				ArrayElement<CIDFontElement> descendantfonts=EntryDescendantFonts;
				// DescendantFonts is required, so a missing array is reported; null items inside
				// the array are skipped rather than reported.
				if (descendantfonts==null) validation.ReportMissingRequiredEntry();
				if (descendantfonts!=null) {
					int n=descendantfonts.Count;
					try {
						// The array context is set so item conversion problems are reported
						// against this font, then cleared in finally.
						mEntryDescendantFonts.ValidationContext=ValidationContext;
						for (int i=0; i<n; i++) {
							CIDFontElement e=descendantfonts[i];
							if (e!=null) e.Validate(validation);
						}
					} finally {
						mEntryDescendantFonts.ValidationContext=null;
					}
				}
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
		/// Entry: BaseFont (Name - Required).
		/// </summary>
		public string EntryBaseFont {
			get {return GetName(PdfName.T_BaseFont);}
			set {SetName(PdfName.T_BaseFont,value);}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryEncoding;
		/// <summary>
		/// Entry: Encoding (Name/Stream - Required).
		/// </summary>
		public Element EntryEncoding {
			get {
				if (mEntryEncoding==null) {
					Atom raw=DictAtom[PdfName.T_Encoding];
					Atom resolved=Host.Resolve(raw);
					if (resolved!=null) {
						// A non-name encoding is read as an indirect stream, unlike the simple
						// font, where it is a direct-or-indirect dictionary.
						if (resolved is NameAtom) mEntryEncoding=new Element(raw,Host); else mEntryEncoding=GetElement<StreamElement>(PdfName.T_Encoding,true,null);
					}
				}
				return mEntryEncoding;
			}
			set {
				if (value!=null && value.Atom is NameAtom) mEntryEncoding=SetElement<Element>(PdfName.T_Encoding,false,ElementFactories.AutodetectFactory,value);
				else if (value is StreamElement) mEntryEncoding=SetElement<StreamElement>(PdfName.T_Encoding,true,null,value as StreamElement);
				else if (value!=null) mEntryEncoding=SetElement<Element>(PdfName.T_Encoding,true,ElementFactories.AutodetectFactory,value);
				else mEntryEncoding=SetElement<Element>(PdfName.T_Encoding,false,null,null);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<CIDFontElement> mEntryDescendantFonts;
		/// <summary>
		/// Entry: DescendantFonts (Array - Required).
		/// </summary>
		public ArrayElement<CIDFontElement> EntryDescendantFonts {
			get {
				// Cached like the other entries; ClearCache resets it.
				if (mEntryDescendantFonts==null) mEntryDescendantFonts=GetArrayElement<CIDFontElement>(PdfName.T_DescendantFonts,false,false,false,null);
				return mEntryDescendantFonts;
			}
			set {mEntryDescendantFonts=SetArrayElement<CIDFontElement>(PdfName.T_DescendantFonts,false,false,false,null,value);}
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
			base.ClearCache();
			mEntryEncoding=null;
			mEntryDescendantFonts=null;
			mEntryToUnicode=null;
		}
	}

}
