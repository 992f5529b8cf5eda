using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// The CalRGBColorSpaceAttributesElement element class.
	/// </summary>
	public class CalRGBColorSpaceAttributesElement : Element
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
		/// This field holds the EntryGamma in its atomic state.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryGamma;

		/// <summary>
		/// This field holds the EntryMatrix in its atomic state.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;

		/// <summary>
		/// Initializes a new instance of the CalRGBColorSpaceAttributesElement class.
		/// </summary>
		public CalRGBColorSpaceAttributesElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the CalRGBColorSpaceAttributesElement class from an Atom.
		/// </summary>
		/// <param name="atom">The source Atom.</param>
		/// <param name="host">The document the CalRGBColorSpaceAttributesElement will be created on.</param>
		public CalRGBColorSpaceAttributesElement(Atom atom, IndirectObject host)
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
		/// Initializes a new CalRGBColorSpaceAttributesElement from the Object's Atom.
		/// </summary>
		/// <param name="obj">The Object to derive the CalRGBColorSpaceAttributesElement from.</param>
		public CalRGBColorSpaceAttributesElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Incompatible Object.");
			}
		}

		/// <summary>
		/// Initializes a new instance of the CalRGBColorSpaceAttributesElement class.
		/// </summary>
		/// <param name="relation">The Element to be related to.</param>
		/// <param name="options">The CreationOptions to apply when a new 
		/// element needs to be created when accessing writable attributes.</param>
		public CalRGBColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			// The attributes of a calibrated RGB space form a dictionary, so a successful base
			// assignment is not enough on its own.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc/>
		public override object Clone() => Clone<CalRGBColorSpaceAttributesElement>(this, Indirect);

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// WhitePoint is the only required entry. BlackPoint, Gamma and Matrix may be absent.
			entries.AddRange(new[]
			{
				"WhitePoint",
			});
		}

		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero version from the base class takes precedence. Entries outside the switch
			// return 0.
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

				case "Matrix":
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
				// When Start returns false, the method returns early. Finish is still called in
				// the finally block.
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
				// These are two separate tests rather than an if/else. A missing white point is
				// reported once and its count and value checks are skipped.
				if (mandatoryEntryWhitePoint == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (mandatoryEntryWhitePoint != null)
				{
					var count = mandatoryEntryWhitePoint.Count;
					// A wrong count is reported, but the values that are present are still
					// checked.
					if (count != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, count);
					}
					try
					{
						// The array wrapper reports through the same context while its items are
						// read. The finally block detaches it afterwards.
						mEntryWhitePoint.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							double e = mandatoryEntryWhitePoint[n];
							// White point values must be strictly positive, so 0 is reported.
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
							// Black point values may be zero but not negative, in line with the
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

				//Gamma
				validation.Start("Gamma");
				IList<double> optionalEntryGamma = EntryGamma;
				if (optionalEntryGamma != null)
				{
					var count = optionalEntryGamma.Count;
					// Gamma is an array with one value per component, red, green and blue, so it
					// must hold exactly 3 numbers.
					if (count != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, count);
					}
					try
					{
						mEntryGamma.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							double e = optionalEntryGamma[n];
						}
					}
					finally
					{
						mEntryGamma.ValidationContext = null;
					}
				}

				//Matrix
				validation.Start("Matrix");
				IList<double> optionalEntryMatrix = EntryMatrix;
				if (optionalEntryMatrix != null)
				{
					var count = optionalEntryMatrix.Count;
					// Matrix must hold nine numbers, three for each of the three components, as in
					// the identity default [1 0 0 0 1 0 0 0 1].
					if (count != 9)
					{
						validation.ReportIncorrectNumberOfEntries(9, count);
					}
					try
					{
						mEntryMatrix.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							double e = optionalEntryMatrix[n];
						}
					}
					finally
					{
						mEntryMatrix.ValidationContext = null;
					}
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
				// Each array wrapper is read once and cached. ClearCache drops it so the next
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
		/// [Optional] Gets or sets an array of three numbers [GA GB GC] specifying the gamma for the red, green, and blue components of the color space.
		/// The default value is [1 1 1].
		/// </summary>
		public IList<double> EntryGamma
		{
			get
			{
				if (mEntryGamma == null)
				{
					mEntryGamma = GetAtomicArrayElement<double>("Gamma", false, AtomicTypes.Numbers);
				}
				return mEntryGamma;
			}
			set
			{
				mEntryGamma = SetAtomicArrayElement("Gamma", AtomicTypes.Numbers, mEntryGamma, value);
			}
		}

		/// <summary>
		/// [Optional] Gets or sets an array of nine numbers specifying the linear interpretation of the decoded red, green, and blue components.
		/// The default value is [1 0 0 0 1 0 0 0 1].
		/// </summary>
		public IList<double> EntryMatrix
		{
			get
			{
				if (mEntryMatrix == null)
				{
					mEntryMatrix = GetAtomicArrayElement<double>("Matrix", false, AtomicTypes.Numbers);
				}
				return mEntryMatrix;
			}
			set
			{
				mEntryMatrix = SetAtomicArrayElement("Matrix", AtomicTypes.Numbers, mEntryMatrix, value);
			}
		}

		/// <summary>
		/// Clears any cached atomic data forcing it to be read again when requested.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// All four arrays are cached, so all four must be reset. Otherwise a stale wrapper
			// would outlive a reread.
			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
			mEntryGamma = null;
			mEntryMatrix = null;
		}
	}

	/// <summary>
	/// The CalRGBColorSpaceElement element class.
	/// </summary>
	public class CalRGBColorSpaceElement : ColorSpaceElement
	{
		/// <summary>
		/// Initializes a new instance of the CalRGBColorSpaceElement class.
		/// </summary>
		public CalRGBColorSpaceElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the CalRGBColorSpaceElement class from an Atom.
		/// </summary>
		/// <param name="atom">The source Atom.</param>
		/// <param name="host">The document the CalRGBColorSpaceElement will be created on.</param>
		public CalRGBColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Incompatible Atom.");
			}
		}

		/// <summary>
		/// Initializes a new CalRGBColorSpaceElement from the Object's Atom.
		/// </summary>
		/// <param name="obj">The Object to derive the CalRGBColorSpaceElement from.</param>
		public CalRGBColorSpaceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Incompatible Object.");
			}
		}

		/// <summary>
		/// Initializes a new instance of the CalRGBColorSpaceElement class.
		/// </summary>
		/// <param name="relation">The Element to be related to.</param>
		/// <param name="options">The CreationOptions to apply when a new 
		/// element needs to be created when accessing writable attributes.</param>
		public CalRGBColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			// Every entry the base class does not version is reported as needing PDF 1.0.
			return PDFVersion.PDF10;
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
		public CalRGBColorSpaceAttributesElement EntryAttributes
		{
			get 
			{
				// The attributes live at index 1 of the colour space array, after the family name
				// at index 0.
				return GetElement<CalRGBColorSpaceAttributesElement>(1, false, null); 
			}
			set
			{
				SetElement<CalRGBColorSpaceAttributesElement>(1, false, null, value);
			}
		}
	}
}
