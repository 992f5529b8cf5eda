using System;
using System.Collections.Generic;

using amg = WebAlvetor.ABCpdf12.GlobalMembers;
using am = WebAlvetor.ABCpdf12.GlobalMethods;
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// PDF 2.0.
	/// 
	/// 
	/// <para>Entries include <b>Type</b>, <b>Subtype</b>, <b>Version</b>.</para></summary>

	public class EncryptedPayloadElement : Element
	{
		/// <summary>Constructs an unlinked EncryptedPayloadElement.</summary>
		/// <remarks>Normally you wouldn't call this constructor directly. If you wish to
		/// create a new item that can be readily integrated into a live document, simply create
		/// an object based on an existing item using the constructor below.</remarks>
		public EncryptedPayloadElement() : base()
		{

		}
		/// <summary>Constructs a EncryptedPayloadElement based on an existing <see cref="Atoms.Atom"/>.</summary>
		/// <param name="atom">Atom to base element on.</param>
		/// <param name="host">Document that owns the element and that provides any necessary context.</param>
		/// <exception cref="System.ArgumentException">Atom is not suitable.</exception>
		/// <include file="Element.xml" path="Element/Constructor[@name='Atom']/*"/>
		public EncryptedPayloadElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>Constructs a EncryptedPayloadElement based on an existing <see cref="Objects.IndirectObject"/>.</summary>
		/// <param name="obj">Indirect object to base element on.</param>
		/// <exception cref="System.ArgumentException">Indirect object is not suitable.</exception>
		public EncryptedPayloadElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>Constructs a EncryptedPayloadElement based on an existing <see cref="Element"/>.</summary>
		/// <param name="relation">Element to base inherited attributes and document context on.</param>
		/// <param name="options">Options for element construction.</param>
		/// <include file="Element.xml" path="Element/Constructor[@name='Create']/*"/>
		public EncryptedPayloadElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The Indirect choice has to be made before Create, which builds the underlying
			// dictionary.
			Create(relation.Host);
		}
		/// <summary>Assigns an <see cref="Atoms.Atom"/> to an element.</summary>
		/// <param name="atom">Atom to base element on.</param>
		/// <param name="host">Document that owns the element and that provides any necessary context.</param>
		/// <returns><b>true</b> if <paramref name="atom"/> is suitable for cast.</returns>
		/// <include file="Element.xml" path="Element/Erasure[@name='GenericAssign']/*"/>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Accepts only a dictionary atom that the base class also accepts. Anything else makes
			// the atom constructor throw.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>Create a copy of the element.</summary>
		/// <returns>Copy of element.</returns>
		public override object Clone()
		{
			return Clone<EncryptedPayloadElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is the only entry this type adds to the required list. Type and Version stay
			// optional.
			entries.AddRange(new []{am.bkh(-420772616)});	// "Subtype"
		}

		/// <summary>Used internally to determine the PDF version that introduced an entry.</summary>
		/// <param name="entry">Entry key.</param>
		/// <returns>First <see cref="WebAlvetor.ABCpdf12.PDFVersion"/> of specification that includes entry, or <b>None</b> if not autodetected.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
				return result;
			// Every entry of this dictionary reports PDF 2.0, the version in which the dictionary
			// itself appears.
			if (entry == am.bkh(-420760090))	// "Type"
				return PDFVersion.PDF20;
			if (entry == am.bkh(-420772616))	// "Subtype"
				return PDFVersion.PDF20;
			if (entry == am.bkh(-420746712))	// "Version"
				return PDFVersion.PDF20;
			return result;
		}

		/// <summary>Used internally to validate documents or to perform pre-flight checks.</summary>
		/// <param name="validation">Validation context.</param>
		/// <include file="List.xml" path="List/Method[@name='Validate']/*"/>
		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines this element, validation returns early. Finish still runs in
				// the finally block.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420760090));	// "Type"
				string entryType = EntryType;
				// A Type that is present must be EncryptedPayload. An absent Type is accepted.
				if (entryType != null && entryType != am.bkh(-420792659))	// "EncryptedPayload"
					validation.ReportIncorrectEntryValue(entryType);

				validation.Start(am.bkh(-420772616));	// "Subtype"
				// A missing Subtype is reported as a missing required entry, which matches the
				// list built by GetRequiredEntries.
				if (EntrySubtype == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(am.bkh(-420746712));	// "Version"
				{
					// Version has no allowed set of values. It is read only so that a malformed
					// value throws inside the try and is reported against this element.
					string temp = EntryVersion;
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// The context is always cleared, so a later validation never sees this run's
				// context.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets or sets entry <b>Type</b>.</summary>
		/// <c>(Optional)</c> For a security handler that defines the embedded file streams to be filtered (such as an Adobe PDF portfolio), 
		/// the type of PDF object that this dictionary describes; if present, shall be EncryptedPayload for an encrypted payload dictionary.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public string EntryType
		{
			get
			{
				return GetName(am.bkh(-420760090));	// "Type"
			}
			set
			{
				SetName(am.bkh(-420760090), value);	// "Type"
			}
		}

		/// <summary>Gets or sets entry <b>Subtype</b>.</summary>
		/// <c>(Required)</c> The format of the payload data.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public string EntrySubtype
		{
			get
			{
				return GetName(am.bkh(-420772616));	// "Subtype"
			}
			set
			{
				SetName(am.bkh(-420772616), value);	// "Subtype"
			}
		}

		/// <summary>Gets or sets entry <b>Version</b>.</summary>
		/// <c>(Optional)</c> The version of the payload format.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		public string EntryVersion
		{
			get
			{
				return GetName(am.bkh(-420746712));	// "Version"
			}
			set
			{
				SetName(am.bkh(-420746712), value);	// "Version"
			}
		}

		/// <summary>Used internally to reduce memory use.</summary>
		/// <remarks>Call ClearCache to force a fresh read of an element that may have changed indirectly.</remarks>
		/// <include file="List.xml" path="List/Method[@name='ClearCache']/*"/>
		public override void ClearCache()
		{
			// This class keeps no cached child elements, so it has nothing of its own to reset
			// beyond the base cache.
			base.ClearCache();
		}
	}
}
