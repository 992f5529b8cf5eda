using System.Collections.Generic;
using System.Reflection;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>Describes a region of a page and provides various kinds of information about it.</summary>
	public class ViewportElement : Element
	{
		#region Constructor/Destructor

		/// <summary>Initializes a new instance of ViewportElement.</summary>
		public ViewportElement()
		{
		}

		/// <summary>Initializes a new instance of ViewportElement.</summary>
		/// <param name="atom">Atom to assign.</param>
		/// <param name="host">Host this element belongs to.</param>
		public ViewportElement(Atom atom, IndirectObject host)
		: this()
		{
			// Throws when the atom cannot be assigned, including when it is not a dictionary.
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.ToString() + Res.InvalidAssignment);
			}
		}

		/// <summary>Initializes a new instance of ViewportElement.</summary>
		/// <param name="obj">Indirect object to assign to this Element.</param>
		public ViewportElement(IndirectObject obj)
		: this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.ToString() + Res.InvalidAssignment);
			}
		}

		/// <summary>Initializes a new instance of ViewportElement.</summary>
		/// <param name="relation">Related element to create this one from.</param>
		/// <param name="options">Creation options.</param>
		public ViewportElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The viewport dictionary is created in the related element's host document.
			Create(relation.Host);
		}
		#endregion

		#region Element overrides

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// BBox is the only entry this class adds to the required list; validation reports it
			// missing below.
			entries.AddRange(new[]
			   {
					PdfKeys.BBox,
				});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) return result;
			//core
			switch (entry)
			{
				case PdfKeys.Type:
				case PdfKeys.BBox:
				case PdfKeys.Name:
				case PdfKeys.Measure:
					result = PDFVersion.PDF10;
					break;
				case PdfKeys.PtData:
					// PtData needs an extension level of 1.7 rather than base 1.0 like the other
					// keys.
					result = PDFVersion.PDF17Extension3;
					break;
			}
			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				#region Basics
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				#endregion

				#region <Type>;
				validation.Start(PdfKeys.Type);
				var type = EntryType;
				// Type may be omitted; when present it must be Viewport.
				if (type != PdfValues.ViewportType
					&& type != null)
				{
					validation.ReportIncorrectEntryValue(type);
				}
				#endregion

				#region <BBox>;
				validation.Start(PdfKeys.BBox);
				var bbox = EntryBBox;
				// The two tests are separate: a missing BBox is reported, a present one is
				// validated on its own.
				if (bbox == null) validation.ReportMissingRequiredEntry();
				if (bbox != null) bbox.Validate(validation);
				#endregion

				#region <Name>;
				validation.Start(PdfKeys.Name);
				var name = EntryName;
				#endregion

				#region <Measure>;
				validation.Start(PdfKeys.Measure);
				var measure = EntryMeasure;
				if (measure != null) measure.Validate(validation);
				#endregion

				#region <PtData>;
				validation.Start(PdfKeys.PtData);
				var ptdata = EntryPtData;
				if (ptdata != null) ptdata.Validate(validation);
				#endregion
			}
			catch (System.Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries

		#region <Type>;
		/// <summary>Must be Viewport.</summary>
		public string EntryType
		{
			get
			{
				return GetName(PdfKeys.Type);
			}
			set
			{
				SetName(PdfKeys.Type, value);
			}
		}
		#endregion

		#region <BBox>;
		/// <summary>A required rectangle, in default user space units, that sets the boundaries of the region the viewport will describe.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox = null;
		public RectangleElement EntryBBox
		{
			get
			{
				// Cached on first read; ClearCache resets BBox, Measure and PtData together.
				if (mEntryBBox == null) mEntryBBox = GetElement<RectangleElement>(PdfKeys.BBox, false, null);
				return mEntryBBox;
			}
			set
			{
				mEntryBBox = SetElement<RectangleElement>(PdfKeys.BBox, false, null, value);
			}
		}
		#endregion

		#region <Name>;
		/// <summary>A text string label for the viewport.</summary>
		public string EntryName
		{
			get
			{
				return GetString(PdfKeys.Name);
			}
			set
			{
				SetString(PdfKeys.Name, value);
			}
		}
		#endregion

		#region <Measure>;
		/// <summary>A measure dictionary that specifies the scale and units that apply to the contents of the viewport.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure = null;
		public MeasureElement EntryMeasure
		{
			get
			{
				// A factory is passed so the measure dictionary can come back as a matching
				// MeasureElement subtype.
				if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>(PdfKeys.Measure, false, ElementFactories.MeasureElementFactory);
				return mEntryMeasure;
			}
			set
			{
				mEntryMeasure = SetElement<MeasureElement>(PdfKeys.Measure, false, ElementFactories.MeasureElementFactory, value);
			}
		}
		#endregion

		#region <PtData>;
		/// <summary>
		/// A geographic data dictionary containing georeferenced point data. These data describe the spatial coordinates of a set of points that define a polygon or polyline occurring within the BBox of the feature.
		/// The data supports describing a general planar coordinate system such as the Universal Transverse Mercator (UTM) coordinate system or the NAD27 datum state plane coordinates system, which have cartographic measurements specified in U.S. Survey Feet.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PointDataElement mEntryPtData = null;
		public PointDataElement EntryPtData
		{
			get
			{
				if (mEntryPtData == null) mEntryPtData = GetElement<PointDataElement>(PdfKeys.PtData, false, null);
				return mEntryPtData;
			}
			set
			{
				mEntryPtData = SetElement<PointDataElement>(PdfKeys.PtData, false, null, value);
			}
		}
		#endregion

		#endregion

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryBBox = null;
			mEntryMeasure = null;
			mEntryPtData = null;
		}
	}
}
