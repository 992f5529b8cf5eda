using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// The CalGrayColorSpaceAttributesElement element class.
	/// </summary>
	public class CalGrayColorSpaceAttributesElement : Element
	{
		/// <summary>
		/// This field holds the EntryWhitePoint in its atomic state.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWhitePoint;

		/// <summary>
		/// This field holds the EntryBlackPoint in its atomic state.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBlackPoint;

		/// <summary>
		/// Initializes a new instance of the CalGrayColorSpaceAttributesElement class.
		/// </summary>
		public CalGrayColorSpaceAttributesElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the CalGrayColorSpaceAttributesElement class from an Atom.
		/// </summary>
		/// <param name="atom">The source Atom.</param>
		/// <param name="host">The document the CalGrayColorSpaceAttributesElement will be created on.</param>
		public CalGrayColorSpaceAttributesElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails if the base class rejects the atom or the atom is not a dictionary. The
			// constructor throws rather than leave a half-bound element.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Incompatible Atom.");
			}
		}

		/// <summary>
		/// Initializes a new CalGrayColorSpaceAttributesElement from the Object's Atom.
		/// </summary>
		/// <param name="obj">The Object to derive the CalGrayColorSpaceAttributesElement from.</param>
		public CalGrayColorSpaceAttributesElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Incompatible Object.");
			}
		}

		/// <summary>
		/// Initializes a new instance of the CalGrayColorSpaceAttributesElement class.
		/// </summary>
		/// <param name="relation">The Element to be related to.</param>
		/// <param name="options">The CreationOptions to apply when a new 
		/// element needs to be created when accessing writable attributes.</param>
		public CalGrayColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
			 : this()
		{
			// Under CreationOptions.Default, Indirect keeps whatever the parameterless constructor
			// set. Only an explicit Indirect or Direct option overrides it.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// Indirect must be settled before Create so that the new object is made direct or
			// indirect as requested.
			Create(relation.Host);
		}

		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The attributes of a calibrated gray space form a dictionary, so a successful base
			// assignment is not enough on its own.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc/>
		public override object Clone() => Clone<CalGrayColorSpaceAttributesElement>(this, Indirect);

		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base entries are added first. WhitePoint is then appended as the only entry this
			// dictionary requires.
			base.GetRequiredEntries(entries);
			entries.AddRange(new[]
			{
				"WhitePoint",
			});
		}

		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero version from the base class takes precedence. The switch only covers
			// entries the base does not know, and any other entry returns 0.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
			{
				return version;
			}

			switch (entry)
			{
				case "WhitePoint":
					version = PDFVersion.PDF10;
					break;

				case "BlackPoint":
					version = PDFVersion.PDF10;
					break;

				case "Gamma":
					version = PDFVersion.PDF10;
					break;
			}

			return version;
		}

		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the method returns early. The finally block still
				// runs, so Finish is called either way.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// The context is set for the rest of the checks and cleared in finally, even when
				// a check throws.
				ValidationContext = validation;

				//WhitePoint
				validation.Start("WhitePoint");
				IList<double> mandatoryEntryWhitePoint = EntryWhitePoint;
				// These are two separate tests rather than an if/else. A missing entry is reported
				// once and the count and value checks are skipped.
				if (mandatoryEntryWhitePoint == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (mandatoryEntryWhitePoint != null)
				{
					var count = mandatoryEntryWhitePoint.Count;
					// A wrong count is reported, but the values that are present are still
					// checked. For example, [1 0] gives one count report and one value report for
					// the 0.
					if (count != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, count);
					}
					try
					{
						// The array wrapper reports through the same context while its items are
						// read. The finally block detaches it so that later reads outside
						// validation report nothing.
						mEntryWhitePoint.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							double e = mandatoryEntryWhitePoint[n];
							// White point values must be strictly positive, so 0 is reported. The
							// black point check below allows 0.
							if (e <= 0)
							{
								validation.ReportIncorrectEntryValue(e.ToString());
							}
						}
					}
					finally
					{
						mEntryWhitePoint.ValidationContext = null;
					}
				}

				//BlackPoint
				validation.Start("BlackPoint");
				IList<double> optionalEntryBlackPoint = EntryBlackPoint;
				if (optionalEntryBlackPoint != null)
				{
					var count = optionalEntryBlackPoint.Count;
					if (count != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, count);
					}
					try
					{
						mEntryBlackPoint.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							double e = optionalEntryBlackPoint[n];
							// Black point values may be zero but not negative. This matches the
							// [0, 0, 0] default.
							if (e < 0)
							{
								validation.ReportIncorrectEntryValue(e.ToString());
							}
						}
					}
					finally
					{
						mEntryBlackPoint.ValidationContext = null;
					}
				}

				validation.Start("Gamma");
				double? optionalEntryGamma = EntryGamma;
				// Gamma must be positive when present. 0 or -1 is reported and 2.2 passes. A
				// missing Gamma is not checked.
				if (optionalEntryGamma <= 0 && optionalEntryGamma != null)
				{
					validation.ReportIncorrectEntryValue(optionalEntryGamma.ToString());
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
		/// [Required] Gets or sets an array of three numbers specifying the tristimulus value, in the CIE 1931 XYZ space, of the diffuse white point; 
		/// the numbers must be positive.
		/// </summary>
		public IList<double> EntryWhitePoint
		{
			get
			{
				// The array wrapper is read once and cached. ClearCache drops it so the next
				// access rereads the dictionary.
				if (mEntryWhitePoint == null)
				{
					mEntryWhitePoint = GetAtomicArrayElement<double>("WhitePoint", false, AtomicTypes.Numbers);
				}
				return mEntryWhitePoint;
			}
			set
			{
				// The wrapper returned by the setter replaces the cached one, so the cache stays
				// in step with the dictionary.
				mEntryWhitePoint = SetAtomicArrayElement("WhitePoint", AtomicTypes.Numbers, mEntryWhitePoint, value);
			}
		}

		/// <summary>
		/// [Optional] Gets or sets an array of three numbers specifying the tristimulus value, in the CIE 1931 XYZ space, of the black point.
		/// The default value is [0, 0, 0].
		/// </summary>
		public IList<double> EntryBlackPoint
		{
			get
			{
				if (mEntryBlackPoint == null)
				{
					mEntryBlackPoint = GetAtomicArrayElement<double>("BlackPoint", false, AtomicTypes.Numbers);
				}
				return mEntryBlackPoint;
			}
			set
			{
				mEntryBlackPoint = SetAtomicArrayElement("BlackPoint", AtomicTypes.Numbers, mEntryBlackPoint, value);
			}
		}

		/// <summary>
		/// [Optional] Gets or sets a number G defining the role of the single parameter of this color space. This number must be positive.
		/// The default value is 1.
		/// </summary>
		public double? EntryGamma
		{
			get
			{
				// Gamma is a single number and is not cached. It is read from the dictionary on
				// every access.
				return GetReal("Gamma");
			}
			set
			{
				SetReal("Gamma", value);
			}
		}

		/// <summary>
		/// Clears any cached atomic data forcing it to be read again when requested.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// Only the array wrappers are cached, so only they need resetting.
			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
		}
	}

	/// <summary>
	/// The CalGrayColorSpaceElement element class.
	/// </summary>
	public class CalGrayColorSpaceElement : ColorSpaceElement
	{
		/// <summary>
		/// Initializes a new instance of the CalGrayColorSpaceElement class.
		/// </summary>
		public CalGrayColorSpaceElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the CalGrayColorSpaceElement class from an Atom.
		/// </summary>
		/// <param name="atom">The source Atom.</param>
		/// <param name="host">The document the CalGrayColorSpaceElement will be created on.</param>
		public CalGrayColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Incompatible Atom.");
			}
		}

		/// <summary>
		/// Initializes a new CalGrayColorSpaceElement from the Object's Atom.
		/// </summary>
		/// <param name="obj">The Object to derive the CalGrayColorSpaceElement from.</param>
		public CalGrayColorSpaceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Incompatible Object.");
			}
		}

		/// <summary>
		/// Initializes a new instance of the CalGrayColorSpaceElement class.
		/// </summary>
		/// <param name="relation">The Element to be related to.</param>
		/// <param name="options">The CreationOptions to apply when a new 
		/// element needs to be created when accessing writable attributes.</param>
		public CalGrayColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			 : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
			{
				return version;
			}
			// Every entry the base class does not version is reported as needing PDF 1.1.
			return PDFVersion.PDF11;
		}

		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				//Attributes
				validation.Start("Attributes");
				// The attributes dictionary is required. When it is present, its own Validate
				// checks its entries in turn.
				var mandatoryEntryAttributes = EntryAttributes;
				if (mandatoryEntryAttributes == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (mandatoryEntryAttributes != null)
				{
					mandatoryEntryAttributes.Validate(validation);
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
		/// [Required] Gets or sets the Attributes of the color space.
		/// </summary>
		public CalGrayColorSpaceAttributesElement EntryAttributes
		{
			get 
			{
				// The attributes live at index 1 of the colour space array, after the family name
				// at index 0.
				return GetElement<CalGrayColorSpaceAttributesElement>(1, false, null); 
			}
			set
			{
				SetElement<CalGrayColorSpaceAttributesElement>(1, false, null, value);
			}
		}
	}
}
