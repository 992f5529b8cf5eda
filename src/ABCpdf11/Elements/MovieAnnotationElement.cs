/*
 * Wraps an annotation whose required EntryMovie is read as a MovieElement and whose optional
 * EntryA holds either a boolean or a MovieActivationElement. New instances start with Indirect set
 * to true, and only the relation constructor with Direct clears it. Validate checks EntrySubtype,
 * reads EntryT and then validates EntryMovie and EntryA recursively, bracketing each with
 * validation.Start. The outer finally always calls Finish. EntryMovie and EntryA are cached in
 * fields until their setters or ClearCache replace them.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements {
	public class MovieAnnotationElement : AnnotationElement {
		/// <summary>
		/// Variable to contain Movie.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute
			(System.Diagnostics.DebuggerBrowsableState.Never)] protected MovieElement mEntryMovie;
		/// <summary>
		/// Variable to contain A.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute
			(System.Diagnostics.DebuggerBrowsableState.Never)] protected Element mEntryA;
		public MovieAnnotationElement() {
			Indirect = true;
		}
		public MovieAnnotationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public MovieAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// With CreationOptions.Default the new object stays indirect, because the parameterless
		/// constructor has already set Indirect to true.
		/// </summary>
		public MovieAnnotationElement(WebAlvetor.ABCpdf11.Elements.Element relation, WebAlvetor.ABCpdf11.Elements.CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone() {
			return Clone<MovieAnnotationElement>(this, Indirect);
		}
		/// <summary>
		/// Adds the EntrySubtype and EntryMovie keys to the base list; the EntryMovie key string is
		/// also the only accepted EntrySubtype value.
		/// </summary>
		internal override void GetRequiredEntries(List<System.String> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{am.bkh(-420772616), am.bkh(-420743951)});
		}
		/// <summary>
		/// A nonzero base result wins. Otherwise the keys for EntrySubtype, EntryT, EntryMovie and
		/// EntryA map to PDF10, and other keys stay 0.
		/// </summary>
		public override PDFVersion GetEntryVersion(System.String entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			switch (entry) {
				case am.bkh(-420772616): version = PDFVersion.PDF10; break;
				case am.bkh(-420746848): version = PDFVersion.PDF10; break;
				case am.bkh(-420743951): version = PDFVersion.PDF10; break;
				case am.bkh(-420750951): version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420772616));
				System.String eSubtype = EntrySubtype;
				// A missing subtype is reported here, and the null case in the switch then avoids
				// a second report for it.
				if (eSubtype == null) validation.ReportMissingRequiredEntry();
				switch (eSubtype) {
					case am.bkh(-420743951): break;
					case null: break;
					default: validation.ReportIncorrectEntryValue(eSubtype); break;
				}
				validation.Start(am.bkh(-420746848));
				System.String eT = EntryT;
				validation.Start(am.bkh(-420743951));
				MovieElement eMovie = EntryMovie;
				// A missing EntryMovie is reported, and validation moves on to EntryA without
				// recursing.
				if (eMovie == null) validation.ReportMissingRequiredEntry();
				if (eMovie != null) {
					eMovie.Validate(validation);
				}
				validation.Start(am.bkh(-420750951));
				Element eA = EntryA;
				if (eA != null) {
					eA.Validate(validation);
				}
			} catch (Exception x) {
				validation.ReportException(this, x);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		static class FactoryCache {
			public static WebAlvetor.ABCpdf11.Elements.Element.Factory Value;
		}
		/// <summary>
		/// Variable for Annotation.
		/// </summary>
		public System.String EntryT {
			get { return GetString(am.bkh(-420746848)); }
			set { SetString(am.bkh(-420746848), value); }
		}
		/// <summary>
		/// Variable for Annotation.
		/// </summary>
		public MovieElement EntryMovie {
			get {
				if (mEntryMovie == null) mEntryMovie = GetElement<MovieElement>(am.bkh(-420743951), false, null);
				return mEntryMovie;
			}
			set { mEntryMovie = SetElement<MovieElement>(am.bkh(-420743951), false, null, value); }
		}
		/// <summary>
		/// Variable for Annotation.
		/// </summary>
		public Element EntryA {
			// A resolved BoolAtom is wrapped as a plain Element over the unresolved atom. Any
			// other present value is read as a MovieActivationElement. An absent entry leaves the
			// cache null, so later reads try again.
			get {
				if (mEntryA == null) {
					Atom atom = DictAtom[am.bkh(-420750951)];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null) {
						if (atom2 is BoolAtom) mEntryA = new Element(atom, Host);
						else mEntryA = GetElement<MovieActivationElement>(am.bkh(-420750951), false, null);
					}
				}
				return mEntryA;
			}
			// Booleans and other plain elements go through the autodetect factory. A
			// MovieActivationElement is stored under its own type with no factory, and null is
			// passed on to SetElement.
			set {
				if (value != null && value.Atom is BoolAtom) {
					mEntryA = SetElement<Element>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
				} else if (value is MovieActivationElement) {
					mEntryA = SetElement<MovieActivationElement>(am.bkh(-420750951), false, null, value as MovieActivationElement);
				} else if (value != null) {
					mEntryA = SetElement<Element>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
				} else mEntryA = SetElement<Element>(am.bkh(-420750951), false, null, null);
			}
		}
		/// <summary>
		/// Clear local caches any references they have to other elements.
		/// </summary>
		public override void ClearCache() {
			// Both cached elements are dropped, so the next EntryMovie and EntryA reads rebuild
			// them from the dictionary.
			base.ClearCache();
			mEntryMovie = null;
			mEntryA = null;
		}
	}
}
