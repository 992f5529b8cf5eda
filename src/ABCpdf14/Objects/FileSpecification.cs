using System;
using System.Collections.Generic;
using System.ComponentModel;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace WebAlvetor.ABCpdf14.Objects
{
	[Category("Component")]
	[Description("A file specification represents the name and location of a file and optionally may also include references to embedded data.")]
	public partial class FileSpecification : IndirectObject, IEquatable<FileSpecification>
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		string mPlatform = am.bkh(-420757853);

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		readonly List< string > mPlatforms = new List< string >( new string[] { am.bkh(-420757853), am.bkh(-420757864), am.bkh(-420757872), am.bkh(-420757874), am.bkh(-420757884) } );

		#region Constructors
		internal FileSpecification( NIndirectObject inIndirectObject, ObjectSoup objects ) : base( inIndirectObject, objects )
		{
		}

		internal FileSpecification( int id, ObjectSoup soup ) : base( soup.GetObjectPtr( id ), soup )
		{
		}

		/// <summary>
		/// FileSpecification constructor. Will be automatically added to the specified ObjectSoup.
		/// </summary>
		/// <param name="soup">The ObjectSoup the FileSpecification will belong to. Maybe set to null to explicitly use a standalone object.</param> 
		[Category("Settings")]
		[Description("FileSpecification constructor.")]
		public FileSpecification( ObjectSoup soup ) : base( am.bkh(-420757773) )
		{ 
			// A null soup leaves the object standalone.
			if ( soup != null )
				soup.Add( this );
		}

		/// <summary>
		/// FileSpecification constructor. Will be automatically added to the specified ObjectSoup.
		/// </summary>
		/// <param name="soup">The ObjectSoup the FileSpecification will belong to.</param>
		/// <param name="path">The path of the file to embed.</param>
		[Category("Settings")]
		[Description("FileSpecification constructor.")]
		public FileSpecification( ObjectSoup soup, string path ) : base( am.bkh(-420757773) )
		{
			// Unlike the other public constructor, soup must not be null here; it is needed both
			// for Add and for creating the EmbeddedFile.
			soup.Add( this );
			// Only the file name, URL-encoded, is stored as the path; the directory part is
			// dropped.
			Uri = HttpUtils.UrlEncode( System.IO.Path.GetFileName( path ) );
			EmbeddedFile = new EmbeddedFile( soup, path );
		}

		/// <summary>
		/// Test whether the two FileSpecifications are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two FileSpecifications are the same.")]
		public bool Equals( FileSpecification other )
		{
			return base.Equals( other );
		}
		#endregion

		#region Properties
		/// <summary>
		/// A description of the file for use in a user interface.
		/// </summary>
		[Category("Settings")]
		[Description("A description of the file for use in a user interface.")]
		public string Description
		{
			get { return GetNullableString( am.bkh(-420757816) ); }
			set { SetNullableString( am.bkh(-420757816), value ); }
		}

		/// <summary>
		/// The default platform being used for the file specification.
		/// </summary>
		[Category("Settings")]
		[Description("The default platform being used for the file specification.")]
		public string Platform
		{
			get { return mPlatform; }
			set
			{ 
				// Unknown or null platform names are ignored silently, so mPlatform always stays
				// one of the listed keys.
				if ( value != null && mPlatforms.Contains( value ) )
					mPlatform = value; 
			}
		}

		/// <summary>
		/// The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. 
		/// </summary>
		[Category("Settings")]
		[Description("The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. ")]
		public string Uri
		{
			get
			{
				string text = GetPath( mPlatform );
				// The default platform falls back to the second key when it has no entry of its
				// own, matching the mirroring done by the setter.
				if ( text == null && mPlatform == am.bkh(-420757853) )
					text = GetPath( am.bkh(-420757864) );
				return text;
			}
			set
			{
				if ( value != null && ( mPlatform == am.bkh(-420757853) || mPlatform == am.bkh(-420757864) ) )
					new System.Uri( value, System.UriKind.RelativeOrAbsolute );
				SetPath( mPlatform, value );
				// A path written under the default platform is mirrored into the second key so
				// both entries always hold the same value after this setter.
				if ( mPlatform == am.bkh(-420757853) )
					SetPath( am.bkh(-420757864), value );
			}
		}

		/// <summary>
		/// The embedded file if one has been embedded in the PDF.
		/// </summary>
		[Category("Settings")]
		[Description("The embedded file if one has been embedded in the PDF.")]
		public EmbeddedFile EmbeddedFile
		{
			get
			{
				EmbeddedFile file = GetEmbeddedFile( mPlatform );
				if ( file == null && mPlatform == am.bkh(-420757853) )
					file = GetEmbeddedFile( am.bkh(-420757864) );
				return file;
			}
			set
			{
				// Clearing the list first means assigning a single file discards any earlier
				// multi-file entry, so the two views cannot disagree.
				EmbeddedFiles = null;
				SetEmbeddedFile( mPlatform, value );
				if ( mPlatform == am.bkh(-420757853) )
					SetEmbeddedFile( am.bkh(-420757864), value );
			}
		}

		/// <summary>
		/// The embedded file if one has been embedded in the PDF.
		/// </summary>
		[Category("Settings")]
		[Description("The embedded file if one has been embedded in the PDF.")]
		public Tuple<string, EmbeddedFile>[] EmbeddedFiles
		{
			get
			{
				Tuple<string, EmbeddedFile>[] files = GetEmbeddedFiles( mPlatform );
				if ( files == null && mPlatform == am.bkh(-420757853) )
					files = GetEmbeddedFiles( am.bkh(-420757864) );
				return files;
			}
			set
			{
				SetEmbeddedFiles( mPlatform, value );
				if ( mPlatform == am.bkh(-420757853) )
					SetEmbeddedFiles( am.bkh(-420757864), value );
				// The single-file entry follows the first tuple of the list; an empty or null
				// array clears it.
				EmbeddedFile file = ( value==null || value.Length==0 ) ? null : value[0].Item2;
				SetEmbeddedFile( mPlatform, file );
				if ( mPlatform == am.bkh(-420757853) )
					SetEmbeddedFile( am.bkh(-420757864), file );
			}
		}

		/// <summary>
		/// Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.")]
		public bool Volatile
		{
			// An absent entry reads as false.
			get { return GetNullableBool( am.bkh(-420757820) ) ?? false; }
			set { SetNullableBool( am.bkh(-420757820), value ); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.
		/// </summary>
		[Category("Settings")]
		[Description("Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.")]
		public void Rationalize()
		{
			string path = null;
			EmbeddedFile file = null;
			Tuple<string, EmbeddedFile>[] files = null;
			// First pass takes, for each kind of entry, the first non-null value in mPlatforms
			// order, so earlier platforms in the list win when several disagree.
			foreach ( string key in mPlatforms )
			{
				if ( path == null ) path = GetPath( key );
				if ( file == null ) file = GetEmbeddedFile( key );
				if ( files == null ) files = GetEmbeddedFiles( key );
			}
			// Every platform except the two kept keys is removed before the collected values are
			// written back to those two, leaving them identical.
			foreach ( string key in mPlatforms )
				if ( key != am.bkh(-420757853) && key != am.bkh(-420757864) )
				{
					SetPath( key, null );
					SetEmbeddedFile( key, null );
					SetEmbeddedFiles( key, null );
				}
			// If no platform had a path, null here removes the entry rather than writing an empty
			// one.
			SetPath( am.bkh(-420757853), path );
			SetEmbeddedFile( am.bkh(-420757853), file );
			SetEmbeddedFiles( am.bkh(-420757853), files );
			SetPath( am.bkh(-420757864), path );
			SetEmbeddedFile( am.bkh(-420757864), file );
			SetEmbeddedFiles( am.bkh(-420757864), files );
		}

		/// <summary>
		/// Get the path to the file for the specified platform. If there is no matching path then null will be returned.
		/// </summary>
		[Category("Settings")]
		[Description("Get the path to the file for the specified platform. If there is no matching path then null will be returned.")]
		public string GetPath( string platform )
		{
			StringAtom stringAtom = Resolve( Atom.GetItem( Atom, platform ) ) as StringAtom;
			return stringAtom == null ? null : stringAtom.Text;
		}

		/// <summary>
		/// Set the path to the file for the specified platform. Setting to null will remove the path.
		/// </summary>
		[Category("Settings")]
		[Description("Set the path to the file for the specified platform. Setting to null will remove the path.")]
		public string SetPath( string platform, string path )
		{
			if ( path != null )
			{
				if ( platform == am.bkh(-420757864) )
					path = System.Text.Encoding.ASCII.GetString( System.Text.Encoding.ASCII.GetBytes( path ) );
				SetInfo( am.bkh(-420768582) + platform + am.bkh(-420757955), path );
			}
			else
			{
				SetInfo( am.bkh(-420768582) + platform + am.bkh(-420773729), string.Empty );
			}
			return path;
		}

		internal EmbeddedFile GetEmbeddedFile( string platform )	
		{
			DictAtom efDict = Resolve( Atom.GetItem( Atom, am.bkh(-420757975) ) ) as DictAtom;
			// The temporary stream object is disposed once the EmbeddedFile has been built from
			// its ID.
			using ( StreamObject stream = ResolveObj( Atom.GetItem( efDict, platform ) ) as StreamObject )
				return stream == null ? null : new EmbeddedFile( stream.ID, stream.Doc.ObjectSoup );
		}

		internal void SetEmbeddedFile( string platform, EmbeddedFile file )
		{
			DictAtom efDict = Resolve( Atom.GetItem( Atom, am.bkh(-420757975) ) ) as DictAtom;
			if ( file != null )
			{
				if ( efDict == null ) efDict = Atom.SetItem( Atom, am.bkh(-420757975), new DictAtom() ) as DictAtom;
				// The file is referenced indirectly, so the same stream can be shared by the
				// mirrored platform keys.
				efDict[ platform ] = new RefAtom( AddIndirectObject( file ) );
			}
			else if ( efDict != null ) efDict.Remove( platform );
		}

		internal Tuple<string, EmbeddedFile>[] GetEmbeddedFiles( string platform )
		{
			List< Tuple<string, EmbeddedFile> > files = null;
			DictAtom efsDict = Resolve( Atom.GetItem( Atom, am.bkh(-420757978) ) ) as DictAtom;
			// Null means the multi-file dictionary is absent or has nothing for this platform, so
			// the callers fall back to another platform.
			if ( efsDict != null )
			{
				ArrayAtom efArrayAtom = Resolve( Atom.GetItem( efsDict, platform ) ) as ArrayAtom;
				files = efArrayAtom == null ? null : new List< Tuple<string, EmbeddedFile> >();
				// The array holds name/stream pairs, so a trailing odd element is ignored; for
				// example 5 items give 2 files.
				int count = efArrayAtom == null ? 0 : efArrayAtom.Count / 2;
				for ( int index = 0; index < count; ++index )
				{
					StringAtom name = Resolve( efArrayAtom[ index * 2 ] ) as StringAtom;
					using ( StreamObject stream = ResolveObj( efArrayAtom[ index * 2 + 1 ] ) as StreamObject )
					{
						// A missing or non-string name becomes an empty string, and a missing
						// stream yields a null file, so each pair still produces one tuple.
						string filename = name == null ? string.Empty : name.Text;
						EmbeddedFile file = stream == null ? null : new EmbeddedFile( stream.ID, stream.Doc.ObjectSoup );
						files.Add( new Tuple< string, EmbeddedFile >( filename, file ) );
					}
				}
			}
			return files == null ? null : files.ToArray();
		}

		internal void SetEmbeddedFiles( string platform, Tuple<string, EmbeddedFile>[] files )
		{
			DictAtom efsDict = Resolve( Atom.GetItem( Atom, am.bkh(-420757978) ) ) as DictAtom;
			if ( files != null )
			{
				if ( efsDict == null ) efsDict = Atom.SetItem( Atom, am.bkh(-420757978), new DictAtom() ) as DictAtom;
				// Any existing array for this platform is replaced, not appended to.
				ArrayAtom efArrayAtom = Atom.SetItem( efsDict, platform, new ArrayAtom() ) as ArrayAtom;
				foreach ( Tuple< string, EmbeddedFile > file in files )
				{
					efArrayAtom.Add( new StringAtom( file.Item1 ) );
					efArrayAtom.Add( new RefAtom( AddIndirectObject( file.Item2 ) ) );
				}
			}
			else if ( efsDict != null ) efsDict.Remove( platform );
		}
		#endregion
	}
}
