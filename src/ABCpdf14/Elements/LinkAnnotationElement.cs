using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A PDF Link Annotation Element.
	/// </summary>

	public class LinkAnnotationElement : AnnotationElement
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryDest;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected UriActionElement mEntryPA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryQuadPoints;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BorderStyleElement mEntryBS;

		#endregion

		#region Constructors

		// Construction

/// <summary>
/// Initializes a new instance of the <see cref="LinkAnnotationElement"/> class.
/// </summary>

		public LinkAnnotationElement() => Indirect = true;

/// <summary>
/// Initializes a new instance of the <see cref="LinkAnnotationElement"/> class.
/// </summary>
/// <param name="atom"><para>An <see cref="Atom"/> containing the element.</para></param>
/// <param name="host"><para>An <see cref="IndirectObject"/> host for the element.</para></param>

		public LinkAnnotationElement(Atom atom, IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException("atom");
		}

/// <summary>
/// Initializes a new instance of the <see cref="LinkAnnotationElement"/> class.
/// </summary>
/// <param name="obj"><para>An indirect object containing the element.</para></param>

		public LinkAnnotationElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException("obj");
		}

/// <summary>
/// Initializes a new instance of the <see cref="LinkAnnotationElement"/> class.
/// </summary>
/// <param name="relation"><para>An element with the same host as the new element.</para></param>
/// <param name="options"><para>Determines if the element is direct or indirect.</para></param>

		public LinkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		private static class FactoryCache {
			public static Factory Cached;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a deep copy of this element.
		/// </summary>
		/// <returns>A new <see cref="LinkAnnotationElement"/> containing the result.</returns>

		public override object Clone() => Element.Clone<LinkAnnotationElement>(this,Indirect);

		/// <summary>
		/// Collects the entries that must be present in complete representations of this element type.
		/// </summary>
		/// <param name="entries">A list of strings to be filled with entry keys.</param>
		
		override internal void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {"Subtype"});
		}

		/// <summary>
		/// Gets the PDF version required for a specific entry.
		/// </summary>
		/// <param name="entry">The entry key.</param>
		/// <returns>Returns the base PDF version required for the entry.</returns>

		public override PDFVersion GetEntryVersion(string entry) {

			PDFVersion ver = base.GetEntryVersion(entry);
			if(ver != PDFVersion.None) return ver;

			// Entries the base class recognises are answered there first; only unknown keys fall
			// through to the Link-specific table, so a base entry's version cannot be overridden
			// here.
			switch(entry) {
				case "Subtype": return PDFVersion.PDF10;
				case "A": return PDFVersion.PDF11;
				case "Dest": return PDFVersion.PDF10;
				case "H": return PDFVersion.PDF12;
				case "PA": return PDFVersion.PDF13;
				case "QuadPoints": return PDFVersion.PDF16;
				case "BS": return PDFVersion.PDF16;
			}

			return PDFVersion.None;
		}
		
		/// <summary>
		/// Checks the validity of this element.
		/// </summary>
		/// <param name="validation">A <see cref="Validation"/> recording validation data.</param>

		public override void Validate(Validation validation) {
			try {

				// Start returns false when this element should not be validated again, and the
				// return still runs the finally block so Finish is always paired with Start.
				if(!validation.Start(this)) return;
				base.Validate(validation);

				// Child arrays read this context while they are checked; it is cleared in the
				// finally block so it never outlives this call.
				ValidationContext = validation;

				// Required - should be present.

				validation.Start("Subtype");
				string subtype = EntrySubtype;
				if(subtype == null) validation.ReportMissingRequiredEntry();
				else switch(subtype) {
					// Subtype must be exactly the name Link; any other value is reported but
					// validation of the remaining entries continues.
					case "Link": break;
					default: validation.ReportIncorrectEntryValue(subtype); break;

				}

				validation.Start("A");
				ActionElement action = EntryA;
				if(action != null) action.Validate(validation);
				
				validation.Start("Dest");
				Element dest = EntryDest;
				// A Dest may be a name, a string or a destination array, so the atom type is
				// inspected before the element is validated.
				if(dest != null) {
					if(dest.Atom is NameAtom) {
						String text = ((NameAtom)(dest.Atom)).Text;
					}
					if(dest.Atom is StringAtom) {
						String text = ((StringAtom)(dest.Atom)).Text;
					}
					if(dest != null) dest.Validate(validation);
				}
				
				validation.Start("H");
				string highlighting = EntryH;
				// H is optional, and when present only N, I, O and P are accepted.
				if(highlighting != null) switch(highlighting) {
					case "N": break;
					case "I": break;
					case "O": break;
					case "P": break;
					default: validation.ReportIncorrectEntryValue(highlighting); break;

				}

				validation.Start("PA");
				UriActionElement uriAction = EntryPA;
				if(uriAction != null) uriAction.Validate(validation);
				
				validation.Start("QuadPoints");
				IList<Double> quadPoints = EntryQuadPoints;
				if(quadPoints != null) try {
					int count = quadPoints.Count;
					// The array element is given this element's context for the loop and has it
					// removed afterwards even if reading an item throws.
					mEntryQuadPoints.ValidationContext = ValidationContext;
					for(int ix = 0; ix < count; ix++) {
						Double d = quadPoints[ix];
					}
				}
				finally { mEntryQuadPoints.ValidationContext = null; }
				
				validation.Start("BS");
				BorderStyleElement borderStyle = EntryBS;
				if(borderStyle != null) borderStyle.Validate(validation);
				
			} // try
			catch(Exception ex) {
				// Any exception while checking is recorded against this element instead of
				// escaping, so one bad entry does not abort validation of the whole document.
				validation.ReportException(this,ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
			
		} // Validate
		
		#endregion

		#region Entries

		/// <summary>
		/// Gets or sets the action to be performed when the link annotation is activated.
		/// </summary>
		
		public ActionElement EntryA {
			// The element is cached on first read; ClearCache must reset the field or later reads
			// return stale data.
			get { return mEntryA ?? (mEntryA = GetElement<ActionElement>("A",false,ElementFactories.AutodetectFactory)); }
			set { mEntryA = SetElement("A",false,ElementFactories.AutodetectFactory,value); }
		}

		/// <summary>
		/// Gets or sets a destination to be displayed when the link annotation is activated.
		/// </summary>
		
		public Element EntryDest {
			get {
				if(mEntryDest == null) {
					// The raw atom is kept for name and string destinations, while the resolved
					// atom decides the kind, so an indirect reference to a name is still stored as
					// the reference.
					Atom a = DictAtom["Dest"];
					Atom ra = Host.Resolve(a);
					if(ra != null) {
						if(ra is NameAtom) mEntryDest = new Element(a,Host);
						else if(ra is StringAtom) mEntryDest = new Element(a,Host);
						else mEntryDest = GetElement<DestinationElement>("Dest",false,ElementFactories.AutodetectFactory);
					}
				}
				return mEntryDest;
			}
			
			set {
				// The setter mirrors the getter's three kinds; a null value removes the Dest entry
				// from the dictionary.
				if(value != null && value.Atom is NameAtom) mEntryDest = SetElement<Element>("Dest",false,ElementFactories.AutodetectFactory,value);
				else if(value != null && value.Atom is StringAtom) mEntryDest = SetElement<Element>("Dest",false,ElementFactories.AutodetectFactory,value);
				else if(value is DestinationElement) mEntryDest = SetElement<DestinationElement>("Dest",false,ElementFactories.AutodetectFactory,value as DestinationElement);
				else if(value != null) mEntryDest = SetElement<Element>("Dest",false,ElementFactories.AutodetectFactory,value);
				else mEntryDest = SetElement<Element>("Dest",false);
			}
		}

		/// <summary>
		/// Gets or sets the annotation's highlighting mode.
		/// </summary>

		public String EntryH
			{ get { return GetName("H"); } set { SetName("H",value); } }

		/// <summary>
		/// Gets or sets a URI action to be performed when the link annotation is activated.
		/// </summary>
		
		public UriActionElement EntryPA {
			get { return mEntryPA ?? (mEntryPA = GetElement<UriActionElement>("PA",false)); }
			set { mEntryPA = SetElement("PA",false,null,value); }
		}

		/// <summary>
		/// Gets or sets the quadrilateral points encompassing the link annotation.
		/// </summary>

		public IList<Double> EntryQuadPoints {
			get { return mEntryQuadPoints ?? (mEntryQuadPoints = GetAtomicArrayElement<Double>("QuadPoints",false,AtomicTypes.Numbers)); }
			// The current cached array is passed in so the setter can reuse or replace it when
			// writing the QuadPoints entry.
			set { mEntryQuadPoints = SetAtomicArrayElement("QuadPoints",AtomicTypes.Numbers,mEntryQuadPoints,value); }
		}

		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		
		public BorderStyleElement EntryBS {
			get { return mEntryBS ?? (mEntryBS = GetElement<BorderStyleElement>("BS",false)); }
			set { mEntryBS = SetElement("BS",false,null,value); }
		}

		#endregion
	
		#region Internals

		/// <summary>
		/// Clears any internal cache, freeing memory and resource handles.
		/// Data will be loaded again as needed.
		/// </summary>

		override public void ClearCache() {
			base.ClearCache();
			// Every cached entry field is dropped so the next property read reloads from the
			// dictionary.
			mEntryA = null;
			mEntryDest = null;
			mEntryPA = null;
			mEntryQuadPoints = null;
			mEntryBS = null;
		}
		
		#endregion
		
	}
}
