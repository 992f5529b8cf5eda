using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// OptionalContentGroupElement is a PDF Optional Content Group element. 
	/// </summary>
	public partial class OptionalContentGroupElement : Element
	{
		#region Constructors + Dispose

		/// <summary>
		/// Constructs the OptionalContentGroupElement.
		/// </summary>
		public OptionalContentGroupElement()
		{
			// Optional content groups are created as indirect objects by default, so other
			// dictionaries can refer to the same group by reference.
			Indirect = true;
		}

		/// <summary>
		/// Constructs the OptionalContentGroupElement based on a previously existing Atom in the PDF.
		/// </summary>
		/// <param name="atom">The atom containing the element data.</param>
		/// <param name="host">The host PDF's ObjectSoup.</param>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.Atom"/>
		public OptionalContentGroupElement(Atom atom, IndirectObject host)
			: this()
		{
			// A failed assignment throws instead of leaving a half-built element, so callers never
			// receive an element that is not bound to a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(Exceptions.BadDataToCreateObject);
		}

		/// <summary>
		/// Constructs the OptionalContentGroupElement from an existing indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public OptionalContentGroupElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Exceptions.BadDataToCreateObject);
		}

		/// <summary>
		/// Constructs the OptionalContentGroupElement.
		/// </summary>
		/// <param name="relation">Any existing element.</param>
		/// <param name="options">Whether or not to make the element indirect.</param>
		public OptionalContentGroupElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// The Default option leaves Indirect as the parameterless constructor set it, so this
			// type stays indirect unless Direct is passed.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Public Methods

		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom is accepted; any other atom type makes Assign return false,
			// and the constructors turn that into an exception.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			 return Element.Clone<OptionalContentGroupElement>(this, Indirect);
		}
		#endregion

		#region Element Management

		/// <inheritdoc />
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange( new string[] { "Type", "Name" } );
		}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Versions known to the base class take priority; this switch only covers entries the
			// base reports as None.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			
			switch (entry)
			{
				case "Type" : version = PDFVersion.PDF10; break;
				case "Name" : version = PDFVersion.PDF10; break;
				case "Intent" : version = PDFVersion.PDF10; break;
				case "Usage" : version = PDFVersion.PDF10; break;
			}
			return version;
		}

		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// The context is set only after the base validation has run and is cleared in the
				// finally block, so it never outlives this call, even when an exception is
				// reported.
				ValidationContext = validation;

				validation.Start( "Type" );
				{
					var type = EntryType;
					if (type == null) validation.ReportMissingRequiredEntry();
					// A missing Type is reported once as missing, not also as a wrong value; any
					// value other than OCG is reported as incorrect.
					if (type != "OCG" && type != null) validation.ReportIncorrectEntryValue(type);
				}
				validation.Start( "Name" );
				if (EntryName == null) validation.ReportMissingRequiredEntry();
				validation.Start( "Usage" );
				EntryUsage?.Validate(validation);
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries

		/// <summary>
		/// PDF dictionary entry: Type.
		/// </summary>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.NameAtom"/>
		/// <seealso cref="EntryType"/>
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
		/// PDF dictionary entry: Name.
		/// </summary>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.StringAtom"/>
		/// <seealso cref="EntryName"/>
		public string EntryName
		{
			get
			{
				return GetString("Name");
			}
			set
			{
				SetString("Name", value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryIntent;
		/// <summary>
		/// PDF dictionary entry: Intent.
		/// </summary>
		/// <seealso cref="IList{}"/>
		/// <seealso cref="EntryIntent"/>
		public IList<string> EntryIntent
		{
			get
			{
				// The Intent array is cached after the first read; ClearCache must drop it so the
				// next read sees the dictionary again.
				return mEntryIntent ??= GetAtomicArrayElement<string>("Intent", true, AtomicTypes.Names);
			}
			set
			{
				mEntryIntent = SetAtomicArrayElement("Intent", AtomicTypes.Names, mEntryIntent, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageElement mEntryUsage;
		/// <summary>
		/// PDF dictionary entry: Usage.
		/// </summary>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.DictAtom"/>
		/// <seealso cref="EntryUsage"/>
		public OptionalContentUsageElement EntryUsage
		{
			get
			{
				return mEntryUsage ??= GetElement<OptionalContentUsageElement>("Usage", false);
			}
			set
			{
				// The cached Usage element is replaced by whatever SetElement returns, so the
				// cache follows the stored value rather than the argument.
				mEntryUsage = SetElement("Usage", false, null, value);
			}
		}
		#endregion

		#region Private

		/// <inheritdoc />
		public override void ClearCache()
		{
			// Every cached entry wrapper is dropped so the next access rebuilds it from the
			// underlying atoms.
			base.ClearCache();
			mEntryIntent = null;
			mEntryUsage = null;
		}
		#endregion
	}
}
