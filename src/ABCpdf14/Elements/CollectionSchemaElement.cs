using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#if !SILVERLIGHT
using System.Windows;
#endif

namespace WebAlvetor.ABCpdf14.Elements 
{
	/// <summary>
	/// A schema dictionary (see Schema Dictionaries). This entry is required.
	/// </summary>
public partial class CollectionSchemaElement : Element 
	{
		
		/// <exclude/>
		public CollectionSchemaElement() { 
			AnyEntryOK = true; 
		}
		
		/// <exclude/>
		public CollectionSchemaElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); 
		}
		
		/// <exclude/>
		public CollectionSchemaElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		
		/// <exclude/>
		public CollectionSchemaElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return Element.Clone<CollectionSchemaElement>(this, Indirect);
		}
		
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			if (entry == am.bkh(-420760090)) version = PDFVersion.PDF10;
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
				if (sEntryType != am.bkh(-420749133) && sEntryType != null) validation.ReportIncorrectEntryValue(sEntryType);
				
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
				/// (Required in a schema dictionary) The object type that the dictionary describes; must be CI
		///</remarks> 
		public string EntryType {
			get {
				return GetName(am.bkh(-420760090));
			}
			set {
				SetName(am.bkh(-420760090), value);
			}
		}
		
		/// <exclude/>
		public override void ClearCache() {
			base.ClearCache();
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
