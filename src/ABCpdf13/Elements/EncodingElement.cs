using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Encoding represents the character encoding dictionary of a font.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type")]
	public class EncodingElement : Element
	{
		/// <summary>
		/// Represents the optional <b>Differences</b> entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDifferences;
		/// <summary>
		/// Create an empty element.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type")]
		public EncodingElement() : base() { }
		/// <summary>
		/// Create a shell allowing for <see cref="Fill"/>.
		/// </summary>
		/// <param name="atom">Atom to wrap.</param>
		/// <param name="host">Parent object.</param>
		public EncodingElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the atom is not a dictionary, so a constructed element always
			// wraps a dictionary and any other atom throws instead of leaving a half-bound shell.
			if (!Assign(atom, host)) { throw new ArgumentException(XStr.NoAssign); }
		}
		/// <summary>
		/// Create an element based on the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The object to wrap in an element.</param>
		public EncodingElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException(XStr.NoAssign); }
		}
		/// <summary>
		/// Create an element bound to the specified object.
		/// </summary>
		/// <param name="relation">An element already attached to an object.</param>
		/// <param name="options">Indirectness.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type")]
		public EncodingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the base constructor set it, and only the explicit
			// options override it. This must happen before Create, which attaches the new
			// dictionary to the relation's host.
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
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
			// The base assignment runs first so that Atom is populated before the type test. A
			// non-dictionary atom makes this return false even when the base accepted it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>A new object element, directly attached to the parent object.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		public override object Clone()
		{
			return Element.Clone<EncodingElement>(this, Indirect);
		}
		/// <summary>
		/// States the oldest PDF version where a specific entry is available.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>Approximate oldest PDF version for the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-zero version from the base class wins. Only entries the base does not know
			// fall through to the local table, and unlisted names stay at zero.
			var version = base.GetEntryVersion(entry);
			if (version == 0)
			{
				if (entry == "Type" || entry == "BaseEncoding") { version = PDFVersion.PDF10; }
				else if (entry == "Differences") { version = PDFVersion.PDF10; }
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
				// When Start returns false this element is skipped. Returning inside the try still
				// runs the finally, so Finish is paired with every Start.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				// This is set after the base validation so that nested entry reads report against
				// this element. It is cleared in the finally so a thrown exception cannot leave it
				// stale.
				ValidationContext = validation;
				validation.Start("Type");
				var tyVal = EntryType;
				// A missing Type is allowed; only a present name other than Encoding is reported.
				if (tyVal != "Encoding" && tyVal != null) { validation.ReportIncorrectEntryValue(tyVal); }
				validation.Start("BaseEncoding");
				var baseVal = EntryBaseEncoding;
				// A null BaseEncoding is accepted, and any name outside the three listed is
				// reported.
				if (baseVal != "StandardEncoding" && baseVal != "MacRomanEncoding" && baseVal != "WinAnsiEncoding" && baseVal != null) { validation.ReportIncorrectEntryValue(baseVal); }
				validation.Start("Differences");
				var differencesVal = EntryDifferences;
				if (differencesVal != null)
				{
					try
					{
						// The cached array wrapper carries the context only while its items are
						// validated, and it loses it in the finally even if an item throws.
						mEntryDifferences.ValidationContext = ValidationContext;
						var count = differencesVal.Count;
						for (var n = 0; n < count; n++)
						{
							var i = differencesVal[n];
							// Null items are skipped, so a sparse array does not abort validation
							// of the remaining items.
							if (i != null) { i.Validate(validation); }
						}
					}
					finally
					{
						mEntryDifferences.ValidationContext = null;
					}
				}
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
		/// Represents the optional <b>BaseEncoding</b> entry.
		/// </summary>

		public string EntryBaseEncoding
		{
			get
			{
				return GetName("BaseEncoding");
			}
			set
			{
				SetName("BaseEncoding", value);
			}
		}
		/// <summary>
		/// Represents the optional <b>Differences</b> entry.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		public ArrayElement<Element> EntryDifferences
		{
			get
			{
				// The wrapper is built lazily and cached, so ClearCache must drop it whenever the
				// underlying dictionary is replaced.
				if (mEntryDifferences == null)
				{
					mEntryDifferences = GetArrayElement<Element>("Differences", false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryDifferences;
			}
			set
			{
				// Storing the wrapper returned by SetArrayElement keeps the cache matching what
				// was written.
				mEntryDifferences = SetArrayElement("Differences", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// Clear the cache of wrapped objects.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrapper forces the next EntryDifferences read to rebuild it from
			// the dictionary.
			mEntryDifferences = null;
		}
	}
}
