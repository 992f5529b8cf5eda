using System;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Resources;
using WebAlvetor.ABCpdf13.Elements;

namespace WebAlvetor.ABCpdf13.Objects {
	/// <summary>
	/// The ScreenAnnotation class inherits from <see cref="Annotation"/>, and represents a screen annotation.
	/// <para>This type was introduced in ABCpdf 9.0.2.0.</para>
	/// </summary>
 	public class ScreenAnnotation : Annotation {
		/// <summary>
		/// Constructs a ScreenAnnotation object using file path or url supplied.
		/// </summary>
		/// <param name="doc"><see cref="Doc"/> that the screen annotation belongs to.</param>
		/// <param name="rect">Bounding rectangle of the annotation, for example <c>new XRect(72, 144, 320, 180)</c>.</param>
		/// <param name="filePathOrUrl">The file path or url of the media file.</param>
		public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl) : this(doc, rect, filePathOrUrl, null) {}
		/// <summary>
		/// Constructs a ScreenAnnotation object using file path or url, and content type supplied.
		/// </summary>
		/// <param name="doc"><see cref="Doc"/> that the screen annotation belongs to.</param>
		/// <param name="rect">Bounding rectangle of the annotation, for example <c>new XRect(72, 144, 320, 180)</c>.</param>
		/// <param name="filePathOrUrl">The file path or url of the media file.</param>
		/// <param name="contentType">MIME type of the media. Method will attempt to derive this from the file path or url if not supplied, otherwise an exception will be thrown if unsuccessful.</param>
		public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl, string contentType) : base(doc, "Screen") {
			// determine whether we're dealing with URL or File
			bool isUrl = filePathOrUrl.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("https:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("file:", StringComparison.OrdinalIgnoreCase);

			// derive content type if necessary
			if (contentType == null) {
				int end = -1;
				// For a URL, the extension is taken from before any query or fragment, so
				// "clip.mp4?x=1" is read as "clip.mp4".
				if (isUrl) end = filePathOrUrl.IndexOfAny(new char[2] { '?', '#' });
				if (end < 0) end = filePathOrUrl.Length;
				contentType = GetContentType(filePathOrUrl, end);
				// This throws before any annotation entries are created, so a failed lookup
				// changes nothing.
				if (contentType == null) throw new NotSupportedException(ExceptionText.FailedDeriveContentType);
			}

			// create screen annotation
			SetEntryScreenAnnotation(new ScreenAnnotationElement(this));
			ScreenElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);

			// create specification
			FullFileSpecificationElement spec = new FullFileSpecificationElement(ScreenElement);
			spec.EntryType = "Filespec";
			if (isUrl) {
				spec.EntryFS = "URL";
				// The URL is stored exactly as given, unlike the rich media annotation, which
				// encodes it.
				spec.EntryF = filePathOrUrl;
			} else {
				FileInfo fil = new FileInfo(filePathOrUrl);
				spec.EntryF = fil.Name;
				spec.EntryUF = fil.Name;
				spec.EntryEF = new EmbeddedFileSetElement(ScreenElement);
				// The file is read and embedded in the document, so the file path must exist when
				// the annotation is constructed.
				spec.EntryEF.EntryF = EmbeddedFile(fil);
			}

			// create media clip
			MediaClipDataElement media = new MediaClipDataElement(ScreenElement, CreationOptions.Indirect);
			media.EntryS = "MCD";
			media.EntryP = new MediaPermissionsElement(ScreenElement);
			// TEMPACCESS allows a viewer to write the clip to a temporary file in order to play
			// it.
			media.EntryP.EntryTF = "TEMPACCESS";
			media.EntryCT = contentType;
			media.EntryD = spec;

			// create selector
			MediaRenditionElement selector = new MediaRenditionElement(ScreenElement, CreationOptions.Indirect);
			selector.EntryS = "MR";
			selector.EntryC = media;

			// action
			RenditionActionElement action = new RenditionActionElement(ScreenElement, CreationOptions.Indirect);
			action.EntryS = "Rendition";
			// The clip is played or stopped by this action, and it is triggered when the page
			// becomes visible.
			action.EntryOP = (int)RenditionOperation.PlayStop;
			// The action points back at its own annotation so the viewer knows where to play the
			// clip.
			action.EntryAN = ScreenElement;
			action.EntryR = selector;

			// add to element
			ScreenElement.EntryAA = new AnnotationAdditionalActionsElement(ScreenElement);
			// PV fires when the page becomes visible, which is how the clip starts with the page.
			ScreenElement.EntryAA.EntryPV = action;
		}
 		/// <summary>
		/// Constructs a ScreenAnnotation object from an existing PDF object.
		/// </summary>
		/// <param name="inIndirectObject">PDF indirect object, typically created by parsing an existing PDF file. The object's dictionary will be reworked into a form suitable for annotation generation.</param>
		/// <param name="objects">Object Soup the annotation belongs to.</param>
		internal ScreenAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
			SetEntryScreenAnnotation(new ScreenAnnotationElement(this));
		}
		/// <summary>
		/// Gets the <see cref="ScreenAnnotationElement"/> object.
		/// </summary>
		public ScreenAnnotationElement ScreenElement { get { return _screenElement; } }
		/// <exclude/>
		void SetEntryScreenAnnotation(ScreenAnnotationElement screenElement) {
			_screenElement = screenElement;
		}
		/// <exclude/>
		private ScreenAnnotationElement _screenElement;
	}
}
