using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements {
	///<summary>Type 2 (shading) pattern element</summary>
	/// <remarks>Type 2 (shading) pattern element - see PDF Reference Section 4.6.2 Shading Patterns for details.<para>
	///Based on the <b>PATTERN</b> 'PatternType' <b>SHADING</b>
	///</para></remarks>
	/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2PatternElement/string'/>
	///<seealso cref="T:Type2PatternElement"/>
	public class Type2PatternElement : PatternElement {
		///<summary>Initializes a new instance of the <see cref="Type2PatternElement" /> class</summary>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2PatternElement/default'/>
		public Type2PatternElement() {
		}

		///<summary>Initializes a new instance of the <see cref="Type2PatternElement" /> class</summary>
		///<param name="atom">the atom to create from</param>
		///<param name="host">the host to create from</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2PatternElement/Atom_IndirectObject'/>
		public Type2PatternElement(Atom atom,IndirectObject host) : this() {
			// Assign signals failure with false, which is turned into an ArgumentException here.
			if (!Assign(atom,host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		///<summary>Initializes a new instance of the <see cref="Type2PatternElement" /> class</summary>
		///<param name="obj">the object to create from</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2PatternElement/IndirectObject'/>
		public Type2PatternElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		///<summary>Initializes a new instance of the <see cref="Type2PatternElement" /> class</summary>
		///<param name="relation">the element relation to create from</param>
		///<param name="options">the creation options</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2PatternElement/Element_CreationOptions'/>
		public Type2PatternElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			// Default changes neither setting, so the base class decides whether the pattern is
			// stored directly or indirectly.
			if (options==CreationOptions.Indirect) {Indirect=true;}
			if (options==CreationOptions.Direct) {Indirect=false;}
			Create(relation.Host);
		}

		/// <summary>Clones the element object</summary>
		/// <returns>a copy of the current <see cref="Type2PatternElement" /></returns>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2PatternElement/Clone_'/>
		/// <seealso cref='M:Element.Clone()'/>
		public override object Clone() {
			return Clone<Type2PatternElement>(this,Indirect);
		}

		/// <summary>Get the list of required entries</summary>
		/// <param name="entries">the list to be populated</param>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2PatternElement/GetRequiredEntries_List`1'/>
		/// <seealso cref='M:Element.GetRequiredEntries(List&lt; string &gt;)'/>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Two keys are required on top of the base list: the pattern type and the shading.
			entries.AddRange(new string[] {am.bkh(-420793102),am.bkh(-420759591)});
		}

		/// <summary>Get the PDF version associated with a given entry</summary> 
		/// <param name="entry">the entry to check</param>
		/// <returns>the <see cref="PDFVersion" /> required if this entry is used</returns>
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2PatternElement/GetEntryVersion_string'/>
		/// <seealso cref='M:Element.GetEntryVersion(String)'/>
		public override PDFVersion GetEntryVersion(string entry) {
			// The base class takes precedence; only entries it leaves Undetermined are looked up
			// below.
			PDFVersion version=base.GetEntryVersion(entry);
			if (version!=PDFVersion.Undetermined) {
				return version;
			}
			if (entry==am.bkh(-420793102)) {
				version = PDFVersion.PDF10;
			} else if (entry==am.bkh(-420759591)) {
				version = PDFVersion.PDF10;
			} else if (entry==am.bkh(-420760978)) {
				version = PDFVersion.PDF10;
			} else if (entry==am.bkh(-420759560)) {
				version = PDFVersion.PDF10;
			}    
			return version;
		}

		/// <summary>Validates the element</summary> 
		/// <include file='../AdditionalInclude.xml' path='WebAlvetor/AdditionalInclude/Classes/Type2PatternElement/Validate_Validation'/>
		public override void Validate(Validation validation) {
			try {
				// Returning early still runs the finally block, so Finish is called for every
				// Start.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				     
				ValidationContext = validation;
			    
				validation.Start(am.bkh(-420793102));
        { 
          Nullable<int> val = EntryPatternType;
          if (!val.HasValue) {
            validation.ReportMissingRequiredEntry();
          }
          // Missing and wrong are reported separately: a missing value never also counts as an
          // incorrect one.
          if (val.HasValue && val!=2) { // 2 required
            validation.ReportIncorrectEntryValue((val as Nullable<int>).ToString());
          }
        }
			    
				validation.Start(am.bkh(-420759591));
        { 
          // The shading is required; when present it is validated recursively with the same
          // validation object.
          ShadingElement val = EntryShading;
          if (val==null) {
            validation.ReportMissingRequiredEntry();
          }
          if (val!=null) {
            val.Validate(validation);
          }
        }
			    
				validation.Start(am.bkh(-420760978));
        { 
          IList<double> val = EntryMatrix;
          if (val!=null) {
            int valCount = val.Count;
            // A pattern matrix needs exactly six numbers; the count is reported, but all existing
            // elements are still read and checked.
            if (valCount!=6) {
              validation.ReportIncorrectNumberOfEntries(6,valCount);
            }
            try {
              mEntryMatrix.ValidationContext=ValidationContext;
              for (int i=0; i<valCount; ++i) {
                // Indexing with the context set lets the array report non-numeric values; the
                // value itself is discarded.
                double dummyVal = val[i];
              }
            } finally {
              mEntryMatrix.ValidationContext=null;
            }
          }
        }
			    
				validation.Start(am.bkh(-420759560));
        { 
          // Optional, so its absence is not reported; a present graphics state is validated in
          // turn.
          GraphicsStateParameterElement val = EntryExtGState;
          if (val!=null) {
            val.Validate(validation);
          }
        } 
			} catch (Exception e) {
				validation.ReportException(this,e);
			} finally {
				// Cleared before Finish so no context outlives this validation pass, even after an
				// exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		///<summary>The PatternType.<para>Always 2</para></summary>
		/// <remarks>The PatternType<para>
		/// Always 2
		/// </para></remarks>
		/// <exception cref="Exception">the number must be an integer</exception>
		/// <seealso cref="M:EntryShading"/>
		/// <seealso cref="M:EntryMatrix"/>
		/// <seealso cref="M:EntryExtGState"/>
		/// <seealso cref="T:Type2PatternElement"/>
		public Nullable<int> EntryPatternType {
			get {
				return GetNum(am.bkh(-420793102));
			}
			set {
				SetNum(am.bkh(-420793102),value);
			}
		}

		///<summary>A shading object defining the shading pattern’s gradient fill</summary>
		/// <exception cref="Exception">the element must be a shading element</exception>
		/// <seealso cref="M:EntryPatternType"/>
		/// <seealso cref="M:EntryMatrix"/>
		/// <seealso cref="M:EntryExtGState"/>
		/// <seealso cref="T:Type2PatternElement"/>
		public ShadingElement EntryShading {
			get {
				if (mEntryShading == null) {
					// The autodetect factory picks the concrete shading wrapper from the
					// dictionary contents, so the cached object may be any ShadingElement subtype.
					mEntryShading=GetElement<ShadingElement>(am.bkh(-420759591),false,ElementFactories.AutodetectFactory);
			  }
			  return mEntryShading;
			}
			set {
				mEntryShading=SetElement<ShadingElement>(am.bkh(-420759591),false,ElementFactories.AutodetectFactory,value);
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ShadingElement mEntryShading;

		///<summary>The pattern matrix may be specified as an Matrix entry in the pattern dictionary</summary>
		/// <exception cref="Exception">the array must contain 6 entries</exception>
		/// <seealso cref="M:EntryPatternType"/>
		/// <seealso cref="M:EntryShading"/>
		/// <seealso cref="M:EntryExtGState"/>
		/// <seealso cref="T:Type2PatternElement"/>
		public IList<double> EntryMatrix {
			get {
				if (mEntryMatrix == null) {
					mEntryMatrix=GetAtomicArrayElement<double>(am.bkh(-420760978),false,AtomicTypes.Numbers);
			  }
			  return mEntryMatrix;
			}
			set {
			  mEntryMatrix=SetAtomicArrayElement<double>(am.bkh(-420760978),AtomicTypes.Numbers,mEntryMatrix,value);
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;

		///<summary>A graphics state parameter dictionary containing graphics state parameters to be put into effect temporarily while the shading pattern is painted</summary>
		/// <exception cref="Exception">the element must be a graphics state parameter element</exception>
		/// <seealso cref="M:EntryPatternType"/>
		/// <seealso cref="M:EntryShading"/>
		/// <seealso cref="M:EntryMatrix"/>
		/// <seealso cref="T:Type2PatternElement"/>
		public GraphicsStateParameterElement EntryExtGState {
			get {
				if (mEntryExtGState == null) {
					// No factory is passed here, unlike the shading entry, so the element is built
					// as the declared type.
					mEntryExtGState=GetElement<GraphicsStateParameterElement>(am.bkh(-420759560),false,null);
			  }
			  return mEntryExtGState;
			}
			set {
				mEntryExtGState=SetElement<GraphicsStateParameterElement>(am.bkh(-420759560),false,null,value);
			}
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected GraphicsStateParameterElement mEntryExtGState;

		/// <summary>
		/// All three cached wrappers must be reset together, or the stale ones would keep showing
		/// the old dictionary values.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryShading=null;
			mEntryMatrix=null;
			mEntryExtGState=null;
		}
	}
}
