using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Tables;
using WebAlvetor.ABCpdf13.Graphics;
using WebAlvetor.ABCpdf13.Encryptions;
using WebAlvetor.ABCpdf13.Datas;
using WebAlvetor.ABCpdf13.Texts;
namespace WebAlvetor.ABCpdf13.Elements
{
  // A specialized Element type for the OutputIntent dictionary type.
  // Use this class when you are retrieving an element that is typed "OutputIntent"
  // from the document. If you are creating an element, rather than retrieving one, you 
  // can use either OutputIntentElement or Element.
  // <p/>
  // This class provides properties and methods that can be used to retrieve
  // data about the element.
  // <p/>
  // This class does minimal error-checking. If you are not sure that this element
  // conforms to the published standards for a OutputIntent type element,
  // you give the Validate method a try.
  // <p/>
  // It is PDF specification version 14, section 14.11.5 that defines the OutputIntent type.
  // This class contains public and private fields, properties and methods used
  // to manipulate this element.
  public class OutputIntentElement : Element
  {

    /// <summary>
    /// Only the object-valued entries are cached. The name and string entries are read directly
    /// from the dictionary on every access.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ICCProfileStreamElement mEntryDestOutputProfile;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected OutputProfilesElement mEntryDestOutputProfileRef;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DeviceNMixingHintsElement mEntryMixingHints;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntrySpectralData;

