using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using am = WebAlvetor.AntiManipulation;
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Summary description for NavigatorElement.
	/// </summary>
	public class NavigatorElement : Element
	{
		/// <summary>
		/// Cached wrapper for the Strings entry; created on first read, replaced by the setter and
		/// dropped by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryStrings;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionSchemaElement mEntryInitialFields;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StreamElement> mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryLayout;
		public NavigatorElement()
		{
			// Navigator dictionaries are written as indirect objects unless a constructor
			// overrides this.
			Indirect=true;
		}
		public NavigatorElement(Atom atom,IndirectObject host) : this()
		{
			if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));//Invalid atom type				
		}
		public NavigatorElement(IndirectObject obj) : this()
		{
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));//Invalid IndirectObject
		}
		public NavigatorElement(Element relation,CreationOptions options=CreationOptions.Default) : this()
		{
			// Default leaves the indirect setting from the parameterless constructor as it is;
			// only the explicit options change it.
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		
		public override bool Assign(Atom atom,IndirectObject host)
		{
			// Only a dictionary atom is accepted; any other atom type makes Assign fail and the
			// constructors throw.
			return base.Assign(atom,host) && Atom as DictAtom!=null;
		}
		public override object Clone() { return Element.Clone<NavigatorElement>(this,Indirect); }
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries (entries);
			// These six keys are the ones Validate reports as missing when absent.
			entries.AddRange(new string[] {am.bkh(-420743086),am.bkh(-420805212),am.bkh(-420805436),am.bkh(-420796785),am.bkh(-420760626),am.bkh(-420747097)});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; the keys below are only consulted when the
			// base returns None.
			PDFVersion version=base.GetEntryVersion(entry);
			if(version!=PDFVersion.None) return version;
			// Type and Layout need PDF 2.0, while the other navigator keys need the 1.7 extension
			// level; an unlisted key stays None.
			if(entry==am.bkh(-420760090)/*Type*/ || entry==am.bkh(-420747097)/*Layout*/) version=PDFVersion.PDF20;
			else if(entry==am.bkh(-420743086)/*SWF*/ || entry==am.bkh(-420805212)/*Name*/ || entry==am.bkh(-420745454)/*Desc*/ ||
				entry==am.bkh(-420796693)/*Category*/ || entry==am.bkh(-420805436)/*ID*/ || entry==am.bkh(-420746712)/*Version*/ ||
				entry==am.bkh(-420796785)/*APIVersion*/ || entry==am.bkh(-420796710)/*LoadType*/ || entry==am.bkh(-420796676)/*Icon*/ ||
				entry==am.bkh(-420796729)/*Locale*/ || entry==am.bkh(-420796715)/*Strings*/ || entry==am.bkh(-420796880)/*InitialFields*/ ||
				entry==am.bkh(-420760626)/*Resources*/) version=PDFVersion.PDF17Extension3;
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false means this element should not be validated now, so nothing
				// is checked.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// Property reads made below report problems against this validation while the
				// context is set.
				this.ValidationContext=validation;
				validation.Start(am.bkh(-420760090));
#pragma warning disable 168
				// Reading each entry, even into an unused local, lets a wrongly typed value be
				// reported through the validation context.
				string type=this.EntryType;
				// A missing Type is allowed; only a present value other than the expected name is
				// reported.
				if(type==am.bkh(-420745334) || type==null) {}
				else validation.ReportIncorrectEntryValue(type);
#pragma warning restore 168
				validation.Start(am.bkh(-420743086));
				if(this.EntrySWF==null)validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420805212));
				if(this.EntryName==null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420745454));
#pragma warning disable 168
				string desc=this.EntryDesc;
#pragma warning restore 168
				validation.Start(am.bkh(-420796693));
#pragma warning disable 168
				string category=this.EntryCategory;
#pragma warning restore 168
				validation.Start(am.bkh(-420805436));
				if(this.EntryID==null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420746712));
#pragma warning disable 168
				string version=this.EntryVersion;
#pragma warning restore 168
				validation.Start(am.bkh(-420796785));
				if(this.EntryAPIVersion==null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420796710));
#pragma warning disable 168
				string loadType=this.EntryLoadType;
				// LoadType accepts one of two names or no entry at all.
				if(loadType==am.bkh(-420796892) || loadType==am.bkh(-420794912) || loadType==null) {}
				else validation.ReportIncorrectEntryValue(loadType);
