using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// An Element repreenting an Outline Dictionary.
	/// </summary>
	public class OutlineElement : Element
	{
		#region Protected fields
		
		/// <summary>
		/// Holds the First and Last wrappers after first access; ClearCache resets both so the next
		/// read re-fetches from the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryFirst;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryLast;
		#endregion
	
		/// <summary>
		/// Initializes an unassigned OutlineElement Element.
		/// </summary>
		/// <remarks>
		/// An unassigned OutlineElement Element must be assigned to an Element or IndirectObject before this Element is valid.
		/// </remarks>
		public OutlineElement() : base()
		{
			// Outline roots default to indirect, so the Default creation option yields a new
			// indirect object unless Direct is passed.
			Indirect = true;
		}
		
		/// <summary>
		/// Initializes an OutlineElement Element using the supplied Atom using the supplied Host.
		/// </summary>
		/// <param name="atom">Atom to assign to this Element.</param>
		/// <param name="host">Host to assign to this Element.</param>
		public OutlineElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) {throw new System.ArgumentException(am.Text("Cannot assign"));}}
		
		/// <summary>
		/// Initializes an OutlineElement Element using the supplied IndirectObject.
		/// </summary>
		/// <param name="obj">IndirectObject to assign to this Element.</param>
		public OutlineElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) {throw new System.ArgumentException(am.Text("Cannot assign"));}}
		
		/// <summary>
		/// Creates an OutlineElement Element within the scope of relation using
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
		public OutlineElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		public override object Clone() { return Element.Clone<OutlineElement>(this, Indirect); }
		
		/// <summary>
		/// Gets the required entries for this Element.
		/// </summary>
		/// <param name="entries">List of entries.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// First, Last and Count are listed as required, yet Validate reports none of them as
			// missing; it checks only the values present.
			entries.AddRange(new string[]
			{
				am.Text("First"),
				am.Text("Last"),
				am.Text("Count")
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
			if (entry==am.Text("Type")) {version=PDFVersion.PDF10;}
			else if (entry==am.Text("First")) {version=PDFVersion.PDF10;}
			else if (entry==am.Text("Last")) {version=PDFVersion.PDF10;}
			else if (entry==am.Text("Count")) {version=PDFVersion.PDF10;}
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
				if (!validation.Start(this)) {return;}
				base.Validate(validation);
				this.ValidationContext=validation;
				
				validation.Start(am.Text("Type"));
				string val_EntryType=this.EntryType;
				// Type is optional; a present name other than Outlines is reported.
				if (val_EntryType!=am.Text("Outlines") && val_EntryType!=null) {validation.ReportIncorrectEntryValue(val_EntryType);}
				
				validation.Start(am.Text("First"));
				OutlineItemElement val_EntryFirst=this.EntryFirst;
				if (val_EntryFirst!=null)
				{
					// An item with no Ref is reported as not indirect, then still validated in
					// full.
					if (val_EntryFirst.Ref==null && this.ValidationContext!=null) {this.ValidationContext.ReportNotIndirectObject();}
					// The same Validation is passed down, so its Start gate decides whether an
					// item reached through both First and Last is checked again.
					val_EntryFirst.Validate(validation);
				}
				
				validation.Start(am.Text("Last"));
				OutlineItemElement val_EntryLast=this.EntryLast;
				if (val_EntryLast!=null)
				{
					// An item with no Ref is reported as not indirect, then still validated in
					// full.
					if (val_EntryLast.Ref==null && this.ValidationContext!=null) {this.ValidationContext.ReportNotIndirectObject();}
					val_EntryLast.Validate(validation);
				}
				
				validation.Start(am.Text("Count"));
				// Count is read only for its effect under the validation context; its value is not
				// checked against the items.
				_ = this.EntryCount;
				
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
		/// Gets/Sets the value of entry Type.
		/// </summary>
		public string EntryType
		{
			get { return GetName(am.Text("Type")); }
			set { SetName(am.Text("Type"), value); }
		}
		
		/// <summary>
		/// Gets/Sets the value of entry First.
		/// </summary>
		public OutlineItemElement EntryFirst
		{
			get
			{
				// Fetched once and cached until ClearCache; the true flag is passed the same way
				// by the setter.
				if (mEntryFirst == null) {mEntryFirst = GetElement<OutlineItemElement>(am.Text("First"), true, null);}
				return mEntryFirst;
			}
			// The setter returns the wrapper to keep, so the cache follows the written value.
			set { mEntryFirst = SetElement<OutlineItemElement>(am.Text("First"), true, null, value); }
		}
		
		/// <summary>
		/// Gets/Sets the value of entry Last.
		/// </summary>
		public OutlineItemElement EntryLast
		{
			get
			{
				if (mEntryLast == null) {mEntryLast = GetElement<OutlineItemElement>(am.Text("Last"), true, null);}
				return mEntryLast;
			}
			set { mEntryLast = SetElement<OutlineItemElement>(am.Text("Last"), true, null, value); }
		}
		
		/// <summary>
		/// Gets/Sets the value of entry Count.
		/// </summary>
		public int? EntryCount
		{
			// Null means the entry is absent.
			get { return GetNum(am.Text("Count")); }
			set { SetNum(am.Text("Count"), value); }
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
			// Both cached item wrappers are dropped so later reads follow the current dictionary.
			mEntryFirst=null;
			mEntryLast=null;
		}
		
		#endregion
		
		#endregion
	}
}
