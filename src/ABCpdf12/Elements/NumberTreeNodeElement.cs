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
	/// Summary description for NumberTreeNodeElement.
	/// </summary>
	//
	// PDF 13 7.9.7
	//
	public class NumberTreeNodeElement<T> : TreeNodeElement where T : Element, new()
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayElement<NumberTreeNodeElement<T>> mEntryKids;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayElement<Element> mEntryNums;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<int> mEntryLimits;
		public NumberTreeNodeElement()
		{
			// Number tree nodes default to indirect objects.
			Indirect=true;
		}
		public NumberTreeNodeElement(Atom atom,IndirectObject host) : this()
		{
			if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));//Invalid atom type				
		}
		public NumberTreeNodeElement(IndirectObject obj) : this()
		{
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));//Invalid IndirectObject
		}
		public NumberTreeNodeElement(Element relation,CreationOptions options=CreationOptions.Default) : this()
		{
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version=base.GetEntryVersion(entry);
			if(version!=PDFVersion.None) return version;
			// Kids, Nums and Limits are all PDF 1.0 keys.
			if(entry==am.bkh(-420772470)|/*Kids*/entry==am.bkh(-420796914)|/*Nums*/entry==am.bkh(-420797061)) return PDFVersion.PDF10;/*Limits*/
			return PDFVersion.None;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext=validation;
				validation.Start(am.bkh(-420772470));
#pragma warning disable 168
				ArrayElement<NumberTreeNodeElement<T>> kids=this.EntryKids;
				if(kids!=null)
				{
					try
					{
						kids.ValidationContext=validation;
						int count = kids.Count;
						for(int i=0;i<count;i++)
						{
							NumberTreeNodeElement<T> kid=kids[i];
							// Each child node is validated recursively; null children are skipped.
							if(kid!=null) kid.Validate(validation);
						}
					}
					finally
					{
						kids.ValidationContext=null;
					}
				}
#pragma warning restore 168
				validation.Start(am.bkh(-420796914));
#pragma warning disable 168
				ArrayElement<Element> n=this.EntryNums;
#pragma warning restore 168
				if(n!=null)
				{
					try
					{
						n.ValidationContext=validation;
						int count=n.Count;
						// Nums holds key/value pairs, so an odd length such as 5 is reported as
						// expecting 6.
						if(count%2==1) validation.ReportIncorrectNumberOfEntries(count,count+1);
						for(int i=0;i<count;i++)
						{
							Element num=n[i];
							if(num!=null)
							{ 
								// Even positions hold keys and must be numeric atoms.
								if(i%2==0)
								{
									validation.Start(i);
									// A key is marked seen here, while a value is marked seen by
									// its own validation.
									validation.Seen(num.Ref);
									if(num.NumAtom==null) validation.ReportIncorrectItemType(typeof(NumAtom).Name,num.Atom.GetType().Name,num.Atom);
								}
								// Odd positions hold values, which must be of type T to be
								// validated as such.
								if(i%2==1)
								{
									T item=num as T;
									if (item!=null) item.Validate(validation);
									else
									{
										validation.Start(i);
										validation.ReportIncorrectItemType(typeof(T).Name,num.GetType().Name,num.Atom);
									}
								}
							}
						}
					}
					finally
					{
						n.ValidationContext=null;
					}
				}
#pragma warning disable 168
				validation.Start(am.bkh(-420797061));
				IList<int> limits=this.EntryLimits;
#pragma warning restore 168
				if(limits!=null)
				{
					try
					{
						this.mEntryLimits.ValidationContext=this.ValidationContext;
						int count=limits.Count;
						// Limits must hold exactly two integers, the least and greatest keys.
						if(count!=2) validation.ReportIncorrectNumberOfEntries(2,count);
						for(int i=0;i<count;i++)
						{
							// Each limit is read only so a non-integer item is reported.
							int limit=limits[i];
						}
					}
					finally
					{
						this.mEntryLimits.ValidationContext=null;
					}
				}
			}
			catch(Exception e)
			{
				validation.ReportException(this,e);
			}
			finally
			{
				this.ValidationContext=null;
				validation.Finish(this);
			}
		}
		/*
			/Kids   array   (Required if Nums is absent; present only if an intermediate node) 
			Array of indirect references to the immediate children of this node. 
		*/
		public ArrayElement<NumberTreeNodeElement<T>> EntryKids
		{
			get
			{
				if(this.mEntryKids == null)
				{
					// Kids are built by KidFactory so each child shares this node's value factory.
					this.mEntryKids=this.GetArrayElement<NumberTreeNodeElement<T>>(am.bkh(-420772470),false,false,false,this.KidFactory);//Kids
				}
				return this.mEntryKids;
			}
			set
			{
				this.mEntryKids=this.SetArrayElement<NumberTreeNodeElement<T>>(am.bkh(-420772470),false,false,false,this.KidFactory,value);//Kids;
			}
		}
		private Element KidFactory(Atom a,IndirectObject b,object c) 
		{
			// The atom is resolved before Assign so an indirect reference is checked as the
			// dictionary it points to.
			b.Resolve(a);
			NumberTreeNodeElement<T> e=new NumberTreeNodeElement<T>();
			if (e.Assign(a,b)) 
			{
				// The parent's factory is passed on so leaf values are built the same way at every
				// depth.
				e.ElementFactory=this.ElementFactory;
				return e;
			}
			return null;
		}
		/*
			/Nums   array   (Required if Kids is absent; present only if a leaf node) 

			Array of the form [key_1 value_1 key_2 value_2 … key_n value_n], where each key_i is an 
			integer and the corresponding value_i is the object associated with that key. The keys must be 
			sorted in numerical order, analogously to the arrangement of the entries in a name tree node. 
		*/
		public ArrayElement<Element> EntryNums
		{
			get
			{
				if(this.mEntryNums == null)
				{
					this.mEntryNums=this.GetArrayElement<Element>(am.bkh(-420796914),false,false,false,this.NumsFactory);//Nums
				}
				return this.mEntryNums;
			}
			set
			{
				this.mEntryNums=this.SetArrayElement<Element>(am.bkh(-420796914),false,false,false,this.NumsFactory,value);//Nums;
			}
		}
		private Element NumsFactory(Atom a,IndirectObject b,object c)
		{
			// The third argument is the array index; even indexes are keys and become plain
			// elements.
			if((int)c%2==0) return new Element(a,b);
			// A custom factory on this node overrides the type-based choices below.
			if(this.ElementFactory!=null) return this.ElementFactory(a,b,c);
			if(typeof(T)==typeof(FileSpecificationElement)) return ElementFactories.FileSpecificationFactory(a,b,c);
			if(typeof(T)==typeof(RenditionElement)) return ElementFactories.AutodetectFactory(a,b,c);
			if(typeof(T)==typeof(WebCaptureContentSetElement)) return ElementFactories.AutodetectFactory(a,b,c);
			if(typeof(T)==typeof(Element)) return ElementFactories.AutodetectFactory(a,b,c);
			T t = System.Activator.CreateInstance<T>();
			// If T cannot be assigned from the atom, null is returned and Validate reports the
			// wrong item type.
			return t.Assign(a,b) ? t : default(T);
		}
		/*
			/Limits   array   (Required for all but the root node; not used at all in leaf nodes) 

			Array of two integers, specifying the (numerically) least and greatest keys included in the Kids array 
			or in the values of the Nums array. 
		*/
		public IList<int> EntryLimits
		{
			get
			{
				if(this.mEntryLimits == null)
				{
					// Limits are read as numbers and exposed as integers.
					this.mEntryLimits=this.GetAtomicArrayElement<int>(am.bkh(-420797061),false,AtomicTypes.Numbers);// Limits
				}
				return this.mEntryLimits;
			}
			set
			{
				this.mEntryLimits=this.SetAtomicArrayElement<int>(am.bkh(-420797061),AtomicTypes.Numbers,this.mEntryLimits,value);// Limits
			}
		}
	}
}
