/*
 * Wraps the FDF JavaScript dictionary, whose Before, After and AfterPermsReady entries hold script
 * as a string or a text stream and whose Doc entry is an array. Each getter caches its wrapper
 * after the first read that finds the entry, and each setter writes the dictionary and stores the
 * result. Validate visits the four entries in order under a shared validation context, and
 * ClearCache drops the cached wrappers.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	#region FDF Form Field JavaScriptElement
	public class FDFJavaScriptElement : Element
	{
		#region Entries

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryBefore;
		/// <summary>
		/// These cache fields stay null while the matching entry is absent or unread, and
		/// ClearCache resets all four of them.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryAfter;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryAfterPermsReady;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDoc;

		#endregion
		
		public FDFJavaScriptElement()
		{}

		/// <summary>
		/// Throws ArgumentException when the atom is not a dictionary, because Assign then returns
		/// false.
		/// </summary>
		public FDFJavaScriptElement( Atom atom, IndirectObject host ) : this()
		{
			if( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf14.Localize.GetString( "ArgumentWrongDictType" ) );
		}

		public FDFJavaScriptElement( IndirectObject obj ) : this()
		{
			if( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf14.Localize.GetString( "ArgumentWrongDictType" ) );
		}

		/// <summary>
		/// Creates a new dictionary in the relation's host; only Indirect or Direct overrides the
		/// current Indirect flag.
		/// </summary>
		public FDFJavaScriptElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if( options == CreationOptions.Indirect)Indirect=true;
			if( options == CreationOptions.Direct)Indirect=false;
			Create(relation.Host);
		}

		public override bool Assign( Atom atom, IndirectObject host )
		{
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<FDFJavaScriptElement>( this, this.Indirect );
		}

		/// <summary>
		/// The base class answers first for the keys it knows. Among the keys listed here, only
		/// AfterPermsReady needs PDF16, and any other key falls through as Undefined.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{	
			PDFVersion version = base.GetEntryVersion(entry);

			if(version != PDFVersion.Undefined) return version;

			switch( entry )
			{
				case "Before": return PDFVersion.PDF10;
				case "After": return PDFVersion.PDF10;
				case "AfterPermsReady": return PDFVersion.PDF16;
				case "Doc": return PDFVersion.PDF10;
				default: return version;
			}
		}

		/// <summary>
		/// If Start(this) refuses, the early return still runs the finally block, so Finish is
		/// called on every path. Exceptions are reported instead of thrown, and ValidationContext
		/// is always cleared.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate (validation);
				ValidationContext = validation;
				validation.Start("Before");{
					Element before = EntryBefore;
					if(before!=null && before.Atom is StringAtom){ string text = ((StringAtom)before.Atom).Text; }
					if(before!=null && before!=null)before.Validate(validation);
				}
				validation.Start("After");{
					Element after = EntryAfter;
					if(after!=null && after.Atom is StringAtom){ string text = ((StringAtom)after.Atom).Text; }
					if(after!=null && after!=null)after.Validate(validation);
				}
				validation.Start("AfterPermsReady");{
					Element afterPermsReady = EntryAfterPermsReady;
					if(afterPermsReady!=null && afterPermsReady.Atom is StringAtom){ string text = ((StringAtom)afterPermsReady.Atom).Text; }
					if(afterPermsReady!=null && afterPermsReady!=null)afterPermsReady.Validate(validation);
				}
				validation.Start("Doc");{
					ArrayElement<Element> doc = EntryDoc;
					if(doc!=null){
						int c = doc.Count;
						try
						{
							// mEntryDoc was filled by the EntryDoc read just above. Its context is
							// cleared in finally even if an item throws.
							mEntryDoc.ValidationContext = ValidationContext;
							for(int i=0;i<c;i++){
								Element d = doc[i];
								if(d!=null)d.Validate(validation);
							}
						}
						finally
						{
							mEntryDoc.ValidationContext = null;
						}
					}
				}
			}
			catch( Exception e )
			{
				validation.ReportException( this, e );
				return;
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Before

		/// <summary>
		/// Resolves first so that an indirect string is recognized; a string keeps its original
		/// atom, and anything else is read as a TextStreamElement.
		/// </summary>
		public Element EntryBefore{
			get{
				if(mEntryBefore==null){
					Atom atom = DictAtom["Before"];
					Atom res = Host.Resolve(atom);
					if(res!=null){
						if( res is StringAtom ) mEntryBefore = new Element( atom, Host );
						else mEntryBefore = GetElement<TextStreamElement>( "Before",true );
					}
				}
				// A missing entry is not cached, so the next read looks it up again.
				return mEntryBefore;				
			}
			// A string is stored with false as the second argument, and a stream or other element
			// with true; null removes the entry. EntryAfter and EntryAfterPermsReady follow the
			// same rules.
			set{
				if(value!=null && value.Atom is StringAtom) mEntryBefore = SetElement<Element>( "Before", false, ElementFactories.AutodetectFactory, value );
				else if(value is TextStreamElement) mEntryBefore = SetElement<TextStreamElement>( "Before", true, null, value as TextStreamElement );
				else if(value!=null) mEntryBefore = SetElement<Element>( "Before", true, ElementFactories.AutodetectFactory, value );
				else mEntryBefore = SetElement<Element>("Before",false,null,(Element)null);
			}
		}

		#endregion

		#region After

		public Element EntryAfter{
			get{
				if(mEntryAfter==null){
					Atom atom = DictAtom["After"];
					Atom res = Host.Resolve(atom);
					if(res!=null){
						if( res is StringAtom ) mEntryAfter = new Element( atom, Host );
						else mEntryAfter = GetElement<TextStreamElement>( "After",true );
					}
				}
				return mEntryAfter;				
			}
			set{
				if(value!=null && value.Atom is StringAtom) mEntryAfter = SetElement<Element>( "After", false, ElementFactories.AutodetectFactory, value );
				else if(value is TextStreamElement) mEntryAfter = SetElement<TextStreamElement>( "After", true, null, value as TextStreamElement );
				else if(value!=null) mEntryAfter = SetElement<Element>( "After", true, ElementFactories.AutodetectFactory, value );
				else mEntryAfter = SetElement<Element>("After",false,null,(Element)null);
			}
		}

		#endregion

		#region AfterPermsReady

		public Element EntryAfterPermsReady{
			get{
				if(mEntryAfterPermsReady==null){
					Atom atom = DictAtom["AfterPermsReady"];
					Atom res = Host.Resolve(atom);
					if(res!=null){
						if( res is StringAtom ) mEntryAfterPermsReady = new Element( atom, Host );
						else mEntryAfterPermsReady = GetElement<TextStreamElement>( "AfterPermsReady",true );
					}
				}
				return mEntryAfterPermsReady;				
			}
			set{
				if(value!=null && value.Atom is StringAtom) mEntryAfterPermsReady = SetElement<Element>( "AfterPermsReady", false, ElementFactories.AutodetectFactory, value );
				else if(value is TextStreamElement) mEntryAfterPermsReady = SetElement<TextStreamElement>( "AfterPermsReady", true, null, value as TextStreamElement );
				else if(value!=null) mEntryAfterPermsReady = SetElement<Element>( "AfterPermsReady", true, ElementFactories.AutodetectFactory, value );
				else mEntryAfterPermsReady = SetElement<Element>("AfterPermsReady",false,null,(Element)null);
			}
		}

		#endregion

		#region Doc

		/// <summary>
		/// Doc passes a null factory, so the array items are not given a more specific element type
		/// here.
		/// </summary>
		public ArrayElement<Element> EntryDoc{
			get{
				if(mEntryDoc==null)
					mEntryDoc = GetArrayElement<Element>("Doc",false,false,false,null);
				return mEntryDoc;				
			}
			set{
				mEntryDoc = SetArrayElement("Doc",false,false,false,null,value);
			}
		}

		#endregion
		

		/// <summary>
		/// Needed after the dictionary changes underneath, so the next getter reads the current
		/// entries again.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache ();
			mEntryBefore=null;
			mEntryAfter=null;
			mEntryAfterPermsReady=null;
			mEntryDoc=null;
		}
	}
	#endregion
}
