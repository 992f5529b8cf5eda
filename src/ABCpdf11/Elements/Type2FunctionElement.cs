using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements {
	///<summary>Exponential interpolation function element</summary>
	/// <remarks>Exponential interpolation function element - see PDF Reference Section 3.9.2 Type 2 Functions for details.<para>
	///Based on the <b>FUNCTION</b> 'FunctionType' <b>EXPONENTIAL</b>
	///</para></remarks>
	/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2FunctionElement/string'/>
	///<seealso cref="T:Type2FunctionElement"/>
	public class Type2FunctionElement : FunctionElement {
		///<summary>Initializes a new instance of the <see cref="Type2FunctionElement" /> class</summary>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2FunctionElement/default'/>
		public Type2FunctionElement() {
		}

		///<summary>Initializes a new instance of the <see cref="Type2FunctionElement" /> class</summary>
		///<param name="atom">the atom to create from</param>
		///<param name="host">the host to create from</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2FunctionElement/Atom_IndirectObject'/>
		public Type2FunctionElement(Atom atom,IndirectObject host) : this() {
			// Assign reports failure by returning false rather than throwing, so an atom that
			// cannot back this element surfaces here as an ArgumentException.
			if (!Assign(atom,host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		///<summary>Initializes a new instance of the <see cref="Type2FunctionElement" /> class</summary>
		///<param name="obj">the object to create from</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2FunctionElement/IndirectObject'/>
		public Type2FunctionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		///<summary>Initializes a new instance of the <see cref="Type2FunctionElement" /> class</summary>
		///<param name="relation">the element relation to create from</param>
		///<param name="options">the creation options</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2FunctionElement/Element_CreationOptions'/>
		public Type2FunctionElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			// Only Indirect and Direct change the flag; Default leaves Indirect at whatever the
			// base class sets, so the choice of direct or indirect storage is left to it.
			if (options==CreationOptions.Indirect) {Indirect=true;}
			if (options==CreationOptions.Direct) {Indirect=false;}
			// The new element is created in the relation's host document, not attached to the
			// relation itself.
			Create(relation.Host);
		}

		/// <summary>Clones the element object</summary>
		/// <returns>a copy of the current <see cref="Type2FunctionElement" /></returns>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2FunctionElement/Clone_'/>
		/// <seealso cref='M:Element.Clone()'/>
		public override object Clone() {
			return Clone<Type2FunctionElement>(this,Indirect);
		}

		/// <summary>Get the list of required entries</summary>
		/// <param name="entries">the list to be populated</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2FunctionElement/GetRequiredEntries_List`1'/>
		/// <seealso cref='M:Element.GetRequiredEntries(List&lt; string &gt;)'/>
		internal override void GetRequiredEntries(List<string> entries) {
			// Base entries come first so the list holds the inherited required keys followed by
			// the two this type adds.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {am.bkh(-420793201),am.bkh(-420743424)});
		}

		/// <summary>Get the PDF version associated with a given entry</summary> 
		/// <param name="entry">the entry to check</param>
		/// <returns>the <see cref="PDFVersion" /> required if this entry is used</returns>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2FunctionElement/GetEntryVersion_string'/>
		/// <seealso cref='M:Element.GetEntryVersion(String)'/>
		public override PDFVersion GetEntryVersion(string entry) {
			// A version known to the base class wins; this type's own table is consulted only when
			// the base returns Undetermined.
			PDFVersion version=base.GetEntryVersion(entry);
			if (version!=PDFVersion.Undetermined) {
				return version;
			}
			if (entry==am.bkh(-420793201)) {
				version = PDFVersion.PDF10;
			} else if (entry==am.bkh(-420786778)) {
				version = PDFVersion.PDF10;
			} else if (entry==am.bkh(-420786785)) {
				version = PDFVersion.PDF10;
			} else if (entry==am.bkh(-420743424)) {
				version = PDFVersion.PDF10;
			}    
			// Entries not named here stay Undetermined.
			return version;
		}

		/// <summary>Validates the element</summary> 
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2FunctionElement/Validate_Validation'/>
		public override void Validate(Validation validation) {
			try {
				// When Start refuses this element, the method returns at once, yet the finally
				// block still calls Finish, so Start and Finish stay paired.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				     
				// Set only after the base validation, so the base runs without this context; the
				// finally block clears it even when validation throws.
				ValidationContext = validation;
			    
				validation.Start(am.bkh(-420793201));
        { 
          Nullable<int> val = EntryFunctionType;
          if (!val.HasValue) {
            validation.ReportMissingRequiredEntry();
          }
          // A value is both present and wrong only if it differs from 2; a missing value is
          // reported once, as missing, not also as incorrect.
          if (val.HasValue && val!=2) { // 2 required
            validation.ReportIncorrectEntryValue((val as Nullable<int>).ToString());
          }
        }
				validation.Start(am.bkh(-420786778));
        { 
          // This entry is optional, so a null array is not reported; only the values of an
          // existing array are checked.
          IList<double> val = EntryC0;
          if (val!=null) {
            int valCount = val.Count;
            try {
              // The array reports problems through the context only while it is set; the finally
              // block clears it so later reads outside validation report nothing.
              mEntryC0.ValidationContext=ValidationContext;
              for (int i=0; i<valCount; ++i) {
                // Each element is read only for its side effect: indexing with the context set
                // lets the array report values that are not numbers.
                double dummyVal = val[i];
              }
            } finally {
              mEntryC0.ValidationContext=null;
            }
          }
        }
				validation.Start(am.bkh(-420786785));
        { 
          IList<double> val = EntryC1;
          if (val!=null) {
            int valCount = val.Count;
            try {
              mEntryC1.ValidationContext=ValidationContext;
              for (int i=0; i<valCount; ++i) {
                double dummyVal = val[i];
              }
            } finally {
              mEntryC1.ValidationContext=null;
            }
          }
        }
				validation.Start(am.bkh(-420743424));
        { 
          // The exponent is required, so a missing value is reported, but any real number is
          // accepted here without a range check.
          if (!EntryN.HasValue) {
            validation.ReportMissingRequiredEntry();
          }
        }
			} catch (Exception e) {
				validation.ReportException(this,e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		///<summary>An array of numbers defining the function result when x=0.0.</summary>
		/// <remarks>An array of numbers defining the function result when x=0.0.<para>
		/// Default: { 0.0 }.
		/// </para></remarks>
		/// <seealso cref="M:EntryC1"/>
		/// <seealso cref="M:EntryN"/>
		/// <seealso cref="T:Type2FunctionElement"/>
		public IList<double> EntryC0 {
			get {
				if (mEntryC0 == null) {
					// Read lazily from the dictionary and cached; ClearCache drops the cache so
					// the next read sees the current document.
					mEntryC0=GetAtomicArrayElement<double>(am.bkh(-420786778),false,AtomicTypes.Numbers);
			  }
			  return mEntryC0;
			}
			set {
			  // The setter writes through to the dictionary and replaces the cache with what the
			  // set call returns.
			  mEntryC0=SetAtomicArrayElement<double>(am.bkh(-420786778),AtomicTypes.Numbers,mEntryC0,value);
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC0;

		///<summary>An array of numbers defining the function result when x=1.0.</summary>
		/// <remarks>An array of numbers defining the function result when x=1.0.<para>
		/// Default: { 1.0 }.
		/// </para></remarks>
		/// <seealso cref="M:EntryC0"/>
		/// <seealso cref="M:EntryN"/>
		/// <seealso cref="T:Type2FunctionElement"/>
		public IList<double> EntryC1 {
			get {
				if (mEntryC1 == null) {
					mEntryC1=GetAtomicArrayElement<double>(am.bkh(-420786785),false,AtomicTypes.Numbers);
			  }
			  return mEntryC1;
			}
			set {
			  mEntryC1=SetAtomicArrayElement<double>(am.bkh(-420786785),AtomicTypes.Numbers,mEntryC1,value);
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC1;

		///<summary>The interpolation exponent. 
		/// </summary>
		/// <remarks>The interpolation exponent.<para>
		/// Each value returned by the function F(x) is computed as follows:
		/// F(x) = C0 + x^N × (C1 - C0)
		/// </para></remarks>
		/// <exception cref="Exception">the number must be a real</exception>
		/// <seealso cref="M:EntryC0"/>
		/// <seealso cref="M:EntryC1"/>
		/// <seealso cref="T:Type2FunctionElement"/>
		public double? EntryN {
			get {
				// Not cached, unlike the arrays: every read and write goes straight to the
				// dictionary.
				return GetReal(am.bkh(-420743424));
			}
			set {
				SetReal(am.bkh(-420743424),value);
			}
		}

		/// <summary>
		/// Every cached wrapper field must be reset here; a field added without a matching reset
		/// would keep serving stale data after the dictionary changes.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryC0=null;
			mEntryC1=null;
		}
	}
}
