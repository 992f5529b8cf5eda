using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Handles
{
	/// <summary>
	/// Walks the operators of a page's content with the graphics and text state they set. A
	/// derived class names the operators it wants in Operators, sees each of them in
	/// ProcessItem and each run of text shown in ShowText.
	/// </summary>
	internal class ContentStreamScanner
	{
		/// <summary>
		/// The content stream operators by category, as PDF groups them.
		/// </summary>
		public static class OperatorCategories
		{
			public static readonly string[] SpecialGraphicsState = { "q", "Q", "cm" };
			public static readonly string[] TextObjects = { "BT", "ET" };
			public static readonly string[] TextPositioning = { "Td", "TD", "Tm", "T*" };
			public static readonly string[] TextShowing = { "Tj", "TJ", "'", "\"" };
			public static readonly string[] TextState = { "Tc", "Tw", "Tz", "TL", "Tf", "Tr", "Ts" };
		}

		State initial;
		Stack<State> saved;
		IDictionary<string, Atom> fonts;
		bool aborted;

		public ContentStreamScanner()
		{
			initial = new State();
		}

		/// <summary>
		/// Starts each scan from the state the parent is in, as for content the parent draws.
		/// </summary>
		public ContentStreamScanner(ContentStreamScanner parent)
		{
			initial = parent.State.Clone();
		}

		/// <summary>
		/// The operators passed to ProcessItem; null passes all of them.
		/// </summary>
		public HashSet<string> Operators { get; set; }

		/// <summary>
		/// The graphics state at the current operator.
		/// </summary>
		public State State { get; private set; }

		/// <summary>
		/// Walks the content items of the page (its content streams parsed into one array) from
		/// the first until the last or until Abort is called.
		/// </summary>
		public void Process(Page page, ArrayAtom contents)
		{
			State = initial.Clone();
			saved = new Stack<State>();
			fonts = page.GetResourceMap(page.ID, "Font");
			aborted = false;

			for (int i = 0; i < contents.Count && !aborted; i++)
			{
				var op = contents[i] as OpAtom;

				if (op != null && (Operators == null || Operators.Contains(op.Text)))
				{
					ProcessItem(page, contents, op.Text, i);
				}
			}
		}

		/// <summary>
		/// Stops the walk after the current item.
		/// </summary>
		public void Abort()
		{
			aborted = true;
		}

		/// <summary>
		/// Applies the operator at pos, whose operands are the items before it, to the state. The
		/// text showing operators call ShowText before the text matrix moves past the text.
		/// </summary>
		public virtual void ProcessItem(IndirectObject owner, ArrayAtom contents, string op, int pos)
		{
			var args = OpAtom.GetParameters(contents, pos);

			switch (op)
			{
				case "q":
					saved.Push(State.Clone());
					break;
				case "Q":
					if (saved.Count > 0) State = saved.Pop();
					break;
				case "cm":
					State.Transform = Concat(Matrix(args), State.Transform);
					break;
				case "BT":
					State.TextMatrix = new MatrixD();
					State.TextLineMatrix = new MatrixD();
					break;
				case "Tc":
					State.CharSpacing = Number(args, 0);
					break;
				case "Tw":
					State.WordSpacing = Number(args, 0);
					break;
				case "Tz":
					State.HorizontalScaling = Number(args, 0) / 100.0;
					break;
				case "TL":
					State.Leading = Number(args, 0);
					break;
				case "Tr":
					State.RenderingMode = (int)Number(args, 0);
					break;
				case "Ts":
					State.Rise = Number(args, 0);
					break;
				case "Tf":
					Atom font = null;
					if (args.Length > 0 && fonts.TryGetValue(Atom.GetName(args[0]), out font))
					{
						State.Font = owner.ResolveObj(font) as FontObject;
					}
					else
					{
						State.Font = null;
					}
					State.FontSize = Number(args, 1);
					break;
				case "TD":
					State.Leading = -Number(args, 1);
					NextLine(Number(args, 0), Number(args, 1));
					break;
				case "Td":
					NextLine(Number(args, 0), Number(args, 1));
					break;
				case "Tm":
					State.TextLineMatrix = Matrix(args);
					State.TextMatrix = State.TextLineMatrix.Clone();
					break;
				case "T*":
					NextLine(0.0, -State.Leading);
					break;
				case "\"":
					State.WordSpacing = Number(args, 0);
					State.CharSpacing = Number(args, 1);
					NextLine(0.0, -State.Leading);
					Show(args, 2);
					break;
				case "'":
					NextLine(0.0, -State.Leading);
					Show(args, 0);
					break;
				case "Tj":
					Show(args, 0);
					break;
				case "TJ":
					if (args.Length > 0 && args[0] is ArrayAtom)
					{
						Show(new List<Atom>((ArrayAtom)args[0]).ToArray(), 0);
					}
					break;
			}
		}

		/// <summary>
		/// Called for each text showing operator with the codes of its strings, the width of
		/// each code's glyph in thousandths of an em (from the font's widths), the advance after
		/// each code and their total (in ems of the text rendering matrix, with spacing and TJ
		/// adjustments), the text of the codes and of each string, and whether the font is
		/// vertical.
		/// </summary>
		public virtual void ShowText(List<int> codes, List<int> widths, List<double> advances, double advanceTotal, StringBuilder text, List<string> strings, bool vertical)
		{
		}

		void Show(Atom[] items, int start)
		{
			var font = State.Font;
			var size = State.FontSize;
			var vertical = font != null && font.IsVertical;
			var step = font != null && font.IsComposite ? 2 : 1;

			var codes = new List<int>();
			var widths = new List<int>();
			var advances = new List<double>();
			var text = new StringBuilder();
			var strings = new List<string>();
			var total = 0.0;

			for (int i = start; i < items.Length; i++)
			{
				var str = items[i] as StringAtom;

				if (str == null)
				{
					// A number in a TJ array moves what follows back by thousandths of an em.
					var adjust = -Number(items, i) / 1000.0;
					total += adjust;
					if (advances.Count > 0) advances[advances.Count - 1] += adjust;
					continue;
				}

				var data = str.Data;
				var chars = new StringBuilder();

				for (int j = 0; j + step <= data.Length; j += step)
				{
					var code = step == 2 ? (data[j] << 8) | data[j + 1] : data[j];
					int width = 0;
					string s = null;

					if (font != null && !font.NativeWidths.TryGetValue(code, out width))
					{
						width = font.DefaultWidth;
					}
					if (font == null || !font.EncodingToString.TryGetValue((char)code, out s))
					{
						s = ((char)code).ToString();
					}

					// Char spacing, and word spacing after a single byte space, are in text space
					// units, so they are divided by the font size.
					var spacing = State.CharSpacing + (step == 1 && code == 32 ? State.WordSpacing : 0.0);
					var advance = (vertical ? font.GetVerticalMetric(code).Displacement.Y : width) / 1000.0 + (size != 0.0 ? spacing / size : 0.0);

					codes.Add(code);
					widths.Add(width);
					advances.Add(advance);
					chars.Append(s);
					total += advance;
				}

				text.Append(chars);
				strings.Add(chars.ToString());
			}

			ShowText(codes, widths, advances, total, text, strings, vertical);

			var move = !vertical
				? new MatrixD(1.0, 0.0, 0.0, 1.0, total * size * State.HorizontalScaling, 0.0)
				: new MatrixD(1.0, 0.0, 0.0, 1.0, 0.0, total * size);

			State.TextMatrix = Concat(move, State.TextMatrix);
		}

		void NextLine(double tx, double ty)
		{
			State.TextLineMatrix = Concat(new MatrixD(1.0, 0.0, 0.0, 1.0, tx, ty), State.TextLineMatrix);
			State.TextMatrix = State.TextLineMatrix.Clone();
		}

		/// <summary>
		/// The matrix m followed by n.
		/// </summary>
		static MatrixD Concat(MatrixD m, MatrixD n)
		{
			var result = m.Clone();

			result.PostMultiply(n, null);

			return result;
		}

		static MatrixD Matrix(Atom[] args)
		{
			return new MatrixD(Number(args, 0), Number(args, 1), Number(args, 2), Number(args, 3), Number(args, 4), Number(args, 5));
		}

		/// <summary>
		/// The number at the index, or zero where there is none.
		/// </summary>
		static double Number(Atom[] args, int index)
		{
			var num = index < args.Length ? args[index] as NumAtom : null;

			return num != null ? num.Real : 0.0;
		}
	}
}
