using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf6.Atoms;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Catalog object.
	/// </summary>
	[Category("Component")]
	[Description("The Catalog for the document.")]
	public class Catalog : IndirectObject
	{
		internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Gets the root Pages Object.
		/// </summary>
		[Category("Settings")]
		[Description("The root Pages Object.")]
		public Pages Pages {
			get {
				if (mObjects == null) {
					return null;
				}
				// The catalog stores the Pages reference as an object ID, resolved here through
				// the soup.
				int id = XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0));
				return mObjects[id] as Pages;
			}
		}

		/// <summary>
		/// Gets the root Outline Object.
		/// </summary>
		[Category("Settings")]
		[Description("The root Outline Object.")]
		public Outline Outline {
			get {
				if (mObjects == null) {
					return null;
				}
				int id = XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0));
				return mObjects[id] as Outline;
			}
		}

		/// <summary>
		/// Gets the names of all the eForm fields in the document.
		/// </summary>
		[Category("Settings")]
		[Description("The names of all the eForm fields in the document.")]
		public string[] GetFieldNames()
		{
			string value = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
			GC.KeepAlive(this);
			// Names come back escaped and comma-separated; splitting undoes the escaping so names
			// can contain commas.
			return Utilities.UnescapeStringToStringArray(value, ",");
		}

		/// <summary>
		/// Gets all the eForm fields in the document.
		/// </summary>
		[Category("Settings")]
		[Description("Get all the eForm fields in the document.")]
		public IndirectObject[] GetFields()
		{
			string value = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
			GC.KeepAlive(this);
			// IDs that do not resolve to an object give entries of a matching type or null,
			// depending on MakeArray.
			return IndirectObject.MakeArray(Utilities.StringToIntArray(value), mObjects);
		}

		internal string GetFieldString(int id)
		{
			// The id selects which field's string the native object returns; it is not a property
			// index.
			return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Fields, id));
		}
	}
}
