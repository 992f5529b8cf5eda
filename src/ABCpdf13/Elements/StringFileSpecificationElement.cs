using System;

namespace WebAlvetor.ABCpdf13.Elements {

#pragma warning disable 1591
#if ABCPDF

	public
#else
	internal
#endif
	class StringFileSpecificationElement : FileSpecificationElement {

		public StringFileSpecificationElement() {
		}

		public StringFileSpecificationElement( Atoms.Atom atom, Objects.IndirectObject host )
			: this() {

			if (!Assign( atom, host )) {
				throw new ArgumentException( "atom" );
			}
		}

		public StringFileSpecificationElement( Objects.IndirectObject obj )
		: this() {

			if (!Assign( obj )) {
				throw new ArgumentException( "obj" );
			}
		}

		public StringFileSpecificationElement( Element relation, CreationOptions options = CreationOptions.Default )
		: this() {

			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}

			if (options == CreationOptions.Direct) {
				Indirect = false;
			}

			Create( relation.Host );
		}

		protected override void Create( Objects.IndirectObject host ) {

			Assign( new Atoms.StringAtom(), host );
		}

		public override bool Assign( Atoms.Atom atom, Objects.IndirectObject host ) {

			return base.Assign( atom, host ) && Atom is Atoms.StringAtom;
		}


		/// <summary>
		/// Gets or sets the string specification.
		/// </summary>
		public string EntryString {
			get {
				return StringAtom.Text;
			}
			set {
				StringAtom.Text = value;
			}
		}
	}
#pragma warning restore 1591

}
