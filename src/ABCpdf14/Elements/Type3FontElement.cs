using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Object model for a font dictionary whose glyphs are drawn by content streams, with typed and
	/// cached access to each entry and validation of the whole dictionary.
	/// </summary>
	public class Type3FontElement : FontElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryFontBBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFontMatrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<StreamElement> mEntryCharProcs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncodingElement mEntryEncoding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWidths;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode;

		// Constructors
		// ------------
		public Type3FontElement() : base()
		{
			// New fonts of this kind start as indirect objects; the relation constructor may still
			// override this through its options.
			Indirect = true;
		}
		public Type3FontElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returning false means the atom cannot back this element, so construction
			// fails rather than yielding an unbound element.
			if (!Assign(atom, host))
				throw new ArgumentException(XRefStreamElement.aih(0));
		}
		public Type3FontElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRefStreamElement.aih(1));
		}
		/// <summary>
		/// CreationOptions.Default leaves the indirect setting from the parameterless constructor
		/// untouched, so the font stays indirect unless Direct is asked for.
		/// </summary>
		public Type3FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new element is created in the same host as the relation, so both belong to one
			// document.
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		/// <summary>
		/// Required entries from the base class come first and this font's own keys are appended
		/// after them; the list accumulates and is never cleared here.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				aip.eg,
				aip.up,
				aip.lv,
				aip.mb,
				aip.ov,
				aip.ow,
				aip.mm,
				aip.ox,
				aip.oy,
				aip.oz,
				aip.uq,
				aip.pa,
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Versions known to the base class win, so a key shared with it cannot be given a
			// different version in this class.
			if (base.GetEntryVersion(entry) != PDFVersion.None)
				return base.GetEntryVersion(entry);
			switch (entry)
			{
				case aip.eg: // "Type"
					return PDFVersion.PDF10;
				case aip.up: // "Subtype"
					return PDFVersion.PDF10;
				case aip.lv: // "Name"
					return PDFVersion.PDF10;
				case aip.mb: // "FontBBox"
					return PDFVersion.PDF10;
				case aip.ov: // "FontMatrix"
					return PDFVersion.PDF10;
				case aip.ow: // "CharProcs"
					return PDFVersion.PDF10;
				case aip.mm: // "Encoding"
					return PDFVersion.PDF10;
				case aip.ox: // "FirstChar"
					return PDFVersion.PDF10;
				case aip.oy: // "LastChar"
					return PDFVersion.PDF10;
				case aip.oz: // "Widths"
					return PDFVersion.PDF10;
				case aip.uq: // "FontDescriptor"
					return PDFVersion.PDF10;
				// Resources and ToUnicode need a later PDF version than the other entries, which
				// all date from the first.
				case aip.pa: // "Resources"
					return PDFVersion.PDF12;
				case aip.nx: // "ToUnicode"
					return PDFVersion.PDF12;
			}
			// None marks a key this class does not recognise, and the caller gets the same answer
			// for any unknown key.
			return PDFVersion.None;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false means this element should not be validated now, so the
				// method returns before any entry is read.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				// The context is set only after base validation, so element accessors report into
				// it only for the entries checked below; the finally block always clears it.
				ValidationContext = validation;

				// Type : name, required
				validation.Start(aip.eg); // "Type"
				string type = EntryType;
				if (type == null)
					validation.ReportMissingRequiredEntry();
				else if (type != aip.wj)
					validation.ReportIncorrectEntryValue(type);

				// Subtype : name, required
				validation.Start(aip.up); // "Subtype"
				string subtype = EntrySubtype;
				if (subtype == null)
					validation.ReportMissingRequiredEntry();
				else if (subtype != aip.xk)
					validation.ReportIncorrectEntryValue(subtype);

				// Name : name
				validation.Start(aip.lv); // "Name"
				// Name is optional and only read here, so a value of any content passes.
				string name = EntryName;

				// FontBBox : rectangle, required
				validation.Start(aip.mb); // "FontBBox"
				{
					var fontBBox = EntryFontBBox;
					if (fontBBox == null)
						validation.ReportMissingRequiredEntry();
					// A missing bounding box is reported once, and validation of its contents is
					// skipped rather than dereferencing null.
					if (fontBBox != null)
						fontBBox.Validate(validation);
				}
				// FontMatrix : array[6], required
				validation.Start(aip.ov); // "FontMatrix"
				{
					var fontMatrix = EntryFontMatrix;
					if (fontMatrix == null)
						validation.ReportMissingRequiredEntry();
					if (fontMatrix != null)
					{
						int count;
						// A matrix with other than six numbers is reported, but every present
						// element is still read so that bad items get reported too.
						if ((count = fontMatrix.Count) != 6)
							validation.ReportIncorrectNumberOfEntries(6, count);

						try
						{
							// Reading each item with the context attached lets the array report
							// items that are not numbers; the finally block detaches the context
							// again even if a read throws.
							mEntryFontMatrix.ValidationContext = ValidationContext;

							for (int index = 0; index < count; ++index)
							{
								_ = fontMatrix[index];
							}
						}
						finally
						{
							mEntryFontMatrix.ValidationContext = null;
						}
					}
				}
				// CharProcs : dictionary, required
				validation.Start(aip.ow); // "CharProcs"
				{
					// CharProcs is required; each glyph stream in it is validated on its own, and
					// null values are skipped without being reported.
					var charProcs = EntryCharProcs;
					if (charProcs == null)
						validation.ReportMissingRequiredEntry();
					if (charProcs != null)
						foreach (KeyValuePair<string, StreamElement> pair in charProcs)
						{
							if (pair.Value != null)
								pair.Value.Validate(validation);
						}
				}
				// Encoding : encoding, required
				validation.Start(aip.mm); // "Encoding"
				{
					var encoding = EntryEncoding;
					if (encoding == null)
						validation.ReportMissingRequiredEntry();
					if (encoding != null)
						encoding.Validate(validation);
				}
				// FirstChar : integer, required
				validation.Start(aip.ox); // "FirstChar"
				// FirstChar and LastChar are only checked for presence; their order and their
				// relation to the Widths count are not checked.
				int? firstChar = EntryFirstChar;
				if (firstChar == null)
					validation.ReportMissingRequiredEntry();

				// LastChar : integer, required
				validation.Start(aip.oy); // "LastChar"
				int? lastChar = EntryLastChar;
				if (lastChar == null)
					validation.ReportMissingRequiredEntry();

				// Widths : array, required
				validation.Start(aip.oz); // "Widths"
				{
					var widths = EntryWidths;
					if (widths == null)
						validation.ReportMissingRequiredEntry();
					if (widths != null)
					{
						int count;
						try
						{
							mEntryWidths.ValidationContext = ValidationContext;

							// Widths has no fixed length, so only the type of each item is
							// checked; the count is re-read on every pass.
							for (int index = 0; index < (count = widths.Count); ++index)
							{
								_ = widths[index];
							}
						}
						finally
						{
							mEntryWidths.ValidationContext = null;
						}
					}
				}
				// FontDescriptor : dictionary, indirect
				validation.Start(aip.uq); // "FontDescriptor"
				{
					var fontDescriptor = EntryFontDescriptor;
					if (fontDescriptor != null)
					{
						// The flag must be set before Validate so the descriptor applies the rules
						// for this kind of font rather than its general ones.
						fontDescriptor.ValidateAsType3Font = true;
						// A descriptor stored directly in the font is reported as not indirect,
						// but its contents are still validated.
						if (fontDescriptor.Ref == null && ValidationContext != null)
							ValidationContext.ReportNotIndirectObject();
						fontDescriptor.Validate(validation);
					}
				}
				// Resources : dictionary
				validation.Start(aip.pa); // "Resources"
				{
					var resources = EntryResources;
					if (resources != null)
						resources.Validate(validation);
				}
				// ToUnicode : stream, indirect
				validation.Start(aip.nx); // "ToUnicode"
				{
					var toUnicode = EntryToUnicode;
					if (toUnicode != null)
					{
						// ToUnicode must be an indirect stream; a direct one is reported and then
						// validated like any other stream.
						if (toUnicode.Ref == null && ValidationContext != null)
							ValidationContext.ReportNotIndirectObject();
						toUnicode.Validate(validation);
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception is recorded against this element instead of being thrown, so one
				// bad entry does not end validation of the rest of the document.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Clearing the context keeps later ordinary reads of entries from reporting into a
				// finished validation run.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entries
		// -------
		/// <summary>
		/// Gets or sets the value of the <code>"Subtype"</code> entry
		/// </summary>
		/// <value>A string corresponding to the text of the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public string EntrySubtype
		{
			get { return GetName(aip.up); }
			set { SetName(aip.up, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"Name"</code> entry
		/// </summary>
		/// <value>A string corresponding to the text of the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public string EntryName
		{
			get { return GetName(aip.lv); }
			set { SetName(aip.lv, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"FontBBox"</code> entry
		/// </summary>
		/// <value>An element corresponding to the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public RectangleElement EntryFontBBox
		{
			get
			{
				// Each entry is read from the dictionary once and then cached; ClearCache must be
				// called after the underlying dictionary changes outside these setters.
				if (mEntryFontBBox == null)
					mEntryFontBBox = GetElement<RectangleElement>(aip.mb);
				return mEntryFontBBox;
			}
			// The setter stores whatever SetElement returns, so the cache holds the stored element
			// and not necessarily the object passed in.
			set { mEntryFontBBox = SetElement<RectangleElement>(aip.mb, false, null, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"FontMatrix"</code> entry
		/// </summary>
		/// <value>A list of numbers, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public IList<double> EntryFontMatrix
		{
			get
			{
				if (mEntryFontMatrix == null)
					mEntryFontMatrix = GetAtomicArrayElement<double>(aip.ov, false, AtomicTypes.Numbers);
				return mEntryFontMatrix;
			}
			// The current cached array is passed in so SetAtomicArrayElement can reuse or replace
			// it.
			set { mEntryFontMatrix = SetAtomicArrayElement(aip.ov, AtomicTypes.Numbers, mEntryFontMatrix, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"CharProcs"</code> entry
		/// </summary>
		/// <value>An element corresponding to the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public DictElement<StreamElement> EntryCharProcs
		{
			get
			{
				if (mEntryCharProcs == null)
					mEntryCharProcs = GetDictElement<StreamElement>(aip.ow, false, ElementFactories.AutodetectFactory);
				return mEntryCharProcs;
			}
			set { mEntryCharProcs = SetDictElement<StreamElement>(aip.ow, false, ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"Encoding"</code> entry
		/// </summary>
		/// <value>An element corresponding to the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public EncodingElement EntryEncoding
		{
			get
			{
				if (mEntryEncoding == null)
					mEntryEncoding = GetElement<EncodingElement>(aip.mm);
				return mEntryEncoding;
			}
			set { mEntryEncoding = SetElement<EncodingElement>(aip.mm, false, null, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"FirstChar"</code> entry
		/// </summary>
		/// <value>An integer corresponding to the text of the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public int? EntryFirstChar
		{
			get { return GetNum(aip.ox); }
			set { SetNum(aip.ox, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"LastChar"</code> entry
		/// </summary>
		/// <value>An integer corresponding to the text of the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public int? EntryLastChar
		{
			get { return GetNum(aip.oy); }
			set { SetNum(aip.oy, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"Widths"</code> entry
		/// </summary>
		/// <value>A list of numbers, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public IList<double> EntryWidths
		{
			get
			{
				if (mEntryWidths == null)
					mEntryWidths = GetAtomicArrayElement<double>(aip.oz, false, AtomicTypes.Numbers);
				return mEntryWidths;
			}
			set { mEntryWidths = SetAtomicArrayElement(aip.oz, AtomicTypes.Numbers, mEntryWidths, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"FontDescriptor"</code> entry
		/// </summary>
		/// <value>An element corresponding to the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public FontDescriptorElement EntryFontDescriptor
		{
			get
			{
				if (mEntryFontDescriptor == null)
					mEntryFontDescriptor = GetElement<FontDescriptorElement>(aip.uq, true);
				return mEntryFontDescriptor;
			}
			set { mEntryFontDescriptor = SetElement(aip.uq, true, null, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"Resources"</code> entry
		/// </summary>
		/// <value>An element corresponding to the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public ResourceElement EntryResources
		{
			get
			{
				if (mEntryResources == null)
					mEntryResources = GetElement<ResourceElement>(aip.pa);
				return mEntryResources;
			}
			set { mEntryResources = SetElement<ResourceElement>(aip.pa, false, null, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"ToUnicode"</code> entry
		/// </summary>
		/// <value>An element corresponding to the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public StreamElement EntryToUnicode
		{
			get
			{
				if (mEntryToUnicode == null)
					mEntryToUnicode = GetElement<StreamElement>(aip.nx, true);
				return mEntryToUnicode;
			}
			set { mEntryToUnicode = SetElement(aip.nx, true, null, value); }
		}

		/// <summary>
		/// Every cached entry field must be reset here; a field added later but left out would go
		/// on returning stale data after a reload.
		/// </summary>
		public override void ClearCache()
		{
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
