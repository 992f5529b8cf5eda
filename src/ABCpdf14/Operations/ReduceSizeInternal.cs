/*
 * Shrinks a loaded PDF document in place, driven by the flags and settings on a
 * ReduceSizeOperation. Compact runs the steps in a fixed order: purge unused image and font
 * resources, process images, unembed simple and then complex fonts, recompress streams, and
 * finally invalidate the pages the font step touched. Image work has three stages. Caller events
 * filter the images, masks and duplicate images are merged, and then ImageCompressionTask objects
 * keyed by object ID are planned and executed. A shared state dictionary marks cancelled images
 * with a null value so that every later stage skips them. Tasks linked by a soft mask with a
 * meaningful Matte share an ImageCompressionTaskGroup, which snapshots every member and restores
 * all of them if any member fails.
 */
namespace WebAlvetor.ABCpdf14.Operations
{
	using System;
	using System.Collections.Generic;
	using System.Text;

	using WebAlvetor.ABCpdf14;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Internal;
	using WebAlvetor.ABCpdf14.Objects;

	/// <summary>
	/// Carries out one reduce-size run. It reads its options from the operation and writes its
	/// progress to an optional log.
	/// </summary>
	internal sealed class ReduceSizeInternal
	{
        #region fields

        /// <summary>
        /// Provides every option flag, the document through PageContents, the processing events,
        /// and the Warnings list that Compact resets.
        /// </summary>
        private ReduceSizeOperation mOp;
        /// <summary>
        /// Taken from XSettings.Log when the object is built. When it is null, all logging is
        /// skipped, because every write checks it first.
        /// </summary>
        private StringBuilder mLog;

        #endregion

        #region constructors and destructors

        /// <summary>
        /// Keeps callers outside the class from creating an instance without an operation.
        /// </summary>
        private ReduceSizeInternal() { }

        public ReduceSizeInternal(ReduceSizeOperation op)
        {
            mOp = op;
            mLog = XSettings.Log;
            if (mLog != null)
            {
                mLog.AppendLine("ReduceSizeInternal");
            }
        }

        #endregion
        
        #region methods

        /// <summary>
        /// Runs each enabled step once, in order. Stream compression comes after image and font
        /// changes, and page invalidation comes last, so each page is invalidated once after all
        /// changes are done.
        /// </summary>
        public void Compact()
        {
            // Replaced on every call. The complex-font unembedder writes into this same list, so
            // its warnings end up on the operation.
            mOp.Warnings = new List<string>();

            if (mOp.RemoveUnusedImages || mOp.RemoveUnusedFonts)
            {
                if (mLog != null)
                {
                    mLog.AppendLine(String.Format("RemoveUnusedImages={0}, RemoveUnusedFonts={1}", mOp.RemoveUnusedImages, mOp.RemoveUnusedFonts));
                }

                ResourcePurger purger = new ResourcePurger();
                purger.PurgeImages = mOp.RemoveUnusedImages;
                purger.PurgeFonts = mOp.RemoveUnusedFonts;
                // Setting Doc.PageNumber moves the document's current page, so Doc.Page then gives
                // that page's object ID. Every listed page is scanned before Purge runs, so a
                // resource used on any scanned page is still counted as used.
                foreach (int i in mOp.PageContents.PageXml.Keys)
                {
                    mOp.PageContents.Doc.PageNumber = i;
                    Page page = (Page)mOp.PageContents.Doc.ObjectSoup[mOp.PageContents.Doc.Page];
                    purger.Scan(page);
                }
                if (mLog != null)
                {
                    mLog.AppendLine("RemovedUnusedResources:");
                    foreach (KeyValuePair<int, ResourcePurger.RezInfo> p in purger._infos)
                    {
                        mLog.AppendLine(String.Format("  {0} -> {1}", p.Key, p.Value.ToStringDbg()));
                    }
                }
                // Runs only after all pages have been scanned, so the purger decides with the full
                // usage picture.
                purger.Purge();
                if (mLog != null)
                {
                    mLog.AppendLine("RemoveUnusedResources DONE");
                }
            }

            {
                // Used as a sorted set of page numbers. Only the complex-font unembedder adds
                // entries, and InvalidatePages ignores the bool values.
                IDictionary<int, bool> invalidatedPages = new SortedDictionary<int, bool>();

                if (mOp.CompressImages || mOp.RefactorImages)
                {
                    if (mLog != null)
                    {
                        mLog.AppendLine("Process images");
                    }

                    this.ProcessImages();

                    if (mLog != null)
                    {
                        mLog.AppendLine("Process images DONE");
                    }
                }

                {
                    // The catalog fonts are fetched once and shared by both unembed steps. The
                    // array stays null when neither font option is set, which also skips both
                    // steps.
                    FontObject[] fonts = mOp.UnembedSimpleFonts || mOp.UnembedComplexFonts ? mOp.PageContents.Doc.ObjectSoup.Catalog.GetFonts() : null;
                    if (mOp.UnembedSimpleFonts && fonts != null)
                    {
                        if (mLog != null)
                        {
                            mLog.AppendLine("Process simple fonts");
                        }

                        this.UnembedSimpleFonts(fonts);

                        if (mLog != null)
                        {
                            mLog.AppendLine("Process simple fonts done");
                        }
                    }

                    if (mOp.UnembedComplexFonts && fonts != null)
                    {
                        if (mLog != null)
                        {
                            mLog.AppendLine("Process complex fonts");
                        }

                        this.UnembedComplexFonts(fonts, invalidatedPages);

                        if (mLog != null)
                        {
                            mLog.AppendLine("Process complex fonts done");
                        }
                    }

                    if (mOp.CompressStreams)
                    {
                        if (mLog != null)
                        {
                            mLog.AppendLine("Compress remaining streams");
                        }

                        this.CompressStreams();

                        if (mLog != null)
                        {
                            mLog.AppendLine("Compress remaining streams");
                        }
                    }

                    // Runs even when nothing was added. An empty dictionary simply invalidates no
                    // pages.
                    this.InvalidatePages(invalidatedPages);
                }
            }
        }

        /// <summary>
        /// Cancellation states are built from the full image list before refactoring. Duplicate
        /// removal then replaces that list, so compression planning sees only the surviving images.
        /// Their Renditions now include those of the duplicates merged into them.
        /// </summary>
        private void ProcessImages()
        {
            ImageOperation op = new ImageOperation(mOp.PageContents.Doc);
            op.PageContents = mOp.PageContents;

            ICollection<ImageProperties> unfilteredImages = op.GetImageProperties();
            // Keys are pixmap object IDs. A null value means the caller cancelled that image, and
            // the same ID rule is used by planning and execution.
            IDictionary<int, ProcessingObjectEventArgs> processingObjectStates = this.FilterProcessingObjects(op, unfilteredImages);

            if (mOp.RefactorImages)
            {
                if (mLog != null)
                {
                    mLog.AppendLine("Refactor images");
                }

                this.FixMasksAndSMasks(op, unfilteredImages);
                unfilteredImages = this.RemoveImageDuplicates(op, unfilteredImages);

                if (mLog != null)
                {
                    mLog.AppendLine("Refactor images DONE");
                }
            }

            if (mOp.CompressImages)
            {
                if (mLog != null)
                {
                    mLog.AppendLine("Compress images");
                }

                IDictionary<int, ImageCompressionTask> compressionTasks = this.PlanImageCompression(op, unfilteredImages, processingObjectStates);
                this.ProcessPlannedImageCompression(compressionTasks, processingObjectStates);

                if (mLog != null)
                {
                    mLog.AppendLine("Compress images DONE");
                }
            }
        }

