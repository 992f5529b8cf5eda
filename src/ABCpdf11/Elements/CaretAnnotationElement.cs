using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a caret annotation, a visual symbol that indicates the presence of text edits
	/// in the PDF document.
	/// </summary>
	/// <relates><see cref="AnnotationType.Caret"/></relates>
	public class CaretAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CaretAnnotationElement" /> class.
		/// </summary>
		public CaretAnnotationElement()
		{
			// Caret annotations default to indirect objects; the relation constructor may still
			// switch to direct.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CaretAnnotationElement" /> class with <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <exception cref="System.ArgumentException">Invalid atom</exception>
		public CaretAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Invalid atom");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CaretAnnotationElement" /> class with <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <exception cref="System.ArgumentException">Element atom is incompatible</exception>
		public CaretAnnotationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Element atom is incompatible");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CaretAnnotationElement" /> class without <see cref="Element.Atom" />.
		/// </summary>
		/// <param name="relation">Indirect object for default Host and Doc.</param>
		/// <param name="options">Whether the element should be created Direct or Indirect.</param>
		/// <event cref="Element.Create" />
		public CaretAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// This runs after the parameterless constructor, so Default leaves the annotation
			// indirect.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			Create(relation.Host);
		}

		/// <summary>
		/// Gets a clone of this element; also clones Indirect status.
		/// </summary>
		/// <returns>
		/// A clone of this element.
		/// </returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is added on top of the required entries from the markup annotation base.
			entries.AddRange(new[]
			{
				"Subtype"
			});
		}

		/// <summary>
		/// Gets the Entry version.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns><see cref="PDFVersion"/>.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var ver = base.GetEntryVersion(entry);
			if (ver != default(PDFVersion))
			{
				return ver;
			}

			switch (entry)
			{
				case "Subtype":
					return PDFVersion.PDF10;
				case "RD":
					// RD needs PDF 1.5 and IT needs PDF 1.6, so using them can raise the document
					// version.
					return PDFVersion.PDF15;
				case "Sy":
					return PDFVersion.PDF10;
				case "IT":
					return PDFVersion.PDF16;
			}

			return ver;
		}

		/// <summary>
		/// Validates the specified PDF element.
		/// </summary>
		/// <param name="validation">The instantiated validation object.</param>
		/// <remarks>
		/// Validation occurs for a single element. Validation within an element does not imply the
		/// element is safe against changes to properties or the underlying atom.
		/// </remarks>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start("Subtype");
				var entrySubtype = EntrySubtype;
				// A missing Subtype and a Subtype other than Caret are reported as separate
				// faults.
				if (entrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				else if (entrySubtype != "Caret")
				{
					validation.ReportIncorrectEntryValue(entrySubtype);
				}

				validation.Start("RD");
				var entryRD = EntryRD;
				// RD is optional; when present the rectangle validates itself.
				if (entryRD != null)
				{
					entryRD.Validate(validation);
				}

				validation.Start("Sy");
				var entrySy = EntrySy;
				// Only P and None are accepted; an absent Sy is allowed and means P.
				if ((entrySy != "P") && (entrySy != "None") && (entrySy != null))
				{
					validation.ReportIncorrectEntryValue(entrySy);
				}

				validation.Start("IT");
				// IT is only read, so a value of the wrong type still raises an exception reported
				// under IT.
				var entryIT = EntryIT;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Clearing the context in finally keeps it from leaking even when validation
				// throws or returns early.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRD;
		/// <summary>
		/// Gets or sets the rectangle, with respect to the annotation rectangle, defining the location of
		/// the annotation's caret symbol, if any. The rectangle's left and right side backoffs indicate
		/// the distance from the respective side of the annotation rectangle to the corresponding side of the
		/// symbol. The rectangle's top and bottom backoffs indicate the distance from the respective side of the <c>Rect</c>
		/// (top or bottom) to the respective line of text (top or bottom of x-height) associated with the annotation.
		/// </summary>
		/// <value>The rectangle (PDF 1.5; optional).</value>
		public RectangleElement EntryRD
		{
			get
			{
				// The rectangle is cached after the first read; ClearCache drops it.
				if (mEntryRD == null)
				{
					mEntryRD = GetElement<RectangleElement>("RD", false);
				}
				return mEntryRD;
			}
			set
			{
				mEntryRD = SetElement("RD", false, value);
			}
		}

		/// <summary>
		/// Gets or sets the name of a symbol to be associated with the caret. The name <c>P</c> represents
		/// a new-paragraph symbol (¶). The name None means no symbol is to be used. Default value: <c>P</c>.
		/// </summary>
		/// <value>The symbol name (PDF 1.0; optional).</value>
		public string EntrySy
		{
			get
			{
				// Sy and IT are read from the dictionary on every call and are not cached.
				return GetName("Sy");
			}
			set
			{
				SetName("Sy", value);
			}
		}

		/// <summary>
		/// Gets or sets a name, describing the intent of the markup annotation (PDF 1.6; optional).
		/// </summary>
		/// <value>The IT.</value>
		/// <remarks>
		/// Annotations with an IT of <c>/StampSnapshot</c> shall include a specified AP entry.
		/// If the AP entry includes the XObject names comprising a stamp appearance,
		/// then the actual appearance of the annotation would resemble this appearance after being flattened.
		/// Regardless of the items the AP contains for a given visual state of the annotation,
		/// [StampSnapshot] markup annotations should always be rendered / printed as the union of their
		/// current annotation dictionary properties and their appearance stream.
		/// </remarks>
		public string EntryIT
		{
			get
			{
				return GetName("IT");
			}
			set
			{
				SetName("IT", value);
			}
		}

		/// <summary>
		/// Clears the element cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Only RD is cached here, so it is the only field dropped.
			mEntryRD = null;
		}
	}
}
