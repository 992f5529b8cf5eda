/*
 * Wraps a dictionary atom whose eleven entries are each read and written as a typed name tree,
 * caching each tree wrapper after its first successful lookup. The entry getters and setters share
 * those cache fields with ClearCache, which drops them all so the next read goes back to the
 * dictionary. GetEntryVersion adds a minimum PDF version for each of the eleven entry keys to
 * whatever the base class reports. Validate walks the entries in a fixed order, validating each
 * tree that is present.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Elements {
	public class NameDictionaryElement : Element {
		/// <summary>
		/// Lazy caches for the entry properties below; a null field means either not yet read or
		/// absent, so a missing entry is looked up again on every access.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<Element> mEntryDests;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<FormXObjectElement> mEntryAP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<JavaScriptActionElement> mEntryJavaScript;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<PageObjectElement> mEntryPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<PageObjectElement> mEntryTemplates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryIDS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryURLS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<FileSpecificationElement> mEntryEmbeddedFiles;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<SlideshowElement> mEntryAlternatePresentations;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<RenditionElement> mEntryRenditions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<StreamElement> mEntryXFAResources;

		//
		// Methods
		//

		public NameDictionaryElement() {}

		/// <summary>
		/// Throws when the atom cannot be adopted, including when it is not a dictionary (see
		/// Assign).
		/// </summary>
		public NameDictionaryElement(Atom atom, IndirectObject host)
				: this() {
			if(!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		public NameDictionaryElement(IndirectObject obj)
				: this() {
			if(!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Only an explicit Indirect or Direct option sets the Indirect property; Default leaves it
		/// as it already stands before Create runs against the relation's host, and a null relation
		/// fails on the Host access.
		/// </summary>
		public NameDictionaryElement(Element relation, CreationOptions options = CreationOptions.Default)
				: this() {
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed first; the short-circuit means the dictionary type
			// check runs only after the atom has been taken, and any non-dictionary atom is
			// rejected.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			// Passes the current Indirect setting so the copy keeps the same direct or indirect
			// form.
			return Element.Clone<NameDictionaryElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version the base class already knows takes priority; the local table is consulted
			// only when it returns the default value.
			PDFVersion ePDFVersion = base.GetEntryVersion(entry);
			if(ePDFVersion == default(PDFVersion)) {
				if(entry != null) {
					int length = entry.Length;
					// Keys are bucketed by length, then by first character where two keys share a
					// length, so each candidate needs at most one string comparison; an unknown
					// key or a null entry returns the default.
					switch(length) {
						case 2: {
							if(entry == am.bkh(-420760789))
								ePDFVersion = PDFVersion.PDF13;
							break;
						}
						case 3: {
							if(entry == am.bkh(-420797858))
								ePDFVersion = PDFVersion.PDF13;
							break;
						}
						case 4: {
							if(entry == am.bkh(-420797868))
								ePDFVersion = PDFVersion.PDF13;
							break;
						}
						case 5: {
							switch(entry[0]) {
								// The 5-character key beginning with 'D' is the same key
								// EntryDests reads and is the only one mapped to PDF12.
								case 'D': {
									if(entry == am.bkh(-420746342))
										ePDFVersion = PDFVersion.PDF12;
									break;
								}
								case 'P': {
									if(entry == am.bkh(-420746692))
										ePDFVersion = PDFVersion.PDF13;
									break;
								}
							}
							break;
						}
						case 9: {
							if(entry == am.bkh(-420792521))
								ePDFVersion = PDFVersion.PDF13;
							break;
						}
						case 10: {
							switch(entry[0]) {
								case 'J': {
									if(entry == am.bkh(-420744072))
										ePDFVersion = PDFVersion.PDF13;
									break;
								}
								// The 10-character key beginning with 'R' is the one
								// EntryRenditions uses; for example, passing that key reaches this
								// branch and yields PDF15.
								case 'R': {
									if(entry == am.bkh(-420797847))
										ePDFVersion = PDFVersion.PDF15;
									break;
								}
							}
							break;
						}
						case 12: {
							// The key shared with EntryXFAResources maps to an extension level of
							// PDF17 rather than a plain version.
							if(entry == am.bkh(-420797524))
								ePDFVersion = PDFVersion.PDF17Extension3;
							break;
						}
						case 13: {
							if(entry == am.bkh(-420772442))
								ePDFVersion = PDFVersion.PDF14;
							break;
						}
						case 22: {
							if(entry == am.bkh(-420797885))
								ePDFVersion = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
							break;
						}
					}
				}
			}
			return ePDFVersion;
		}

		public override void Validate(WebAlvetor.ABCpdf14.Elements.Validation validation)
		{
			try {
				// Returning here still runs the finally block, so ValidationContext is reset and
				// Finish is called even when validation of this element is declined.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				// Child validations run with this element as the context; the finally block clears
				// it so it never outlives this call.
				base.ValidationContext = validation;
				// Each entry's key is announced to the validator before its tree is checked, even
				// when that entry is absent and nothing further happens for it.
				validation.Start(am.bkh(-420746342));
				NameTreeNodeElement<Element> namedDestinations = EntryDests;
				if(namedDestinations != null) {
					namedDestinations.Validate(validation);
				}
				validation.Start(am.bkh(-420760789));
				NameTreeNodeElement<FormXObjectElement> aPr = EntryAP;
				if(aPr != null) {
					aPr.Validate(validation);
				}
				validation.Start(am.bkh(-420744072));
				NameTreeNodeElement<JavaScriptActionElement> javascripts = EntryJavaScript;
				if(javascripts != null) {
					javascripts.Validate(validation);
				}
				validation.Start(am.bkh(-420746692));
				NameTreeNodeElement<PageObjectElement> pages = EntryPages;
				if(pages != null) {
					pages.Validate(validation);
				}
				validation.Start(am.bkh(-420792521));
				NameTreeNodeElement<PageObjectElement> templates = EntryTemplates;
				if(templates != null) {
					templates.Validate(validation);
				}
				validation.Start(am.bkh(-420797858));
				NameTreeNodeElement<WebCaptureContentSetElement> iDS = EntryIDS;
				if(iDS != null) {
					iDS.Validate(validation);
				}
				validation.Start(am.bkh(-420797868));
				NameTreeNodeElement<WebCaptureContentSetElement> uRLS = EntryURLS;
				if(uRLS != null) {
					uRLS.Validate(validation);
				}
				validation.Start(am.bkh(-420772442));
				NameTreeNodeElement<FileSpecificationElement> embeddedFiles = EntryEmbeddedFiles;
				if(embeddedFiles != null) {
					embeddedFiles.Validate(validation);
				}
				validation.Start(am.bkh(-420797885));
				NameTreeNodeElement<SlideshowElement> alternatePresentations = EntryAlternatePresentations;
				if(alternatePresentations != null) {
					alternatePresentations.Validate(validation);
				}
				validation.Start(am.bkh(-420797847));
				NameTreeNodeElement<RenditionElement> renditions = EntryRenditions;
				if(renditions != null) {
					renditions.Validate(validation);
				}
				validation.Start(am.bkh(-420797524));
				NameTreeNodeElement<StreamElement> xFAResources = EntryXFAResources;
				if(xFAResources != null) {
					xFAResources.Validate(validation);
				}
			}
			catch(Exception exception) {
				// Any failure in a child tree is reported against this element rather than
				// rethrown, which stops validation of the remaining entries.
				validation.ReportException(this, exception);
			}
			finally {
				base.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public NameTreeNodeElement<Element> EntryDests {
			get {
				if(mEntryDests == null) {
					// Reading through the property fills the cache, so later calls reuse the same
					// wrapper until ClearCache runs.
					mEntryDests = GetElement<NameTreeNodeElement<Element>>(am.bkh(-420746342), false, null);
					if(mEntryDests != null) {
						// Only this tree gets a factory for building its values; every other entry
						// assigns a null factory.
						mEntryDests.ElementFactory = ElementFactories.NamedDestinationFactory;
					}
				}
				return mEntryDests;
			}
			// The wrapper returned by SetElement replaces the cache, so the getter then returns
			// the stored object rather than re-reading the dictionary.
			set => mEntryDests = SetElement<NameTreeNodeElement<Element>>(am.bkh(-420746342), false, null, value);
		}

		public NameTreeNodeElement<FormXObjectElement> EntryAP {
			get {
				if(mEntryAP == null) {
					mEntryAP = GetElement<NameTreeNodeElement<FormXObjectElement>>(am.bkh(-420760789), false, null);
					if(mEntryAP != null) {
						// The factory is set to null whenever the tree is freshly loaded, so
						// values in this tree are built without a custom factory.
						mEntryAP.ElementFactory = (Element.Factory)null;
					}
				}
				return mEntryAP;
			}
			set => mEntryAP = SetElement<NameTreeNodeElement<FormXObjectElement>>(am.bkh(-420760789), false, null, value);
		}

		public NameTreeNodeElement<JavaScriptActionElement> EntryJavaScript {
			get {
				if(mEntryJavaScript == null) {
					mEntryJavaScript = GetElement<NameTreeNodeElement<JavaScriptActionElement>>(am.bkh(-420744072), false, null);
					if(mEntryJavaScript != null) {
						mEntryJavaScript.ElementFactory = (Element.Factory)null;
					}
				}
				return mEntryJavaScript;
			}
			// As with the other setters, assigning caches whatever SetElement returns under the
			// same key the getter reads.
			set => mEntryJavaScript = SetElement<NameTreeNodeElement<JavaScriptActionElement>>(am.bkh(-420744072), false, null, value);
		}

		public NameTreeNodeElement<PageObjectElement> EntryPages {
			get {
				if(mEntryPages == null) {
					mEntryPages = GetElement<NameTreeNodeElement<PageObjectElement>>(am.bkh(-420746692), false, null);
					if(mEntryPages != null) {
						mEntryPages.ElementFactory = (Element.Factory)null;
					}
				}
				return mEntryPages;
			}
			set => mEntryPages = SetElement<NameTreeNodeElement<PageObjectElement>>(am.bkh(-420746692), false, null, value);
		}

		public NameTreeNodeElement<PageObjectElement> EntryTemplates {
			get {
				if(mEntryTemplates == null) {
					mEntryTemplates = GetElement<NameTreeNodeElement<PageObjectElement>>(am.bkh(-420792521), false, null);
					if(mEntryTemplates != null) {
						mEntryTemplates.ElementFactory = (Element.Factory)null;
					}
				}
				return mEntryTemplates;
			}
			set => mEntryTemplates = SetElement<NameTreeNodeElement<PageObjectElement>>(am.bkh(-420792521), false, null, value);
		}

		public NameTreeNodeElement<WebCaptureContentSetElement> EntryIDS {
			get {
				if(mEntryIDS == null) {
					mEntryIDS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkh(-420797858), false, null);
					if(mEntryIDS != null) {
						mEntryIDS.ElementFactory = (Element.Factory)null;
					}
				}
				return mEntryIDS;
			}
			set => mEntryIDS = SetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkh(-420797858), false, null, value);
		}

		public NameTreeNodeElement<WebCaptureContentSetElement> EntryURLS {
			get {
				if(mEntryURLS == null) {
					mEntryURLS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkh(-420797868), false, null);
					if(mEntryURLS != null) {
						mEntryURLS.ElementFactory = (Element.Factory)null;
					}
				}
				return mEntryURLS;
			}
			set => mEntryURLS = SetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkh(-420797868), false, null, value);
		}

		public NameTreeNodeElement<FileSpecificationElement> EntryEmbeddedFiles {
			get {
				if(mEntryEmbeddedFiles == null) {
					mEntryEmbeddedFiles = GetElement<NameTreeNodeElement<FileSpecificationElement>>(am.bkh(-420772442), false, null);
					if(mEntryEmbeddedFiles != null) {
						mEntryEmbeddedFiles.ElementFactory = (Element.Factory)null;
					}
				}
				return mEntryEmbeddedFiles;
			}
			set => mEntryEmbeddedFiles = SetElement<NameTreeNodeElement<FileSpecificationElement>>(am.bkh(-420772442), false, null, value);
		}

		public NameTreeNodeElement<SlideshowElement> EntryAlternatePresentations {
			get {
				if(mEntryAlternatePresentations == null) {
					mEntryAlternatePresentations = GetElement<NameTreeNodeElement<SlideshowElement>>(am.bkh(-420797885), false, null);
					if(mEntryAlternatePresentations != null) {
						mEntryAlternatePresentations.ElementFactory = (Element.Factory)null;
					}
				}
				return mEntryAlternatePresentations;
			}
			set => mEntryAlternatePresentations = SetElement<NameTreeNodeElement<SlideshowElement>>(am.bkh(-420797885), false, null, value);
		}

		public NameTreeNodeElement<RenditionElement> EntryRenditions {
			get {
				if(mEntryRenditions == null) {
					mEntryRenditions = GetElement<NameTreeNodeElement<RenditionElement>>(am.bkh(-420797847), false, null);
					if(mEntryRenditions != null) {
						mEntryRenditions.ElementFactory = (Element.Factory)null;
					}
				}
				return mEntryRenditions;
			}
			set => mEntryRenditions = SetElement<NameTreeNodeElement<RenditionElement>>(am.bkh(-420797847), false, null, value);
		}

		public NameTreeNodeElement<StreamElement> EntryXFAResources {
			get {
				if(mEntryXFAResources == null) {
					// Uses the key that GetEntryVersion maps to PDF17Extension3.
					mEntryXFAResources = GetElement<NameTreeNodeElement<StreamElement>>(am.bkh(-420797524), false, null);
					if(mEntryXFAResources != null) {
						mEntryXFAResources.ElementFactory = (Element.Factory)null;
					}
				}
				return mEntryXFAResources;
			}
			set => mEntryXFAResources = SetElement<NameTreeNodeElement<StreamElement>>(am.bkh(-420797524), false, null, value);
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Without these resets the getters would keep returning wrappers read before the
			// underlying dictionary changed.
			mEntryDests = null;
			mEntryAP = null;
			mEntryJavaScript = null;
			mEntryPages = null;
			mEntryTemplates = null;
			mEntryIDS = null;
			mEntryURLS = null;
			mEntryEmbeddedFiles = null;
			mEntryAlternatePresentations = null;
			mEntryRenditions = null;
			mEntryXFAResources = null;
		}
	}
}