        /// <summary>
        /// Raises OnProcessingObject once for each image. Accepted images keep their event args, so
        /// their Tag can be passed back later in OnProcessedObject. Objects with no entry at all,
        /// such as masks of accepted images, are still processed, but no events are raised for
        /// them.
        /// </summary>
        private IDictionary<int, ProcessingObjectEventArgs> FilterProcessingObjects(ImageOperation op, ICollection<ImageProperties> unfilteredImages)
        {
            IDictionary<int, ProcessingObjectEventArgs> processingObjectArgs = new SortedDictionary<int, ProcessingObjectEventArgs>();
            foreach (ImageProperties imgProps in unfilteredImages)
            {
                ProcessingObjectEventArgs args = new ProcessingObjectEventArgs(imgProps.PixMap, new ProcessingInfo(ProcessingSourceType.Image));
                mOp.OnProcessingObject(args);

                if (args.Cancel)
                {
                    // Cancelling an image also marks its Mask and SMask as rejected, so they are
                    // not recompressed apart from their owner. A later image with the same ID
                    // overwrites the entry.
                    processingObjectArgs[imgProps.PixMap.ID] = null;
                    if (imgProps.PixMap.Mask != null)
                    {
                        processingObjectArgs[imgProps.PixMap.Mask.ID] = null;
                    }
                    if (imgProps.PixMap.SMask != null)
                    {
                        processingObjectArgs[imgProps.PixMap.SMask.ID] = null;
                    }
                }
                else
                {
                    processingObjectArgs[imgProps.PixMap.ID] = args;
                }
            }
            return processingObjectArgs;
        }

