/*
 * Wraps a PDF full file specification dictionary as a typed element. The Entry properties read and
 * write its keys through the base class's Get and Set helpers, and the array and sub-element
 * wrappers are cached in the protected fields until ClearCache drops them. GetRequiredEntries and
 * GetEntryVersion extend the base class's answers, and the base is consulted first. Validate walks
 * each key this class exposes in a fixed order and reports bad values to the Validation object. It
 * also validates the embedded, related, collection-item, thumbnail and payload sub-elements, with
 * ValidationContext set for the walk and cleared in finally.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	public class FullFileSpecificationElement : FileSpecificationElement
	{
		#region Protected Internal
		/// <summary>
		/// These wrappers are filled lazily: each getter loads its field on first use and reuses it
		/// afterwards. ClearCache must null them whenever the underlying dictionary may have
		/// changed, or stale wrappers keep being returned.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected EmbeddedFileSetElement mEntryEF;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected RelatedFileSetElement mEntryRF;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected CollectionItemElement mEntryCI;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ImageXObjectElement mEntryThumb;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected EncryptedPayloadElement mEntryEP;
		#endregion

		public FullFileSpecificationElement() : base()
		{
			// New instances default to indirect objects. The relation constructor can override
			// this before Create runs, and CreationOptions.Default leaves the default in place.
			Indirect = true;
		}
		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom and host, so a constructed
		/// instance is always assigned.
		/// </summary>
		public FullFileSpecificationElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException("unable to assign to hosting object"/*@*/);
		}
		public FullFileSpecificationElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("unable to assign indirect object"/*@*/);
		}
		/// <summary>
		/// Creates a fresh dictionary in the same host as relation, so relation must be non-null.
		/// Only the Indirect and Direct options change placement.
		/// </summary>
		public FullFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			// The clone keeps this instance's current Indirect setting.
			return Element.Clone<FullFileSpecificationElement>(this, Indirect);
		}

		#region Internal
		/// <summary>
		/// Appends F, UF, EF and EP after the base class's entries; AddRange does not remove any
		/// duplicates the base already added.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { 
				"F"/*@1:*/, 
				"UF"/*@6:*/, 
				"EF"/*@9:*/, 
				"EP"/*@70218*/
			});
		}
		#endregion

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero base result means the base already knows the key, so its version wins and
			// only unknown keys reach the switch. An unlisted key or a null entry leaves result at
			// 0. For example, DOS yields PDF10 combined with the obsolescent and deprecated flags,
			// so a single value carries both its introduction and its later status.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0) return result;
			if (entry != null) switch (entry)
				{
					case "Type"/*@1904*/: result = PDFVersion.PDF10; break;
					case "FS"/*@10:*/: result = PDFVersion.PDF10; break;
					case "F"/*@1:*/: result = PDFVersion.PDF10; break;
					case "UF"/*@6:*/: result = PDFVersion.PDF17; break;
					case "DOS"/*@16*/: result = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated; break;
					case "Mac"/*@17*/: result = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated; break;
					case "Unix"/*@18*/: result = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated; break;
					case "ID"/*@14:*/: result = PDFVersion.PDF10; break;
					case "V"/*@15:*/: result = PDFVersion.PDF12; break;
					case "EF"/*@9:*/: result = PDFVersion.PDF13; break;
					case "RF"/*@14:*/: result = PDFVersion.PDF13; break;
					case "Desc"/*@12*/: result = PDFVersion.PDF16; break;
					case "CI"/*@14:*/: result = PDFVersion.PDF17; break;
					case "Thumb"/*@70224*/: result = PDFVersion.PDF17Extension3; break;
					case "EP"/*@70218*/: result = PDFVersion.PDF20; break;
					case "AFRelationship"/*@7:*/: result = PDFVersion.PDF20; break;
				} // switch
			return result;
		} // GetEntryVersion

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called for every
				// Start, including a declined one.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// This is set after base validation so that the sub-element checks below can
				// report through ValidationContext; finally resets it to null.
				ValidationContext = validation;
				// The report calls take no key, so each check is preceded by Start with the key
				// being checked.
				validation.Start("Type"/*@1904*/);
				{
					string value = EntryType;
					// Type is optional here: null passes, and any value other than Filespec is
					// reported.
					if (!(value == "Filespec"/*@275:*/ || value == null)) validation.ReportIncorrectEntryValue(value);
				}
				validation.Start("FS"/*@10:*/);
				{
					var value = EntryFS;
				}
				validation.Start("F"/*@1:*/);
				{
					var value = EntryF;
				}
				validation.Start("UF"/*@6:*/);
				{
					var value = EntryUF;
				}
				validation.Start("DOS"/*@16*/);
				{
					var value = EntryDOS;
				}
				validation.Start("Mac"/*@17*/);
				{
					var value = EntryMac;
				}
				validation.Start("Unix"/*@18*/);
				{
					var value = EntryUnix;
				}
				validation.Start("ID"/*@14:*/);
				{
					// Reading EntryID loads mEntryID, so that field is non-null inside this block
					// whenever value is. A count other than two is reported, but the items are
					// still read.
					var value = EntryID;
					if (value != null)
					{
						int count = value.Count;
						if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
						try
						{
							// HACK to get validation passed through to sub-object
							this.mEntryID.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++)
							{
								var val = value[i];
							}
						}
						finally
						{
							this.mEntryID.ValidationContext = null;
						}
					}
				}
				validation.Start("V"/*@15:*/);
				{
					var value = EntryV;
				}
				validation.Start("EF"/*@9:*/);
				{
					var value = EntryEF;
					// EF, RF and EP are validated recursively when present; their absence is not
					// reported here.
					if (value != null) value.Validate(validation);
				}
				validation.Start("RF"/*@14:*/);
				{
					var value = EntryRF;
					if (value != null) value.Validate(validation);
				}
				validation.Start("Desc"/*@12*/);
				{
					var value = EntryDesc;
				}
				validation.Start("CI"/*@14:*/);
				{
					var value = EntryCI;
					if (value != null)
					{
						// CI must be indirect, so a wrapper with no Ref is reported and then
						// validated anyway.
						if (value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						value.Validate(validation);
					}
				}
				validation.Start("Thumb"/*@70224*/);
				{
					var value = EntryThumb;
					if (value != null)
					{
						// Thumb has the same indirect requirement as CI: a missing Ref is
						// reported, then the image is still validated.
						if (value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						value.Validate(validation);
					}
				}
				validation.Start("EP"/*@70218*/);
				{
					var value = EntryEP;
					if (value != null) value.Validate(validation);
				}
				validation.Start("AFRelationship"/*@7:*/);
				{
					string value = EntryAFRelationship;
					// Only these seven names or an absent entry pass; anything else is reported
					// along with its value.
					if (!(value == "Data"/*@310:*/
						|| value == "FormData"/*@537:*/
						|| value == "Alternative"/*@506:*/
						|| value == "Unspecified"/*@408:*/
						|| value == "Supplement"/*@356:*/
						|| value == "EncryptedPayload"/*@7234*/
						|| value == "Source"/*@180:*/
						|| value == null)) validation.ReportIncorrectEntryValue(value);
				}
				return;
			}
			catch (System.Exception ex)
			{
				// Any exception during the walk is reported against this element instead of
				// propagating to the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		} // Validate
		#region Public Accessors
		public string EntryType
		{
			get => GetName("Type"/*@1904*/);
			set => SetName("Type"/*@1904*/, value);
		}
		public string EntryFS
		{
			get => GetName("FS"/*@10:*/);
			set => SetName("FS"/*@10:*/, value);
		}
		public string EntryF
		{
			get => GetString("F"/*@1:*/);
			set => SetString("F"/*@1:*/, value);
		}
		public string EntryUF
		{
			get => GetString("UF"/*@6:*/);
			set => SetString("UF"/*@6:*/, value);
		}
		public string EntryDOS
		{
			get => GetString("DOS"/*@16*/);
			set => SetString("DOS"/*@16*/, value);
		}
		public string EntryMac
		{
			get => GetString("Mac"/*@17*/);
			set => SetString("Mac"/*@17*/, value);
		}
		public string EntryUnix
		{
			get => GetString("Unix"/*@18*/);
			set => SetString("Unix"/*@18*/, value);
		}
		public System.Collections.Generic.IList<string> EntryID
		{
			get
			{
				if (mEntryID == null) mEntryID = GetAtomicArrayElement<string>("ID"/*@14:*/, false, AtomicTypes.Strings);
				return mEntryID;
			}
			// The setter passes the cached wrapper in and stores whatever SetAtomicArrayElement
			// returns, keeping the cache in step with the dictionary.
			set => mEntryID = SetAtomicArrayElement<string>("ID"/*@14:*/, AtomicTypes.Strings, mEntryID, value);
		}
		public bool? EntryV
		{
			get => GetBool("V"/*@15:*/);
			set => SetBool("V"/*@15:*/, value);
		}
		public EmbeddedFileSetElement EntryEF
		{
			get
			{
				if (mEntryEF == null) mEntryEF = GetElement<EmbeddedFileSetElement>("EF"/*@9:*/, false, null);
				return mEntryEF;
			}
			set => mEntryEF = SetElement<EmbeddedFileSetElement>("EF"/*@9:*/, false, null, value);
		}
		public RelatedFileSetElement EntryRF
		{
			get
			{
				if (mEntryRF == null) mEntryRF = GetElement<RelatedFileSetElement>("RF"/*@14:*/, false, null);
				return mEntryRF;
			}
			set => mEntryRF = SetElement<RelatedFileSetElement>("RF"/*@14:*/, false, null, value);
		}
		public string EntryDesc
		{
			get => GetString("Desc"/*@12*/);
			set => SetString("Desc"/*@12*/, value);
		}
		public CollectionItemElement EntryCI
		{
			get
			{
				if (mEntryCI == null) mEntryCI = GetElement<CollectionItemElement>("CI"/*@14:*/, true, null);
				return mEntryCI;
			}
			set => mEntryCI = SetElement<CollectionItemElement>("CI"/*@14:*/, true, null, value);
		}
		public ImageXObjectElement EntryThumb
		{
			get
			{
				if (mEntryThumb == null) mEntryThumb = GetElement<ImageXObjectElement>("Thumb"/*@70224*/, true, null);
				return mEntryThumb;
			}
			set => mEntryThumb = SetElement<ImageXObjectElement>("Thumb"/*@70224*/, true, null, value);
		}
		public EncryptedPayloadElement EntryEP
		{
			get
			{
				if (mEntryEP == null) mEntryEP = GetElement<EncryptedPayloadElement>("EP"/*@70218*/, false, null);
				return mEntryEP;
			}
			set => mEntryEP = SetElement<EncryptedPayloadElement>("EP"/*@70218*/, false, null, value);
		}
		public string EntryAFRelationship
		{
			get => GetName("AFRelationship"/*@7:*/);
			set => SetName("AFRelationship"/*@7:*/, value);
		}
		#endregion
		/// <summary>
		/// The base clears its state first, then each cached wrapper is dropped so the next getter
		/// call rebuilds it from the dictionary. The string, name and bool entries are read fresh
		/// on each access, so they need no clearing.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryID = null;
			this.mEntryEF = null;
			this.mEntryRF = null;
			this.mEntryCI = null;
			this.mEntryThumb = null;
			this.mEntryEP = null;
		} // ClearCache
	} // FullFileSpecificationElement
}
