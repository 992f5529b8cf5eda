using System;
using System.Collections.Generic;

using amg = WebAlvetor.ABCpdf12.GlobalMembers;
using am = WebAlvetor.ABCpdf12.GlobalMethods;
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// PDF 1.0.
	/// </summary>
	public class EncodingElement : Element
	{
		/// <summary>Constructs an unlinked EncodingElement.</summary>
		/// <remarks>Normally you wouldn't call this constructor directly. If you wish to
		/// create a new item that can be readily integrated into a live document, simply create
		/// an object based on an existing item using the constructor below.</remarks>
		public EncodingElement() : base()
		{

		}
		/// <summary>Constructs a EncodingElement based on an existing <see cref="Atoms.Atom"/>.</summary>
		/// <param name="atom">Atom to base element on.</param>
		/// <param name="host">Document that owns the element and that provides any necessary context.</param>
		/// <exception cref="System.ArgumentException">Atom is not suitable.</exception>
		/// <include file="Element.xml" path="Element/Constructor[@name='Atom']/*"/>
		public EncodingElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Assign returns false for an atom that is not a dictionary, and the constructor then
			// throws instead of leaving an element with no usable atom.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>Constructs a EncodingElement based on an existing <see cref="Objects.IndirectObject"/>.</summary>
		/// <param name="obj">Indirect object to base element on.</param>
		/// <exception cref="System.ArgumentException">Indirect object is not suitable.</exception>
		public EncodingElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>Constructs a EncodingElement based on an existing <see cref="Element"/>.</summary>
		/// <param name="relation">Element to base inherited attributes and document context on.</param>
		/// <param name="options">Options for element construction.</param>
		/// <include file="Element.xml" path="Element/Constructor[@name='Create']/*"/>
		public EncodingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Indirect is set before Create so that Create builds the new dictionary as a direct
			// or an indirect object. Any other option leaves the default from the base class
			// unchanged.
			Create(relation.Host);
		}
		/// <summary>Assigns an <see cref="Atoms.Atom"/> to an element.</summary>
		/// <param name="atom">Atom to base element on.</param>
		/// <param name="host">Document that owns the element and that provides any necessary context.</param>
		/// <returns><b>true</b> if <paramref name="atom"/> is suitable for cast.</returns>
		/// <include file="Element.xml" path="Element/Erasure[@name='GenericAssign']/*"/>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>Create a copy of the element.</summary>
		/// <returns>Copy of element.</returns>
		public override object Clone()
		{
			return Clone<EncodingElement>(this, Indirect);
		}

		/// <summary>Used internally to determine the PDF version that introduced an entry.</summary>
		/// <param name="entry">Entry key.</param>
		/// <returns>First <see cref="WebAlvetor.ABCpdf12.PDFVersion"/> of specification that includes entry, or <b>None</b> if not autodetected.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version the base class reports for a shared entry takes precedence, so only keys
			// it does not recognise fall through to the checks below.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
				return result;
			if (entry == am.bkh(-420760090))	// "Type"
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420793016))	// "BaseEncoding"
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420792641))	// "Differences"
				return PDFVersion.PDF10;
			// Keys this class does not list keep the base result, which is None here, meaning no
			// version was detected for them.
			return result;
		}

		/// <summary>Used internally to validate documents or to perform pre-flight checks.</summary>
		/// <param name="validation">Validation context.</param>
		/// <include file="List.xml" path="List/Method[@name='Validate']/*"/>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false ends validation at once, but the finally block still
				// clears the context and calls Finish, so Start and Finish always stay paired.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set after base validation and is always cleared in finally, so it
				// is only visible while this element's own entries are being checked.
				ValidationContext = validation;

				validation.Start(am.bkh(-420760090));	// "Type"
				string entryType = EntryType;
				// An absent Type is allowed. A Type that is present but has any other name is
				// reported as an incorrect value.
				if (entryType != null && entryType != am.bkh(-420773055))	// "Encoding"
					validation.ReportIncorrectEntryValue(entryType);

				validation.Start(am.bkh(-420793016));	// "BaseEncoding"
				string entryBaseEncoding = EntryBaseEncoding;
				// Only the three listed names are accepted. An absent BaseEncoding is allowed and
				// means the differences apply to an implicit base encoding.
				if (entryBaseEncoding != null && entryBaseEncoding != am.bkh(-420761244) && entryBaseEncoding != am.bkh(-420761265) && entryBaseEncoding != am.bkh(-420761476))	// "StandardEncoding","MacRomanEncoding","WinAnsiEncoding"
					validation.ReportIncorrectEntryValue(entryBaseEncoding);

				validation.Start(am.bkh(-420792641));	// "Differences"
				ArrayElement<Element> entryDifferences = EntryDifferences;
				// The getter caches the array in mEntryDifferences, so that field is non-null
				// whenever this branch runs.
				if (entryDifferences != null)
				{
					int length = entryDifferences.Count;
					try
					{
						// The array gets the validation context only for the loop, and finally
						// removes it even when an item throws.
						mEntryDifferences.ValidationContext = ValidationContext;
						for (int i = 0; i < length; i++)
						{
							Element item = entryDifferences[i];
							// Null items are skipped, and each remaining item is validated on its
							// own.
							if (item != null)
								item.Validate(validation);
						}
					}
					finally
					{
						mEntryDifferences.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				// An exception from any entry is reported against this element instead of stopping
				// validation of the rest of the document.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets or sets entry <b>Type</b>.</summary>
		/// <c>(Optional)</c> The type of PDF object that this dictionary describes; if present, must be <b>Encoding</b> for an encoding dictionary.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public string EntryType
		{
			get
			{
				return GetName(am.bkh(-420760090));	// "Type"
			}
			set
			{
				SetName(am.bkh(-420760090), value);	// "Type"
			}
		}

		/// <summary>Gets or sets entry <b>BaseEncoding</b>.</summary>
		/// <c>(Optional)</c> The base encoding—that is, the encoding from which the Differences entry (if present) 
		/// describes differences—whose values are shown in Table D.1, Table D.2, or Table D.3 (see Annex D). If this entry is absent, the Differences 
		/// entry describes differences from an implicit base encoding. For a font program that is embedded in the PDF file, the 
		/// implicit base encoding shall be the font program’s built-in encoding.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public string EntryBaseEncoding
		{
			get
			{
				return GetName(am.bkh(-420793016));	// "BaseEncoding"
			}
			set
			{
				SetName(am.bkh(-420793016), value);	// "BaseEncoding"
			}
		}

		/// <summary>Gets or sets entry <b>Differences</b>.</summary>
		/// <c>(Optional)</c>  An array describing the differences from the encoding specified by BaseEncoding or, if BaseEncoding is absent, from an implicit base encoding. The Differences array shall be 
		/// as described in 9.6.6.1, “General.”
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDifferences;
		public ArrayElement<Element> EntryDifferences
		{
			get
			{
				// The array is read once and then cached. ClearCache resets the field so that the
				// next read picks up changes made elsewhere.
				if (mEntryDifferences == null)
					mEntryDifferences = GetArrayElement<Element>(am.bkh(-420792641), false, false, false, ElementFactories.AutodetectFactory);	// "Differences"
				return mEntryDifferences;
			}
			set
			{
				// The setter stores what SetArrayElement returns, so the cache matches what was
				// written, and holds null once the entry is removed.
				mEntryDifferences = SetArrayElement<Element>(am.bkh(-420792641), false, false, false, ElementFactories.AutodetectFactory, value);	// "Differences"
			}
		}

		/// <summary>Used internally to reduce memory use.</summary>
		/// <remarks>Call ClearCache to force a fresh read of an element that may have changed indirectly.</remarks>
		/// <include file="List.xml" path="List/Method[@name='ClearCache']/*"/>
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the cached Differences array is dropped. Type and BaseEncoding are read fresh
			// on every access and are never cached.
			mEntryDifferences = null;
		}
	}
}
