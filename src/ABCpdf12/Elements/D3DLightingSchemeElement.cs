using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>A mechanism controlling how a scene is lit in convenient preconfigured schemes.
	/// </summary>
	///{ctr:13 20 05 10}
	public partial class D3DLightingSchemeElement:Element {
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DLightingSchemeElement" /> class.  Only specific subclasses can use this constructor.
		/// </summary>
		///{ctr:13 21 09 09}
		public D3DLightingSchemeElement():base() {
		}
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DLightingSchemeElement" /> class.  The content of the constructed element is based upon the content of an underlying <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> and document <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" />.  <i> This constructor is intended to be used primarily by ABCpdf.</i>
		/// </summary>
		/// <param name="atom">The <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> on which the element's content will be based.
		/// </param>
		/// <param name="host"><see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> that will house the element.  If the <see cref="P:WebAlvetor.ABCpdf12.Elements.Element.Atom" /> does not already exist in the object, a new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> referring to a new underlying <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> will be created and added to the <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" />.
		/// </param>
		///{ctr:13 21 09 09}
		public D3DLightingSchemeElement(Atom atom,IndirectObject host):this() {
			if(!Assign(atom,host)) throw new ArgumentException(PDFExceptionStrings.CantAssign);
		}
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DLightingSchemeElement" /> class.  Only specific subclasses can use this constructor.
		/// </summary>
		/// <param name="obj">The <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> on which the element's content will be based.
		/// </param>
		///{ctr:13 21 09 09}
		public D3DLightingSchemeElement(IndirectObject obj):this() {
			if(!Assign(obj)) throw new ArgumentException(PDFExceptionStrings.CantAssign);
		}
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DLightingSchemeElement" /> class.  A new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> referring to a new underlying <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> will be created and added to the same document as the <i>relation</i> <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" />.  Only specific subclasses can use this constructor.
		/// </summary>
		/// <param name="relation"><see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> with the same <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> home as required for the new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" />.
		/// </param>
		/// <param name="options">An optional <see cref="T:WebAlvetor.ABCpdf12.Elements.CreationOptions" /> describing whether the new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> should be created as an indirect object with reference.
		/// </param>
		///{ctr:13 21 09 09}
		public D3DLightingSchemeElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <summary>Determines if atom constructor would succeed.  You should only use atom constructors if this method returns true.
		/// </summary>
		/// <param name="atom">The <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> that would be used in a constructor.
		/// </param>
		/// <param name="host">The <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> that contains the atom.  Only class names and/or may be inspected.
		/// </param>
		/// <returns>
		///<c>true</c> if the atom constructor would not throw an exception; otherwise, <c>false</c>.
		/// </returns>
		///{ctr:13 21 09 09}
		public override bool Assign(Atom atom,IndirectObject host) {
			// As with the other elements, only a dictionary atom can back this element.
			return (base.Assign(atom,host))&&(Atom is DictAtom);
		}
		/// <summary>Creates an member-wise copy of the element without regard to document membership.  The duplicate has exactly the same immediate content but no <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> home, making it a convenient way to import an object from one PDF to another.  The exactly duplicated content may contain indirect references, but these will not be followed by the copy. 
		/// </summary>
		/// <returns>
		/// A new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> that duplicates the value of this instance.
		/// </returns>
		///{ctr:13 21 09 09}
		public override Object Clone() {
			return Clone<D3DLightingSchemeElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries (entries);
			// Subtype is the only required entry; Type is optional and is checked only when it is
			// present.
			entries.AddRange(new string[] {EntryKeySubtype});
		}
		/// <summary>Gets the first version of the PDF specification in which the given entry is valid.
		/// </summary>
		/// <param name="entry">The entry to evaluate.
		/// </param>
		/// <returns>
		/// The first version in which the given entry is valid.
		/// </returns>
		/// <remarks>
		///<para>Though some entries may be found in files earlier than the version returned, such occurances indicate errors within the PDF or its generating software.</para>
		/// <para>If an <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> is altered after it has been read, <see cref="F:WebAlvetor.ABCpdf12.PDFVersion.Invalid" /> will be return to indicate that the version in which the entry first became valid is unknown.  This occurs because a file could be altered to use a an entry that was valid in a later version than that of its original generator.</para>
		/// </remarks>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version=base.GetEntryVersion(entry);
			if(version!=PDFVersion.Invalid) return version;
			if(entry==EntryKeyType) version=PDFVersion.PDF10;
			if(entry==EntryKeySubtype) version=PDFVersion.PDF10;
			return version;
		}
		/// <summary>Gets or sets the name (<see cref="T:System.String"/>) of the <see cref="P:WebAlvetor.ABCpdf12.Elements.D3DLightingSchemeElement.EntryType" />, which must be <c>LightingScheme</c> for D3D LightingScheme dictionaries. 
		/// </summary>
		/// <value>A&#160;<see cref="T:System.String"/> or null.</value>
		///{ctr:13 21 09 09}
		public string EntryType {
			get {
				return GetName(EntryKeyType);
			} set {
				SetName(EntryKeyType,value);
			}
		}
		/// <summary>Gets or sets the name (<see cref="T:System.String"/>) of the <see cref="P:WebAlvetor.ABCpdf12.Elements.D3DLightingSchemeElement.EntrySubtype" />, which must be a valid D3D Lighting Scheme subtype. 
		/// </summary>
		/// <value>A&#160;<see cref="T:System.String"/> or null.</value>
		///{ctr:13 21 09 09}
		public string EntrySubtype {
			get {
				return GetName(EntryKeySubtype);
			} set {
				SetName(EntryKeySubtype,value);
			}
		}
		/// <summary>Called when the associated <see cref="P:WebAlvetor.ABCpdf12.Elements.Element.Atom" /> is known to have been altered, so that cached values can be made dirty.  Any <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> cache should be cleared when one's content changes.
		/// </summary>
		public override void ClearCache() {
			// Nothing to clear locally, because Type and Subtype are read from the atom each time.
			base.ClearCache ();
		}
		/// <summary>Validates the compliance of the element against a specified validation set.
		/// </summary>
		/// <param name="validation">The type of validation to perform.
		/// </param>
		///<remarks>
		/// Validation will stop after the first failure.
		/// <para>
		/// To check a single <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" />, call this <see cref="M:WebAlvetor.ABCpdf12.Elements.Element.Validate(WebAlvetor.ABCpdf12.Elements.Validation)" />.
		///</para><para>
		/// To check a <see cref="T:WebAlvetor.ABCpdf12.Doc" />, call <see cref="M:WebAlvetor.ABCpdf12.Doc.Validate(WebAlvetor.ABCpdf12.Elements.Validation,System.Boolean)" />.
		///</para></remarks>
		///{ctr:13 21 09 09}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate (validation);
				ValidationContext=validation;
				validation.Start(EntryKeyType);
				{
					string sEntryType=EntryType;
					// An absent Type passes, and a present Type must be exactly "LightingScheme"
					// (case-sensitive).
					if(sEntryType!=null)
						switch(sEntryType) {
							case "LightingScheme":
								break;
							default:
								validation.ReportIncorrectEntryValue(sEntryType);
								break;
						}
				}
				validation.Start(EntryKeySubtype);
				{
					string sEntrySubtype=EntrySubtype;
					// A missing Subtype is reported once here, and the switch below runs only for
					// non-null values.
					if(sEntrySubtype==null) validation.ReportMissingRequiredEntry();
					if(sEntrySubtype!=null)
						switch(sEntrySubtype) {
							// The accepted subtypes form a fixed, case-sensitive list; any other
							// name, such as "day", is reported as incorrect.
							case "Artwork":
							case "None":
							case "White":
							case "Day":
							case "Night":
							case "Hard":
							case "Primary":
							case "Blue":
							case "Red":
							case "Cube":
							case "CAD":
							case "Headlamp":
								break;
							default:
								validation.ReportIncorrectEntryValue(sEntrySubtype);
								break;
						}
				}
			} catch(Exception ex) {
				validation.ReportException(this,ex);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
	}
}
