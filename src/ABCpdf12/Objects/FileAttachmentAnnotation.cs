/*
 * Creates a file-attachment annotation on a document page and embeds a file in it. Each public
 * constructor starts the base Annotation with a fixed subtype key and wraps its object in a
 * FileAttachmentAnnotationElement. It then sets the rectangle and builds a full file specification
 * whose F and UF entries hold the file name and whose embedded-file set points at the data written
 * by WriteFileToDoc. The first public constructor takes the name and contents from a path; the
 * second takes bytes with an explicit name and dates. The internal constructor wraps an existing
 * object and leaves FileAttachmentElement unset.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using am = WebAlvetor.ABCpdf12.Atoms.AtomKeyCache;

namespace WebAlvetor.ABCpdf12.Objects
{
	public class FileAttachmentAnnotation : Annotation
	{
		#region Constructors

		/// <summary>
		/// FileAttachmentAnnotation constructor.
		/// </summary>
		public FileAttachmentAnnotation(Doc doc, XRect rect, string filePath) : base(doc, am.bkh(-420778530))
		{
			// setup guts
			FileAttachmentElement = new FileAttachmentAnnotationElement(AnnotationElement.Object);
			FileAttachmentElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			FullFileSpecificationElement fileSpecification = new FullFileSpecificationElement(FileAttachmentElement, CreationOptions.Default);
			fileSpecification.EntryType = am.bkh(-420790514);
			// FileInfo.Name keeps only the last path component, so no directories are recorded in
			// F or UF.
			FileInfo fileInfo = new FileInfo(filePath);
			fileSpecification.EntryF = fileInfo.Name;
			fileSpecification.EntryUF = fileInfo.Name;
			fileSpecification.EntryEF = new EmbeddedFileSetElement(FileAttachmentElement, CreationOptions.Default);
			fileSpecification.EntryEF.EntryF = WriteFileToDoc(fileInfo);
			FileAttachmentElement.EntryFS = fileSpecification;
		}

		public FileAttachmentAnnotation(Doc doc, XRect rect, byte[] data, string fileName, DateTime modDate, DateTime creationDate) : base(doc, am.bkh(-420778530))
		{
			// setup guts
			FileAttachmentElement = new FileAttachmentAnnotationElement(AnnotationElement.Object);
			FileAttachmentElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			FullFileSpecificationElement fileSpecification = new FullFileSpecificationElement(FileAttachmentElement, CreationOptions.Default);
			fileSpecification.EntryType = am.bkh(-420790514);
			fileSpecification.EntryF = fileName;
			fileSpecification.EntryUF = fileName;
			fileSpecification.EntryEF = new EmbeddedFileSetElement(FileAttachmentElement, CreationOptions.Default);
			// The caller supplies the name and both dates directly instead of reading them from
			// disk.
			fileSpecification.EntryEF.EntryF = WriteFileToDoc(data, fileName, modDate, creationDate);
			FileAttachmentElement.EntryFS = fileSpecification;
		}
		/// <summary>
		/// Used for existing annotations; FileAttachmentElement stays null for these.
		/// </summary>
		internal FileAttachmentAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
        #endregion

        /// <summary>
        /// Assigned only by the public constructors.
        /// </summary>
        public FileAttachmentAnnotationElement FileAttachmentElement {
        	get;
        	private set;
        }
    }
}
