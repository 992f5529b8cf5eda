/*
 * Builds a file attachment annotation. Each public constructor fills in a rectangle and a full
 * file specification whose embedded file set refers to the file content, while the internal
 * constructor wraps an existing object. The element is stored first because every later step
 * reaches the structure through FileAttachmentElement.
 */
using System;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// FileAttachmentAnnotation
    /// </summary>
    public class FileAttachmentAnnotation : Annotation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FileAttachmentAnnotationElement mFileAttachmentElement;

        /// <summary>
        /// FileAttachmentAnnotation constructor.
        /// </summary>
        public FileAttachmentAnnotation(Doc doc, XRect rect, string filePath) : base(doc, am.bkh(-420778530))
        {
            // This must come first, because the following lines read FileAttachmentElement, which
            // stays null until this call.
            SetFileAttachmentElement(new FileAttachmentAnnotationElement(AnnotationElement.Object));
            FileAttachmentElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            FullFileSpecificationElement fullFileSpecificationElement = new FullFileSpecificationElement(FileAttachmentElement, CreationOptions.Default);
            fullFileSpecificationElement.EntryType = am.bkh(-420790514);
            FileInfo fileInfo = new FileInfo(filePath);
            // Only the final name component from FileInfo.Name goes into both name entries, so for
            // a path such as C:\docs\report.txt both hold report.txt.
            fullFileSpecificationElement.EntryF = fileInfo.Name;
            fullFileSpecificationElement.EntryUF = fileInfo.Name;
            fullFileSpecificationElement.EntryEF = new EmbeddedFileSetElement(FileAttachmentElement, CreationOptions.Default);
            // The content entry comes from GetRefAtomForFile, given the FileInfo.
            fullFileSpecificationElement.EntryEF.EntryF = GetRefAtomForFile(fileInfo);
            FileAttachmentElement.EntryFS = fullFileSpecificationElement;
        }

        /// <summary>
        /// FileAttachmentAnnotation constructor.
        /// </summary>
        public FileAttachmentAnnotation(Doc doc, XRect rect, byte[] data, string fileName, DateTime modDate, DateTime creationDate) : base(doc, am.bkh(-420778530))
        {
            SetFileAttachmentElement(new FileAttachmentAnnotationElement(AnnotationElement.Object));
            FileAttachmentElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            FullFileSpecificationElement fullFileSpecificationElement = new FullFileSpecificationElement(FileAttachmentElement, CreationOptions.Default);
            fullFileSpecificationElement.EntryType = am.bkh(-420790514);
            // Here the caller's fileName is used as given, with no path stripping, and the two
            // dates travel with the bytes to GetRefAtomForFile.
            fullFileSpecificationElement.EntryF = fileName;
            fullFileSpecificationElement.EntryUF = fileName;
            fullFileSpecificationElement.EntryEF = new EmbeddedFileSetElement(FileAttachmentElement, CreationOptions.Default);
            fullFileSpecificationElement.EntryEF.EntryF = GetRefAtomForFile(data, fileName, modDate, creationDate);
            FileAttachmentElement.EntryFS = fullFileSpecificationElement;
        }

        internal FileAttachmentAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
            // Loading an existing annotation builds the element around this object instead of
            // AnnotationElement.Object and writes no entries.
            SetFileAttachmentElement(new FileAttachmentAnnotationElement(this));
        }

        /// <summary>
        /// The element describing the file attachment.
        /// </summary>
        public FileAttachmentAnnotationElement FileAttachmentElement
        {
            get
            {
                return mFileAttachmentElement;
            }
        }

        private void SetFileAttachmentElement(FileAttachmentAnnotationElement element)
        {
            mFileAttachmentElement = element;
        }
    }
}
