using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System;

namespace WebAlvetor.ABCpdf13.Elements {

	/// <summary>
	/// Provides access to a typed Number Tree Node Element (PDF 1.2)
	/// </summary>
	public class NumberTreeNodeElement<T> : TreeNodeElement where T : Element, new() {

		/// <summary>
		/// Cached wrapper for Kids, built on first read through ElementFactory_Kids.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private ArrayElement< NumberTreeNodeElement<T> > mEntryKids;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private ArrayElement<Element> mEntryNums;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private AtomicArrayElement<Int32> mEntryLimits;

		// *** CONSTRUCTORS & INITIALIZERS

		/// <summary>
		/// Initializes an instance of the NumberTreeNodeElement&lt;<typeparamref name="T"/>&gt; class
		/// </summary>
		public NumberTreeNodeElement() {
			// Tree nodes default to being indirect objects unless the relation constructor is
			// given CreationOptions.Direct.
			Indirect = true;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="atom">For internal use only.</param>
		/// <param name="host">For internal use only.</param>
		public NumberTreeNodeElement( Atom atom, IndirectObject host ) : this() {
			if ( !Assign( atom, host ) ) { throw new ArgumentException( LocalRes.CreateAssignError ); }
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="obj">For internal use only.</param>
		public NumberTreeNodeElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) { throw new ArgumentException( LocalRes.CreateAssignError ); }
		}

