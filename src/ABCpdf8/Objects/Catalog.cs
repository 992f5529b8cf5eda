/*
 * Exposes the document's catalog. It resolves the root Pages and Outline objects from native IDs
 * through the ObjectSoup. It also reads form field names and IDs as encoded strings and turns them
 * into arrays. AnalyzeContent triggers native analysis, and GetFonts scans the soup rather than
 * the native object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Internal = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// The Catalog object for the document.
	/// </summary>
	[Category("Component"),Description("The Catalog for the document.")]
	public class Catalog : IndirectObject
	{
		
		internal Catalog(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		[Category("Settings"),Description("The root Pages Object.")]
		public Pages Pages {
			// This returns null if there is no soup or the ID is not a Pages object; Outline below
			// follows the same rule.
			get { return ((mObjects == null) ? null : mObjects[Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32( Internal.ObjectMethod.Pages, 0 ))] as Pages); }
		}

		[Category("Settings"),Description("The root Outline Object.")]
		public Outline Outline {
			get { return ((mObjects == null) ? null : mObjects[Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32( Internal.ObjectMethod.Outline, 0 ))] as Outline); }
		}
		
		[Category("Settings"),Description("The names of all the eForm fields in the document.")]
		public string[] GetFieldNames() {
			string fieldNames = mIndirectObject.get_PropString( Internal.ObjectMethod.FieldNames, 0); GC.KeepAlive(this);
			return Internal.Utilities.UnescapeStringToStringArray(fieldNames, @"");
		}

		[Category("Settings"),Description("Get all the eForm fields in the document.")]
		public IndirectObject[] GetFields() {
			string fieldIDs = mIndirectObject.get_PropString( Internal.ObjectMethod.FieldIDs, 0); GC.KeepAlive(this);
			// The field IDs arrive as one string, are parsed into integers, and are then wrapped
			// as objects from the soup.
			return IndirectObject.MakeArray(Internal.Utilities.StringToIntArray(fieldIDs), mObjects);
		}
		
		[Category("Settings"),Description("Perform whole document analysis of page contents.")]
		public void AnalyzeContent() {
			// Reading this property is what runs the analysis; the returned value is discarded.
			mIndirectObject.get_PropInt32( Internal.ObjectMethod.Analyze, 0); GC.KeepAlive(this);
		}

		[Category("Settings"),Description("Gets all the fonts in this document.")]
		public FontObject[] GetFonts() {
			List<FontObject> fonts = new List<FontObject>();
			// Every object in the soup is visited, so the cost grows with the size of the
			// document.
			foreach (IndirectObject entry in mObjects) {
				if (entry is FontObject) fonts.Add((FontObject) entry);
			}
			return fonts.ToArray();
		}

		internal string GetFieldString(int id)
		{
			// Unlike the other reads, this one passes id as the index argument, so the native
			// object returns data for that field.
			return Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropString( Internal.ObjectMethod.Fields, id ));
		}
	}
}
