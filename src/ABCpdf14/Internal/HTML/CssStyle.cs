/*
 * Holds a copied graphics-state snapshot together with an optional font and size, and writes them
 * out as an absolutely positioned CSS class. ToString joins the font's full name, the snapshot
 * text and the size into one description. Serialize names the class from the given counter, which
 * ClassName returns only after Serialize has run.
 */
using System;
using System.Globalization;
using System.IO;
using WebAlvetor.ABCpdf14.Exporters;

namespace WebAlvetor.ABCpdf14.Internal.HTML
{
	internal sealed class CssStyle<ProxyFactoryT, PathT> : Style<ProxyFactoryT, PathT> where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		string mClassName;
		double mFontSize;

		public CssStyle(GraphicsStack<ProxyFactoryT, PathT>.Snapshot inGraphicsStack)
		{
			// The snapshot is copied so later changes to the caller's graphics stack do not alter
			// this style.
			mGraphicsStack = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot(inGraphicsStack);
			CreateHash();
		}
		public CssStyle(GraphicsStack<ProxyFactoryT, PathT>.Snapshot inGraphicsStack, double inFontSize)
		{
			mGraphicsStack = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot(inGraphicsStack);
			mFont = mGraphicsStack.Font;
			mFontSize = inFontSize;
			CreateHash();
		}

		public override string ToString()
		{
			// An absent font and a size of zero or less both appear as empty fields.
			return string.Format(CultureInfo.InvariantCulture, "font:\"{0}\";fill:{1};fsize:{2};", mFont == null ? string.Empty : mFont.FullName, mGraphicsStack.ToString(), mFontSize <= 0 ? string.Empty : UserNumUtils.MakeString(mFontSize));
		}
		public void Serialize(TextWriter inWriter, uint inCounter, HTMLExporter<ProxyFactoryT, PathT> inExporter)
		{
			string embeddedFont;
			// An embedded font registered under the full name comes first in font-family. If none
			// is registered, the plain font name is used instead.
			if (!inExporter.EmbeddedFonts.TryGetValue(mFont.FullName, out embeddedFont))
				embeddedFont = mFont.Name;

			string substitutedFont = mFont.IsSubstituted ? mFont.FamilyName : mFont.Name;
			if (!mFont.IsSubstituted)
			{
				// For a font name like "ABCDEF+Arial", everything up to and including the '+' is
				// dropped, leaving "Arial".
				if (substitutedFont.Contains("+"))	// remove subset prefix if found
					substitutedFont = substitutedFont.Substring(substitutedFont.IndexOf('+') + 1);
				// strip file extension
				if (substitutedFont.Contains(".ttf") && substitutedFont.IndexOf('#') >= 0)
					substitutedFont = substitutedFont.Substring(0, substitutedFont.IndexOf('#'));
			}
			string fontReference = string.Format(CultureInfo.InvariantCulture, "font-family:{0},{1};", embeddedFont, substitutedFont);

			mClassName = string.Format(CultureInfo.InvariantCulture, "X{0}X", UserNumUtils.MakeString(inCounter));
			// Bold is only written for substituted fonts, and italic is written whenever the font
			// is italic.
			inWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "\t.{0} {{position:absolute;{1}{2}{3}color:{4};font-size:{5}pt;}}", mClassName, Font.Italic ? "font-style:italic;" : string.Empty, Font.Bold && Font.IsSubstituted ? "font-weight:bold;" : string.Empty, fontReference, TextUtils.MakeString(Fill), UserNumUtils.MakeString(mFontSize)));
			inWriter.WriteLine();
		}

		#region Internal
		public string ClassName
		{
			get { return mClassName; }
		}
		public double FontSize
		{
			get { return mFontSize; }
		}
		#endregion
	}
}
