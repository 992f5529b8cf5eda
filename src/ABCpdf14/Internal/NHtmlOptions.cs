/*
 * Exposes the HTML rendering options held by a wrapped NDoc as typed properties, and saves and
 * restores them as one binary block. Each property passes index 0 and its own fixed selector from
 * ae.amy to a matching NDoc GetInfo or SetInfo call, so the struct keeps no option values of its
 * own. The per-index methods near the end pass the caller's index instead and turn the returned
 * strings into arrays or numbers. ToData writes the properties in a fixed sequence and FromData
 * reads them back through the setters in that same sequence, so the two methods must always change
 * together.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal {
    /// <summary>
    /// Auto layout lets the runtime arrange fields as it likes, so this struct is not meant for
    /// marshalling by position; it holds only the one NDoc field and copies cheaply by value.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Auto)]
    internal struct NHtmlOptions : INPtr {
        /// <summary>
        /// Hidden from debugger views, so the wrapped NDoc value is not expanded when an
        /// NHtmlOptions is inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NDoc _nptr;
        /// <summary>
        /// Wraps an existing NDoc without copying any option values; later reads and writes go
        /// straight to it.
        /// </summary>
        internal NHtmlOptions(NDoc nptr) {
            _nptr = nptr;
        }
        public bool IsNull {
            get {
                return _nptr.IsNull;
            }
        }
        /// <summary>
        /// Boxed values of other types give false; for NHtmlOptions the result is the == operator,
        /// so equality depends only on the wrapped NDoc.
        /// </summary>
        public override bool Equals(object obj) {
            return (obj is NHtmlOptions && this == (NHtmlOptions)obj);
        }
        /// <summary>
        /// Uses the NDoc hash, which agrees with Equals because both depend on _nptr alone.
        /// </summary>
        public override int GetHashCode() {
            return _nptr.GetHashCode();
        }
        /// <summary>
        /// Two wrappers over equal NDoc values are equal, whatever option values either one was
        /// last given.
        /// </summary>
        public static bool operator ==(NHtmlOptions a, NHtmlOptions b) {
            return a._nptr == b._nptr;
        }
        public static bool operator !=(NHtmlOptions a, NHtmlOptions b) {
            return a._nptr != b._nptr;
        }

        #region properties

        /// <summary>
        /// Integer options use GetInfoInt and SetInfoInt; the value goes to the NDoc unchanged,
        /// with no range check here.
        /// </summary>
        public Int32 BrowserWidth {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065521331));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065521331), value);
            }
        }

        /// <summary>
        /// String options use GetInfo and SetInfo; what comes back for an option that was never set
        /// depends on the NDoc.
        /// </summary>
        public string LogonName {
            get {
                return _nptr.GetInfo(0, ae.amy(1065521314));
            }
            set {
                _nptr.SetInfo(0, ae.amy(1065521314), value);
            }
        }

        public string LogonPassword {
            get {
                return _nptr.GetInfo(0, ae.amy(1065829910));
            }
            set {
                _nptr.SetInfo(0, ae.amy(1065829910), value);
            }
        }

        public string BaseURI {
            get {
                return _nptr.GetInfo(0, ae.amy(1065521363));
            }
            set {
                _nptr.SetInfo(0, ae.amy(1065521363), value);
            }
        }

        /// <summary>
        /// Plain bool options use GetInfoBool and SetInfoBool with the same index 0 as every other
        /// property.
        /// </summary>
        public bool AddLinks {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521373));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521373), value);
            }
        }

        /// <summary>
        /// Tri-state option: null is a third state beside true and false, so it uses the OptBool
        /// calls and is stored in one byte by WriteOptBool.
        /// </summary>
        public Nullable<bool> AddIDs {
            get {
                return _nptr.GetInfoOptBool(0, ae.amy(1065521358));
            }
            set {
                _nptr.SetInfoOptBool(0, ae.amy(1065521358), value);
            }
        }

        /// <summary>
        /// Tri-state like AddIDs, and it goes through ReadOptBool and WriteOptBool in the binary
        /// block in the same way.
        /// </summary>
        public Nullable<bool> AddNames {
            get {
                return _nptr.GetInfoOptBool(0, ae.amy(1065521401));
            }
            set {
                _nptr.SetInfoOptBool(0, ae.amy(1065521401), value);
            }
        }

        public bool AddForms {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521386));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521386), value);
            }
        }

        public bool AddMovies {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521179));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521179), value);
            }
        }

        public bool AddTags {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521163));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521163), value);
            }
        }

        /// <summary>
        /// Read-only view of bit 1 of the theme integer; it changes only through SetTheme. For
        /// theme 3 both this and NoTheme are true.
        /// </summary>
        public bool UseTheme {
            get {
                return (GetTheme() & 1) != 0;
            }
        }

        /// <summary>
        /// Read-only view of bit 2 of the theme integer. For theme 2 this is true and UseTheme is
        /// false.
        /// </summary>
        public bool NoTheme {
            get {
                return (GetTheme() & 2) != 0;
            }
        }

        public bool TargetLinks {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521205));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521205), value);
            }
        }

        public bool MakeFieldNamesUnique {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521195));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521195), value);
            }
        }

        public bool FontSubstitute {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521216));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521216), value);
            }
        }

        public bool FontEmbed {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521274));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521274), value);
            }
        }

        public bool FontSubset {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521261));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521261), value);
            }
        }

        public bool FontProtection {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521539));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521539), value);
            }
        }

        public Int32 ImageQuality {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065521590));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065521590), value);
            }
        }

        public Int32 Timeout {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065521579));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065521579), value);
            }
        }

        public Int32 ContentCount {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065521626));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065521626), value);
            }
        }

        public Int32 RetryCount {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065521615));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065521615), value);
            }
        }

        public bool Paged {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521634));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521634), value);
            }
        }

        public bool HideBackground {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521425));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521425), value);
            }
        }

        public string HttpAdditionalHeaders {
            get {
                return _nptr.GetInfo(0, ae.amy(1065521416));
            }
            set {
                _nptr.SetInfo(0, ae.amy(1065521416), value);
            }
        }

        public string UserAgent {
            get {
                return _nptr.GetInfo(0, ae.amy(1065521444));
            }
            set {
                _nptr.SetInfo(0, ae.amy(1065521444), value);
            }
        }

        public string OnLoadScript {
            get {
                return _nptr.GetInfo(0, ae.amy(1065521502));
            }
            set {
                _nptr.SetInfo(0, ae.amy(1065521502), value);
            }
        }

        public Int32 RequestMethod {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065521523));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065521523), value);
            }
        }

        public bool NoCookie {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065521508));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065521508), value);
            }
        }

        public bool ReloadPage {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522837));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522837), value);
            }
        }

        /// <summary>
        /// Stored in the NDoc as a plain integer and cast to HtmlEngine on the way out, so an
        /// integer with no named HtmlEngine member comes back as an unnamed enum value rather than
        /// an error.
        /// </summary>
        public HtmlEngine Engine {
            get {
                return (HtmlEngine)_nptr.GetInfoInt(0, ae.amy(1065522820));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522820), (int)value);
            }
        }

        /// <summary>
        /// Cast to and from int in the same way as Engine, with no check that the value is a
        /// defined HtmlMedia member.
        /// </summary>
        public HtmlMedia Media {
            get {
                return (HtmlMedia)_nptr.GetInfoInt(0, ae.amy(1065522875));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522875), (int)value);
            }
        }

        public Int32 CoerceVector {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065522855));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522855), value);
            }
        }

        public Int32 DisableVectorCoercion {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065522900));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522900), value);
            }
        }

        public bool HostWebBrowser {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522928));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522928), value);
            }
        }

        public bool DeactivateWebBrowser {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522923));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522923), value);
            }
        }

        public Int32 PageLoadMethod {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065522688));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522688), value);
            }
        }

        public Int32 TransferModule {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065522747));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522747), value);
            }
        }

        public bool UseScript {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522734));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522734), value);
            }
        }

        public bool UseActiveX {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522782));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522782), value);
            }
        }

        public bool UseJava {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522765));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522765), value);
            }
        }

        public bool UseVideo {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522815));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522815), value);
            }
        }

        public bool UseResync {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522792));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522792), value);
            }
        }

        public bool UseNoCache {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065523096));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065523096), value);
            }
        }

        public bool PageCacheEnabled {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065523087));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065523087), value);
            }
        }

        public Int32 PageCacheExpiry {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065523107));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065523107), value);
            }
        }

        public Int32 PageCacheSize {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065523159));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065523159), value);
            }
        }

        public Int32 MaxAtomicImageSize {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065523143));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065523143), value);
            }
        }

        public bool DoMarkup {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065523198));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065523198), value);
            }
        }

        public bool AdjustLayout {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065523181));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065523181), value);
            }
        }

        public bool AutoTruncate {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522946));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522946), value);
            }
        }

        public bool ImprovePageBreakAvoid {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065523003));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065523003), value);
            }
        }

        public bool ImprovePageBreakInTable {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065523031));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065523031), value);
            }
        }

        public bool NoDefaultBackground {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065523057));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065523057), value);
            }
        }

        public bool NoSnapRounding {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522323));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522323), value);
            }
        }

        public Int32 InitialWidth {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065522310));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522310), value);
            }
        }

        public Int32 BreakZoneSize {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065522367));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522367), value);
            }
        }

        public Int32 BreakMethod {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065522387));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522387), value);
            }
        }

        public Int32 RepaintDelay {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065522369));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522369), value);
            }
        }

        public Int32 RepaintTimeout {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065522426));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522426), value);
            }
        }

        public bool DisableWebSecurity {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522193));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522193), value);
            }
        }

        public bool IgnoreCertErrors {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522184));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522184), value);
            }
        }

        public bool UseProxyServer {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522214));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522214), value);
            }
        }

        /// <summary>
        /// Passed through as an opaque string; no JSON parsing or checking is done here.
        /// </summary>
        public string JsonPreferences {
            get {
                return _nptr.GetInfo(0, ae.amy(1065522265));
            }
            set {
                _nptr.SetInfo(0, ae.amy(1065522265), value);
            }
        }

        public Int32 AddImagePolicy {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065522295));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522295), value);
            }
        }

        public Int32 MSHtmlBootstrap {
            get {
                return _nptr.GetInfoInt(0, ae.amy(1065522282));
            }
            set {
                _nptr.SetInfoInt(0, ae.amy(1065522282), value);
            }
        }

        public bool DisableFireShield {
            get {
                return _nptr.GetInfoBool(0, ae.amy(1065522588));
            }
            set {
                _nptr.SetInfoBool(0, ae.amy(1065522588), value);
            }
        }

        /// <summary>
        /// Returns the whole theme integer, including any bits other than 1 and 2, which is what
        /// ToData saves.
        /// </summary>
        public Int32 GetTheme() {
            return _nptr.GetInfoInt(0, ae.amy(1065522612));
        }
        /// <summary>
        /// Writes the raw integer, so bits other than 1 and 2 are kept as given; FromData uses this
        /// overload to restore a saved theme exactly.
        /// </summary>
        public void SetTheme(Int32 theme) {
            _nptr.SetInfoInt(0, ae.amy(1065522612), theme);
        }
        
        /// <summary>
        /// Builds the theme from two flags: useTheme sets bit 1 and noTheme sets bit 2. For
        /// example, (true, false) gives 1, (false, true) gives 2, (true, true) gives 3 and (false,
        /// false) gives 0, which clears any other bits set before.
        /// </summary>
        public void SetTheme(bool useTheme, bool noTheme) {
            int theme = 0;
            if (useTheme) {
                theme |= 1;
            }
            if (noTheme) {
                theme |= 2;
            }
            SetTheme(theme);
        }
        
        #endregion
        /// <summary>
        /// Sends a GetInfo request and throws the string away; any effect comes from the request
        /// itself, not from a returned value.
        /// </summary>
        public void PageCacheClear() {
            _nptr.GetInfo(0, ae.amy(1065522597));
        }
        /// <summary>
        /// Sends a GetInfo request with its own selector and discards the result in the same way as
        /// PageCacheClear.
        /// </summary>
        public void PageCachePurge() {
            _nptr.GetInfo(0, ae.amy(1065522644));
        }
        /// <summary>
        /// Sends a GetInfo request and ignores the returned string, so it works only for the effect
        /// of the request.
        /// </summary>
        public void LinkPages() {
            _nptr.GetInfo(0, ae.amy(1065522635));
        }
        /// <summary>
        /// Unlike the properties, this passes the caller's index. The raw string is split into an
        /// array by Utilities.UnescapeStringToStringArray, which is also given a second fixed
        /// argument from ae.amy.
        /// </summary>
        public string[] GetTagIDs(int index) {
            return Utilities.UnescapeStringToStringArray(_nptr.GetInfo(index, ae.amy(1065522683)), ae.amy(1065871947));
        }
        /// <summary>
        /// An empty result gives null instead of an empty array, so callers must check for null.
        /// Otherwise the string is split on ';', so "a;b" gives two entries and a trailing ';' adds
        /// one empty entry.
        /// </summary>
        public string[] GetTagRects(int index) {
            string str = _nptr.GetInfo(index, ae.amy(1065522664));
            return str == String.Empty ? null : str.Split(';');
        }
        /// <summary>
        /// Same handling as GetTagRects, with a different selector: null when the string is empty,
        /// otherwise the parts between ';' separators.
        /// </summary>
        public string[] GetTagUntransformedRects(int index) {
            string str = _nptr.GetInfo(index, ae.amy(1065522461));
            return str == String.Empty ? null : str.Split(';');
        }
        /// <summary>
        /// Reads an integer for the given index; what a missing or out-of-range index returns
        /// depends on the NDoc.
        /// </summary>
        public int GetHttpStatusCode(int index) {
            return _nptr.GetInfoInt(index, ae.amy(1065522491));
        }
        /// <summary>
        /// Returns the string for the given index as it is, with no splitting or null mapping.
        /// </summary>
        public string GetScriptReturn(int index) {
            return _nptr.GetInfo(index, ae.amy(1065522478));
        }
        /// <summary>
        /// Reads the one-byte tri-state format: any byte of 128 or more is null, 1 to 127 is true
        /// and 0 is false. So the 255 that WriteOptBool writes for null comes back as null, and a
        /// byte of 5 would read as true.
        /// </summary>
        static bool? ReadOptBool(BinaryReader br) {
            byte b = br.ReadByte();
            return b >= 128 ? (bool?)null : b > 0;
        }
        /// <summary>
        /// Writes 255 for null, 1 for true and 0 for false, always one byte, which matches what
        /// ReadOptBool expects.
        /// </summary>
        static void WriteOptBool(BinaryWriter bw, bool? b) {
            byte value = b == null ? (byte)255 : ((bool)b ? (byte)1 : (byte)0);
            bw.Write(value);
        }
        /// <summary>
        /// Reads fields in exactly the order ToData writes them, with no version or length header,
        /// so any added, removed or reordered field in one method must be matched in the other or
        /// every later field is misread. Each value goes through its setter into the NDoc as soon
        /// as it is read.
        /// </summary>
        public void FromData(byte[] data) {
            using (MemoryStream stream = new MemoryStream(data)) {
                using (BinaryReader br = new BinaryReader(stream)) {
                    // The first four bytes are a little-endian Int32 from BinaryWriter; data that
                    // is too short makes BinaryReader throw EndOfStreamException, and any fields
                    // already read have by then been applied.
                    Engine = (HtmlEngine)br.ReadInt32();
                    AddForms = br.ReadBoolean();
                    // Tri-state fields use ReadOptBool rather than ReadBoolean, to match the
                    // one-byte format WriteOptBool produces.
                    AddIDs = ReadOptBool(br);
                    AddLinks = br.ReadBoolean();
                    AddMovies = br.ReadBoolean();
                    AddNames = ReadOptBool(br);
                    AddTags = br.ReadBoolean();
                    AdjustLayout = br.ReadBoolean();
                    AutoTruncate = br.ReadBoolean();
                    BreakMethod = br.ReadInt32();
                    BreakZoneSize = br.ReadInt32();
                    BrowserWidth = br.ReadInt32();
                    CoerceVector = br.ReadInt32();
                    ContentCount = br.ReadInt32();
                    DeactivateWebBrowser = br.ReadBoolean();
                    DisableVectorCoercion = br.ReadInt32();
                    DisableWebSecurity = br.ReadBoolean();
                    DoMarkup = br.ReadBoolean();
                    FontEmbed = br.ReadBoolean();
                    FontProtection = br.ReadBoolean();
                    FontSubset = br.ReadBoolean();
                    FontSubstitute = br.ReadBoolean();
                    HideBackground = br.ReadBoolean();
                    HostWebBrowser = br.ReadBoolean();
                    IgnoreCertErrors = br.ReadBoolean();
                    ImageQuality = br.ReadInt32();
                    ImprovePageBreakAvoid = br.ReadBoolean();
                    ImprovePageBreakInTable = br.ReadBoolean();
                    InitialWidth = br.ReadInt32();
                    MakeFieldNamesUnique = br.ReadBoolean();
                    MaxAtomicImageSize = br.ReadInt32();
                    Media = (HtmlMedia)br.ReadInt32();
                    NoCookie = br.ReadBoolean();
                    NoDefaultBackground = br.ReadBoolean();
                    NoSnapRounding = br.ReadBoolean();
                    PageCacheEnabled = br.ReadBoolean();
                    PageCacheExpiry = br.ReadInt32();
                    PageCacheSize = br.ReadInt32();
                    Paged = br.ReadBoolean();
                    PageLoadMethod = br.ReadInt32();
                    ReloadPage = br.ReadBoolean();
                    RepaintDelay = br.ReadInt32();
                    RepaintTimeout = br.ReadInt32();
                    RequestMethod = br.ReadInt32();
                    RetryCount = br.ReadInt32();
                    TargetLinks = br.ReadBoolean();
                    // The theme is restored as a raw integer through SetTheme because UseTheme and
                    // NoTheme have no setters; this also keeps bits other than 1 and 2.
                    SetTheme(br.ReadInt32());
                    Timeout = br.ReadInt32();
                    TransferModule = br.ReadInt32();
                    UseActiveX = br.ReadBoolean();
                    UseJava = br.ReadBoolean();
                    UseNoCache = br.ReadBoolean();
                    UseProxyServer = br.ReadBoolean();
                    UseResync = br.ReadBoolean();
                    UseScript = br.ReadBoolean();
                    UseVideo = br.ReadBoolean();
                    AddImagePolicy = br.ReadInt32();
                    MSHtmlBootstrap = br.ReadInt32();
                    // Strings come last, each read with the length prefix that
                    // BinaryWriter.Write(string) adds, so their lengths need not be known in
                    // advance.
                    HttpAdditionalHeaders = br.ReadString();
                    UserAgent = br.ReadString();
                    LogonName = br.ReadString();
                    LogonPassword = br.ReadString();
                    OnLoadScript = br.ReadString();
                    // Bytes after the last string are never read, so the unused tail that ToData
                    // may leave in its array does no harm here.
                    JsonPreferences = br.ReadString();
                }
            }
        }
        /// <summary>
        /// Writes every option in a fixed order: Int32 values as four little-endian bytes, bools as
        /// one byte, tri-states as one byte through WriteOptBool, and strings length-prefixed by
        /// BinaryWriter. The order must stay the same as in FromData.
        /// </summary>
        public byte[] ToData(bool compact) {
            using (MemoryStream stream = new MemoryStream()) {
                using (BinaryWriter bw = new BinaryWriter(stream)) {
                    bw.Write((int)Engine);
                    bw.Write(AddForms);
                    WriteOptBool(bw, AddIDs);
                    bw.Write(AddLinks);                    
                    bw.Write(AddMovies);
                    WriteOptBool(bw, AddNames);                                                                        
                    bw.Write(AddTags);
                    bw.Write(AdjustLayout);
                    bw.Write(AutoTruncate);
                    bw.Write(BreakMethod);
                    bw.Write(BreakZoneSize);
                    bw.Write(BrowserWidth);
                    bw.Write(CoerceVector);
                    bw.Write(ContentCount);
                    bw.Write(DeactivateWebBrowser);
                    bw.Write(DisableVectorCoercion);
                    bw.Write(DisableWebSecurity);
                    bw.Write(DoMarkup);
                    bw.Write(FontEmbed);
                    bw.Write(FontProtection);
                    bw.Write(FontSubset);
                    bw.Write(FontSubstitute);
                    bw.Write(HideBackground);
                    bw.Write(HostWebBrowser);
                    bw.Write(IgnoreCertErrors);
                    bw.Write(ImageQuality);
                    bw.Write(ImprovePageBreakAvoid);
                    bw.Write(ImprovePageBreakInTable);
                    bw.Write(InitialWidth);
                    bw.Write(MakeFieldNamesUnique);
                    bw.Write(MaxAtomicImageSize);
                    bw.Write((int)Media);
                    bw.Write(NoCookie);
                    bw.Write(NoDefaultBackground);
                    bw.Write(NoSnapRounding);
                    bw.Write(PageCacheEnabled);
                    bw.Write(PageCacheExpiry);
                    bw.Write(PageCacheSize);        
                    bw.Write(Paged);
                    bw.Write(PageLoadMethod);
                    bw.Write(ReloadPage);
                    bw.Write(RepaintDelay);                    
                    bw.Write(RepaintTimeout);
                    bw.Write(RequestMethod);
                    bw.Write(RetryCount);
                    bw.Write(TargetLinks);
                    // The full theme integer is saved, not the two derived flags, so FromData can
                    // restore it through SetTheme(Int32).
                    bw.Write(GetTheme());
                    bw.Write(Timeout);
                    bw.Write(TransferModule);
                    bw.Write(UseActiveX);
                    bw.Write(UseJava);
                    bw.Write(UseNoCache);
                    bw.Write(UseProxyServer);
                    bw.Write(UseResync);
                    bw.Write(UseScript);
                    bw.Write(UseVideo);
                    bw.Write(AddImagePolicy);
                    bw.Write(MSHtmlBootstrap);
                    // BinaryWriter.Write(string) throws ArgumentNullException on null, so each
                    // string property has to return a non-null value at this point.
                    bw.Write(HttpAdditionalHeaders);
                    bw.Write(UserAgent);
                    bw.Write(LogonName);
                    bw.Write(LogonPassword);
                    bw.Write(OnLoadScript);
                    bw.Write(JsonPreferences);                    
                    // Flush makes sure every written byte is in the MemoryStream before its buffer
                    // and length are read.
                    bw.Flush();
                    // GetBuffer returns the stream's whole internal array, which can be longer
                    // than the data written; without compaction the caller gets those trailing
                    // unused bytes as well.
                    byte[] bytes = stream.GetBuffer();
                    if (compact) {
                        // The real data length is stream.Length, not the length of the buffer
                        // array.
                        int len = (int)stream.Length;
                        // does the array buffer contain 4096+ unused bytes and >12.5% wasted space?
                        if ((bytes.Length - len) > 4096 && (bytes.Length - len) > (len / 8)) {
                            // A new array of exactly len bytes holds only the written data, so its
                            // length matches what was written.
                            bytes = new byte[len];
                            Array.Copy(stream.GetBuffer(), bytes, len);
                        }
                    }
                    // Without compaction, or when the waste is under either limit, this is the
                    // internal buffer with its unused tail; FromData stops after the last string,
                    // so it reads both forms the same way.
                    return bytes;
                }
            }
        }
    }
}