#pragma warning restore 168
				validation.Start(am.bkh(-420796676));
#pragma warning disable 168
				string icon=this.EntryIcon;
#pragma warning restore 168
				validation.Start(am.bkh(-420796729));
#pragma warning disable 168
				string locale=this.EntryLocale;
#pragma warning restore 168
				validation.Start(am.bkh(-420796715));
#pragma warning disable 168
				NameTreeNodeElement<Element> strings=this.EntryStrings;
#pragma warning restore 168
				// The Strings tree is optional, so it is validated only when present.
				if (strings!=null) strings.Validate(validation);
				validation.Start(am.bkh(-420796880));
#pragma warning disable 168
				CollectionSchemaElement initialFields=this.EntryInitialFields;
#pragma warning restore 168
				if(initialFields!=null) initialFields.Validate(validation);
				validation.Start(am.bkh(-420760626));
#pragma warning disable 168
				NameTreeNodeElement<StreamElement> resources=this.EntryResources;
#pragma warning restore 168
				// Resources is required; a missing tree is reported and its contents are then
				// skipped.
				if(resources==null) validation.ReportMissingRequiredEntry();
				if(resources!=null) resources.Validate(validation);
				validation.Start(am.bkh(-420747097));
#pragma warning disable 168
				IList<string> layout=this.EntryLayout;
				int count,i;
