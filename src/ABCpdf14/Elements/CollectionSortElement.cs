using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#if !SILVERLIGHT
using System.Windows;
#endif

namespace WebAlvetor.ABCpdf14.Elements 
{
	/// <summary>
	/// A collection sort dictionary (see table 3.6). This entry is required.
	/// </summary>
public partial class CollectionSortElement : Element 
	{
		
		
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] 
		protected AtomicArrayElement<string> mEntryS;
		
		
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] 
		protected AtomicArrayElement<bool> mEntryA;
		
		/// <exclude/>
		public CollectionSortElement() { }
		
		/// <exclude/>
		public CollectionSortElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); 
		}
		
		/// <exclude/>
		public CollectionSortElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		
		/// <exclude/>
		public CollectionSortElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return Element.Clone<CollectionSortElement>(this, Indirect);
		}
		
		/// <exclude/>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420750033) });
		}
		
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			if (entry == am.bkh(-420760090)) version = PDFVersion.PDF10;
			if (entry == am.bkh(-420750033)) version = PDFVersion.PDF10;
			if (entry == am.bkh(-420750951)) version = PDFVersion.PDF10;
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
				if (sEntryType != am.bkh(-420749158) && sEntryType != null) validation.ReportIncorrectEntryValue(sEntryType);
				
				validation.Start(am.bkh(-420750033));
				IList<string> listEntryS = EntryS;
				if (listEntryS == null) validation.ReportMissingRequiredEntry();
				if (listEntryS != null) {
					int count = listEntryS.Count;
					try {
						this.mEntryS.ValidationContext = this.ValidationContext;
						for (int denseIndex = 0; denseIndex < count; denseIndex++) {
							var value = listEntryS[denseIndex];
						}
					} finally {
						this.mEntryS.ValidationContext = null;
					}
				}
				
				validation.Start(am.bkh(-420750951));
				IList<bool> listEntryA = EntryA;
				if (listEntryA != null) {
					int count = listEntryA.Count;
					try {
						this.mEntryA.ValidationContext = this.ValidationContext;
						for (int denseIndex = 0; denseIndex < count; denseIndex++) {
							var value = listEntryA[denseIndex];
						}
					} finally {
						this.mEntryA.ValidationContext = null;
					}
				}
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
				/// (Required in a collection sort dictionary) The object type that the dictionary describes; must be CS 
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
		/// Typically the keys of the collection schema dictionary. If the dictionary contains 
		/// only one key, this entry can be a simple name; otherwise it must be 
		/// an array of names. Each key is used in turn to sort the portfolio, with the first key being the 
		/// most significant, the second key the next most significant, and so on.
		/// </summary>
		///<remarks>
				/// (Required in a collection sort dictionary) The field name or names to be 
				/// used as the sort key. 
				/// Typically the keys of the collection schema dictionary. If the dictionary contains 
				/// only one key, this entry can be a simple name; otherwise it must be 
				/// an array of names. Each key is used in turn to sort the portfolio, with the first key being the 
				/// most significant, the second key the next most significant, and so on. 
		///</remarks> 
		public IList<string> EntryS {
			get {
				if (mEntryS == null) mEntryS = GetAtomicArrayElement<string>(am.bkh(-420750033), true, AtomicTypes.Names);
				return mEntryS;
			}
			set {
				mEntryS = SetAtomicArrayElement<string>(am.bkh(-420750033), AtomicTypes.Names, mEntryS, value);
			}
		}


		/// <summary>
		/// In the same order as those of the S entry, each entry corresponds to 
		/// one of the keys in the Schema dictionary and specifies whether its key must be 
		/// interpreted in ascending order. Each entry can be either true or false; 
		/// default value is true.
		/// </summary>
		///<remarks>
				/// (Optional in a collection sort dictionary) An array of boolean values specifying the sorting order 
				/// of the sort key or keys. 
				/// In the same order as those of the S entry, each entry corresponds to 
				/// one of the keys in the Schema dictionary and specifies whether its key must be 
				/// interpreted in ascending order. Each entry can be either true or false; 
				/// default value is true. 
		///</remarks> 
		public IList<bool> EntryA {
			get {
				if (mEntryA == null) mEntryA = GetAtomicArrayElement<bool>(am.bkh(-420750951), true, AtomicTypes.Booleans);
				return mEntryA;
			}
			set {
				mEntryA = SetAtomicArrayElement<bool>(am.bkh(-420750951), AtomicTypes.Booleans, mEntryA, value);
			}
		}
		
		/// <exclude/>
		public override void ClearCache() {
			base.ClearCache();
			mEntryS = null;
			mEntryA = null;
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
