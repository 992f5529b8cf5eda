/*
 * Wraps a PDF dictionary and exposes its entries as typed properties, with Validate checking the
 * whole dictionary against fixed rules. Element and array entries are fetched once through
 * GetElement, GetAtomicArrayElement or GetArrayElement and kept in the protected fields until a
 * setter replaces them or ClearCache drops them. String, name, real and bool entries are read from
 * the dictionary on every access. Validate visits the entries in a fixed order and calls
 * validation.Start with each entry's key before checking it, so each report it makes is tied to
 * that key. GetRequiredEntries and GetEntryVersion add this type's keys to what the base class
 * returns.
 */
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents an Opi element. Can be either a direct or indirect object.
	/// </summary>
	public class Version13OpiElement : OpiElement
	{
		/// <summary>Required entry F as <see cref="FileSpecificationElement">FileSpecificationElement</see>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <summary>Required entry Size as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Int32">Int32</see>&gt;.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntrySize;
		/// <summary>Required entry CropRect as <see cref="RectangleElement">RectangleElement</see>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropRect;
		/// <summary>Entry CropFixed as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Double">Double</see>&gt;.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCropFixed;
		/// <summary>Required entry Position as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Double">Double</see>&gt;.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPosition;
		/// <summary>Entry Resolution as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Double">Double</see>&gt;.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryResolution;
		/// <summary>Entry Color as collection of <see cref="Element">Element</see>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryColor;
		/// <summary>Entry ImageType as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Int32">Int32</see>&gt;.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryImageType;
		/// <summary>Entry GrayMap as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Int32">Int32</see>&gt;.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryGrayMap;
		/// <summary>Entry Tags as collection of <see cref="Element">Element</see>.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryTags;
		/// <summary>
		/// Creates an empty element.
		/// </summary>
		public Version13OpiElement() : base()
		{
		}
		/// <summary>
		/// Creates the element from an <see cref="WebAlvetor.ABCpdf12.Atoms.Atom">Atom</see> if possible, otherwise throws an <see cref="ArgumentException">ArgumentException</see>.
		/// </summary>
		/// <param name="atom">The Atom used to initialize this element.</param>
		/// <param name="host">The <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see> that the Element is contained within.</param>
		public Version13OpiElement(Atom atom, IndirectObject host) : this()
		{
			// A false result from Assign aborts construction with an ArgumentException, so a
			// constructed instance has always been assigned from atom and host.
			if (Assign(atom, host) == false) throw (new ArgumentException(am.bkh(-420744256).ToString()));
		}
		/// <summary>
		/// Creates the element from an <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see> if possible, otherwise throws an <see cref="ArgumentException">ArgumentException</see>.
		/// </summary>
		/// <param name="obj">The IndirectObject used to initialize this element.</param>
		public Version13OpiElement(IndirectObject obj) : this()
		{
			// Same rule as the Atom constructor: if Assign rejects obj, the object is never
			// returned to the caller.
			if (Assign(obj) == false) throw (new ArgumentException(am.bkh(-420744436).ToString()));
		}
		/// <summary>
		/// Creates an empty element.
		/// </summary>
		public Version13OpiElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default leaves Indirect as the parameterless constructor set it;
			// only an explicit Indirect or Direct option changes it.
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created against the host of relation, not against relation
			// itself; a null relation fails here with a NullReferenceException.
			Create(relation.Host);
		}
		/// <summary>
		/// When implemented, can be used to create a copy of the Element.
		/// </summary>
		/// <returns>The copied Element or null</returns>
		public override object Clone()
		{
			// Passes this element's current Indirect flag and its concrete type, so the copy is
			// requested in the same direct or indirect form.
			return Clone<Version13OpiElement>(this, Indirect);
		}
		private static class FactoryCache
		{
			public static Element.Factory First;
			public static Element.Factory Second;
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base class's required keys come first, then five more: the key whose presence
			// Validate checks through EntryVersion, and the keys used by EntryF, EntrySize,
			// EntryCropRect and EntryPosition.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420746712), am.bkh(-420757864), am.bkh(-420745463), am.bkh(-420786241), am.bkh(-420749057) });
		}
		/// <summary>
		/// Gets the PDF version in which the named entry was introduced.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The PDF version of the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class answers first; only when it returns default(PDFVersion) does this
			// type check its own keys.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != default(PDFVersion))
				return version;
			// A null entry skips the comparisons and returns the default version unchanged.
			if (entry != null)
			{
				// Each key that Validate inspects, including the type and version keys, maps to
				// PDF10. Any other name falls through and returns default(PDFVersion).
				if (entry == am.bkh(-420760090) ||
					entry == am.bkh(-420746712) ||
					entry == am.bkh(-420757864) ||
					entry == am.bkh(-420805436) ||
					entry == am.bkh(-420786302) ||
					entry == am.bkh(-420745463) ||
					entry == am.bkh(-420786241) ||
					entry == am.bkh(-420786179) ||
					entry == am.bkh(-420749057) ||
					entry == am.bkh(-420783498) ||
					entry == am.bkh(-420786195) ||
					entry == am.bkh(-420743283) ||
					entry == am.bkh(-420786258) ||
					entry == am.bkh(-420786211) ||
					entry == am.bkh(-420786227) ||
					entry == am.bkh(-420786288) ||
					entry == am.bkh(-420793547) ||
					entry == am.bkh(-420786267))
					version = PDFVersion.PDF10;
			}
			return version;
		}
		/// <summary>
		/// Implements Validate to perform validation. This is done in two passes, the validation entries are
		/// set so that they may be used to evaluate context when validation errors occur at the entry level.
		/// </summary>
		/// <param name="validation">The validation to perform.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines, the method returns at once, but the finally block still
				// runs, so Finish is called even on this path.
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				// The context is set only after base.Validate, so the base checks run without it.
				// The array fields copy it during their loops, and the outer finally resets it to
				// null.
				ValidationContext = validation;
				// A missing type entry (null) is accepted. A present value other than the single
				// expected name is reported.
				validation.Start(am.bkh(-420760090));
				{
					string ___str__ = EntryType;
					if (___str__ != am.bkh(-420795699) && ___str__ != null)
						validation.ReportIncorrectEntryValue(___str__);
				}
				// Only the presence of the version entry is checked here, not its value.
				validation.Start(am.bkh(-420746712));
				if (EntryVersion == null)
					validation.ReportMissingRequiredEntry();
				// F is required: if it is missing, that is reported. If it is present, the file
				// specification validates itself against the same validation object.
				validation.Start(am.bkh(-420757864));
				FileSpecificationElement _e__ = EntryF;
				if (_e__ == null)
					validation.ReportMissingRequiredEntry();
				if (_e__ != null)
					_e__.Validate(validation);
				// ID and Comments have no rules. Reading them still runs their getters, and any
				// exception they throw lands in the catch below.
				validation.Start(am.bkh(-420805436));
				string _stri__ = EntryID;
				validation.Start(am.bkh(-420786302));
				string _strin__ = EntryComments;
				validation.Start(am.bkh(-420745463));
				IList<int> _l__ = EntrySize;
				int _i_act_;
				int _z__;
				// Size is required and must hold exactly two items. For example, a three-item
				// array is reported as ReportIncorrectNumberOfEntries(2, 3).
				if (_l__ == null)
					validation.ReportMissingRequiredEntry();
				if (_l__ != null)
				{
					_i_act_ = _l__.Count;
					if (_i_act_ != 2)
						validation.ReportIncorrectNumberOfEntries(2, _i_act_);
					try
					{
						// mEntrySize is the same object the EntrySize getter just cached and
						// returned. The finally clears its context even if reading an item throws.
						mEntrySize.ValidationContext = ValidationContext;
						for (_z__ = 0; _z__ < _i_act_; _z__++)
						{
							int __i__ = _l__[_z__];
						}
					}
					finally
					{
						mEntrySize.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420786241));
				// CropRect is required. When it is present, the rectangle validates itself.
				RectangleElement _er__ = EntryCropRect;
				if (_er__ == null)
					validation.ReportMissingRequiredEntry();
				if (_er__ != null)
					_er__.Validate(validation);
				validation.Start(am.bkh(-420786179));
				// CropFixed is optional, but when present it must hold exactly four numbers.
				IList<double> _l_r__ = EntryCropFixed;
				int _i_t_;
				if (_l_r__ != null)
				{
					_i_t_ = _l_r__.Count;
					if (_i_t_ != 4)
						validation.ReportIncorrectNumberOfEntries(4, _i_t_);
					try
					{
						mEntryCropFixed.ValidationContext = ValidationContext;
						for (_z__ = 0; _z__ < _i_t_; _z__++)
						{
							double __dou_ = _l_r__[_z__];
						}
					}
					finally
					{
						mEntryCropFixed.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420749057));
				// Position is required and must hold exactly eight numbers, so a four-number array
				// is reported as (8, 4).
				IList<double> _l_ = EntryPosition;
				int _i__;
				if (_l_ == null)
					validation.ReportMissingRequiredEntry();
				if (_l_ != null)
				{
					_i__ = _l_.Count;
					if (_i__ != 8)
						validation.ReportIncorrectNumberOfEntries(8, _i__);
					try
					{
						mEntryPosition.ValidationContext = ValidationContext;
						for (_z__ = 0; _z__ < _i__; _z__++)
						{
							double __do_ = _l_[_z__];
						}
					}
					finally
					{
						mEntryPosition.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420783498));
				// Resolution is optional. When present it must hold exactly two numbers.
				IList<double> _l_ra_ = EntryResolution;
				int _i_;
				if (_l_ra_ != null)
				{
					_i_ = _l_ra_.Count;
					if (_i_ != 2)
						validation.ReportIncorrectNumberOfEntries(2, _i_);
					try
					{
						mEntryResolution.ValidationContext = ValidationContext;
						for (_z__ = 0; _z__ < _i_; _z__++)
						{
							double __doub_ = _l_ra_[_z__];
						}
					}
					finally
					{
						mEntryResolution.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420786195));
				{
					// ColorType may be absent or one of three accepted names. Any other name is
					// reported with its value.
					string ___st_t_ = EntryColorType;
					if (___st_t_ != am.bkh(-420791612) &&
						___st_t_ != am.bkh(-420786371) &&
						___st_t_ != am.bkh(-420758846) && ___st_t_ != null)
						validation.ReportIncorrectEntryValue(___st_t_);
				}
				validation.Start(am.bkh(-420743283));
				// Color is optional and has no length rule. Each non-null item validates itself
				// recursively, and null items are skipped.
				ArrayElement<Element> _l_e__ = EntryColor;
				int _i_m_;
				int _z_;
				if (_l_e__ != null)
				{
					_i_m_ = _l_e__.Count;
					try
					{
						mEntryColor.ValidationContext = ValidationContext;
						for (_z_ = 0; _z_ < _i_m_; _z_++)
						{
							Element _ele__ = _l_e__[_z_];
							if (_ele__ != null) _ele__.Validate(validation);
						}
					}
					finally
					{
						mEntryColor.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420786258));
				// Tint must lie in the closed range 0 to 1. For example, 1.5 and -0.1 are each
				// reported, while 0 and 1 pass. A missing Tint gives null, which fails both lifted
				// comparisons.
				double? _dou__ = EntryTint;
				if (_dou__ < (0) && _dou__ != null)
					validation.ReportIncorrectEntryValue(_dou__.ToString());
				if (_dou__ > (1) && _dou__ != null)
					validation.ReportIncorrectEntryValue(_dou__.ToString());
				validation.Start(am.bkh(-420786211));
				// Overprint has no rule beyond being read through its getter.
				bool? _bo__ = EntryOverprint;
				validation.Start(am.bkh(-420786227));
				// ImageType is optional but must hold two items when present. This block reuses
				// the counters declared for the Color block.
				IList<int> _l_a_ = EntryImageType;
				if (_l_a_ != null)
				{
					_i_m_ = _l_a_.Count;
					if (_i_m_ != 2)
						validation.ReportIncorrectNumberOfEntries(2, _i_m_);
					try
					{
						mEntryImageType.ValidationContext = ValidationContext;
						for (_z_ = 0; _z_ < _i_m_; _z_++)
						{
							int __i_i_ = _l_a_[_z_];
						}
					}
					finally
					{
						mEntryImageType.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420786288));
				// GrayMap is optional and has no length rule.
				IList<int> _l_am_ = EntryGrayMap;
				if (_l_am_ != null)
				{
					_i_m_ = _l_am_.Count;
					try
					{
						mEntryGrayMap.ValidationContext = ValidationContext;
						for (_z_ = 0; _z_ < _i_m_; _z_++)
						{
							int __i_im_ = _l_am_[_z_];
						}
					}
					finally
					{
						mEntryGrayMap.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420793547));
				// Transparency, like Overprint, is only read.
				bool? _bo_t_ = EntryTransparency;
				validation.Start(am.bkh(-420786267));
				ArrayElement<Element> _l_el_;
				{
					// Tags follows the same pattern as Color: each non-null item validates itself,
					// and the array's context is cleared afterwards.
					_l_el_ = EntryTags;
					int __i_ml_;
					if (_l_el_ != null)
					{
						__i_ml_ = _l_el_.Count;
						try
						{
							mEntryTags.ValidationContext = ValidationContext;
							for (_z__ = 0; _z__ < __i_ml_; _z__++)
							{
								Element _el_t_ = _l_el_[_z__];
								if (_el_t_ != null) _el_t_.Validate(validation);
							}
						}
						finally
						{
							mEntryTags.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception _e)
			{
				// An exception from any getter or nested Validate is reported against this element
				// instead of propagating. Entries after the failing one are not checked.
				validation.ReportException(this, _e);
			}
			finally
			{
				// This runs on every path, including the early return and the catch, so the
				// context never outlives the call and Start is always matched by Finish.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>Required entry F as <see cref="FileSpecificationElement">FileSpecificationElement</see>.</summary>
		public FileSpecificationElement EntryF
		{
			get
			{
				// Lazy fetch: the first read loads the file specification and caches it. If the
				// entry is absent, null is not cached, so each later read tries again.
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				// The cache holds whatever SetElement returns, not necessarily the value passed
				// in.
				mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		/// <summary>Entry ID as a string.</summary>
		public string EntryID
		{
			// Not cached: every get and set goes straight to the dictionary.
			get { return GetString(am.bkh(-420805436)); }
			set { SetString(am.bkh(-420805436), value); }
		}
		/// <summary>Entry Comments as a string.</summary>
		public string EntryComments
		{
			get { return GetString(am.bkh(-420786302)); }
			set { SetString(am.bkh(-420786302), value); }
		}
		/// <summary>Required entry Size as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Int32">Int32</see>&gt;.</summary>
		public IList<int> EntrySize
		{
			get
			{
				// The stored numbers are exposed as ints. The array is cached like the element
				// entries, with the same retry when the entry is absent.
				if (mEntrySize == null)
					mEntrySize = GetAtomicArrayElement<int>(am.bkh(-420745463), false, AtomicTypes.Numbers);
				return mEntrySize;
			}
			set
			{
				// The current cached array is passed in along with value, and the array
				// SetAtomicArrayElement returns becomes the new cache.
				mEntrySize = SetAtomicArrayElement<int>(am.bkh(-420745463), AtomicTypes.Numbers, mEntrySize, value);
			}
		}
		/// <summary>Required entry CropRect as <see cref="RectangleElement">RectangleElement</see>.</summary>
		public RectangleElement EntryCropRect
		{
			get
			{
				// Unlike EntryF, no factory is supplied; null is passed instead.
				if (mEntryCropRect == null)
					mEntryCropRect = GetElement<RectangleElement>(am.bkh(-420786241), false, null);
				return mEntryCropRect;
			}
			set
			{
				mEntryCropRect = SetElement<RectangleElement>(am.bkh(-420786241), false, null, value);
			}
		}
		/// <summary>Entry CropFixed as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Double">Double</see>&gt;.</summary>
		public IList<double> EntryCropFixed
		{
			get
			{
				// CropFixed, Position and Resolution use the same lazy pattern, but as doubles.
				if (mEntryCropFixed == null)
					mEntryCropFixed = GetAtomicArrayElement<double>(am.bkh(-420786179), false, AtomicTypes.Numbers);
				return mEntryCropFixed;
			}
			set
			{
				mEntryCropFixed = SetAtomicArrayElement<double>(am.bkh(-420786179), AtomicTypes.Numbers, mEntryCropFixed, value);
			}
		}
		/// <summary>Required entry Position as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Double">Double</see>&gt;.</summary>
		public IList<double> EntryPosition
		{
			get
			{
				if (mEntryPosition == null)
					mEntryPosition = GetAtomicArrayElement<double>(am.bkh(-420749057), false, AtomicTypes.Numbers);
				return mEntryPosition;
			}
			set
			{
				mEntryPosition = SetAtomicArrayElement<double>(am.bkh(-420749057), AtomicTypes.Numbers, mEntryPosition, value);
			}
		}
		/// <summary>Entry Resolution as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Double">Double</see>&gt;.</summary>
		public IList<double> EntryResolution
		{
			get
			{
				// Same pattern as CropFixed. The caller receives the cached list itself, so later
				// reads see the same object.
				if (mEntryResolution == null)
					mEntryResolution = GetAtomicArrayElement<double>(am.bkh(-420783498), false, AtomicTypes.Numbers);
				return mEntryResolution;
			}
			set
			{
				mEntryResolution = SetAtomicArrayElement<double>(am.bkh(-420783498), AtomicTypes.Numbers, mEntryResolution, value);
			}
		}
		/// <summary>Entry ColorType as a string.</summary>
		public string EntryColorType
		{
			// Read and written with GetName and SetName, not GetString, which is why Validate
			// compares it against a fixed set of names.
			get { return GetName(am.bkh(-420786195)); }
			set { SetName(am.bkh(-420786195), value); }
		}
		/// <summary>Entry Color as collection of <see cref="Element">Element</see>.</summary>
		public ArrayElement<Element> EntryColor
		{
			get
			{
				// AutodetectFactory is used because the items may be of any element type; Validate
				// treats each one only as an Element.
				if (mEntryColor == null)
					mEntryColor = GetArrayElement<Element>(am.bkh(-420743283), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryColor;
			}
			set
			{
				mEntryColor = SetArrayElement<Element>(am.bkh(-420743283), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>Entry Tint as a real.</summary>
		public double? EntryTint
		{
			// Tint is read fresh each time. Its 0 to 1 range is checked in Validate, not in this
			// property.
			get { return GetReal(am.bkh(-420786258)); }
			set { SetReal(am.bkh(-420786258), value); }
		}
		/// <summary>Entry Overprint as a bool.</summary>
		public bool? EntryOverprint
		{
			get { return GetBool(am.bkh(-420786211)); }
			set { SetBool(am.bkh(-420786211), value); }
		}
		/// <summary>Entry ImageType as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Int32">Int32</see>&gt;.</summary>
		public IList<int> EntryImageType
		{
			get
			{
				// ImageType and GrayMap are cached int arrays, handled like Size.
				if (mEntryImageType == null)
					mEntryImageType = GetAtomicArrayElement<int>(am.bkh(-420786227), false, AtomicTypes.Numbers);
				return mEntryImageType;
			}
			set
			{
				mEntryImageType = SetAtomicArrayElement<int>(am.bkh(-420786227), AtomicTypes.Numbers, mEntryImageType, value);
			}
		}
		/// <summary>Entry GrayMap as <see cref="AtomicArrayElement{AType}">AtomicArrayElement</see>&lt;<see cref="Int32">Int32</see>&gt;.</summary>
		public IList<int> EntryGrayMap
		{
			get
			{
				if (mEntryGrayMap == null)
					mEntryGrayMap = GetAtomicArrayElement<int>(am.bkh(-420786288), false, AtomicTypes.Numbers);
				return mEntryGrayMap;
			}
			set
			{
				mEntryGrayMap = SetAtomicArrayElement<int>(am.bkh(-420786288), AtomicTypes.Numbers, mEntryGrayMap, value);
			}
		}
		/// <summary>Entry Transparency as a bool.</summary>
		public bool? EntryTransparency
		{
			get { return GetBool(am.bkh(-420793547)); }
			set { SetBool(am.bkh(-420793547), value); }
		}
		/// <summary>Entry Tags as collection of <see cref="Element">Element</see>.</summary>
		public ArrayElement<Element> EntryTags
		{
			get
			{
				// Tags uses the same autodetecting array fetch and cache as Color.
				if (mEntryTags == null)
					mEntryTags = GetArrayElement<Element>(am.bkh(-420786267), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryTags;
			}
			set
			{
				mEntryTags = SetArrayElement<Element>(am.bkh(-420786267), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// Clears any cached elements.
		/// </summary>
		public override void ClearCache()
		{
			// The base cache is cleared first, then every cached field is nulled, so the next get
			// refetches from the dictionary. The string, name, real and bool properties have no
			// cache to clear.
			base.ClearCache();
			mEntryF = null;
			mEntrySize = null;
			mEntryCropRect = null;
			mEntryCropFixed = null;
			mEntryPosition = null;
			mEntryResolution = null;
			mEntryColor = null;
			mEntryImageType = null;
			mEntryGrayMap = null;
			mEntryTags = null;
		}
	}
}
