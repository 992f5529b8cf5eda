using System;
using System.Drawing;
using System.ComponentModel;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Operations
{
  /// <summary>Represents a Doc Rendering operation.</summary>
  [Category("Component")]
  [Description("Operation to render pages in a document.")]
  public sealed class RenderOperation : Operation
  {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private NRenderOpts mRenderOpts;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WebAlvetor.ABCpdf9.Objects.Page mPage;

    /// <summary>Initializes a new instance of the <see cref="WebAlvetor.ABCpdf9.Operations.RenderOperation"/> class.</summary>
    /// <param name="doc">Document to operate on.</param>
    [Category("Settings")]
    [Description("RenderOperation constructor.")]
    public RenderOperation(Doc doc)
    {
      mPage = doc.mObjects[doc.Page] as WebAlvetor.ABCpdf9.Objects.Page;
      mRenderOpts = new NRenderOpts();

      // prepare document to render
      doc.Rendering.ApplyMetadata();

      // The options from RenderInit replace the empty instance created above, and Dispose deletes
      // whatever this field holds.
      mRenderOpts = mPage.mIndirectObject.RenderInit();
      // keep the page alive
      GC.KeepAlive(mPage);
    }

    /// <summary>Finalizes an instance of the <see cref="WebAlvetor.ABCpdf9.Operations.RenderOperation"/> class.</summary>
    [Category("Settings")]
    [Description("RenderOperation destructor.")]
    ~RenderOperation()
    {
      // Runs from the finalizer, so only the native render options are released here and managed
      // references are left alone.
      Dispose(false);
    }

    /// <summary>Dispose of the Operation.</summary>
    [Category("Settings")]
    [Description("Dispose of the Operation.")]
    protected override void Dispose(bool disposing)
    {
      // Resetting to an empty instance after Delete means a second Dispose call deletes the empty
      // one, not the released options again.
      mRenderOpts.Delete();
      mRenderOpts = new NRenderOpts();

      // Managed references are cleared only on an explicit Dispose, since the finalizer must not
      // touch other managed objects.
      if (disposing)
      {
        mPage = null;
      }
      
      base.Dispose(disposing);
    }

    /// <summary>Renders and saves the document.</summary>
    /// <param name="path">The name of the file to save to.</param>
    [Category("Operation")]
    [Description("Renders the current page in the document.")]
    public void Save(string path)
    {
      ObjectSoup doc = mPage.mObjects;

      // The page can outlive its document; without this check the render call would work against a
      // lost object soup.
      if (doc == null)
        throw PDFException.Create(Defaults.DocumentReferenceLost);

      // set operation callback
      CallbackData data = new CallbackData(this, doc);
      // The callback lets the native render report progress to this operation through the
      // CallbackData built above.
      OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(data.Callback));
      sentry.RenderSave(mPage.mIndirectObject, mRenderOpts, path,
        mPage.Doc.mDoc.SaveAppend);

      // Keeps the callback data reachable until the native call has returned, so the delegate
      // cannot be collected mid-render.
      data.KeepAlive();

      // keep page alive
      GC.KeepAlive(mPage);
    }
    
    /// <summary>Renders and saves the document to a stream.</summary>
    /// <param name="name">The name of the file to save to.</param>
    /// <param name="stream">The stream to save to.</param>
    [Category("Operation")]
    [Description("Renders the current page in the document.")]
    public void Save(string name,
      System.IO.Stream stream)
    {
      ObjectSoup doc = mPage.mObjects;

      if (doc == null)
        throw PDFException.Create(Defaults.DocumentReferenceLost);

      // set operation callback
      CallbackData data = new CallbackData(this, doc);
      OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(data.Callback));
      sentry.RenderSave(mPage.mIndirectObject, mRenderOpts, name, stream,
                        mPage.Doc.mDoc.SaveAppend);

      data.KeepAlive();

      // keep page alive
      GC.KeepAlive(mPage);
    }

    /// <summary>Renders and returns the document in an array.</summary>
    /// <param name="name">The name of the file to save to.</param>
    [Category("Operation")]
    [Description("Renders the current page in the document.")]
    public byte[] GetData(string name)
    {
      ObjectSoup doc = mPage.mObjects;

      if (doc == null)
        throw PDFException.Create(Defaults.DocumentReferenceLost);

      // set operation callback
      CallbackData data = new CallbackData(this, doc);
      OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(data.Callback));
      // Unlike Save, this overload takes no SaveAppend flag, so the result is always a complete
      // rendering in memory.
      byte[] retval = sentry.RenderGetData(mPage.mIndirectObject, mRenderOpts, name);

      data.KeepAlive();

      // keep page alive
      GC.KeepAlive(mPage);

      return retval;
    }
 
    /// <summary>Renders the document and returns a Bitmap.</summary>
    [Category("Operation")]
    [Description("Renders the current page in the document.")]
    public Bitmap GetBitmap()
    {
      ObjectSoup doc = mPage.mObjects;

      if (doc == null)
        throw PDFException.Create(Defaults.DocumentReferenceLost);

      // set operation callback
      CallbackData data = new CallbackData(this, doc);
      OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(data.Callback));
      Bitmap retval = sentry.RenderGetBitmap(mPage.mIndirectObject, mRenderOpts);

      data.KeepAlive();

      // keep page alive
      GC.KeepAlive(mPage);

      return retval;
    }
  }
}
