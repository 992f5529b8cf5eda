using System;
using WebAlvetor.ABCpdf14.Atoms;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// An Element repreenting an Optional Content Usage User Dictionary.
	/// </summary>
	public class OptionalContentUsageUserElement : Element
	{
		#region Protected fields
		
		/// <summary>
		/// Holds the Name array wrapper after first access; ClearCache resets it so the next read
		/// re-fetches from the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryName;
		#endregion
	
		/// <summary>
		/// Initializes an unassigned OptionalContentUsageUserElement Element.
		/// </summary>
		/// <remarks>
		/// An unassigned OptionalContentUsageUserElement Element must be assigned to an Element or IndirectObject before this Element is valid.
		/// </remarks>
		public OptionalContentUsageUserElement() : base() {}
		
		/// <summary>
		/// Initializes an OptionalContentUsageUserElement Element using the supplied Atom using the supplied Host.
		/// </summary>
		/// <param name="atom">Atom to assign to this Element.</param>
		/// <param name="host">Host to assign to this Element.</param>
		public OptionalContentUsageUserElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) {throw new System.ArgumentException(am.Text("Cannot assign"));}}
		
		/// <summary>
		/// Initializes an OptionalContentUsageUserElement Element using the supplied IndirectObject.
		/// </summary>
		/// <param name="obj">IndirectObject to assign to this Element.</param>
		public OptionalContentUsageUserElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) {throw new System.ArgumentException(am.Text("Cannot assign"));}}
		
		/// <summary>
		/// Creates an OptionalContentUsageUserElement Element within the scope of relation using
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
		public OptionalContentUsageUserElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		public override object Clone() { return Element.Clone<OptionalContentUsageUserElement>(this, Indirect); }
		
		/// <summary>
		/// Gets the required entries for this Element.
		/// </summary>
		/// <param name="entries">List of entries.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both Type and Name are required; Validate reports either as missing when it is null.
			entries.AddRange(new string[]
			{
				am.Text("Type"),
				am.Text("Name")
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
			else if (entry==am.Text("Name")) {version=PDFVersion.PDF10;}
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
				if (val_EntryType==null) {validation.ReportMissingRequiredEntry();}
				// The accepted types are Ind, Org and Ttl; a missing Type is reported only by the
				// check above.
				if (val_EntryType!=am.Text("Ind") && val_EntryType!=am.Text("Org") && val_EntryType!=am.Text("Ttl") && val_EntryType!=null) {validation.ReportIncorrectEntryValue(val_EntryType);}
				
				validation.Start(am.Text("Name"));
				IList<string> val_EntryName=this.EntryName;
				// This branch and the one below exclude each other, so a missing Name is reported
				// once and its items are not walked.
				if (val_EntryName==null) {validation.ReportMissingRequiredEntry();}
				if (val_EntryName!=null)
				{
					int count=val_EntryName.Count;
					try
					{
						// Reading through the property first guarantees mEntryName is set here,
						// because a non-null result came from that field.
						this.mEntryName.ValidationContext=this.ValidationContext;
						// Each item is read only so the array wrapper can report bad values
						// against this context; the results are discarded.
						for (int index=0;index<count;index++) {_ = val_EntryName[index];}
					}
					finally {this.mEntryName.ValidationContext=null;}
				}
				
			}
			catch (Exception ex) {validation.ReportException(this, ex);}
			finally
			{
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
		/// Gets/Sets the value of entry Name.
		/// </summary>
		public IList<string> EntryName
		{
			get
			{
				// The array is fetched once and cached; the flag and type select the string array
				// form of Name.
				if (mEntryName==null) {mEntryName = GetAtomicArrayElement<string>(am.Text("Name"), true, AtomicTypes.Strings);}
				return mEntryName;
			}
			// The setter returns the wrapper to keep, so the cache follows the written value.
			set { mEntryName = SetAtomicArrayElement(am.Text("Name"), AtomicTypes.Strings, mEntryName, value); }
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
			// Dropping the cached array makes the next EntryName read reflect the current
			// dictionary.
			mEntryName=null;
		}
		
		#endregion
		
		#endregion
	}
}
