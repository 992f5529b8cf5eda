/*
 * Builds the font table part of a Word package. Each font the exporter passes in is made usable,
 * either converted for embedding or substituted, then recorded once by its Identity and listed
 * under the root of an XML document that Dispose writes to the part. Embeddable fonts that were
 * not substituted are also copied into their own package parts, with their first 32 bytes XORed
 * against a fresh GUID, and linked by a relationship from the font table part. The constructor
 * must run first, since it creates the part and the main document's relationship to it. AddFont
 * then relies on FontNameInUse, which gives each recorded font a distinct name through shared
 * counters.
 */
using System;
using System.IO.Packaging;
using System.Xml;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Exporters;

namespace WebAlvetor.ABCpdf14.Internal.Office
{
	#region FontTable<ProxyFactoryT, PathT>

	sealed class FontTable<ProxyFactoryT, PathT> : IDisposable where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		WordExporter<ProxyFactoryT, PathT> exporter;
		/// <summary>
		/// Fonts accepted so far, keyed by Identity. A font that fails any step in AddFont is never
		/// stored, so a later call for it tries again.
		/// </summary>
		SortedDictionary<IntPtr, Font> fonts;
		/// <summary>
		/// For a base font name, holds the next numeric suffix to try. For a generated suffixed
		/// name, holds 1 to mark it as taken, so later suffixes skip it.
		/// </summary>
		Dictionary<string, int> nameCounts;
		XmlDocument document;
		/// <summary>
		/// Set to null once Dispose has written the document, so a second Dispose writes nothing.
		/// ExportToXmlPart adds relationships to this part, so it needs the part still set.
		/// </summary>
		PackagePart part;
		XmlElement root;
		public FontTable(WordExporter<ProxyFactoryT, PathT> inExporter)
		{
			exporter = inExporter;
			fonts = new SortedDictionary<IntPtr, Font>(new IntPtrComparer());
			nameCounts = new Dictionary<string, int>();
			part = exporter.XmlPackage.CreatePart(new Uri(am.OpenXmlFonts, UriKind.Relative), am.FontsContentType, exporter.Compression);
			string relId = am.FontsRelId + exporter.NextRelIdCounter();
			exporter.MainDocumentPart.CreateRelationship(new Uri(am.FontTableTarget, UriKind.Relative), TargetMode.Internal, am.RelationshipRoot, relId);
			document = new XmlDocument(inExporter.NameSpaceManager.NameTable);
			root = document.CreateElement(am.TagFonts, am.WordNS);
			root.SetAttribute(am.XmlnsDocNS, am.NSURI);
			document.AppendChild(root);
		}
		public void Dispose()
		{
			if (part != null)
			{
				exporter.WriteToPart(document, part);
				part = null;
			}
			foreach (Font font in fonts.Values)
			{
				if (font != null)
				{
					font.Dispose();
				}
			}
			fonts.Clear();
			nameCounts.Clear();
		}
		public Font AddFont(OpenXmlFactory factory, Font inFont)
		{
			// A font with no full name gets no entry. A font already recorded under the same
			// Identity is returned as is, and this happens before the Type3 check; new Type3 fonts
			// are refused.
			if (inFont.FullName == null) return null;
			Font inFont2;
			if (fonts.TryGetValue(inFont.Identity, out inFont2)) return inFont2;
			if (inFont.FontType == Font.TFontType.Type3) return null;
			// With substitution set to Always the font is only substituted. Otherwise conversion
			// is tried first and substitution is the fallback, and if both fail the result is
			// null.
			if (exporter.FontSubstitution == XSaveOptions.FontSubstitutionType.Always)
			{
				//use substitution only
				if (!inFont.Substitute()) return null;
			}
			else
			{
				// try to embed first
				if (!inFont.Convert())
				{
					if (!inFont.Substitute()) return null;
				}
			}
			if (!inFont.LoadMetrics()) return null;
			string guid = null,
				relid = null;
			// Only an embeddable font that kept its own data is copied into the package. In every
			// other case guid stays null, and the entry gets just its name.
			if (inFont.IsEmbeddable && !inFont.IsSubstituted)
			{
				relid = ExportToXmlPart(inFont, out guid);
			}
			// The font must be added before FontNameInUse runs, since that method looks it up by
			// Identity and would throw on a missing key.
			fonts.Add(inFont.Identity, inFont);
			XmlElement el = factory.NewElementWithAttributes(document, root, factory.NewParam(am.TagFont), factory.NewParam(am.AttName, FontNameInUse(inFont)));
			// If an embedded font was found (guid) then add it to w:font after w:name
			if (guid != null)
			{
				// Exactly one embed element is added, chosen by style: bold and italic together
				// first, then bold, then italic, else regular. Each carries the relationship id
				// and the GUID formatted by GuidFormat.
				if (inFont.Bold && inFont.Italic)
				{
					factory.NewElementWithAttributes(document, el, factory.NewParam(am.TagEmbedBoldItalic), factory.NewParam(am.AttFontKey, relid.ToString(), am.NSURI), factory.NewParam(am.AttId, string.Format(am.GuidFormat, guid)));
				}
				else if (inFont.Bold)
				{
					factory.NewElementWithAttributes(document, el, factory.NewParam(am.TagEmbedBold), factory.NewParam(am.AttFontKey, relid.ToString(), am.NSURI), factory.NewParam(am.AttId, string.Format(am.GuidFormat, guid)));
				}
				else if (inFont.Italic)
				{
					factory.NewElementWithAttributes(document, el, factory.NewParam(am.TagEmbedItalic), factory.NewParam(am.AttFontKey, relid.ToString(), am.NSURI), factory.NewParam(am.AttId, string.Format(am.GuidFormat, guid)));
				}
				else
				{
					factory.NewElementWithAttributes(document, el, factory.NewParam(am.TagEmbedRegular), factory.NewParam(am.AttFontKey, relid.ToString(), am.NSURI), factory.NewParam(am.AttId, string.Format(am.GuidFormat, guid)));
				}
			}
			return inFont;
		}
		internal string FontNameInUse(Font inFont)
		{
			// A name already set on the passed font is returned unchanged. Otherwise the recorded
			// font with the same Identity, which must be in the table, decides the name and shares
			// it.
			if (inFont.NameInUse == null)
			{
				Font inFont2 = fonts[inFont.Identity];
				if (inFont2.NameInUse == null)
				{
					// Substituted fonts take their family name and skip the counters, so several
					// of them can end up with the same name.
					if (inFont2.IsSubstituted)
					{
						// have already substituted font
						inFont2.NameInUse = inFont2.FamilyName;
					}
					else
					{
						int suffix;
						// Example: the first font named Arial finds no count, keeps the name Arial
						// and sets its count to 1. A second distinct Arial tries suffix 1; if
						// Arial joined by Dash and 1 is not taken, it uses that name, marks it 1
						// and raises the Arial count to 2.
						nameCounts.TryGetValue(inFont2.Name, out suffix);
						if (suffix <= 0)
						{
							inFont2.NameInUse = inFont2.Name;
						}
						else
						{
							// The loop steps past suffixed names already taken, such as a real
							// font whose name equals a generated one.
							for (; ; )
							{
								inFont2.NameInUse = inFont2.Name + am.Dash + suffix.ToString();
								int count;
								nameCounts.TryGetValue(inFont2.NameInUse, out count);
								if (count <= 0) break;
								suffix++;
							}
							nameCounts[inFont2.NameInUse] = 1;
						}
						nameCounts[inFont2.Name] = suffix + 1;
					}
				}
				// Copies the name onto the caller's object when it is a different instance from
				// the recorded one.
				if (inFont != inFont2) inFont.NameInUse = inFont2.NameInUse;
			}
			return inFont.NameInUse;
		}
		private string ExportToXmlPart(Font font, out string guid)
		{
			// One counter value serves both the part URI and the relationship id, so the two stay
			// paired. TrueType fonts get one extension and content type, and every other type gets
			// the other pair.
			var relid = exporter.NextRelIdCounter();
			string relstr = am.FontsRelId + relid.ToString();
			Uri fontUri = new Uri(string.Format(am.FontUriFormat, relid, (font.FontType == Font.TFontType.TrueType ? am.FontTTF : am.FontODTTF)), UriKind.Relative);
			string fontCntType = font.FontType == Font.TFontType.TrueType ? am.TrueTypeType : am.OpenTypeType;
			PackagePart fontPart = exporter.XmlPackage.CreatePart(fontUri, fontCntType, exporter.Compression);
			part.CreateRelationship(fontUri, TargetMode.Internal, am.OpenXmlFontType, relstr);
			guid = ExportPart(font.Stream, fontPart.GetStream(System.IO.FileMode.Create, System.IO.FileAccess.Write));
			return relstr;
		}
		private string ExportPart(System.IO.Stream source, System.IO.Stream dest)
		{
			// MS Spec Obfuscation scheme:
			//		Encrypted First 32 bytes of font with a new GUID.
			//
			// GUID Reversal:
			Guid guid = Guid.NewGuid();
			// The key bytes are read as hex digit pairs from the end of the formatted string, so
			// the last pair becomes byte 0.
			string uniqueString = guid.ToString(am.GuidFormatting).ToUpperInvariant();
			byte[] guidBytes = new byte[16];
			for (int cnt2 = 0; cnt2 < guidBytes.Length; cnt2++)
			{
				guidBytes[cnt2] = Convert.ToByte(uniqueString.Substring(uniqueString.Length - (cnt2 + 1) * 2, 2), 16);
			}

			// read first 32 bytes of the font:
			byte[] header = new byte[32];
			// Read may return fewer bytes than asked, so the loop keeps reading until 32 bytes
			// arrive or a read returns 0. If the source is shorter, the unread header bytes stay
			// zero.
			int nBytesRead = source.Read(header, 0, 32);

			for (int i = nBytesRead; i < 32 && nBytesRead > 0; i += nBytesRead)
			{
				nBytesRead = source.Read(header, i, 32 - i);
			}

			// encrypt the first 32 bytes:
			for (int k = 0; k < 32; ++k)
			{
				// The 16-byte key covers the 32-byte header twice: bytes 0 and 16 both use key
				// byte 0.
				int thisPos = k % guidBytes.Length;
				header[k] = (byte)(header[k] ^ guidBytes[thisPos]);
			}
			// All 32 bytes are written even when the source was shorter, and the rest of the
			// source then follows unchanged.
			dest.Write(header, 0, 32);


			FileUtils.StreamToStream(source, dest);
			// Returns the same GUID in its default hyphenated form, in upper case.
			return guid.ToString().ToUpperInvariant();
		}
	}
	#endregion
}
