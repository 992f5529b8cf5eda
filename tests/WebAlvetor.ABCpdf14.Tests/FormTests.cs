using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// The form jobs of Doc.Form: a field added and read back, a script run for the document,
	/// fields stamped into the page; then the rules they rest on.
	/// </summary>
	public class FormTests
	{
		[Fact]
		public void TextFieldAddedThroughTheFormIsReadBack()
		{
			byte[] data;
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				Field field = doc.Form.AddTextField(XRect.FromSides(100, 600, 300, 630), "name", "Alice");
				Assert.Equal("Alice", field.Value);
				data = doc.GetData();
			}
			using (Doc doc = new Doc())
			{
				doc.Read(data);
				Assert.Equal(new[] { "name" }, doc.Form.GetFieldNames());
				Assert.Equal(1, doc.Form.Fields.Count);
				Assert.Equal("Alice", doc.Form.Fields[0].Value);
			}
		}

		[Fact]
		public void ScriptRunForTheDocumentGivesItsValue()
		{
			using (Doc doc = new Doc())
			{
				doc.AddPage();
				Assert.Equal("42", doc.Form.RunJS("var a = 6; a * 7", null));
				Assert.Equal("1", doc.Form.RunJS("doc.PageCount", null));
				// An empty script does not start the engine.
				Assert.Null(doc.Form.RunJS("  ", null));
			}
		}

		[Fact]
		public void StampedFieldsLeaveThePageAndTheForm()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Form.AddTextField(XRect.FromSides(100, 600, 300, 630), "a", "one");
				doc.Form.AddTextField(XRect.FromSides(100, 500, 300, 530), "b", "two");
				doc.Form.Stamp();
				Assert.Empty(doc.Form.GetFieldNames());
				Assert.Equal("", doc.GetInfo(doc.Page, "Annots[0]"));
			}
		}

		[Fact]
		public void NeedAppearancesIsKeptInTheSavedForm()
		{
			byte[] data;
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Form.AddTextField(XRect.FromSides(100, 600, 300, 630), "name", "Alice");
				Assert.False(doc.Form.NeedAppearances);
				doc.Form.NeedAppearances = true;
				data = doc.GetData();
			}
			using (Doc doc = new Doc())
			{
				doc.Read(data);
				Assert.True(doc.Form.NeedAppearances);
				doc.Form.NeedAppearances = false;
				Assert.False(doc.Form.NeedAppearances);
			}
		}

		[Fact]
		public void FormGroupWithNoKidsThrowsBeforeAddingAnything()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				int before = doc.ObjectSoup.Count;
				Exception e = Assert.Throws<Exception>(() => doc.Form.AddGroupField(new List<IndirectObject>(), "group", "v"));
				Assert.Equal(Localization.Strings.Exception.FormGroupNoKids, e.Message);
				Assert.Equal(before, doc.ObjectSoup.Count);
			}
		}

		[Fact]
		public void ScriptErrorsAreReportedAsPdfExceptions()
		{
			using (Doc doc = new Doc())
			{
				Assert.ThrowsAny<PDFException>(() => doc.Form.RunJS("1 +", null));
				Assert.ThrowsAny<PDFException>(() => doc.Form.RunJS("throw new Error('no')", null));
			}
		}
	}
}