#pragma warning restore 168
				if(layout==null) validation.ReportMissingRequiredEntry();
				if(layout!=null)
				{
					count=layout.Count;
					try
					{
						// The Layout array gets the context only while its items are read, so a
						// bad item is reported against this validation.
						this.mEntryLayout.ValidationContext=this.ValidationContext;
						// Each item is read only so that a value that is not a name is reported.
						for(i=0;i<count;i++) {string item=layout[i];}
					}
					finally
					{
						// The context is cleared even if an item read throws, so later reads do
						// not report into a finished validation.
						this.mEntryLayout.ValidationContext=null;
					}
				}
			}
			catch(Exception e)
			{
				// An exception ends this element's checks but is recorded instead of propagating.
				validation.ReportException(this,e);
			}
			finally
			{
				// Finish always runs, matching the Start at the top, even after an early return or
				// exception.
				this.ValidationContext=null;
				validation.Finish(this);
			}
		}

		/*
			/Type Name 

			(Optional; PDF 2.0) The type of PDF object that this dictionary describes. 
		*/
		public string EntryType
		{
			get { return this.GetName(am.bkh(-420760090));/*Type*/ }
			set { this.SetName(am.bkh(-420760090),value);/*Type*/ }
		}

		/*
			/SWF   String 

			Required. The file that holds the navigator's main content. 
		*/
		public string EntrySWF
		{
			get { return this.GetString(am.bkh(-420743086));/*SWF*/ }
			set { this.SetString(am.bkh(-420743086),value);/*SWF*/ }
		}
		/*				
			/Name String 

			Required. The name of the Navigator. 
		*/
		public string EntryName
		{
			get { return this.GetString(am.bkh(-420805212));/*Name*/ }
			set { this.SetString(am.bkh(-420805212),value);/*Name*/ }
		}
		/*				
			/Desc TextString 

			Optional. A description of the Navigator. 
		*/
		public string EntryDesc
		{
			get { return this.GetString(am.bkh(-420745454));/*Desc*/ }
			set { this.SetString(am.bkh(-420745454),value);/*Desc*/ }
		}
		/*				
			/Category TextString 

			Optional. The text for a category that this Navigator belongs to. 
		*/
		public string EntryCategory
		{
			get { return this.GetString(am.bkh(-420796693));/*Category*/ }
			set { this.SetString(am.bkh(-420796693),value);/*Category*/ }
		}
		/*				
			/ID TextString 

			Required. The unique ID of the Navigator. 
		*/
		public string EntryID
		{
			get { return this.GetString(am.bkh(-420805436));/*ID*/ }
			set { this.SetString(am.bkh(-420805436),value);/*ID*/ }
		}
		/*
			/Version TextString 

			Optional. Text string that identifies the version of this Navigator. 
		*/
		public string EntryVersion
		{
			get { return this.GetString(am.bkh(-420746712));/*Version*/ }
			set { this.SetString(am.bkh(-420746712),value);/*Version*/ }
		}
		/*				
			/APIVersion TextString 

			Required. Text string that identifies the version of the API against which this Navigator is written. 
		*/
		public string EntryAPIVersion
		{
			get { return this.GetString(am.bkh(-420796785));/*APIVersion*/ }
			set { this.SetString(am.bkh(-420796785),value);/*APIVersion*/ }
		}

		/*				
			/LoadType Name 

			(Optional) The way in which the Navigator is loaded; one of two permitted names. 
		*/
		public string EntryLoadType
		{
			get { return this.GetName(am.bkh(-420796710));/*LoadType*/ }
			set { this.SetName(am.bkh(-420796710),value);/*LoadType*/ }
		}
		/*
			/Icon 

			(Optional) The icon to use 
		*/
		public string EntryIcon
		{
			get { return this.GetString(am.bkh(-420796676));/*Icon*/ }
			set { this.SetString(am.bkh(-420796676),value);/*Icon*/ }
		}
		/*
			/Locale TextString 

			(Optional) The locale to use when looking up translated strings in the Strings dictionary. 
		*/
		public string EntryLocale
		{
			get { return this.GetString(am.bkh(-420796729));/*Locale*/ }
			set { this.SetString(am.bkh(-420796729),value);/*Locale*/ }
		}
		/*				
			/Strings   Dictionary 

			Optional. A name tree that maps name strings to text strings. 
		*/
		public NameTreeNodeElement<Element> EntryStrings
		{
			get
			{
				if(this.mEntryStrings == null)
				{
					// The Strings value is read as a name tree with no element factory, so its
					// leaf values stay generic elements.
					this.mEntryStrings=this.GetElement<NameTreeNodeElement<Element>>(am.bkh(-420796715),true,null);//Strings
					if(this.mEntryStrings!=null) this.mEntryStrings.ElementFactory=null;
				}
				return this.mEntryStrings;
			}
			set
			{
				this.mEntryStrings=this.SetElement<NameTreeNodeElement<Element>>(am.bkh(-420796715),true,null,value);//Strings
			}
		}
		
		/*				
			/InitialFields   Dictionary 

			Optional. A CollectionSchema dictionary that defines the initial fields for this Navigator. 
		*/
		public CollectionSchemaElement EntryInitialFields
		{
			get
			{
				if(this.mEntryInitialFields == null)
				{
					// InitialFields is read with the second argument false, unlike the name trees
					// Strings and Resources, which pass true.
					this.mEntryInitialFields=this.GetElement<CollectionSchemaElement>(am.bkh(-420796880),false,null);//InitialFields
				}
				return this.mEntryInitialFields;
			}
			set
			{
				this.mEntryInitialFields=this.SetElement<CollectionSchemaElement>(am.bkh(-420796880),false,null,value);//InitialFields
			}
		}
		/*				
			/Resources   Dictionary 

			Required. A name tree that maps name strings to the streams of the files used by this Navigator. 
		*/
		public NameTreeNodeElement<StreamElement> EntryResources
		{
			get
			{
				if(this.mEntryResources == null)
				{
					this.mEntryResources=this.GetElement<NameTreeNodeElement<StreamElement>>(am.bkh(-420760626),true,null);//Resources
					if(this.mEntryResources!=null) this.mEntryResources.ElementFactory=null;
				}
				return this.mEntryResources;
			}
			set
			{
				this.mEntryResources=this.SetElement<NameTreeNodeElement<StreamElement>>(am.bkh(-420760626),true,null,value);//Resources
			}
		}
		/*				
			/Layout   Array 

			Required. An array of names giving the layouts supported by this Navigator. 
		*/
		public IList<string> EntryLayout
		{
			get
			{
				if(this.mEntryLayout == null)
				{
					this.mEntryLayout=this.GetAtomicArrayElement<string>(am.bkh(-420747097),true,AtomicTypes.Names);// Layout
				}
				return this.mEntryLayout;
			}
			set
			{
				// The current cached array is passed in so the setter can reuse or replace it.
				this.mEntryLayout=this.SetAtomicArrayElement<string>(am.bkh(-420747097),AtomicTypes.Names,this.mEntryLayout,value);// Layout
			}
		}
		/// <summary>
		/// Clear out all the cached data.
		/// </summary>
		public override void ClearCache()
		{
			// Every cached wrapper is dropped so the next read rebuilds it from the underlying
			// dictionary.
			base.ClearCache ();
			this.mEntryStrings=null;
			this.mEntryInitialFields=null;
			this.mEntryResources=null;
			this.mEntryLayout=null;
		}
	}
}
