using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf14.Objects {
///
/// <summary>
///Represents a view of HTML, as returned by <see cref='Doc.AddImageHtml(String,Boolean,Int32,Boolean,Boolean)'/>
///</summary>
[Category("Component")]
[Description("A view onto a larger underlying graphic.")]
public class ViewLayer : Layer, IEquatable<ViewLayer> {
    internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
    ///
    /// <summary>
    ///Test whether the two ViewLayers are the same.
    ///</summary>
    [Category("Settings")]
    [Description("Test whether the two ViewLayers are the same.")]
    public bool Equals(ViewLayer other) { return base.Equals(other); }

    ///
    /// <summary>
    ///The content width of the image.
    ///</summary>
    [Category("Settings")]
    [Description("The content width of the image.")]
    public virtual int ContentWidth {
        // Each property reads the native object on every call, and none is cached.
        get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth, 0)); }
    }
    ///
    /// <summary>
    ///The content height of the image.
    ///</summary>
    [Category("Settings")]
    [Description("The content height of the image.")]
    public virtual int ContentHeight {
        get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight, 0)); }
    }
    ///
    /// <summary>
    ///The scroll width of the image.
    ///</summary>
    [Category("Settings")]
    [Description("The scroll width of the image.")]
    public virtual int ScrollWidth {
        get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0)); }
    }
    ///
    /// <summary>
    ///The scroll height of the image.
    ///</summary>
    [Category("Settings")]
    [Description("The scroll height of the image.")]
    public virtual int ScrollHeight {
        get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0)); }
    }
    ///
    /// <summary>
    ///The offset to the top of the current page.
    ///</summary>
    [Category("Settings")]
    [Description("The offset to the top of the current page.")]
    public virtual int PageOffset {
        // Offset of the current page's top within the full rendered content.
        get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0)); }
    }
    ///
    /// <summary>
    ///The width of the content on the current page.
    ///</summary>
    [Category("Settings")]
    [Description("The width of the content on the current page.")]
    public virtual int PageWidth {
        get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageWidth, 0)); }
    }
    ///
    /// <summary>
    ///The height of the content on the current page.
    ///</summary>
    [Category("Settings")]
    [Description("The height of the content on the current page.")]
    public virtual int PageHeight {
        get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0)); }
    }
    ///
    /// <summary>
    ///Whether the image is truncated.
    ///</summary>
    [Category("Settings")]
    [Description("Whether the image is truncated.")]
    public virtual bool Truncated {
        // Reported by the native object, so the getter adds no check of its own.
        get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0)); }
    }
    internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray < ViewLayer > (inIDs, inObjects); }
}
}
