/*
 * Recolors PDF pages by calling InvokeMethod with RecolorPage on each page's indirect object,
 * passing the destination color space's object ID, a flags value and an encoded parameter string.
 * GetParameters packs the settings held in private fields into that string, together with an
 * identifier from an OperationSentry that wraps a CallbackData callback. DestinationColorSpace
 * must be set before any Recolor call, and it is added to the page's object soup when absent. The
 * document overload passes the catalog's page tree to the Pages overload.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations {
	/// <summary>
	/// Operation to recolor pages in a document.
	/// </summary>
	[Category("Component"), Description("Operation to recolor pages in a document.")]
	public sealed class RecolorOperation : Operation {
		/// <summary>
		/// Constructor.
		/// </summary>
		[Category("Settings"), Description("RecolorOperation constructor.")]
		public RecolorOperation() : base() {}

		/// <summary>
		/// Indicates if annotations are recolored.
		/// </summary>
		/// <exclude />
		[Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be recolored.")]
		public bool ConvertAnnotations {
			get {return mConvertAnnotations;}
			set {mConvertAnnotations = value;}
		}
		
		/// <summary>
		/// The number of type0 function samples to generate.
		/// </summary>
		/// <exclude />
		[Category("Settings"), Description("Gets or sets the number of type0 function samples to generate (between 64 and 1000).")]
		public int Type0SampleCount {
			get {return mType0SampleCount;}
			// Clamps the value into 64 to 1000. For example, 20 becomes 64, 5000 becomes 1000 and
			// 300 is kept.
			set {mType0SampleCount = Math.Max(64, Math.Min(value, 1000));}
		}

		/// <summary>
		/// The target ColorSpace.
		/// </summary>
		/// <exclude />
		[Category("Settings"), Description("Gets or sets the destination ColorSpace.")]
		public ColorSpace DestinationColorSpace {
			get {return mDestCs;}
			set {mDestCs = value;}
		}

		/// <summary>
		/// The rendering intent.
		/// </summary>
		/// <exclude />
		[Category("Settings"), Description("Gets or sets the default rendering intent.")]
		public RenderingIntent RenderingIntent {
			get {return mIntent;}
			set {mIntent = value;}
		}

		/// <summary>
		/// The AllowIntentChanges flag.
		/// </summary>
		/// <exclude />
		[Category("Settings"), Description("Gets or sets a value which determines if content in the PDF is allowed to override the default rendering intent.")]
		public bool AllowIntentChanges {
			get {return mAllowIntentChanges;}
			set {mAllowIntentChanges = value;}
		}
		
		#region Public Methods

		/// <summary>
		/// Recolors a document.
		/// </summary>
		[Category("Operation"), Description("Recolors a document.")]
		public void Recolor(Doc doc) {Recolor(doc.ObjectSoup.Catalog.Pages);}

		/// <summary>
		/// Recolors a page.
		/// </summary>
		[Category("Operation"), Description("Recolors a page.")]
		public void Recolor(Page page) {
			// Checked before the soup is touched, so a failing call adds nothing to the document.
			if (mDestCs == null) {
				throw PDFException.Create(XGlobalMessageIndex.CSMissing);
			}
			ObjectSoup soup = page.mObjects;
			if (soup == null) {
				throw PDFException.Create(XGlobalMessageIndex.NoObjectSoup);
			}
			int destCsObjectID;
			// Reuses the color space's existing ID when the soup already holds it, so repeated
			// calls do not add it again.
			if (!soup.Contains(mDestCs)) {
				destCsObjectID = soup.Add(mDestCs);
			} else {
				destCsObjectID = mDestCs.ID;
			}
			int flags = GetFlags();
			CallbackData data = new CallbackData(this, soup);
			// The sentry wraps the callback delegate and supplies the identifier that
			// GetParameters embeds in the parameter string.
			OperationSentry sentry = new WebAlvetor.ABCpdf14.Internal.OperationSentry(new WebAlvetor.ABCpdf14.Internal.OperationCallbackDelegate(data.Callback));
			string parameters = GetParameters(sentry.GetCallbackDataString());
			page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, destCsObjectID, flags, parameters);
			// Keeps the sentry, the callback data and the page reachable until InvokeMethod
			// returns, so the collector cannot reclaim them while the call may still use the
			// callback.
			sentry.KeepAlive();
			data.KeepAlive();
			GC.KeepAlive(page);
		}
		
		/// <summary>
		/// Recolors the page(s) referenced by a <see cref="Pages"/> object.
		/// </summary>
		[Category("Operation"), Description("Recolors the pages referenced by a Pages IndirectObjects.")]
		public void Recolor(Pages pages) {
			if (mDestCs == null) {
				throw PDFException.Create(XGlobalMessageIndex.CSMissing);
			}
			List<Page> pageList = pages.GetDescendantPageList();
			// An empty page tree returns before the color space is added or a sentry is created.
			if (pageList.Count <= 0) { return; }
			// Every page is checked first, so a page without a soup aborts the call before any
			// page is recolored.
			foreach (Page page in pageList) {
				if (page.mObjects == null) {
					throw PDFException.Create(XGlobalMessageIndex.NoObjectSoup);
				}
			}
			int flags = GetFlags();
			// One CallbackData and one sentry serve all pages. SetSoup below points the callback
			// data at each page's soup in turn.
			CallbackData data = new CallbackData(this);
			ObjectSoup soup;
			int destCsObjectID = 0;
			string id, parameters;
			OperationSentry sentry = new WebAlvetor.ABCpdf14.Internal.OperationSentry(new WebAlvetor.ABCpdf14.Internal.OperationCallbackDelegate(data.Callback));
			id = sentry.GetCallbackDataString();
			foreach (Page page in pageList) {
				soup = page.mObjects;
				// The ID is resolved only once, from the first page's soup. Later pages reuse it
				// without checking their own soup.
				if (destCsObjectID == 0) {
					if (!soup.Contains(mDestCs)) {
						destCsObjectID = soup.Add(mDestCs);
					} else {
						destCsObjectID = mDestCs.ID;
					}
				}
				data.SetSoup(soup);
				// Rebuilt for each page, but always with the same sentry identifier.
				parameters = GetParameters(id);
				page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, destCsObjectID, flags, parameters);
				GC.KeepAlive(page);
			}
			sentry.KeepAlive();
			data.KeepAlive();
		}
		#endregion

		#region Internals

		private string GetParameters(string id) {
			// Only the intent, the sentry identifier, the sample count and the two flags come from
			// this instance. The other positions are passed as null or 0.
			return WebAlvetor.ABCpdf14.Operations.RecolorOperation.EncodeParameters(
				null,
				null,
				null,
				null,
				(int)mIntent,														//intent
				0,
				id,																	//id
				mType0SampleCount,													//TYPE0_SAMPLE_COUNT
				0,
				mConvertAnnotations,												//CONVERT_ANNOTS_FLAG
				mAllowIntentChanges													//ALLOW_INTENT_CHANGES_FLAG
			);
		}
		
		private int GetFlags() {
			// Always passes false.
			return WebAlvetor.ABCpdf14.Operations.RecolorOperation.GetFlags(false);
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorSpace mDestCs = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mConvertAnnotations = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mType0SampleCount = 64;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf10.Objects.RenderingIntent mIntent = WebAlvetor.ABCpdf10.Objects.RenderingIntent.RelativeColorimetric;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mAllowIntentChanges = true;
		#endregion
	}
}