        /// <summary>
        /// Runs two passes, first over Mask objects and then over SMask objects. Within a pass,
        /// masks are bucketed by hash. When a mask is fully equal (atom and data) to one seen
        /// earlier, the owning image is pointed at that earlier object, so identical masks across
        /// images end up as one shared object.
        /// </summary>
        private void FixMasksAndSMasks(ImageOperation op, ICollection<ImageProperties> unfilteredImages)
        {
            foreach (bool isMask in new bool[] { true, false })
            {
                IDictionary<int, List<PixMap>> items = new SortedDictionary<int, List<PixMap>>();
                foreach (ImageProperties imgProps in unfilteredImages)
                {
                    bool foundAMatch = false;
                    PixMap pixMap = isMask ? imgProps.PixMap.Mask : imgProps.PixMap.SMask;
                    if (pixMap != null)
                    {
                        // Equal hashes only select a bucket. The full Equals check below decides
                        // the match, so hash collisions cannot merge different masks.
                        int pixMapHash = GetInfoHashCode(pixMap);

                        List<PixMap> itemsWithArmoredEqualHash = null;
                        if (items.TryGetValue(pixMapHash, out itemsWithArmoredEqualHash))
                        {
                            foreach (PixMap item in itemsWithArmoredEqualHash)
                            {
                                if (item.Equals(pixMap, ComparisonType.Atom | ComparisonType.Data))
                                {
                                    if (isMask)
                                    {
                                        imgProps.PixMap.Mask = item;
                                    }
                                    else
                                    {
                                        imgProps.PixMap.SMask = item;
                                    }
                                    break;
                                }
                            }
                        }
                        else
                        {
                            items[pixMapHash] = new List<PixMap>();
                        }

                        if (!foundAMatch)
                        {
                            // Adds the mask to its hash bucket so later masks in this pass can be
                            // compared against it.
                            items[pixMapHash].Add(pixMap);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the first image of each set of exact duplicates. For each later duplicate, every
        /// XObject reference to its ID on the pages where it is drawn is rewritten to the kept
        /// image's ID, and its renditions move onto the kept entry. The returned list keeps the
        /// input order of the images that were kept.
        /// </summary>
        private ICollection<ImageProperties> RemoveImageDuplicates(ImageOperation op, ICollection<ImageProperties> unfilteredImages)
        {
            List<ImageProperties> outFilteredImages = new List<ImageProperties>();

            SortedDictionary<int, List<ImageProperties>> items = new SortedDictionary<int, List<ImageProperties>>();
            // Caches each page's XObject resource atoms, so each page is scanned only once. The
            // atoms are changed in place, so a rewrite is seen by later lookups on the same page.
            SortedDictionary<int, ISet<Atom>> pageResources = new SortedDictionary<int, ISet<Atom>>();

            ObjectSoup soup = mOp.PageContents.Doc.ObjectSoup;

            foreach (ImageProperties imgProps in unfilteredImages)
            {
                bool foundAMatch = false;

                int pixMapHash = GetInfoHashCode(imgProps.PixMap);

                List<ImageProperties> itemsWithArmoredEqualHash = null;
                if (items.TryGetValue(pixMapHash, out itemsWithArmoredEqualHash))
                {
                    foreach (ImageProperties possibleMatch in itemsWithArmoredEqualHash)
                    {
                        if (possibleMatch.PixMap.Equals(imgProps.PixMap, ComparisonType.Atom | ComparisonType.Data))
                        {
                            foreach (ImageRendition rend in imgProps.Renditions)
                            {
                                ISet<Atom> pageResrc = null;
                                if (!pageResources.TryGetValue(rend.PageID, out pageResrc))
                                {
                                    // An ID that is not a Page gets an empty set. Nothing is
                                    // rewritten there, but the rendition still moves to the kept
                                    // image.
                                    Page pageObj = soup[rend.PageID] as Page;
                                    if (pageObj != null)
                                    {
                                        pageResrc = pageObj.GetResourcesByType("XObject", true, true, true, true, null);
                                    }
                                    else
                                    {
                                        pageResrc = new HashSet<Atom>();
                                    }
                                    pageResources[rend.PageID] = pageResrc;
                                }

                                foreach (Atom curAtom in pageResrc)
                                {
                                    RefAtom curRef = curAtom as RefAtom;
                                    if (curRef != null && curRef.ID == imgProps.PixMap.ID)
                                    {
                                        curRef.ID = possibleMatch.PixMap.ID;
                                    }
                                }

                                // Moving renditions affects planning, because the planner takes
                                // the smallest DPI across all of an image's renditions.
                                possibleMatch.Renditions.Add(rend);
                            }

                            foundAMatch = true;
                            break;
                        }
                    }
                }
                else
                {
                    items[pixMapHash] = new List<ImageProperties>();
                }

                // The first member of each duplicate set is both returned and stored as the
                // candidate for later comparisons.
                if (!foundAMatch)
                {
                    outFilteredImages.Add(imgProps);
                    items[pixMapHash].Add(imgProps);
                }
            }

            return outFilteredImages;
        }

        /// <summary>
        /// Changes the pixmap's info entries before hashing: SMask:Matte is set to the empty
        /// string, and SMask is overwritten with it when its text contains Matte. Calling it
        /// therefore modifies the object. The hash uses the same Atom and Data comparison as the
        /// Equals calls in the callers.
        /// </summary>
        private static int GetInfoHashCode(PixMap a)
        {
            a.SetInfo("SMask:Matte", String.Empty);
            if (a.GetInfo("SMask").Contains("Matte"))
            {
                a.SetInfo("SMask", a.GetInfo("SMask:Matte"));
            }
            return a.GetHashCode(ComparisonType.Atom | ComparisonType.Data);
        }

        /// <summary>
        /// Builds one task per image ID, then adds tasks for soft masks and masks, links
        /// matte-dependent pairs into groups, and finally makes each group all-or-nothing with
        /// respect to rejection. The result is sorted by object ID, which fixes the execution
        /// order.
        /// </summary>
        private IDictionary<int, ImageCompressionTask> PlanImageCompression(ImageOperation op, ICollection<ImageProperties> unfilteredImages, IDictionary<int, ProcessingObjectEventArgs> states)
        {
            SortedDictionary<int, ImageCompressionTask> tasks = new SortedDictionary<int, ImageCompressionTask>();

            //
            // Plan what to do with the images we know about.
            //

            HashSet<ImageCompressionTaskGroup> multitaskGroups = new HashSet<ImageCompressionTaskGroup>();

            // The palettization fallback is planned only when the tolerance is above this fixed
            // threshold. Otherwise colour images get no monochrome alternative.
            bool HoldOffCompressionPendingMatteTest = mOp.PalettizationTolerance > 1.5259021896696422e-05;

            foreach (ImageProperties imgProps in unfilteredImages)
            {
                // Find the maximum DPIs for this image.
                double imgDpiX = double.MaxValue;
                // Starts at double.MaxValue and keeps the smallest DPI over all renditions on each
                // axis. For example, renditions at 300 and 150 dpi give 150 dpi.
                double imgDpiY = double.MaxValue;
                foreach (ImageRendition rend in imgProps.Renditions)
                {
                    if (rend.DpiX < imgDpiX) { imgDpiX = rend.DpiX; }
                    if (rend.DpiY < imgDpiY) { imgDpiY = rend.DpiY; }
                }

                // Get type-related information about this image.
                ColorSpaceType cs = imgProps.PixMap.ColorSpaceType;

                // The checks are ordered. An image mask wins first. A non-mask image in a None,
                // Indexed, Pattern or DeviceN colour space comes next. Otherwise the image is
                // sorted by component count and bit depth. An 8-bit RGB image has three components
                // and goes to the first of the last three cases.
                bool isM = imgProps.PixMap.ImageMask;
                bool isA = !isM && (cs == ColorSpaceType.None || cs == ColorSpaceType.Indexed || cs == ColorSpaceType.Pattern || cs == ColorSpaceType.DeviceN);
                bool isC = !isA && imgProps.PixMap.Components > 1;
                bool isG = !isA && imgProps.PixMap.Components == 1 && imgProps.PixMap.BitsPerComponent > 1;
                bool isK = !isA && imgProps.PixMap.Components == 1 && imgProps.PixMap.BitsPerComponent == 1;

                ImageCompressionTask task = null;

                if (isM)
                {
                    // Image masks use the monochrome DPI, compression and quality, with a resample
                    // value of 1.
                    task = new ImageCompressionTask(imgProps.PixMap, imgDpiX, imgDpiY, mOp.MonochromeImageDpi, mOp.MonochromeImageCompression, mOp.MonochromeImageQuality, 1, this.mLog);
                }
                else if (isA)
                {
                    // This constructor keeps the original dimensions and leaves TargetDPI null.
                    // These colour spaces are only reflated losslessly at quality 100, with no
                    // resampling.
                    task = new ImageCompressionTask(imgProps.PixMap, CompressionType.Flate, 100, 0, this.mLog);
                }
                else if (isC)
                {
                    task = new ImageCompressionTask(imgProps.PixMap, imgDpiX, imgDpiY, mOp.ColorImageDpi, mOp.ColorImageCompression, mOp.ColorImageQuality, 0, this.mLog);

                    if (HoldOffCompressionPendingMatteTest)
                    {
                        task.PalettizationTolerance = mOp.PalettizationTolerance;
                        // An alternative monochrome task for the same pixmap. DoIt runs it instead
                        // of the colour task when the image turns out to be black and white within
                        // the tolerance.
                        task.PalettizationTask = new ImageCompressionTask(imgProps.PixMap, imgDpiX, imgDpiY, mOp.MonochromeImageDpi, mOp.MonochromeImageCompression, mOp.MonochromeImageQuality, 1, this.mLog);
                    }
                }
                else if (isG)
                {
                    task = new ImageCompressionTask(imgProps.PixMap, imgDpiX, imgDpiY, mOp.GrayImageDpi, mOp.GrayImageCompression, mOp.GrayImageQuality, 0, this.mLog);
                }
                else if (isK)
                {
                    task = new ImageCompressionTask(imgProps.PixMap, imgDpiX, imgDpiY, mOp.MonochromeImageDpi, mOp.MonochromeImageCompression, mOp.MonochromeImageQuality, 1, this.mLog);
                }
                
                // No task is made when no case matched, for example a non-mask image with one
                // component and zero bits, or with zero components.
                if (task != null)
                {
                    tasks[imgProps.PixMap.ID] = task;
                }

                // Plan for the SMask.
                {
                    PixMap smImage = imgProps.PixMap.SMask;
                    if (smImage != null)
                    {
                        imgProps.PixMap.Mask = null; // disallow /Mask as an option - just get rid of it - it is surely garbage.

                        ImageCompressionTask smTask = null;

                        // Reuses a task already planned for this ID, for example when several
                        // images share one soft mask or the soft mask was also listed as an image.
                        tasks.TryGetValue(smImage.ID, out smTask);
                        if (smTask == null)
                        {
                            // We can deduce what the dpi should be, based on the dpi of the encapsulating image.

                            if (task == null)
                            {
                                // The soft mask's DPI can only be derived from its owner's plan.
                                // Without an owner task it cannot be sized, so planning stops with
                                // an exception.
                                throw PDFException.Create(String.Format(PE.XREF5Job_CompressImage_CompressImageCircularReference, smImage.ID));
                            }

                            // Converts the owner's DPI to the soft mask's own pixels. Example:
                            // owner drawn at 300 dpi and planned 1000 wide, soft mask 500 wide:
                            // 300 / 1000 × 500 = 150 dpi. Soft masks are resampled to at least 8
                            // bits.
                            double smDpiX = imgDpiX / task.Width * smImage.Width;
                            double smDpiY = imgDpiY / task.Height * smImage.Height;
                            smTask = new ImageCompressionTask(smImage, smDpiX, smDpiY, mOp.GrayImageDpi, mOp.GrayImageCompression, mOp.GrayImageQuality, Math.Max(8, smImage.BitsPerComponent), this.mLog);
                            tasks[smImage.ID] = smTask;
                        }

                        // Make sure the SMask has the same dimensions as its owner, to avoid problems on reload.
                        smTask.Width = Math.Max(smTask.Width, task.Width);
                        // Taking the larger size means a soft mask can grow to its owner's size
                        // but never stays smaller. Owner planned at 800×600 with a soft mask at
                        // 400×300 gives 800×600.
                        smTask.Height = Math.Max(smTask.Height, task.Height);

                        // Test for matte that makes a difference.
                        if (smImage.Matte != null)
                        {
                            // The Matte is kept only if at least one component's absolute value is
                            // above the threshold. For example, a Matte of all zeros is cleared.
                            bool test = false;
                            foreach (Atom a in smImage.Matte)
                            {
                                test = Math.Abs(Atom.GetDouble(smImage.Resolve(a))) > 1.5259021896696422e-05;
                                if (test) { break; }
                            }
                            if (!test)
                            {
                                smImage.Matte = null;
                            }
                        }

                        // When a Matte remains, the soft mask and its owner must change together.
                        // They share one group, reusing a group already on the soft mask so that
                        // every owner of that mask joins it. Palettization is switched off for the
                        // owner.
                        if (smImage.Matte != null)
                        {
                            ImageCompressionTaskGroup imgTaskGroup = smTask.Group;
                            if (imgTaskGroup == null)
                            {
                                imgTaskGroup = new ImageCompressionTaskGroup();
                                smTask.Group = imgTaskGroup;
                            }
                            task.Group = imgTaskGroup;

                            imgTaskGroup.Dependencies.Add(smTask);
                            imgTaskGroup.Dependencies.Add(task);

                            multitaskGroups.Add(imgTaskGroup);

                            task.PalettizationTolerance = 0;
                            task.PalettizationTask = null;
                        }
                    }
                }

                // Plan for a Mask in a group with its owner so that the Mask knows the scale factors.
                {
                    // The mask's DPI is the larger of the monochrome DPI and the owner's target.
                    // With a monochrome setting of 300 and an owner target of 150, the mask is
                    // planned at 300 dpi from the owner's rendition DPI.
                    PixMap maskImage = imgProps.PixMap.Mask;
                    if (maskImage != null)
                    {
                        ImageCompressionTask maskTask = null;

                        tasks.TryGetValue(maskImage.ID, out maskTask);
                        if (maskTask == null)
                        {
                            double maskDpi = mOp.MonochromeImageDpi;
                            if (task.TargetDPI.HasValue)
                            {
                                // We know that the /Mask will be used at the same dimensions as the main image and so we don't need to go above that resolution.
                                maskDpi = Math.Max(maskDpi, task.TargetDPI.Value);
                            }
                            maskTask = new ImageCompressionTask(maskImage, imgDpiX, imgDpiY, maskDpi, mOp.MonochromeImageCompression, mOp.MonochromeImageQuality, 1, this.mLog);
                            tasks[maskImage.ID] = maskTask;

                        }

                        // Make sure the Mask has the same dimensions as its owner, to avoid problems on reload.
                        maskTask.Width = Math.Max(maskTask.Width, task.Width);
                        maskTask.Height = Math.Max(maskTask.Height, task.Height);
                    }
                }
            }

            // Deal with images whose group mates are rejected.
            // NOTE - MUST NOT ADD TO CONTAINERS BEING ITERATED.
            {
                // If any member of a group was rejected, every member is marked rejected, so a
                // group is never partly compressed. Otherwise all members are set to the largest
                // width and height found among them.
                foreach (ImageCompressionTaskGroup group in multitaskGroups)
                {
                    int maxWidth = 0;
                    int maxHeight = 0;

                    bool containsRejectedItem = false;

                    foreach (ImageCompressionTask groupMate in group.Dependencies)
                    {
                        ProcessingObjectEventArgs state = null;
                        // Members with no state entry, such as soft masks that never raised an
                        // event, count as accepted. Only an explicit null counts as rejected.
                        if (states.TryGetValue(groupMate.PixMap.ID, out state) && state == null)
                        {
                            containsRejectedItem = true;
                            break;
                        }
                        maxWidth = Math.Max(maxWidth, groupMate.Width);
                        maxHeight = Math.Max(maxHeight, groupMate.Height);
                    }

                    foreach (ImageCompressionTask groupMate in group.Dependencies)
                    {
                        if (containsRejectedItem)
                        {
                            states[groupMate.PixMap.ID] = null;
                        }
                        else
                        {
                            groupMate.Width = maxWidth;
                            groupMate.Height = maxHeight;
                        }
                    }
                }
            }

            return tasks;
        }

        /// <summary>
        /// Executes tasks in ascending object ID order and skips rejected IDs. Each task is
        /// bracketed by its group's Start and Finish. Any exception only marks the task as failed,
        /// so one bad image does not stop the rest.
        /// </summary>
        private void ProcessPlannedImageCompression(IDictionary<int, ImageCompressionTask> tasks, IDictionary<int, ProcessingObjectEventArgs> states)
        {
            //
            // Now perform planned modifications
            //

            foreach (KeyValuePair<int, ImageCompressionTask> kvp in tasks)
            {
                if (mLog != null)
                {
                    mLog.AppendLine("  …");
                }

                ProcessingObjectEventArgs args = null;
                // Uses the same convention as planning: present with a null value means rejected.
                // An ID that is missing is processed.
                if (states.TryGetValue(kvp.Key, out args) && args == null)
                {
                    if (mLog != null)
                    {
                        mLog.AppendLine("  rejected");
                    }
                    continue;
                }

                bool taskSucceeded = true;

                ImageCompressionTask task = kvp.Value;
                ImageCompressionTaskGroup group = task.Group;
                try
                {
                    // Start returns false once the group is finalized, for example after an
                    // earlier member failed and was rolled back. The throw then marks this task as
                    // failed without running it.
                    if (group != null && !group.Start(task.PixMap.ID))
                    {
                        throw new Exception("ID not found in ImageCompressionTaskGroup.Start");
                    }

                    if (mLog != null)
                    {
                        mLog.AppendLine("  start" + task.ToStringDbg());
                    }

                    task.DoIt();
                }
                catch (Exception)
                {
                    // Exceptions from Start or DoIt are caught here. For a grouped task,
                    // Finish(false) below rolls back every member to the snapshot.
                    taskSucceeded = false;
                }
                try
                {
                    if (group != null)
                    {
                        if (mLog != null)
                        {
                            mLog.AppendLine("  finish");
                        }

                        // After a rollback or commit, later Finish calls on the same group return
                        // at once, so each group is finalized only once.
                        group.Finish(taskSucceeded);
                    }
                }
                catch (Exception)
                {
                    taskSucceeded = false;
                }

                // Raised only for images that received an accepted ProcessingObject event. The
                // original Tag is copied across so the caller can match the two events.
                if (args != null)
                {
                    ProcessedObjectEventArgs e = new ProcessedObjectEventArgs(kvp.Value.PixMap, taskSucceeded);
                    e.Tag = args.Tag;
                    mOp.OnProcessedObject(e);
                }

                if (mLog != null)
                {
                    mLog.AppendLine("  …");
                }
            }
        }

        /// <summary>
        /// For each font not already marked as processed by a simple pass, and not a composite
        /// identity font, a processing event is raised. Non-symbolic fonts are unembedded when a
        /// substitute name is found. The processed event always reports success, including for
        /// symbolic fonts that were left unchanged.
        /// </summary>
        private void UnembedSimpleFonts(FontObject[] fonts)
        {
            Doc doc = mOp.PageContents.Doc;

            foreach (FontObject font in fonts)
            {
                // Uses an ordinal prefix test on the document info value, so fonts already marked
                // Simple are neither reprocessed nor re-announced.
                if (doc.GetInfo(font.ID, "Processed").StartsWith("Simple", StringComparison.Ordinal)) { continue; }

                if (font.IsComposite && font.IsIdentity) { continue; } // it's used as a sequence of vertical and horizontal glyph names, rather than Unicode, so the PostScript name doesn't matter.

                ProcessingObjectEventArgs args = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
                mOp.OnProcessingObject(args);
                if (args.Cancel) { continue; }

                // The symbolic flag is checked only for simple fonts. Composite fonts always go on
                // to substitution.
                if (!font.IsComposite && (font.Flags & FontObject.FontFlags.Symbolic) == FontObject.FontFlags.Symbolic)
                { // we don't change symbolic fonts
                }
                else
                {
                    string newName = FindSubstituteFont(font.BaseFont, mOp.UnembedUnusualFonts, null);
                    if (newName != null)
                    {
                        if (newName != font.BaseFont)
                       {
                            // The name is recorded only when it differs from BaseFont. When it
                            // matches, the font is unembedded under its existing name.
                            doc.SetInfo(font.ID, "FontNameOriginal", newName);
                        }
                        font.UnembedFont();
                    }
                }

                ProcessedObjectEventArgs eProcessed = new ProcessedObjectEventArgs(font, true);
                eProcessed.Tag = args.Tag;
                mOp.OnProcessedObject(eProcessed);
            }
        }
        
        /// <summary>
        /// AddPages is called on the shared page contents before the unembedder is built. The
        /// unembedder shares the operation's Warnings list and adds the numbers of the pages it
        /// changes to invalidatedPages.
        /// </summary>
        private void UnembedComplexFonts(FontObject[] fonts, IDictionary<int, bool> invalidatedPages)
        {
            this.mOp.PageContents.AddPages();

            UnembedComplexFonts unembedder = new UnembedComplexFonts(mOp, fonts, invalidatedPages);
            unembedder.Warnings = mOp.Warnings;
            unembedder.Unembed();
        }

        /// <summary>
        /// Collects every stream object first, so the clones added to and removed from the soup
        /// during recompression are never picked up. Each stream may be reflated if that makes it
        /// smaller, and then streams with no filter, or with a JPEG or JPX filter first, get Flate
        /// applied.
        /// </summary>
        private void CompressStreams()
        {
            List<StreamObject> streams = new List<StreamObject>();
            ObjectSoup soup = mOp.PageContents.Doc.ObjectSoup;
            for (int i = 0, n = soup.Count; i < n; i++)
            {
                StreamObject stream = soup.GetStreamObjectOfType(i, null);
                if (stream != null)
                {
                    streams.Add(stream);
                }
            }

            // IDs in this set are excluded from recompression. They still take part in the Flate
            // step that follows.
            HashSet<int> comressedObjectIDs = this.mOp.PageContents.CompressedObjectIDs;

            foreach (StreamObject stream in streams)
            {
                if (mOp.RecompressStreams && !comressedObjectIDs.Contains(stream.ID) && stream.Compressed)
                {
                    bool supported = true;
                    // Any Unknown, Ascii85, AsciiHex, RunLength or Jbig2 filter in the chain
                    // blocks recompression. All other filters are allowed.
                    foreach (CompressionType streamCompression in stream.Compressions)
                    {
                        switch (streamCompression)
                        {
                            case CompressionType.Unknown:
                                supported = false;
                                break;
                            case CompressionType.Ascii85:
                            case CompressionType.AsciiHex:
                            case CompressionType.RunLength:
                                supported = false;
                                break;
                            case CompressionType.Jbig2:
                                supported = false;
                                break;
                        }
                        if (!supported)
                        {
                            break; // other stream filters found - we don't support them
                        }
                    }

                    if (supported)
                    {
                        // The clone is in the soup only while it is decompressed and reflated. The
                        // finally block disposes it even if a step throws.
                        StreamObject clone = (StreamObject)stream.Clone();
                        try
                        {
                            soup.Add(clone);

                            clone.Decompress();
                            clone.CompressFlate();

                            // The result is kept only when it is smaller. A 12,000-byte stream
                            // reflated to 9,000 bytes is replaced, while a result of 13,000 bytes
                            // is thrown away.
                            if (clone.Length < stream.Length)
                            {
                                stream.Atom = clone.Atom;
                                stream.SetData(clone.GetData());
                            }

                            soup.Remove(clone);
                        }
                        finally
                        {
                            if (clone != null) { clone.Dispose(); clone = null; }
                        }
                    }
                }

                CompressionType[] compressions = stream.Compressions;
                // A stream with no filters counts as Unknown and gets Flate. A stream whose
                // filters start with Flate is left unchanged.
                CompressionType compression = compressions.Length == 0 ? CompressionType.Unknown : compressions[0];
                // we only compress uncompressed streams, or overwrite jpeg compression, which we can't possibly be losing.
                switch (compression)
                {
                    case CompressionType.Unknown:
                    case CompressionType.Jpeg:
                    case CompressionType.Jpx:
                        stream.CompressFlate();
                        break;
                }
            }
        }

        /// <summary>
        /// Invalidates each recorded page number once, in ascending order, through the shared page
        /// contents.
        /// </summary>
        private void InvalidatePages(IDictionary<int, bool> invalidatedPages)
        {
            foreach (KeyValuePair<int, bool> pair in invalidatedPages)
            {
                mOp.PageContents.InvalidatePage(pair.Key);
            }
        }

        /// <summary>
        /// First maps a fixed table of names with ",Bold", ",Italic" or ",BoldItalic" suffixes to
        /// standard base font names. Otherwise, unusual fonts are allowed and a suffixed name goes
        /// to the normalized lookup, while an unsuffixed name is returned unchanged. If unusual
        /// fonts are not allowed, the name must match an installed non-symbolic font. It is then
        /// returned unchanged, and the font's double-byte languages are merged into outCandidate.
        /// </summary>
        public static string FindSubstituteFont(string name, bool allowUnusualFonts, UnembedComplexFonts.FontCandidate outCandidate)
        {
            switch (name)
            {
                case "CourierNew,Bold": return "Courier-Bold";
                case "CourierNew,BoldItalic": return "Courier-BoldOblique";
                case "CourierNew,Italic": return "Courier-Oblique";
                case "CourierNew": return "Courier";
                case "Arial,Bold": return "Helvetica-Bold";
                case "Arial,BoldItalic": return "Helvetica-BoldOblique";
                case "Arial,Italic": return "Helvetica-Oblique";
                case "Arial": return "Helvetica";
                case "Georgia,BoldItalic": return "Times-BoldOblique";
                case "Georgia,Italic": return "Times-Italic";
                case "Georgia,Bold": return "Times-Bold";
                case "Georgia": return "Times-Roman";
                case "TimesNewRoman,BoldItalic": return "Times-BoldOblique";
                case "TimesNewRoman,Italic": return "Times-Italic";
                case "TimesNewRoman,Bold": return "Times-Bold";
                case "TimesNewRoman": return "Times-Roman";
                default:
                    break;
            }

            if (allowUnusualFonts)
            {
                // ",Italic" sets all three flags, ",BoldItalic" sets only the italic flag, and
                // ",Bold" sets only the bold flag. For example, "Foo,Bold" goes to the lookup and
                // "Foo" is returned as it is. The lookup keeps commas, so only a font name
                // containing the comma can match.
                bool removedSubset = name.EndsWith(",Italic");
                bool removedItalic = removedSubset || name.EndsWith(",BoldItalic");
                bool removedBold = removedSubset || name.EndsWith(",Bold");
                if (!(removedBold || removedItalic))
                {
                    return name;
                }
                return FindSubstituteFont(name);
            }

            XFont[] fonts = XFont.FindByName(name);
            if (fonts.Length == 0)
            {
                // No installed font matches, so there is no substitute and the caller leaves the
                // font embedded.
                return null;
            }

            foreach (XFont f in fonts)
            {
                // If any match is symbolic, the whole name is rejected, even when other matches
                // are not symbolic.
                if (f.Symbolic) { return null; }
            }

            // The first CJK match's list is stored directly. When a later match adds a language,
            // the list is first copied into a new List, so the stored original list is never
            // modified. For example, [Japanese] merged with [Japanese, Korean] gives a new list
            // [Japanese, Korean].
            if (outCandidate != null)
            {
                List<LanguageType> langToAdd = null;
                for (int i = 0; i < fonts.Length; i++)
                {
                    IList<LanguageType> langList = fonts[i].SupportedDoubleByteLanguages;
                    if (langList != null && langList.Count > 0) // it's a CJK font
                    {
                        if (langToAdd != null || outCandidate.DoubleByteLanguages != null)
                        {
                            for (int j = 0; j < langList.Count; j++)
                            {
                                if (!(langToAdd ?? outCandidate.DoubleByteLanguages).Contains(langList[j]))
                                {
                                    if (langToAdd == null)
                                    {
                                        langToAdd = new List<LanguageType>(outCandidate.DoubleByteLanguages);
                                        outCandidate.DoubleByteLanguages = langToAdd;
                                    }
                                    langToAdd.Add(langList[j]);
                                }
                            }
                        }
                        else
                        {
                            outCandidate.DoubleByteLanguages = langList;
                        }
                    }
                }
            }

            return name;
        }

        /// <summary>
        /// Strips hyphens, spaces and underscores and lower-cases with the invariant culture before
        /// comparing. For example, "Times New_Roman-Bold" becomes "timesnewromanbold". Returns the
        /// PostScript name of the first installed font with any matching name, or null.
        /// </summary>
        public static string FindSubstituteFont(string name)
        {
            name = name.Replace("-", String.Empty).Replace(" ", String.Empty).Replace("_", String.Empty).ToLowerInvariant();
            foreach (XFont f in XFont.FindAll())
            {
                foreach (string n in f.Names)
                {
                    if (n.Replace("-", String.Empty).Replace(" ", String.Empty).Replace("_", String.Empty).ToLowerInvariant() == name)
                    {
                        return f.PostScriptName;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Nested types



		/// <summary>
		/// Holds the planned target size, compression, quality and resample value for one pixmap.
		/// The planner may change Width, Height, Group and the palettization fields before DoIt
		/// applies them.
		/// </summary>
		internal sealed class ImageCompressionTask 
		{
			#region Fields
            public PixMap PixMap;
			public CompressionType Compression;
			/// <summary>
			/// Both constructors overwrite this default of 75 with the target quality passed in.
			/// </summary>
			public int ImageQuality = 75;
            /// <summary>
            /// JPEG is switched to Flate when the planned area is at most this value squared, that
            /// is 14 × 14 = 196 pixels.
            /// </summary>
            public int MinimumJpegSize = 14;
			
            /// <summary>
            /// Passed to PixMap.Resample after decompression. Zero skips the call.
            /// </summary>
            public int Resample;
			
            public int Width;
			public int Height;
			
            /// <summary>
            /// Stays null for the fixed-size constructor. The planner reads it to set the DPI of an
            /// owner's Mask.
            /// </summary>
            public double? TargetDPI;

			public double PalettizationTolerance;
			public ImageCompressionTask PalettizationTask;
			
            public ImageCompressionTaskGroup Group;

			public StringBuilder mLog;

            #endregion
			#region Constructor


            private ImageCompressionTask() { }

            /// <summary>
            /// Keeps the pixmap's own dimensions, so no resizing happens unless the planner later
            /// widens the task to match a group.
            /// </summary>
            public ImageCompressionTask(PixMap pixMap, CompressionType targetCompression, int targetQuality, int resample, StringBuilder log)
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
            /// Shrinks each axis by target DPI over current DPI and never enlarges. An axis of 4
            /// pixels or less is left alone. Example: width 2000 at 600 dpi with a target of 150
            /// gives 2000 × 150 / 600 = 500.
            /// </summary>
            public ImageCompressionTask(PixMap pixMap, double dpiX, double dpiY, double targetDpi, CompressionType targetCompression, int targetQuality, int resample, StringBuilder log)
            {
                this.Width = pixMap.Width;
                if (this.Width > 4 && targetDpi < dpiX)
                {
                    double newWidthFloat = this.Width * targetDpi / dpiX;
                    if (newWidthFloat < this.Width)
                    {
                        // The cast truncates toward zero, and the result is never below 4. For
                        // example, 2000 × 150 / 599 = 500.83 becomes 500.
                        this.Width = (int)Math.Max(newWidthFloat, 4);
                    }
                }

                this.Height = pixMap.Height;
                if (this.Height > 4 && targetDpi < dpiY)
                {
                    double newHeightFloat = this.Height * targetDpi / dpiY;
                    if (newHeightFloat < this.Height)
                    {
                        this.Height = (int)Math.Max(newHeightFloat, 4);
                    }
                }

                this.PixMap = pixMap;
                this.Compression = targetCompression;
                this.ImageQuality = targetQuality;
                this.Resample = resample;
                this.TargetDPI = targetDpi;
                this.mLog = log;
            }

			#endregion

            #region methods

            /// <summary>
            /// A one-line summary used only in log output. A linked palettization task is shown as
            /// a placeholder to keep it short.
            /// </summary>
            public string ToStringDbg()
            {
                return "\r\n    { Width=" + String.Format("{0}", this.Width)
                    + String.Format(" Height={0}", this.Height)
                    + " PixMap=" + (this.PixMap != null ? this.PixMap.ID.ToString() : "null")
                    + ", Compression=" + String.Format("{0}", this.Compression) + String.Format(" ImageQuality={0}", this.ImageQuality)
                    + String.Format(" Resample={0}", this.Resample)
                    + " TargetDpi=" + (this.TargetDPI.HasValue ? this.TargetDPI.Value.ToString("r") : "null")
                    + ", PalettizationTolerance=" + String.Format("{0}", this.PalettizationTolerance)
                    + " PalettizationTask=" + (this.PalettizationTask != null ? "{…}" : "null")
                    + ", MinimumJpegSize=" + String.Format("{0}", this.MinimumJpegSize)
                    + " Group=" + (this.Group != null ? this.Group.ToStringDbg() : "null")
                    + " }";
            }

            /// <summary>
            /// A successful palettization takes over, and the colour settings are skipped.
            /// Otherwise a clone of an already compressed original is kept. If the recompressed
            /// pixmap is longer, the original data and atom are restored, so 50 KB in and 60 KB out
            /// keeps the original. An uncompressed original is always replaced.
            /// </summary>
            public void DoIt()
            {
                if (this.PalettizationTask != null && this.DetectPalettizeable())
                {
                    // The palettization task shares this pixmap, which now holds the grayscale
                    // data, and compresses it with the monochrome settings without comparing
                    // sizes.
                    this.PalettizationTask.DoIt_PostSelection();
                    return;
                }

                PixMap clone = null;
                if (this.PixMap.Compressed)
                {
                    clone = (PixMap)this.PixMap.Clone();
                }
                try
                {
                    this.DoIt_PostSelection();

                    if (clone != null && this.PixMap.Length > clone.Length)
                    {
                        this.PixMap.SetData(clone.GetData());
                        this.PixMap.Atom = clone.Atom;
                    }
                }
                finally
                {
                    if (clone != null)
                    {
                        clone.Dispose();
                    }
                }
            }

            /// <summary>
            /// Only DeviceRGB images qualify, either directly or through an ICC profile whose
            /// alternate space is DeviceRGB. A clone is tested against the tolerance. If it passes,
            /// it is converted to grayscale, resampled with 1, and copied back into this pixmap.
            /// The clone is always removed from the soup and disposed.
            /// </summary>
            private bool DetectPalettizeable()
            {
                ColorSpaceType colorSpaceType = this.PixMap.ColorSpaceType;

                if (colorSpaceType == ColorSpaceType.ICCBased)
                {
                    colorSpaceType = this.PixMap.ColorSpace.IccProfile.AlternateColorSpaceType;
                }

                if (colorSpaceType == ColorSpaceType.DeviceRGB)
                {
                    PixMap clone = null;
                    try
                    {
                        clone = (PixMap)this.PixMap.Clone();
                        // The clone joins the soup, so the new DeviceGray colour space can be
                        // created in it during the recolour.
                        this.PixMap.Soup.Add(clone);

                        if (clone.IsBlackAndWhite(this.PalettizationTolerance))
                        {
                            clone.Recolor(new ColorSpace(clone.Soup, ColorSpaceType.DeviceGray), null, false);
                            clone.Resample(1);

                            this.PixMap.Atom = clone.Atom.Clone();
                            this.PixMap.SetData(clone);

                            return true;
                        }
                    }
                    finally
                    {
                        if (clone != null)
                        {
                            if (clone.Soup != null)
                            {
                                clone.Soup.Remove(clone);
                            }
                            clone.Dispose(); clone = null;
                        }
                    }
                }

                return false;
            }

			/// <summary>
			/// Resizes this.PixMap to this.Width and this.Height and compresses it using this.Compression
			/// and this.ImageQuality, resampling where required.
			/// </summary>
			private void DoIt_PostSelection()
			{
				if (this.mLog != null)
				{
					this.mLog.AppendLine(String.Format("    start {0}", this.PixMap.ID));
				}

                // A failed resize is logged and ignored. Compression continues on the old
                // dimensions, while Width and Height keep their planned values.
                if (this.PixMap.Width != this.Width || this.PixMap.Height != this.Height)
				{
					if (this.mLog != null)
					{
						this.mLog.AppendLine(String.Format("    resize to {0}x{1}", this.Width, this.Height));
					}

					try
					{
                        this.PixMap.Resize(this.Width, this.Height);
					}
					catch (Exception e)
					{
						if (this.mLog != null)
						{
							this.mLog.AppendLine("    resize failed - " + e.Message + "");
						}
					}
				}

                CompressionType targetCompression = this.Compression;

                if (this.mLog != null)
                {
                    this.mLog.AppendLine(String.Format("    targetCompression is {0}", targetCompression));
                }

                // JPEG does really badly on very small images.
                if (targetCompression == CompressionType.Jpeg && this.Width * this.Height <= this.MinimumJpegSize * this.MinimumJpegSize)
                {
                    if (this.mLog != null)
                    {
                        this.mLog.AppendLine(String.Format("    small image {0}, changing Jpeg to Flate", this.Width * this.Height, this.MinimumJpegSize * this.MinimumJpegSize));
                    }

                    // Uses the planned size, not the pixmap's actual size. For example, 10×10 =
                    // 100 ≤ 196 switches to Flate, while 15×14 = 210 keeps JPEG.
                    targetCompression = CompressionType.Flate;
                }

                CompressionType[] sourceCompressions = this.PixMap.Compressions;
                // True when the source has exactly one filter and it equals the planned
                // Compression, not the possibly switched target. A lossless match skips
                // recompression, for example Flate source to Flate target.
                bool compared = sourceCompressions.Length == 1 && sourceCompressions[0] == this.Compression;

				// Each case decompresses, applies Resample when it is positive, and compresses
				// with the target method, but only when the source does not already match.
				switch (targetCompression)
				{
                    case CompressionType.Ascii85:
                        if (!compared)
                        {
                            this.PixMap.Decompress();
                            if (this.Resample > 0) { this.PixMap.Resample(this.Resample); }
                            this.PixMap.CompressAscii85();
                        }
                        break;
                    case CompressionType.AsciiHex:
                        if (!compared)
                        {
                            this.PixMap.Decompress();
                            if (this.Resample > 0) { this.PixMap.Resample(this.Resample); }
                            this.PixMap.CompressAsciiHex();
                        }
                        break;
					case CompressionType.Flate:
						if (!compared)
						{
                            this.PixMap.Decompress();
                            if (this.Resample > 0) { this.PixMap.Resample(this.Resample); }
                            this.PixMap.CompressFlate();
						}
						break;
					case CompressionType.Ccitt:
						if (!compared)
						{
                            this.PixMap.Decompress();
                            if (this.Resample > 0) { this.PixMap.Resample(this.Resample); }
                            this.PixMap.CompressCcitt();
						}
						break;
					case CompressionType.Jpeg:
						// Lossy targets recompress even when the filter already matches, unless
						// the quality is 100, so a JPEG can be re-encoded at the lower planned
						// quality.
						if (!compared || this.ImageQuality < 100)
						{
                            this.PixMap.Decompress();
                            if (this.Resample > 0) { this.PixMap.Resample(this.Resample); }
                            this.PixMap.CompressJpeg(this.ImageQuality);
						}
						break;
					
                    case CompressionType.Jpx:
						if (!compared || this.ImageQuality < 100)
						{
                            this.PixMap.Decompress();
                            if (this.Resample > 0) { this.PixMap.Resample(this.Resample); }
                            this.PixMap.CompressJpx(this.ImageQuality);
						}
						break;
                    case CompressionType.RunLength:
                        if (!compared)
                        {
                            this.PixMap.Decompress();
                            if (this.Resample > 0) { this.PixMap.Resample(this.Resample); }
                            this.PixMap.CompressRunLength();
                        }
                        break;
                    case CompressionType.Jbig2:
                        if (!compared)
                        {
                            this.PixMap.Decompress();
                            if (this.Resample > 0) { this.PixMap.Resample(this.Resample); }
                            this.PixMap.CompressJbig2();
                        }
                        break;
				}
				
				if (this.mLog != null)
				{
					this.mLog.AppendLine("    finished");
				}
			}

            #endregion
		}

		/// <summary>
		/// Makes a set of tasks all-or-nothing. The first Start clones every member's pixmap. A
		/// failing Finish restores all of them. Once every distinct member ID has been started and
		/// finished successfully, the group commits. After either outcome, the group is finalized
		/// and refuses further starts.
		/// </summary>
		internal sealed class ImageCompressionTaskGroup
		{
			public List<ImageCompressionTask> Dependencies;

			/// <summary>
			/// Snapshot clones in the same order as Dependencies, which Rollback relies on to match
			/// them by index.
			/// </summary>
			List<PixMap> mBackups;
			/// <summary>
			/// Distinct member IDs. A duplicate Dependencies entry counts once toward the commit
			/// condition.
			/// </summary>
			HashSet<int> mIDs;
			HashSet<int> mTestedIDs;

			/// <summary>
			/// Set by Commit or Rollback. Once it is set, Start returns false and Finish, Commit
			/// and Rollback do nothing.
			/// </summary>
			bool mFinalized;

			#region Constructors

			public ImageCompressionTaskGroup()
			{
				this.Dependencies = new List<ImageCompressionTask>();
				this.mBackups = null;
				this.mIDs = null;
				this.mTestedIDs = null;
				this.mFinalized = false;
			}

			#endregion

            #region methods

            public string ToStringDbg()
            {
                return "\r\n    { Dependencies=" + String.Format("({0})", this.Dependencies != null ? this.Dependencies.Count : 0)
                    + String.Format(" mBackups=({0})", this.mBackups != null ? this.mBackups.Count : 0)
                    + " mIDs=" + (this.mIDs != null ? String.Join(", ", this.mIDs) : "null")
                    + " mTestedIDs=" + (this.mTestedIDs != null ? String.Join(", ", this.mTestedIDs) : "null")
                    + String.Format(" mFinalized={0}", this.mFinalized) + " }";
            }

            /// <summary>
            /// The snapshot is taken on the first call only, so every member is copied before any
            /// member changes. An ID that is not in the group throws, and the caller treats that as
            /// a failed task.
            /// </summary>
            public bool Start(int id)
            {
                if (this.mFinalized) { return false; }

                if (this.mBackups == null)
                {
                    this.mBackups = new List<PixMap>();
                    this.mIDs = new HashSet<int>();
                    this.mTestedIDs = new HashSet<int>();

                    foreach (ImageCompressionTask item in this.Dependencies)
                    {
                        if (item.PixMap != null)
                        {
                            this.mIDs.Add(item.PixMap.ID);
                        }

                        this.mBackups.Add(item.PixMap != null ? (PixMap)item.PixMap.Clone() : null);
                    }
                }

                if (!this.mIDs.Contains(id))
                {
                    throw new ArgumentException();
                }

                this.mTestedIDs.Add(id);

                return true;
            }

            /// <summary>
            /// Commits once the number of started IDs reaches the number of distinct IDs. With IDs
            /// {10, 11}, finishing 10 successfully does not commit, but finishing 11 does.
            /// </summary>
            public void Finish(bool ok)
            {
                if (this.mFinalized) { return; }

                if (!ok)
                {
                    this.Rollback();
                    return;
                }

                if (this.mIDs.Count == this.mTestedIDs.Count)
                {
                    this.Commit();
                }
            }

            /// <summary>
            /// Drops the snapshots and finalizes, so the members keep their new data.
            /// </summary>
            public void Commit()
            {
                if (this.mFinalized) { return; }

                if (this.mBackups != null)
                {
                    this.mBackups.Clear();
                }

                this.mFinalized = true;
            }

            /// <summary>
            /// Restores data and atom for each member from the snapshot at the same index, but only
            /// when the snapshot count matches Dependencies. Finalizing afterwards means members
            /// that have not run yet are refused by Start.
            /// </summary>
            public void Rollback()
            {
                if (this.mFinalized) { return; }

                if (this.mBackups != null && this.mBackups.Count == this.Dependencies.Count)
                {
                    for (int i = 0; i < this.Dependencies.Count; i++)
                    {
                        ImageCompressionTask dependency = this.Dependencies[i];
                        PixMap backup = this.mBackups[i];
                        if (dependency.PixMap != null && backup != null)
                        {
                            dependency.PixMap.SetData(backup.GetData());
                            dependency.PixMap.Atom = backup.Atom;
                        }
                    }
                }

                if (this.mBackups != null)
                {
                    this.mBackups.Clear();
                }

                this.mFinalized = true;
            }

            #endregion
		}

		#endregion
	}
}
