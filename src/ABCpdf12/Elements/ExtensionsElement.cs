using System;
using System.Collections.Generic;

using amg = WebAlvetor.ABCpdf12.GlobalMembers;
using am = WebAlvetor.ABCpdf12.GlobalMethods;
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// PDF 1.7.
	/// 
	/// 
	/// <para>Enables PDF processors to recognize that the PDF file contains extensions to the PDF specification, and to identify those extensions.</para>
	/// <para>There are no required entries.</para></summary>

	public class ExtensionsElement : Element
	{
		/// <summary>Constructs an unlinked ExtensionsElement.</summary>
		/// <remarks>Normally you wouldn't call this constructor directly. If you wish to
		/// create a new item that can be readily integrated into a live document, simply create
		/// an object based on an existing item using the constructor below.</remarks>
		public ExtensionsElement() : base()
		{
			// Any key is accepted in this dictionary, so prefixes other than ADBE are not reported
			// as unexpected entries. Every constructor runs this through this().
			AnyEntryOK = true;
		}
		/// <summary>Constructs a ExtensionsElement based on an existing <see cref="Atoms.Atom"/>.</summary>
		/// <param name="atom">Atom to base element on.</param>
		/// <param name="host">Document that owns the element and that provides any necessary context.</param>
		/// <exception cref="System.ArgumentException">Atom is not suitable.</exception>
		/// <include file="Element.xml" path="Element/Constructor[@name='Atom']/*"/>
		public ExtensionsElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>Constructs a ExtensionsElement based on an existing <see cref="Objects.IndirectObject"/>.</summary>
		/// <param name="obj">Indirect object to base element on.</param>
		/// <exception cref="System.ArgumentException">Indirect object is not suitable.</exception>
		public ExtensionsElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>Constructs a ExtensionsElement based on an existing <see cref="Element"/>.</summary>
		/// <param name="relation">Element to base inherited attributes and document context on.</param>
		/// <param name="options">Options for element construction.</param>
		/// <include file="Element.xml" path="Element/Constructor[@name='Create']/*"/>
		public ExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The Indirect choice has to come before Create, which makes the underlying object.
			Create(relation.Host);
		}
		/// <summary>Assigns an <see cref="Atoms.Atom"/> to an element.</summary>
		/// <param name="atom">Atom to base element on.</param>
		/// <param name="host">Document that owns the element and that provides any necessary context.</param>
		/// <returns><b>true</b> if <paramref name="atom"/> is suitable for cast.</returns>
		/// <include file="Element.xml" path="Element/Erasure[@name='GenericAssign']/*"/>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Only a dictionary atom is accepted here. Anything else makes the atom constructor
			// throw.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>Create a copy of the element.</summary>
		/// <returns>Copy of element.</returns>
		public override object Clone()
		{
			return Clone<ExtensionsElement>(this, Indirect);
		}

		/// <summary>Used internally to determine the PDF version that introduced an entry.</summary>
		/// <param name="entry">Entry key.</param>
		/// <returns>First <see cref="WebAlvetor.ABCpdf12.PDFVersion"/> of specification that includes entry, or <b>None</b> if not autodetected.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Keys the base class knows keep its version. Only Type and ADBE are added here.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
				return result;
			if (entry == am.bkh(-420760090))	// "Type"
				return PDFVersion.PDF10;
			// ADBE is tied to extension level 3 of PDF 1.7, not to the base PDF 1.7 version.
			if (entry == am.bkh(-420792611))	// "ADBE"
				return PDFVersion.PDF17Extension3;
			return result;
		}

		/// <summary>Used internally to validate documents or to perform pre-flight checks.</summary>
		/// <param name="validation">Validation context.</param>
		/// <include file="List.xml" path="List/Method[@name='Validate']/*"/>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420760090));	// "Type"
				string entryType = EntryType;
				// A Type that is present must be Extensions. An absent Type is accepted.
				if (entryType != null && entryType != am.bkh(-420746732))	// "Extensions"
					validation.ReportIncorrectEntryValue(entryType);

				validation.Start(am.bkh(-420792611));	// "ADBE"
				DeveloperExtensionsElement entryADBE = EntryADBE;
				// ADBE is validated as a typed developer extensions dictionary. Other keys
				// accepted through AnyEntryOK are not checked individually.
				if (entryADBE != null)
					entryADBE.Validate(validation);
			}
			catch (Exception exception)
			{
				// A failure in ADBE is reported against this dictionary, and the finally block
				// still finishes it.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets or sets entry <b>Type</b>.</summary>
		/// <c>(Optional)</c> The type of PDF object that this dictionary describes; if present, shall be Extensions for an extensions dictionary.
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

		/// <summary>Gets or sets entry <b>ADBE</b>.</summary>
		/// <c>(Optional)</c> A dictionary identifying the base version of PDF on which the extensions are based and the version of the extensions 
		/// supported. See Table 56.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DeveloperExtensionsElement mEntryADBE;
		public DeveloperExtensionsElement EntryADBE
		{
			get
			{
				// ADBE is read once as a DeveloperExtensionsElement and then cached until
				// ClearCache or the setter replaces it.
				if (mEntryADBE == null)
					mEntryADBE = GetElement<DeveloperExtensionsElement>(am.bkh(-420792611), false, null);	// "ADBE"
				return mEntryADBE;
			}
			set
			{
				// The cached value becomes whatever SetElement returns, which keeps it in step
				// with the stored entry.
				mEntryADBE = SetElement<DeveloperExtensionsElement>(am.bkh(-420792611), false, null, value);	// "ADBE"
			}
		}

		/// <summary>Used internally to reduce memory use.</summary>
		/// <remarks>Call ClearCache to force a fresh read of an element that may have changed indirectly.</remarks>
		/// <include file="List.xml" path="List/Method[@name='ClearCache']/*"/>
		public override void ClearCache()
		{
			base.ClearCache();
			// The cached ADBE element is dropped so that the next access reads the dictionary
			// again.
			mEntryADBE = null;
		}
	}
}
