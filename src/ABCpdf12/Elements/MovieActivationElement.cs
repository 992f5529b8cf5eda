/*
 * Wraps a PDF dictionary of movie playback settings, exposing its entries as typed properties and
 * checking them during validation. Start and Duration may hold a number, a string or an array, so
 * their getters inspect the resolved atom and cache a matching element in a protected field.
 * FWScale and FWPosition are cached as atomic arrays, while the scalar entries are read from the
 * dictionary on each access. Validate walks the entries in a fixed order, calling validation.Start
 * before each one so that reports are attributed to that entry name. ClearCache drops the cached
 * fields so the next getter reads the dictionary again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents the MovieActivationElement object.
	/// <para>
	///	For use in dictionaries. In general, should not be used outside dictionaries.
	/// </para>
	/// </summary>
	public class MovieActivationElement : Element
	{
		#region factories
		#endregion

		#region private fields
		#endregion

		#region protected fields

		/// <summary>
		/// Cached wrapper for Start, filled lazily by the EntryStart getter, replaced by its setter
		/// and reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryStart;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDuration;

		/// <summary>
		/// Cached FWScale array; Validate sets its ValidationContext only while checking its
		/// values.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryFWScale;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFWPosition;

		#endregion

		#region object lifecycle

		/// <summary>
		/// Leaves the element unassigned; the other constructors chain here before calling Assign
		/// or Create.
		/// </summary>
		public MovieActivationElement()
		: base()
		{
		}

		#endregion

		#region constructors

		public MovieActivationElement(Atom atom, IndirectObject host)
		: this()
		{
			// Assign returns false when the base assignment fails or the atom is not a dictionary,
			// and the constructor turns that into an ArgumentException.
			if(!Assign(atom, host))
			{
				throw new ArgumentException("MovieActivationElement element initialization failed.");
			}
		}

		public MovieActivationElement(IndirectObject obj)
		: this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException("MovieActivationElement element initialization failed.");
			}
		}

		/// <summary>
		/// Initialize a new element on the object `host` with the specified direct/indirect creation method.
		/// </summary>
		/// <param name="relation">An element that already exists on the target object `host`.</param>
		/// <param name="options">Direct or indirect.</param>
		public MovieActivationElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
		{
			// Only the explicit Indirect and Direct options change Indirect; any other value,
			// including Default, keeps what the base set.
			if(options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if(options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// The relation is used only for its host, so the new dictionary is created in the same
			// object container.
			Create(relation.Host);
		}
		#endregion

		#region implementation

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Short-circuits: base.Assign runs first, and the assigned atom must then be a
			// dictionary, so an array or number atom yields false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Returns a clone of this object, in the same mode as this object.
		/// </summary>
		/// <returns>The new object.</returns>
		public override object Clone()
		{
			return Clone<MovieActivationElement>(this, Indirect);
		}

		/// <summary>
		/// Gets the PDF/spec version that introduced or deprecated a particular entry name.
		/// </summary>
		/// <param name="entry">The entry name to test.</param>
		/// <returns>Version that introduced or deprecated a particular entry name, or unspecified if it wasn't found in this object.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// When the base class knows the entry, the obsolescent flag is still added, so
			// inherited entries are also reported as obsolescent in PDF 1.7.
			PDFVersion versionEntry = base.GetEntryVersion(entry);
			if(versionEntry != PDFVersion.Unspecified)
			{
				return versionEntry | PDFVersion.PDF17Obsolescent;
			}
			// Each name listed here is marked as introduced in PDF 1.0 and obsolescent in PDF 1.7;
			// any other name stays Unspecified.
			switch(entry)
			{
				case "Start": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
        case "Duration": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
        case "Rate": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
        case "Volume": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
        case "ShowControls": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
        case "Mode": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
        case "Synchronous": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
        case "FWScale": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
        case "FWPosition": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
			}
			return versionEntry;
		}

		/// <summary>
		/// Validate this element, recursively validating any children, reporting problems to the specified `Validation` object. For use in report generation.
		/// </summary>
		/// <param name="validation">A context for validation, including a list of elements to be skipped.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called even for a
				// skipped element.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so the entry getters below run with this validation as
				// context; it is cleared in the finally block.
				ValidationContext = validation;
				validation.Start("Start");
				var entry = EntryStart;
				if(entry != null)
				{
					if(entry.Atom is NumAtom)
					{
						// Only a negative numeric Start is reported; string values are read but
						// not checked.
						var num = (int?)((NumAtom)entry.Atom).Num;
						if(num != null && num < 0)
						{
							validation.ReportIncorrectEntryValue(num.ToString());
						}
					}
					if(entry.Atom is StringAtom)
					{
						var str = ((StringAtom)entry.Atom).Text;
					}
					// The array case requires the exact ArrayElement<> generic definition, and
					// each non-null item is validated recursively.
					if(entry != null && entry.GetType().IsGenericType && entry.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
					{
						var arr = entry as IList<Element>;
						if(arr != null)
						{
							int count = arr.Count;
							for(int j = 0; j < count; j++)
							{
								var item = arr[j];
								if(item != null) item.Validate(validation);
							}
						}
					}
				}
				validation.Start("Duration");
				// Duration is handled like Start, except that numeric values are not
				// range-checked.
				entry = EntryDuration;
				if(entry != null)
				{
					if(entry.Atom is NumAtom)
					{
						var num = ((NumAtom)entry.Atom).Num;
					}
					if(entry.Atom is StringAtom)
					{
						var str = ((StringAtom)entry.Atom).Text;
					}
					if(entry != null && entry.GetType().IsGenericType && entry.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
					{
						var arr = entry as IList<Element>;
						if(arr != null)
						{
							int count = arr.Count;
							for(int j = 0; j < count; j++)
							{
								var item = arr[j];
								if(item != null) item.Validate(validation);
							}
						}
					}
				}
				validation.Start("Rate");
				// Rate, ShowControls and Synchronous are only read, so an exception from their
				// getters is still caught and reported below.
				var rate = EntryRate;
				validation.Start("Volume");
				{
					var value = EntryVolume;
					// Volume must lie in 0 to 1 inclusive; for example, 1.5 is reported and 1.0 is
					// not, and a missing value skips both tests.
					var min = (double?)0;
					var max = (double?)1;
					if(value != null && value < min)
					{
						validation.ReportIncorrectEntryValue(value.ToString());
					}
					if(value != null && value > max)
					{
						validation.ReportIncorrectEntryValue(value.ToString());
					}
				}
				validation.Start("ShowControls");
				var showControls = EntryShowControls;
				validation.Start("Mode");
				var mode = EntryMode;
				if(mode != null)
				{
					// Any non-null Mode other than these four names is reported with its value.
					if(mode != "Repeat" && mode != "Open" && mode != "Once" && mode != "Palindrome") validation.ReportIncorrectEntryValue(mode);
				}
				validation.Start("Synchronous");
				var synchronous = EntrySynchronous;
				validation.Start("FWScale");
				var reals = EntryFWScale;
				if(reals != null)
				{
					var len = reals.Count;
					// A wrong length is reported but every element is still checked, so [0, 2, 0]
					// gives one count report plus two value reports.
					if(len != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, len);
					}
					try
					{
						// The field is used directly because the EntryFWScale getter has just
						// filled it; the inner finally restores the context even if a check
						// throws.
						mEntryFWScale.ValidationContext = ValidationContext;
						for(int i = 0;i < len;i++)
						{
							var value = reals[i];
							var n0 = (double?)1;
							// Each scale element must be at least 1, so a 0 is reported.
							if(value < n0)
							{
								validation.ReportIncorrectEntryValue(value.ToString());
							}
						}
					}
					finally
					{
						mEntryFWScale.ValidationContext = null;
					}
				}
				validation.Start("FWPosition");
				var vals = EntryFWPosition;
				if(vals != null)
				{
					var len = vals.Count;
					if(len != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, len);
					}
					try
					{
						mEntryFWPosition.ValidationContext = ValidationContext;
						for(int i = 0;i < len;i++)
						{
							var value = vals[i];
							var min = (double?)0;
							var max = (double?)1;
							// Each position element must lie in 0 to 1; for example, [0.5, 1.2]
							// reports only 1.2.
							if(value < min)
							{
								validation.ReportIncorrectEntryValue(value.ToString());
							}
							if(value > max)
							{
								validation.ReportIncorrectEntryValue(value.ToString());
							}
						}
					}
					finally
					{
						mEntryFWPosition.ValidationContext = null;
					}
				}
			}
			catch(Exception e)
			{
				// An exception from any entry stops the remaining checks and is reported once,
				// against this element.
				validation.ReportException(this, e);
			}
			finally
			{
				// Cleared before Finish so the element carries no validation context after this
				// call.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region dictionary access

		public Element EntryStart
		{
			get
			{
				// The cache is filled only when the entry exists and has a recognized type, so a
				// missing Start is looked up again on every call.
				if(mEntryStart == null)
				{
					var atom = DictAtom["Start"];
					// Resolve lets a referenced value be classified by its target, while the
					// wrapper is still built on the unresolved atom.
					var resolved = Host.Resolve(atom);
					if(resolved != null)
					{
						if(resolved is NumAtom)
						{
							mEntryStart = new Element(atom, Host);
						}
						else if(resolved is StringAtom)
						{
							mEntryStart = new Element(atom, Host);
						}
						else if(resolved is ArrayAtom)
						{
							// Array values are wrapped with the autodetect factory choosing each
							// item's element type.
							mEntryStart = GetArrayElement<Element>("Start", false, false, false, ElementFactories.AutodetectFactory);
						}
						else
						{
							// Any other atom type fails this debug assertion, and in release
							// builds the cache stays null and the getter returns null.
							System.Diagnostics.Debug.Assert(false, "unexpected atom");
						}
					}
				}
				return mEntryStart;
			}

			set
			{
				// Numbers and strings are written as plain elements; any other non-null value goes
				// through the array setter.
				if(value != null && value.Atom is NumAtom)
				{
					mEntryStart = SetElement("Start", false, ElementFactories.AutodetectFactory, value);
				}
				else if(value != null && value.Atom is StringAtom)
				{
					mEntryStart = SetElement("Start", false, ElementFactories.AutodetectFactory, value);
				}
				else if(value != null)
				{
					mEntryStart = SetArrayElement<Element>("Start", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				}
				else if(value != null)
				{
					mEntryStart = SetElement("Start", false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					// A null value calls SetElement with no factory and no element, and its result
					// becomes the cache.
					mEntryStart = SetElement("Start", false, null, null);
				}
			}
		}

		public Element EntryDuration
		{
			get
			{
				if(mEntryDuration == null)
				{
					// Same lookup and caching rules as EntryStart, applied to the Duration entry.
					var atom = DictAtom["Duration"];
					var resolved = Host.Resolve(atom);
					if(resolved != null)
					{
						if(resolved is NumAtom)
						{
							mEntryDuration = new Element(atom, Host);
						}
						else if(resolved is StringAtom)
						{
							mEntryDuration = new Element(atom, Host);
						}
						else if(resolved is ArrayAtom)
						{
							mEntryDuration = GetArrayElement<Element>("Duration", false, false, false, ElementFactories.AutodetectFactory);
						}
						else
						{
							System.Diagnostics.Debug.Assert(false, "unexpected atom");
						}
					}
				}
				return mEntryDuration;
			}

			set
			{
				if(value != null && value.Atom is NumAtom)
				{
					mEntryDuration = SetElement("Duration", false, ElementFactories.AutodetectFactory, value);
				}
				else if(value != null && value.Atom is StringAtom)
				{
					mEntryDuration = SetElement("Duration", false, ElementFactories.AutodetectFactory, value);
				}
				else if(value != null)
				{
					mEntryDuration = SetArrayElement<Element>("Duration", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				}
				else if(value != null)
				{
					mEntryDuration = SetElement("Duration", false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryDuration = SetElement("Duration", false, null, null);
				}
			}
		}

		public double? EntryRate
		{
			get
			{
				// Not cached: each read and write goes straight to the dictionary, so ClearCache
				// has nothing to reset for this entry.
				return GetReal("Rate");
			}

			set
			{
				SetReal("Rate", value);
			}
		}

		public double? EntryVolume
		{
			get
			{
				return GetReal("Volume");
			}

			set
			{
				SetReal("Volume", value);
			}
		}

		public bool? EntryShowControls
		{
			get
			{
				return GetBool("ShowControls");
			}

			set
			{
				SetBool("ShowControls", value);
			}
		}

		public string EntryMode
		{
			get
			{
				return GetName("Mode");
			}

			set
			{
				SetName("Mode", value);
			}
		}

		public bool? EntrySynchronous
		{
			get
			{
				return GetBool("Synchronous");
			}

			set
			{
				SetBool("Synchronous", value);
			}
		}

		public IList<int> EntryFWScale
		{
			get
			{
				if(mEntryFWScale == null)
				{
					// Reads FWScale as integers; AtomicTypes.Numbers restricts the array to
					// numeric atoms.
					mEntryFWScale = GetAtomicArrayElement<int>("FWScale", false, AtomicTypes.Numbers);
				}
				return mEntryFWScale;
			}

			set
			{
				// The current cache is passed in, and the returned array becomes the new cache.
				mEntryFWScale = SetAtomicArrayElement("FWScale", AtomicTypes.Numbers, mEntryFWScale, value);
			}
		}

		public IList<double> EntryFWPosition
		{
			get
			{
				if(mEntryFWPosition == null)
				{
					// Unlike FWScale, FWPosition holds doubles, so fractional positions such as
					// 0.5 are kept.
					mEntryFWPosition = GetAtomicArrayElement<double>("FWPosition", false, AtomicTypes.Numbers);
				}
				return mEntryFWPosition;
			}

			set
			{
				mEntryFWPosition = SetAtomicArrayElement("FWPosition", AtomicTypes.Numbers, mEntryFWPosition, value);
			}
		}
		#endregion

		/// <summary>
		/// Clear cached data, if any has been created.
		/// </summary>
		public override void ClearCache()
		{
			// Only the four cached fields need resetting, because the scalar entries are never
			// cached.
			base.ClearCache();

			mEntryStart = null;
			mEntryDuration = null;
			mEntryFWScale = null;
			mEntryFWPosition = null;
		}
	}
}
