/*
 * Exposes a native annotation object through read-only properties, plus a settable form-field
 * value. Each property reads or writes one ObjectMethod-keyed property on mIndirectObject and
 * keeps the wrapper alive until the native call returns. Page is resolved by looking up an object
 * ID in the shared ObjectSoup. Field options come back as one escaped string that is split into an
 * array.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Objects {

	///	<summary>
	/// An Annotation such as a text note or hyperlink.
	/// </summary>
	[Category("Component")]
	[Description("An Annotation such as a text note or hyperlink.")]
	public class Annotation : IndirectObject {

		internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		[Category("Settings")]
		[Description("The sub-type of Annotation.")]
		public string SubType { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0)); } }

		[Category("Settings")]
		[Description("The visible text of the annotation.")]
		public string Contents { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0)); } }

		[Category("Settings")]
		[Description("The full name of any form field associated with this annotation.")]
		public string FullName { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); } }

		[Category("Settings")]
		[Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType { get { var v = Field.GetFieldType(mIndirectObject); GC.KeepAlive(this); return v; } }

		[Category("Settings")]
		[Description("The value of any form field associated with this annotation.")]
		public string FieldValue {
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); }
			set { mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); GC.KeepAlive(this); }
		}

		[Category("Settings")]
		[Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions() { var v = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0); GC.KeepAlive(this); return Utilities.UnescapeStringToStringArray(v, am.bkh(-420773171)); }

		[Category("Settings")]
		[Description("The Page on which this annotation is located.")]
		public Page Page { get { return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page : null; } }

		[Category("Settings")]
		[Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect { get { return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0))); } }

		[Category("Settings")]
		[Description("Update the Appearance Stream for this Annotation.")]
		public void UpdateAppearance() { mIndirectObject.get_PropInt32(ObjectMethod.UpdateAppearance, 0); GC.KeepAlive(this); }

		internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<Annotation>(inIDs, inObjects); }

	}

}
