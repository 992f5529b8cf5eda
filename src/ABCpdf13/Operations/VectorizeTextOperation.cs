/*
 * Vectorizes text on one page, a page tree or a whole document by calling InvokeMethod with
 * VectorizeText on each page's indirect object, passing a string obtained from a CallSentry that
 * wraps a managed callback. The nested CallbackDataVec receives the callback with pointers to a
 * parameter block. It looks up the reported object id in its soup, raises the operation's
 * processing-object event, and writes the handler's Cancel flag back into the block as Handled.
 * The sentry, callback holder and page are kept alive until InvokeMethod returns, so the delegate
 * stays reachable while it can still be called.
 */
using System;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Objects;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// Operation to vectorize the text in a document.
	/// </summary>
	[Category("Component")]
	[Description("Operation to vectorize the text in a document.")]
	public sealed class VectorizeTextOperation : Operation
	{
		#region Construction and Destruction

		/// <summary>
		/// VectorizeTextOp constructor.
		/// </summary>
		[Category("Settings")]
		[Description("VectorizeTextOp constructor.")]
		public VectorizeTextOperation()
		{
		}

		/// <summary>
		/// VectorizeTextOp destructor.
		/// </summary>
		[Category("Settings")]
		[Description("VectorizeTextOp destructor.")]
		~VectorizeTextOperation()
		{
			// Passes false, the usual finalizer convention, so branches that run only on an
			// explicit dispose are skipped.
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#endregion
		#region Action

		/// <summary>
		/// Vectorize the fonts on all the pages of this document.
		/// </summary>
		[Category("Operation")]
		[Description("Vectorize the fonts on all the pages of this document.")]
		public void Vectorize(Doc doc)
		{
			// Delegates to the catalog's root Pages node, so every page shares one callback bound
			// to that node's soup.
			this.Vectorize(doc.ObjectSoup.Catalog.Pages);
		}

		/// <summary>
		/// Vectorize the fonts on this page.
		/// </summary>
		[Category("Operation")]
		[Description("Vectorize the fonts on this page.")]
		public void Vectorize(Page page)
		{
			ObjectSoup soup = page.mObjects;
			// Fails before any callback or sentry is created when the page is not attached to a
			// soup.
			if (soup == null) throw PDFException.Create(XSettings.InvariantSoupError);
			CallbackDataVec cb = new CallbackDataVec(this, soup);
			CallSentry cs = new CallSentry(new ManagedDelegate(cb.VTCallback));
			// The string identifies the wrapped delegate to the invoked method.
			string data = cs.GetCallbackDataString();
			page.mIndirectObject.InvokeMethod(XMethod.VectorizeText, 0, 1, data);
			// These keep-alives must come after InvokeMethod, or the collector could reclaim the
			// delegate or page mid-call.
			cs.KeepAlive();
			cb.KeepAlive();
			System.GC.KeepAlive(page);
		}

		/// <summary>
		/// Vectorizes the pages referenced by a Pages IndirectObjects.
		/// </summary>
		[Category("Operation")]
		[Description("Vectorizes the pages referenced by a Pages IndirectObjects.")]
		public void Vectorize(Pages pages)
		{
			List<Page> pagesToVector = pages.GetDescendantPageList();
			if (pagesToVector.Count <= 0) return;
			String data;
			CallbackDataVec cb;
            // Every page is checked before any is processed, so a detached page throws before the
            // first page is changed.
            foreach (Page page in pagesToVector)
            {
				ObjectSoup soup = page.mObjects;
				if (soup == null) throw PDFException.Create(XSettings.InvariantSoupError);
			}
			int methodParam = 1;
			// One callback serves all pages and resolves ids in the tree's soup, not in each
			// page's own soup.
			cb = new CallbackDataVec(this, pages.mObjects);
			CallSentry cs = new CallSentry(new ManagedDelegate(cb.VTCallback));
			data = cs.GetCallbackDataString();
			foreach(Page page in pagesToVector)
			{
				ObjectSoup soup = page.mObjects;
				page.mIndirectObject.InvokeMethod(XMethod.VectorizeText, 0, methodParam, data);
				System.GC.KeepAlive(page);
			}
			cs.KeepAlive();
			cb.KeepAlive();
		}
		#endregion
		#region Data

		internal class CallbackDataVec
		{
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			protected Operation _processor;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			protected ObjectSoup _soup;
			
			public CallbackDataVec(Operation processor, ObjectSoup soup)
			{
				this._processor = processor;
				this._soup = soup;
			}

			private static ProcessingInfo CreateProcessingInfo(ref OperationCallbackParams p)
			{
				ProcessingInfo info = new ProcessingInfo((ProcessingSourceType)p.EventType);
				p.CopyToInfo(info);
				return info;
			}

			public void SetSoup(ObjectSoup soup)
			{
				this._soup = soup;
			}
			
			#region INTERFACE: ManagedDelegate

			public virtual void VTCallback(IntPtr data, IntPtr parameters)
			{
				// With no handler attached, the parameter block is neither read nor written back.
				if (_processor.HasProcessingObjectEvent)
				{
					IndirectObject iob = null;
					OperationCallbackParams p = (OperationCallbackParams)SafeUtils.Marshal_PtrToStructure(parameters, typeof(OperationCallbackParams));

					// An id of 0 or a missing soup leaves the event's object null.
					if (p.Id != 0 && _soup != null)
						iob = _soup[p.Id];
					ProcessingInfo info = CreateProcessingInfo(ref p);
					ProcessingObjectEventArgs args = new ProcessingObjectEventArgs(iob, info);
					_processor.OnProcessingObject(args);
					// Setting Cancel in the handler becomes Handled in the unmanaged parameters.
					p.Handled = args.Cancel;
					SafeUtils.Marshal_StructureToPtr(p, parameters, true); 
				}
			}

            #endregion

            public void KeepAlive()
			{
				GC.KeepAlive(_processor);
				GC.KeepAlive(_soup);
			}
		}
		#endregion
	}
}
