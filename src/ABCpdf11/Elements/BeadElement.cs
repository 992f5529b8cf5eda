/*
 * Wraps a bead dictionary, whose entries link it to a thread (T), next and previous beads (N, V),
 * a page (P) and a rectangle (R). Each linked entry is read once and then cached in a field until
 * ClearCache runs. Validate checks the optional Type value, requires N, V, P and R, and validates
 * each linked element found. Linked elements other than R are also reported when they are not
 * indirect. Beads are indirect unless the caller asks for Direct.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	#region BeadElement
	/// <summary>
	/// Class representing a bead dictionary.
	/// </summary>
	public class BeadElement : Element
	{
		/// <summary>
		/// These five caches back the Entry properties, and ClearCache resets all of them.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ThreadElement mEntryT;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BeadElement mEntryN;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BeadElement mEntryV;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryP;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryR;
		/// <summary>
		/// Defaults to indirect; the relation constructor can override this with
		/// CreationOptions.Direct.
		/// </summary>
		public BeadElement()
		{
			Indirect = true;
		}
		public BeadElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Incorrect atom type");
		}
		public BeadElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Incorrect object dictionary type");
		}
		public BeadElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return (BeadElement)Clone<BeadElement>(this, Indirect);
		}

		/// <summary>
		/// T is listed here, but Validate reports a missing N, V, P or R only, and checks T only
		/// when it is present.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				"T",
				"N",
				"V",
				"P",
				"R",
			});
		}
		/// <summary>
		/// All six known entries map to PDF10; any other entry keeps whatever the base returned,
		/// which is None here.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			switch (entry)
			{
				case "Type": v = PDFVersion.PDF10; break;
				case "T": v = PDFVersion.PDF10; break;
				case "N": v = PDFVersion.PDF10; break;
				case "V": v = PDFVersion.PDF10; break;
				case "P": v = PDFVersion.PDF10; break;
				case "R": v = PDFVersion.PDF10; break;
			}
			return v;
		}
		/// <summary>
		/// Same pattern as other elements: an early return when Start declines, errors reported
		/// instead of thrown, and context cleared in finally. N and V call Validate on other beads,
		/// and each nested call begins with the same Start check.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				// Type is optional, but if it is present it must be "Bead".
				switch (EntryType)
				{
					case null: break;
					case "Bead": break;
					default: validation.ReportIncorrectEntryValue(EntryType); break;
				}
				validation.Start("T");
				ThreadElement t = EntryT;
				if (t != null)
				{
					if (t.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					t.Validate(validation);
				}
				validation.Start("N");
				BeadElement n = EntryN;
				if (n == null) validation.ReportMissingRequiredEntry();
				if (n != null)
				{
					if (n.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					n.Validate(validation);
				}
				validation.Start("V");
				BeadElement v = EntryV;
				if (v == null) validation.ReportMissingRequiredEntry();
				if (v != null)
				{
					if (v.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					v.Validate(validation);
				}
				validation.Start("P");
				PageObjectElement p = EntryP;
				if (p == null) validation.ReportMissingRequiredEntry();
				if (p != null)
				{
					if (p.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					p.Validate(validation);
				}
				// R is read with the flag false, unlike the other links, and is not checked for
				// being indirect.
				validation.Start("R");
				RectangleElement r = EntryR;
				if (r == null) validation.ReportMissingRequiredEntry();
				if (r != null) r.Validate(validation);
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
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		public ThreadElement EntryT
		{
			get { return mEntryT ?? (mEntryT = GetElement<ThreadElement>("T", true, null)); }
			set { mEntryT = SetElement<ThreadElement>("T", true, null, value); }
		}
		public BeadElement EntryN
		{
			get { return mEntryN ?? (mEntryN = GetElement<BeadElement>("N", true, null)); }
			set { mEntryN = SetElement<BeadElement>("N", true, null, value); }
		}
		public BeadElement EntryV
		{
			get { return mEntryV ?? (mEntryV = GetElement<BeadElement>("V", true, null)); }
			set { mEntryV = SetElement<BeadElement>("V", true, null, value); }
		}
		public PageObjectElement EntryP
		{
			get { return mEntryP ?? (mEntryP = GetElement<PageObjectElement>("P", true, null)); }
			set { mEntryP = SetElement<PageObjectElement>("P", true, null, value); }
		}
		public RectangleElement EntryR
		{
			get { return mEntryR ?? (mEntryR = GetElement<RectangleElement>("R", false, null)); }
			set { mEntryR = SetElement<RectangleElement>("R", false, null, value); }
		}
		/// <summary>
		/// After this call every Entry getter re-reads its entry from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryT = null;
			mEntryN = null;
			mEntryV = null;
			mEntryP = null;
			mEntryR = null;
		}
	}
	#endregion
}
