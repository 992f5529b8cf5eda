using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Class that represents Type3 Font PDF object.
	/// </summary>
	///
	/// <remarks>
	/// Associated to <see cref="PDFName.Type3"/> font subtype.
	/// </remarks>
	public class Type3FontElement : FontElement {

		#region Construction

		/// <inheritdoc />
		public Type3FontElement() {
			// Type3 fonts are created as indirect objects by default; the relation constructor can
			// still switch this to direct through its options.
			Indirect = true;
		}

		/// <inheritdoc />
		/// <param name="atom">Atom to construct from.</param>
		/// <param name="host">Host to construct into.</param>
		public Type3FontElement(Atom atom, IndirectObject host) : this() {
			// Assign reports failure by returning false rather than throwing, so the constructor
			// turns that into an exception and no half-assigned element escapes.
			if (Assign(atom, host) == false) {
				throw new System.ArgumentException(am.bkh(-420744256));
			}
		}
		
		/// <inheritdoc />
		/// <param name="obj">The indirect handle to construct from.</param>
		public Type3FontElement(IndirectObject obj) : this() {
			if (Assign(obj) == false) {
				throw new System.ArgumentException(am.bkh(-420744436));
			}
		}
		
		/// <inheritdoc />
		/// <param name="relation">Relative element of the new element.</param>
		/// <param name="options">Creation options.</param>
		public Type3FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only the explicit Indirect and Direct options change the flag; Default keeps
			// whatever the parameterless constructor set, which for this class is indirect.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// The new element is created in the same host as the relation, so both belong to one
			// document.
			Create(relation.Host);
		}

		/// <inheritdoc />
		public override object Clone() {
			// Indirect is passed through so the copy keeps the same direct or indirect form as the
			// source.
			return Clone(this, Indirect);
		}

		#endregion

		#region Support

		/// <summary>
		/// Appends to the base list rather than replacing it, so entries required by the parent
		/// font type stay required here.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
			am.bkh(-420760090),
			am.bkh(-420772616),
			am.bkh(-420805212),
			am.bkh(-420757625),
			am.bkh(-420786702),
			am.bkh(-420786717),
			am.bkh(-420773055),
			am.bkh(-420787586),
			am.bkh(-420787602),
			am.bkh(-420787623),
			am.bkh(-420772656),
			am.bkh(-420760626),
			});
		}

		/// <inheritdoc />
		/// <param name="entry">Name of the table.</param>
		public override PDFVersion GetEntryVersion(string entry) {
			// The base class is asked first, so entries it already knows keep its version and the
			// table below only covers entries this class adds.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return version;
			}
			if (entry == am.bkh(-420760090)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420772616)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420805212)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420757625)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420786702)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420786717)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420773055)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420787586)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420787602)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420787623)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420772656)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420760626)) {
				// Unlike the entries above it, this entry and the next report a later version, so
				// a document that uses them needs at least that version.
				version = PDFVersion.PDF12;
			}
			else if (entry == am.bkh(-420757587)) {
				version = PDFVersion.PDF12;
			}
			// An entry matched by neither the base class nor this table comes back as Unknown.
			return version;
		}

		/// <inheritdoc />
		/// <param name="validation">Validation structure.</param>
		public override void Validate(Validation validation) {
			try {
				// When Start returns false this element is not checked again, which also stops
				// endless recursion through shared or cyclic references.
				if (validation.Start(this) == false) {
					return;
				}
				base.Validate(validation);
				// The context is set only after the base class has run, so the base checks never
				// see this class's context; the finally block clears it on every path.
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				{
					var type = this.EntryType;
					if (type == null) {
						validation.ReportMissingRequiredEntry();
					}
					// A missing value has already been reported above, so the null test here stops
					// a second report for the same entry.
					if (type != am.bkh(-420770329) && type != null) {
						validation.ReportIncorrectEntryValue(type);
					}

				}
				validation.Start(am.bkh(-420772616));
				{
					var subtype = this.EntrySubtype;
					if (subtype == null) {
						validation.ReportMissingRequiredEntry();
					}
					if (subtype != am.bkh(-420793636) && subtype != null) {
						validation.ReportIncorrectEntryValue(subtype);
					}

				}
				validation.Start(am.bkh(-420805212));
				// This entry is optional and has no rule on its value, but reading it still goes
				// through the getter, so a malformed value can raise an exception that is reported
				// below.
				var name = this.EntryName;
				validation.Start(am.bkh(-420757625));
				var fontbbox = EntryFontBBox;
				if (fontbbox == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (fontbbox != null) {
					fontbbox.Validate(validation);
				}
				validation.Start(am.bkh(-420786702));
				// The matrix must have exactly six numbers; any other count is reported but
				// checking goes on.
				var fontmatrix = this.EntryFontMatrix; int fontmatrix_count = 0;
				if (fontmatrix == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (fontmatrix != null) {
					fontmatrix_count = fontmatrix.Count;
					if (fontmatrix_count != 6) {
						validation.ReportIncorrectNumberOfEntries(6, fontmatrix_count);
					}
					try {
						// The array sees the validation context only while its items are read, so
						// problems found while reading are reported against this entry; the
						// finally block removes it even if reading throws.
						mEntryFontMatrix.ValidationContext = ValidationContext;
						for (var fontmatrix_i = 0; fontmatrix_i < fontmatrix_count; fontmatrix_i++) {
							var fontmatrix_Item = fontmatrix[fontmatrix_i];
						}
					} finally {
						mEntryFontMatrix.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420786717));
				var charprocs = this.EntryCharProcs;
				// A missing glyph-procedure dictionary is not reported here, even though it is
				// listed as required; only the streams that are present get checked.
				if (charprocs != null) {
					foreach (var charprocs_kvp in charprocs) {
						if (charprocs_kvp.Value != null) {
							charprocs_kvp.Value.Validate(validation);
						}
					}
				}
				validation.Start(am.bkh(-420773055));
				var encoding = EntryEncoding;
				if (encoding == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (encoding != null) {
					encoding.Validate(validation);
				}
				validation.Start(am.bkh(-420787586));
				var firstchar = this.EntryFirstChar;
				// First and last character are only checked for presence. Their order and how they
				// relate to the widths count are not checked here.
				if (!firstchar.HasValue) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420787602));
				var lastchar = this.EntryLastChar;
				if (!lastchar.HasValue) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420787623));
				// No length rule is applied to the widths; each item is only read so that an item
				// that cannot be read gets reported.
				var widths = this.EntryWidths; int widths_count = 0;
				if (widths == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (widths != null) {
					widths_count = widths.Count;
					try {
						mEntryWidths.ValidationContext = ValidationContext;
						for (var widths_i = 0; widths_i < widths_count; widths_i++) {
							var widths_Item = widths[widths_i];
						}
					} finally {
						mEntryWidths.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420772656));
				var fontdescriptor = this.EntryFontDescriptor;
				if (fontdescriptor != null) {
					// The descriptor is told it belongs to a Type3 font before it validates
					// itself, so it can relax or change its own rules.
					fontdescriptor.ValidateAsType3Font = true;
					// A descriptor with no Ref is stored directly inside this dictionary; that
					// case is reported, but the descriptor is still validated.
					if ((fontdescriptor.Ref == null) 
					&& (ValidationContext != null)) {
						ValidationContext.ReportNotIndirectObject();
					}
					fontdescriptor.Validate(validation);
				}
				// Resources is optional, so only a resources entry that is present gets validated.
				validation.Start(am.bkh(-420760626));
				var resources = this.EntryResources;
				if (resources != null) {
					resources.Validate(validation);
				}
				// This entry is missing from GetRequiredEntries, so it is treated as optional and
				// is checked only when present.
				validation.Start(am.bkh(-420757587));
				var tounicode = this.EntryToUnicode;
				if (tounicode != null) {
					if ((tounicode.Ref == null) 
					&& (ValidationContext != null)) {
						ValidationContext.ReportNotIndirectObject();
					}
					tounicode.Validate(validation);
				}
			}
			catch (Exception exception_) {
				// An exception from any check becomes a validation report, so one broken entry
				// does not stop the caller's wider validation.
				validation.ReportException(this, exception_);
			}
			finally {
				ValidationContext = null;
				// Finish always runs, even after an early failure or a caught exception, so every
				// Start(this) that returns true is matched.
				validation.Finish(this);
			}
		}

		#endregion

		#region Entries

		/// <summary>
		/// Gets or Sets the PDFName.Subtype entry.
		/// The value must be <see cref="PDFName.Type3"/>.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Subtype entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to set the Subtype entry.
		/// <code>
		/// [Visual Basic]
		/// Dim theType3FontElement As Type3FontElement = ...
		/// theType3FontElement.EntrySubtype = PDFName.Type3
		/// </code>
		/// </example>
		public string EntrySubtype {
			get {
				return GetName(am.bkh(-420772616));
			}
			set {
				SetName(am.bkh(-420772616), value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the Name entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Name entry.
		/// A optional entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to check the Name.
		/// <code>
		/// [Visual Basic]
		/// Dim theType3FontElement As Type3FontElement = ...
		/// If theType3FontElement.EntryName Is Nothing Then
		/// ' the object doesn't have the Name entry in the PDF dictionary
		/// End If
		/// </code>
		/// </example>
		public string EntryName {
			get {
				return GetName(am.bkh(-420805212));
			}
			set {
				SetName(am.bkh(-420805212), value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.FontBBox entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.FontBBox entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the FontBBox.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3FontElement As Type3FontElement = ...
		/// Dim fontBBoxValue As RectangleElement = theType3FontElement.EntryFontBBox
		/// 
		/// ' set the value
		/// Dim theType3FontElementValue As New RectangleElement(doc.Document.Objects)
		/// theType3FontElement.EntryFontBBox = theType3FontElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryFontBBox;
		public RectangleElement EntryFontBBox {
			get {
				if (mEntryFontBBox == null) {
					// The element is read once and cached. Later reads return the same instance
					// until a set or ClearCache replaces it.
					mEntryFontBBox = GetElement<RectangleElement>(am.bkh(-420757625), false, null);
				}
				return mEntryFontBBox;
			}
			set {
				// The cache is set to whatever SetElement returns, not to the value passed in, so
				// the getter gives back the element that is actually stored.
				mEntryFontBBox = SetElement<RectangleElement>(am.bkh(-420757625), false, null, value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.FontMatrix entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.FontMatrix entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the FontMatrix.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3FontElement As Type3FontElement = ...
		/// Dim fontMatrixValue As IList(Of Double) = theType3FontElement.EntryFontMatrix
		/// 
		/// ' set the value
		/// Dim theType3FontElementValue As Double() =  ...
		/// theType3FontElement.EntryFontMatrix = theType3FontElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFontMatrix;
		public IList<double> EntryFontMatrix {
			get {
				if (mEntryFontMatrix == null) {
					mEntryFontMatrix = GetAtomicArrayElement<double>(am.bkh(-420786702), false, AtomicTypes.Numbers);
				}
				return mEntryFontMatrix;
			}
			set {
				// The old cached array is passed to the setter so it can be reused or replaced;
				// the getter then returns what the setter gave back.
				mEntryFontMatrix = SetAtomicArrayElement<double>(am.bkh(-420786702), AtomicTypes.Numbers, mEntryFontMatrix, value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.CharProcs entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.CharProcs entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the CharProcs.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3FontElement As Type3FontElement = ...
		/// Dim charProcsValue As DictElement(Of StreamElement) = theType3FontElement.EntryCharProcs
		/// 
		/// ' set the value
		/// Dim theType3FontElementValue As New DictElement(Of StreamElement)(doc.Document.Objects)
		/// theType3FontElement.EntryCharProcs = theType3FontElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<StreamElement> mEntryCharProcs;
		public DictElement<StreamElement> EntryCharProcs {
			get {
				if (mEntryCharProcs == null) {
					mEntryCharProcs = GetDictElement<StreamElement>(am.bkh(-420786717), false, ElementFactories.AutodetectFactory);
				}
				return mEntryCharProcs;
			}
			set {
				mEntryCharProcs = SetDictElement<StreamElement>(am.bkh(-420786717), false, ElementFactories.AutodetectFactory, value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.Encoding entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Encoding entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the Encoding.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3FontElement As Type3FontElement = ...
		/// Dim encodingValue As EncodingElement = theType3FontElement.EntryEncoding
		/// 
		/// ' set the value
		/// Dim theType3FontElementValue As New EncodingElement(doc.Document.Objects)
		/// theType3FontElement.EntryEncoding = theType3FontElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncodingElement mEntryEncoding;
		public EncodingElement EntryEncoding {
			get {
				if (mEntryEncoding == null) {
					mEntryEncoding = GetElement<EncodingElement>(am.bkh(-420773055), false, null);
				}
				return mEntryEncoding;
			}
			set {
				mEntryEncoding = SetElement<EncodingElement>(am.bkh(-420773055), false, null, value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.FirstChar entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.FirstChar entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to iterate over the character codes of the font.
		/// <code>
		/// [Visual Basic]
		/// Dim theType3FontElement As Type3FontElement = ...
		/// For i As Integer = theType3FontElement.EntryFirstChar.Value To theType3FontElement.EntryLastChar.Value
		/// ' get char procs
		/// Next
		/// </code>
		/// </example>
		public Int32? EntryFirstChar {
			get {
				return GetNum(am.bkh(-420787586));
			}
			set {
				SetNum(am.bkh(-420787586), value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.LastChar entry.
		/// The points to the last character code in the font.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.LastChar entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to iterate over the character codes of the font.
		/// <code>
		/// [Visual Basic]
		/// Dim theType3FontElement As Type3FontElement = ...
		/// For i As Integer = theType3FontElement.EntryFirstChar.Value To theType3FontElement.EntryLastChar.Value
		/// ' get char procs
		/// Next
		/// </code>
		/// </example>
		public Int32? EntryLastChar {
			get {
				return GetNum(am.bkh(-420787602));
			}
			set {
				SetNum(am.bkh(-420787602), value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.Widths entry.
		/// The length is LastChar - FirstChar + 1.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Widths entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the Widths.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3FontElement As Type3FontElement = ...
		/// Dim widthsValue As IList(Of Double) = theType3FontElement.EntryWidths
		/// 
		/// ' set the value
		/// Dim theType3FontElementValue As Double() =  ...
		/// theType3FontElement.EntryWidths = theType3FontElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWidths;
		public IList<double> EntryWidths {
			get {
				if (mEntryWidths == null) {
					mEntryWidths = GetAtomicArrayElement<double>(am.bkh(-420787623), false, AtomicTypes.Numbers);
				}
				return mEntryWidths;
			}
			set {
				mEntryWidths = SetAtomicArrayElement<double>(am.bkh(-420787623), AtomicTypes.Numbers, mEntryWidths, value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the Font Descriptor entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.FontDescriptor entry.
		/// A required entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the FontDescriptor.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3FontElement As Type3FontElement = ...
		/// Dim fontDescriptorValue As FontDescriptorElement = theType3FontElement.EntryFontDescriptor
		/// 
		/// ' set the value
		/// Dim theType3FontElementValue As New FontDescriptorElement(doc.Document.Objects)
		/// theType3FontElement.EntryFontDescriptor = theType3FontElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;
		public FontDescriptorElement EntryFontDescriptor {
			get {
				if (mEntryFontDescriptor == null) {
					// Unlike most entries here, this one is read with the flag set to true, the
					// same as ToUnicode; the validator also reports a descriptor that has no Ref.
					mEntryFontDescriptor = GetElement<FontDescriptorElement>(am.bkh(-420772656), true, null);
				}
				return mEntryFontDescriptor;
			}
			set {
				mEntryFontDescriptor = SetElement<FontDescriptorElement>(am.bkh(-420772656), true, null, value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.Resources entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.Resources entry.
		/// A optional entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the Resources.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3FontElement As Type3FontElement = ...
		/// Dim resourcesValue As ResourceElement = theType3FontElement.EntryResources
		/// 
		/// ' set the value
		/// Dim theType3FontElementValue As New ResourceElement(doc.Document.Objects)
		/// theType3FontElement.EntryResources = theType3FontElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		public ResourceElement EntryResources {
			get {
				if (mEntryResources == null) {
					mEntryResources = GetElement<ResourceElement>(am.bkh(-420760626), false, null);
				}
				return mEntryResources;
			}
			set {
				mEntryResources = SetElement<ResourceElement>(am.bkh(-420760626), false, null, value);
			}
		}
		
		/// <summary>
		/// Gets or Sets the PDFName.ToUnicode entry.
		/// </summary>
		///
		/// <remarks>
		/// Associated to PDFName.ToUnicode entry.
		/// A optional entry.
		/// </remarks>
		///
		/// <example>
		/// The example shows how to get and set the ToUnicode.
		/// <code>
		/// [Visual Basic]
		/// Dim doc As New Doc()
		/// doc.Read("myfile.pdf")
		/// 
		/// ' get the value
		/// Dim theType3FontElement As Type3FontElement = ...
		/// Dim toUnicodeValue As StreamElement = theType3FontElement.EntryToUnicode
		/// 
		/// ' set the value
		/// Dim theType3FontElementValue As New StreamElement(doc.Document.Objects)
		/// theType3FontElement.EntryToUnicode = theType3FontElementValue
		/// </code>
		/// </example>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode;
		public StreamElement EntryToUnicode {
			get {
				if (mEntryToUnicode == null) {
					mEntryToUnicode = GetElement<StreamElement>(am.bkh(-420757587), true, null);
				}
				return mEntryToUnicode;
			}
			set {
				mEntryToUnicode = SetElement<StreamElement>(am.bkh(-420757587), true, null, value);
			}
		}
		#endregion
		/// <inheritdoc />
		public override void ClearCache() {
			// Every cached field is cleared so the next read comes from the dictionary again. A
			// new cached property must be added here too, or it will go stale.
			base.ClearCache();
			mEntryFontBBox = null;
			mEntryFontMatrix = null;
			mEntryCharProcs = null;
			mEntryEncoding = null;
			mEntryWidths = null;
			mEntryFontDescriptor = null;
			mEntryResources = null;
			mEntryToUnicode = null;
		}
	}
}
