/*
 * Holds PDF entry names and name values as string constants, grouped into nested holder classes of
 * Element and into constants on Element itself, so element code can write a name by a member path
 * instead of a literal. Each holder is only a namespace of constants and keeps no state. Several
 * groups repeat the same text under different paths. For example, "Subtype" appears in Keys,
 * Names, EntryNames and PDFName, and twice on Element itself, so changing one copy does not change
 * the others. Messages with format placeholders sit beside the names, and callers fill them in
 * with string.Format.
 */
using System;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The entry names and values that element types read through nested name holders of their
	/// base class. Each constant holds the name it is called by.
	/// </summary>
	public partial class Element
	{
		/// <summary>Entry names, for elements that name their entries through <c>Keys</c>.</summary>
		public class Keys
		{
			/// <summary>
			/// Every value is compared with names read from PDF objects, and PDF names are
			/// case-sensitive, so each string must keep its exact spelling and case. Because these
			/// are public const fields, C# copies their values into every assembly that reads them.
			/// Changing a value therefore only takes effect in code that is recompiled.
			/// </summary>
			public const string EntryBitsPerComponent = "BitsPerComponent";
			public const string EntryColors = "Colors";
			public const string EntryColumns = "Columns";
			public const string EntryPredictor = "Predictor";
			public const string EntryH = "H";
			public const string EntryMatrix = "Matrix";
			public const string EntryType = "Type";
			public const string EntryV = "V";
			public const string EntryEncrypt = "Encrypt";
			public const string EntryID = "ID";
			public const string EntryInfo = "Info";
			public const string EntryPrev = "Prev";
			public const string EntryRoot = "Root";
			public const string EntrySize = "Size";
			public const string EntryXRefStm = "XRefStm";
			public const string EntryFS = "FS";
			public const string EntryIT = "IT";
			public const string EntryName = "Name";
			public const string EntrySubtype = "Subtype";
			/// <summary>
			/// From here on, the constant names drop the Entry prefix and hold the same text as
			/// their own names, for example N holds "N". The same single-letter texts also appear
			/// in other holders, such as Names.N and Element.iih_D.
			/// </summary>
			public const string AC = "AC";
			public const string BC = "BC";
			public const string BG = "BG";
			public const string CA = "CA";
			public const string D = "D";
			public const string I = "I";
			public const string IF = "IF";
			public const string IX = "IX";
			public const string N = "N";
			public const string R = "R";
			public const string RC = "RC";
			public const string RI = "RI";
			public const string S = "S";
			public const string TP = "TP";
		}

		/// <summary>Entry names read as constants of the element class itself.</summary>
		protected internal const string iih_AnnotStates = "AnnotStates";
		/// <summary>
		/// The protected internal constants are reachable from derived element types and from
		/// anywhere in the same assembly, without a holder prefix. A derived class that declares a
		/// member of the same name hides the one declared here.
		/// </summary>
		protected internal const string iih_B = "B";
		protected internal const string iih_D = "D";
		protected internal const string iih_Di = "Di";
		protected internal const string iih_Dm = "Dm";
		protected internal const string iih_FontFauxing = "FontFauxing";
		protected internal const string iih_JavaScript = "JavaScript";
		protected internal const string iih_Kids = "Kids";
		protected internal const string iih_LastModified = "LastModified";
		protected internal const string iih_M = "M";
		protected internal const string iih_Names = "Names";
		protected internal const string iih_PCM = "PCM";
		protected internal const string iih_Parent = "Parent";
		protected internal const string iih_S = "S";
		protected internal const string iih_SS = "SS";
		protected internal const string iih_SeparationColorNames = "SeparationColorNames";
		protected internal const string iih_Subtype = "Subtype";
		protected internal const string iih_Trans = "Trans";
		protected internal const string iih_TrapRegions = "TrapRegions";
		protected internal const string iih_TrapStyles = "TrapStyles";
		protected internal const string iih_Type = "Type";
		protected internal const string iih_Version = "Version";
		/// <summary>
		/// The kEntry group repeats some iih texts under a second name. kEntrySubtype and
		/// iih_Subtype both hold "Subtype", and kEntryType and iih_Type both hold "Type", so each
		/// pair must be kept equal by hand.
		/// </summary>
		protected internal const string kEntryAlternateColorSpace = "AlternateColorSpace";
		protected internal const string kEntryAttributes = "Attributes";
		protected internal const string kEntryBaseVersion = "BaseVersion";
		protected internal const string kEntryColorants = "Colorants";
		protected internal const string kEntryDotGain = "DotGain";
		protected internal const string kEntryExtensionLevel = "ExtensionLevel";
		protected internal const string kEntryMixingHints = "MixingHints";
		protected internal const string kEntryPrintingOrder = "PrintingOrder";
		protected internal const string kEntryProcess = "Process";
		protected internal const string kEntrySolidities = "Solidities";
		protected internal const string kEntrySubtype = "Subtype";
		protected internal const string kEntryTarget = "Target";
		protected internal const string kEntryTintTransform = "TintTransform";
		protected internal const string kEntryType = "Type";
		protected internal const string kEntryURL = "URL";
		/// <summary>
		/// These two hold values that an entry is compared with, not entry names.
		/// "DeveloperExtensions" is a Type value and "DeviceN" is a colour space subtype.
		/// </summary>
		protected internal const string kDeveloperExtensionsType = "DeveloperExtensions";
		protected internal const string kDeviceNColorSpaceSubtype = "DeviceN";

		/// <summary>Entry names, for elements that name them through <c>AtomNames</c>.</summary>
		public class AtomNames
		{
			/// <summary>
			/// AtomNames holds a single constant, reached as Element.AtomNames.P, whose text is
			/// "P".
			/// </summary>
			public const string P = "P";
		}

		/// <summary>Messages read through <c>Strings</c>.</summary>
		public static class Strings
		{
			/// <summary>
			/// ExpectingType is a composite format with one placeholder, {0}, so whoever formats it
			/// must pass at least one argument. It has the same text as
			/// Helpers.Strings.ExpectingType, which Helpers.GetString formats with the invariant
			/// culture.
			/// </summary>
			public const string CriticalCreationError = "The element could not be created.";
			public const string ExpectingType = "Expecting an atom of type {0}.";
		}

		/// <summary>Messages read through <c>Resources</c>.</summary>
		public static class Resources
		{
			public const string Error600 = "The atom cannot be assigned to this element.";
		}

		/// <summary>Messages read through <c>AtomException</c>.</summary>
		public static class AtomException
		{
			/// <summary>
			/// This format has two placeholders, {0} and {1}, so string.Format must be given at
			/// least two arguments. With fewer arguments it throws a FormatException instead of
			/// returning the message.
			/// </summary>
			public const string sTypeNotMatched = "Atom type {0} does not match {1}.";
		}

		/// <summary>Base of <see cref="Names"/>, holding the name that a class cannot declare as its own
		/// member because it is the name of the class.</summary>
		public class NamesBase
		{
			/// <summary>
			/// C# forbids a class from declaring a member with the same name as the class itself.
			/// Names therefore inherits this constant instead, and Element.Names.Names resolves
			/// through the base to "Names".
			/// </summary>
			public const string Names = "Names";
		}

		/// <summary>Entry names and values, for elements that name them through <c>Names</c>.</summary>
		public class Names : NamesBase
		{
			/// <summary>
			/// Mixes entry names, such as FontBBox and StemV, with name values, such as Condensed,
			/// Watermark and Artifact. Both kinds are plain strings here, so the holder does not
			/// say which role a caller gives them.
			/// </summary>
			public const string Artifact = "Artifact";
			public const string Ascent = "Ascent";
			public const string AvgWidth = "AvgWidth";
			public const string BBox = "BBox";
			public const string Background = "Background";
			/// <summary>
			/// Single-letter entries such as C, F, K, N, O, S and V hold their own letter. The
			/// meaning of each depends on the dictionary type the caller reads, which these
			/// constants do not record.
			/// </summary>
			public const string C = "C";
			public const string CIDSet = "CIDSet";
			public const string CapHeight = "CapHeight";
			public const string CharSet = "CharSet";
			public const string Condensed = "Condensed";
			public const string Descent = "Descent";
			public const string Dur = "Dur";
			public const string Expanded = "Expanded";
			public const string ExtraCondensed = "ExtraCondensed";
			public const string ExtraExpanded = "ExtraExpanded";
			public const string F = "F";
			public const string FD = "FD";
			public const string Flags = "Flags";
			public const string Font = "Font";
			public const string FontBBox = "FontBBox";
			public const string FontDescriptor = "FontDescriptor";
			public const string FontFamily = "FontFamily";
			public const string FontFile = "FontFile";
			public const string FontFile2 = "FontFile2";
			public const string FontFile3 = "FontFile3";
			public const string FontName = "FontName";
			public const string FontStretch = "FontStretch";
			public const string FontWeight = "FontWeight";
			public const string Footer = "Footer";
			public const string Header = "Header";
			public const string Inline = "Inline";
			public const string ItalicAngle = "ItalicAngle";
			public const string K = "K";
			public const string Kids = "Kids";
			public const string Lang = "Lang";
			public const string Layout = "Layout";
			public const string Leading = "Leading";
			public const string Limits = "Limits";
			public const string MaxWidth = "MaxWidth";
			public const string MissingWidth = "MissingWidth";
			public const string N = "N";
			public const string NA = "NA";
			public const string NS = "NS";
			public const string Next = "Next";
			public const string Normal = "Normal";
			public const string O = "O";
			public const string PA = "PA";
			public const string Page = "Page";
			public const string Pagination = "Pagination";
			public const string Prev = "Prev";
			public const string RoleMapNS = "RoleMapNS";
			public const string S = "S";
			public const string Schema = "Schema";
			public const string SemiCondensed = "SemiCondensed";
			public const string SemiExpanded = "SemiExpanded";
			public const string StemH = "StemH";
			public const string StemV = "StemV";
			public const string Style = "Style";
			public const string Subtype = "Subtype";
			public const string Type = "Type";
			public const string UltraCondensed = "UltraCondensed";
			public const string UltraExpanded = "UltraExpanded";
			public const string V = "V";
			public const string Watermark = "Watermark";
			public const string XHeight = "XHeight";
			/// <summary>
			/// In this group the constant names are upper case but the values keep PDF case. FIELDS
			/// holds "Fields" and TREF holds "TRef", so a caller must not build a name from the
			/// constant's identifier.
			/// </summary>
			public const string FIELDS = "Fields";
			public const string INFO = "Info";
			public const string NAME = "Name";
			public const string RENAME = "Rename";
			public const string TEMPLATES = "Templates";
			public const string TREF = "TRef";
		}

		/// <summary>Entry names and values, for elements that name them through <c>EntryNames</c>.</summary>
		public class EntryNames
		{
			/// <summary>
			/// EntryNames repeats several texts found elsewhere, such as C, S, Type and Subtype. It
			/// also includes name values such as Square and Repeat, which Value.Square and
			/// Enums.OB.Square also hold.
			/// </summary>
			public const string AU = "AU";
			public const string B = "B";
			public const string BE = "BE";
			public const string BS = "BS";
			public const string C = "C";
			public const string CO = "CO";
			public const string CP = "CP";
			public const string E = "E";
			public const string IC = "IC";
			public const string IT = "IT";
			public const string Mix = "Mix";
			public const string Name = "Name";
			public const string R = "R";
			public const string RD = "RD";
			public const string Repeat = "Repeat";
			public const string S = "S";
			public const string Signed = "Signed";
			public const string Sound = "Sound";
			public const string Square = "Square";
			public const string Subtype = "Subtype";
			public const string Synchronous = "Synchronous";
			public const string TS = "TS";
			public const string Type = "Type";
			public const string Volume = "Volume";
		}

		/// <summary>Entry names and values, for elements that name them through <c>PDFName</c>.</summary>
		public class PDFName
		{
			/// <summary>
			/// Every PDFName constant has an upper-case identifier and a mixed-case value. For
			/// example, RICHMEDIAACTIVATION holds "RichMediaActivation", so only the value, not the
			/// identifier, matches the PDF name.
			/// </summary>
			public const string ANIMATION = "Animation";
			public const string COLORSPACE = "ColorSpace";
			public const string CONDITION = "Condition";
			public const string CONFIGURATION = "Configuration";
			public const string EXTGSTATE = "ExtGState";
			public const string FIELDS = "Fields";
			public const string FLAGS = "Flags";
			public const string FONT = "Font";
			public const string LINEAR = "Linear";
			public const string NONE = "None";
			public const string OSCILLATING = "Oscillating";
			public const string PATTERN = "Pattern";
			public const string PLAYCOUNT = "PlayCount";
			public const string PRESENTATION = "Presentation";
			public const string PROCSET = "ProcSet";
			public const string PROPERTIES = "Properties";
			public const string RESETFORM = "ResetForm";
			public const string RICHMEDIAACTIVATION = "RichMediaActivation";
			public const string RICHMEDIAANIMATION = "RichMediaAnimation";
			public const string S = "S";
			public const string SCRIPTS = "Scripts";
			public const string SHADING = "Shading";
			public const string SPEED = "Speed";
			public const string SUBTYPE = "Subtype";
			public const string TYPE = "Type";
			public const string VIEW = "View";
			public const string XOBJECT = "XObject";
		}

		/// <summary>Entry values, for elements that name them through <c>Value</c>.</summary>
		public class Value
		{
			/// <summary>
			/// Value holds names used as entry values, such as line ending styles (OpenArrow, Butt
			/// and Slash) and annotation or measure kinds (Popup and PolygonCloud).
			/// </summary>
			public const string Butt = "Butt";
			public const string Circle = "Circle";
			public const string ClosedArrow = "ClosedArrow";
			public const string Diamond = "Diamond";
			public const string None = "None";
			public const string OpenArrow = "OpenArrow";
			public const string PS = "PS";
			public const string PolyLineDimension = "PolyLineDimension";
			public const string PolygonCloud = "PolygonCloud";
			public const string Polyline = "Polyline";
			public const string PolylineDistance = "PolylineDistance";
			public const string Popup = "Popup";
			public const string PrinterMark = "PrinterMark";
			public const string ProjCS = "ProjCS";
			public const string Projection = "Projection";
			public const string RClosedArrow = "RClosedArrow";
			public const string RightAngle = "RightAngle";
			public const string Slash = "Slash";
			public const string Square = "Square";
		}

		/// <summary>Entry values, for elements that name them through <c>Values</c>.</summary>
		public class Values
		{
			/// <summary>
			/// Values holds action and navigation names. The four page moves, FirstPage, LastPage,
			/// NextPage and PrevPage, are among them.
			/// </summary>
			public const string FirstPage = "FirstPage";
			public const string LastPage = "LastPage";
			public const string NamedAction = "NamedAction";
			public const string Namespace = "Namespace";
			public const string Nav = "Nav";
			public const string NextPage = "NextPage";
			public const string PrevPage = "PrevPage";
		}

		/// <summary>Entry names and values, for elements that name them through <c>Enums</c>.</summary>
		public class Enums
		{
			/// <summary>Entry names.</summary>
			public class Keys
			{
				/// <summary>
				/// Enums nests its own Keys class, separate from Element.Keys. Inside Enums, a bare
				/// Keys resolves to this nested class, and outside it the two are told apart only
				/// by their full paths.
				/// </summary>
				public const string CFM = "CFM";
				public const string CS = "CS";
				public const string Elements = "Elements";
				public const string EncryptMetadata = "EncryptMetadata";
				public const string F = "F";
				public const string FOV = "FOV";
				public const string N = "N";
				public const string OB = "OB";
				public const string OS = "OS";
				public const string P = "P";
				public const string PS = "PS";
				public const string Recipients = "Recipients";
				/// <summary>
				/// The identifier is SubType, but the value is "Subtype" with a lower-case t. The
				/// value is what matches the PDF entry, so it must not be changed to follow the
				/// identifier.
				/// </summary>
				public const string SubType = "Subtype";
			}
			/// <summary>Colour space names.</summary>
			public class ColorSpace
			{
				/// <summary>
				/// Holds three colour space family names, CalRGB, DeviceRGB and Separation. Each
				/// value is the exact name written in a colour space entry.
				/// </summary>
				public const string CalRGB = "CalRGB";
				public const string DeviceRGB = "DeviceRGB";
				public const string Separation = "Separation";
			}
			/// <summary>Values of the OB entry.</summary>
			public class OB
			{
				/// <summary>
				/// OB holds five values, including None. PS holds the other four and has no None,
				/// so the two sets cannot be swapped for each other.
				/// </summary>
				public const string None = "None";
				public const string Ones = "Ones";
				public const string Square = "Square";
				public const string Tent = "Tent";
				public const string TruncatedTent = "TruncatedTent";
			}
			/// <summary>Values of the PS entry.</summary>
			public class PS
			{
				public const string Ones = "Ones";
				public const string Square = "Square";
				public const string Tent = "Tent";
				public const string TruncatedTent = "TruncatedTent";
			}
		}
	}
}
