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
<summary>Defines a 3D view action.</summary>
<remarks>Introduced with PDF 1.6.</remarks>
*/

public class GoTo3DViewActionElement
	: ActionElement
{
	#region 'GoTo3DView'-specific

	/**
	<summary>
	The 3D annotation's view with which to set the current view.
	The associated 3D annotation shall be in the document’s active state.
	</summary>
	*/
	public AnnotationElement EntryTA
	{
		get
		{
			if (mEntryTA == null) {
				// The autodetect factory picks the annotation subclass from the dictionary, so
				// callers may get a more specific type than AnnotationElement.
				mEntryTA = GetElement<AnnotationElement>(NameAtom.BuildName("TA"), false, ElementFactories.AutodetectFactory);
			}
			return mEntryTA;
		}
		set
		{
			mEntryTA = SetElement<AnnotationElement>(NameAtom.BuildName("TA"), false, ElementFactories.AutodetectFactory, value);
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AnnotationElement mEntryTA;

	/**
	<summary>
	Either an index into the array of available 3D views of the 3D stream associated with the 
	annotation, pointing to the view to be activated, or the name of the view to be activated.
	</summary>
	*/
	public Element EntryV
	{
		get
		{
			if (mEntryV == null)
			{
				Atom entryAtom = DictAtom[NameAtom.BuildName("V")];
				// V can be an indirect reference, so the type test uses the resolved atom while
				// the element still wraps the entry atom itself.
				Atom resolvedAtom = Host.Resolve(entryAtom);

				if (resolvedAtom != null) {
					// Numbers, names and strings are wrapped as plain elements; anything else is
					// read as a 3D view dictionary.
					if (resolvedAtom is NumAtom) mEntryV = new Element(entryAtom, Host);
					else if (resolvedAtom is NameAtom) mEntryV = new Element(entryAtom, Host);
					else if (resolvedAtom is StringAtom) mEntryV = new Element(entryAtom, Host);
					else mEntryV = GetElement<D3DViewElement>(NameAtom.BuildName("V"), false, null);
				}
			}
			return mEntryV;
		}
		set
		{
			// The setter checks value.Atom types in the same order as the getter so a value
			// written back reads back as the same kind.
			if (value != null && value.Atom is NumAtom) mEntryV = SetElement<Element>(NameAtom.BuildName("V"), false, ElementFactories.AutodetectFactory, value);
			else if (value != null && value.Atom is NameAtom) mEntryV = SetElement<Element>(NameAtom.BuildName("V"), false, ElementFactories.AutodetectFactory, value);
			else if (value != null && value.Atom is StringAtom) mEntryV = SetElement<Element>(NameAtom.BuildName("V"), false, ElementFactories.AutodetectFactory, value);
			else if (value is D3DViewElement) mEntryV = SetElement<D3DViewElement>(NameAtom.BuildName("V"), false, null, value as D3DViewElement);
			else if (value != null) mEntryV = SetElement<Element>(NameAtom.BuildName("V"), false, ElementFactories.AutodetectFactory, value);
			else mEntryV = SetElement<Element>(NameAtom.BuildName("V"), false, null, null);
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryV;

	/// <summary>
	/// This factory always returns null and is not referenced by the accessors shown.
	/// </summary>
	static class Factories
	{
		public static Element.Factory V = new Element.Factory((atom, host) => {
				return null;
		});
	}

	#endregion

	#region Construction

	/**
	<summary>Default constructor.</summary>
	*/
	public GoTo3DViewActionElement()
	{
	}

	/**
	<summary>Constructs an element from an atom and containing object.</summary>
	*/
	public GoTo3DViewActionElement(Atom atom, IndirectObject host)
		: this()
	{
		if (!Assign(atom, host)) {
			throw new ArgumentException(Errors.BadConstructorArgs);
		}
	}

	/**
	<summary>Constructs an element from an indirect object.</summary>
	*/
	public GoTo3DViewActionElement(IndirectObject obj)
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
	public GoTo3DViewActionElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			NameAtom.BuildName("TA"),
			NameAtom.BuildName("V")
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
		// Same rule as other elements: a later version from the base wins, otherwise the table
		// below applies.
		if (pdfVersion != PDFVersion.PDF10) return pdfVersion;
		switch(entry)
		{
			case "S":		pdfVersion = PDFVersion.PDF10; break;
			case "TA":		pdfVersion = PDFVersion.PDF10; break;
			case "V":		pdfVersion = PDFVersion.PDF10; break;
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
			if (entrySValue == null) {
				validation.ReportMissingRequiredEntry();
			}
			switch(entrySValue)
			{
				case "GoTo3DView":
				break;
				default:
					if (entrySValue != null) {
						validation.ReportIncorrectEntryValue(entrySValue);
					}
				break;
			}
			validation.Start(NameAtom.BuildName("TA"));
			var entryTAValue = EntryTA;
			if (entryTAValue == null) {
				validation.ReportMissingRequiredEntry();
			}
			if (entryTAValue != null) {
				entryTAValue.Validate(validation);
			}
			validation.Start(NameAtom.BuildName("V"));
			var entryVValue = EntryV;
			if (entryVValue != null && entryVValue.Atom is NumAtom)
			{
				var nastEntryV = (entryVValue.Atom as NumAtom).Num;
			}
			if (entryVValue != null && entryVValue.Atom is NameAtom)
			{
				var nastEntryV = (entryVValue.Atom as NameAtom).Text;
				// Only the names F, L, N, P and D are accepted when V is a name; a null name is
				// not reported.
				if (nastEntryV != "F" && nastEntryV != "L" && nastEntryV != "N" && nastEntryV != "P" && nastEntryV != "D" && nastEntryV != null) {
					validation.ReportIncorrectEntryValue(nastEntryV);
				}
			}
			if (entryVValue != null && entryVValue.Atom is StringAtom)
			{
				var nastEntryV = (entryVValue.Atom as StringAtom).Text;
			}
			if (entryVValue != null) {
				// Every V form is also validated as an element, so numbers and strings get the
				// generic checks too.
				entryVValue.Validate(validation);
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
		// Both cached entries are reset so the next read resolves V and TA again from the
		// dictionary.
		mEntryTA = null;
		mEntryV = null;
	}

	#endregion
}
}
