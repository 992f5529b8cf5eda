/*
 * Wraps a PDF dictionary atom as a typed FDF element, exposing each known entry through a property
 * and validating those entries. Most properties that return element objects cache their wrapper in
 * a protected field on first read, setters replace that cache, and ClearCache drops all of them.
 * Validate walks the entries in a fixed order, naming each key with validation.Start before
 * checking it and recursing into child elements. GetEntryVersion answers which PDF version
 * introduced a key, deferring to the base class first. Instances come from an existing atom with
 * its host, from an indirect object, or as a new dictionary created in another element's host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Handlers;
using WebAlvetor.ABCpdf12.Objects;
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Only dictionary atoms can back this class, because Assign refuses every other atom type.
	/// </summary>
	public class FDFElement : Element
	{
		/// <summary>
		/// Each mEntry field starts null and is filled by its property's first get, so it may be
		/// stale until ClearCache resets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFFieldElement> mEntryFields;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFPageElement> mEntryPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<AnnotationElement> mEntryAnnots;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryDifferences;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryEmbeddedFDFs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FDFJavaScriptElement mEntryJavaScript;

		public FDFElement()
		{
		}

		/// <summary>
		/// Throws ArgumentException whenever Assign returns false, which includes a non-dictionary
		/// atom.
		/// </summary>
		public FDFElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Throws ArgumentException when assigning from the indirect object fails.
		/// </summary>
		public FDFElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Indirect forces Indirect to true and Direct forces it to false, while Default leaves the
		/// value set by the base class. The relation only supplies the Host the new element is
		/// created in.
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

		/// <summary>
		/// Because of the short-circuit &amp;&amp;, the dictionary type test runs only after the
		/// base assignment has succeeded.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			// Passes the current Indirect flag so the copy keeps the same direct or indirect form.
			return Element.Clone<FDFElement>(this, Indirect);
		}

		/// <summary>
		/// A non-default version from the base class is returned unchanged, so only keys the base
		/// does not know are resolved here.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != default(PDFVersion))
			{
				return entryVersion;
			}
			// A null key, or one matching no case, keeps the default value the base returned.
			if (entry != null)
			{
				// Switching on length first means each key is compared against at most one
				// constant. For example, a 10-character key is tested only against the
				// EntryJavaScript key and yields PDF14 on a match.
				switch (entry.Length)
				{
				case 1:
					if (entry == am.bkh(-420757864))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 2:
					if (entry == am.bkh(-420805436))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 5:
					if (entry == am.bkh(-420746692))
					{
						entryVersion = PDFVersion.PDF13;
					}
					break;
				case 6:
					// Four keys share length 6, so the first character picks which single constant
					// to compare.
					switch (entry[0])
					{
					case 'F':
						if (entry == am.bkh(-420792778))
						{
							entryVersion = PDFVersion.PDF10;
						}
						break;
					case 'S':
						if (entry == am.bkh(-420792797))
						{
							entryVersion = PDFVersion.PDF10;
						}
						break;
					case 'A':
						if (entry == am.bkh(-420773179))
						{
							entryVersion = PDFVersion.PDF13;
						}
						break;
					case 'T':
						if (entry == am.bkh(-420791950))
						{
							entryVersion = PDFVersion.PDF14;
						}
						break;
					}
					break;
				case 8:
					if (entry == am.bkh(-420773055))
					{
						entryVersion = PDFVersion.PDF13;
					}
					break;
				case 10:
					if (entry == am.bkh(-420744072))
					{
						entryVersion = PDFVersion.PDF14;
					}
					break;
				case 11:
					if (entry == am.bkh(-420792641))
					{
						entryVersion = PDFVersion.PDF14;
					}
					break;
				case 12:
					if (entry == am.bkh(-420792804))
					{
						entryVersion = PDFVersion.PDF14;
					}
					break;
				}
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines the element the method returns at once, but the finally
				// block still calls Finish and clears ValidationContext.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// Set after base.Validate, so child checks below see this element's validation as
				// their context.
				ValidationContext = validation;
				// Each Start with a key makes the checks that follow report against that entry.
				validation.Start(am.bkh(-420757864));
				FileSpecificationElement entryF = EntryF;
				if (entryF != null)
				{
					entryF.Validate(validation);
				}
				validation.Start(am.bkh(-420805436));
				IList<string> entryID = EntryID;
				if (entryID != null)
				{
					int num = entryID.Count;
					// The ID array must hold exactly two strings. A three-item array reports (2,
					// 3), and checking then continues.
					if (num != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, num);
					}
					try
					{
						// The array carries the context only while its items are read, and the
						// finally block resets it even if a read throws.
						mEntryID.ValidationContext = ValidationContext;
						for (int i = 0; i < num; i++)
						{
							string text = entryID[i];
						}
					}
					finally
					{
						mEntryID.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420792778));
				ArrayElement<FDFFieldElement> entryFields = EntryFields;
				if (entryFields != null)
				{
					int count = entryFields.Count;
					try
					{
						mEntryFields.ValidationContext = ValidationContext;
						for (int j = 0; j < count; j++)
						{
							FDFFieldElement fDFFieldElement = entryFields[j];
							// Null slots in the array are skipped rather than reported.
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
				validation.Start(am.bkh(-420792797));
				string entryStatus = EntryStatus;
				validation.Start(am.bkh(-420746692));
				ArrayElement<FDFPageElement> entryPages = EntryPages;
				if (entryPages != null)
				{
					int num2 = entryPages.Count;
					try
					{
						mEntryPages.ValidationContext = ValidationContext;
						for (int k = 0; k < num2; k++)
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
				validation.Start(am.bkh(-420773055));
				string entryEncoding = EntryEncoding;
				// A missing encoding (null) passes. Any name other than the six accepted ones is
				// reported as an incorrect value.
				if (entryEncoding != am.bkh(-420792829) && entryEncoding != am.bkh(-420792716) && entryEncoding != am.bkh(-420792736) && entryEncoding != am.bkh(-420792750) && entryEncoding != am.bkh(-420792760) && entryEncoding != am.bkh(-420792762) && entryEncoding != null)
				{
					validation.ReportIncorrectEntryValue(entryEncoding);
				}
				validation.Start(am.bkh(-420773179));
				ArrayElement<AnnotationElement> entryAnnots = EntryAnnots;
				if (entryAnnots != null)
				{
					int count2 = entryAnnots.Count;
					try
					{
						mEntryAnnots.ValidationContext = ValidationContext;
						for (int l = 0; l < count2; l++)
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
				validation.Start(am.bkh(-420792641));
				StreamElement entryDifferences = EntryDifferences;
				if (entryDifferences != null)
				{
					// The differences stream must be an indirect object, so a null Ref is
					// reported. The stream is still validated afterwards.
					if (entryDifferences.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryDifferences.Validate(validation);
				}
				validation.Start(am.bkh(-420791950));
				string entryTarget = EntryTarget;
				validation.Start(am.bkh(-420792804));
				ArrayElement<FileSpecificationElement> entryEmbeddedFDFs = EntryEmbeddedFDFs;
				if (entryEmbeddedFDFs != null)
				{
					int count3 = entryEmbeddedFDFs.Count;
					try
					{
						mEntryEmbeddedFDFs.ValidationContext = ValidationContext;
						for (int m = 0; m < count3; m++)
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
				validation.Start(am.bkh(-420744072));
				FDFJavaScriptElement entryJavaScript = EntryJavaScript;
				if (entryJavaScript != null)
				{
					entryJavaScript.Validate(validation);
				}
			}
			catch (Exception e)
			{
				// Any exception is recorded against this element instead of propagating, so one
				// bad entry does not stop validation of the caller.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Each get after the first returns the cached wrapper without reading the dictionary
		/// again.
		/// </summary>
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
				{
					mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryF;
			}
			set
			{
				// The setter writes the entry and stores the returned element as the new cache.
				mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		/// <summary>
		/// Exposes the cached atomic string array as an IList, and Validate expects two items.
		/// </summary>
		public IList<string> EntryID
		{
			get
			{
				if (mEntryID == null)
				{
					mEntryID = GetAtomicArrayElement<string>(am.bkh(-420805436), false, AtomicTypes.Strings);
				}
				return mEntryID;
			}
			set
			{
				// The current cache is passed in along with the new value, and the result becomes
				// the cache.
				mEntryID = SetAtomicArrayElement(am.bkh(-420805436), AtomicTypes.Strings, mEntryID, value);
			}
		}

		public ArrayElement<FDFFieldElement> EntryFields
		{
			get
			{
				if (mEntryFields == null)
				{
					// Unlike the annotation and embedded-file arrays, no element factory is passed
					// here.
					mEntryFields = GetArrayElement<FDFFieldElement>(am.bkh(-420792778), false, false, false, null);
				}
				return mEntryFields;
			}
			set
			{
				mEntryFields = SetArrayElement(am.bkh(-420792778), false, false, false, null, value);
			}
		}

		/// <summary>
		/// Status has no backing field, so each get reads the dictionary afresh and ClearCache does
		/// not affect it.
		/// </summary>
		public string EntryStatus
		{
			get
			{
				return GetString(am.bkh(-420792797));
			}
			set
			{
				SetString(am.bkh(-420792797), value);
			}
		}

		public ArrayElement<FDFPageElement> EntryPages
		{
			get
			{
				if (mEntryPages == null)
				{
					mEntryPages = GetArrayElement<FDFPageElement>(am.bkh(-420746692), false, false, false, null);
				}
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetArrayElement(am.bkh(-420746692), false, false, false, null, value);
			}
		}

		/// <summary>
		/// Stored as a name rather than a string, and Validate checks it against six accepted
		/// names.
		/// </summary>
		public string EntryEncoding
		{
			get
			{
				return GetName(am.bkh(-420773055));
			}
			set
			{
				SetName(am.bkh(-420773055), value);
			}
		}

		public ArrayElement<AnnotationElement> EntryAnnots
		{
			get
			{
				if (mEntryAnnots == null)
				{
					// Annotation items go through ElementFactories.AutodetectFactory, while the
					// field and page arrays pass null.
					mEntryAnnots = GetArrayElement<AnnotationElement>(am.bkh(-420773179), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryAnnots;
			}
			set
			{
				mEntryAnnots = SetArrayElement(am.bkh(-420773179), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		public StreamElement EntryDifferences
		{
			get
			{
				if (mEntryDifferences == null)
				{
					// This is the only lookup here that passes true as its second argument, and
					// Validate separately requires the entry to be indirect.
					mEntryDifferences = GetElement<StreamElement>(am.bkh(-420792641), true, null);
				}
				return mEntryDifferences;
			}
			set
			{
				mEntryDifferences = SetElement(am.bkh(-420792641), true, null, value);
			}
		}

		/// <summary>
		/// Like Status, Target is uncached and read directly from the dictionary on every access.
		/// </summary>
		public string EntryTarget
		{
			get
			{
				return GetString(am.bkh(-420791950));
			}
			set
			{
				SetString(am.bkh(-420791950), value);
			}
		}

		public ArrayElement<FileSpecificationElement> EntryEmbeddedFDFs
		{
			get
			{
				if (mEntryEmbeddedFDFs == null)
				{
					// Items are wrapped with the same file specification factory that EntryF uses.
					mEntryEmbeddedFDFs = GetArrayElement<FileSpecificationElement>(am.bkh(-420792804), false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryEmbeddedFDFs;
			}
			set
			{
				mEntryEmbeddedFDFs = SetArrayElement(am.bkh(-420792804), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		public FDFJavaScriptElement EntryJavaScript
		{
			get
			{
				if (mEntryJavaScript == null)
				{
					mEntryJavaScript = GetElement<FDFJavaScriptElement>(am.bkh(-420744072), false, null);
				}
				return mEntryJavaScript;
			}
			set
			{
				mEntryJavaScript = SetElement(am.bkh(-420744072), false, null, value);
			}
		}

		/// <summary>
		/// Resets every cached wrapper so the next property get rebuilds it from the dictionary.
		/// Status, Target and Encoding are not cached and so need no reset.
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
