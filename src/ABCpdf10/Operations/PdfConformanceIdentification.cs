/*
 * Wraps an internal conformance identifier and exposes its part, amendment and conformance strings
 * as settable properties. EffectiveConformance maps those strings onto the PdfConformance enum by
 * comparing them with two fixed strings. FromDoc accepts only PdfA1a or PdfA1b as the requested
 * conformance. It fills a new instance from the document's inner handle and throws any error the
 * fill reports instead of returning a partly filled item.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// Settings for PDF conformance.
	/// </summary>
	[Category("Settings")]
	[Description("The PDF conformance identification.")]
	public sealed class PdfConformanceIdentification
	{
		/// <summary>
		/// Backing store for every property, so reads and writes go straight through to the
		/// internal identifier.
		/// </summary>
		private WebAlvetor.ABCpdf14.Internal.PdfA.ConformanceIdentifier rawData = new WebAlvetor.ABCpdf14.Internal.PdfA.ConformanceIdentifier();

		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfConformanceIdentification() { }

		/// <summary>
		/// Conformance version identifier.
		/// </summary>
		[Category("Settings")]
		[Description("Conformance version identifier.")]
		public string Part { get { return rawData.Part; } set { rawData.Part = value; } }

		/// <summary>
		/// Conformance amendment identifier.
		/// </summary>
		[Category("Settings")]
		[Description("Conformance amendment identifier.")]
		public string Amd { get { return rawData.Amd; } set { rawData.Amd = value; } }

		/// <summary>
		/// Conformance level.
		/// </summary>
		[Category("Settings")]
		[Description("Conformance level.")]
		public string Conformance { get { return rawData.Conformance; } set { rawData.Conformance = value; } }

		/// <summary>
		/// Gets the effective PdfConformance value.
		/// </summary>
		[Category("Settings")]
		[Description("The effective PdfConformance value.")]
		public PdfConformance EffectiveConformance
		{
			get
			{
				// Conformance is only examined when Part matches the first fixed string; any other
				// Part, null included, yields Pdf.
				if (rawData.Part == Enhance.bkh(-420757951))
				{
					// Within a matching part, a matching conformance string gives PdfA1a and any
					// other value, null included, gives PdfA1b.
					if (rawData.Conformance == Enhance.bkh(-420750951))
						return PdfConformance.PdfA1a;
					else
						return PdfConformance.PdfA1b;
				}
				else
					return PdfConformance.Pdf;
			}
		}

		/// <summary>
		/// Gets PDF conformance identification from a document.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the conformance identification from a document.")]
		public static PdfConformanceIdentification FromDoc(Doc doc, PdfConformance conformance)
		{
			if (conformance != PdfConformance.PdfA1b && conformance != PdfConformance.PdfA1a)
				throw new ArgumentException(Enhance.bkh(-420750959), Enhance.bkh(-420750872));

			PdfConformanceIdentification item = new PdfConformanceIdentification();
			
			// The fill reports failure by returning an exception rather than throwing, hence the
			// check below.
			Exception error = item.rawData.FromDoc(doc.mDoc, 'a');
			
			// Keeps doc reachable until here so it cannot be collected while the call above is
			// still using its inner mDoc.
			GC.KeepAlive(doc);
			
			if (error != null)
				throw error;
			
			return item;
		}
	}
}
