namespace WebAlvetor.ABCpdf14.Elements {
	using System;
    using System.Diagnostics;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;


	/// <summary>
	/// Typed view of a transparency group attributes dictionary; the wrapped atom must be a
	/// dictionary, and S and CS are reported as required entries.
	/// </summary>
	public class GroupAttributesElement : Element {

	#region ** constructor: GroupAttributesElement()
		public GroupAttributesElement() : base(){ }
	#endregion

	#region ** constructor: GroupAttributesElement(atom, host)
		public GroupAttributesElement(Atom atom, IndirectObject host) : this() {
			// Assign returns false when the atom is not a dictionary, so a wrong atom type fails
			// here rather than on first entry access.
			if(!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)/*"atom"*/);
		}
	#endregion

	#region ** constructor: GroupAttributesElement(obj)
		public GroupAttributesElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)/*"obj"*/);
		}
	#endregion

	#region ** constructor: GroupAttributesElement(relation, options)
		/// <summary>
		/// Only Indirect and Direct override the Indirect flag; Default leaves whatever the base
		/// constructor set. The new object is created in the relation's host.
		/// </summary>
		public GroupAttributesElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this() {
			if(options == Element.CreationOptions.Indirect) Indirect = true;
			if(options == Element.CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
	#endregion

	#region ** method: Assign
		public override bool Assign(Atom atom, IndirectObject host) {
			// The base assignment runs first, so the dictionary check applies to the atom it
			// stored.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
	#endregion

	#region ** method: Clone
		public override object Clone() {
			return Element.Clone<GroupAttributesElement>(this, Indirect);
		}
	#endregion




	#region ** method: GetRequiredEntries
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries); entries.AddRange(
				new string[] {am.bkh(-420750033)/*"S"*/,am.bkh(-420770952)/*"CS"*/
		});}
	#endregion

	#region ** method: GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry) {
			// A non-PDF10 answer from the base class wins; this list only confirms PDF10 for the
			// known keys and otherwise returns the base value unchanged.
			PDFVersion version = base.GetEntryVersion(entry); if(version != PDFVersion.PDF10) return version;
			if(entry == am.bkh(-420760090)/*"Type"*/
			||entry == am.bkh(-420750033)/*"S"*/
			||entry == am.bkh(-420770952)/*"CS"*/
			||entry == am.bkh(-420743416)/*"I"*/
			||entry == am.bkh(-420755886)/*"K"*/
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
			// Start returns false when this element should not be validated again, which stops
			// repeated work and recursion through shared or cyclic references.
			try { if(!validation.Start(this)) return;
				base.Validate(validation);
				// Entry checks report through this context, and the finally block clears it even
				// when an exception is thrown partway through.
				ValidationContext = validation; //add context wrappers

				validation.Start(am.bkh(-420760090)/*"Type"*/); {
				    string type = EntryType;
				    // A missing Type is allowed; only a present value other than Group is
				    // reported.
				    if(type != am.bkh(-420790510)/*"Group"*/ && type != null) validation.ReportIncorrectEntryValue(type);
				} validation.Start(am.bkh(-420750033)/*"S"*/); {
				    string s = EntryS;
				    // The null check and the value check exclude each other, so a single entry
				    // never produces two reports.
				    if(s  == null) validation.ReportMissingRequiredEntry();
				    if(s != am.bkh(-420793547)/*"Transparency"*/ && s != null) validation.ReportIncorrectEntryValue(s);
				} validation.Start(am.bkh(-420770952)/*"CS"*/); {
				    // Only a present colour space is validated; an absent CS is not reported here,
				    // even though it is listed as required.
				    ColorSpaceElement value = EntryCS;
				    if(value != null) value.Validate(validation);
				} validation.Start(am.bkh(-420743416)/*"I"*/); {
				    if(EntryI == null) { }
				} validation.Start(am.bkh(-420755886)/*"K"*/); {
				    if(EntryK == null) { }
				}

			} catch(Exception e) { validation.ReportException(this, e);
			} finally { ValidationContext = null; validation.Finish(this);}
		}
	#endregion




	#region ** property: EntryType
		/// <summary>
		/// (Optional) 
		/// <para>The type of PDF object that this dictionary describes; must be Group for a group attributes dictionary.</para>
		/// </summary>
		public string EntryType {
			 get { return GetName(am.bkh(-420760090)/*"Type"*/);	}
			 set { SetName(am.bkh(-420760090)/*"Type"*/, value);	}
		}
	#endregion

	#region ** property: EntryS
		/// <summary>
		/// (Required on PDF 1.4) 
		/// <para>(Required) The group subtype, which identifies the type of group whose attributes this dictionary describes;
		/// must be Transparency for a transparency group.</para>
		/// </summary>
		public string EntryS {
			 get { return GetName(am.bkh(-420750033)/*"S"*/);	}
			 set { SetName(am.bkh(-420750033)/*"S"*/, value);	}
		}
	#endregion

	#region ** property: EntryCS
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ColorSpaceElement mEntryCS;

		/// <summary>
		/// (Optional) 
		/// <para>The colour space in which the contents of the transparency group should be blended (see Sections 7.2.3,
		/// &quot;Blending Colour Space,&quot; and 7.6.6, &quot;Isolated Groups&quot;). The initial value is the colour space of the page
		/// on which the group appears. The colour space must be defined in all circumstances.</para>
		/// </summary>
		public ColorSpaceElement EntryCS {
			 // The colour space is cached after the first read; ClearCache must be called if the
			 // dictionary changes by another route.
			 get {			if(mEntryCS == null)mEntryCS = GetElement<ColorSpaceElement>(am.bkh(-420770952)/*"CS"*/, false, ElementFactories.ColorSpaceFactory); return mEntryCS; }
			 set { mEntryCS = SetElement<ColorSpaceElement>(am.bkh(-420770952)/*"CS"*/, false, ElementFactories.ColorSpaceFactory, value); }
		}
	#endregion

	#region ** property: EntryI
		/// <summary>
		/// (Optional) 
		/// <para>A flag specifying whether the transparency group is isolated (see Section 7.6.6, &quot;Isolated Groups&quot;).
		/// If this flag is true, objects within the group are composited against a fully transparent initial backdrop; if false,
		/// they are composited against the group&#39;s backdrop. Default value: false</para>
		/// </summary>
		public bool? EntryI {
			 get { return GetBool(am.bkh(-420743416)/*"I"*/);	}
			 set { SetBool(am.bkh(-420743416)/*"I"*/, value);	}
		}
	#endregion

	#region ** property: EntryK
		/// <summary>
		/// (Optional) 
		/// <para>A flag specifying whether the transparency group is a knockout group (see Section 7.6.7,
		/// &quot;Knockout Groups&quot;). If this flag is false, later objects are composited with the group as a whole;
		/// if true, they are composited with the group&#39;s initial backdrop and overwrite (&quot;knock out&quot;) any earlier
		/// overlapping objects within the group. Default value: false.</para>
		/// </summary>
		public bool? EntryK {
			 get { return GetBool(am.bkh(-420755886)/*"K"*/);	}
			 set { SetBool(am.bkh(-420755886)/*"K"*/, value);	}
		}
	#endregion

	#region ** method: ClearCache
		/// <summary>
		/// Clears any cached entry values so that values read afterwards are up to date if the underlying
		/// dictionary is changed outside the Element class implementation.
		/// </summary>

		public override void ClearCache() { base.ClearCache();
			// Only CS has a cache; the name and flag properties read the dictionary every time.
			mEntryCS = null;
		}
	#endregion
    }
}
