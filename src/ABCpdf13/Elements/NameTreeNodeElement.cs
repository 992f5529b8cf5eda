/*
 * Models one node of a tree whose entries are looked up by string key. Each node can hold three
 * things: an array of child nodes of the same type, a flat array that alternates keys and values
 * of type T, and an array of string limits. Each of the three arrays is fetched once through the
 * Element base and cached in a field, and item factories turn raw atoms into typed elements.
 * Validate walks the children, the key/value pairs and the limits, reporting problems to the
 * Validation it is given. NameTree wraps a root node in the generic tree keyed by string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// T must be an Element with a parameterless constructor, because CreateNamesItem can fall back
	/// to creating a new T and assigning it to the value atom.
	/// </summary>
	public class NameTreeNodeElement<T> : TreeNodeElement where T : Element, new()
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayElement<NameTreeNodeElement<T>> mEntryKids;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayElement<Element> mEntryNames;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<string> mEntryLimits;

		/// <summary>
		/// New nodes default to indirect, and the relation constructor keeps that unless
		/// CreationOptions.Direct is passed.
		/// </summary>
		public NameTreeNodeElement()
		{
			Indirect = true;
		}

		public NameTreeNodeElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			// If Assign rejects the atom, construction fails with ArgumentException instead of
			// producing a node bound to nothing.
			if (!Assign(atom, host)) throw new System.ArgumentException("atom");
		}

		public NameTreeNodeElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("obj");
		}

		public NameTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The node is created in the same host as relation, so the two can refer to each
			// other.
			Create(relation.Host);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version the base class reports takes priority, and the three entries here are only
			// consulted when the base returns None.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
				if (entry == cq.from(K.a6)) return PDFVersion.PDF10;
				else if (entry == cq.from(K.fa)) return PDFVersion.PDF10;
				else if (entry == cq.from(K.ay)) return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still runs the finally below, so every Start(this) is matched by
				// Finish(this) and ValidationContext is cleared.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				ArrayElement<NameTreeNodeElement<T>> entryKids;
				Element item;
				ArrayElement<Element> entryNames;
				int c;

				validation.Start(cq.from(K.a6));
				entryKids = EntryKids;
				if (entryKids != null)
				{
					try
					{
						// The context is attached only for this loop, and the finally detaches it
						// even if a child throws.
						entryKids.ValidationContext = validation;
						for (int i = 0, ii = entryKids.Count; i < ii; i++)
						{
							var item0 = entryKids[i];
							// Null child slots, such as items CreateKidsItem could not assign, are
							// skipped without a report.
							if (item0 == null) continue;
							item0.Validate(validation);
						}
					}
					finally
					{
						entryKids.ValidationContext = null;
					}
				}

				validation.Start(cq.from(K.fa));
				entryNames = EntryNames;
				if (entryNames != null)
				{
					try
					{
						entryNames.ValidationContext = validation;
						c = entryNames.Count;
						// Keys and values come in pairs, so an odd count means the last key has no
						// value. For example, a count of 5 is reported together with 6.
						if ((c & 1) == 1) validation.ReportIncorrectNumberOfEntries(c, c + 1);
						for (int i = 0; i < c; i++)
						{
							item = entryNames[i];
							if (item == null) continue;
							// Even positions hold keys. Each key is marked seen through its Ref
							// and is reported if it does not carry a string atom.
							if (i % 2 == 0)
							{
								validation.Start(i);
								validation.Seen(item.Ref);
								if (item.StringAtom == null) validation.ReportIncorrectItemType(typeof(WebAlvetor.ABCpdf13.Atoms.NameAtom).Name, item.Atom.GetType().Name, item.Atom);
							}
							if (i % 2 == 1)
							{
								// Odd positions hold values, which are validated as T. Anything
								// else is reported with T's type name against the actual type.
								if (item is T) item.Validate(validation);
								else
								{
									validation.Start(i);
									validation.ReportIncorrectItemType(typeof(T).Name, item.GetType().Name, item.Atom);
								}
							}
						}
					}
					finally
					{
						entryNames.ValidationContext = null;
					}
				}

				validation.Start(cq.from(K.ay));
				// The pattern test skips a missing limits array. When it matches, the getter has
				// just cached mEntryLimits, so the field used below is not null.
				if (EntryLimits is IList<string> entryLimits)
				{
					try
					{
						mEntryLimits.ValidationContext = validation;
						c = entryLimits.Count;
						// Exactly two limits are expected, and any other count is reported along
						// with 2.
						if (c != 2) validation.ReportIncorrectNumberOfEntries(2, c);
						for (int i = 0; i < c; i++)
						{
							_ = entryLimits[i];
						}
					}
					finally
					{
						mEntryLimits.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception stops checking of this node and becomes a report instead of
				// escaping to the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// type=Array, item=NameTreeNodeElement`1, smart=true
		public ArrayElement<NameTreeNodeElement<T>> EntryKids
		{
			// The array is read once and cached in mEntryKids, and the setter replaces the cache
			// with whatever SetArrayElement returns.
			get { return mEntryKids ??= GetArrayElement<NameTreeNodeElement<T>>(cq.from(K.a6), false, false, false, CreateKidsItem); }
			set { mEntryKids = SetArrayElement<NameTreeNodeElement<T>>(cq.from(K.a6), false, false, false, CreateKidsItem, value); }
		}

		private Element CreateKidsItem(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host, object data)
		{
			// The atom is passed to host.Resolve before Assign. If Assign fails, the item becomes
			// null, which Validate skips.
			host.Resolve(atom);
			var elem = new NameTreeNodeElement<T>();
			if (!elem.Assign(atom, host)) return null;
			// Children inherit this node's ElementFactory, so values throughout the subtree are
			// built the same way.
			elem.ElementFactory = ElementFactory;
			return elem;
		}

		// type=Array, item=Element, smart=true
		public ArrayElement<Element> EntryNames
		{
			get { return mEntryNames ??= GetArrayElement<Element>(cq.from(K.fa), false, false, false, CreateNamesItem); }
			set { mEntryNames = SetArrayElement<Element>(cq.from(K.fa), false, false, false, CreateNamesItem, value); }
		}

		private Element CreateNamesItem(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host, object data)
		{
			// data is treated as the item's position in the array. An even position is a key and
			// stays a plain Element, while for example position 3 is a value and goes through the
			// factory choice below.
			if ((int)data % 2 == 0) return new Element(atom, host);
			if (ElementFactory != null) return ElementFactory(atom, host, data);
			// Without a custom factory, a few known value types use the shared factories, and any
			// other T is created directly.
			if (typeof(T) == typeof(FileSpecificationElement)) return ElementFactories.FileSpecificationFactory(atom, host, data);
			else if (typeof(T) == typeof(RenditionElement)) return ElementFactories.AutodetectFactory(atom, host, data);
			else if (typeof(T) == typeof(WebCaptureContentSetElement)) return ElementFactories.AutodetectFactory(atom, host, data);
			else if (typeof(T) == typeof(Element)) return ElementFactories.AutodetectFactory(atom, host, data);
			// The cast to T makes both branches one type. A failed Assign yields null.
			var elem = new T(); return elem.Assign(atom, host) ? elem : (T)null;
		}

		// type=AtomicArray, itemtype=string
		public IList<string> EntryLimits
		{
			// The items are read as strings, and the setter also receives the cached mEntryLimits.
			get { return mEntryLimits ??= GetAtomicArrayElement<string>(cq.from(K.ay), false, AtomicTypes.Strings); }
			set { mEntryLimits = SetAtomicArrayElement<string>(cq.from(K.ay), AtomicTypes.Strings, mEntryLimits, value); }
		}
	}

	public class NameTree<T> : NameOrNumberTree<string, T> where T : Element, new()
	{
		/// <summary>
		/// Only Root is set here, so all lookup behaviour comes from NameOrNumberTree.
		/// </summary>
		public NameTree(NameTreeNodeElement<T> root)
		{
			Root = root;
		}
	}
}
