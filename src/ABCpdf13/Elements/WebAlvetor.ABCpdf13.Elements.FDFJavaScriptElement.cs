/*
 * Wraps a dictionary atom and exposes four entries as properties. Three of them hold text, either
 * as a string or as a text stream, and one holds an array of elements. Each getter caches its
 * wrapper on the first successful read, each setter replaces the cache with what the base Set
 * helper returns, and ClearCache resets all four. Validate visits the entries in a fixed order
 * under their own Start keys, and GetEntryVersion supplies a version for each key when the base
 * class has none.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Like the field element, Assign accepts only a DictAtom, so the constructors throw for any
	/// other atom.
	/// </summary>
	public class FDFJavaScriptElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryBefore;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryAfter;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryAfterPermsReady;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDoc;
		public FDFJavaScriptElement()
		{
		}
		public FDFJavaScriptElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public FDFJavaScriptElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		/// <summary>
		/// Default keeps the current Indirect setting. The new object is created in relation's
		/// host, so relation must be non-null.
		/// </summary>
		public FDFJavaScriptElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<FDFJavaScriptElement>(this, Indirect);
		}
		/// <summary>
		/// After the base check, four keys are matched by plain comparison. One maps to PDF16 and
		/// the other three to PDF10, while any other key, or null, returns default.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != default(PDFVersion))
			{
				return entryVersion;
			}
			if (entry == am.bkh(-420792338))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420792357))
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420792361))
			{
				entryVersion = PDFVersion.PDF16;
			}
			else if (entry == am.bkh(-420792519))
			{
				entryVersion = PDFVersion.PDF10;
			}
			return entryVersion;
		}
		/// <summary>
		/// The finally runs even when Start declines the element, so Finish always follows entry.
		/// Any exception is reported against this element and skips the entries not yet visited.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420792338));
				Element entryBefore = EntryBefore;
				if (entryBefore != null && entryBefore.Atom is StringAtom)
				{
					_ = ((StringAtom)entryBefore.Atom).Text;
				}
				if (entryBefore != null && entryBefore != null)
				{
					entryBefore.Validate(validation);
				}
				validation.Start(am.bkh(-420792357));
				Element entryAfter = EntryAfter;
				if (entryAfter != null && entryAfter.Atom is StringAtom)
				{
					_ = ((StringAtom)entryAfter.Atom).Text;
				}
				if (entryAfter != null && entryAfter != null)
				{
					entryAfter.Validate(validation);
				}
				validation.Start(am.bkh(-420792361));
				Element entryAfterPermsReady = EntryAfterPermsReady;
				if (entryAfterPermsReady != null && entryAfterPermsReady.Atom is StringAtom)
				{
					_ = ((StringAtom)entryAfterPermsReady.Atom).Text;
				}
				if (entryAfterPermsReady != null && entryAfterPermsReady != null)
				{
					entryAfterPermsReady.Validate(validation);
				}
				validation.Start(am.bkh(-420792519));
				// The context can be attached to mEntryDoc because reading EntryDoc filled that
				// field. The finally removes it even when an item throws.
				ArrayElement<Element> entryDoc = EntryDoc;
				if (entryDoc != null)
				{
					int count = entryDoc.Count;
					try
					{
						mEntryDoc.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							Element element = entryDoc[i];
							if (element != null)
							{
								element.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryDoc.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// A string value is wrapped over the atom as stored, and any other resolved value becomes
		/// a TextStreamElement. An absent key leaves the cache null, so later reads look again.
		/// </summary>
		public Element EntryBefore
		{
			get
			{
				if (mEntryBefore == null)
				{
					Atom atom = DictAtom[am.bkh(-420792338)];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null)
					{
						if (atom2 is StringAtom)
						{
							mEntryBefore = new Element(atom, Host);
						}
						else
						{
							mEntryBefore = GetElement<TextStreamElement>(am.bkh(-420792338), true, (Element.Factory)null);
						}
					}
				}
				return mEntryBefore;
			}
			// The string-atom test runs before the TextStreamElement test. A null value falls to
			// the last branch, which passes null to SetElement with the flag false.
			set
			{
				if (value != null && value.Atom is StringAtom)
				{
					mEntryBefore = SetElement<Element>(am.bkh(-420792338), false, new Element.Factory(ElementFactories.AutodetectFactory), value);
				}
				else if (value is TextStreamElement)
				{
					mEntryBefore = SetElement<TextStreamElement>(am.bkh(-420792338), true, (Element.Factory)null, value as TextStreamElement);
				}
				else if (value != null)
				{
					mEntryBefore = SetElement<Element>(am.bkh(-420792338), true, new Element.Factory(ElementFactories.AutodetectFactory), value);
				}
				else
				{
					mEntryBefore = SetElement<Element>(am.bkh(-420792338), false, (Element.Factory)null, (Element)null);
				}
			}
		}
		/// <summary>
		/// Uses the same string-or-stream handling as EntryBefore, on its own key.
		/// </summary>
		public Element EntryAfter
		{
			get
			{
				if (mEntryAfter == null)
				{
					Atom atom = DictAtom[am.bkh(-420792357)];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null)
					{
						if (atom2 is StringAtom)
						{
							mEntryAfter = new Element(atom, Host);
						}
						else
						{
							mEntryAfter = GetElement<TextStreamElement>(am.bkh(-420792357), true, (Element.Factory)null);
						}
					}
				}
				return mEntryAfter;
			}
			set
			{
				if (value != null && value.Atom is StringAtom)
				{
					mEntryAfter = SetElement<Element>(am.bkh(-420792357), false, new Element.Factory(ElementFactories.AutodetectFactory), value);
				}
				else if (value is TextStreamElement)
				{
					mEntryAfter = SetElement<TextStreamElement>(am.bkh(-420792357), true, (Element.Factory)null, value as TextStreamElement);
				}
				else if (value != null)
				{
					mEntryAfter = SetElement<Element>(am.bkh(-420792357), true, new Element.Factory(ElementFactories.AutodetectFactory), value);
				}
				else
				{
					mEntryAfter = SetElement<Element>(am.bkh(-420792357), false, (Element.Factory)null, (Element)null);
				}
			}
		}
		/// <summary>
		/// Uses the same string-or-stream handling as EntryBefore, on its own key.
		/// </summary>
		public Element EntryAfterPermsReady
		{
			get
			{
				if (mEntryAfterPermsReady == null)
				{
					Atom atom = DictAtom[am.bkh(-420792361)];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null)
					{
						if (atom2 is StringAtom)
						{
							mEntryAfterPermsReady = new Element(atom, Host);
						}
						else
						{
							mEntryAfterPermsReady = GetElement<TextStreamElement>(am.bkh(-420792361), true, (Element.Factory)null);
						}
					}
				}
				return mEntryAfterPermsReady;
			}
			set
			{
				if (value != null && value.Atom is StringAtom)
				{
					mEntryAfterPermsReady = SetElement<Element>(am.bkh(-420792361), false, new Element.Factory(ElementFactories.AutodetectFactory), value);
				}
				else if (value is TextStreamElement)
				{
					mEntryAfterPermsReady = SetElement<TextStreamElement>(am.bkh(-420792361), true, (Element.Factory)null, value as TextStreamElement);
				}
				else if (value != null)
				{
					mEntryAfterPermsReady = SetElement<Element>(am.bkh(-420792361), true, new Element.Factory(ElementFactories.AutodetectFactory), value);
				}
				else
				{
					mEntryAfterPermsReady = SetElement<Element>(am.bkh(-420792361), false, (Element.Factory)null, (Element)null);
				}
			}
		}
		/// <summary>
		/// Passes no factory, unlike EntryOpt in the field element, which passes AutodetectFactory.
		/// </summary>
		public ArrayElement<Element> EntryDoc
		{
			get
			{
				if (mEntryDoc == null)
				{
					mEntryDoc = GetArrayElement<Element>(am.bkh(-420792519), false, false, false, (Element.Factory)null);
				}
				return mEntryDoc;
			}
			set
			{
				mEntryDoc = SetArrayElement<Element>(am.bkh(-420792519), false, false, false, (Element.Factory)null, value);
			}
		}
		/// <summary>
		/// Resets all four caches so the next read of each property goes back to the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryBefore = null;
			mEntryAfter = null;
			mEntryAfterPermsReady = null;
			mEntryDoc = null;
		}
	}
}
