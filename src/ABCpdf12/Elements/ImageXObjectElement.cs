/*
 * Wraps a PDF image XObject dictionary so its entries can be read, written and checked. Plain
 * number, name and boolean entries go straight to the dictionary on every access. Nested objects
 * and arrays are wrapped on first read and kept in protected fields until ClearCache drops them.
 * Validate walks the entries in a fixed order and passes the same Validation to nested elements,
 * so their findings join this object's report. It ends by checking BitsPerComponent against
 * ImageMask and the stream's compression, while GetRequiredEntries and GetEntryVersion extend the
 * base lists with this dictionary's keys and their PDF versions.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	
	public class ImageXObjectElement : XObjectElement
	{
		/// <summary>
		/// Every image starts out as an indirect object. The other constructors chain here, so they
		/// keep that setting unless CreationOptions.Direct changes it.
		/// </summary>
		public ImageXObjectElement() : base()
		{
			Indirect = true;
		}
		
		/// <summary>
		/// Throws ArgumentException when Assign returns false, so no instance is returned for an
		/// atom it cannot bind to host.
		/// </summary>
		public ImageXObjectElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		
		public ImageXObjectElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		
		/// <summary>
		/// Creates a new image in the same host as relation. CreationOptions.Default keeps the
		/// indirect setting from the parameterless constructor, and a null relation fails on
		/// relation.Host with NullReferenceException.
		/// </summary>
		public ImageXObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) {Indirect = true;}
			if (options == CreationOptions.Direct) {Indirect = false;}
			Create(relation.Host);
		}
		/// <summary>
		/// The copy keeps this instance's current Indirect setting.
		/// </summary>
		public override object Clone() { return Clone<ImageXObjectElement>(this, Indirect); }
		
		#region Entry Information
		
		#region General Info
		
		/// <summary>
		/// Appends this type's keys after the base keys; AddRange does not skip names that are
		/// already in the list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				"Subtype",
				"Width",
				"Height",
				"ColorSpace",
				"BitsPerComponent",
				"Mask",
				"SMaskInData",
				"Name",
				"StructParent",
			});
		}
		
		/// <summary>
		/// A version known to the base class wins. Otherwise each image key maps to its listed
		/// PDFVersion, with PDF20Deprecated ORed in for Name and OPI. A key in neither list returns
		/// the base's Undefined.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var res = base.GetEntryVersion(entry);
			if (res != PDFVersion.Undefined) { return res; }
			switch (entry)
			{
				case "Subtype": return PDFVersion.PDF10;
				case "Width": return PDFVersion.PDF10;
				case "Height": return PDFVersion.PDF10;
				case "ColorSpace": return PDFVersion.PDF10;
				case "BitsPerComponent": return PDFVersion.PDF10;
				case "Intent": return PDFVersion.PDF11;
				case "ImageMask": return PDFVersion.PDF10;
				case "Mask": return PDFVersion.PDF13;
				case "Decode": return PDFVersion.PDF10;
				case "Interpolate": return PDFVersion.PDF10;
				case "Alternates": return PDFVersion.PDF13;
				case "SMask": return PDFVersion.PDF14;
				case "SMaskInData": return PDFVersion.PDF15;
				case "Name": return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case "StructParent": return PDFVersion.PDF13;
				case "ID": return PDFVersion.PDF13;
				case "OPI": return PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
				case "Metadata": return PDFVersion.PDF14;
				case "OC": return PDFVersion.PDF15;
				case "Measure": return PDFVersion.PDF17Extension3;
				case "PtData": return PDFVersion.PDF17Extension3;
				case "Matte": return PDFVersion.PDF14;
				default: break;
			}
			return res;
		}
		#endregion
		#region Validation
		
		/// <summary>
		/// Each entry is opened with validation.Start before its checks, so the parameterless
		/// Report calls that follow apply to that key. When Start(this) returns false the method
		/// returns at once, but the finally block still runs Finish(this). Any exception thrown
		/// while entries are read is caught and reported against this element instead of escaping.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				
				#region inherited
				base.Validate(validation);
				#endregion
				#region Local
				
				// Nested array wrappers and the SMask and Metadata checks report through this
				// property, so it must be set before any entry is read; finally clears it again.
				ValidationContext = validation;
			validation.Start("Subtype");
				// A missing Subtype is reported here only, because the null case in the switch
				// below prevents a second report as an incorrect value. Example: Subtype Form
				// gives one incorrect-value report that carries Form.
				if (EntrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				switch (EntrySubtype)
				{
					case "Image": case null: break;
					default: validation.ReportIncorrectEntryValue(EntrySubtype); break;
				}
				validation.Start("Width");
				if (EntryWidth == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start("Height");
				if (EntryHeight == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start("ColorSpace");
				var __EntryColorSpace = EntryColorSpace;
				if (__EntryColorSpace != null)
				{
					__EntryColorSpace.Validate(validation);
				}
				validation.Start("Intent");
				// Intent is optional, and only the four rendering-intent names are accepted.
				switch (EntryIntent)
				{
					case "Perceptual": case "RelativeColorimetric": case "Saturation": case "AbsoluteColorimetric": case null: break;
					default: validation.ReportIncorrectEntryValue(EntryIntent); break;
				}
				validation.Start("ImageMask");
				// ImageMask is only read here; the BitsPerComponent checks at the end use it.
				var __EntryImageMask = EntryImageMask;
				validation.Start("Mask");
				var __EntryMask = EntryMask;
				// Mask has two shapes. A numeric array has its items read one by one, so a read
				// that throws reaches the outer catch and is reported. Either shape is then
				// checked by its own Validate.
				if (__EntryMask != null)
				{
					if (__EntryMask.GetType().IsGenericType && __EntryMask.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
					{
						var __EntryMask_iar = __EntryMask as IList<double>;
						if (__EntryMask_iar != null)
						{
							int __EntryMask_iar_Count = __EntryMask_iar.Count;
							for (int __EntryMask_iar_index = 0; __EntryMask_iar_index < __EntryMask_iar_Count; ++__EntryMask_iar_index)
							{
								double __EntryMask_iar_item = __EntryMask_iar[__EntryMask_iar_index];
							}
						}
					}
				}
				if (__EntryMask != null)
				{
					if (__EntryMask != null)
					{
						__EntryMask.Validate(validation);
					}
				}
				validation.Start("Decode");
				var __EntryDecode = EntryDecode;
				if (__EntryDecode != null)
				{
					// Decode items are read while the cached array wrapper is bound to this
					// ValidationContext, and finally unbinds it even if a read throws.
					int __EntryDecode_Count = __EntryDecode.Count;
					try
					{
						mEntryDecode.ValidationContext = ValidationContext;
						for (int __EntryDecode_index = 0; __EntryDecode_index < __EntryDecode_Count; ++__EntryDecode_index)
						{
							double __EntryDecode_item = __EntryDecode[__EntryDecode_index];
						}
					} finally { mEntryDecode.ValidationContext = null; }
				}
				validation.Start("Interpolate");
				var __EntryInterpolate = EntryInterpolate;
				validation.Start("Alternates");
				var __EntryAlternates = EntryAlternates;
				if (__EntryAlternates != null)
				{
					// Each alternate image is validated with the same Validation, and the array
					// wrapper is bound to the context only for this loop.
					int __EntryAlternates_Count = __EntryAlternates.Count;
					try
					{
						mEntryAlternates.ValidationContext = ValidationContext;
						for (int __EntryAlternates_index = 0; __EntryAlternates_index < __EntryAlternates_Count; ++__EntryAlternates_index)
						{
							var __EntryAlternates_item = __EntryAlternates[__EntryAlternates_index];
							if (__EntryAlternates_item != null)
							{
								__EntryAlternates_item.Validate(validation);
							}
						}
					} finally { mEntryAlternates.ValidationContext = null; }
				}
				validation.Start("SMask");
				var __EntrySMask = EntrySMask;
				if (__EntrySMask != null)
				{
					// SMask must be an indirect object, so a wrapper with no Ref is reported; its
					// content is validated either way.
					if (__EntrySMask.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
					__EntrySMask.Validate(validation);
				}
				validation.Start("SMaskInData");
				var __EntrySMaskInData = EntrySMaskInData;
				validation.Start("Name");
				var __EntryName = EntryName;
				validation.Start("StructParent");
				var __EntryStructParent = EntryStructParent;
				validation.Start("ID");
				var __EntryID = EntryID;
				validation.Start("OPI");
				var __EntryOPI = EntryOPI;
				if (__EntryOPI != null)
				{
					__EntryOPI.Validate(validation);
				}
				validation.Start("Metadata");
				var __EntryMetadata = EntryMetadata;
				if (__EntryMetadata != null)
				{
					// Metadata follows the same indirect-object rule as SMask.
					if (__EntryMetadata.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
					__EntryMetadata.Validate(validation);
				}
				validation.Start("OC");
				var __EntryOC = EntryOC;
				if (__EntryOC != null)
				{
					if (__EntryOC != null)
					{
						__EntryOC.Validate(validation);
					}
				}
				validation.Start("Measure");
				var __EntryMeasure = EntryMeasure;
				if (__EntryMeasure != null)
				{
					__EntryMeasure.Validate(validation);
				}
				validation.Start("PtData");
				var __EntryPtData = EntryPtData;
				if (__EntryPtData != null)
				{
					__EntryPtData.Validate(validation);
				}
				validation.Start("Matte");
				var __EntryMatte = EntryMatte;
				if (__EntryMatte != null)
				{
					int __EntryMatte_Count = __EntryMatte.Count;
					try
					{
						// Matte is read under a temporary context, in the same way as Decode.
						mEntryMatte.ValidationContext = ValidationContext;
						for (int __EntryMatte_index = 0; __EntryMatte_index < __EntryMatte_Count; ++__EntryMatte_index)
						{
							double __EntryMatte_item = __EntryMatte[__EntryMatte_index];
						}
					} finally { mEntryMatte.ValidationContext = null; }
				}
				validation.Start("BitsPerComponent");
				var __EntryBitsPerComponent = EntryBitsPerComponent;
				// The compression of the image's own stream decides which BitsPerComponent rules
				// apply below.
				var filter = (StreamElement.Object as StreamObject).Compression;
				// BitsPerComponent may be absent only when ImageMask is true or when the data is
				// JPX. For example, a Flate image with no ImageMask and no BitsPerComponent is reported
				// as missing.
				if (__EntryBitsPerComponent == null && __EntryImageMask != true && filter != CompressionType.Jpx)
				{
					validation.ReportMissingRequiredEntry();
				}
				switch (filter)
				{
					case CompressionType.Ccitt: case CompressionType.Jbig2:
						// CCITT and JBIG2 data must be 1 bit per component, and an absent value
						// passes only when ImageMask is true. Example: Ccitt with BitsPerComponent
						// 8 reports 8. With the value absent and no ImageMask, this reports 0 from
						// GetValueOrDefault, in addition to the missing-entry report above.
						if (__EntryBitsPerComponent != 1 && !(__EntryBitsPerComponent == null && __EntryImageMask == true)) { validation.ReportIncorrectEntryValue(__EntryBitsPerComponent.GetValueOrDefault().ToString()); } break;
					// For other filters, ImageMask set to true also forces 1 bit per component.
					default: if (__EntryImageMask != true) { break; }
						// An absent value passes here because the first check already accepts its
						// absence whenever ImageMask is true; only a value other than 1 is
						// reported.
						if (__EntryBitsPerComponent != null && __EntryBitsPerComponent != 1) { validation.ReportIncorrectEntryValue(__EntryBitsPerComponent.GetValueOrDefault().ToString()); } break;
				}
				// RunLength and DCT data must be 8 bits per component. This check runs after the
				// switch, so one value can be reported twice, for example 1-bit when ImageMask is set
				// together with Jpeg.
				if (filter == CompressionType.RunLength || filter == CompressionType.Jpeg)
				{
					// An absent value is reported here as 0, because GetValueOrDefault turns null
					// into 0.
					if (__EntryBitsPerComponent != 8) { validation.ReportIncorrectEntryValue(__EntryBitsPerComponent.GetValueOrDefault().ToString()); }
				}
				#endregion
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		
		#endregion
		
		#region Entry Element Access
		
		/// <summary>
		/// Cached wrappers for entries that are objects or arrays. Each getter fills its field on
		/// the first read that finds the entry, each setter replaces it with what the Set call
		/// returns, and ClearCache resets all of them to null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMask;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<AlternateImageElement> mEntryAlternates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntrySMask;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OpiVersionElement mEntryOPI;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryOC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PointDataElement mEntryPtData;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatte;

		#region Type

		/// <summary>
		/// Plain name, number and boolean entries have no cache and are read from the dictionary on
		/// every access; Validate treats a null result as a missing entry.
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}
		#endregion
		#region General Info

		public int? EntryWidth
		{
			get { return GetNum("Width"); }
			set { SetNum("Width", value); }
		}
		public int? EntryHeight
		{
			get { return GetNum("Height"); }
			set { SetNum("Height", value); }
		}
		public ColorSpaceElement EntryColorSpace
		{
			// An absent ColorSpace leaves the field null, so later reads retry the lookup instead
			// of caching the absence.
			get { if (mEntryColorSpace == null) { mEntryColorSpace = GetElement<ColorSpaceElement>("ColorSpace", false, ElementFactories.ColorSpaceFactory); } return mEntryColorSpace; }
			set { mEntryColorSpace = SetElement<ColorSpaceElement>("ColorSpace", false, ElementFactories.ColorSpaceFactory, value); }
		}
		public int? EntryBitsPerComponent
		{
			get { return GetNum("BitsPerComponent"); }
			set { SetNum("BitsPerComponent", value); }
		}
		public string EntryIntent
		{
			get { return GetName("Intent"); }
			set { SetName("Intent", value); }
		}
		public bool? EntryImageMask
		{
			get { return GetBool("ImageMask"); }
			set { SetBool("ImageMask", value); }
		}
		/// <summary>
		/// The raw Mask atom is resolved through Host, and the resolved atom picks the wrapper: an
		/// ArrayAtom becomes a numeric AtomicArrayElement&lt;double&gt;, and anything else is
		/// wrapped as an ImageXObjectElement. An absent entry resolves to null and leaves the cache
		/// empty.
		/// </summary>
		public Element EntryMask
		{
			get
			{
				if (mEntryMask == null)
				{
					var atom = DictAtom["Mask"];
					var resolved = Host.Resolve(atom);
					if (resolved != null)
					{
						if (resolved is ArrayAtom)
							mEntryMask = GetAtomicArrayElement<double>("Mask", false, AtomicTypes.Numbers);
						else
							mEntryMask = GetElement<ImageXObjectElement>("Mask", true, null);
					}
				}
				return mEntryMask;
			}
			// Dispatches on the runtime type. A double array is stored as a number array, an image
			// through the image path, any other element through AutodetectFactory, and null
			// through SetElement with no factory; whatever the call returns becomes the new cache.
			set
			{
				if (value is AtomicArrayElement<double>)
				{
					mEntryMask = SetAtomicArrayElement<double>("Mask", AtomicTypes.Numbers, (value as AtomicArrayElement<double>), (IList<double>)value);
				}
				else if (value is ImageXObjectElement)
				{
					mEntryMask = SetElement<ImageXObjectElement>("Mask", true, null, value as ImageXObjectElement);
				}
				else if (value != null)
				{
					mEntryMask = SetElement<Element>("Mask", true, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryMask = SetElement<Element>("Mask", false, null, null);
				}
			}
		}
		public IList<double> EntryDecode
		{
			get { if (mEntryDecode == null) { mEntryDecode = GetAtomicArrayElement<double>("Decode", false, AtomicTypes.Numbers); } return mEntryDecode; }
			// Hands the current cached wrapper to SetAtomicArrayElement together with the new
			// list, then caches the wrapper it returns.
			set { mEntryDecode = SetAtomicArrayElement<double>("Decode", AtomicTypes.Numbers, mEntryDecode, value); }
		}
		public bool? EntryInterpolate
		{
			get { return GetBool("Interpolate"); }
			set { SetBool("Interpolate", value); }
		}
		public ArrayElement<AlternateImageElement> EntryAlternates
		{
			get { if (mEntryAlternates == null) { mEntryAlternates = GetArrayElement<AlternateImageElement>("Alternates", false, false, false, null); } return mEntryAlternates; }
			set { mEntryAlternates = SetArrayElement<AlternateImageElement>("Alternates", false, false, false, null, value); }
		}
		public ImageXObjectElement EntrySMask
		{
			get { if (mEntrySMask == null) { mEntrySMask = GetElement<ImageXObjectElement>("SMask", true, null); } return mEntrySMask; }
			set { mEntrySMask = SetElement<ImageXObjectElement>("SMask", true, null, value); }
		}
		public int? EntrySMaskInData
		{
			get { return GetNum("SMaskInData"); }
			set { SetNum("SMaskInData", value); }
		}
		public string EntryName
		{
			get { return GetName("Name"); }
			set { SetName("Name", value); }
		}
		public int? EntryStructParent
		{
			get { return GetNum("StructParent"); }
			set { SetNum("StructParent", value); }
		}
		public string EntryID
		{
			get { return GetString("ID"); }
			set { SetString("ID", value); }
		}
		public OpiVersionElement EntryOPI
		{
			get { if (mEntryOPI == null) { mEntryOPI = GetElement<OpiVersionElement>("OPI", false, null); } return mEntryOPI; }
			set { mEntryOPI = SetElement<OpiVersionElement>("OPI", false, null, value); }
		}
		/// <summary>
		/// The resolved atom picks the wrapper. A dictionary whose entry under key
		/// am.bkh(-420760090) is a name with text am.bkh(-420743206) becomes an
		/// OptionalContentGroupElement. Any other resolved value, dictionary or not, becomes an
		/// OptionalContentMembershipElement.
		/// </summary>
		public Element EntryOC
		{
			get
			{
				if (mEntryOC == null)
				{
					var atom = DictAtom["OC"];
					var resolved = Host.Resolve(atom);
					if (resolved != null)
					{
						if (resolved is DictAtom && (resolved as DictAtom)[am.bkh(-420760090)] is NameAtom && ((resolved as DictAtom)[am.bkh(-420760090)] as NameAtom).Text == am.bkh(-420743206))
							mEntryOC = GetElement<OptionalContentGroupElement>("OC", false, null);
						else
							mEntryOC = GetElement<OptionalContentMembershipElement>("OC", false, null);
					}
				}
				return mEntryOC;
			}
			// Uses the same runtime-type dispatch as the Mask setter: the two optional-content
			// types are recognised first, and other elements fall back to AutodetectFactory.
			set
			{
				if (value is OptionalContentGroupElement)
				{
					mEntryOC = SetElement<OptionalContentGroupElement>("OC", false, null, value as OptionalContentGroupElement);
				}
				else if (value is OptionalContentMembershipElement)
				{
					mEntryOC = SetElement<OptionalContentMembershipElement>("OC", false, null, value as OptionalContentMembershipElement);
				}
				else if (value != null)
				{
					mEntryOC = SetElement<Element>("OC", false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryOC = SetElement<Element>("OC", false, null, null);
				}
			}
		}
		public MeasureElement EntryMeasure
		{
			get { if (mEntryMeasure == null) { mEntryMeasure = GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory); } return mEntryMeasure; }
			set { mEntryMeasure = SetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory, value); }
		}
		public PointDataElement EntryPtData
		{
			get { if (mEntryPtData == null) { mEntryPtData = GetElement<PointDataElement>("PtData", false, null); } return mEntryPtData; }
			set { mEntryPtData = SetElement<PointDataElement>("PtData", false, null, value); }
		}
		public IList<double> EntryMatte
		{
			get { if (mEntryMatte == null) { mEntryMatte = GetAtomicArrayElement<double>("Matte", false, AtomicTypes.Numbers); } return mEntryMatte; }
			set { mEntryMatte = SetAtomicArrayElement<double>("Matte", AtomicTypes.Numbers, mEntryMatte, value); }
		}
		/// <summary>
		/// Drops every cached wrapper so that the next getter call rebuilds it from the current
		/// dictionary, and stale wrappers are not returned once the dictionary has changed by other
		/// means.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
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
		
		#endregion
	}
}
