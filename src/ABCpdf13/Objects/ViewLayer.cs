/*
 * Reads the content size, scroll extent, page placement and truncation of a view layer from its
 * native object. Every property makes a fresh native call on each access, with no caching, and
 * keeps this object alive until that call returns. The properties are virtual, so a subclass can
 * supply its own values.
 */
using System;
using System.ComponentModel;
using num=WebAlvetor.ABCpdf14.Internal.NCore;
using WebAlvetor.ABCpdf13.Atoms;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf13.Objects {
   [Category("Component")]
   [Description("A view onto a larger underlying graphic.")]
   public class ViewLayer : Layer, IEquatable<ViewLayer> {

      internal ViewLayer(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : 
         base(inIndirectObject, objects) {
         
      }

      /// <summary>
      /// Defers to the base layer comparison; no ViewLayer state takes part.
      /// </summary>
      [Category("Settings")]
      [Description("Test whether the two ViewLayers are the same.")]
      public bool Equals(ViewLayer other) {
         return base.Equals(other);
      }

      /// <summary>
      /// Nothing is cached, so two reads can differ if the native object changes between them, and
      /// each read costs a native call.
      /// </summary>
      [Category("Settings")]
      [Description("The content width of the image.")]
      public virtual int ContentWidth {
         get {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth, PropFlags.None));
         }
      }

      [Category("Settings")]
      [Description("The content height of the image.")]
      public virtual int ContentHeight {
         get {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight, PropFlags.None));
         }
      }

      [Category("Settings")]
      [Description("The scroll width of the image.")]
      public virtual int ScrollWidth {
         get {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, PropFlags.None));
         }
      }

      [Category("Settings")]
      [Description("The scroll height of the image.")]
      public virtual int ScrollHeight {
         get {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, PropFlags.None));
         }
      }

      /// <summary>
      /// PageOffset, PageWidth and PageHeight are separate native reads; this class does not relate
      /// them to the content or scroll sizes.
      /// </summary>
      [Category("Settings")]
      [Description("The offset to the top of the current page.")]
      public virtual int PageOffset {
         get {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, PropFlags.None));
         }
      }

      [Category("Settings")]
      [Description("The width of the content on the current page.")]
      public virtual int PageWidth {
         get {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageWidth, PropFlags.None));
         }
      }

      [Category("Settings")]
      [Description("The height of the content on the current page.")]
      public virtual int PageHeight {
         get {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, PropFlags.None));
         }
      }

      [Category("Settings")]
      [Description("Whether the image is truncated.")]
      public virtual bool Truncated {
         get {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, PropFlags.None));
         }
      }

      /// <summary>
      /// Turns native object ids into a ViewLayer array through the shared IndirectObject helper,
      /// with inObjects supplying the objects.
      /// </summary>
      internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
         return IndirectObject.MakeArray<ViewLayer>(inIDs, inObjects);
      }
   }
}
