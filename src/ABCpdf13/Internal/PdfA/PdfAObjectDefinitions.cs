/*
 * Holds static PDF/A definition tables: fixed global signal indices named for device color spaces
 * and output intents, plus shared arrays of object, item, signal and type definitions.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Internal.PdfValidation;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Internal.PdfA {
    internal static partial class PdfAObjectDefinitions {
        /// <summary>
        /// The indices run from 0 to 4 without gaps, so each one fits an array sized by
        /// GlobalSignalCount.
        /// </summary>
        public const int DeviceGrayGlobalIndex = 0;
        public const int DeviceRGBGlobalIndex = 1;
        public const int DeviceCMYKGlobalIndex = 2;
        public const int RGBOutputIntentGlobalIndex = 3;
        public const int CMYKOutputIntentGlobalIndex = 4;
        /// <summary>
        /// Equals the highest index above plus one, so adding an index means raising this too.
        /// </summary>
        public const int GlobalSignalCount = 5;

        public static readonly ObjectDef StreamDef;

		private static readonly ArrayDef arrayDef;
		private static readonly KeyValuePair<string, ItemDef>[] firstItems;
		private static readonly KeyValuePair<string, ItemDef>[] secondItems;
		private static readonly KeyValuePair<string, ItemDef>[] thirdItems;
		private static readonly DefSignal[] firstSignals;
		private static readonly DefSignal[] secondSignals;
		private static readonly KeyValuePair<string, ItemDef>[] fourthItems;
		private static readonly KeyValuePair<string, ItemDef>[] fifthItems;
		private static readonly KeyValuePair<string, ItemDef>[] sixthItems;
		private static readonly KeyValuePair<string, ItemDef>[] seventhItems;

		private static readonly ObjectDef[] objectDefs;
		private static readonly ObjectTypeDefinition[] typeDefinitions;
		/// <summary>
		/// Not readonly, unlike the other tables, so it can be reassigned after type
		/// initialization.
		/// </summary>
		private static PdfObjectType[] objectTypes;
	}
}
