/*
 * Wraps the document catalog. Pages and Outline read an object ID from the native catalog and
 * resolve it through the soup, giving null when there is no soup or the object has a different
 * type. Field names and field IDs each arrive as one string, which is split into a string array or
 * into IDs wrapped as objects.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Objects {

	[Category("Component")]
	[Description("The Catalog for the document.")]
	public class Catalog : IndirectObject {

		internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		[Category("Settings")]
		[Description("The root Pages Object.")]
		public Pages Pages { get { return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages : null; } }

		[Category("Settings")]
		[Description("The root Outline Object.")]
		public Outline Outline { get { return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline : null; } }

		[Category("Settings")]
		[Description("The names of all the eForm fields in the document.")]
		public string[] GetFieldNames() { var v = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0); GC.KeepAlive(this); return Utilities.UnescapeStringToStringArray(v, am.bkh(-420773171)); }

		[Category("Settings")]
		[Description("Get all the eForm fields in the document.")]
		public IndirectObject[] GetFields() { var v = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0); GC.KeepAlive(this); return IndirectObject.MakeArray(Utilities.StringToIntArray(v), mObjects); }

		/// <summary>
		/// Unlike the other reads, this passes id as the property index instead of 0, so the native
		/// side selects the field by that value.
		/// </summary>
		internal string GetFieldString(int id) {  return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Fields, id)); }

	}
}
