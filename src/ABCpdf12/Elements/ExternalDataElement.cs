using System;
using System.Collections.Generic;

using amg = WebAlvetor.ABCpdf12.GlobalMembers;
using am = WebAlvetor.ABCpdf12.GlobalMethods;
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// PDF 1.7 extension.
	/// 
	/// 
	/// <para>Entries include <b>Type</b>, <b>Subtype</b>, <b>M3DREF</b>.</para></summary>

	public class ExternalDataElement : Element
	{
		/// <summary>Constructs an unlinked ExternalDataElement.</summary>
		/// <remarks>Normally you wouldn't call this constructor directly. If you wish to
		/// create a new item that can be readily integrated into a live document, simply create
		/// an object based on an existing item using the constructor below.</remarks>
		public ExternalDataElement() : base()
		{

		}
		/// <summary>Constructs a ExternalDataElement based on an existing <see cref="Atoms.Atom"/>.</summary>
		/// <param name="atom">Atom to base element on.</param>
		/// <param name="host">Document that owns the element and that provides any necessary context.</param>
		/// <exception cref="System.ArgumentException">Atom is not suitable.</exception>
		/// <include file="Element.xml" path="Element/Constructor[@name='Atom']/*"/>
		public ExternalDataElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>Constructs a ExternalDataElement based on an existing <see cref="Objects.IndirectObject"/>.</summary>
		/// <param name="obj">Indirect object to base element on.</param>
		/// <exception cref="System.ArgumentException">Indirect object is not suitable.</exception>
		public ExternalDataElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>Constructs a ExternalDataElement based on an existing <see cref="Element"/>.</summary>
		/// <param name="relation">Element to base inherited attributes and document context on.</param>
		/// <param name="options">Options for element construction.</param>
		/// <include file="Element.xml" path="Element/Constructor[@name='Create']/*"/>
		public ExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>Assigns an <see cref="Atoms.Atom"/> to an element.</summary>
		/// <param name="atom">Atom to base element on.</param>
		/// <param name="host">Document that owns the element and that provides any necessary context.</param>
		/// <returns><b>true</b> if <paramref name="atom"/> is suitable for cast.</returns>
		/// <include file="Element.xml" path="Element/Erasure[@name='GenericAssign']/*"/>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Only a dictionary atom is accepted. The atom constructor throws on anything else.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>Create a copy of the element.</summary>
		/// <returns>Copy of element.</returns>
		public override object Clone()
		{
			return Clone<ExternalDataElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// M3DREF is listed as required unconditionally, but Validate reports it missing only
			// when Subtype is Markup3D.
			entries.AddRange(new []{am.bkh(-420772616), am.bkh(-420792632)});	// "Subtype", "M3DREF"
		}

		/// <summary>Used internally to determine the PDF version that introduced an entry.</summary>
		/// <param name="entry">Entry key.</param>
		/// <returns>First <see cref="WebAlvetor.ABCpdf12.PDFVersion"/> of specification that includes entry, or <b>None</b> if not autodetected.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
				return result;
			if (entry == am.bkh(-420760090))	// "Type"
				return PDFVersion.PDF10;
			if (entry == am.bkh(-420772616))	// "Subtype"
				return PDFVersion.PDF10;
			// M3DREF belongs to extension level 3 of PDF 1.7, while Type and Subtype report PDF
			// 1.0.
			if (entry == am.bkh(-420792632))	// "M3DREF"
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
				// A Type that is present must be ExData. An absent Type is accepted.
				if (entryType != null && entryType != am.bkh(-420792635))	// "ExData"
					validation.ReportIncorrectEntryValue(entryType);

				validation.Start(am.bkh(-420772616));	// "Subtype"
				// Subtype is not checked here on its own. It is kept because the M3DREF rule below
				// depends on it.
				string entrySubtype = EntrySubtype;

				validation.Start(am.bkh(-420792632));	// "M3DREF"
				D3DMeasurementElement entryM3DREF = EntryM3DREF;
				// M3DREF is required only when Subtype is Markup3D. For any other Subtype, or
				// none, its absence is not reported.
				if (entrySubtype == am.bkh(-420776091) && entryM3DREF == null)	// "Markup3D"
					validation.ReportMissingRequiredEntry();
				// A present M3DREF is validated whatever the Subtype is.
				if (entryM3DREF != null)
					entryM3DREF.Validate(validation);
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets or sets entry <b>Type</b>.</summary>
		/// <c>(Optional)</c> The type of PDF object that this dictionary describes; if present, shall be <b>ExData</b> for external data dictionary.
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
		/// <c>(Required)</c> The external data format(for example, for the Annot3D content type, the value shall be Markup3D).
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

		/// <summary>Gets or sets entry <b>M3DREF</b>.</summary>
		/// <c>(Required if Subtype is <b>Markup3D</b>)</c> A 3D annotation markup object. See D3DMeasurementElement.
		/// <para>Returns <b>null</b> if the entry is not present.</para>
		/// <para>Assigning <b>null</b> removes the entry.</para>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected D3DMeasurementElement mEntryM3DREF;
		public D3DMeasurementElement EntryM3DREF
		{
			get
			{
				// The autodetect factory is used when M3DREF is read. The result is cached until
				// ClearCache.
				if (mEntryM3DREF == null)
					mEntryM3DREF = GetElement<D3DMeasurementElement>(am.bkh(-420792632), false, ElementFactories.AutodetectFactory);	// "M3DREF"
				return mEntryM3DREF;
			}
			set
			{
				mEntryM3DREF = SetElement<D3DMeasurementElement>(am.bkh(-420792632), false, ElementFactories.AutodetectFactory, value);	// "M3DREF"
			}
		}

		/// <summary>Used internally to reduce memory use.</summary>
		/// <remarks>Call ClearCache to force a fresh read of an element that may have changed indirectly.</remarks>
		/// <include file="List.xml" path="List/Method[@name='ClearCache']/*"/>
		public override void ClearCache()
		{
			base.ClearCache();
			// The cached M3DREF element is dropped so that a changed reference is read fresh.
			mEntryM3DREF = null;
		}
	}
}
