using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// Operations on documents made in the test: text extraction, content streams, text
	/// measuring, virtual pages and drawing pages into other documents.
	/// </summary>
	public class OperationTests
	{
		private static Doc TextDoc(string text)
		{
			Doc doc = new Doc();
			doc.Font = doc.AddFont("Helvetica");
			doc.FontSize = 20;
			doc.AddText(text);
			return doc;
		}

		[Fact]
		public void TextOperation_ExtractsTextDrawnWithAddText()
		{
			using (Doc doc = TextDoc("Hello World"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				Assert.Equal("Hello World", op.GetText());
			}
		}

		[Fact]
		public void TextOperation_LinesOfTextAreSeparatedByLineEnds()
		{
			using (Doc doc = TextDoc("one\ntwo"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				Assert.Equal("one\r\ntwo", op.GetText());
			}
		}

		[Fact]
		public void TextOperation_SelectGivesTheFragmentsOfARange()
		{
			using (Doc doc = TextDoc("Hello World"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				op.GetText();
				IList<TextFragment> fragments = op.Select(6, 5);
				Assert.Single(fragments);
				Assert.Equal("World", fragments[0].Text);
				Assert.Equal(20, fragments[0].FontSize, 3);
			}
		}

		[Fact]
		public void TextOperation_SelectBeforeGetTextThrows()
		{
			using (Doc doc = TextDoc("Hello"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				Assert.ThrowsAny<Exception>(() => op.Select(0, 1));
			}
		}

		[Fact]
		public void ContentStreamOperation_ReadsTheContentOfAPage()
		{
			using (Doc doc = TextDoc("Hello"))
			{
				ContentStreamOperation op = new ContentStreamOperation(doc);
				op.AddPages();
				Assert.Single(op.ArrayAtoms);
				foreach (KeyValuePair<IndirectObject, ArrayAtom> pair in op.ArrayAtoms)
					Assert.NotEmpty(OpAtom.Find(pair.Value, "Tj"));
			}
		}

		[Fact]
		public void ContentStreamOperation_PageOutOfRangeThrows()
		{
			using (Doc doc = TextDoc("Hello"))
			{
				ContentStreamOperation op = new ContentStreamOperation(doc);
				Assert.ThrowsAny<ArgumentOutOfRangeException>(() => op.AddPages(2));
			}
		}

		[Fact]
		public void MeasureTextOperation_MeasuresWidthAndLines()
		{
			using (Doc doc = new Doc())
			{
				MeasureTextOperation op = new MeasureTextOperation();
				op.Font = (FontObject)doc.ObjectSoup[doc.AddFont("Helvetica")];
				op.FontSize = 10;
				// Helvetica: H 722, i 222 (thousandths of an em).
				Assert.Equal(9.44, op.MeasureText("Hi"), 3);
				op.MeasureText("Hi\nHi");
				Assert.Equal(2, op.LineCount);
			}
		}

		[Fact]
		public void MeasureTextOperation_WithoutAFontThrowsButEmptyTextDoesNot()
		{
			MeasureTextOperation op = new MeasureTextOperation();
			Assert.Equal(0.0, op.MeasureText(""));
			Assert.Throws<ArgumentNullException>(() => op.MeasureText("x"));
		}

		[Fact]
		public void VirtualPageOperation_DrawsOnAPageMadeIntoAForm()
		{
			using (Doc doc = new Doc())
			{
				VirtualPageOperation op = new VirtualPageOperation(doc, 600, 44);
				doc.Font = doc.AddFont("Helvetica");
				doc.AddText("Stamp");
				FormXObject form = op.GetFormXObject();
				Assert.Equal("0 0 600 44", form.BBox.String);
				Assert.Contains("Tj", System.Text.Encoding.ASCII.GetString(form.GetData(true)));
			}
		}

		[Fact]
		public void DrawPagesOperation_DrawsAPageOfOneDocumentIntoAnother()
		{
			using (Doc source = TextDoc("From the source"))
			using (Doc destination = new Doc())
			using (DrawPagesOperation op = new DrawPagesOperation(source, destination))
			{
				destination.AddPage();
				Assert.NotEqual(0, op.DrawPage());
				TextOperation text = new TextOperation(destination);
				text.PageContents.AddPages();
				Assert.NotNull(text.GetText());
			}
		}

		[Fact]
		public void EffectOperation_RefusesAnEffectThatIsNotAvailable()
		{
			Assert.ThrowsAny<Exception>(() => new EffectOperation("NoSuchEffect"));
		}
			[Fact]
		public void TextOperation_TypographicQuotesBecomePlain()
		{
			using (Doc doc = TextDoc("\u2018quoted\u2019 \u201cword\u201d"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				Assert.Equal("'quoted' \"word\"", op.GetText());
			}
		}

		[Fact]
		public void TextOperation_WordsHyphenatedAtALineEndAreJoined()
		{
			using (Doc doc = TextDoc("co-\noperate"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				Assert.Equal("cooperate", op.GetText());
				TextOperation kept = new TextOperation(doc);
				kept.Hyphenation = false;
				kept.PageContents.AddPages();
				Assert.Equal("co-\r\noperate", kept.GetText());
			}
		}

		[Fact]
		public void TextOperation_TextOfAnAreaOnly()
		{
			using (Doc doc = TextDoc("one\ntwo"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				string all = op.GetText();
				Assert.Equal("one\r\ntwo", all);
				IList<TextFragment> two = op.Select(5, 3);
				XRect area = two[0].Rect;
				Assert.Equal("two", op.GetText(area, 1));
			}
		}

		[Fact]
		public void PageContents_OptionsAreFixedOncePagesAreAdded()
		{
			using (Doc doc = TextDoc("Hello"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				Assert.ThrowsAny<Exception>(() => op.PageContents.IncludeAnnotations = !op.PageContents.IncludeAnnotations);
			}
		}

		[Fact]
		public void ContentStreamOperation_OffsetsGiveThePlaceOfAnOperator()
		{
			using (Doc doc = TextDoc("Hello"))
			{
				ContentStreamOperation op = new ContentStreamOperation(doc);
				Assert.ThrowsAny<Exception>(() => op.GetStreamAndOffset(doc.ObjectSoup[doc.Page], 0, 1));
				op.IncludeOffsets = true;
				op.AddPages();
				foreach (KeyValuePair<IndirectObject, ArrayAtom> pair in op.ArrayAtoms)
				{
					int tj = OpAtom.Find(pair.Value, "Tj")[0].Item2;
					Tuple<int, int> place = op.GetPositionAndLength(pair.Key, pair.Value, tj);
					Tuple<StreamObject, int> stream = op.GetStreamAndOffset(pair.Key, place.Item1, place.Item2);
					string text = System.Text.Encoding.ASCII.GetString(stream.Item1.GetData(true), stream.Item2, place.Item2);
					Assert.Equal("(Hello) Tj", text);
				}
			}
		}

		[Fact]
		public void MeasureTextOperation_GivesTheLengthOfEachLine()
		{
			using (Doc doc = new Doc())
			{
				MeasureTextOperation op = new MeasureTextOperation();
				op.Font = (FontObject)doc.ObjectSoup[doc.AddFont("Helvetica")];
				op.FontSize = 10;
				op.Lengths = new List<double>();
				double widest = op.MeasureText("Hi\nHiHi");
				Assert.Equal(new double[] { 9.44, 18.88 }, op.Lengths.ToArray(), new Tolerance());
				Assert.Equal(18.88, widest, 3);
			}
		}

		[Fact]
		public void ImageOperation_FindsAnImageAndTheResolutionItIsDrawnAt()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (dir != null && !System.IO.Directory.Exists(System.IO.Path.Combine(dir, "data")))
				dir = System.IO.Path.GetDirectoryName(dir.TrimEnd(System.IO.Path.DirectorySeparatorChar));
			using (Doc doc = new Doc())
			using (XImage image = new XImage())
			{
				image.SetFile(System.IO.Path.Combine(dir, "data", "values-photo.jpg"));
				doc.Rect.SetRect(100, 100, 72, 72);
				doc.AddImageObject(image, false);
				ImageOperation op = new ImageOperation(doc);
				op.PageContents = new PageContents(doc);
				op.PageContents.AddPages();
				ICollection<ImageProperties> images = op.GetImageProperties();
				Assert.Single(images);
				foreach (ImageProperties props in images)
				{
					Assert.Single(props.Renditions);
					ImageRendition r = props.Renditions[0];
					// A one inch square: the resolution is the pixel size, at least on one side.
					Assert.True(Math.Abs(r.DpiX - props.PixMap.Width) < 0.5 || Math.Abs(r.DpiY - props.PixMap.Height) < 0.5);
				}
			}
		}

		private sealed class Tolerance : IEqualityComparer<double>
		{
			public bool Equals(double a, double b) { return Math.Abs(a - b) < 0.001; }
			public int GetHashCode(double a) { return 0; }
		}
	}
}
