using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Defines the <see cref="LabColorSpaceAttributesElement"/> class, for use with the <see cref="ColorSpaceElement"/>.
	/// </summary>
	public class LabColorSpaceAttributesElement : Element
	{
		#region Members

		/// <summary>
		/// Cached number arrays for WhitePoint, BlackPoint and Range; the setters pass the current
		/// cache to SetAtomicArrayElement.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWhitePoint;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBlackPoint;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryRange;

		#endregion

		#region Constructors

		/// <summary>
		/// Create an <see cref="LabColorSpaceAttributesElement"/> instance.
		/// </summary>
		public LabColorSpaceAttributesElement()
			: base()
		{
		}

		/// <summary>
		/// Create an <see cref="LabColorSpaceAttributesElement"/> for <paramref name="atom"/> in <paramref name="host"/>.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public LabColorSpaceAttributesElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(AtomAssignExceptionMessage);
		}

		/// <summary>
		/// Create an <see cref="LabColorSpaceAttributesElement"/> from <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj"></param>
		public LabColorSpaceAttributesElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(ObjectAssignExceptionMessage);
		}

		/// <summary>
		/// Create an <see cref="LabColorSpaceAttributesElement"/> to relate to <paramref name="relation"/>, using creation <paramref name="options"/>.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options"></param>
		public LabColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Assigns an <see cref="Atom"/> to a <see cref="Element"/>. Optionally, the assignment will be as indirect object and attached to the provided <see cref="IndirectObject"/> <paramref name="host"/>.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Lab attributes must be a dictionary; any other atom fails Assign and makes the atom
			// constructor throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Return a copy of this element. If <see cref="Element.Indirect"/> is <see langword="true"/>, a new indirect object is generated. Object hierarchies are not deep copied.
		/// </summary>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		// required entries
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only WhitePoint is required; BlackPoint and Range are optional and are checked only
			// when present.
			entries.AddRange(new string[] { Entries.ColorSpace.WhitePoint });
		}

		// min version
		public override PDFVersion GetEntryVersion(string entry)
		{
			if (base.GetEntryVersion(entry) != PDFVersion.NoVersion)
				return base.GetEntryVersion(entry);

			switch (entry)
			{
				case Entries.ColorSpace.WhitePoint: return PDFVersion.PDF10;
				case Entries.ColorSpace.BlackPoint: return PDFVersion.PDF10;
				// Range is keyed by the annotation entry constant, which must name the same key as
				// the Lab Range entry.
				case Entries.Annot.Range: return PDFVersion.PDF10;
			}

			return PDFVersion.NoVersion;
		}

		/// <summary>
		/// Validates the <see cref="Element"/> and potentially its entire branch by calling the <see cref="Element.Validate(Validation.Validation)"/> to all 
		/// child <see cref="Element"/>s. Errors and exceptions are registered with the <paramref name="validation"/> and the <see cref="ValidationContext"/> is set 
		/// to <paramref name="validation"/> for the duration of the validation. Validation is considered from the version supported by the attached <see cref="Document"/>; 
		/// if these two versions do not agree then an error will be registered.
		/// </summary>
		/// <param name="validation"></param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips validation; the finally block still calls Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				// validate white point
				validation.Start(Entries.ColorSpace.WhitePoint);
				var whitePoint = EntryWhitePoint;

				if (whitePoint == null)
					validation.ReportMissingRequiredEntry();

				if (whitePoint != null)
				{
					var count = whitePoint.Count;
					// A wrong count is reported, but every present value is still checked; for
					// example two values give one count error plus a check on each.
					if (count != 3)
						validation.ReportIncorrectNumberOfEntries(3, count);

					try
					{
						mEntryWhitePoint.ValidationContext = ValidationContext;
						for (var i = 0; i < count; ++i)
						{
							var value = whitePoint[i];
							// White point values must be strictly positive, so a zero component
							// such as [0.95 0 1.09] is reported.
							if (value <= 0)
								validation.ReportIncorrectEntryValue(value.ToString());
						}
					}
					finally
					{
						mEntryWhitePoint.ValidationContext = null;
					}
				}

				// validate black point
				validation.Start(Entries.ColorSpace.BlackPoint);
				var blackPoint = EntryBlackPoint;
				if (blackPoint != null)
				{
					var count = blackPoint.Count;
					if (count != 3)
						validation.ReportIncorrectNumberOfEntries(3, count);

					try
					{
						mEntryBlackPoint.ValidationContext = ValidationContext;
						for (var i = 0; i < count; ++i)
						{
							var value = blackPoint[i];
							// Black point values may be zero but not negative, the default black
							// point being all zero.
							if (value < 0)
								validation.ReportIncorrectEntryValue(value.ToString());
						}
					}
					finally
					{
						mEntryBlackPoint.ValidationContext = null;
					}
				}

				// validate range
				validation.Start(Entries.Annot.Range);
				var range = EntryRange;
				if (range != null)
				{
					var count = range.Count;
					// Range needs four numbers, a minimum and maximum for each of a* and b*; only
					// the count is checked, not the order of the values.
					if (count != 4)
						validation.ReportIncorrectNumberOfEntries(4, count);

					try
					{
						mEntryRange.ValidationContext = ValidationContext;
						for (var i = 0; i < count; ++i)
						{
							var value = range[i];
						}
					}
					finally
					{
						mEntryRange.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				// Exceptions are recorded against this element rather than thrown, so validation
				// continues elsewhere.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entry Properties

		/// <summary>
		/// Gets or sets the object at <see cref="Entries.ColorSpace.WhitePoint"/> in the PDF object as a <see cref="AtomicArrayElement"/> of <see cref="System.Double"/>, or null if not present.
		/// </summary>
		/// <value>Required, An array which must contain the <code>X<sub>n</sub>, Y<sub>n</sub>, Z<sub>n</sub></code> values respectively, which represent a triplet value in the CIE 1976 XA, YA, ZA space, taken from the reference white point.</value>
		/// <remarks>If the element does not exist, an empty <see cref="AtomicArrayElement"/> is created and the parent object is flagged as having been modified.</remarks>
		public IList<double> EntryWhitePoint
		{
			get
			{
				if (mEntryWhitePoint == null)
					mEntryWhitePoint = GetAtomicArrayElement<double>(Entries.ColorSpace.WhitePoint, false, AtomicTypes.Numbers);

				return mEntryWhitePoint;
			}
			set
			{
				// The current cache is passed in, so assigning a list can reuse or replace the
				// existing wrapper before the field is updated.
				mEntryWhitePoint = SetAtomicArrayElement<double>(Entries.ColorSpace.WhitePoint, AtomicTypes.Numbers, mEntryWhitePoint, value);
			}
		}

		/// <summary>
		/// Gets or sets the object at <see cref="Entries.ColorSpace.BlackPoint"/> in the PDF object as a <see cref="AtomicArrayElement"/> of <see cref="System.Double"/>, or null if not present.
		/// </summary>
		/// <value>Array of three numbers, <code>X<sub>B</sub>, Y<sub>B</sub>, Z<sub>B</sub></code>, respectively, specifying the colour value in the CIE 1976 XA, YA, ZA colour space of the black point. Default Value: <list type="bullets">
		/// <item>Index 1: <see cref="Constants.LabDefaultBlackPointXA"/></item>
		/// <item>Index 2: <see cref="Constants.LabDefaultBlackPointYA"/></item>
		/// <item>Index 3: <see cref="Constants.LabDefaultBlackPointZA"/></item>
		/// </list></value>
		/// <remarks>If the element does not exist, an empty <see cref="AtomicArrayElement"/> is created and the parent object is flagged as having been modified.</remarks>
		public IList<double> EntryBlackPoint
		{
			get
			{
				if (mEntryBlackPoint == null)
					mEntryBlackPoint = GetAtomicArrayElement<double>(Entries.ColorSpace.BlackPoint, false, AtomicTypes.Numbers);

				return mEntryBlackPoint;
			}
			set
			{
				mEntryBlackPoint = SetAtomicArrayElement<double>(Entries.ColorSpace.BlackPoint, AtomicTypes.Numbers, mEntryBlackPoint, value);
			}
		}

		/// <summary>
		/// Gets or sets the object at <see cref="Entries.Annot.Range"/> in the PDF object as a <see cref="AtomicArrayElement"/> of <see cref="System.Double"/>, or null if not present.
		/// </summary>
		/// <value>Array of four numbers, <code>amin, amax, bmin, bmax</code>, respectively, specifying the range of valid values for the <code>a*</code> and <code>b*</code> components of CIE 1976 colours in this space.</value>
		public IList<double> EntryRange
		{
			get
			{
				if (mEntryRange == null)
					mEntryRange = GetAtomicArrayElement<double>(Entries.Annot.Range, false, AtomicTypes.Numbers);

				return mEntryRange;
			}
			set
			{
				mEntryRange = SetAtomicArrayElement<double>(Entries.Annot.Range, AtomicTypes.Numbers, mEntryRange, value);
			}
		}

		#endregion

		#region Cache Methods

		/// <summary>
		/// Clear cached <see cref="Element"/> objects, assignments will be refreshed from <see cref="Element.Atom"/> if required.
		/// </summary>
		public override void ClearCache()
		{
			// All three array caches are cleared so the next read rebuilds them from the
			// dictionary.
			base.ClearCache();

			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
			mEntryRange = null;
		}
		#endregion
	}
}
