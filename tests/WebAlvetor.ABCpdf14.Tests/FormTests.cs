/*
 * Runs the form API of Doc from start to finish. Fields are made through Doc.Form on the current
 * page, given values, options and appearances, saved and read back, then stamped into the page
 * content. Results are checked two ways: through the object model (GetFieldNames, GetInfo paths
 * such as "Annots[0]" or "AP/N/...:Ref") and through outside tools, with pdftotext for the text of
 * each page and qpdf --check for the file's structure. Every test works on its own Doc inside a
 * using block and writes only to unique temp paths. The later tests pin down single rules: dotted
 * names, shared form fonts, script results and errors, NeedAppearances, a failed group and kid
 * replacement.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using static WebAlvetor.ABCpdf14.Tests.Tools;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// The form jobs of Doc.Form: fields added, given values and appearances, read back and
	/// stamped into their pages, a script run for the document; then the rules they rest on.
	/// </summary>
	public class FormTests
	{
		private static string TempPath()
		{
			// The "N" format gives the Guid as plain hex digits with no hyphens, so each call
			// makes a distinct file name in the temp folder.
			return Path.Combine(Path.GetTempPath(), "formtests-" + Guid.NewGuid().ToString("N") + ".pdf");
		}

		private static string PageText(string path, int page)
		{
			// Setting both -f and -l to the same number keeps pdftotext to that one page, and the
			// trailing "-" makes it write the text to standard output instead of a file.
			return RunText("pdftotext", "-f " + page + " -l " + page + " \"" + path + "\" -");
		}

		[Fact]
		public void FieldsAddedThroughTheFormAreReadBackAndStamped()
		{
			string path = TempPath(), stamped = TempPath();
			using (Doc doc = new Doc())
			{
				// The Add* calls place their widgets on the current page, so a page must be
				// current before any field is added.
				doc.Page = doc.AddPage();
				int second = doc.AddPage();
				// Making page 1 current again puts the first three fields there, while the second
				// page waits for the combo box.
				doc.PageNumber = 1;
				Field name = doc.Form.AddTextField(XRect.FromSides(100, 600, 300, 630), "name", "Alice");
				Field ok = doc.Form.AddCheckbox(XRect.FromSides(100, 500, 120, 520), "ok", true);
				Field pick = doc.Form.AddRadioButtonGroup(new[] { XRect.FromSides(100, 400, 120, 420), XRect.FromSides(150, 400, 170, 420) }, "pick", 0);
				// Only the combo box is added after this switch, which is why "Rome" is later
				// found on page 2 and not on page 1.
				doc.Page = second;
				Field city = doc.Form.AddComboBoxField(XRect.FromSides(100, 300, 300, 330), "city");
				city.Options = new[] { "Oslo", "Rome" };
				city.Value = "Rome";
				name.Value = "Bob";
				// For a radio group the value names the chosen button: "1" selects the second kid,
				// as ButtonStatesFollowTheValue checks through each kid's AS.
				pick.Value = "1";
				// The values were changed after the fields were made, so each appearance is
				// rebuilt from its current value; the stamped text "Bob" depends on this.
				foreach (Field f in new[] { name, ok, pick, city })
					f.UpdateAppearance();
				doc.Save(path);
			}
			using (Doc doc = new Doc())
			{
				doc.Read(path);
				// Names come back in the order the fields were created, across both pages.
				Assert.Equal(new[] { "name", "ok", "pick", "city" }, doc.Form.GetFieldNames());
				Assert.Equal(FieldType.Text, doc.Form["name"].FieldType);
				Assert.Equal("Bob", doc.Form["name"].Value);
				Assert.Equal(FieldType.Checkbox, doc.Form["ok"].FieldType);
				// A checkbox created as checked reads back as its on-state name "Y", not as
				// "true".
				Assert.Equal("Y", doc.Form["ok"].Value);
				Assert.Equal(FieldType.Radio, doc.Form["pick"].FieldType);
				Assert.Equal("1", doc.Form["pick"].Value);
				Assert.Equal(FieldType.Combo, doc.Form["city"].FieldType);
				Assert.Equal("Rome", doc.Form["city"].Value);
				Assert.Equal(new[] { "Oslo", "Rome" }, doc.Form["city"].Options);
				// Stamp draws each field's appearance into its page and removes the fields, so no
				// names remain and the page has no Annots entry (GetInfo gives "").
				doc.Form.Stamp();
				Assert.Empty(doc.Form.GetFieldNames());
				Assert.Equal("", doc.GetInfo(doc.Page, "Annots[0]"));
				doc.Save(stamped);
			}
			// The values are drawn into the pages they were on; no page content is left dangling.
			Assert.Contains("Bob", PageText(stamped, 1));
			// U+2714 is the check mark drawn for the checked box.
			Assert.Contains("\u2714", PageText(stamped, 1));
			Assert.DoesNotContain("Rome", PageText(stamped, 1));
			Assert.Contains("Rome", PageText(stamped, 2));
			RunText("qpdf", "--check \"" + stamped + "\"");
		}

		[Fact]
		public void DottedNamesMakeGroupsAndMissingNamesGiveNull()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Form.AddTextField(XRect.FromSides(100, 600, 300, 630), "addr.city", "Oslo");
				Field city = doc.Form["addr.city"];
				Assert.Equal("Oslo", city.Value);
				Assert.Equal("addr.city", city.Name);
				Assert.Equal("city", city.PartialName);
				// "addr.city" is split into a parent "addr" and a kid with PartialName "city". The
				// parent holds no value of its own, so its type is Unknown.
				Assert.Equal(FieldType.Unknown, doc.Form["addr"].FieldType);
				// Unknown names give null rather than an exception, both at the top level and
				// under an existing group.
				Assert.Null(doc.Form["nope"]);
				Assert.Null(doc.Form["addr.nope"]);
			}
		}

		[Fact]
		public void FormFontsAreAddedOnce()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Form.AddTextField(XRect.FromSides(100, 600, 300, 630), "a", "one");
				doc.Form.AddCheckbox(XRect.FromSides(100, 500, 120, 520), "b", false);
				doc.Form.AddComboBoxField(XRect.FromSides(100, 300, 300, 330), "c");
				// Create builds the form's catalog entries so that the AcroForm's DR/Font
				// dictionary can be read directly.
				doc.Form.Create();
				DictAtom fonts = new CatalogElement(doc.ObjectSoup.Catalog).EntryAcroForm.EntryDR.EntryFont.DictAtom;
				// Three fields of different kinds leave exactly three font keys with no
				// duplicates. The ordinal sort makes the check independent of dictionary order.
				Assert.Equal(new[] { "Cour", "Helv", "ZaDb" }, fonts.Keys.OrderBy(k => k, StringComparer.Ordinal));
			}
		}

		[Fact]
		public void ButtonStatesFollowTheValue()
		{
			string path = TempPath();
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				Field ok = doc.Form.AddCheckbox(XRect.FromSides(100, 500, 120, 520), "ok", true);
				Field pick = doc.Form.AddRadioButtonGroup(new[] { XRect.FromSides(100, 400, 120, 420), XRect.FromSides(150, 400, 170, 420) }, "pick", 0);
				// AS holds the widget's current appearance state. It is read while the box is
				// still checked so it can be compared after unchecking.
				string on = doc.GetInfo(ok.ID, "AS");
				ok.Value = "Off";
				pick.Value = "1";
				ok.UpdateAppearance();
				pick.UpdateAppearance();
				Assert.NotEqual(on, doc.GetInfo(ok.ID, "AS"));
				// The new state must also have its own normal appearance in AP/N, found by using
				// the state name as the key.
				Assert.NotEqual("", doc.GetInfo(ok.ID, "AP/N/" + doc.GetInfo(ok.ID, "AS") + ":Ref"));
				// Each radio kid's state follows the group value: the unchosen button is "Off",
				// and the chosen one takes "1" as its state.
				Assert.Equal("Off", doc.GetInfo(pick.Kids[0].ID, "AS"));
				Assert.Equal("1", doc.GetInfo(pick.Kids[1].ID, "AS"));
				doc.Form.Stamp();
				doc.Save(path);
			}
			Assert.DoesNotContain("\u2714", PageText(path, 1));
		}

		[Fact]
		public void DeletedDrawingLeavesTheRestOfThePage()
		{
			string path = TempPath();
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.AddText("Kept");
				doc.Rect.String = "100 100 200 200";
				// AddOval returns the ID of the new drawing, and Delete removes it. The text added
				// before it must survive, and the file must still pass qpdf.
				doc.Delete(doc.AddOval(true));
				doc.Save(path);
			}
			Assert.Contains("Kept", PageText(path, 1));
			RunText("qpdf", "--check \"" + path + "\"");
		}

		[Fact]
		public void ScriptRunForTheDocumentGivesItsValue()
		{
			using (Doc doc = new Doc())
			{
				doc.AddPage();
				// RunJS gives the value of the script's last expression as a string; here 6 * 7
				// becomes "42".
				Assert.Equal("42", doc.Form.RunJS("var a = 6; a * 7", null));
				// The script can reach the document as doc, so PageCount sees the single page
				// added above.
				Assert.Equal("1", doc.Form.RunJS("doc.PageCount", null));
				// An empty script does not start the engine.
				Assert.Null(doc.Form.RunJS("  ", null));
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
				// GetData writes the document to memory, so the flag's round trip needs no file.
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
				// An unchanged ObjectSoup count shows that the failed call added no objects before
				// it threw.
				Assert.Equal(before, doc.ObjectSoup.Count);
			}
		}

		[Fact]
		public void ScriptErrorsAreReportedAsPdfExceptions()
		{
			using (Doc doc = new Doc())
			{
				// A syntax error and an error thrown by the script both come out as PDFException
				// or a subclass of it.
				Assert.ThrowsAny<PDFException>(() => doc.Form.RunJS("1 +", null));
				Assert.ThrowsAny<PDFException>(() => doc.Form.RunJS("throw new Error('no')", null));
			}
		}

		[Fact]
		public void OptionsSetAgainAreReadBackAsTheNewOnes()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				Field city = doc.Form.AddComboBoxField(XRect.FromSides(100, 300, 300, 330), "city");
				city.Options = new[] { "Oslo", "Rome" };
				Assert.Equal(new[] { "Oslo", "Rome" }, city.Options);
				// Setting Options a second time replaces the whole list; it does not add to it.
				city.Options = new[] { "Paris" };
				Assert.Equal(new[] { "Paris" }, city.Options);
			}
		}

		[Fact]
		public void AKidThatCannotTakeTheOldOnesPlaceLeavesTheOldOneThere()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Form.AddTextField(XRect.FromSides(100, 600, 300, 630), "addr.city", "Oslo");
				Fields kids = doc.Form["addr"].Kids;
				// Assigning null to a kid slot throws ArgumentNullException, and the old kid and
				// its value stay where they were.
				Assert.Throws<ArgumentNullException>(() => kids[0] = null);
				Assert.Single(kids);
				Assert.Equal("Oslo", doc.Form["addr.city"].Value);
			}
		}

		[Fact]
		public void FieldsWithoutANameAreLeftOutOfGrouping()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				Field pick = doc.Form.AddRadioButtonGroup(new[] { XRect.FromSides(100, 400, 120, 420), XRect.FromSides(150, 400, 170, 420) }, "pick", 0);
				// The buttons of the group are kids without a name of their own.
				Assert.False(doc.Form.MakeFieldIntoGroup(pick.Kids[0]));
				// MakeFieldIntoGroup returns false for the nameless kid, and the group still has
				// both buttons.
				Assert.Equal(2, pick.Kids.Count);
			}
		}
	}
}
