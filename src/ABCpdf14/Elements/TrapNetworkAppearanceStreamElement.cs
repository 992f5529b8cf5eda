using System;
using WebAlvetor.ABCpdf14.Atoms;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A TrapNetwork appearance stream
	/// </summary>
	public class TrapNetworkAppearanceStreamElement : FormXObjectElement
	{
		/// <summary>
		/// Construct a new TrapNetworkAppearanceStreamElement
		/// </summary>
		public TrapNetworkAppearanceStreamElement() : base() { Indirect = true; }
		/// <summary>
		/// Construct a new TrapNetworkAppearanceStreamElement with a specified atom and host
		/// </summary>
		/// <param name="atom">Atom to represent.</param>
		/// <param name="host">Host object to resolve indirect atoms against.</param>
		public TrapNetworkAppearanceStreamElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.StringTable.iih_Bad_Arg);
		}
		/// <summary>
		/// Construct a new TrapNetworkAppearanceStreamElement with a specified atom's host
		/// </summary>
		/// <param name="obj">Host object to resolve indirect atoms against.</param>
		public TrapNetworkAppearanceStreamElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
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
		public TrapNetworkAppearanceStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Element.Clone<TrapNetworkAppearanceStreamElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// PCM is the only entry this class adds to the form XObject's required list.
			entries.AddRange(new string[]{
				iih_PCM,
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
				case iih_PCM: return PDFVersion.PDF10;
				case iih_SeparationColorNames: return PDFVersion.PDF10;
				// TrapRegions is valid from PDF 1.0 and is flagged as deprecated in PDF 2.0.
				case iih_TrapRegions: return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case iih_TrapStyles: return PDFVersion.PDF10;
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
				validation.Start(iih_PCM);
				// A missing PCM is reported once; the default branch then skips null.
				if (EntryPCM == null)
					validation.ReportMissingRequiredEntry();
				switch (EntryPCM)
				{
					case "DeviceGray": break;
					case "DeviceRGB": break;
					case "DeviceCMYK": break;
					case "DeviceRGBK": break;
					case "DeviceCMY": break;
					case "DeviceN": break;

					default:
						if (EntryPCM != null)
							validation.ReportIncorrectEntryValue(EntryPCM); break;
				}
				validation.Start(iih_SeparationColorNames);
				IList<string> arr;
				if ((arr = EntrySeparationColorNames) != null)
				{
					int count = arr.Count;
					try
					{
						// The context is held only while the loop runs and is cleared in finally,
						// even if an element read throws.
						mEntrySeparationColorNames.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							string s = arr[i];
						}
					}
					finally
					{
						mEntrySeparationColorNames.ValidationContext = null;
					}
				}
				validation.Start(iih_TrapRegions);
				ArrayElement<Element> arr2;
				if ((arr2 = EntryTrapRegions) != null)
				{
					int count = arr2.Count;
					try
					{
						mEntryTrapRegions.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							Element el;
							if ((el = arr2[i]) != null)
								el.Validate(validation);
						}
					}
					finally
					{
						mEntryTrapRegions.ValidationContext = null;
					}
				}
				validation.Start(iih_TrapStyles);
				// TrapStyles is read only so that a read failure is reported under its own key.
				string s1 = EntryTrapStyles;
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
		/// Required PCM entry, a name.
		/// </summary>
		public string EntryPCM
		{
			get
			{
				return GetName(iih_PCM);
			}
			set
			{
				SetName(iih_PCM, value);
			}
		}
		/// <summary>
		/// Optional SeparationColorNames entry, an array of names.
		/// </summary>
		public IList<string> EntrySeparationColorNames
		{
			get
			{
				if (mEntrySeparationColorNames == null)
					mEntrySeparationColorNames = GetAtomicArrayElement<string>(iih_SeparationColorNames, false, AtomicTypes.Names);
				return mEntrySeparationColorNames;
			}
			set
			{
				mEntrySeparationColorNames = SetAtomicArrayElement<string>(iih_SeparationColorNames, AtomicTypes.Names, mEntrySeparationColorNames, value);
			}
		}
		/// <summary>
		/// Optional TrapRegions entry, an array.
		/// </summary>
		public ArrayElement<Element> EntryTrapRegions
		{
			get
			{
				if (mEntryTrapRegions == null)
					mEntryTrapRegions = GetArrayElement<Element>(iih_TrapRegions, false, false, false, ElementFactories.AutodetectFactory);
				return mEntryTrapRegions;
			}
			set
			{
				mEntryTrapRegions = SetArrayElement<Element>(iih_TrapRegions, false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// Optional TrapStyles entry, a string.
		/// </summary>
		public string EntryTrapStyles
		{
			get
			{
				return GetString(iih_TrapStyles);
			}
			set
			{
				SetString(iih_TrapStyles, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySeparationColorNames;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryTrapRegions;
		/// <summary>
		/// Clear a cached entry.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the two cached arrays are reset; PCM and TrapStyles are always read straight
			// from the dictionary.
			mEntrySeparationColorNames = null;
			mEntryTrapRegions = null;
		}
	}
}
