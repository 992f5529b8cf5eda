using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// This class provides access to Artifact Attributes dictionary objects.
	/// </summary>
	public class ArtifactAttributesElement : AttributesElement
	{
		/// <summary>
		/// Initialise the class to a blank state.
		/// </summary>
		public ArtifactAttributesElement() : base() { }

		/// <summary>
		/// Initialise the class to a blank state.
		/// </summary>
		/// <param name="atom">The atom to initialise from.</param>
		/// <param name="host">The associated indirect object.</param>
		public ArtifactAttributesElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Internal.Utility.Asset(Asset.UNEXPECTED_CLASS_TYPE));
			}
		}

		/// <summary>
		/// Initialise the class to a blank state.
		/// </summary>
		/// <param name="obj">The indirect object to initialise from.</param>
		public ArtifactAttributesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Internal.Utility.Asset(Asset.UNEXPECTED_CLASS_TYPE));
			}
		}

		/// <summary>
		/// Initialise based on a relation to another atom.
		/// </summary>
		/// <param name="relation">The class to relate this class to.</param>
		/// <param name="options">Directly or indirectly create.</param>
		public ArtifactAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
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
		/// Create a copy of this element.
		/// </summary>
		override public object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// O is the one entry this class adds to the required set, on top of those the base
		/// requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"O"
			});
		}

		/// <summary>
		/// Get the minimum PDF version for a given entry in this dictionary.
		/// This method is used when determining PDF version requirements prior to saving.
		/// </summary>
		/// <param name="entry">The name of the key as a string.</param>
		/// <returns>The minimum version required.</returns>
		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion minimumVersion = base.GetEntryVersion(entry);
			// A non-default version from the base class wins. The entries below are checked only
			// when the base knows nothing of the key.
			if (minimumVersion != default(PDFVersion)) return minimumVersion;
			if (entry == "O")
			{
				minimumVersion = PDFVersion.PDF20;
			}
			else if (entry == "Type")
			{
				minimumVersion = PDFVersion.PDF20;
			}
			else if (entry == "BBox")
			{
				minimumVersion = PDFVersion.PDF20;
			}
			else if (entry == "Subtype")
			{
				minimumVersion = PDFVersion.PDF20;
			}
			return minimumVersion;
		}

		/// <summary>
		/// Validates this object and all of its children.
		/// </summary>
		/// <param name="validation">The validation context.</param>
		override public void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext cleared even when Start declines.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so element lookups during the checks below report into
				// this validation. The finally block clears it.
				ValidationContext = validation;
				// start
				validation.Start("O");
				// required
				String entryO = EntryO;
				// A missing O is reported here. The value check below skips null, so it is not
				// reported twice.
				if (entryO == null) validation.ReportMissingRequiredEntry();
				// permissible
				if (!(entryO == "Table")) if (!(entryO == "Column")) if (!(entryO == "Row")) if (!(entryO == "Header")) if (!(entryO == "Footer")) if (entryO != null) validation.ReportIncorrectEntryValue(entryO);
				validation.Start("Type");
				String entryType = EntryType;
				// permissible
				if (!(entryType == "Pagination")) if (!(entryType == "Layout")) if (!(entryType == "Page")) if (!(entryType == "Inline")) if (!(entryType == "Background")) if (entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start("BBox");
				RectangleElement entryBBox = EntryBBox;
				// optional
				if (entryBBox != null) entryBBox.Validate(validation);
				validation.Start("Subtype");
				String entrySubtype = EntrySubtype;
				// permissible
				if (!(entrySubtype == "Redaction")) if (entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);
				return;
			}
			catch (Exception ex)
			{
				// An exception is recorded against this element rather than thrown, so validation
				// of other objects carries on.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The artifact type.
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		/// <summary>
		/// The location of the artifact.
		/// </summary>
		public RectangleElement EntryBBox
		{
			get
			{
				// BBox is wrapped on first read and then reused until ClearCache resets it.
				if (mEntryBBox == null)
				{
					mEntryBBox = GetElement<RectangleElement>("BBox", false, null);
				}
				return mEntryBBox;
			}
			set
			{
				// The setter caches the element that SetElement returns, so later reads see that
				// element and not the argument.
				mEntryBBox = SetElement("BBox", false, null, value);
			}
		}
		/// <summary>
		/// The subtype of the artifact.
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		/// <summary>
		/// Clear all cache.
		/// </summary>
		override public void ClearCache()
		{
			base.ClearCache();
			// Drops the cached BBox so the next read rebuilds it from the dictionary.
			mEntryBBox = null;
		}
	}
}
