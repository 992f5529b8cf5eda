/*
 * Holds the static tables that describe PDF/A objects: arrays pairing dictionary keys with item
 * definitions for fonts, descriptors, soft masks, encodings, transparency groups and outlines,
 * signal arrays for Type0 and Type1 fonts, and fixed global signal indices. The readonly fields
 * can only be assigned during the class's static initialization.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
    internal static partial class PdfAObjectDefinitions
    {
        /// <summary>
        /// The five indices run 0 through 4 with no gaps, so they can index one array of length
        /// GlobalSignalCount.
        /// </summary>
        public const int DeviceGrayGlobalIndex = 0;
        public const int DeviceRGBGlobalIndex = 1;
        public const int DeviceCMYKGlobalIndex = 2;
        public const int RGBOutputIntentGlobalIndex = 3;
        public const int CMYKOutputIntentGlobalIndex = 4;
        /// <summary>
        /// Equals the highest index plus one (4 + 1 = 5); a new global index requires raising this
        /// count.
        /// </summary>
        public const int GlobalSignalCount = 5;

        public static readonly ObjectDef StreamDef;

        private static readonly ArrayDef genericArrayDef;

        private static readonly KeyValuePair<string, ItemDef>[] fontEntries;

        private static readonly KeyValuePair<string, ItemDef>[] fontDescriptorEntries;

        private static readonly KeyValuePair<string, ItemDef>[] softMaskEntries;

        private static readonly DefSignal[] type0FontSignals;

        private static readonly DefSignal[] type1FontSignals;

        private static readonly KeyValuePair<string, ItemDef>[] standardEncodingEntries;

        private static readonly KeyValuePair<string, ItemDef>[] transparencyGroupEntries;

        private static readonly KeyValuePair<string, ItemDef>[] outlineEntries;

        private static readonly KeyValuePair<string, ItemDef>[] outlineRefEntries;

        private static readonly ObjectDef[] allObjectDefs;

        private static readonly ObjectDefEntry[] objectDefEntries;

        /// <summary>
        /// Not readonly, so it can be replaced after static initialization.
        /// </summary>
        private static PdfObjectType[] objectTypes;

        private class ObjectDefEntry
        {
        }
    }
}
