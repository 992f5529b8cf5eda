/*
 * Keeps an XRect and a document's info entries in step, with the entry key built from mName.
 * UpdateDocFromXRect writes the rect's string, or an empty string, to the object's entry.
 * UpdateXRectFromDoc reads the entry back, climbing parent objects through mParent until it finds
 * a value.
 */
using System;

namespace WebAlvetor.ABCpdf14
{
	/// <exclude/>
	internal class DocToXRectSynchonizer
	{
		private Objects.IndirectObject	mIO;
		private string					mName;
		private string					mParent;
		private bool					mActive;


		/// <exclude/>
		public DocToXRectSynchonizer( Objects.IndirectObject io, string path, string parent )
		{
			mIO		= io;
			mName	= path;
			mParent	= parent;
			mActive	= true;
		}


		/// <exclude/>
		public XRect UpdateDocFromXRect( XRect rect )
		{
			if( !mActive )
				return rect;

			Doc doc = ( mIO != null ) ? mIO.Doc : null;
			if( doc == null )
				return rect;

			if( rect != null )
				doc.SetInfo( mIO.ID, mName + am.bkh( -420773725 ), rect.String );
			else
				doc.SetInfo( mIO.ID, mName + am.bkh( -420773729 ), "" );

			return rect;
		}


		/// <exclude/>
		public XRect UpdateXRectFromDoc( XRect rect )
		{
			Doc doc = ( mIO != null ) ? mIO.Doc : null;
			if( rect == null || doc == null )
				return null;

			int id = mIO.ID;
			try 
			{ 
				// While this is false, any UpdateDocFromXRect call made during the read returns
				// without writing.
				mActive = false;
				string val = "";
				// Checks at most 99 objects, stopping at the first non-empty value or when the
				// parent ID is 0.
				for( int ii = 1; ii < 100; ii++ )
				{
					val = doc.GetInfo( id, mName + am.bkh( -420773750 ) );
					if( val.Length > 0 )
					{
						rect.mRect.String = val;
						break;
					}

					id = ( mParent != null ) ? doc.GetInfoInt( id, mParent + am.bkh( -420773753 ) ) : 0;
					if( id == 0 )
						break;
				}

				// No object in the chain held a value, so the rect is zeroed and null is returned.
				if( id == 0 )
					rect.SetRect( 0, 0, 0, 0 );
			}
			finally { mActive = true; }

			System.GC.KeepAlive( rect );

			if( id == 0 )
				return null;

			return rect;
		}
	}
}
