using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
/// FieldElement Class.
/// Entries:
/// FT		(Name)			Required in terminal, Inheritable
/// Parent	(R)				Must be indirect
/// Kids	(Array)			
/// T		(text string)	
/// TU		(text string)
/// TM		(text string)
/// Ff		(integer),		Default 0, Inheritable
/// V		(any),			Inheritable
/// DV		(any),			Inheritable
/// AA		(dict)
/// DA		(string)
/// Q		(integer)
/// DS		(text string)
/// RV		(text stream)
/// Opt		(array)
/// MaxLen	(integer)
/// </summary>
public class FieldElement:Element
{
	/// <summary>Default constructor.</summary>
	public FieldElement():base()
	{
		// New fields default to indirect, so a field can be named as another field's Parent or
		// appear in its Kids.
		this.Indirect = true;
	}	

	/// <summary>Special constructor.</summary>
	/// <param name="atom">Underlying atom.</param>
	/// <param name="host">Owning object container.</param>
	/// <exception cref="System.ArgumentException">Thrown if the underlying atom is the wrong type.</exception>
	public FieldElement(Atom atom,IndirectObject host):this()
	{
		// An atom that is not a dictionary is rejected here and not later, so a FieldElement
		// always wraps a DictAtom.
		if(!Assign(atom,host)) throw new System.ArgumentException(PDFException.Localize("AtomWrongType"));
	}
	/// <summary>Special constructor.</summary>
	/// <param name="obj">Underlying indirect object.</param>
	/// <exception cref="System.ArgumentException">Thrown if the underlying atom is the wrong type.</exception>
	public FieldElement(IndirectObject obj):this()
	{
		if(!Assign(obj)) throw new System.ArgumentException(PDFException.Localize("AtomWrongType"));
	}
	/// <summary>Special constructor.</summary>
	/// <param name="relation">Related object.</param>
	/// <param name="options">Direct or Indirect.</param>
	public FieldElement(Element relation,CreationOptions options=CreationOptions.Default):this()
	{
		// With Default neither branch runs, so the indirect setting from the default constructor
		// stays.
		if(options==CreationOptions.Indirect) Indirect=true;
		if(options==CreationOptions.Direct) Indirect=false;
		Create(relation.Host);
	}

	/// <inheritdoc/>
	public override bool Assign(Atom atom,IndirectObject host)
	{
		// Base assignment must succeed first; a field is only accepted when its atom is a
		// dictionary.
		return base.Assign(atom,host)&&Atom is DictAtom;
	}

	/// <inheritdoc/>
	public override System.Object Clone()
	{
		return Element.Clone<FieldElement>(this,Indirect);
	}

	internal override void GetRequiredEntries(List<String> entries)
	{
		base.GetRequiredEntries(entries);
		// These are added on top of whatever the base class requires.
		entries.AddRange(new String[]{"FT","Parent","Kids","DA"});
	}

	/// <inheritdoc/>
	public override PDFVersion GetEntryVersion(String entry)
	{
		// A version known to the base class wins over the table below.
		PDFVersion v=base.GetEntryVersion(entry);
		if(v!=PDFVersion.Anything) return v;
		// A field merged with its widget annotation shares one dictionary, so annotation entries
		// are resolved through the widget before the field table.
		WidgetAnnotationElement wa=WidgetAnnotationElement;
		if(wa!=null)
		{
			v=wa.GetEntryVersion(entry);
			if(v!=PDFVersion.Anything) return v;
		}
		switch(entry)
		{
			case "FT":		return PDFVersion.PDF10;
			case "Parent":	return PDFVersion.PDF10;
			case "Kids":	return PDFVersion.PDF10;
			case "T":		return PDFVersion.PDF10;
			case "TU":		return PDFVersion.PDF13;
			case "TM":		return PDFVersion.PDF13;
			case "Ff":		return PDFVersion.PDF10;
			case "V":		return PDFVersion.PDF10;
			case "DV":		return PDFVersion.PDF10;
			case "AA":		return PDFVersion.PDF12;
			case "DA":		return PDFVersion.PDF10;
			case "Q":		return PDFVersion.PDF10;
			case "DS":		return PDFVersion.PDF15;
			case "RV":		return PDFVersion.PDF15;
			case "Opt":		return PDFVersion.PDF14;
			case "MaxLen":	return PDFVersion.PDF10;
		}
		// An entry in none of the tables returns Anything.
		return v;
	}

