/*
 * Defines the public settings types for HTML embedding. HtmlParameter holds a string value with
 * its conversion type. It converts to and from the internal HtmlParameterStruct, with the
 * conversion carried as an int. HtmlEmbedInfo is read-only to callers. Internal code supplies its
 * case-sensitivity flag and parameter dictionary at construction, then fills in its URLs and embed
 * type through separate setters.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Encode;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Objects;
using S=WebAlvetor.ABCpdf12.Localization;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.ComponentModel;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12 {
    /// <summary>
    /// Auto layout lets the runtime order the fields, so this struct itself cannot be marshaled to
    /// unmanaged code.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    [Category("Settings")]
    [Description("The HTML parameter with conversion.")]
    public struct HtmlParameter {
        #region Static
        [Category("Settings")]
        [Description("HtmlParameter constructor.")]
        public HtmlParameter(HtmlParameter v) {
            this.Value=v.Value;
            this.Conversion=v.Conversion;
        }

        /// <summary>
        /// The int is cast to the enum without a range check, so any int, including an undefined
        /// value, is kept as is.
        /// </summary>
        internal HtmlParameter(HtmlParameterStruct v) {
            this.Value=v.Value;
            this.Conversion=(HtmlParameterConversionType)v.Conversion;
        }
        #endregion

        #region Accessors
        #region Accessors: Entries
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mValue;
        [Category("Settings")]
        [Description("The parameter value.")]
        public string Value {
            get { return this.mValue; }
            set { this.mValue=value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HtmlParameterConversionType mConversion;
        [Category("Settings")]
        [Description("The conversion for the value.")]
        public HtmlParameterConversionType Conversion {
            get { return this.mConversion; }
            set { this.mConversion=value; }
        }
        #endregion
        #endregion

        #region WebAlvetor.ABCpdf14.Internal
        /// <summary>
        /// The reverse of the internal constructor: the enum is cast back to int. State, index and
        /// name come only from the caller. Building an HtmlParameter from the result gives back the
        /// same Value and Conversion.
        /// </summary>
        internal HtmlParameterStruct ToStruct(int state, int index, string name) {
            return new HtmlParameterStruct {
                State=state,
                Index=index,
                Name=name,
                Value=this.mValue,
                Conversion=(int)this.mConversion
            };
        }
        #endregion
    }

    [Category("Settings")]
    [Description("The information for an object embedded in HTML.")]
    public sealed class HtmlEmbedInfo {
        #region Static
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mBaseUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HtmlEmbedType mEmbedType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mParamCaseSensitive;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HtmlParameterDictionary mParamDict;

        /// <summary>
        /// Url, BaseUrl and EmbedType stay at their defaults (null, null and the enum's zero value)
        /// until SetUrls and SetEmbedType are called.
        /// </summary>
        internal HtmlEmbedInfo(bool paramCaseSensitive, HtmlParameterDictionary paramDict) {
            this.mParamCaseSensitive=paramCaseSensitive;
            this.mParamDict=paramDict;
        }

        /// <summary>
        /// Both URLs are replaced together. Passing null clears them.
        /// </summary>
        internal void SetUrls(string url, string baseUrl) {
            this.mUrl=url;
            this.mBaseUrl=baseUrl;
        }

        internal void SetEmbedType(HtmlEmbedType embedType) {
            this.mEmbedType=embedType;
        }
        #endregion

        #region Accessors
        #region Accessors: Entries
        [Category("Settings")]
        [Description("The URL of the embedded object.")]
        public string Url {
            get { return this.mUrl; }
        }

        [Category("Settings")]
        [Description("The base URL for resolving relative URLs.")]
        public string BaseUrl {
            get { return this.mBaseUrl; }
        }

        [Category("Settings")]
        [Description("The content type of the embedded object.")]
        public HtmlEmbedType EmbedType {
            get { return this.mEmbedType; }
        }

        [Category("Settings")]
        [Description("Indicates whether parameter names are case-sensitive.")]
        public bool ParameterNamesAreCaseSensitive {
            get { return this.mParamCaseSensitive; }
        }

        [Category("Settings")]
        [Description("The parameters for the embedded object.")]
        public HtmlParameterDictionary Parameters {
            // Returns the same dictionary instance given to the constructor, so changes through it
            // are visible to every holder.
            get { return this.mParamDict; }
        }
        #endregion
        #endregion
    }
}

#pragma warning restore 1591
