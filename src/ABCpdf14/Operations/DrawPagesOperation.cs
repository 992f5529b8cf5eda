using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Draws a page from one Doc into another. Use this class to implement n-up printing or similar scenarios. You can call DrawPage repeatedly to draw more than one page from Source to Destination. You can reuse this object to draw more than one page from source to destination, so long as you don't change the Source or Destination between calls.
	/// </summary>
	public sealed class DrawPagesOperation : IDisposable
	{
		/// <summary>
		/// Internal
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal RemapState mState;
		/// <summary>
		/// Internal
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private Doc source;
		/// <summary>
		/// Internal
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private Doc destination;
		/// <summary>
		/// Internal
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private bool copyAnnotations;
		/// <summary>
		/// Internal
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private bool copyTags;
		/// <summary>
		/// Internal
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private IndirectObject rootTag;
		/// <summary>
		/// Internal
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private bool useSourceRect;
		/// <summary>
		/// Internal
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private double? alpha;
		public DrawPagesOperation(Doc sourceDoc, Doc destinationDoc)
		{
			if (sourceDoc == null)
			{
				throw new ArgumentNullException("Source");
			}
			if (destinationDoc == null)
			{
				throw new ArgumentNullException("Destination");
			}
			Source_set(sourceDoc);
			Destination_set(destinationDoc);
			// The lambda reads Destination.mDoc each time it runs rather than capturing it once.
			mState = new RemapState(Destination, () => Destination.mDoc);
			CopyAnnotations = false;
			CopyTags = false;
			UseSourceRect = false;
			// These defaults are the documented ones: no annotations, no tags, the whole page, and
			// the alpha channel kept.
			Alpha = null;
		}

		~DrawPagesOperation()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// The null check makes repeated Dispose calls and the finalizer harmless.
			if (mState != null)
			{
				mState.Dispose();
				mState = null;
			}
			// Keeps this object alive until disposal finishes, so the finalizer cannot run in the
			// middle of it.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The Doc with the original page, i.e. whatever you pass to the constructor.
		/// </summary>
		public Doc Source
		{
			get
			{
				return source;
			}
		}
		private void Source_set(Doc value)
		{
			source = value;
		}

		/// <summary>
		/// The Doc with the page you are transforming into, i.e. whatever you pass to the constructor.
		/// </summary>
		public Doc Destination
		{
			get
			{
				return destination;
			}
		}
		private void Destination_set(Doc value)
		{
			destination = value;
		}

		/// <summary>
		/// If true, copy annotations while drawing (default is set to false).
		/// </summary>
		public bool CopyAnnotations
		{
			get
			{
				return copyAnnotations;
			}
			set
			{
				copyAnnotations = value;
			}
		}

		/// <summary>
		/// If true, copy tags while drawing (default is set to false).
		/// </summary>
		public bool CopyTags
		{
			get
			{
				return copyTags;
			}
			set
			{
				copyTags = value;
			}
		}

		/// <summary>
		/// If CopyTags is true, use RootTag to hold copied tags - read-write.
		/// This will be cleared at the start of DrawPage if RootTags isn't subsequently set.
		/// </summary>
		public IndirectObject RootTag
		{
			get
			{
				return rootTag;
			}
			set
			{
				rootTag = value;
			}
		}

		/// <summary>
		/// If true, use source MediaBox, otherwise use whole page.
		/// </summary>
		public bool UseSourceRect
		{
			get
			{
				return useSourceRect;
			}
			set
			{
				useSourceRect = value;
			}
		}

		/// <summary>
		/// If null, preserve alpha channel, otherwise change it. 0 for transparent, 1 for solid etc.
		/// </summary>
		public double? Alpha
		{
			get
			{
				return alpha;
			}
			set
			{
				alpha = value;
			}
		}

		/// <summary>
		/// Internal.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal Page SourcePage
		{
			get
			{
				return Source.ObjectSoup[Source.Page] as Page;
			}
		}

		/// <summary>
		/// Internal.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal Page DestinationPage
		{
			get
			{
				return Destination.ObjectSoup[Destination.Page] as Page;
			}
		}

		/// <summary>
		/// Call to draw the current page from source to destination.
		/// </summary>
		public int DrawPage()
		{
			// RootTag is cleared first so a draw that creates no structure root never leaves a
			// stale value from an earlier call.
			RootTag = null;
			StructureElementElement newStructTreeRoot = null;
			// A null rect means the whole source page is drawn.
			int id = AddImageDocUtilities.AddImageDoc(Destination, Source, Source.PageNumber, UseSourceRect ? Source.Rect : null, CopyAnnotations, CopyTags, Alpha, false, mState, out newStructTreeRoot);
			// An ID of 0 means no structure root was created.
			int rootID = newStructTreeRoot?.Object.ID ?? 0;
			RootTag = ((rootID != 0) ? Destination.ObjectSoup[rootID] : null);
			return id;
		}
	}
}
