namespace WebAlvetor.ABCpdf11
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Runtime.InteropServices;
  using WebAlvetor.ABCpdf14.Internal;

  /// <summary>
  /// Defines what kind of embedding is under consideration.
  /// </summary>
  [Category("Settings"), Description("The information for an object embedded in HTML.")]
  public sealed class HtmlEmbedInfo
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string url;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string baseurl;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HtmlEmbedType type;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool paramCaseSensitive;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HtmlParameterDictionary paramDict;

    /// <summary>
    /// Case sensitivity is fixed at construction and describes how names in paramDict are matched.
    /// </summary>
    internal HtmlEmbedInfo(bool paramCaseSensitive, HtmlParameterDictionary paramDict)
    {
      this.paramCaseSensitive = paramCaseSensitive;
      this.paramDict = paramDict;
    }

    /// <summary>
    /// The URL may be empty; the base URL is kept to resolve relative URLs later.
    /// </summary>
    internal void SetUrls(string url, string baseUrl)
    {
      this.url = url;
      this.baseurl = baseUrl;
    }

    internal void SetEmbedType(HtmlEmbedType embedType)
    {
      this.type = embedType;
    }

    /// <summary>
    /// Contains the URL of the embedded object. 
    /// May be empty in some circumstances.
    /// </summary>
    [Description("The URL of the embedded object."), Category("Settings")]
    public string Url
    {
      get { return url; }
    }

    /// <summary>
    /// Contains the base url for resolving any relative urls.
    /// </summary>
    [Description("The base URL for resolving relative URLs."), Category("Settings")]
    public string BaseUrl
    {
      get { return baseurl; }
    }

    /// <summary>
    /// Defines what is being embedded.
    /// </summary>
    [Description("The content type of the embedded object."), Category("Settings")]
    public HtmlEmbedType EmbedType
    {
      get { return type; }
    }

    /// <summary>
    /// Defines whether the parameter names are case-sensitive.
    /// </summary>
    [Description("Indicates whether parameter names are case-sensitive."), Category("Settings")]
    public bool ParameterNamesAreCaseSensitive
    {
      get { return paramCaseSensitive; }
    }

    /// <summary>
    /// Contains any parameters for the embedded object.
    /// </summary>
    [Description("The parameters for the embedded object."), Category("Settings")]
    public HtmlParameterDictionary Parameters
    {
      get { return paramDict; }
    }
  }

  /// <summary>
  /// Parameters with conversion information appended.
  /// </summary>
  [StructLayout(LayoutKind.Auto)]
  [Category("Settings"), Description("The HTML parameter with conversion.")]
  public struct HtmlParameter
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HtmlParameterConversionType conv;

    /// <summary>
    /// Copy constructor for a HtmlParameter.
    /// </summary>
    /// <param name="v">The parameter to copy.</param>
    [Description("HtmlParameter constructor."), Category("Settings")]
    public HtmlParameter(HtmlParameter v)
    {
      // HtmlParameter is a struct, so this copies only the value reference and conversion type.
      value = v.value;
      conv = v.conv;
    }

    internal HtmlParameter(HtmlParameterStruct v)
    {
      value = v.Value;
      // The integer conversion code is cast directly, so an out-of-range code gives an unnamed
      // enum value.
      conv = (HtmlParameterConversionType)v.Conversion;
    }

    /// <summary>
    /// The value of the parameter.
    /// </summary>
    [Description("The parameter value."), Category("Settings")]
    public string Value
    {
      get { return value; }
      set { this.value = value; }
    }

    /// <summary>
    /// The conversion to apply to the parameter.
    /// </summary>
    [Description("The conversion for the value."), Category("Settings")]
    public HtmlParameterConversionType Conversion
    {
      get { return conv; }
      set { conv = value; }
    }

    /// <summary>
    /// State, index and name are supplied by the caller because this struct does not store them.
    /// </summary>
    internal HtmlParameterStruct ToStruct(int state, int index, string name)
    {
      HtmlParameterStruct v = new HtmlParameterStruct();
      v.State = state;
      v.Index = index;
      v.Name = name;
      v.Value = value;
      // Stored as an int, the reverse of the cast in the constructor above.
      v.Conversion = (int)conv;
      return v;
    }
  }
}
