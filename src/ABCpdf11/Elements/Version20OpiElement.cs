using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Encryption;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using System.Diagnostics;
using WebAlvetor.ABCearly3;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// OPI version 2.0
	/// </summary>
	public class Version20OpiElement : OpiElement
	{
		#region fields

		/// <summary>
		/// Cache for EntryF
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <summary>
		/// Cache for EntryTags
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryTags;
		/// <summary>
		/// Cache for EntrySize
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntrySize;
		/// <summary>
		/// Cache for EntryCropRect
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropRect;
		/// <summary>
		/// Cache for EntryInks
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryInks;
		/// <summary>
		/// Cache for EntryIncludedImageDimensions
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryIncludedImageDimensions;
		#endregion

		#region ctors
		/// <summary>
		/// Create blank instance
		/// </summary>
		public Version20OpiElement() : base() { }
		/// <summary>
		/// Initialize element from the specified Atom
		/// </summary>
		/// <param name="atom">Atom to initialize from</param>
		/// <param name="host">Document</param>
		public Version20OpiElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		/// <summary>
		/// Initialize an element from the specified indirect object
		/// </summary>
		/// <param name="obj"> IndirectObject to copy.</param>
		public Version20OpiElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
		/// Create new instance related to the specified relation
		/// </summary>
		/// <param name="relation">related to</param>
		/// <param name="options">creation options</param>
		public Version20OpiElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Options other than Indirect or Direct leave Indirect unchanged, so Default keeps
			// whatever the base constructor chose. Create then builds the new object in the same
			// document as the relation.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		/// <summary>
		/// Create a deep clone
		/// </summary>
		/// <returns>A copy of this element and it's children</returns>
		public override object Clone() { return Elements.Element.Clone<Version20OpiElement>(this, Indirect); }

		/// <summary>
		/// Adds this type's two required keys after the base class's keys, so the list holds the
		/// keys of both levels. Validate reports a missing value for the version key and the file
		/// key.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420746712), am.bkh(-420757864) });
		}
		/// <summary>
		/// A version above PDF10 from the base class always wins. Every key listed here maps back
		/// to PDF10 and any other key keeps the base result, so this override never raises the
		/// version needed.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var output = base.GetEntryVersion(entry);
			if (output != PDFVersion.PDF10) return output;
			if (entry == am.bkh(-420760090)
				|| entry == am.bkh(-420746712)
				|| entry == am.bkh(-420757864)
				|| entry == am.bkh(-420786393)
				|| entry == am.bkh(-420786267)
				|| entry == am.bkh(-420745463)
				|| entry == am.bkh(-420786241)
				|| entry == am.bkh(-420786211)
				|| entry == am.bkh(-420786392)
				|| entry == am.bkh(-420786409)
				|| entry == am.bkh(-420786319))
				return PDFVersion.PDF10;
			return output;
		}

		/// <summary>
		/// Recursively validate element
		/// </summary>
		/// <param name="validation">Validation parameters</param>
		public override void Validate(Validation validation)
		{
			// Every failure inside is passed to ReportException instead of escaping. The finally
			// block always clears ValidationContext and calls Finish, even on the early return
			// when Start declines this element.
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so the base call cannot clear it before the entry checks
				// below use it.
				ValidationContext = validation;
				{
					validation.Start(am.bkh(-420760090));
					var entryType = EntryType;
					// A missing Type entry is accepted; only a value that is present and differs
					// from the expected name is reported.
					if (entryType != null && entryType != am.bkh(-420795699))
						validation.ReportIncorrectEntryValue(entryType);
				}
				{
					validation.Start(am.bkh(-420746712));
					var entryVersion = EntryVersion;
					if (entryVersion == null) validation.ReportMissingRequiredEntry();
				}
				{
					validation.Start(am.bkh(-420757864));
					var entryF = EntryF;
					// A missing file specification is reported as a missing required entry,
					// whatever the summary says about an alternative key.
					if (entryF == null) validation.ReportMissingRequiredEntry();
					if (entryF != null) entryF.Validate(validation);
				}
				{
					validation.Start(am.bkh(-420786393));
					var entryMainImage = EntryMainImage;
				}
				{
					validation.Start(am.bkh(-420786267));
					var entryTags = EntryTags;
					if (entryTags != null)
					{
						// Tags are optional, so an absent array is skipped. Null items inside the
						// array are skipped rather than reported.
						var c = entryTags.Count;
						try
						{
							// The context is lent to the cached array only for this loop, and the
							// finally block always takes it back.
							mEntryTags.ValidationContext = ValidationContext;
							for (var i = 0; i < c; i++)
							{
								var v = entryTags[i];
								if (v != null) v.Validate(validation);
							}
						}
						finally
						{
							mEntryTags.ValidationContext = null;
						}
					}
				}
				{
					validation.Start(am.bkh(-420745463));
					var entrySize = EntrySize;
					if (entrySize != null)
					{
						var c = entrySize.Count;
						// Size must hold exactly two numbers, for example [640 480]. A wrong count
						// is reported, and the loop still reads however many items there are.
						if (c != 2) validation.ReportIncorrectNumberOfEntries(2, c);
						try
						{
							mEntrySize.ValidationContext = ValidationContext;
							for (var i = 0; i < c; i++)
							{
								var v = entrySize[i];
							}
						}
						finally
						{
							mEntrySize.ValidationContext = null;
						}
					}
				}
				{
					validation.Start(am.bkh(-420786241));
					var entryCropRect = EntryCropRect;
					if (entryCropRect != null) entryCropRect.Validate(validation);
				}
				{
					validation.Start(am.bkh(-420786211));
					var entryOverprint = EntryOverprint;
				}
				{
					validation.Start(am.bkh(-420786392));
					var entryInks = EntryInks;
					if (entryInks != null)
					{
						// Inks may be a single name or an array, so each form is checked in its
						// own way. Only the array form has items to validate one by one.
						if (entryInks.Atom is NameAtom)
						{
							var a = ((NameAtom)entryInks.Atom).Text;
						}
						// The check is on the generic type definition, so only an ArrayElement
						// built by the getter counts as an array here; a plain Element holding a
						// name does not.
						if (entryInks.GetType().IsGenericType && entryInks.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
						{
							var array = entryInks as IList<Element>;
							if (array != null)
							{
								var c = array.Count;
								for (var i = 0; i < c; i++)
								{
									var v = array[i];
									if (v != null) v.Validate(validation);
								}
							}
						}
					}
				}
				{
					validation.Start(am.bkh(-420786409));
					var entryIncludedImageDimensions = EntryIncludedImageDimensions;
					if (entryIncludedImageDimensions != null)
					{
						var c = entryIncludedImageDimensions.Count;
						if (c != 2) validation.ReportIncorrectNumberOfEntries(2, c);
						try
						{
							mEntryIncludedImageDimensions.ValidationContext = ValidationContext;
							for (var i = 0; i < c; i++)
							{
								var v = entryIncludedImageDimensions[i];
							}
						}
						finally
						{
							mEntryIncludedImageDimensions.ValidationContext = null;
						}
					}
				}
				{
					validation.Start(am.bkh(-420786319));
					var entryIncludedImageQuality = EntryIncludedImageQuality;
					// An absent value is null, and both comparisons are false for null, so only a
					// present value outside 1 to 3 is reported. For example, 0 or 4 is reported.
					if (entryIncludedImageQuality < (int)(1)) validation.ReportIncorrectEntryValue(entryIncludedImageQuality.ToString());
					if (entryIncludedImageQuality > (int)(3)) validation.ReportIncorrectEntryValue(entryIncludedImageQuality.ToString());
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// [Required; if the USAGE entry is not present; otherwise it must not be present]: A dictionary containing information about a file.
		/// </summary>
		public FileSpecificationElement EntryF { get { return this.mEntryF == null ? this.mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory) : this.mEntryF; } set { mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value); } }
		/// <summary>
		/// [Optional]: The name of the main image in the attached is a low-resolution image (LORES).
		/// </summary>
		public String EntryMainImage { get { return GetString(am.bkh(-420786393)); } set { SetString(am.bkh(-420786393), value); } }

		/// <summary>
		/// [Optional]: An array of nonstandard image names.
		/// </summary>
		public ArrayElement<Element> EntryTags { get { return this.mEntryTags == null ? this.mEntryTags = GetArrayElement<Element>(am.bkh(-420786267), false, false, false, ElementFactories.AutodetectFactory) : this.mEntryTags; } set { mEntryTags = SetArrayElement<Element>(am.bkh(-420786267), false, false, false, ElementFactories.AutodetectFactory, value); } }

		/// <summary>
		/// [Optional]: An array of the dimensions in pixels of the low-resolution image in a case where it is necessary to resize the low-resolution image on the high-resolution replacement.
		/// </summary>
		public IList<double> EntrySize { get { return this.mEntrySize == null ? this.mEntrySize = GetAtomicArrayElement<double>(am.bkh(-420745463), false, Atoms.AtomicTypes.Numbers) : this.mEntrySize; } set { mEntrySize = SetAtomicArrayElement<double>(am.bkh(-420745463), Atoms.AtomicTypes.Numbers, mEntrySize, value); } }

		/// <summary>
		/// [Optional; inheritable; Version 1.4]: A rectangle (see the Table called “Rectangles”) in default coordinates, which defines the source data that needs to be replaced.
		/// </summary>
		public RectangleElement EntryCropRect { get { return this.mEntryCropRect == null ? this.mEntryCropRect = GetElement<RectangleElement>(am.bkh(-420786241), false, null) : this.mEntryCropRect; } set { mEntryCropRect = SetElement<RectangleElement>(am.bkh(-420786241), false, null, value); } }
		/// <summary>
		/// [Optional; inheritable; Version 1.4]: A boolean indicating whether or not to activate or deactivate the overprint action.
		/// </summary>
		public bool? EntryOverprint { get { return GetBool(am.bkh(-420786211)); } set { SetBool(am.bkh(-420786211), value); } }
		/// <summary>
		/// [Optional; inheritable; Version 1.4]: A name or array of names setting inks to use on the source image
		/// </summary>
		public Element EntryInks { get 
			{
				// The cache is filled only when the entry resolves to a name or an array; any
				// other type leaves the getter returning null and it is tried again on the next
				// read.
				if (mEntryInks != null) return mEntryInks;
				var atom = DictAtom[am.bkh(-420786392)];
				// The entry is resolved so that a reference to a name or array is classified by
				// its target, but a name is wrapped from the unresolved atom.
				var pj = Host.Resolve(atom);
				if (pj != null)
				{
					if (pj is NameAtom) mEntryInks = new Element(atom, Host);
					else if (pj is ArrayAtom) mEntryInks = GetArrayElement<Element>(am.bkh(-420786392), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryInks;
			} set 
			{
				// Chosen by the value's atom: a name is stored as a single element, any other
				// non-null value as an array. A value that is not an ArrayElement<Element> is
				// passed on as null by the cast. A null value removes the entry.
				if (value != null && value.Atom is NameAtom) mEntryInks = SetElement<Element>(am.bkh(-420786392), false, ElementFactories.AutodetectFactory, value);
				else if (value != null) mEntryInks = SetArrayElement<Element>(am.bkh(-420786392), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else mEntryInks = SetElement<Element>(am.bkh(-420786392), false, null, null);
			} 
		}
		/// <summary>
		/// [Optional; inheritable; Version 1.4]: An array of two integers specifying the width and height in pixels of the high-resolution output.
		/// </summary>
		public IList<int> EntryIncludedImageDimensions { get { return this.mEntryIncludedImageDimensions == null ? this.mEntryIncludedImageDimensions = GetAtomicArrayElement<int>(am.bkh(-420786409), false, Atoms.AtomicTypes.Numbers) : this.mEntryIncludedImageDimensions; } set { mEntryIncludedImageDimensions = SetAtomicArrayElement<int>(am.bkh(-420786409), Atoms.AtomicTypes.Numbers, mEntryIncludedImageDimensions, value); } }

		/// <summary>
		/// [Optional; inheritable; Version 1.4]: An integer between 1 and 3 specifying the level of detail for images in the page description, which can be one of the following: 1 specifies low level of detail, 2 specifies standard level of detail, 3 specifies high level of detail
		/// </summary>
		public Int32? EntryIncludedImageQuality { get { return GetNum(am.bkh(-420786319)); } set { SetNum(am.bkh(-420786319), value); } }
		/// <summary>
		/// Clear the element's cache.
		/// </summary>
		public override void ClearCache()
		{
			// Drops every cached child so the next read goes back to the dictionary. A field
			// cached here but not reset would keep returning stale data after the dictionary
			// changes underneath.
			base.ClearCache();
			mEntryF = null;
			mEntryTags = null;
			mEntrySize = null;
			mEntryCropRect = null;
			mEntryInks = null;
			mEntryIncludedImageDimensions = null;
		}
	}
}
