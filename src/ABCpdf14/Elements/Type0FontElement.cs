using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a Type0 font.
	/// </summary>
	public class Type0FontElement : FontElement
	{
		#region constructor

		/// <summary>
		/// Creates an empty element.
		/// </summary>
		public Type0FontElement()
		{
			// New Type0 font wrappers default to indirect.
			Indirect = true;
		}

		/// <summary>
		/// Wraps an atom in an element.
		/// </summary>
		/// <param name="atom">The atom to wrap.</param>
		/// <param name="host">The parent indirect object.</param>
		/// <exception cref="System.ArgumentException">The atom cannot be wrapped by the element.</exception>
		public Type0FontElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
			: this()
		{
			// Throws when the atom cannot be wrapped as a Type0 font.
			if (!Assign(atom, host))
				throw new System.ArgumentException(
StringTable.Get(-420744256));
		}

		/// <summary>
		/// Wraps an indirect object in an element.
		/// </summary>
		/// <param name="obj">The object to wrap.</param>
		/// <exception cref="System.ArgumentException">The object cannot be wrapped by the element.</exception>
		public Type0FontElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException(
StringTable.Get(-420744436));
		}

		/// <summary>
		/// Creates an element based on another element.
		/// </summary>
		/// <param name="relation">The related element.</param>
		/// <param name="options">Indicates whether an indirect element should be created.</param>
		public Type0FontElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only an explicit option overrides the indirect default.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a new element based on the current element.
		/// </summary>
		/// <returns>A copy of the current element.</returns>
		public override object Clone()
		{
			return Clone<Type0FontElement>(this, Indirect);
		}

		#endregion

		#region DictValidation

		/// <summary>
		/// The required keys here are Type, Subtype, BaseFont, Encoding and DescendantFonts. Unlike
		/// a TrueType font, Encoding is required.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				StringTable.Get(-420760090),
				StringTable.Get(-420772616),
				StringTable.Get(-420746793),
				StringTable.Get(-420773055),
				StringTable.Get(-420772714)
			});
		}

		/// <summary>
		/// Returns the minimum PDF version required by an entry.
		/// </summary>
		/// <param name="entry">The entry's dictionary key.</param>
		/// <returns>The minimum PDF Version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class version takes precedence. Every key known here, ToUnicode included,
			// needs version 1.0.
			var result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Default)
				return result;
			if (entry == StringTable.Get(-420760090))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420772616))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420746793))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420773055))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420772714))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420757587))
				result = PDFVersion.PDF10;
			return result;
		}

		/// <summary>
		/// Validates the element against a specified standard. Results are stored in the supplied Validation object.
		/// </summary>
		/// <param name="validation">Records the validation result.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set only after base validation and is always cleared in the
				// finally block.
				ValidationContext = validation;
				validation.Start(StringTable.Get(-420760090));
				var TypeEntryValue = EntryType;
				if (TypeEntryValue == null)
					validation.ReportMissingRequiredEntry();
				if (TypeEntryValue != StringTable.Get(-420770329) && TypeEntryValue != null)
					validation.ReportIncorrectEntryValue(TypeEntryValue);
				validation.Start(StringTable.Get(-420772616));
				var SubtypeEntryValue = EntrySubtype;
				if (SubtypeEntryValue == null)
					validation.ReportMissingRequiredEntry();
				// The Subtype must equal a different fixed name from the one the TrueType font
				// checks.
				if (SubtypeEntryValue != StringTable.Get(-420793656) && SubtypeEntryValue != null)
					validation.ReportIncorrectEntryValue(SubtypeEntryValue);
				validation.Start(StringTable.Get(-420746793));
				if (EntryBaseFont == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(StringTable.Get(-420773055));
				var EncodingEntryValue = EntryEncoding;
				// A name encoding is read but not checked against a list. Any name passes here.
				if (EncodingEntryValue != null && EncodingEntryValue.Atom is NameAtom)
				{
					var NameEntryValue = ((NameAtom)EncodingEntryValue.Atom).Text;
				}
				if (EncodingEntryValue != null && EncodingEntryValue != null)
					EncodingEntryValue.Validate(validation);
				validation.Start(StringTable.Get(-420772714));
				var DescendantFontsEntryValue = EntryDescendantFonts;
				// DescendantFonts is required. A missing array is reported, and the loop below is
				// skipped.
				if (DescendantFontsEntryValue == null)
					validation.ReportMissingRequiredEntry();
				if (DescendantFontsEntryValue != null)
				{
					var count = DescendantFontsEntryValue.Count;
					try
					{
						// The array wrapper reports through this context while its items are read.
						// It is reset afterward even if an item throws.
						mEntryDescendantFonts.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var DescendantFontsEntryItem = DescendantFontsEntryValue[i];
							// Null items are skipped rather than reported. Each item that is
							// present is validated as a CIDFont.
							if (DescendantFontsEntryItem != null)
								DescendantFontsEntryItem.Validate(validation);
						}
					}
					finally
					{
						mEntryDescendantFonts.ValidationContext = null;
					}
				}
				validation.Start(StringTable.Get(-420757587));
				var ToUnicodeEntryValue = EntryToUnicode;
				if (ToUnicodeEntryValue != null)
				{
					// ToUnicode must be indirect. A direct stream is reported, and its contents
					// are still checked.
					if (ToUnicodeEntryValue.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					ToUnicodeEntryValue.Validate(validation);
				}
			}
			catch (System.Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region DictEntries

			/// <summary>
			/// Gets or sets the font’s Subtype value.
            /// </summary>
            /// <value>The font’s Subtype value.</value>
		public System.String EntrySubtype
		{
			get
			{
				return GetName(StringTable.Get(-420772616));
			}
			set
			{
				SetName(StringTable.Get(-420772616), value);
			}
		}

			/// <summary>
			/// Gets or sets the font’s base font name.
            /// </summary>
            /// <value>The font’s base font name.</value>
		public System.String EntryBaseFont
		{
			get
			{
				return GetName(StringTable.Get(-420746793));
			}
			set
			{
				SetName(StringTable.Get(-420746793), value);
			}
		}

			/// <summary>
			/// Gets or sets the font’s character-encoding scheme.
            /// </summary>
            /// <value>The font’s character-encoding scheme.</value>
		public Element EntryEncoding
		{
			get
			{
				if (mEntryEncoding == null)
				{
					var atom = DictAtom[StringTable.Get(-420773055)];
					// A name encoding is kept as a plain Element. Any other value is read as an
					// indirect stream.
					var resolvedAtom = Host.Resolve(atom);
					if (resolvedAtom != null)
					{
						if ((object)resolvedAtom is NameAtom)
							mEntryEncoding = new Element(atom, Host);
						else
							mEntryEncoding = GetElement<StreamElement>(StringTable.Get(-420773055), true, null);
					}
				}
				return mEntryEncoding;
			}
			set
			{
				// A name is stored directly. A stream, or any other non-null element, is stored as
				// an indirect object. Null removes the entry.
				if (value != null && value.Atom is NameAtom)
					mEntryEncoding = SetElement<Element>(StringTable.Get(-420773055), false, ElementFactories.AutodetectFactory, value);
				else if (value as StreamElement != null)
					mEntryEncoding = SetElement<StreamElement>(StringTable.Get(-420773055), true, null, value as StreamElement);
				else if (value != null)
					mEntryEncoding = SetElement<Element>(StringTable.Get(-420773055), true, ElementFactories.AutodetectFactory, value);
				else
					mEntryEncoding = SetElement<Element>(StringTable.Get(-420773055), false, null, null);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryEncoding = null;

			/// <summary>
			/// Gets or sets an array containing a single CIDFont dictionary element.
            /// </summary>
            /// <value>An array containing a single CIDFont dictionary element.</value>
		public ArrayElement<CIDFontElement> EntryDescendantFonts
		{
			get
			{
				if (mEntryDescendantFonts == null)
					mEntryDescendantFonts = GetArrayElement<CIDFontElement>(StringTable.Get(-420772714), false, false, false, null);
				return mEntryDescendantFonts;
			}
			set
			{
				mEntryDescendantFonts = SetArrayElement<CIDFontElement>(StringTable.Get(-420772714), false, false, false, null, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<CIDFontElement> mEntryDescendantFonts = null;

			/// <summary>
			/// Gets or sets a stream containing a CMap file that maps character codes to Unicode values.
            /// </summary>
            /// <value>A stream containing a CMap file that maps character codes to Unicode values.</value>
		public StreamElement EntryToUnicode
		{
			get
			{
				if (mEntryToUnicode == null)
					mEntryToUnicode = GetElement<StreamElement>(StringTable.Get(-420757587), true, null);
				return mEntryToUnicode;
			}
			set
			{
				mEntryToUnicode = SetElement<StreamElement>(StringTable.Get(-420757587), true, null, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode = null;

		#endregion

		#region ClearCache

		/// <summary>
		/// Clear the object's internal cache of wrapper objects. This method is used internally.
		/// </summary>
		public override void ClearCache()
		{
			// Drops the cached wrappers so the next reads rebuild them from the dictionary.
			base.ClearCache();
			mEntryEncoding = null;
			mEntryDescendantFonts = null;
			mEntryToUnicode = null;
		}

		#endregion

	}
}
