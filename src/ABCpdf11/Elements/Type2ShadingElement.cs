using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements {
	///<summary>Axial (linear gradient) element</summary>
	/// <remarks>Axial (linear gradient) element - see PDF Reference Section 4.6.4.3 Axial Shadings for details.<para>
	///Based on the <b>SHADING</b> 'ShadingType' <b>AXIAL</b>
	///</para></remarks>
	/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2ShadingElement/string'/>
	///<seealso cref="T:Type2ShadingElement"/>
	public class Type2ShadingElement : ShadingElement {
		///<summary>Initializes a new instance of the <see cref="Type2ShadingElement" /> class</summary>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2ShadingElement/default'/>
		public Type2ShadingElement() {
		}

		///<summary>Initializes a new instance of the <see cref="Type2ShadingElement" /> class</summary>
		///<param name="atom">the atom to create from</param>
		///<param name="host">the host to create from</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2ShadingElement/Atom_IndirectObject'/>
		public Type2ShadingElement(Atom atom,IndirectObject host) : this() {
			// A false result from Assign means the atom cannot back this element, which is
			// reported as an ArgumentException.
			if (!Assign(atom,host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		///<summary>Initializes a new instance of the <see cref="Type2ShadingElement" /> class</summary>
		///<param name="obj">the object to create from</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2ShadingElement/IndirectObject'/>
		public Type2ShadingElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		///<summary>Initializes a new instance of the <see cref="Type2ShadingElement" /> class</summary>
		///<param name="relation">the element relation to create from</param>
		///<param name="options">the creation options</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2ShadingElement/Element_CreationOptions'/>
		public Type2ShadingElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			// Default keeps the inherited direct or indirect setting unchanged.
			if (options==CreationOptions.Indirect) {Indirect=true;}
			if (options==CreationOptions.Direct) {Indirect=false;}
			Create(relation.Host);
		}

		/// <summary>Clones the element object</summary>
		/// <returns>a copy of the current <see cref="Type2ShadingElement" /></returns>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2ShadingElement/Clone_'/>
		/// <seealso cref='M:Element.Clone()'/>
		public override object Clone() {
			return Clone<Type2ShadingElement>(this,Indirect);
		}

		/// <summary>Get the list of required entries</summary>
		/// <param name="entries">the list to be populated</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2ShadingElement/GetRequiredEntries_List`1'/>
		/// <seealso cref='M:Element.GetRequiredEntries(List&lt; string &gt;)'/>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Three keys are added to the base list: shading type, coords and function.
			entries.AddRange(new string[] {am.bkh(-420793120),am.bkh(-420786796),am.bkh(-420786761)});
		}

		/// <summary>Get the PDF version associated with a given entry</summary> 
		/// <param name="entry">the entry to check</param>
		/// <returns>the <see cref="PDFVersion" /> required if this entry is used</returns>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2ShadingElement/GetEntryVersion_string'/>
		/// <seealso cref='M:Element.GetEntryVersion(String)'/>
		public override PDFVersion GetEntryVersion(string entry) {
			// Inherited entries take their version from the base; only the five keys below are
			// resolved here.
			PDFVersion version=base.GetEntryVersion(entry);
			if (version!=PDFVersion.Undetermined) {
				return version;
			}
			if (entry==am.bkh(-420793120)) {
				version = PDFVersion.PDF10;
			} else if (entry==am.bkh(-420786796)) {
				version = PDFVersion.PDF10;
			} else if (entry==am.bkh(-420795434)) {
				version = PDFVersion.PDF10;
			} else if (entry==am.bkh(-420786761)) {
				version = PDFVersion.PDF10;
			} else if (entry==am.bkh(-420786815)) {
				version = PDFVersion.PDF10;
			}    
			return version;
		}

		/// <summary>Validates the element</summary> 
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2ShadingElement/Validate_Validation'/>
		public override void Validate(Validation validation) {
			try {
				// An early return still reaches the finally block, keeping Start and Finish
				// balanced.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				     
				ValidationContext = validation;
			    
				validation.Start(am.bkh(-420793120));
        { 
          Nullable<int> val = EntryShadingType;
          if (!val.HasValue) {
            validation.ReportMissingRequiredEntry();
          }
          // A missing type is reported once, as missing; only a present value other than 2 is
          // reported as incorrect.
          if (val.HasValue && val!=2) { // 2 required
            validation.ReportIncorrectEntryValue((val as Nullable<int>).ToString());
          }
        }
			    
				validation.Start(am.bkh(-420786796));
        { 
          IList<double> val = EntryCoords;
          if (val==null) {
            validation.ReportMissingRequiredEntry();
          }
          if (val!=null) {
            int valCount = val.Count;
            // Coords holds x0 y0 x1 y1, so anything but four numbers is reported; the values
            // present are still checked.
            if (valCount!=4) {
              validation.ReportIncorrectNumberOfEntries(4,valCount);
            }
            try {
              mEntryCoords.ValidationContext=ValidationContext;
              for (int i=0; i<valCount; ++i) {
                double dummyVal = val[i];
              }
            } finally {
              mEntryCoords.ValidationContext=null;
            }            
          }
        }
			    
				validation.Start(am.bkh(-420795434));
        { 
          IList<double> val = EntryDomain;
          if (val!=null) {
            int valCount = val.Count;
            // Domain is optional, but when present it must hold exactly two numbers, t0 and t1.
            if (valCount!=2) {
              validation.ReportIncorrectNumberOfEntries(2,valCount);
            }
            try {
              mEntryDomain.ValidationContext=ValidationContext;
              for (int i=0; i<valCount; ++i) {
                double dummyVal = val[i];
              }
            } finally {
              mEntryDomain.ValidationContext=null;
            }            
          }
        }
			    
				validation.Start(am.bkh(-420786761));
        { 
          // Function may be a single function or an array of them; the array wrapper presents both
          // forms as a list.
          ArrayElement<FunctionElement> val = EntryFunction;
          if (val==null) {
            validation.ReportMissingRequiredEntry();
          }
          if (val!=null) {
            int valCount = val.Count;
            try {
              mEntryFunction.ValidationContext=ValidationContext;
              for (int i=0; i<valCount; ++i) {
                var dummyVal = val[i];
                // Null slots are skipped rather than reported, so a slot that cannot be read as a
                // function goes unchecked here.
                if (dummyVal!=null) {
                  dummyVal.Validate(validation);
                }
              }
            } finally {
              mEntryFunction.ValidationContext=null;
            }
          }
        }
			    
				validation.Start(am.bkh(-420786815));
        { 
          IList<bool> val = EntryExtend;
          if (val!=null) {
            int valCount = val.Count;
            // Extend holds one flag per end of the axis, so exactly two are expected.
            if (valCount!=2) {
              validation.ReportIncorrectNumberOfEntries(2,valCount);
            }
            try {
              mEntryExtend.ValidationContext=ValidationContext;
              for (int i=0; i<valCount; ++i) {
                // Reading each flag with the context set lets the array report entries that are
                // not booleans.
                bool dummyVal = val[i];
              }
            } finally {
              mEntryExtend.ValidationContext=null;
            }
          }
        } 
			} catch (Exception e) {
				validation.ReportException(this,e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		///<summary>An array of four numbers [x0 y0 x1 y1] in the shading’s target coordinate space that specify the starting and ending coordinates of the axis, expressed in the shading’s coordinate system.</summary>
		/// <remarks>An array of four numbers [x0 y0 x1 y1] in the shading’s target coordinate space that specify the starting and ending coordinates of the axis, expressed in the shading’s coordinate system.<para>
		/// Required
		/// </para></remarks>
		/// <exception cref="Exception">the array must contain 4 entries</exception>
		/// <seealso cref="M:EntryShadingType"/>
		/// <seealso cref="M:EntryDomain"/>
		/// <seealso cref="M:EntryFunction"/>
		/// <seealso cref="M:EntryExtend"/>
		/// <seealso cref="T:Type2ShadingElement"/>
		public IList<double> EntryCoords {
			get {
				if (mEntryCoords == null) {
					mEntryCoords=GetAtomicArrayElement<double>(am.bkh(-420786796),false,AtomicTypes.Numbers);
			  }
			  return mEntryCoords;
			}
			set {
			  mEntryCoords=SetAtomicArrayElement<double>(am.bkh(-420786796),AtomicTypes.Numbers,mEntryCoords,value);
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCoords;

		///<summary>An array of two numbers [t0 t1] that specify the limiting values of a parametric variable t.</summary>
		/// <remarks>An array of two numbers [t0 t1] that specify the limiting values of a parametric variable t.<para>
		/// The variable is considered to vary linearly between these two values as the color gradient varies between the starting and ending points of the axis.
		/// Default:  [0.0 1.0].
		/// </para></remarks>
		/// <exception cref="Exception">the array must contain 2 entries</exception>
		/// <seealso cref="M:EntryShadingType"/>
		/// <seealso cref="M:EntryCoords"/>
		/// <seealso cref="M:EntryFunction"/>
		/// <seealso cref="M:EntryExtend"/>
		/// <seealso cref="T:Type2ShadingElement"/>
		public IList<double> EntryDomain {
			get {
				if (mEntryDomain == null) {
					mEntryDomain=GetAtomicArrayElement<double>(am.bkh(-420795434),false,AtomicTypes.Numbers);
			  }
			  return mEntryDomain;
			}
			set {
			  mEntryDomain=SetAtomicArrayElement<double>(am.bkh(-420795434),AtomicTypes.Numbers,mEntryDomain,value);
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;

		///<summary>A 1-in, n-out function or an array of n 1-in, 1-out functions (where n is the number of color components in the shading dictionary’s color space).</summary>
		/// <remarks>A 1-in, n-out function or an array of n 1-in, 1-out functions (where n is the number of color components in the shading dictionary’s color space).<para>
		/// The function(s) are called with values of the parametric variable t in the domain defined by the Domain entry.
		/// Each function’s domain must be a superset of that of the shading dictionary.
		/// When the parametric variable is outside the shading’s Domain it is clamped to the nearest 
		/// domain endpoint - extrapolation never occurs.
		/// </para><para>Required</para></remarks>
		/// <exception cref="Exception">the array must contain 1..n entries</exception>
		/// <seealso cref="M:EntryShadingType"/>
		/// <seealso cref="M:EntryCoords"/>
		/// <seealso cref="M:EntryDomain"/>
		/// <seealso cref="M:EntryExtend"/>
		/// <seealso cref="T:Type2ShadingElement"/>
		public ArrayElement<FunctionElement> EntryFunction {
			get {
				if (mEntryFunction == null) {
					// The autodetect factory chooses each function's concrete type from its
					// dictionary, so entries can be of different function types.
					mEntryFunction=GetArrayElement<FunctionElement>(am.bkh(-420786761),false,true,false,ElementFactories.AutodetectFactory);
			  }
			  return mEntryFunction;
			}
			set {
				mEntryFunction=SetArrayElement<FunctionElement>(am.bkh(-420786761),false,true,false,ElementFactories.AutodetectFactory,value);
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;

		///<summary>An array of two boolean values specifying whether to extend the shading beyond the starting and ending points of the axis, respectively.</summary>
		/// <remarks>An array of two boolean values specifying whether to extend the shading beyond the starting and ending points of the axis, respectively.<para>
		/// Default: [false false].
		/// </para></remarks>
		/// <exception cref="Exception">the array must contain 2 entries</exception>
		/// <seealso cref="M:EntryShadingType"/>
		/// <seealso cref="M:EntryCoords"/>
		/// <seealso cref="M:EntryDomain"/>
		/// <seealso cref="M:EntryFunction"/>
		/// <seealso cref="T:Type2ShadingElement"/>
		public IList<bool> EntryExtend {
			get {
				if (mEntryExtend == null) {
					mEntryExtend=GetAtomicArrayElement<bool>(am.bkh(-420786815),false,AtomicTypes.Booleans);
			  }
			  return mEntryExtend;
			}
			set {
			  mEntryExtend=SetAtomicArrayElement<bool>(am.bkh(-420786815),AtomicTypes.Booleans,mEntryExtend,value);
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<bool> mEntryExtend;

		/// <summary>
		/// Every cached array must be reset here, or reads after the dictionary changes would
		/// return stale wrappers.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryCoords=null;
			mEntryDomain=null;
			mEntryFunction=null;
			mEntryExtend=null;
		}
	}
}
