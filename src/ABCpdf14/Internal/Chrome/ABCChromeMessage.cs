using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
	/// <summary>
	/// One message between the library and the Chrome worker process: a flat JSON object of
	/// named text fields, with its type and the GUID of the job it belongs to. The worker answers
	/// a REQUEST with any number of PROGRESS messages and one RESULT, each carrying the request's
	/// GUID.
	/// </summary>
	internal sealed class ABCChromeMessage
	{
		public enum MsgType
		{
			INVALID,
			REQUEST,
			PROGRESS,
			RESULT,
		}

		public enum Field
		{
			GUID,
			URL,
			TIMEOUT,
			BASE_URI,
			MEDIA,
			GENERATE_TAGGED,
			GENERATE_OUTLINE,
			REPAINT_DELAY,
			REPAINT_TIMEOUT,
			ADD_FORMS,
			ADD_TAGS,
			ADD_IDS,
			ADD_NAMES,
			BROWSER_WIDTH,
			PAGE_WIDTH,
			PAGE_HEIGHT,
			ASPECT_RATIO,
			MARGIN_TOP,
			MARGIN_RIGHT,
			MARGIN_BOTTOM,
			MARGIN_LEFT,
			HEADER_TEMPLATE,
			FOOTER_TEMPLATE,
			LANDSCAPE,
			PREFER_CSS_PAGE_SIZE,
			HIDE_BACKGROUND,
			DISABLE_WEB_SECURITY,
			IGNORE_CERT_ERRORS,
			ALLOWED_SCHEMES,
			USE_SCRIPT,
			ON_LOAD_SCRIPT,
			INITIAL_WIDTH,
			CHROME_PREFS_JSON,
			ACCESS_RULES,
			ERROR,
			PDF_PATH,
			SCRIPT_RETVAL,
			HTTP_STATUS,
			ACTUAL_URL,
		}

		private const string TypeKey = "TYPE";

		private readonly Dictionary<Field, string> mFields = new Dictionary<Field, string>();
		private MsgType mType;

		/// <summary>
		/// A new request with a GUID of its own.
		/// </summary>
		public ABCChromeMessage()
		{
			mType = MsgType.REQUEST;
			mFields[Field.GUID] = Guid.NewGuid().ToString("D");
		}

		private ABCChromeMessage(MsgType type)
		{
			mType = type;
		}

		public MsgType Type { get { return mType; } }

		/// <summary>
		/// A message read from the worker is valid when its type is known and it names a job.
		/// </summary>
		public bool IsValid { get { return mType != MsgType.INVALID && Get(Field.GUID).Length > 0; } }

		/// <summary>
		/// Sets a field. A required field is always sent, as an empty string for null; an optional
		/// one is left out of the message when it is null or empty.
		/// </summary>
		public void Set(bool required, Field field, string value)
		{
			if (string.IsNullOrEmpty(value) && !required)
			{
				mFields.Remove(field);
				return;
			}
			mFields[field] = value ?? string.Empty;
		}

		/// <summary>
		/// The field's text; an empty string when the message does not have it.
		/// </summary>
		public string Get(Field field)
		{
			string value;
			return mFields.TryGetValue(field, out value) ? value : string.Empty;
		}

		/// <summary>
		/// The message as one line of JSON: the type first, then the fields in Field order.
		/// </summary>
		public string Serialize()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append('{');
			AppendPair(sb, TypeKey, mType.ToString());
			foreach (Field field in Enum.GetValues(typeof(Field)))
			{
				string value;
				if (mFields.TryGetValue(field, out value))
				{
					sb.Append(',');
					AppendPair(sb, field.ToString(), value);
				}
			}
			sb.Append('}');
			return sb.ToString();
		}

		/// <summary>
		/// Reads a message written by Serialize (by either side). Text that is no such message,
		/// or that names an unknown type, gives a message whose IsValid is false; unknown fields
		/// are skipped.
		/// </summary>
		public static ABCChromeMessage Parse(string text)
		{
			ABCChromeMessage msg = new ABCChromeMessage(MsgType.INVALID);
			Dictionary<string, string> pairs = ParseObject(text);
			if (pairs == null)
				return msg;
			string typeName;
			MsgType type;
			if (!pairs.TryGetValue(TypeKey, out typeName) || !Enum.TryParse(typeName, false, out type) || !Enum.IsDefined(typeof(MsgType), type))
				return msg;
			foreach (KeyValuePair<string, string> pair in pairs)
			{
				Field field;
				if (pair.Key != TypeKey && Enum.TryParse(pair.Key, false, out field) && Enum.IsDefined(typeof(Field), field))
					msg.mFields[field] = pair.Value;
			}
			msg.mType = type;
			return msg;
		}

		private static void AppendPair(StringBuilder sb, string name, string value)
		{
			AppendString(sb, name);
			sb.Append(':');
			AppendString(sb, value);
		}

		private static void AppendString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char ch in s)
			{
				switch (ch)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (ch < ' ' || ch == '\u2028' || ch == '\u2029')
							sb.Append("\\u").Append(((int)ch).ToString("x4", CultureInfo.InvariantCulture));
						else
							sb.Append(ch);
						break;
				}
			}
			sb.Append('"');
		}

		/// <summary>
		/// A flat JSON object whose values are all strings; null for anything else.
		/// </summary>
		private static Dictionary<string, string> ParseObject(string text)
		{
			if (text == null)
				return null;
			int pos = 0;
			Dictionary<string, string> pairs = new Dictionary<string, string>();
			SkipSpace(text, ref pos);
			if (pos >= text.Length || text[pos++] != '{')
				return null;
			SkipSpace(text, ref pos);
			if (pos < text.Length && text[pos] == '}')
				return pairs;
			while (true)
			{
				string name, value;
				if (!ReadString(text, ref pos, out name))
					return null;
				SkipSpace(text, ref pos);
				if (pos >= text.Length || text[pos++] != ':')
					return null;
				if (!ReadString(text, ref pos, out value))
					return null;
				pairs[name] = value;
				SkipSpace(text, ref pos);
				if (pos >= text.Length)
					return null;
				char ch = text[pos++];
				if (ch == '}')
					break;
				if (ch != ',')
					return null;
			}
			SkipSpace(text, ref pos);
			return pos == text.Length ? pairs : null;
		}

		private static void SkipSpace(string text, ref int pos)
		{
			while (pos < text.Length && char.IsWhiteSpace(text[pos]))
				pos++;
		}

		private static bool ReadString(string text, ref int pos, out string value)
		{
			value = null;
			SkipSpace(text, ref pos);
			if (pos >= text.Length || text[pos++] != '"')
				return false;
			StringBuilder sb = new StringBuilder();
			while (pos < text.Length)
			{
				char ch = text[pos++];
				if (ch == '"')
				{
					value = sb.ToString();
					return true;
				}
				if (ch != '\\')
				{
					sb.Append(ch);
					continue;
				}
				if (pos >= text.Length)
					return false;
				char esc = text[pos++];
				switch (esc)
				{
					case '"': sb.Append('"'); break;
					case '\\': sb.Append('\\'); break;
					case '/': sb.Append('/'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						int code;
						if (pos + 4 > text.Length || !int.TryParse(text.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
							return false;
						sb.Append((char)code);
						pos += 4;
						break;
					default:
						return false;
				}
			}
			return false;
		}
	}
}
