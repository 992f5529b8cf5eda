using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// The CaretAnnotationElement element class.
	/// </summary>
	public class CaretAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// This field holds the EntryRD in its atomic state.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRD;

		/// <summary>
		/// Initializes a new instance of the CaretAnnotationElement class.
		/// </summary>
		public CaretAnnotationElement() : base()
		{
			// Annotations are created indirect by default. Only CreationOptions.Direct in the
			// relation constructor turns this off.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the CaretAnnotationElement class from an Atom.
		/// </summary>
		/// <param name="atom">The source Atom.</param>
		/// <param name="host">The document the CaretAnnotationElement will be created on.</param>
		public CaretAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign is inherited here, so no dictionary check is added at this level. A rejected
			// atom makes the constructor throw.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Incompatible Atom.");
			}
		}

		/// <summary>
		/// Initializes a new CaretAnnotationElement from the Object's Atom.
		/// </summary>
		/// <param name="obj">The Object to derive the CaretAnnotationElement from.</param>
		public CaretAnnotationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Incompatible Object.");
			}
		}

		/// <summary>
		/// Initializes a new instance of the CaretAnnotationElement class.
		/// </summary>
		/// <param name="relation">The Element to be related to.</param>
		/// <param name="options">The CreationOptions to apply when a new 
		/// element needs to be created when accessing writable attributes.</param>
		public CaretAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			 : this()
		{
			// Under CreationOptions.Default, the indirect setting from the parameterless
			// constructor is kept.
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

		/// <inheritdoc/>
		public override object Clone() => Clone<CaretAnnotationElement>(this, Indirect);

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is added to the base annotation's required entries.
			entries.AddRange(new[]
			{
				"Subtype",
			});
		}

		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero version from the base class takes precedence. The switch only covers
			// entries the base does not version, and any other entry returns 0.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
			{
				return version;
			}

			switch (entry)
			{
				case "Subtype":
					version = PDFVersion.PDF10;
					break;

				case "RD":
					// Using RD means the document needs PDF 1.5.
					version = PDFVersion.PDF15;
					break;

				case "Sy":
					version = PDFVersion.PDF10;
					break;

				case "IT":
					// Using IT means the document needs PDF 1.6.
					version = PDFVersion.PDF16;
					break;
			}

			return version;
		}

		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the method returns early. Finish is still called in
				// the finally block.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				//Subtype
				validation.Start("Subtype");
				string entrySubtype = EntrySubtype;
				// A missing Subtype is reported once as missing and not again as a wrong value.
				if (entrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// Subtype must be exactly Caret. The comparison is case-sensitive.
				if (entrySubtype != "Caret" && entrySubtype != null)
				{
					validation.ReportIncorrectEntryValue(entrySubtype);
				}

				//RD
				validation.Start("RD");
				RectangleElement optionalEntryRD = EntryRD;
				if (optionalEntryRD != null)
				{
					optionalEntryRD.Validate(validation);
				}

				//Sy
				validation.Start("Sy");
				string optionalEntrySy = EntrySy;
				// Sy is optional, but when present it must be P or None. Any other name is
				// reported.
				if (optionalEntrySy != "P" && optionalEntrySy != "None" && optionalEntrySy != null)
				{
					validation.ReportIncorrectEntryValue(optionalEntrySy);
				}

				//IT
				validation.Start("IT");
				string mandatoryEntryIT = EntryIT;
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// [Optional] Gets or sets the inset rectangle for the annotation that specifies the number 
		/// of points the underlying caret rectangle should be inset when displaying the annotation. 
		/// If specified, the inner rectangle needs to be contained within the parent Rect entry.
		/// </summary>
		public RectangleElement EntryRD
		{
			get
			{
				// The rectangle is read once and cached. ClearCache drops it so the next access
				// rereads the dictionary.
				if (mEntryRD == null)
				{
					mEntryRD = GetElement<RectangleElement>("RD", false, null);
				}
				return mEntryRD;
			}
			set
			{
				// The element returned by the setter replaces the cached one, so the cache matches
				// the dictionary.
				mEntryRD = SetElement("RD", false, null, value);
			}
		}

		/// <summary>
		/// [Optional] Gets or sets the symbol name to be used if the IT entry is P (None is not allowed in this context).
		/// The corresponding pre-defined PDF annotation appearance is a downward pointing triangle.
		/// No other symbols are currently supported.
		/// The default value is P.
		/// </summary>
		public string EntrySy
		{
			get
			{
				return GetName("Sy");
			}
			set
			{
				SetName("Sy", value);
			}
		}

		/// <summary>
		/// [Optional] Gets or sets the intent of the caret annotation either to have the contents drawn inline within the annotation rectangle,
		/// or that a paragraph symbol should be drawn by the viewer to indicate the presence of text replacement.
		/// The corresponding special annotation appearances are defined by built-in annotation handling in the viewer application.
		/// P - Indicates that a paragraph symbol should be drawn by the viewer application.
		/// None - Indicates that the contents should be drawn inline, using the N normal appearance, by the viewer application.
		/// The default value in a PDF 1.6 file is None; the default value in earlier versions is P.
		/// </summary>
		public override string EntryIT
		{
			get
			{
				// This overrides the base member. IT is read as a name each time and is not
				// cached.
				return GetName("IT");
			}
			set
			{
				SetName("IT", value);
			}
		}

		/// <summary>
		/// Clears any cached atomic data forcing it to be read again when requested.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// RD is the only value this class caches, so it is the only one reset here.
			mEntryRD = null;
		}
	}
}
