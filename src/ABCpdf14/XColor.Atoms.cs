using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14
{
	public sealed partial class XColor
	{
		/// <summary>
		/// The components as a PDF array, for example [1 0 0] for red.
		/// </summary>
		public ArrayAtom ToArrayAtom()
		{
			ArrayAtom array = new ArrayAtom();
			foreach (double v in mComponents)
				array.Add(new NumAtom(v));
			return array;
		}

		/// <summary>
		/// A colour from a PDF array of components: one gray, three RGB or four CMYK.
		/// </summary>
		public static XColor FromArrayAtom(ArrayAtom array)
		{
			List<double> c = new List<double>();
			foreach (Atom item in array)
			{
				NumAtom num = item as NumAtom;
				c.Add(num != null ? num.Real : 0);
			}
			XColor color = new XColor();
			color.SetComponents(c.ToArray());
			return color;
		}

		/// <summary>
		/// The fill colour that a content stream (such as a field's default appearance) sets last,
		/// or null when it sets none.
		/// </summary>
		public static XColor FromContentStream(ArrayAtom content)
		{
			int i = GetLastColorOperator(content);
			if (i < 0)
				return null;
			Atom[] parameters = OpAtom.GetParameters(content, i);
			List<double> c = new List<double>();
			if (parameters != null)
			{
				foreach (Atom item in parameters)
				{
					NumAtom num = item as NumAtom;
					if (num != null)
						c.Add(num.Real);
				}
			}
			XColor color = new XColor();
			color.SetComponents(c.ToArray());
			return color;
		}

		private static readonly string[] sFillOperators = new string[] { "g", "rg", "k" };

		/// <summary>
		/// The index of the last fill colour operator (g, rg or k) in a content stream, or -1.
		/// </summary>
		public static int GetLastColorOperator(ArrayAtom content)
		{
			for (int i = content.Count - 1; i >= 0; i--)
			{
				OpAtom op = content[i] as OpAtom;
				if (op != null && Array.IndexOf(sFillOperators, op.Text) >= 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// The operator that sets this colour for filling (g, rg, k) or stroking (G, RG, K).
		/// </summary>
		internal string GetSetColorOperator(bool stroke)
		{
			string op;
			switch (mComponents.Count)
			{
				case 1: op = "g"; break;
				case 4: op = "k"; break;
				default: op = "rg"; break;
			}
			return stroke ? op.ToUpperInvariant() : op;
		}

		/// <summary>
		/// Insert the components and the operator that sets this colour at an index of a content
		/// stream.
		/// </summary>
		public void InsertSetColorOperator(ArrayAtom content, int index, bool stroke)
		{
			List<Atom> items = new List<Atom>();
			foreach (double v in mComponents)
				items.Add(new NumAtom(v));
			items.Add(new OpAtom(GetSetColorOperator(stroke)));
			content.InsertRange(index, items);
		}
	}
}
