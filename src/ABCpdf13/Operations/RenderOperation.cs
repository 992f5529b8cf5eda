/*
 * Renders the document's current page to a file path, a stream, a byte array or a Bitmap. The page
 * and its render options are fixed in the constructor, so changing doc.Page afterwards does not
 * affect an existing operation. Each output method does the same steps: lock a child abortable,
 * check the page's object soup, wrap a callback in an OperationSentry, render, keep the objects
 * alive, then unlock. Dispose marks the abortable finished and deletes the options.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations {
	/// <summary>
	/// An operation for rendering documents.
	/// </summary>
	[Category("Component")]
	[Description("Operation to render pages in a document.")]
	public sealed class RenderOperation : Operation {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Abortable mAbortable;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NRenderOpts mOpts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Page mPage;

		[Category("Settings")]
		[Description("RenderOperation constructor.")]
		public RenderOperation(Doc doc) {
			// Derived from the document's abortable; every output method locks and unlocks it, and
			// Dispose marks it finished.
			mAbortable = doc.mAbortable.MakeKid();
			mPage = doc.mObjects[doc.Page] as Page;
			mOpts = new NRenderOpts();
			// Runs before RenderInit produces the page's options, so the options are taken after
			// this metadata step; keep the two calls in this order.
			doc.Rendering.ApplyMetadata();
			mOpts = mPage.mIndirectObject.RenderInit();
			// Keeps the page reachable until RenderInit has returned.
			GC.KeepAlive(mPage);
		}
		[Category("Settings")]
		[Description("RenderOperation destructor.")]
		~RenderOperation() {
			Dispose(false);
		}
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			mAbortable.Finished();
			mOpts.Delete();
			// After Delete a fresh options object takes the field's place, so a second Dispose or
			// the later finalizer deletes that new object and not the one already deleted.
			mOpts = new NRenderOpts();
			if (disposing) {
				mPage = null;
			}
			base.Dispose(disposing);
		}
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public void Save(string path) {
			try {
				// The lock is taken inside the try, so the finally unlocks even when rendering
				// throws.
				mAbortable.Lock();
				ObjectSoup objects = mPage.mObjects;
				// A page whose object soup is null cannot be rendered and raises a PDFException.
				if (objects == null) {
					throw PDFException.Create(am.bkh(-420760114));
				}
				CallbackData callbackData = new CallbackData(this, objects);
				// The sentry holds a delegate bound to callbackData; the KeepAlive calls after
				// rendering stop that object and the page from being collected while the render
				// can still call back.
				OperationSentry opSentry = new OperationSentry(callbackData.Callback);
				// SaveAppend is read from the page's owning document, not from this operation.
				opSentry.RenderSave(mPage.mIndirectObject, mOpts, path, mPage.Doc.mDoc.SaveAppend);
				callbackData.KeepAlive();
				GC.KeepAlive(mPage);
			} finally {
				mAbortable.Unlock();
			}
		}
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public void Save(string name, Stream stream) {
			try {
				mAbortable.Lock();
				ObjectSoup objects = mPage.mObjects;
				if (objects == null) {
					throw PDFException.Create(am.bkh(-420760114));
				}
				CallbackData callbackData = new CallbackData(this, objects);
				OperationSentry opSentry = new OperationSentry(callbackData.Callback);
				opSentry.RenderSave(mPage.mIndirectObject, mOpts, name, stream, mPage.Doc.mDoc.SaveAppend);
				callbackData.KeepAlive();
				GC.KeepAlive(mPage);
			} finally {
				mAbortable.Unlock();
			}
		}
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public byte[] GetData(string name) {
			try {
				mAbortable.Lock();
				ObjectSoup objects = mPage.mObjects;
				if (objects == null) {
					throw PDFException.Create(am.bkh(-420760114));
				}
				CallbackData callbackData = new CallbackData(this, objects);
				OperationSentry opSentry = new OperationSentry(callbackData.Callback);
				byte[] value = opSentry.RenderGetData(mPage.mIndirectObject, mOpts, name);
				callbackData.KeepAlive();
				GC.KeepAlive(mPage);
				return value;
			} finally {
				mAbortable.Unlock();
			}
		}
		[Category("Operation")]
		[Description("Renders the current page in the document.")]
		public Bitmap GetBitmap() {
			try {
				mAbortable.Lock();
				ObjectSoup objects = mPage.mObjects;
				if (objects == null) {
					throw PDFException.Create(am.bkh(-420760114));
				}
				CallbackData callbackData = new CallbackData(this, objects);
				OperationSentry opSentry = new OperationSentry(callbackData.Callback);
				Bitmap value = opSentry.RenderGetBitmap(mPage.mIndirectObject, mOpts);
				callbackData.KeepAlive();
				GC.KeepAlive(mPage);
				return value;
			} finally {
				mAbortable.Unlock();
			}
		}
	}
}
