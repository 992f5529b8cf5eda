namespace WebAlvetor.ABCpdf11.Elements {
#region Imports

using System;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using STD = WebAlvetor.ABCpdf11;

#endregion

/*
 * File Specification Element where EF is specfied as a PDFString
*/

public class StringFileSpecificationElement : FileSpecificationElement {
	#region Constructors
	
	public StringFileSpecificationElement() {
	}
	
	public StringFileSpecificationElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, IndirectObject host) : this() {
		if (!Assign(atom, host)) throw new ArgumentException(@"atom");
	}
	
	public StringFileSpecificationElement(IndirectObject obj) : this() {
		if (!Assign(obj)) throw new ArgumentException(@"obj");
	}
	
	public StringFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	
	#endregion
	
	#region Methods
	
	/// <div class="native-only">
	/// <para>
	/// Create this element.
	/// </para>
	/// <para>
	/// You can create a Dict or a Stream element. You can insert a new Element into a document 
	/// using <see cref="Doc.AddObject(Element,bool?,int)" /> or assign it to an 
	/// existing IndirectObject in the document.
	/// </para>
	/// <para>
	/// Alternatively, ABCpdf will automatically create an Element on demand and assign
	/// it to an associated IndirectObject later.
	/// </para>
	/// </div>
	///
	/// <example>
	/// <code>
	/// </code>
	/// </example>
	///
	protected override void Create(IndirectObject host) {
		// A new StringAtom is assigned with the host, so Assign's type check always passes for a
		// created element.
		Assign(new StringAtom(), host);
	}
	
	/// <div class="native-only">
	/// <para>
	/// Assign an element to a specific atom/host.
	/// </para>
	/// <para>
	/// An Element can wrap any PDF object (Dictionary or Stream).
	/// ABCpdf only allows an object assigned to EFElement if it is the Atom is an StringAtom.
	/// </para>
	/// </div>
	///
	/// <param name="atom">
	/// The atom to assign.
	/// </param>
	///
	/// <param name="host">
	/// The enclosing Doc.
	/// </param>
	///
	/// <returns>
	/// True if successful, false if atom is a type that can't be handled
	/// </returns>
	///
	/// <example>
	/// <code>
	/// </code>
	/// </example>
	///
	public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, IndirectObject host) {
		// This checks Atom, not Object, so the element wraps a direct string rather than a
		// dictionary; any other atom type makes Assign return false.
		return base.Assign(atom, host) && Atom is StringAtom;
	}
	
	#region EF Entry
	
	/// <div class="native-only">
	/// <para>
	/// The F Entry within an EF Entry. Since this is not a Stream obejct and is
	/// simply a string, we use this method to get and set the string directly
	/// </para>
	/// </div>
	///
	///
	public string EntryString
	
	{
		// This reads and writes the text straight on the wrapped string atom, with no cached copy,
		// so there is nothing for ClearCache to reset.
		get { return this.StringAtom.Text; }
		set { this.StringAtom.Text = value; }
	}
	#endregion
	#endregion
}

} // namespace WebAlvetor.ABCpdf11.Elements
