using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#if !SILVERLIGHT
using System.Windows;
#endif

namespace WebAlvetor.ABCpdf14.Elements 
{
	/// <summary>
	/// A collection subitem dictionary (see Table 3.4). This entry is required.
	/// </summary>
public partial class CollectionSubItemElement : Element 
	{
		
		
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] 
		protected Element mEntryD;
		
		/// <exclude/>
		public CollectionSubItemElement() { }
		
		/// <exclude/>
		public CollectionSubItemElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); 
		}
		
		/// <exclude/>
		public CollectionSubItemElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		
		/// <exclude/>
		public CollectionSubItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true; 
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		
		/// <exclude/>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		
		/// <summary>
		/// Returns an independent deep copy of the element.
		/// </summary>
		/// <returns></returns>
		public override object Clone() {
			return Element.Clone<CollectionSubItemElement>(this, Indirect);
		}
		
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			if (entry == am.bkh(-420760090)) version = PDFVersion.PDF10;
			if (entry == am.bkh(-420743909)) version = PDFVersion.PDF10;
			if (entry == am.bkh(-420773322)) version = PDFVersion.PDF10;
			return version;	
		}
		
		/// <exclude/>
		public override void Validate(Validation validation) 
		{
			try	
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
					
				validation.Start(am.bkh(-420760090));
				string sEntryType = EntryType;
				if (sEntryType != am.bkh(-420749104) && sEntryType != null) validation.ReportIncorrectEntryValue(sEntryType);
				
				validation.Start(am.bkh(-420743909));
				Element elemEntryD = EntryD;
				if (elemEntryD != null && elemEntryD.Atom is NumAtom) { double val = ((NumAtom)elemEntryD.Atom).Real; }
				if (elemEntryD != null && elemEntryD.Atom is StringAtom) { string val = ((StringAtom)elemEntryD.Atom).Text; }
				
				validation.Start(am.bkh(-420773322));
				string sEntryP = EntryP;
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		/// <summary>
		/// Type Type T
		/// </summary>
		///<remarks>
				/// (Required in a collection subitem dictionary) The object type that the dictionary describes; must be CI 
		///</remarks> 
		public string EntryType {
			get {
				return GetName(am.bkh(-420760090));
			}
			set {
				SetName(am.bkh(-420760090), value);
			}
		}
		

		/// <summary>
		/// D
		/// </summary>
		///<remarks>
				/// (Required in a collection subitem dictionary) An integer or string used in conjunction with 
				/// the Subtype Type. If Subtype Type is a string, this entry's value must be 
				/// the name of a field in the associated collection Schema dictionary. If 
				/// Subtype is Type T this entry's value must be an integer, which identifies this 
				/// collection subitem among all those that are children of the same parent. 
				/// The root collection's children are ordered according to their D values, so 
				/// the order of T subtypes are children of different parents is arbitrary. 
		///</remarks> 
		public Element EntryD {
			get {
				if (mEntryD == null) {
					Atom atom = DictAtom[am.bkh(-420743909)], orig = Host.Resolve(atom);
					if (orig != null) {
						if (orig is NumAtom) mEntryD = new Element(atom, Host);
						else if (orig is StringAtom) mEntryD = new Element(atom, Host);
					}
				}
				return mEntryD;
			}
			set {
				if (value != null && value.Atom is NumAtom) mEntryD = SetElement<Element>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom) mEntryD = SetElement<Element>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value);
				else if (value != null) mEntryD = SetElement<Element>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value);
				else mEntryD = SetElement<Element>(am.bkh(-420743909), false, null, null);
			}
		}
		

		/// <summary>
		/// Specifies the name of the parent subitem.
		/// </summary>
		///<remarks>
				/// (Optional in a collection subitem dictionary) The value of the D entry of the 
				/// parent subitem. If this entry is not present, this subitem is a child of the root 
				/// collection subitem. The PP entry is not valid if the parent subitem is the root collection 
				/// because the root collection subitem lacks a D entry. 
				/// Specifies the name of the parent subitem. 
		///</remarks> 
		public string EntryP {
			get {
				return GetString(am.bkh(-420773322));
			}
			set {
				SetString(am.bkh(-420773322), value);
			}
		}
		
		/// <exclude/>
		public override void ClearCache() {
			base.ClearCache();
			mEntryD = null;
		}
        #region debug support
        #if DEBUG
        private new string DebuggerDisplay
        {
          get { return DebuggerDisplayHelper.DebuggerDisplay(this); }
        }
        #endif
        #endregion
	}
}
