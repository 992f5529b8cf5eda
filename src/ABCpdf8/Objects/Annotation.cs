/*
 * Wraps one native indirect object and exposes its annotation and form-field data by reading
 * values from that object, keyed by Internal.ObjectMethod codes. Each native read or write is
 * passed through XUtils.KeepAlive or followed by GC.KeepAlive, so this wrapper stays reachable
 * until the native call returns. Page resolves an integer ID through the owning ObjectSoup. Stamp
 * merges the annotation into its page and then removes the annotation object from the document.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using Internal = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// An Annotation object such as a text note or hyperlink.
	/// </summary>
	[Category("Component"),Description("An Annotation such as a text note or hyperlink.")]
	public class Annotation : IndirectObject
	{

		internal Annotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		
		[Category("Settings"),Description("The sub-type of Annotation.")]
		public string SubType {
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropString( Internal.ObjectMethod.SubType, 0 )); }
		}

		[Category("Settings"),Description("The visible text of the annotation.")]
		public string Contents {
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropString( Internal.ObjectMethod.Contents, 0 )); }
		}

		[Category("Settings"),Description("The full name of any form field associated with this annotation.")]
		public string FullName {
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropString( Internal.ObjectMethod.FullName, 0 )); }
		}

		[Category("Settings"),Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType {
			// The field type is worked out by Field.GetFieldType from the native object itself,
			// not from a stored property.
			get { FieldType fieldType = WebAlvetor.ABCpdf8.Objects.Field.GetFieldType( mIndirectObject ); GC.KeepAlive(this); return fieldType; }
		}

		[Category("Settings"),Description("The value of any form field associated with this annotation.")]
		public string FieldValue {
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropString( Internal.ObjectMethod.FieldValue, 0 )); }
			set { mIndirectObject.set_PropString( Internal.ObjectMethod.FieldValue, 0, value); GC.KeepAlive(this); }
		}

		[Category("Settings"),Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions() {
			string optionString = mIndirectObject.get_PropString( Internal.ObjectMethod.FieldOptions, 0); GC.KeepAlive(this);
			// The native value is one escaped string, which UnescapeStringToStringArray splits
			// into separate option strings.
			return Internal.Utilities.UnescapeStringToStringArray(optionString, @"");
		}

		[Category("Settings"),Description("The Page on which this annotation is located.")]
		public Page Page {
			// This returns null when there is no soup, or when the ID does not resolve to a Page,
			// because the "as" cast yields null.
			get { return ((mObjects == null) ? null : mObjects[Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32( Internal.ObjectMethod.Page, 0 ))] as Page); }
		}

		[Category("Settings"),Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect {
			// The rectangle comes back from the native object as text and is parsed by XRect's
			// string constructor.
			get { return new XRect(Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropString( Internal.ObjectMethod.Rect, 0 ))); }
		}

		[Category("Settings"),Description("Update the Appearance Stream for this Annotation.")]
		public void UpdateAppearance()
		{
			// The integer read is what triggers the native appearance update; its result is
			// discarded.
			mIndirectObject.get_PropInt32( Internal.ObjectMethod.UpdateAppearance, 0 );
			GC.KeepAlive(this);
		}

		[Category("Settings"),Description("Stamp this Annotation into the page.")]
		public void Stamp()
		{
			// The order matters: the annotation is first stamped into the page content, then
			// detached from the page, and only then deleted by ID. After Stamp returns, this
			// wrapper refers to a deleted object.
			mIndirectObject.get_PropInt32( Internal.ObjectMethod.Stamp, 0 );
			mIndirectObject.get_PropInt32( Internal.ObjectMethod.Detach, 0 );
			mObjects.Doc.Delete(ID);
			GC.KeepAlive(this);
		}
		
		//
		// Internal Methods
		//

		internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Builds one Annotation wrapper per ID through the generic base helper.
			return MakeArray<Annotation>( inIDs, inObjects );
		}
		
	}
}
