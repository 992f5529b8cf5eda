/*
 * Wraps the attribute dictionary of a Lab color space. It exposes WhitePoint, BlackPoint and Range
 * as lists of doubles backed by cached atomic array wrappers. Validate checks the element count of
 * each array and the sign rules for the points. It reports every problem it finds rather than
 * stopping at the first. ClearCache drops the cached arrays, so later reads reflect the current
 * dictionary.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Diagnostics;
	using System.Text;

	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	public class LabColorSpaceAttributesElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWhitePoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBlackPoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryRange;

		public LabColorSpaceAttributesElement() : base()
		{
		}
		public LabColorSpaceAttributesElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Helpers.GetString("CannotCreateWithAtom"));
		}
		public LabColorSpaceAttributesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Helpers.GetString("CannotCreateWithObject"));
		}
		public LabColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// The base must accept the atom and the result must be a DictAtom. Otherwise the atom
		/// constructor throws ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<LabColorSpaceAttributesElement>(this, Indirect);
		}

		/// <summary>
		/// WhitePoint is the only entry this class adds to the required list.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"WhitePoint",
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			switch (entry)
			{
			case "WhitePoint":
				ret = PDFVersion.PDF10;
				break;
			case "BlackPoint":
				ret = PDFVersion.PDF10;
				break;
			case "Range":
				ret = PDFVersion.PDF10;
				break;
			}
			return ret;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("WhitePoint");
				var entryWhitePoint = EntryWhitePoint;
				if (entryWhitePoint == null) validation.ReportMissingRequiredEntry();
				// required
				// array of 3 data values (XYZ), all values must be greater than 0
				int entryWhitePointCount;
				if (entryWhitePoint != null)
				{
					entryWhitePointCount = entryWhitePoint.Count;
					// A wrong count is reported but does not stop the loop, which checks every
					// element present. For example, [0.95, 1.0] reports 3 expected and 2 found,
					// then tests both values.
					if (entryWhitePointCount != 3) validation.ReportIncorrectNumberOfEntries(3, entryWhitePointCount);
					try
					{
						// The wrapper carries this context while its items are read. The finally
						// resets it even when reading throws.
						mEntryWhitePoint.ValidationContext = ValidationContext;
						for (var entryWhitePointIndex = 0; entryWhitePointIndex < entryWhitePointCount; entryWhitePointIndex += 1)
						{
							var item = entryWhitePoint[entryWhitePointIndex];
							// White point values must be strictly positive. In [0.9505, 0, 1.089]
							// only the middle value is reported, as "0".
							if (item <= 0) validation.ReportIncorrectEntryValue(item.ToString());
						}
					}
					finally
					{
						mEntryWhitePoint.ValidationContext = null;
					}
				}

				validation.Start("BlackPoint");
				var entryBlackPoint = EntryBlackPoint;
				// optional
				// array of 3 data values (XYZ), all values must be 0 or greater
				int entryBlackPointCount;
				if (entryBlackPoint != null)
				{
					entryBlackPointCount = entryBlackPoint.Count;
					if (entryBlackPointCount != 3) validation.ReportIncorrectNumberOfEntries(3, entryBlackPointCount);
					try
					{
						mEntryBlackPoint.ValidationContext = ValidationContext;
						for (var entryBlackPointIndex = 0; entryBlackPointIndex < entryBlackPointCount; entryBlackPointIndex += 1)
						{
							var item = entryBlackPoint[entryBlackPointIndex];
							// Black point values may be zero. Only negative values such as -0.1
							// are reported.
							if (item < 0) validation.ReportIncorrectEntryValue(item.ToString());
						}
					}
					finally
					{
						mEntryBlackPoint.ValidationContext = null;
					}
				}

				validation.Start("Range");
				var entryRange = EntryRange;
				// optional
				// array of 4 data values (a min, a max, b min, b max), ignore
				int entryRangeCount;
				if (entryRange != null)
				{
					entryRangeCount = entryRange.Count;
					// Range is held to exactly four numbers.
					if (entryRangeCount != 4) validation.ReportIncorrectNumberOfEntries(4, entryRangeCount);
					try
					{
						mEntryRange.ValidationContext = ValidationContext;
						for (var entryRangeIndex = 0; entryRangeIndex < entryRangeCount; entryRangeIndex += 1)
						{
							var item = entryRange[entryRangeIndex];
						}
					}
					finally
					{
						mEntryRange.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are recorded against this element, and the finally block still calls
				// Finish.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Type: Array of Number
		/// </summary>
		public System.Collections.Generic.IList<double> EntryWhitePoint
		{
			get
			{
				// The array is read as numbers through AtomicTypes.Numbers and exposed as
				// IList<double>. It stays cached until a setter or ClearCache replaces it.
				if (mEntryWhitePoint == null) mEntryWhitePoint = GetAtomicArrayElement<double>(@"WhitePoint", false, AtomicTypes.Numbers);
				return mEntryWhitePoint;
			}
			// The current cached wrapper is passed in together with the new list, and the returned
			// wrapper replaces the cache.
			set { mEntryWhitePoint = SetAtomicArrayElement<double>(@"WhitePoint", AtomicTypes.Numbers, mEntryWhitePoint, value); }
		}

		/// <summary>
		/// Type: Array of Number
		/// </summary>
		public System.Collections.Generic.IList<double> EntryBlackPoint
		{
			get
			{
				if (mEntryBlackPoint == null) mEntryBlackPoint = GetAtomicArrayElement<double>(@"BlackPoint", false, AtomicTypes.Numbers);
				return mEntryBlackPoint;
			}
			set { mEntryBlackPoint = SetAtomicArrayElement<double>(@"BlackPoint", AtomicTypes.Numbers, mEntryBlackPoint, value); }
		}

		/// <summary>
		/// Type: Array of Number
		/// </summary>
		public System.Collections.Generic.IList<double> EntryRange
		{
			get
			{
				if (mEntryRange == null) mEntryRange = GetAtomicArrayElement<double>(@"Range", false, AtomicTypes.Numbers);
				return mEntryRange;
			}
			set { mEntryRange = SetAtomicArrayElement<double>(@"Range", AtomicTypes.Numbers, mEntryRange, value); }
		}

		/// <summary>
		/// Clears all three cached arrays after the base cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
			mEntryRange = null;
		}
	}
}
