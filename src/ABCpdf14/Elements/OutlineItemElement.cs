using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{

/// <summary>
/// <para>Represents a PDF <b>outline</b> node.</para>
/// </summary>
	public class OutlineItemElement : Element
	{
		#region Private Declarations
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryParent = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryPrev = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryNext = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryFirst = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryLast = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDest = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntrySE = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC = null;
		#endregion

		#region Constructors
        /// <summary>
        /// <para>Initializes a new instance of the <see cref="OutlineItemElement">OutlineItemElement</see> class. This instance represents an independently targetable indirect object in the PDF file.</para>
        /// </summary>
		public OutlineItemElement()
			: base()
		{
			Indirect = true; // default to indirect
		}

		/// <summary>
		/// <para>Initializes a new instance of the <see cref="OutlineItemElement">OutlineItemElement</see> class. The instance represents an existing element, described by the passed atom.</para>
		/// </summary>
		/// <param name="atom">The atom the instance represents.</param>
		/// <param name="host">The host PDF file.</param>
		/// <exception cref="ArgumentException">If the atom is not eligible for this class then an <see cref="ArgumentException">ArgumentException</see> is thrown.</exception>
		public OutlineItemElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Incorrect atom type");
		}

		/// <summary>
		/// <para>Initializes a new instance of the <see cref="OutlineItemElement">OutlineItemElement</see> class. The instance represents an existing element, described by indirect object.</para>
		/// </summary>
		/// <param name="obj">The indirect object the instance represents.</param>
		/// <exception cref="ArgumentException">If the object is not eligible for this class then an <see cref="ArgumentException">ArgumentException</see> is thrown.</exception>
		public OutlineItemElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException("Incorrect object type");
		}

		/// <summary>
		/// <para>Initializes a new instance of the <see cref="OutlineItemElement">OutlineItemElement</see> class. This instance represents a new element.</para>
		/// </summary>
		/// <param name="relation">A related element. The new element will be created in this element's host.</param>
		/// <param name="options">Specify direct or indirect creation for this element.</param>
		public OutlineItemElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true; // to prevent the running of ModifyHost
			if (options == CreationOptions.Direct) Indirect = false; // to prevent the running of ModifyHost
			Create(relation.Host);
		}
		#endregion

		/// <summary>
		/// Accepts only atoms whose value is a dictionary, so every entry accessor below can index
		/// DictAtom without checking its type. The base assignment runs first, which is why Atom is
		/// already set when the test is made.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Provides an identical recursive copy of the element.</summary>
		public override object Clone() { return Element.Clone<OutlineItemElement>(this, Indirect); }

		/// <summary>
		/// Adds this type's keys to whatever the base reports. Prev, Next, First, Last and Count
		/// are listed here although Validate treats them as optional and reports only a missing
		/// Title.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { Constants.dictKeyTitle, Constants.dictKeyParent, Constants.dictKeyPrev, Constants.dictKeyNext, Constants.dictKeyFirst, Constants.dictKeyLast, Constants.dictKeyCount });
		}
		/// <summary>
		/// The base table wins when it knows the key. Only keys it returns Unknown for reach the
		/// switch, so a key the base also maps cannot be overridden here.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown) return v;
			switch (entry)
			{
				case Constants.dictKeyTitle: return PDFVersion.PDF10;
				case Constants.dictKeyParent: return PDFVersion.PDF10;
				case Constants.dictKeyPrev: return PDFVersion.PDF10;
				case Constants.dictKeyNext: return PDFVersion.PDF10;
				case Constants.dictKeyFirst: return PDFVersion.PDF10;
				case Constants.dictKeyLast: return PDFVersion.PDF10;
				case Constants.dictKeyCount: return PDFVersion.PDF10;
				case Constants.dictKeyDest: return PDFVersion.PDF10;
				case Constants.dictKeyA: return PDFVersion.PDF11;
				case Constants.dictKeySE: return PDFVersion.PDF13;
				case Constants.dictKeyC: return PDFVersion.PDF14;
				case Constants.dictKeyF: return PDFVersion.PDF14;
				default:  return PDFVersion.Unknown;
			}
		}
		/// <summary>
		/// Each entry is opened with validation.Start before it is read, so any report or exception
		/// is charged to that key. Links to neighbouring items and children are validated
		/// recursively, and repeat visits rely on validation.Start(this) returning false.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the base validation so that the indirect-object checks below report
				// against this validation. The finally block clears it again, even when an
				// exception is caught.
				ValidationContext = validation;

				#region Title (required)
				validation.Start(Constants.dictKeyTitle);
				if (this.EntryTitle == null) validation.ReportMissingRequiredEntry();
				#endregion
				#region EntryParent (required)
				validation.Start(Constants.dictKeyParent);
				Element entryParent = this.EntryParent;
				if (entryParent != null) entryParent.Validate(validation);
				#endregion
				#region EntryPrev (optional)
				validation.Start(Constants.dictKeyPrev);
				OutlineItemElement entryPrev = this.EntryPrev;
				if (entryPrev != null)
				{
					#region check for indirect
					// Prev, Next, First and Last must be indirect references. A direct dictionary
					// here has no Ref and is reported.
					if (entryPrev.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					#endregion
					entryPrev.Validate(validation);
				}
				#endregion
				#region EntryNext (optional)
				validation.Start(Constants.dictKeyNext);
				OutlineItemElement entryNext = this.EntryNext;
				if (entryNext != null)
				{
					#region check for indirect
					if (entryNext.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					#endregion
					entryNext.Validate(validation);
				}
				#endregion
				#region EntryFirst (optional)
				validation.Start(Constants.dictKeyFirst);
				OutlineItemElement entryFirst = this.EntryFirst;
				if (entryFirst != null)
				{
					#region check for indirect
					if (entryFirst.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					#endregion
					entryFirst.Validate(validation);
				}
				#endregion
				#region EntryLast (optional)
				validation.Start(Constants.dictKeyLast);
				OutlineItemElement entryLast = this.EntryLast;
				if (entryLast != null)
				{
					#region check for indirect
					if (entryLast.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					#endregion
					entryLast.Validate(validation);
				}
				#endregion
				#region EntryCount (required if descendants)
				validation.Start(Constants.dictKeyCount);
				// Reading the value is enough to exercise the getter under the current key. There
				// is no check that Count matches the number of open descendants.
				_ = this.EntryCount;
				#endregion
				#region EntryDest(optional)
				validation.Start(Constants.dictKeyDest);
				Element entryDest = this.EntryDest;
				// Named and string destinations are plain atoms. Reading their text only exercises
				// decoding, while a dictionary or array destination is validated in full below.
				if (entryDest != null && entryDest.Atom is NameAtom)
				{
					_ = ((NameAtom)entryDest.Atom).Text;
				}
				if (entryDest != null && entryDest.Atom is StringAtom)
				{
					_ = ((StringAtom)entryDest.Atom).Text;
				}
				#region validate required entries
				if (entryDest != null)
				{
					entryDest.Validate(validation);
				}
				#endregion
				#endregion
				#region EntryA(optional)
				validation.Start(Constants.dictKeyA);
				ActionElement entryA = this.EntryA;
				if (entryA != null)
				{
					entryA.Validate(validation);
				}
				#endregion
				#region EntrySE (optional)
				validation.Start(Constants.dictKeySE);
				Element entrySE = this.EntrySE;
				if (entrySE != null)
				{
					#region validate required entries
					if (entrySE != null)
					{
						#region check for indirect
						if (entrySE.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						#endregion
						entrySE.Validate(validation);
					}
					#endregion
				}
				#endregion
				#region EntryC (optional)
				validation.Start(Constants.dictKeyC);
                // Colour components must be three numbers in the range 0 to 1 inclusive. For
                // example, [1 0.5 0] passes, while [1.2 0 0] reports 1.2 and [1 0] reports a count
                // of 2.
                System.Collections.Generic.IList<double> entryC = this.EntryC;
				if (entryC != null)
				{
					int entryCCount = entryC.Count;
					if (entryCCount != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, entryCCount);
					}
					try
					{
						// The array element shares this validation while its items are read, and
						// the finally block detaches it again. The property getter above has just
						// filled mEntryC whenever entryC is non-null.
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; i < entryCCount; i++)
						{
							double val = entryC[i];
							if (val < 0 || val > 1)
							{
								validation.ReportIncorrectEntryValue(val.ToString());
							}
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
					}
				}
				#endregion
				#region EntryF (optional)
				validation.Start(Constants.dictKeyF);
				_ = this.EntryF;
				#endregion
			}
			catch (Exception ex)
			{
				// Any failure while reading entries is recorded against this element rather than
				// thrown, so one bad item does not stop validation of the rest of the document.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Dictionary Entries
/// <summary>
/// <para>Gets or sets the <c>Title</c> entry in the PDF dictionary.</para>
/// </summary>
		public string EntryTitle
		{
			get { return GetString(Constants.dictKeyTitle); }
			set { SetString(Constants.dictKeyTitle, value); }
		}
/// <summary>
/// <para>Gets or sets the <c>Parent</c> entry in the PDF dictionary.</para>
/// </summary>
		public Element EntryParent
		{
			// Cached after the first lookup. A null result is not cached, so a missing Parent is
			// looked up again on every read.
			get
			{
				if (mEntryParent == null)
				{
					Atom parentAtom = DictAtom[Constants.dictKeyParent];
					Atom resolvedParentAtom = Host.Resolve(parentAtom);
					// A parent dictionary that itself has no Parent is treated as the outline root
					// and wrapped as OutlineElement. Any other parent is wrapped as another item.
					if (resolvedParentAtom != null)
					{
						// in a chain of outlines with next/prev it is possible that
						// the top item had noPARENT entry (if it was an isolated next/prev chain)
						// in this case the parent entry needs to be an OutlineElement
						if (resolvedParentAtom is DictAtom && ((DictAtom)resolvedParentAtom)[Constants.dictKeyParent] == null)
						{
							mEntryParent = GetElement<OutlineElement>(Constants.dictKeyParent, true);
						}
						else
						{
							mEntryParent = GetElement<OutlineItemElement>(Constants.dictKeyParent, true);
						}
					}
				}
				return mEntryParent;
			}
			set
			{
				// The type test picks the wrapper and keeps the reference indirect. Passing null
				// removes the entry.
				if (value is OutlineElement)
				{
					mEntryParent = SetElement<OutlineElement>(Constants.dictKeyParent, true, value as OutlineElement);
				}
				else if (value is OutlineItemElement)
				{
					mEntryParent = SetElement<OutlineItemElement>(Constants.dictKeyParent, true, value as OutlineItemElement);
				}
				else if (value != null)
				{
					mEntryParent = SetElement<Element>(Constants.dictKeyParent, true, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryParent = SetElement<Element>(Constants.dictKeyParent, false, null, null);
				}
			}
		}
/// <summary>
/// <para>Gets or sets the <c>Prev</c> entry in the PDF dictionary.</para>
/// </summary>
		public OutlineItemElement EntryPrev
		{
			get
			{
				if (mEntryPrev == null)
				{
					mEntryPrev = GetElement<OutlineItemElement>(Constants.dictKeyPrev, true);
				}
				return mEntryPrev;
			}
			set
			{
				mEntryPrev = SetElement<OutlineItemElement>(Constants.dictKeyPrev, true, value);
			}
		}
/// <summary>
/// <para>Gets or sets the <c>Next</c> entry in the PDF dictionary.</para>
/// </summary>
		public OutlineItemElement EntryNext
		{
			get
			{
				if (mEntryNext == null)
				{
					mEntryNext = GetElement<OutlineItemElement>(Constants.dictKeyNext, true);
				}
				return mEntryNext;
			}
			set
			{
				mEntryNext = SetElement<OutlineItemElement>(Constants.dictKeyNext, true, value);
			}
		}
/// <summary>
/// <para>Gets or sets the <c>First</c> entry in the PDF dictionary.</para>
/// </summary>
		public OutlineItemElement EntryFirst
		{
			get
			{
				if (mEntryFirst == null)
				{
					mEntryFirst = GetElement<OutlineItemElement>(Constants.dictKeyFirst, true);
				}
				return mEntryFirst;
			}
			set
			{
				mEntryFirst = SetElement<OutlineItemElement>(Constants.dictKeyFirst, true, value);
			}
		}
/// <summary>
/// <para>Gets or sets the <c>Last</c> entry in the PDF dictionary.</para>
/// </summary>
		public OutlineItemElement EntryLast
		{
			get
			{
				if (mEntryLast == null)
				{
					mEntryLast = GetElement<OutlineItemElement>(Constants.dictKeyLast, true);
				}
				return mEntryLast;
			}
			set
			{
				mEntryLast = SetElement<OutlineItemElement>(Constants.dictKeyLast, true, value);
			}
		}
/// <summary>
/// <para>Gets or sets the <c>Count</c> entry in the PDF dictionary.</para>
/// </summary>
		public int? EntryCount
		{
			get { return GetNum(Constants.dictKeyCount); }
			set { SetNum(Constants.dictKeyCount, value); }
		}
/// <summary>
/// <para>Gets or sets the <c>Dest</c> entry in the PDF dictionary.</para>
/// </summary>
		public Element EntryDest
		{
			// A named or string destination is wrapped as a bare Element around the unresolved
			// atom, so an indirect reference is kept. Anything else goes through the
			// auto-detecting factory as a destination, written direct.
			get
			{
				if (mEntryDest == null)
				{
					Atom entryAtom = DictAtom[Constants.dictKeyDest];
					Atom resolvedDestAtom = Host.Resolve(entryAtom);
					if (resolvedDestAtom != null)
					{
						if (resolvedDestAtom is NameAtom)
						{
							mEntryDest = new Element(entryAtom, Host);
						}
						else if (resolvedDestAtom is StringAtom)
						{
							mEntryDest = new Element(entryAtom, Host);
						}
						else
						{
							mEntryDest = GetElement<DestinationElement>(Constants.dictKeyDest, false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryDest;
			}
			// Name and string values are tested before DestinationElement so that plain atoms keep
			// their form. In every branch the destination is stored direct.
			set
			{
				if (value != null && value.Atom is NameAtom)
				{
					mEntryDest = SetElement<Element>(Constants.dictKeyDest, false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null && value.Atom is StringAtom)
				{
					mEntryDest = SetElement<Element>(Constants.dictKeyDest, false, ElementFactories.AutodetectFactory, value);
				}
				else	if (value is DestinationElement)
				{
					mEntryDest = SetElement<DestinationElement>(Constants.dictKeyDest, false, ElementFactories.AutodetectFactory, value as DestinationElement);
				}
				else if (value != null)
				{
					mEntryDest = SetElement<Element>(Constants.dictKeyDest, false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryDest = SetElement<Element>(Constants.dictKeyDest, false, null, null);
				}
			}
		}
/// <summary>
/// <para>Gets or sets the <c>A</c> entry in the PDF dictionary.</para>
/// </summary>
		public ActionElement EntryA
		{
			get
			{
				if (mEntryA == null)
				{
					mEntryA = GetElement<ActionElement>(Constants.dictKeyA, false, ElementFactories.AutodetectFactory);
				}
				return mEntryA;
			}
			set
			{
				mEntryA = SetElement<ActionElement>(Constants.dictKeyA, false, ElementFactories.AutodetectFactory, value);
			}
		}
/// <summary>
/// <para>Gets or sets the <c>SE</c> entry in the PDF dictionary.</para>
/// </summary>
		public Element EntrySE
		{
			// A dictionary whose Type is the structure tree root name becomes
			// StructureTreeRootElement. Any other dictionary, including one with no Type, becomes
			// StructureElementElement.
			get
			{
				if (mEntrySE == null)
				{
					Atom entryAtom = DictAtom[Constants.dictKeySE];
					Atom resolvedElementAtom = Host.Resolve(entryAtom);
					if (resolvedElementAtom != null)
					{
						if ((resolvedElementAtom is DictAtom) && (((DictAtom)resolvedElementAtom)[Constants.dictKeyType] is NameAtom)
							 && ((NameAtom)((DictAtom)resolvedElementAtom)[Constants.dictKeyType]).Text == Constants.dictValueStructTreeRoot
						 )
						{
							mEntrySE = GetElement<StructureTreeRootElement>(Constants.dictKeySE, true);
						}
						else
						{
							mEntrySE = GetElement<StructureElementElement>(Constants.dictKeySE, true);
						}
					}
				}
				return mEntrySE;
			}
			set
			{
				if (value is StructureElementElement)
				{
					mEntrySE = SetElement<StructureElementElement>(Constants.dictKeySE, true, value as StructureElementElement);
				}
				else if (value is StructureTreeRootElement)
				{
					mEntrySE = SetElement<StructureTreeRootElement>(Constants.dictKeySE, true, value as StructureTreeRootElement);
				}
				else if (value != null)
				{
					mEntrySE = SetElement<Element>(Constants.dictKeySE, true, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntrySE = SetElement<Element>(Constants.dictKeySE, false, null, null);
				}
			}
		}
/// <summary>
/// <para>Gets or sets the <c>C</c> entry in the PDF dictionary.</para>
/// </summary>
		public System.Collections.Generic.IList<double> EntryC
		{
			get
			{
				// Numbers only. The cached array is what Validate attaches its validation context
				// to.
				if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(Constants.dictKeyC, false, AtomicTypes.Numbers);
				return mEntryC;
			}
			set
			{
				// The current cached array is passed in so it can be updated or replaced by the
				// new values.
				mEntryC = SetAtomicArrayElement<double>(Constants.dictKeyC, AtomicTypes.Numbers, mEntryC, value);
			}
		}
/// <summary>
/// <para>Gets or sets the <c>F</c> entry in the PDF dictionary.</para>
/// </summary>
		public int? EntryF
		{
			get { return GetNum(Constants.dictKeyF); }
			set { SetNum(Constants.dictKeyF, value); }
		}
		#endregion

		/// <summary>
		/// Drops every cached wrapper so the next read rebuilds it from the dictionary. Title,
		/// Count and F are not cached, so they have nothing to clear.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryParent = null;
			mEntryPrev = null;
			mEntryNext = null;
			mEntryFirst = null;
			mEntryLast = null;
			mEntryDest = null;
			mEntryA = null;
			mEntrySE = null;
			mEntryC = null;
		}
	}
}
