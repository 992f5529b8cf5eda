/*
 * Script-side accessors and methods of the XML class. Each static handler finds the native object
 * behind the call's this through This, reads its arguments, and pushes one result on the context.
 * When reading or converting an argument fails, the handler returns PushUndefinedIfSilent of that
 * error instead of a result. A this that is not an XML object gives undefined or changes nothing,
 * though load still pushes false. The content type, max length and request headers belong to this
 * instance only, while new nodes come from docCache.
 */
using System.Collections.Generic;
using System.Xml;

namespace WebAlvetor.FlashEngine
{
	using Execution;

	internal abstract partial class SwfData
	{
		public partial class SwfXML
		{
			/// <summary>
			/// The setter replaces this only when a first argument was given and converted to a
			/// string.
			/// </summary>
			string contentType = "application/x-www-form-urlencoded";
			/// <summary>
			/// Starts at 0; the setter stores whatever number the argument converts to, with no
			/// range check.
			/// </summary>
			double maxLength;
			/// <summary>
			/// Headers are kept in the order added, and a repeated name is kept as a separate
			/// entry.
			/// </summary>
			readonly List<KeyValuePair<string, string>> requestHeaders = new List<KeyValuePair<string, string>>();

			/// <summary>
			/// Every handler treats a null result as "this is not an XML object".
			/// </summary>
			static SwfXML This(ref CallArgs args)
			{
				return GetNativeObject(args.Object);
			}

			/// <summary>
			/// Returns an error or null. value stays null when the argument was not passed, so
			/// callers can tell a missing argument from an empty string: addRequestHeader("a")
			/// gives name "a" and value null.
			/// </summary>
			static SwfData StringArg(SwfContext context, ref CallArgs args, int index, out string value)
			{
				value = null;
				if (index >= args.Length)
					return null;
				var error = args.Get(context, index, out var data);
				return error ?? data._ToString(context, out value);
			}

			static SwfData ContentTypeHeaderGet(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				return xml == null ? context.PushUndefined() : context.Push(xml.contentType);
			}

			static SwfData ContentTypeHeaderSet(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				var error = StringArg(context, ref args, 0, out var value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// With no argument value is null, so the content type keeps its old text.
				if (xml != null && value != null)
					xml.contentType = value;
				return context.PushUndefined();
			}

			static SwfData _IgnoreWhiteGet(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				return xml == null ? context.PushUndefined() : context.Push(xml.ignoreWhite);
			}

			static SwfData _IgnoreWhiteSet(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				// With no argument the flag keeps its value rather than becoming false.
				if (xml != null && args.Length > 0) {
					var error = args.Get(context, 0, out var data);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					xml.ignoreWhite = data.ToBoolean();
				}
				return context.PushUndefined();
			}

			/// <summary>loaded: whether a parse or load has been done.</summary>
			static SwfData LoadedGet(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				return xml == null ? context.PushUndefined() : context.Push(xml.loadError);
			}

			/// <summary>status: 0 after a good parse, a negative code after a failed one.</summary>
			static SwfData StatusGet(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				return xml == null ? context.PushUndefined() : context.Push((int)xml.loadType);
			}

			static SwfData MaxLengthGet(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				return xml == null ? context.PushUndefined() : context.Push(xml.maxLength);
			}

			static SwfData MaxLengthSet(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				if (xml != null && args.Length > 0) {
					var error = args.Get(context, 0, out var data);
					// d is stored only when both reading and converting succeeded.
					double d = 0;
					if (error == null)
						error = data.ToDouble(context, out d);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					xml.maxLength = d;
				}
				return context.PushUndefined();
			}

			/// <summary>addRequestHeader(name, value): kept for a load (which cannot be made here).</summary>
			static SwfData AddRequestHeader(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				string name = null, value = null;
				// The second argument is converted only if the first one succeeded.
				var error = StringArg(context, ref args, 0, out name);
				if (error == null)
					error = StringArg(context, ref args, 1, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// A header with no name is dropped, and a missing value is stored as an empty
				// string.
				if (xml != null && name != null)
					xml.requestHeaders.Add(new KeyValuePair<string, string>(name, value ?? string.Empty));
				return context.PushUndefined();
			}

			/// <summary>createElement(name): a new element of this document.</summary>
			static SwfData CreateElement(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				var error = StringArg(context, ref args, 0, out var name);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// An empty or missing name gives undefined without reaching CreateElement.
				if (xml == null || string.IsNullOrEmpty(name))
					return context.PushUndefined();
				try {
					return context.Push(new SwfXMLNode(context.GlobalObject, xml.docCache.CreateElement(name)));
				}
				catch (XmlException) {
					return context.PushUndefined();
				}
			}

			/// <summary>createTextNode(text): a new text node of this document.</summary>
			static SwfData CreateTextNode(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				var error = StringArg(context, ref args, 0, out var text);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				if (xml == null)
					return context.PushUndefined();
				// With no argument the text node holds empty text.
				return context.Push(new SwfXMLNode(context.GlobalObject, xml.docCache.CreateTextNode(text ?? string.Empty)));
			}

			static SwfData GetBytesLoaded(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				return xml == null ? context.PushUndefined() : context.Push(xml.loadSize);
			}

			static SwfData GetBytesTotal(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				return xml == null ? context.PushUndefined() : context.Push(xml.loadSize);
			}

			/// <summary>load(url): movies are not given network access here, so the load fails at once.</summary>
			static SwfData Load(SwfContext context, ref CallArgs args)
			{
				var xml = This(ref args);
				if (xml != null) {
					// The load is marked as failed at once. Status then reads the GeneralError
					// code, and false is pushed even when this is not an XML object.
					xml.loadType = LoadType.GeneralError;
					xml.loadError = false;
				}
				return context.Push(false);
			}
		}
	}
}
