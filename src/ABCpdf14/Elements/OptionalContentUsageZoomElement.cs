using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// An Element repreenting an Optional Content Usage Zoom Dictionary.
	/// </summary>
	public class OptionalContentUsageZoomElement : Element
	{
	
		/// <summary>
		/// Initializes an unassigned OptionalContentUsageZoomElement Element.
		/// </summary>
		/// <remarks>
		/// An unassigned OptionalContentUsageZoomElement Element must be assigned to an Element or IndirectObject before this Element is valid.
		/// </remarks>
		public OptionalContentUsageZoomElement() : base() {}
		
		/// <summary>
		/// Initializes an OptionalContentUsageZoomElement Element using the supplied Atom using the supplied Host.
		/// </summary>
		/// <param name="atom">Atom to assign to this Element.</param>
		/// <param name="host">Host to assign to this Element.</param>
		public OptionalContentUsageZoomElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) {throw new System.ArgumentException(am.Text("Cannot assign"));}}
		
		/// <summary>
		/// Initializes an OptionalContentUsageZoomElement Element using the supplied IndirectObject.
		/// </summary>
		/// <param name="obj">IndirectObject to assign to this Element.</param>
		public OptionalContentUsageZoomElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) {throw new System.ArgumentException(am.Text("Cannot assign"));}}
		
		/// <summary>
		/// Creates an OptionalContentUsageZoomElement Element within the scope of relation using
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
		public OptionalContentUsageZoomElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		public override object Clone() { return Element.Clone<OptionalContentUsageZoomElement>(this, Indirect); }
		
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
			// The entry names min and max are lower case and are compared exactly.
			if (entry==am.Text("min")) {version=PDFVersion.PDF10;}
			else if (entry==am.Text("max")) {version=PDFVersion.PDF10;}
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
				if (validation != null && !validation.Start(this)) {return;}
				base.Validate(validation);
				this.ValidationContext=validation;
				
				validation?.Start(am.Text("min"));
				// Both values are read only for their effect under the validation context; no
				// range or ordering between min and max is checked here.
				_ = this.EntryMin;
				
				validation?.Start(am.Text("max"));
				_ = this.EntryMax;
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
		/// Gets/Sets the value of entry min.
		/// </summary>
		public double? EntryMin
		{
			// Null means the entry is absent; setting null goes through SetReal with a null value.
			get { return GetReal(am.Text("min")); }
			set { SetReal(am.Text("min"), value); }
		}
		
		/// <summary>
		/// Gets/Sets the value of entry max.
		/// </summary>
		public double? EntryMax
		{
			get { return GetReal(am.Text("max")); }
			set { SetReal(am.Text("max"), value); }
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
