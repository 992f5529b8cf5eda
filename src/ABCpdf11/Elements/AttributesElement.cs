/*
 * Wraps an attributes dictionary, exposing its O entry as a name and its NS entry as a cached
 * namespace element, and checks both in Validate. GetEntryVersion asks the base first, then any
 * attached stream element, and only then its own table. Validate sets ValidationContext while it
 * runs and always clears it and calls Finish.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	#region AttributesElement
	/// <summary>
	/// Class representing an attributes dictionary.
	/// </summary>
	public class AttributesElement : Element
	{
		/// <summary>
		/// Cache filled by the first EntryNS read or by its setter, and dropped by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NamespaceElement mEntryNS;
		public AttributesElement() { }
		public AttributesElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Incorrect atom type");
		}
		public AttributesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Incorrect object dictionary type");
		}
		public AttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return (AttributesElement)Clone<AttributesElement>(this, Indirect);
		}

		/// <summary>
		/// O and NS are appended after the entries the base class requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				"O",
				"NS",
			});
		}
		/// <summary>
		/// Example: "NS" yields PDF20 unless the base or the stream element already gives a
		/// version; an unknown entry yields None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			StreamElement stream = StreamElement;
			if (stream != null)
			{
				v = stream.GetEntryVersion(entry);
				if (v != PDFVersion.None) return v;
			}
			switch (entry)
			{
				case "O": v = PDFVersion.PDF10; break;
				case "NS": v = PDFVersion.PDF20; break;
			}
			return v;
		}
		/// <summary>
		/// Exceptions are reported through validation instead of being thrown, and the finally
		/// block runs even on the early return.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				StreamElement stream = StreamElement;
				if (stream != null) stream.Validate(validation);
				validation.Start("O");
				string o = EntryO;
				if (o == null) validation.ReportMissingRequiredEntry();
				// A null O has already been reported as missing, so the null case only stops it
				// from also being reported as an incorrect value.
				switch (o)
				{
					case null: break;
					case "Layout": break;
					case "List": break;
					case "PrintField": break;
					case "Table": break;
					case "UserProperties": break;
					case "XML-1.00": break;
					case "HTML-3.20": break;
					case "HTML-4.01": break;
					case "OEB-1.00": break;
					case "RTF-1.05": break;
					case "CSS-1.00": break;
					case "CSS-2.00": break;
					case "NSO": break;
					default: validation.ReportIncorrectEntryValue(o); break;
				}
				validation.Start("NS");
				NamespaceElement ns = EntryNS;
				if (ns != null)
				{
					// A null Ref means NS is stored directly, which is reported as not being an
					// indirect object.
					if (ns.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					ns.Validate(validation);
				}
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
		public StreamElement StreamElement { get { return GetStreamElement(); } }
		public string EntryO
		{
			get { return GetName("O"); }
			set { SetName("O", value); }
		}
		public NamespaceElement EntryNS
		{
			// The first read caches the element; the setter replaces the cache with SetElement's
			// result.
			get { return mEntryNS ?? (mEntryNS = GetElement<NamespaceElement>("NS", true, null)); }
			set { mEntryNS = SetElement<NamespaceElement>("NS", true, null, value); }
		}
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryNS = null;
		}
	}
	#endregion
}
