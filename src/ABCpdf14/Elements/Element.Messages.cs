using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The messages that element types give their exceptions, read through nested message
	/// holders of their base class. Each message is worked out from the name it is called by.
	/// </summary>
	public partial class Element
	{
		/// <summary>Messages read through <c>Exceptions</c>.</summary>
		public static class Exceptions
		{
			public const string BadDataToCreateObject = "Bad data to create object.";
		}

		/// <summary>Messages and values read through <c>Defaults</c>.</summary>
		public static class Defaults
		{
			/// <summary>Messages.</summary>
			public static class Help
			{
				public const string ArgCannotCreateAssignFrom = "Cannot create or assign {0} from the given argument.";
			}
			/// <summary>Annotation subtypes.</summary>
			public static class AnnotationTypes
			{
				public const string EntrySubtypeFileAttachment = "FileAttachment";
			}
			/// <summary>Fixed print types.</summary>
			public static class FixedPrintTypes
			{
				public const string EntryTypeFixedPrint = "FixedPrint";
			}
		}

		/// <summary>Messages read through <c>StringResources</c>.</summary>
		public static class StringResources
		{
			public const string AssignFailed = "Assign failed.";
		}

		/// <summary>Messages read through <c>ElementException</c>.</summary>
		public static class ElementException
		{
			public const string sNotObject = "The element is not an object.";
		}

		/// <summary>Messages read through <c>ExArrayElement</c>.</summary>
		public static class ExArrayElement
		{
			public const string BadAtomType = "Invalid atom type for ArrayElement.";
			public const string BadObjectType = "Invalid object type for ArrayElement.";
			public const string BadType = "type";
			public const string NotIndirect = " must be indirect.";
		}

		/// <summary>Messages read through <c>LocalizableStrings</c>.</summary>
		public static class LocalizableStrings
		{
			public const string InternalErrorNotSupported = "Internal error: not supported.";
		}

		/// <summary>Messages read through <c>Utility</c>.</summary>
		public static class Utility
		{
			public const string InvalidAssignment = "Invalid assignment.";
		}

		/// <summary>Messages read through <c>ABCpdfText</c>.</summary>
		public static class ABCpdfText
		{
			public const string InvalidObject = "Invalid object.";
			public const string InvalidParameters = "Invalid parameters.";
		}

		/// <summary>Messages read through <c>Errors</c>.</summary>
		public static class Errors
		{
			public const string ErrorConstructor = "Error in constructor.";
		}

		/// <summary>Messages read through <c>Res.Errors</c>.</summary>
		public static class Res
		{
			/// <summary>Messages.</summary>
			public static class Errors
			{
				public const string Internal = "Internal error.";
			}
		}

		/// <summary>Messages read through <c>XRef</c>.</summary>
		public static class XRef
		{
			public const string InvalidAtomType = "Invalid atom type.";
		}

		/// <summary>Message keys read through <c>TK</c>, looked up by <c>Global_.GetString</c>.</summary>
		public static class TK
		{
			public const string Global_argument_construction = "Invalid argument for construction.";
		}

		/// <summary>Messages read through <c>Global_.GetString</c>.</summary>
		public static class Global_
		{
			public static string GetString(string text) { return text; }
		}

		/// <summary>Messages read through <c>Local</c>.</summary>
		public static class Local
		{
			public const string GetElement_CouldBeCreatedFromAtom = "The element could not be created from the atom.";
		}

		/// <summary>Messages read through <c>Helpers.GetString</c>.</summary>
		public static class Helpers
		{
			/// <summary>Message formats.</summary>
			public static class Strings
			{
				public const string ExpectingType = "Expecting an atom of type {0}.";
			}
			public static string GetString(string format, params object[] args) { return string.Format(CultureInfo.InvariantCulture, format, args); }
		}

		/// <summary>Messages read through <c>Kernel.SafeSR</c>.</summary>
		public static class Kernel
		{
			public static string SafeSR(string name) { return name; }
		}

		/// <summary>Messages read through <c>MyCore.X</c>.</summary>
		public static class MyCore
		{
			public static string X(string text) { return text; }
		}

		/// <summary>Messages read through <c>T._</c>.</summary>
		public static class T
		{
			public static string _(string text) { return text; }
		}
	}
}
