/*
 * Wraps a PDF function dictionary and accepts only dictionary atoms on assignment. FunctionType,
 * Domain and Range are exposed as typed properties, and the two number arrays are cached in the
 * protected fields until ClearCache. Validate reports a missing FunctionType or Domain, then reads
 * every Domain and Range item while the array wrapper holds the current ValidationContext.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	public class FunctionElement : Element
	{
		#region Protected Internal
		/// <summary>
		/// These are cached number-array wrappers, loaded by the Domain and Range getters on first
		/// use and reset by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryDomain;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryRange;
		#endregion

		public FunctionElement() : base()
		{
		}
		public FunctionElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException("unable to assign to hosting object"/*@*/);
		}
		public FunctionElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("unable to assign indirect object"/*@*/);
		}
		/// <summary>
		/// Creates a new dictionary in relation's host, so relation must be non-null. Only the
		/// Indirect and Direct options change placement.
		/// </summary>
		public FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// Succeeds only when base assignment succeeds and the atom is a dictionary. A false
			// result makes the atom and host constructor throw ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<FunctionElement>(this, Indirect);
		}

		#region Internal
		/// <summary>
		/// FunctionType, Domain and Range are added after any entries from the base class.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { 
				"FunctionType"/*@36:*/, 
				"Domain"/*@10:*/, 
				"Range"/*@6:*/
			});
		}
		#endregion

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0) return result;
			// All three keys date from PDF10. Any other key keeps 0 unless the base already
			// returned a version.
			if (entry == "FunctionType"/*@36:*/ || entry == "Domain"/*@10:*/ || entry == "Range"/*@6:*/) result = PDFVersion.PDF10;
			return result;
		} // GetEntryVersion

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs finally, so Finish always pairs with Start.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("FunctionType"/*@36:*/);
				{
					var value = EntryFunctionType;
					// A null FunctionType means the key is absent, and that is reported as a
					// missing required entry.
					if (!value.HasValue) validation.ReportMissingRequiredEntry();
				}
				validation.Start("Domain"/*@10:*/);
				{
					var value = EntryDomain;
					// Domain is required, but Range below is not, so only a null Domain is
					// reported as missing.
					if (value == null) validation.ReportMissingRequiredEntry();
					if (value != null)
					{
						int count = value.Count;
						try
						{
							// HACK to get validation passed through to sub-object
							this.mEntryDomain.ValidationContext = ValidationContext;
							for(int i = 0; i < count; i++)
							{
								var val = value[i];
							}
						}
						finally
						{
							this.mEntryDomain.ValidationContext = null;
						}
					}
				}
				validation.Start("Range"/*@6:*/);
				{
					var value = EntryRange;
					if (value != null)
					{
						int count = value.Count;
						try
						{
							// HACK to get validation passed through to sub-object
							this.mEntryRange.ValidationContext = ValidationContext;
							for(int i = 0; i < count; i++)
							{
								var val = value[i];
							}
						}
						finally
						{
							this.mEntryRange.ValidationContext = null;
						}
					}
				}
				return;
			}
			catch (System.Exception ex)
			{
				// Exceptions during validation are reported against this element rather than
				// propagated.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		} // Validate
		#region Public Accessors
		public int? EntryFunctionType
		{
			get => GetNum("FunctionType"/*@36:*/);
			set => SetNum("FunctionType"/*@36:*/, value);
		}
		public System.Collections.Generic.IList<double> EntryDomain
		{
			get
			{
				if (mEntryDomain == null) mEntryDomain = GetAtomicArrayElement<double>("Domain"/*@10:*/, false, AtomicTypes.Numbers);
				return mEntryDomain;
			}
			// The returned wrapper replaces the cache, so a later get returns the same instance
			// that was just set.
			set => mEntryDomain = SetAtomicArrayElement<double>("Domain"/*@10:*/, AtomicTypes.Numbers, mEntryDomain, value);
		}
		public System.Collections.Generic.IList<double> EntryRange
		{
			get
			{
				if (mEntryRange == null) mEntryRange = GetAtomicArrayElement<double>("Range"/*@6:*/, false, AtomicTypes.Numbers);
				return mEntryRange;
			}
			set => mEntryRange = SetAtomicArrayElement<double>("Range"/*@6:*/, AtomicTypes.Numbers, mEntryRange, value);
		}
		#endregion
		/// <summary>
		/// Drops both cached arrays after the base clears its own state, so the next read reloads
		/// them from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryDomain = null;
			this.mEntryRange = null;
		} // ClearCache
	} // FunctionElement
}
