using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf6.Atoms;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Annotation.
	/// </summary>
	[Category("Component")]
	[Description("An Annotation such as a text note or hyperlink.")]
	public class Annotation : IndirectObject
	{
		internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Gets the sub-type of Annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The sub-type of Annotation.")]
		public string SubType
		{
			get
			{
				// The native call runs before KeepAlive is reached, so this wrapper cannot be
				// collected and its native object released while the property is still being read.
				return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0));
			}
		}

		/// <summary>
		/// Gets the visible contents of the annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The visible text of the annotation.")]
		public string Contents
		{
			get
			{
				return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0));
			}
		}

		/// <summary>
		/// Gets the full name of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The full name of any form field associated with this annotation.")]
		public string FullName
		{
			get
			{
				return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0));
			}
		}

		/// <summary>
		/// Gets the FieldType of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType {
			get {
				// The result is stored first so that GC.KeepAlive runs after the native read has
				// finished.
				FieldType result = Field.GetFieldType(mIndirectObject);
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Gets or sets the value of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The value of any form field associated with this annotation.")]
		public string FieldValue
		{
			get
			{
				return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
			}
			set
			{
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets the possible values for any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions()
		{
			// The options come back as one escaped, comma-separated string and are split into
			// separate values here.
			string value = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(value, ",");
		}

		/// <summary>
		/// Gets the Page on which this annotation is located.
		/// </summary>
		[Category("Settings")]
		[Description("The Page on which this annotation is located.")]
		public Page Page {
			get {
				// An annotation with no object soup cannot resolve IDs, so it reports no page
				// rather than throwing.
				if (mObjects == null) {
					return null;
				}
				int id = XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
				// The "as" cast yields null when the ID does not resolve to a Page.
				return mObjects[id] as Page;
			}
		}

		/// <summary>
		/// Gets the rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[Category("Settings")]
		[Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect {
			get {
				return new XRect(XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
			}
		}

		/// <summary>
		/// Update the Appearance Stream for this Annotation.
		/// </summary>
		[Category("Settings")]
		[Description("Update the Appearance Stream for this Annotation.")]
		public void UpdateAppearance() {
			// The returned integer is discarded; the read itself asks the native side to rebuild
			// the appearance.
			mIndirectObject.get_PropInt32(ObjectMethod.UpdateAppearance, 0);
			GC.KeepAlive(this);
		}

		internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return IndirectObject.MakeArray<Annotation>(inIDs, inObjects);
		}
	}
}
