/*
 * Recolors PDF pages into a chosen destination color space. It encodes the ICC profile paths,
 * rendering intent, black-preservation and sampling settings into one backtick-separated string,
 * then passes that string to a native RecolorPage method on each page together with a registered
 * callback. Separately, GetPipe returns Pipe objects that convert individual color values. These
 * Pipes are cached in a PipeMap, which the operation owns and releases when it is disposed or
 * finalized. After disposal, existing Pipes refuse to convert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Operations
{
	[Category("Component")]
	[Description("Operation to recolor pages in a document.")]
	public sealed class RecolorOperation : WebAlvetor.ABCpdf14.Operations.Operation
	{
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ColorSpace _destinationColorSpace = null;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _convertAnnotations = true;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _preserveK = false;
	    /// <summary>
	    /// Default of 64 is also the lower bound enforced by Type0SampleCount.
	    /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _type0SampleCount = 64;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _iccGray = "";
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _iccRgb = "";
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _iccCmyk = "";
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _iccOutput = "";
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RenderingIntent _renderingIntent = RenderingIntent.RelativeColorimetric;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _allowIntentChanges = true;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRendering.BlackPreservation _preserveKOptions = XRendering.BlackPreservation.Intent;
	    /// <summary>
	    /// Sent as the recolorSimilarSpace field of the encoded parameters.
	    /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ColorSpaceUpdate _colorSpaceUpdate = ColorSpaceUpdate.ComponentsAndSpace;

		[Category("Settings")]
		[Description("RecolorOperation constructor.")]
		public RecolorOperation()
		{
		}
		[Category("Settings")]
		[Description("RecolorOperation destructor.")]
		~RecolorOperation()
		{
            // The finalizer path passes false, so PipeMap.Dispose deletes only the native map and
            // leaves the Pipe back-references alone.
            Dispose(false);
		}
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
        protected override void Dispose(bool disposing)
		{
            // Releasing the map before base.Dispose lets existing Pipes detect disposal through
            // their _op._pipeMap check.
            if (_pipeMap != null)
            {
                _pipeMap.Dispose(disposing);
                _pipeMap = null;
            }
            base.Dispose(disposing);
		}
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PipeMap _pipeMap = null;
        [Category("Settings")]
        [Description("Gets or sets a value indicating whether annotations are to be recolored.")]
        public Pipe GetPipe(Page page, Atom source)
        {
            // The map is created lazily on first request and then reused for all later pipes,
            // across pages and settings.
            if (_pipeMap == null)
            {
                _pipeMap = new PipeMap();
            }
            return _pipeMap.GetPipe(this, page, source, this._destinationColorSpace.Atom);
        }
        [Category("Settings")]
        [Description("Gets or sets a value indicating whether annotations are to be recolored.")]
        public bool ConvertAnnotations
		{
			get
			{
				return this._convertAnnotations;
			}
			set
			{
				this._convertAnnotations = value;
			}
		}
		[Category("Settings")]
		[Description("Gets or sets the number of type0 function samples to generate (between 64 and 1000).")]
		public int Type0SampleCount
		{
			get
			{
				return _type0SampleCount;
			}
			set
			{
				// Clamps into 64..1000, so setting 10 stores 64 and setting 5000 stores 1000.
				_type0SampleCount = Math.Max(64, Math.Min(value, 1000));
			}
		}
		[Category("Settings")]
		[Description("Gets or sets the destination ColorSpace.")]
		public ColorSpace DestinationColorSpace
		{
			get
			{
				return this._destinationColorSpace;
			}
			set
			{
				this._destinationColorSpace = value;
			}
		}
		[Category("Settings")]
		[Description("The path to the default Gray ICC color profile.")]
		public string IccGray
		{
			get
			{
				return _iccGray;
			}
			set
			{
				_iccGray = value;
			}
		}
		[Category("Settings")]
		[Description("The path to the default RGB ICC color profile.")]
		public string IccRgb
		{
			get
			{
				return _iccRgb;
			}
			set
			{
				_iccRgb = value;
			}
		}
		[Category("Settings")]
		[Description("The path to the default CMYK ICC color profile.")]
		public string IccCmyk
		{
			get
			{
				return _iccCmyk;
			}
			set
			{
				_iccCmyk = value;
			}
		}
		[Category("Settings")]
		[Description("The path to the default ICC output color profile (for destination profile).")]
		public string IccOutput
		{
			get
			{
				return _iccOutput;
			}
			set
			{
				_iccOutput = value;
			}
		}
		[Category("Settings")]
		[Description("Gets or sets the default rendering intent.")]
		public RenderingIntent RenderingIntent
		{
			get
			{
				return _renderingIntent;
			}
			set
			{
				_renderingIntent = value;
			}
		}
		[Category("Settings")]
		[Description("Gets or sets a value which determines if content in the PDF is allowed to override the default rendering intent.")]
		public bool AllowIntentChanges
		{
			get
			{
				return _allowIntentChanges;
			}
			set
			{
				_allowIntentChanges = value;
			}
		}
		[Category("Settings")]
		[Description("Indicates how to preserve black during CMYK to CMYK recoloring operations.")]
		public XRendering.BlackPreservation PreserveKOptions
		{
			get
			{
				return _preserveKOptions;
			}
			set
			{
				_preserveKOptions = value;
			}
		}
		[Category("Settings")]
		[Description("Turns on or off Black Preservation. (See PreserveKOptions.)")]
		public bool PreserveK
		{
			// The stored flag is folded into bit 256 of the encoded PreserveKOptions value by
			// CombinePreserveK.
			get { return _preserveK; }
			set { _preserveK = value; }
		}

		[Category("Operation")]
		[Description("Recolors a document.")]
		public void Recolor(Doc doc)
		{
			// Starts from the catalog's root Pages node, so every descendant page is recolored.
			Recolor(doc.ObjectSoup.Catalog.Pages);
		}
		[Category("Operation")]
		[Description("Recolors a page.")]
		public void Recolor(Page page)
		{
			// The destination color space must be in the page's soup before its ID can be passed
			// to the native call.
			if (_destinationColorSpace == null) throw PDFException.Create("DestinationColorSpace not set.");
			ObjectSoup soup = page.mObjects;
			if (soup == null) throw PDFException.Create("ObjectSoup expired.");
			int csid;
			// The color space is added only if absent; otherwise its existing ID is reused, which
			// avoids duplicating the object.
			if (soup.Contains(_destinationColorSpace) == false) csid = soup.Add(_destinationColorSpace); else csid = _destinationColorSpace.ID;
			// False gives flags 0, meaning recolored pixmap IDs are not requested.
			int flags = GetFlags(false); ;
			CallbackData data = new CallbackData(this, soup);
			OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(data.Callback));
			// The sentry's callback string is embedded as the first field of the encoded
			// parameters.
			String cbstr = EncodeParameters(sentry.GetCallbackDataString());
			page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, csid, flags, cbstr);
			// These calls come after the invoke so that the sentry, the callback data and the page
			// stay referenced until the native call has returned.
			sentry.KeepAlive();
			data.KeepAlive();
			GC.KeepAlive(page);
		}
		[Category("Operation")]
		[Description("Recolors the pages referenced by a Pages IndirectObjects.")]
		public void Recolor(Pages pages)
		{
			if (_destinationColorSpace == null) throw PDFException.Create("DestinationColorSpace not set.");
			// The destination check comes before the empty-list check, so an unset destination
			// throws even when there are no pages.
			List<Page> pageList = pages.GetDescendantPageList();
			if (pageList.Count <= 0) return;
			// Every page is validated before any is recolored, so one expired soup stops the whole
			// batch instead of leaving it half done.
			foreach (Page page in pageList)
			{
				if (page.mObjects == null) throw PDFException.Create("ObjectSoup expired.");
			}
			int flags = GetFlags(false);
			CallbackData data = new CallbackData(this);
			OperationSentry sentry = new OperationSentry(new OperationCallbackDelegate(data.Callback));
			String cbstr = sentry.GetCallbackDataString();
			int csid = 0;
			foreach (Page page in pageList)
			{
				ObjectSoup soup = page.mObjects;
				// The color space ID is resolved once, from the first page's soup, and that same
				// ID is passed for every later page.
				if (csid == 0)
				{
					if (soup.Contains(_destinationColorSpace) == false) 
						csid = soup.Add(_destinationColorSpace); 
					else 
						csid = _destinationColorSpace.ID;
				}
				// The single callback object is pointed at each page's soup before that page is
				// processed.
				data.SetSoup(soup);
				String cbstrAdorned = EncodeParameters(cbstr);
				page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, csid, flags, cbstrAdorned);
				GC.KeepAlive(page);
			}
			sentry.KeepAlive();
			data.KeepAlive();
		}
		private String EncodeParameters(string callbackData)
		{
			// Uses the instance's current settings, so changes made between calls affect the next
			// page that is encoded.
			return EncodeParameters(_iccGray, _iccRgb, _iccCmyk, _iccOutput, (int)_renderingIntent, RecolorOperation.CombinePreserveK((int)_preserveKOptions, _preserveK), callbackData, _type0SampleCount, (int)_colorSpaceUpdate, _convertAnnotations, _allowIntentChanges);
		}
		internal static System.Int32 GetFlags(System.Boolean getRecoloredPixMapIDs)
		{
			// Returns 1 when recolored pixmap IDs are wanted and 0 otherwise; both Recolor
			// overloads pass false.
			return getRecoloredPixMapIDs ? 1 : 0;
		}
        internal static System.Int32 CombinePreserveK(System.Int32 preserveKOpt, System.Boolean preserveK)
        {
            // Clears bit 256 and sets it from preserveK. For example, (3, true) gives 259 and
            // (259, false) gives 3.
            return (preserveKOpt & ~256) | (preserveK ? 256 : 0);
        }
        internal static System.String EncodeParameters(System.String iccGray, System.String iccRGB, System.String iccCMYK, System.String iccOutput, System.Int32 intent, System.Int32 preserveK, System.String callbackData, System.Int32 type0SampleCount, System.Int32 recolorSimilarSpace, System.Boolean convertAnnotations, System.Boolean allowIntentChanges)
        {
            // The fields are joined in this fixed order with backticks: callback data, sample
            // count, recolorSimilarSpace, annotations flag, intent-change flag, and then the six
            // pipe fields, for eleven fields in all.
            List<String> p = new List<string>();
            p.Add(callbackData != null ? callbackData : "");
            // A count of zero or less falls back to 64 (0x40). Counts above that are sent
            // unchanged, because the property setter has already clamped them.
            p.Add((type0SampleCount <= 0 ? 0x40 : type0SampleCount).ToString());
            p.Add(recolorSimilarSpace.ToString());
            // Booleans are encoded as "1" for true and an empty field for false.
            p.Add(convertAnnotations ? "1" : "");
            p.Add(allowIntentChanges ? "1" : "");
            p.Add(EncodePipeParameters(iccGray, iccRGB, iccCMYK, iccOutput, intent, preserveK));
            return String.Join("`", p.ToArray());
        }
        internal static System.String EncodePipeParameters(System.String iccGray, System.String iccRGB, System.String iccCMYK, System.String iccOutput, System.Int32 intent, System.Int32 preserveK)
        {
            // The escape buffer is shared by reference across the four EscapeString calls.
            char[] escArr = null;
            List<String> p = new List<string>();
            p.Add(EscapeIfNotNull(iccGray, ref escArr));
            p.Add(EscapeIfNotNull(iccRGB, ref escArr));
            p.Add(EscapeIfNotNull(iccCMYK, ref escArr));
            p.Add(EscapeIfNotNull(iccOutput, ref escArr));
            // Both integers are written in their default ToString form after the four escaped
            // paths.
            p.Add(intent.ToString());
            p.Add(preserveK.ToString());
            return String.Join("`", p.ToArray());
        }
        internal static System.String EscapeIfNotNull(System.String s, ref char[] escArr)
        {
            // Paths go through Utilities.EscapeString with '|' before being joined with backticks;
            // a null path becomes an empty field.
            if (s != null) return Utilities.EscapeString(s, '|', ref escArr);
            return "";
        }

        /// <summary>
        /// Pairs the native pipe map with managed Pipe wrappers, one wrapper per distinct native
        /// pipe pointer.
        /// </summary>
        internal sealed class PipeMap
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private NColorPipeMap _nPipeMap;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<Pipe> _pipes;
            public PipeMap()
            {
                _nPipeMap = NColorPipeMap.New();
                _pipes = new List<Pipe>();
            }
            public void Dispose(bool disposing)
            {
                // Clearing each Pipe's _op only on explicit disposal makes those Pipes throw
                // ObjectDisposedException on later use.
                if (disposing && _pipes != null)
                {
                    foreach (Pipe p in _pipes)
                    {
                        p._op = null;
                    }
                    _pipes = null;
                }
                if (_nPipeMap.IsNull == false)
                {
                    _nPipeMap.Delete();
                    // A default-constructed value replaces the deleted handle, so the map no
                    // longer refers to it.
                    _nPipeMap = new NColorPipeMap();
                }
            }
            public Pipe GetPipe(RecolorOperation op, Page page, Atom source, Atom destination)
            {
                // The lock serializes lookups and additions to _pipes.
                lock (this)
                {
                    if (_nPipeMap.IsNull || _pipes == null)
                    {
                        throw new ObjectDisposedException(GetType().FullName);
                    }
                    // The pipe key is built from the operation's current settings, so changing
                    // profiles or intent can yield a different native pipe.
                    String opString = EncodePipeParameters(op._iccGray, op._iccRgb, op._iccCmyk, op._iccOutput, (int)op._renderingIntent, RecolorOperation.CombinePreserveK((int)op._preserveKOptions, op._preserveK));
                    NColorPipe nPipe = page.GetColorPipe(_nPipeMap, opString, source, destination);
                    if (nPipe.IsNull == false)
                    {
                        // Native pipes are matched by raw pointer, so asking twice for the same
                        // pipe returns the same Pipe object, and its index equals its position in
                        // the list.
                        int i = _pipes.FindIndex(delegate(Pipe p) { return p._nPipe.RawPtr == nPipe.RawPtr; });
                        if (i < 0)
                        {
                            i = _pipes.Count;
                            _pipes.Add(new Pipe(op, i, nPipe));
                        }
                        return _pipes[i];
                    }
                }
                // Reached when the page produces no native pipe.
                return null;
            }
        }


        public sealed class Pipe
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal RecolorOperation _op;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _index;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal NColorPipe _nPipe;
            internal Pipe(RecolorOperation op, int index, NColorPipe nPipe)
            {
                _op = op;
                _index = index;
                _nPipe = nPipe;
            }
            private NColorPipe GetNPipe()
            {
                // Throws once the operation is disposed, either through the cleared back-reference
                // or the released map.
                if (_op == null || _op._pipeMap == null)
                {
                    throw new ObjectDisposedException(typeof(RecolorOperation).FullName);
                }
                return _nPipe;
            }
            public void ConvertColor(double[] from, double[] to)
            {
                // The native call returns how many output values it wrote. GC.KeepAlive keeps the
                // operation, whose finalizer deletes the native map, alive until that call
                // finishes.
                int n = GetNPipe().ConvertColor(from, to);
                GC.KeepAlive(_op);
                // The count must equal to.Length. For example, a CMYK destination written into a
                // 3-element array makes this throw.
                if (n != to.Length)
                {
                    throw new ArgumentException(string.Format("mupdf returned {0} to values, expected {1}", n, to.Length));
                }
            }
        }
	}
}
