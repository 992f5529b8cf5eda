namespace WebAlvetor.ABCpdf14.Elements {
	using System;
    using System.Diagnostics;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;


	/// <summary>
	/// ICC profile stream; it is always indirect and always backed by a StreamObject.
	/// </summary>
	public class ICCProfileStreamElement : Element {

	#region ** constructor: ICCProfileStreamElement()
		/// <summary>
		/// Streams cannot be direct objects, so Indirect defaults to true. The Direct option in the
		/// relation constructor can still clear it.
		/// </summary>
		public ICCProfileStreamElement() : base(){Indirect = true;}
	#endregion

	#region ** constructor: ICCProfileStreamElement(atom, host)
		public ICCProfileStreamElement(Atom atom, IndirectObject host) : this() {
			if(!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)/*"atom"*/);
		}
	#endregion

	#region ** constructor: ICCProfileStreamElement(obj)
		public ICCProfileStreamElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)/*"obj"*/);
		}
	#endregion

	#region ** constructor: ICCProfileStreamElement(relation, options)
		public ICCProfileStreamElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this() {
			if(options == Element.CreationOptions.Indirect) Indirect = true;
			if(options == Element.CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
	#endregion

	#region ** method: Create
		protected override void Create(IndirectObject host) {
    		// A new stream object is created in the host's soup; the host itself is not the
    		// container.
    		Assign(new StreamObject(host.Soup));
		}
	#endregion

	#region ** method: Assign
		public override bool Assign(Atom atom, IndirectObject host) {
			// This checks the indirect object rather than the atom, because the element must wrap
			// a stream.
			return base.Assign(atom, host) && Object is StreamObject;
		}
	#endregion

	#region ** method: Clone
		public override object Clone() {
			return Element.Clone<ICCProfileStreamElement>(this, Indirect);
		}
	#endregion




	#region ** method: GetRequiredEntries
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries); entries.AddRange(
				new string[] {am.bkh(-420743424)/*"N"*/
		});}
	#endregion

	#region ** method: GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry); if(version != PDFVersion.PDF10) return version;

			// Stream-level keys get their version from the stream element before the profile keys
			// are checked.
			StreamElement stream = StreamElement;
			if(stream != null) {
				version = stream.GetEntryVersion(entry);
				if(version != PDFVersion.PDF10) return version;
			}

			if(entry == am.bkh(-420743424)/*"N"*/
			||entry == am.bkh(-420760610)/*"Alternate"*/
			||entry == am.bkh(-420795453)/*"Range"*/
			) version = PDFVersion.PDF10;
			else if(entry == am.bkh(-420746297)/*"Metadata"*/
			) version = PDFVersion.PDF14;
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

				{
					// This block has no Start of its own, so the stream's problems are reported
					// under the element itself.
					StreamElement value = StreamElement;
					if(value != null) value.Validate(validation);
				    if(value == null) validation.ReportMissingRequiredEntry();
				} validation.Start(am.bkh(-420743424)/*"N"*/); {
				    if(EntryN == null) validation.ReportMissingRequiredEntry();
				} validation.Start(am.bkh(-420760610)/*"Alternate"*/); {
					ColorSpaceElement value = EntryAlternate;
					if(value != null) value.Validate(validation);
				} validation.Start(am.bkh(-420795453)/*"Range"*/); {
				    IList<double> rangeValues = EntryRange;
				    if(rangeValues != null) {
						int rangeLen = rangeValues.Count;
						try {
							// The Range array reports through this element's context while its
							// items are read, and the finally block always resets it.
							mEntryRange.ValidationContext = ValidationContext;

				    		for(int index = 0; index < rangeLen; index += 1) {
				    			double value = rangeValues[index];

				        	}
						} finally { mEntryRange.ValidationContext = null; }
					}
				} validation.Start(am.bkh(-420746297)/*"Metadata"*/); {
				    MetadataStreamElement value = EntryMetadata;
				    if(value != null) {
						// Metadata must be an indirect object; a direct metadata stream is
						// reported but still validated.
						if(value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						value.Validate(validation);
					}
				}

			} catch(Exception e) { validation.ReportException(this, e);
			} finally { ValidationContext = null; validation.Finish(this);}
		}
	#endregion




	#region ** property: StreamElement
		public StreamElement StreamElement {
			get {return GetStreamElement();}
	    }
	#endregion

	#region ** property: EntryN
		/// <summary>
		/// (Required) 
		/// <para>Number of colour components in the colour space associated with this ICC profile; must be 1, 3, or 4; must match 
		/// number of components in the ICC profile.</para>
		/// </summary>
		public int? EntryN {
			 get { return GetNum(am.bkh(-420743424)/*"N"*/);	}
			 set { SetNum(am.bkh(-420743424)/*"N"*/, value);	}
		}
	#endregion

	#region ** property: EntryAlternate
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ColorSpaceElement mEntryAlternate;

		/// <summary>
		/// (Optional) 
		/// <para>An alternate colour space to be used if this one is unsuitable</para>
		/// </summary>
		public ColorSpaceElement EntryAlternate {
			 get {			if(mEntryAlternate == null)mEntryAlternate = GetElement<ColorSpaceElement>(am.bkh(-420760610)/*"Alternate"*/, false, ElementFactories.ColorSpaceFactory); return mEntryAlternate; }
			 set { mEntryAlternate = SetElement<ColorSpaceElement>(am.bkh(-420760610)/*"Alternate"*/, false, ElementFactories.ColorSpaceFactory, value); }
		}
	#endregion

	#region ** property: EntryRange
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryRange;

		/// <summary>
		/// (Optional) 
		/// <para>An array of 2 * N numbers, which specifies the minimum and maximum valid values for each colour component; 
		/// Default value: [0.0 1.0].</para>
		/// </summary>
		public IList<double> EntryRange {
			 // The cached wrapper is passed to the setter so that it can be reused or replaced.
			 // Range should hold 2*N numbers, for example 6 when N is 3, but length is not checked
			 // here.
			 get {			if(mEntryRange == null)mEntryRange = GetAtomicArrayElement<double>(am.bkh(-420795453)/*"Range"*/, false, AtomicTypes.Numbers); return mEntryRange;	}
			 set {			mEntryRange = SetAtomicArrayElement<double>(am.bkh(-420795453)/*"Range"*/, AtomicTypes.Numbers, mEntryRange, value);	}
		}
	#endregion

	#region ** method: ClearCache
		/// <summary>
		/// Clears any cached entry values so that values read afterwards are up to date if the underlying
		/// dictionary is changed outside the Element class implementation.
		/// </summary>

		public override void ClearCache() { base.ClearCache();
			mEntryAlternate = null;
			mEntryRange = null;
		}
	#endregion
    }
}
