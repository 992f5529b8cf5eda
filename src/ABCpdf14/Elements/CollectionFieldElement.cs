/*
 * Wraps a collection-field dictionary in which Subtype and N are required and Type, O, V and E are
 * optional. Every property reads and writes the dictionary directly with no cached fields, so
 * ClearCache only defers to the base. Validate reports a missing Subtype or N, a Subtype outside
 * its fixed set of nine names, and a Type other than CollectionField. GetRequiredEntries adds
 * Subtype and N to the base list.
 */
using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	// CollectionFieldElement: PDF 32000-1:2008 - 12.3.5.4
	public class CollectionFieldElement : Element
	{
		#region Object Management

		public CollectionFieldElement() : base() { }
		/// <summary>
		/// Assign accepts only a dictionary atom, so any other atom makes this constructor throw.
		/// </summary>
		public CollectionFieldElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException("atom"); } }
		public CollectionFieldElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException("obj"); } }
		public CollectionFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}
		#endregion

		#region Assign
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		#endregion

		#region GetRequiredEntries
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Appended after the base entries, so the list holds the base names first and then
			// Subtype and N.
			entries.AddRange(new string[] { "Subtype", "N" });
		}
		#endregion

		#region GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Base versions take priority. Every entry this class lists maps to PDF10, and unknown
			// names stay None.
			if (version != PDFVersion.None) { return version; }

			switch (entry)
			{
				case "Type": version = PDFVersion.PDF10; break;
				case "Subtype": version = PDFVersion.PDF10; break;
				case "N": version = PDFVersion.PDF10; break;
				case "O": version = PDFVersion.PDF10; break;
				case "V": version = PDFVersion.PDF10; break;
				case "E": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		#endregion

		#region Validate
		public override void Validate(Validation validation)
		{
			// following validation of Element
			try
			{
				// The early return still runs the finally block, so Finish is called and the
				// context is cleared.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;

				// Type
				validation.Start("Type");
				const string Type = "CollectionField";
				String entry_type = EntryType;
				if (!(entry_type == Type || entry_type == null)) { validation.ReportIncorrectEntryValue(entry_type); }

				// Subtype
				validation.Start("Subtype");
				String entry_subtype = EntrySubtype;
				// A missing Subtype is reported once, and the name check below is skipped for it.
				if (entry_subtype == null) { validation.ReportMissingRequiredEntry(); }
				if (entry_subtype != null)
				{
					const string S = "S";
					const string D = "D";
					const string N = "N";
					const string F = "F";
					const string Desc = "Desc";
					const string ModDate = "ModDate";
					const string CreationDate = "CreationDate";
					const string Size = "Size";
					const string CompressedSize = "CompressedSize";

					// Only these nine names pass. For example, Subtype /Size is accepted, while
					// /Number is reported with its value.
					switch (entry_subtype)
					{
						case S: break;
						case D: break;
						case N: break;
						case F: break;
						case Desc: break;
						case ModDate: break;
						case CreationDate: break;
						case Size: break;
						case CompressedSize: break;
						default: validation.ReportIncorrectEntryValue(entry_subtype); break;
					}
				}

				// N
				validation.Start("N");
				String entry_n = EntryN;
				// N must be present, but its text is not checked any further.
				if (entry_n == null) { validation.ReportMissingRequiredEntry(); }

				// O
				validation.Start("O");
				int? entry_o = EntryO;

				// V
				validation.Start("V");
				bool? entry_v = EntryV;

				// E
				validation.Start("E");
				bool? entry_e = EntryE;
			}
			catch (Exception e)
			{
				// Reports the failure against this field and skips any remaining entry checks.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties

		// Type: name, optional
		public String EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		// Subtype: name, required
		public String EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		// N: text string, required
		public String EntryN
		{
			get { return GetString("N"); }
			set { SetString("N", value); }
		}

		// O: integer, optional
		public int? EntryO
		{
			get { return GetNum("O"); }
			set { SetNum("O", value); }
		}

		// V: boolean, optional
		public bool? EntryV
		{
			get { return GetBool("V"); }
			set { SetBool("V", value); }
		}

		// E: boolean, optional
		public bool? EntryE
		{
			get { return GetBool("E"); }
			set { SetBool("E", value); }
		}
		#endregion

		#region ClearCache
		public override void ClearCache()
		{
			base.ClearCache();
		}
		#endregion
	}
}
