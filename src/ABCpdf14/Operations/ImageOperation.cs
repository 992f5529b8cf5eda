using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Finds the images drawn on the pages of a PageContents and where each is drawn. The content
	/// of each page is walked with its graphics state (q, Q and cm); every XObject it paints (Do) is
	/// followed: images are recorded with their placing, forms are walked in turn with their own
	/// matrix and resources. Inline images are not images of the document and are passed over.
	/// </summary>
	[Category("Component"), Description("Operation to find the images of a document and where they are drawn.")]
	public sealed class ImageOperation
	{
		private readonly Doc mDoc;

		/// <summary>Creates an operation on the pages of a document.</summary>
		public ImageOperation(Doc doc)
		{
			mDoc = doc;
			IncludeAll = true;
		}

		/// <summary>The pages to look at.</summary>
		public PageContents PageContents { get; set; }

		/// <summary>
		/// Whether images drawn inside forms are included as well as those the pages draw
		/// themselves.
		/// </summary>
		public bool IncludeAll { get; set; }

		/// <summary>The images drawn on the pages, each with the places it is drawn.</summary>
		public ICollection<ImageProperties> GetImageProperties()
		{
			if (PageContents == null) throw PDFException.Create("PageContents not set.");
			Dictionary<int, ImageProperties> images = new Dictionary<int, ImageProperties>();
			List<ImageProperties> result = new List<ImageProperties>();
			foreach (KeyValuePair<int, PageContents.PageXmlData> pair in PageContents.PageXml)
			{
				Page page = mDoc.ObjectSoup[pair.Value.PageId] as Page;
				if (page == null) continue;
				ArrayAtom content = ArrayAtom.FromContentStream(page.GetContentData());
				Walk(page.ID, page.ID, page, page.GetResourceMap(page.ID, "XObject"), content, new double[] { 1, 0, 0, 1, 0, 0 }, images, result, new HashSet<int>());
			}
			return result;
		}

		private void Walk(int pageID, int streamID, IndirectObject owner, IDictionary<string, Atom> xobjects, ArrayAtom content, double[] ctm, Dictionary<int, ImageProperties> images, List<ImageProperties> result, HashSet<int> forms)
		{
			Stack<double[]> saved = new Stack<double[]>();
			for (int i = 0; i < content.Count; i++)
			{
				OpAtom op = content[i] as OpAtom;
				if (op == null) continue;
				switch (op.Text)
				{
					case "q":
						saved.Push((double[])ctm.Clone());
						break;
					case "Q":
						if (saved.Count > 0) ctm = saved.Pop();
						break;
					case "cm":
					{
						Atom[] p = OpAtom.GetParameters(content, i);
						if (p == null || p.Length != 6) break;
						double[] m = new double[6];
						for (int k = 0; k < 6; k++)
						{
							NumAtom n = p[k] as NumAtom;
							m[k] = n == null ? 0 : n.Real;
						}
						ctm = Multiply(m, ctm);
						break;
					}
					case "Do":
					{
						Atom[] p = OpAtom.GetParameters(content, i);
						NameAtom name = p != null && p.Length == 1 ? p[0] as NameAtom : null;
						Atom entry = null;
						if (name == null || xobjects == null || !xobjects.TryGetValue(name.Text, out entry)) break;
						IndirectObject obj = owner.ResolveObj(entry);
						PixMap pixMap = obj as PixMap;
						if (pixMap != null)
						{
							ImageProperties props;
							if (!images.TryGetValue(pixMap.ID, out props))
							{
								props = new ImageProperties(pixMap);
								images[pixMap.ID] = props;
								result.Add(props);
							}
							props.Renditions.Add(new ImageRendition(pageID, streamID, i,
								new ImageRendition.RenditionMatrix(ctm[0], ctm[1], ctm[2], ctm[3], ctm[4], ctm[5]), pixMap.Width, pixMap.Height));
						}
						FormXObject form = obj as FormXObject;
						// A form is walked once on each path through it, so forms that draw
						// themselves do not loop.
						if (form != null && IncludeAll && forms.Add(form.ID))
						{
							XTransform fm = form.Matrix;
							double[] m = fm == null ? new double[] { 1, 0, 0, 1, 0, 0 } : ToArray(fm);
							Walk(pageID, form.ID, form, form.GetResourceMap("XObject"), ArrayAtom.FromContentStream(form.GetData(true)), Multiply(m, ctm), images, result, forms);
							forms.Remove(form.ID);
						}
						break;
					}
				}
			}
		}

		private static double[] ToArray(XTransform t)
		{
			string[] parts = t.String.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			double[] m = new double[] { 1, 0, 0, 1, 0, 0 };
			for (int i = 0; i < 6 && i < parts.Length; i++)
				double.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m[i]);
			return m;
		}

		/// <summary>The matrix m followed by n.</summary>
		private static double[] Multiply(double[] m, double[] n)
		{
			return new double[] {
				m[0] * n[0] + m[1] * n[2], m[0] * n[1] + m[1] * n[3],
				m[2] * n[0] + m[3] * n[2], m[2] * n[1] + m[3] * n[3],
				m[4] * n[0] + m[5] * n[2] + n[4], m[4] * n[1] + m[5] * n[3] + n[5] };
		}
	}
}
