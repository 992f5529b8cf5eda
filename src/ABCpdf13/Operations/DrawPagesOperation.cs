using System;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;
using ABCpdf_N = WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf13.Operations {	
	/// <summary>
	/// Implements an operation that draws a page of one document onto another document.
	/// </summary>
	public sealed class DrawPagesOperation : IDisposable {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal WebAlvetor.ABCpdf14.Internal.RemapState mState;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Doc source;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Doc destination;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool copyAnnotations;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool copyTags;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IndirectObject rootTag;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool useSourceRect;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double? alpha;
		/// <summary>
		/// Constructs an instance of the DrawPagesOperation class.
		/// </summary>		
		public DrawPagesOperation(Doc sourceDoc, Doc destinationDoc) {
			if (sourceDoc == null) {
				throw new ArgumentNullException(am.bkh(-420837634));
			}
			if (destinationDoc == null) {
				throw new ArgumentNullException(am.bkh(-420837643));
			}
			Source = sourceDoc;
			Destination = destinationDoc;
			// The lambda reads Destination.mDoc at each call rather than capturing it now. One
			// remap state serves every DrawPage call on this instance until Dispose.
			mState = new RemapState(Destination, () => Destination.mDoc);
			CopyAnnotations = false;
			CopyTags = false;
			UseSourceRect = false;
			Alpha = null;
		}
		/// <summary>
		/// Destructor.
		/// </summary>
		~DrawPagesOperation() { Dispose(false); }
		/// <summary>
		/// Dispose of the operation.
		/// </summary>
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		/// <summary>
		/// Setting mState to null makes later calls, including one from the finalizer, do nothing.
		/// </summary>
		private void Dispose(bool disposing) {			
			if (mState != null) { mState.Dispose(); mState = null; }
			// Keeps this object reachable until disposal finishes, so the finalizer cannot run
			// during it.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The source document.
		/// </summary>
		public Doc Source { get { return source; } private set { source = value; } }
		/// <summary>
		/// The destination document.
		/// </summary>
		public Doc Destination { get { return destination; } private set { destination = value; } }
		/// <summary>
		/// Indicates whether annotations should be copied across.
		/// </summary>
		public bool CopyAnnotations { get { return copyAnnotations; } set { copyAnnotations = value; } }		
		/// <summary>
		/// Indicates whether tags should be copied across.
		/// </summary>
		public bool CopyTags { get { return copyTags; } set { copyTags = value; } }		
		/// <summary>
		/// The result of the operation, a tag structure containing the page, if any.
		/// </summary>
		public IndirectObject RootTag { get { return rootTag; } set { rootTag = value; } }
		/// <summary>
		/// Indicates whether the rectangle of the source document should be used.
		/// </summary>
		public bool UseSourceRect { get { return useSourceRect; } set { useSourceRect = value; } }
		/// <summary>
		/// The value between 0.0 (transparent) and 1.0 (opaque) that should be used to alpha blend the resulting page.
		/// </summary>
		public double? Alpha { get { return alpha; } set { alpha = value; } }		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Page SourcePage { get { return Source.ObjectSoup[Source.Page] as Page; } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Page DestinationPage { get { return Destination.ObjectSoup[Destination.Page] as Page; } }
		/// <summary>
		/// Carries out the operator's draw action.
		/// </summary>
		/// <returns>ID of newly created drawing</returns>
		public int DrawPage() {
			int id = 0;
			RootTag = null;
			ReincarnatedDoc srcDoc = new ReincarnatedDoc();
			ReincarnatedDoc destDoc = new ReincarnatedDoc();		
			ABCpdf_N.XRect srcRect = null;
			ABCpdf_N.Elements.StructureElementElement type = null;
			try {
				srcDoc.Reincarnate(Source.mDoc, null);				
				destDoc.Reincarnate(Destination.mDoc, null);
				// Without UseSourceRect, srcRect stays null and no source rectangle is passed on.
				if (UseSourceRect) {
					srcRect = srcDoc.Rect;
					srcRect.SetRect(Source.Rect.DirectRect);	
				}
				id = AddImageDocUtilities.AddImageDoc(destDoc, srcDoc, Source.PageNumber, srcRect, CopyAnnotations, CopyTags, Alpha, false, mState, out type);
				var tagId = type != null ? type.Object.ID : 0;
				RootTag = tagId != 0 ? Destination.ObjectSoup[tagId] : null;
			} finally {
				destDoc.Dispose();
				GC.KeepAlive(Destination);
				srcDoc.Dispose();
				GC.KeepAlive(Source);
			}
			return id;
		}
	}
}