    // Initialize a new, empty instance of the OutputIntentElement class. This can be used
    // to create a new element, when used in conjunction with Add.
    public OutputIntentElement()
    {
    }
    // Cast an Element to an OutputIntentElement given the Element's Atom and the Atom's host.
    // This constructor should not typically be used. It will throw an ArgumentException, if the
    // Element is not the correct type.
    // <p/>
    // The atom may be retrieved using document.GetAtom(), and then cast as an element using this
    // constructor.
    // <p/>
    // Typically, GetInfo() or GetNamedElement() would be used to retrieve arbitrary elements.
    // This constructor is useful when retrieving an element defined in a third party specification.
    public OutputIntentElement(Atom atom, IndirectObject host) : this()
    {
      // Assign only accepts a dictionary atom, so anything else makes this constructor throw.
      if (!Assign(atom, host))
        throw new ArgumentException("Element is not the required type");
    }
    // Cast an Element to a OutputIntentElement, given a PDF reference string.
    // This constructor should not typically be used. It will throw an ArgumentException, if the
    // Element is not the correct type.
    // <p/>
    // The atom may be retrieved using document.GetAtom(), and then cast as an element using this
    // constructor.
    // <p/>
    // Typically, GetInfo() or GetNamedElement() would be used to retrieve arbitrary elements.
    // This constructor is useful when retrieving an element defined in a third party specification.
    public OutputIntentElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException("Element is not the required type");
    }
    // Create a new OutputIntentElement in the document that hosts the related element.
    // The options determine whether the new element is an indirect or a direct object.
    public OutputIntentElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Under CreationOptions.Default the Indirect value from the parameterless constructor is
      // left as it is.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }
    // Overwrites an element with an OutputIntentElement, given its Atom and the Atom's host.
    // This can be used to change the type of an element, in conjunction with asssign, to create new
    // elements.
    // <p/>
    // This is a untyped method. It is included for completeness.
    // OutputIntentElement's strong typing makes the assignment method somewhat redundant. The alternative
    // constructor can be used instead.
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // The base assignment runs first, and the element is accepted only if the resulting atom is
      // a dictionary.
      return base.Assign(atom, host) && (Atom is DictAtom);
    }
    public override object Clone()
    {
      return Element.Clone<OutputIntentElement>(this, Indirect);
    }
    // Define all required entries in the dictionary for constuction.
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // These keys are added on construction. Type, OutputCondition, RegistryName, Info,
      // DestOutputProfile, DestOutputProfileRef, MixingHints and SpectralData are left out.
      entries.AddRange(new string[] { PDFName.S, PDFName.OutputConditionIdentifier });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      var pdfVersion = base.GetEntryVersion(entry);
      // An entry known to the base class keeps the version reported there. Only unknown keys fall
      // through to the table below.
      if (pdfVersion != PDFVersion.None) return pdfVersion;
      switch (entry) 
      {
      case PDFName.Type:
        return PDFVersion.PDF10;
      case PDFName.S:
        return PDFVersion.PDF10;
      case PDFName.DestOutputProfileRef:
        // DestOutputProfileRef is the only entry here marked as introduced with PDF 2.0. Every
        // other entry reports 1.0.
        return PDFVersion.PDF20;
      case PDFName.OutputConditionIdentifier:
        return PDFVersion.PDF10;
      case PDFName.RegistryName:
        return PDFVersion.PDF10;
      case PDFName.Info:
        return PDFVersion.PDF10;
      case PDFName.DestOutputProfile:
        return PDFVersion.PDF10;
      case PDFName.OutputCondition:
        return PDFVersion.PDF10;
      case PDFName.MixingHints:
        return PDFVersion.PDF10;
      case PDFName.SpectralData:
        return PDFVersion.PDF10;
      }
      return pdfVersion;
    }

    // Check that the element conforms to standards.
    // This method is not complete and will not provide a full standards validation. The intention
    // is to check that the most basic and critical standards are met. It can be used for debugging your
    // application in conjunction with ABCpdfPro.
    public override void Validate(Validation validation)
    {
      try
      {
        // If Start returns false, this element is skipped, and the finally block still calls
        // Finish.
        if (!validation.Start(this))
          return;

        base.Validate(validation);

        // ValidationContext is set so ReportNotIndirectObject has a target. The finally block
        // clears it on every exit path.
        ValidationContext = validation;

        // Entry specific validation.
        validation.Start(PDFName.Type);
        // A missing Type is accepted, because the entry is optional. Any value other than
        // OutputIntent is reported.
        switch (EntryType)
        {
        case PDFName.OutputIntent:
          break;
        case null:
          break;
        default:
          validation.ReportIncorrectEntryValue(EntryType);
          break;
        }

        validation.Start(PDFName.S);
        if (EntryS == null)
          validation.ReportMissingRequiredEntry();

        validation.Start(PDFName.OutputCondition);
        // OutputCondition, RegistryName and Info are only read here, which checks that they parse
        // as strings without checking their content.
        var outputcondition = EntryOutputCondition;

        validation.Start(PDFName.OutputConditionIdentifier);
        if (EntryOutputConditionIdentifier == null)
          validation.ReportMissingRequiredEntry();

        validation.Start(PDFName.RegistryName);
        var registryname = EntryRegistryName;

        validation.Start(PDFName.Info);
        var info = EntryInfo;

        validation.Start(PDFName.DestOutputProfile);
        var destoutputprofile = EntryDestOutputProfile;
        if (destoutputprofile != null)
        {
          // The profile stream must be referenced indirectly. A direct object has no Ref and is
          // reported.
          if (EntryDestOutputProfile.Ref == null) ValidationContext?.ReportNotIndirectObject();
          EntryDestOutputProfile.Validate(validation);
        }

        validation.Start(PDFName.DestOutputProfileRef);
        var destoutputprofileref = EntryDestOutputProfileRef;
        if (destoutputprofileref != null)
          EntryDestOutputProfileRef.Validate(validation);

        validation.Start(PDFName.MixingHints);
        var mixinghints = EntryMixingHints;
        if (mixinghints != null)
          EntryMixingHints.Validate(validation);

        validation.Start(PDFName.SpectralData);
        var spectraldata = EntrySpectralData;
        if (spectraldata != null)
          EntrySpectralData.Validate(validation);
      }
      catch (Exception x)
      {
        // Any exception is turned into a report against this element, so validation of the rest of
        // the document continues.
        validation.ReportException(this, x);
      }
      finally 
      {
        this.ValidationContext = null;
        validation.Finish(this);
      }
    }

    // Get or set the value of the Type entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - Type - 0 - name - Optional - 1.0
    // <p/>
    // Permitted values are listed in the 'fixed value' table supplied with the help file.
    public string EntryType
    {
      get { return GetName(PDFName.Type); }
      set { SetName(PDFName.Type, value); }
    }
    // Get or set the value of the S entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - S - 1 - name - Required - 1.0
    public string EntryS
    {
      get { return GetName(PDFName.S); }
      set { SetName(PDFName.S, value); }
    }
    // Get or set the value of the OutputCondition entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - OutputCondition - 2 - text string - Optional - 1.0
    public string EntryOutputCondition
    {
      get { return GetString(PDFName.OutputCondition); }
      set { SetString(PDFName.OutputCondition, value); }
    }
    // Get or set the value of the OutputConditionIdentifier entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - OutputConditionIdentifier - 3 - text string - Required - 1.0
    public string EntryOutputConditionIdentifier
    {
      get { return GetString(PDFName.OutputConditionIdentifier); }
      set { SetString(PDFName.OutputConditionIdentifier, value); }
    }
    // Get or set the value of the RegistryName entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - RegistryName - 4 - text string - Optional - 1.0
    public string EntryRegistryName
    {
      get { return GetString(PDFName.RegistryName); }
      set { SetString(PDFName.RegistryName, value); }
    }
    // Get or set the value of the Info entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - Info - 5 - text string - Optional - 1.0
    public string EntryInfo
    {
      get { return GetString(PDFName.Info); }
      set { SetString(PDFName.Info, value); }
    }
    // Get or set the value of the DestOutputProfile entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - DestOutputProfile - 6 - stream - Optional - 1.0
    public ICCProfileStreamElement EntryDestOutputProfile
    {
      get
      {
        // The cache is filled only on a non-null result, so a missing entry is looked up again on
        // every read.
        if (mEntryDestOutputProfile == null)
          mEntryDestOutputProfile = GetElement<ICCProfileStreamElement>(PDFName.DestOutputProfile, true);
        return mEntryDestOutputProfile;
      }
      set
      {
        mEntryDestOutputProfile = SetElement<ICCProfileStreamElement>(PDFName.DestOutputProfile, true, null, value);
      }
    }
    // Get or set the value of the DestOutputProfileRef entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - DestOutputProfileRef - 7 - array or dictionary - Optional - 2.0
    public OutputProfilesElement EntryDestOutputProfileRef
    {
      get
      {
        // The false flag lets this entry be a direct object. It is not passed through the
        // autodetect factory.
        if (mEntryDestOutputProfileRef == null)
          mEntryDestOutputProfileRef = GetElement<OutputProfilesElement>(PDFName.DestOutputProfileRef, false);
        return mEntryDestOutputProfileRef;
      }
      set
      {
        mEntryDestOutputProfileRef = SetElement<OutputProfilesElement>(PDFName.DestOutputProfileRef, false, null, value);
      }
    }
    // Get or set the value of the MixingHints entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - MixingHints - 8 - dictionary - Optional - 1.0
    public DeviceNMixingHintsElement EntryMixingHints
    {
      get
      {
        if (mEntryMixingHints == null)
          mEntryMixingHints = GetElement<DeviceNMixingHintsElement>(PDFName.MixingHints, false);
        return mEntryMixingHints;
      }
      set
      {
        mEntryMixingHints = SetElement<DeviceNMixingHintsElement>(PDFName.MixingHints, false, null, value);
      }
    }
    // Get or set the value of the SpectralData entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - SpectralData - 9 - array - Optional - 1.0
    public Element EntrySpectralData
    {
      get
      {
        if (mEntrySpectralData == null)
          mEntrySpectralData = GetElement<Element>(PDFName.SpectralData, false);
        return mEntrySpectralData;
      }
      set
      {
        mEntrySpectralData = SetElement<Element>(PDFName.SpectralData, false, null, value);
      }
    }

    /// <summary>
    /// After the dictionary is changed directly, ClearCache must be called so the typed properties
    /// stop returning stale wrappers. The string and name entries are read live and are not cached.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryDestOutputProfile = null;
      mEntryDestOutputProfileRef = null;
      mEntryMixingHints = null;
      mEntrySpectralData = null;
    }

    /// <summary>
    /// These constants hold the dictionary key names, plus OutputIntent as the expected Type value.
    /// </summary>
    static class PDFName
    {
      public const string Type = "Type";
      public const string OutputIntent = "OutputIntent";
      public const string S = "S";
      public const string OutputCondition = "OutputCondition";
      public const string OutputConditionIdentifier = "OutputConditionIdentifier";
      public const string RegistryName = "RegistryName";
      public const string Info = "Info";
      public const string DestOutputProfile = "DestOutputProfile";
      public const string DestOutputProfileRef = "DestOutputProfileRef";
      public const string MixingHints = "MixingHints";
      public const string SpectralData = "SpectralData";
    }
  }
}
