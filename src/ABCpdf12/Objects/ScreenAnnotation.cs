using System;
using System.Diagnostics;
using System.IO;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects {
	/// <summary>
	/// Encapsulation of a screen annotation.
	/// </summary>
	public class ScreenAnnotation : Annotation {
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private ScreenAnnotationElement screenElement;

		/// <summary>
		/// This method adds a new screen annotation to the document, on top of the current
		/// page, the content type generated from the file extension and falls back to an exception if that isnt fed enough information to guess the type correctly.
		/// </summary>
		/// <param name="doc">The doc containing the annotation.</param>
		/// <param name="rect">The bounding rectangle in points.</param>
		/// <param name="filePathOrUrl">The file location either as a local path or relative or absolute URL (or a URL missing its scheme).</param>
		public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl) : this(doc, rect, filePathOrUrl, null) {
		}

		/// <summary>
		/// This method adds a new screen annotation to the document, on top of the current page.
		/// </summary>
		/// <param name="doc">The doc containing the annotation.</param>
		/// <param name="rect">The bounding rectangle in points.</param>
		/// <param name="filePathOrUrl">The file location either as a local path or relative or absolute remote URL.</param>
		/// <param name="contentType">The Internet media type of the content, for example "application/pdf".</param>
		public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl, string contentType) : base(doc, "Screen") {
			bool isLink = filePathOrUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase)
					|| filePathOrUrl.StartsWith("mms", StringComparison.OrdinalIgnoreCase)
					|| filePathOrUrl.StartsWith("rtsp", StringComparison.OrdinalIgnoreCase);

			if (contentType == null) {
				int pathEnd = -1;
				// For links the extension is searched only before any query or fragment, e.g.
				// "a.mp4?x=1" uses "a.mp4".
				if (isLink) pathEnd = filePathOrUrl.IndexOfAny(new[] {'?', '#'});
				if (pathEnd < 0) pathEnd = filePathOrUrl.Length;
				// GetContentType returns null for an unknown extension, which is turned into an
				// exception here.
				contentType = GetContentType(filePathOrUrl, pathEnd);
				if (contentType == null) {
					throw new NotSupportedException("Not given a multipurpose media type (Unknown file extension)");
				}
			}
			SetScreenElement(new ScreenAnnotationElement(this));
			ScreenElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
		
			FullFileSpecificationElement asset = new FullFileSpecificationElement(ScreenElement, CreationOptions.Default);
			asset.EntryType = "Filespec";
			if (isLink) {
				asset.EntryFS = "URL";
				// A link is stored as given, with no encoding and no UF entry, unlike the embedded
				// case.
				asset.EntryF = filePathOrUrl;
			} else {
				FileInfo info = new FileInfo(filePathOrUrl);
				asset.EntryF = info.Name;
				asset.EntryUF = info.Name;
				asset.EntryEF = new EmbeddedFileSetElement(ScreenElement, CreationOptions.Default);
				asset.EntryEF.EntryF = EmbedFile(info);								
			}
			
			MediaClipDataElement content = new MediaClipDataElement(ScreenElement, CreationOptions.Indirect);
			content.EntryS = "MCD";
			content.EntryP = new MediaPermissionsElement(ScreenElement, CreationOptions.Default);
			// TEMPACCESS allows the player to write a temporary file to play the media.
			content.EntryP.EntryTF = "TEMPACCESS";
			content.EntryCT = contentType;
			content.EntryD = asset;
			
			MediaRenditionElement rendition = new MediaRenditionElement(ScreenElement, CreationOptions.Indirect);
			rendition.EntryS = "MR";
			rendition.EntryC = content;

			RenditionActionElement action = new RenditionActionElement(ScreenElement, CreationOptions.Indirect);
			action.EntryS = "Rendition";
			// Operation 4 plays the rendition if it is not already playing, otherwise it resumes.
			action.EntryOP = 4;
			action.EntryAN = ScreenElement;
			action.EntryR = rendition;
			
			ScreenElement.EntryAA = new AnnotationAdditionalActionsElement(ScreenElement, CreationOptions.Default);
			// /PV is the page view event activation
			ScreenElement.EntryAA.EntryPV = action;
		}
		
		internal ScreenAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		/// <summary>
		/// Gets the element containing the playback-specific part of the annotation.
		/// </summary>
		public ScreenAnnotationElement ScreenElement {
			get { return screenElement; }
		}

		private void SetScreenElement(ScreenAnnotationElement value) {
			screenElement = value;
		}
	}
}
