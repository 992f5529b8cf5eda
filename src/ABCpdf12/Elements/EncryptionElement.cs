using System;
using System.Collections.Generic;

using amg = WebAlvetor.ABCpdf12.GlobalMembers;
using am = WebAlvetor.ABCpdf12.GlobalMethods;
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// PDF 1.0.
	/// 
	/// 
	/// <para>Entries include <b>Filter</b>, <b>SubFilter</b>, <b>V</b>, <b>Length</b>, ...</para></summary>

	public class EncryptionElement : Element
	{
		/// <summary>Constructs an unlinked EncryptionElement.</summary>
		/// <remarks>Normally you wouldn't call this constructor directly. If you wish to
		/// create a new item that can be readily integrated into a live document, simply create
		/// an object based on an existing item using the constructor below.</remarks>
		public EncryptionElement() : base()
		{

		}
		/// <summary>Constructs a EncryptionElement based on an existing <see cref="Atoms.Atom"/>.</summary>
		/// <param name="atom">Atom to base element on.</param>
		/// <param name="host">Document that owns the element and that provides any necessary context.</param>
		/// <exception cref="System.ArgumentException">Atom is not suitable.</exception>
		/// <include file="Element.xml" path="Element/Constructor[@name='Atom']/*"/>
		public EncryptionElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>Constructs a EncryptionElement based on an existing <see cref="Objects.IndirectObject"/>.</summary>
		/// <param name="obj">Indirect object to base element on.</param>
		/// <exception cref="System.ArgumentException">Indirect object is not suitable.</exception>
		public EncryptionElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>Constructs a EncryptionElement based on an existing <see cref="Element"/>.</summary>
		/// <param name="relation">Element to base inherited attributes and document context on.</param>
		/// <param name="options">Options for element construction.</param>
		/// <include file="Element.xml" path="Element/Constructor[@name='Create']/*"/>
		public EncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>Assigns an <see cref="Atoms.Atom"/> to an element.</summary>
		/// <param name="atom">Atom to base element on.</param>
		/// <param name="host">Document that owns the element and that provides any necessary context.</param>
		/// <returns><b>true</b> if <paramref name="atom"/> is suitable for cast.</returns>
		/// <include file="Element.xml" path="Element/Erasure[@name='GenericAssign']/*"/>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Only a dictionary atom is accepted. Any other kind makes the atom constructor throw
			// ArgumentException.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>Create a copy of the element.</summary>
		/// <returns>Copy of element.</returns>
		public override object Clone()
		{
			return Clone<EncryptionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Filter and V are always required. Length, CF, StmF, StrF and EFF are optional.
			entries.AddRange(new []{am.bkh(-420792930), am.bkh(-420746856)});	// "Filter", "V"
		}

		/// <summary>Used internally to determine the PDF version that introduced an entry.</summary>
		/// <param name="entry">Entry key.</param>
		/// <returns>First <see cref="WebAlvetor.ABCpdf12.PDFVersion"/> of specification that includes entry, or <b>None</b> if not autodetected.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
				return result;
			if (entry == am.bkh(-420792930))	// "Filter"
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420792684))	// "SubFilter"
				return PDFVersion.PDF13;
			// The version for V depends on the value currently stored, not on the key alone. For
			// example, V of 4 reports PDF 1.5 and deprecated in 2.0, while V of 5 reports the 1.7
			// extension level 3 together with PDF 2.0.
			if (entry == am.bkh(-420746856))	// "V"
				return VersionForCipher(EntryV);
			// The flags are combined: Length appeared in PDF 1.4 and is marked as deprecated in
			// PDF 2.0.
			if (entry == am.bkh(-420805511))	// "Length"
				return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
			if (entry == am.bkh(-420792700))	// "CF"
				return PDFVersion.PDF15;
			if (entry == am.bkh(-420792579))	// "StmF"
				return PDFVersion.PDF15;
			if (entry == am.bkh(-420792600))	// "StrF"
				return PDFVersion.PDF15;
			// EFF is later than the other crypt filter names, which are PDF 1.5.
			if (entry == am.bkh(-420792601))	// "EFF"
				return PDFVersion.PDF16;
			return result;
		}

		/// <summary>Used internally to validate documents or to perform pre-flight checks.</summary>
		/// <param name="validation">Validation context.</param>
		/// <include file="List.xml" path="List/Method[@name='Validate']/*"/>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				// The base class checks the shared entries first. This element's own entries
				// follow, each opened with its own Start call.
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420792930));	// "Filter"
				// An absent Filter is reported as missing. Its value is not compared with any
				// list.
				if (EntryFilter == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(am.bkh(-420792684));	// "SubFilter"
				string entrySubFilter = EntrySubFilter;
				// Only the three listed handler names pass. An absent SubFilter is allowed.
				if (entrySubFilter != null && entrySubFilter != am.bkh(-420776167) && entrySubFilter != am.bkh(-420776179) && entrySubFilter != am.bkh(-420776079))	// "Adobe.PubSec","Sony.PMPMS","Marlin.PMPMS"
					validation.ReportIncorrectEntryValue(entrySubFilter.ToString());

				validation.Start(am.bkh(-420746856));	// "V"
				int? entryV = EntryV;
				// A null V compares false on both sides and is not reported here. Values outside 0
				// to 5 are reported as incorrect.
				if (entryV < 0 || entryV > 5)
					validation.ReportIncorrectEntryValue(entryV.ToString());

				validation.Start(am.bkh(-420805511));	// "Length"
				{
					// Length is read so that a value of the wrong type throws and gets reported.
					// The range 40 to 128 in multiples of 8 is not checked here.
					int? temp = EntryLength;
				}

				validation.Start(am.bkh(-420792700));	// "CF"
				Element entryCF = EntryCF;
				// CF is validated as a generic element, so the crypt filter dictionaries inside it
				// are not checked against a specific type here.
				if (entryCF != null)
					entryCF.Validate(validation);

				validation.Start(am.bkh(-420792579));	// "StmF"
				{
					// StmF, StrF and EFF are read only to surface type errors. Whether each name
					// exists as a key in CF is not checked.
					string temp = EntryStmF;
				}

				validation.Start(am.bkh(-420792600));	// "StrF"
				{
					string temp = EntryStrF;
				}

				validation.Start(am.bkh(-420792601));	// "EFF"
				{
					string temp = EntryEFF;
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Maps a V value to its version flags. A null V is treated as 0, and any value other than
		/// 0 to 5 gives None.
		/// </summary>
		private static PDFVersion VersionForCipher(int? cipher)	// determine the versions associated with a specific encryption cipher value
		{
			switch (cipher ?? 0)
			{
				case 0:
					// Zero is marked both obsolescent in PDF 1.7 and deprecated in PDF 2.0.
					return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
				case 1:
					return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case 2:
					return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
				case 3:
					return PDFVersion.PDF14 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
				case 4:
					return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
				case 5:
					// Five is the only code not marked deprecated in PDF 2.0, and it was
					// introduced through an extension level rather than a base version.
					return PDFVersion.PDF17Extension3 | PDFVersion.PDF20;
			}
			return PDFVersion.None;
		}

		/// <summary>Gets or sets entry <b>Filter</b>.</summary>
		/// <c>(Required)</c>  The name of the preferred security handler for this document. It shall be the name of the security handler that was used to encrypt the document. Security handlers 
		/// are software modules that control access to the document and may support optional encryption. PDF viewer applications that support 
		/// more than one security handler may have more than one dictionary for this preferred security handler name, each of 
		/// which may specify a different security handler type. Viewer applications that have encrypted work created by other user applications 
		/// shall be able to access it, based on an understanding of this dictionary entry and any additional dictionaries available 
		/// to the application.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public string EntryFilter
		{
			get
			{
				return GetName(am.bkh(-420792930));	// "Filter"
			}
			set
			{
				SetName(am.bkh(-420792930), value);	// "Filter"
			}
		}

		/// <summary>Gets or sets entry <b>SubFilter</b>.</summary>
		/// <c>(Optional)</c> A name that completely specifies the format and interpretation of the supplemental encryption dictionary. Note 
		/// that this dictionary may actually conform to some other specification (i.e., for certificate encryption, the general format conforms 
		/// with other PKCS standards).
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public string EntrySubFilter
		{
			get
			{
				return GetName(am.bkh(-420792684));	// "SubFilter"
			}
			set
			{
				SetName(am.bkh(-420792684), value);	// "SubFilter"
			}
		}

		/// <summary>Gets or sets entry <b>V</b>.</summary>
		/// <c>(Required)</c> A code specifying the algorithm to be used in encrypting and decrypting the document.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public int? EntryV
		{
			get
			{
				return GetNum(am.bkh(-420746856));	// "V"
			}
			set
			{
				SetNum(am.bkh(-420746856), value);	// "V"
			}
		}

		/// <summary>Gets or sets entry <b>Length</b>.</summary>
		/// <c>(Optional; PDF 1.4)</c> The length of the encryption key, in bits. The value shall be a multiple of 8 in the range 40 to 128.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public int? EntryLength
		{
			get
			{
				return GetNum(am.bkh(-420805511));	// "Length"
			}
			set
			{
				SetNum(am.bkh(-420805511), value);	// "Length"
			}
		}

		/// <summary>Gets or sets entry <b>CF</b>.</summary>
		/// <c>(Optional; PDF 1.5)</c>A dictionary whose keys shall be crypt filter names which may be used in the document. Each entry’s 
		/// value is a crypt filter dictionary(see Table 25 and Table 26).
		/// 
		/// 
		/// <para>Every crypt file that is referenced from the <b>StmF</b>, <b>StrF</b>, or <b>EFF</b> entries in the encryption dictionary 
		/// (see Table 20) should have an entry in this dictionary.</para>
		/// <para>The standard security handler (see 7.6.4, "Standard Security Handler") defines two standard crypt filters, named Identity and StdCF. 
		/// The former shall be defined, but its value is irrelevant, since the Identity filter passes the data unchanged. The latter is recommended, 
		/// but not required; if present, it may be overridden to specify non-default behaviors.</para>
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryCF;
		public Element EntryCF
		{
			get
			{
				// CF is read once with no factory, so it stays a plain Element. ClearCache drops
				// it.
				if (mEntryCF == null)
					mEntryCF = GetElement<Element>(am.bkh(-420792700), false, null);	// "CF"
				return mEntryCF;
			}
			set
			{
				mEntryCF = SetElement<Element>(am.bkh(-420792700), false, null, value);	// "CF"
			}
		}

		/// <summary>Gets or sets entry <b>StmF</b>.</summary>
		/// <c>(Optional; PDF 1.5)</c> The name of the crypt filter that shall be used by default when decrypting streams (see 7.5 "Filters"). 
		/// The name shall be a key in the CF dictionary (see above) or a standard crypt filter (see 7.6.5, "Crypt Filters"). All streams in 
		/// the document, including cross-reference streams (see 7.5.8, "Cross-Reference Streams") and object streams(see 7.5.7, "Object Streams") 
		/// but excluding metadata streams (see 14.3.2, "Metadata Streams") if <b>EncryptMetaData</b> is false in the DocumentDictionary, shall be 
		/// decrypted by the security handler, using this crypt filter. If this entry is absent, the value shall default to Identity.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public string EntryStmF
		{
			get
			{
				return GetName(am.bkh(-420792579));	// "StmF"
			}
			set
			{
				SetName(am.bkh(-420792579), value);	// "StmF"
			}
		}

		/// <summary>Gets or sets entry <b>StrF</b>.</summary>
		/// <c>(Optional; PDF 1.5)</c> The name of the crypt filter that shall be used when decrypting all strings in the document. The name 
		/// shall be a key in the CF dictionary (see above) or a standard crypt filter (see 7.6.5, "Crypt Filters"). Any string in the document 
		/// that is not encoded in a stream and in particular, all strings in the document security dictionaries, such as U and UE, shall 
		/// be decrypted by the security handler, using this crypt filter. If this entry is absent, the value shall default to Identity.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public string EntryStrF
		{
			get
			{
				return GetName(am.bkh(-420792600));	// "StrF"
			}
			set
			{
				SetName(am.bkh(-420792600), value);	// "StrF"
			}
		}

		/// <summary>Gets or sets entry <b>EFF</b>.</summary>
		/// <c>(Optional; PDF 1.6)</c> The name of the crypt filter that shall be used when encrypting embedded file streams that do not have their own 
		/// crypt filter specifier; it shall correspond to a key in the CF dictionary or a standard crypt filter (see 7.6.5, "Crypt Filters"). 
		/// This entry shall be provided by the security handler. Conforming readers shall respect this value when encrypting embedded files, 
		/// except for embedded files in encrypted payloads (see 7.6.6, "Encrypted Payloads"). If this entry is not present, and the embedded 
		/// file stream does not contain a Crypt filter, conforming readers shall use the value from StmF.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public string EntryEFF
		{
			get
			{
				return GetName(am.bkh(-420792601));	// "EFF"
			}
			set
			{
				SetName(am.bkh(-420792601), value);	// "EFF"
			}
		}

		/// <summary>Used internally to reduce memory use.</summary>
		/// <remarks>Call ClearCache to force a fresh read of an element that may have changed indirectly.</remarks>
		/// <include file="List.xml" path="List/Method[@name='ClearCache']/*"/>
		public override void ClearCache()
		{
			base.ClearCache();
			// Only CF is cached. Name and number entries are re-read on every access.
			mEntryCF = null;
		}
	}
}
