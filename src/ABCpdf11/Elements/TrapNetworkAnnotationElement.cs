using SysDebug = System.Diagnostics.Debug;
using System;
using System.Reflection.Emit;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using SysInt = System.Int32;
using SysFlo = System.Single;
using SysDou = System.Double;
using SysRegex = System.Text.RegularExpressions.Regex;
using SysEncoding = System.Text.Encoding;
using SysMath = WebAlvetor.ABCpdf11.SysMathInternal;
using SysMathB = System.Math;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A PDF trap network annotation element.
	/// </summary>
	public class TrapNetworkAnnotationElement : AnnotationElement
	{
		/// <summary>
		/// Initializes a new instance of the TrapNetworkAnnotationElement class.
		/// </summary>
		public TrapNetworkAnnotationElement()
		{
			// Trap network annotations default to indirect objects; the relation constructor can
			// still override this with the Direct option.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the TrapNetworkAnnotationElement class with an Atom and a host.
		/// </summary>
		/// <param name="atom">The Atom containing the PDF trap network annotation.</param>
		/// <param name="host">The IndirectObject that is host the TrapNetworkAnnotationElement.</param>
		/// <exception cref="ArgumentException">atom is not a valid DictAtom for this class or host is null.</exception>
		public TrapNetworkAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom is not a valid DictAtom for this class or host is null.");
		}

		/// <summary>
		/// Initializes a new instance of the TrapNetworkAnnotationElement class with an IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject containing the PDF trap network annotation.</param>
		/// <exception cref="ArgumentException">obj is not a valid DictAtom for this class or obj is null.</exception>
		public TrapNetworkAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj is not a valid DictAtom for this class or obj is null.");
		}

		/// <summary>
		/// Initializes a new instance of the TrapNetworkAnnotationElement class with a Element and a CreationOptions.
		/// </summary>
		/// <param name="relation">The Element that will host this TrapNetworkAnnotationElement.</param>
		/// <param name="options">Creation options for the Element.</param>
		/// <exception cref="ArgumentNullException">relation is null.</exception>
		/// <exception cref="ArgumentException">relation.Host is not set.</exception>
		public TrapNetworkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Returns a copy of the TrapNetworkAnnotationElement.
		/// The copy may be edited without affecting the original, but must be added to a document's resources to take affect.
		/// </summary>
		/// <returns>A copy of the TrapNetworkAnnotationElement.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// LastModified, Version and AnnotStates are listed as required, but Validate checks
			// only Subtype for presence.
			entries.AddRange(new string[]{"Subtype", "LastModified", "Version", "AnnotStates"});
		}


		/// <summary>
		/// Get the PDF version that an entry was added in.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>PDF version that the entry was introduced in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// Entries known to AnnotationElement keep the base version.
			if (result != 0) return result;
			switch(entry)
			{
				case "Subtype" : return PDFVersion.PDF10; 
				// LastModified is the only entry here reported as PDF 1.4; the others are PDF 1.0.
				case "LastModified" : return PDFVersion.PDF14; 
				case "Version" : return PDFVersion.PDF10; 
				case "AnnotStates" : return PDFVersion.PDF10; 
				case "FontFauxing" : return PDFVersion.PDF10; 
			}
			return result;
		}

		/// <summary>
		/// Check an TrapNetworkAnnotationElement and all sub-elements are PDF specification compliant.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);

				// set validation context (temporarily) to the element's 
				// host document for the purpose of resolving named destinations
				ValidationContext = validation;

				// if this entry is found...
				validation.Start("Subtype");
				String objEntrySubtype = EntrySubtype;
				// check it is available
				if (objEntrySubtype == null)
					validation.ReportMissingRequiredEntry();
				// check it has fixed values
				switch(objEntrySubtype)
				{
					case "TrapNet" : break;
					case null: break;
					default: validation.ReportIncorrectEntryValue(objEntrySubtype); break;
				}

				// if this element is found
				validation.Start("LastModified");
				// LastModified is only read, so neither its presence nor its date format is
				// checked.
				String objEntryLastModified = EntryLastModified;

				// if this entry is found...
				validation.Start("Version");
				ArrayElement<Element> objEntryVersion = EntryVersion;
				// check its sub-elements
				Element objEntryVersionItem;
				// Reading EntryVersion fills mEntryVersion, so the field is non-null inside this
				// block whenever the array exists.
				if (objEntryVersion != null)
				{
					Int32 objEntryVersionCount = objEntryVersion.Count;
					try
					{
						// The array shares this element's validation context only for the loop,
						// and the finally block clears it even if an item throws.
						mEntryVersion.ValidationContext = ValidationContext;
						for(Int32 i = 0; i < objEntryVersionCount; i++)
						{
							objEntryVersionItem = objEntryVersion[i];
							// Null array items are skipped rather than reported.
							if (objEntryVersionItem != null) objEntryVersionItem.Validate(validation);
						}
					}
					finally
					{
						mEntryVersion.ValidationContext = null;
					}
				}

				// if this entry is found...
				validation.Start("AnnotStates");
				// AnnotStates holds names only; its items are read but not checked against any
				// value list.
				IList<string> objEntryAnnotStates = EntryAnnotStates;
				// check its sub-elements
				if (objEntryAnnotStates != null)
				{
					Int32 objEntryAnnotStatesCount = objEntryAnnotStates.Count;
					try
					{
						mEntryAnnotStates.ValidationContext = ValidationContext;
						for(Int32 i = 0; i < objEntryAnnotStatesCount; i++)
						{
							string objEntryAnnotStatesItem = objEntryAnnotStates[i];
						}
					}
					finally
					{
						mEntryAnnotStates.ValidationContext = null;
					}
				}

				// if this entry is found...
				validation.Start("FontFauxing");
				// FontFauxing is optional, so when it is absent nothing is reported, and present
				// font dictionaries are validated one by one.
				ArrayElement<FontElement> objEntryFontFauxing = EntryFontFauxing;
				// check its sub-elements
				FontElement objEntryFontFauxingItem;
				if (objEntryFontFauxing != null)
				{
					Int32 objEntryFontFauxingCount = objEntryFontFauxing.Count;
					try
					{
						mEntryFontFauxing.ValidationContext = ValidationContext;
						for(Int32 i = 0; i < objEntryFontFauxingCount; i++)
						{
							objEntryFontFauxingItem = objEntryFontFauxing[i];
							if (objEntryFontFauxingItem != null) objEntryFontFauxingItem.Validate(validation);
						}
					}
					finally
					{
						mEntryFontFauxing.ValidationContext = null;
					}
				}

			}
			catch(Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		/// <summary>
		/// Gets or sets the 'LastModified' entry.
		/// </summary>
		/// <remarks>This entry is required.</remarks>
		public String EntryLastModified
		{
			get
			{
				return GetString("LastModified");
			}
			set
			{
				SetString("LastModified", value);
			}
		}
		/// <summary>
		/// Gets or sets the 'Version' entry.
		/// </summary>
		/// <remarks>This entry is required.</remarks>
		public ArrayElement<Element> EntryVersion
		{
			get
			{
				// The first read creates the array wrapper and caches it; an absent entry leaves
				// the cache null, so the lookup runs again on the next read.
				if (mEntryVersion == null)
					mEntryVersion = GetArrayElement<Element>("Version", false, false, false, ElementFactories.AutodetectFactory);
				return mEntryVersion;
			}
			set
			{
				mEntryVersion = SetArrayElement<Element>("Version", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cached instance for EntryVersion.
		/// </summary>
		protected ArrayElement<Element> mEntryVersion;
		/// <summary>
		/// Gets or sets the 'AnnotStates' entry.
		/// </summary>
		/// <remarks>This entry is required.</remarks>
		public IList<String> EntryAnnotStates
		{
			get
			{
				if (mEntryAnnotStates == null)
					// get atomic array element
					mEntryAnnotStates = GetAtomicArrayElement<String>("AnnotStates", false, AtomicTypes.Names);
				return mEntryAnnotStates;
			}
			set
			{
				// set atomic indirect/direct array
				mEntryAnnotStates = SetAtomicArrayElement<String>("AnnotStates", AtomicTypes.Names, mEntryAnnotStates, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cached instance for get property EntryAnnotStates.
		/// </summary>
		protected AtomicArrayElement<String> mEntryAnnotStates;
		/// <summary>
		/// Gets or sets the 'FontFauxing' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public ArrayElement<FontElement> EntryFontFauxing
		{
			get
			{
				if (mEntryFontFauxing == null)
					mEntryFontFauxing = GetArrayElement<FontElement>("FontFauxing", false, false, false, ElementFactories.AutodetectFactory);
				return mEntryFontFauxing;
			}
			set
			{
				mEntryFontFauxing = SetArrayElement<FontElement>("FontFauxing", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cached instance for EntryFontFauxing.
		/// </summary>
		protected ArrayElement<FontElement> mEntryFontFauxing;
		/// <summary>
		/// Removes all references to cached elements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// All three array caches must be dropped together, or a later read could return a
			// wrapper over a replaced array.
			mEntryVersion = null;
			mEntryAnnotStates = null;
			mEntryFontFauxing = null;
		}
	}
}