	/// <inheritdoc/>
	public override void Validate(Validation validation)
	{
		try
		{
			// If Start declines this element, nothing is checked and the finally block still calls
			// Finish.
			if(!validation.Start(this)) return;
			base.Validate(validation);

			// The context is set only for the duration of this call and is cleared in the finally
			// block, even when a check throws.
			ValidationContext=validation;
			
			/*** Widget Annotation Entries ***/
			WidgetAnnotationElement wa=WidgetAnnotationElement;
			if(wa!=null)
			{
				wa.Validate(validation);
			}

			validation.Start("FT");
			String ft=EntryFT;
			// Check it's one of the valid enums
			switch(ft)
			{
				// A missing FT is accepted because it may be inherited; any other name outside the
				// four field types is reported.
				default: validation.ReportIncorrectEntryValue(ft); break;
				case FieldType.Button:		break;
				case FieldType.Text:		break;
				case FieldType.Choice:		break;
				case FieldType.Signature:	break;
				case null:					break;
			}

			validation.Start("Parent");
			FieldElement fe=EntryParent;
			if(fe!=null)
			{
				// Validation recurses up through the parent chain.
				fe.Validate(validation);
			}

			validation.Start("Kids");
			ArrayElement<FieldElement> kids=EntryKids;
			if(kids!=null)
			{
				Int32 n=kids.Count;
				try
				{
					// The kids array shares the context only while its items are read, and the
					// finally block resets it even if a kid throws.
					mEntryKids.ValidationContext=ValidationContext;
					for(Int32 i=0;i<n;++i)
					{
						FieldElement fe2=kids[i];
						if(fe2!=null)
						{
							fe2.Validate(validation);
						}
					}
				}
				finally
				{
					mEntryKids.ValidationContext=null;
				}
			}
			
			validation.Start("T");
			// Reading the entry is enough for the accessor to report a wrongly typed value through
			// the current context.
			_=EntryT;
			
			validation.Start("TU");
			_=EntryTU;
			
			validation.Start("TM");
			_=EntryTM;

			validation.Start("Ff");
			_=EntryFf;

			validation.Start("V");
			Element ev=EntryV;
			if(ev!=null&&ev.Atom is NameAtom)
			{
				String enumValue=((NameAtom)ev.Atom).Text;
			}
			// Array and string values are both read as an AtomicArrayElement of strings, so this
			// check covers either form of V.
			if(ev!=null&&ev.GetType().IsGenericType&&ev.GetType().GetGenericTypeDefinition()==typeof(AtomicArrayElement<>))
			{
				IList<String> arr=ev as IList<String>;
				if(arr!=null)
				{
					Int32 n=arr.Count;
					for(Int32 i=0;i<n;++i)
					{
						String enumValue=arr[i];
					}
				}
			}
			if(ev!=null)
			{
				ev.Validate(validation);
			}
			
			validation.Start("DV");
			Element eDV=EntryDV;
			if(eDV!=null&&eDV.Atom is NameAtom)
			{
				String enumValue=((NameAtom)eDV.Atom).Text;
			}
			if(eDV!=null && eDV.GetType().IsGenericType&&eDV.GetType().GetGenericTypeDefinition()==typeof(AtomicArrayElement<>))
			{
				IList<String> arr=eDV as IList<String>;
				if(arr!=null)
				{
					Int32 n=arr.Count;
					for(Int32 i=0;i<n;++i)
					{
						String enumValue=arr[i];
					}
				}
			}
			if(eDV!=null)
			{
				eDV.Validate(validation);
			}
			
			validation.Start("AA");
			FormFieldAdditionalActionsElement aa=EntryAA;
			if(aa!=null)
			{
				aa.Validate(validation);
			}

			validation.Start("DA");
			_=EntryDA;
			
			validation.Start("Q");
			Int32? q=EntryQ;
			// A null Q compares false in both tests, so an absent entry is never reported; only
			// values outside 0 to 2 are.
			if(q<0) validation.ReportIncorrectEntryValue(q.ToString());
			if(q>2) validation.ReportIncorrectEntryValue(q.ToString());

			validation.Start("DS");
			_=EntryDS;
			
			validation.Start("RV");
			Element derv=EntryRV;
			if(derv!=null&&derv.Atom is StringAtom)
			{
				String str=((StringAtom)derv.Atom).Text;
			}
			if(derv!=null)
			{
				derv.Validate(validation);
			}

			validation.Start("Opt");			
			ArrayElement<Element> opt=EntryOpt;
			if(opt!=null)
			{
				Int32 n=opt.Count;
				try
				{
					mEntryOpt.ValidationContext=ValidationContext;
					for(Int32 i=0;i<n;++i)
					{
						Element e=opt[i];
						if(e!=null)
						{
							e.Validate(validation);
						}
					}
				}
				finally
				{
					mEntryOpt.ValidationContext=null;
				}
			}

			validation.Start("MaxLen");
			Int32? maxlen=EntryMaxLen;
		}
		catch(Exception e)
		{
			// Any exception is reported against this element instead of escaping, so one bad field
			// does not stop validation of the rest.
			validation.ReportException(this,e);
		}
		finally
		{
			ValidationContext=null;
			validation.Finish(this);
		}
	}

