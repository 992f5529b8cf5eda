/*
 * Wraps a PDF dictionary holding F, Page and ID entries and gives typed access to them. Assign
 * accepts only dictionary atoms, so the atom-and-host constructor throws for any other atom. Page
 * may hold a number or a string, so its getter inspects the resolved value and wraps the stored
 * atom only for those two kinds. F, Page and ID are cached in fields that ClearCache resets.
 * Validate requires F, validates it as a nested element, and checks that ID has two strings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class ReferenceElement : Element
	{
		#region Supporting classes...

		private static class Factories
		{
			public static Element.Factory Page;
			public static Element.Factory ID;
		}

		#endregion

		#region Constructors

		public ReferenceElement() :
			base()
		{ }

		public ReferenceElement( Atom atom, IndirectObject host ) :
			this()
		{
			if ( Assign( atom, host ) == false )
				throw new ArgumentException( "atom" );
		}

		public ReferenceElement( IndirectObject obj ) :
			this()
		{
			if ( Assign( obj ) == false )
				throw new ArgumentException( "obj" );
		}

		public ReferenceElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
		{
			if ( options == CreationOptions.Indirect )
				this.Indirect = true;

			if ( options == CreationOptions.Direct )
				this.Indirect = false;

			this.Create( relation.Host );
		}

		public override bool Assign( Atom atom, IndirectObject host )
		{
			// Order matters: base.Assign must succeed and set this.Atom before its type is tested,
			// so a number or array atom makes Assign return false.
			return base.Assign( atom, host ) && this.Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<ReferenceElement>( this, this.Indirect );
		}

		#endregion

		#region Other

		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );

			// F and Page are appended after the inherited required keys; ID is not added and stays
			// optional.
			entries.AddRange( new string[] {
				DictKeyReferenceElement.F,
				DictKeyReferenceElement.Page,
			} );
		}

		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion pdfv = base.GetEntryVersion( entry );
			if ( pdfv != PDFVersion.PDF10 )
				return pdfv;

			switch ( entry )
			{
				case DictKeyReferenceElement.F:
				case DictKeyReferenceElement.Page:
				case DictKeyReferenceElement.ID:
					pdfv = PDFVersion.PDF10;
					break;
			}

			return pdfv;
		}

		public override void Validate( Validation validation )
		{
			try
			{
				if ( validation.Start( this ) == false )
					return;

				base.Validate( validation );

				this.ValidationContext = validation;

				#region Entries

				validation.Start( DictKeyReferenceElement.F );
				{
					// F is required: if absent it is reported as missing, otherwise the file
					// specification is validated as a nested element.
					FileSpecificationElement entry = this.EntryF;
					if ( entry == null )
						validation.ReportMissingRequiredEntry();
					if ( entry != null ) entry.Validate( validation );
				}

				validation.Start( DictKeyReferenceElement.Page );
				{
					Element entry = this.EntryPage;
					if ( entry != null && entry.Atom is NumAtom )
					{
						int num = ( (NumAtom) entry.Atom ).Num;
					}
					if ( entry != null && entry.Atom is StringAtom )
					{
						string text = ( (StringAtom) entry.Atom ).Text;
					}
				}

				validation.Start( DictKeyReferenceElement.ID );
				{
					IList<string> idcol = this.EntryID;
					if ( idcol != null )
					{
						int idcount = idcol.Count;
						// ID must hold exactly two strings; a one-string array, for example, is
						// reported as ReportIncorrectNumberOfEntries(2, 1).
						if ( idcount != 2 )
							validation.ReportIncorrectNumberOfEntries( 2, idcount );
						try
						{
							this.mEntryID.ValidationContext = this.ValidationContext;
							for ( int id = 0; id < idcount; id++ )
							{
								string entry = idcol[id];
							}
						}
						finally { this.mEntryID.ValidationContext = null; }
					}
				}
				#endregion
			}
			catch ( Exception ex )
			{
				validation.ReportException( this, ex );
			}
			finally
			{
				this.ValidationContext = null;

				validation.Finish( this );
			}
		}
		#endregion


		#region Entries

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected FileSpecificationElement mEntryF = null;
		public FileSpecificationElement EntryF
		{
			get
			{
				if ( this.mEntryF == null )
					this.mEntryF = this.GetElement<FileSpecificationElement>( DictKeyReferenceElement.F, false, ElementFactories.FileSpecificationFactory );
				return this.mEntryF;
			}
			set
			{
				this.mEntryF = this.SetElement<FileSpecificationElement>( DictKeyReferenceElement.F, false, ElementFactories.FileSpecificationFactory, value );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryPage = null;
		public Element EntryPage
		{
			get
			{
				if ( this.mEntryPage == null )
				{
					// The raw entry is read without resolution and resolved through the host only
					// to decide its kind; the wrapper keeps atom_ itself, so an indirect reference
					// stays a reference inside mEntryPage.
					var atom_ = DictAtom[DictKeyReferenceElement.Page] as Atom;
					var resolved_ = this.Host.Resolve( atom_ );
					// If the resolved value is neither a number nor a string, the cache stays null
					// and the next get repeats the lookup.
					if ( resolved_ != null )
					{
						if ( resolved_ is NumAtom )
						{
							this.mEntryPage = new Element( atom_, this.Host );
						}
						else if ( resolved_ is StringAtom )
						{
							this.mEntryPage = new Element( atom_, this.Host );
						}
					}
				}
				return this.mEntryPage;
			}
			set
			{
				// Any non-null value goes to SetElement with the autodetect factory; null is
				// passed to SetElement with no factory.
				if ( value != null && value.Atom is NumAtom )
					this.mEntryPage = this.SetElement<Element>( DictKeyReferenceElement.Page, false, ElementFactories.AutodetectFactory, value );
				else if ( value != null && value.Atom is StringAtom )
					this.mEntryPage = this.SetElement<Element>( DictKeyReferenceElement.Page, false, ElementFactories.AutodetectFactory, value );
				else if ( value != null )
					this.mEntryPage = this.SetElement<Element>( DictKeyReferenceElement.Page, false, ElementFactories.AutodetectFactory, value );
				else
					this.mEntryPage = this.SetElement<Element>( DictKeyReferenceElement.Page, false, null, null );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntryID = null;
		public IList<string> EntryID
		{
			get
			{
				// Lazy load of ID as a string array using AtomicTypes.Strings.
				if ( this.mEntryID == null )
					this.mEntryID = this.GetAtomicArrayElement<string>( DictKeyReferenceElement.ID, false, AtomicTypes.Strings );
				return this.mEntryID;
			}
			set
			{
				this.mEntryID = this.SetAtomicArrayElement<string>( DictKeyReferenceElement.ID, AtomicTypes.Strings, this.mEntryID, value );
			}
		}
		#endregion

		#region Other

		/// <summary>
		/// Resets F, Page and ID so that the next get of each rereads the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			this.mEntryF = null;
			this.mEntryPage = null;
			this.mEntryID = null;
		}
		#endregion
	}
}
