using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Validated wrapper for RichMediaInstance dictionary.
	/// </summary>
	[Obfuscation(Feature = "renaming",ApplyToMembers = true)]
	public class RichMediaInstanceElement : Element
	{
		#region constructors

		/// <summary>
		/// Allocates a default RichMediaInstanceElement which must be initialised before use.
		/// </summary>
		public RichMediaInstanceElement() : base()
		{
			// Only the instance wrapper defaults to indirect; the other rich-media wrappers keep
			// the base default. A relation constructor called with CreationOptions.Default
			// therefore still produces an indirect instance dictionary.
			Indirect = true;
		}

		/// <summary>
		/// Allocates a RichMediaInstanceElement instance and assigns this new instance to wrap a dictionary atom.
		/// </summary>
		/// <param name="atom">A DictAtom atom 
		/// that should represent a RichMediaInstance.</param>
		/// <param name="host">An indirect object that either hosts disctAtom, or will hosts the end result 
		/// should a transformation be required.</param>
		/// <exception cref="ArgumentException">Thrown if atom is not an DictAtom atom 
		/// or an unsupported version.</exception>
		public RichMediaInstanceElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			// Assign returns false instead of throwing, so this constructor is where a
			// non-dictionary atom becomes an ArgumentException.
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(-420744256));
		}

		/// <summary>
		/// Allocates a RichMediaInstanceElement instance and assigns this new instance to entirely wrap the indirect object.
		/// </summary>
		/// <param name="obj">An indirect object that should represent a RichMediaInstance.</param>
		/// <exception cref="ArgumentException">Thrown if obj is not a DictAtom atom 
		/// or an unsupported version.</exception>
		public RichMediaInstanceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(-420744436));
		}

		/// <summary>
		/// Allocates a RichMediaInstanceElement instance and creates a new atom to host it.
		/// </summary>
		/// <param name="relation">An Element that shares its host.</param>
		public RichMediaInstanceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only Indirect and Direct override the choice made by the parameterless constructor.
			// Any other option, including Default, leaves it untouched, so this test must run
			// before Create reads the flag.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new dictionary shares the relation's host, so relation must already be assigned.
			// A null relation fails here with a null reference.
			Create(relation.Host);
		}

		#endregion

		#region methods

		/// <summary>
		/// Assigns this Element to wrap the specified Atom and host.
		/// </summary>
		/// <param name="atom">Document atom to wrap.</param>
		/// <param name="host">IndirectObject that hosts either atom, or the transformation of atom, should atom
		/// need to be adjusted to represent an Element.</param>
		/// <returns>True if an Element consistent with atom and host was able to be created; otherwise False.</returns>
		public override bool Assign(Atoms.Atom atom, IndirectObject host)
		{
			// base.Assign must run first because it sets Atom. Short-circuiting means the type
			// test only runs once the base has accepted atom and host. A wrapper whose atom is not
			// a dictionary is rejected even when the base accepted it.
			return base.Assign(atom, host) && Atom as Atoms.DictAtom != null;
		}

		/// <summary>
		/// Clone Element.
		/// </summary>
		/// <returns>An Element clone.</returns>
		public override object Clone()
		{
			// The clone keeps this element's direct or indirect choice rather than the constructor
			// default.
			return Clone<RichMediaInstanceElement>(this, Indirect);
		}

		#endregion

		#region internal

		/// <summary>
		/// Get list of required entries.
		/// </summary>
		/// <param name="entries">List of required entries : output.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base entries come first and this type's two entries are appended after them.
			// Callers that index the list should expect duplicates if the base already lists
			// either key.
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
				StringTable.Get(-420772616),
				StringTable.Get(-420782192),
			});
		}

		#endregion

		#region data types

		/// <summary>
		/// Version required for a given entry.
		/// </summary>
		/// <param name="entry">Entry to evaluate.</param>
		/// <returns>Version required.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An answer from the base class wins. This type's table is consulted only when the
			// base reports PDFVersion.Any. An entry unknown to both also returns Any.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Any)
				return ret;
			if (entry == StringTable.Get(-420760090))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420772616))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420792029))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420782192))
				return PDFVersion.PDF17Extension3;
			return ret;
		}

		/// <summary>
		/// Validate Element.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element, the early return still passes through finally,
				// so Finish is always paired with Start.
				if (!validation.Start(this))
					return;

				// The base is validated before ValidationContext is set, so base checks never see
				// this element's context.
				base.Validate(validation);
				// Accessors and nested elements report through ValidationContext while it is set.
				// Finally clears it so a later, unrelated access does not report into a finished
				// validation.
				ValidationContext = validation;


				// Each Start names the entry that the following reports are filed under. Moving a
				// check above its Start would misattribute its report.
				validation.Start(StringTable.Get(-420760090));
				string _entry_type = EntryType;
				// A missing Type is allowed. Only a present value that differs from the single
				// accepted name is reported.
				if (_entry_type != StringTable.Get(-420794171) &&
					_entry_type != null)
					validation.ReportIncorrectEntryValue(_entry_type);


				validation.Start(StringTable.Get(-420772616));
				string _entry_subtype = EntrySubtype;
				// A missing Subtype is reported as missing. The trailing null test in the next
				// condition stops the same absence also being reported as an incorrect value.
				if (_entry_subtype == null)
					validation.ReportMissingRequiredEntry();
				// A present Subtype must equal one of four accepted names. Any other value,
				// including a differently cased one, is reported with the value found.
				if (_entry_subtype != StringTable.Get(-420804686) &&
					_entry_subtype != StringTable.Get(-420782496) &&
					_entry_subtype != StringTable.Get(-420744059) &&
					_entry_subtype != StringTable.Get(-420782500) &&
					_entry_subtype != null)
					validation.ReportIncorrectEntryValue(_entry_subtype);


				validation.Start(StringTable.Get(-420792029));
				RichMediaParamsElement _entry_params = EntryParams;
				// Params is optional, so absence is not reported. When present it is validated
				// recursively under the current entry.
				if (_entry_params != null)
					_entry_params.Validate(validation);


				validation.Start(StringTable.Get(-420782192));
				FileSpecificationElement _entry_asset = EntryAsset;
				// Asset is listed as required, so absence is reported. The nested check below only
				// runs when it exists.
				if (_entry_asset == null)
					validation.ReportMissingRequiredEntry();
				if (_entry_asset != null)
				{
					WebAlvetor.ABCpdf11.Objects.IndirectObject _entry_asset_ref = _entry_asset.Ref;
					// A null Ref means the file specification is stored inline rather than as an
					// indirect object, and that is reported. The file specification is still
					// validated afterwards.
					if (_entry_asset_ref == null)
						ValidationContext?.ReportNotIndirectObject();
					_entry_asset.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// Any exception from an accessor or nested validation is recorded against this
				// element instead of propagating. Checks after the failing entry are skipped for
				// this element.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region access

		/// <summary>
		/// Required. For a rich media annotation of type RichMedia, this key shall be RichMedia.
		/// </summary>
		public string EntryType
		{
			get { return GetName(StringTable.Get(-420760090)); }
			set { SetName(StringTable.Get(-420760090), value); }
		}

		/// <summary>
		/// Required. A name object specifying the type of activation or asset 
		/// for which this instance dictionary reports its implemenation characteristics.
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName(StringTable.Get(-420772616)); }
			set { SetName(StringTable.Get(-420772616), value); }
		}

		/// <summary>
		/// An optional asset-dependent dictionary that encapsulates instance-specific information 
		/// associated with the asset to reduce proliferation of differently named RichMediaParams objects. 
		/// The contents of this dictionary depends on the asset type specified by the Subtype key.
		/// </summary>
		public RichMediaParamsElement EntryParams
		{
			get
			{
				// The wrapper is cached after the first successful read. An absent entry leaves
				// the field null, so every read retries the lookup until ClearCache or a set.
				if (mEntryParams == null)
					mEntryParams = GetElement<RichMediaParamsElement>(StringTable.Get(-420792029), false, null);
				return mEntryParams;
			}
			// The setter refreshes the cache with whatever SetElement returns, so a later get does
			// not re-read the dictionary.
			set { mEntryParams = SetElement<RichMediaParamsElement>(StringTable.Get(-420792029), false, null, value); }
		}
		/// <summary>
		/// Required: An optional dictionary defining a file specification mapping 
		/// identifiers used in the declaration to names (directory, path, and file) that are more appropriate for multi-platform environment used by the media asset dictionaries.
		/// </summary>
		public FileSpecificationElement EntryAsset
		{
			get
			{
				// Unlike Params, this lookup passes true and a file-specification factory. Keep
				// the getter and setter arguments identical so a read and a write treat the entry
				// the same way.
				if (mEntryAsset == null)
					mEntryAsset = GetElement<FileSpecificationElement>(StringTable.Get(-420782192), true, ElementFactories.FileSpecificationFactory);
				return mEntryAsset;
			}
			set { mEntryAsset = SetElement<FileSpecificationElement>(StringTable.Get(-420782192), true, ElementFactories.FileSpecificationFactory, value); }
		}

		#endregion

		#region private

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaParamsElement mEntryParams;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryAsset;

		/// <summary>
		/// Clear any cached data.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Every cached wrapper must be dropped here. A field not reset would keep showing an
			// entry after the underlying dictionary changed.
			mEntryParams = null;
			mEntryAsset = null;
		}

		#endregion
	}

	/// <summary>
	/// Validated wrapper for RichMediaParams dictionary.
	/// </summary>
	[Obfuscation(Feature = "renaming",ApplyToMembers = true)]
	public class RichMediaParamsElement : Element
	{
		#region constructors

		/// <summary>
		/// Allocates a default RichMediaParamsElement which must be initialised before use.
		/// </summary>
		public RichMediaParamsElement() : base()
		{
		}

		/// <summary>
		/// Allocates a RichMediaParamsElement instance and assigns this new instance to wrap a dictionary atom.
		/// </summary>
		/// <param name="atom">A DictAtom atom 
		/// that should represent a RichMediaParams.</param>
		/// <param name="host">An indirect object that either hosts disctAtom, or will hosts the end result 
		/// should a transformation be required.</param>
		/// <exception cref="ArgumentException">Thrown if atom is not an DictAtom atom 
		/// or an unsupported version.</exception>
		public RichMediaParamsElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(-420744256));
		}

		/// <summary>
		/// Allocates a RichMediaParamsElement instance and assigns this new instance to entirely wrap the indirect object.
		/// </summary>
		/// <param name="obj">An indirect object that should represent a RichMediaParams.</param>
		/// <exception cref="ArgumentException">Thrown if obj is not a DictAtom atom 
		/// or an unsupported version.</exception>
		public RichMediaParamsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(-420744436));
		}

		/// <summary>
		/// Allocates a RichMediaParamsElement instance and creates a new atom to host it.
		/// </summary>
		/// <param name="relation">An Element that shares its host.</param>
		public RichMediaParamsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region methods

		/// <summary>
		/// Assigns this Element to wrap the specified Atom and host.
		/// </summary>
		/// <param name="atom">Document atom to wrap.</param>
		/// <param name="host">IndirectObject that hosts either atom, or the transformation of atom, should atom
		/// need to be adjusted to represent an Element.</param>
		/// <returns>True if an Element consistent with atom and host was able to be created; otherwise False.</returns>
		public override bool Assign(Atoms.Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom as Atoms.DictAtom != null;
		}

		/// <summary>
		/// Clone Element.
		/// </summary>
		/// <returns>An Element clone.</returns>
		public override object Clone()
		{
			return Clone<RichMediaParamsElement>(this, Indirect);
		}

		#endregion

		#region internal

		/// <summary>
		/// Get list of required entries.
		/// </summary>
		/// <param name="entries">List of required entries : output.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Both keys are appended after whatever the base reports.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				StringTable.Get(-420782196),
				StringTable.Get(-420782102),
			});
		}

		#endregion

		#region data types

		/// <summary>
		/// Version required for a given entry.
		/// </summary>
		/// <param name="entry">Entry to evaluate.</param>
		/// <returns>Version required.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Any)
				return ret;
			if (entry == StringTable.Get(-420760090))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420782107))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420782123))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420782196))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420782137))
				return PDFVersion.PDF17Extension3;
			// This entry reports PDF10 while the other entries here report PDF17Extension3, so a
			// document using only this entry is not raised to the extension level.
			if (entry == StringTable.Get(-420782102))
				return PDFVersion.PDF10;
			return ret;
		}

		/// <summary>
		/// Validate Element.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;


				validation.Start(StringTable.Get(-420760090));
				string _entry_type = EntryType;
				if (_entry_type != StringTable.Get(-420793886) &&
					_entry_type != null)
					validation.ReportIncorrectEntryValue(_entry_type);


				validation.Start(StringTable.Get(-420782107));
				Element _entry_flashvars = EntryFlashVars;
				// The text is read only when the entry is a string. Stream values skip straight to
				// validation.
				if (_entry_flashvars != null && _entry_flashvars.Atom as Atoms.StringAtom != null)
				{
					string _entry_flashvars_string = ((Atoms.StringAtom)_entry_flashvars.Atom).Text;
				}
				if (_entry_flashvars != null)
					_entry_flashvars.Validate(validation);


				validation.Start(StringTable.Get(-420782123));
				string _entry_binding = EntryBinding;
				if (_entry_binding != StringTable.Get(-420746559) &&
					_entry_binding != StringTable.Get(-420782281) &&
					_entry_binding != StringTable.Get(-420745722) &&
					_entry_binding != StringTable.Get(-420782300) &&
					_entry_binding != null)
					validation.ReportIncorrectEntryValue(_entry_binding);


				// Binding material name is read so an unreadable value raises inside this entry's
				// scope; no value rule is applied to it.
				validation.Start(StringTable.Get(-420782196));
				string _entry_bindingmaterialname = EntryBindingMaterialName;


				validation.Start(StringTable.Get(-420782137));
				ArrayElement<CuePointElement> _entry_cuepoints = EntryCuePoints;
				if (_entry_cuepoints != null)
				{
					int _entry_cuepoints_count = _entry_cuepoints.Count;
					// The array's context is borrowed from this element so cue point reports land
					// under this entry. The inner finally restores null even when an item throws,
					// before the outer catch sees the exception.
					mEntryCuePoints.ValidationContext = ValidationContext;
					// The count is taken once before the loop. The loop compares with != instead
					// of <, so the count must not be negative.
					try { for (int i = 0; i != _entry_cuepoints_count; i++)
						{
							CuePointElement _entry_cuepoints_i = _entry_cuepoints[i];
							// Null items are skipped rather than reported. An array containing
							// non-dictionary items is therefore not flagged here.
							if (_entry_cuepoints_i != null)
								_entry_cuepoints_i.Validate(validation);
						}
					} finally { mEntryCuePoints.ValidationContext = null; }
				}


				validation.Start(StringTable.Get(-420782102));
				Element _entry_settings = EntrySettings;
				if (_entry_settings != null && _entry_settings.Atom as Atoms.StringAtom != null)
				{
					string _entry_settings_string = ((Atoms.StringAtom)_entry_settings.Atom).Text;
				}
				if (_entry_settings != null)
					_entry_settings.Validate(validation);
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

		#endregion

		#region access

		/// <summary>
		/// Required. If this RichMediaParams dictionary is directly referenced 
		///  from a RichMediaContent dictionary, this key must be named RichMediaParams.
		/// </summary>
		public string EntryType
		{
			get { return GetName(StringTable.Get(-420760090)); }
			set { SetName(StringTable.Get(-420760090), value); }
		}

		/// <summary>
		/// Optional. A text string or stream representing the variables 
		/// to be passed to the rich media asset when activated. 
		/// When a stream is provided, this key shall have a value of  FlashVars.
		/// </summary>
		public Element EntryFlashVars
		{
			get
			{
				if (mEntryFlashVars == null)
				{
					// The raw entry is kept, but the decision uses the resolved atom. An indirect
					// reference to a string is therefore still treated as a string.
					Atoms.Atom _dict_entry = DictAtom[StringTable.Get(-420782107)];
					Atoms.Atom _dict_entry_resolved = Host.Resolve(_dict_entry);
					// An absent entry resolves to null and leaves the cache empty. The getter then
					// returns null, and the lookup is repeated on the next call.
					if (_dict_entry_resolved != null)
					{
						// A string value is wrapped as a plain Element over the unresolved atom.
						// Anything else is read as a stream, so a non-string, non-stream value
						// goes through the stream lookup.
						if (_dict_entry_resolved as Atoms.StringAtom != null)
							mEntryFlashVars = new Element(_dict_entry, Host);
						else
							mEntryFlashVars = GetElement<StreamElement>(StringTable.Get(-420782107), true, null);
					}
				}
				return mEntryFlashVars;
			}
			set
			{
				// The string test must come first, since it decides by atom type. A StreamElement
				// is stored indirectly; any other non-null element is stored indirectly through
				// the autodetect factory. A null value removes the entry and clears the cache.
				if (value != null && value.Atom as Atoms.StringAtom != null)
					mEntryFlashVars = SetElement<Element>(StringTable.Get(-420782107), false, ElementFactories.AutodetectFactory, value);
				else if (value as StreamElement != null)
					mEntryFlashVars = SetElement<StreamElement>(StringTable.Get(-420782107), true, null, value as StreamElement);
				else if (value != null)
					mEntryFlashVars = SetElement<Element>(StringTable.Get(-420782107), true, ElementFactories.AutodetectFactory, value);
				else
					mEntryFlashVars = SetElement<Element>(StringTable.Get(-420782107), false, null, null);
			}
		}
		/// <summary>
		/// Optional. A text string specifying the desired level of co-operation 
		/// with another content item within the same document.
		/// </summary>
		public string EntryBinding
		{
			get { return GetName(StringTable.Get(-420782123)); }
			set { SetName(StringTable.Get(-420782123), value); }
		}

		/// <summary>
		/// Optional. A text string specifying the name of the IncludedMaterialRes element 
		/// of a 3DView dictionary if the value of the Binding key is 3DMaterial 
		/// and the file to be bound has a U3D or PRC subtype.
		/// </summary>
		public string EntryBindingMaterialName
		{
			get { return GetString(StringTable.Get(-420782196)); }
			set { SetString(StringTable.Get(-420782196), value); }
		}

		/// <summary>
		/// Optional. An array of styled locations to interactively navigate 
		/// the temporal aspects and portions of a media asset. 
		/// If the media asset has navigable temporal components, 
		/// each cue point is represented by a CuePoint dictionary.
		/// </summary>
		public ArrayElement<CuePointElement> EntryCuePoints
		{
			get
			{
				if (mEntryCuePoints == null)
					mEntryCuePoints = GetArrayElement<CuePointElement>(StringTable.Get(-420782137), false, false, false, null);
				return mEntryCuePoints;
			}
			set { mEntryCuePoints = SetArrayElement<CuePointElement>(StringTable.Get(-420782137), false, false, false, null, value); }
		}
		/// <summary>
		/// Optional. A serialized string (JSON-encoded [RFC 7159]) representing 
		/// additional asset-dependent parameters supported by the player. 
		/// Might specify station settings (if the asset specification is  StrmMgrSWF, 
		/// for example). If the parameters making up the settings are more than 64 KB, 
		/// this key may specify a stream defining a profile of parameters and 
		/// their legal values (inclusively) to be used.
		/// </summary>
		public Element EntrySettings
		{
			get
			{
				if (mEntrySettings == null)
				{
					// This follows the same string-or-stream rule as FlashVars. Keep the two
					// accessors in step if either changes.
					Atoms.Atom _dict_entry = DictAtom[StringTable.Get(-420782102)];
					Atoms.Atom _dict_entry_resolved = Host.Resolve(_dict_entry);
					if (_dict_entry_resolved != null)
					{
						if (_dict_entry_resolved as Atoms.StringAtom != null)
							mEntrySettings = new Element(_dict_entry, Host);
						else
							mEntrySettings = GetElement<StreamElement>(StringTable.Get(-420782102), true, null);
					}
				}
				return mEntrySettings;
			}
			set
			{
				// The branch order matches the FlashVars setter: string inline, stream indirect,
				// other elements indirect, null removes.
				if (value != null && value.Atom as Atoms.StringAtom != null)
					mEntrySettings = SetElement<Element>(StringTable.Get(-420782102), false, ElementFactories.AutodetectFactory, value);
				else if (value as StreamElement != null)
					mEntrySettings = SetElement<StreamElement>(StringTable.Get(-420782102), true, null, value as StreamElement);
				else if (value != null)
					mEntrySettings = SetElement<Element>(StringTable.Get(-420782102), true, ElementFactories.AutodetectFactory, value);
				else
					mEntrySettings = SetElement<Element>(StringTable.Get(-420782102), false, null, null);
			}
		}

		#endregion

		#region private

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryFlashVars;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<CuePointElement> mEntryCuePoints;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySettings;

		/// <summary>
		/// Clear any cached data.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryFlashVars = null;
			mEntryCuePoints = null;
			mEntrySettings = null;
		}

		#endregion
	}

	/// <summary>
	/// Validated wrapper for RichMediaPosition dictionary.
	/// </summary>
	[Obfuscation(Feature = "renaming",ApplyToMembers = true)]
	public class RichMediaPositionElement : Element
	{
		#region constructors

		/// <summary>
		/// Allocates a default RichMediaPositionElement which must be initialised before use.
		/// </summary>
		public RichMediaPositionElement() : base()
		{
		}

		/// <summary>
		/// Allocates a RichMediaPositionElement instance and assigns this new instance to wrap a dictionary atom.
		/// </summary>
		/// <param name="atom">A DictAtom atom 
		/// that should represent a RichMediaPosition.</param>
		/// <param name="host">An indirect object that either hosts disctAtom, or will hosts the end result 
		/// should a transformation be required.</param>
		/// <exception cref="ArgumentException">Thrown if atom is not an DictAtom atom 
		/// or an unsupported version.</exception>
		public RichMediaPositionElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(-420744256));
		}

		/// <summary>
		/// Allocates a RichMediaPositionElement instance and assigns this new instance to entirely wrap the indirect object.
		/// </summary>
		/// <param name="obj">An indirect object that should represent a RichMediaPosition.</param>
		/// <exception cref="ArgumentException">Thrown if obj is not a DictAtom atom 
		/// or an unsupported version.</exception>
		public RichMediaPositionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(-420744436));
		}

		/// <summary>
		/// Allocates a RichMediaPositionElement instance and creates a new atom to host it.
		/// </summary>
		/// <param name="relation">An Element that shares its host.</param>
		public RichMediaPositionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region methods

		/// <summary>
		/// Assigns this Element to wrap the specified Atom and host.
		/// </summary>
		/// <param name="atom">Document atom to wrap.</param>
		/// <param name="host">IndirectObject that hosts either atom, or the transformation of atom, should atom
		/// need to be adjusted to represent an Element.</param>
		/// <returns>True if an Element consistent with atom and host was able to be created; otherwise False.</returns>
		public override bool Assign(Atoms.Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom as Atoms.DictAtom != null;
		}

		/// <summary>
		/// Clone Element.
		/// </summary>
		/// <returns>An Element clone.</returns>
		public override object Clone()
		{
			return Clone<RichMediaPositionElement>(this, Indirect);
		}

		#endregion


		#region data types

		/// <summary>
		/// Version required for a given entry.
		/// </summary>
		/// <param name="entry">Entry to evaluate.</param>
		/// <returns>Version required.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Any)
				return ret;
			if (entry == StringTable.Get(-420760090))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420782313))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420782336))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420782211))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420782225))
				return PDFVersion.PDF17Extension3;
			return ret;
		}

		/// <summary>
		/// Validate Element.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;


				validation.Start(StringTable.Get(-420760090));
				string _entry_type = EntryType;
				if (_entry_type != StringTable.Get(-420794147) &&
					_entry_type != null)
					validation.ReportIncorrectEntryValue(_entry_type);


				validation.Start(StringTable.Get(-420782313));
				string _entry_halign = EntryHAlign;
				// Horizontal alignment accepts three names. The same three are accepted for
				// vertical alignment below.
				if (_entry_halign != StringTable.Get(-420782247) &&
					_entry_halign != StringTable.Get(-420782252) &&
					_entry_halign != StringTable.Get(-420782271) &&
					_entry_halign != null)
					validation.ReportIncorrectEntryValue(_entry_halign);


				validation.Start(StringTable.Get(-420782336));
				string _entry_valign = EntryVAlign;
				if (_entry_valign != StringTable.Get(-420782247) &&
					_entry_valign != StringTable.Get(-420782252) &&
					_entry_valign != StringTable.Get(-420782271) &&
					_entry_valign != null)
					validation.ReportIncorrectEntryValue(_entry_valign);


				validation.Start(StringTable.Get(-420782211));
				double? _entry_hoffset = EntryHOffset;
				// A lifted comparison with null is false, so an absent offset is never reported. A
				// present value of 0 or below is reported; for example 0 and -12.5 are reported,
				// while 12.5 passes.
				if (_entry_hoffset <= 0 &&
					_entry_hoffset != null)
					validation.ReportIncorrectEntryValue(_entry_hoffset.ToString());


				validation.Start(StringTable.Get(-420782225));
				// The vertical offset must lie between -50 and 50: values outside that range are
				// reported, and an absent value passes.
				double? _entry_voffset = EntryVOffset;
				if ((_entry_voffset < -50 || _entry_voffset > 50) &&
					_entry_voffset != null)
					validation.ReportIncorrectEntryValue(_entry_voffset.ToString());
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

		#endregion

		#region access

		/// <summary>
		/// Required. If this RichMediaPosition dictionary is 
		/// directly referenced from a RichMediaContent dictionary, 
		/// then this key shall have a value of RichMediaPosition.
		/// </summary>
		public string EntryType
		{
			get { return GetName(StringTable.Get(-420760090)); }
			set { SetName(StringTable.Get(-420760090), value); }
		}

		/// <summary>
		/// Optional. A text string that specifies the horizontal alignment 
		/// of the media asset from its annotation rectangle. 
		/// If defined and the instance is specified by this rich media content type, 
		/// the asset shall be horizontally aligned to the left or right edge of 
		/// the annotation rectangle (Left or Right) or centered (Center).
		/// </summary>
		public string EntryHAlign
		{
			get { return GetName(StringTable.Get(-420782313)); }
			set { SetName(StringTable.Get(-420782313), value); }
		}

		/// <summary>
		/// Optional. A text string that specifies the vertical alignment of the media asset
		/// from its annotation rectangle. 
		/// If defined and the instance is specified by this rich media content type, 
		/// the asset shall be vertically aligned to the top or bottom of 
		/// the annotation rectangle (Top or Bottom) or centered (Center).
		/// </summary>
		public string EntryVAlign
		{
			get { return GetName(StringTable.Get(-420782336)); }
			set { SetName(StringTable.Get(-420782336), value); }
		}

		/// <summary>
		/// Optional. A floating-point value that shall specify the horizontal offset, 
		/// in points, from its HAlign alignment within the annotation rectangle. 
		/// If defined and the instance is specified by this rich media content type, 
		/// the horizontal offset shall be between –50 and 50 and this value overrides 
		/// the alignment defined by the HAlign key.
		/// </summary>
		public double? EntryHOffset
		{
			get { return GetReal(StringTable.Get(-420782211)); }
			set { SetReal(StringTable.Get(-420782211), value); }
		}

		/// <summary>
		/// Optional. A floating-point value that shall specify the vertical offset, 
		/// in points, from its Valign alignment within the annotation rectangle. 
		/// If defined and the instance is specified by this rich media content type, 
		/// the vertical offset shall be between –50 and 50 and this value overrides 
		/// the alignment defined by the VAlign key.
		/// </summary>
		public double? EntryVOffset
		{
			get { return GetReal(StringTable.Get(-420782225)); }
			set { SetReal(StringTable.Get(-420782225), value); }
		}


		#endregion

		#region private

		/// <summary>
		/// Clear any cached data.
		/// </summary>
		public override void ClearCache()
		{
			// This wrapper holds no cached child elements, so only the base cache is cleared.
			base.ClearCache();
		}

		#endregion
	}
	/// <summary>
	/// Validated wrapper for RichMediaPresentation dictionary.
	/// </summary>
	[Obfuscation(Feature = "renaming",ApplyToMembers = true)]
	public class RichMediaPresentationElement : Element
	{
		#region constructors

		/// <summary>
		/// Allocates a default RichMediaPresentationElement which must be initialised before use.
		/// </summary>
		public RichMediaPresentationElement() : base()
		{
		}

		/// <summary>
		/// Allocates a RichMediaPresentationElement instance and assigns this new instance to wrap a dictionary atom.
		/// </summary>
		/// <param name="atom">A DictAtom atom 
		/// that should represent a RichMediaPresentation.</param>
		/// <param name="host">An indirect object that either hosts disctAtom, or will hosts the end result 
		/// should a transformation be required.</param>
		/// <exception cref="ArgumentException">Thrown if atom is not an DictAtom atom 
		/// or an unsupported version.</exception>
		public RichMediaPresentationElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(-420744256));
		}

		/// <summary>
		/// Allocates a RichMediaPresentationElement instance and assigns this new instance to entirely wrap the indirect object.
		/// </summary>
		/// <param name="obj">An indirect object that should represent a RichMediaPresentation.</param>
		/// <exception cref="ArgumentException">Thrown if obj is not a DictAtom atom 
		/// or an unsupported version.</exception>
		public RichMediaPresentationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(-420744436));
		}

		/// <summary>
		/// Allocates a RichMediaPresentationElement instance and creates a new atom to host it.
		/// </summary>
		/// <param name="relation">An Element that shares its host.</param>
		public RichMediaPresentationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region methods

		/// <summary>
		/// Assigns this Element to wrap the specified Atom and host.
		/// </summary>
		/// <param name="atom">Document atom to wrap.</param>
		/// <param name="host">IndirectObject that hosts either atom, or the transformation of atom, should atom
		/// need to be adjusted to represent an Element.</param>
		/// <returns>True if an Element consistent with atom and host was able to be created; otherwise False.</returns>
		public override bool Assign(Atoms.Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom as Atoms.DictAtom != null;
		}

		/// <summary>
		/// Clone Element.
		/// </summary>
		/// <returns>An Element clone.</returns>
		public override object Clone()
		{
			return Clone<RichMediaPresentationElement>(this, Indirect);
		}

		#endregion


		#region data types

		/// <summary>
		/// Version required for a given entry.
		/// </summary>
		/// <param name="entry">Entry to evaluate.</param>
		/// <returns>Version required.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Any)
				return ret;
			// A null entry skips the table and returns the base answer.
			if (entry != null)
			{
				// The switch on length avoids building and comparing every key. For example, a
				// nine-character entry matches no case and falls through to ret. Each case must
				// list the key whose length it names, or that key will never match.
				switch (entry.Length)
				{
					case 4:
						if (entry == StringTable.Get(-420760090))
							return PDFVersion.PDF17Extension3;
						break;
					case 5:
						if (entry == StringTable.Get(-420805351))
							return PDFVersion.PDF17Extension3;
						break;
					case 6:
						if (entry == StringTable.Get(-420805355))
							return PDFVersion.PDF17Extension3;
						break;
					case 11:
						if (entry == StringTable.Get(-420805370))
							return PDFVersion.PDF17Extension3;
						break;
					case 14:
						if (entry == StringTable.Get(-420785985))
							return PDFVersion.PDF17Extension3;
						break;
					case 7:
						if (entry == StringTable.Get(-420786016))
							return PDFVersion.PDF17Extension3;
						break;
					case 16:
						if (entry == StringTable.Get(-420786030))
							return PDFVersion.PDF17Extension3;
						break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Validate Element.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;


				validation.Start(StringTable.Get(-420760090));
				string _entry_type = EntryType;
				if (_entry_type != StringTable.Get(-420794100) &&
					_entry_type != null)
					validation.ReportIncorrectEntryValue(_entry_type);


				validation.Start(StringTable.Get(-420805351));
				string _entry_style = EntryStyle;
				// Style accepts exactly two names. Absence passes.
				if (_entry_style != StringTable.Get(-420805294) &&
					_entry_style != StringTable.Get(-420805299) &&
					_entry_style != null)
					validation.ReportIncorrectEntryValue(_entry_style);


				validation.Start(StringTable.Get(-420805355));
				RichMediaWindowElement _entry_window = EntryWindow;
				// Window is validated whether or not Style selects a windowed display; no
				// cross-entry rule is applied here.
				if (_entry_window != null)
					_entry_window.Validate(validation);


				validation.Start(StringTable.Get(-420805370));
				// The boolean entries are only read, with no value rule. Reading them inside their
				// own Start scope means a failure is reported by the catch block under the right
				// entry.
				bool? _entry_transparent = EntryTransparent;


				validation.Start(StringTable.Get(-420785985));
				bool? _entry_navigationpane = EntryNavigationPane;


				validation.Start(StringTable.Get(-420786016));
				bool? _entry_toolbar = EntryToolbar;


				validation.Start(StringTable.Get(-420786030));
				bool? _entry_passcontextclick = EntryPassContextClick;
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

		#endregion

		#region access

		/// <summary>
		/// Required. If this RichMediaPresentation dictionary is directly referenced from a RichMediaContent dictionary, then this key shall have a value of RichMediaPresentation.
		/// </summary>
		public string EntryType
		{
			get { return GetName(StringTable.Get(-420760090)); }
			set { SetName(StringTable.Get(-420760090), value); }
		}

		/// <summary>
		/// Optional. Indicates how the asset shall be displayed. Valid values are:
		///  Embedded	The asset shall be embedded inside the Annotation Rectangle of the instance. The asset positioning within this space shall be determined by the RichMediaPosition dictionary.
		///  Windowed	Either a pre-defined or explicit (where a RichMediaWindow dictionary is also provided along with this RichMediaPresentation 
		///  dictionary) window for the media asset.
		/// </summary>
		public string EntryStyle
		{
			get { return GetName(StringTable.Get(-420805351)); }
			set { SetName(StringTable.Get(-420805351), value); }
		}

		/// <summary>
		/// Optional. A RichMediaWindow dictionary for this asset if the Style key is Windowed and a pre-defined window is not being used.
		/// </summary>
		public RichMediaWindowElement EntryWindow
		{
			get
			{
				if (mEntryWindow == null)
					mEntryWindow = GetElement<RichMediaWindowElement>(StringTable.Get(-420805355), false, null);
				return mEntryWindow;
			}
			// Assigning null goes through SetElement like any other value, and its result replaces
			// the cached wrapper.
			set { mEntryWindow = SetElement<RichMediaWindowElement>(StringTable.Get(-420805355), false, null, value); }
		}

		/// <summary>
		/// Optional. A boolean specifying if the region outside an asset 
		/// within the rectangle of the instance is to be treated as invisible. 
		/// The default value is false.
		/// </summary>
		public bool? EntryTransparent
        {
			get { return GetBool(StringTable.Get(-420805370)); }
			set { SetBool(StringTable.Get(-420805370), value); }
		}

		/// <summary>
		/// Optional. A boolean specifying if navigation panes are allowed (N). 
		/// This value only applies to Acrobat and is legal only when the Style key is Windowed. The default value is false.
		/// </summary>
		public bool? EntryNavigationPane
		{
			get { return GetBool(StringTable.Get(-420785985)); }
			set { SetBool(StringTable.Get(-420785985), value); }
		}

		/// <summary>
		/// Optional. A boolean specifying if the player toolbar is allowed (N). 
		/// This value only applies to Acrobat and is legal only when the Style key is Windowed. The default value is false.
		/// </summary>
		public bool? EntryToolbar
		{
			get { return GetBool(StringTable.Get(-420786016)); }
			set { SetBool(StringTable.Get(-420786016), value); }
		}

		/// <summary>
		/// Optional. A boolean specifying if the viewer should allow the associated content access to context menu clicks (Y). The default value is false.
		/// Note:	When true, the browser, viewer, or player shall allow the content access to context menu clicks, but this process may be different for each user agent, 
		/// browser, viewer, or player. Each user agent shall indicate what is legal and what code is required to obtain the content’s context menu clicks.
		/// </summary>
		public bool? EntryPassContextClick
		{
			get { return GetBool(StringTable.Get(-420786030)); }
			set { SetBool(StringTable.Get(-420786030), value); }
		}

		#endregion

		#region private

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaWindowElement mEntryWindow;

		/// <summary>
		/// Clear any cached data.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the window wrapper is cached; the boolean and name entries are read fresh each
			// time.
			mEntryWindow = null;
		}

		#endregion
	}
	/// <summary>
	/// Validated wrapper for RichMediaSettings dictionary.
	/// </summary>
	[Obfuscation(Feature = "renaming",ApplyToMembers = true)]
	public class RichMediaSettingsElement : Element
	{
		#region constructors

		/// <summary>
		/// Allocates a default RichMediaSettingsElement which must be initialised before use.
		/// </summary>
		public RichMediaSettingsElement() : base()
		{
		}

		/// <summary>
		/// Allocates a RichMediaSettingsElement instance and assigns this new instance to wrap a dictionary atom.
		/// </summary>
		/// <param name="atom">A DictAtom atom 
		/// that should represent a RichMediaSettings.</param>
		/// <param name="host">An indirect object that either hosts disctAtom, or will hosts the end result 
		/// should a transformation be required.</param>
		/// <exception cref="ArgumentException">Thrown if atom is not an DictAtom atom 
		/// or an unsupported version.</exception>
		public RichMediaSettingsElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(-420744256));
		}

		/// <summary>
		/// Allocates a RichMediaSettingsElement instance and assigns this new instance to entirely wrap the indirect object.
		/// </summary>
		/// <param name="obj">An indirect object that should represent a RichMediaSettings.</param>
		/// <exception cref="ArgumentException">Thrown if obj is not a DictAtom atom 
		/// or an unsupported version.</exception>
		public RichMediaSettingsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(-420744436));
		}

		/// <summary>
		/// Allocates a RichMediaSettingsElement instance and creates a new atom to host it.
		/// </summary>
		/// <param name="relation">An Element that shares its host.</param>
		public RichMediaSettingsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region methods

		/// <summary>
		/// Assigns this Element to wrap the specified Atom and host.
		/// </summary>
		/// <param name="atom">Document atom to wrap.</param>
		/// <param name="host">IndirectObject that hosts either atom, or the transformation of atom, should atom
		/// need to be adjusted to represent an Element.</param>
		/// <returns>True if an Element consistent with atom and host was able to be created; otherwise False.</returns>
		public override bool Assign(Atoms.Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom as Atoms.DictAtom != null;
		}

		/// <summary>
		/// Clone Element.
		/// </summary>
		/// <returns>An Element clone.</returns>
		public override object Clone()
		{
			return Clone<RichMediaSettingsElement>(this, Indirect);
		}

		#endregion


		#region data types

		/// <summary>
		/// Version required for a given entry.
		/// </summary>
		/// <param name="entry">Entry to evaluate.</param>
		/// <returns>Version required.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Any)
				return ret;
			if (entry == StringTable.Get(-420760090))
				return PDFVersion.PDF17Extension3;
			// Settings has only Type plus the two activation entries, each with the same extension
			// version.
			if (entry == StringTable.Get(-420786043))
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(-420785942))
				return PDFVersion.PDF17Extension3;
			return ret;
		}

		/// <summary>
		/// Validate Element.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;


				validation.Start(StringTable.Get(-420760090));
				string _entry_type = EntryType;
				if (_entry_type != StringTable.Get(-420794123) &&
					_entry_type != null)
					validation.ReportIncorrectEntryValue(_entry_type);


				validation.Start(StringTable.Get(-420786043));
				RichMediaActivationElement _entry_activation = EntryActivation;
				// Activation and deactivation are both optional and are validated independently. A
				// failure in activation skips the deactivation check through the shared catch.
				if (_entry_activation != null)
					_entry_activation.Validate(validation);


				validation.Start(StringTable.Get(-420785942));
				RichMediaDeactivationElement _entry_deactivation = EntryDeactivation;
				if (_entry_deactivation != null)
					_entry_deactivation.Validate(validation);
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

		#endregion

		#region access

		/// <summary>
		/// Required. If this RichMediaSettings dictionary is directly referenced from a RichMediaContent dictionary, then this key shall have a value of RichMediaSettings.
		/// </summary>
		public string EntryType
		{
			get { return GetName(StringTable.Get(-420760090)); }
			set { SetName(StringTable.Get(-420760090), value); }
		}

		/// <summary>
		/// Optional. A RichMediaActivation dictionary specifying the activation settings.
		/// </summary>
		public RichMediaActivationElement EntryActivation
		{
			get
			{
				if (mEntryActivation == null)
					mEntryActivation = GetElement<RichMediaActivationElement>(StringTable.Get(-420786043), false, null);
				return mEntryActivation;
			}
			set { mEntryActivation = SetElement<RichMediaActivationElement>(StringTable.Get(-420786043), false, null, value); }
		}

		/// <summary>
		/// Optional. A RichMediaDeactivation dictionary specifying the deactivation settings.
		/// </summary>
		public RichMediaDeactivationElement EntryDeactivation
		{
			get
			{
				if (mEntryDeactivation == null)
					mEntryDeactivation = GetElement<RichMediaDeactivationElement>(StringTable.Get(-420785942), false, null);
				return mEntryDeactivation;
			}
			set { mEntryDeactivation = SetElement<RichMediaDeactivationElement>(StringTable.Get(-420785942), false, null, value); }
		}

		#endregion

		#region private

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaActivationElement mEntryActivation;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaDeactivationElement mEntryDeactivation;

		/// <summary>
		/// Clear any cached data.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached wrappers are reset together so neither outlives a change to the
			// dictionary.
			mEntryActivation = null;
			mEntryDeactivation = null;
		}

		#endregion
	}
}
