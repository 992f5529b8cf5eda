using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	///   Provides access to a NameDictionary element.
	/// </summary>
	public class NameDictionaryElement : Element
	{
		/// <summary>
		///   Creates a <b>NameDictionaryElement</b> element with a new PDF dictionary instance.
		///   <note>This method is rarely used.</note>
		/// </summary>
		public NameDictionaryElement() : base() { }

		/// <summary>
		///   Provides access to a <b>NameDictionaryElement</b> element with the specified
		///   <paramref name="atom">instance</paramref> and <paramref name="host"/> objects.
		///   <note>This method is rarely used.</note>
		/// </summary>
		/// <param name="atom">Specifies the underlying PDF atom.</param>
		/// <param name="host">Specifies the host object.</param>
		/// <exception cref="System.ArgumentException">
		///	Thrown if <paramref name="atom"/> and <paramref name="host"/> are not
		///   compatible.
		/// </exception>
		public NameDictionaryElement(Atoms.Atom atom, Objects.IndirectObject host)
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Atom/host not compatible with element");
		}

		/// <summary>
		///   Provides access to a <b>NameDictionaryElement</b> element with the specified
		///   indirect <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj">Specifies the underlying indirect object.</param>
		/// <exception cref="System.ArgumentException">
		///	Thrown if <paramref name="obj"/> is not a dictionary.
		/// </exception>
		public NameDictionaryElement(Objects.IndirectObject obj)
		{
			if (!Assign(obj))
				throw new ArgumentException("Atom not compatible with element");
		}

		/// <summary>
		///   Provides access to a <b>NameDictionaryElement</b> element using the same
		///   underlying source as <paramref name="relation"/>.
		/// </summary>
		/// <param name="relation">Specifies the relation sharing the same underlying source.</param>
		/// <param name="options">Specifies indirect &amp; cloning options.</param>
		public NameDictionaryElement(Element relation, CreationOptions options = CreationOptions.Default) : base()
		{
			// Only Indirect and Direct force the flag; any other option value leaves Indirect at
			// whatever the base constructor set.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the host of relation, so both elements share one
			// underlying source; a null relation fails here.
			Create(relation.Host);
		}

		/// <summary>
		///   Determines whether <paramref name="atom"/> and <paramref name="host"/> can be
		///   assigned to this element.
		/// </summary>
		/// <param name="atom">Specifies the atom.</param>
		/// <param name="host">Specifies the host object or <b>null</b>.</param>
		/// <returns>
		///	<b>true</b> if <paramref name="atom"/> and <paramref name="host"/> are
		///	compatible with this element, otherwise <b>false</b>.
		/// </returns>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Base assignment must succeed before Atom is tested, because Atom is only set by that
			// call; a non-dictionary atom is rejected even when the host fits.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>
		///   Clones this element and, optionally, the associated host object.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override Object Clone()
		{
			// Passing Indirect makes the clone copy the host object only when this element is
			// indirect.
			return Clone<NameDictionaryElement>(this, Indirect);
		}

		/// <exclude />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries the base class knows take precedence; the switch is reached only when the
			// base reports NotSpecified.
			PDFVersion lRet = base.GetEntryVersion(entry);
			if (lRet != PDFVersion.NotSpecified) return lRet;

			switch (entry)
			{
				case "Dests": return PDFVersion.PDF12;
				case "AP": return PDFVersion.PDF13;
				case "JavaScript": return PDFVersion.PDF13;
				case "Pages": return PDFVersion.PDF13;
				case "Templates": return PDFVersion.PDF13;
				case "IDS": return PDFVersion.PDF13;
				case "URLS": return PDFVersion.PDF13;
				case "EmbeddedFiles": return PDFVersion.PDF14;
				// Flags are combined so the entry reports both its introduction in PDF 1.4 and its
				// deprecation in PDF 2.0.
				case "AlternatePresentations": return PDFVersion.PDF20Deprecated | PDFVersion.PDF14;
				case "Renditions": return PDFVersion.PDF15;
				case "XFAResources": return PDFVersion.PDF17Extension3;
				// Unknown keys report NotSpecified rather than failing, so callers must treat that
				// value as "no requirement".
				default: return PDFVersion.NotSpecified;
			}
		}

		/// <summary>
		///   Validates the underlying PDF dictionary and all child elements.
		/// </summary>
		/// <param name="validation">Specifies the validation state.</param>
		public override void Validate(Validation validation) { try
		{
			// A false result means this element is not to be validated now, so the method returns
			// before touching ValidationContext; the finally block still calls Finish.
			if (!validation.Start(this)) return;

			base.Validate(validation);
			// Set after base validation so child validation below can see this context; the
			// finally block clears it even when a child throws.
			ValidationContext = validation;

			{ validation.Start("Dests"); var e = EntryDests; if (e != null) e.Validate(validation); }
			{ validation.Start("AP"); var e = EntryAP; if (e != null) e.Validate(validation); }
			{ validation.Start("JavaScript"); var e = EntryJavaScript; if (e != null) e.Validate(validation); }
			{ validation.Start("Pages"); var e = EntryPages; if (e != null) e.Validate(validation); }
			{ validation.Start("Templates"); var e = EntryTemplates; if (e != null) e.Validate(validation); }
			{ validation.Start("IDS"); var e = EntryIDS; if (e != null) e.Validate(validation); }
			{ validation.Start("URLS"); var e = EntryURLS; if (e != null) e.Validate(validation); }
			{ validation.Start("EmbeddedFiles"); var e = EntryEmbeddedFiles; if (e != null) e.Validate(validation); }
			{ validation.Start("AlternatePresentations"); var e = EntryAlternatePresentations; if (e != null) e.Validate(validation); }
			{ validation.Start("Renditions"); var e = EntryRenditions; if (e != null) e.Validate(validation); }
			{ validation.Start("XFAResources"); var e = EntryXFAResources; if (e != null) e.Validate(validation); }
		}
		catch (Exception e) { validation.ReportException(this, e);
		} finally { ValidationContext = null; validation.Finish(this); }}

		/// <summary>
		///   Gets and sets the value for the dictionary entry "Dests".
		///   <note>Read/Write <see cref="NameTreeNodeElement{Element}"/></note>
		/// </summary>
		public NameTreeNodeElement<Element> EntryDests
		{
			get
			{
				if (mEntryDests == null)
				{
					// A missing entry leaves the field null, so the next read looks up the
					// dictionary again instead of caching the absence.
					mEntryDests = GetElement<NameTreeNodeElement<Element>>("Dests");
					if (mEntryDests != null)
						mEntryDests.ElementFactory = ElementFactories.NamedDestinationFactory;
				}
				// The cached field is returned until ClearCache runs, so edits made to the
				// dictionary without going through this element are not seen.
				return mEntryDests;
			}
			set
			{
				// The field stores the return value of SetElement, not value itself, so later
				// reads use that result.
				mEntryDests = SetElement("Dests", value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<Element> mEntryDests = null;

		/// <summary>
		///   Gets and sets the value for the dictionary entry "AP".
		///   <note>Read/Write <see cref="NameTreeNodeElement{FormXObjectElement}"/></note>
		/// </summary>
		public NameTreeNodeElement<FormXObjectElement> EntryAP
		{
			get
			{
				if (mEntryAP == null)
				{
					mEntryAP = GetElement<NameTreeNodeElement<FormXObjectElement>>("AP");
					if (mEntryAP != null)
						mEntryAP.ElementFactory = null;
				}
				return mEntryAP;
			}
			set
			{
				mEntryAP = SetElement("AP", value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<FormXObjectElement> mEntryAP = null;

		/// <summary>
		///   Gets and sets the value for the dictionary entry "JavaScript".
		///   <note>Read/Write <see cref="NameTreeNodeElement{JavaScriptActionElement}"/></note>
		/// </summary>
		public NameTreeNodeElement<JavaScriptActionElement> EntryJavaScript
		{
			get
			{
				if (mEntryJavaScript == null)
				{
					mEntryJavaScript = GetElement<NameTreeNodeElement<JavaScriptActionElement>>("JavaScript");
					if (mEntryJavaScript != null)
						mEntryJavaScript.ElementFactory = null;
				}
				return mEntryJavaScript;
			}
			set
			{
				mEntryJavaScript = SetElement("JavaScript", value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<JavaScriptActionElement> mEntryJavaScript = null;

		/// <summary>
		///   Gets and sets the value for the dictionary entry "Pages".
		///   <note>Read/Write <see cref="NameTreeNodeElement{PageObjectElement}"/></note>
		/// </summary>
		public NameTreeNodeElement<PageObjectElement> EntryPages
		{
			get
			{
				if (mEntryPages == null)
				{
					mEntryPages = GetElement<NameTreeNodeElement<PageObjectElement>>("Pages");
					if (mEntryPages != null)
						mEntryPages.ElementFactory = null;
				}
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetElement("Pages", value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<PageObjectElement> mEntryPages = null;

		/// <summary>
		///   Gets and sets the value for the dictionary entry "Templates".
		///   <note>Read/Write <see cref="NameTreeNodeElement{PageObjectElement}"/></note>
		/// </summary>
		public NameTreeNodeElement<PageObjectElement> EntryTemplates
		{
			get
			{
				if (mEntryTemplates == null)
				{
					mEntryTemplates = GetElement<NameTreeNodeElement<PageObjectElement>>("Templates");
					if (mEntryTemplates != null)
						mEntryTemplates.ElementFactory = null;
				}
				return mEntryTemplates;
			}
			set
			{
				mEntryTemplates = SetElement("Templates", value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<PageObjectElement> mEntryTemplates = null;

		/// <summary>
		///   Gets and sets the value for the dictionary entry "IDS".
		///   <note>Read/Write <see cref="NameTreeNodeElement{WebCaptureContentSetElement}"/></note>
		/// </summary>
		public NameTreeNodeElement<WebCaptureContentSetElement> EntryIDS
		{
			get
			{
				if (mEntryIDS == null)
				{
					mEntryIDS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("IDS");
					if (mEntryIDS != null)
						mEntryIDS.ElementFactory = null;
				}
				return mEntryIDS;
			}
			set
			{
				mEntryIDS = SetElement("IDS", value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryIDS = null;

		/// <summary>
		///   Gets and sets the value for the dictionary entry "URLS".
		///   <note>Read/Write <see cref="NameTreeNodeElement{WebCaptureContentSetElement}"/></note>
		/// </summary>
		public NameTreeNodeElement<WebCaptureContentSetElement> EntryURLS
		{
			get
			{
				if (mEntryURLS == null)
				{
					mEntryURLS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("URLS");
					if (mEntryURLS != null)
						mEntryURLS.ElementFactory = null;
				}
				return mEntryURLS;
			}
			set
			{
				mEntryURLS = SetElement("URLS", value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryURLS = null;

		/// <summary>
		///   Gets and sets the value for the dictionary entry "EmbeddedFiles".
		///   <note>Read/Write <see cref="NameTreeNodeElement{FileSpecificationElement}"/></note>
		/// </summary>
		public NameTreeNodeElement<FileSpecificationElement> EntryEmbeddedFiles
		{
			get
			{
				if (mEntryEmbeddedFiles == null)
				{
					mEntryEmbeddedFiles = GetElement<NameTreeNodeElement<FileSpecificationElement>>("EmbeddedFiles");
					if (mEntryEmbeddedFiles != null)
						mEntryEmbeddedFiles.ElementFactory = null;
				}
				return mEntryEmbeddedFiles;
			}
			set
			{
				mEntryEmbeddedFiles = SetElement("EmbeddedFiles", value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<FileSpecificationElement> mEntryEmbeddedFiles = null;

		/// <summary>
		///   Gets and sets the value for the dictionary entry "AlternatePresentations".
		///   <note>Read/Write <see cref="NameTreeNodeElement{SlideshowElement}"/></note>
		/// </summary>
		public NameTreeNodeElement<SlideshowElement> EntryAlternatePresentations
		{
			get
			{
				if (mEntryAlternatePresentations == null)
				{
					mEntryAlternatePresentations = GetElement<NameTreeNodeElement<SlideshowElement>>("AlternatePresentations");
					if (mEntryAlternatePresentations != null)
						mEntryAlternatePresentations.ElementFactory = null;
				}
				return mEntryAlternatePresentations;
			}
			set
			{
				mEntryAlternatePresentations = SetElement("AlternatePresentations", value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<SlideshowElement> mEntryAlternatePresentations = null;

		/// <summary>
		///   Gets and sets the value for the dictionary entry "Renditions".
		///   <note>Read/Write <see cref="NameTreeNodeElement{RenditionElement}"/></note>
		/// </summary>
		public NameTreeNodeElement<RenditionElement> EntryRenditions
		{
			get
			{
				if (mEntryRenditions == null)
				{
					mEntryRenditions = GetElement<NameTreeNodeElement<RenditionElement>>("Renditions");
					if (mEntryRenditions != null)
						mEntryRenditions.ElementFactory = null;
				}
				return mEntryRenditions;
			}
			set
			{
				mEntryRenditions = SetElement("Renditions", value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<RenditionElement> mEntryRenditions = null;

		/// <summary>
		///   Gets and sets the value for the dictionary entry "XFAResources".
		///   <note>Read/Write <see cref="NameTreeNodeElement{StreamElement}"/></note>
		/// </summary>
		public NameTreeNodeElement<StreamElement> EntryXFAResources
		{
			get
			{
				if (mEntryXFAResources == null)
				{
					mEntryXFAResources = GetElement<NameTreeNodeElement<StreamElement>>("XFAResources");
					if (mEntryXFAResources != null)
						mEntryXFAResources.ElementFactory = null;
				}
				return mEntryXFAResources;
			}
			set
			{
				mEntryXFAResources = SetElement("XFAResources", value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<StreamElement> mEntryXFAResources = null;

		/// <exclude />
		public override void ClearCache()
		{
			// Base state is cleared first; nulling every field makes each Entry getter fetch again
			// from the dictionary on its next read.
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
	}

	/// <exclude />
	public class NameOrNumberTreeDebugView<TVal>
	{
		/// <summary>
		/// Debugger type proxy: the debugger passes the collection being shown, so null cannot be
		/// wrapped and is rejected.
		/// </summary>
		public NameOrNumberTreeDebugView(ICollection<TVal> collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");

			items = collection;
		}

		/// <summary>
		/// RootHidden shows the elements directly beneath the collection in the debugger, with no
		/// Items node around them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public TVal[] Items
		{
			get
			{
				// A new array is filled on every read, so the debugger shows the collection as it
				// is at that moment; an empty collection gives a zero-length array.
				TVal[] items = new TVal[this.items.Count];
				this.items.CopyTo(items, 0);
				return items;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<TVal> items;
	}
}
