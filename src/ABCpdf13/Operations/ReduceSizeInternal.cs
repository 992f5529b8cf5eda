/*
 * Shrinks the PDF held by a ReduceSizeOperation by running optional passes in a fixed order, each
 * switched on by the operation's flags: purging unused images and fonts, deduplicating and
 * recompressing images, unembedding simple and then composite fonts, and recompressing generic
 * streams. Image work flows from ImageOperation's image list through FilterImages, which lets
 * event handlers cancel objects, then optional mask fusion and duplicate removal, then
 * PrepareImagesForCompaction, which builds one task per image sized from its lowest rendering DPI,
 * and finally PerformImagesCompaction. An image task and its matted soft-mask task share an
 * ImageCompressionTaskGroup, which snapshots every member on first start and restores them all if
 * any member fails. All passes mutate the operation's PageContents.Doc and its ObjectSoup in
 * place, and append to XSettings.Log when it is non-null.
 */
namespace WebAlvetor.ABCpdf13.Operations
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;

    internal sealed class ReduceSizeInternal
    {
        // Fields
        private ReduceSizeOperation mOperation;
        /// <summary>
        /// Taken once from XSettings.Log in the constructor; when it is null, every logging step in
        /// this class and in the tasks it creates is skipped.
        /// </summary>
        private System.Text.StringBuilder mLog;

        // Methods
        private ReduceSizeInternal() { }

        public ReduceSizeInternal(ReduceSizeOperation op)
        {
            this.mOperation = op;
			// The log is read here only, so changing XSettings.Log after construction does not
			// affect this instance.
			this.mLog = XSettings.Log;

			if (this.mLog != null)
			{
				this.mLog.AppendLine(am.bkh(-420824720));
			}
		}

        /// <summary>
        /// Runs the enabled passes in this order: purge, images, simple fonts, composite fonts,
        /// streams, then page invalidation. Purging comes first, so the later passes only see
        /// resources that survived it.
        /// </summary>
        public void Compact()
        {
            // Warnings is replaced on every call, so messages from an earlier run do not carry
            // over; the composite-font pass is handed this same list and adds to it.
            this.mOperation.Warnings = new List<string>();

	        /* Remove unused resources */
	        if (this.mOperation.RemoveUnusedImages || this.mOperation.RemoveUnusedFonts)
	        {
		        if (this.mLog != null)
		        {
			        this.mLog.AppendLine(string.Format(am.bkh(-420824743),
				        this.mOperation.RemoveUnusedImages,
				        this.mOperation.RemoveUnusedFonts));
		        }

		        // The purger is configured once and accumulates usage across all pages before
		        // anything is removed.
		        ResourcePurger purger = new ResourcePurger();
		        purger.PurgeImages = this.mOperation.RemoveUnusedImages;
		        purger.PurgeFonts = this.mOperation.RemoveUnusedFonts;

		        // Each key of PageXml is assigned to Doc.PageNumber, and Doc.Page is then read as
		        // an object ID into ObjectSoup and cast to Page. Setting PageNumber must happen
		        // before reading Doc.Page, or the same page would be scanned repeatedly.
		        foreach (int pageId in this.mOperation.PageContents.PageXml.Keys)
		        {
			        this.mOperation.PageContents.Doc.PageNumber = pageId;
			        Page page = (Page)this.mOperation.PageContents.Doc.ObjectSoup[this.mOperation.PageContents.Doc.Page];
			        purger.Scan(page);
		        }

		        if (this.mLog != null)
		        {
			        this.mLog.AppendLine(am.bkh(-420824401));
			        // Dumps the purger's per-resource records, gathered by the scans, before Purge
			        // acts on them.
			        foreach (KeyValuePair<int, ResourcePurger.RezInfo> info in purger._infos)
			        {
				        this.mLog.AppendLine(string.Format(am.bkh(-420824436),
					        info.Key,
					        info.Value.ToStringDbg()));
			        }
		        }

		        // Purge runs once, after every page has been scanned, so a resource used on any
		        // page is already recorded before removal starts.
		        purger.Purge();

		        if (this.mLog != null)
		        {
			        this.mLog.AppendLine(am.bkh(-420824332));
		        }
	        }

            // Used as an ordered set of page IDs; only the composite-font pass fills it, and
            // InvalidatePages walks it in ascending order at the end.
            SortedDictionary<int, bool> updatedPages = new SortedDictionary<int, bool>();

            /* Compact images */
            if (this.mOperation.CompressImages || this.mOperation.RefactorImages)
            {
                if (this.mLog != null)
                {
                    this.mLog.AppendLine(am.bkh(-420824356));
                }

                this.CompactImages();

                if (this.mLog != null)
                {
                    this.mLog.AppendLine(am.bkh(-420824519));
                }
            }

            /* Unembed fonts */
            if (this.mOperation.UnembedSimpleFonts || this.mOperation.UnembedComplexFonts)
            {
                // The font list is fetched once and shared by both font passes, with the simple
                // pass running first on the same array.
                FontObject[] fonts = this.mOperation.PageContents.Doc.ObjectSoup.Catalog.GetFonts();

                if (this.mOperation.UnembedSimpleFonts)
                {
	                if (this.mLog != null)
	                {
		                this.mLog.AppendLine(am.bkh(-420824549));
		            }

                    // The simple pass skips composite Identity fonts, leaving them for the
                    // composite pass below.
                    this.CompactFonts(fonts);

		            if (this.mLog != null)
		            {
			            this.mLog.AppendLine(am.bkh(-420824456));
		            }
                }

                if (this.mOperation.UnembedComplexFonts)
	            {
		            if (this.mLog != null)
		            {
			            this.mLog.AppendLine(am.bkh(-420824482));
		            }

		            // This overload also records pages whose content it changed in updatedPages.
		            this.CompactFonts(fonts, updatedPages);

                    if (this.mLog != null)
		            {
			            this.mLog.AppendLine(am.bkh(-420824132));
		            }
	            }
            }

            /* Compact streams */
            if (this.mOperation.CompressStreams)
            {
                if (this.mLog != null)
                {
                    this.mLog.AppendLine(am.bkh(-420824173));
                }

                // Stream recompression runs last among the passes, after image and font changes.
                this.CompactStreams();

                if (this.mLog != null)
                {
                    this.mLog.AppendLine(am.bkh(-420824173));
                }
            }

            // Runs even when no font pass ran, in which case the set is empty and nothing is
            // invalidated.
            this.InvalidatePages(updatedPages);
        }

        /// <summary>
        /// Image pipeline: gather image properties, record cancellations, optionally fuse masks and
        /// drop duplicate images, then optionally build and run compression tasks.
        /// </summary>
        private void CompactImages()
        {
            /*
             * Collect images
             */
            ImageOperation imageOperation = new ImageOperation(this.mOperation.PageContents.Doc);
            // The image operation reuses the operation's page contents instead of building its
            // own.
            imageOperation.PageContents = this.mOperation.PageContents;
            ICollection<ImageProperties> pixMaps = imageOperation.GetImageProperties();
            // Cancellations are recorded by object ID before any refactoring, and later steps
            // consult this map by ID.
            IDictionary<int, ProcessingObjectEventArgs> processed = this.FilterImages(imageOperation, pixMaps);

            /*
             * Structurally alter images:
             * - Remove duplicate image objects (preserving rendering context information)
             * - Remove duplicate mask / smask image objects
             */
            if (this.mOperation.RefactorImages)
            {
                if (this.mLog != null)
                {
                    this.mLog.AppendLine(am.bkh(-420824067));
                }

                // Masks are fused before image deduplication, so images whose masks were identical
                // already point at the same mask objects when image equality is tested.
                this.FuseMasks(imageOperation, pixMaps);
                // From here on, only the surviving first copies are compressed, and their
                // Renditions include those merged in from the dropped duplicates.
                pixMaps = this.RemoveDuplicateImages(imageOperation, pixMaps);

                if (this.mLog != null)
                {
                    this.mLog.AppendLine(am.bkh(-420824110));
                }
            }

            if (this.mOperation.CompressImages)
            {
                if (this.mLog != null)
                {
                    this.mLog.AppendLine(am.bkh(-420824272));
                }

                /*
                 * Create compression task for each image
                 * - Determine ideal PDF rendering resolution based on max resolution at which all references to PixMap can compute properly
                 * - Look-up ideal resolution, compression and quality settings from user's limits
                 * - Skip images that cannot be sampled / compressed
                 */
                IDictionary<int, ImageCompressionTask> tasks = this.PrepareImagesForCompaction(imageOperation, pixMaps, processed);

                /*
                 * Operate on images
                 * - This function only returns once all tasks are complete
                 */
                this.PerformImagesCompaction(tasks, processed);

                if (this.mLog != null)
                {
                    this.mLog.AppendLine(am.bkh(-420824303));
                }
            }
        }

        /// <summary>
        /// Raises OnProcessingObject once per image. A cancelled image gets a null entry for itself
        /// and for its Mask and SMask; an accepted image stores its event args. Masks of accepted
        /// images get no entry. Later steps treat a null value as skip and a missing key as proceed
        /// without events.
        /// </summary>
        private IDictionary<int, ProcessingObjectEventArgs> FilterImages(ImageOperation io, ICollection<ImageProperties> pixMaps)
        {
            SortedDictionary<int, ProcessingObjectEventArgs> processed = new SortedDictionary<int, ProcessingObjectEventArgs>();

            foreach (ImageProperties pixMap in pixMaps)
            {
                ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(pixMap.PixMap, new ProcessingInfo(ProcessingSourceType.Image));
                this.mOperation.OnProcessingObject(e);

                if (e.Cancel)
                {
                    // Example: if image 12 with SMask 13 is cancelled, the map gets 12 → null and
                    // 13 → null, so neither is compressed later, even if another image shares mask
                    // 13.
                    processed[pixMap.PixMap.ID] = null;

                    if (pixMap.PixMap.Mask != null)
                    {
                        processed[pixMap.PixMap.Mask.ID] = null;
		            }

                    if (pixMap.PixMap.SMask != null)
		            {
			            processed[pixMap.PixMap.SMask.ID] = null;
                    }
                }
                else
                {
                    // The stored args carry the handler's Tag through to the processed event
                    // raised after compression.
                    processed[pixMap.PixMap.ID] = e;
                }
            }

            return processed;
        }

        /// <summary>
        /// Method responsible for fusing similar mask / smask images (as opposed to deduping images)
        /// n.b. This only changes Stencil Mask and Soft Mask references.
        /// </summary>
        private void FuseMasks(ImageOperation io, ICollection<ImageProperties> pixMaps)
        {
            // First do mask / smask replacement
            foreach (bool useMask in new bool[] { true, false })
            {
                // Buckets of distinct masks keyed by hash; a bucket can hold several unequal masks
                // when their hashes collide. The first pass handles Mask, the second SMask, and
                // each pass starts with empty buckets.
                var mappings = new SortedDictionary<int, List<PixMap>>();

                foreach (ImageProperties pixMap in pixMaps)
                {
                    var isDuplicate = false;
                    var mask = useMask ? pixMap.PixMap.Mask : pixMap.PixMap.SMask;
                    // Images without a mask of the current kind take no part in this pass.
                    if (mask == null) continue;

                    // Hashing also normalizes info entries on the mask; see ComputePixMapHash.
                    var hash = ComputePixMapHash(mask);

                    var row = new List<PixMap>();
                    // A hash hit is only a candidate; full atom and data equality decides.
                    // Example: SMasks 10 and 20 with identical content, 10 seen first: 10 is kept
                    // in the bucket, and the second image's SMask is redirected to object 10.
                    if (mappings.TryGetValue(hash, out row))
                    {
                        // Try finding a copy in the current list
                        foreach (PixMap e in row)
                        {
                            if (!e.Equals(mask, ComparisonType.Atom | ComparisonType.Data))
                                continue;
                            if (useMask)
                                pixMap.PixMap.Mask = e;
                            else
                                pixMap.PixMap.SMask = e;
                            // A matched mask is not added to the bucket, so each bucket keeps only
                            // the first object of each distinct content.
                            isDuplicate = true;
                            break;
                        }
                    }
                    else
                        mappings[hash] = new List<PixMap>();

                    // New mask / smask discovered
                    if (!isDuplicate)
                        mappings[hash].Add(mask);
                }
            }
        }

        /// <summary>
        /// Returns one ImageProperties per distinct image content, keeping the first seen. For each
        /// later duplicate, every RefAtom in its pages' image resources that points at the
        /// duplicate is redirected to the kept object, and the duplicate's renditions are moved
        /// onto the kept entry.
        /// </summary>
        private ICollection<ImageProperties> RemoveDuplicateImages(ImageOperation io, ICollection<ImageProperties> pixMaps)
        {
            // The soup is used only to look up pages by ID when resolving renditions.
            ObjectSoup soup = this.mOperation.PageContents.Doc.ObjectSoup;

            var rewriteCandidates = new List<ImageProperties>();
            var working = new SortedDictionary<int, List<ImageProperties>>();

            // cache page resource references by page ID
            var pageResources = new SortedDictionary<int, ISet<Atom>>();
            // Iteration order of pixMaps decides which copy survives; the first occurrence of each
            // content wins.
            foreach (ImageProperties pixMap in pixMaps)
            {
                bool isDuplicate = false;

                int hash = ComputePixMapHash(pixMap.PixMap);
                List<ImageProperties> row = null;
                if (working.TryGetValue(hash, out row))
                {
                    // Look for a duplicate
                    foreach (ImageProperties p in row)
                    {
                        // Equal hashes are not enough; atom and data must match in full before
                        // references are rewritten.
                        if (!p.PixMap.Equals(pixMap.PixMap, ComparisonType.Data | ComparisonType.Atom))
                            continue;
                        // Fix any page resource dictionary references to existing objects
                        foreach (ImageRendition rendition in pixMap.Renditions)
                        {
                            // Each page's resource atoms are fetched once and cached, and the same
                            // atom objects are edited in place. A page ID that does not resolve to
                            // a Page gets an empty set, so its rendition is still moved but no
                            // reference is rewritten.
                            ISet<Atom> pageRefs = null;
                            if (!pageResources.TryGetValue(rendition.PageID, out pageRefs))
                            {
                                var page = soup[rendition.PageID] as Page;
                                if (page != null) pageRefs = page.GetResourcesByType(am.bkh(-420770560), true, true, true, true, null);
                                else pageRefs = new HashSet<Atom>();
                                pageResources[rendition.PageID] = pageRefs;
                            }
                            foreach (var refAtom in pageRefs)
                            {
                                var refObjAtom = refAtom as RefAtom;
                                // Only references that target the duplicate's ID change;
                                // references to other images on the same page are left alone.
                                if (refObjAtom == null || refObjAtom.ID != pixMap.PixMap.ID) continue;
                                refObjAtom.ID = p.PixMap.ID;
                            }

                            // Moving the rendition lets the later minimum-DPI computation cover
                            // every place either copy was drawn.
                            p.Renditions.Add(rendition);
                        }

                        isDuplicate = true;
                        break;
                    }

                    // Same hash but different content: the image is kept and joins the existing
                    // bucket for later comparisons.
                    if (!isDuplicate)
                    {
                        rewriteCandidates.Add(pixMap);
                        row.Add(pixMap);
                    }
                }
                else
                {
                    // First image with this hash opens a new bucket.
                    rewriteCandidates.Add(pixMap);
                    working[hash] = new List<ImageProperties>();
                    working[hash].Add(pixMap);
                }
            }

            return rewriteCandidates;
        }

        /// <summary>
        /// Before hashing, clears one info entry and, when a second entry contains a marker,
        /// overwrites it with a third entry's value. These writes change the PixMap itself, so
        /// hashing is not read-only. Every object compared with Equals in FuseMasks and
        /// RemoveDuplicateImages has been through this method first, so both sides are normalized
        /// the same way.
        /// </summary>
        private static int ComputePixMapHash(PixMap pixMap)
        {
            pixMap.SetInfo(am.bkh(-420751074), string.Empty);
            if (pixMap.GetInfo(am.bkh(-420751095)).Contains(am.bkh(-420750981)))
	            pixMap.SetInfo(am.bkh(-420751095), pixMap.GetInfo(am.bkh(-420750989)));
            return pixMap.GetHashCode(ComparisonType.Atom | ComparisonType.Data);
        }

        /// <summary>
        /// Builds one ImageCompressionTask per handled image, plus tasks for their SMask and Mask
        /// images, keyed by object ID. It then links each matted SMask to its image through a
        /// group, and gives every member of a group the same final size.
        /// </summary>
        private IDictionary<int, ImageCompressionTask> PrepareImagesForCompaction(ImageOperation io, ICollection<ImageProperties> pixMaps, IDictionary<int, ProcessingObjectEventArgs> processed)
        {
			var imageCompressionTasksById = new SortedDictionary<int, ImageCompressionTask>();
            var imageCompressionTaskGroups = new HashSet<ImageCompressionTaskGroup>();
            
            // The constant is 1/65535; a tolerance at or below it leaves palettization disabled
            // for color images.
            bool paletteToleranceSet = this.mOperation.PalettizationTolerance > 1.5259021896696422e-05;
            
            // The log is passed to tasks only when logging is on, so the tasks can test it for
            // null themselves.
            var isDebug = this.mLog != null;

            foreach (ImageProperties image in pixMaps)
            {
                // Determine nominal display resolution in DPI
                double dpiX = double.MaxValue;
		        double dpiY = double.MaxValue;
				foreach (ImageRendition rendition in image.Renditions)
		        {
			        if (rendition.DpiX < dpiX) dpiX = rendition.DpiX;
			        if (rendition.DpiY < dpiY) dpiY = rendition.DpiY;
		        }

				// Determine if we can handle the image
				bool isMonochromeImage = image.PixMap.ImageMask == true;

		        // The checks below are tried in order and the first match wins. Image masks come
		        // first because they also report no color space; images matching none of the
		        // branches get no task and stay untouched.
		        var imageColorSpaceType = image.PixMap.ColorSpaceType;
				// Images in these color spaces get a Flate task at their own size, quality 100 and
				// no resampling.
				var isIndexedImage = imageColorSpaceType == ColorSpaceType.Pattern
			        || imageColorSpaceType == ColorSpaceType.Indexed
			        || imageColorSpaceType == ColorSpaceType.DeviceN
			        || imageColorSpaceType == ColorSpaceType.None; //imageMask are tagged as ColorSpaceType.None

                var isColorImage = image.PixMap.Components > 1;

                var isGrayImage = image.PixMap.Components == 1
                                  && image.PixMap.BitsPerComponent > 1;

                var isBinaryImage = image.PixMap.Components == 1
                                    && image.PixMap.BitsPerComponent == 1;

		        ImageCompressionTask task = null;

                if (isMonochromeImage)
                {
                    // The resample argument is later passed to PixMap.Resample; 1 is used for
                    // monochrome output, and 0 skips resampling.
                    task = new ImageCompressionTask(image.PixMap, dpiX, dpiY, this.mOperation.MonochromeImageDpi, this.mOperation.MonochromeImageCompression, this.mOperation.MonochromeImageQuality, 1, isDebug ? this.mLog: null);
                }
                else if (isIndexedImage)
                {
                    // Avoid decimating these we don't know what the values represent (e.g. ICC based colors)
	                task = new ImageCompressionTask(image.PixMap, CompressionType.Flate, 100, 0, isDebug ? this.mLog : null);
                }
                else if (isColorImage)
                {
                    // Color images are scaled toward ColorImageDpi with the color compression
                    // settings.
                    task = new ImageCompressionTask(image.PixMap, dpiX, dpiY, this.mOperation.ColorImageDpi, this.mOperation.ColorImageCompression, this.mOperation.ColorImageQuality, 0, isDebug ? this.mLog : null);
                    if (paletteToleranceSet)
                    {
                        task.PalettizationTolerance = this.mOperation.PalettizationTolerance; 
                        // The alternate task uses the monochrome settings on the same PixMap
                        // object. DoIt runs it instead only when TryPalettization turns the image
                        // into black and white.
                        task.PalettizationTask = new ImageCompressionTask(image.PixMap, dpiX, dpiY, this.mOperation.MonochromeImageDpi, this.mOperation.MonochromeImageCompression, this.mOperation.MonochromeImageQuality, 1, isDebug ? this.mLog : null);
                    }
                }
                else if (isGrayImage)
                {
                    task = new ImageCompressionTask(image.PixMap, dpiX, dpiY, this.mOperation.GrayImageDpi, this.mOperation.GrayImageCompression, this.mOperation.GrayImageQuality, 0, isDebug ? this.mLog : null);
                }
                else if (isBinaryImage)
                {
                    task = new ImageCompressionTask(image.PixMap, dpiX, dpiY, this.mOperation.MonochromeImageDpi, this.mOperation.MonochromeImageCompression, this.mOperation.MonochromeImageQuality, 1, isDebug ? this.mLog : null);
                }

                // Keying by ID means a later task for the same ID, such as one for a shared mask,
                // replaces or reuses this entry.
                if (task != null) imageCompressionTasksById[image.PixMap.ID] = task;

                // SoftMasks - might also have mask images that should be merged (tolerance for mismatch?), but in these cases
                // we can at least ensure they share a compression group so they agree in terms of final pixmap dimensions after
                // image prep tasks run and are therefore usable together again
                var smask = image.PixMap.SMask;
				// Soft-mask handling: reuse or create a task for the SMask, make it at least as
				// large as the image's task, and group the two when a non-trivial matte is
				// present.
				if (smask != null)
	            {
		            // Cannot support both a SMask and a MASK on the same pixmap (must be one or the other, and they can't share a RefAtom target)
		            image.PixMap.Mask = null; 
		            
		            ImageCompressionTask smaskCompressionTask = null;
                    // An SMask shared by several images, or already listed as an image itself,
                    // already has a task here.
                    imageCompressionTasksById.TryGetValue(smask.ID, out smaskCompressionTask);

		            if (smaskCompressionTask == null)
		            {
						// Need some dependency to make a group 
			            if (task == null) throw WebAlvetor.ABCpdf13.PDFException.Create(string.Format(am.bkh(-420832927), smask.ID));

						// Compute DPI of SMask based on size found for the pixmap that refers to it
		                var maskDpiX = dpiX / task.Width * smask.Width;
		                var maskDpiY = dpiY / task.Height * smask.Height;
		                // SMasks use the gray settings and are resampled to at least 8 bits per
		                // component.
		                smaskCompressionTask = new ImageCompressionTask(smask, maskDpiX, maskDpiY, this.mOperation.GrayImageDpi, this.mOperation.GrayImageCompression, this.mOperation.GrayImageQuality, Math.Max(8, smask.BitsPerComponent), isDebug ? this.mLog : null);
		                imageCompressionTasksById[smask.ID] = smaskCompressionTask;
                    }

					// Make sure the smask matches the size of the image (should be at least, e.g. SMask larger than image so it gets downsampled to match matte needs)
					smaskCompressionTask.Width = Math.Max(smaskCompressionTask.Width, task.Width);
		            // Sizes only grow here, so an SMask larger than its image keeps its larger
		            // task size.
		            smaskCompressionTask.Height = Math.Max(smaskCompressionTask.Height, task.Height);

                    // If the smask has any matte specified
		            if (smask.Matte != null)
		            {
			            // Ensure the SMask is really using the matte (all values would be zero)
			            var isMatteValid = false;
			            // Matte entries are resolved first, since they may be indirect references;
			            // the loop stops at the first entry whose magnitude exceeds 1/65535.
			            foreach (Atom matteAtom in smask.Matte)
			            {
				            // Magnitude above 1/65535
				            isMatteValid = Math.Abs(Atom.GetDouble(smask.Resolve(matteAtom))) > 1.5259021896696422e-05;
				            if (isMatteValid) break;
			            }

			            // A matte whose values are all zero is not needed, so remove it
			            if (!isMatteValid)
			            {
				            smask.Matte = null;
			            }
		            }

					// Don't permit palettization photos with matte - the photo must be converted to the matte color space to work properly
		            if (smask.Matte != null)
		            {
			            // An existing group on the SMask task is reused, so several images sharing
			            // one matted SMask join a single group and end up the same size.
			            ImageCompressionTaskGroup group = smaskCompressionTask.Group;
			            if (group == null)
			            {
							group = new ImageCompressionTaskGroup();
				            smaskCompressionTask.Group = group;	
			            }
						task.Group = group;
			            group.Dependencies.Add(smaskCompressionTask);
			            group.Dependencies.Add(task);
			            // A set, so each group is sized only once in the loop below.
			            imageCompressionTaskGroups.Add(group);

			            task.PalettizationTolerance = 0.0;
			            task.PalettizationTask = null;
		            }
	            }

	            // From here on, the variable holds the image's Mask only when there was no SMask;
	            // an image with an SMask gets no Mask task.
	            if (smask != null) smask = null;
                else smask = image.PixMap.Mask;
	            if (smask != null)
	            {
		            ImageCompressionTask maskCompressionTask = null;
					imageCompressionTasksById.TryGetValue(smask.ID, out maskCompressionTask);

		            if (maskCompressionTask == null)
		            {
			            // Mask should be left at high enough resolution to not produce tearing reliance on DownSample antialiasing is less robust than vectors
			            var dpi = this.mOperation.MonochromeImageDpi;
			            // The mask keeps at least the image's target DPI. Example:
			            // MonochromeImageDpi 300 and image target 600 give 600.
			            if (task.TargetDPI.HasValue)
			            {
				            dpi = Math.Max(dpi, task.TargetDPI.Value);
			            }

			            // The mask is scaled from the image's own placement DPI, not from DPI
			            // values derived from the mask's size.
			            maskCompressionTask = new ImageCompressionTask(smask, dpiX, dpiY, dpi, this.mOperation.MonochromeImageCompression, this.mOperation.MonochromeImageQuality, 1, isDebug ? this.mLog : null/*1 to handle if mask isn't monochrome*/);
			            imageCompressionTasksById[smask.ID] = maskCompressionTask;
		            }

		            // As with SMasks, the mask task is never left smaller than its image's task.
		            maskCompressionTask.Width = Math.Max(maskCompressionTask.Width, task.Width);
		            maskCompressionTask.Height = Math.Max(maskCompressionTask.Height, task.Height);
	            }
            }

			// Group dependents
			foreach (ImageCompressionTaskGroup group in imageCompressionTaskGroups)
			{
				// Every member of a group gets the largest width and largest height found among
				// its members. Example: image task 500×400 and SMask task 600×300 both become
				// 600×400.
				var width = 0;
				var height = 0;
				// Determine best group image dimensions based on group dependents
				var skip = false;
				foreach (ImageCompressionTask imageTask in group.Dependencies)
				{
					ProcessingObjectEventArgs args = null;
					// A null value means the object was cancelled in FilterImages; a missing key
					// is not a cancellation.
					if (processed.TryGetValue(imageTask.PixMap.ID, out args) && args == null)
					{
						skip = true;
						break;
					}

					width = Math.Max(width, imageTask.Width);
					height = Math.Max(height, imageTask.Height);
				}

				// Update width and height of all dependents
				foreach (ImageCompressionTask imageTask in group.Dependencies)
				{
					// If any member was cancelled, all members are marked cancelled, so no member
					// is compressed without the others.
					if (skip)
						processed[imageTask.PixMap.ID] = null;
					else
					{
						imageTask.Width = width;
						imageTask.Height = height;
					}
                }
            }

            return imageCompressionTasksById;
        }

        /// <summary>
        /// Runs tasks one by one in ascending object ID order. For each task it skips cancelled
        /// objects, runs the group's Start, DoIt and Finish inside catch-all handlers, and raises
        /// OnProcessedObject only for objects that had their own processing event.
        /// </summary>
        private void PerformImagesCompaction(IDictionary<int, ImageCompressionTask> tasks, IDictionary<int, ProcessingObjectEventArgs> processed)
        {
            foreach (var task in tasks)
            {
                if (this.mLog != null)
                {
                    this.mLog.AppendLine(am.bkh(-420824201));
                }

                var taskPerformedOk = true;

                ImageCompressionTask compressionTask = task.Value;

	            var taskGroup = compressionTask.Group;

				ProcessingObjectEventArgs eventArgs = null;
	            // Cancelled objects, and all members of a cancelled group, are skipped without any
	            // processed event.
	            if (processed.TryGetValue(task.Key, out eventArgs) && eventArgs == null)
	            {
		            if (this.mLog != null)
		            {
			            this.mLog.AppendLine(am.bkh(-420824246));
		            }

		            continue;
	            }

	            try
                {
		            // Start returns false once the group has already committed or rolled back.
		            // After a member fails, the remaining members are therefore reported as failed
		            // and left untouched.
		            if (taskGroup != null && !taskGroup.Start(compressionTask.PixMap.ID)) throw new Exception(am.bkh(-420751006));

		            if (this.mLog != null)
		            {
			            this.mLog.AppendLine(am.bkh(-420823889) + compressionTask.ToStringDbg());
		            }

		            // Any exception here, including one thrown by Start, is turned into a failure
		            // flag rather than ending the loop.
		            compressionTask.DoIt();
                }
                catch (Exception)
                {
                    taskPerformedOk = false;
                }

	            try
	            {
					if (taskGroup != null)
					{
						if (this.mLog != null)
						{
							this.mLog.AppendLine(am.bkh(-420823911));
						}

						// Finish rolls back every member on failure, or commits once all distinct
						// members have started.
						taskGroup.Finish(taskPerformedOk);
                    }
	            }
	            catch (Exception)
	            {
		            taskPerformedOk = false;
                }

	            // Mask and SMask objects that were never handed to OnProcessingObject have no
	            // args, so no processed event is raised for them.
	            if (eventArgs != null)
	            {
					ProcessedObjectEventArgs e = new ProcessedObjectEventArgs(task.Value.PixMap, taskPerformedOk);
					// The Tag set by the processing handler is carried over so the handler can
					// match the two events.
					e.Tag = eventArgs.Tag;
		            this.mOperation.OnProcessedObject(e);
	            }

                if (this.mLog != null)
                {
                    this.mLog.AppendLine(am.bkh(-420823820));
                }
            }
        }

        /// <summary>
        /// Unembeds simple and non-Identity composite fonts for which a substitute is found. Each
        /// font that gets past the early skips receives both a processing and a processed event,
        /// and the processed event reports success even when nothing was unembedded.
        /// </summary>
        private void CompactFonts(FontObject[] fonts)
        {
            Doc doc = this.mOperation.PageContents.Doc;

            foreach (FontObject font in fonts)
            {
                // Fonts whose info entry starts with the given prefix are skipped before any event
                // is raised.
                if (doc.GetInfo(font.ID, am.bkh(-420761197)).StartsWith(am.bkh(-420750689), StringComparison.Ordinal)) continue;

				if (font.IsComposite && font.IsIdentity) continue; // Complex font compaction is handled elsewhere

				var e = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
                this.mOperation.OnProcessingObject(e);
                if (e.Cancel) continue;

                // Symbolic simple fonts are never unembedded here; composite fonts reaching this
                // point are non-Identity ones.
                if (font.IsComposite || (font.Flags & FontObject.FontFlags.Symbolic) != FontObject.FontFlags.Symbolic)
                {
                    string sub = FindSubstituteFont(font.BaseFont, this.mOperation.UnembedUnusualFonts, null);
                    if (sub != null)
                    {
                        // The base font name is rewritten only when the substitute differs from
                        // it.
                        if (sub != font.BaseFont) doc.SetInfo(font.ID, am.bkh(-420761520), sub);
                        font.UnembedFont();
                    }
                }

                var e2 = new ProcessedObjectEventArgs(font, true);
                e2.Tag = e.Tag;
                this.mOperation.OnProcessedObject(e2);
            }
        }

        private void CompactFonts(FontObject[] fonts, IDictionary<int, bool> updatedPages)
        {
            // Pages are added to PageContents before the composite pass, which records the pages
            // it changed into updatedPages and adds messages to the shared Warnings list.
            this.mOperation.PageContents.AddPages();
            UnembedComplexFonts ucf = new UnembedComplexFonts(this.mOperation, fonts, updatedPages) { Warnings = this.mOperation.Warnings };
            ucf.Unembed();
        }

        private void CompactStreams()
        {
            // All stream objects are collected before any change, so clones added to and removed
            // from the soup during recompression are not visited.
            var all = new List<StreamObject>();
            var soup = this.mOperation.PageContents.Doc.ObjectSoup;

            for (int i = 0, count = soup.Count; i < count; i++)
            {
                StreamObject currentStreamObject = soup.GetStreamObjectOfType(i, null);
                if (currentStreamObject != null)
                    all.Add(currentStreamObject);
            }

            // Streams listed here skip the recompression trial but can still be Flate-compressed
            // below if they are uncompressed.
            var notRecompressIds = this.mOperation.PageContents.CompressedObjectIDs;

            foreach (StreamObject so in all)
            {
                // Recompress streams
                if (this.mOperation.RecompressStreams
                    && !notRecompressIds.Contains(so.ID)
                    && so.Compressed)
                {
                    var safeToRun = true;
                    // A stream is skipped if any filter in its chain is one of these types.
                    foreach (CompressionType c in so.Compressions)
                    {
	                    if (c == CompressionType.Unknown
		                        || c == CompressionType.Ascii85
		                        || c == CompressionType.AsciiHex
		                        || c == CompressionType.Ccitt
		                        || c == CompressionType.Jbig2
		                        || c == CompressionType.Lempel)
	                    {
		                    safeToRun = false;
	                    }

	                    if (!safeToRun) break;
                    }

                    if (safeToRun)
                    {
	                    // Trial run on a clone: decompress, apply Flate, and keep the result only
	                    // if it is shorter. Example: a 10,000-byte stream whose clone becomes
	                    // 8,000 bytes is replaced; if the clone becomes 12,000 bytes, the original
	                    // stays. The clone is removed from the soup and disposed either way.
	                    using (StreamObject clone = (StreamObject)so.Clone())
	                    {
		                    soup.Add(clone);
		                    clone.Decompress();
		                    clone.CompressFlate();

		                    if (clone.Length < so.Length)
		                    {
			                    // Actually replace source stream with recompressed one
			                    so.Atom = clone.Atom;
			                    so.SetData(clone.GetData());
		                    }

		                    soup.Remove(clone);
	                    }
                    }
                }

				// Compress all uncompressed streams
				var comps = so.Compressions;
                // Only the first filter is considered; an empty filter list maps to the enum's
                // zero value. Streams whose first filter is None or Unknown get Flate applied.
                var comp = comps.Length == 0 ? 0 : comps[0];
                if (comp == CompressionType.None
                    || comp == CompressionType.Unknown)
                {
                    so.CompressFlate();
                }
            }
        }

        /// <summary>
        /// Invalidates each collected page ID once, in ascending order; the bool values are not
        /// read.
        /// </summary>
        private void InvalidatePages(IDictionary<int, bool> pages)
        {
            foreach (KeyValuePair<int, bool> page in pages)
            {
				this.mOperation.PageContents.InvalidatePage(page.Key);
            }
        }

		/// <summary>
		/// Returns a substitute font name, or null if the font should stay embedded. A fixed table
		/// of 16 name pairs is checked first. With allowUnusualFonts, names without the listed
		/// suffixes come back unchanged, and the rest go through the normalized lookup. Otherwise
		/// the name is returned only if installed fonts match it and none of them is symbolic.
		/// </summary>
		public static string FindSubstituteFont(string name, bool allowUnusualFonts, UnembedComplexFonts.FontCandidate outCandidate)
        {
            if (name == am.bkh(-420750711)) return am.bkh(-420750551);
            if (name == am.bkh(-420750609)) return am.bkh(-420750565);
            if (name == am.bkh(-420750633)) return am.bkh(-420750579);
            if (name == am.bkh(-420750791)) return am.bkh(-420750480);
            if (name == am.bkh(-420750811)) return am.bkh(-420750498);
            if (name == am.bkh(-420750831)) return am.bkh(-420750514);
            if (name == am.bkh(-420750594)) return am.bkh(-420750154);
            if (name == am.bkh(-420750844)) return am.bkh(-420750181);
            if (name == am.bkh(-420750762)) return am.bkh(-420750201);
            if (name == am.bkh(-420750406)) return am.bkh(-420750091);
            if (name == am.bkh(-420750452)) return am.bkh(-420750120);
            if (name == am.bkh(-420750347)) return am.bkh(-420750135);
            if (name == am.bkh(-420750380)) return am.bkh(-420750154);
            if (name == am.bkh(-420750737)) return am.bkh(-420750181);
            if (name == am.bkh(-420750396)) return am.bkh(-420750154);
            if (name == am.bkh(-420750431)) return am.bkh(-420750181);

            if (allowUnusualFonts)
            {
                var isBoldName = name.EndsWith(am.bkh(-420761387));
                // A name ending in the first suffix counts for both checks, so such names always
                // go to the normalized lookup.
                var isItalicName = isBoldName || name.EndsWith(am.bkh(-420761361));
                var isObliqueName = isBoldName || name.EndsWith(am.bkh(-420761381));

                if (!(isItalicName || isObliqueName))
                {
                    return name;
                }

                // The normalized lookup may return null, in which case the caller keeps the font
                // embedded.
                return FindSubstituteFont(name);
            }

            XFont[] fonts = XFont.FindByName(name);
            // No installed font with this name means no substitute.
            if (fonts.Length == 0) return null;

            foreach (XFont font in fonts)
            {
                // If any matching font is symbolic, the whole name is rejected.
                if (font.Symbolic) return null;
            }

            // outCandidate is filled only on this path; the table and the unusual-font path return
            // before reaching it.
            if (outCandidate != null)
            {
                List<LanguageType> workingDoubleByteLanguages = null;

                for (int i = 0; i < fonts.Length; i++)
                {
	                IList<LanguageType> nativeDblLangs = fonts[i].SupportedDoubleByteLanguages;
	                if (nativeDblLangs == null || nativeDblLangs.Count <= 0) continue;

	                // The first font with double-byte languages hands over its own list directly,
	                // provided the candidate has none yet.
	                if (workingDoubleByteLanguages == null && outCandidate.DoubleByteLanguages == null)
	                {
						// No conflict probably no double byte handling - preferred
						outCandidate.DoubleByteLanguages = nativeDblLangs;
		                continue;
	                }

	                /* Widen the language coverage with any languages not yet listed */
	                for (int j = 0; j < nativeDblLangs.Count; j++)
	                {
		                // A copy is made on the first language not yet present, so neither a
		                // font's list nor the candidate's original list is modified. Example: font
		                // lists [A,B] then [B,C]: the candidate first gets [A,B]; B is skipped,
		                // then C triggers a copy, giving [A,B,C].
		                IList<LanguageType> currentPreferred = workingDoubleByteLanguages ?? outCandidate.DoubleByteLanguages;
		                if (currentPreferred.Contains(nativeDblLangs[j])) continue;
		                if (workingDoubleByteLanguages == null)
		                {
			                workingDoubleByteLanguages = new List<LanguageType>(outCandidate.DoubleByteLanguages);
			                outCandidate.DoubleByteLanguages = workingDoubleByteLanguages;
		                }

		                workingDoubleByteLanguages.Add(nativeDblLangs[j]);
	                }
                }
            }

            return name;
        }

        public static string FindSubstituteFont(string name)
        {
            // Three substrings are stripped and the result is lower-cased, and installed font
            // names get the same treatment before comparison. The first installed font with any
            // matching name supplies its PostScriptName, and null is returned when none matches.
            name = name.Replace(am.bkh(-420750288), string.Empty).Replace(am.bkh(-420773171), string.Empty).Replace(am.bkh(-420750296), string.Empty).ToLowerInvariant();

            foreach (XFont font in XFont.FindAll())
            {
                foreach (string fontName in font.Names)
                {
	                if (fontName.Replace(am.bkh(-420750288), string.Empty).Replace(am.bkh(-420773171), string.Empty).Replace(am.bkh(-420750296), string.Empty).ToLowerInvariant() != name) continue;
					return font.PostScriptName;
                }
            }

            return null;
        }

        // Nested Types
        internal sealed class ImageCompressionTask
        {
            /// <summary>
            /// Target pixel size, which DoItInternal resizes to; group sizing and mask sizing may
            /// raise it after construction.
            /// </summary>
            public int Width;
            public int Height;
            /// <summary>
            /// Default JPEG quality; both constructors overwrite it.
            /// </summary>
            public int ImageQuality = 75;
            /// <summary>
            /// JPEG is replaced by Flate when the target has at most 14 × 14 = 196 pixels.
            /// </summary>
            public int MinimumJpegSize = 14;
            public PixMap PixMap;
            public CompressionType Compression;
            /// <summary>
            /// Passed to PixMap.Resample when positive; 0 leaves the bit depth alone.
            /// </summary>
            public int Resample;
            /// <summary>
            /// Set only by the DPI constructor; the fixed-settings constructor leaves it null.
            /// </summary>
            public double? TargetDPI;
            public double PalettizationTolerance;
            /// <summary>
            /// Alternate task on the same PixMap, run instead of this one when TryPalettization
            /// succeeds.
            /// </summary>
            public ImageCompressionTask PalettizationTask;
            public ImageCompressionTaskGroup Group;
            public System.Text.StringBuilder mLog;

            private ImageCompressionTask() { }

            /// <summary>
            /// Keeps the image's native size and applies the given compression without any
            /// DPI-based scaling.
            /// </summary>
            public ImageCompressionTask(PixMap pixMap, CompressionType targetCompression, int targetQuality, int resample, System.Text.StringBuilder log)
            {
                this.Width = pixMap.Width;
                this.Height = pixMap.Height;
                this.PixMap = pixMap;
                this.Compression = targetCompression;
                this.ImageQuality = targetQuality;
                this.Resample = resample;
                this.mLog = log;
            }

            /// <summary>
            /// Each axis only ever shrinks, and only when the target DPI is below the placement DPI
            /// and the side is more than 4 px. Example: width 2000 at 600 DPI, target 150 gives
            /// 2000 × 150 / 600 = 500. Width 10 at 600 DPI, target 72 gives 1.2, which is clamped
            /// to 4.
            /// </summary>
            public ImageCompressionTask(PixMap pixMap, double dpiX, double dpiY, double targetDpi, CompressionType targetCompression, int targetQuality, int resample, System.Text.StringBuilder log)
            {
                this.Width = pixMap.Width;
                if (this.Width > 4 && targetDpi < dpiX)
                {
                    double later = (this.Width * targetDpi) / dpiX;
                    if (later < this.Width)
                    {
                        this.Width = (int)Math.Max(later, 4);
                    }
                }

                this.Height = pixMap.Height;
                if (this.Height > 4 && targetDpi < dpiY)
                {
                    double later = (this.Height * targetDpi) / dpiY;
                    if (later < this.Height)
                    {
                        this.Height = (int)Math.Max(later, 4);
                    }
                }

                this.PixMap = pixMap;
                this.Compression = targetCompression;
                this.ImageQuality = targetQuality;
                this.Resample = resample;
                this.TargetDPI = targetDpi;
                this.mLog = log;
            }

            /// <summary>
            /// One-line dump of every task setting for the log, including the group's state.
            /// </summary>
            public string ToStringDbg()
            {
                return am.bkh(-420837468) + string.Format(am.bkh(-420837498), this.Width) + string.Format(am.bkh(-420837388), this.Height) + am.bkh(-420837413)
                    + (this.PixMap != null ? this.PixMap.ID.ToString() : am.bkh(-420746820)) + am.bkh(-420754973)
                    + string.Format(am.bkh(-420837419), this.Compression)
                    + string.Format(am.bkh(-420837571), this.ImageQuality)
                    + string.Format(am.bkh(-420837606), this.Resample) + am.bkh(-420837617)
                    + (this.TargetDPI != null ? this.TargetDPI.Value.ToString(am.bkh(-420837508)) : am.bkh(-420746820)) + am.bkh(-420754973)
                    + string.Format(am.bkh(-420837525), this.PalettizationTolerance) + am.bkh(-420837554)
                    + (this.PalettizationTask != null ? am.bkh(-420824905) : am.bkh(-420746820)) + am.bkh(-420754973)
                    + string.Format(am.bkh(-420824928), this.MinimumJpegSize) + am.bkh(-420824948)
                    + (this.Group != null ? this.Group.ToStringDbg() : am.bkh(-420746820)) + am.bkh(-420749715);
            }

            /// <summary>
            /// Tries palettization first; when it succeeds, the monochrome task runs on the now
            /// black-and-white PixMap with no size check. Otherwise the task compresses normally,
            /// and if the PixMap was compressed beforehand, the original data and dictionary are
            /// restored when the result is larger. An uncompressed original has no snapshot and is
            /// always replaced.
            /// </summary>
            public void DoIt()
            {
                if (this.PalettizationTask != null && this.TryPalettization())
                {
                    this.PalettizationTask.DoItInternal();
                    return;
                }

                // The snapshot is disposed when DoIt returns.
                using var oldPix = this.PixMap.Compressed ? (PixMap)this.PixMap.Clone() : null;
                this.DoItInternal();
                if (oldPix != null && this.PixMap.Length > oldPix.Length)
                {
	                this.PixMap.SetData(oldPix.GetData());
	                this.PixMap.Atom = oldPix.Atom;
                }
            }

            /// <summary>
            /// Succeeds only for RGB images, either directly or through an ICC profile's alternate
            /// space, whose pixels are exactly gray and within the tolerance of black and white. It
            /// then writes a 1-bit gray version back into this PixMap. The working clone is removed
            /// from the soup and disposed on every path.
            /// </summary>
            private bool TryPalettization()
            {
				// ICCBased color spaces are judged by their alternate color space
				var colorspace = this.PixMap.ColorSpaceType;
				if (colorspace == ColorSpaceType.ICCBased)
				{
					colorspace = this.PixMap.ColorSpace.IccProfile.AlternateColorSpaceType;
				}

				var isColor = colorspace == ColorSpaceType.DeviceRGB;

                // Only RGB pixmaps are palettized
                if (isColor)
				{
					PixMap dst = null;
					try
					{
						dst = (PixMap)this.PixMap.Clone();

						// Need to add the clone to the soup for it to work (links ColorSpace associated with pixmap needed for indexed color to be normalized appropriately)
						this.PixMap.Soup.Add(dst);

						// Convert to gray image when possible and then apply the palletize tolerance on the gray to see if the test succeeds or will require color
						if (dst.IsGrayscale(0.0))
						{
							// IsGrayscale(0.0) allows no deviation, so any tinted pixel leaves the
							// image in color.
							dst.Recolor(new ColorSpace(dst.Soup, ColorSpaceType.DeviceGray), null, false);
							if (dst.IsBlackAndWhite(this.PalettizationTolerance))
							{
								// Redirect compression to be monochrome
								dst.Resample(1);
								
								// The atom is cloned so this PixMap does not share a dictionary
								// with the clone that is about to be disposed.
								this.PixMap.Atom = dst.Atom.Clone();
								this.PixMap.SetData(dst);

								return true;
							}
						}
					}
					finally
					{
						if (dst != null)
						{
							if (dst.Soup != null) { dst.Soup.Remove(dst); }
							dst.Dispose();
						}
					}
				}

				// On false, this PixMap has not been changed.
				return false;
			}

            /// <summary>
            /// Resizes to the task size if needed, then encodes with the chosen compression after
            /// decompressing and, if requested, resampling. A failed resize is logged and ignored,
            /// so encoding continues at the current size.
            /// </summary>
            private void DoItInternal()
            {
                if (this.mLog != null) { this.mLog.AppendLine(string.Format(am.bkh(-420824839), this.PixMap.ID)); }

                if (this.PixMap.Width != this.Width || this.PixMap.Height != this.Height)
                {
                    if (this.mLog != null) { this.mLog.AppendLine(string.Format(am.bkh(-420824871), this.Width, this.Height)); }
                    try { this.PixMap.Resize(this.Width, this.Height); }
                    catch (Exception e) { if (this.mLog != null) { this.mLog.AppendLine(am.bkh(-420824891) + e.Message + am.bkh(-420754547)); }  }
                }

                var compression = this.Compression;

                if (this.mLog != null) { this.mLog.AppendLine(string.Format(am.bkh(-420825063), compression)); }

                // Uses the task size, not the PixMap's. Example: a 12×12 target (144 ≤ 196) is
                // written with Flate instead of JPEG.
                if (compression == CompressionType.Jpeg && this.Width * this.Height <= this.MinimumJpegSize * this.MinimumJpegSize)
                {
                    if (this.mLog != null) { this.mLog.AppendLine(string.Format(am.bkh(-420825084), this.Width * this.Height, this.MinimumJpegSize * this.MinimumJpegSize)); }
                    compression = CompressionType.Flate;
                }

                var compressions = this.PixMap.Compressions;

                // True only when the PixMap already has exactly one filter, equal to the task's
                // Compression field.
                var compressed = compressions.Length == 1 && compressions[0] == this.Compression;

                // Compression types without a case below, such as None, leave the data as it is
                // after any resize.
                switch (compression)
                {
                    case CompressionType.Ascii85:
                    {
	                    if (compressed == false)
	                    {
		                    this.PixMap.Decompress();
		                    if (this.Resample > 0)
		                    {
			                    this.PixMap.Resample(this.Resample);
		                    }

		                    this.PixMap.CompressAscii85();
	                    }

	                    break;
                    }

                    case CompressionType.AsciiHex:
                    {
	                    if (compressed == false)
	                    {
		                    this.PixMap.Decompress();
		                    if (this.Resample > 0)
		                    {
			                    this.PixMap.Resample(this.Resample);
		                    }

		                    this.PixMap.CompressAsciiHex();
	                    }
	                }                    

                    break;

                    case CompressionType.Flate:
                    {
	                    if (compressed == false)
	                    {
		                    this.PixMap.Decompress();
		                    if (this.Resample > 0)
		                    {
			                    this.PixMap.Resample(this.Resample);
		                    }

		                    this.PixMap.CompressFlate();
	                    }

	                    break;
                    }

                    case CompressionType.Ccitt:
                    {
	                    if (compressed == false)
	                    {
		                    this.PixMap.Decompress();
		                    if (this.Resample > 0)
		                    {
			                    this.PixMap.Resample(this.Resample);
		                    }

		                    this.PixMap.CompressCcitt();
	                    }

	                    break;
                    }
                    case CompressionType.Jpeg:
                    {
	                    // JPEG and JPX are re-encoded even when already in that format if quality
	                    // is below 100; the other formats skip work when already encoded that way.
	                    if (compressed == false || this.ImageQuality < 100)
	                    {
		                    this.PixMap.Decompress();
		                    if (this.Resample > 0)
		                    {
			                    this.PixMap.Resample(this.Resample);
		                    }

		                    this.PixMap.CompressJpeg(this.ImageQuality);
	                    }

	                    break;
                    }
                    case CompressionType.Jpx:
                    {
	                    if (compressed == false || this.ImageQuality < 100)
	                    {
		                    this.PixMap.Decompress();
		                    if (this.Resample > 0)
		                    {
			                    this.PixMap.Resample(this.Resample);
		                    }

		                    this.PixMap.CompressJpx(this.ImageQuality);
	                    }
	                    break;
                    }

                    case CompressionType.RunLength:
                    {
	                    if (compressed == false)
	                    {
		                    this.PixMap.Decompress();
		                    if (this.Resample > 0)
		                    {
			                    this.PixMap.Resample(this.Resample);
		                    }

		                    this.PixMap.CompressRunLength();
	                    }

	                    break;
                    }
                    case CompressionType.Jbig2:
                    {
	                    if (compressed == false)
	                    {
		                    this.PixMap.Decompress();
		                    if (this.Resample > 0)
		                    {
			                    this.PixMap.Resample(this.Resample);
		                    }

		                    this.PixMap.CompressJbig2();
	                    }

	                    break;
                    }
                }

                if (this.mLog != null)
                    this.mLog.AppendLine(am.bkh(-420824649));
            }
		}

        internal sealed class ImageCompressionTaskGroup
        {
            /// <summary>
            /// Tasks that must agree in size and succeed or fail together; the same task may appear
            /// more than once.
            /// </summary>
            public List<ImageCompressionTask> Dependencies;
            /// <summary>
            /// Snapshots taken on the first Start, in the same order as Dependencies, with null for
            /// tasks that have no PixMap.
            /// </summary>
            private List<PixMap> pixmaps;
            /// <summary>
            /// Distinct PixMap IDs of the members; Finish compares its count with done to decide
            /// when to commit.
            /// </summary>
            private HashSet<int> ids;
            private HashSet<int> done;
            /// <summary>
            /// Set by Commit or Rollback; after that, Start returns false and Finish, Commit and
            /// Rollback do nothing.
            /// </summary>
            private bool isTerminated;

            public ImageCompressionTaskGroup()
            {
                this.Dependencies = new List<ImageCompressionTask>();
                this.pixmaps = null;
                this.ids = null;
                this.done = null;
                this.isTerminated = false;
            }

            public string ToStringDbg()
            {
                return am.bkh(-420824686) + string.Format(am.bkh(-420824592), this.Dependencies != null ? this.Dependencies.Count : 0)
                    + string.Format(am.bkh(-420824623), this.pixmaps != null ? this.pixmaps.Count : 0) + am.bkh(-420824771)
                    + (this.ids != null ? string.Join(am.bkh(-420773171), this.ids) : am.bkh(-420746820))
                    + am.bkh(-420824787) + (this.done != null ? string.Join(am.bkh(-420773171), this.done) : am.bkh(-420746820))
                    + am.bkh(-420824816) + string.Format(am.bkh(-420824818), this.isTerminated);
            }
            /// <summary>
            /// On the first call, snapshots every member before any of them has been processed,
            /// then records the given ID as started. An ID outside the group throws
            /// ArgumentException, which PerformImagesCompaction treats as a failure.
            /// </summary>
            public bool Start(int id)
            {
	            if (this.isTerminated) return false;

	            if (this.pixmaps == null)
	            {
		            // Copies for roll back in event of earlier failure
		            this.pixmaps = new List<PixMap>();
		            this.ids = new HashSet<int>();
		            this.done = new HashSet<int>();

					foreach (ImageCompressionTask task in this.Dependencies)
					{
						if (task.PixMap != null)
						{
							this.ids.Add(task.PixMap.ID);
						}

						// One snapshot is added per dependency, including null ones, so indexes
						// stay aligned for Rollback.
						this.pixmaps.Add(task.PixMap != null ? (PixMap)task.PixMap.Clone() : null);
					}
	            }
				
	            if (!this.ids.Contains(id)) throw new ArgumentException();
				this.done.Add(id);

                return true;
            }

            /// <summary>
            /// A failure restores the whole group. A success commits only after every distinct
            /// member has started. Example: members 10 and 11: after Start(10) and Finish(true) the
            /// group stays open; after Start(11) and Finish(true) it commits.
            /// </summary>
            public void Finish(bool ok)
            {
	            if (this.isTerminated) return;

	            if (!ok)
	            {
		            this.Rollback();
	            }
	            else
	            {
		            if (this.ids.Count == this.done.Count)
		            {
			            this.Commit();
		            }
	            }
            }

            /// <summary>
            /// Drops the snapshots and closes the group, keeping the compressed results.
            /// </summary>
            public void Commit()
            {
	            if (this.isTerminated) return;

	            if (this.pixmaps != null)
	            {
		            this.pixmaps.Clear();
	            }

	            this.isTerminated = true;
            }

	        /// <summary>
	        /// Restores the data and dictionary of every member from its snapshot, including
	        /// members not yet processed, then closes the group so remaining members fail at Start.
	        /// </summary>
	        public void Rollback()
	        {
		        if (this.isTerminated) return;

				// pixmaps might be null in the event of a failure to start an item in the group
		        if (this.pixmaps != null && this.pixmaps.Count == this.Dependencies.Count)
		        {
			        for (var i = 0; i < this.Dependencies.Count; i++)
			        {
						ImageCompressionTask compressionTask = (ImageCompressionTask)this.Dependencies[i];
		                PixMap pix = (PixMap)this.pixmaps[i];

						if (compressionTask.PixMap != null && pix != null)
						{
							// Both the stream data and the dictionary are restored from the copy.
							compressionTask.PixMap.SetData(pix.GetData());
							compressionTask.PixMap.Atom = pix.Atom;
						}
					}
		        }

		        if (this.pixmaps != null)
		        {
			        this.pixmaps.Clear();
		        }

		        this.isTerminated = true;
	        }
        }
    }
}
