/*
 * Represents one node of a string-keyed tree stored as a PDF dictionary, exposing Kids (child
 * nodes), Names (a flat key/value array) and Limits (a string array) as typed views that are built
 * on first access and cached. Validate walks the node, recursing into each non-null kid, checking
 * that Names has an even length with string keys at even positions and T values at odd ones, and
 * checking that Limits has exactly two entries. NamesFactory picks how each Names slot is wrapped
 * by position parity. KidsFactory hands the node's ElementFactory to every child, so values deeper
 * in the tree are built the same way as at the root. Each validation step sets ValidationContext
 * on the element it touches and clears it again in a finally block.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements {
	public class NameTreeNodeElement<T> : TreeNodeElement where T : Element, new() {
		/// <summary>
		/// New nodes default to indirect, and the Default creation option leaves it that way.
		/// </summary>
		public NameTreeNodeElement() {
			this.Indirect = true;
		}
		public NameTreeNodeElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
			if (!this.Assign(atom, host))
				throw new ArgumentException();
		}
		public NameTreeNodeElement(Objects.IndirectObject obj) : this() {
			if (!this.Assign(obj))
				throw new ArgumentException();
		}
		public NameTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// The base class's answer wins; otherwise Kids, Names and Limits map to PDF 1.0 and any
		/// other entry to None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;

			if (entry == Names.Kids || entry == Names.Names || entry == Names.Limits)
				return PDFVersion.PDF10;

			return PDFVersion.None;
		}

		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish is called even when Start
				// declines the node.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				this.ValidationContext = validation;
				int count;

				Element item;
				validation.Start(Names.Kids);
				ArrayElement<NameTreeNodeElement<T>> kids = this.EntryKids;
				if (kids != null) {
					try {
						kids.ValidationContext = validation;
						for (int n = 0, nn = kids.Count; n < nn; ++n) {
							NameTreeNodeElement<T> kid = kids[n];
							if (kid != null)
								kid.Validate(validation);
						}
					} finally {
						kids.ValidationContext = null;
					}
				}

				validation.Start(Names.Names);
				ArrayElement<Element> names = this.EntryNames;
				if (names != null) {
					try {
						names.ValidationContext = validation;
						count = names.Count;
						// An odd count leaves the last key without a value, e.g. 5 items are
						// reported against 6.
						if (count % 2 == 1)
							validation.ReportIncorrectNumberOfEntries(count, count + 1);
						for (int i = 0; i < count; ++i) {
							item = names[i];
							if (item != null) {
								// Even positions are keys: each is marked as seen and must hold a
								// string atom, otherwise an item type error is reported.
								if (i % 2 == 0) {
									validation.Start(i);
									validation.Seen(item.Ref);
									if (item.StringAtom == null)
										validation.ReportIncorrectItemType(typeof(Atoms.NameAtom).Name, item.Atom.GetType().Name, item.Atom);
								}
								// Odd positions are values: those already wrapped as T are
								// validated in turn, and anything else is reported with T as the
								// expected type.
								if (i % 2 == 1) {
									if (item is T)
										item.Validate(validation);
									else {
										validation.Start(i);
										validation.ReportIncorrectItemType(typeof(T).Name, item.GetType().Name, item.Atom);
									}
								}
							}
						}
					} finally {
						names.ValidationContext = null;
					}
				}

				validation.Start(Names.Limits);
				IList<string> limits = this.EntryLimits;
				if (limits != null) {
					try {
						// The getter above has just filled mEntryLimits, so the context is set on
						// that backing array.
						this.mEntryLimits.ValidationContext = validation;
						int ncount = limits.Count;
						// Limits must be a pair, so a single string or three strings are reported
						// against 2.
						if (ncount != 2)
							validation.ReportIncorrectNumberOfEntries(2, ncount);
						for (int n = 0; n < ncount; ++n) {
							string limit = limits[n];
						}
					} finally {
						this.mEntryLimits.ValidationContext = null;
					}
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public ArrayElement<NameTreeNodeElement<T>> EntryKids {
			get {
				// Built once from the Kids entry, with KidsFactory wrapping each item, and then
				// reused until mEntryKids is reset.
				if (this.mEntryKids == null)
					this.mEntryKids = this.GetArrayElement<NameTreeNodeElement<T>>(Names.Kids, false, false, false, KidsFactory);
				return this.mEntryKids;
			}
			// Whatever SetArrayElement returns becomes the new cached array.
			set { this.mEntryKids = this.SetArrayElement<NameTreeNodeElement<T>>(Names.Kids, false, false, false, KidsFactory, value); }
		}
		/// <summary>
		/// Resolves the atom through the host first, then wraps it as a child node, returning null
		/// when Assign rejects it.
		/// </summary>
		private Element KidsFactory(Atoms.Atom atom, Objects.IndirectObject host, object tag) {
			host.Resolve(atom);
			NameTreeNodeElement<T> element = new NameTreeNodeElement<T>();
			if (element.Assign(atom, host)) {
				// Without this, values in child nodes would fall back to the type-based choice in
				// NamesFactory instead of the caller's factory.
				element.ElementFactory = ElementFactory; // pass on factory
				return element;
			}
			return null;
		}

		public ArrayElement<Element> EntryNames {
			get {
				if (this.mEntryNames == null)
					this.mEntryNames = this.GetArrayElement<Element>(Names.Names, false, false, false, NamesFactory);
				return this.mEntryNames;
			}
			set { this.mEntryNames = this.SetArrayElement<Element>(Names.Names, false, false, false, NamesFactory, value); }
		}
		/// <summary>
		/// The tag is cast to int and used as the item's position: even positions are wrapped as
		/// plain keys. Values go first to a custom ElementFactory, then to a type-specific factory
		/// for known T, and otherwise to a new T.
		/// </summary>
		private Element NamesFactory(Atoms.Atom atom, Objects.IndirectObject host, object tag) {
			if ((int)tag % 2 == 0)
				return new Element(atom, host);
			// use the factory for building name tree nodes if provided
			if (this.ElementFactory != null)
				return this.ElementFactory(atom, host, tag);
			// in certain situations we can do better than the default fallback
			if (typeof(T) == typeof(FileSpecificationElement))
				return ElementFactories.FileSpecificationFactory(atom, host, tag);
			if (typeof(T) == typeof(RenditionElement))
				return ElementFactories.AutodetectFactory(atom, host, tag);
			if (typeof(T) == typeof(WebCaptureContentSetElement))
				return ElementFactories.AutodetectFactory(atom, host, tag);
			// When T is the plain Element type, the autodetecting factory is used instead of a
			// bare Element.
			if (typeof(T) == typeof(Element))
				return ElementFactories.AutodetectFactory(atom, host, tag);
            // specified item type or default choice
            T element = new T();
			// A null return means the atom could not be assigned to T.
			return element.Assign(atom, host) ? element : null;
		}

		/// <summary>
		/// Read as an atomic array of strings and cached; the setter receives the current cache
		/// along with the new value.
		/// </summary>
		public IList<string> EntryLimits {
			get {
				if (this.mEntryLimits == null)
					this.mEntryLimits = this.GetAtomicArrayElement<string>(Names.Limits, false, Atoms.AtomicTypes.Strings);
				return this.mEntryLimits;
			}
			set { this.mEntryLimits = this.SetAtomicArrayElement<string>(Names.Limits, Atoms.AtomicTypes.Strings, this.mEntryLimits, value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ArrayElement<NameTreeNodeElement<T>> mEntryKids;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ArrayElement<Element> mEntryNames;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private AtomicArrayElement<string> mEntryLimits;
	}
}
