/*
 * Exposes a stream object holding visible content together with its bounding rectangle, which is
 * read from the native object's rect text and written through ObjectUtils.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Const;

namespace WebAlvetor.ABCpdf9.Objects
{
/// <summary>
/// A layer of visible content.
/// </summary>
	[Category("Component")] [Description("A layer of visible content.")]
	public class Layer : StreamObject
	{
		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>
		/// The rect defining the bounds of the visible content.
		/// </summary>
		[Category("Settings")] [Description("The rect defining the bounds of the visible content.")]
		public XRect Rect {
			// A new XRect is parsed from the native text on each read.
			get { return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0))); }
		}

		internal void SetRect(double x, double y, double w, double h) {
			ObjectUtils.SetRect(mIndirectObject, x, y, w, h); GC.KeepAlive(this);
		}

		/// <summary>
		/// IDs whose objects are not Layers give null entries in the result.
		/// </summary>
		internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Layer>(inIDs, inObjects);
		}
	}
}
