using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents the dictionary that defines the attributes of a calibrated gray color space. Use
	/// this element with <see cref="CalGrayColorSpaceElement"/>.
	/// </summary>
	public class CalGrayColorSpaceAttributesElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalGrayColorSpaceAttributesElement" /> class.
		/// </summary>
		public CalGrayColorSpaceAttributesElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalGrayColorSpaceAttributesElement" /> class with <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <exception cref="System.ArgumentException">Element atom is incompatible</exception>
		public CalGrayColorSpaceAttributesElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails when the atom is not a dictionary, so a wrong atom never yields a
			// half-bound element.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Element atom is incompatible");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalGrayColorSpaceAttributesElement" /> class with <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <exception cref="System.ArgumentException">Element atom is incompatible</exception>
		public CalGrayColorSpaceAttributesElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Element atom is incompatible");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalGrayColorSpaceAttributesElement" /> class without <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="relation">Indirect object for default Host and Doc.</param>
		/// <param name="options">The direct/indirect options.</param>
		/// <event cref="Element.Create" />
		public CalGrayColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only Indirect and Direct override the flag; Default leaves whatever the
			// parameterless constructor set before Create runs.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			// Create uses the relation's host, so the new dictionary belongs to the same document
			// as the relation.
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
			// The base assignment runs first; the dictionary check then rejects arrays, names and
			// other atoms even when the base accepted them.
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
		/// WhitePoint is the only entry added here; BlackPoint and Gamma are optional and stay out
		/// of this list.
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
			// A version reported by the base class wins, so these cases only apply to entries the
			// base does not know.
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
			}

			// Unknown entries fall through with the default version, which callers can read as
			// "not recognised".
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
				// When Start declines, the early return still passes through the finally block, so
				// Finish is called and the context is cleared.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);

				// The context is set only after the base validation so that the base runs without
				// this element's context.
				ValidationContext = validation;

				validation.Start("WhitePoint");
				var entryWhitePoint = EntryWhitePoint;
				if (entryWhitePoint == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				else
				{
					// A wrong count is reported but the loop still checks every element that is
					// present, so a two-element array gets both values checked.
					var siz = entryWhitePoint.Count;
					if (siz != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, siz);
					}
					try
					{
						// The cached array element gets the context only for the loop; the finally
						// block clears it even if an indexer throws.
						mEntryWhitePoint.ValidationContext = ValidationContext;
						for (var i = 0; i < siz; ++i)
						{
							var val = entryWhitePoint[i];
							// White point values must be strictly positive; zero is reported as
							// well as negatives.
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
				// A missing Gamma gives null, and a null comparison is false, so an absent Gamma
				// is not reported; zero and negatives are.
				if (entryGamma <= 0)
				{
					validation.ReportIncorrectEntryValue(entryGamma.ToString());
				}
			}
			catch (Exception ex)
			{
				// Any exception is recorded against this element instead of propagating, so
				// validation of other elements continues.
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
				// The array wrapper is cached after the first read; ClearCache must drop it when
				// the underlying atom changes.
				if (mEntryWhitePoint == null)
				{
					mEntryWhitePoint = GetAtomicArrayElement<double>("WhitePoint", false, AtomicTypes.Numbers);
				}
				return mEntryWhitePoint;
			}
			set
			{
				// The setter stores the wrapper returned by SetAtomicArrayElement, keeping the
				// cache in step with the dictionary.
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

		/// <summary>
		/// Gets or sets a number G specifying the gamma value for the gray (A) component of the color space.
		/// G must be positive and is generally greater than or equal to 1.
		/// </summary>
		/// <value>The gamma value (PDF 1.0; optional).</value>
		public double? EntryGamma
		{
			get
			{
				return GetReal("Gamma");
			}
			set
			{
				SetReal("Gamma", value);
			}
		}

		/// <summary>
		/// Clears the element cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Cached array wrappers are dropped so the next read binds to the current dictionary.
			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
		}
	}
}
