using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Encryption represents the Encryption object as defined in §3.5.2
	/// of the PDF Reference 1.7.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type")]
	public class EncryptionElement : Element
	{
		/// <summary>
		/// Represents the optional <b>CF</b> entry.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryCF;
		/// <summary>
		/// Create an empty element.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type")]
		public EncryptionElement() : base() { }
		/// <summary>
		/// Create a shell allowing for <see cref="Fill"/>.
		/// </summary>
		/// <param name="atom">Atom to wrap.</param>
		/// <param name="host">Parent object.</param>
		public EncryptionElement(Atom atom, IndirectObject host) : this()
		{
			// Construction throws unless the atom is a dictionary.
			if (!Assign(atom, host)) { throw new ArgumentException(XStr.NoAssign); }
		}
		/// <summary>
		/// Create an element based on the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The object to wrap in an element.</param>
		public EncryptionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException(XStr.NoAssign); }
		}
		/// <summary>
		/// Create an element bound to the specified object.
		/// </summary>
		/// <param name="relation">An element already attached to an object.</param>
		/// <param name="options">Indirectness.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type")]
		public EncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			// Indirect is fixed before Create so that the new dictionary is placed as requested in
			// the relation's host.
			this.Create(relation.Host);
		}
		/// <summary>
		/// Wrap an object in an element.
		/// </summary>
		/// <param name="atom">The object to wrap.</param>
		/// <param name="host">Document. Required to resolve indirect objects.</param>
		/// <returns>Success.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>A new object element, directly attached to the parent object.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		public override object Clone()
		{
			return Element.Clone<EncryptionElement>(this, Indirect);
		}
		/// <summary>
		/// Add required entries to the supplied list.
		/// </summary>
		/// <param name="entries">List to add required entries to.</param>
		/// <remarks>Supports element validation.</remarks>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Filter and V are listed as the required entries.
			entries.AddRange(new string[] { "Filter", "V" });
		}
		/// <summary>
		/// States the oldest PDF version where a specific entry is available.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>Approximate oldest PDF version for the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version == 0)
			{
				switch (entry)
				{
					case "Filter":
						version = PDFVersion.PDF10;
						break;

					case "SubFilter":
						version = PDFVersion.PDF13;
						break;

					case "Length":
						// The flags are combined, so one value carries both the version that added
						// the entry and the version that deprecated it.
						version = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;		// added in 1.4, deprecated in 2.0
						break;

					case "V":
						// The result follows the current V value, so it changes whenever V is
						// rewritten. A missing V is handled as 0 in the helper.
						version = Encryption_V_GetHighestVersionAddedOrDeprecated(EntryV);  // It depends on what the V value is
						break;
					
					case "CF":
						version = PDFVersion.PDF15;
						break;

					case "StmF":
						version = PDFVersion.PDF15;
						break;

					case "StrF":
						version = PDFVersion.PDF15;
						break;

					case "EFF":
						version = PDFVersion.PDF16;
						break;
				}
			}
			return version;
		}
		/// <summary> Calculates earliest Encryption entry version for a V value. </summary>
		/// <remarks> Used in <see cref="EncryptionElement.GetEntryVersion"/>. </remarks>
		private static PDFVersion Encryption_V_GetHighestVersionAddedOrDeprecated(int? vval)
		{
			// A missing V is treated as 0. For example, an absent V yields PDF 1.0 marked both
			// obsolescent in 1.7 and deprecated in 2.0.
			switch (vval ?? 0)
			{
				case 0:
					return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated; // Undocumented, no encryption

				case 1:
					return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;	// 40-bit RC4

				case 2:
					return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;	// any keylength from 40 - 128-bit RC4

				case 3:
					return PDFVersion.PDF14 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;	// Undocumented, any keylength from 40 - 128-bit RC4

				case 4:
					return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;	// any keylength from 40 to 128 bits using a security handler referenced by the CF entry, which must be present

				case 5:
					return PDFVersion.PDF17Extension3 | PDFVersion.PDF20;	// any keylength from 40 to 256 bits using a security handler referenced by the CF entry, which must be present
				
				// Any V outside 0 to 5 yields None rather than a version.
				default:
					return PDFVersion.None;
			}
		}
		/// <summary>
		/// Validate the element and briefly report problems.
		/// </summary>
		/// <param name="validation">Validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Filter");
				if (EntryFilter == null) { validation.ReportMissingRequiredEntry(); }
				validation.Start("SubFilter");
				var subfilterVal = EntrySubFilter;
				// A null SubFilter is accepted, and any name other than the three listed is
				// reported.
				if (subfilterVal != "adbe.pkcs7.s3" && subfilterVal != "adbe.pkcs7.s4" && subfilterVal != "adbe.pkcs7.s5" && subfilterVal != null) { validation.ReportIncorrectEntryValue(subfilterVal.ToString()); }
				validation.Start("V");
				{
					var val = EntryV;
					// The range is 0 to 5 inclusive, so 6 or -1 is reported. A null V compares
					// false with both bounds, so absence is not reported here.
					if (val < 0 || val > 5) { validation.ReportIncorrectEntryValue(val.ToString()); }
				}
				validation.Start("Length");
				// Length is read only so that a value of the wrong type surfaces through the
				// catch.
				_ = EntryLength;
				validation.Start("CF");
				var entryCFVal = EntryCF;
				// CF is validated only when present, because it is optional.
				if (entryCFVal != null) { entryCFVal.Validate(validation); }
				validation.Start("StmF");
				// StmF, StrF and EFF are read but not compared, so only read failures are reported
				// for them.
				_ = EntryStmF;
				validation.Start("StrF");
				_ = EntryStrF;
				validation.Start("EFF");
				_ = EntryEFF;
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Represents the required <b>Filter</b> entry.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		public string EntryFilter
		{
			get
			{
				return GetName("Filter");
			}
			set
			{
				SetName("Filter", value);
			}
		}
		/// <summary>
		/// Represents the optional <b>SubFilter</b> entry.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		public string EntrySubFilter
		{
			get
			{
				return GetName("SubFilter");
			}
			set
			{
				SetName("SubFilter", value);
			}
		}
		/// <summary>
		/// Represents the optional <b>V</b> entry.
		/// </summary>
		public int? EntryV
		{
			get
			{
				return GetNum("V");
			}
			set
			{
				SetNum("V", value);
			}
		}
		/// <summary>
		/// Represents the optional <b>Length</b> entry.
		/// </summary>
		public int? EntryLength
		{
			get
			{
				return GetNum("Length");
			}
			set
			{
				SetNum("Length", value);
			}
		}
		/// <summary>
		/// Represents the optional <b>CF</b> entry.
		/// </summary>
		public Element EntryCF
		{
			get
			{
				// The CF wrapper is cached after its first read, and ClearCache must reset it when
				// the dictionary changes.
				if (mEntryCF == null)
				{
					mEntryCF = GetElement<Element>("CF", false, null);
				}
				return mEntryCF;
			}
			set
			{
				// Storing the returned wrapper keeps the cache equal to what was written.
				mEntryCF = SetElement<Element>("CF", false, null, value);
			}
		}
		/// <summary>
		/// Represents the optional <b>StmF</b> entry.
		/// </summary>
		public string EntryStmF
		{
			get
			{
				return GetName("StmF");
			}
			set
			{
				SetName("StmF", value);
			}
		}
		/// <summary>
		/// Represents the optional <b>StrF</b> entry.
		/// </summary>
		public string EntryStrF
		{
			get
			{
				return GetName("StrF");
			}
			set
			{
				SetName("StrF", value);
			}
		}
		/// <summary>
		/// Represents the optional <b>EFF</b> entry.
		/// </summary>
		public string EntryEFF
		{
			get
			{
				return GetName("EFF");
			}
			set
			{
				SetName("EFF", value);
			}
		}
		/// <summary>
		/// Clear the cache of wrapped objects.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the CF wrapper forces the next read to rewrap the entry from the
			// dictionary.
			mEntryCF = null;
		}
	}
}
