using System;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Wrapper element for ImageObject.
	/// </summary>
	public class ImageXObjectElement : XObjectElement
	{
		#region Construction methods.

		/// <summary>
		/// Initializes a new instance of ImageXObjectElement.
		/// </summary>
		public ImageXObjectElement()
		{
			// An image object is created indirect unless the relation constructor's options
			// override it; Default leaves this setting in place.
			Indirect = true;
		}
		/// <summary>
		/// Initializes a new instance of ImageXObjectElement.
		/// <para>
		/// The constructor provided to initialise an element directly from an
		/// atom. This allows a direct resolution of indirected objects.
		/// </para>
		/// </summary>
		/// <param name="atom">Atom to initialise from.</param>
		/// <param name="host">Host which owns the dictionary atom from which this element was derived.</param>
		/// <exception cref="System.ArgumentException">Occurs if the element cannot be initialized from type.</exception>
		public ImageXObjectElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false when the atom cannot back this element type, so a failed
			// binding surfaces as an exception rather than a half-initialised wrapper.
			if (!this.Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// Initializes a new instance of ImageXObjectElement
		/// <para>
		/// The constructor provided to initialise an element directly from an indirect object.
		/// </para>
		/// </summary>
		/// <param name="obj">Object to initialise from.</param>
		/// <exception cref="System.ArgumentException">Occurs if the element cannot be initialized from type.</exception>
		public ImageXObjectElement(IndirectObject obj)
			: this()
		{
			if (!this.Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Initializes a new instance of ImageXObjectElement.
		/// <para>
		/// The constructor provided to initialise an element that can be inserted into a given relation
		/// object. Ultimately, either direct or indirect, all elements must be bound to an indirect
		/// object hook. This hook is provided here by the relation.
		/// </para>
		/// </summary>
		/// <param name="relation">Relation to bind to.</param>
		/// <param name="options">Optional creation options for element.</param>
		/// <exception cref="System.ArgumentException">Occurs if the element cannot be initialized from relational binding.</exception>
		public ImageXObjectElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only the explicit Indirect and Direct options change the flag; any other option
			// keeps the indirect default set by the parameterless constructor.
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;

			// Create runs after the Indirect flag is settled, so the new object is bound to the
			// relation's host in the chosen form.
			this.Create(relation.Host);
		}
		/// <summary>
		/// Create a copy of the element.
		/// </summary>
		/// <returns>Clone of the element.</returns>
		public override object Clone()
		{
			// Cloning passes the current Indirect flag so the copy keeps the same direct or
			// indirect form as the source.
			return (ImageXObjectElement)Clone((ImageXObjectElement)this, Indirect);
		}
		#endregion

		#region Validation

		/// <summary>
		/// Gets the required entries in dictionary.
		/// </summary>
		/// <param name="entries">List of entries to populate.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These keys are the entries reported as required for this element, added after those
			// of the base class.
			entries.AddRange(new string[] { am.bkh(-420772616), am.bkh(-420763248), am.bkh(-420763252), am.bkh(-420759576), am.bkh(-420763143), am.bkh(-420762931), am.bkh(-420795098), am.bkh(-420805212), am.bkh(-420743809) });
		}

		/// <summary>
		/// Gets the PDF version of a specific required or optional entry.
		/// </summary>
		/// <param name="entry">Name of entry.</param>
		/// <returns>PDF version that entry complies to.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// A non-zero base result wins, so entries shared with the base keep the base version
			// and only keys unknown to it fall through to this table.
			if (result != 0)
				return result;
			// Keys not matched here return zero, the value that tells a derived class or caller
			// the entry is unknown at this level.
			if (entry == am.bkh(-420772616)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420763248)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420763252)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420759576)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420763143)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420795116)) result = PDFVersion.PDF11;
			else if (entry == am.bkh(-420762915)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420762931)) result = PDFVersion.PDF13;
			else if (entry == am.bkh(-420795135)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420795037)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420795022)) result = PDFVersion.PDF13;
			else if (entry == am.bkh(-420763084)) result = PDFVersion.PDF14;
			else if (entry == am.bkh(-420795098)) result = PDFVersion.PDF15;
			else if (entry == am.bkh(-420805212)) result = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == am.bkh(-420743809)) result = PDFVersion.PDF13;
			else if (entry == am.bkh(-420805436)) result = PDFVersion.PDF13;
			else if (entry == am.bkh(-420795699)) result = PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
			else if (entry == am.bkh(-420746297)) result = PDFVersion.PDF14;
			else if (entry == am.bkh(-420743704)) result = PDFVersion.PDF15;
			else if (entry == am.bkh(-420795654)) result = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420790374)) result = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420763107)) result = PDFVersion.PDF14;
			return result;
		}

		/// <summary>
		/// Identifies issues with an element's structure.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false when this element should not be validated now, and the
				// finally block still calls Finish to balance it.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				// ValidationContext is set only for the duration of this call so that array and
				// child lookups below can report against it; finally clears it.
				ValidationContext = validation;

				validation.Start(am.bkh(-420772616)); 
				string __EntrySubtype = this.EntrySubtype; 
				if (__EntrySubtype == null) 
					validation.ReportMissingRequiredEntry();

				else if (__EntrySubtype != am.bkh(-420743785))
					validation.ReportIncorrectEntryValue(__EntrySubtype);

				validation.Start(am.bkh(-420763248)); 
				int? __EntryWidth = this.EntryWidth; 
				if (__EntryWidth == null) 
					validation.ReportMissingRequiredEntry();

				validation.Start(am.bkh(-420763252));
				int? __EntryHeight = this.EntryHeight; 
				if (__EntryHeight == null) 
					validation.ReportMissingRequiredEntry();

				validation.Start(am.bkh(-420759576)); 
				ColorSpaceElement __EntryColorSpace = this.EntryColorSpace; 
				if (__EntryColorSpace != null) 
					__EntryColorSpace.Validate(validation);

				validation.Start(am.bkh(-420795116));
				string __EntryIntent = this.EntryIntent;
				// A missing Intent is allowed; any present value outside the four accepted names
				// is reported.
				if (__EntryIntent != am.bkh(-420794967) && __EntryIntent != am.bkh(-420794988) && __EntryIntent != am.bkh(-420743654) && __EntryIntent != am.bkh(-420794893) && __EntryIntent != null) 
					validation.ReportIncorrectEntryValue(__EntryIntent);

				validation.Start(am.bkh(-420762915));
				bool? __EntryImageMask = this.EntryImageMask;

				validation.Start(am.bkh(-420762931));
				Element __EntryMask = this.EntryMask;
				// Reading each number forces every item through the array's conversion, so a
				// non-numeric item can be reported while the entry is current.
				if (__EntryMask is AtomicArrayElement<double>)
				{
					var __EntryMask_ = (IList<double>)__EntryMask;
					if (__EntryMask_ != null)
						for (int i = 0, iend = __EntryMask_.Count; i < iend; i++)
						{
							var v = __EntryMask_[i];
						}
				}
				// Mask may be a colour key array or an image; either form is an Element and is
				// validated through its own Validate.
				if (__EntryMask is Element) __EntryMask.Validate(validation);

				validation.Start(am.bkh(-420795135));
				IList<double> __EntryDecode = this.EntryDecode;
				if (__EntryDecode != null)
				{
					var n = __EntryDecode.Count;

					try
					{
						// The array reports conversion problems to this context only while the
						// reads run; finally detaches it even if a read throws.
						mEntryDecode.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++)
						{
							var v = __EntryDecode[i];
						}
					}
					finally
					{
						mEntryDecode.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420795037));
				bool? __EntryInterpolate = this.EntryInterpolate;

				validation.Start(am.bkh(-420795022));
				ArrayElement<AlternateImageElement> __EntryAlternates = this.EntryAlternates;

				if (__EntryAlternates != null)
				{
					var n = __EntryAlternates.Count;
					try
					{
						mEntryAlternates.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++)
						{
							AlternateImageElement v = __EntryAlternates[i]; if (v != null) v.Validate(validation);
						}
					}
					finally
					{
						mEntryAlternates.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420763084));
				ImageXObjectElement __EntrySMask = this.EntrySMask;
				if (__EntrySMask != null)
				{
					// SMask is reported when it is held directly rather than as an indirect
					// reference.
					if (__EntrySMask.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();

					__EntrySMask.Validate(validation);
				}

				validation.Start(am.bkh(-420795098));
				int? __EntrySMaskInData = this.EntrySMaskInData;

				validation.Start(am.bkh(-420805212));
				string __EntryName = this.EntryName;

				validation.Start(am.bkh(-420743809));
				int? __EntryStructParent = this.EntryStructParent;

				validation.Start(am.bkh(-420805436));
				string __EntryID = this.EntryID;

				validation.Start(am.bkh(-420795699));
				OpiVersionElement __EntryOPI = this.EntryOPI;
				if (__EntryOPI != null) __EntryOPI.Validate(validation);

				validation.Start(am.bkh(-420746297));
				MetadataStreamElement __EntryMetadata = this.EntryMetadata;
				if (__EntryMetadata != null)
				{
					// Metadata is likewise reported when it is not an indirect object.
					if (__EntryMetadata.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();

					__EntryMetadata.Validate(validation);
				}

				validation.Start(am.bkh(-420743704));
				Element __EntryOC = this.EntryOC;
				if (__EntryOC is Element) __EntryOC.Validate(validation);

				validation.Start(am.bkh(-420795654));
				MeasureElement __EntryMeasure = this.EntryMeasure;
				if (__EntryMeasure != null) __EntryMeasure.Validate(validation);

				validation.Start(am.bkh(-420790374));
				PointDataElement __EntryPtData = this.EntryPtData;
				if (__EntryPtData != null) __EntryPtData.Validate(validation);

				validation.Start(am.bkh(-420763107));
				IList<double> __EntryMatte = this.EntryMatte;
				if (__EntryMatte != null)
				{
					var n = __EntryMatte.Count;
					try
					{
						mEntryMatte.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++)
						{
							var v = __EntryMatte[i];
						}
					}
					finally
					{
						mEntryMatte.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420763143));
				int? __EntryBitsPerComponent = this.EntryBitsPerComponent;
				// The stream's compression decides which BitsPerComponent values are acceptable
				// below; this cast assumes the stream element wraps a StreamObject.
				CompressionType __compression = (this.StreamElement.Object as StreamObject).Compression;

				// BitsPerComponent may be absent only when ImageMask is true or the data is JPX
				// encoded.
				if (__EntryBitsPerComponent == null && __EntryImageMask != true && __compression != CompressionType.Jpx)
					validation.ReportMissingRequiredEntry();

				// CCITT and JBIG2 data must use one bit per component; for other compressions
				// ImageMask set to true also requires one bit.
				switch (__compression)
				{
					case CompressionType.Ccitt:
					case CompressionType.Jbig2:
						if (__EntryBitsPerComponent != 1 && !(__EntryBitsPerComponent == null && __EntryImageMask == true))
							validation.ReportIncorrectEntryValue(__EntryBitsPerComponent.GetValueOrDefault().ToString());
						break;
					default:
						if (__EntryImageMask == true)
							if (__EntryBitsPerComponent != null && __EntryBitsPerComponent != 1)
								validation.ReportIncorrectEntryValue(__EntryBitsPerComponent.GetValueOrDefault().ToString());
						break;
				}

				// Run length and JPEG data must use eight bits per component; this check runs in
				// addition to the switch above.
				if (__compression == CompressionType.RunLength || __compression == CompressionType.Jpeg)
					if (__EntryBitsPerComponent != 8)
						validation.ReportIncorrectEntryValue(__EntryBitsPerComponent.GetValueOrDefault().ToString());
			}
			catch (Exception ex)
			{
				// Any exception while reading entries is recorded as a validation issue instead of
				// escaping the call.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Clearing the context before Finish keeps later property reads from reporting
				// into a finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Attribute Schema

		/// <summary>
		/// Access wrapped PDF object's /Subtype value (type=required).
		/// <para>
		///  Required for PDF 1.0 and onwards.
		///  Defines the major format and version of the element..
		/// </para>
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName(am.bkh(-420772616)); }
			set { SetName(am.bkh(-420772616), value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /Width value (type=required).
		/// <para>
		///  Required for PDF 1.0 and onwards.
		///  Width of image in pixels.
		/// </para>
		/// </summary>
		public int? EntryWidth
		{
			get { return GetNum(am.bkh(-420763248)); }
			set { SetNum(am.bkh(-420763248), value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /Height value (type=required).
		/// <para>
		///  Required for PDF 1.0 and onwards.
		///  Height of image in pixels.
		/// </para>
		/// </summary>
		public int? EntryHeight
		{
			get { return GetNum(am.bkh(-420763252)); }
			set { SetNum(am.bkh(-420763252), value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /ColorSpace value (type=required).
		/// <para>
		///  Required for PDF 1.0 and onwards.
		///  (Required for images, except those that use the JPXDecode filter;
		///  not allowed for image masks) The color space in which image samples are specified. 
		///  This may be any type of color space except Pattern.
		/// </para>
		/// </summary>
		public ColorSpaceElement EntryColorSpace
		{
			get
			{
				// The resolved element is cached; ClearCache must be called when the underlying
				// dictionary changes outside these setters.
				if (mEntryColorSpace == null)
					mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set { mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory, value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /BitsPerComponent value (type=required).
		/// <para>
		///  Required for PDF 1.0 and onwards.
		///  (Required except for image masks and images that use the JPXDecode filter)
		///  The number of bits used to represent each color component.
		/// </para>
		/// </summary>
		public int? EntryBitsPerComponent
		{
			get { return GetNum(am.bkh(-420763143)); }
			set { SetNum(am.bkh(-420763143), value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /Intent value (type=optional).
		/// <para>
		///  Optional for PDF 1.1 and onwards.
		///  (Optional) The intent of the color space for this image. Valid values are:
		/// </para>
		/// </summary>
		public string EntryIntent
		{
			get { return GetName(am.bkh(-420795116)); }
			set { SetName(am.bkh(-420795116), value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /ImageMask value (type=optional).
		/// <para>
		///  Optional for PDF 1.0 and onwards.
		///  (Optional) A flag indicating whether the image is to be treated as an
		///  image mask; see "Explicit Masking," below. If this flag is true,
		///  BitsPerComponent must be 1 and Mask must be absent.
		/// </para>
		/// </summary>
		public bool? EntryImageMask
		{
			get { return GetBool(am.bkh(-420762915)); }
			set { SetBool(am.bkh(-420762915), value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /Mask value (type=optional).
		/// <para>
		///  Optional for PDF 1.3 and onwards.
		///  (Optional; PDF 1.3; not allowed for image masks) An image XObject defining an explicit
		///  mask to be applied to this image, or an array specifying a range of colors to be applied
		///  to it as a color key mask (see “Masked Images” on page 316 for further discussion). 
		///  If Mask is an array, the numbers in the array apply to the image's color space;
		///  for example, in an RGB color space, the array must contain
		///  two numbers per component. If ImageMask is true, the array must consist of two
		///  numbers that are valid colors in the image's color space; if ImageMask is false, 
		///  the array length should be twice the number of color components required to specify a
		///  color in the color space. For examples, see "Color Key Masking," below. 
		///  If this entry is present, Mask must be absent.
		/// </para>
		/// </summary>
		public Element EntryMask
		{
			get
			{
				if (mEntryMask == null)
				{
					// The raw entry is resolved first so that an indirect reference to an array is
					// still read as a colour key array.
					Atom atom = DictAtom[am.bkh(-420762931)];
					Atom resolved = Host.Resolve(atom);

					if (resolved != null)
					{
						// An array becomes a numeric array element; anything else is read as an
						// image object, which must be held indirectly.
						if (resolved is ArrayAtom)
							mEntryMask = GetAtomicArrayElement<Double>(am.bkh(-420762931), false, AtomicTypes.Numbers);
						else
							mEntryMask = GetElement<ImageXObjectElement>(am.bkh(-420762931), true, null);
					}
				}
				return mEntryMask;
			}
			set
			{
				// The setter picks the storage form from the runtime type; an unrecognised element
				// falls to auto-detection and null removes the entry.
				if (value is AtomicArrayElement<Double>)
					mEntryMask = SetAtomicArrayElement<Double>(am.bkh(-420762931), AtomicTypes.Numbers, value as AtomicArrayElement<Double>, value as IList<Double>);
				else if (value is ImageXObjectElement)
					mEntryMask = SetElement<ImageXObjectElement>(am.bkh(-420762931), true, null, value as ImageXObjectElement);
				else if (value != null)
					mEntryMask = SetElement<Element>(am.bkh(-420762931), true, ElementFactories.AutodetectFactory, value);
				else
					mEntryMask = SetElement<Element>(am.bkh(-420762931), false, null, (Element)null);
			}
		}

		/// <summary>
		/// Access wrapped PDF object's /Decode value (type=optional).
		/// <para>
		///  Optional for PDF 1.0 and onwards.
		///  (Optional) An array of numbers describing how to map image samples
		///  into the range of values appropriate for the image's color space. 
		///  If ImageMask is true, the array must be either [0 1] or [1 0]; 
		///  otherwise, its length must be twice the number of color components
		///  required by ColorSpace.
		/// </para>
		/// </summary>
		public IList<double> EntryDecode
		{
			get
			{
				if (mEntryDecode == null)
					mEntryDecode = GetAtomicArrayElement<Double>(am.bkh(-420795135), false, AtomicTypes.Numbers);
				return mEntryDecode;
			}
			// The current cached array is passed in so an existing array element can be reused
			// rather than replaced.
			set { mEntryDecode = SetAtomicArrayElement<Double>(am.bkh(-420795135), AtomicTypes.Numbers, mEntryDecode, value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /Interpolate value (type=optional).
		/// <para>
		///  Optional for PDF 1.0 and onwards.
		///  (Optional) A flag indicating whether image interpolation should be
		///  performed by a PDF consumer. If absent, the viewer should
		///  follow the conventions that are set forth in the original
		///  PostScript level 2 definition and white paper. If true,
		///  the viewer should always interpolate the image; if false,
		///  never interpolate it.
		/// </para>
		/// </summary>
		public bool? EntryInterpolate
		{
			get { return GetBool(am.bkh(-420795037)); }
			set { SetBool(am.bkh(-420795037), value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /Alternates value (type=optional).
		/// <para>
		///  Optional for PDF 1.3 and onwards.
		///  (Optional; PDF 1.3) An array of alternate image dictionaries for this image 
		///  (see "Alternate Images")
		/// </para>
		/// </summary>
		public ArrayElement<AlternateImageElement> EntryAlternates
		{
			get
			{
				if (mEntryAlternates == null)
					mEntryAlternates = GetArrayElement<AlternateImageElement>(am.bkh(-420795022), false, false, false, null);
				return mEntryAlternates;
			}
			set { mEntryAlternates = SetArrayElement<AlternateImageElement>(am.bkh(-420795022), false, false, false, null, value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /SMask value (type=optional).
		/// <para>
		///  Optional for PDF 1.4 and onwards.
		///  (Optional; PDF 1.4) A subsidiary image XObject defining a soft-mask image (see "Soft Masks")
		///  to be used as a source of mask shape or mask opacity values in the transparent imaging model.
		///  The alpha source parameter in the graphics state (see "Alpha Source")
		///  determines whether the mask values are interpreted as shape or opacity.
		///  If present, this entry overrides the current soft mask in the graphics state, as well as
		///  any conventional image mask (as with the Mask entry described above) 
		///  or color key mask specified by Mask.
		///  Note: SMask and Mask are mutually exclusive - an image XObject can have only one or the other, or neither, but not both.
		/// </para>
		/// </summary>
		public ImageXObjectElement EntrySMask
		{
			get
			{
				if (mEntrySMask == null)
					mEntrySMask = GetElement<ImageXObjectElement>(am.bkh(-420763084), true, null);
				return mEntrySMask;
			}
			set { mEntrySMask = SetElement<ImageXObjectElement>(am.bkh(-420763084), true, null, value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /SMaskInData value (type=optional).
		/// <para>
		///  Optional for PDF 1.5 and onwards.
		///  (Optional; PDF 1.5) A code specifying how soft-mask information encoded with image
		///  samples should be used:
		///  0 If present, encoded soft-mask image information should be ignored.
		///  1 The image's data stream includes encoded soft-mask values. An application can
		///  create a soft-mask image from the information to be used as a source of
		///  mask shape or mask opacity in the transparency imaging model.
		///  2 The image's data stream includes color channels that have been preblended
		///  with a background; the image data also includes an opacity channel. An
		///  application can create a soft-mask image with a Matte entry from the
		///  opacity channel information to be used as a source of mask shape or mask
		///  opacity in the transparency model.
		/// </para>
		/// </summary>
		public int? EntrySMaskInData
		{
			get { return GetNum(am.bkh(-420795098)); }
			set { SetNum(am.bkh(-420795098), value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /Name value (type=optional).
		/// <para>
		///  Deprecated for PDF 2.0.
		///  (PDF 1.0 to PDF 1.3 only; Required in PDF 1.0; deprecated in PDF 2.0)
		///  The name by which this image XObject is referenced in the XObject subdictionary of
		///  the current resource dictionary
		/// </para>
		/// </summary>
		public string EntryName
		{
			get { return GetName(am.bkh(-420805212)); }
			set { SetName(am.bkh(-420805212), value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /StructParent value (type=optional).
		/// <para>
		///  Optional for PDF 1.3 and onwards.
		///  (PDF 1.3; must be an indirect reference) The integer key of this image's entry
		///  in the structural parent tree (see "Finding Structure Elements from Content Items" on page 865)
		/// </para>
		/// </summary>
		public int? EntryStructParent
		{
			get { return GetNum(am.bkh(-420743809)); }
			set { SetNum(am.bkh(-420743809), value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /ID value (type=optional).
		/// <para>
		///  Optional for PDF 1.3 and onwards.
		///  (PDF 1.3; must be an indirect reference) The digital identifier of this image's parent
		///  Web Capture content set (see "Object Attributes" on page 871).
		/// </para>
		/// </summary>
		public string EntryID
		{
			get { return GetString(am.bkh(-420805436)); }
			set { SetString(am.bkh(-420805436), value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /OPI value (type=optional).
		/// <para>
		///  Optional for PDF 1.2 and onwards.
		///  Version of OPI.
		/// </para>
		/// </summary>
		public OpiVersionElement EntryOPI
		{
			get
			{
				if (mEntryOPI == null)
					mEntryOPI = GetElement<OpiVersionElement>(am.bkh(-420795699), false, null);
				return mEntryOPI;
			}
			set { mEntryOPI = SetElement<OpiVersionElement>(am.bkh(-420795699), false, null, value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /OC value (type=optional).
		/// <para>
		///  Optional for PDF 1.5 and onwards.
		///  (PDF 1.5; not allowed for image masks) An optional content group or optional content
		///  membership dictionary (see “Optional Content” on page 376) specifying the optional content properties for the image.
		/// </para>
		/// </summary>
		public Element EntryOC
		{
			get
			{
				if (mEntryOC == null)
				{
					Atom atom = DictAtom[am.bkh(-420743704)];
					// Resolving first lets an indirect reference be inspected for its type name
					// before choosing the wrapper.
					Atom resolved = Host.Resolve(atom);

					if (resolved != null)
					{
						// A dictionary whose type name matches the group type is wrapped as a
						// content group; every other value is treated as a membership dictionary.
						if (resolved is DictAtom && ((DictAtom)resolved)[am.bkh(-420760090)] is NameAtom && ((NameAtom)((DictAtom)resolved)[am.bkh(-420760090)]).Text == am.bkh(-420743206))
							mEntryOC = GetElement<OptionalContentGroupElement>(am.bkh(-420743704), false, null);
						else
							mEntryOC = GetElement<OptionalContentMembershipElement>(am.bkh(-420743704), false, null);
					}
				}
				return mEntryOC;
			}
			set
			{
				// As with Mask, the setter chooses the wrapper from the runtime type and null
				// removes the entry.
				if (value is OptionalContentGroupElement)
					mEntryOC = SetElement<OptionalContentGroupElement>(am.bkh(-420743704), false, null, value as OptionalContentGroupElement);
				else if (value is OptionalContentMembershipElement)
					mEntryOC = SetElement<OptionalContentMembershipElement>(am.bkh(-420743704), false, null, value as OptionalContentMembershipElement);
				else if (value != null)
					mEntryOC = SetElement<Element>(am.bkh(-420743704), false, ElementFactories.AutodetectFactory, value);
				else
					mEntryOC = SetElement<Element>(am.bkh(-420743704), false, null, (Element)null);
			}
		}

		/// <summary>
		/// Access wrapped PDF object's /Measure value (type=optional).
		/// <para>
		///  Optional for PDF 1.7 (Extension level 3) and onwards.
		///  (Optional, ISO 32000) A measure dictionary that specifies
		///  the scale ratio, units, and origin of the coordinate space of the image
		///  (see “Measure Dictionaries”)
		/// </para>
		/// </summary>
		public MeasureElement EntryMeasure
		{
			get
			{
				if (mEntryMeasure == null)
					mEntryMeasure = GetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory);
				return mEntryMeasure;
			}
			set { mEntryMeasure = SetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory, value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /PtData value (type=optional).
		/// <para>
		///  Optional for PDF 1.7 (Extension level 3) and onwards.
		///  (Optional; ISO 32000) A rectangle dictionary that specifies geospatial
		///  points within the image that correspond to pixel locations
		///  (see “Measure Dictionaries”)
		/// </para>
		/// </summary>
		public PointDataElement EntryPtData
		{
			get
			{
				if (mEntryPtData == null)
					mEntryPtData = GetElement<PointDataElement>(am.bkh(-420790374), false, null);
				return mEntryPtData;
			}
			set { mEntryPtData = SetElement<PointDataElement>(am.bkh(-420790374), false, null, value); }
		}

		/// <summary>
		/// Access wrapped PDF object's /Matte value (type=optional).
		/// <para>
		///  Optional for PDF 1.4 and onwards.
		///  (Optional; PDF 1.4) An array of component values specifying the colour of
		///  the matte Background against which the image was precombined
		///  (see “Mattes” )
		/// </para>
		/// </summary>
		public IList<double> EntryMatte
		{
			get
			{
				if (mEntryMatte == null)
					mEntryMatte = GetAtomicArrayElement<Double>(am.bkh(-420763107), false, AtomicTypes.Numbers);
				return mEntryMatte;
			}
			set { mEntryMatte = SetAtomicArrayElement<Double>(am.bkh(-420763107), AtomicTypes.Numbers, mEntryMatte, value); }
		}

		#endregion
		#region Attribute Binding

		/// <summary>
		/// Cached wrappers for entries read through these properties; each stays valid until
		/// ClearCache resets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ColorSpaceElement mEntryColorSpace;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryMask;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryDecode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<AlternateImageElement> mEntryAlternates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ImageXObjectElement mEntrySMask;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OpiVersionElement mEntryOPI;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryOC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MeasureElement mEntryMeasure;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PointDataElement mEntryPtData;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryMatte;

		/// <summary>
		/// Clears any cached element attributes.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// Every cached field must be reset here, otherwise a later read returns a wrapper for
			// stale data.
			mEntryColorSpace = null;
			mEntryMask = null;
			mEntryDecode = null;
			mEntryAlternates = null;
			mEntrySMask = null;
			mEntryOPI = null;
			mEntryOC = null;
			mEntryMeasure = null;
			mEntryPtData = null;
			mEntryMatte = null;
		}
		#endregion
	}
}
