using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Extensions describes one or more developer-specific PDF extensions.
	/// It is defined in §7.12 of the PDF Reference 1.7.
	/// </summary>
	public class ExtensionsElement : Element
	{
		/// <summary>
		/// Represents the <b>ADBE</b> entry in the <b>Extensions</b>.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DeveloperExtensionsElement mEntryADBE;
		/// <summary>
		/// Create an empty element.
		/// </summary>
		public ExtensionsElement() : base()
		{
			// All other constructors chain here, so every instance accepts entries beyond Type and
			// ADBE without treating them as unknown.
			this.AnyEntryOK = true;
		}
		/// <summary>
		/// Create a shell allowing for <see cref="Fill"/>.
		/// </summary>
		/// <param name="atom">Atom to wrap.</param>
		/// <param name="host">Parent object.</param>
		public ExtensionsElement(Atom atom, IndirectObject host) : this()
		{
			// Construction throws unless the atom is a dictionary.
			if (!Assign(atom, host)) { throw new ArgumentException(XStr.NoAssign); }
		}
		/// <summary>
		/// Create an element based on the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The object to wrap in an element.</param>
		public ExtensionsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException(XStr.NoAssign); }
		}
		/// <summary>
		/// Create an element bound to the specified object.
		/// </summary>
		/// <param name="relation">An element already attached to an object.</param>
		/// <param name="options">Indirectness.</param>
		public ExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			// Indirectness is set before Create so that the new dictionary is attached to the
			// relation's host as requested.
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
			// The base assignment runs first so that Atom is set before the dictionary test.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>A new object element, directly attached to the parent object.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		public override object Clone()
		{
			return Element.Clone<ExtensionsElement>(this, Indirect);
		}
		/// <summary>
		/// States the oldest PDF version where a specific entry is available.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>Approximate oldest PDF version for the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version from the base class wins. Only Type and ADBE are mapped locally, and other
			// names stay at zero.
			var version = base.GetEntryVersion(entry);
			if (version == 0)
			{
				if (entry == "Type") { version = PDFVersion.PDF10; }
				else if (entry == "ADBE") { version = PDFVersion.PDF17Extension3; }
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
				// An early return still runs the finally, so Finish pairs with every Start.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				var tyVal = EntryType;
				// A missing Type is accepted; only a present name other than DeveloperExtensions
				// is reported.
				if (tyVal != "DeveloperExtensions" && tyVal != null) { validation.ReportIncorrectEntryValue(tyVal); }
				validation.Start("ADBE");
				var adbeVal = EntryADBE;
				// The ADBE entry is validated recursively only when present.
				if (adbeVal != null) { adbeVal.Validate(validation); }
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
		/// Represents the <b>ADBE</b> entry.
		/// </summary>
		public DeveloperExtensionsElement EntryADBE
		{
			get
			{
				if (mEntryADBE == null)
				{
					// The wrapper is built on first access and cached until ClearCache.
					mEntryADBE = GetElement<DeveloperExtensionsElement>("ADBE", false, null);
				}
				return mEntryADBE;
			}
			set
			{
				mEntryADBE = SetElement<DeveloperExtensionsElement>("ADBE", false, null, value);
			}
		}
		/// <summary>
		/// Clear the cache of wrapped objects.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the ADBE wrapper forces the next read to rebuild it from the dictionary.
			mEntryADBE = null;
		}
	}
}
