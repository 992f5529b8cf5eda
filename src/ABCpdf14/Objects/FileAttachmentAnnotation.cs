using System;
using System.Diagnostics;

using System.IO;

using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>Represents a PDF file attachment annotation.</summary>
	public class FileAttachmentAnnotation : Annotation
	{
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private FileAttachmentAnnotationElement mFileAttachmentElement;

	/// <summary>Initializes an instance of the <see cref="FileAttachmentAnnotation">FileAttachmentAnnotation</see> class with the specified settings.</summary>
		public FileAttachmentAnnotation(Doc doc, XRect rect, string filePath) : base(doc, am.bkh(-420778530)) {
			// The element must be set before the property setters below, all of which go through
			// FileAttachmentElement.
			SetFileAttachmentElement(new
				FileAttachmentAnnotationElement(AnnotationElement.Object));
			FileAttachmentElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			FullFileSpecificationElement fileSpec = new FullFileSpecificationElement(FileAttachmentElement, CreationOptions.Default);
			fileSpec.EntryType = am.bkh(-420790514);
				// Only the bare file name, without its directory, is stored as the displayed name
				// in both the F and UF entries. The file's contents are embedded through CreateEmbeddedFile.
				FileInfo f = new System.IO.FileInfo(filePath);
			fileSpec.EntryF=f.Name;
			fileSpec.EntryUF=f.Name;
			fileSpec.EntryEF = new EmbeddedFileSetElement(FileAttachmentElement, CreationOptions.Default);
			fileSpec.EntryEF.EntryF = CreateEmbeddedFile(f);
			FileAttachmentElement.EntryFS = fileSpec;
		}

	/// <summary>Initializes an instance of the <see cref="FileAttachmentAnnotation">FileAttachmentAnnotation</see> class with the specified settings.</summary>
		public FileAttachmentAnnotation(Doc doc, XRect rect, byte[] data, string fileName, DateTime modDate, DateTime creationDate) : base(doc, am.bkh(-420778530)) {
			SetFileAttachmentElement(new
				FileAttachmentAnnotationElement(AnnotationElement.Object));
			FileAttachmentElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			FullFileSpecificationElement fileSpec = new FullFileSpecificationElement(FileAttachmentElement, CreationOptions.Default);
			fileSpec.EntryType = am.bkh(-420790514);
			fileSpec.EntryF=fileName;
			fileSpec.EntryUF=fileName;
			fileSpec.EntryEF = new EmbeddedFileSetElement(FileAttachmentElement, CreationOptions.Default);
			// The caller supplies the bytes, name and both dates here instead of reading them from
			// disk. The same fileName fills both name entries.
			fileSpec.EntryEF.EntryF = CreateEmbeddedFile(data, fileName, modDate, creationDate);
			FileAttachmentElement.EntryFS = fileSpec;
		}
		
		/// <summary>
		/// Used when loading an existing object. Only the element view is attached, and no entries
		/// are written.
		/// </summary>
		internal FileAttachmentAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) {
			SetFileAttachmentElement(new FileAttachmentAnnotationElement(this));
		}

		/// <summary>Gets FileAttachment Annotation portion of this object. The FileAttachment Annotation portion contains FileAttachment specific attributes.</summary>
		public FileAttachmentAnnotationElement FileAttachmentElement {
			get { return mFileAttachmentElement; }
		}

		private void SetFileAttachmentElement(FileAttachmentAnnotationElement element) {
			mFileAttachmentElement = element;
		}
	}
}
