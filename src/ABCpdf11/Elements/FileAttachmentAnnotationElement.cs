/*
 * Wraps a markup annotation dictionary whose required keys are the subtype and the key read by
 * EntryFS, giving typed access to its entries and checking them. Constructors either adopt an
 * existing atom or indirect object, throwing ArgumentException when Assign rejects it, or create a
 * new object in a relation's host. Validate walks each known key in turn, calling validation.Start
 * before reading it, so any problem found while reading is reported against that key. The file
 * specification wrapper is fetched lazily and kept in mEntryFS until ClearCache drops it.
 */
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
public class FileAttachmentAnnotationElement : MarkupAnnotationElement
{
	// cache
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntryFS;

	/*! <summary>
	/// Creates a file attachment annotation. 
	/// </summary>
	*/
	public FileAttachmentAnnotationElement ()
	{
		// New annotations default to indirect; the relation constructor can still change this,
		// because this() runs before its own body.
		Indirect = true;
	}
	public FileAttachmentAnnotationElement (Atom atom, IndirectObject host) : this()
	{
		// Assign returning false means the atom cannot back this type, so construction fails
		// instead of leaving an unusable element.
		if (!Assign (atom, host))
			throw new System.ArgumentException (Czc.dj);
	}
	public FileAttachmentAnnotationElement (IndirectObject obj) : this()
	{
		if (!Assign (obj))
			throw new System.ArgumentException (Czc.dw);
	}
	public FileAttachmentAnnotationElement (Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		// Only the explicit Indirect or Direct options change the flag; any other value, such as
		// Default, keeps the setting made by this().
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create (relation.Host);
	}
	public override object Clone () 
	{
		return Clone<FileAttachmentAnnotationElement> (this, Indirect);
	}

	// entry reporting
	internal override void GetRequiredEntries (List<string> entries)
	{
		base.GetRequiredEntries (entries);
		// Appended after the inherited keys, so callers see base-class requirements first.
		entries.AddRange (new string[] {Czc.Subtype, Czc.fx});
	}
	public override PDFVersion GetEntryVersion (string entry)
	{
		PDFVersion version = base.GetEntryVersion (entry);
		// The base class answers first; only keys it does not know fall through to this table, and
		// keys unknown here still return Unknown.
		if (version != PDFVersion.Unknown)
			return version;

		if (entry == Czc.Subtype) return PDFVersion.PDF10; // Subtype
		if (entry == Czc.fx) return PDFVersion.PDF10; // FS
		if (entry == Czc.fr) return PDFVersion.PDF10; // Name
		if (entry == Czc.IT) return PDFVersion.PDF16; // IT

		return version;
	}

	// validation
	public override void Validate (Validation validation)
	{
		try
		{
			if (!validation.Start (this)) return;
			base.Validate (validation);
			// Set after base validation so that entry reads below report their problems to this
			// validation run.
			ValidationContext = validation;

			validation.Start (Czc.Subtype);
			{
				string value = EntrySubtype;
				if (value == null) validation.ReportMissingRequiredEntry ();
				// A missing subtype was already reported above, so null is skipped here; any other
				// value than the expected constant is flagged.
				if (value != Czc.di && value != null) validation.ReportIncorrectEntryValue (value);
			}

			validation.Start (Czc.fx);
			{
				FileSpecificationElement fs = EntryFS;
				if (fs == null) validation.ReportMissingRequiredEntry ();
				if (fs != null) fs.Validate (validation);
			}

			// Reading the value is the whole check: if the getter throws, the catch reports the
			// exception against this element.
			validation.Start (Czc.fr); _ = EntryName;

			validation.Start (Czc.IT); _ = EntryIT;
		}
		catch (System.Exception ex)
		{
			validation.ReportException (this, ex);
		}
		finally
		{
			// Cleared on every exit path, including an early return or an exception, so later
			// reads do not report to a finished validation.
			ValidationContext = null;
			validation.Finish (this);
		}
	}
	/*! <para>
	/// Accesses the FS (file specification) entry.
	/// This is a required entry.
	/// </para>
	*/
	public FileSpecificationElement EntryFS
	{
		get
		{
			// Looked up through the file-specification factory and cached; a null result is not
			// cached, so each later read repeats the lookup.
			if (mEntryFS == null) mEntryFS = (FileSpecificationElement) GetElement (Czc.fx, false, ElementFactories.FileSpecificationFactory);
			return mEntryFS;
		}
		set { mEntryFS = (FileSpecificationElement) SetElement (Czc.fx, false, ElementFactories.FileSpecificationFactory, value); }
	}

	/*! <para>
	/// Accesses the Name entry.
	/// </para>
	*/
	public string EntryName
	{
		get { return GetName (Czc.fr); }
		set { SetName (Czc.fr, value); }
	}

	/*! <para>
	/// Accesses the IT entry.
	/// </para>
	*/
	public string EntryIT
	{
		get { return GetName (Czc.IT); }
		set { SetName (Czc.IT, value); }
	}

	// clear cache
	public override void ClearCache ()
	{
		base.ClearCache();
		// Dropping the cached wrapper makes the next EntryFS read fetch it from the dictionary
		// again.
		mEntryFS = null;
	}
}
}
