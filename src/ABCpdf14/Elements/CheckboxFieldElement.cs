using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Represents a checkbox annotation field.
	/// </summary>
	public class CheckboxFieldElement: FieldElement {
		/// <summary>
		/// Initializes a new instance of the CheckboxFieldElement class.
		/// </summary>
		public CheckboxFieldElement() {
			// Checkbox fields default to indirect objects. The relation constructor runs this
			// first, so an explicit Direct option can still override it.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the CheckboxFieldElement class using the supplied atom and host.
		/// </summary>
		/// <param name="atom">The atom to use.</param>
		/// <param name="host">The host to use.</param>
		public CheckboxFieldElement( Atom atom, IndirectObject host ): this() {
			bool atomAssigned = Assign( atom, host );

			if ( !atomAssigned ) {
				throw new ArgumentException( Global_.GetString( TK.Global_argument_construction ) );
			}
		}

		/// <summary>
		/// Initializes a new instance of the CheckboxFieldElement class using the supplied indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public CheckboxFieldElement( IndirectObject obj ): this() {
			bool isAssigned = Assign( obj );

			if ( !isAssigned ) {
				throw new ArgumentException( Global_.GetString( TK.Global_argument_construction ) );
			}
		}

		/// <summary>
		/// Initializes a new instance of the CheckboxFieldElement class using the supplied relation element and options.
		/// </summary>
		/// <param name="relation">The relation element from which to obtain a host for the new element.</param>
		/// <param name="options">The CreationOptions to use.</param>
		public CheckboxFieldElement( Element relation, CreationOptions options = CreationOptions.Default ): this() {
			if ( options == CreationOptions.Indirect ) {
				Indirect = true;
			}

			if ( options == CreationOptions.Direct ) {
				Indirect = false;
			}

			// The host comes from the relation element, so relation must not be null.
			Create( relation.Host );
		}

		/// <summary>
		/// Clones this CheckboxFieldElement.
		/// </summary>
		/// <returns>The cloned CheckboxFieldElement.</returns>
		public override object Clone() {
			return Element.Clone( this, Indirect );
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
