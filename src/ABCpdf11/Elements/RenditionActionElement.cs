/*
 * Wraps a rendition action dictionary, giving typed access to its entries and checking them during
 * validation. The constructors either bind the wrapper to an existing atom or object, or create a
 * new dictionary in a parent's host. Validate checks the entries in a fixed order. It calls
 * validation.Start with each key before that key's checks, so reports are filed under that key,
 * and it recurses into the rendition, screen annotation and script elements. The R, AN and JS
 * wrappers are built on first get and cached. A getter then returns its cached wrapper without
 * rereading the dictionary until a set or ClearCache replaces or drops it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	///<summary>Rep class over <b>/RenditionActions</b> dictionary.</summary>
	public class RenditionActionElement : ActionElement {

		/// <summary>Default constructor.</summary>
		public RenditionActionElement() {
		}
		/// <summary>Construct on atom/host.</summary>
		public RenditionActionElement(Atom atom, IndirectObject host) : this() {
			// If Assign returns false, the atom could not be bound, so the constructor throws
			// instead of leaving an unbound element.
			if (!Assign(atom, host))
				throw new ArgumentException(wtrans.am.bkh(-420744256));
		}
		/// <summary>Construct on IndirectObject.</summary>
		public RenditionActionElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(wtrans.am.bkh(-420744436));
		}
		/// <summary>Construct as related to a parent.</summary>
		public RenditionActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// CreationOptions.Default leaves Indirect at the value the base class gives it; only
			// the two explicit options override it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Create builds the new dictionary in relation.Host, so a null relation throws a
			// NullReferenceException here.
			Create(relation.Host);
		}
		/// <summary>Cloning.</summary>
		/// <returns>An object that duplicates this element.</returns>
		public override object Clone() {
			// The copy is made with this element's current Indirect setting.
			return Element.Clone<RenditionActionElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// These five keys are appended after the base class's required keys; the same five
			// keys are given a version below.
			entries.AddRange(new string[] { wtrans.am.bkh(-420750033), wtrans.am.bkh(-420750981), wtrans.am.bkh(-420792285), wtrans.am.bkh(-420795348), wtrans.am.bkh(-420794639) });
		}
		/// <summary>The PDF version of this element.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			// A version from the base class wins. Only keys it leaves Undefined reach this class's
			// own table, where each of the five keys maps to PDF10 and any other key stays
			// Undefined.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undefined)
				return version;
			if (entry == wtrans.am.bkh(-420750033))
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420750981))
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420792285))
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420795348))
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420794639))
				return PDFVersion.PDF10;
			return version;
		}
		/// <summary>Validate, an internal method.</summary>
		/// <param name="validation">The Validation responsible.</param>
		public override void Validate(Validation validation) {
			try {
				// When Start declines this element the method returns at once, but the finally
				// block still runs, so Finish is called after every Start.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				// ValidationContext is set only for the length of this call and is cleared in the
				// finally block, even after an exception.
				ValidationContext = validation;

				Element element;

				validation.Start(wtrans.am.bkh(-420750033));
				var entryS = EntryS;
				// A missing value and a wrong value are separate reports; a null S gives only the
				// missing report, because the value test also requires non-null.
				if (entryS == null)
					validation.ReportMissingRequiredEntry();
				if (!(entryS == wtrans.am.bkh(-420744114)) && entryS != null)
					validation.ReportIncorrectEntryValue(entryS);
				validation.Start(wtrans.am.bkh(-420750981));

				var entryR = EntryR;
				if (entryR != null)
					entryR.Validate(validation);

				validation.Start(wtrans.am.bkh(-420792285));

				var entryAN = EntryAN;
				if (entryAN != null) {
					// The annotation must be stored as an indirect reference, so a wrapper with a
					// null Ref is reported; its contents are validated in either case.
					if (entryAN.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					entryAN.Validate(validation);
				}

				validation.Start(wtrans.am.bkh(-420795348));

				var entryOP = EntryOP;
				// Only values outside 0 to 4 are reported. For example, 5 fails the second test
				// and is reported as "5", while an absent entry has GetValueOrDefault 0 and
				// HasValue false, so nothing is reported.
				if (entryOP.GetValueOrDefault() < 0 && entryOP.HasValue) {
					validation.ReportIncorrectEntryValue(entryOP.ToString());
				}
				if (entryOP.GetValueOrDefault() > 4 && entryOP.HasValue) {
					validation.ReportIncorrectEntryValue(entryOP.ToString());
				}

				validation.Start(wtrans.am.bkh(-420794639));

				element = EntryJS;
				var element6 = element;
				if (element6 != null && element6.Atom is StringAtom) {
					var atom2 = (StringAtom)element6.Atom;
					var text2 = atom2.Text;
				}
				// The script entry may be a string or a stream; either form is validated through
				// the wrapper that EntryJS built.
				if (element != null)
					if (element != null)
						element.Validate(validation);
			} catch (Exception ex) {
				// Any exception from the checks is recorded against this element instead of
				// reaching the caller.
				validation.ReportException(this, ex);
				return;
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>R element, required.</summary>
		public RenditionElement EntryR {
			get {
				// The wrapper is built on first read through ElementFactories.AutodetectFactory
				// and then cached.
				if (mEntryR == null)
					mEntryR = GetElement<RenditionElement>(wtrans.am.bkh(-420750981), false, ElementFactories.AutodetectFactory);
				return mEntryR;
			}
			set {
				mEntryR = SetElement<RenditionElement>(wtrans.am.bkh(-420750981), false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>AN element, required.</summary>
		public ScreenAnnotationElement EntryAN {
			get {
				if (mEntryAN == null)
					mEntryAN = GetElement<ScreenAnnotationElement>(wtrans.am.bkh(-420792285), true, null);
				return mEntryAN;
			}
			set {
				mEntryAN = SetElement<ScreenAnnotationElement>(wtrans.am.bkh(-420792285), true, null, value);
			}
		}

		/// <summary>OP number, required.</summary>
		public int? EntryOP {
			get {
				// This number is not cached, so each read and write goes straight to the
				// dictionary.
				return GetNum(wtrans.am.bkh(-420795348));
			}
			set {
				SetNum(wtrans.am.bkh(-420795348), value);
			}
		}

		/// <summary>JS element.</summary>
		public Element EntryJS {
			get {
				if (mEntryJS == null) {
					// The raw entry becomes the wrapper's atom, while its resolved form decides
					// the kind. A string becomes a plain Element over the raw atom, and anything
					// else is read as a StreamElement. When the entry resolves to null nothing is
					// cached, so the lookup repeats on each read.
					var atom = DictAtom[wtrans.am.bkh(-420794639)];
					var atom2 = Host.Resolve(atom);
					if (atom2 != null) {
						if (atom2 is StringAtom)
							mEntryJS = new Element(atom, Host);
						else
							mEntryJS = GetElement<StreamElement>(wtrans.am.bkh(-420794639), true, null);
					}
				}
				return mEntryJS;
			}
			set {
				// The setter branches on the value's form. String atoms and other elements use the
				// autodetect factory, a StreamElement goes through its own overload, and null is
				// passed to SetElement with no factory. The second argument is false only for a
				// string value or null.
				if (value != null && value.Atom is StringAtom)
					mEntryJS = SetElement<Element>(wtrans.am.bkh(-420794639), false, ElementFactories.AutodetectFactory, value);
				else if (value is StreamElement)
					mEntryJS = SetElement<StreamElement>(wtrans.am.bkh(-420794639), true, null, value as StreamElement);
				else if (value != null)
					mEntryJS = SetElement<Element>(wtrans.am.bkh(-420794639), true, ElementFactories.AutodetectFactory, value);
				else
					mEntryJS = SetElement<Element>(wtrans.am.bkh(-420794639), false, null, null);
			}
		}

		/// <summary>Clears internal cache. Can sometimes help memory usage.</summary>
		public override void ClearCache() {
			// Clearing the three cached wrappers makes the next get rebuild them from the
			// dictionary; EntryOP has no cache to clear.
			base.ClearCache();
			mEntryR = null;
			mEntryAN = null;
			mEntryJS = null;
		}

		/// <summary>R element, required.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RenditionElement mEntryR;
		/// <summary>AN element, required.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ScreenAnnotationElement mEntryAN;
		/// <summary>JS element.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryJS;
	}
}
