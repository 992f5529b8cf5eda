using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations {

	/// <summary>Object to extract content stream arrays from one or more pages and related objects.</summary>
	[Category("Component")]
	[Description("Object to extract content stream arrays from one or more pages and related objects.")]
	public sealed class ContentStreamOperation {
		private ContentStreamOperation() { }

		/// <summary>Create a new <see cref="ContentStreamOperation"/> object.</summary>
		/// <param name="doc">The document on which the operation will act.</param>
		[Category("Settings")]
		[Description("Contents constructor.")]
		public ContentStreamOperation(Doc doc) {
			if (doc == null) { throw PDFException.Transcode(new ArgumentNullException(am.bkh(-420764200)), true); }
			this.setDoc(doc);
			this.ExternalizeImages = false;
			this.Preflight = true;
			this.IncludeAnnotations = true;
			this.UpdateAnnotationAppearances = true;
			this.IncludeFormXObjects = true;
			this.IncludePatterns = true;
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private Doc mDoc;

		/// <summary>Get the <see cref="Doc"/> associated with this operation</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Doc Doc { get { return this.mDoc; } }
		private void setDoc(Doc doc) { this.mDoc = doc; }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private bool mExternalizeImages;

		/// <summary>Externalize embedded images</summary>
		public bool ExternalizeImages { get { return this.mExternalizeImages; } set { this.mExternalizeImages = value;} }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private bool mPreflight;

		/// <summary>Perform document preflighting and apply any special processing required</summary>
		public bool Preflight { get { return this.mPreflight; } set { this.mPreflight = value;} }


		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private bool mIncludeAnnotations;

		/// <summary>Add Annotation content streams to the common content.</summary>
		/// <seealso cref="UpdateAnnotationAppearances"/>
		public bool IncludeAnnotations { get { return this.mIncludeAnnotations; } set { this.mIncludeAnnotations = value;} }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private bool mUpdateAnnotationAppearances;

		/// <summary>Get or set whether missing annotation appearances should be generated before they are extracted.</summary>
		/// <seealso cref="IncludeAnnotations"/>
		public bool UpdateAnnotationAppearances { get { return this.mUpdateAnnotationAppearances; } set { this.mUpdateAnnotationAppearances = value;} }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private bool mIncludeFormXObjects;

		/// <summary>Include form XObject content streams to the common content.</summary>
		public bool IncludeFormXObjects { get { return this.mIncludeFormXObjects; } set { this.mIncludeFormXObjects = value;} }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private bool mIncludePatterns;

		/// <summary>Include pattern content streams to the common content.</summary>
		public bool IncludePatterns { get { return this.mIncludePatterns; } set { this.mIncludePatterns = value;} }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private bool mIncludeOffsets;

		/// <summary>Get or set whether the extracted content should include a array of stream boundary offsets.</summary>
		/// <seealso cref="GetPositionAndLength"/>
		public bool IncludeOffsets { get { return this.mIncludeOffsets; } set { this.mIncludeOffsets = value;} }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private Dictionary<IndirectObject, ArrayAtom> mArrayAtoms = new Dictionary<IndirectObject, ArrayAtom>();

		/// <summary>Get the Array contents collected by this operation.</summary>
		/// <seealso cref="ContentStreamOperation.GetPositionAndLength"/>
		public IDictionary<IndirectObject, ArrayAtom> ArrayAtoms { get { return this.mArrayAtoms; } }

		/// <summary>
		/// The owner is dropped from the collected arrays, from the per-owner sequences and from
		/// the one-entry cache together, so no stale sequence can be handed back later.
		/// </summary>
		internal void RemoveOwner(IndirectObject owner) {
			this.ArrayAtoms.Remove(owner);
			this.mSequences.Remove(owner);
			if (this.mLastSequence != null && this.mLastSequence.Owner == owner) { this.mLastSequence = null; }
		}

		internal class Sequence {
			public Sequence() { }
			[NonSerialized] private IndirectObject mOwner;

			/// <summary>Owner for this instance of Sequence</summary>
			public IndirectObject Owner { get { return this.mOwner; } set { this.mOwner = value;} }

			[NonSerialized] private ArrayAtom mArray;

			/// <summary>Array corresponding to the Owner.</summary>
			public ArrayAtom Array { get { return this.mArray; } set { this.mArray = value;} }

			[NonSerialized] private IList<int> mOffsets;

			/// <summary>Array of offsets corresponding to the Owner.</summary>
			public IList<int> Offsets { get { return this.mOffsets; } set { this.mOffsets = value;} }

			[NonSerialized] private StreamObject[] mLayers;

			/// <summary>Content streams corresponding to the array.</summary>
			public StreamObject[] Layers { get { return this.mLayers; } set { this.mLayers = value;} }

			[NonSerialized] private int[] mLengths;

			/// <summary>Lengths of the content streams corresponding to the array.</summary>
			public int[] Lengths { get { return this.mLengths; } set { this.mLengths = value;} }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private bool mPreflightDone;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private Sequence mLastSequence;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private Dictionary<IndirectObject, Sequence> mSequences = new Dictionary<IndirectObject, Sequence>();
		/// <summary>
		/// The most recently used sequence is cached in mLastSequence so repeated lookups for the same owner
		/// skip the dictionary. Any removal of an owner must also clear that cache, which
		/// RemoveOwner does.
		/// </summary>
		private Sequence getOwnerSequence(IndirectObject owner) {
			if (this.mLastSequence != null && this.mLastSequence.Owner == owner) { return this.mLastSequence; }
			Sequence r = null;
			this.mSequences.TryGetValue(owner, out r);
			if (r == null) { r = new Sequence(); r.Owner = owner; this.mSequences[owner] = r; }
			this.mLastSequence = r;
			return r;
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private HashSet<int> mSeen = new HashSet<int>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private Dictionary<Annotation, List<StreamObject>> mAnnotationAPs = new Dictionary<Annotation, List<StreamObject>>();

		/// <summary>Get a dictionary of annotation stream objects by associated annotation</summary>
		public IDictionary<Annotation, List<StreamObject>> AnnotationAPs { get { return this.mAnnotationAPs; } }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private string[] mAppearanceTypes = new string[] { am.bkh(-420743424), am.bkh(-420750981), am.bkh(-420743909) };
		internal string[] AppearanceTypes { get { return this.mAppearanceTypes; } set { this.mAppearanceTypes = value; } }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private StringBuilder mLog;

		/// <summary>Get or set the log of problems encountered by the operation.</summary>
		public StringBuilder Log { get { return this.mLog; }set { this.mLog = value;} }

		/// <summary>Collect the content streams of all pages of the current document.</summary>
		public void AddPages() { int pageCount = this.Doc.PageCount; if (pageCount > 0) { this.AddPages(1, pageCount); } }

		/// <summary>Collect the contents stream of the identified page of the current document.</summary>
		/// <param name="pageNumber">The page number at which to start, with 1 being the first page.</param>
		public void AddPages(int pageNumber) {
			if (pageNumber < 1 || pageNumber > this.Doc.PageCount) { throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkh(-420751194), pageNumber, am.bkh(-420751209)), true); }
			this.AddPages(pageNumber, pageNumber);
		}

		/// <summary>Collect the contents of the identified page of the current document using the supplied layers.</summary>
		/// <param name="pageNumber">The page number at which to start, with 1 being the first page.</param>
		/// <param name="layers">An array of layers that should be collected.</param>
		public void AddPages(int pageNumber, StreamObject[] layers) {
			if (pageNumber < 1 || pageNumber > this.Doc.PageCount) { throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkh(-420751194), pageNumber, am.bkh(-420751209)), true); }
			this.addPages(pageNumber, pageNumber, layers);
		}

		/// <summary>Collect the contents the contents of each page from the starting to the ending page of the current document.</summary>
		/// <param name="startPageNumber">The start page number at which to start, with 1 being the first page.</param>
		/// <param name="endPageNumber">The end page number at which to stop, with 1 being the first page.</param>
		public void AddPages(int startPageNumber, int endPageNumber) {
			int pageCount = this.Doc.PageCount;
			if (startPageNumber < 1 || startPageNumber > pageCount) { throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkh(-420751156), startPageNumber, am.bkh(-420751209)), true); }
			if (endPageNumber < startPageNumber || endPageNumber > pageCount) { throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkh(-420751306), endPageNumber, am.bkh(-420751334)), true); }
			this.addPages(startPageNumber, endPageNumber, null);
		}


		/// <summary>Check to see if an <see cref="IndirectObject"/> has already been seen by this <see cref="ContentStreamOperation"/></summary>
		/// <param name="io">Object to check against all previously checked objects.</param>
		public bool Seen(IndirectObject io) { return this.mSeen.Contains(io.ID); }

		/// <summary>Process any content stream</summary>
		/// <param name="stream">Stream to be examined.</param>
		public void AddContentStream(StreamObject stream) { this.addContentStream(stream); }

		/// <summary>Get the <see cref="StreamObject"/> and its offset from the owner passed.</summary>
		/// <param name="owner">The owner for which the content should be obtained.</param>
		/// <param name="offset">The offset within the combined content stream for the <see cref="ContentStreamOperation"/>'s owner property.</param>
		/// <param name="length">The length from the passed offset of content that will be extracted.</param>
		/// <returns>The underlying <see cref="StreamObject"/> and its offset from the Page.</returns>
		public Tuple<StreamObject, int> GetStreamAndOffset(IndirectObject owner, int offset, int length) {
			// Offsets exist only when they were recorded during collection; without them no
			// mapping is possible.
			if (!this.IncludeOffsets) { throw new Exception(am.bkh(-420780227)); }
			// Only pages combine several layers; any other owner is itself one stream, so the
			// offset needs no translation.
			if (!(owner is Page)) { return new Tuple<StreamObject, int>(owner as StreamObject, offset); }
			Sequence ownerSequence = this.getOwnerSequence(owner);
			// Each layer occupies Lengths[i] bytes followed by one separator byte, so the next
			// layer begins at ep + 1. With lengths 10 and 20, offsets 0-9 map to layer 0, offset
			// 10 falls in the gap, and offsets 11-30 map to layer 1 at offset - 11.
			int cp = 0;
			for (int i = 0; i < ownerSequence.Lengths.Length; i ++) {
				int ep = cp + ownerSequence.Lengths[i];
				if (offset < ep) {
					// A range that starts in one layer but runs past its end cannot be mapped to a
					// single stream, so it is rejected rather than clipped.
					if (offset + length > ep) { throw new Exception(am.bkh(-420780271)); }
					return new Tuple<StreamObject, int>(ownerSequence.Layers[i], offset - cp);
				}
				cp = ep + 1;
			}
			throw new Exception(am.bkh(-420780189));
		}

		/// <summary>Get the position and length of the array specified.</summary>
		/// <param name="owner">The owner for which the position and length should be obtained.</param>
		/// <param name="array">The array for which the position and length should be obtained.</param>
		/// <param name="index">The index within the array for which the position and length should be obtained.</param>
		/// <returns>The position and length within the content stream.</returns>
		public Tuple<int, int> GetPositionAndLength(IndirectObject owner, ArrayAtom array, int index) {
			Sequence ownerSequence = this.getOwnerSequence(owner);
			OpAtom op = (OpAtom)array[index];
			// The range starts at the first operand of the operator, not at the operator itself,
			// and ends after the operator text. For an operator at index 5 with two operands,
			// start is Offsets[3] and finish is Offsets[5] plus the operator length. Offsets must
			// have been recorded for this owner, or the lookup fails on a null list.
			int start = ownerSequence.Offsets[index - OpAtom.GetParameters(array, index).Length], finish = ownerSequence.Offsets[index] + op.Text.Length;
			return new Tuple<int, int>(start, finish - start);
		}

		private void addPages(int startPageNumber, int endPageNumber, StreamObject[] layers) {
			// Preflight runs at most once per operation, on the first page collection that asks
			// for it, however many times pages are added.
			if (this.Preflight && !this.mPreflightDone) { this.mPreflightDone = true; PageContentUtilities.DoPreflight(this.Doc); }
			for (int pageNumber = startPageNumber; pageNumber <= endPageNumber; pageNumber ++) {
				this.Doc.PageNumber = pageNumber;
				addPage((Page)this.Doc.ObjectSoup[this.Doc.Page], layers);
			}
		}

		private void addPage(Page page, StreamObject[] layers) {
			// Page, annotation and stream IDs all share one seen-set, so each object is collected
			// once even when several pages or forms refer to it, and reference cycles among forms
			// end.
			if (page == null || this.mSeen.Contains(page.ID)) { return; }
			this.mSeen.Add(page.ID);
			// Images are de-inlined before the content is parsed so that the collected arrays
			// reflect the de-inlined content.
			if (this.ExternalizeImages && PageContentUtilities.PageNeedsDeInline(page, this.IncludeAnnotations, this.mDeInlineChecked)) { page.DeInline(true); }
			try {
				// Caller-supplied layers take precedence; otherwise the page's own layers are
				// used.
				if (layers == null) { layers = page.GetLayers(); }
				this.addContent(page, null, layers);
				// Layer lengths are kept only with offsets, since they are needed only to map
				// combined offsets back to individual layers.
				if (this.IncludeOffsets) { Sequence pageSequence = this.getOwnerSequence(page); pageSequence.Layers = layers; pageSequence.Lengths = page.GetContentDataLengths(layers); }
			} catch (Exception ex) {
				// A failing page is logged instead of thrown, so the remaining pages and this
				// page's annotations are still collected.
				this.logMessage(string.Format(am.bkh(-420775385), page.ID, ex.Message));
			}
			if (!this.IncludeAnnotations) { return; }
			foreach (Annotation annotation in page.GetAnnotations()) { this.addAnnotation(annotation); }
		}

		private void addAnnotation(Annotation annotation) {
			if (annotation == null || this.mSeen.Contains(annotation.ID)) { return; }
			this.mSeen.Add(annotation.ID);
			List<StreamObject> s = new List<StreamObject>();
			// The entry is registered before appearance lookup, so an annotation with no
			// appearance still appears with an empty list.
			this.mAnnotationAPs[annotation] = s;
			Atom ap = annotation.Resolve(Atom.GetItem(annotation.Atom, am.bkh(-420760789)));
			// Appearances are generated only when missing and when enabled, then the appearance
			// entry is read again.
			if (ap == null && this.UpdateAnnotationAppearances) { annotation.UpdateAppearance(); ap = annotation.Resolve(Atom.GetItem(annotation.Atom, am.bkh(-420760789))); }
			if (ap == null) { return; }
			foreach (string key in this.AppearanceTypes) {
				Atom key_av = Atom.GetItem(ap, key);
				// Each appearance entry may be a single stream or a dictionary of state streams;
				// both shapes are handled, and non-stream states are logged and skipped.
				StreamObject apStreamObject = annotation.ResolveObj(key_av) as StreamObject;
				if (apStreamObject != null) {
					this.addFormStreamObject(apStreamObject);
					s.Add(apStreamObject);
				} else {
					DictAtom appearanceDict = annotation.Resolve(key_av) as DictAtom;
					if (appearanceDict != null) {
						foreach (KeyValuePair<string, Atom> kv in appearanceDict) {
							apStreamObject = annotation.ResolveObj(kv.Value) as StreamObject;
							if (apStreamObject == null) {
								this.logMessage(string.Format(am.bkh(-420775315), annotation.ID, kv.Key));
								continue;
							}
							this.addFormStreamObject(apStreamObject);
							s.Add(apStreamObject);
						}
					}
				}
			}
		}

		private void addFormStreamObject(StreamObject stream) { this.addContentStream(stream); }
		private void addPatternStreamObject(StreamObject stream) { this.addContentStream(stream); }
		private void addContentStream(StreamObject stream) {
			// Null streams and streams already seen are ignored, which also stops recursion
			// through self-referencing forms or patterns.
			if (stream == null || this.mSeen.Contains(stream.ID)) { return; }
			this.mSeen.Add(stream.ID);
			this.addContent(stream, stream, null);
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)][NonSerialized] private HashSet<int> mDeInlineChecked = new HashSet<int>();
		private void addContent(IndirectObject owner, StreamObject contentStream, StreamObject[] contentLayers) {
			IList<int> offsets = null;
			ArrayAtom content;
			try {
				// Parsing errors are logged and the owner is skipped, leaving no array or sequence
				// entry for it.
				content = contentStream != null ? (this.IncludeOffsets ? ArrayAtom.FromContentLayer(contentStream, out offsets) : ArrayAtom.FromContentLayer(contentStream)) : (this.IncludeOffsets ? ArrayAtom.FromContentLayers(contentLayers, out offsets) : ArrayAtom.FromContentLayers(contentLayers));
			} catch (Exception ex) {
				this.logMessage(ex.Message);
				return;
			}
			Sequence ownerSequence = this.getOwnerSequence(owner);
			// The array and its offsets are stored before nested forms and patterns are visited,
			// so the owner's entry exists even if nested processing logs problems.
			mArrayAtoms[owner] = content; ownerSequence.Array = content; ownerSequence.Offsets = offsets;
			if (this.IncludeFormXObjects) {
				// Names are gathered into a set so that a resource used many times is resolved and
				// visited only once.
				HashSet<string> f = new HashSet<string>();
				IList<Tuple<string, int>> lFinds = OpAtom.Find(content, new string[] { am.bkh(-420770980) });
				for (int i = 0; i < lFinds.Count; i++) {
					Atom[] lParams = OpAtom.GetParameters(content, lFinds[i].Item2);
					if (lParams == null) {
						this.logMessage(string.Format(am.bkh(-420774921), owner.ID, lFinds[i].Item2));
					} else {
						f.Add(((NameAtom)lParams[0]).Text);
					}
				}
				if (f.Count > 0) {
					Dictionary<string, Atom> lFormXObjects = new Dictionary<string, Atom>();
					owner.GetResourcesByType(owner.ID, am.bkh(-420770560), false, false, false, true, new HashSet<int>(), null, lFormXObjects);
					foreach (string name in f) {
						Atom lForm = null;
						lFormXObjects.TryGetValue(name, out lForm);
						IndirectObject lFormObject = owner.ResolveObj(lForm);
						// Names that are missing from the resources or do not resolve to a stream
						// are logged; streams that are not forms are passed over silently.
						if (lFormObject == null || !(lFormObject is StreamObject)) {
							this.logMessage(string.Format(am.bkh(-420775121), owner.ID, name));
						} else if (lFormObject is FormXObject) {
							this.addFormStreamObject((StreamObject)lFormObject);
						}
					}
				}
			}
			if (this.IncludePatterns) {
				HashSet<string> p = new HashSet<string>();
				IList<Tuple<string, int>> lFinds = OpAtom.Find(content, new string[] { am.bkh(-420770721), am.bkh(-420770731) });
				for (int i = 0; i < lFinds.Count; i++) {
					// The operand just before the operator is taken as the pattern name. A number
					// there means a plain colour with no pattern, so it is neither logged nor
					// added; anything else that is not a name is logged.
					Atom lPatternAtom = lFinds[i].Item2 > 0 ? content[lFinds[i].Item2 - 1] : null;
					if (!(lPatternAtom is NumAtom)) {
						if (!(lPatternAtom is NameAtom)) {
							this.logMessage(string.Format(am.bkh(-420775070), owner.ID, lFinds[i].Item2));
						} else {
							p.Add(((NameAtom)lPatternAtom).Text);
						}
					}
				}
				if (p.Count > 0) {
					Dictionary<string, Atom> lPatterns = new Dictionary<string, Atom>();
					owner.GetResourcesByType(owner.ID, am.bkh(-420758900), false, false, false, true, new HashSet<int>(), null, lPatterns);
					foreach (string name in p) {
						Atom lPattern = null;
						lPatterns.TryGetValue(name, out lPattern);
						IndirectObject lPatternObject = owner.ResolveObj(lPattern);
						if (lPatternObject == null) {
							this.logMessage(string.Format(am.bkh(-420775121), owner.ID, name));
						} else if (lPatternObject is StreamObject) {
							// A pattern stream lacking the checked entry is logged and not parsed.
							if (Atom.GetItem(lPatternObject.Atom, am.bkh(-420793102)) == null) {
								this.logMessage(string.Format(am.bkh(-420774753), owner.ID, name));
							} else {
								this.addPatternStreamObject((StreamObject)lPatternObject);
							}
						}
					}
				}
			}
			// The callback fires only after the owner and everything it references have been
			// collected.
			if (this.OnAdded != null) { this.OnAdded(owner); }
		}

		/// <summary>
		/// The log is created lazily, so it stays null until a problem is first recorded.
		/// </summary>
		private void logMessage(string message) { if (this.Log == null) { this.Log = new StringBuilder(); } this.Log.AppendLine(message); }
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Action<IndirectObject> OnAdded;
	}
}
