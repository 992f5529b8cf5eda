namespace WebAlvetor.ABCpdf14.Elements {
	using System;
    using System.Diagnostics;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;


	/// <summary>
	/// Icon fit dictionary; the wrapped atom must be a dictionary and no entries are required.
	/// </summary>
	public class IconFitElement : Element {

	#region ** constructor: IconFitElement()
		public IconFitElement() : base(){ }
	#endregion

	#region ** constructor: IconFitElement(atom, host)
		public IconFitElement(Atom atom, IndirectObject host) : this() {
			if(!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)/*"atom"*/);
		}
	#endregion

	#region ** constructor: IconFitElement(obj)
		public IconFitElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)/*"obj"*/);
		}
	#endregion

	#region ** constructor: IconFitElement(relation, options)
		public IconFitElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this() {
			if(options == Element.CreationOptions.Indirect) Indirect = true;
			if(options == Element.CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
	#endregion

	#region ** method: Assign
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
	#endregion

	#region ** method: Clone
		public override object Clone() {
			return Element.Clone<IconFitElement>(this, Indirect);
		}
	#endregion




	#region ** method: GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry); if(version != PDFVersion.PDF10) return version;
			if(entry == am.bkh(-420795088)/*"SW"*/
			||entry == am.bkh(-420750033)/*"S"*/
			||entry == am.bkh(-420750951)/*"A"*/
			) version = PDFVersion.PDF10;
			else if(entry == am.bkh(-420795095)/*"FB"*/
			) version = PDFVersion.PDF15;
			return version;
		}
	#endregion

	#region ** method: Validate
		/// <summary>
		/// Validates (checks PDF standard compliance of) the element and its entries.
		/// </summary>
		/// <param name="validation">Shared validation state that records the problems found.</param>

		public override void Validate(Validation validation) {
			try { if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation; //add context wrappers

				validation.Start(am.bkh(-420795088)/*"SW"*/); {
				    string sW = EntrySW;
				    // Null means the entry is absent and is allowed; the default scaling is A.
				    if(sW != am.bkh(-420750951)/*"A"*/ && sW != am.bkh(-420754515)/*"B"*/ && sW != am.bkh(-420750033)/*"S"*/ && sW != am.bkh(-420743424)/*"N"*/ && sW != null) validation.ReportIncorrectEntryValue(sW);
				} validation.Start(am.bkh(-420750033)/*"S"*/); {
				    string s = EntryS;
				    if(s != am.bkh(-420750951)/*"A"*/ && s != am.bkh(-420773322)/*"P"*/ && s != null) validation.ReportIncorrectEntryValue(s);
				} validation.Start(am.bkh(-420750951)/*"A"*/); {
				    int index;
				    IList<double> array = EntryA;
				    if(array != null) {
				    	int arrayLen = array.Count;
					// A must have exactly two numbers; for example, [0.5] reports "expected 2,
					// found 1" and its values are still read.
					if(arrayLen != (2)) validation.ReportIncorrectNumberOfEntries(2, arrayLen);
						try {
							// The A array reports through this element's context during the item
							// loop, and the finally block always clears it.
							mEntryA.ValidationContext = ValidationContext;

				    		for(index = 0; index < arrayLen; index += 1) {
				    			double value = array[index];

				        	}
						} finally { mEntryA.ValidationContext = null; }
					}
				} validation.Start(am.bkh(-420795095)/*"FB"*/); {
				    if(EntryFB == null) { }
				}

			} catch(Exception e) { validation.ReportException(this, e);
			} finally { ValidationContext = null; validation.Finish(this);}
		}
	#endregion




	#region ** property: EntrySW
		/// <summary>
		/// (Optional) 
		/// <para>The circumstances under which the icon should be scaled inside the annotation rectangle:</para>
		/// <para>A	Always scale.</para>
		/// <para>B	Scale only when the icon is bigger than the annotation rectangle.</para>
		/// <para>S	Scale only when the icon is smaller than the annotation rectangle.</para>
		/// <para>N	Never scale. Default value: A.</para>
		/// </summary>
		public string EntrySW {
			 get { return GetName(am.bkh(-420795088)/*"SW"*/);	}
			 set { SetName(am.bkh(-420795088)/*"SW"*/, value);	}
		}
	#endregion

	#region ** property: EntryS
		/// <summary>
		/// (Optional) 
		/// <para>The type of scaling to use</para>
		/// <para>A	Anamorphic scaling: scale the icon to fill the annotation rectangle exactly, without regard to its 
		/// original aspect ratio (ratio of width to height).</para>
		/// <para>P	Proportional scaling: scale the icon to fit the width or height of the annotation rectangle while 
		/// maintaining the icon&#39;s original aspect ratio. Default value: P.</para>
		/// </summary>
		public string EntryS {
			 get { return GetName(am.bkh(-420750033)/*"S"*/);	}
			 set { SetName(am.bkh(-420750033)/*"S"*/, value);	}
		}
	#endregion

	#region ** property: EntryA
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryA;

		/// <summary>
		/// (Optional) 
		/// <para>An array of two numbers between 0.0 and 1.0 indicating the fraction of leftover space to allocate at the left 
		/// and bottom of the icon. A value of [0.0 0.0] positions the icon at the bottom-left corner of the annotation 
		/// rectangle; a value of [0.5 0.5] centers it within the rectangle. This entry is used only if 
		/// the icon is scaled proportionally. Default value: [0.5 0.5].</para>
		/// </summary>
		public IList<double> EntryA {
			 // The array wrapper is cached; ClearCache drops it so that later reads see outside
			 // changes.
			 get {			if(mEntryA == null)mEntryA = GetAtomicArrayElement<double>(am.bkh(-420750951)/*"A"*/, false, AtomicTypes.Numbers); return mEntryA;	}
			 set {			mEntryA = SetAtomicArrayElement<double>(am.bkh(-420750951)/*"A"*/, AtomicTypes.Numbers, mEntryA, value);	}
		}
	#endregion

	#region ** property: EntryFB
		/// <summary>
		/// (Optional; PDF 1.5) 
		/// <para>A flag controlling how the icon is fitted within the bounds of the annotation. Default value: false.</para>
		/// </summary>
		public bool? EntryFB {
			 get { return GetBool(am.bkh(-420795095)/*"FB"*/);	}
			 set { SetBool(am.bkh(-420795095)/*"FB"*/, value);	}
		}
	#endregion

	#region ** method: ClearCache
		/// <summary>
		/// Clears any cached entry values so that values read afterwards are up to date if the underlying
		/// dictionary is changed outside the Element class implementation.
		/// </summary>

		public override void ClearCache() { base.ClearCache();
			mEntryA = null;
		}
	#endregion
    }
}
