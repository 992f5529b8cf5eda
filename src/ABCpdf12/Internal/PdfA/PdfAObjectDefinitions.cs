/*
 * Holds static tables of PDF/A validation definitions: object, dictionary-entry and array
 * definitions, plus five named global signal indexes. Every field except the object type list is
 * static readonly, so it can only be assigned during type initialization.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf12.Internal.PdfA {
	internal static partial class PdfAObjectDefinitions {
		/// <summary>
		/// The five global indexes run from 0 to 4 without gaps, so each one can index an array
		/// sized by GlobalSignalCount.
		/// </summary>
		public const int DeviceGrayGlobalIndex = 0;
		public const int DeviceRGBGlobalIndex = 1;
		public const int DeviceCMYKGlobalIndex = 2;
		public const int RGBOutputIntentGlobalIndex = 3;
		public const int CMYKOutputIntentGlobalIndex = 4;
		/// <summary>
		/// Must stay one more than the highest index above (4 + 1 = 5) whenever a signal is added.
		/// </summary>
		public const int GlobalSignalCount = 5;

		public static readonly ObjectDef StreamDef;

		private static readonly ArrayDef arrayDefinition;
		private static readonly KeyValuePair<string, ItemDef>[] entryDefs1;
		private static readonly KeyValuePair<string, ItemDef>[] entryDefs2;
		private static readonly KeyValuePair<string, ItemDef>[] entryDefs3;
		private static readonly DefSignal[] signals1;
		private static readonly DefSignal[] signals2;
		private static readonly KeyValuePair<string, ItemDef>[] entryDefs4;
		private static readonly KeyValuePair<string, ItemDef>[] entryDefs5;
		private static readonly KeyValuePair<string, ItemDef>[] entryDefs6;
		private static readonly KeyValuePair<string, ItemDef>[] entryDefs7;
		private static readonly ObjectDef[] objectDefs;
		private static readonly wh[] typeEntries;
		/// <summary>
		/// Unlike the other fields, this one is not readonly, so it can be reassigned after type
		/// initialization.
		/// </summary>
		private static PdfObjectType[] objectTypes;
	}
}