	/// <summary>WidgetAnnotation element for this field element if one exists.</summary>
	public WidgetAnnotationElement WidgetAnnotationElement
	{
		get { return GetWidgetElement(); }
	}
	/// <summary>FT (Required in terminal, Inheritable) (Name) - The type of field that this dictionary represents. For types and entries see ISO spec.</summary>
	/// <see cref="FieldType"/>
	public String EntryFT
	{
		get
		{
			return GetName("FT");
		}
		set
		{
			SetName("FT",value);
		}
	}
	/// <summary>Parent (Required in terminal, Indirect, Inheritable) (R) - The field that is the immediate parent of this one, which will be null if this field is a root.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected FieldElement mEntryParent;
	/// <summary>Parent (Required in terminal, Indirect, Inheritable) (R) - The field that is the immediate parent of this one, which will be null if this field is a root.</summary>
	public FieldElement EntryParent
	{
		get
		{
			// The parent is resolved once and cached until ClearCache is called.
			if(mEntryParent==null) mEntryParent=GetElement<FieldElement>("Parent",false,ElementFactories.FieldElementFromAtom);
			return mEntryParent;
		}
		set
		{
			mEntryParent=SetElement<FieldElement>("Parent",false,ElementFactories.FieldElementFromAtom,value);
		}
	}
	/// <summary>Kids (Array) - An array of kids.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<FieldElement> mEntryKids;
	/// <summary>Kids (Array) - An array of kids.</summary>
	public ArrayElement<FieldElement> EntryKids
	{
		get
		{
			// Kid elements come from the field factory, so every item reads as a FieldElement.
			if(mEntryKids==null) mEntryKids=GetArrayElement<FieldElement>("Kids",true,false,false,ElementFactories.FieldElementFromAtom);
			return mEntryKids;
		}
		set
		{
			mEntryKids=SetArrayElement<FieldElement>("Kids",true,false,false,ElementFactories.FieldElementFromAtom,value);
		}
	}	
	/// <summary>T - (text string).</summary>
	public String EntryT
	{
		get
		{
			return GetString("T");
		}
		set
		{
			SetString("T",value);
		}
	}
	/// <summary>TU - (text string).</summary>
	public String EntryTU
	{
		get
		{
			return GetString("TU");
		}
		set
		{
			SetString("TU",value);
		}
	}
	/// <summary>TM - (text string).</summary>
	public String EntryTM
	{
		get
		{
			return GetString("TM");
		}
		set
		{
			SetString("TM",value);
		}
	}
	/// <summary>Ff (Inheritable) (Integer, default = 0).</summary>
	/// <remarks>This method (in part) was programatically generated.</remarks>
	public Int32? EntryFf
	{
		get
		{
			return GetNum("Ff");
		}
		set
		{
			SetNum("Ff",value);
		}
	}
	/// <summary>V (Inheritable) (Any) - The value of the field.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryV;
	/// <summary>V (Inheritable) (Any)- The value of the field.</summary>
	public Element EntryV
	{
		get
		{
			if(mEntryV==null) 
			{
				// The unresolved atom is kept for name values so the element stays tied to the
				// original reference.
				Atom ao=DictAtom["V"];
				Atom a=Host.Resolve(ao);
				if(a!=null)
				{
					if(a is NameAtom)
					{
						mEntryV=new Element(ao,Host);
					}
					else if(a is ArrayAtom||
							a is StringAtom)
					{
						mEntryV=GetAtomicArrayElement<String>("V",true,AtomicTypes.Strings);
					}
					else if(a is NullAtom)
					{
						// An explicit null value is treated the same as an absent V and is not
						// cached, so each read resolves it again.
						mEntryV=null;
					}
					else if(a is DictAtom)
					{
						DictAtom da=a as DictAtom;
						// A dictionary is potentially a signature or stream (for a form) - check explicitly.
						if(da[TypeAtom.k_name]!=null||da[SigSubFilterAtom.k_name]!=null||da[SigFilterAtom.k_name]!=null)
						{
							mEntryV=GetElement<SignatureElement>("V",false,null);
						}
						else
						{
							mEntryV=GetElement<StreamElement>("V",false,null);
						}
					}
				}
			}
			return mEntryV;
		}
		set
		{
			// The order of these tests matters: names and nulls are matched by their atom before
			// the element's type is checked.
			if(value!=null&&value.Atom is NameAtom)
			{
				mEntryV=SetElement<Element>("V",false,ElementFactories.AutodetectFactory,value);
			}
			else if(value is AtomicArrayElement<String>)
			{
				mEntryV=SetAtomicArrayElement<String>("V",AtomicTypes.Strings,value as AtomicArrayElement<String>,value as IList<String>);
			}
			else if(value!=null&&value.Atom is NullAtom)
			{
				mEntryV=SetElement<Element>("V",false,null,value);
			}
			else if(value is SignatureElement)
			{
				mEntryV=SetElement<SignatureElement>("V",false,null,value as SignatureElement);
			}
			else if(value is StreamElement)
			{
				mEntryV=SetElement<StreamElement>("V",false,null,value as StreamElement);
			}
			else if(value!=null)
			{
				mEntryV=SetElement<Element>("V",false,ElementFactories.AutodetectFactory,value);
			}
			else
			{
				// A null value clears the entry along with the cached element.
				mEntryV=SetElement<Element>("V",false,null,null);
			}
		}
	}

