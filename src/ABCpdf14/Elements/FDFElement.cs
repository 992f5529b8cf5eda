using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Wrapper class around a PDF dictionary that stores form data exported from
	/// or to be imported into a PDF interactive form.
	/// </summary>
	public class FDFElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFFieldElement> mEntryFields;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFPageElement> mEntryPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<AnnotationElement> mEntryAnnots;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryDifferences;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryEmbeddedFDFs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FDFJavaScriptElement mEntryJavaScript;

		/// <summary>
		/// Create a new FDF element.
		/// </summary>
		public FDFElement() { }
		/// <summary>
		/// Create a new FDF element from an atom held by a specific host.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public FDFElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails unless the atom is a dictionary, so a wrong type throws here rather
			// than giving a half-built element.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Strings.CriticalCreationError);
			}
		}
		/// <summary>
		/// Create a new FDF element from an existing indirect object.
		/// </summary>
		/// <param name="obj"></param>
		public FDFElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Strings.CriticalCreationError);
			}
		}

		/// <summary>
		/// Create a new FDF element that is initially a child of another element.
		/// </summary>
		/// <param name="relation">The element to relate to.</param>
		/// <param name="options">Select an indirect (or direct) child.</param>
		public FDFElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect at whatever the base sets. Only the two explicit options
			// force it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the related element's host and is not inserted into
			// that element.
			Create(relation.Host);
		}

		/// <summary>
		/// Overridden to assign this element using a specific host.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first, so Atom is set before its type is tested. A
			// non-dictionary atom still makes this return false.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}

		/// <summary>
		/// Returns a copy of this element that is fully independant, and may be added to any document.
		/// </summary>
		/// <returns>A new FDF element.</returns>
		public override object Clone()
		{
			// The clone keeps this element's indirect or direct form.
			return Element.Clone<FDFElement>(this, Indirect);
		}

		/// <summary>
		/// The PDF version required for a specific entry.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns></returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class answers first. Any version other than PDF 1.0 from it wins outright,
			// so the table below can only raise an entry that the base left at 1.0. For example,
			// "Pages" reported as 1.0 by the base becomes 1.3 here.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.PDF10) return ver;

			// Names not listed keep the base result of PDF 1.0. Adding an entry with a higher
			// minimum version means adding a case here.
			switch (entry)
			{
				case "F": ver = PDFVersion.PDF10; break;
				case "ID": ver = PDFVersion.PDF10; break;
				case "Fields": ver = PDFVersion.PDF10; break;
				case "Status": ver = PDFVersion.PDF10; break;
				case "Pages": ver = PDFVersion.PDF13; break;
				case "Encoding": ver = PDFVersion.PDF13; break;
				case "Annots": ver = PDFVersion.PDF13; break;
				case "Differences": ver = PDFVersion.PDF14; break;
				case "Target": ver = PDFVersion.PDF14; break;
				case "EmbeddedFDFs": ver = PDFVersion.PDF14; break;
				case "JavaScript": ver = PDFVersion.PDF14; break;
			}
			return ver;
		}

		/// <summary>
		/// Validate this element for errors, checking entry types and values, and required
		/// entries are present and correct.
		/// </summary>
		/// <param name="validation"></param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set before any child is read, so getters and array wrappers used
				// below report against this validation. It is cleared in the finally block so that
				// a failed run does not leave it attached to the element.
				ValidationContext = validation;
				validation.Start("F");
				var tmpF = EntryF;
				if (tmpF != null) tmpF.Validate(validation);
				validation.Start("ID");
				var tmpID = EntryID;
				if (tmpID != null)
				{
					var count = tmpID.Count;
					// ID must hold exactly two strings. A wrong count is reported, but the loop
					// still reads every element that is present.
					if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
					try
					{
						// The array wrapper is reached through its field after the getter above
						// has filled it in. The getter must run first, or the field would still be
						// null here.
						mEntryID.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							var tmpIDEntry = tmpID[n];
						}
					}
					finally
					{
						// This is cleared in the finally block so that a child which throws does
						// not leave the shared array wrapper tied to this validation.
						mEntryID.ValidationContext = null;
					}
				}
				validation.Start("Fields");
				var tmpFields = EntryFields;
				if (tmpFields != null)
				{
					var count = tmpFields.Count;
					try
					{
						// Each array gets the context only while its own items are read. Null
						// items are skipped rather than reported.
						mEntryFields.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							var tmpFieldsEntry = tmpFields[n];
							if (tmpFieldsEntry != null) tmpFieldsEntry.Validate(validation);
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start("Status");
				// Status and Target are only read, with no value check. Reading them still lets
				// the getters report a wrong type under the current entry name.
				var tmpStatus = EntryStatus;
				validation.Start("Pages");
				var tmpPages = EntryPages;
				if (tmpPages != null)
				{
					var count = tmpPages.Count;
					try
					{
						mEntryPages.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							var tmpPagesEntry = tmpPages[n];
							if (tmpPagesEntry != null) tmpPagesEntry.Validate(validation);
						}
					}
					finally
					{
						mEntryPages.ValidationContext = null;
					}
				}
				validation.Start("Encoding");
				var tmpEncoding = EntryEncoding;
				// Encoding may be absent (null) or one of the six names listed. Any other name is
				// reported with its value.
				if (
					tmpEncoding != "Shift-JIS" && tmpEncoding != "GBK" && tmpEncoding != "BigFive" && tmpEncoding != "UHC" && tmpEncoding != "UTF-8" && tmpEncoding != "Windows-1252" &&
					tmpEncoding != null
				) validation.ReportIncorrectEntryValue(tmpEncoding);
				validation.Start("Annots");
				var tmpAnnots = EntryAnnots;
				if (tmpAnnots != null)
				{
					var count = tmpAnnots.Count;
					try
					{
						mEntryAnnots.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							var tmpAnnotsEntry = tmpAnnots[n];
							if (tmpAnnotsEntry != null) tmpAnnotsEntry.Validate(validation);
						}
					}
					finally
					{
						mEntryAnnots.ValidationContext = null;
					}
				}
				validation.Start("Differences");
				var tmpDifferences = EntryDifferences;
				if (tmpDifferences != null)
				{
					// Differences is read with the second GetElement argument true, and it is the
					// only entry here checked for being a reference; a direct stream is reported
					// as not indirect.
					if (tmpDifferences.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					tmpDifferences.Validate(validation);
				}
				validation.Start("Target");
				var tmpTarget = EntryTarget;
				validation.Start("EmbeddedFDFs");
				var tmpEmbeddedFDFs = EntryEmbeddedFDFs;
				if (tmpEmbeddedFDFs != null)
				{
					var count = tmpEmbeddedFDFs.Count;
					try
					{
						mEntryEmbeddedFDFs.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							var tmpEmbeddedFDFsEntry = tmpEmbeddedFDFs[n];
							if (tmpEmbeddedFDFsEntry != null) tmpEmbeddedFDFsEntry.Validate(validation);
						}
					}
					finally
					{
						mEntryEmbeddedFDFs.ValidationContext = null;
					}
				}
				validation.Start("JavaScript");
				var tmpJavaScript = EntryJavaScript;
				if (tmpJavaScript != null) tmpJavaScript.Validate(validation);
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// Finish is always paired with the Start above, including the early return when
				// Start declines, because that return still passes through this finally block.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The F entry: a file specification giving the location of the PDF document
		/// from which this <see cref="FDFElement"/> was exported (optional, PDF 1.0).
		/// </summary>
		public FileSpecificationElement EntryF
		{
			get
			{
				// The wrapper is cached after the first read. A change to the dictionary made
				// through other code is not seen until ClearCache runs.
				if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(
					"F",
					false,
					ElementFactories.FileSpecificationFactory
				);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>(
					"F",
					false,
					ElementFactories.FileSpecificationFactory,
					value);
			}
		}
		/// <summary>
		/// The ID entry: an array of two byte strings constituting a file identifier for the
		/// PDF document from which this <see cref="FDFElement"/> was exported (optional, PDF 1.0).
		/// </summary>
		public System.Collections.Generic.IList<string> EntryID
		{
			get
			{
				if (mEntryID == null) mEntryID = GetAtomicArrayElement<string>(
					"ID",
					false,
					AtomicTypes.Strings
				);
				return mEntryID;
			}
			set
			{
				// The current cached wrapper is passed in along with the new list, so the setter
				// can reuse or replace it, and the result becomes the new cache.
				mEntryID = SetAtomicArrayElement<string>(
					"ID",
					AtomicTypes.Strings,
					mEntryID,
					value);
			}
		}
		/// <summary>
		/// The Fields entry: an array of <see cref="FDFFieldElement"/>s, each of which specifies
		/// the name and value of a form field included in this <see cref="FDFElement"/>
		/// (optional, PDF 1.0).
		/// </summary>
		public ArrayElement<FDFFieldElement> EntryFields
		{
			get
			{
				if (mEntryFields == null) mEntryFields = GetArrayElement<FDFFieldElement>(
					"Fields",
					false,
					false,
					false,
					null);
				return mEntryFields;
			}
			set
			{
				mEntryFields = SetArrayElement<FDFFieldElement>(
					"Fields",
					false,
					false,
					false,
					null,
					value);
			}
		}
		/// <summary>
		/// The Status entry: a string related to the <see cref="FDFElement"/>'s processing status
		/// (optional, PDF 1.0).
		/// </summary>
		public string EntryStatus
		{
			get
			{
				return GetString("Status");
			}
			set
			{

				SetString("Status", value);
			}
		}
		/// <summary>
		/// The Pages entry: an array of <see cref="FDFPageElement"/>s describing named pages in the
		/// PDF document from which this <see cref="FDFElement"/> was exported (optional, PDF 1.3).
		/// </summary>
		public ArrayElement<FDFPageElement> EntryPages
		{
			get
			{
				if (mEntryPages == null) mEntryPages = GetArrayElement<FDFPageElement>(
					"Pages",
					false,
					false,
					false,
					null);
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetArrayElement<FDFPageElement>(
					"Pages",
					false,
					false,
					false,
					null,
					value);
			}
		}
		/// <summary>
		/// The Encoding entry: the encoding to use when interpreting strings in
		/// this <see cref="FDFElement"/> (optional, PDF 1.3).
		/// </summary>
		public string EntryEncoding
		{
			get
			{
				return GetName("Encoding");
			}
			set
			{
				SetName("Encoding", value);
			}
		}
		/// <summary>
		/// The Annots entry: an array of <see cref="Element"/>s derived from <see cref="AnnotationElement"/>,
		/// each representing an annotation associated with a page in the PDF document
		/// from which this <see cref="FDFElement"/> was exported (optional, PDF 1.3)
		/// </summary>
		public ArrayElement<AnnotationElement> EntryAnnots
		{
			get
			{
				// Annotations use the autodetect factory, so each item can be built as a type
				// derived from AnnotationElement rather than the base type.
				if (mEntryAnnots == null) mEntryAnnots = GetArrayElement<AnnotationElement>(
					"Annots",
					false,
					false,
					false,
					ElementFactories.AutodetectFactory);
				return mEntryAnnots;
			}
			set
			{
				mEntryAnnots = SetArrayElement<AnnotationElement>(
					"Annots",
					false,
					false,
					false,
					ElementFactories.AutodetectFactory,
					value);
			}
		}
		/// <summary>
		/// The Differences entry: a stream providing an alternate representation of this FDF element's field
		/// data, useful when that data is in binary form or when a perfect match with the original PDF document
		/// is necessary. (optional, PDF 1.4)
		/// </summary>
		public StreamElement EntryDifferences
		{
			get
			{
				if (mEntryDifferences == null) mEntryDifferences = GetElement<StreamElement>(
					"Differences",
					true,
					null);
				return mEntryDifferences;
			}
			set
			{
				mEntryDifferences = SetElement<StreamElement>(
					"Differences",
					true,
					null,
					value);
			}
		}
		/// <summary>
		/// The Target entry: the target frame in which the PDF file from which this
		/// <see cref="FDFElement"/> was exported should be opened (optional, PDF 1.4).
		/// </summary>
		public string EntryTarget
		{
			get
			{
				return GetString("Target");
			}
			set
			{
				SetString("Target", value);
			}
		}
		/// <summary>
		/// The EmbeddedFDFs entry: an array of <see cref="FileSpecificationElement"/>s providing links to other
		/// FDF files embedded in this one (optional, PDF 1.4).
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryEmbeddedFDFs
		{
			get
			{
				if (mEntryEmbeddedFDFs == null) mEntryEmbeddedFDFs = GetArrayElement<FileSpecificationElement>(
					"EmbeddedFDFs",
					false,
					false,
					false,
					ElementFactories.FileSpecificationFactory);
				return mEntryEmbeddedFDFs;
			}
			set
			{
				mEntryEmbeddedFDFs = SetArrayElement<FileSpecificationElement>(
					"EmbeddedFDFs",
					false,
					false,
					false,
					ElementFactories.FileSpecificationFactory,
					value);
			}
		}
		/// <summary>
		/// The JavaScript entry: a <see cref="FDFJavaScriptElement"/> dictionary containing
		/// document-level JavaScript
		/// scripts (optional, PDF 1.4)
		/// </summary>
		public FDFJavaScriptElement EntryJavaScript
		{
			get
			{
				if (mEntryJavaScript == null) mEntryJavaScript = GetElement<FDFJavaScriptElement>(
					"JavaScript",
					false,
					null);
				return mEntryJavaScript;
			}
			set
			{
				mEntryJavaScript = SetElement<FDFJavaScriptElement>(
					"JavaScript",
					false,
					null,
					value);
			}
		}
		/// <summary>
		/// Clears internally cached values. Should this element change via its Host atom, or to
		/// one of its children, you should clear the cache via this function.
		/// </summary>
		public override void ClearCache()
		{
			// The base cache is cleared before the fields are reset.
			base.ClearCache();
			mEntryF = null;
			mEntryID = null;
			mEntryFields = null;
			mEntryPages = null;
			mEntryAnnots = null;
			mEntryDifferences = null;
			mEntryEmbeddedFDFs = null;
			mEntryJavaScript = null;
		}
	}
}
