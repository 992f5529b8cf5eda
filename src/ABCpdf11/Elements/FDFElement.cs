/*
 * Gives typed access to the entries of an FDF dictionary atom and checks them. Entries that hold
 * child objects are wrapped lazily. Each wrapper is looked up on first getter access, cached in a
 * protected field, replaced by its setter and dropped by ClearCache. Plain string and name entries
 * go straight to the dictionary through GetString or GetName. Validate visits every known key in a
 * fixed order, marks each key with validation.Start and recurses into the child elements.
 * GetEntryVersion gives the lowest PDF version for each key when the base class has none.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Helpers;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class FDFElement : Element
	{
		/// <summary>
		/// Cached wrapper for "F". Null means not looked up yet or absent, so while it stays null
		/// the getter repeats the lookup on each access.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFFieldElement> mEntryFields;

		/// <summary>
		/// No cache field; every get and set goes straight to the dictionary.
		/// </summary>
		public string EntryStatus
		{
			get
			{
				return GetString("Status");
			}
			set
			{
				SetString("Status", value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFPageElement> mEntryPages;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<AnnotationElement> mEntryAnnots;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryDifferences;

		public string EntryTarget
		{
			get
			{
				return GetString("Target");
			}
			set
			{
				SetString("Target", value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryEmbeddedFDFs;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FDFJavaScriptElement mEntryJavaScript;

		/// <summary>
		/// Creates no atom. The other constructors chain here and then attach or create one.
		/// </summary>
		public FDFElement()
		{
		}

		/// <summary>
		/// Throws whenever Assign rejects the input, including a valid atom that is not a DictAtom.
		/// </summary>
		public FDFElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("atom is not a valid FDF");
			}
		}

		public FDFElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("the given object is not a valid FDF");
			}
		}

		/// <summary>
		/// Indirect forces Indirect to true and Direct forces it to false. Default leaves Indirect
		/// as it already is. Create uses relation's host, so the new dictionary belongs to the same
		/// document as relation.
		/// </summary>
		public FDFElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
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
			// base.Assign runs first, so base.Atom has been set before the DictAtom check. With
			// &&, a failed base.Assign skips that check.
			return base.Assign(atom, host) && base.Atom is DictAtom;
		}

		public override object Clone()
		{
			// Passes the current Indirect flag so the copy keeps the same direct or indirect form.
			return Clone<FDFElement>(this, Indirect);
		}

		/// <summary>
		/// A non-default version from the base class wins. Only otherwise does the switch apply,
		/// and unlisted keys return default. For example, "Annots" gives PDF13 when the base
		/// returns default.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != default(PDFVersion))
			{
				return entryVersion;
			}
			switch (entry)
			{
			case "F":
			case "ID":
			case "Fields":
			case "Status":
				entryVersion = PDFVersion.PDF10;
				break;
			case "Pages":
			case "Encoding":
			case "Annots":
				entryVersion = PDFVersion.PDF13;
				break;
			case "Differences":
			case "Target":
			case "EmbeddedFDFs":
			case "JavaScript":
				entryVersion = PDFVersion.PDF14;
				break;
			}
			return entryVersion;
		}

		/// <summary>
		/// Returns early when validation.Start(this) is false. ValidationContext stays set for the
		/// whole walk, so child arrays and ReportNotIndirectObject can report through it. Any
		/// exception goes to ReportException instead of propagating. The finally block always
		/// clears the context and calls Finish.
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
				// Each key is marked with Start before its getter runs, so problems found while
				// reading or checking it are reported under that key.
				validation.Start("F");
				FileSpecificationElement entryF = EntryF;
				if (entryF != null)
				{
					entryF.Validate(validation);
				}
				validation.Start("ID");
				IList<string> entryID = EntryID;
				int count;
				if (entryID != null)
				{
					count = entryID.Count;
					// ID should hold exactly two strings. A three-item array reports (2, 3), and
					// the loop below still reads all three items.
					if (count != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, count);
					}
					try
					{
						// A non-null entryID is the cached mEntryID that the getter just filled,
						// so this field is set. The finally block resets its context even if
						// reading an item throws.
						mEntryID.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							string text = entryID[i];
						}
					}
					finally
					{
						mEntryID.ValidationContext = null;
					}
				}
				validation.Start("Fields");
				ArrayElement<FDFFieldElement> entryFields = EntryFields;
				if (entryFields != null)
				{
					int count2 = entryFields.Count;
					try
					{
						mEntryFields.ValidationContext = ValidationContext;
						for (int j = 0; j < count2; j++)
						{
							FDFFieldElement fDFFieldElement = entryFields[j];
							// Null items are skipped. Each non-null field validates itself under
							// the same validation object.
							if (fDFFieldElement != null)
							{
								fDFFieldElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start("Status");
				string entryStatus = EntryStatus;
				validation.Start("Pages");
				ArrayElement<FDFPageElement> entryPages = EntryPages;
				if (entryPages != null)
				{
					count = entryPages.Count;
					try
					{
						mEntryPages.ValidationContext = ValidationContext;
						for (int k = 0; k < count; k++)
						{
							FDFPageElement fDFPageElement = entryPages[k];
							if (fDFPageElement != null)
							{
								fDFPageElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryPages.ValidationContext = null;
					}
				}
				validation.Start("Encoding");
				string entryEncoding = EntryEncoding;
				// Encoding passes when it is absent (null) or one of the listed names. Any other
				// name is reported with its value.
				if (entryEncoding != "Shift-JIS" && entryEncoding != "GBnc-EUC" && entryEncoding != "GBnct-EUC" && entryEncoding != "MNs-EUC" && entryEncoding != "KSCms-UHC" && entryEncoding != "UTFa-16" && entryEncoding != null)
				{
					validation.ReportIncorrectEntryValue(entryEncoding);
				}
				validation.Start("Annots");
				ArrayElement<AnnotationElement> entryAnnots = EntryAnnots;
				if (entryAnnots != null)
				{
					int count3 = entryAnnots.Count;
					try
					{
						mEntryAnnots.ValidationContext = ValidationContext;
						for (int l = 0; l < count3; l++)
						{
							AnnotationElement annotationElement = entryAnnots[l];
							if (annotationElement != null)
							{
								annotationElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryAnnots.ValidationContext = null;
					}
				}
				validation.Start("Differences");
				StreamElement entryDifferences = EntryDifferences;
				if (entryDifferences != null)
				{
					// Differences must be an indirect stream, so a stream with no Ref is reported.
					// The stream is still validated either way.
					if (entryDifferences.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryDifferences.Validate(validation);
				}
				validation.Start("Target");
				string entryTarget = EntryTarget;
				validation.Start("EmbeddedFDFs");
				ArrayElement<FileSpecificationElement> entryEmbeddedFDFs = EntryEmbeddedFDFs;
				if (entryEmbeddedFDFs != null)
				{
					int count4 = entryEmbeddedFDFs.Count;
					try
					{
						mEntryEmbeddedFDFs.ValidationContext = ValidationContext;
						for (int m = 0; m < count4; m++)
						{
							FileSpecificationElement fileSpecificationElement = entryEmbeddedFDFs[m];
							if (fileSpecificationElement != null)
							{
								fileSpecificationElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryEmbeddedFDFs.ValidationContext = null;
					}
				}
				validation.Start("JavaScript");
				FDFJavaScriptElement entryJavaScript = EntryJavaScript;
				if (entryJavaScript != null)
				{
					entryJavaScript.Validate(validation);
				}
			}
			catch (Exception t)
			{
				validation.ReportException(this, t);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
				{
					// The lookup runs only while the cache is null. An absent entry is therefore
					// retried on every access.
					mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		public IList<string> EntryID
		{
			get
			{
				if (mEntryID == null)
				{
					mEntryID = GetAtomicArrayElement<string>("ID", false, AtomicTypes.Strings);
				}
				return mEntryID;
			}
			set
			{
				// The current cached array goes to SetAtomicArrayElement along with the new list,
				// and the result replaces the cache.
				mEntryID = SetAtomicArrayElement("ID", AtomicTypes.Strings, mEntryID, value);
			}
		}

		public ArrayElement<FDFFieldElement> EntryFields
		{
			get
			{
				if (mEntryFields == null)
				{
					// Fields and Pages pass a null factory. Annots and EmbeddedFDFs pass an
					// explicit one.
					mEntryFields = GetArrayElement<FDFFieldElement>("Fields", false, false, false, null);
				}
				return mEntryFields;
			}
			set
			{
				mEntryFields = SetArrayElement<FDFFieldElement>("Fields", false, false, false, null, value);
			}
		}

		public ArrayElement<FDFPageElement> EntryPages
		{
			get
			{
				if (mEntryPages == null)
				{
					mEntryPages = GetArrayElement<FDFPageElement>("Pages", false, false, false, null);
				}
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetArrayElement<FDFPageElement>("Pages", false, false, false, null, value);
			}
		}

		public string EntryEncoding
		{
			get
			{
				// A name entry with no cache, read fresh on each access.
				return GetName("Encoding");
			}
			set
			{
				SetName("Encoding", value);
			}
		}

		public ArrayElement<AnnotationElement> EntryAnnots
		{
			get
			{
				if (mEntryAnnots == null)
				{
					// Items are built through AutodetectFactory, unlike the null factory used for
					// Fields and Pages.
					mEntryAnnots = GetArrayElement<AnnotationElement>("Annots", false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryAnnots;
			}
			set
			{
				mEntryAnnots = SetArrayElement<AnnotationElement>("Annots", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		public StreamElement EntryDifferences
		{
			get
			{
				if (mEntryDifferences == null)
				{
					// The only entry here fetched with true as the second argument. It matches the
					// indirect-stream check in Validate.
					mEntryDifferences = GetElement<StreamElement>("Differences", true, null);
				}
				return mEntryDifferences;
			}
			set
			{
				mEntryDifferences = SetElement<StreamElement>("Differences", true, null, value);
			}
		}

		public ArrayElement<FileSpecificationElement> EntryEmbeddedFDFs
		{
			get
			{
				if (mEntryEmbeddedFDFs == null)
				{
					mEntryEmbeddedFDFs = GetArrayElement<FileSpecificationElement>("EmbeddedFDFs", false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryEmbeddedFDFs;
			}
			set
			{
				mEntryEmbeddedFDFs = SetArrayElement<FileSpecificationElement>("EmbeddedFDFs", false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		public FDFJavaScriptElement EntryJavaScript
		{
			get
			{
				if (mEntryJavaScript == null)
				{
					mEntryJavaScript = GetElement<FDFJavaScriptElement>("JavaScript", false, null);
				}
				return mEntryJavaScript;
			}
			set
			{
				mEntryJavaScript = SetElement<FDFJavaScriptElement>("JavaScript", false, null, value);
			}
		}

		/// <summary>
		/// Drops every cached wrapper so the next getter reads the dictionary again. Status, Target
		/// and Encoding have no cache and need no reset. Call this after the underlying dictionary
		/// changes by any route other than these setters, or the getters keep returning stale
		/// wrappers.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryID = null;
			mEntryFields = null;
			mEntryPages = null;
			mEntryAnnots = null;
			mEntryDifferences = null;
			mEntryEmbeddedFDFs = null;
			mEntryJavaScript = null;
		}
	}
}
