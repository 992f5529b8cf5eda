/*
 * Checks the PDF object model: parsing text into atoms and writing it back, content streams split
 * into operands and operators that OpAtom.Find and GetParameters locate by index, inline image
 * data, how arrays take in atoms that already belong elsewhere, reading through indirect
 * references with Converter, and number encoding. Round trips compare the written text with a
 * fixed expected form, then parse it again and check Equals.
 */
using System.Linq;
using WebAlvetor.ABCpdf14.Atoms;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class AtomTests
	{
		/// <summary>
		/// Holds one of each object kind; the balanced parentheses in /P, the mixed-case hex in /H
		/// and the #20 escape in /Nm are the parts whose written form differs from the input or
		/// must be decoded.
		/// </summary>
		private const string EveryType =
			"<</Nul null /T true /F false /I -12 /R 3.25 /S (a\\(b\\)c\\n) /P (x(y)z) /H <48656c6C6f> " +
			"/Nm /A#20B /Arr [1 /x [2.5]] /D <</K 1>> /Ref 12 3 R>>";

		[Fact]
		public void FromStringReadsEveryObjectTypeAndWritesItBack()
		{
			DictAtom dict = Atom.FromString(EveryType) as DictAtom;

			Assert.NotNull(dict);
			// Keys come back in the order they appear in the text.
			Assert.Equal(new[] { "Nul", "T", "F", "I", "R", "S", "P", "H", "Nm", "Arr", "D", "Ref" }, dict.Keys.ToArray());
			Assert.IsType<NullAtom>(dict["Nul"]);
			Assert.True(((BoolAtom)dict["T"]).Truth);
			Assert.False(((BoolAtom)dict["F"]).Truth);
			Assert.Equal(-12, ((NumAtom)dict["I"]).Num);
			Assert.Equal(3.25, Atom.GetDouble(dict["R"]));
			Assert.Equal("A B", Atom.GetName(dict["Nm"]));
			ArrayAtom arr = (ArrayAtom)dict["Arr"];
			Assert.Equal(3, arr.Count);
			Assert.Equal(2.5, Atom.GetDouble(((ArrayAtom)arr[2])[0]));
			Assert.Equal(1, Atom.GetInt(Atom.GetItem(dict["D"], "K")));
			Assert.Equal("a(b)c\n", ((StringAtom)dict["S"]).Text);
			Assert.Equal("Hello", ((StringAtom)dict["H"]).Text);
			Assert.Equal(new[] { 12, 3 }, new[] { ((RefAtom)dict["Ref"]).ID, ((RefAtom)dict["Ref"]).Gen });
			Assert.Null(dict["Missing"]);

			string written = dict.ToString();
			// Writing escapes the parentheses that were balanced in /P and makes the hex digits
			// upper case; the #20 in the name is written again as an escape.
			Assert.Equal(
				"<</Nul null /T true /F false /I -12 /R 3.25 /S (a\\(b\\)c\\n) /P (x\\(y\\)z) /H <48656C6C6F> " +
				"/Nm /A#20B /Arr [1 /x [2.5]] /D <</K 1>> /Ref 12 3 R>>", written);
			Assert.True(dict.Equals(Atom.FromString(written)));
		}

		[Fact]
		public void ContentStreamGivesOperandsAndOperatorsThatFindLocates()
		{
			// Tokens are q, six numbers, cm, /Im0, Do and Q, so cm sits at index 7 and Do at 9,
			// and each operator's operands are the atoms just before it.
			ArrayAtom content = ArrayAtom.FromContentStream("q 1 0 0 1 10 20 cm /Im0 Do Q");

			Assert.Equal(11, content.Count);
			var found = OpAtom.Find(content, new[] { "cm", "Do" });
			Assert.Equal(new[] { System.Tuple.Create("cm", 7), System.Tuple.Create("Do", 9) }, found.ToArray());
			Assert.Equal(new[] { 1, 0, 0, 1, 10, 20 }, OpAtom.GetParameters(content, 7).Select(Atom.GetInt).ToArray());
			Assert.Equal("Im0", ((NameAtom)OpAtom.GetParameter(content, 9)).Text);
			// A null list of names matches every operator: q, cm, Do and Q.
			Assert.Equal(4, OpAtom.Find(content, null).Count);
			// GetData ends a line after each operator, inside the brackets of the array text.
			Assert.Equal("[q\n1 0 0 1 10 20 cm\n/Im0 Do\nQ]", System.Text.Encoding.ASCII.GetString(content.GetData()));
		}

		[Fact]
		public void OperatorsPutInANewArrayMakeItAContentStream()
		{
			// Inserting at 0 in reverse order builds /Helv 12 Tf at indexes 0 to 2; the added 0
			// and g land at 3 and 4.
			ArrayAtom da = new ArrayAtom();
			da.Insert(0, new OpAtom("Tf"));
			da.Insert(0, new NumAtom(12));
			da.Insert(0, new NameAtom("Helv"));
			da.Add(new NumAtom(0));
			da.Add(new OpAtom("g"));

			Assert.Equal("[/Helv 12 Tf\n0 g]", da.ToString());
			Assert.Equal(new[] { 2, 4 }, OpAtom.Find(da, null).Select(t => t.Item2).ToArray());
		}

		[Fact]
		public void InlineImageDataIsOneOperandBetweenIdAndEi()
		{
			// The image data holds the bytes EI, but between 0x01 and a parenthesis, so only the
			// EI standing alone after a space ends it.
			string stream = "q BI /W 2 /H 1 /BPC 8 /CS /G ID \u0001EI)\u00ff EI Q";
			ArrayAtom content = ArrayAtom.FromContentStream(stream);

			var ops = OpAtom.Find(content, null).Select(t => t.Item1).ToArray();
			Assert.Equal(new[] { "q", "BI", "ID", "EI", "Q" }, ops);
			int ei = OpAtom.Find(content, new[] { "EI" })[0].Item2;
			// The five data bytes become the single operand of EI.
			Assert.Equal(new byte[] { 1, (byte)'E', (byte)'I', (byte)')', 0xFF }, ((StringAtom)OpAtom.GetParameters(content, ei).Single()).Data);
			// Each byte maps to the char of the same value, so 0xFF survives the trip through a
			// string.
			string written = new string(content.GetData().Select(b => (char)b).ToArray());
			Assert.Contains("ID \u0001EI)\u00ff\nEI\nQ]", written);
			// Dropping the outer brackets gives content-stream text again, which must parse to an
			// equal array.
			Assert.True(content.Equals(ArrayAtom.FromContentStream(written.Substring(1, written.Length - 2))));
		}

		[Fact]
		public void DictBuiltInCodeRoundTripsThroughItsTextInsideAnArray()
		{
			DictAtom dict = new DictAtom();
			dict["Type"] = new NameAtom("Annot");
			dict["Border"] = new ArrayAtom { new NumAtom(0), new NumAtom(0.5), new NumAtom(1) };
			dict.Add("Open", new BoolAtom(true));
			ArrayAtom array = new ArrayAtom();
			array.Add(dict);
			array.Add(new NullAtom());

			Assert.Equal("[<</Type /Annot /Border [0 0.5 1] /Open true>> null]", array.ToString());
			ArrayAtom back = (ArrayAtom)Atom.FromString(array.ToString());
			Assert.True(array.Equals(back));
			Assert.Equal("Annot", Atom.GetName(Atom.GetItem(back[0], "Type")));
		}

		[Fact]
		public void StandingAloneAtomIsPutInAndAnAtomThatBelongsElsewhereIsCopied()
		{
			DictAtom dict = new DictAtom();
			ArrayAtom first = new ArrayAtom();
			first.Add(dict);
			// dict stood alone when added, so first holds that same instance and sees this change.
			dict["K"] = new NumAtom(1);
			Assert.Equal("[<</K 1>>]", first.ToString());

			ArrayAtom second = new ArrayAtom();
			// dict now belongs to first, so second gets a copy taken while K was 1; the change to
			// 2 shows only in first.
			second.Add(dict);
			dict["K"] = new NumAtom(2);
			Assert.Equal("[<</K 2>>]", first.ToString());
			Assert.Equal("[<</K 1>>]", second.ToString());

			// Removed from first, dict stands alone again and goes into second as itself.
			first.RemoveAt(0);
			second.Insert(0, dict);
			Assert.Same(dict, second[0]);
		}

		[Fact]
		public void ConverterReadsEntriesThroughReferences()
		{
			using (Doc doc = new Doc())
			{
				int num = doc.AddObject("42");
				int name = doc.AddObject("/Deep");
				int arr = doc.AddObject("[1 2.5 /x]");
				DictAtom dict = (DictAtom)Atom.FromString(string.Format(
					"<</N {0} 0 R /M {1} 0 R /A {2} 0 R /S (text) /B true>>", num, name, arr));
				Objects.Converter converter = new Objects.Converter(doc.ObjectSoup);

				Assert.Equal(42, converter.ToInt32(dict, "N"));
				Assert.Equal("Deep", converter.ToName(dict, "M"));
				// The /x entry is no number, so the default -1 takes its place.
				Assert.Equal(new[] { 1.0, 2.5, -1.0 }, converter.ToDoubleArray(dict["A"], -1.0));
				Assert.Equal("text", converter.ToString(dict, "S"));
				Assert.True(converter.ToBool(dict, "B"));
				// A string entry asked for as an integer gives null rather than throwing.
				Assert.Null(converter.ToInt32(dict, "S"));
				Assert.Equal(num, converter.ToIndirectObject(dict, "N").ID);
			}
		}

		/// <summary>
		/// Each case is cut short, has a bad hex digit, holds two objects, uses numbers as keys or
		/// is a bare operator.
		/// </summary>
		[Theory]
		[InlineData("")]
		[InlineData("[1 2")]
		[InlineData("<</A 1")]
		[InlineData("<</A (open>>")]
		[InlineData("<4G>")]
		[InlineData("/A /B")]
		[InlineData("<<1 2>>")]
		[InlineData("cm")]
		public void MalformedSyntaxGivesNoAtom(string text)
		{
			Assert.Null(Atom.FromString(text));
		}

		/// <summary>
		/// Octal 101 is A, a backslash before a newline goes with it, and unknown \z keeps just z;
		/// CR LF in a string reads as one newline; an octal escape takes at most three digits, so
		/// \0011 is byte 1 then 1; an odd hex digit count is padded with 0; a slash inside a name
		/// is written as #2F; 2 0 3 stays three numbers since no R follows; the comment is skipped.
		/// </summary>
		[Theory]
		[InlineData("[(a\\101\\\nb\\z)]", "[(aAbz)]")]
		[InlineData("[(line\r\nend)]", "[(line\\nend)]")]
		[InlineData("[(\\0011)]", "[(\\0011)]")]
		[InlineData("[<4 1 4>]", "[<4140>]")]
		[InlineData("/#41b#2f", "/Ab#2F")]
		[InlineData("[1 0 R 2 0 3 -.5 +4. 1 /R]", "[1 0 R 2 0 3 -0.5 4 1 /R]")]
		[InlineData("<</A [] /B<<>>/C%comment\n1>>", "<</A [] /B <<>> /C 1>>")]
		public void ObjectSyntaxIsReadByItsRulesAndWrittenPlainly(string text, string written)
		{
			Assert.Equal(written, Atom.FromString(text).ToString());
		}

		[Fact]
		public void ReferencesAndNumbersAreToldApart()
		{
			ArrayAtom array = (ArrayAtom)Atom.FromString("[1 0 R 2 0 3]");

			// 1 0 R becomes one reference; the 2 0 3 after it has no R and stays three numbers.
			Assert.Equal(new[] { "RefAtom", "NumAtom", "NumAtom", "NumAtom" }, array.Select(a => a.GetType().Name).ToArray());
		}

		/// <summary>
		/// -0.0000001 rounds to zero at six decimals and loses its sign; 1.23456789 rounds up in
		/// the sixth place; 1e20 is spelled out in full.
		/// </summary>
		[Theory]
		[InlineData(2.0, "2")]
		[InlineData(-0.0000001, "0")]
		[InlineData(1.23456789, "1.234568")]
		[InlineData(1e20, "100000000000000000000")]
		[InlineData(-3.5, "-3.5")]
		public void NumbersAreEncodedWithoutExponentAndAtMostSixDecimals(double value, string encoded)
		{
			Assert.Equal(encoded, NumAtom.Encode(value));
		}

		[Fact]
		public void AnOperatorPutInAnArrayOfValuesIsStored()
		{
			ArrayAtom array = new ArrayAtom { new NumAtom(1), new NumAtom(2) };
			// An operator added after plain numbers is kept as an element, so the count becomes 3.
			array.Add(new OpAtom("g"));

			Assert.Equal(3, array.Count);
			Assert.Equal("g", ((OpAtom)array[2]).Text);
		}
	}
}
