using System;
using System.Diagnostics;
using System.IO;
using System.Text;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects {
	/// <summary>
	/// Encapsulation of a rich media annotation.
	/// </summary>
	public class RichMediaAnnotation : Annotation {
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private RichMediaAnnotationElement richMediaElement;

		/// <summary>
		/// Adds a new annotation to the document, on top of the current page.
		/// </summary>
		/// <param name="doc">The doc containing the annotation.</param>
		/// <param name="rect">The bounding rectangle in points.</param>
		/// <param name="filePathOrUrl">The file location either as a local path or relative or absolute URL (or a URL missing its scheme).</param>
		/// <param name="mediaType">The media type of the content: must be one of "FLASH", "SVG", "PRODUCT3D" or "TEST".</param>
		public RichMediaAnnotation(Doc doc, XRect rect, string filePathOrUrl, string mediaType) : base(doc, "RichMedia") {
			// Only these four subtypes are accepted; anything else, including null, throws before
			// any object is created.
			if (mediaType != "FLASH"
					&& mediaType != "SVG"
					&& mediaType != "PRODUCT3D"
					&& mediaType != "TEST") {
				throw new ArgumentException("must be one of 'FLASH', 'SVG', 'PRODUCT3D' or 'TEST'", nameof(mediaType));
			}
			SetRichMediaElement(new RichMediaAnnotationElement(AnnotationElement.Object));
			RichMediaElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
	
			// file or linked url
			FullFileSpecificationElement asset = new FullFileSpecificationElement(RichMediaElement, CreationOptions.Default);
			asset.EntryType = "Filespec";
			string assetNoPath;
			// Addresses starting with http, mms or rtsp (any case, so https too) are linked rather
			// than embedded; everything else is read as a local file.
			if (filePathOrUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase)
					|| filePathOrUrl.StartsWith("mms", StringComparison.OrdinalIgnoreCase)
					|| filePathOrUrl.StartsWith("rtsp", StringComparison.OrdinalIgnoreCase)) {
				asset.EntryFS = "URL";
				assetNoPath = SanitiseRemoteRelativeUrl(filePathOrUrl);
			}
			else {
				FileInfo info = new FileInfo(filePathOrUrl);
				asset.EntryEF = new EmbeddedFileSetElement(RichMediaElement, CreationOptions.Default);
				asset.EntryEF.EntryF = EmbedFile(info);
				// Only the file name is kept, never the directory, and it is made safe to use as
				// an asset name.
				assetNoPath = SanitiseLocalFilename(info.Name);
			}
			// F and UF share one sanitised name so that the asset name tree key written below
			// matches the file specification.
			asset.EntryF = assetNoPath;
			asset.EntryUF = assetNoPath;
			// Rich media needs the Adobe extension level on the document; these are the base
			// version and extension level written for it.
			RichMediaElement.Object.AdbeExtLevel = new int[] { 17, 3 };
			
			RichMediaContentElement richContent = new RichMediaContentElement(RichMediaElement, CreationOptions.Indirect);
			richContent.EntryType = "RichMediaContent";
			richContent.EntryAssets = new NameTreeNodeElement<FileSpecificationElement>(RichMediaElement, CreationOptions.Indirect);
			richContent.EntryAssets.EntryNames = new ArrayElement<Element>(RichMediaElement, CreationOptions.Default);
			// Name tree entries are key, value pairs in order: the name string first, then its
			// file specification.
			richContent.EntryAssets.EntryNames.Add(new Element(new StringAtom(assetNoPath), RichMediaElement.Host));
			richContent.EntryAssets.EntryNames.Add(asset);
			
			RichMediaConfigElement config = new RichMediaConfigElement(RichMediaElement, CreationOptions.Indirect);
			config.EntryType = "RichMediaConfiguration";
			config.EntrySubtype = mediaType;

			RichMediaInstanceElement instance = new RichMediaInstanceElement(RichMediaElement, CreationOptions.Indirect);
			instance.EntryType = "RichMediaInstance";
			instance.EntrySubtype = mediaType;
			instance.EntryParams = new RichMediaParamsElement(RichMediaElement, CreationOptions.Default);
			instance.EntryParams.EntryType = "RichMediaParams";
			instance.EntryParams.EntryBinding = "TransparentPlayback";
			instance.EntryAsset = asset;

			config.EntryInstances = new ArrayElement<RichMediaInstanceElement>(RichMediaElement, CreationOptions.Default);
			config.EntryInstances.Add(instance);
			richContent.EntryConfigurations = new ArrayElement<RichMediaConfigElement>(RichMediaElement, CreationOptions.Default);
			richContent.EntryConfigurations.Add(config);

			RichMediaElement.EntryRichMediaContent = richContent;
			
			RichMediaSettingsElement settings = new RichMediaSettingsElement(RichMediaElement, CreationOptions.Indirect);
			settings.EntryType = "RichMediaSettings";
			settings.EntryActivation = new RichMediaActivationElement(RichMediaElement, CreationOptions.Default);
			settings.EntryActivation.EntryType = "RichMediaActivation";
			// Activation points at the single configuration built above, so changing the
			// configuration list must keep this reference valid.
			settings.EntryActivation.EntryConfiguration = config;
			
			RichMediaElement.EntryRichMediaSettings = settings;
		}

		internal RichMediaAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		/// <summary>
		/// Gets the element containing the vendor-specific part of the annotation.
		/// </summary>
		public RichMediaAnnotationElement RichMediaElement {
			get { return richMediaElement; }
		}

		private void SetRichMediaElement(RichMediaAnnotationElement value) {
			richMediaElement = value;
		}

		private static String SanitiseLocalFilename(String assetName) {
			assetName = HttpUtils.UrlPathEncode(assetName); //just change disallowed chars and utf8 to % escapes
			int length = assetName.Length;
			if (length > 255) length = 255;
			// Trailing dots are removed; a name made only of dots becomes "asset". The length is
			// first capped at 255.
			while (assetName[length - 1] == '.') { // cut off dots
				length--;
				if (length <= 0) return "asset";
			}
			// dont split % escapes (should never have any trailing % anyway)
			if (assetName[length - 1] == '%') length--;
			else if (length > 1 && assetName[length - 2] == '%') length -= 2;
			if (length < assetName.Length)
				assetName = assetName.Substring(0, length);
			return assetName;
		}
		
		private static Boolean IsHexChar (char c) {
			return c >= '0' && c <= '9' || c >= 'A' && c <= 'F' || c >= 'a' && c <= 'f';
		}
		
		private static String SanitiseRemoteRelativeUrl(String assetFile) {
			int qsIndex = assetFile.IndexOf('?');
			// Without a query string the whole address is path-encoded as one piece.
			if (qsIndex < 0) return HttpUtils.UrlPathEncode(assetFile);
			qsIndex++;
			String qs = assetFile.Substring(qsIndex);	// unknown char set assumption here 
			String escQs = Uri.EscapeDataString(qs);
			// If escaping the query string changed nothing, it holds no characters needing
			// escapes.
			if (escQs.Length <= qs.Length) return HttpUtils.UrlPathEncode(assetFile); // no double encodes needed in qs
			// The substring includes the '?', so path ends with it and the query is appended
			// directly.
			String path = HttpUtils.UrlPathEncode(assetFile.Substring(0, qsIndex));
			StringBuilder sb = null;
			int lastNoncontigSegment = 0;
			// find any escape sequences
			for (int i = 0; (i = escQs.IndexOf("%25", i, StringComparison.Ordinal)) >= 0 && i + 4 < escQs.Length; i+=3) {
				// double escape now needed
				if (IsHexChar(escQs[i + 3]) && IsHexChar(escQs[i + 4])) {
					if (sb == null) sb = new StringBuilder(path);
					// Copies up to and including the '%' but not the "25" that follows it.
					sb.Append(escQs, lastNoncontigSegment, i + 1 - lastNoncontigSegment);
					lastNoncontigSegment = i + 3;
					i += 2; // Ignore double escape
				}
			}
			// No existing escapes were found, so the fully escaped query is used as it is.
			if (sb == null) return path + escQs; // No double escape needed
			sb.Append(escQs, lastNoncontigSegment, escQs.Length - lastNoncontigSegment);
			return sb.ToString();
		}

		/// <summary>
		/// JS condition string to be evaluated when the rich media annotation should be activated, or null to make it always active.
		/// </summary>
		/// <remarks>
		/// Use "doc.media.avState == 1" to tie the annotation to the lifetime of an inline movie or SWF on the page.
		/// </remarks>
		public string ActivationCondition {
			set {
				// The settings and activation exist from the public constructor, so this never
				// needs to create them.
				RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryCondition = value;
			}
		}

		/// <summary>
		/// JS condition string to be evaluated when the rich media annotation should be deactivated, or null to make the annotation never be deactivated.
		/// </summary>
		/// <remarks>
		/// Use "doc.media.avState == 0" to tie the annotation to the lifetime of an inline movie or SWF on the page.
		/// </remarks>
		public string DeactivationCondition {
			set {
				// Deactivation is optional and only created the first time a condition is set.
				if(RichMediaElement.EntryRichMediaSettings.EntryDeactivation==null) {
					RichMediaElement.EntryRichMediaSettings.EntryDeactivation = new RichMediaDeactivationElement(AnnotationElement, CreationOptions.Default);
				}
				RichMediaElement.EntryRichMediaSettings.EntryDeactivation.EntryCondition = value;
			}
		}

		/// <summary>
		/// Flash variables to be supplied in the request URL when fetching Flash/SVG resource over HTTP.
		/// </summary>
		public string FlashVars {
			set {
				// Always writes to the first instance of the only configuration made by the
				// constructor.
				RichMediaParamsElement paramsElem = RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryConfiguration.EntryInstances[0].EntryParams;
				if (string.IsNullOrEmpty(value)) {
					paramsElem.EntryFlashVars = null;	
				} else if (value.Length <= 128) {
					paramsElem.EntryFlashVars = new Element(new StringAtom(value),AnnotationElement.Object);				
				} else {
					StreamObject stm = new StreamObject(Soup);
					stm.SetText(value);
					stm.CompressFlate();
					paramsElem.EntryFlashVars = new Element(new RefAtom(stm),AnnotationElement.Object);
				}
			}
		}
	}
}
