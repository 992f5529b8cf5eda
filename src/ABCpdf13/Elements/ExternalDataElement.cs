using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// External data is information that is only available in the
	/// application preferred data format. It is defined in
	/// §8.11.7 of the PDF Reference 1.7.
	/// </summary>
	public class ExternalDataElement : Element
	{
		/// <summary>
		/// Represents the optional <b>M3DREF</b> entry.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected D3DMeasurementElement mEntryM3DREF;
		/// <summary>
		/// Create an empty element.
		/// </summary>
		public ExternalDataElement() : base() { }
		/// <summary>
		/// Create a shell allowing for <see cref="Fill"/>.
		/// </summary>
		/// <param name="atom">Atom to wrap.</param>
		/// <param name="host">Parent object.</param>
		public ExternalDataElement(Atom atom, IndirectObject host) : this()
		{
			// Construction throws unless the atom is a dictionary.
			if (!Assign(atom, host)) { throw new ArgumentException(XStr.NoAssign); }
		}
		/// <summary>
		/// Create an element based on the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The object to wrap in an element.</param>
		public ExternalDataElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException(XStr.NoAssign); }
		}
		/// <summary>
		/// Create an element bound to the specified object.
		/// </summary>
		/// <param name="relation">An element already attached to an object.</param>
		/// <param name="options">Indirectness.</param>
		public ExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			// Indirectness is decided before Create attaches the new dictionary to the relation's
			// host.
			this.Create(relation.Host);
		}
		/// <summary>
		/// Wrap an object in an element.
		/// </summary>
		/// <param name="atom">The object to wrap.</param>
		/// <param name="host">Document. Required to resolve indirect objects.</param>
		/// <returns>Success.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first so that Atom is set before it is tested for being a
			// dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>A new object element, directly attached to the parent object.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		public override object Clone()
		{
			return Element.Clone<ExternalDataElement>(this, Indirect);
		}
		/// <summary>
		/// Add required entries to the supplied list.
		/// </summary>
		/// <param name="entries">List to add required entries to.</param>
		/// <remarks>Supports element validation.</remarks>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "Subtype", "M3DREF" });	// M3DREF is only required when Subtype is 3DW.
		}
		/// <summary>
		/// States the oldest PDF version where a specific entry is available.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>Approximate oldest PDF version for the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// A base-class version takes precedence. Type and Subtype map to PDF 1.0 and M3DREF to
			// 1.7 extension level 3.
			if (version == 0)
			{
				if (entry == "Type") { version = PDFVersion.PDF10; }
				else if (entry == "Subtype") { version = PDFVersion.PDF10; }
				else if (entry == "M3DREF") { version = PDFVersion.PDF17Extension3; }
			}
			return version;
		}
		/// <summary>
		/// Validate the element and briefly report problems.
		/// </summary>
		/// <param name="validation">Validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still reaches the finally, so Finish is always paired with a
				// successful Start.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				var tyVal = EntryType;
				// A missing Type is accepted; only a present name other than ExData is reported.
				if (tyVal != "ExData" && tyVal != null) { validation.ReportIncorrectEntryValue(tyVal); }
				validation.Start("Subtype");
				// Subtype is read but not checked for presence here; it is needed only for the
				// M3DREF rule below.
				var subtypeVal = EntrySubtype;
				validation.Start("M3DREF");
				var m3drefVal = EntryM3DREF;
				// M3DREF counts as missing only when Subtype is 3DW. For any other or absent
				// Subtype, its absence is not reported.
				if (subtypeVal == "3DW" && m3drefVal == null) { validation.ReportMissingRequiredEntry(); }
				// A present M3DREF is validated whatever the Subtype is.
				if (m3drefVal != null) { m3drefVal.Validate(validation); }
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Represents the optional <b>Type</b> entry.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type")]
		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}
		/// <summary>
		/// Represents the required <b>Subtype</b> entry.
		/// </summary>
		public string EntrySubtype
		{
			get
			{
				return GetName("Subtype");
			}
			set
			{
				SetName("Subtype", value);
			}
		}
		/// <summary>
		/// Represents the optional <b>M3DREF</b> entry.
		/// </summary>
		public D3DMeasurementElement EntryM3DREF
		{
			get
			{
				if (mEntryM3DREF == null)
				{
					// The wrapper is built lazily through the autodetecting factory and cached
					// until ClearCache.
					mEntryM3DREF = GetElement<D3DMeasurementElement>("M3DREF", false, ElementFactories.AutodetectFactory);
				}
				return mEntryM3DREF;
			}
			set
			{
				// Storing the returned wrapper keeps the cache equal to the written entry.
				mEntryM3DREF = SetElement("M3DREF", false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// Clear the cache of wrapped objects.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrapper forces the next M3DREF read to rewrap it from the
			// dictionary.
			mEntryM3DREF = null;
		}
	}
}
