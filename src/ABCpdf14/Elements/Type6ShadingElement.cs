/*
 * Wraps a shading dictionary that is held in a stream object, gives typed access to its entries,
 * and checks that its ShadingType is 6. The entries are read and written through the base class's
 * dictionary helpers. The Decode and Function arrays are cached in two fields when first read, and
 * ClearCache drops those caches so that the next read rebuilds them. Validate checks the stream
 * first and then each entry in a fixed order, calling validation.Start for an entry before any
 * report about it. GetRequiredEntries and GetEntryVersion supply the list of required entry names
 * and the minimum PDF version for each entry.
 */
#pragma warning disable 1591
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Wraps the Shading Pattern object described in PDF
    /// Reference.
    /// </summary>
    public class Type6ShadingElement : ShadingElement
    {
        /// <summary>
        /// Cached wrapper for the Decode array. It stays null until EntryDecode is first read, and
        /// ClearCache resets it. Validate gives it the validation context only while it scans the
        /// items.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDecode = null;
        /// <summary>
        /// Cached wrapper for the Function array, filled and reset the same way as mEntryDecode.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FunctionElement> mEntryFunction = null;

        /// <summary>
        /// Initializes a new Type6ShadingElement.
        /// </summary>
        public Type6ShadingElement() : base()
        {
            // New instances default to indirect. The relation constructor may change this after
            // chaining here.
            Indirect = true;
        }
        /// <summary>
        /// Initializes a new Type6ShadingElement.
        /// </summary>
        /// <param name="atom">The PDF atom.</param>
        /// <param name="host">The PDF indirect object containing the atom, if known.</param>
        public Type6ShadingElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false, and so the constructor throws, when the atom does not end up
            // as a StreamObject, as the Assign override below requires.
            if (!Assign(atom, host)) throw new ArgumentException("atomType");
        }
        /// <summary>
        /// Initializes a new Type6ShadingElement.
        /// </summary>
        /// <param name="obj">The PDF indirect object containing this atom.</param>
        public Type6ShadingElement(IndirectObject obj) : this()
        {
            // Throws ArgumentException when Assign rejects the indirect object.
            if (!Assign(obj)) throw new ArgumentException("atomType");
        }
        /// <summary>
        /// Initializes a new indirect Type6ShadingElement.
        /// </summary>
        /// <param name="relation">An atom with the desired host.</param>
        public Type6ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With CreationOptions.Default, the true set by the parameterless constructor is kept.
            // Only the two explicit options change it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Builds the new stream in the soup of relation's Host, so relation must have a
            // non-null Host.
            Create(relation.Host);
        }
        /// <summary>
        /// Creation makes a StreamObject because this shading keeps its data in a stream.
        /// </summary>
        protected override void Create(IndirectObject host) { Assign((IndirectObject)new StreamObject(host.Soup)); }
        /// <summary>
        /// The &amp;&amp; evaluates base.Assign first, so the StreamObject test runs against the
        /// Object that base.Assign has just set.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Object is StreamObject; }
        public override object Clone()
        {
            // Passes the current Indirect setting so that the copy keeps it.
            return Element.Clone(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Function is not in this list, which matches Validate: it checks Function only when
            // the entry is present.
            entries.AddRange(new string[] { "ShadingType", "BitsPerCoordinate", "BitsPerComponent", "Decode", "BitsPerFlag" });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base result or the stream's result wins when it is above PDF10. Otherwise the
            // switch only ever sets PDF10, so every entry here, known or unknown, ends at PDF10.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDF10) return version;
            StreamElement streamObject = StreamElement;
            if (streamObject != null)
            {
                version = streamObject.GetEntryVersion(entry);
                if (version != PDFVersion.PDF10) return version;
            }
            switch (entry)
            {
                case "ShadingType": version = PDFVersion.PDF10; break;
                case "BitsPerCoordinate": version = PDFVersion.PDF10; break;
                case "BitsPerComponent": version = PDFVersion.PDF10; break;
                case "Decode": version = PDFVersion.PDF10; break;
                case "Function": version = PDFVersion.PDF10; break;
                case "BitsPerFlag": version = PDFVersion.PDF10; break;
            }
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // If Start returns false, the method returns at once, and the finally block still
                // calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Stored so that each cached array can be given the same context while it is
                // scanned. The finally block clears it.
                ValidationContext = validation;
                StreamElement streamObject = StreamElement;
                // A missing stream is reported before any entry is started.
                if (streamObject != null) streamObject.Validate(validation); else validation.ReportMissingRequiredEntry();
                validation.Start("ShadingType");
                int? shadingType = EntryShadingType;
                if (shadingType == null) validation.ReportMissingRequiredEntry();
                // A null ShadingType gives only the missing-entry report. A present value other
                // than 6, for example 7, is reported with the text "7".
                if (shadingType != null && shadingType != 6) validation.ReportIncorrectEntryValue(shadingType.ToString());
                validation.Start("BitsPerCoordinate");
                if (EntryBitsPerCoordinate == null) validation.ReportMissingRequiredEntry();
                validation.Start("BitsPerComponent");
                if (EntryBitsPerComponent == null) validation.ReportMissingRequiredEntry();
                validation.Start("Decode");
                {
                    IList<double> decode = EntryDecode;
                    if (decode == null) validation.ReportMissingRequiredEntry();
                    if (decode != null)
                    {
                        int length = decode.Count;
                        try
                        {
                            // Each item is read while the array carries the validation context. An
                            // exception thrown by a read reaches the outer catch, and the inner
                            // finally still clears the context.
                            mEntryDecode.ValidationContext = ValidationContext;
                            {
                                for (int index = 0; index < length; ++index)
                                {
                                    double decodeItem = decode[index];
                                }
                            }
                        }
                        finally { mEntryDecode.ValidationContext = null; }
                    }
                }
                validation.Start("Function");
                {
                    ArrayElement<FunctionElement> functionArray = EntryFunction;
                    // Function is optional, so a null array gives no report. Null items inside the
                    // array are skipped rather than reported.
                    if (functionArray != null)
                    {
                        int length = functionArray.Count;
                        try
                        {
                            // Each function is validated in turn while the array holds the
                            // context, which is cleared in the finally block.
                            mEntryFunction.ValidationContext = ValidationContext;
                            {
                                for (int index = 0; index < length; ++index)
                                {
                                    FunctionElement function = functionArray[index];
                                    if (function != null) function.Validate(validation);
                                }
                            }
                        }
                        finally { mEntryFunction.ValidationContext = null; }
                    }
                }
                validation.Start("BitsPerFlag");
                {
                    int? bitsPerFlag = EntryBitsPerFlag;
                    if (bitsPerFlag == null) validation.ReportMissingRequiredEntry();
                    // BitsPerFlag must be 2, 4 or 8; a null value is skipped by the check
                    // below, so the only report for it is the missing entry.
                    if (bitsPerFlag != null && bitsPerFlag != 2 && bitsPerFlag != 4 && bitsPerFlag != 8) validation.ReportIncorrectEntryValue(bitsPerFlag.ToString());
                }
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        public StreamElement StreamElement { get { return GetStreamElement(); } }
        public int? EntryBitsPerCoordinate { get { return GetNum("BitsPerCoordinate"); } set { SetNum("BitsPerCoordinate", value); } }
        public int? EntryBitsPerComponent { get { return GetNum("BitsPerComponent"); } set { SetNum("BitsPerComponent", value); } }
        /// <summary>
        /// The getter builds the wrapper once and caches it. The setter writes the new list into
        /// the dictionary and keeps the wrapper that SetAtomicArrayElement returns, so the cache
        /// matches what was written.
        /// </summary>
        public IList<double> EntryDecode { get { if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>("Decode", false, AtomicTypes.Numbers); return mEntryDecode; } set { mEntryDecode = SetAtomicArrayElement<double>("Decode", AtomicTypes.Numbers, mEntryDecode, value); } }
        /// <summary>
        /// Same caching as EntryDecode, using the autodetect factory to build each FunctionElement
        /// from its atom.
        /// </summary>
        public ArrayElement<FunctionElement> EntryFunction { get { if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory); return mEntryFunction; } set { mEntryFunction = SetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory, value); } }
        public int? EntryBitsPerFlag { get { return GetNum("BitsPerFlag"); } set { SetNum("BitsPerFlag", value); } }
        public override void ClearCache()
        {
            // Dropping both wrappers makes the next EntryDecode or EntryFunction read rebuild them
            // from the dictionary.
            base.ClearCache();
            mEntryDecode = null;
            mEntryFunction = null;
        }
    }
}
#pragma warning restore 1591
