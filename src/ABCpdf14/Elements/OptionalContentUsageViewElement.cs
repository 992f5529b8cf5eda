using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// An Element repreenting an Optional Content Usage View Dictionary.
	/// </summary>
	public class OptionalContentUsageViewElement : Element
	{
	
		/// <summary>
		/// Initializes an unassigned OptionalContentUsageViewElement Element.
		/// </summary>
		/// <remarks>
		/// An unassigned OptionalContentUsageViewElement Element must be assigned to an Element or IndirectObject before this Element is valid.
		/// </remarks>
		public OptionalContentUsageViewElement() : base() {}
		
		/// <summary>
		/// Initializes an OptionalContentUsageViewElement Element using the supplied Atom using the supplied Host.
		/// </summary>
		/// <param name="atom">Atom to assign to this Element.</param>
		/// <param name="host">Host to assign to this Element.</param>
		public OptionalContentUsageViewElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) {throw new System.ArgumentException(am.Text("Cannot assign"));}}
		
		/// <summary>
		/// Initializes an OptionalContentUsageViewElement Element using the supplied IndirectObject.
		/// </summary>
		/// <param name="obj">IndirectObject to assign to this Element.</param>
		public OptionalContentUsageViewElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) {throw new System.ArgumentException(am.Text("Cannot assign"));}}
		
		/// <summary>
		/// Creates an OptionalContentUsageViewElement Element within the scope of relation using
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
		public OptionalContentUsageViewElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) {Indirect = true;}
			if (options == CreationOptions.Direct) {Indirect = false;}
			// The new dictionary is created in the host of relation, so relation must already be
			// assigned.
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
		public override object Clone() { return Element.Clone<OptionalContentUsageViewElement>(this, Indirect); }
		
		/// <summary>
		/// Gets the required entries for this Element.
		/// </summary>
		/// <param name="entries">List of entries.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// ViewState is required; Validate reports it as missing when it is null.
			entries.AddRange(new string[]
			{
				am.Text("ViewState")
			});
		}
		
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
			if (entry==am.Text("ViewState")) {version=PDFVersion.PDF10;}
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
				// When Start declines this element, the finally block still calls Finish, so Start
				// and Finish always pair.
				if (validation!=null && !validation.Start(this)) {return;}
				base.Validate(validation);
				this.ValidationContext=validation;
				
				validation?.Start(am.Text("ViewState"));
				string val_EntryViewState=this.EntryViewState;
				if (val_EntryViewState==null) {validation?.ReportMissingRequiredEntry();}
				// Only a present name other than ON or OFF is reported; a missing entry is
				// reported only by the check above.
				if (val_EntryViewState!=am.Text("OFF") && val_EntryViewState!=am.Text("ON") && val_EntryViewState!=null) {validation?.ReportIncorrectEntryValue(val_EntryViewState);}
				
			}
			catch (Exception ex) {validation?.ReportException(this, ex);}
			finally
			{
				// Cleared in finally so a thrown exception cannot leave a stale context for later
				// reads.
				this.ValidationContext=null;
				validation?.Finish(this);
			}
		}
		
		#region Public Properties
		
		/// <summary>
		/// Gets/Sets the value of entry ViewState.
		/// </summary>
		public string EntryViewState
		{
			get { return GetName(am.Text("ViewState")); }
			set { SetName(am.Text("ViewState"), value); }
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
