/*
 * Describes one text style as a CSS class built from a graphics-state snapshot, optionally with a
 * font and size. Both constructors build their own Snapshot from the one passed in and then call
 * CreateHash. ToString gives a key made of the font's full name, the snapshot and the size.
 * Serialize writes the class and assigns mClassName, so ClassName is null until Serialize has run.
 */
using System.IO;

namespace WebAlvetor.ABCpdf12.Internal.HTML
{
	//=========================================================
	internal sealed class CssStyle<ProxyFactoryT, PathT> : Style<ProxyFactoryT, PathT>
		where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		//-----------------------------------------------------
		public CssStyle(GraphicsStack<ProxyFactoryT, PathT>.Snapshot graphicsState)
		{
			// This constructor leaves mFont null and fontSize 0, so both of those parts are empty
			// in ToString.
			mGraphicsStack = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot(graphicsState);
			CreateHash();
		}

		//-----------------------------------------------------
		public CssStyle(GraphicsStack<ProxyFactoryT, PathT>.Snapshot graphicsState, double fontSize)
		{
			mGraphicsStack = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot(graphicsState);
			mFont = mGraphicsStack.Font;
			this.fontSize = fontSize;
			CreateHash();
		}

		//-----------------------------------------------------
		public override string ToString()
		{
			// A fontSize of 0 or less leaves the third field empty.
			return string.Format(
				"{0};{1};{2}",
				mFont == null ? string.Empty : mFont.FullName,
				mGraphicsStack.ToString(),
				fontSize <= 0 ? string.Empty : UserNumUtils.MakeString(fontSize)
				);
		}

		//-----------------------------------------------------
		public void Serialize(TextWriter writer, uint uniqueId, HTMLExporter<ProxyFactoryT, PathT> exporter)
		{
			string family;
			// The exporter's embedded family for this full name is used when one is registered;
			// otherwise the font's Name is used.
			if (!exporter.EmbeddedFonts.TryGetValue(mFont.FullName, out family))
				family = mFont.Name;
			string fontName = mFont.IsSubstituted ? mFont.FamilyName : mFont.Name;
			if (!mFont.IsSubstituted)
			{
				// Drops everything up to the first '+', so "ABCDEF+Arial" becomes "Arial".
				if (fontName.Contains("+"))
					fontName = fontName.Substring(fontName.IndexOf('+') + 1);
				// A name containing "-Identity-H" is cut at '#' when it contains one.
				// Otherwise the name is left as it is.
				if (fontName.Contains("-Identity-H") && fontName.Contains("#"))
					fontName = fontName.Substring(0, fontName.IndexOf('#'));
			}
			string css1 = string.Format(
				"font-family:\"{0}\",\"{1}\"",
				family,
				fontName
				);
			// The class name is "abcpdf" followed by uniqueId, so each uniqueId gives its own
			// class.
			mClassName = string.Format("abcpdf{0}", UserNumUtils.MakeString(uniqueId));
			// Bold is written only for a substituted font that is also Bold, while italic follows
			// Font.Italic alone.
			writer.WriteLine(string.Format(
				".{0} {{ font-style:{1}; font-weight:{2}; {3}; fill:{4}; font-size:{5}pt }}",
				mClassName, Font.Italic ? "italic" : "normal", Font.Bold && Font.IsSubstituted ? "bold" : "normal", css1, TextUtils.MakeString(Fill), UserNumUtils.MakeString(fontSize)));
			writer.WriteLine();
		}

		//-----------------------------------------------------
		public string ClassName { get { return mClassName; } }
		public double FontSize { get { return fontSize; } }

		//-----------------------------------------------------
		private string mClassName;
		private double fontSize;
	}
}
