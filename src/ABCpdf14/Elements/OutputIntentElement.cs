using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{

/// <summary>
/// <para>Represents a PDF <b>output intent</b> node.</para>
/// </summary>
	public class OutputIntentElement : Element
	{
		#region Private Declarations
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ICCProfileStreamElement mEntryDestOutputProfile = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected OutputProfilesElement mEntryDestOutputProfileRef = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DeviceNMixingHintsElement mEntryMixingHints = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntrySpectralData = null;
		#endregion

		#region Constructors
        /// <summary>
        /// <para>Initializes a new instance of the <see cref="OutputIntentElement">OutputIntentElement</see> class. 
		/// In this instance, the indirect property is not set; the element may be written either direct or indirect.</para>
        /// </summary>
		public OutputIntentElement()
			: base()
		{
		}

		/// <summary>
		/// <para>Initializes a new instance of the <see cref="OutputIntentElement">OutputIntentElement</see> class. The instance represents an existing element, described by the passed atom.</para>
		/// </summary>
		/// <param name="atom">The atom the instance represents.</param>
		/// <param name="host">The host PDF file.</param>
		/// <exception cref="ArgumentException">If the atom is not eligible for this class then an <see cref="ArgumentException">ArgumentException</see> is thrown.</exception>
		public OutputIntentElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Incorrect atom type");
		}

		/// <summary>
		/// <para>Initializes a new instance of the <see cref="OutputIntentElement">OutputIntentElement</see> class. The instance represents an existing element, described by indirect object.</para>
		/// </summary>
		/// <param name="obj">The indirect object the instance represents.</param>
		/// <exception cref="ArgumentException">If the object is not eligible for this class then an <see cref="ArgumentException">ArgumentException</see> is thrown.</exception>
		public OutputIntentElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException("Incorrect object type");
		}

		/// <summary>
		/// <para>Initializes a new instance of the <see cref="OutputIntentElement">OutputIntentElement</see> class. This instance represents a new element.</para>
		/// </summary>
		/// <param name="relation">A related element. The new element will be created in this element's host.</param>
		/// <param name="options">Specify direct or indirect creation for this element.</param>
		public OutputIntentElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true; // to prevent the running of ModifyHost
			if (options == CreationOptions.Direct) Indirect = false; // to prevent the running of ModifyHost
			Create(relation.Host);
		}
		#endregion

		/// <summary>
		/// As with the outline item, only dictionary atoms are accepted, after the base assignment
		/// has set Atom.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Provides an identical recursive copy of the element.</summary>
		public override object Clone() { return Element.Clone<OutputIntentElement>(this, Indirect); }

		/// <summary>
		/// The list includes MixingHints, SpectralData and Info, which Validate treats as optional.
		/// Only S and OutputConditionIdentifier are reported when missing.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { Constants.dictKeyS, Constants.dictKeyOutputConditionIdentifier, Constants.dictKeyInfo, Constants.dictKeyDestOutputProfile, Constants.dictKeyMixingHints, Constants.dictKeySpectralData });
		}
		/// <summary>
		/// Keys known to the base keep its version. Of the keys listed here, only
		/// DestOutputProfileRef is given PDF 2.0, and every other key is given 1.0.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown) return v;
			switch (entry)
			{
				case Constants.dictKeyType: return PDFVersion.PDF10;
				case Constants.dictKeyS: return PDFVersion.PDF10;
				case Constants.dictKeyOutputCondition: return PDFVersion.PDF10;
				case Constants.dictKeyOutputConditionIdentifier: return PDFVersion.PDF10;
				case Constants.dictKeyRegistryName: return PDFVersion.PDF10;
				case Constants.dictKeyInfo: return PDFVersion.PDF10;
				case Constants.dictKeyDestOutputProfile: return PDFVersion.PDF10;
				case Constants.dictKeyDestOutputProfileRef: return PDFVersion.PDF20;
				case Constants.dictKeyMixingHints: return PDFVersion.PDF10;
				case Constants.dictKeySpectralData: return PDFVersion.PDF10;
				default:  return PDFVersion.Unknown;
			}
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the base validation so that the indirect check on DestOutputProfile
				// reports here. It is reset in the finally block.
				ValidationContext = validation;

				#region type (required: OutputIntent)
				validation.Start(Constants.dictKeyType);
				string entryType = this.EntryType;
				// A missing Type is accepted. Only a present Type that differs from the output
				// intent name is reported.
				if (entryType != Constants.dictValueOutputIntent && entryType != null)
				{
					// bad entry type
					validation.ReportIncorrectEntryValue(entryType);
				}
				#endregion
				#region EntryS (required)
				validation.Start(Constants.dictKeyS);
				if (this.EntryS == null) validation.ReportMissingRequiredEntry();
				#endregion
				#region EntryOutputCondition (optional)
				validation.Start(Constants.dictKeyOutputCondition);
				_ = this.EntryOutputCondition;
				#endregion
				#region EntryOutputConditionIdentifier (required)
				validation.Start(Constants.dictKeyOutputConditionIdentifier);
				if (this.EntryOutputConditionIdentifier == null) validation.ReportMissingRequiredEntry();
				#endregion
				#region EntryRegistryName (optional)
				validation.Start(Constants.dictKeyRegistryName);
				_ = this.EntryRegistryName;
				#endregion
				#region EntryInfo (optional)
				validation.Start(Constants.dictKeyInfo);
				_ = this.EntryInfo;
				#endregion
				#region EntryDestOutputProfile (optional)
				validation.Start(Constants.dictKeyDestOutputProfile);
				ICCProfileStreamElement entryDestOutputProfile = this.EntryDestOutputProfile;
				if (entryDestOutputProfile != null)
				{
					#region check for indirect
					// The ICC profile is a stream, so it is required to be an indirect reference.
					// A direct profile with no Ref is reported.
					if (entryDestOutputProfile.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					#endregion
					entryDestOutputProfile.Validate(validation);
				}
				#endregion
				#region EntryDestOutputProfileRef (optional)
				validation.Start(Constants.dictKeyDestOutputProfileRef);
				OutputProfilesElement entryDestOutputProfileRef = this.EntryDestOutputProfileRef;
				if (entryDestOutputProfileRef != null)
				{
					entryDestOutputProfileRef.Validate(validation);
				}
				#endregion
				#region EntryMixingHints (optional)
				validation.Start(Constants.dictKeyMixingHints);
				DeviceNMixingHintsElement entryMixingHints = this.EntryMixingHints;
				if (entryMixingHints != null)
				{
					entryMixingHints.Validate(validation);
				}
				#endregion
				#region EntrySpectralData (optional)
				validation.Start(Constants.dictKeySpectralData);
				Element entrySpectralData = this.EntrySpectralData;
				if (entrySpectralData != null)
				{
					entrySpectralData.Validate(validation);
				}
				#endregion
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

		#region Dictionary Entries
/// <summary>
/// <para>Gets or sets the <c>Type</c> entry in the PDF dictionary.</para>
/// </summary>
		public string EntryType
		{
			get { return GetName(Constants.dictKeyType); }
			set { SetName(Constants.dictKeyType, value); }
		}
/// <summary>
/// <para>Gets or sets the <c>S</c> entry in the PDF dictionary.</para>
/// </summary>
		public string EntryS
		{
			get { return GetName(Constants.dictKeyS); }
			set { SetName(Constants.dictKeyS, value); }
		}
/// <summary>
/// <para>Gets or sets the <c>OutputCondition</c> entry in the PDF dictionary.</para>
/// </summary>
		public string EntryOutputCondition
		{
			get { return GetString(Constants.dictKeyOutputCondition); }
			set { SetString(Constants.dictKeyOutputCondition, value); }
		}
/// <summary>
/// <para>Gets or sets the <c>OutputConditionIdentifier</c> entry in the PDF dictionary.</para>
/// </summary>
		public string EntryOutputConditionIdentifier
		{
			get { return GetString(Constants.dictKeyOutputConditionIdentifier); }
			set { SetString(Constants.dictKeyOutputConditionIdentifier, value); }
		}
/// <summary>
/// <para>Gets or sets the <c>RegistryName</c> entry in the PDF dictionary.</para>
/// </summary>
		public string EntryRegistryName
		{
			get { return GetString(Constants.dictKeyRegistryName); }
			set { SetString(Constants.dictKeyRegistryName, value); }
		}
/// <summary>
/// <para>Gets or sets the <c>Info</c> entry in the PDF dictionary.</para>
/// </summary>
		public string EntryInfo
		{
			get { return GetString(Constants.dictKeyInfo); }
			set { SetString(Constants.dictKeyInfo, value); }
		}
/// <summary>
/// <para>Gets or sets the <c>DestOutputProfile</c> entry in the PDF dictionary.</para>
/// </summary>
		public ICCProfileStreamElement EntryDestOutputProfile
		{
			// Cached after the first lookup and always resolved and written as an indirect
			// reference. A null result is not cached and is looked up again on every read.
			get
			{
				if (mEntryDestOutputProfile == null)
				{
					mEntryDestOutputProfile = GetElement<ICCProfileStreamElement>(Constants.dictKeyDestOutputProfile, true);
				}
				return mEntryDestOutputProfile;
			}
			set
			{
				mEntryDestOutputProfile = SetElement<ICCProfileStreamElement>(Constants.dictKeyDestOutputProfile, true, value);
			}
		}
/// <summary>
/// <para>Gets or sets the <c>DestOutputProfileRef</c> entry in the PDF dictionary.</para>
/// </summary>
		public OutputProfilesElement EntryDestOutputProfileRef
		{
			get
			{
				if (mEntryDestOutputProfileRef == null)
				{
					// Read with the default arguments, but written direct by the setter.
					mEntryDestOutputProfileRef = GetElement<OutputProfilesElement>(Constants.dictKeyDestOutputProfileRef);
				}
				return mEntryDestOutputProfileRef;
			}
			set
			{
				mEntryDestOutputProfileRef = SetElement<OutputProfilesElement>(Constants.dictKeyDestOutputProfileRef, false, value);
			}
		}
/// <summary>
/// <para>Gets or sets the <c>MixingHints</c> entry in the PDF dictionary.</para>
/// </summary>
		public DeviceNMixingHintsElement EntryMixingHints
		{
			get
			{
				if (mEntryMixingHints == null)
				{
					mEntryMixingHints = GetElement<DeviceNMixingHintsElement>(Constants.dictKeyMixingHints);
				}
				return mEntryMixingHints;
			}
			set
			{
				mEntryMixingHints = SetElement<DeviceNMixingHintsElement>(Constants.dictKeyMixingHints, false, value);
			}
		}
/// <summary>
/// <para>Gets or sets the <c>SpectralData</c> entry in the PDF dictionary.</para>
/// </summary>
		public Element EntrySpectralData
		{
			get
			{
				if (mEntrySpectralData == null)
				{
					// Left as a generic Element because no specific wrapper is chosen for this
					// entry, and it is written direct.
					mEntrySpectralData = GetElement<Element>(Constants.dictKeySpectralData);
				}
				return mEntrySpectralData;
			}
			set
			{
				mEntrySpectralData = SetElement<Element>(Constants.dictKeySpectralData, false, value);
			}
		}
		#endregion

		/// <summary>
		/// Clears only the element wrappers. The string and name entries are read straight from the
		/// dictionary each time, so there is nothing cached for them.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryDestOutputProfile = null;
			mEntryDestOutputProfileRef = null;
			mEntryMixingHints = null;
			mEntrySpectralData = null;
		}
	}
}
