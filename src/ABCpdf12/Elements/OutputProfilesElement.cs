using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

#pragma warning disable 0419 // Ambiguous reference in cref attribute

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Typed view of a dictionary holding printer output profile entries; every entry it defines
	/// was introduced in PDF 2.0.
	/// </summary>
	public class OutputProfilesElement : Element
	{
		#region Cached entries declarations
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryColorantTable;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryURLs;
		#endregion
			
		#region Constructors
		public OutputProfilesElement() : base() {}
			
		/// <summary>
		/// Throws ArgumentException when the atom cannot be assigned or is not a dictionary.
		/// </summary>
		public OutputProfilesElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException("atom"); }
		public OutputProfilesElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException("atom"); }
		public OutputProfilesElement(Element relation, CreationOptions options = CreationOptions.Default) : base()
		{
			// Default leaves Indirect untouched, so only an explicit Indirect or Direct option
			// changes it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Base assignment must succeed first; a non-dictionary atom is rejected even when the
			// base accepts it.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		public override System.Object Clone()
		{
			return Clone<OutputProfilesElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds this type's keys after the base keys, so the list holds the inherited entries
			// first.
			entries.AddRange(new [] {Names.CheckSum, Names.ColorantTable, Names.ICCVersion, Names.ProfileCS, Names.ProfileName, Names.URLs});
		}

		/// <summary>
		/// Retrieves the PDF version a given entry was introduced.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// A version known to the base class takes precedence over this type's table.
			if (v != PDFVersion.Unspecified) return v;
			switch (entry)
			{
				case Names.CheckSum: return PDFVersion.PDF20;
				case Names.ColorantTable: return PDFVersion.PDF20;
				case Names.ICCVersion: return PDFVersion.PDF20;
				case Names.ProfileCS: return PDFVersion.PDF20;
				case Names.ProfileName: return PDFVersion.PDF20;
				case Names.URLs: return PDFVersion.PDF20;
			}
			return PDFVersion.Unspecified;
		}
		#endregion
		#region Validation
		/// <summary>
		/// Validates the entries of this element.
		/// </summary>
		/// <param name="validation"></param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false stops the walk, yet the finally block still calls Finish
				// for this element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set before any entry getter runs, so lookups made while reading entries report
				// into this validation.
				ValidationContext = validation;
				validation.Start(Names.CheckSum);
				// Reading the value is the check; the result is discarded.
				_ = EntryCheckSum;
				validation.Start(Names.ColorantTable);
				var entryColorantTable = EntryColorantTable;
				if (entryColorantTable != null)
				{
					var count = entryColorantTable.Count; 
					try
					{
						// The getter above has already filled the cached field, so the context is
						// set on the same array object being read.
						mEntryColorantTable.ValidationContext = ValidationContext; 
						for (int i = 0; i < count; ++i) 
						{ 
							// Each item is read only so that conversion problems are reported;
							// items are strings and have nothing further to validate.
							_ = entryColorantTable[i]; 
						} 
					}
					finally
					{
						// Cleared in finally so a failure partway through the array does not leave
						// the context attached.
						mEntryColorantTable.ValidationContext = null;
					}
				}
				validation.Start(Names.ICCVersion);
				_ = EntryICCVersion;
				validation.Start(Names.ProfileCS);
				_ = EntryProfileCS;
				validation.Start(Names.ProfileName);
				_ = EntryProfileName;
				validation.Start(Names.URLs);
				var entryURLs = EntryURLs;
				if (entryURLs != null)
				{
					var count = entryURLs.Count; 
					try
					{
						// Same pattern as the colorant table: the cache is populated by the getter
						// above.
						mEntryURLs.ValidationContext = ValidationContext; 
						for (int i = 0; i < count; ++i) 
						{ 
							var v = entryURLs[i]; 
							// Null items are skipped; every other file specification validates its
							// own entries recursively.
							if (v != null) v.Validate(validation); 
						} 
					}
					finally
					{
						mEntryURLs.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				// An exception is reported against this element rather than thrown, so validation
				// of the rest of the document goes on.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries Getters and Setters
		/// <summary>
		/// A checksum for the output intent's destination profile. This checksum can be computed by work flow applications to determine whether the destination profile embedded in the PDF/X-4 file is actually different from the one to which the OutputIntent refers (optional; strongly recommended for PDF/X-4 and PDF/X-4p). If this value does not match the destination profile checksum, the work flow application should inform the user and require confirmation on how to proceed. The value returned by this method is a PDF string object and should be converted to 32 bytes with hexadecimal encoding.
		/// </summary>
		public String EntryCheckSum
		{
			get { return GetString(Names.CheckSum);  }
			set { SetString(Names.CheckSum, value); }
		}

		/// <summary>
		/// An array of tints representing the colorants this output element expect to use on the device, organized by colorant name. Entries can be used to substitute spot colors, choose ink limits, generate separations for various types of equipment, etc.
		/// </summary>
		public IList<String> EntryColorantTable
		{
			// Cached after the first read; a missing entry gives null, and ClearCache forces a new
			// lookup. Items are stored as names, not strings.
			get { return mEntryColorantTable ?? (mEntryColorantTable = GetAtomicArrayElement<String>(Names.ColorantTable, false, AtomicTypes.Names));  }
			// The returned wrapper replaces the cached one, so the cache always matches the last
			// assignment.
			set { mEntryColorantTable = SetAtomicArrayElement(Names.ColorantTable, AtomicTypes.Names, mEntryColorantTable, value); }
		}

		/// <summary>
		/// The version of the ICC profile used in this final acceptance profile. See the description in DestOutputProfile for more information
		/// </summary>
		public String EntryICCVersion
		{
			get { return GetString(Names.ICCVersion);  }
			set { SetString(Names.ICCVersion, value); }
		}

		/// <summary>
		/// The type and configuration of the profile that is to be used to interpret the following attributes. This must match the MediaProfileCS in the job ticket, or the printer will be unable to interpret the ColorantTable and other data. This entry must reference a CMYK profile. Examples of valid values include FOGRA27L.icc, SWOP2v3.icc, Coated_GRACoL2006.icc, and Eurostandard_uncoated.icc.
		/// </summary>
		public String EntryProfileCS
		{
			get { return GetString(Names.ProfileCS);  }
			set { SetString(Names.ProfileCS, value); }
		}

		/// <summary>
		/// The human readable name of the final acceptance profile. This does not need to match the original profile's internal profile name, but applications may look for this value when performing process chase CRD (calibration) lookups, and embedders should be careful when changing this value from the original profile name.
		/// </summary>
		public String EntryProfileName
		{
			get { return GetString(Names.ProfileName);  }
			set { SetString(Names.ProfileName, value); }
		}

		/// <summary>
		/// An array of URL specifications (as defined in Table 12.8 in the PDF 1.7 specification) specifying which servers are capable of providing the printer's final acceptance profile.
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryURLs
		{
			// Items are wrapped through the file specification factory.
			get { return mEntryURLs ?? (mEntryURLs = GetArrayElement<FileSpecificationElement>(Names.URLs, false, false, false, ElementFactories.FileSpecificationFactory));  }
			set { mEntryURLs = SetArrayElement(Names.URLs, false, false, false, ElementFactories.FileSpecificationFactory, value); }
		}

		#endregion
		/// <summary>
		/// Clears cached entry value.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrappers makes the next read go back to the underlying
			// dictionary.
			mEntryColorantTable = null;
			mEntryURLs = null;
		}
	}
}
