/*
 * Extends ActionElement with F (a file specification), D (a destination), NewWindow and T (a
 * target element). D may be a name, a string or a destination object, and its getter picks a
 * wrapper type by looking at the resolved atom. F, D and T are cached in fields that ClearCache
 * resets. Validate requires S to be present and equal to one fixed name, then validates each
 * present entry in key order.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.Drawing.Printing;
	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;

	// EmbeddedGoToActionElement
	// --------------------------------------------------------------------------------
	public class EmbeddedGoToActionElement: ActionElement {

		#region accessors

		/// <summary>
		/// Goes through FileSpecificationFactory so the factory, not this class, chooses the
		/// concrete FileSpecificationElement type. The result is cached in mEntryF.
		/// </summary>
		public FileSpecificationElement EntryF {
			get {
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory); return mEntryF;
			} set { // FileSpecificationElement
				mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value);
			}
		} // EntryF
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;

		/// <summary>
		/// D is resolved through Host.Resolve so that an indirect reference is followed before its
		/// type is tested. Name and string destinations wrap the original atomD, not the resolved
		/// atom, in a plain Element. Any other type goes through GetElement with AutodetectFactory.
		/// When the resolved atom is null, mEntryD stays null and the next read tries again.
		/// </summary>
		public Element EntryD {
			get {
				if (mEntryD == null) {
					Atom atomD = DictAtom["D"];
					Atom atom = Host.Resolve(atomD);
					if (atom != null) {
						if (atom is NameAtom)
							mEntryD = new Element(atomD, Host);
						else if (atom is StringAtom)
							mEntryD = new Element(atomD, Host);
						else
							mEntryD = GetElement<DestinationElement>("D", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryD;
			} set { // Element
				// Name and string values are stored as plain Elements. A DestinationElement goes
				// through the typed overload, and any other non-null element is stored as a plain
				// Element. A null value is passed to SetElement with no factory, and the cache
				// keeps whatever it returns.
				if (value != null && value.Atom is NameAtom)
					mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
				else if (value is DestinationElement)
					mEntryD = SetElement<DestinationElement>("D", false, ElementFactories.AutodetectFactory, value as DestinationElement);
				else if (value != null)
					mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryD = SetElement<Element>("D", false, null, null);
			}
		} // EntryD
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD;

		public System.Nullable<bool> EntryNewWindow {
			get { return GetBool("NewWindow"); } set { SetBool("NewWindow", value); }
		} // EntryNewWindow

		/// <summary>
		/// Resolved once into mEntryT and reused until ClearCache or the setter replaces it.
		/// </summary>
		public TargetElement EntryT {
			get {
				if (mEntryT == null)
					mEntryT = GetElement<TargetElement>("T", false, null); return mEntryT;
			} set { // TargetElement
				mEntryT = SetElement<TargetElement>("T", false, null, value);
			}
		} // EntryT
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TargetElement mEntryT;

		#endregion //accessors

			#region creation

		public EmbeddedGoToActionElement () {} //EmbeddedGoToActionElement

		public EmbeddedGoToActionElement (Atom atom, IndirectObject host): this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256)); } //exception 

		public EmbeddedGoToActionElement(IndirectObject obj): this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436)); } //exception 

		public EmbeddedGoToActionElement(Element relation, WebAlvetor.ABCpdf13.Elements.CreationOptions options = WebAlvetor.ABCpdf13.Elements.CreationOptions.Default): this() {
			if (options == WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect)
				Indirect = true;
			if (options == WebAlvetor.ABCpdf13.Elements.CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		} // EmbeddedGoToActionElement/1

		#endregion

		#region clone

		public override Object Clone () {
			return Clone<EmbeddedGoToActionElement>(this, Indirect);
		} // Clone

		#endregion

		#region retrieval

		/// <summary>
		/// Adds S, D and T to the base list of required entries.
		/// </summary>
		internal override void GetRequiredEntries (List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "S", "D", "T" });
		} // GetRequiredEntries

		#endregion

		#region PDF version

		/// <summary>
		/// Every key this class adds maps to PDF10 once the base class returns PDFNone for it.
		/// </summary>
		public override PDFVersion GetEntryVersion (string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDFNone)
				return version;

			switch (entry) {
				case "S": return PDFVersion.PDF10;
				case "F": return PDFVersion.PDF10;
				case "D": return PDFVersion.PDF10;
				case "NewWindow": return PDFVersion.PDF10;
				case "T": return PDFVersion.PDF10;
			} //switch
			return PDFVersion.PDFNone;
		} // GetEntryVersion

		#endregion //PDF version

		#region validation

		/// <summary>
		/// Finish and the ValidationContext reset run in finally on every path, including the early
		/// return when Start declines.
		/// </summary>
		public override void Validate(WebAlvetor.ABCpdf13.Elements.Validation validation) {
			try {
				if (!validation.Start(this)) return; //start
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("S");
				// A missing S is reported as a missing required entry. A present S is reported as
				// incorrect unless it matches the expected action name constant.
				String s = EntryS; if (s == null) validation.ReportMissingRequiredEntry();
				if (s != am.bkh(-420744055)) if (s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start("F");
				FileSpecificationElement f = EntryF; if (f != null) f.Validate(validation);
				validation.Start("D");
				// For name and string destinations the text is read first. Whatever form D takes,
				// the element is then validated.
				Element d = EntryD; if ((d != null) && (d.Atom is NameAtom)) { String name = ((NameAtom)d.Atom).Text; }
				if ((d != null) && (d.Atom is StringAtom)) { String name = ((StringAtom)d.Atom).Text; }
				if ((d != null) && (d != null)) d.Validate(validation);
				validation.Start("NewWindow");
				Boolean? newWindow = EntryNewWindow;
				validation.Start("T");
				TargetElement t = EntryT; if (t != null) t.Validate(validation);
			} catch (Exception e) { validation.ReportException(this, e); //catch
			} finally { ValidationContext = null; validation.Finish(this); } //finally
		} // Validate

		#endregion

		#region reset

		/// <summary>
		/// Resets the three cached entries after the base cache, so F, D and T are resolved again
		/// on their next read.
		/// </summary>
		public override void ClearCache () {
			base.ClearCache();
			mEntryF = null;
			mEntryD = null;
			mEntryT = null;
		} // ClearCache

		#endregion //reset
	} // EmbeddedGoToActionElement
} // root
