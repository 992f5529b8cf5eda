/*
 * Extends AnnotationElement for movie annotations, adding a subtype check, the EntryT string, a
 * nested MovieElement and an activation entry. Instances start indirect, EntryMovie and EntryA are
 * read lazily into cached fields that ClearCache resets, and Validate checks the two required
 * entries and descends into the nested movie and activation elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Graphics;

namespace WebAlvetor.ABCpdf13.Elements {
	#region MovieAnnotationElement
	/// <summary>
	/// MovieAnnotationElement represents a movie annotation dictionary.
	/// </summary>
	public class MovieAnnotationElement : AnnotationElement {
		/// <summary>
		/// Constructs a new MovieAnnotationElement.
		/// </summary>
		public MovieAnnotationElement() {
			// Instances default to indirect; the relation constructor can still switch this after
			// chaining here.
			Indirect = true;
		}
		/// <summary>
		/// Constructs a new MovieAnnotationElement based on an Atom and belonging to the given Host.
		/// </summary>
		public MovieAnnotationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// Constructs a new MovieAnnotationElement based on an IndirectObject and belonging to the same Host.
		/// </summary>
		public MovieAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Constructs a new MovieAnnotationElement based on its relation to another Element and CreationOptions.
		/// </summary>
		public MovieAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <inheritdoc/>
		public override object Clone()
		{
			return Clone<MovieAnnotationElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Two keys are appended to the base list: the one Validate checks as the subtype and
			// the one read by EntryMovie; Validate reports each as missing when absent.
			entries.AddRange(new string[]{am.bkh(-420772616), am.bkh(-420743951)});
		}
		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			// Unlike the movie and activation classes, no obsolescent flag is added: base versions
			// pass through unchanged, and the four local entries all date from PDF 1.0.
			if (version != PDFVersion.Unknown) return version;
			if (entry == am.bkh(-420772616)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420746848)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420743951)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420750951)) return PDFVersion.PDF10;
			return version;
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420772616));
				{ var value = EntrySubtype;
					if (value == null) { validation.ReportMissingRequiredEntry(); }
					// The subtype must equal one fixed name; a missing subtype is reported only as
					// missing, because the value test skips null.
					if (!(value == am.bkh(-420743951)) && value != null) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(am.bkh(-420746848));
				{ var value = EntryT;
				}
				validation.Start(am.bkh(-420743951));
				{ var value = EntryMovie;
					if (value == null) { validation.ReportMissingRequiredEntry(); }
					// The movie dictionary validates itself inside this annotation's Start/Finish
					// pair.
					if (value!=null) value.Validate(validation);
				}
				validation.Start(am.bkh(-420750951));
				{ var value = EntryA;
					// Validates the activation entry only when it is present.
					if (value!=null && value!=null) value.Validate(validation);
				}
			} catch (Exception e) {
				// A failure in any entry, including a nested Validate, is recorded here; entries
				// after it are not checked.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null; validation.Finish(this);
			}
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryT"]/Docs/*'/>
		public string EntryT {
			get { return GetString(am.bkh(-420746848)); }
			set { SetString(am.bkh(-420746848), value); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryMovie"]/Docs/*'/>
		public MovieElement EntryMovie {
			get {
		  // Read once and cached until ClearCache or the setter replaces it.
		  if (mEntryMovie == null) mEntryMovie = GetElement<MovieElement>(am.bkh(-420743951), false, null);
		  return mEntryMovie;
			}
			set { mEntryMovie = SetElement(am.bkh(-420743951), false, null, value); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryA"]/Docs/*'/>
		public Element EntryA {
			get {
		  // The activation entry holds either a boolean or an activation dictionary: a resolved
		  // BoolAtom is kept as a plain Element, and any other non-null value is read as
		  // MovieActivationElement. Callers must test the runtime type before casting.
		  if (mEntryA == null) {
					var atom = DictAtom[am.bkh(-420750951)];
					var resolved = Host.Resolve(atom);
					if (resolved != null) {
						if (resolved is BoolAtom) {
							mEntryA = new Element(atom, Host);
						} else {
							mEntryA = GetElement<MovieActivationElement>(am.bkh(-420750951), false, null);
						}
					}
		  }
		  return mEntryA;
			}
			set {
				// Mirrors the getter: a boolean goes through the autodetect factory, an activation
				// element is stored typed, any other element falls back to autodetect, and null
				// clears the entry.
				if (value != null && value.Atom is BoolAtom) {
					mEntryA = SetElement<Element>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
				} else if (value is MovieActivationElement) {
					mEntryA = SetElement<MovieActivationElement>(am.bkh(-420750951), false, null, value as MovieActivationElement);
				} else if (value != null) {
					mEntryA = SetElement<Element>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryA = SetElement<Element>(am.bkh(-420750951), false, null, null);
				}
			}
		}
		/// <inheritdoc/>
		public override void ClearCache() {
			// Drops both cached wrappers after the base reset so the next read rebuilds them from
			// the dictionary.
			base.ClearCache();
			mEntryMovie = null;
			mEntryA = null;
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="mEntryMovie"]/Docs/*'/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MovieElement mEntryMovie;
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="mEntryA"]/Docs/*'/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryA;
	}
	#endregion
}
