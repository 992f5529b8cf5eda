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
	/// A PDF trap network appearance stream element.
	/// </summary>
	public class TrapNetworkAppearanceStreamElement : FormXObjectElement
	{
		/// <summary>
		/// Initializes a new instance of the TrapNetworkAppearanceStreamElement class.
		/// </summary>
		public TrapNetworkAppearanceStreamElement()
		{
			// Appearance streams default to indirect objects, since a stream is always stored as
			// an indirect object in PDF.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the TrapNetworkAppearanceStreamElement class with an Atom and a host.
		/// </summary>
		/// <param name="atom">The Atom containing the PDF trap network appearance stream.</param>
		/// <param name="host">The IndirectObject that is host the TrapNetworkAppearanceStreamElement.</param>
		/// <exception cref="ArgumentException">atom is not a valid DictAtom for this class or host is null.</exception>
		public TrapNetworkAppearanceStreamElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom is not a valid DictAtom for this class or host is null.");
		}

		/// <summary>
		/// Initializes a new instance of the TrapNetworkAppearanceStreamElement class with an IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject containing the PDF trap network appearance stream.</param>
		/// <exception cref="ArgumentException">obj is not a valid DictAtom for this class or obj is null.</exception>
		public TrapNetworkAppearanceStreamElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj is not a valid DictAtom for this class or obj is null.");
		}

		/// <summary>
		/// Initializes a new instance of the TrapNetworkAppearanceStreamElement class with a Element and a CreationOptions.
		/// </summary>
		/// <param name="relation">The Element that will host this TrapNetworkAppearanceStreamElement.</param>
		/// <param name="options">Creation options for the Element.</param>
		/// <exception cref="ArgumentNullException">relation is null.</exception>
		/// <exception cref="ArgumentException">relation.Host is not set.</exception>
		public TrapNetworkAppearanceStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Returns a copy of the TrapNetworkAppearanceStreamElement.
		/// The copy may be edited without affecting the original, but must be added to a document's resources to take affect.
		/// </summary>
		/// <returns>A copy of the TrapNetworkAppearanceStreamElement.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// PCM is the only entry this class adds; the base FormXObjectElement supplies the
			// other required stream entries.
			entries.AddRange(new string[]{"PCM"});
		}


		/// <summary>
		/// Get the PDF version that an entry was added in.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>PDF version that the entry was introduced in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0) return result;
			switch(entry)
			{
				case "PCM" : return PDFVersion.PDF10; 
				case "SeparationColorNames" : return PDFVersion.PDF10; 
				// TrapRegions carries both its PDF 1.0 origin and a PDF 2.0 deprecation flag
				// combined in one value.
				case "TrapRegions" : return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated; 
				case "TrapStyles" : return PDFVersion.PDF10; 
			}
			return result;
		}

		/// <summary>
		/// Check an TrapNetworkAppearanceStreamElement and all sub-elements are PDF specification compliant.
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
				validation.Start("PCM");
				// A missing PCM is reported once as missing, and the null case keeps it from also
				// being reported as an incorrect value.
				String objEntryPCM = EntryPCM;
				// check it is available
				if (objEntryPCM == null)
					validation.ReportMissingRequiredEntry();
				// check it has fixed values
				switch(objEntryPCM)
				{
					case "DeviceGray" : break;
					case "DeviceRGB" : break;
					case "DeviceCMYK" : break;
					case "DeviceCMY" : break;
					case "DeviceRGBK" : break;
					case "DeviceN" : break;
					case null: break;
					// Only these six process colour model names are accepted.
					default: validation.ReportIncorrectEntryValue(objEntryPCM); break;
				}

				// if this entry is found...
				validation.Start("SeparationColorNames");
				IList<string> objEntrySeparationColorNames = EntrySeparationColorNames;
				// check its sub-elements
				if (objEntrySeparationColorNames != null)
				{
					Int32 objEntrySeparationColorNamesCount = objEntrySeparationColorNames.Count;
					try
					{
						// Reading the property above fills this cache, so it is non-null here when
						// the list exists.
						mEntrySeparationColorNames.ValidationContext = ValidationContext;
						for(Int32 i = 0; i < objEntrySeparationColorNamesCount; i++)
						{
							string objEntrySeparationColorNamesItem = objEntrySeparationColorNames[i];
						}
					}
					finally
					{
						mEntrySeparationColorNames.ValidationContext = null;
					}
				}

				// if this entry is found...
				validation.Start("TrapRegions");
				ArrayElement<Element> objEntryTrapRegions = EntryTrapRegions;
				// check its sub-elements
				Element objEntryTrapRegionsItem;
				if (objEntryTrapRegions != null)
				{
					Int32 objEntryTrapRegionsCount = objEntryTrapRegions.Count;
					try
					{
						mEntryTrapRegions.ValidationContext = ValidationContext;
						for(Int32 i = 0; i < objEntryTrapRegionsCount; i++)
						{
							objEntryTrapRegionsItem = objEntryTrapRegions[i];
							if (objEntryTrapRegionsItem != null) objEntryTrapRegionsItem.Validate(validation);
						}
					}
					finally
					{
						mEntryTrapRegions.ValidationContext = null;
					}
				}

				// if this element is found
				validation.Start("TrapStyles");
				// TrapStyles is read as a string, with no check of its content.
				String objEntryTrapStyles = EntryTrapStyles;

			}
			catch(Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		/// <summary>
		/// Gets or sets the 'PCM' entry.
		/// </summary>
		/// <remarks>This entry is required.</remarks>
		public String EntryPCM
		{
			get
			{
				return GetName("PCM");
			}
			set
			{
				SetName("PCM", value);
			}
		}
		/// <summary>
		/// Gets or sets the 'SeparationColorNames' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public IList<String> EntrySeparationColorNames
		{
			get
			{
				if (mEntrySeparationColorNames == null)
					// get atomic array element
					mEntrySeparationColorNames = GetAtomicArrayElement<String>("SeparationColorNames", false, AtomicTypes.Names);
				return mEntrySeparationColorNames;
			}
			set
			{
				// set atomic indirect/direct array
				mEntrySeparationColorNames = SetAtomicArrayElement<String>("SeparationColorNames", AtomicTypes.Names, mEntrySeparationColorNames, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cached instance for get property EntrySeparationColorNames.
		/// </summary>
		protected AtomicArrayElement<String> mEntrySeparationColorNames;
		/// <summary>
		/// Gets or sets the 'TrapRegions' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public ArrayElement<Element> EntryTrapRegions
		{
			get
			{
				if (mEntryTrapRegions == null)
					mEntryTrapRegions = GetArrayElement<Element>("TrapRegions", false, false, false, ElementFactories.AutodetectFactory);
				return mEntryTrapRegions;
			}
			set
			{
				mEntryTrapRegions = SetArrayElement<Element>("TrapRegions", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cached instance for EntryTrapRegions.
		/// </summary>
		protected ArrayElement<Element> mEntryTrapRegions;
		/// <summary>
		/// Gets or sets the 'TrapStyles' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public String EntryTrapStyles
		{
			get
			{
				return GetString("TrapStyles");
			}
			set
			{
				SetString("TrapStyles", value);
			}
		}
		/// <summary>
		/// Removes all references to cached elements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// PCM and TrapStyles are read from the dictionary each time, so only the two array
			// caches need clearing.
			mEntrySeparationColorNames = null;
			mEntryTrapRegions = null;
		}
	}
}
