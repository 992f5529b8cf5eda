using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Defines the baseUri of the document contained in the collection.
	/// </summary>
	public class CatalogUriElement: Element {
		/// <overloads>
		/// Initializes a new instance of the CatalogUriElement class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the CatalogUriElement class.
		/// </summary>
		public CatalogUriElement() {
		}

		/// <summary>
		/// Initializes a new instance of the CatalogUriElement class using the supplied atom and host.
		/// </summary>
		/// <param name="atom">The atom to use.</param>
		/// <param name="host">The host to use.</param>
		public CatalogUriElement( Atom atom, IndirectObject host ): this() {
			// Assign reports failure by returning false, so the constructor turns that into an
			// exception rather than leaving an element with no dictionary behind it.
			bool atomAssigned = Assign( atom, host );

			if ( !atomAssigned ) {
				throw new ArgumentException( Global_.GetString( TK.Global_argument_construction ) );
			}
		}

		/// <summary>
		/// Initializes a new instance of the CatalogUriElement class using the supplied indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public CatalogUriElement( IndirectObject obj ): this() {
			bool isAssigned = Assign( obj );

			if ( !isAssigned ) {
				throw new ArgumentException( Global_.GetString( TK.Global_argument_construction ) );
			}
		}

		/// <summary>
		/// Initializes a new instance of the CatalogUriElement class using the supplied relation element and options.
		/// </summary>
		/// <param name="relation">The relation element from which to obtain a host for the new element.</param>
		/// <param name="options">The CreationOptions to use.</param>
		public CatalogUriElement( Element relation, CreationOptions options = CreationOptions.Default ): this() {
			if ( options == CreationOptions.Indirect ) {
				Indirect = true;
			}

			if ( options == CreationOptions.Direct ) {
				Indirect = false;
			}

			Create( relation.Host );
		}

		/// <summary>
		/// Assigns the supplied atom and host to this CatalogUriElement.
		/// </summary>
		/// <param name="atom">The atom to assign.</param>
		/// <param name="host">The atom's host.</param>
		/// <returns>true if the atom was assigned, otherwise false.</returns>
		public override bool Assign( Atom atom, IndirectObject host ) {
			// The base assignment must succeed and the assigned atom must also be a dictionary;
			// any other atom type is refused.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones this CatalogUriElement.
		/// </summary>
		/// <returns>The cloned CatalogUriElement.</returns>
		public override object Clone() {
			return Element.Clone( this, Indirect );
		}

		/// <summary>
		/// Gets the minimum version required for an element entry.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The minimum version required.</returns>
		public override PDFVersion GetEntryVersion( string entry ) {
			// Entries known to the base class keep the base version, so only entries it leaves
			// undefined fall through to the checks below.
			PDFVersion baseVersion = base.GetEntryVersion( entry );

			if ( baseVersion != PDFVersion.Undefined ) {
				return baseVersion;
			}

			PDFVersion vers = PDFVersion.Undefined;

			// Any name other than Base stays Undefined, which callers can read as an entry this
			// class does not know.
			if ( entry == "Base" ) { vers = PDFVersion.PDF10; }

			return vers;
		}

		/// <summary>
		/// Validates this CatalogUriElement.
		/// </summary>
		public override void Validate( Validation validation ) {
			try {
				// Start returning false ends validation at once; the finally block still clears
				// the context and calls Finish.
				if ( !validation.Start( this ) ) {
					return;
				}

				base.Validate( validation );

				// The context is set only after the base class has validated, and it is cleared in
				// the finally block even if an entry throws.
				ValidationContext = validation;

				//Base
				{
					validation.Start( "Base" );
					// Reading the entry is the whole check here, and an exception from the read
					// goes to ReportException below.
					string tmpValue = EntryBase;
				}
			} catch ( Exception ex ) {
				validation.ReportException( this, ex );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		///<summary>
		/// Gets or sets the Base entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public string EntryBase {
			get { return GetString( "Base" ); }
			set { SetString( "Base", value ); }
		}

		/// <summary>
		/// Clears cached data.
		/// </summary>
		/// <remarks>
		/// <para>Immediate child elements are not told to clear their cache.</para>
		/// </remarks>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
