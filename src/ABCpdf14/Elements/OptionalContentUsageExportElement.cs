using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// An Element repreenting an Optional Content Usage Export Dictionary.
	/// </summary>
	public class OptionalContentUsageExportElement : Element
	{
	
		/// <summary>
		/// Initializes an unassigned OptionalContentUsageExportElement Element.
		/// </summary>
		/// <remarks>
		/// An unassigned OptionalContentUsageExportElement Element must be assigned to an Element or IndirectObject before this Element is valid.
		/// </remarks>
		public OptionalContentUsageExportElement() : base() {}
		
		/// <summary>
		/// Initializes an OptionalContentUsageExportElement Element using the supplied Atom using the supplied Host.
		/// </summary>
		/// <param name="atom">Atom to assign to this Element.</param>
		/// <param name="host">Host to assign to this Element.</param>
		public OptionalContentUsageExportElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) {throw new System.ArgumentException(am.Text("Cannot assign"));}}
		
		/// <summary>
		/// Initializes an OptionalContentUsageExportElement Element using the supplied IndirectObject.
		/// </summary>
		/// <param name="obj">IndirectObject to assign to this Element.</param>
		public OptionalContentUsageExportElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) {throw new System.ArgumentException(am.Text("Cannot assign"));}}
		
		/// <summary>
		/// Creates an OptionalContentUsageExportElement Element within the scope of relation using
		/// options to control the type of Element created.
		/// </summary>
		/// <param name="relation">An Element in the current scope.</param>
		/// <param name="options">Either Indirect (default) or Direct.</param>
		/// <remarks>
		/// An Indirect Element will cause a new IndirectObject to be created within the Document
		/// of relation.  Any existing references to IndirectObjects are untouched, and
		/// the Document is not linearized.  A Direct Element will cause an unreferenced
		/// IndirectObject (i.e. in effect, an Atom) to be created within the Document.
		/// </remarks>
		public OptionalContentUsageExportElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only Indirect and Direct change the setting; any other option keeps whatever the
			// parameterless constructor left, so the element's own default decides.
			if (options == CreationOptions.Indirect) {Indirect = true;}
			if (options == CreationOptions.Direct) {Indirect = false;}
			Create(relation.Host);
		}
	
		/// <summary>
		/// Assigns the supplied Atom and host to this Element.
		/// </summary>
		/// <param name="atom">Atom to assign to this Element.</param>
		/// <param name="host">Host to assign to this Element.</param>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Assignment fails unless the atom is a dictionary, which makes the atom and object
			// constructors throw ArgumentException for any other atom type.
			return base.Assign(atom, host) && (Atom is Atoms.DictAtom);
		}

		/// <summary>
		/// Clones this Element.
		/// </summary>
		/// <returns>A cloned Element.</returns>
		public override object Clone() { return Element.Clone<OptionalContentUsageExportElement>(this, Indirect); }
		
		/// <summary>
		/// Gets the minimim version of PDF required to use the specified entry.
		/// </summary>
		/// <param name="entry">An entry.</param>
		/// <returns>A PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version=base.GetEntryVersion(entry);
			// A version already known to the base class wins, so only entries the base does not
			// recognise reach the checks below.
			if (version!=PDFVersion.Default) {return version;}
			// ExportState is the only entry this dictionary adds; any other name stays at Default.
			if (entry==am.Text("ExportState")) {version=PDFVersion.PDF10;}
			return version;
		}
		
		/// <summary>
		/// Validates this Element optionally reporting any errors or warnings encountered via the
		/// supplied Validation.
		/// </summary>
		/// <param name="validation">A Validation used to report errors and warnings (may be null).</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element, for example because it was already visited,
				// the finally block still calls Finish, so Start and Finish always pair.
				if (!validation.Start(this)) {return;}
				base.Validate(validation);
				// Set after base validation so the base class runs without this element's context.
				this.ValidationContext=validation;
				
				validation.Start(am.Text("ExportState"));
				string val_EntryExportState=this.EntryExportState;
				// A missing ExportState is accepted because the entry is optional; only a present
				// name other than ON or OFF is reported.
				if (val_EntryExportState!=am.Text("OFF") && val_EntryExportState!=am.Text("ON") && val_EntryExportState!=null) {validation.ReportIncorrectEntryValue(val_EntryExportState);}
				
			}
			catch (Exception ex) {validation.ReportException(this, ex);}
			finally
			{
				// Cleared in finally so a thrown exception cannot leave a stale context for later
				// reads.
				this.ValidationContext=null;
				validation.Finish(this);
			}
		}
		
		#region Public Properties
		
		/// <summary>
		/// Gets/Sets the value of entry ExportState.
		/// </summary>
		public string EntryExportState
		{
			get { return GetName(am.Text("ExportState")); }
			set { SetName(am.Text("ExportState"), value); }
		}
		
		#endregion
		
		#region Protected Members
		
		#region Cache
		
		/// <summary>
		/// Clears the cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
		#endregion
		
		#endregion
	}
}