	/// <summary>DV (Inheritable) (Any) - The defalt value of the field.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryDV;
	/// <summary>DV (Inheritable) (Any) - The defalt value of the field.</summary>
	public Element EntryDV
	{
		get
		{
			if(mEntryDV==null) 
			{
				Atom ao=DictAtom["DV"];
				Atom a=Host.Resolve(ao);
				if(a!=null)
				{
					if(a is NameAtom)
					{
						mEntryDV=new Element(ao,Host);
					}
					else if(a is ArrayAtom||
						a is StringAtom)
					{
						// A single string is read the same way as an array of strings, the same as
						// V.
						mEntryDV=GetAtomicArrayElement<String>("DV",true,AtomicTypes.Strings);
					}					
					else if(a is NullAtom)
					{
						mEntryDV=null;
					}
					else if(a is DictAtom)
					{
						DictAtom da=a as DictAtom;
						// A dictionary is potentially a signature or stream (for a form) - check explicitly.
						if(da[TypeAtom.k_name]!=null||da[SigSubFilterAtom.k_name]!=null||da[SigFilterAtom.k_name]!=null)
						{
							mEntryDV=GetElement<SignatureElement>("DV",false,null);
						}
						else
						{
							mEntryDV=GetElement<StreamElement>("DV",false,null);
						}
					}
				}
			}
			return mEntryDV;
		}
		set
		{
			if(value!=null&&value.Atom is NameAtom)
			{
				mEntryDV=SetElement<Element>("DV",false,ElementFactories.AutodetectFactory,value);
			}
			else if(value is AtomicArrayElement<String>)
			{
				mEntryDV=SetAtomicArrayElement<String>("DV",AtomicTypes.Strings,value as AtomicArrayElement<String>,value as IList<String>);
			}
			else if(value!=null&&value.Atom is NullAtom)
			{
				mEntryDV=SetElement<Element>("DV",false,null,value);
			}
			else if(value is SignatureElement)
			{
				mEntryDV=SetElement<SignatureElement>("DV",false,null,value as SignatureElement);
			}
			else if(value is StreamElement)
			{
				mEntryDV=SetElement<StreamElement>("DV",false,null,value as StreamElement);
			}
			else if(value!=null)
			{
				mEntryDV=SetElement<Element>("DV",false,ElementFactories.AutodetectFactory,value);
			}
			else
			{
				mEntryDV=SetElement<Element>("DV",false,null,null);
			}
		}
	}
	/// <summary>AA - Additional actions.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected FormFieldAdditionalActionsElement mEntryAA;
	/// <summary>AA - Additional actions.</summary>
	public FormFieldAdditionalActionsElement EntryAA
	{
		get
		{
			if(mEntryAA==null) mEntryAA=GetElement<FormFieldAdditionalActionsElement>("AA",false,null);
			FormFieldAdditionalActionsElement aa=mEntryAA;
			// When the field has a widget or an owner, the annotation trigger keys are also
			// accepted in the actions dictionary.
			if(aa!=null&&(WidgetAnnotationElement!=null||Owner!=null))
			{
				aa.SomeEntriesOK=new HashSet<String>(new String[]{"E","X","D","U","Fo","Bl","PO","PC","PV","PI"});
			}
			return aa;
		}
		set
		{
			mEntryAA=SetElement<FormFieldAdditionalActionsElement>("AA",false,null,value);
		}
	}
	/// <summary>DA - (string).</summary>
	public String EntryDA
	{
		get
		{
			return GetString("DA");
		}
		set
		{
			SetString("DA",value);
		}
	}
	/// <summary>Q - (integer).</summary>
	/// <remarks>This method (in part) was programatically generated.</remarks>
	public Int32? EntryQ
	{
		get
		{
			return GetNum("Q");
		}
		set
		{
			SetNum("Q",value);
		}
	}
	/// <summary>DS - (text string).</summary>
	public String EntryDS
	{
		get
		{
			return GetString("DS");
		}
		set
		{
			SetString("DS",value);
		}
	}
	/// <summary>RV (Text stream) - The rich text value of the field.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryRV;
	/// <summary>RV  (Text stream) - The rich text value of the field.</summary>
	public Element EntryRV
	{
		get
		{
			if(mEntryRV==null)
			{
				Atom ao=DictAtom["RV"];
				Atom a=Host.Resolve(ao);
				if(a!=null)
				{
					if(a is StringAtom)
					{
						// A plain string is kept as-is; anything else is read as a text stream.
						mEntryRV=new Element(ao,Host);
					}
					else
					{
						mEntryRV=GetElement<TextStreamElement>("RV",true,null);
					}
				}
			}
			return mEntryRV;
		}
		set
		{
			if(value!=null&&value.Atom is StringAtom)
			{
				mEntryRV=SetElement<Element>("RV",false,ElementFactories.AutodetectFactory,value);
			}
			else if(value is TextStreamElement)
			{
				mEntryRV=SetElement<TextStreamElement>("RV",true,null,value as TextStreamElement);
			}
			else if(value!=null)
			{
				mEntryRV=SetElement<Element>("RV",true,ElementFactories.AutodetectFactory,value);
			}
			else
			{
				mEntryRV=SetElement<Element>("RV",false,null,null);
			}
		}
	}
	/// <summary>Opt - (array).</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryOpt;
	/// <summary>Opt - (array).</summary>
	public ArrayElement<Element> EntryOpt
	{
		get
		{
			if(mEntryOpt==null) mEntryOpt=GetArrayElement<Element>("Opt",false,false,false,null);
			return mEntryOpt;
		}
		set
		{
			mEntryOpt=SetArrayElement<Element>("Opt",false,false,false,null,value);
		}
	}
	/// <summary>MaxLen - (integer).</summary>
	/// <remarks>This method (in part) was programatically generated.</remarks>
	public Int32? EntryMaxLen
	{
		get
		{
			return GetNum("MaxLen");
		}
		set
		{
			SetNum("MaxLen",value);
		}
	}

	/// <inheritdoc/>
	public override void ClearCache()
	{
		// Every cached element is dropped so the next read rebuilds it from the dictionary.
		base.ClearCache();
		mEntryParent=null;
		mEntryKids=null;
		mEntryV=null;
		mEntryDV=null;
		mEntryAA=null;
		mEntryRV=null;
		mEntryOpt=null;
	}

}
}
