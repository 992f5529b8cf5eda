/*
 * Collects parsed content-stream arrays for pages, their annotation appearance streams, and the
 * form XObjects and pattern streams those contents reference, keyed by the owning object. AddPages
 * runs an optional one-time preflight, then AddPage parses each page's layers through AddContent
 * and walks its annotations. AddContent scans the parsed array for form and pattern operators,
 * resolves their names through the owner's resources, and recurses through
 * AddContentStreamInternal. A shared set of object IDs keeps each page, annotation or stream from
 * being processed twice, which also stops reference cycles. Per-owner Sequence records keep the
 * array and, with IncludeOffsets, the offsets and layer lengths that GetStreamAndOffset and
 * GetPositionAndLength use to map positions back to source bytes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf13.Helpers;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations
{
	[Category("Component")]
	[Description("Object to extract content stream arrays from one or more pages and related objects.")]
	public sealed class ContentStreamOperation
	{
		/// <summary>
		/// Keeps the class from being built without a Doc, which the public constructor requires.
		/// </summary>
		ContentStreamOperation() { } // should not be visible
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool _preflightDone;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		Sequence _cachedSequence;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		HashSet<int> _seen = new HashSet<int>();
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		HashSet<int> _deInlineSeen = new HashSet<int>();
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		Doc _doc;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool _externalizeImages;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool _preflight;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool _includeAnnotations;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool _updateAnnotationAppearances;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool _includeFormXObjects;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool _includePatterns;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool _includeOffsets;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal Action<IndirectObject> OnAdded;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		StringBuilder _log;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		Dictionary<IndirectObject, ArrayAtom> _arrayAtoms = new Dictionary<IndirectObject, ArrayAtom>();
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		Dictionary<IndirectObject, Sequence> _sequences = new Dictionary<IndirectObject, Sequence>();
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		Dictionary<Annotation, List<StreamObject>> _annotationAPs = new Dictionary<Annotation, List<StreamObject>>();
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		string[] _appearanceTypes = new string[] {ResourceNames.n, ResourceNames.r, ResourceNames.d};


		[Category("Settings")]
		[Description("Contents constructor.")]
		public ContentStreamOperation(Doc doc) {
			if (doc == null) throw PDFException.Transcode(new ArgumentNullException("doc"), false);
			SetDoc(doc);
			// IncludeOffsets is left false, so GetStreamAndOffset throws until it is switched on.
			ExternalizeImages = false;
			Preflight = true;
			IncludeAnnotations = true;
			UpdateAnnotationAppearances = true;
			IncludeFormXObjects = true;
			IncludePatterns = true;
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal Doc Doc { get { return _doc; } }

		private void SetDoc(Doc doc) { _doc = doc; }

		public bool ExternalizeImages { get { return _externalizeImages; } set { _externalizeImages = value; } }

		public bool Preflight { get { return _preflight; } set { _preflight = value; } }

		public bool IncludeAnnotations { get { return _includeAnnotations; } set { _includeAnnotations = value; } }

		public bool UpdateAnnotationAppearances { get { return _updateAnnotationAppearances; } set { _updateAnnotationAppearances = value; } }

		public bool IncludeFormXObjects { get { return _includeFormXObjects; } set { _includeFormXObjects = value; } }

		public bool IncludePatterns { get { return _includePatterns; } set { _includePatterns = value; } }

		public bool IncludeOffsets { get { return _includeOffsets; } set { _includeOffsets = value; } }

		public IDictionary<IndirectObject, ArrayAtom> ArrayAtoms { get { return _arrayAtoms; } }

		/// <summary>
		/// Drops the owner's array and Sequence and clears the cache if it points at that owner.
		/// The ID stays in the seen set, so adding the same object again is skipped.
		/// </summary>
		internal void RemoveOwner(IndirectObject owner) {
			ArrayAtoms.Remove(owner);
			_sequences.Remove(owner);
			if (_cachedSequence != null && _cachedSequence.Owner == owner) _cachedSequence = null;
		}

		/// <summary>
		/// Never returns null: an unknown owner gets a new empty Sequence, which is stored and
		/// cached.
		/// </summary>
		private Sequence GetSequence(IndirectObject owner) {
			if (_cachedSequence != null && _cachedSequence.Owner == owner) return _cachedSequence;
			Sequence result = null;
			_sequences.TryGetValue(owner, out result);
			if (result == null) {
				result = new Sequence();
				result.Owner = owner;
				_sequences[owner] = result;
			}
			_cachedSequence = result;
			return result;
		}

		public IDictionary<Annotation, List<StreamObject>> AnnotationAPs { get { return _annotationAPs; } }

		internal string[] AppearanceTypes { get { return _appearanceTypes; } set { _appearanceTypes = value; } }

		public StringBuilder Log { get { return _log; } set { _log = value; } }

		/// <summary>
		/// With no pages nothing is added.
		/// </summary>
		public void AddPages() {
			int count = Doc.PageCount;
			if (0 < count) AddPages(1, count);
		}

		public void AddPages(int pageNumber) {
			// Page numbers are 1-based and must not exceed PageCount.
			if ((pageNumber < 1) || (pageNumber > Doc.PageCount)) throw PDFException.Transcode(new ArgumentOutOfRangeException("pageNumber", pageNumber, string.Empty), false);
			AddPages(pageNumber, pageNumber);
		}

		public void AddPages(int pageNumber, StreamObject[] layers) {
			if ((pageNumber < 1) || (pageNumber > Doc.PageCount)) throw PDFException.Transcode(new ArgumentOutOfRangeException("pageNumber", pageNumber, string.Empty), false);
			AddPages(pageNumber, pageNumber, layers);
		}

		/// <summary>
		/// The range is inclusive, so 3 to 3 adds just page 3.
		/// </summary>
		public void AddPages(int startPageNumber, int endPageNumber) {
			int count = Doc.PageCount;
			if ((startPageNumber < 1) || (startPageNumber > count)) throw PDFException.Transcode(new ArgumentOutOfRangeException("startPageNumber", startPageNumber, string.Empty), false);
			if ((endPageNumber < startPageNumber) || (endPageNumber > count)) throw PDFException.Transcode(new ArgumentOutOfRangeException("endPageNumber", endPageNumber, "The end page number must be greater than or equal to the start page number but not greater than the total number of pages in the document."), false);
			AddPages(startPageNumber, endPageNumber, null);
		}

		/// <summary>
		/// True also for objects whose content failed to parse, because IDs are recorded before
		/// parsing.
		/// </summary>
		public bool Seen(IndirectObject io) {
			return _seen.Contains(io.ID);
		}

		public void AddContentStream(StreamObject stream) {
			AddContentStreamInternal(stream);
		}

		/// <summary>
		/// Maps an offset in a page's concatenated content to its layer and local offset, assuming
		/// one extra byte between layers. With Lengths {100, 50}, layer 0 covers 0–99 and
		/// lastAdjust becomes 101. Offset 120 with length 10 then gives adjust 151 and returns
		/// layer 1 at 19. The page must have been added with IncludeOffsets set, so that Layers and
		/// Lengths are filled.
		/// </summary>
		internal Tuple<StreamObject, int> GetStreamAndOffset(IndirectObject owner, int offset, int length) {
			if (!IncludeOffsets) throw new Exception("ContentStreamOperation is not configured with IncludeOffsets = true.");
			// For a non-page owner the offset is already local to that stream.
			if (!(owner is Page)) return new Tuple<StreamObject, int>(owner as StreamObject, offset);
			Sequence pageInfo = GetSequence(owner);
			int lastAdjust = 0;
			for (int a = 0; a < pageInfo.Lengths.Length; a++) {
				int adjust = lastAdjust + (int) pageInfo.Lengths[a];
				if (offset < adjust) {
					if (offset + length > adjust) throw new Exception("Indicated data does not lie in a single layer.");
					return new Tuple<StreamObject, int>(pageInfo.Layers[a], (int) (offset - lastAdjust));
				} else lastAdjust = adjust + 1;
			}
			throw new Exception("Indicated data does not intercept layers.");
		}

		/// <summary>
		/// Finds the byte span of an operator together with its operands, which precede it in the
		/// array. For [10 20 m] at index 2, count is 2, so the start is Offsets[0]. If Offsets are
		/// {0, 3, 6}, the end is 6 plus the length of "m", giving (0, 7).
		/// </summary>
		public Tuple<int, int> GetPositionAndLength(IndirectObject owner, ArrayAtom array, int index) {
			Sequence pageInfo = GetSequence(owner);
			OpAtom op = (OpAtom) array[index];
			int count = OpAtom.GetParameters(array, index).Length;
			int startOffset = pageInfo.Offsets[index - count];
			int endOffset = pageInfo.Offsets[index] + op.Text.Length;
			return new Tuple<int, int>(startOffset, endOffset - startOffset);
		}

		/// <summary>
		/// Layers, when given, is used for every page in the range; the public overload supplies it
		/// only for a single page.
		/// </summary>
		private void AddPages(int startPageNumber, int endPageNumber, StreamObject[] Layers) {
			// Preflight runs at most once per instance, however many AddPages calls follow.
			if (Preflight && !_preflightDone) {
				_preflightDone = true;
				PageContentUtilities.DoPreflight(Doc);
			}
			for (int i = startPageNumber; i <= endPageNumber; ++i) {
				// Moves the document's current page, which is left at endPageNumber afterwards.
				this.Doc.PageNumber = i;
				var page = (Page) this.Doc.ObjectSoup[this.Doc.Page];
				AddPage(page, Layers);
			}
		}

		void AddPage(Page page, StreamObject[] layers) {
			if (page == null) return;
			// Marked as seen before any work, so a failure below still stops later retries.
			if (_seen.Contains(page.ID)) return;
			_seen.Add(page.ID);
			if (ExternalizeImages) {
				if (PageContentUtilities.PageNeedsDeInline(page, IncludeAnnotations, _deInlineSeen)) page.DeInline(true);
			}
			try {
				// Caller-supplied layers replace the page's own list.
				if (layers == null) layers = page.GetLayers();
				AddContent(page, null, layers);
				// Runs after AddContent even if parsing was reported as failed, because AddContent
				// catches its own parse errors.
				if (IncludeOffsets) {
					Sequence pageInfo = GetSequence(page);
					pageInfo.Layers = layers;
					pageInfo.Lengths = page.GetContentDataLengths(layers);
				}
			} catch (Exception e) {
				// Errors here are logged rather than thrown, and annotations are still processed.
				Report(string.Format("Could not get Contents stream data for page {0}: {1}", page.ID, e.Message));
			}
			if (!IncludeAnnotations) return;
			foreach (Annotation annot in page.GetAnnotations()) AddAnnotation(annot);
		}

		void AddAnnotation(Annotation annot) {
			if (annot == null) return;
			if (_seen.Contains(annot.ID)) return;
			_seen.Add(annot.ID);
			List<StreamObject> aps = new List<StreamObject>();
			_annotationAPs[annot] = aps;
			// If there is no AP entry and regeneration is allowed, the appearance is rebuilt and
			// looked up once more.
			Atom ap = annot.Resolve(Atom.GetItem(annot.Atom, ResourceNames.AP));
			if (ap == null && UpdateAnnotationAppearances) {
				annot.UpdateAppearance();
				ap = annot.Resolve(Atom.GetItem(annot.Atom, ResourceNames.AP));
			}
			if (ap == null) return;
			foreach (string type in AppearanceTypes) {
				StreamObject stream;
				// Each appearance entry is either one stream or a dictionary of state names to
				// streams; both shapes are handled.
				Atom apRefs = Atom.GetItem(ap, type);
				stream = annot.ResolveObj(apRefs) as StreamObject;
				if (stream != null) {
					AddFormXObjectReferences(stream);
					aps.Add(stream);
					continue;
				}
				DictAtom dictOfRefs = annot.Resolve(apRefs) as DictAtom;
				if (dictOfRefs != null) {
					foreach (var item in dictOfRefs) {
						stream = annot.ResolveObj(item.Value) as StreamObject;
						if (stream == null) {
							// A missing state stream is logged and the other states are still
							// collected.
							Report(string.Format("Could not find stream for annotation {0}, appearance stream {1}", annot.ID, item.Key));
						} else {
							AddFormXObjectReferences(stream);
							aps.Add(stream);
						}
					}
				}
			}
		}

		/// <summary>
		/// Goes through the same seen check, so a form used by several owners is parsed once.
		/// </summary>
		private void AddFormXObjectReferences(StreamObject xobject) {
			AddContentStreamInternal(xobject);
		}

		void AddContent(IndirectObject owner, StreamObject layer, StreamObject[] layers) {
			Dictionary<string, Atom> namedItems;
			int i;
			IList<int> offsets = null;

			ArrayAtom array;
			try {
				// A single layer is parsed on its own; otherwise the page's layers are parsed as
				// one array. Offsets stay null unless IncludeOffsets is set.
				array = layer != null ? IncludeOffsets ? ArrayAtom.FromContentLayer(layer, out offsets) : ArrayAtom.FromContentLayer(layer) : IncludeOffsets ? ArrayAtom.FromContentLayers(layers, out offsets) : ArrayAtom.FromContentLayers(layers);
			} catch (Exception ex) {
				Report(ex.Message);
				return;
			}
			Sequence sequence = GetSequence(owner);
			_arrayAtoms[owner] = array;
			sequence.Array = array;
			sequence.Offsets = offsets;
			if (IncludeFormXObjects) {
				// Names are gathered in a set, so a form drawn many times is resolved only once.
				var formRefNames = new HashSet<string>();
				var xobjectOpItems = OpAtom.Find(array, ParserState.OperatorNamesFormFromArray);
				for (i = 0; i < xobjectOpItems.Count; i++) {
					var parameters = OpAtom.GetParameters(array, xobjectOpItems[i].Item2);
					if (parameters == null) {
						Report(string.Format("Cannot get parameters for xobject[{1}] on page {0}.", owner.ID, xobjectOpItems[i].Item2));
						continue;
					}
					formRefNames.Add(((NameAtom) parameters[0]).Text);
				}
				if (formRefNames.Count > 0) {
					namedItems = new Dictionary<string, Atom>();
					// Fills namedItems with the owner's XObject resources by name. A name that is
					// missing leaves refToForm null and is reported below.
					owner.GetResourcesByType(owner.ID, ResourceNames.XObject, false, false, false, true, new HashSet<int>(), null, namedItems);
					foreach (string name in formRefNames) {
						Atom refToForm;
						namedItems.TryGetValue(name, out refToForm);
						var io = owner.ResolveObj(refToForm);
						// Only form XObjects are followed, so image XObjects are passed over
						// without a report.
						if (io == null || !(io is StreamObject)) Report(string.Format("Cannot find resource {1} for object {0}", owner.ID, name));
						else if (io is FormXObject) AddFormXObjectReferences((StreamObject)io); // Excludes images.
					}
				}
			}
			if (IncludePatterns) {
				var patternRefNames = new HashSet<string>();
				var patternOpItems = OpAtom.Find(array, ParserState.OperatorNamesPatternFromArray);
				for (i = 0; i < patternOpItems.Count; i++) {
					// The operand just before the operator is checked: a number is skipped without
					// a report, and anything other than a name is logged.
					Atom previousAtom = 0 < patternOpItems[i].Item2 ? array[patternOpItems[i].Item2 - 1] : null;
					if (previousAtom is NumAtom) continue;
					else if (!(previousAtom is NameAtom)) {
						Report(string.Format("Cannot get parameters for pattern[{1}] on page {0}.", owner.ID, patternOpItems[i].Item2));
						continue;
					}
					patternRefNames.Add(((NameAtom)previousAtom).Text);
				}
				if (patternRefNames.Count > 0) {
					namedItems = new Dictionary<string, Atom>();
					// Pattern names are looked up in the resources fetched under
					// the Pattern resource type.
					owner.GetResourcesByType(owner.ID, "Pattern", false, false, false, true, new HashSet<int>(), null, namedItems);
					// Only stream objects with a PatternType entry are recursed into; other
					// resolved objects are passed over.
					foreach (string name in patternRefNames) {
						Atom refToForm;
						namedItems.TryGetValue(name, out refToForm);
						var io = owner.ResolveObj(refToForm);
						if (io == null) Report(string.Format("Cannot find resource {1} for object {0}", owner.ID, name));
						else if (io is StreamObject) {
							if (Atom.GetItem(io.Atom, ResourceNames.PatternType) == null) Report(string.Format("Cannot find pattern type for pattern {1} in object {0}", owner.ID, name));
							else AddContentStreamInternal((StreamObject)io);
						}
					}
				}
			}
			if (OnAdded != null) OnAdded(owner);
		}

		/// <summary>
		/// The ID is recorded before parsing, so a stream that reaches itself through its resources
		/// ends the recursion.
		/// </summary>
		private void AddContentStreamInternal(StreamObject stream) {
			if (stream == null) return;
			if (_seen.Contains(stream.ID)) return;
			_seen.Add(stream.ID);
			AddContent(stream, stream, null);
		}

		private void Report(string message) {
			// Log is created on the first report, so it stays null until something goes wrong.
			if (Log == null) Log = new StringBuilder();
			Log.AppendLine(message);
		}

		/// <summary>
		/// Per-owner record of the parsed array and its offsets; Layers and Lengths are filled only
		/// for pages added with IncludeOffsets.
		/// </summary>
		internal class Sequence {
			IndirectObject _owner;
			ArrayAtom _array;
			IList<int> _offsets;
			StreamObject[] _layers;
			int[] _lengths;

			public IndirectObject Owner {
				get { return _owner; }
				set { _owner = value; }
			}
			public ArrayAtom Array {
				get { return _array; }
				set { _array = value; }
			}
			public IList<int> Offsets {
				get { return _offsets; }
				set { _offsets = value; }
			}
			public StreamObject[] Layers {
				get { return _layers; }
				set { _layers = value; }
			}
			public int[] Lengths {
				get { return _lengths; }
				set { _lengths = value; }
			}
		}
	}
}
