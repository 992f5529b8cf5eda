/*
 * Wraps a PDF array of numbers and reads and writes it as a rectangle in the order left, bottom,
 * right, top. The Elements list is a lazily built view over this element's own array atom, so
 * GetRect, SetRect and Validate all go through the same cached wrapper. Validate expects exactly
 * four numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements {
	public class RectangleElement : Element {
		/// <summary>
		/// Lazy view over this element's own array atom, created by the Elements getter.
		/// </summary>
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private AtomicArrayElement<double> mEntryElements;

		#region Constructors
		public RectangleElement()
			: base() {
		}

		public RectangleElement( Atom atom, IndirectObject host ) : this() {
			if ( !Assign( atom, host ) )
				throw new ArgumentException( Resources.Error600 );
		}
		public RectangleElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( Resources.Error600 );
		}
		public RectangleElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}
		#endregion

		#region Create
		/// <summary>
		/// A newly created rectangle starts as an empty array; SetRect or the Elements setter fills
		/// it.
		/// </summary>
		protected override void Create( IndirectObject host ) {
			Assign( new ArrayAtom(), host );
		}
		#endregion
		#region Assignment
		/// <summary>
		/// Assignment succeeds only for array atoms.
		/// </summary>
		public override bool Assign( Atom atom, IndirectObject host ) {
			return base.Assign( atom, host ) &&
				Atom is ArrayAtom;
		}
		#endregion

		#region Validate
		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) )
					return;
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( Enums.Keys.Elements );
				IList<double> elements = Elements;
				if ( elements == null ) {
					validation.ReportMissingRequiredEntry();
				}
				else {
					// Any count other than four is reported with both the expected and the actual
					// count; for example, a five-number array reports 4 against 5.
					if ( elements.Count != 4 )
						validation.ReportIncorrectNumberOfEntries(
							4,
							elements.Count );
				}
			}
			catch ( Exception ex ) {
				validation.ReportException( this, ex );
			}
			finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion

		#region Properties
		public IList<double> Elements {
			get {
				if ( mEntryElements == null ) {
					// The wrapper is built over Atom itself, not over a keyed entry, and is
					// limited to numbers.
					mEntryElements = new AtomicArrayElement<double>( Atom,
					 Host );
					if ( mEntryElements != null )
						mEntryElements.AtomicTypes = AtomicTypes.Numbers;
				}
				return mEntryElements;
			}
			set {
				// Reading Elements first makes sure the wrapper exists. The setter then clears the
				// array and copies the new values in, so a null value leaves the array empty.
				if ( mEntryElements == null ) _ = Elements;
				if ( mEntryElements == null ) return;
				mEntryElements.Clear();
				if ( value != null ) {
					foreach ( double item in value ) mEntryElements.Add( item );
				}
			}
		}
		public XRect GetRect() {
			var array = Elements;

			// Indexes 0 to 3 map to Left, Bottom, Right and Top, so the array must hold at least
			// four entries.
			return new XRect() {
				Left = array[0],
				Bottom = array[1],
				Right = array[2],
				Top = array[3]
			};
		}
		/// <summary>
		/// Writes into existing slots when the array holds four elements; a shorter one, such as
		/// a new empty rectangle, is filled with the four values.
		/// </summary>
		public XRect SetRect(XRect rect ) {
			var array = Elements;
			if (array.Count < 4) {
				Elements = new double[] { rect.Left, rect.Bottom, rect.Right, rect.Top };
				return rect;
			}
			// For an array of six numbers, only the first four are overwritten. For example, Left
			// 10, Bottom 20, Right 110 and Top 220 give 10 20 110 220, followed by the two old
			// extra values.
			array[0] = rect.Left;
			array[1] = rect.Bottom;
			array[2] = rect.Right;
			array[3] = rect.Top;
			return rect;
		}
		#endregion
	}
}
