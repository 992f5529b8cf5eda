/*
 * Reads a PDF into a new Doc, runs a Python-hosted conversion over the same file to get tag data,
 * and sets the Doc's save options so that data is applied when the Doc is saved. KeepTags, and
 * otherwise whether existing structure tree children were removed, choose the detag mode. If
 * anything fails the Doc is disposed and the exception rethrown, while the tagging helper is
 * disposed in every case. TaggedPageNumbers exposes the page numbers of the latest tag data as a
 * read-only list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Docling;
using WebAlvetor.ABCpdf14.Python;

namespace WebAlvetor.ABCpdf14.Operations
{
	public sealed class AccessibilityOperationAI
	{
		const string ConverterName = "CONVERTER_PLACEHOLDER";

		string conversionOptions;
		bool keepTags;
		PdfTagData tagData;
		IList<int> taggedPageNumbers;


		public AccessibilityOperationAI()
		{
		}


		public Doc Tag(PythonScope scope, string path, XReadOptions options = null)
		{
			if (scope == null)
			{
				throw new ArgumentNullException("scope");
			}

			if (string.IsNullOrEmpty(path))
			{
				throw path == null
					? new ArgumentNullException(nameof(path))
					: new ArgumentException(XUtils.SR("ValueMustBeSpecified"), nameof(path));
			}

			if (!XUtils.IsPdf(path))
			{
				throw new ArgumentException(XUtils.SR("NotPdfFormat"), "path");
			}

			var doc = new Doc();

			var pdfTagging = default(PdfTagging);

			try
			{
				doc.Read(path, options);

				pdfTagging.ConvertDocument(ConverterName, scope.Module, path, options?.Password, ConversionOptions);

				// RemoveStructTreeRootChildren is called only when KeepTags is false; its result
				// picks RemoveTags over EnableRestructure.
				var detag = (AutoTagOperation.DetagOption)(KeepTags
					? AutoTagOperation.DetagOption.KeepTags
					: AutoTagOperation.RemoveStructTreeRootChildren(doc)
						? AutoTagOperation.DetagOption.RemoveTags
						: AutoTagOperation.DetagOption.EnableRestructure);

				tagData = pdfTagging.ToData();

				// Cleared so the property rebuilds from the new tag data.
				taggedPageNumbers = null;

				// Without tag data, and unless tags are being removed, the Doc is returned with
				// its save options unchanged.
				if (tagData != null || detag == AutoTagOperation.DetagOption.RemoveTags)
				{
					doc.Tag.TagData = tagData;
					doc.SaveOptions.AutoTag = true;
					doc.SaveOptions.Detag = detag;
				}
			}
			catch
			{
				doc.Dispose();
				throw;
			}
			finally
			{
				pdfTagging.Dispose();
			}

			return doc;
		}

		public string ConversionOptions
		{
			get => conversionOptions;
			set => conversionOptions = value;
		}

		public bool KeepTags
		{
			get => keepTags;
			set => keepTags = value;
		}

		public IList<int> TaggedPageNumbers
		{
			get
			{
				// Null when no tag data or no page numbers exist; otherwise the list is wrapped
				// once and reused until the next Tag call.
				if (taggedPageNumbers == null)
				{
					if (tagData != null && tagData.PageNums != null && tagData.PageNums.Count > 0)
					{
						return taggedPageNumbers = new ReadOnlyCollection<int>(tagData.PageNums);
					}
					return null;
				}
				return taggedPageNumbers;
			}
		}
	}
}
