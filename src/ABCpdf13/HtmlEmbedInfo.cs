/*
 * Carries details about an object embedded in HTML: its URL and base URL, its embed type, a flag
 * for whether parameter names are case-sensitive, and its parameter dictionary. Internal code
 * builds it with the flag and the dictionary, then fills in the rest through SetUrls and
 * SetEmbedType, while public callers can only read. HtmlParameter is a mutable pair of a value
 * string and a conversion kind, and it converts to and from HtmlParameterStruct, which stores the
 * conversion as an int.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13
{
    /// <summary>
    /// The information for an object embedded in HTML.
    /// </summary>
    [Category("Settings")]
    [Description("The information for an object embedded in HTML.")]
    public sealed class HtmlEmbedInfo
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String mUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String mBaseUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private HtmlEmbedType mType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Boolean mCaseSensitive;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private HtmlParameterDictionary mParameters;

        /// <summary>
        /// The dictionary is not checked for null and is not copied; Parameters returns this same
        /// reference.
        /// </summary>
        internal HtmlEmbedInfo(Boolean paramCaseSensitive, HtmlParameterDictionary paramDict) 
        {
            mCaseSensitive = paramCaseSensitive;
            mParameters = paramDict;
        }
		/// <summary>
		/// Until this runs, Url and BaseUrl are null; likewise EmbedType stays at the enum's
		/// default value until SetEmbedType is called.
		/// </summary>
		internal void SetUrls(String url, String baseUrl)
		{
			mUrl = url;
			mBaseUrl = baseUrl;
		}
        internal void SetEmbedType(HtmlEmbedType embedType)
        {
            mType = embedType;
        }

        /// <summary>
        /// The URL of the embedded object.
        /// </summary>
        [Category("Settings")]
        [Description("The URL of the embedded object.")]
        public String Url
		{
			get { return mUrl; }
		}
        /// <summary>
        /// The base URL for resolving relative URLs.
        /// </summary>
        [Category("Settings")]
        [Description("The base URL for resolving relative URLs.")]
        public String BaseUrl
        {
            get { return mBaseUrl; }
        }
        /// <summary>
        /// The content type of the embedded object.
        /// </summary>
        [Category("Settings")]
        [Description("The content type of the embedded object.")]
        public HtmlEmbedType EmbedType
        {
            get { return mType; }
        }
        /// <summary>
        /// Indicates whether parameter names are case-sensitive.
        /// </summary>
        [Category("Settings")]
        [Description("Indicates whether parameter names are case-sensitive.")]
        public Boolean ParameterNamesAreCaseSensitive
        {
            get { return mCaseSensitive; }
        }
        /// <summary>
        /// The parameters for the embedded object.
        /// </summary>
        [Category("Settings")]
        [Description("The parameters for the embedded object.")]
        public HtmlParameterDictionary Parameters
        {
            get { return mParameters; }
        }
    }

    /// <summary>
    /// The HTML parameter with conversion.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    [Category("Settings")]
	[Description("The HTML parameter with conversion.")]
    public struct HtmlParameter
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String mValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private HtmlParameterConversionType mConversion;

        /// <summary>
        /// HtmlParameter constructor.
        /// </summary>
        [Category("Settings")]
        [Description("HtmlParameter constructor.")]
        public HtmlParameter(HtmlParameter v)
        {
            // Both fields are copied, which gives the same result as plain assignment of the
            // struct.
            mValue = v.mValue;
            mConversion = v.mConversion;
        }
        internal HtmlParameter(HtmlParameterStruct v)
        {
            mValue = v.Value;
            // The int is cast to the enum without a range check, so undefined values pass through
            // unchanged.
            mConversion = (HtmlParameterConversionType)v.Conversion;
        }
        /// <summary>
        /// The parameter value.
        /// </summary>
        [Category("Settings")]
        [Description("The parameter value.")]
        public String Value
        {
            get { return mValue; }
            set { mValue = value; }
        }
        /// <summary>
        /// The conversion for the value.
        /// </summary>
        [Category("Settings")]
        [Description("The conversion for the value.")]
        public HtmlParameterConversionType Conversion
        {
            get { return mConversion; }
            set { mConversion = value; }
        }
        internal HtmlParameterStruct ToStruct(int state, int index, String name)
        {
            // The struct form carries State, Index and Name, which come from the caller because
            // HtmlParameter holds none of them. A round trip through the internal constructor
            // therefore keeps only the value and the conversion.
            return new HtmlParameterStruct() { State = state, Index = index, Name = name, Value = mValue, Conversion = (int)mConversion };
        }
    }
}
