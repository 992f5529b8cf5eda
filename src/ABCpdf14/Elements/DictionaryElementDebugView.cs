/*
 * Debugger display proxy that shows a collection as a flat array; RootHidden on Items lists the
 * elements directly under the inspected object.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using System.Diagnostics;
using System.Drawing.Drawing2D;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DictionaryElementDebugView<TVal>
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private ICollection<TVal> mCollection;

		public DictionaryElementDebugView( ICollection<TVal> collection )
		{
			if ( collection == null )
			{
				throw new ArgumentNullException( am.bkh( -420828351 ) );
			}
			mCollection = collection;
		}

		[DebuggerBrowsable( DebuggerBrowsableState.RootHidden )]
		public TVal[] Items
		{
			get
			{
				// Copies on every access, so the debugger sees a snapshot taken at display time.
				TVal[] a = new TVal[mCollection.Count];
				mCollection.CopyTo( a, 0 );
				return a;
			}
		}
	}
}
