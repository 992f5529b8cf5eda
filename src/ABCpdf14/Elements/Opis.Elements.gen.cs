/*
 * Wraps two PDF dictionary types, an OPI 2.0 dictionary and a rich-media view-parameters
 * dictionary, as typed elements over an underlying atom held by an IndirectObject host. Each class
 * lazily reads its entries through Entry properties and caches the resulting element objects in
 * protected fields until ClearCache drops them. GetRequiredEntries and GetEntryVersion supply
 * per-key metadata on top of the base class answers. Validate walks every entry in a fixed order,
 * calling validation.Start with the entry key before each check so that later reports attach to
 * that key, and clears ValidationContext in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
	// Opi Version 2.0 \ 8.4.7.2, Table 9
	public class Version20OpiElement : OpiElement
	{
		#region Construction
		/// <summary>
		/// Cache for EntryF, filled on first get and reset by ClearCache; the other m-fields follow
		/// the same pattern for their properties.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement						mEntryF					;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element>							mEntryTags				;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double>					mEntrySize				;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement								mEntryCropRect			;
		/// <summary>
		/// Typed as plain Element because EntryInks can hold either a name-wrapping Element or an
		/// ArrayElement&lt;Element&gt;.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element										mEntryInks				;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int>						mEntryIncludedImageDimensions;

		public Version20OpiElement() : base()
		{
		}
		/// <summary>
		/// Wraps an existing atom; if Assign rejects it the object is unusable, so construction
		/// fails with ArgumentException instead of returning a half-bound element.
		/// </summary>
		public Version20OpiElement(Atom atom, IndirectObject host) : this()
		{
			if (! Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		public Version20OpiElement(IndirectObject obj) : this()
		{
			if (! Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Creates a new dictionary in the same host as relation; Default leaves Indirect as the
		/// base constructor set it, while Indirect and Direct force it.
		/// </summary>
		public Version20OpiElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Element.Clone<Version20OpiElement>(this, Indirect);
		}
		// Opi Version 2.0 \ 8.4.7.2, Table 9
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base keys come first, then the two keys this type adds; entries is appended to, not
			// cleared.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420746712)	,
				am.bkh(-420757864)	,
			});
		}
		// PDF Reference 1.7, Appendix H
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-zero base result wins; only keys the base reports as 0 are looked up here, and
			// each listed key maps to PDF10, while any other key stays 0.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret == 0)
			{
				if (entry == am.bkh(-420760090)
					|| entry == am.bkh(-420786267)
					|| entry == am.bkh(-420786211))
					ret = PDFVersion.PDF10;
				else if (entry == am.bkh(-420746712))
					ret = PDFVersion.PDF10;
				else if (entry == am.bkh(-420757864))
					ret = PDFVersion.PDF10;
				else if (entry == am.bkh(-420786393)
					|| entry == am.bkh(-420745463))
					ret = PDFVersion.PDF10;
				else if (entry == am.bkh(-420786241))
					ret = PDFVersion.PDF10;
				else if (entry == am.bkh(-420786392)
					|| entry == am.bkh(-420786409)
					|| entry == am.bkh(-420786319))
					ret = PDFVersion.PDF10;
			}
			return ret;
		}
		// PDF Reference 1.7, Appendix H
		public override void Validate(Validation validation)
		{
			// Validation.Start(this) returning false ends the pass early, but the finally block
			// still clears ValidationContext and calls Finish, so Start and Finish stay paired.
			try
			{
				if (! validation.Start(this))
					return;
				base.Validate(validation);
				// Set after base.Validate so the base pass cannot clear it before this type's
				// entry checks run.
				ValidationContext = validation;
				// PDF Reference 1.7, Appendix H
				validation.Start(am.bkh(-420760090));
				{
					string headVal = EntryType;
					// An absent type entry (null) is accepted; only a present value differing from
					// the expected constant is reported.
					if (!(headVal == am.bkh(-420795699)) && headVal != null)
					validation.ReportIncorrectEntryValue(headVal);
				}
				// Opi Version 2.0 \ 8.4.7.2, Table 9
				validation.Start(am.bkh(-420746712));
				// Reported under the key passed to the preceding Start call, which is how each
				// report is tied to its entry.
				if (EntryVersion == null)
					validation.ReportMissingRequiredEntry();
				// Opi Version 2.0 \ 8.4.7.2, Table 9
				validation.Start(am.bkh(-420757864));
				FileSpecificationElement headF = EntryF;
				if (headF == null)
					validation.ReportMissingRequiredEntry();
				// The file specification validates itself with the same Validation object, so its
				// reports nest under this entry.
				if (headF != null)
					headF.Validate(validation);
				// Opi Version 2.0 \ 8.4.7.2, Table 9
				validation.Start(am.bkh(-420786393));
				string headMainImage = EntryMainImage;
				// Opi Version 2.0 \ 8.4.7.2, Table 9
				validation.Start(am.bkh(-420786267));
				// Reading EntryTags fills mEntryTags, so the field used below refers to the same
				// array as headTags.
				ArrayElement<Element> headTags = EntryTags;
				if (headTags != null)
				{
					int tagsCount = headTags.Count;
					try
					{
						// The context is attached only while the items are checked and is removed
						// in finally, even if an item throws.
						mEntryTags.ValidationContext = ValidationContext;
						for (int i = 0; i < tagsCount; i++)
						{
							Element item = headTags[i];
							if (item != null)
								item.Validate(validation);
						}
					}
					finally
					{
						mEntryTags.ValidationContext = null;
					}
				}
				// Opi Version 2.0 \ 8.4.7.2, Table 9
				validation.Start(am.bkh(-420745463));
				IList<double> headSize = EntrySize;
				if (headSize != null)
				{
					int sizeCount = headSize.Count;
					// Exactly two numbers are expected; for example a three-element array reports
					// (2, 3), and an absent entry is not reported.
					if (sizeCount != 2)
						validation.ReportIncorrectNumberOfEntries(2, sizeCount);
					try
					{
						mEntrySize.ValidationContext = ValidationContext;
						for (int i = 0; i < sizeCount; i++)
						{
							double item = headSize[i];
						}
					}
					finally
					{
						mEntrySize.ValidationContext = null;
					}
				}
				// Opi Version 2.0 \ 8.4.7.2, Table 9
				validation.Start(am.bkh(-420786241));
				RectangleElement headCropRect = EntryCropRect;
				if (headCropRect != null)
					headCropRect.Validate(validation);
				// Opi Version 2.0 \ 8.4.7.2, Table 9
				validation.Start(am.bkh(-420786211));
				bool? headOverprint = EntryOverprint;
				// Opi Version 2.0 \ 8.4.7.2, Table 9
				validation.Start(am.bkh(-420786392));
				Element headInks = EntryInks;
				// Inks may be a name or an array; only the array form has child elements to
				// validate.
				if (headInks != null && headInks.Atom is NameAtom)
				{
					string inkName = ((NameAtom)headInks.Atom).Text;
				}
				// Checks for the open generic ArrayElement<> because the cached value is typed as
				// Element.
				if (headInks != null && headInks.GetType().IsGenericType && headInks.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					IList<Element> childList = (IList<Element>)headInks;
					if (childList != null)
					{
						int i = 0, count = childList.Count;
						while (i < count)
						{
							Element item = childList[i];
							if (item != null)
								item.Validate(validation);
							i++;
						}
					}
				}
				// Opi Version 2.0 \ 8.4.7.2, Table 9
				validation.Start(am.bkh(-420786409));
				IList<int> headIncludedImageDimensions = EntryIncludedImageDimensions;
				if (headIncludedImageDimensions != null)
				{
					int dimensionsCount = headIncludedImageDimensions.Count;
					// Same two-entry rule as the size array: one value reports (2, 1).
					if (dimensionsCount != 2)
						validation.ReportIncorrectNumberOfEntries(2, dimensionsCount);
					try
					{
						mEntryIncludedImageDimensions.ValidationContext = ValidationContext;
						for (int i = 0; i < dimensionsCount; i++)
						{
							int item = headIncludedImageDimensions[i];
						}
					}
					finally
					{
						mEntryIncludedImageDimensions.ValidationContext = null;
					}
				}
				// Opi Version 2.0 \ 8.4.7.2, Table 9
				validation.Start(am.bkh(-420786319));
				int? headIncludedImageQuality = EntryIncludedImageQuality;
				// Lifted comparisons on int? are false for null, so a missing quality is never
				// reported; a value of 4 fails the second test and reports "4", while 1 to 3 pass
				// both.
				if (headIncludedImageQuality < 1)
					validation.ReportIncorrectEntryValue(headIncludedImageQuality.ToString());
				if (headIncludedImageQuality > 3)
					validation.ReportIncorrectEntryValue(headIncludedImageQuality.ToString());
			}
			catch (Exception ex)
			{
				// Any exception during the entry checks is recorded against this element instead
				// of escaping to the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		// Opi Version 2.0 \ 8.4.7.2, Table 9
		public FileSpecificationElement						EntryF									{ 
			get 
			{ 
				// Lazy read: the dictionary is consulted only while the cache is null, so changes
				// made to the atom directly are not seen until ClearCache.
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory); 
				return mEntryF;
			} 
			set 
			{
				// The setter stores whatever SetElement returns, keeping the cache in step with
				// the dictionary.
				mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value); 
			} 
		}
		// Opi Version 2.0 \ 8.4.7.2, Table 9
		public string										EntryMainImage							{ 
			get 
			{ 
				// Strings, booleans and numbers are not cached; each get reads the dictionary
				// again.
				return GetString(am.bkh(-420786393)); 
			} 
			set 
			{ 
				SetString(am.bkh(-420786393), value); 
			} 
		}
		// Opi Version 2.0 \ 8.4.7.2, Table 9
		public ArrayElement<Element>						EntryTags								{ 
			get 
			{ 
				if (mEntryTags == null)
					mEntryTags = GetArrayElement<Element>(am.bkh(-420786267), false, false, false, ElementFactories.AutodetectFactory); 
				return mEntryTags;
			} 
			set 
			{
				mEntryTags = SetArrayElement<Element>(am.bkh(-420786267), false, false, false, ElementFactories.AutodetectFactory, value); 
			} 
		}
		// Opi Version 2.0 \ 8.4.7.2, Table 9
		public IList<double>								EntrySize								{ 
			get 
			{ 
				if (mEntrySize == null)
					mEntrySize = GetAtomicArrayElement<double>(am.bkh(-420745463), false, AtomicTypes.Numbers); 
				return mEntrySize;
			} 
			set 
			{
				// The current cached array is passed in together with the new value, letting the
				// helper work from the existing element.
				mEntrySize = SetAtomicArrayElement<double>(am.bkh(-420745463), AtomicTypes.Numbers, mEntrySize, value); 
			} 
		}
		// Opi Version 2.0 \ 8.4.7.2, Table 9
		public RectangleElement								EntryCropRect							{ 
			get 
			{ 
				if (mEntryCropRect == null)
					mEntryCropRect = GetElement<RectangleElement>(am.bkh(-420786241), false, null); 
				return mEntryCropRect;
			} 
			set 
			{
				mEntryCropRect = SetElement<RectangleElement>(am.bkh(-420786241), false, null, value); 
			} 
		}
		// Opi Version 2.0 \ 8.4.7.2, Table 9
		public bool?										EntryOverprint							{ 
			get 
			{ 
				return GetBool(am.bkh(-420786211)); 
			} 
			set 
			{ 
				SetBool(am.bkh(-420786211), value); 
			} 
		}
		// Opi Version 2.0 \ 8.4.7.2, Table 9
		public Element										EntryInks								{ 
			get 
			{ 
				// Resolves the stored entry to decide its form; the cached Element keeps the
				// unresolved atom, so an indirect reference is kept as it is.
				if (mEntryInks == null)
				{
					Atom headInks = DictAtom[am.bkh(-420786392)];
					Atom resolvedHeadInks = Host.Resolve(headInks);
					// A missing entry or one that is neither a name nor an array leaves the cache
					// null, so the lookup runs again on every get.
					if (resolvedHeadInks != null)
					{
						if (resolvedHeadInks is NameAtom)
							mEntryInks = new Element(headInks, Host);
						else if (resolvedHeadInks is ArrayAtom)
							mEntryInks = GetArrayElement<Element>(am.bkh(-420786392), false, false, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryInks;
			} 
			set 
			{
				// A name value is stored as a single element; a null value removes the entry
				// through SetElement with no factory.
				if (value != null && value.Atom is NameAtom)
					mEntryInks = SetElement<Element>(am.bkh(-420786392), false, ElementFactories.AutodetectFactory, value);
				else if (value != null)
					mEntryInks = SetArrayElement<Element>(am.bkh(-420786392), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else
					mEntryInks = SetElement<Element>(am.bkh(-420786392), false, null, null);
			} 
		}
		// Opi Version 2.0 \ 8.4.7.2, Table 9
		public IList<int>									EntryIncludedImageDimensions			{ 
			get 
			{ 
				if (mEntryIncludedImageDimensions == null)
					mEntryIncludedImageDimensions = GetAtomicArrayElement<int>(am.bkh(-420786409), false, AtomicTypes.Numbers); 
				return mEntryIncludedImageDimensions;
			} 
			set 
			{
				mEntryIncludedImageDimensions = SetAtomicArrayElement<int>(am.bkh(-420786409), AtomicTypes.Numbers, mEntryIncludedImageDimensions, value); 
			} 
		}
		// Opi Version 2.0 \ 8.4.7.2, Table 9
		public int?											EntryIncludedImageQuality				{ 
			get 
			{ 
				// Returns null when the entry is absent, which Validate relies on to skip the
				// range check.
				return GetNum(am.bkh(-420786319)); 
			} 
			set 
			{ 
				SetNum(am.bkh(-420786319), value); 
			} 
		}
		/// <summary>
		/// Drops every cached entry element so the next property get rebuilds it from the current
		/// dictionary; the nullable value properties need no reset because they are never cached.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryTags = null;
			mEntrySize = null;
			mEntryCropRect = null;
			mEntryInks = null;
			mEntryIncludedImageDimensions = null;
		}
		#endregion
	}
	// Rich Media Document Structure Extensions \ 4.2
	public class ViewParamsElement : Element
	{
		#region Construction
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaInstanceElement						mEntryInstance			;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element										mEntryData				;

		public ViewParamsElement() : base()
		{
		}
		public ViewParamsElement(Atom atom, IndirectObject host) : this()
		{
			if (! Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		public ViewParamsElement(IndirectObject obj) : this()
		{
			if (! Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		public ViewParamsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Accepts the atom only when base binding succeeds and the bound atom is a dictionary, so
		/// the Assign-based constructors throw for any other atom kind.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<ViewParamsElement>(this, Indirect);
		}
		// Rich Media Document Structure Extensions \ 4.2
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Adds the instance and data keys after whatever the base class requires.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420792154)	,
				am.bkh(-420792175)	,
			});
		}
		// Rich Media Document Structure Extensions \ 4.2
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret == 0)
			{
				// Both keys are reported as PDF17Extension3; other keys keep the base result or 0.
				if (entry == am.bkh(-420792154)
					|| entry == am.bkh(-420792175))
					ret = PDFVersion.PDF17Extension3;
			}
			return ret;
		}
		// Rich Media Document Structure Extensions \ 4.2
		public override void Validate(Validation validation)
		{
			try
			{
				if (! validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// Rich Media Document Structure Extensions \ 4.2
				validation.Start(am.bkh(-420792154));
				RichMediaInstanceElement headInstance = EntryInstance;
				if (headInstance == null)
					validation.ReportMissingRequiredEntry();
				if (headInstance != null)
				{
					// The instance must be referenced indirectly; a null Ref means it is stored
					// inline, which is reported before the instance validates itself.
					if (headInstance.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					headInstance.Validate(validation);
				}
				// Rich Media Document Structure Extensions \ 4.2
				validation.Start(am.bkh(-420792175));
				Element headData = EntryData;
				// Data can be a string or a stream element; the string form is read here, and both
				// forms are then validated.
				if (headData != null && headData.Atom is StringAtom)
				{
					string configurationData = ((StringAtom)headData.Atom).Text;
				}
				if (headData != null && headData != null)
					headData.Validate(validation);
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		public RichMediaInstanceElement						EntryInstance							{ 
			get 
			{ 
				// GetElement is called with true here, unlike EntryF which passes false.
				if (mEntryInstance == null)
					mEntryInstance = GetElement<RichMediaInstanceElement>(am.bkh(-420792154), true, null); 
				return mEntryInstance;
			} 
			set 
			{
				mEntryInstance = SetElement<RichMediaInstanceElement>(am.bkh(-420792154), true, null, value); 
			} 
		}
		public Element										EntryData								{ 
			get 
			{ 
				if (mEntryData == null)
				{
					Atom headData = DictAtom[am.bkh(-420792175)];
					// Resolution only picks the form: a resolved string keeps the original atom in
					// a plain Element, and any other resolved atom is read as a StreamElement.
					Atom resolvedHeadData = Host.Resolve(headData);
					if (resolvedHeadData != null)
					{
						if (resolvedHeadData is StringAtom)
							mEntryData = new Element(headData, Host);
						else
							mEntryData = GetElement<StreamElement>(am.bkh(-420792175), true, null);
					}
				}
				return mEntryData;
			} 
			set 
			{
				// The string form passes false to SetElement, a StreamElement or other non-null
				// value passes true, and null clears the entry; the order matters because a
				// StreamElement is never matched by the first test.
				if (value != null && value.Atom is StringAtom)
					mEntryData = SetElement<Element>(am.bkh(-420792175), false, ElementFactories.AutodetectFactory, value);
				else if (value is StreamElement)
					mEntryData = SetElement<StreamElement>(am.bkh(-420792175), true, null, value as StreamElement);
				else if (value != null)
					mEntryData = SetElement<Element>(am.bkh(-420792175), true, ElementFactories.AutodetectFactory, value);
				else
					mEntryData = SetElement<Element>(am.bkh(-420792175), false, null, null);
			} 
		}

		/// <summary>
		/// Clears both cached entry elements after the base cache so the next get of EntryInstance
		/// or EntryData re-reads the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryInstance = null;
			mEntryData = null;
		}

		#endregion
	}
}
