namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using WebAlvetor.ABCpdf14;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;
	using System.Collections.Generic;
	using System.Diagnostics;

	/// <summary>
	/// Represents a file attachment annotation.
	/// Corresponds to the PDF FileAttach annotation dictionary.
	/// This class is not thread safe.
	/// </summary>
	public class FileAttachmentAnnotationElement : MarkupAnnotationElement
	{
		#region Private Fields

		/// <summary>
		/// Holds the factory passed to GetElement and SetElement for the FS entry, so both
		/// accessors build the same element type.
		/// </summary>
		private static class Factories
		{
			public static Element.Factory EntryFSFactory;
		}

		#endregion

		#region Private Cache

		/// <summary>
		/// Private cache of <see cref="EntryFS"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryFS;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FileAttachmentAnnotationElement class.
		/// </summary>
		public FileAttachmentAnnotationElement()
		{
			// New annotations default to indirect objects. The relation constructor can still
			// override this through CreationOptions.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the FileAttachmentAnnotationElement class
		/// assigning it the specified atom and host.
		/// </summary>
		/// <param name="atom">The Atom representation of this element.</param>
		/// <param name="host">The host IndirectObject for this element.</param>
		/// <exception cref="ArgumentException">
		/// A FileAttachmentAnnotationElement cannot be created from the specified atom and host.
		/// </exception>
		public FileAttachmentAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returning false means the atom or host does not fit this element, so
			// construction fails rather than yielding an unbound wrapper.
			if (!Assign(atom, host))
				throw new ArgumentException(String.Format(Defaults.Help.ArgCannotCreateAssignFrom, "FileAttachmentAnnotationElement"));
		}

		/// <summary>
		/// Initializes a new instance of the FileAttachmentAnnotationElement class
		/// assigning it the specified indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		/// <exception cref="ArgumentException">
		/// A FileAttachmentAnnotationElement cannot be created from the specified indirect object.
		/// </exception>
		public FileAttachmentAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(String.Format(Defaults.Help.ArgCannotCreateAssignFrom, "FileAttachmentAnnotationElement"));
		}

		/// <summary>
		/// Initializes a new instance of the FileAttachmentAnnotationElement class
		/// related to the specified element.
		/// </summary>
		/// <param name="relation">The element to which this element is related.</param>
		/// <param name="options">The creation options.</param>
		public FileAttachmentAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Any option other than Indirect or Direct keeps the indirect default set by the
			// parameterless constructor.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Create runs after Indirect is settled, so the new object is made in the host of the
			// relation as either a direct or an indirect object.
			Create(relation.Host);
		}
		
		#endregion

		#region IDualCopy Overrides

		/// <summary>
		/// Clones the element. Indirectly linked elements are linked to,
		/// directly linked elements are cloned, atoms are cloned. For other
		/// element types, no changes are made. If the Indirect property
		/// of the element is different from the cloned element then an
		/// appropriate object is created to wrap the cloned element.
		/// </summary>
		/// <returns>A clone of the element.</returns>
		public override object Clone()
		{
			// Passing the current Indirect value keeps the clone linked in the same way as this
			// element.
			return Clone<FileAttachmentAnnotationElement>(this, Indirect);
		}

		#endregion

		#region APK

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype and FS are added on top of the entries that the base markup annotation
			// already requires.
			entries.AddRange(new string[] { Keys.EntrySubtype, Keys.EntryFS, });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// The base result is only refined when it is the generic Dated2008 answer. Any more
			// specific version from the base class wins.
			if (version != PDFVersion.Dated2008) return version;
			switch (entry)
			{
				case Keys.EntrySubtype:
				case Keys.EntryFS:
				case Keys.EntryName:
					return PDFVersion.PDF10;
				// IT is the only entry here that needs a later version, PDF 1.6, than the base PDF
				// 1.0.
				case Keys.EntryIT:
					return PDFVersion.PDF16;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false when this element should not be validated now, and the early
				// return skips straight to Finish in the finally block.
				if (!validation.Start(this))
					return;
				// The base class validates first, so inherited entries are reported before the
				// ones added here.
				base.Validate(validation);
				// ValidationContext is set only after the base call, and the finally block always
				// clears it, so accessors report into this run alone.
				ValidationContext = validation;
				validation.Start(Keys.EntrySubtype);
				string type = EntrySubtype;
				if (type == null)
					validation.ReportMissingRequiredEntry();
				// The null test stops a missing Subtype from being reported twice, once as missing
				// and again as wrong.
				if (type != Defaults.AnnotationTypes.EntrySubtypeFileAttachment && type != null)
					validation.ReportIncorrectEntryValue(type);
				validation.Start(Keys.EntryFS);
				var entryFS = EntryFS;
				if (entryFS == null)
					validation.ReportMissingRequiredEntry();
				// The file specification is validated recursively in the same run, so its problems
				// are reported under the FS key.
				if (entryFS != null)
					entryFS.Validate(validation);
				validation.Start(Keys.EntryName);
				// Name and IT are only read, so that any failure while reading them is reported
				// under their own keys through ValidationContext.
				var entryName = EntryName;
				validation.Start(Keys.EntryIT);
				var entryIT = EntryIT;
			}
			catch (Exception ex)
			{
				// Any exception is turned into a validation report instead of escaping, so one bad
				// entry does not abort validation of the whole document.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entry Accessor Properties

		/// <summary>
		/// Gets or sets the FS entry.
		/// Corresponds to the value of the FS key in the dictionary.
		/// </summary>
		public FileSpecificationElement EntryFS
		{
			get => GetElement(ref mEntryFS, Keys.EntryFS, false, Factories.EntryFSFactory);
			set => SetElement(ref mEntryFS, value, Keys.EntryFS, false, Factories.EntryFSFactory);
		}

		/// <summary>
		/// Gets or sets the Name entry.
		/// Corresponds to the value of the Name key in the dictionary.
		/// </summary>
		public string EntryName
		{
			get => GetName(Keys.EntryName);
			set => SetName(Keys.EntryName, value);
		}

		/// <summary>
		/// Gets or sets the IT entry.
		/// Corresponds to the value of the IT key in the dictionary.
		/// </summary>
		public override string EntryIT
		{
			get => GetName(Keys.EntryIT);
			set => SetName(Keys.EntryIT, value);
		}

		#endregion

		#region ClearCache

		/// <summary>
		/// Clears the cache. Generated content is kept.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached FS wrapper makes the next read rebuild it from the dictionary.
			mEntryFS = null;
		}
		
		#endregion

	}
}
