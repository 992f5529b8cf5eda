/*
 * Runs the VectorizeText method on one page or on every page under a Pages node, passing a
 * callback string from a CallSentry that wraps CallbackDataVec.VTCallback. While that runs, the
 * callback raises the operation's ProcessingObject event with the matching IndirectObject and
 * writes the handler's Cancel back as Handled. The sentry, the callback data and the page are kept
 * referenced until the invocation returns.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations {

	[Category("Component"), Description("Operation to vectorize the text in a document.")]
	public sealed class VectorizeTextOperation : Operation {
		[Category("Settings"), Description("VectorizeTextOp constructor.")]
		public VectorizeTextOperation() {
		}

		#region Destruction

		[Category("Settings"), Description("VectorizeTextOp destructor.")]
		~VectorizeTextOperation() {
			Dispose(false);
		}

		[Category("Settings"), Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		#endregion

		#region Methods

		[Category("Operation"), Description("Vectorize the fonts on all the pages of this document.")]
		public void Vectorize(Doc doc) {
			Vectorize(doc.ObjectSoup.Catalog.Pages);
		}

		[Category("Operation"), Description("Vectorize the fonts on this page.")]
		public void Vectorize(Page page) {
			ObjectSoup soup = page.mObjects;
			if (soup == null) {
				throw PDFException.Create("VectorizeText.Page_ObjectSoupIsNull");
			}
			CallbackDataVec data = new CallbackDataVec(this, soup);
			CallSentry cb = new CallSentry(new ManagedDelegate(data.VTCallback));
			string cbString = cb.GetCallbackDataString();
			page.mIndirectObject.InvokeMethod(XMethod.VectorizeText, 0, 1, cbString);
			// These calls come after InvokeMethod so the objects stay referenced while the
			// callback may still fire.
			cb.KeepAlive();
			data.KeepAlive();
			GC.KeepAlive(page);
		}

		[Category("Operation"), Description("Vectorizes the pages referenced by a Pages IndirectObjects.")]
		public void Vectorize(Pages pages) {
			List<Page> plist = pages.GetDescendantPageList();
			if (plist.Count <= 0) return;
			// Every page is checked before any page is processed, so a page without an object soup
			// throws before any earlier page is changed.
			foreach (Page p in plist) {
				if (p.mObjects == null) throw PDFException.Create("VectorizeText.Page_ObjectSoupIsNull");
			}
			int pageNumber = 1;
			// One callback object serves all pages and looks up ids in the Pages node's soup.
			CallbackDataVec data = new CallbackDataVec(this, pages.mObjects);
			CallSentry cb = new CallSentry(new ManagedDelegate(data.VTCallback));
			string cbString = cb.GetCallbackDataString();
			foreach (Page p in plist) { //do all the pages
				ObjectSoup soup = p.mObjects;
				p.mIndirectObject.InvokeMethod(XMethod.VectorizeText, 0, pageNumber, cbString);
				GC.KeepAlive(p);
			}
			cb.KeepAlive();
			data.KeepAlive();
		}
		#endregion

		#region Internal

		internal class CallbackDataVec {
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected Operation _processor;
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ObjectSoup _soup;

			public CallbackDataVec(Operation processor, ObjectSoup soup) {
				_processor = processor;
				_soup = soup;
			}

			static private ProcessingInfo CreateProcessingInfo(ref OperationCallbackParams p) {
				ProcessingInfo info = new ProcessingInfo((ProcessingSourceType)p.EventType);
				p.CopyToInfo(info);
				return info;
			}

			public void SetSoup(ObjectSoup soup) {
				_soup = soup;
			}

			/// <summary>
			/// With no handler attached, the parameter block is neither read nor written back.
			/// </summary>
			public virtual void VTCallback(IntPtr data, IntPtr parameters) {
				if (_processor.HasProcessingObjectEvent) {
					IndirectObject obj = null;
					OperationCallbackParams p = (OperationCallbackParams)SafeUtils.Marshal_PtrToStructure(parameters, typeof(OperationCallbackParams));
					// An Id of 0 or a null soup leaves obj null, so handlers get a null object.
					if (p.Id != 0 && _soup != null) obj = _soup[p.Id];
					ProcessingInfo info = CreateProcessingInfo(ref p);
					ProcessingObjectEventArgs args = new ProcessingObjectEventArgs(obj, info);
					_processor.OnProcessingObject(args);
					// The struct is copied back into the same memory so the caller sees Handled.
					p.Handled = args.Cancel;
					SafeUtils.Marshal_StructureToPtr(p, parameters, true);
				}
			}

			public void KeepAlive() {
				GC.KeepAlive(_processor);
				GC.KeepAlive(_soup);
			}

		}
		#endregion
	}
}
