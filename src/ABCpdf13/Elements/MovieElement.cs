/*
 * Wraps the movie dictionary read by a movie annotation's EntryMovie: a file specification, an
 * aspect pair, a rotation and a poster. EntryF, EntryAspect and EntryPoster are wrappers built on
 * first read, cached in fields and dropped by ClearCache, while EntryRotate reads the dictionary
 * directly. GetEntryVersion tags every entry with a known version as obsolescent since PDF 1.7,
 * and Validate requires EntryF and range-checks the aspect array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Graphics;

namespace WebAlvetor.ABCpdf13.Elements {
	#region MovieElement
	/// <summary>
	/// MovieElement represents a movie dictionary, obsolescent since PDF 1.7.
	/// </summary>
	public class MovieElement : Element {
		/// <summary>
		/// Constructs a new MovieElement.
		/// </summary>
		public MovieElement() { }
		/// <summary>
		/// Constructs a new MovieElement based on an Atom and belonging to the given Host.
		/// </summary>
		public MovieElement(Atom atom, IndirectObject host) : this() {
			// Assign rejects any atom that is not a dictionary, so such an atom makes this
			// constructor throw.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// Constructs a new MovieElement based on an IndirectObject and belonging to the same Host.
		/// </summary>
		public MovieElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Constructs a new MovieElement based on its relation to another Element and CreationOptions.
		/// </summary>
		public MovieElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The dictionary check runs only after the base call succeeds.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <inheritdoc/>
		public override object Clone()
		{
			return Clone<MovieElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// EntryF's key is the only required entry; Validate reports it as missing when absent.
			entries.AddRange(new string[]{am.bkh(-420757864)});
		}
		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			// Same tagging as the activation class: base versions gain the obsolescent flag, and
			// the four local entries are PDF 1.0 plus the flag.
			if (version != PDFVersion.Unknown) return version | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420757864)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420797930)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420797949)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420797828)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			return version;
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420757864));
				{ var value = EntryF; if (value == null) { validation.ReportMissingRequiredEntry(); }
					// The file specification validates itself inside this movie's Start/Finish
					// pair.
					if (value != null) value.Validate(validation);
				}
				validation.Start(am.bkh(-420797930));
				{ var value = EntryAspect;
					if (value != null) {
						int length = value.Count;
						// Exactly two members are expected; the loop still checks every member
						// present.
						if (length != 2) validation.ReportIncorrectNumberOfEntries(2, length);
						try {
							// The getter has just filled mEntryAspect; its context is lent for the
							// loop and reset in finally even if a read throws.
							mEntryAspect.ValidationContext = ValidationContext;
							for (int i = 0; i < length; i++) {
						var entry = value[i];
						// Members must be non-negative, so [640, -1] reports -1; zero passes.
						if (entry < 0) validation.ReportIncorrectEntryValue(entry.ToString());
							}
						} finally {
							mEntryAspect.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420797949));
				{ var value = EntryRotate;
				}
				validation.Start(am.bkh(-420797828));
				{ var value = EntryPoster;
					if (value!=null && value!=null) value.Validate(validation);
				}
			} catch (Exception e) {
				// Exceptions are recorded against this movie; entries after the one that threw are
				// not checked.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null; validation.Finish(this);
			}
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryF"]/Docs/*'/>
		public FileSpecificationElement EntryF {
			get {
		  // Cached after the first read; the setter's return value replaces the cache.
		  if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
		  return mEntryF;
			}
			set { mEntryF = SetElement(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryAspect"]/Docs/*'/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryAspect;
		///<include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryAspect"]/Docs/*'/>
		public IList<int> EntryAspect {
			get {
			if (mEntryAspect == null) {
				mEntryAspect = GetAtomicArrayElement<int>(am.bkh(-420797930), false, AtomicTypes.Numbers);
			}
			return mEntryAspect; }
			set { mEntryAspect = SetAtomicArrayElement(am.bkh(-420797930), AtomicTypes.Numbers, mEntryAspect, value); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryRotate"]/Docs/*'/>
		public int? EntryRotate {
			// Uncached, like the other scalar properties.
			get { return GetNum(am.bkh(-420797949)); }
			set { SetNum(am.bkh(-420797949), value); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryPoster"]/Docs/*'/>
		public Element EntryPoster {
			get {
		  // Poster is either a boolean or an image: a BoolAtom stays a plain Element, and anything
		  // else is read as ImageXObjectElement with true as the second argument. Boolean writes
		  // pass false there while image and other non-null writes pass true, so keep getter and
		  // setters in step when changing it.
		  if (mEntryPoster == null) {
					var atom = DictAtom[am.bkh(-420797828)];
					var resolved = Host.Resolve(atom);
					if (resolved != null) {
						if (resolved is BoolAtom) {
							mEntryPoster = new Element(atom, Host);
						} else {
							mEntryPoster = GetElement<ImageXObjectElement>(am.bkh(-420797828), true, null);
						}
					}
		  }
		  return mEntryPoster;
			}
			set {
				if (value != null && value.Atom is BoolAtom) {
					mEntryPoster = SetElement<Element>(am.bkh(-420797828), false, ElementFactories.AutodetectFactory, value);
				} else if (value is ImageXObjectElement) {
					mEntryPoster = SetElement<ImageXObjectElement>(am.bkh(-420797828), true, null, value as ImageXObjectElement);
				} else if (value != null) {
					mEntryPoster = SetElement<Element>(am.bkh(-420797828), true, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryPoster = SetElement<Element>(am.bkh(-420797828), false, null, null);
				}
			}
		}
		/// <inheritdoc/>
		public override void ClearCache() {
			// Resets the three cached wrappers; EntryRotate needs nothing since it is never
			// cached.
			base.ClearCache();
			mEntryF = null;
			mEntryAspect = null;
			mEntryPoster = null;
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="mEntryF"]/Docs/*'/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="mEntryPoster"]/Docs/*'/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPoster;
	}
	#endregion
}