		/// <summary>
		/// Initializes an instance of this element type. Copied
		/// parameters can be changed via properties.
		/// </summary>
		/// <param name="relation">An element of the same document.</param>
		/// <param name="options">A creation option.</param>
		public NumberTreeNodeElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			if ( options == CreationOptions.Indirect ) { Indirect = true; }
			if ( options == CreationOptions.Direct ) { Indirect = false; }
			Create( relation.Host );
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="entry">For internal use only.</param>
		/// <returns>For internal use only.</returns>
		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.None ) { return result; }
			// Kids, Nums and Limits all report PDF 1.0 when the base class does not already know
			// them.
			if ( entry == "Kids" || entry == "Nums" || entry == "Limits" ) { return PDFVersion.PDF10; }
			return PDFVersion.None;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="validation">For internal use only.</param>
		public override void Validate(Validation validation) {
			try {
				if ( !validation.Start( this ) ) { return; }
				base.Validate( validation );
				ValidationContext = validation;
				//Elements.
				validation.Start( "Kids" );
				{
					ArrayElement< NumberTreeNodeElement<T> > kidsEntryValue1 = EntryKids;
					if ( kidsEntryValue1 != null ) {
						try {
							kidsEntryValue1.ValidationContext = validation;
							int count1 = kidsEntryValue1.Count;
							for ( int i1 = 0; i1 < count1; i1++ ) {
								NumberTreeNodeElement<T> value1 = kidsEntryValue1[i1];
								if ( value1 != null ) { value1.Validate( validation ); }
							}
						}
						finally {
							kidsEntryValue1.ValidationContext = null;
						}
					}
				}
				//Number/Object pairs.
				validation.Start( "Nums" );
				{
					ArrayElement<Element> numsEntryValue1 = EntryNums;
					if ( numsEntryValue1 != null ) {
						try {
							numsEntryValue1.ValidationContext = validation;
							int count1 = numsEntryValue1.Count;
							// Nums holds key and value pairs, so an odd count is reported as
							// needing one more item; for example 5 items are reported against an
							// expected 6.
							if ( count1 % 2 == 1 ) { validation.ReportIncorrectNumberOfEntries( count1, count1 + 1 ); }
							for ( int i1 = 0; i1 < count1; i1++ ) {
								Element value1 = numsEntryValue1[i1];
								if ( value1 != null ) {
									// Even positions are number keys; a key whose atom is not a
									// number is reported with its actual atom type.
									if ( i1 % 2 == 0 ) {
										validation.Start( i1 );
										validation.Seen( value1.Ref );
										if ( value1.NumAtom == null ) { validation.ReportIncorrectItemType( typeof( NumAtom ).Name, value1.Atom.GetType().Name, value1.Atom ); }
									}
									if ( i1 % 2 == 1 ) {
										// Odd positions are values, and a value that is not of
										// type T is reported with its actual element type instead
										// of being validated.
										if ( value1 is T ) {
											value1.Validate( validation );
										}
										else {
											validation.Start( i1 );
											validation.ReportIncorrectItemType( typeof( T ).Name, value1.GetType().Name, value1.Atom );
										}
									}
								}
							}
						}
						finally {
							numsEntryValue1.ValidationContext = null;
						}
					}
				}
				//Atom arrays.
				validation.Start( "Limits" );
				IList<int> limitsEntryValue1 = EntryLimits;
				if ( limitsEntryValue1 != null ) {
					try {
						mEntryLimits.ValidationContext = validation;
						int count1 = limitsEntryValue1.Count;
						// Limits must hold exactly two numbers, the lowest and the highest key;
						// any other count is reported.
						if ( count1 != 2 ) { validation.ReportIncorrectNumberOfEntries( 2, count1 ); }
						for ( int i1 = 0; i1 < count1; i1++ ) {
							int value1 = limitsEntryValue1[i1];
						}
					}
					finally {
						mEntryLimits.ValidationContext = null;
					}
				}
			}
			catch ( Exception exception ) {
				validation.ReportException( this, exception );
			}
			finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		// *** PUBLIC IMPLEMENTATION

		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public ArrayElement< NumberTreeNodeElement<T> > EntryKids {
			get {
				if ( mEntryKids == null ) { mEntryKids = GetArrayElement<NumberTreeNodeElement<T>>( "Kids", false, false, false, ElementFactory_Kids ); }
				return mEntryKids;
			}
			set { mEntryKids = SetArrayElement<NumberTreeNodeElement<T>>( "Kids", false, false, false, ElementFactory_Kids, value ); }
		}
		private Element ElementFactory_Kids( Atom atom, IndirectObject obj, object index ) {
			// The atom is resolved before assignment so a reference to a kid node is bound to the
			// object it points at.
			obj.Resolve( atom );
			NumberTreeNodeElement<T> result = new NumberTreeNodeElement<T>();
			if ( result.Assign( atom, obj ) ) {
				// Child nodes inherit this node's value factory, so values anywhere in the tree
				// are built the same way.
				result.ElementFactory = ElementFactory;
				return result;
			}
			return null;
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public ArrayElement<Element> EntryNums {
			get {
				if ( mEntryNums == null ) { mEntryNums = GetArrayElement<Element>( "Nums", false, false, false, ElementFactory_Nums ); }
				return mEntryNums;
			}
			set { mEntryNums = SetArrayElement<Element>( "Nums", false, false, false, ElementFactory_Nums, value ); }
		}
		private Element ElementFactory_Nums( Atom atom, IndirectObject obj, object index) {
			// Even indexes are keys and stay plain elements; the index is assumed to be an int, so
			// another index type makes the cast throw.
			if ( (int)index % 2 == 0 ) { return new Element( atom, obj ); }					//Number key.
			// A custom factory takes priority over every built-in choice for the value's type.
			if ( ElementFactory != null ) { return ElementFactory( atom, obj, index ); }	//Custom factory.
			if ( typeof( T ) == typeof( FileSpecificationElement ) ) { return ElementFactories.FileSpecificationFactory( atom, obj, index ); }	//FileSpecification factory.
			if ( typeof( T ) == typeof( RenditionElement ) ) { return ElementFactories.AutodetectFactory( atom, obj, index ); }				//Autodetect factory.
			if ( typeof( T ) == typeof( WebCaptureContentSetElement ) ) { return ElementFactories.AutodetectFactory( atom, obj, index ); }	//Autodetect factory.
			if ( typeof( T ) == typeof( Element ) ) { return ElementFactories.AutodetectFactory( atom, obj, index ); }						//Autodetect factory.
			// Any other T is built directly; an atom that T cannot take gives null in that slot of
			// the array.
			T result = new T();	//Typed cast.
			return result.Assign( atom, obj ) ? result : null;
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public IList<int> EntryLimits {
			get {
				if ( mEntryLimits == null ) { mEntryLimits = GetAtomicArrayElement<Int32>( "Limits", false, AtomicTypes.Numbers ); }
				return mEntryLimits;
			}
			set { mEntryLimits = SetAtomicArrayElement<Int32>( "Limits", AtomicTypes.Numbers, mEntryLimits, value ); }
		}

	}

}
