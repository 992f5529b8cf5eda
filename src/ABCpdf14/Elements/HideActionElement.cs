namespace WebAlvetor.ABCpdf14.Elements {
	using System;
    using System.Diagnostics;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;


	/// <summary>
	/// Hide action; S must be Hide and T is required. The dictionary check comes from
	/// ActionElement.
	/// </summary>
	public class HideActionElement : ActionElement {

	#region ** constructor: HideActionElement()
		public HideActionElement() : base(){ }
	#endregion

	#region ** constructor: HideActionElement(atom, host)
		public HideActionElement(Atom atom, IndirectObject host) : this() {
			if(!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)/*"atom"*/);
		}
	#endregion

	#region ** constructor: HideActionElement(obj)
		public HideActionElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)/*"obj"*/);
		}
	#endregion

	#region ** constructor: HideActionElement(relation, options)
		public HideActionElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this() {
			if(options == Element.CreationOptions.Indirect) Indirect = true;
			if(options == Element.CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
	#endregion




	#region ** method: Clone
		public override object Clone() {
			return Element.Clone<HideActionElement>(this, Indirect);
		}
	#endregion




	#region ** method: GetRequiredEntries
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries); entries.AddRange(
				new string[] {am.bkh(-420750033)/*"S"*/,am.bkh(-420746848)/*"T"*/
		});}
	#endregion

	#region ** method: GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry) {
			// The base version takes precedence; S, T and H are otherwise PDF10.
			PDFVersion version = base.GetEntryVersion(entry); if(version != PDFVersion.PDF10) return version;
			if(entry == am.bkh(-420750033)/*"S"*/
			||entry == am.bkh(-420746848)/*"T"*/
			||entry == am.bkh(-420745424)/*"H"*/
			) version = PDFVersion.PDF10;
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

				validation.Start(am.bkh(-420750033)/*"S"*/); {
				    string s = EntryS;
				    if(s  == null) validation.ReportMissingRequiredEntry();
				    if(s != am.bkh(-420744026)/*"Hide"*/ && s != null) validation.ReportIncorrectEntryValue(s);
				} validation.Start(am.bkh(-420746848)/*"T"*/); {
				    Element value = EntryT;
				    // Reading Text is meant only for its side effects on the string atom; the
				    // result is thrown away.
				    if(value != null && value.Atom is StringAtom text) _ = text.Text;
				    // For an array T, each item is validated first, and then the array itself is
				    // validated at the end of this block.
				    if(value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
				    	IList<Element> array = (IList<Element>)value;
				    	if(array != null) {
				    		int arrayLen = array.Count;
				    		for(int index = 0; index < arrayLen; index += 1) {
				    			Element item = array[index];
				    			if(item != null) item.Validate(validation);
				    		}
				    	}
				    }
				    if(value != null) value.Validate(validation);
				} validation.Start(am.bkh(-420745424)/*"H"*/); {
				    if(EntryH == null) { }
				}

			} catch(Exception e) { validation.ReportException(this, e);
			} finally { ValidationContext = null; validation.Finish(this);}
		}
	#endregion




	#region ** property: EntryT
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryT;

		/// <summary>
		/// (Required) 
		/// <para>The annotation names or field names specifying the fields or annotations to be shown or hidden. These may 
		/// be either string, text strings, or arrays of text strings representing partial field names (see Section 8.6.1).</para>
		/// </summary>
		public Element EntryT {
			 get {
			 	if(mEntryT == null) {
			 		// The atom is resolved so that an indirect reference to a string or array is
			 		// recognised by its target type.
			 		Atom atom = DictAtom[am.bkh(-420746848)/*"T"*/]; Atom value = Host.Resolve(atom); if(value != null) {
					// A string keeps the raw, unresolved atom. An array becomes a generic element
					// array, and anything else is read as an annotation.
					if(value is StringAtom) mEntryT = new Element(atom, Host);
					else if(value is ArrayAtom) mEntryT = GetArrayElement<Element>(am.bkh(-420746848)/*"T"*/, true, false, false, ElementFactories.AutodetectFactory);
					else mEntryT = GetElement<AnnotationElement>(am.bkh(-420746848)/*"T"*/, true, ElementFactories.AutodetectFactory);
				} } return mEntryT;
			 } set {
				// The branch order matters: a string is set before the array and annotation cases,
				// any other non-null element is set last, and null removes the entry.
				if(value != null && value.Atom is StringAtom) mEntryT = SetElement<Element>(am.bkh(-420746848)/*"T"*/, false, ElementFactories.AutodetectFactory, value);
				else if(value is ArrayElement<Element>) mEntryT = SetArrayElement<Element>(am.bkh(-420746848)/*"T"*/, true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else if(value is AnnotationElement) mEntryT = SetElement<AnnotationElement>(am.bkh(-420746848)/*"T"*/, true, ElementFactories.AutodetectFactory, value as AnnotationElement);
				else if(value != null) mEntryT = SetElement<Element>(am.bkh(-420746848)/*"T"*/, true, ElementFactories.AutodetectFactory, value);
				else mEntryT = SetElement<Element>(am.bkh(-420746848)/*"T"*/, false, null, null);
			}
		}
	#endregion

	#region ** property: EntryH
		/// <summary>
		/// (Optional) 
		/// <para>A flag specifying whether to hide the annotation or fields (true) or to show them (false). If this 
		/// entry is absent, the visibility of the fields and annotations shall be left unchanged.</para>
		/// </summary>
		public bool? EntryH {
			 get { return GetBool(am.bkh(-420745424)/*"H"*/);	}
			 set { SetBool(am.bkh(-420745424)/*"H"*/, value);	}
		}
	#endregion

	#region ** method: ClearCache
		/// <summary>
		/// Clears any cached entry values so that values read afterwards are up to date if the underlying
		/// dictionary is changed outside the Element class implementation.
		/// </summary>

		public override void ClearCache() { base.ClearCache();
			// Resetting the cache makes the next read re-detect the kind of T from the dictionary.
			mEntryT = null;
		}
	#endregion
    }
}
