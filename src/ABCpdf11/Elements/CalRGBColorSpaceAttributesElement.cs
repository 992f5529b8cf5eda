using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents the dictionary that defines the attributes of a calibrated RGB color space. Use
	/// this element with <see cref="CalRGBColorSpaceElement"/>.
	/// </summary>
	public class CalRGBColorSpaceAttributesElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalRGBColorSpaceAttributesElement" /> class.
		/// </summary>
		public CalRGBColorSpaceAttributesElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalRGBColorSpaceAttributesElement" /> class with <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <exception cref="System.ArgumentException">Element atom is incompatible</exception>
		public CalRGBColorSpaceAttributesElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails when the atom is not a dictionary, so construction never yields a
			// half-bound element.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Element atom is incompatible");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalRGBColorSpaceAttributesElement" /> class with <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <exception cref="System.ArgumentException">Element atom is incompatible</exception>
		public CalRGBColorSpaceAttributesElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Element atom is incompatible");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalRGBColorSpaceAttributesElement" /> class without <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="relation">Indirect object for default Host and Doc.</param>
		/// <param name="options">The direct/indirect options.</param>
		/// <event cref="Element.Create" />
		public CalRGBColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only Indirect and Direct override the flag; Default keeps the constructor's setting.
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

		/// <summary>
		/// Assign element to a new Atom.
		/// </summary>
		/// <param name="atom">The <see cref="Element.Atom"/> to assign to.</param>
		/// <param name="host">The <see cref="Element.Host"/> that contains the atom.</param>
		/// <returns>
		/// <c>true</c> if successful; otherwise, <c>false</c>.
		/// </returns>
		/// <event cref="Element.Bind"/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first; the dictionary check then rejects any other atom
			// kind.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Gets a clone of this element; also clones Indirect status.
		/// </summary>
		/// <returns>
		/// A clone of this element.
		/// </returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		/// <summary>
		/// WhitePoint is the only required entry; BlackPoint, Gamma and Matrix are optional.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[]
			{
				"WhitePoint"
			});
		}

		/// <summary>
		/// Gets the Entry version.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns><see cref="PDFVersion"/>.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A base version wins; the switch only covers entries the base leaves at the default.
			var ver = base.GetEntryVersion(entry);
			if (ver != default(PDFVersion))
			{
				return ver;
			}

			switch (entry)
			{
				case "WhitePoint":
					return PDFVersion.PDF10;
				case "BlackPoint":
					return PDFVersion.PDF10;
				case "Gamma":
					return PDFVersion.PDF10;
				case "Matrix":
					return PDFVersion.PDF10;
			}

			return ver;
		}

		/// <summary>
		/// Validates the specified PDF element.
		/// </summary>
		/// <param name="validation">The instantiated validation object.</param>
		/// <remarks>
		/// Validation occurs for a single element. Validation within an element does not imply the
		/// element is safe against changes to properties or the underlying atom.
		/// </remarks>
		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still runs the finally block, so Finish and the context reset
				// always happen.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start("WhitePoint");
				var entryWhitePoint = EntryWhitePoint;
				if (entryWhitePoint == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				else
				{
					// A wrong count is reported, yet every present value is still checked.
					var siz = entryWhitePoint.Count;
					if (siz != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, siz);
					}
					try
					{
						mEntryWhitePoint.ValidationContext = ValidationContext;
						for (var i = 0; i < siz; ++i)
						{
							var val = entryWhitePoint[i];
							// White point values must be strictly positive; zero is reported too.
							if (val <= 0)
							{
								validation.ReportIncorrectEntryValue(val.ToString());
							}
						}
					}
					finally
					{
						mEntryWhitePoint.ValidationContext = null;
					}
				}

				validation.Start("BlackPoint");
				var entryBlackPoint = EntryBlackPoint;
				if (entryBlackPoint != null)
				{
					var siz = entryBlackPoint.Count;
					if (siz != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, siz);
					}
					try
					{
						mEntryBlackPoint.ValidationContext = ValidationContext;
						for (var i = 0; i < siz; ++i)
						{
							var val = entryBlackPoint[i];
							// Black point values may be zero; only negatives are reported.
							if (val < 0)
							{
								validation.ReportIncorrectEntryValue(val.ToString());
							}
						}
					}
					finally
					{
						mEntryBlackPoint.ValidationContext = null;
					}
				}

				validation.Start("Gamma");
				var entryGamma = EntryGamma;
				// Here Gamma is a three-number array, unlike the single number in the gray
				// attributes, so only its length is checked.
				if (entryGamma != null)
				{
					var siz = entryGamma.Count;
					if (siz != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, siz);
					}
					try
					{
						mEntryGamma.ValidationContext = ValidationContext;
						// Reading each item with the context set lets the indexer raise conversion
						// problems under this entry.
						for (var i = 0; i < siz; ++i)
						{
							var val = entryGamma[i];
						}
					}
					finally
					{
						mEntryGamma.ValidationContext = null;
					}
				}

				validation.Start("Matrix");
				var entryMatrix = EntryMatrix;
				if (entryMatrix != null)
				{
					var siz = entryMatrix.Count;
					// Matrix must hold nine numbers, a 3 by 3 set for the A, B and C components;
					// other lengths are reported.
					if (siz != 9)
					{
						validation.ReportIncorrectNumberOfEntries(9, siz);
					}
					try
					{
						mEntryMatrix.ValidationContext = ValidationContext;
						for (var i = 0; i < siz; ++i)
						{
							var val = entryMatrix[i];
						}
					}
					finally
					{
						mEntryMatrix.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are recorded against this element so that validating the rest of the
				// document can continue.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWhitePoint;
		/// <summary>
		/// Gets or sets the array of three numbers <c>[XW, YW, ZW]</c>
		/// specifying the tristimulus value, in the CIE 1931 XYZ space, of the
		/// diffuse white point. The numbers XW and ZW must be positive, and
		/// YW must be equal to 1.0.
		/// </summary>
		/// <value>The whitepoint array (PDF 1.0; required).</value>
		public IList<double> EntryWhitePoint
		{
			get
			{
				// The wrapper is cached after the first read; ClearCache must drop it when the
				// atom changes.
				if (mEntryWhitePoint == null)
				{
					mEntryWhitePoint = GetAtomicArrayElement<double>("WhitePoint", false, AtomicTypes.Numbers);
				}
				return mEntryWhitePoint;
			}
			set
			{
				mEntryWhitePoint = SetAtomicArrayElement("WhitePoint", AtomicTypes.Numbers, mEntryWhitePoint, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBlackPoint;
		/// <summary>
		/// Gets or sets the array of three numbers <c>[XB, YB, ZB]</c>
		/// specifying the tristimulus value, in the CIE 1931 XYZ space, of the
		/// diffuse black point. All three of the numbers must be non-negative.
		/// </summary>
		/// <value>The blackpoint array (PDF 1.0; optional).</value>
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

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryGamma;
		/// <summary>
		/// Gets or sets an array of three numbers <c>[GR, GG, GB]</c>
		/// specifying the gamma value for the red (A), green (B), and blue (C)
		/// component of the color space. Each of the three gamma values
		/// must be positive and is generally greater than or equal to 1.
		/// </summary>
		/// <value>The gamma array (PDF 1.0; optional).</value>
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

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;
		/// <summary>
		/// Gets or sets an array of nine numbers <c>[XA, YA, ZA, XB, YB, ZB, XC, YC, ZC]</c> specifying
		/// the linear interpretation of the decoded A, B, and C components of the color space with respect
		/// to the final XYZ representation.
		/// </summary>
		/// <value>The matrix array (PDF 1.0; optional).</value>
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
		/// Clears the element cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// All four cached wrappers are dropped so the next reads bind to the current
			// dictionary.
			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
			mEntryGamma = null;
			mEntryMatrix = null;
		}
	}
}
