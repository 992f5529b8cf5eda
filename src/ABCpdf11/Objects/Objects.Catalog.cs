/*
 * Exposes the document Catalog. Pages, Outline, field names and IDs, content analysis and field
 * strings are read through property calls on the wrapped native object, each passed through
 * XUtils.KeepAlive together with this. Metadata, GetFonts and GetEmbeddedFiles work on atoms and
 * the object soup directly. GetEmbeddedFiles walks the EmbeddedFiles name tree under the Names
 * dictionary, recursing through Kids and reading Names arrays of key/value pairs into one
 * dictionary.
 */
namespace WebAlvetor.ABCpdf11.Objects
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using WebAlvetor.ABCpdf14.Internal;
  using WebAlvetor.ABCpdf11.Atoms;
  using WebAlvetor.ABCpdf14;
  using WebAlvetor.ABCpdf14.Xfa;

  /// <summary>
  /// Represents a Catalog.
  /// </summary>
  [Category( "Component" )]
  [Description( "The Catalog for the document." )]
  public class Catalog : IndirectObject, IEquatable<Catalog>
  {
    internal Catalog( NIndirectObject inIndirectObject, ObjectSoup objects ) :
      base( inIndirectObject, objects )
    {
    }

    [Category( "Settings" )]
    [Description( "Test whether the two Catalogs are the same." )]
    public bool Equals( Catalog other ) => base.Equals( other );

    [Category( "Settings" )]
    [Description( "The root Pages Object." )]
    public Pages? Pages => mObjects?[ XUtils.KeepAlive( this, mIndirectObject.get_PropInt32( ObjectMethod.Pages, 0 ) ) ] as Pages;

    [Category( "Settings" )]
    [Description( "The root Outline Object." )]
    public Outline? Outline => mObjects?[ XUtils.KeepAlive( this, mIndirectObject.get_PropInt32( ObjectMethod.Outline, 0 ) ) ] as Outline;

    [Category( "Settings" )]
    [Description( "Any document level Metadata." )]
    public Metadata? Metadata
    {
      get =>
        ResolveObj( Atom.GetItem( Atom, "Metadata" ) ) as Metadata;

      // Assigning null removes the Metadata entry instead of storing a null reference.
      set
      {
        if ( value != null )
        {
          Atom.SetItem( Atom, "Metadata", new RefAtom( value ) );
        }
        else
        {
          Atom.RemoveItem( Atom, "Metadata" );
        }
      }
    }

    [Category( "Settings" )]
    [Description( "The names of all the eForm fields in the document." )]
    public string[] GetFieldNames() => XUtils.KeepAlive( this, mIndirectObject.get_PropString( ObjectMethod.FieldNames, 0 ) ).UnescapeStringToStringArray( "\n" ).RemoveDuplicates();

    [Category( "Settings" )]
    [Description( "Get all the eForm fields in the document." )]
    public IndirectObject[] GetFields() => MakeArray( XUtils.KeepAlive( this, mIndirectObject.get_PropString( ObjectMethod.FieldIDs, 0 ) ).StringToIntArray(), mObjects );

    [Category( "Settings" )]
    [Description( "Perform whole document analysis of page contents." )]
    public void AnalyzeContent() => XUtils.KeepAlive( this, mIndirectObject.get_PropInt32( ObjectMethod.Analyze, 0 ) );

    internal void ClearContentAnalysis() => XUtils.KeepAlive( this, mIndirectObject.get_PropInt32( ObjectMethod.ClearAnalysis, 0 ) );

    [Category( "Settings" )]
    [Description( "Gets all the fonts in this document." )]
    public FontObject[] GetFonts()
    {
      var array = new List<FontObject>();
      var types = new ObjectType[] { ObjectType.Font, ObjectType.FontDesc };
      // Scans every object in the soup, asking for Font or FontDesc types; only results that are
      // FontObject instances are kept.
      for ( int i = 0; i < mObjects!.Count; i++ ) {
        if ( mObjects.GetObjectOfType( i, types ) is FontObject font ) {
            array.Add( font );
        }
      }
      return array.ToArray();
    }

    [Category( "Settings" )]
    [Description( "Gets all the embedded files in this document." )]
    public IDictionary<string, FileSpecification> GetEmbeddedFiles()
    {
      Atom atom = Resolve( Atom.GetItem( Atom, "Names" ) );
      Atom dictAtom = Resolve( Atom.GetItem( atom, "EmbeddedFiles" ) );
      var names = new Dictionary<string, FileSpecification>();
      // 100 is the depth budget that stops recursion through a deeply nested or cyclic Kids chain.
      GetEmbeddedFiles( Doc.ObjectSoup, dictAtom, names, 100 );
      return names;
    }

    private void GetEmbeddedFiles( ObjectSoup objects, Atom dictAtom, Dictionary<string, FileSpecification> names, int depth )
    {
      dictAtom = Resolve( dictAtom );
      // The post-decrement lets a start of 100 visit 101 levels (100 down to 0) before returning;
      // a missing or non-dictionary node ends that branch without error.
      if ( depth-- < 0 ||
        dictAtom == null || !( dictAtom is DictAtom ) )
        return;

      var kidsAtom = Resolve( Atom.GetItem( dictAtom, "Kids" ) ) as ArrayAtom;
      if ( kidsAtom != null )
      {
        foreach ( var kidAtom in kidsAtom )
        {
          GetEmbeddedFiles( objects, kidAtom, names, depth );
        }
      }

      var namesAtom = Resolve( Atom.GetItem( dictAtom, "Names" ) ) as ArrayAtom;
      if ( namesAtom != null )
      {
        // Names alternates key and value entries, so an odd trailing entry is ignored; for example
        // 5 entries give 2 pairs.
        int namesCount = namesAtom.Count / 2;
        for ( int i = 0; i < namesCount; i++ )
        {
          StringAtom nameAtom = Resolve( namesAtom[ i * 2 ] ) as StringAtom;
          // The resolved object is disposed at the end of the iteration, after its ID and soup
          // have been handed to the FileSpecification.
          using var fileSpecAtom = ResolveObj( namesAtom[ i * 2 + 1 ] );
          // A repeated key overwrites the earlier entry, so the last pair seen in tree order wins.
          names[ nameAtom.Text ] = new FileSpecification( fileSpecAtom.ID, fileSpecAtom.Doc.ObjectSoup );
        }
      }
    }

    internal string GetFieldString( int id ) => XUtils.KeepAlive( this, mIndirectObject.get_PropString( ObjectMethod.Fields, id ) );
  }
}
