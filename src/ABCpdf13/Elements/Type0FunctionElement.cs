/*
 * Wraps a sampled function that must be stored as a stream: Create makes a fresh StreamObject, and
 * Assign rejects any object that is not a stream. Entries are exposed as typed properties, and the
 * size, encode and decode arrays are cached in protected fields until ClearCache. GetEntryVersion
 * asks the base class, then the stream element, and only then this class's own keys. Validate
 * first validates the stream, then checks that the function type is 0, that every size is at least
 * 1, that bits per sample is present and that the order, when given, lies from 1 to 3.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Delegates;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Operations;
namespace WebAlvetor.ABCpdf13.Elements {
public class Type0FunctionElement: FunctionElement {

		// *************************************************************************
		// Constructors
		// *************************************************************************

		public Type0FunctionElement () {
			// New functions default to indirect, and the relation constructor can override this
			// through its options.
			Indirect = true;
		}

		public Type0FunctionElement (Atom atom, IndirectObject host): this () {
			if (!Assign (atom,host)) throw new ArgumentException (am.bkh(-420744256));
		}

		public Type0FunctionElement (IndirectObject obj): this () {
			if (!Assign (obj))       throw new ArgumentException (am.bkh(-420744436));
		}

		public Type0FunctionElement (Element relation, CreationOptions options = CreationOptions.Default): this () {
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			Create (relation.Host);
		}

		protected override void Create (IndirectObject host) {
			// Only the host's Soup is used: the new stream object is created there and assigned to
			// this element.
			Assign (new StreamObject (host.Soup));
		}

		public override bool Assign (Atom atom, IndirectObject host) {
			// Because of the short-circuit, a base failure returns false at once, and a non-stream
			// object also returns false, which makes the constructors throw ArgumentException.
			return base.Assign (atom, host) && Object is StreamObject;
		}

		// *************************************************************************
		// Clone
		// *************************************************************************

		public override object Clone () {
			return Element.Clone <Type0FunctionElement> (this, Indirect);
		}

		// *************************************************************************
		// Get Required Entries
		// *************************************************************************

		internal override void GetRequiredEntries (List <string> entries) {
			base.GetRequiredEntries (entries);
			// These are the keys Validate checks for EntryFunctionType, EntrySize and
			// EntryBitsPerSample; the order, encode and decode keys are optional.
			entries.AddRange (new string [] {am.bkh(-420793201),am.bkh(-420745463),am.bkh(-420787638)});
		}

		public override PDFVersion GetEntryVersion (string entry) {
			PDFVersion rc = base.GetEntryVersion (entry);
			if (rc != PDFVersion.PDFNone) return rc;

			// Keys that belong to the stream itself are answered by the stream element before this
			// class's own list is checked.
			StreamElement stream = StreamElement;
			if (stream != null) {
				rc = stream.GetEntryVersion (entry);
				if (rc != PDFVersion.PDFNone) return rc;
			}

			if (entry == am.bkh(-420793201)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420745463)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420787638)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420796486)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420787266)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420795135)) rc = PDFVersion.PDF10;
			return rc;
		}

		// *************************************************************************
		// Validate
		// *************************************************************************

		public override void Validate (Validation validation) {
			try {
				if (!validation.Start (this)) return;
				base.Validate (validation);
				ValidationContext = validation;
				StreamElement baseStreamElement = StreamElement;
				// The stream is validated before any function entry, and a null stream element is
				// reported as missing.
				if (baseStreamElement != null) baseStreamElement.Validate (validation);
				if (baseStreamElement == null) validation.ReportMissingRequiredEntry ();

				validation.Start (am.bkh(-420793201)); {
					int? entryFunctionType = EntryFunctionType;
					if (!entryFunctionType.HasValue) validation.ReportMissingRequiredEntry ();
					// A present value other than 0 is reported as text; for example, 2 is reported
					// as "2".
					if (entryFunctionType.HasValue && entryFunctionType.GetValueOrDefault() != 0) validation.ReportIncorrectEntryValue (entryFunctionType.ToString());
				}

				validation.Start (am.bkh(-420745463)); {
					IList <int> entrySize = EntrySize;
					if (entrySize == null) validation.ReportMissingRequiredEntry ();
					if (entrySize != null) {
						int n = entrySize.Count;
						try {
							mEntrySize.ValidationContext = ValidationContext;
							for (int ii = 0; ii < n; ii ++) {
								int v = entrySize [ii];
								// Each size must be at least 1; for example, [4, 0] reports "0"
								// once and accepts the 4.
								if (v < 1) validation.ReportIncorrectEntryValue (v.ToString());
							}
						}
						finally {
							mEntrySize.ValidationContext = null;
						}
					}
				}

				validation.Start (am.bkh(-420787638)); if (!EntryBitsPerSample.HasValue) validation.ReportMissingRequiredEntry ();

				validation.Start (am.bkh(-420796486)); {
					int? entryOrder = EntryOrder;
					// These are lifted int? comparisons, so an absent order makes both tests false
					// and passes. For example, 2 passes, while 0 and 4 are each reported once.
					if (entryOrder < 1) validation.ReportIncorrectEntryValue (entryOrder.ToString());
					if (entryOrder > 3) validation.ReportIncorrectEntryValue (entryOrder.ToString());
				}

				validation.Start (am.bkh(-420787266)); {
					IList <double> entryEncode = EntryEncode;
					if (entryEncode != null) {
						int n = entryEncode.Count;
						try {
							// The encode array shares this element's context while its items are
							// read, and the finally block clears it even on an exception.
							mEntryEncode.ValidationContext = ValidationContext;
							for (int ii = 0; ii < n; ii ++) {
								double v = entryEncode [ii];
							}
						}
						finally {
							mEntryEncode.ValidationContext = null;
						}
					}
				}

				validation.Start (am.bkh(-420795135)); {
					IList <double> entryDecode = EntryDecode;
					if (entryDecode != null) {
						int n = entryDecode.Count;
						try {
							mEntryDecode.ValidationContext = ValidationContext;
							for (int ii = 0; ii < n; ii ++) {
								double v = entryDecode [ii];
							}
						}
						finally {
							mEntryDecode.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception x) {
				validation.ReportException (this, x);
			}
			finally {
				ValidationContext = null;
				validation.Finish (this);
			}
		}

		// *************************************************************************
		// Entries: Base
		// *************************************************************************

		public StreamElement StreamElement {
			get {
				// This value is not cached, so each read calls GetStreamElement again; Validate
				// and GetEntryVersion each read it once per call.
				return GetStreamElement ();
			}
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected AtomicArrayElement <int>	mEntrySize;
		public IList <int> EntrySize {
			get {
				// Cached in mEntrySize, which Validate dereferences right after reading EntrySize.
				if (mEntrySize == null) mEntrySize = GetAtomicArrayElement <int>(am.bkh(-420745463), false, AtomicTypes.Numbers);
				return mEntrySize;
			}
			set {
				mEntrySize = SetAtomicArrayElement <int>(am.bkh(-420745463), AtomicTypes.Numbers, mEntrySize, value);
			}
		}

		public int? EntryBitsPerSample {
			get {
				return GetNum (am.bkh(-420787638));
			}
			set {
				SetNum (am.bkh(-420787638), value);
			}
		}

		public int? EntryOrder {
			get {
				return GetNum (am.bkh(-420796486));
			}
			set {
				SetNum (am.bkh(-420796486), value);
			}
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected AtomicArrayElement <double>	mEntryEncode;
		public IList <double> EntryEncode {
			get {
				if (mEntryEncode == null) mEntryEncode = GetAtomicArrayElement <double>(am.bkh(-420787266), false, AtomicTypes.Numbers);
				return mEntryEncode;
			}
			set {
				mEntryEncode = SetAtomicArrayElement <double>(am.bkh(-420787266), AtomicTypes.Numbers, mEntryEncode, value);
			}
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected AtomicArrayElement <double>	mEntryDecode;
		public IList <double> EntryDecode {
			get {
				if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement <double>(am.bkh(-420795135), false, AtomicTypes.Numbers);
				return mEntryDecode;
			}
			set {
				mEntryDecode = SetAtomicArrayElement <double>(am.bkh(-420795135), AtomicTypes.Numbers, mEntryDecode, value);
			}
		}

		// *************************************************************************
		// ClearCache
		// *************************************************************************

		public override void ClearCache () {
			base.ClearCache ();
			// The cached arrays are reset so the next read refetches them; StreamElement is never
			// cached, so there is nothing to clear for it.
			mEntrySize = null;
			mEntryEncode = null;
			mEntryDecode = null;
		}
} // Type0FunctionElement class
} // Namespace
