/*
 * Wraps an FDF field dictionary so that its entries can be read and written as typed elements. The
 * constructors either bind to an existing atom or create a new dictionary, and they reject any
 * atom that is not a dictionary. Most object-valued entries build their wrapper on the first read
 * and keep it in a protected field. Their setters write the dictionary and store the wrapper they
 * get back, and ClearCache empties all of these fields. Validate checks the entries in a fixed
 * order and recurses into child elements, while GetEntryVersion and GetRequiredEntries report key
 * versions and the required keys.
 */
using System;
using System.Text;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	#region FDF Form Field
	public class FDFFieldElement : Element
	{
		#region Entries

		/// <summary>
		/// Each cache field stays null until its getter first finds the entry, and it goes back to
		/// null in ClearCache; T and the flag numbers have no cache field.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryKids;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryV;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AppearanceElement mEntryAP;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AppearanceElement mEntryAPRef;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected IconFitElement mEntryIF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryOpt;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormFieldAdditionalActionsElement mEntryAA;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryRV;

		#endregion

		/// <summary>
		/// Leaves the element unbound until Assign or Create is called.
		/// </summary>
		public FDFFieldElement()
		{}

		/// <summary>
		/// Assign returns false for an atom that is not a dictionary, and the constructor turns
		/// that into an ArgumentException with a localized message.
		/// </summary>
		public FDFFieldElement( Atom atom, IndirectObject host ) : this()
		{
			if( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf14.Localize.GetString( "ArgumentWrongDictType" ) );
		}

		public FDFFieldElement( IndirectObject obj ) : this()
		{
			if( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf14.Localize.GetString( "ArgumentWrongDictType" ) );
		}

		/// <summary>
		/// Creates a new dictionary in the host of the relation. Only Indirect or Direct changes
		/// the Indirect flag; Default keeps the flag's current value.
		/// </summary>
		public FDFFieldElement( Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if( options == CreationOptions.Indirect)Indirect=true;
			if( options == CreationOptions.Direct)Indirect=false;
			Create(relation.Host);
		}

		/// <summary>
		/// The base assignment must succeed first, and then the atom must be a dictionary, so an
		/// array or name atom is refused.
		/// </summary>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		/// <summary>
		/// The clone keeps this element's Indirect setting.
		/// </summary>
		public override object Clone()
		{
			return Clone<FDFFieldElement>( this, this.Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// Validate reports T when it is absent, so this list has to stay in step
			// with those checks.
			entries.AddRange( new string[]{ "T" } );
		}

		/// <summary>
		/// The base class answers first for keys it knows. The FDF table is used only when the base
		/// returns Undefined, so APRef gives PDF13 and an unknown key falls through as Undefined.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{	
			PDFVersion version = base.GetEntryVersion(entry);

			if(version != PDFVersion.Undefined) return version;

			switch( entry )
			{
				case "Kids": return PDFVersion.PDF10;
				case "T": return PDFVersion.PDF10;
				case "V": return PDFVersion.PDF10;
				case "Ff": return PDFVersion.PDF10;
				case "SetFf": return PDFVersion.PDF10;
				case "ClrFf": return PDFVersion.PDF10;
				case "F": return PDFVersion.PDF10;
				case "SetF": return PDFVersion.PDF10;
				case "ClrF": return PDFVersion.PDF10;
				case "AP": return PDFVersion.PDF10;
				case "APRef": return PDFVersion.PDF13;
				case "IF": return PDFVersion.PDF13;
				case "Opt": return PDFVersion.PDF10;
				case "A": return PDFVersion.PDF10;
				case "AA": return PDFVersion.PDF10;
				case "RV": return PDFVersion.PDF15;
				default: return version;
			}
		}

		/// <summary>
		/// Each key is announced with validation.Start before its value is checked. If Start(this)
		/// returns false the method returns at once, but the finally block still calls Finish.
		/// Exceptions are reported to validation instead of propagating.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate (validation);
				ValidationContext = validation;
				validation.Start("Kids");{
					ArrayElement<FieldElement> kids = EntryKids;
					if(kids!=null){
						int c = kids.Count;
						try
						{
							// The getter has just filled mEntryKids, so the array can carry the
							// context while its items validate; finally clears it even when an
							// item throws.
							mEntryKids.ValidationContext = ValidationContext;
							for(int i=0;i<c;i++){
								FieldElement kid = kids[i];
								if(kid!=null)kid.Validate(validation);
							}
						}
						finally
						{
							mEntryKids.ValidationContext = null;
						}
					}
				}
				validation.Start("T");{
					if(EntryT == null)
						validation.ReportMissingRequiredEntry();
				}
				validation.Start("V");{
					Element v = EntryV;
					if(v!=null && v.Atom is NameAtom){ string text = ((NameAtom)v.Atom).Text; }
					if(v!=null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition()==typeof(AtomicArrayElement<>)){ IList<string> values = (IList<string>)v; if(values!=null){ int count=values.Count; for(int i=0;i<count;i++){ string value = values[i]; } } }
					if(v!=null && v!=null)v.Validate(validation);
				}
				validation.Start("Ff");{
					// The flag entries are only read here, so a failure while reading them ends up
					// in the catch block.
					_ = EntryFf;
				}
				validation.Start("SetFf");{
					_ = EntrySetFf;
				}
				validation.Start("ClrFf");{
					_ = EntryClrFf;
				}
				validation.Start("F");{
					_ = EntryF;
				}
				validation.Start("SetF");{
					_ = EntrySetF;
				}
				validation.Start("ClrF");{
					_ = EntryClrF;
				}
				validation.Start("AP");{
					AppearanceElement appearance = EntryAP;
					if(appearance!=null)appearance.Validate(validation);
				}
				validation.Start("APRef");{
					AppearanceElement appearanceRef = EntryAPRef;
					if(appearanceRef!=null)appearanceRef.Validate(validation);
				}
				validation.Start("IF");{
					IconFitElement iconFit = EntryIF;
					if(iconFit!=null)iconFit.Validate(validation);
				}
				validation.Start("Opt");{
					ArrayElement<Element> opt = EntryOpt;
					// A missing Opt is allowed, and an empty array passes.
					if(opt!=null){
						int c = opt.Count;
						try
						{
							mEntryOpt.ValidationContext = ValidationContext;
							for(int i=0;i<c;i++){
								Element x = opt[i];
								if(x!=null)x.Validate(validation);
							}
						}
						finally
						{
							mEntryOpt.ValidationContext = null;
						}
					}
				}
				validation.Start("A");{
					ActionElement action = EntryA;
					if(action!=null)action.Validate(validation);
				}
				validation.Start("AA");{
					FormFieldAdditionalActionsElement additionalActions = EntryAA;
					if(additionalActions!=null)additionalActions.Validate(validation);
				}
				validation.Start("RV");{
					Element rv = EntryRV;
					if(rv!=null && rv.Atom is StringAtom){ string text = ((StringAtom)rv.Atom).Text; }
					if(rv!=null && rv!=null)rv.Validate(validation);
				}
			}
			catch( Exception e )
			{
				// The finally block still runs after this return, so the context is cleared and
				// Finish is called.
				validation.ReportException( this, e );
				return;
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Kids

		/// <summary>
		/// Cached after the first read; FieldElementFromAtom wraps each item of the array as a
		/// FieldElement.
		/// </summary>
		public ArrayElement<FieldElement> EntryKids{
			get{
				if(mEntryKids==null)
					mEntryKids = GetArrayElement<FieldElement>("Kids",true,false,false,ElementFactories.FieldElementFromAtom);
				return mEntryKids;				
			}
			set{
				mEntryKids = SetArrayElement("Kids",true,false,false,ElementFactories.FieldElementFromAtom,value);
			}
		}

		#endregion

		#region T

		/// <summary>
		/// Read and written straight through the dictionary on every access, with no cache.
		/// </summary>
		public string EntryT{
			get{return GetString("T");}
			set{SetString("T",value);}
		}

		#endregion

		#region V

		/// <summary>
		/// The wrapper type for V depends on what the resolved atom holds. For example, V = (Yes)
		/// becomes an AtomicArrayElement&lt;string&gt;, and a dictionary that has a SigFlags, Std
		/// or AcroForm key becomes a SignatureElement. Any other non-null value is treated as a
		/// stream.
		/// </summary>
		public Element EntryV{
			get{
				if(mEntryV==null){
					Atom atom = DictAtom["V"];
					// Resolve follows an indirect reference, so the type tests see the target
					// object; the name case still wraps the original atom.
					Atom res = Host.Resolve(atom);
					if(res!=null){
						if( res is NameAtom ) mEntryV = new Element( atom, Host );
						else if( res is ArrayAtom || res is StringAtom ) mEntryV = GetAtomicArrayElement<string>( "V", true, AtomicTypes.Strings );
						else if( res is NullAtom ) mEntryV = null;
						else if( res is DictAtom && (((DictAtom)res)["SigFlags"]!=null || ((DictAtom)res)["Std"]!=null || ((DictAtom)res)["AcroForm"]!=null) ) mEntryV = GetElement<SignatureElement>( "V" );
						else mEntryV = GetElement<StreamElement>( "V" );
					}
				}
				// An absent V or a PDF null leaves mEntryV null, so the lookup is repeated on
				// every read.
				return mEntryV;				
			}
			// The setter chooses the same kinds as the getter. The name test comes first, a string
			// array goes through SetAtomicArrayElement, and null removes the entry.
			set{
				if(value!=null && value.Atom is NameAtom) mEntryV = SetElement<Element>( "V", false, ElementFactories.AutodetectFactory, value );
				else if(value is AtomicArrayElement<string>) mEntryV = SetAtomicArrayElement<string>( "V", AtomicTypes.Strings, value as AtomicArrayElement<string>, (IList<string>)value );
				else if(value!=null && value.Atom is NullAtom) mEntryV = SetElement<Element>( "V", false, null, value );
				else if(value is SignatureElement) mEntryV = SetElement( "V", false, null, value as SignatureElement );
				else if(value is StreamElement) mEntryV = SetElement( "V", false, null, value as StreamElement );
				else if(value!=null) mEntryV = SetElement<Element>( "V", false, ElementFactories.AutodetectFactory, value );
				else mEntryV = SetElement<Element>( "V", false, null, (Element)null );
			}
		}

		#endregion

		#region Ff, SetFf, ClrFf, F, SetF, ClrF

		/// <summary>
		/// These six flag numbers are uncached and use GetNum and SetNum directly on the
		/// dictionary.
		/// </summary>
		public int? EntryFf{
			get{return GetNum("Ff");}
			set{SetNum("Ff",value);}
		}
		public int? EntrySetFf{
			get{return GetNum("SetFf");}
			set{SetNum("SetFf",value);}
		}
		public int? EntryClrFf{
			get{return GetNum("ClrFf");}
			set{SetNum("ClrFf",value);}
		}
		public int? EntryF{
			get{return GetNum("F");}
			set{SetNum("F",value);}
		}
		public int? EntrySetF{
			get{return GetNum("SetF");}
			set{SetNum("SetF",value);}
		}
		public int? EntryClrF{
			get{return GetNum("ClrF");}
			set{SetNum("ClrF",value);}
		}

		#endregion

		#region AP

		/// <summary>
		/// AP and APRef both wrap an appearance dictionary and are cached separately.
		/// </summary>
		public AppearanceElement EntryAP{
			get{
				if(mEntryAP==null)
					mEntryAP = GetElement<AppearanceElement>("AP");
				return mEntryAP;				
			}
			set{
				mEntryAP = SetElement( "AP", false, null, value );
			}
		}

		#endregion

		#region APRef

		public AppearanceElement EntryAPRef{
			get{
				if(mEntryAPRef==null)
					mEntryAPRef = GetElement<AppearanceElement>("APRef");
				return mEntryAPRef;				
			}
			set{
				mEntryAPRef = SetElement( "APRef", false, null, value );
			}
		}

		#endregion

		#region IF

		public IconFitElement EntryIF{
			get{
				if(mEntryIF==null)
					mEntryIF = GetElement<IconFitElement>("IF");
				return mEntryIF;				
			}
			set{
				mEntryIF = SetElement( "IF", false, null, value );
			}
		}


		#endregion

		#region Opt

		/// <summary>
		/// AutodetectFactory picks the element type for each Opt item, so the items can be strings,
		/// arrays or other objects.
		/// </summary>
		public ArrayElement<Element> EntryOpt{
			get{
				if(mEntryOpt==null)
					mEntryOpt = GetArrayElement<Element>("Opt",false,false,false,ElementFactories.AutodetectFactory);
				return mEntryOpt;				
			}
			set{
				mEntryOpt = SetArrayElement("Opt",false,false,false,ElementFactories.AutodetectFactory,value);
			}
		}

		#endregion

		#region A

		/// <summary>
		/// The action is cached after the first read, and AutodetectFactory chooses the concrete
		/// ActionElement subtype.
		/// </summary>
		public ActionElement EntryA{
			get{
				if(mEntryA==null)
					mEntryA = GetElement<ActionElement>("A",false,ElementFactories.AutodetectFactory);
				return mEntryA;				
			}
			set{
				mEntryA = SetElement<ActionElement>("A",false,ElementFactories.AutodetectFactory,value);
			}
		}

		#endregion

		#region AA

		public FormFieldAdditionalActionsElement EntryAA{
			get{
				if(mEntryAA==null)
					mEntryAA = GetElement<FormFieldAdditionalActionsElement>("AA");
				return mEntryAA;				
			}
			set{
				mEntryAA = SetElement<FormFieldAdditionalActionsElement>("AA",false,null,value);
			}
		}

		#endregion

		#region RV

		/// <summary>
		/// RV is either an inline string, wrapped over its unresolved atom, or else a
		/// TextStreamElement.
		/// </summary>
		public Element EntryRV{
			get{
				if(mEntryRV==null){
					Atom atom = DictAtom["RV"];
					Atom res = Host.Resolve(atom);
					if(res!=null){
						if( res is StringAtom ) mEntryRV = new Element( atom, Host );
						else mEntryRV = GetElement<TextStreamElement>( "RV",true );
					}
				}
				return mEntryRV;				
			}
			// A string value is stored with false as the second argument, while a stream or other
			// element is stored with true; null removes RV.
			set{
				if(value!=null && value.Atom is StringAtom) mEntryRV = SetElement<Element>( "RV", false, ElementFactories.AutodetectFactory, value );
				else if(value is TextStreamElement) mEntryRV = SetElement<TextStreamElement>( "RV", true, null, value as TextStreamElement );
				else if(value!=null) mEntryRV = SetElement<Element>( "RV", true, ElementFactories.AutodetectFactory, value );
				else mEntryRV = SetElement<Element>("RV",false,null,(Element)null);
			}
		}

		#endregion


		/// <summary>
		/// Call this after the dictionary changes underneath the element, so that the next getter
		/// rebuilds its wrapper from the current entries instead of returning a stale cached one.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache ();
			mEntryKids=null;
			mEntryV=null;
			mEntryAP=null;
			mEntryAPRef=null;
			mEntryIF=null;
			mEntryOpt=null;
			mEntryA=null;
			mEntryAA=null;
			mEntryRV=null;
		}
	}
	#endregion
}
