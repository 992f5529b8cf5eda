/*
 * Gives push-button form fields their own FieldElement type, with constructors and a typed Clone.
 * Their entries and behaviour come from FieldElement.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements {
	public class PushbuttonFieldElement : FieldElement {
		#region Constructors
		public PushbuttonFieldElement()
			: base() {
			// New instances default to indirect objects. Only the Direct option of the relation
			// constructor turns that off before Create.
			Indirect = true;
		}

		public PushbuttonFieldElement( Atom atom, IndirectObject host )
			: this() {

			if ( !Assign( atom, host ) )
				throw new ArgumentException( Resources.Error600 );
		}
		public PushbuttonFieldElement( IndirectObject obj )
			: this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( Resources.Error600 );
		}
		/// <summary>
		/// With Default, the indirect setting made by the parameterless constructor is kept.
		/// </summary>
		public PushbuttonFieldElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}
		#endregion

		#region Clone
		public override object Clone() {
			return Clone<PushbuttonFieldElement>( this, Indirect );
		}
		#endregion


		#region Cache
		/// <summary>
		/// The class has no cache of its own, so clearing defers entirely to FieldElement.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
		#endregion
	}
}
