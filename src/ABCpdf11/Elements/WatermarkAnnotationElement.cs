using System;
using System.Collections.Generic;
using System.Reflection;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>Watermark annotations are always fixed size and printed at a fixed location and may be used for such purposes as placing company logos, page numbers, a confidential or "draft" stamp on a printed page.</summary>
	/// <remarks>Watermark annotations are always fixed size and printed at a fixed location and may be used for such purposes as placing company logos, page numbers, a confidential or "draft" stamp on a printed page.</remarks>
	public class WatermarkAnnotationElement : AnnotationElement
	{
		#region Constructor/Destructor

		/// <summary>Initializes a new instance of WatermarkAnnotationElement.</summary>
		public WatermarkAnnotationElement()
		{
			// Watermark annotations default to an indirect object; only CreationOptions.Direct
			// makes one direct.
			Indirect = true;
		}

		/// <summary>Initializes a new instance of WatermarkAnnotationElement.</summary>
		/// <param name="atom">Atom to assign.</param>
		/// <param name="host">Host this element belongs to.</param>
		public WatermarkAnnotationElement(Atom atom, IndirectObject host)
		: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.ToString() + Res.InvalidAssignment);
			}
		}

		/// <summary>Initializes a new instance of WatermarkAnnotationElement.</summary>
		/// <param name="obj">Indirect object to assign to this Element.</param>
		public WatermarkAnnotationElement(IndirectObject obj)
		: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.ToString() + Res.InvalidAssignment);
			}
		}

		/// <summary>Initializes a new instance of WatermarkAnnotationElement.</summary>
		/// <param name="relation">Related element to create this one from.</param>
		/// <param name="options">Creation options.</param>
		public WatermarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		#region Element overrides

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is added to whatever the annotation base class already requires.
			entries.AddRange(new[]
			   {
					PdfKeys.Subtype,
				});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) return result;
			//core
			switch (entry)
			{
				case PdfKeys.Subtype:
				case PdfKeys.FixedPrint:
					result = PDFVersion.PDF10;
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

				#region <Subtype>;
				validation.Start(PdfKeys.Subtype);
				var subtype = EntrySubtype;
				// A missing Subtype is reported as missing and skips the value check, so it is
				// never reported twice.
				if (subtype == null) validation.ReportMissingRequiredEntry();
				// Any present Subtype other than Watermark is reported as an incorrect value.
				if (subtype != PdfValues.Watermark
					&& subtype != null)
				{
					validation.ReportIncorrectEntryValue(subtype);
				}
				#endregion

				#region <FixedPrint>;
				validation.Start(PdfKeys.FixedPrint);
				var fixedprint = EntryFixedPrint;
				// FixedPrint is optional; its own entries are checked only when it is present.
				if (fixedprint != null) fixedprint.Validate(validation);
				#endregion
			}
			catch (Exception ex)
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

		#region <FixedPrint>;
		/// <summary>A dictionary containing entries describing the fixed print properties of the annotation.</summary>
		/// <remarks>Optional since PDF 1.0.</remarks>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FixedPrintElement mEntryFixedPrint = null;
		public FixedPrintElement EntryFixedPrint
		{
			get
			{
				// Cached on first read; ClearCache clears it.
				if (mEntryFixedPrint == null) mEntryFixedPrint = GetElement<FixedPrintElement>(PdfKeys.FixedPrint, false, null);
				return mEntryFixedPrint;
			}
			set
			{
				mEntryFixedPrint = SetElement<FixedPrintElement>(PdfKeys.FixedPrint, false, null, value);
			}
		}
		#endregion

		#endregion

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryFixedPrint = null;
		}

	}
}
