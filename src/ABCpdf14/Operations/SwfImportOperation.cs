/*
 * Imports the frames of a Flash movie into a PDF document, with the caller steering the import
 * through the ProcessingObject and ProcessedObject events. Import loads the movie from a file or
 * stream and hands it to ImportMovie, which builds one movie-level ProcessingInfo and loops. On
 * each pass a handler picks the next frame through FrameNumber, and clearing it ends the loop.
 * Each chosen frame that is not cancelled is played to, then ImportFrame raises a nested frame
 * event, works out placement and renders through MovieRenderer. MovieRenderer wraps the engine's
 * render core with adapters that read this operation's settings and forward engine callbacks back
 * into its events.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using System.Drawing;
using System.Collections.Concurrent;

namespace WebAlvetor.ABCpdf14.Operations
{
    /// <summary>
    /// Operation to import frames in a Flash movie.
    /// </summary>
    [
    Category("Component"),
    Description("Operation to import frames in a Flash movie.")
    ]
    public sealed partial class SwfImportOperation : Operation
    {
        /// <summary>
        /// Target document for every rendered frame; ImportFrame throws when it is null at the
        /// moment a frame is actually rendered.
        /// </summary>
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private Doc doc;
        /// <summary>
        /// Script time-out handed to the engine through OperationAdapter; null means the adapter
        /// reports no time-out.
        /// </summary>
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private TimeSpan? timeout;
        /// <summary>
        /// Background and clip regions are converted to engine rectangles for each render; with
        /// resetRegions on they are replaced by the stage bounds on every pass, so values set by
        /// the caller only last when it is off.
        /// </summary>
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private XRect backgroundRegion;
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private XRect clipRegion;
        /// <summary>
        /// Defaults to true in the constructor, so by default each frame uses the movie's stage
        /// bounds for background and clip.
        /// </summary>
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private bool resetRegions;
        /// <summary>
        /// Read only by OperationAdapter.GetRegion; null makes GetRegion report that no content
        /// region is set.
        /// </summary>
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private XRect contentRegion;
        /// <summary>
        /// Both are nullable so the adapter can tell "not set" apart from a value; when set they
        /// are cast to the engine's own enums.
        /// </summary>
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private ContentAlign? contentAlign;
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private ContentScaleMode? contentScaleMode;
        /// <summary>
        /// Passed to the engine as is through OperationAdapter.DefaultBackgroundColor.
        /// </summary>
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private WebAlvetor.FlashEngine.Argb? defaultBackgroundColor;
        /// <summary>
        /// Applied to the SWF machine once per ImportMovie, just before the first frame that is
        /// rendered.
        /// </summary>
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private SwfParameters parameters;

        /// <summary>
        /// SwfImportOperation constructor.
        /// </summary>
        [
        Category("Settings"),
        Description("SwfImportOperation constructor.")
        ]
        public SwfImportOperation()
        {
            // ExactFit is the scale mode used unless the caller clears or changes it.
            this.resetRegions = true;
            this.contentScaleMode = WebAlvetor.ABCpdf14.Operations.ContentScaleMode.ExactFit;
        }

        /// <summary>
        /// Dispose of the Operation.
        /// </summary>
        [
        Category("Settings"),
        Description("Dispose of the Operation.")
        ]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the references to the document and regions; the operation's settings are
                // not usable for an import after this.
                this.doc = null;
                this.backgroundRegion = null;
                this.clipRegion = null;
                this.contentRegion = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The target PDF Document.
        /// </summary>
        [
        Category("Settings"),
        Description("The target PDF Document.")
        ]
        public Doc Doc
        {
            get
            {
                return this.doc;
            }

            set
            {
                this.doc = value;
            }
        }

        /// <summary>
        /// The time-out for script execution.
        /// </summary>
        [
        Category("Settings"),
        Description("The time-out for script execution.")
        ]
        public TimeSpan? Timeout
        {
            get
            {
                return this.timeout;
            }

            set
            {
                this.timeout = value;
            }
        }

        /// <summary>
        /// The background region.
        /// </summary>
        [
        Category("Settings"),
        Description("The background region.")
        ]
        public XRect BackgroundRegion
        {
            get
            {
                return this.backgroundRegion;
            }

            set
            {
                this.backgroundRegion = value;
            }
        }

        /// <summary>
        /// The clip region.
        /// </summary>
        [
        Category("Settings"),
        Description("The clip region.")
        ]
        public XRect ClipRegion
        {
            get
            {
                return this.clipRegion;
            }

            set
            {
                this.clipRegion = value;
            }
        }

        /// <summary>
        /// Whether to reset regions to frame bounds before importing a frame.
        /// </summary>
        [
        Category("Settings"),
        Description("Whether to reset regions to frame bounds before importing a frame.")
        ]
        public bool ResetRegions
        {
            get
            {
                return this.resetRegions;
            }

            set
            {
                this.resetRegions = value;
            }
        }

        /// <summary>
        /// The content alignment.
        /// </summary>
        [
        Category("Settings"),
        Description("The content alignment.")
        ]
        public ContentAlign? ContentAlign
        {
            get
            {
                return this.contentAlign;
            }

            set
            {
                this.contentAlign = value;
            }
        }

        /// <summary>
        /// The content scale mode.
        /// </summary>
        [
        Category("Settings"),
        Description("The content scale mode.")
        ]
        public ContentScaleMode? ContentScaleMode
        {
            get
            {
                return this.contentScaleMode;
            }

            set
            {
                this.contentScaleMode = value;
            }
        }

        /// <summary>
        /// The parameters for initializing the SWF machine.
        /// </summary>
        [
        Category("Settings"),
        Description("The parameters for initializing the SWF machine.")
        ]
        public SwfParameters Parameters
        {
            get
            {
                return this.parameters;
            }

            set
            {
                this.parameters = value;
            }
        }

        /// <summary>
        /// Converts an XRect to the engine's rectangle as left, bottom, width and height; a null
        /// rectangle stays null so the engine can treat the region as not given.
        /// </summary>
        private static WebAlvetor.FlashEngine.RefRectD ToRefRect(XRect rect)
        {
            if (rect == null)
            {
                return null;
            }
            #pragma warning disable 618
            DirectRect direct = rect.DirectRect;
            #pragma warning restore 618
            return new WebAlvetor.FlashEngine.RefRectD(direct.Left, direct.Bottom, direct.Width, direct.Height);
        }

        /// <summary>
        /// Converts an engine rectangle back to an XRect using its X, Y, Width and Height; null
        /// stays null, which keeps an absent stage bound absent in the regions.
        /// </summary>
        private static XRect ToXRect(WebAlvetor.FlashEngine.RefRectD rect)
        {
            if (rect == null)
            {
                return null;
            }
            XRect result = new XRect();
            result.SetRect(rect.X, rect.Y, rect.Width, rect.Height);
            return result;
        }

        /// <summary>
        /// Import Flash movie frames.
        /// </summary>
        [
        Category("Operation"),
        Description("Import Flash movie frames.")
        ]
        public void Import(string path)
        {
            string error;
            // A load error is reported as a message rather than an exception, so it is turned into
            // a PDFException here before any event is raised.
            WebAlvetor.FlashEngine.SwfMovie movie = WebAlvetor.FlashEngine.SwfMovie.FromFile(path, out error);
            if (error != null)
            {
                throw WebAlvetor.ABCpdf14.PDFException.Create(error);
            }
            #pragma warning disable 618
            this.ImportMovie(movie);
            #pragma warning restore 618
        }

        /// <summary>
        /// Import Flash movie frames.
        /// </summary>
        [
        Category("Operation"),
        Description("Import Flash movie frames.")
        ]
        public void Import(Stream stream, string url)
        {
            string error;
            // The url goes to the engine with the stream; errors are handled exactly as for the
            // file overload.
            WebAlvetor.FlashEngine.SwfMovie movie = WebAlvetor.FlashEngine.SwfMovie.FromStream(stream, url, out error);
            if (error != null)
            {
                throw WebAlvetor.ABCpdf14.PDFException.Create(error);
            }
            #pragma warning disable 618
            this.ImportMovie(movie);
            #pragma warning restore 618
        }

        private void ImportMovie(WebAlvetor.FlashEngine.SwfMovie movie)
        {
            #pragma warning disable 618
            // Defaults: no target ID, a FormXObject, no stream, target, rect or transform, so
            // ImportFrame takes the document's Rect and Transform and may apply its scaling
            // matrix.
            this.ImportMovie(movie, -1, ObjectType.FormXObject, null, null, null, null, SwfImportOptions.None);
            #pragma warning restore 618
        }

        private void ImportMovie(WebAlvetor.FlashEngine.SwfMovie movie, int targetID, ObjectType objectType, StreamObject stream, IndirectObject target, XRect rect, XTransform transform, SwfImportOptions options)
        {
            // One renderer serves the whole import, so its cache of PDF renderers and its engine
            // state carry over from frame to frame; it is passed by ref so every step works on
            // this one value rather than a copy.
            MovieRenderer renderer = new MovieRenderer(this, movie);
            #pragma warning disable 618
            // Starts at frame 1 with the movie's frame count, rate and stage area, so the first
            // pass always offers frame 1.
            ProcessingInfo info = this.CreateMovieInfo(ref renderer);
            #pragma warning restore 618
            #pragma warning disable 618
            // Keeps Parameters from being applied more than once, and delays them until a frame is
            // really going to be rendered.
            bool parametersApplied = false;
            #pragma warning restore 618
            #pragma warning disable 618
            // Each pass offers one frame. Without any handler, frame 1 is rendered on the first
            // pass, the clone on the next pass has no frame number, and the loop stops, so a plain
            // Import brings in only frame 1.
            while (true)
            {
            #pragma warning restore 618
                // Regions are reset before the handler runs, so the handler sees stage-bound
                // regions and may change them for this frame.
                if (this.resetRegions)
                {
                    #pragma warning disable 618
                    WebAlvetor.FlashEngine.RefRectD bounds = renderer.GetMachine().StageBounds;
                    #pragma warning restore 618
                    #pragma warning disable 618
                    this.backgroundRegion = SwfImportOperation.ToXRect(bounds);
                    #pragma warning restore 618
                    #pragma warning disable 618
                    this.clipRegion = SwfImportOperation.ToXRect(bounds);
                    #pragma warning restore 618
                }
                #pragma warning disable 618
                // No object exists yet, so the event carries only the info; the handler reads
                // frame count, rate and area from it and writes FrameNumber to choose a frame.
                ProcessingObjectEventArgs processingArgs = new ProcessingObjectEventArgs(null, info);
                #pragma warning restore 618
                #pragma warning disable 618
                this.OnProcessingObject(processingArgs);
                #pragma warning restore 618
                #pragma warning disable 618
                // The exit test comes before the Cancel test, so a handler ends the import by
                // clearing FrameNumber, while Cancel only skips the current frame.
                if (!info.FrameNumber.HasValue) {
                    break;
                }
                #pragma warning restore 618
                #pragma warning disable 618
                // A cancelled pass renders nothing and raises no ProcessedObject, but the loop
                // goes on; the next pass starts with an empty FrameNumber, so a handler must set
                // it again to continue.
                if (!processingArgs.Cancel)
                {
                #pragma warning restore 618
                    #pragma warning disable 618
                    // Parameters are applied to the machine before the first GoToFrame, so they
                    // are in force for the first frame played.
                    if (!parametersApplied)
                    #pragma warning restore 618
                    {
                        #pragma warning disable 618
                        parametersApplied = true;
                        #pragma warning restore 618
                        #pragma warning disable 618
                        if (this.parameters != null)
                        #pragma warning restore 618
                        {
                            #pragma warning disable 618
                            this.parameters.ApplyTo(renderer.GetMachine());
                            #pragma warning restore 618
                        }
                    }
                    #pragma warning disable 618
                    IndirectObject result = null;
                    #pragma warning restore 618
                    #pragma warning disable 618
                    // When the movie has no such frame, nothing is rendered and result stays null,
                    // which ProcessedObject below reports as a failure.
                    if (renderer.GoToFrame(info.FrameNumber.Value))
                    #pragma warning restore 618
                    {
                        #pragma warning disable 618
                        result = this.ImportFrame(ref renderer, info, targetID, objectType, stream, target, rect, transform, options);
                        #pragma warning restore 618
                    }
                    #pragma warning disable 618
                    // Unlike the frame-level event in ImportFrame, this one carries the rendered
                    // object, and success means an object was produced.
                    ProcessedObjectEventArgs processedArgs = new ProcessedObjectEventArgs(result, result != null);
                    #pragma warning restore 618
                    #pragma warning disable 618
                    // The tag a handler put on the processing event comes back on the matching
                    // processed event so the two can be paired.
                    processedArgs.Tag = processingArgs.Tag;
                    #pragma warning restore 618
                    #pragma warning disable 618
                    this.OnProcessedObject(processedArgs);
                    #pragma warning restore 618
                }
                #pragma warning disable 618
                // The next pass gets a fresh info with the same area and frame count but no frame
                // number and Handled cleared, so earlier choices never carry over unless a handler
                // sets them again.
                info = info.CloneForFrame(ProcessingSourceType.MultiFrameImage, default(long?), info.FrameCount, false);
                #pragma warning restore 618
            }
        }

        /// <summary>
        /// Builds the movie-level info from the movie header and the machine's stage bounds; the
        /// frame number is the only value a handler is expected to change.
        /// </summary>
        private ProcessingInfo CreateMovieInfo(ref MovieRenderer renderer)
        {
            ProcessingInfo info = new ProcessingInfo(ProcessingSourceType.MultiFrameImage);
            #pragma warning disable 618
            info.SetFrameNumber(1);
            #pragma warning restore 618
            #pragma warning disable 618
            WebAlvetor.FlashEngine.SwfMovie movie = renderer.GetMovie();
            #pragma warning restore 618
            #pragma warning disable 618
            info.SetFrameCount(movie.FrameCount);
            #pragma warning restore 618
            #pragma warning disable 618
            info.SetFrameRate(movie.FrameRate.Float);
            #pragma warning restore 618
            #pragma warning disable 618
            // The area comes from the machine's stage rather than from the regions, so it does not
            // depend on ResetRegions.
            WebAlvetor.FlashEngine.RefRectD bounds = renderer.GetMachine().StageBounds;
            #pragma warning restore 618
            #pragma warning disable 618
            info.SetX(bounds.X);
            #pragma warning restore 618
            #pragma warning disable 618
            info.SetY(bounds.Y);
            #pragma warning restore 618
            #pragma warning disable 618
            info.SetWidth(bounds.Width);
            #pragma warning restore 618
            #pragma warning disable 618
            info.SetHeight(bounds.Height);
            #pragma warning restore 618
            #pragma warning disable 618
            return info;
            #pragma warning restore 618
        }

        /// <summary>
        /// Imports the frame the renderer is on and returns the drawing, or null when the frame
        /// event is cancelled or the render gives nothing. Regions are reset from the stage bounds
        /// as they stand after GoToFrame. A handler can cancel the frame, the document is required,
        /// and when a plain form is made, the content is drawn in scaled space and mapped back with
        /// the form's Matrix.
        /// </summary>
        private IndirectObject ImportFrame(ref MovieRenderer renderer, ProcessingInfo info, int targetID, ObjectType objectType, StreamObject stream, IndirectObject target, XRect rect, XTransform transform, SwfImportOptions options)
        {
            if (this.resetRegions)
            {
                #pragma warning disable 618
                WebAlvetor.FlashEngine.RefRectD bounds = renderer.GetMachine().StageBounds;
                #pragma warning restore 618
                #pragma warning disable 618
                this.backgroundRegion = SwfImportOperation.ToXRect(bounds);
                #pragma warning restore 618
                #pragma warning disable 618
                this.clipRegion = SwfImportOperation.ToXRect(bounds);
                #pragma warning restore 618
            }
            #pragma warning disable 618
            IndirectObject result = null;
            #pragma warning restore 618
            #pragma warning disable 618
            // A child ImageFrame info copies the movie info's object, frame and area values and
            // keeps it as Parent, so frame handlers can tell frames from the movie.
            info = new ProcessingInfo(ProcessingSourceType.ImageFrame, info);
            #pragma warning restore 618
            #pragma warning disable 618
            info.SetHandled(false);
            #pragma warning restore 618
            #pragma warning disable 618
            // The frame's background colour is added only at this level, as an XColor string.
            info.SetBackgroundColor(WebAlvetor.ABCpdf14.Internal.XUtils.ToXColorString(renderer.GetBackgroundColor()));
            #pragma warning restore 618
            #pragma warning disable 618
            ProcessingObjectEventArgs processingArgs = new ProcessingObjectEventArgs(null, info);
            #pragma warning restore 618
            #pragma warning disable 618
            this.OnProcessingObject(processingArgs);
            #pragma warning restore 618
            #pragma warning disable 618
            // A cancelled frame returns null without a render, and ImportMovie then reports that
            // null as an unsuccessful frame.
            if (!processingArgs.Cancel)
            {
            #pragma warning restore 618
                #pragma warning disable 618
                // Checked after the event, so a handler can still set Doc before the first
                // rendered frame.
                if (this.doc == null)
                #pragma warning restore 618
                {
                    #pragma warning disable 618
                    throw new NullReferenceException("Doc is required for import");
                    #pragma warning restore 618
                }
                try
                {
                    #pragma warning disable 618
                    // Attaches the frame info so engine callbacks made during the render fill it
                    // in; the finally below detaches it even when rendering throws.
                    renderer.SetInfo(info);
                    #pragma warning restore 618
                    #pragma warning disable 618
                    // Without a given rect, the document's current Rect and Transform decide where
                    // the frame lands.
                    if (rect == null)
                    #pragma warning restore 618
                    {
                        #pragma warning disable 618
                        rect = this.doc.Rect;
                        #pragma warning restore 618
                        #pragma warning disable 618
                        transform = this.doc.Transform;
                        #pragma warning restore 618
                    }
                    #pragma warning disable 618
                    DirectRect area = rect.DirectRect;
                    #pragma warning restore 618
                    #pragma warning disable 618
                    WebAlvetor.ABCpdf14.Internal.SwfPreRenderData preRender = default(WebAlvetor.ABCpdf14.Internal.SwfPreRenderData);
                    #pragma warning restore 618
                    #pragma warning disable 618
                    WebAlvetor.FlashEngine.MatrixD matrix = null;
                    #pragma warning restore 618
                    #pragma warning disable 618
                    // The scaling matrix applies only when a new FormXObject is made with no
                    // stream or target given; other targets are rendered with rect and transform
                    // as they are.
                    if (stream == null && target == null && objectType == ObjectType.FormXObject)
                    #pragma warning restore 618
                    {
                        #pragma warning disable 618
                        double scaleX, scaleY;
                        #pragma warning restore 618
                        #pragma warning disable 618
                        // GetScale gives the factors by which the area is enlarged for drawing;
                        // when it returns false the frame is drawn straight into the area with no
                        // matrix.
                        if (WebAlvetor.ABCpdf14.Internal.SwfUtils.GetScale(area.Width, area.Height, out scaleX, out scaleY))
                        #pragma warning restore 618
                        {
                            #pragma warning disable 618
                            if (transform == null)
                            #pragma warning restore 618
                            {
                                #pragma warning disable 618
                                // Without a transform the matrix only shrinks by the scale factors
                                // and moves to the area's left-bottom corner.
                                matrix = new WebAlvetor.FlashEngine.MatrixD((1d / scaleX), 0d, 0d, (1d / scaleY), area.Left, area.Bottom);
                                #pragma warning restore 618
                            }
                            #pragma warning disable 618
                            else
                            #pragma warning restore 618
                            {
                                #pragma warning disable 618
                                // With a transform, its six elements start the matrix, then the
                                // move to the area corner and the shrink are applied to it.
                                double[] elements = transform.Elements;
                                #pragma warning restore 618
                                #pragma warning disable 618
                                matrix = new WebAlvetor.FlashEngine.MatrixD(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
                                #pragma warning restore 618
                                #pragma warning disable 618
                                matrix.Translate(area.Left, area.Bottom);
                                #pragma warning restore 618
                                #pragma warning disable 618
                                matrix.Scale((1d / scaleX), (1d / scaleY));
                                #pragma warning restore 618
                                #pragma warning disable 618
                                // A matrix close to singular is dropped, so the frame is drawn
                                // with the plain rect and transform instead.
                                if (!matrix.IsVeryInvertible)
                                #pragma warning restore 618
                                {
                                    #pragma warning disable 618
                                    matrix = null;
                                    #pragma warning restore 618
                                }
                            }
                            #pragma warning disable 618
                            if (matrix != null)
                            #pragma warning restore 618
                            {
                                #pragma warning disable 618
                                // Content is now drawn in a scaled box at the origin. Example:
                                // area 200 by 100 at (50, 60) with scales of 2 gives a 400 by 200
                                // box, and the matrix (0.5, 0, 0, 0.5, 50, 60) maps it back onto
                                // the area.
                                transform = null;
                                #pragma warning restore 618
                                #pragma warning disable 618
                                rect = new XRect();
                                #pragma warning restore 618
                                #pragma warning disable 618
                                rect.SetRect(0d, 0d, scaleX * area.Width, scaleY * area.Height);
                                #pragma warning restore 618
                                #pragma warning disable 618
                                // Tells the render to scale by the factors and shift by minus the
                                // area corner, matching the box set up above.
                                preRender.HasTransform = true;
                                #pragma warning restore 618
                                #pragma warning disable 618
                                preRender.ScaleX = scaleX;
                                #pragma warning restore 618
                                #pragma warning disable 618
                                preRender.ScaleY = scaleY;
                                #pragma warning restore 618
                                #pragma warning disable 618
                                preRender.TranslateX = -area.Left;
                                #pragma warning restore 618
                                #pragma warning disable 618
                                preRender.TranslateY = -area.Bottom;
                                #pragma warning restore 618
                            }
                        }
                    }
                    #pragma warning disable 618
                    // Regions are converted at render time, so changes a handler made to them in
                    // the frame event take effect for this frame.
                    result = renderer.Render(this.doc, SwfImportOperation.ToRefRect(backgroundRegion), SwfImportOperation.ToRefRect(clipRegion), targetID, objectType, stream, target, rect, transform, options, ref preRender);
                    #pragma warning restore 618
                    #pragma warning disable 618
                    // The matrix is stored only when a drawing came back and a matrix was built,
                    // so unscaled renders keep their own placement.
                    if (result != null && matrix != null)
                    #pragma warning restore 618
                    {
                        #pragma warning disable 618
                        ArrayAtom matrixArray = new ArrayAtom();
                        #pragma warning restore 618
                        #pragma warning disable 618
                        // Written in the order a, b, c, d, e, f of a PDF transformation matrix, as
                        // the Matrix entry of the result's dictionary.
                        matrixArray.Add(matrix.Matrix00);
                        #pragma warning restore 618
                        #pragma warning disable 618
                        matrixArray.Add(matrix.Matrix01);
                        #pragma warning restore 618
                        #pragma warning disable 618
                        matrixArray.Add(matrix.Matrix10);
                        #pragma warning restore 618
                        #pragma warning disable 618
                        matrixArray.Add(matrix.Matrix11);
                        #pragma warning restore 618
                        #pragma warning disable 618
                        matrixArray.Add(matrix.Matrix20);
                        #pragma warning restore 618
                        #pragma warning disable 618
                        matrixArray.Add(matrix.Matrix21);
                        #pragma warning restore 618
                        #pragma warning disable 618
                        ((DictAtom)result.Atom)["Matrix"] = matrixArray;
                        #pragma warning restore 618
                    }
                }
                finally
                {
                    #pragma warning disable 618
                    // Detaches the info, so later engine callbacks outside a render see it as
                    // null.
                    renderer.SetInfo(null);
                    #pragma warning restore 618
                }
                #pragma warning disable 618
                // The frame-level event reports success but no object; the object itself is
                // reported by the movie-level event in ImportMovie.
                ProcessedObjectEventArgs processedArgs = new ProcessedObjectEventArgs(null, result != null);
                #pragma warning restore 618
                #pragma warning disable 618
                processedArgs.Tag = processingArgs.Tag;
                #pragma warning restore 618
                #pragma warning disable 618
                this.OnProcessedObject(processedArgs);
                #pragma warning restore 618
            }
            #pragma warning disable 618
            return result;
            #pragma warning restore 618
        }

        [StructLayout(LayoutKind.Auto)]
        private partial struct MovieRenderer
        {
            /// <summary>
            /// The engine core that plays the movie, reading settings and raising events through
            /// the two adapters.
            /// </summary>
            [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private WebAlvetor.ABCpdf14.Internal.SwfRenderCore<InfoAdapter, OperationAdapter> renderCore;
            /// <summary>
            /// Caches one PDF renderer per document; Render searches this list by document and adds
            /// a renderer on first use.
            /// </summary>
            [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private WebAlvetor.FlashEngine.KeyValueList<Doc, WebAlvetor.FlashEngine.SwfPdfRenderer> renderers;
            public MovieRenderer(SwfImportOperation operation, WebAlvetor.FlashEngine.SwfMovie movie)
            {
                this.renderCore = new WebAlvetor.ABCpdf14.Internal.SwfRenderCore<InfoAdapter, OperationAdapter>(new OperationAdapter(operation), movie);
                #pragma warning disable 618
                this.renderers = new WebAlvetor.FlashEngine.KeyValueList<Doc, WebAlvetor.FlashEngine.SwfPdfRenderer>();
                #pragma warning restore 618
            }
            #region IOperation
            /// <summary>
            /// Bridges the engine to this operation: it exposes the operation's settings and turns
            /// engine callbacks into the operation's events.
            /// </summary>
            internal struct OperationAdapter : WebAlvetor.ABCpdf14.Internal.IOperation<InfoAdapter>
            {
                [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private SwfImportOperation operation;

                public OperationAdapter(SwfImportOperation operation)
                {
                    this.operation = operation;
                }
                #region IOperation Members
                public bool HasTimeout
                {
                    get
                    {
                        return this.operation.timeout.HasValue;
                    }
                }

                /// <summary>
                /// Only valid when HasTimeout is true; reading Value on an empty nullable throws
                /// InvalidOperationException.
                /// </summary>
                public TimeSpan TimeoutValue
                {
                    get
                    {
                        #pragma warning disable 618
                        return this.operation.timeout.Value;
                        #pragma warning restore 618
                    }
                }

                public bool HasContentScaleMode
                {
                    get
                    {
                        return this.operation.contentScaleMode.HasValue;
                    }
                }

                public WebAlvetor.FlashEngine.SwfData.ScaleMode ContentScaleModeValue
                {
                    get
                    {
                        #pragma warning disable 618
                        // The cast keeps the numeric value, so it relies on ContentScaleMode and
                        // the engine's ScaleMode using the same numbers; ContentAlignValue below
                        // relies on the same for alignment.
                        return (WebAlvetor.FlashEngine.SwfData.ScaleMode)this.operation.contentScaleMode.Value;
                        #pragma warning restore 618
                    }
                }

                public bool HasContentAlign
                {
                    get
                    {
                        return this.operation.contentAlign.HasValue;
                    }
                }

                public WebAlvetor.FlashEngine.SwfData.StageAlign ContentAlignValue
                {
                    get
                    {
                        #pragma warning disable 618
                        return (WebAlvetor.FlashEngine.SwfData.StageAlign)this.operation.contentAlign.Value;
                        #pragma warning restore 618
                    }
                }

                public WebAlvetor.FlashEngine.Argb? DefaultBackgroundColor
                {
                    get
                    {
                        return this.operation.defaultBackgroundColor;
                    }
                }

                /// <summary>
                /// Gives the content region as left, top, width and height, unlike ToRefRect, which
                /// uses the bottom; returns false with zeros when no region is set.
                /// </summary>
                public bool GetRegion(out double x, out double y, out double width, out double height)
                {
                    #pragma warning disable 618
                    if (this.operation.contentRegion == null)
                    #pragma warning restore 618
                    {
                        x = 0d;
                        y = 0d;
                        width = 0d;
                        height = 0d;
                        return false;
                    }
                    #pragma warning disable 618
                    DirectRect region = this.operation.contentRegion.DirectRect;
                    #pragma warning restore 618
                    x = region.Left;
                    y = region.Top;
                    width = region.Width;
                    height = region.Height;
                    return true;
                }

                public object OnProcessingObject(WebAlvetor.ABCpdf14.Objects.IndirectObject obj, InfoAdapter info)
                {
                    // The engine's object is looked up again by ID in the document's object soup
                    // so handlers get the document's own object; this needs Doc to be set whenever
                    // an object is passed.
                    ProcessingObjectEventArgs args = new ProcessingObjectEventArgs((obj == null) ? null : this.operation.Doc.ObjectSoup[obj.ID], info.Info);
                    this.operation.OnProcessingObject(args);
                    // The tag is returned to the engine, which hands it back to OnProcessedObject
                    // for the same object.
                    return args.Tag;
                }

                public void OnProcessedObject(WebAlvetor.ABCpdf14.Objects.IndirectObject obj, bool successful, object tag)
                {
                    ProcessedObjectEventArgs args = new ProcessedObjectEventArgs((obj == null) ? null : this.operation.Doc.ObjectSoup[obj.ID], successful);
                    args.Tag = tag;
                    this.operation.OnProcessedObject(args);
                }

                /// <summary>
                /// A child info inherits its parent's values when there is a parent info; an
                /// adapter holding null gives a standalone info of the requested type.
                /// </summary>
                public InfoAdapter NewProcessingInfo(WebAlvetor.ABCpdf14.Operations.ProcessingSourceType sourceType, InfoAdapter parent)
                {
                    return new InfoAdapter((parent.Info == null) ? new ProcessingInfo(sourceType) : new ProcessingInfo(sourceType, parent.Info));
                }
                #endregion
            }
            #endregion
            #region IProcessingInfo
            /// <summary>
            /// Wraps a ProcessingInfo so the engine can fill in area and background through its
            /// internal setters; IsNull lets the engine detect a detached info.
            /// </summary>
            internal struct InfoAdapter : WebAlvetor.ABCpdf14.Internal.IProcessingInfo
            {
                [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] public readonly ProcessingInfo Info;

                public InfoAdapter(ProcessingInfo info)
                {
                    this.Info = info;
                }
                #region IProcessingInfo Members
                /// <summary>
                /// True between renders, since MovieRenderer.SetInfo(null) leaves an adapter around
                /// a null info.
                /// </summary>
                public bool IsNull
                {
                    get
                    {
                        return this.Info == null;
                    }
                }

                /// <summary>
                /// Each setter forwards to the wrapped info, so it needs an attached info; on a
                /// detached one the call dereferences null.
                /// </summary>
                public void SetX(double? value)
                {
                    this.Info.SetX(value);
                }

                public void SetY(double? value)
                {
                    this.Info.SetY(value);
                }

                public void SetWidth(double? value)
                {
                    this.Info.SetWidth(value);
                }

                public void SetHeight(double? value)
                {
                    this.Info.SetHeight(value);
                }

                public void SetBackgroundColor(string value)
                {
                    this.Info.SetBackgroundColor(value);
                }
                #endregion
            }
            #endregion
        }
    }
}
