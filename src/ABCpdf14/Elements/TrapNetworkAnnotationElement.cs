using System;
using WebAlvetor.ABCpdf14.Atoms;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A TrapNetwork annotation
	/// </summary>
	public class TrapNetworkAnnotationElement : AnnotationElement
	{
		/// <summary>
		/// Construct a new TrapNetworkAnnotationElement
		/// </summary>
		public TrapNetworkAnnotationElement() : base() { Indirect = true; }
		/// <summary>
		/// Construct a new TrapNetworkAnnotationElement with a specified atom and host
		/// </summary>
		/// <param name="atom">Atom to represent.</param>
		/// <param name="host">Host object to resolve indirect atoms against.</param>
		public TrapNetworkAnnotationElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.StringTable.iih_Bad_Arg);
		}
		/// <summary>
		/// Construct a new TrapNetworkAnnotationElement with a specified atom's host
		/// </summary>
		/// <param name="obj">Host object to resolve indirect atoms against.</param>
		public TrapNetworkAnnotationElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.StringTable.iih_Bad_Arg);
		}
		/// <summary>
		/// Construct a new element with an indirect dictionary based on an existing element
		/// </summary>
		/// <param name="relation">Existing element.</param>
		/// <param name="options">Creation options.</param>
		public TrapNetworkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clone this element.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<TrapNetworkAnnotationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These four keys are added as required on top of the annotation base entries;
			// FontFauxing is optional and so is left out.
			entries.AddRange(new string[]{
				iih_Subtype,
				iih_LastModified,
				iih_Version,
				iih_AnnotStates,
			});
		}
		/// <summary>
		/// Return what version of PDF a particular entry became valid.
		/// </summary>
		/// <param name="entry">The dictionary key for the entry.</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != WebAlvetor.ABCpdf14.Elements.PDFVersion.None)
				return retVal;
			switch (entry)
			{
				case iih_Subtype: return PDFVersion.PDF10;
				// LastModified needs PDF 1.4 while every other entry here is valid from PDF 1.0.
				case iih_LastModified: return PDFVersion.PDF14;
				case iih_Version: return PDFVersion.PDF10;
				case iih_AnnotStates: return PDFVersion.PDF10;
				case iih_FontFauxing: return PDFVersion.PDF10;
			}
			return retVal;
		}

		/// <summary>
		/// Validation entrypoint.
		/// </summary>
		/// <param name="validation">Validation interface that defines the validation context.</param>
		/// <seealso cref="Validation"/>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(iih_Subtype);
				// A missing Subtype is reported here, and the switch below skips null, so it is
				// not reported twice.
				if (EntrySubtype == null)
					validation.ReportMissingRequiredEntry();
				switch (EntrySubtype)
				{
					case "TrapNet": break;

					default:
						if (EntrySubtype != null)
							validation.ReportIncorrectEntryValue(EntrySubtype); break;
				}
				validation.Start(iih_LastModified);
				// LastModified is read only so that a read failure is reported under its key; its
				// format is not checked, nor is its absence reported.
				string s1 = EntryLastModified;
				validation.Start(iih_Version);
				ArrayElement<Element> arr;
				if ((arr = EntryVersion) != null)
				{
					int count = arr.Count;
					try
					{
						// The array wrapper shares this element's context only while its items are
						// validated, and the finally block clears it even if an item throws.
						mEntryVersion.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							Element el;
							// Null items are skipped, so an entry that cannot be wrapped is not
							// validated.
							if ((el = arr[i]) != null)
								el.Validate(validation);
						}
					}
					finally
					{
						mEntryVersion.ValidationContext = null;
					}
				}
				validation.Start(iih_AnnotStates);
				IList<string> arr2;
				if ((arr2 = EntryAnnotStates) != null)
				{
					int count = arr2.Count;
					try
					{
						mEntryAnnotStates.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							// Each name is read, so a type failure raises an exception that the
							// outer catch reports; the values themselves are not checked.
							string s = arr2[i];
						}
					}
					finally
					{
						mEntryAnnotStates.ValidationContext = null;
					}
				}
				validation.Start(iih_FontFauxing);
				ArrayElement<FontElement> arr3;
				if ((arr3 = EntryFontFauxing) != null)
				{
					int count = arr3.Count;
					try
					{
						mEntryFontFauxing.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							FontElement el;
							if ((el = arr3[i]) != null)
								el.Validate(validation);
						}
					}
					finally
					{
						mEntryFontFauxing.ValidationContext = null;
					}
				}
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
		/// <summary>
		/// Required LastModified entry, a string.
		/// </summary>
		public string EntryLastModified
		{
			get
			{
				return GetString(iih_LastModified);
			}
			set
			{
				SetString(iih_LastModified, value);
			}
		}
		/// <summary>
		/// Required Version entry, an array.
		/// </summary>
		public ArrayElement<Element> EntryVersion
		{
			get
			{
				if (mEntryVersion == null)
					mEntryVersion = GetArrayElement<Element>(iih_Version, false, false, false, ElementFactories.AutodetectFactory);
				return mEntryVersion;
			}
			set
			{
				mEntryVersion = SetArrayElement<Element>(iih_Version, false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// Required AnnotStates entry, an array of names.
		/// </summary>
		public IList<string> EntryAnnotStates
		{
			get
			{
				if (mEntryAnnotStates == null)
					mEntryAnnotStates = GetAtomicArrayElement<string>(iih_AnnotStates, false, AtomicTypes.Names);
				return mEntryAnnotStates;
			}
			set
			{
				// The cached list is passed in, so the setter can reuse or replace the current
				// wrapper.
				mEntryAnnotStates = SetAtomicArrayElement<string>(iih_AnnotStates, AtomicTypes.Names, mEntryAnnotStates, value);
			}
		}
		/// <summary>
		/// Optional FontFauxing entry, a direct array.
		/// </summary>
		public ArrayElement<FontElement> EntryFontFauxing
		{
			get
			{
				if (mEntryFontFauxing == null)
					mEntryFontFauxing = GetArrayElement<FontElement>(iih_FontFauxing, false, false, false, ElementFactories.AutodetectFactory);
				return mEntryFontFauxing;
			}
			set
			{
				mEntryFontFauxing = SetArrayElement<FontElement>(iih_FontFauxing, false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryVersion;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryAnnotStates;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FontElement> mEntryFontFauxing;
		/// <summary>
		/// Clear a cached entry.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryVersion = null;
			mEntryAnnotStates = null;
			mEntryFontFauxing = null;
		}
	}
}
