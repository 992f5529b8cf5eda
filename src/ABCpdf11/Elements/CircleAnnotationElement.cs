using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{

	/// <summary>
	/// A circle annotation displays an ellipse on the page. When opened, it displays a pop-up window containing the text of the associated note. The fill color, if any, is treated as an interior color. If the length of /RD in the annotation corresponds to an actual border width, the interior color fills the area between the edge of the annotation rectangle and the ellipse drawn using the border color. Otherwise the interior color fills the whole annotation rectangle and the border color is superimposed.
	/// </summary>
	public partial class CircleAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Each cached sub-element is built on first read and cleared by ClearCache, so code should
		/// go through the properties, not these fields.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS = null;
		
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC = null;
		
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BorderEffectElement mEntryBE = null;
		
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRD = null;

		/// <summary>
		/// Default indirect
		/// </summary>
		public CircleAnnotationElement() 
		{
			// Circle annotations default to indirect; the relation constructor changes this only
			// when Direct is passed.
			Indirect = true;
		}
		
		/// <summary>
		/// Constructs a element based on an existing Atom
		/// </summary>
		/// <param name='atom'>The atom</param>
		/// <param name='host'>The Element's host</param>
		public CircleAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Constructs an element based on an existing IndirectObject
		/// </summary>
		/// <param name='obj'>The IndirectObject</param>
		public CircleAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Constructs an element within the relation
		/// </summary>
		/// <param name='relation'>An element that delineates the scope of the new element</param>
		/// <param name='options'>How to create the new element</param>
		public CircleAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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

#pragma warning disable CS1591
		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The subtype entry is required on top of what the base markup annotation already
			// lists.
			entries.AddRange(New<string>(am.bkh(-420772616)));
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.NotSet)
			{
				return retVal;
			}
			// Versions follow the property notes: border style 1.0, interior colour 1.4, border
			// effect and RD 1.5, intent 1.6.
			if (entry == am.bkh(-420772616)
				|| entry == am.bkh(-420745682))
			{
				retVal = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420745689))
			{
				retVal = PDFVersion.PDF14;
			}
			else if (entry == am.bkh(-420745700)
				|| entry == am.bkh(-420746514))
			{
				retVal = PDFVersion.PDF15;
			}
			else if (entry == am.bkh(-420746532))
			{
				retVal = PDFVersion.PDF16;
			}
			return retVal;
		}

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
				validation.Start(am.bkh(-420772616));
				string entrySubtype = this.EntrySubtype;
				// A missing subtype is reported as a missing required entry, and a wrong subtype
				// as an incorrect value.
				if (entrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				else if (entrySubtype != am.bkh(-420745707))
				{
					validation.ReportIncorrectEntryValue(entrySubtype);
				}
				validation.Start(am.bkh(-420745682));
				BorderStyleElement entryBS = this.EntryBS;
				if (entryBS != null)
				{
					entryBS.Validate(validation);
				}
				validation.Start(am.bkh(-420745689));
				IList<double> entryIC = this.EntryIC;
				if (entryIC != null)
				{
					int len_entryIC = entryIC.Count;
					try
					{
						mEntryIC.ValidationContext = ValidationContext;
						for (int i = 0; i < len_entryIC; i++)
						{
							double obj_entryIC = entryIC[i];
							// Each colour component must lie in 0 to 1 inclusive; values outside
							// are reported but validation continues, and an empty array gives no
							// report.
							if (obj_entryIC < 0.0)
							{
								validation.ReportIncorrectEntryValue(System.Convert.ToString(obj_entryIC));
							}
							if (obj_entryIC > 1.0)
							{
								validation.ReportIncorrectEntryValue(System.Convert.ToString(obj_entryIC));
							}
						}
					}
					finally
					{
						mEntryIC.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420745700));
				BorderEffectElement entryBE = this.EntryBE;
				if (entryBE != null)
				{
					entryBE.Validate(validation);
				}
				validation.Start(am.bkh(-420746514));
				// Validation is handed to the rectangle element itself; the inset rule in the
				// property note is not checked here.
				RectangleElement entryRD = this.EntryRD;
				if (entryRD != null)
				{
					entryRD.Validate(validation);
				}
				validation.Start(am.bkh(-420746532));
				// Read only for its type; any intent name is accepted.
				string entryIT = this.EntryIT;
			}
			catch (Exception exception1)
			{
				validation.ReportException(this, exception1);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
#pragma warning restore CS1591

		/// <summary>
		///  (Optional) The annotation's border style dictionary
		/// </summary>
		public BorderStyleElement EntryBS
		{
			get
			{
				if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(am.bkh(-420745682), false, null);
				return mEntryBS;
			}
			set
			{
				mEntryBS = SetElement<BorderStyleElement>(am.bkh(-420745682), false, null, value);
			}
		}
		
		/// <summary>
		///  (Optional; PDF 1.4) Interior color that is used to fill the annotation's ellipse, or no color for transparent fill
		/// </summary>
		public IList<double> EntryIC
		{
			get
			{
				// Interior colour is an array of numbers; when it is absent the getter gives null
				// rather than an empty list.
				if (mEntryIC == null) mEntryIC = GetAtomicArrayElement<double>(am.bkh(-420745689), false, AtomicTypes.Numbers);
				return mEntryIC;
			}
			set
			{
				mEntryIC = SetAtomicArrayElement<double>(am.bkh(-420745689), AtomicTypes.Numbers, mEntryIC, value);
			}
		}
		
		/// <summary>
		///  (Optional; PDF 1.5) An annotation border effect dictionary
		/// </summary>
		public BorderEffectElement EntryBE
		{
			get
			{
				if (mEntryBE == null) mEntryBE = GetElement<BorderEffectElement>(am.bkh(-420745700), false, null);
				return mEntryBE;
			}
			set
			{
				mEntryBE = SetElement<BorderEffectElement>(am.bkh(-420745700), false, null, value);
			}
		}
		
		/// <summary>
		///  (Optional; PDF 1.5) A set of numbers that shall describe the numeric differences between the outer and inner bounding boxes of the Circle annotation. The numbers shall be in the order [ left top right bottom ]. The interior of the annotation shall be reduced from the bounding rectangle by these values. The differences should be large enough to accommodate the line width which is centered on the outer bounding rectangle.
		/// </summary>
		public RectangleElement EntryRD
		{
			get
			{
				if (mEntryRD == null) mEntryRD = GetElement<RectangleElement>(am.bkh(-420746514), false, null);
				return mEntryRD;
			}
			set
			{
				mEntryRD = SetElement<RectangleElement>(am.bkh(-420746514), false, null, value);
			}
		}
		
		/// <summary>
		///  (Optional; PDF 1.6) The name of an annotation intent
		/// </summary>
		public string EntryIT
		{
			get
			{
				return GetName(am.bkh(-420746532));
			}
			set
			{
				SetName(am.bkh(-420746532), value);
			}
		}

		/// <summary>
		/// Discards any cached data, releasing memory...
		/// </summary>
		public override void ClearCache()
		{
			// Dropping the cached sub-elements makes the next read rebuild them from the
			// dictionary.
			base.ClearCache();
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryRD = null;
		}
	}
}
