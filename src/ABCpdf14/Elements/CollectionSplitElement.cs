using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#if !SILVERLIGHT
using System.Windows;
#endif

namespace WebAlvetor.ABCpdf14.Elements 
{
	/// <summary>
	/// A collection split dictionary (see table 3.7). This entry is optional.
	/// </summary>
public partial class CollectionSplitElement : Element 
	{
		
		/// <exclude/>
		public CollectionSplitElement() { }
		
		/// <exclude/>
		public CollectionSplitElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); 
		}
		
		/// <exclude/>
		public CollectionSplitElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		
		/// <exclude/>
		public CollectionSplitElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return Element.Clone<CollectionSplitElement>(this, Indirect);
		}
		
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			if (entry == am.bkh(-420760090)) version = PDFVersion.PDF20;
			if (entry == am.bkh(-420749169)) version = PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420749057)) version = PDFVersion.PDF17Extension3;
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
				if (sEntryType != am.bkh(-420749074) && sEntryType != null) validation.ReportIncorrectEntryValue(sEntryType);
				
				validation.Start(am.bkh(-420749169));
				string sEntryDirection = EntryDirection;
				if (sEntryDirection != am.bkh(-420745424) && sEntryDirection != am.bkh(-420746856) && sEntryDirection != am.bkh(-420743424) && sEntryDirection != null) validation.ReportIncorrectEntryValue(sEntryDirection);
				
				validation.Start(am.bkh(-420749057));
				double? dEntryPosition = EntryPosition;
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
				/// (Required in a collection split dictionary) The object type that the dictionary describes; must be CSp 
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
		/// Default value: P.
		/// </summary>
		///<remarks>
				/// (Required in a collection split dictionary) The direction in which the collection is divided. 
				/// Must be H (horizontal) or P (vertical). Default value: P. 
		///</remarks> 
		public string EntryDirection {
			get {
				return GetName(am.bkh(-420749169));
			}
			set {
				SetName(am.bkh(-420749169), value);
			}
		}
		

		/// <summary>
		/// Default value: 0 (which means to split the window in half).
		/// </summary>
		///<remarks>
				/// (Optional in a collection split dictionary) The position of the divide in the split display area. 
				/// Marked as required in the PDF specification, but is optional in ABCpdf and Adobe Reader implementations.
				/// Default value: 0 (which means to split the window in half). 
		///</remarks> 
		public double? EntryPosition {
			get {
				return GetReal(am.bkh(-420749057));
			}
			set {
				SetReal(am.bkh(-420749057), value);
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
