using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
	///<summary>Represents a trap network form xobject that's used as PDF entry value.</summary>
	public class TrapNetworkAppearanceStreamElement : FormXObjectElement
	{
		#region Fields ////////////////////////////////////////////////////////////
		/// <summary>
		/// Lazily cached array wrappers, reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySeparationColorNames;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> 	mEntryTrapRegions;
		#endregion

		#region Construction //////////////////////////////////////////////////////
		///<summary>See also: 
		/// <see cref="Element()"/></summary>
		public TrapNetworkAppearanceStreamElement() : base()
		{
			// Trap network appearance streams default to indirect objects.
			Indirect = true;
		}
		///<summary>See also: 
		/// <see cref="Element(Atoms.Atom, Objects.IndirectObject)"/></summary>
		public TrapNetworkAppearanceStreamElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Construction throws when the atom cannot be assigned.
			if (!Assign(atom, host))
				throw new ArgumentException(Resources.Errors.AtomWrongTypeForInit);
		}
		///<summary>See also: 
		/// <see cref="Element(Objects.IndirectObject)"/></summary>
		public TrapNetworkAppearanceStreamElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Resources.Errors.AtomWrongTypeForInit);
		}
		///<summary>See also: 
		/// <see cref="Element(Element, CreationOptions)"/></summary>
		public TrapNetworkAppearanceStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only explicit options override the indirect default set above.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Element ///////////////////////////////////////////////////////////
		///<summary>Returns a copy of this Element.</summary>
		///<remarks>If this instance exists outside any document, the returned Element will be added to 
		/// a new empty document. If this instance is a direct Element, the returned Element will also 
		/// be direct.</remarks>
		///<returns></returns>
		public override object Clone()
		{
			// The copy keeps the direct or indirect state of this element.
			return Element.Clone<TrapNetworkAppearanceStreamElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// PCM is the only required entry added on top of the form XObject requirements.
			entries.AddRange(new string[]
			{
				Literals.TrapNetworkAppearanceStreamElement.Entries._entry_PCM.Boxed
			});
		}
		///<summary>See base class method.</summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unspecified) return version;
			if (entry ==  Literals.TrapNetworkAppearanceStreamElement.Entries._entry_PCM.Boxed) return PDFVersion.PDF10;
			if (entry ==  Literals.TrapNetworkAppearanceStreamElement.Entries._entry_SeparationColorNames.Boxed) return PDFVersion.PDF10;
			// TrapRegions dates from PDF 1.0 and is also flagged as deprecated in PDF 2.0 by
			// combining the two flags.
			if (entry ==  Literals.TrapNetworkAppearanceStreamElement.Entries._entry_TrapRegions.Boxed) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if (entry ==  Literals.TrapNetworkAppearanceStreamElement.Entries._entry_TrapStyles.Boxed) return PDFVersion.PDF10;
			return version;
		}
		public override void Validate(Validation validation)
		{
			try { if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				//----------- Requirement 0
				validation.Start(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_PCM);
				string _pcm = EntryPCM;
				// PCM is required, and a present value must be one of the six listed colour space
				// names.
				if (_pcm == null) validation.ReportMissingRequiredEntry();
				if (_pcm != null) switch(_pcm)
				{
				case Literals.TrapNetworkAppearanceStreamElement.EntryPCM_.Values._DeviceGray:
				case Literals.TrapNetworkAppearanceStreamElement.EntryPCM_.Values._DeviceRGB:
				case Literals.TrapNetworkAppearanceStreamElement.EntryPCM_.Values._DeviceCMYK:
				case Literals.TrapNetworkAppearanceStreamElement.EntryPCM_.Values._DeviceCMY:
				case Literals.TrapNetworkAppearanceStreamElement.EntryPCM_.Values._DeviceRGB2:
				case Literals.TrapNetworkAppearanceStreamElement.EntryPCM_.Values._DeviceGray2:
					break;
				default:	validation.ReportIncorrectEntryValue(_pcm);	break;
				}
				//----------- Requirement 2
				validation.Start(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_SeparationColorNames);
				IList<string> _separationColorNames = EntrySeparationColorNames;
				// SeparationColorNames items are read without checking their values.
				if (_separationColorNames != null)
				{
				int _separationColorNamesCount = _separationColorNames.Count;
				// The array wrapper carries the validation context only while its items are
				// visited, and loses it in finally.
				try { mEntrySeparationColorNames.ValidationContext = ValidationContext;
					for (int i0 = 0; i0 < _separationColorNamesCount; i0++)
					{
						string _separationColorNamesItem = _separationColorNames[i0];
					}
				} finally { mEntrySeparationColorNames.ValidationContext = null; }
				}
				//----------- Requirement 3
				validation.Start(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_TrapRegions);
				ArrayElement<Element> _trapRegions = EntryTrapRegions;
				// Each non-null trap region is validated recursively.
				if (_trapRegions != null)
				{
				int _trapRegionsCount = _trapRegions.Count;
				try { mEntryTrapRegions.ValidationContext = ValidationContext;
					for (int i0 = 0; i0 < _trapRegionsCount; i0++)
					{
						Element _trapRegionsItem = _trapRegions[i0];
						if (_trapRegionsItem != null) _trapRegionsItem.Validate(validation);
					}
				} finally { mEntryTrapRegions.ValidationContext = null; }
				}
				//----------- Requirement 4
				validation.Start(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_TrapStyles);
				// TrapStyles is read but not checked.
				string _trapStyles = EntryTrapStyles;
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Types /////////////////////////////////////////////////////////////
		#endregion

		#region Properties ////////////////////////////////////////////////////////
		///<summary>Gets or sets Entry PCM (String).</summary>
		///<remarks>Gets or sets the name of the device colour space in which the trapping was performed.
		///-<para>(Required) The name of the device colour space</para></remarks>
		public string 											EntryPCM
		{
			get { return GetName(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_PCM); }
			set { SetName(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_PCM, value); }
		}
		///<summary>Gets or sets Entry SeparationColorNames (IList&lt;String&gt;).</summary>
		///<remarks>Gets or sets a name array listing the colourants for which the trapping was performed.
		///-<para>(Optional) A list of colour names</para></remarks>
		public IList<string> 									EntrySeparationColorNames
		{
			// Created on first read and reused until ClearCache or the setter replaces it.
			get { if (mEntrySeparationColorNames == null) mEntrySeparationColorNames = GetAtomicArrayElement<string>(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_SeparationColorNames, false, AtomicTypes.Names); return mEntrySeparationColorNames; }
			set { mEntrySeparationColorNames = SetAtomicArrayElement<string>(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_SeparationColorNames, AtomicTypes.Names, mEntrySeparationColorNames, value); }
		}
		///<summary>Gets or sets Entry TrapRegions (ArrayElement&lt;Element&gt;).</summary>
		///<remarks>Gets or sets  the array of trap regions of this appearance stream.
		///-<para>(Optional)</para></remarks>
		public ArrayElement<Element>							EntryTrapRegions
		{
			// The array wrapper uses the autodetect factory, so items are wrapped according to
			// their own type.
			get { if (mEntryTrapRegions == null) mEntryTrapRegions = GetArrayElement<Element>(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_TrapRegions, false, false, false, ElementFactories.AutodetectFactory); return mEntryTrapRegions; }
			set { mEntryTrapRegions = SetArrayElement<Element>(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_TrapRegions, false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		///<summary>Gets or sets Entry TrapStyles (String).</summary>
		///<remarks>Gets or sets  the trap styles used in this appearance stream.
		///-<para>(Optional)</para></remarks>
		public string 											EntryTrapStyles
		{
			get { return GetString(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_TrapStyles); }
			set { SetString(Literals.TrapNetworkAppearanceStreamElement.Entries._entry_TrapStyles, value); }
		}
		#endregion

		#region Enums /////////////////////////////////////////////////////////////
		#endregion

		#region Methods ///////////////////////////////////////////////////////////
		/// <summary>See base class method.</summary>
		public override void ClearCache()
		{
			// Clears the base caches and both array wrappers.
			base.ClearCache();
			mEntrySeparationColorNames = null;
			mEntryTrapRegions = null;
		}
		#endregion

		#region Operators /////////////////////////////////////////////////////////
		#endregion
	}
}
