/*
 * Wraps a stream of visible page content that has a page reference, an untransformed rectangle and
 * a transform. Reads go to the native object's properties. Rect combines BaseRect and Transform
 * into page-space bounds. Each native call is wrapped in XUtils.KeepAlive or followed by
 * GC.KeepAlive, so this wrapper stays reachable until the native call returns.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	[Category("Component")]
	[Description("A layer of visible content.")]
	public class Layer : StreamObject, System.IEquatable<Layer>
	{
		[Category("Settings")]
		[Description("The Page on which the Layer is located")]
		public Page Page
		{
			get
			{
				// The page is stored as an object ID, and 0 means there is no page.
				int num = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
				if (num != 0 && mObjects != null)
				{
					// The as cast yields null if the ID refers to an object that is not a Page.
					return mObjects[num] as Page;
				}
				return null;
			}
		}

		[Category("Settings")]
		[Description("The transform which has been applied to the visible content.")]
		public XTransform Transform => new XTransform(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Transform, 0)));

		[Category("Settings")]
		[Description("The transformed rect defining the bounds of the visible content on the page.")]
		public XRect Rect => XRect.FromPoints(Transform.TransformPoints(BaseRect.GetCorners()));

		[Category("Settings")]
		[Description("The untransformed rect defining the bounds of the visible content on the page.")]
		public XRect BaseRect
		{
			get
			{
				return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
			}
			set
			{
				if (value == null)
				{
					// A null rectangle is rejected explicitly here, before its members are read
					// for SetRect.
					throw new System.NullReferenceException();
				}
				// The rectangle is stored from its left-bottom origin plus width and height, not
				// from its two corners.
				SetRect(value.Left, value.Bottom, value.Width, value.Height);
			}
		}

		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		[Category("Settings")]
		[Description("Test whether the two Pages are the same.")]
		public bool Equals(Layer other)
		{
			return base.Equals(other);
		}

		internal void SetRect(double x, double y, double w, double h)
		{
			ObjectUtils.SetRect(mIndirectObject, x, y, w, h);
			// Keeps the wrapper alive until ObjectUtils.SetRect has finished with the native
			// object.
			System.GC.KeepAlive(this);
		}

		internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Layer>(inIDs, inObjects);
		}
	}
}
