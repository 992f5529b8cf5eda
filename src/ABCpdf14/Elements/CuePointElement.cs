using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The CuePointElement class implements a checked interface to a cue point
	/// object.
	/// </summary>
	public class CuePointElement: Element
	{
		/// <summary>
		/// The cached A entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryA = null;

		/// <summary>
		/// Create an empty CuePointElement.
		/// </summary>
		public CuePointElement(): base()
		{
		}

		/// <summary>
		/// Create a wrapper around an atom, referencing an atom within the
		/// given indirect object.
		/// </summary>
		/// <param name="atom">An atom to wrap.</param>
		/// <param name="host">The indirect object the atom is in, or nothing.</param>
		public CuePointElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Kernel.SafeSR("PassedArgumentNotCorrectElement"));
			}
		}

		/// <summary>
		/// Create a wrapper around an indirect object.
		/// </summary>
		/// <param name="obj">An indirect object to wrap.</param>
		public CuePointElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Kernel.SafeSR("PassedArgumentNotCorrectElement"));
			}
		}

		/// <summary>
		/// Create a new CuePointElement from an Element's host doc.
		/// </summary>
		/// <param name="relation">An element to take host from.</param>
		/// <param name="options">Indirectness of new object.</param>
		public CuePointElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assign this element to some dictionary atom.
		/// </summary>
		/// <param name="atom">Dictionary atom to assign to.</param>
		/// <param name="host">Indirect object containing atom.</param>
		/// <returns>True, if successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return (base.Assign(atom, host) && (Atom is DictAtom));
		}

		/// <summary>
		/// Copy an existing object.
		/// </summary>
		/// <returns>Object copy.</returns>
		public override object Clone()
		{
			return Element.Clone<CuePointElement>(this, Indirect);
		}

		/// <summary>
		/// Get a list of entries that this object must contain to be valid.
		/// </summary>
		/// <param name="entries">String list of valid key strings.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Name, NameTime and A must all be present for a cue point to be valid.
			entries.AddRange(new[] { "Name", "NameTime", "A" });
		}

		/// <summary>
		/// Get the PDF version of an entry.
		/// </summary>
		/// <param name="entry">Key string to identify entry.</param>
		/// <returns>The version the entry was introduced in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Earliest) return ver;
			// Every cue point key appeared with PDF 1.7 extension level 3.
			switch (entry)
			{
				case "Type": ver = PDFVersion.PDF17Extension3; break;
				case "Subtype": ver = PDFVersion.PDF17Extension3; break;
				case "Name": ver = PDFVersion.PDF17Extension3; break;
				case "NameTime": ver = PDFVersion.PDF17Extension3; break;
				case "A": ver = PDFVersion.PDF17Extension3; break;
			}
			return ver;
		}

		/// <summary>
		/// Perform internal validation.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		/// <remarks>Any fatal errors should be reported to the validation rather than by throwing directly.</remarks>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false when this element should not be checked; Finish in the
				// finally block still runs.
				if (!validation.Start(this)) return;

				// Validate parent.
				base.Validate(validation);
				// Set after the parent is validated and always cleared in the finally block.
				ValidationContext = validation;

				// Validate Type.
				validation.Start("Type");
				string type = EntryType;
				// Type is optional, so only a value other than CuePoint is reported.
				if (type != "CuePoint" && type != null)
				{
					validation.ReportIncorrectEntryValue(type);
				}

				// Validate Subtype.
				validation.Start("Subtype");
				string subtype = EntrySubtype;
				// Subtype is optional; only Navigation and Event are accepted.
				if (subtype != "Navigation" && subtype != "Event" && subtype != null)
				{
					validation.ReportIncorrectEntryValue(subtype);
				}

				// Validate Name.
				validation.Start("Name");
				// Required entries are checked only for presence here.
				if (EntryName == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				// Validate NameTime.
				validation.Start("NameTime");
				if (EntryTime == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				// Validate A.
				validation.Start("A");
				// The action is required and is validated through its own wrapper.
				ActionElement act = EntryA;
				if (act == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (act != null)
				{
					act.Validate(validation);
				}
			}
			catch (Exception e)
			{
				// An unexpected exception becomes a report so validation of the rest of the
				// document continues.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the Type entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Version: 1.7Ext3.
		/// </remarks>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the Subtype entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Version: 1.7Ext3.
		/// </remarks>
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		/// <summary>
		/// Gets or sets the Name entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Required: Yes for this class.
		/// Version: 1.7Ext3.
		/// </remarks>
		public string EntryName
		{
			// Unlike the Name entries of the crypt classes, this Name is a text string, not a PDF
			// name.
			get { return GetString("Name"); }
			set { SetString("Name", value); }
		}

		/// <summary>
		/// Gets or sets the NameTime entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Required: Yes for this class.
		/// Version: 1.7Ext3.
		/// </remarks>
		public double? EntryTime
		{
			// NameTime is read as a real number, so integer values in the file come back as
			// doubles.
			get { return GetReal("NameTime"); }
			set { SetReal("NameTime", value); }
		}

		/// <summary>
		/// Gets or sets the A entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Required: Yes for this class.
		/// Version: 1.7Ext3.
		/// </remarks>
		public ActionElement EntryA
		{
			get
			{
				if(mEntryA == null)
				{
					// The autodetect factory picks the action wrapper type from the dictionary
					// contents.
					mEntryA = GetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory);
				}
				return mEntryA;
			}
			set
			{
				mEntryA = SetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Collapse any cached properties into the underlying PDF structure.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// The cached action wrapper is dropped so the next read reflects the current A entry.
			mEntryA = null;
		}
	}
}
