/*
 * Parses PDF content streams into atom arrays for pages, their annotation appearances, and the
 * form XObjects and patterns those streams use by name. A caller sets the Include and Preflight
 * options, then calls AddPages or AddContentStream. Each page is parsed, then its annotations, and
 * every parsed array is searched for form and pattern references that lead back into AddStream and
 * AddContent. All object kinds share one set of seen IDs, so each object is parsed at most once
 * per instance. Results are kept in ArrayAtoms and in per-owner OwnerInfo records, and problems
 * are written to Log instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Operations
{
	/// <summary>
	/// Object to extract content stream arrays from one or more pages and related objects.
	/// </summary>
	[Category("Component")]
	[Description("Object to extract content stream arrays from one or more pages and related objects.")]
	public sealed class ContentStreamOperation
	{
		#region Variables

		/// <summary>
		/// Makes sure the document-wide preflight runs at most once per instance, however many
		/// AddPages calls follow.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool preflightDone;
		/// <summary>
		/// Holds the OwnerInfo returned by the last GetInfo call, so repeated calls for the same
		/// owner skip the dictionary lookup.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private OwnerInfo lastInfo;
		/// <summary>
		/// IDs of every page, annotation and stream already handled. An ID is added before its
		/// content is parsed, which ends recursion when a form draws itself or when two forms draw
		/// each other.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HashSet<int> seenIds = new HashSet<int>();
		/// <summary>
		/// Passed to PageContentUtilities.PageNeedsDeInline so it can keep its own record across
		/// pages when ExternalizeImages is set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HashSet<int> deInlineSeen = new HashSet<int>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<IndirectObject, ArrayAtom> arrayAtoms = new Dictionary<IndirectObject, ArrayAtom>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<IndirectObject, OwnerInfo> infos = new Dictionary<IndirectObject, OwnerInfo>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<Annotation, List<StreamObject>> annotationAppearances = new Dictionary<Annotation, List<StreamObject>>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc doc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool externalizeImages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool preflight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool includeAnnotations;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool updateAnnotationAppearances;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool includeFormXObjects;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool includePatterns;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool includeOffsets;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string[] appearanceTypes = new string[] { am.bkh(-420743424), am.bkh(-420750981), am.bkh(-420743909) };

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private StringBuilder log;

		#endregion

		#region Constructor

		private ContentStreamOperation() {}

		/// <summary>
		/// Contents constructor.
		/// </summary>
		/// <param name="doc">Doc containing pages to extract.</param>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Contents constructor.")]
		public ContentStreamOperation(Doc doc) {
			// IncludeOffsets is not set here, so it stays at the field default of false.
			if (doc == null)
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(new ArgumentNullException(am.bkh(-420764200)), false);
			this.SetDoc(doc);
			this.ExternalizeImages = false;
			this.Preflight = true;
			this.IncludeAnnotations = true;
			this.UpdateAnnotationAppearances = true;
			this.IncludeFormXObjects = true;
			this.IncludePatterns = true;
		}

		#endregion

		#region Public Properties

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc Doc {
			get {
				return this.doc;
			}
		}

		private void SetDoc(Doc value) {
			this.doc = value;
		}

		/// <summary>
		/// Indicates whether images should be extracted to individual objects Default:false
		/// </summary>
		public bool ExternalizeImages {
			get {
				return this.externalizeImages;
			}
			set {
				this.externalizeImages = value;
			}
		}

		/// <summary>
		/// Indicates whether invalid arrangements of operators should be fixed Default:true
		/// </summary>
		public bool Preflight {
			get {
				return this.preflight;
			}
			set {
				this.preflight = value;
			}
		}

		/// <summary>
		/// Indicates whether content streams associated with annotations should be included Default:true
		/// </summary>
		public bool IncludeAnnotations {
			get {
				return this.includeAnnotations;
			}
			set {
				this.includeAnnotations = value;
			}
		}

		/// <summary>
		/// Indicates whether the appearance array should be updated from the appropriate object and content streams included Default:true
		/// </summary>
		public bool UpdateAnnotationAppearances {
			get {
				return this.updateAnnotationAppearances;
			}
			set {
				this.updateAnnotationAppearances = value;
			}
		}

		/// <summary>
		/// Indicates whether content streams associated with form xobjects should also be extracted Default:true
		/// </summary>
		public bool IncludeFormXObjects {
			get {
				return this.includeFormXObjects;
			}
			set {
				this.includeFormXObjects = value;
			}
		}

		/// <summary>
		/// Indicates whether content streams associated with patterns should also be extracted Default:true
		/// </summary>
		public bool IncludePatterns {
			get {
				return this.includePatterns;
			}
			set {
				this.includePatterns = value;
			}
		}

		/// <summary>
		/// Indicates whether the positions of ContentStream within the owning objects should be computed Default:false
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IncludeOffsets {
			get {
				return this.includeOffsets;
			}
			set {
				this.includeOffsets = value;
			}
		}

		/// <summary>
		/// Gets a mapping between indirect objects and their content stream arrays.
		/// </summary>
		public IDictionary<IndirectObject, ArrayAtom> ArrayAtoms {
			get { return this.arrayAtoms; }
		}

		/// <summary>
		/// Returns the cached lastInfo when the owner matches. Otherwise it finds or creates the
		/// dictionary entry, so it never returns null and every owner gets exactly one record.
		/// </summary>
		private OwnerInfo GetInfo(IndirectObject owner) {
			if (this.lastInfo != null && this.lastInfo.Owner == owner)
				return this.lastInfo;
			OwnerInfo info = null;
			this.infos.TryGetValue(owner, out info);
			if (info == null)
			{
				info = new OwnerInfo();
				info.Owner = owner;
				this.infos[owner] = info;
			}
			this.lastInfo = info;
			return info;
		}

		/// <summary>
		/// Get a mapping between indirect objects and the content streams of their appearance dictionaries.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IDictionary<Annotation, List<StreamObject>> AnnotationAPs {
			get { return this.annotationAppearances; }
		}

		/// <summary>
		/// Appearance types to include when processing annotation dictionaries.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string[] AppearanceTypes {
			get {
				return this.appearanceTypes;
			}
			set {
				this.appearanceTypes = value;
			}
		}

		/// <summary>
		/// Collects any preflight log messages.  Lazy initialized.
		/// </summary>
		public StringBuilder Log {
			get {
				return this.log;
			}
			set {
				this.log = value;
			}
		}

		#endregion

		public void AddPages() {
			// A document with no pages is a silent no-op instead of a range error.
			int count = this.Doc.PageCount;
			if (count > 0)
				this.AddPages(1, count);
		}

		public void AddPages(int pageNumber) {
			if (pageNumber < 1 || pageNumber > this.Doc.PageCount)
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(new ArgumentOutOfRangeException(am.bkh(-420751194), pageNumber, am.bkh(-420751209)), false);
			this.AddPages(pageNumber,
				pageNumber);
		}

		internal void AddPages(int pageNumber,
			StreamObject[] layers) {
			if (pageNumber < 1 || pageNumber > this.Doc.PageCount)
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(new ArgumentOutOfRangeException(am.bkh(-420751194), pageNumber, am.bkh(-420751209)), false);
			this.AddPages(pageNumber, pageNumber, layers);
		}

		/// <summary>
		/// Both bounds are 1-based and inclusive. For example, in a 5-page document, (2, 4)
		/// processes pages 2, 3 and 4, while (4, 2) throws.
		/// </summary>
		public void AddPages(int startPageNumber, int endPageNumber) {
			int count = this.Doc.PageCount;
			if (startPageNumber < 1 || startPageNumber > count)
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(new ArgumentOutOfRangeException(am.bkh(-420751156), startPageNumber, am.bkh(-420751209)), false);
			if (endPageNumber < startPageNumber || endPageNumber > count)
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(new ArgumentOutOfRangeException(am.bkh(-420751306), endPageNumber, am.bkh(-420751334)), false);
			this.AddPages(startPageNumber, endPageNumber, (StreamObject[])null);
		}

		private void AddPages(int startPage, int endPage, StreamObject[] layers) {
			// Preflight runs over the whole document before any page is parsed, even when only one
			// page is requested.
			if (this.Preflight && !this.preflightDone) {
				this.preflightDone = true;
				PageContentUtilities.DoPreflight(this.Doc);
			}
			for (int pageIndex = startPage; pageIndex <= endPage; pageIndex++) {
				// Setting PageNumber moves the document's current page, so Doc.Page resolves to
				// this page's ID. The document is left on endPage afterwards.
				this.Doc.PageNumber = pageIndex;
				Page page = (Page)this.Doc.ObjectSoup[this.Doc.Page];
				this.AddPage(page, layers);
			}
		}

		private void AddPage(Page page,
			StreamObject[] layers) {
			// A page that is already seen is skipped entirely, annotations included.
			if (page == null ||
				this.seenIds.Contains(page.ID))
				return;
			this.seenIds.Add(page.ID);
			// De-inlining is done before GetLayers, so the layers that are read contain the
			// changed content.
			if (this.ExternalizeImages && PageContentUtilities.PageNeedsDeInline(page, this.IncludeAnnotations, this.deInlineSeen))
				page.DeInline(true);
			try {
				// The same caller-supplied layers are used for every page in the range. A null
				// value means each page's own layers.
				if (layers == null)
					layers = page.GetLayers();
				this.AddContent(page, page.GetContentData(layers));
				// Layers and their lengths are stored so GetStreamAndOffset can map an offset in
				// the joined page content back to one layer.
				if (this.IncludeOffsets) {
					OwnerInfo info = this.GetInfo(page);
					info.Layers = layers;
					info.Lengths = page.GetContentDataLengths(layers);
				}
			}
			catch (Exception exception1) {
				this.AddLog(string.Format(am.bkh(-420775385), page.ID, exception1.Message));
			}
			if (!this.IncludeAnnotations)
				return;
			foreach (Annotation annot in page.GetAnnotations())
				this.AddAnnotation(annot);
		}

		private void AddAnnotation(Annotation annot) {
			if (annot == null || this.seenIds.Contains(annot.ID))
				return;
			this.seenIds.Add(annot.ID);
			List<StreamObject> appearances = new List<StreamObject>();
			this.annotationAppearances[annot] = appearances;
			Atom ap = annot.Resolve(Atom.GetItem(annot.Atom, am.bkh(-420760789))); // the appearance dictionary
			// A missing appearance dictionary is regenerated only when UpdateAnnotationAppearances
			// is set; then the dictionary is looked up again.
			if (ap == null && this.UpdateAnnotationAppearances) { // needs to be updated
				annot.UpdateAppearance();
				ap = annot.Resolve(Atom.GetItem(annot.Atom, am.bkh(-420760789))); // the appearance dictionary
			}
			if (ap == null) // has no appearance
				return;
			// Each appearance type entry can be a stream used directly, or a dictionary of named
			// states whose values should all be streams. Entries that fit neither shape are
			// skipped without a log message.
			foreach (string appType in this.AppearanceTypes) {
				Atom apComp = Atom.GetItem(ap, appType); // one component of the appearance array
				StreamObject apCompStream = annot.ResolveObj(apComp)as StreamObject;
				if (apCompStream != null) { // appearance is a content stream
					this.AddReferencedStream(apCompStream);
					appearances.Add(apCompStream);
				} else {
					DictAtom apCompD = annot.Resolve(apComp) as DictAtom;
					if (apCompD != null)
						foreach (KeyValuePair<string, Atom> apCompEntry in apCompD) {
							apCompStream = annot.ResolveObj(apCompEntry.Value) as StreamObject;
							// A state entry that does not resolve to a stream is logged with the
							// annotation ID and the state key.
							if (apCompStream == null)
								this.AddLog(string.Format(am.bkh(-420775315), annot.ID, apCompEntry.Key));
							else {
								this.AddReferencedStream(apCompStream);
								appearances.Add(apCompStream);
							}
						}
				}
			}
		}

		private void AddReferencedStream(StreamObject obj) {
			this.AddStream(obj);
		}

		private void AddPatternStream(StreamObject obj) {
			this.AddStream(obj);
		}

		/// <summary>
		/// Entry point for every non-page stream. Seen IDs are checked and recorded here, so the
		/// wrappers above all share one duplicate rule.
		/// </summary>
		private void AddStream(StreamObject obj) {
			if (obj == null || this.seenIds.Contains(obj.ID))
				return;
			this.seenIds.Add(obj.ID);

			byte[] contenttext = null;
			try {
				// The first call, with a null buffer, is used only for its return value as the
				// buffer size. The second call fills that buffer.
				contenttext = new byte[obj.CopyDecompressedData(null, 0, int.MaxValue)];
				obj.CopyDecompressedData(contenttext, 0, int.MaxValue);
			} catch (Exception ex) {
				// On failure contenttext may still be null, and then the stream is logged and left
				// unparsed.
				this.AddLog(string.Format(am.bkh(-420774993), obj.ID, ex.Message));
			}
			if (contenttext != null)
				this.AddContent(obj, contenttext);
		}

		/// <summary>
		/// Parses bytes into an atom array, records it for the owner, then follows form XObject and
		/// pattern references found in that array. The referenced streams come back here through
		/// AddStream, which makes this recursive.
		/// </summary>
		private void AddContent(IndirectObject owner, byte[] bytes) {
			IList<int> offsets = null;
			// Offsets are collected only when IncludeOffsets is set. Otherwise info.Offsets
			// becomes null and GetPositionAndLength cannot be used for this owner.
			ArrayAtom array = this.IncludeOffsets ? ArrayAtom.FromContentStream(bytes, out offsets) : ArrayAtom.FromContentStream(bytes);
			var info = GetInfo(owner);
			this.arrayAtoms[owner] = array;
			info.Array = array;
			info.Offsets = offsets;
			if (this.IncludeFormXObjects) {
				// A set of names, so a form drawn many times is resolved only once per owner.
				HashSet<string> referencedFormXObjects = new HashSet<string>();
				var setForms = OpAtom.Find(array, new string[] { am.bkh(-420770980) });
				for (int i = 0; i < setForms.Count; i++) {
					Atom[] parms = OpAtom.GetParameters(array, setForms[i].Item2);
					// When an operator's parameters cannot be found, the owner ID and the
					// operator's array index are logged.
					if (parms == null)
						this.AddLog(string.Format(am.bkh(-420774921), owner.ID, setForms[i].Item2));
					else
						referencedFormXObjects.Add(((NameAtom)parms[0]).Text);
				}
				if (referencedFormXObjects.Count > 0) {
					var resources = new Dictionary<string, Atom>();
					// Resources are looked up once per owner, and only when at least one name was
					// referenced.
					owner.GetResourcesByType(owner.ID, am.bkh(-420770560), false, false, false, true, new HashSet<int>(), null, resources);
					foreach (string referencedFormXObject in referencedFormXObjects) {
						Atom prop = null;
						resources.TryGetValue(referencedFormXObject, out prop);
						IndirectObject xo = owner.ResolveObj(prop);
						// A name that is missing from the resources or does not resolve to a
						// stream is logged. A stream that is not a FormXObject is skipped
						// silently.
						if (!(xo is StreamObject))
							this.AddLog(string.Format(am.bkh(-420775121), owner.ID, referencedFormXObject));
						else {
							if (xo is FormXObject)
								this.AddReferencedStream((StreamObject)xo);
						}
					}
				}
			}
			if (this.IncludePatterns) {
				HashSet<string> referencedPatterns = new HashSet<string>();
				var setPatterns = OpAtom.Find(array, new string[] { am.bkh(-420770721), am.bkh(-420770731) });
				for (int i = 0; i < setPatterns.Count; i++) {
					// Only the atom just before the operator is read. A name there is a pattern
					// reference, and a number there is accepted without a log message.
					Atom prev = setPatterns[i].Item2 > 0 ? array[setPatterns[i].Item2 - 1] : null;
					if (prev is NameAtom)
						referencedPatterns.Add(((NameAtom)prev).Text);
					else if (!(prev is NumAtom))
						this.AddLog(string.Format(am.bkh(-420775070), owner.ID, setPatterns[i].Item2));
				}
				if (referencedPatterns.Count > 0) {
					var resources = new Dictionary<string, Atom>();
					owner.GetResourcesByType(owner.ID, am.bkh(-420758900), false, false, false, true, new HashSet<int>(), null, resources);
					foreach (string referencedPattern in referencedPatterns) {
						Atom prop = null;
						resources.TryGetValue(referencedPattern, out prop);
						IndirectObject pat = owner.ResolveObj(prop);
						// Names that fail to resolve are logged. Resolved objects that are not
						// streams are ignored, and a stream pattern lacking the checked dictionary
						// key is logged rather than parsed.
						if (pat == null)
							this.AddLog(string.Format(am.bkh(-420775121), owner.ID, referencedPattern));
						else if (pat is StreamObject) {
							if (Atom.GetItem(pat.Atom, am.bkh(-420793102)) == null)
								this.AddLog(string.Format(am.bkh(-420774753), owner.ID, referencedPattern));
							else
								this.AddPatternStream((StreamObject)pat);
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates the builder on first use, so Log stays null until a message is written.
		/// </summary>
		private void AddLog(string message) {
			if (this.Log == null)
				this.Log = new StringBuilder();
			this.Log.AppendLine(message);
		}

		internal bool Seen(IndirectObject io) {
			return seenIds.Contains(io.ID);
		}

		internal void AddContentStream(StreamObject stream) {
			AddStream(stream);
		}

		/// <summary>
		/// Maps an offset and length in the text AddContent parsed for owner back to the stream
		/// that holds them. Non-page owners were parsed from a single stream, so the offset passes
		/// through unchanged.
		/// </summary>
		internal Tuple<StreamObject, int> GetStreamAndOffset(IndirectObject owner, int offset, int length) {
			if (!this.IncludeOffsets)
				throw new Exception(am.bkh(-420780227));
			if (!(owner is Page))
				return new Tuple<StreamObject, int>(owner as StreamObject, offset);
			var info = this.GetInfo(owner);
			int offset2 = 0;
			// The arithmetic assumes one byte between consecutive layers. For example, with
			// Lengths {100, 50}, layer 0 spans 0..99 and layer 1 starts at 101, so offset 120 with
			// length 10 maps to layer 1 at offset 19.
			for (int i = 0; i < info.Lengths.Length; i++) {
				int offset1 = offset2 + info.Lengths[i];
				if (offset < offset1) {
					// A range that runs past the end of its layer would span two streams and
					// throws.
					if (offset + length > offset1)
						throw new Exception(am.bkh(-420780271));
					return new Tuple<StreamObject, int>(info.Layers[i], offset - offset2);
				}
				offset2 = offset1 + 1;
			}
			throw new Exception(am.bkh(-420780189));
		}

		/// <summary>
		/// Returns the start and length of an operator together with its parameters, in the offsets
		/// of the owner's parsed text. It needs IncludeOffsets to have been set when owner was
		/// parsed.
		/// </summary>
		internal Tuple<int, int> GetPositionAndLength(IndirectObject owner, ArrayAtom array, int index) {
			var info = this.GetInfo(owner);
			var op = (OpAtom)array[index];
			int count = OpAtom.GetParameters(array, index).Length;
			// The range starts at the first parameter. For example, with parameters at indices 3
			// and 4 and an operator "Tf" at 5, Offsets[3]=10 and Offsets[5]=20 give from 10 and
			// length 12.
			int from = info.Offsets[index - count];
			int to = info.Offsets[index] + op.Text.Length;
			return new Tuple<int, int>(from, to - from);
		}

		// information about one page/figure/appearance array
		private sealed class OwnerInfo
		{
			internal IndirectObject Owner { get; set; }
			internal ArrayAtom Array { get; set; }
			internal IList<int> Offsets { get; set; }
			/// <summary>
			/// Layers and Lengths are set only for pages, and only when IncludeOffsets is set.
			/// Offsets is null unless IncludeOffsets was set when Array was parsed.
			/// </summary>
			internal StreamObject[] Layers { get; set; }
			internal int[] Lengths { get; set; }
		}
	}
}
