/*
 * Builds a PDF Screen annotation that plays a media file or URL through a rendition action fired
 * when the page becomes visible, and wraps existing screen objects. The constructor settles the
 * content type, guessing it from the file extension when none is given. It builds a file
 * specification that either references the URL or embeds the local file, then chains media clip
 * data into a media rendition and a rendition action. Finally it attaches that action to the
 * annotation's page-visible additional-actions entry.
 */
namespace WebAlvetor.ABCpdf14.Objects
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Elements;
    using WebAlvetor.ABCpdf14.Internal;

    public class ScreenAnnotation : Annotation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ScreenAnnotationElement screenElement;

        /// <summary>
        /// A null content type makes the other constructor guess it from the extension.
        /// </summary>
        public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl) : this(doc, rect, filePathOrUrl, null)
        {
        }

        public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl, string contentType) : base(doc, "Screen")
        {
            bool isUrl = filePathOrUrl.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("https:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("ftp:", StringComparison.OrdinalIgnoreCase);
            if (contentType == null)
            {
                int count = -1;
                if (isUrl)
                {
                    count = filePathOrUrl.IndexOfAny(new char[] { '?', '#' });
                }
                if (count < 0)
                {
                    count = filePathOrUrl.Length;
                }
                contentType = Annotation.GetMimeType(filePathOrUrl, count);
                // The constructor throws if no content type can be guessed.
                if (contentType == null)
                {
                    throw new NotSupportedException("Unable to guess the extension of a file to set content type.");
                }
            }
            this.SetScreenElement(new ScreenAnnotationElement(this));
            this.ScreenElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            FullFileSpecificationElement fileSpec = new FullFileSpecificationElement(this.ScreenElement, CreationOptions.Default);
            fileSpec.EntryType = "Filespec";
            if (isUrl)
            {
                fileSpec.EntryFS = "URL";
                // URLs are stored as given, without encoding.
                fileSpec.EntryF = filePathOrUrl;
            }
            else
            {
                // Local files are named by their file name only, and their bytes are embedded.
                FileInfo fileInfo = new FileInfo(filePathOrUrl);
                fileSpec.EntryF = fileInfo.Name;
                fileSpec.EntryUF = fileInfo.Name;
                fileSpec.EntryEF = new EmbeddedFileSetElement(this.ScreenElement, CreationOptions.Default);
                fileSpec.EntryEF.EntryF = this.CreateEmbeddedFile(fileInfo);
            }
            MediaClipDataElement clipData = new MediaClipDataElement(this.ScreenElement, CreationOptions.Indirect);
            clipData.EntryS = "MCD";
            clipData.EntryP = new MediaPermissionsElement(this.ScreenElement, CreationOptions.Default);
            clipData.EntryP.EntryTF = "TEMPNAME";
            clipData.EntryCT = contentType;
            clipData.EntryD = fileSpec;
            MediaRenditionElement rendition = new MediaRenditionElement(this.ScreenElement, CreationOptions.Indirect);
            rendition.EntryS = "MR";
            rendition.EntryC = clipData;
            RenditionActionElement action = new RenditionActionElement(this.ScreenElement, CreationOptions.Indirect);
            action.EntryS = "Rendition";
            action.EntryOP = 4;
            // The action refers back to this annotation, so the rendition plays inside it.
            action.EntryAN = this.ScreenElement;
            action.EntryR = rendition;
            this.ScreenElement.EntryAA = new AnnotationAdditionalActionsElement(this.ScreenElement, CreationOptions.Default);
            this.ScreenElement.EntryAA.EntryPV = action;
        }

        internal ScreenAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
            this.SetScreenElement(new ScreenAnnotationElement(this));
        }

        public ScreenAnnotationElement ScreenElement
        {
            get
            {
                return this.screenElement;
            }
        }

        private void SetScreenElement(ScreenAnnotationElement element)
        {
            this.screenElement = element;
        }
    }
}
