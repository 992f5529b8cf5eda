/** @addtogroup elements
 *  @{
 */

using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Delegates;

namespace WebAlvetor.ABCpdf12.Elements
{
/** @} */

/**
<summary>Defines a jump-to destination action.</summary>
*/

public class GoToActionElement
	: ActionElement
{
	#region 'GoTo'-specific

	/**
	<summary>(Required) The destination to jump to (see §12.3.2, “Destinations”).</summary>
	*/
	public Element EntryD
	{
		get {
			if (mEntryD == null) {
				Atom entryAtom = DictAtom[NameAtom.BuildName("D")];
				// D may be an indirect reference; the resolved atom decides the kind while the
				// element keeps the unresolved atom.
				Atom resolvedAtom = Host.Resolve(entryAtom);

				// @CONST funny behaviour - these are two possible atom types
				if (resolvedAtom != null) {
					// Named and string destinations stay plain elements; arrays and other forms go
					// through DestinationElement with autodetection.
					if (resolvedAtom is NameAtom) mEntryD = new Element(entryAtom, Host);
					else if (resolvedAtom is StringAtom) mEntryD = new Element(entryAtom, Host);
					else mEntryD = GetElement<DestinationElement>(NameAtom.BuildName("D"), false, ElementFactories.AutodetectFactory);
				}
			}
			return mEntryD;
		}
		set
		{
			// @CONST funny behaviour - these are two possible atom types
			if (value != null && value.Atom is NameAtom) mEntryD = SetElement<Element>(NameAtom.BuildName("D"), false, ElementFactories.AutodetectFactory, value);
			else if (value != null && value.Atom is StringAtom) mEntryD = SetElement<Element>(NameAtom.BuildName("D"), false, ElementFactories.AutodetectFactory, value);
			else if (value is DestinationElement) mEntryD = SetElement<DestinationElement>(NameAtom.BuildName("D"), false, ElementFactories.AutodetectFactory, value as DestinationElement);
			else if (value != null) mEntryD = SetElement<Element>(NameAtom.BuildName("D"), false, ElementFactories.AutodetectFactory, value);
			else mEntryD = SetElement<Element>(NameAtom.BuildName("D"), false, null, null);
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryD;

	/**
	<summary>(Optional; PDF 2.0) A structure destination to jump to (see §14.7.5.5, “Structure destinations”).</summary>
	*/
	public DestinationElement EntrySD
	{
		get
		{
			if (mEntrySD == null) {
				// SD has no factory, so it is always read as a plain DestinationElement.
				mEntrySD = GetElement<DestinationElement>(NameAtom.BuildName("SD"), false, null);
			}
			return mEntrySD;
		}
		set
		{
			mEntrySD = SetElement<DestinationElement>(NameAtom.BuildName("SD"), false, null, value);
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected DestinationElement mEntrySD;

	// @CONST static factories required in 'GoTo' -> 'D' -> '[' '...' ']'
	// static factories required in 'GoToAction' -> 'D' atom resolves to either Name or String

	static class Factories
	{
		/// <summary>
		/// Array atoms become DestinationElement through the final line, so only names and strings
		/// need the early return.
		/// </summary>
		public static Element.Factory D = new Element.Factory((atom, host) => {
				// since an array atom generates an element, no need to filter out arrays
				// @CONST restricted to name or string
				if (atom is NameAtom || atom is StringAtom) return new Element(atom, host);
				return new DestinationElement(atom, host);
		});
	}

	#endregion

	#region Construction

	/**
	<summary>Default constructor.</summary>
	*/
	public GoToActionElement()
	{
	}

	/**
	<summary>Constructs an element from an atom and containing object.</summary>
	*/
	public GoToActionElement(Atom atom, IndirectObject host)
		: this()
	{
		if (!Assign(atom, host)) {
			throw new ArgumentException(Errors.BadConstructorArgs);
		}
	}

	/**
	<summary>Constructs an element from an indirect object.</summary>
	*/
	public GoToActionElement(IndirectObject obj)
		: this()
	{
		if (!Assign(obj)) {
			throw new ArgumentException(Errors.BadConstructorArgs);
		}
	}

	/**
	<summary>Constructs an element based on a relation.</summary>
	<param name="relation">Element specifying relation through <c>Host</c> and ancestry.</param>
	<param name="options">Whether to be <c>Indirect</c> or <c>Direct</c>.</param>
	*/
	public GoToActionElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
	{
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}

	#endregion

	#region Element

	/**
	<summary>Clone an element.</summary>
	*/
	public override object Clone()
	{
		return Element.Clone(this, Indirect);
	}

	/**
	<summary>Get the required list of entries from the implementation.</summary>
	*/
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] {
			NameAtom.BuildName("S"),
			NameAtom.BuildName("D")
		});
	}

	/**
	<summary>Gets the PDF version in which a given dictionary entry was defined.</summary>
	<param name="entry">Entry to check version of.</param>
	<return>PDF version in which the entry was defined. Returns zero
	if the entry has been around forever, or is an unknown entry.</return>
	*/
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion pdfVersion = base.GetEntryVersion(entry);
		// Only entries the base dates to PDF10, including unknown names, are looked up here; SD
		// then reports PDF 2.0.
		if (pdfVersion != PDFVersion.PDF10) return pdfVersion;
		switch(entry)
		{
			case "S":		pdfVersion = PDFVersion.PDF10; break;
			case "D":		pdfVersion = PDFVersion.PDF10; break;
			case "SD":		pdfVersion = PDFVersion.PDF20; break;
		}
		return pdfVersion;
	}

	#endregion

	#region Validation

	/**
	<summary>Checks whether an element complies with the PDF specification.</summary>
	<param name="validation">The object accumulating validation errors.</param>
	*/
	public override void Validate(Validation validation)
	{
		try {
			if (!validation.Start(this)) return;

			base.Validate(validation);
			ValidationContext = validation;

			validation.Start(NameAtom.BuildName("S"));
			string entrySValue = EntryS;
			// Missing S is reported once here and the switch skips null so it is not reported
			// twice.
			if (entrySValue == null) {
				validation.ReportMissingRequiredEntry();
			}
			switch(entrySValue)
			{
				case "GoTo":
				break;
				default:
					if (entrySValue != null) {
						validation.ReportIncorrectEntryValue(entrySValue);
					}
				break;
			}
			validation.Start(NameAtom.BuildName("D"));
			var entryDValue = EntryD;
			if (entryDValue != null && entryDValue.Atom is NameAtom)
			{
				var nastEntryD = (entryDValue.Atom as NameAtom).Text;
			}
			if (entryDValue != null && entryDValue.Atom is StringAtom)
			{
				var nastEntryD = (entryDValue.Atom as StringAtom).Text;
			}
			// Whatever form D takes, name, string or destination, it is validated as an element
			// after the type checks.
			if (entryDValue != null) {
				entryDValue.Validate(validation);
			}
			validation.Start(NameAtom.BuildName("SD"));
			var entrySDValue = EntrySD;
			if (entrySDValue != null) {
				entrySDValue.Validate(validation);
			}
		} catch(Exception e) {
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	#endregion

	#region Caching

	/**
	<summary>Clear any internal object caches, ensuring full sync with low-level Atoms/Objects.</summary>
	*/
	public override void ClearCache()
	{
		base.ClearCache();
		mEntryD = null;
		mEntrySD = null;
	}

	#endregion
}
}
