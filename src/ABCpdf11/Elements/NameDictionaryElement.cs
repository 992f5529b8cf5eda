/*
 * Wraps a PDF name dictionary whose entries are each a name tree of a fixed value type:
 * destinations, appearance forms, JavaScript actions, pages, templates, web-capture content sets,
 * file specifications, slideshows, renditions and streams. Each getter fetches its tree from the
 * dictionary on first use, caches it in a protected field, and sets the tree's ElementFactory;
 * only Dests gets a non-null factory. Setters write through SetElement with no factory and keep
 * its result as the cache. Validate visits the entries in declaration order and checks only
 * entries that are present, since this type declares no required entries. GetEntryVersion maps
 * each entry to the PDF version that introduced it.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class NameDictionaryElement : Element
	{
		public NameDictionaryElement() : base()
		{
		}

		/// <summary>
		/// Wraps an existing atom; a failed Assign, such as one given a non-dictionary atom, throws
		/// ArgumentException.
		/// </summary>
		public NameDictionaryElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(TR.kGetString(129));
		}

		/// <summary>
		/// Wraps a whole indirect object and throws when the base Assign overload rejects it.
		/// </summary>
		public NameDictionaryElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
				throw new ArgumentException(TR.kGetString(131));
		}

		/// <summary>
		/// Creates a fresh dictionary in relation's host. Indirect changes only for the Indirect
		/// and Direct options; Default leaves the base constructor's choice.
		/// </summary>
		public NameDictionaryElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both the base assignment and a DictAtom are needed, so the wrapping constructors
			// throw for any other atom kind.
			return
				base.Assign(atom, host) &&
				Atom is DictAtom;
		}

		public override object Clone()
		{
            // Passes the current Indirect setting so the copy matches this element's direct or
            // indirect form.
            return Element.Clone<NameDictionaryElement>(this, Indirect);
		}
		
		public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-None answer from the base takes priority, so these cases only cover names the
            // base does not know.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.None)
                return entryVersion;
            PDFVersion pdfVersion;
            switch (entry)
            {
                case "Dests":
                    pdfVersion = PDFVersion.PDF12;
                    break;
                case "AP":
                    pdfVersion = PDFVersion.PDF13;
                    break;
                case "JavaScript":
                    pdfVersion = PDFVersion.PDF13;
                    break;
                case "Pages":
                    pdfVersion = PDFVersion.PDF13;
                    break;
                case "Templates":
                    pdfVersion = PDFVersion.PDF13;
                    break;
                case "IDS":
                    pdfVersion = PDFVersion.PDF13;
                    break;
                case "URLS":
                    pdfVersion = PDFVersion.PDF13;
                    break;
                case "EmbeddedFiles":
                    pdfVersion = PDFVersion.PDF14;
                    break;
                case "AlternatePresentations":
                    // This case returns two flags OR-ed together: the version that introduced the
                    // entry and its PDF 2.0 deprecation.
                    pdfVersion = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
                    break;
                case "Renditions":
                    pdfVersion = PDFVersion.PDF15;
                    break;
                case "XFAResources":
                    // This entry is tied to an extension level of PDF 1.7 rather than to a base
                    // version.
                    pdfVersion = PDFVersion.PDF17Extension3;
                    break;
                default:
                    // Unknown names return plain None, with no obsolescence flag added.
                    pdfVersion = PDFVersion.None;
                    break;
            }
            return pdfVersion;
        }

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines, the method returns at once, but the finally block still
				// clears ValidationContext and calls Finish(this).
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				// Set before any entry is read and cleared in finally, so it never outlives this
				// call even when an entry throws.
				ValidationContext = validation;

				// Each Start names the entry that the following reports belong to, so it must come
				// before that entry's getter and Validate call.
				validation.Start("Dests");

				// Reading the property fills its cache as a side effect, so after validation the
				// trees stay loaded until ClearCache runs.
				NameTreeNodeElement<Element> value_Dests = EntryDests;
				if (value_Dests != null)
					value_Dests.Validate(validation);

				validation.Start("AP");

				NameTreeNodeElement<FormXObjectElement> value_AP = EntryAP;
				if (value_AP != null)
					value_AP.Validate(validation);

				validation.Start("JavaScript");

				NameTreeNodeElement<JavaScriptActionElement> value_JavaScript = EntryJavaScript;
				if (value_JavaScript != null)
					value_JavaScript.Validate(validation);

				validation.Start("Pages");

				NameTreeNodeElement<PageObjectElement> value_Pages = EntryPages;
				if (value_Pages != null)
					value_Pages.Validate(validation);

				validation.Start("Templates");

				NameTreeNodeElement<PageObjectElement> value_Templates = EntryTemplates;
				if (value_Templates != null)
					value_Templates.Validate(validation);

				validation.Start("IDS");

				NameTreeNodeElement<WebCaptureContentSetElement> value_IDS = EntryIDS;
				if (value_IDS != null)
					value_IDS.Validate(validation);

				validation.Start("URLS");

				NameTreeNodeElement<WebCaptureContentSetElement> value_URLS = EntryURLS;
				if (value_URLS != null)
					value_URLS.Validate(validation);

				validation.Start("EmbeddedFiles");

				NameTreeNodeElement<FileSpecificationElement> value_EmbeddedFiles = EntryEmbeddedFiles;
				if (value_EmbeddedFiles != null)
					value_EmbeddedFiles.Validate(validation);

				validation.Start("AlternatePresentations");

				NameTreeNodeElement<SlideshowElement> value_AlternatePresentations = EntryAlternatePresentations;
				if (value_AlternatePresentations != null)
					value_AlternatePresentations.Validate(validation);

				validation.Start("Renditions");

				NameTreeNodeElement<RenditionElement> value_Renditions = EntryRenditions;
				if (value_Renditions != null)
					value_Renditions.Validate(validation);

				validation.Start("XFAResources");

				NameTreeNodeElement<StreamElement> value_XFAResources = EntryXFAResources;
				if (value_XFAResources != null)
					value_XFAResources.Validate(validation);
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public NameTreeNodeElement<Element> EntryDests
		{
			get
			{
				// The getter tries again only while the cache is null, so an absent Dests entry is
				// looked up on every read.
				if (mEntryDests == null)
				{
					mEntryDests =
						GetElement<NameTreeNodeElement<Element>>("Dests", false) as NameTreeNodeElement<Element>;
					if (mEntryDests != null)
						mEntryDests.ElementFactory = ElementFactories.NamedDestinationFactory;
				}
				return mEntryDests;
			}
			set
			{
				// A tree given through the setter is cached as SetElement returns it; this code
				// never assigns ElementFactory on that path, so the destination factory applies
				// only to a tree loaded by the getter.
				mEntryDests = SetElement("Dests", false, null, value);
			}
		}
		
		public NameTreeNodeElement<FormXObjectElement> EntryAP
		{
			get
			{
				if (mEntryAP == null)
				{
					mEntryAP =
						GetElement<NameTreeNodeElement<FormXObjectElement>>("AP", false);
					if (mEntryAP != null)
						mEntryAP.ElementFactory = null;
				}
				return mEntryAP;
			}
			set
			{
				// Passes no factory to SetElement; the stored result replaces the cache, so later
				// reads skip the dictionary lookup.
				mEntryAP = SetElement("AP", false, null, value);
			}
		}
		
		public NameTreeNodeElement<JavaScriptActionElement> EntryJavaScript
		{
			get
			{
				if (mEntryJavaScript == null)
				{
					mEntryJavaScript =
						GetElement<NameTreeNodeElement<JavaScriptActionElement>>("JavaScript", false);
					if (mEntryJavaScript != null)
						mEntryJavaScript.ElementFactory = null;
				}
				return mEntryJavaScript;
			}
			set
			{
				mEntryJavaScript = SetElement("JavaScript", false, null, value);
			}
		}
		
		public NameTreeNodeElement<PageObjectElement> EntryPages
		{
			get
			{
				if (mEntryPages == null)
				{
					// Pages and Templates are both trees of page objects but are separate entries
					// with separate caches.
					mEntryPages =
						GetElement<NameTreeNodeElement<PageObjectElement>>("Pages", false);
					if (mEntryPages != null)
						mEntryPages.ElementFactory = null;
				}
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetElement("Pages", false, null, value);
			}
		}
		
		public NameTreeNodeElement<PageObjectElement> EntryTemplates
		{
			get
			{
				if (mEntryTemplates == null)
				{
					mEntryTemplates =
						GetElement<NameTreeNodeElement<PageObjectElement>>("Templates", false);
					if (mEntryTemplates != null)
						mEntryTemplates.ElementFactory = null;
				}
				return mEntryTemplates;
			}
			set
			{
				mEntryTemplates = SetElement("Templates", false, null, value);
			}
		}
		
		public NameTreeNodeElement<WebCaptureContentSetElement> EntryIDS
		{
			get
			{
				if (mEntryIDS == null)
				{
					// IDS and URLS share the web-capture value type but are read and written
					// independently.
					mEntryIDS =
						GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("IDS", false);
					if (mEntryIDS != null)
						mEntryIDS.ElementFactory = null;
				}
				return mEntryIDS;
			}
			set
			{
				mEntryIDS = SetElement("IDS", false, null, value);
			}
		}
		
		public NameTreeNodeElement<WebCaptureContentSetElement> EntryURLS
		{
			get
			{
				if (mEntryURLS == null)
				{
					mEntryURLS =
						GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("URLS", false);
					if (mEntryURLS != null)
						mEntryURLS.ElementFactory = null;
				}
				return mEntryURLS;
			}
			set
			{
				mEntryURLS = SetElement("URLS", false, null, value);
			}
		}

		public NameTreeNodeElement<FileSpecificationElement> EntryEmbeddedFiles
		{
			get
			{
				if (mEntryEmbeddedFiles == null)
				{
					// Holds file specifications, validated through the tree's own Validate call.
					mEntryEmbeddedFiles =
						GetElement<NameTreeNodeElement<FileSpecificationElement>>("EmbeddedFiles", false);
					if (mEntryEmbeddedFiles != null)
						mEntryEmbeddedFiles.ElementFactory = null;
				}
				return mEntryEmbeddedFiles;
			}
			set
			{
				mEntryEmbeddedFiles = SetElement("EmbeddedFiles", false, null, value);
			}
		}

		public NameTreeNodeElement<SlideshowElement> EntryAlternatePresentations
		{
			get
			{
				if (mEntryAlternatePresentations == null)
				{
					// The tree wrapper is the same as for the other entries; only GetEntryVersion
					// treats this entry differently.
					mEntryAlternatePresentations =
						GetElement<NameTreeNodeElement<SlideshowElement>>("AlternatePresentations", false);
					if (mEntryAlternatePresentations != null)
						mEntryAlternatePresentations.ElementFactory = null;
				}
				return mEntryAlternatePresentations;
			}
			set
			{
				mEntryAlternatePresentations = SetElement("AlternatePresentations", false, null, value);
			}
		}

		public NameTreeNodeElement<RenditionElement> EntryRenditions
		{
			get
			{
				if (mEntryRenditions == null)
				{
					mEntryRenditions =
						GetElement<NameTreeNodeElement<RenditionElement>>("Renditions", false);
					if (mEntryRenditions != null)
						mEntryRenditions.ElementFactory = null;
				}
				return mEntryRenditions;
			}
			set
			{
				mEntryRenditions = SetElement("Renditions", false, null, value);
			}
		}

		public NameTreeNodeElement<StreamElement> EntryXFAResources
		{
			get
			{
				if (mEntryXFAResources == null)
				{
					// Stream values are left to the tree's own handling; this getter adds nothing
					// beyond clearing the factory.
					mEntryXFAResources =
						GetElement<NameTreeNodeElement<StreamElement>>("XFAResources", false);
					if (mEntryXFAResources != null)
						mEntryXFAResources.ElementFactory = null;
				}
				return mEntryXFAResources;
			}
			set
			{
				mEntryXFAResources = SetElement("XFAResources", false, null, value);
			}
		}

		public override void ClearCache()
		{
			// Clears the base state first, then every tree cache, so the next getter call reloads
			// from the dictionary and reapplies the factory rule.
			base.ClearCache();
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
		
		/// <summary>
		/// Each field caches one entry's tree. It is filled by its getter or setter, emptied by
		/// ClearCache, and hidden from the debugger view.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryDests;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FormXObjectElement> mEntryAP;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<JavaScriptActionElement> mEntryJavaScript;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<PageObjectElement> mEntryPages;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<PageObjectElement> mEntryTemplates;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryIDS;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryURLS;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FileSpecificationElement> mEntryEmbeddedFiles;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<SlideshowElement> mEntryAlternatePresentations;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<RenditionElement> mEntryRenditions;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StreamElement> mEntryXFAResources;
}
}
