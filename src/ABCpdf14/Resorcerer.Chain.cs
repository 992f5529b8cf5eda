using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.Docling;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14 {
	public partial class Resorcerer {
		/// <summary>
		/// Search for a resource along a chain of owners, the innermost first (for example a form,
		/// then the forms or page that draw it): the first owner that has the resource gives it.
		/// </summary>
		public AtomAndObject GetResource( IList<IndirectObject> owners, ResourceType type, string name ) {
			foreach( IndirectObject owner in owners ) {
				AtomAndObject found = GetResource( owner, type, name );
				if( found != null ) return found;
			}
			return null;
		}
	}
}
