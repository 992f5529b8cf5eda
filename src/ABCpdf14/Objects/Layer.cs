using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A layer of visible content.
	/// </summary>
	[Category("Component"), Description("A layer of visible content.")]
	public class Layer : StreamObject, System.IEquatable<Layer>
	{
		/// <summary>
		/// Called by the factory for Layer, Gecko and subclassed layer types.
		/// </summary>
		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

	    /// <summary>
	    /// Test whether the two Pages are the same.
	    /// </summary>
	    [Category("Settings"),Description("Test whether the two Pages are the same.")]
	    new public bool Equals(Layer other)
	    {
	        return base.Equals(other);
	    }

	    /// <summary>
	    /// The Page on which the Layer is located
	    /// </summary>
	    [Category("Settings"), Description("The Page on which the Layer is located")]
		public Page Page
		{
			get
			{
				// The keep-alive holds this wrapper until the native read completes; an id of zero
				// means no page.
				int id = XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.Page,0));
				if (id != 0 && mObjects != null)
					return mObjects[id] as Page;
				return null;
			} 
		}

		/// <summary>
		/// The transform which has been applied to the visible content.
		/// </summary>
		[Category("Settings"), Description("The transform which has been applied to the visible content.")]
		public XTransform Transform { get {return new XTransform(XUtils.KeepAlive(this,mIndirectObject.get_PropString(ObjectMethod.Transform,0))); } }

		/// <summary>
		/// The transformed rect defining the bounds of the visible content on the page.
		/// </summary>
		[Category("Settings"), Description("The transformed rect defining the bounds of the visible content on the page.")]
		public XRect Rect { get {return XRect.FromPoints(Transform.TransformPoints(BaseRect.GetCorners())); } }

		/// <summary>
		/// The untransformed rect defining the bounds of the visible content on the page.
		/// </summary>
		[Category("Settings"), Description("The untransformed rect defining the bounds of the visible content on the page.")]
		public XRect BaseRect 
		{ 
			get 
			{
				return new XRect(XUtils.KeepAlive(this,mIndirectObject.get_PropString(ObjectMethod.Rect,0)));
			} 
			set
			{
				// A null rect is refused with an exception rather than being written as an empty
				// one.
				if (value == null)
					throw new System.NullReferenceException();
				SetRect(value.Left, value.Bottom, value.Width, value.Height);
			} 
		}
		internal void SetRect(double x, double y, double w, double h)
		{
    	ObjectUtils.SetRect(mIndirectObject,x,y,w,h);
			// Keeps this wrapper reachable until the native write has finished.
			System.GC.KeepAlive(this);
		}
			
		internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Layer>(inIDs,inObjects);
		}
	}
}
