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
	/// Combo (6.8.1)
	/// </summary>
public partial class ComboFieldElement : FieldElement 
	{
		
		
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] 
		protected AtomicArrayElement<int> mEntryI;
		
		/// <exclude/>
		public ComboFieldElement() {
			Indirect = true; 
		}
		
		/// <exclude/>
		public ComboFieldElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); 
		}
		
		/// <exclude/>
		public ComboFieldElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		
		/// <exclude/>
		public ComboFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true; 
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		
		/// <exclude/>
		public override object Clone() {
			return Element.Clone<ComboFieldElement>(this, Indirect);
		}
		
		/// <exclude/>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420743416) });
		}
		
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			if (entry == am.bkh(-420749256)) version = PDFVersion.PDF10;
			if (entry == am.bkh(-420743416)) version = PDFVersion.PDF14;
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
					
				validation.Start(am.bkh(-420749256));
				int? iEntryTI = EntryTI;
				
				validation.Start(am.bkh(-420743416));
				IList<int> listEntryI = EntryI;
				if (listEntryI != null) {
					int count = listEntryI.Count;
					try {
						this.mEntryI.ValidationContext = this.ValidationContext;
						for (int denseIndex = 0; denseIndex < count; denseIndex++) {
							var value = listEntryI[denseIndex];
						}
					} finally {
						this.mEntryI.ValidationContext = null;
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


		/// <exclude/>
		public int? EntryTI {
			get {
				return GetNum(am.bkh(-420749256));
			}
			set {
				SetNum(am.bkh(-420749256), value);
			}
		}
		

		/// <exclude/>
		public IList<int> EntryI {
			get {
				if (mEntryI == null) mEntryI = GetAtomicArrayElement<int>(am.bkh(-420743416), false, AtomicTypes.Numbers);
				return mEntryI;
			}
			set {
				mEntryI = SetAtomicArrayElement<int>(am.bkh(-420743416), AtomicTypes.Numbers, mEntryI, value);
			}
		}
		
		/// <exclude/>
		public override void ClearCache() {
			base.ClearCache();
			mEntryI = null;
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
