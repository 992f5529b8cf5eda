using System;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Resources;
using WebAlvetor.ABCpdf13.Elements;

namespace WebAlvetor.ABCpdf13.Objects {
	/// <summary>
	/// The RichMediaAnnotation class inherits from <see cref="Annotation"/>, and represents a media annotation.
	/// <para>This type was introduced in ABCpdf 9.0.2.0.</para>
	/// </summary>
 	public class RichMediaAnnotation : Annotation {
		/// <summary>
		/// Constructs a RichMediaAnnotation object.
		/// </summary>
		/// <param name="doc"><see cref="Doc"/> that the rich media annotation belongs to.</param>
		/// <param name="rect">Bounding rectangle of the annotation, for example <c>new XRect(72, 144, 400, 300)</c>.</param>
		/// <param name="filePathOrUrl">The file path or url of the media file.</param>
		/// <param name="mediaType">Media type, used to determine player appropriate player. Supported values are "SWF", "FLV", "MOV" and "MPEG".</param>
		public RichMediaAnnotation(Doc doc, XRect rect, string filePathOrUrl, string mediaType) : base(doc, "RichMedia") {
			// Only these four exact, case-sensitive strings are accepted; "swf" or "MP4" throw
			// before anything is added to the document.
			if (mediaType != "SWF" && mediaType != "FLV" && mediaType != "MOV" && mediaType != "MPEG") throw new ArgumentException(ExceptionText.InvalidMediaType, "mediaType");
			SetEntryRichMediaAnnotation(new RichMediaAnnotationElement(AnnotationElement.Object));
			RichMediaElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			FullFileSpecificationElement spec = new FullFileSpecificationElement(RichMediaElement);
			spec.EntryType = "Filespec";
			string n;
			// We do have to encode probable filenames, but we don't need to (and a certain plugin fails
			// to work if we do) encode file extensions. So encode the part that should be fully encoded,
			// but not the part that shouldn't.
			if (filePathOrUrl.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("https:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) {
				spec.EntryFS = "URL";
				n = EncodeUrlNameMostly(filePathOrUrl);
			} else {
				FileInfo fil = new FileInfo(filePathOrUrl);
				spec.EntryEF = new EmbeddedFileSetElement(RichMediaElement);
				spec.EntryEF.EntryF = EmbeddedFile(fil);
				n = EncodeFileNameMostly(fil.Name);
			}
			spec.EntryF = n;
			spec.EntryUF = n;
			// This records the Adobe extension level the rich media entries depend on.
			RichMediaElement.Object.AdbeExtLevel = new int[] { 17, 3 };
			// create content
			RichMediaContentElement richMediaContent = new RichMediaContentElement(RichMediaElement, CreationOptions.Indirect);
			richMediaContent.EntryType = "RichMediaContent";
			richMediaContent.EntryAssets = new NameTreeNodeElement<FileSpecificationElement>(RichMediaElement, CreationOptions.Indirect);
			richMediaContent.EntryAssets.EntryNames = new ArrayElement<Element>(RichMediaElement);
			// The name tree holds key and value pairs in order, so the name string must be added
			// directly before its file specification.
			richMediaContent.EntryAssets.EntryNames.Add(new Element(new StringAtom(n), RichMediaElement.Host));
			richMediaContent.EntryAssets.EntryNames.Add(spec);
			// create configuration
			RichMediaConfigElement richMediaConfig = new RichMediaConfigElement(RichMediaElement, CreationOptions.Indirect);
			richMediaConfig.EntryType = "RichMediaConfig";
			richMediaConfig.EntrySubtype = mediaType;
			// create instance
			RichMediaInstanceElement richMediaInstance = new RichMediaInstanceElement(RichMediaElement, CreationOptions.Indirect);
			richMediaInstance.EntryType = "RichMediaInstance";
			richMediaInstance.EntrySubtype = mediaType;
			richMediaInstance.EntryParams = new RichMediaParamsElement(RichMediaElement);
			richMediaInstance.EntryParams.EntryType = "RichMediaParams";
			richMediaInstance.EntryParams.EntryBinding = "Foreground";
			richMediaInstance.EntryAsset = spec;
			richMediaConfig.EntryInstances = new ArrayElement<RichMediaInstanceElement>(RichMediaElement);
			richMediaConfig.EntryInstances.Add(richMediaInstance);
			// all together
			richMediaContent.EntryConfigurations = new ArrayElement<RichMediaConfigElement>(RichMediaElement);
			richMediaContent.EntryConfigurations.Add(richMediaConfig);
			RichMediaElement.EntryRichMediaContent = richMediaContent;
			// create settings
			RichMediaSettingsElement richMediaSettings = new RichMediaSettingsElement(RichMediaElement, CreationOptions.Indirect);
			richMediaSettings.EntryType = "RichMediaSettings";
			richMediaSettings.EntryActivation = new RichMediaActivationElement(RichMediaElement);
			richMediaSettings.EntryActivation.EntryType = "RichMediaActivation";
			// Activation points at the same configuration object that was added to the content,
			// not a copy.
			richMediaSettings.EntryActivation.EntryConfiguration = richMediaConfig;
			RichMediaElement.EntryRichMediaSettings = richMediaSettings;
		}
 		/// <summary>
		/// Constructs a RichMediaAnnotation object from an existing PDF object.
		/// </summary>
		/// <param name="inIndirectObject">PDF indirect object, typically created by parsing an existing PDF file. The object's dictionary will be reworked into a form suitable for annotation generation.</param>
		/// <param name="objects">Object Soup the annotation belongs to.</param>
		internal RichMediaAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
			SetEntryRichMediaAnnotation(new RichMediaAnnotationElement(this));
		}
		/// <summary>
		/// Gets the <see cref="RichMediaAnnotationElement"/> object.
		/// </summary>
		public RichMediaAnnotationElement RichMediaElement { get { return _richMediaElement; } }
		/// <exclude/>
		void SetEntryRichMediaAnnotation(RichMediaAnnotationElement richMediaElement) {
			_richMediaElement = richMediaElement;
		}
 		/// <summary>
		/// Sets the expression evaluated to determine if media should be activated upon page open.
		/// <para>In any given context an expression can evaluate to true, false or unknown. Rich Media content shall be played if at least one activation condition evaluates to true and none evaluates to false.</para>
		/// If a null expression is provided the expression will be deleted.
		/// </summary>
		public string ActivationCondition { set { RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryCondition = value; } }
		/// <summary>
		/// Sets the expression evaluated to determine if media should be deactivated upon page close.
		/// <para>In any given context an expression can evaluate to true, false or unknown. Rich Media content shall be deactivated if at least one deactivation condition evaluates to true and none evaluates to false.</para>
		/// If a null expression is provided the expression will be deleted.
		/// </summary>
		public string DeactivationCondition { set { if (RichMediaElement.EntryRichMediaSettings.EntryDeactivation == null) RichMediaElement.EntryRichMediaSettings.EntryDeactivation = new RichMediaDeactivationElement(AnnotationElement); RichMediaElement.EntryRichMediaSettings.EntryDeactivation.EntryCondition = value; } }
		/// <summary>
		/// Sets the FlashVars debugging and authoring variable.
		/// <para>If a null FlashVars is provided the FlashVars will be deleted.</para>		
		/// </summary>
		public string FlashVars { 
			set { 
				// This assumes the annotation still has the single instance built by the public
				// constructor; an annotation read from a file may lack any of these entries.
				RichMediaParamsElement p = RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryConfiguration.EntryInstances[0].EntryParams;
				if (String.IsNullOrEmpty(value)) {
					p.EntryFlashVars = null;
				} else {
					// store externally if needed
					if (value.Length <= 128) {
						p.EntryFlashVars = new Element(new StringAtom(value), AnnotationElement.Object);
					} else {
						StreamObject pStream = new StreamObject(Soup);
						pStream.SetText(value);
						pStream.CompressFlate();
						p.EntryFlashVars = new Element(new RefAtom(pStream), AnnotationElement.Object);
					}
				}
			}
		} 
		/// <exclude/>
		private RichMediaAnnotationElement _richMediaElement;
		/// <exclude/>
		static string EncodeFileNameMostly(string s) {
			s = HttpUtils.UrlPathEncode(s);
			int len = s.Length;
			if (len > 255) len = 255;
			// Drop trailing full stops.
			while (s[len - 1] == '.') {
				// A name made only of full stops ends up empty here.
				if (--len <= 0) return "";
			}
			// Drop any broken up escapes.
			if (s[len - 1] == '%') {
				len--;
			} else if (s[len - 2] == '%') {
				len -= 2;
			}
			if (len < s.Length) s = s.Substring(0, len);
			return s;
		}
		/// <exclude/>
		static bool IsHex(char ch) {
			return (ch >= '0' && ch <= '9') || (ch >= 'A' && ch <= 'F') || (ch >= 'a' && ch <= 'f');
		}
		/// <exclude/>
		static string EncodeUrlNameMostly(string url) {
			// Escape everything except the question mark and any escapes already in the url.
			int i = url.IndexOf('?');
			// Without a query the whole URL is path-encoded as usual.
			if (i < 0) return HttpUtils.UrlPathEncode(url);
			i++;
			string query = url.Substring(i);
			string valEscd = Uri.EscapeDataString(query);
			// Check whether anything needs escaping.
			if (valEscd.Length <= query.Length) return HttpUtils.UrlPathEncode(url);
			// Unencode anything originally escaped as long as it should definitely be escaped.
			string beg = HttpUtils.UrlPathEncode(url.Substring(0, i));
			StringBuilder b = null;
			int p = 0;
			// The loop only stops at a '%' followed by at least four more characters, because an
			// original "%41" becomes "%2541" after escaping.
			for (int e = 0; (e = valEscd.IndexOf('%', e)) >= 0 && e + 4 < valEscd.Length; e += 3) {
				// Only a "%25" followed by two hex digits counts as an escape that was already in
				// the URL; any other '%' stays escaped.
				if (!IsHex(valEscd[e + 3]) || !IsHex(valEscd[e + 4])) continue;
				if (b == null) b = new StringBuilder(beg);
				// This copies up to and including the '%' and then skips the "25", turning "%2541"
				// back into "%41".
				b.Append(valEscd, p, e + 1 - p);
				p = e + 3;
				e += 2;
			}
			// If no earlier escapes were found, the escaped query is simply appended to the
			// encoded prefix.
			if (b == null) return beg + valEscd;
			b.Append(valEscd, p, valEscd.Length - p);
			return b.ToString();
		}
	}
}
