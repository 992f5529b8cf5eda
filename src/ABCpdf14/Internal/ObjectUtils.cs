/*
 * Helpers between the managed object model and the native PDF engine. Character maps are read from
 * 16-bit native tables, cached per direction and language under locks, and used by the
 * EncodeIntoPdf* methods to write PDF literal or hex strings. Byte properties, atom lists and
 * operator searches move data through pinned buffers or callbacks the native side calls. Render,
 * read and RGB requests format a parameter string, call InvokeMethod and parse a reply that starts
 * with QC.kmu, passing any other reply back as an error. Other helpers query font info, make GDI+
 * bitmaps, attach masks and build quad points.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Drawing;
using System.Linq;
using System.Drawing.Imaging;
using System.IO;
using WebAlvetor.FlashEngine;
using NPtrTag = System.Int32;
using NPtr = System.IntPtr;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal {
static internal partial class ObjectUtils {
  /// <summary>
  /// PDF color-space definitions in PDF syntax: device spaces as bare names, the rest as arrays. In
  /// IndexedCS the value 15 is the highest index, so the hex string holds 16 RGB entries of three
  /// bytes each.
  /// </summary>
  public const string DeviceGrayCS = "/DeviceGray";
  public const string DeviceRGBCS = "/DeviceRGB";
  public const string DeviceCMYKCS = "/DeviceCMYK";
  public const string CalGrayCS = "[/CalGray <</WhitePoint [0.9505 1.0000 1.0890] /Gamma 2.222>>]";
  public const string CalRGBCS = "[/CalRGB <</WhitePoint [0.9505 1.0000 1.0890] /Gamma [1.8000 1.8000 1.8000] /Matrix [0.4497 0.2446 0.0252 0.3163 0.6720 0.1412 0.1845 0.0833 0.9227]>>]";
  public const string ICCBasedCS = "[/ICCBased null]";
  public const string LabCS = "[/Lab <</WhitePoint [0.9505 1.0000 1.0890] /Range [-128 127 -128 127]>>]";
  public const string IndexedCS = "[/Indexed /DeviceRGB 15 <000000 800000 008000 808000 000080 800080 008080 C0C0C0 808080 FF0000 00FF00 FFFF00 0000FF FF00FF 00FFFF FFFFFF>]";
  public const string PatternCS = "[/Pattern /DeviceRGB]";
  public const string SeparationCS = "[/Separation /None /DeviceCMYK null]";
  public const string DeviceNCS = "[/DeviceN [/None] /DeviceCMYK null]";

  /// <summary>
  /// Caches keyed by a direction prefix plus the language name; each is locked on itself while read
  /// or filled, and the shown code never removes entries, so a returned dictionary is shared by
  /// every caller.
  /// </summary>
  static Dictionary<string, IDictionary<char, char>> encodingCache = new Dictionary<string, IDictionary<char, char>>();
  static Dictionary<string, IDictionary<int, char>> ucs4EncodingCache = new Dictionary<string, IDictionary<int, char>>();
  static Dictionary<string, IDictionary<char, int>> toUcs4EncodingCache = new Dictionary<string, IDictionary<char, int>>();

  /// <summary>
  /// Compares ordinally with QC.kmu, the same marker the reply parsers test for; a null s throws
  /// NullReferenceException because Equals is called on it.
  /// </summary>
  public static bool NullIsReturned(string s) {
    return s.Equals(QC.kmu, StringComparison.Ordinal);
  }

  /// <summary>
  /// Maps the QC.kmu marker to null and returns any other string unchanged.
  /// </summary>
  public static string GetNullableString(string s) {
    return s.Equals(QC.kmu, StringComparison.Ordinal) ? null : s;
  }

  /// <summary>
  /// Tests for the subset-font tag: six uppercase A–Z letters followed by '+' at index 6.
  /// "ABCDEF+Name" gives true, while "ABCDeF+Name", "ABCDEF-Name" or any name under seven chars
  /// gives false.
  /// </summary>
  public static bool FontNameIsSubset(string name) {
    if (name == null || name.Length < 7 || name[6] != '+')
      return false;
    for (int k = 0; k < 6; ++k) {
      if (name[k] < 'A' || name[k] > 'Z')
        return false;
    }
    return true;
  }

  /// <summary>
  /// Returns a char-to-char map for a language and direction, either to Unicode or to CIDs, built
  /// once from the native table and cached. When no to-CID table exists, the to-CID map is made by
  /// inverting the to-Unicode map, which is cached too under its own key.
  /// </summary>
  public static IDictionary<char, char> GetEncoding(string language, bool vertical, bool toUnicode) {
    IDictionary<char, char> encoding;
    LanguageType lt = LanguageType.Latin;
    // lt only decides below whether the Latin bullet entry is added.
    Enum.TryParse<LanguageType>(language, out lt);

    // A to-Unicode key is the matching to-CID key with QC.kmv in front; the fallback below relies
    // on that to find the to-Unicode entry.
    string key = (toUnicode ? QC.kmv : string.Empty) + (vertical ? QC.kmw : QC.kmx) + language;
    lock (encodingCache) {
      if (!encodingCache.TryGetValue(key, out encoding)) {
        NPtr ptr = NPtr.Zero;
        // The native call sets ptr to an array of 16-bit values and returns how many there are;
        // zero or less means no table.
        int length = toUnicode ? NFont.GetToUnicodeEncoding(language, vertical, ref ptr)
          : NFont.GetToCIDEncoding(language, vertical, ref ptr);
        string roManyToOne = null; IDictionary<char, char> manyToOne = null;

        // No to-CID table: reuse a cached to-Unicode map for the same direction and language, or
        // fetch the native to-Unicode table into the same ptr and length so the loop below reads
        // it instead.
        if (length <= 0 && !toUnicode) {
          roManyToOne = QC.kmv + key;
          if (!encodingCache.TryGetValue(roManyToOne, out manyToOne))
            length = NFont.GetToUnicodeEncoding(language, vertical, ref ptr);
        }

        encoding = new SortedDictionary<char, char>();

        // Each entry is two bytes; its position i is the source code and its value the target, so
        // entry 0x41 holding 0x0041 yields the pair 'A' → 'A'. Zero values mark unmapped codes and
        // are skipped.
        int itemSize = Marshal.SizeOf(typeof(short));
        int j = 0;
        for (int i = 0; i < length; ++i) {
          char c = (char)SafeUtils.Marshal_ReadInt16(ptr, j);
          if (c != 0)
            encoding.Add((char)i, c);
          j += itemSize;
        }

        // In the fallback case the map just read is the to-Unicode map: it is cached under its own
        // key and a fresh map is started for the inversion.
        if (roManyToOne != null) {
          if (manyToOne == null) {
            manyToOne = encoding;
            encodingCache[roManyToOne] = encoding;

            encoding = new SortedDictionary<char, char>();
          }

          // Inverts code → Unicode into Unicode-keyed entries. SortedDictionary enumerates in
          // ascending code order and an existing key is never replaced, so when codes 0x41 and
          // 0x61 map to the same Unicode value the lower code 0x41 wins.
          foreach (KeyValuePair<char, char> kvp in manyToOne) {
            if (!encoding.ContainsKey(kvp.Value))
              encoding[kvp.Value] = kvp.Key;
          }

          // For Latin, the bullet U+2022 is forced to code 0x95, overriding whatever the inversion
          // chose.
          if (lt == LanguageType.Latin)
            encoding['•'] = '\x95';
        }
        encodingCache[key] = encoding;
      }
    }

    return encoding;
  }

  /// <summary>
  /// Maps Unicode code points, including those above 0xFFFF, to char codes. With a native to-CID
  /// table its entries are keyed by table position; without one, the map inverts GetToUcs4Encoding,
  /// keeping the lowest code for each code point. That call takes its own cache lock while this
  /// cache's lock is held.
  /// </summary>
  public static IDictionary<int, char> GetUcs4Encoding(string language, bool vertical) {
    IDictionary<int, char> encoding;
    LanguageType lt = LanguageType.Latin;
    Enum.TryParse<LanguageType>(language, out lt);

    string key = (vertical ? QC.kmw : QC.kmx) + language;
    lock (ucs4EncodingCache) {
      if (!ucs4EncodingCache.TryGetValue(key, out encoding)) {
        NPtr ptr = NPtr.Zero;
        int length = NFont.GetToCIDEncoding(language, vertical, ref ptr);
        encoding = new SortedDictionary<int, char>();
        if (length <= 0) {
          foreach (KeyValuePair<char, int> kvp in GetToUcs4Encoding(language, vertical)) {
            if (!encoding.ContainsKey(kvp.Value))
              encoding[kvp.Value] = kvp.Key;
          }

          // Same Latin bullet override as GetEncoding, keyed by the code point 0x2022.
          if (lt == LanguageType.Latin)
            encoding[0x2022] = '\x95';
        } else {
          int itemSize = Marshal.SizeOf(typeof(short));
          int j = 0;
          for (int i = 0; i < length; ++i) {
            char c = (char)SafeUtils.Marshal_ReadInt16(ptr, j);
            if (c != 0)
              encoding.Add(i, c);
            j += itemSize;
          }
        }
        ucs4EncodingCache[key] = encoding;
      }
    }

    return encoding;
  }

  /// <summary>
  /// Maps char codes to Unicode values held as int, read from the native to-Unicode table and
  /// cached per direction and language.
  /// </summary>
  public static IDictionary<char, int> GetToUcs4Encoding(string language, bool vertical) {
    IDictionary<char, int> encoding;
    string key = (vertical ? QC.kmw : QC.kmx) + language;
    lock (toUcs4EncodingCache) {
      if (!toUcs4EncodingCache.TryGetValue(key, out encoding)) {
        NPtr ptr = NPtr.Zero;
        int count = NFont.GetToUnicodeEncoding(language, vertical, ref ptr);
        encoding = new SortedDictionary<char, int>();
        int itemSize = Marshal.SizeOf(typeof(short));
        int j = 0;
        for (int i = 0; i < count; ++i) {
          // Casting through ushort keeps values in 0–65535; a raw 0xFFFF becomes 65535 instead of
          // −1.
          int c = (ushort)SafeUtils.Marshal_ReadInt16(ptr, j);
          if (c != 0)
            encoding.Add((char)i, c);
          j += itemSize;
        }
        toUcs4EncodingCache[key] = encoding;
      }
    }

    return encoding;
  }

  /// <summary>
  /// Writes one char in PDF literal string syntax. Line feed, carriage return, tab, backspace and
  /// form feed use the escape strings in QC; parentheses and backslash get a backslash in front.
  /// </summary>
  static void AppendPdfStringChar(char c, char escape, StringBuilder builder) {
    switch (c) {
      case (char)10: 
        builder.Append(QC.kmz);
        break;
      case (char)13:
        builder.Append(QC.kna);
        break;
      case (char)9:
        builder.Append(QC.knb);
        break;
      case (char)8:
        builder.Append(QC.knc);
        break;
      case (char)12:
        builder.Append(QC.knd);
        break;
      case '(':
      case ')':
      case '\\':
        builder.Append('\\');
        builder.Append(c);
        break;
      default: {
        // Printable ASCII 0x20–0x7E and Latin-1 161–255, except 173, go out as they are; anything
        // else becomes an octal escape or the escape char.
        if ((c >= 0x20 && c <= 0x7e) || (c >= 161 && c <= 0xff && c != 173))
          builder.Append(c);
        else {
          var s = Convert.ToString((int)c, 8); // convert to octal
          // Values above 0377 do not fit a one-byte octal escape, so the escape character is
          // written in their place.
          if (c > 0xff) {
            builder.Append(escape);
          } else {
            builder.Append('\\');
            // Octal is padded to three digits: char 7 gives "7" and is written \007, char 31 gives
            // "37" and is written \037, char 160 is written \240.
            if (s.Length < 3)
              builder.Append('0', 3 - s.Length);
            builder.Append(s);
          }
        }
        break;
      }
    }
  }

  /// <summary>
  /// Writes text as a parenthesized PDF literal string. Each char goes through encoding when one is
  /// given, unmapped chars turning into '?'; with a null encoding chars pass unchanged, though any
  /// above 0xFF still come out as '?'. The builder passed in is returned.
  /// </summary>
  public static StringBuilder EncodeIntoPdfString(string text, IDictionary<char, char> encoding, StringBuilder builder) {
    builder.Append('(');
    for (int k = 0; k < text.Length; ++k) {
      char u = text[k];
      if (encoding != null) {
        if (!encoding.TryGetValue(u, out u))
          u = '?';
      }
      AppendPdfStringChar(u, '?', builder);
    }
    builder.Append(')');
    return builder;
  }

  /// <summary>
  /// Code-point version: a valid surrogate pair is read as one code point and looked up once, so
  /// U+1F600 stored as two chars yields one output char. A lone surrogate is treated as a single
  /// code unit.
  /// </summary>
  public static StringBuilder EncodeIntoPdfString(string text, IDictionary<int, char> encoding, StringBuilder builder) {
    builder.Append('(');
    for (int k = 0; k < text.Length; ) {
      bool surrogate = k + 1 < text.Length && char.IsSurrogatePair(text, k);
      int u = surrogate ? char.ConvertToUtf32(text, k) : text[k];
      char c;
      if (encoding == null) {
        // Without a map, code points above 0xFFFF cannot fit a char and become '?'.
        int r = u < 0 || u > ushort.MaxValue ? '?' : (ushort)u;
        c = (char)r;
      } else if (!encoding.TryGetValue(u, out c))
        c = '?';
      AppendPdfStringChar(c, '?', builder);
      k += surrogate ? 2 : 1;
    }
    builder.Append(')');
    return builder;
  }

  /// <summary>
  /// Hex-string form: each mapped char, or '?' when unmapped, is appended as a number formatted
  /// with QC.knf between angle brackets.
  /// </summary>
  public static StringBuilder EncodeIntoPdfHexString(string text, IDictionary<char, char> encoding, StringBuilder builder) {
    builder.Append('<');
    for (int k = 0; k < text.Length; ++k) {
      var u = text[k];
      if (encoding != null) {
        if (!encoding.TryGetValue(u, out u))
          u = '?';
      }
      builder.Append(((int)u).ToString(QC.knf));
    }
    builder.Append('>');
    return builder;
  }

  public static void CopyContentStreamToBytes(string s, int streamIndex, byte[] data, int index, int count) {
    for (int lim = streamIndex + count; streamIndex < lim; ++streamIndex) {
      data[index] = (byte)s[streamIndex];
      ++index;
    }
  }

  /// <summary>
  /// Same low-byte conversion for a whole string; the array length equals s.Length.
  /// </summary>
  public static byte[] ContentStreamToBytes(string s) {
    var result = new byte[s.Length];
    for (int i = 0; i < result.Length; ++i)
      result[i] = (byte)s[i];
    return result;
  }

  public static byte[] ContentStreamToBytes(StringBuilder builder) {
    var result = new byte[builder.Length];
    for (int i = 0; i < result.Length; ++i)
      result[i] = (byte)builder[i];
    return result;
  }

  /// <summary>
  /// Sets a binary property from part of a managed array. index must be non-negative and index +
  /// count must fit in data, a null array counting as length 0: with 10 bytes, index 4 and count 6
  /// pass, count 7 throws. Empty input clears the property with a zero pointer and length 0.
  /// </summary>
  public static void SetPropData(NIndirectObject obj, int type, NPtrTag typeIndex, byte[] data, int index, int count) {
    if (index < 0)
      throw new ArgumentOutOfRangeException(QC.kng, index, RC.kti);
    if (count < 0 || index + count > (data == null ? 0 : data.Length))
      throw new ArgumentException(RC.knh, RC.kni);
    if (data == null || count <= 0 || index >= data.Length) {
      obj.set_PropData(type, typeIndex, NPtr.Zero, 0);
      return;
    }
    GCHandle handle = default(GCHandle);
    try {
      // Pinning stops the garbage collector moving the array while the native side reads it
      // through the raw pointer; the handle is released in finally even if set_PropData throws.
      handle = SafeUtils.GCHandle_Alloc(data, GCHandleType.Pinned);
      NPtr ptr = SafeUtils.GCHandle_AddrOfPinnedObject(ref handle);
      obj.set_PropData(type, typeIndex, NPtr.Add(ptr, index), Math.Min(count, data.Length - index));
    }
    finally {
      if (handle.IsAllocated)
        SafeUtils.GCHandle_Free(ref handle);
    }
  }

  /// <summary>
  /// A zero pointer or non-positive count is normalized to a zero pointer with count 0, which
  /// clears the property.
  /// </summary>
  public static void SetPropData(NIndirectObject obj, int type, NPtrTag typeIndex, NPtr data, int count) {
    if (data == NPtr.Zero || count <= 0) {
      count = 0;
      data = NPtr.Zero;
    }
    obj.set_PropData(type, typeIndex, data, count);
  }

  /// <summary>
  /// Copies a binary property into outData at index, or into a new array when outData is null. A
  /// null count takes the whole property; a given count caps the copy and zeroes the rest of that
  /// window: property 40 bytes with count 60 copies 40 and zeroes the next 20.
  /// </summary>
  public static byte[] GetPropData(NIndirectObject obj, int type, NPtrTag typeIndex, byte[] outData, int index, int? count) {
    if (outData != null) {
      // A non-positive count returns before the native call, leaving outData untouched.
      if (count != null && count.Value <= 0)
        return outData;
      if (index < 0)
        throw new ArgumentOutOfRangeException(QC.knj, index, RC.kti);
      if (count != null && index + count.Value > outData.Length)
        throw new ArgumentException(RC.knh, RC.kni);
    }

    NPtr ptr = NPtr.Zero; int size = 0;
    obj.get_PropData(type, typeIndex, out ptr, out size);

    try {
      if (size < 0)
        size = 0;
      // No data: a new array has length zero, while an existing array gets its count window
      // cleared.
      if (size <= 0 || ptr == NPtr.Zero) {
        if (outData == null)
          outData = new byte[size];
        else if (count != null)
          Array.Clear(outData, index, count.Value);
        return outData;
      }

      if (count != null && size > count.Value)
        size = count.Value;

      // A new array is sized index + size so the copy lands at index, leaving the first index
      // bytes zero.
      if (outData == null)
        outData = new byte[index + size];
      else if (count != null && count.Value > size)
        Array.Clear(outData, index + size, count.Value - size);

      SafeUtils.Marshal_Copy(ptr, outData, index, size);
      return outData;
    } catch (PDFException) {
      throw;
    } catch (Exception ex) {
      throw PDFException.Transcode(ex, true);
    } finally {
      // The native buffer is freed on every path inside the try, including the empty and failing
      // ones.
      NIndirectObject.FreeData(ptr);
    }
  }

  /// <summary>
  /// Returns a property's bytes with trimStartBytes cut from the front and trimEndBytes from the
  /// end: 20 bytes with trims 2 and 3 gives 15 bytes copied from offset 2. A negative size returns
  /// null; a size not above both trims together gives an empty array.
  /// </summary>
  public static byte[] GetPropData(NAtom obj, int type, int index, int trimStartBytes, int trimEndBytes) {
    if (trimStartBytes < 0 || trimEndBytes < 0)
      throw PDFException.Create(QC.knk);

    int trims = trimStartBytes + trimEndBytes;
    IntPtr ptr = IntPtr.Zero; int size = 0;
    obj.get_PropData(type, index, out ptr, out size);
    if (size < 0)
      return null;

    try {
      if (size <= trims || ptr == IntPtr.Zero)
        return new byte[0];

      byte[] result = new byte[size - trims];
      SafeUtils.Marshal_Copy(NPtr.Add(ptr, trimStartBytes), result, 0, size - trims);
      return result;
    } catch (PDFException) {
      throw;
    } catch (Exception ex) {
      throw PDFException.Transcode(ex, true);
    } finally {
      NAtom.FreeData(ptr);
    }
  }

  /// <summary>
  /// Forwards to the IList overload using the list's array atom for reading.
  /// </summary>
  public static NAtomData GetAtomListData<AtomT, ArrayAtomT>(IArrayAtomList<AtomT, ArrayAtomT> list, NAtom item, out int index, int itemsPerLine, bool isContentStream, bool inBrackets)
    where AtomT : INPtrCapsule<NAtom> where ArrayAtomT : INPtrCapsule<NAtom>, IList<AtomT> {
    return GetAtomListData<AtomT, ArrayAtomT>(list.ArrayAtomForRead, item, out index, itemsPerLine, isContentStream, inBrackets);
  }

  /// <summary>
  /// Asks the native side to serialize the list's atoms and returns the text buffer and length.
  /// Option bits are 2 for a content stream and 4 for bracketed output, so both give 6; index is
  /// set by the native call.
  /// </summary>
  public static NAtomData GetAtomListData<AtomT, ArrayAtomT>(IList<AtomT> list, NAtom item, out int index, int itemsPerLine, bool isContentStream, bool inBrackets)
    where AtomT : INPtrCapsule<NAtom> where ArrayAtomT : INPtrCapsule<NAtom>, IList<AtomT> {
    int ptrSize = Marshal.SizeOf(typeof(NPtr)), indexSize = Marshal.SizeOf(typeof(int));

    NPtr resultNPtr = item.P; int resultLength = 0; index = -1;
    int options = (isContentStream ? 2 : 0) | (inBrackets ? 4 : 0);

    // A list backed by an array atom is serialized straight from that atom; any other list is fed
    // to the native side through the callback below.
    if (list is IArrayAtomList<AtomT, ArrayAtomT> || list is ArrayAtomT) {
      ArrayAtomT arrayAtom = list is IArrayAtomList<AtomT, ArrayAtomT> ? ((IArrayAtomList<AtomT, ArrayAtomT>)list).ArrayAtomForRead : (ArrayAtomT)list;
      arrayAtom.NPtr.GetArrayData(options, 0, list.Count, itemsPerLine, ref resultNPtr, ref resultLength, ref index);
      GC.KeepAlive(arrayAtom);
    } else {
      // The native side calls back with a block at p: the destination pointer array at ptrSize,
      // the start offset at ptrSize * 2, then the number of atom pointers wanted.
      NAtom.GetListData(list.Count, new OperationCallbackDelegate(((g, p) => {
        if (p == NPtr.Zero || g.IsNull)
          return;
        NPtr arrPtr = SafeUtils.Marshal_ReadIntPtr(p, ptrSize);
        int offset = SafeUtils.Marshal_ReadInt32(p, ptrSize * 2);
        int remaining = SafeUtils.Marshal_ReadInt32(p, ptrSize * 2 + indexSize);
        if (arrPtr == NPtr.Zero || offset < 0 || offset >= list.Count || remaining <= 0)
          return;

        int copied = 0;
        // Copies no more than the list holds: with 10 items, offset 8 and 5 wanted, 2 pointers are
        // written and the count field is rewritten to 2.
        for (int pos = 0; copied < remaining && offset + copied < list.Count; ++copied, pos += ptrSize)
          SafeUtils.Marshal_WriteIntPtr(arrPtr, pos, list[offset + copied].NPtr.P);

        // The destination field is cleared before NDoc.GenericCallback receives the block.
        SafeUtils.Marshal_WriteIntPtr(p, ptrSize, NPtr.Zero);
        if (copied != remaining)
          SafeUtils.Marshal_WriteInt32(p, ptrSize * 2 + indexSize, copied);

        NDoc.GenericCallback(g, p);
      })), NPtr.Zero, options, itemsPerLine, ref resultNPtr, ref resultLength, ref index);

      // Keeps the list reachable until the native call returns, since only raw pointers to its
      // atoms were passed.
      GC.KeepAlive(list);
    }

    // If the native call left resultNPtr at item.P, no new buffer was produced and a zero pointer
    // is returned.
    return new NAtomData(resultNPtr != item.P ? resultNPtr : NPtr.Zero, resultLength);
  }

  /// <summary>
  /// Runs the native operator search and parses its reply: "3,Tj,7,TJ" gives ("Tj", 3) and ("TJ",
  /// 7). matches are joined with commas, or passed as null when absent.
  /// </summary>
  public static IList<Tuple<string, int>> FindOpAtoms(NAtom arr, IEnumerable<string> matches = null) {
    string s = arr.get_NamedString(AtomMethod.OpAtoms, matches is string[] ? string.Join(",", (string[])matches) : matches == null ? null: string.Join(",", matches));
    var result = new List<Tuple<string, int>>();
    for (int i = 0; i < s.Length; ) {
      // The result string is a list of "index,name" pairs joined by commas; a pair with no comma is
      // an error.
      int j = s.IndexOf(',', i); if (j < 0) throw new IndexOutOfRangeException(QC.knl);
      // The name runs to the next comma or to the end of the string; i then steps past that comma.
      int k = s.IndexOf(',', j + 1); if (k < 0) k = s.Length;
      Utilities.TryParseInt32(s.AsSpan(i, j - i), out var index);
      result.Add(new Tuple<string, int>(s.Substring(j + 1, k - (j + 1)), index));
      i = k < s.Length ? k + 1 : k;
    }
    return result;
  }

  /// <summary>
  /// Same parse as FindOpAtoms, returning WTuple pairs.
  /// </summary>
  public static IList<WTuple<string, int>> FindOpAtomsW(NAtom arr, IEnumerable<string> matches) {
    string s = arr.get_NamedString(AtomMethod.OpAtoms, matches is string[] ? string.Join(",", (string[])matches) : matches == null ? null : string.Join(",", matches));
    var result = new List<WTuple<string, int>>();
    for (int i = 0; i < s.Length; ) {
      int j = s.IndexOf(',', i); if (j < 0) throw new IndexOutOfRangeException(QC.knl);
      int k = s.IndexOf(',', j + 1); if (k < 0) k = s.Length;
      Utilities.TryParseInt32(s.AsSpan(i, j - i), out var index);
      result.Add(new WTuple<string, int>(s.Substring(j + 1, k - (j + 1)), index));
      i = k < s.Length ? k + 1 : k;
    }
    return result;
  }

  /// <summary>
  /// Forwards to the IList overload using the list's array atom for reading.
  /// </summary>
  public static IList<WTuple<string, int>> FindOpAtomsW<AtomT, ArrayAtomT>(IArrayAtomList<AtomT, ArrayAtomT> list, IEnumerable<string> matches)
    where AtomT : INPtrCapsule<NAtom> where ArrayAtomT : INPtrCapsule<NAtom>, IList<AtomT> {
    return FindOpAtomsW<AtomT, ArrayAtomT>(list.ArrayAtomForRead, matches);
  }

  /// <summary>
  /// Searches the list's atoms for operators through one callback with two jobs: it collects found
  /// results, and for lists not backed by an array atom it also hands the native side batches of
  /// atom pointers. Results keep the order the native side reports them in.
  /// </summary>
  public static IList<WTuple<string, int>> FindOpAtomsW<AtomT, ArrayAtomT>(IList<AtomT> list, IEnumerable<string> matches)
    where AtomT : INPtrCapsule<NAtom> where ArrayAtomT : INPtrCapsule<NAtom>, IList<AtomT> {
    string joinedMatches = matches is string[] ? string.Join(",", (string[])matches) : matches == null ? null : string.Join(",", matches);

    var result = new List<WTuple<string, int>>();

    int ptrSize = Marshal.SizeOf(typeof(NPtr)), indexSize = Marshal.SizeOf(typeof(int));

    // For array-backed lists the native side reads the array atom itself, so the callback only
    // collects results and accepts a null g.
    bool isArrayAtomList = list is IArrayAtomList<AtomT, ArrayAtomT> || list is ArrayAtomT;
    OperationCallbackDelegate opCallback = (g, p) => {
      if (p == NPtr.Zero || !isArrayAtomList && g.IsNull)
        return;

      // First the found results are taken in as pairs of pointers: a UTF-8 name pointer followed
      // by the operator's index in the array, pointer-sized.
      int remaining = SafeUtils.Marshal_ReadInt32(p, ptrSize * 2);
      NPtr arrPtr = new NPtr();

      // The result count comes from offset ptrSize * 2 and the result array pointer from ptrSize;
      // a zero array pointer means no results are read. Each index is read pointer-sized and
      // narrowed with ToInt32.
      if (remaining > 0) {
        arrPtr = SafeUtils.Marshal_ReadIntPtr(p, ptrSize);
        if (arrPtr == NPtr.Zero)
          remaining = 0;

        for (int i = 0; i < remaining; ++i) {
          NPtr namePtr = SafeUtils.Marshal_ReadIntPtr(arrPtr, i * (ptrSize * 2));
          int index = SafeUtils.Marshal_ReadIntPtr(arrPtr, i * (ptrSize * 2) + ptrSize).ToInt32();
          result.Add(new WTuple<string, int>(Utilities.PtrToStringUTF8(namePtr), index));
        }
      }

      // Supplying atoms: count wanted at ptrSize * 3 + indexSize * 2, destination at ptrSize * 2 +
      // indexSize, start offset at ptrSize * 3 + indexSize.
      remaining = isArrayAtomList ? 0 : SafeUtils.Marshal_ReadInt32(p, ptrSize * 3 + indexSize * 2);
      if (remaining <= 0)
        return;

      arrPtr = SafeUtils.Marshal_ReadIntPtr(p, ptrSize * 2 + indexSize);

      int offset = SafeUtils.Marshal_ReadInt32(p, ptrSize * 3 + indexSize);
      if (arrPtr == NPtr.Zero || offset < 0 || offset >= list.Count)
        return;
      // Clamped to the list end: 10 items, offset 7 and 5 wanted copy 3, and the count field is
      // rewritten to 3.
      int toCopy = Math.Min(remaining, list.Count - offset);
      for (int i = 0; i < toCopy; ++i)
        SafeUtils.Marshal_WriteIntPtr(arrPtr, i * ptrSize, list[i + offset].NPtr.P);

      // The pointer-sized field at ptrSize * 2 is cleared before NDoc.GenericCallback receives the
      // block.
      SafeUtils.Marshal_WriteIntPtr(p, ptrSize * 2, NPtr.Zero);
      if (toCopy != remaining)
        SafeUtils.Marshal_WriteInt32(p, ptrSize * 3 + indexSize * 2, toCopy);
      NDoc.GenericCallback(g, p);
    };

    if (isArrayAtomList) {
      ArrayAtomT arrayAtom = list is IArrayAtomList<AtomT, ArrayAtomT> ? ((IArrayAtomList<AtomT, ArrayAtomT>)list).ArrayAtomForRead : (ArrayAtomT)list;
      arrayAtom.NPtr.FindArrayOpAtoms(0, list.Count, opCallback, NPtr.Zero, joinedMatches);
      // Keeps the array atom reachable until the native search has finished with its pointer.
      GC.KeepAlive(arrayAtom);
    } else {
      NAtom.FindListOpAtoms(list.Count, opCallback, NPtr.Zero, joinedMatches);
      GC.KeepAlive(list);
    }

    return result;
  }

  /// <summary>
  /// Converts a pixmap to newSpace through the native selector. Returns at once if the pixmap
  /// already uses that same native object; image masks throw; newSpace is added to the soup when
  /// missing.
  /// </summary>
  public static void Recolor(NPixMap pixmap, NSoup soup, NDoc doc, NIndirectObject newSpace, int intent, bool preserveK = false) {
    NIndirectObject colorSpace = default(NIndirectObject);
    try {
      colorSpace = XUtils.GetObject(soup, pixmap.ColorSpaceID, false, null);
      if (NIndirectObject.NativeSame(newSpace, colorSpace))
        return;
      if (pixmap.ImageMask)
        throw PDFException.Create(QC.knn);
      if (!soup.Contains(newSpace))
        soup.Add(newSpace);
    } finally {
      // The looked-up color-space wrapper is deleted in every case, including the early return.
      if (!colorSpace.IsNull)
        colorSpace.Delete();
    }
    // Invariant formatting keeps the ID and intent free of locale-specific number formatting in
    // the selector string.
    IFormatProvider invariant = NumberFormatInfo.InvariantInfo;
    string props = QC.kno + newSpace.ID.ToString(invariant) + "," + intent.ToString(invariant) + "," + (preserveK ? QC.knp : QC.knq);
    pixmap.InvokeSelector(doc, props);
  }

  public static bool FontObjIsComposite(NIndirectObject obj) {
    return obj.GetInfo(QC.knr) == QC.kns;
  }

  /// <summary>
  /// Returns the descendant object ID from the font's info, or the font's own ID when the parsed
  /// value is 0.
  /// </summary>
  public static int GetFontObjDescendent(NIndirectObject obj) {
    Utilities.TryParseInt32(obj.GetInfo(QC.knu), out var desID);
    return desID != 0 ? desID : obj.ID;
  }

  /// <summary>
  /// Reads the flags from the descendant, or from the font itself when it has none; Empty is used
  /// only if that ID is 0.
  /// </summary>
  public static ABCpdf14.Objects.FontObject.FontFlags GetFontObjFlags(NDoc doc, NIndirectObject obj) {
    int desID = GetFontObjDescendent(obj);
    return desID != 0 ? (ABCpdf14.Objects.FontObject.FontFlags)doc.GetInfoInt(desID, QC.knv) : ABCpdf14.Objects.FontObject.FontFlags.Empty;
  }

  /// <summary>
  /// Non-composite fonts are never vertical. Otherwise the encoding name's suffix decides, using
  /// the same QC.kmx and QC.kmw markers that prefix horizontal and vertical cache keys; only when
  /// neither matches does a numeric info value of 1 mean vertical.
  /// </summary>
  public static bool FontObjIsVertical(NIndirectObject obj) {
    if (!FontObjIsComposite(obj))
      return false;
    string encoding = obj.GetInfo(QC.kny);
    if (encoding.Length > 0) {
      if (encoding.EndsWith(QC.kmx, StringComparison.InvariantCulture))
        return false;
      if (encoding.EndsWith(QC.kmw, StringComparison.InvariantCulture))
        return true;
    }

    Utilities.TryParseInt32(obj.GetInfo(QC.knw), out var subType);
    return subType == 1;
  }

  /// <summary>
  /// Follows the descendant, then the ID stored under QC.kns, then tries three info keys in order
  /// and returns the first nonzero value, or 0 when none is set or no ID is found.
  /// </summary>
  public static int GetFontObjEmbeddedFont(NDoc doc, NIndirectObject obj) {
    int desID = GetFontObjDescendent(obj);
    int sbID = desID == 0 ? 0 : doc.GetInfoInt(desID, QC.kns);
    if (sbID == 0)
      return 0;
    int embed = 0;
    if (embed == 0)
      embed = doc.GetInfoInt(sbID, QC.knx);
    if (embed == 0)
      embed = doc.GetInfoInt(sbID, QC.kny);
    if (embed == 0)
      embed = doc.GetInfoInt(sbID, QC.knz);
    return embed;
  }

  /// <summary>
  /// Builds a GDI+ bitmap by working on a clone added to the soup, so the original pixmap keeps its
  /// data; the clone is removed and deleted in finally. Gray images map to indexed gray formats,
  /// everything else to 24-bit RGB.
  /// </summary>
  public static Bitmap GetBitmap(NPixMap pixmap, NSoup soup, NDoc doc) {
    PixelFormat pixelFormat; byte[] data;
    int iWidth, iHeight, iComponents, bpc;

    NPixMap xPixMap = default(NPixMap);
    NIndirectObject xColorSpace = default(NIndirectObject);

    try {
      if (!pixmap.ImageMask) {
        xPixMap = pixmap.Clone();
        soup.Add(xPixMap.Obj);
      } else {
        // An image mask must have one component; its clone gets a color space built from QC.koj
        // unless it already uses that object.
        if (pixmap.Components != 1)
          throw PDFException.Create(QC.kom);
        xPixMap = pixmap.Clone();
        soup.Add(xPixMap.Obj);
        NIndirectObject obj = default(NIndirectObject);
        try {
          doc.SetInfo(xPixMap.ID, QC.knt, string.Empty);
          doc.SetInfo(xPixMap.ID, QC.kmz, QC.knp); // preserveK

          obj = XUtils.GetObject(soup, xPixMap.ColorSpaceID, false, null);
          xColorSpace = NIndirectObject.NewFromString(QC.koj);
          if (!NIndirectObject.NativeSame(xColorSpace, obj)) {
            soup.Add(xColorSpace);
            xPixMap.SetColorSpaceID(xColorSpace.ID);
          }
        } finally {
          if (!obj.IsNull)
            obj.Delete();
          if (!xColorSpace.IsNull) {
            // Resetting to default after Delete stops the outer finally from deleting the same
            // wrapper again.
            xColorSpace.Delete(); xColorSpace = default(NIndirectObject);
          }
        }
      }

      xPixMap.Realize(doc);

      NStreamObject stm = xPixMap.StreamObj;
      // Decompression must succeed before the raw samples can be copied into the bitmap.
      if (stm.Decompress() == false)
        throw new ArgumentException(QC.kpt);

      var cs = (ColorSpaceType)xPixMap.ColorSpaceType;
      if (cs == ColorSpaceType.DeviceGray || cs == ColorSpaceType.CalGray) {
        // Depths with a matching indexed format are kept: 1, 4 and 8 bits; 2 bits is resampled to
        // 4 and any other depth, such as 16, to 8.
        switch (bpc = xPixMap.BitsPerComponent) {
          case (1): pixelFormat = PixelFormat.Format1bppIndexed; break;
          case (2): xPixMap.Resample(doc, 4); pixelFormat = PixelFormat.Format4bppIndexed; break;
          case (4): pixelFormat = PixelFormat.Format4bppIndexed; break;
          case (8): pixelFormat = PixelFormat.Format8bppIndexed; break;
          default: xPixMap.Resample(doc, 8); pixelFormat = PixelFormat.Format8bppIndexed; break;
        }
        data = stm.GetData();
      } else {
        // Non-gray images are resampled to 8 bits and recolored with intent -1 into the space
        // built from QC.kok.
        xPixMap.Resample(doc, 8);
        xColorSpace = NIndirectObject.NewFromString(QC.kok);
        Recolor(xPixMap, soup, doc, xColorSpace, -1, false);
        data = stm.GetData();
        // Swaps the first and third byte of each 3-byte group, turning R,G,B order into the B,G,R
        // byte order that Format24bppRgb uses in memory.
        for (int i = 0, lim = data.Length - 3; i <= lim; i += 3) {
          byte tmp = data[i];
          data[i] = data[i + 2];
          data[i + 2] = tmp;
        }
        pixelFormat = PixelFormat.Format24bppRgb;
      }

      iWidth = xPixMap.Width; iHeight = xPixMap.Height; iComponents = xPixMap.Components;
      // bpc is read again because Resample may have changed it.
      bpc = xPixMap.BitsPerComponent;
    } finally {
      if (!xColorSpace.IsNull)
        xColorSpace.Delete();
      if (!xPixMap.IsNull) {
        if (soup.Contains(xPixMap.Obj))
          soup.Remove(xPixMap.ID);
        xPixMap.Delete();
      }
    }

    // line widths must be padded to 4 bytes. color data is padded to bytes 
    Bitmap resultBitmap = null;
    BitmapData bmpData = null;
    try {
      resultBitmap = new Bitmap(iWidth, iHeight, pixelFormat);

      // The PixelFormat.Indexed bit marks indexed pixel formats, which need a palette filled in
      // before pixels are written.
      if (((int)pixelFormat & (int)PixelFormat.Indexed) != 0) {
        ColorPalette cp = resultBitmap.Palette;
        switch (pixelFormat) {
          case PixelFormat.Format1bppIndexed:
            cp.Entries[0] = Color.Black;
            cp.Entries[1] = Color.White;
            break;
          case PixelFormat.Format4bppIndexed:
            // Sixteen gray steps of 16: entry 15 is (240, 240, 240).
            for (int i = 0; i < 16; ++i)
              cp.Entries[i] = Color.FromArgb(i * 16, i * 16, i * 16);
            break;
          case PixelFormat.Format8bppIndexed:
            for (int i = 0; i < 256; ++i)
              cp.Entries[i] = Color.FromArgb(i, i, i);
            break;
        }
        resultBitmap.Palette = cp;
      }

      System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, iWidth, iHeight);
      bmpData = resultBitmap.LockBits(rect, ImageLockMode.WriteOnly, pixelFormat);

      int readPos = 0;
      long ptr = bmpData.Scan0.ToInt64();
      // Source rows are packed to whole bytes: width 10 at 1 component and 1 bit gives (10 + 7) /
      // 8 = 2 bytes. Each row is copied on its own so it starts at its stride-aligned position.
      int lenOut = (iWidth * iComponents * bpc + 7) / 8;
      int stride = bmpData.Stride;
      for (int i = 0; i < iHeight; ++i) {
        SafeUtils.Marshal_Copy(data, readPos, new NPtr(ptr), lenOut);
        readPos += lenOut;
        ptr += stride;
      }
    } finally {
      // UnlockBits runs even when a copy throws, but only once LockBits has succeeded.
      if (bmpData != null)
        resultBitmap.UnlockBits(bmpData);
    }

    return resultBitmap;
  }

  /// <summary>
  /// Renders a pattern to an 8-bit RGB buffer through the page's native method. The color
  /// components are pinned and their address and count written into the parameter string, or a zero
  /// address when there are none; the pin lasts until the native call returns. QC.koq is the
  /// failure text.
  /// </summary>
  public static string RenderPatternRGB8(NIndirectObject page, int flags, NAtom resourceDict, int intent
    , NAtom colorSpace, double[] color, NIndirectObject patternObj, NAtom patternAtom
    , double dpiX, double dpiY, NRect rect, out int outWidth, out int outHeight, out bool outHasAlpha, out NPtr outData, out NPtr outTable, out int outTableMax, out bool outDeleteTable) {
    GCHandle handle = default(GCHandle);
    try {
      if (color != null && color.Length > 0)
        handle = SafeUtils.GCHandle_Alloc(color, GCHandleType.Pinned);

      // InvariantCulture keeps the dpi values written with '.' as the decimal separator.
      string parameters = string.Format(CultureInfo.InvariantCulture
        , QC.kop
        , resourceDict.AddressString, intent, colorSpace.AddressString
        , Utilities.GetAddressString(!handle.IsAllocated ? NPtr.Zero : SafeUtils.GCHandle_AddrOfPinnedObject(ref handle))
        , color == null ? 0 : color.Length, patternObj.AddressString, patternAtom.AddressString
        , dpiX, dpiY, rect.AddressString);
      string err = page.InvokeMethod(ObjectMethod.RenderPatternRGB8, 0, flags, parameters);
      return ParseRenderResult(err, QC.koq, out outWidth, out outHeight, out outHasAlpha
        , out outData, out outTable, out outTableMax, out outDeleteTable);
    } finally {
      if (handle.IsAllocated)
        SafeUtils.GCHandle_Free(ref handle);
    }
  }

  /// <summary>
  /// Same request for a shading; no managed buffer needs pinning, and QC.kos is the failure text.
  /// </summary>
  public static string RenderShadingRGB8(NIndirectObject page, int flags, NAtom resourceDict, int intent
    , NIndirectObject shadingObj, NAtom shadingAtom
    , double dpiX, double dpiY, NRect rect, out int outWidth, out int outHeight, out bool outHasAlpha, out NPtr outData, out NPtr outTable, out int outTableMax, out bool outDeleteTable) {
    string parameters = string.Format(CultureInfo.InvariantCulture
      , QC.kor
      , resourceDict.AddressString, intent, shadingObj.AddressString, shadingAtom.AddressString
      , dpiX, dpiY, rect.AddressString);
    string err = page.InvokeMethod(ObjectMethod.RenderShadingRGB8, 0, flags, parameters);
    return ParseRenderResult(err, QC.kos, out outWidth, out outHeight, out outHasAlpha
      , out outData, out outTable, out outTableMax, out outDeleteTable);
  }

  /// <summary>
  /// Parses a native render reply: null gives the failure text, a reply not starting with QC.kmu is
  /// returned as the error, and null means success. Chars 3 and 4 are the alpha and delete-table
  /// flags ('0' or '1'), text up to the next space is skipped, then width, height, data address,
  /// table address and tableMax follow, separated by spaces.
  /// </summary>
  static string ParseRenderResult(string result, string failure, out int width, out int height, out bool hasAlpha
    , out NPtr data, out NPtr table, out int tableMax, out bool deleteTable) {
    // Outs start at zero; on failure, fields parsed before the bad one keep their values.
    width = 0; height = 0; hasAlpha = false; data = NPtr.Zero; table = NPtr.Zero; tableMax = 0; deleteTable = false;
    if (result == null)
      return failure;
    if (!result.StartsWith(QC.kmu, StringComparison.Ordinal))
      return result;
    if (result.Length < 7)
      return failure;

    int x = 3;
    if (result[x] == '1') hasAlpha = true;
    else if (result[x] != '0') return failure;

    ++x;
    if (result[x] == '1') deleteTable = true;
    else if (result[x] != '0') return failure;

    int s = result.IndexOf(' ', ++x);
    if (s < x || s + 1 >= result.Length) return failure;

    x = s + 1;
    s = result.IndexOf(' ', x);
    if (s <= x || s + 1 >= result.Length || !Utilities.TryParseInt32(result.Substring(x, s - x), out width)) return failure;

    x = s + 1;
    s = result.IndexOf(' ', x);
    if (s <= x || s + 1 >= result.Length || !Utilities.TryParseInt32(result.Substring(x, s - x), out height)) return failure;

    x = s + 1;
    s = result.IndexOf(' ', x);
    if (s <= x || s + 1 >= result.Length || !Utilities.ParseAddress(result, x, s - x, out data))
      return failure;

    x = s + 1;
    s = result.IndexOf(' ', x);
    if (s <= x || s + 1 >= result.Length || !Utilities.ParseAddress(result, x, s - x, out table))
      return failure;

    x = s + 1;
    s = result.IndexOf(' ', x);
    // The last field may run to the end of the reply, with or without a trailing space.
    if (s <= x) s = result.Length;
    if (!Utilities.TryParseInt32(result.Substring(x, s - x), out tableMax)) return failure;

    return null; // success
  }

  /// <summary>
  /// Adds the image, then attaches the mask when one is given and the image ID is nonzero. An error
  /// from adding returns 0; an error from SetMask is left in outErr while the image ID is still
  /// returned.
  /// </summary>
  public static int AddImage(NDoc doc, NImage image, bool transparent, bool noCompress, bool pixmapOnly
    , NImage? mask, bool invert, out string outErr) {
    outErr = null;
    int iResult = AddImage(doc, image, transparent, noCompress, pixmapOnly, out outErr);
    if (outErr != null)
      return 0;

    if (iResult != 0 && mask != null) {
      SetMask(doc, iResult, mask.Value, invert, out outErr);
    }
    return iResult;
  }

  public static int AddImage(NDoc doc, NImage image, bool transparent, bool noCompress, bool pixmapOnly, out string outErr) {
    outErr = null;
    return doc.AddImageObj(image, transparent, noCompress, pixmapOnly, out outErr);
  }

  /// <summary>
  /// Adds the mask as its own pixmap, then through a ReincarnatedDoc view makes it 8-bit grayscale,
  /// JPEG-compresses it at quality 75 unless already JPEG, and records its ID on the target's
  /// pixmap, found directly or through an ImageLayer. Any exception becomes outErr and 0; success
  /// returns the mask pixmap's ID.
  /// </summary>
  public static int SetMask(NDoc doc, int imageId, NImage mask, bool invert, out string outErr) {
    outErr = null;
    try {
      ABCpdf14.Objects.PixMap pm;
      int pmId = doc.AddImageObj(mask, false, true, true, out outErr);
      if (!string.IsNullOrEmpty(outErr))
        return 0;
      using (var rd = new ReincarnatedDoc()) {
        rd.Reincarnate(doc);
        pm = (ABCpdf14.Objects.PixMap)rd.ObjectSoup[pmId];
        pm.ToGrayscale();
        if (pm.BitsPerComponent != 8)
          pm.Resample(8);
        if (pm.Compression != ABCpdf14.Objects.CompressionType.Jpeg)
          pm.CompressJpeg(75);
        if (invert)
          doc.SetInfo(pm.ID, QC.koy, QC.koz);

        ABCpdf14.Objects.IndirectObject o = rd.ObjectSoup[imageId];
        ABCpdf14.Objects.PixMap imagePixMap = o is ABCpdf14.Objects.ImageLayer imageLayer ? imageLayer.PixMap : o as ABCpdf14.Objects.PixMap;
        if (imagePixMap == null)
          throw new Exception(QC.koy);
        rd.SetInfo(imagePixMap.ID, QC.kox, pm.ID);
        return pm.ID;
      }
    } catch (Exception ex) {
      outErr = ex.Message;
    }
    return 0;
  }

  /// <summary>
  /// Asks the native page method to read one value from a raw buffer at pos, passing the validator
  /// callback pointer, buffer address and length in the QC.kpd format. pos is updated from the
  /// reply; the value is returned only when the reply's object index is 0, otherwise
  /// incorrectValue.
  /// </summary>
  public static string ReadFromStream(PdfValidator validator, string incorrectValue, NIndirectObject page, int method, int flags
    , NPtr data, uint length, ref uint pos, out NPtr outV) {
    var invokeDelegate = validator?.InvokeDelegate;
    string s = string.Format(QC.kpd
      , Utilities.GetFuncPtrString(invokeDelegate)
      , Utilities.GetAddressString(data), length, pos);
    string result = page.InvokeMethod(method, 0, flags, s);

    // Keeps the delegate, and so its function pointer, alive until InvokeMethod has returned.
    GC.KeepAlive(invokeDelegate);

    string val = ParseReadResult(result, incorrectValue, ref pos, out outV, out var objIndex);
    return objIndex == 0 ? val : incorrectValue;
  }

  /// <summary>
  /// Same read over an array of object pointers, pinned for the call so its address stays fixed;
  /// the object index from the reply is handed back to the caller.
  /// </summary>
  public static string ReadFromStream(PdfValidator validator, string incorrectValue, NIndirectObject page, int method, int flags
    , NPtr[] objList, ref uint pos, out NPtr outV, out int outObjIndex) {
    var invokeDelegate = validator?.InvokeDelegate;
    string result;
    GCHandle handle = default(GCHandle);
    try {
      handle = SafeUtils.GCHandle_Alloc(objList, GCHandleType.Pinned);
      string s = string.Format(QC.kpd
        , Utilities.GetFuncPtrString(invokeDelegate)
        , Utilities.GetAddressString(SafeUtils.GCHandle_AddrOfPinnedObject(ref handle)), objList.Length, pos);
      result = page.InvokeMethod(method, 0, flags, s);
      GC.KeepAlive(invokeDelegate);
    } finally {
      if (handle.IsAllocated)
        SafeUtils.GCHandle_Free(ref handle);
    }

    return ParseReadResult(result, incorrectValue, ref pos, out outV, out outObjIndex);
  }

  /// <summary>
  /// Reply layout from offset 3: value address, object index and new stream position, separated by
  /// spaces. Returns null on success, failure for a null or malformed reply, and any reply not
  /// starting with QC.kmu as the error.
  /// </summary>
  private static string ParseReadResult(string result, string failure, ref uint pos, out NPtr value, out int objIndex) {
    value = NPtr.Zero; objIndex = 0;
    if (result == null)
      return failure;
    if (!result.StartsWith(QC.kmu, StringComparison.Ordinal))
      return result;

    int x = 3;
    int s = result.IndexOf(' ', x);
    if (s <= x || s + 1 >= result.Length || !Utilities.ParseAddress(result, x, s - x, out value))
      return failure;

    x = s + 1;
    s = result.IndexOf(' ', x);
    if (s <= x || s + 1 >= result.Length || !Utilities.TryParseInt32(result.Substring(x, s - x), out objIndex)) return failure;

    x = s + 1;
    s = result.IndexOf(' ', x);
    if (s <= x) s = result.Length;
    if (!Utilities.TryParseUInt32(result.Substring(x, s - x), out pos)) return failure;

    return null; // success
  }

  /// <summary>
  /// Gets a pixmap as 8-bit RGB through the native method, using a second format carrying R, G and
  /// B when fillColor is given. The reply holds four flags at offsets 3–6 (mask, alpha, delete
  /// data, delete table), a skipped token, width, height, data address, table address and tableMax;
  /// malformed replies give QC.koc.
  /// </summary>
  public static string GetRGB8(NIndirectObject page, NColorPipeMap pipeMap, NIndirectObject pixmap
    , int flags, int intent, Argb? fillColor
    , out int outWidth, out int outHeight, out bool outIsMask, out bool outHasAlpha
    , out NPtr outData, out NPtr outTable, out int outTableMax
    , out bool outDeleteData, out bool outDeleteTable) {
    string parameters = fillColor == null ? string.Format(CultureInfo.InvariantCulture
      , QC.koa, page.AddressString, pipeMap.AddressString, intent)
      : string.Format(CultureInfo.InvariantCulture, QC.kob
      , page.AddressString, pipeMap.AddressString, intent, fillColor.Value.R, fillColor.Value.G, fillColor.Value.B);
    string err = pixmap.InvokeMethod(ObjectMethod.GetRgb8, 0, flags, parameters);
    outWidth = 0; outHeight = 0; outIsMask = false; outHasAlpha = false;
    outData = NPtr.Zero; outTable = NPtr.Zero; outTableMax = 0;
    outDeleteData = false; outDeleteTable = false;
    if (err == null)
      return QC.koc;
    if (!err.StartsWith(QC.kmu, StringComparison.Ordinal))
      return err;
    if (err.Length < 9)
      return QC.koc;

    int x = 3;
    if (err[x] == '1') outIsMask = true;
    else if (err[x] != '0') return QC.koc;

    ++x;
    if (err[x] == '1') outHasAlpha = true;
    else if (err[x] != '0') return QC.koc;

    ++x;
    if (err[x] == '1') outDeleteData = true;
    else if (err[x] != '0') return QC.koc;

    ++x;
    if (err[x] == '1') outDeleteTable = true;
    else if (err[x] != '0') return QC.koc;

    int s = err.IndexOf(' ', ++x);
    if (s < x || s + 1 >= err.Length) return QC.koc;

    x = s + 1;
    s = err.IndexOf(' ', x);
    if (s < x || s + 1 >= err.Length || !Utilities.TryParseInt32(err.Substring(x, s - x), out outWidth)) return QC.koc;

    x = s + 1;
    s = err.IndexOf(' ', x);
    if (s < x || s + 1 >= err.Length || !Utilities.TryParseInt32(err.Substring(x, s - x), out outHeight)) return QC.koc;

    x = s + 1;
    s = err.IndexOf(' ', x);
    if (s <= x || s + 1 >= err.Length || !Utilities.ParseAddress(err, x, s - x, out outData))
      return QC.koc;

    x = s + 1;
    s = err.IndexOf(' ', x);
    if (s <= x || s + 1 >= err.Length || !Utilities.ParseAddress(err, x, s - x, out outTable))
      return QC.koc;

    x = s + 1;
    s = err.IndexOf(' ', x);
    if (s <= x) s = err.Length;
    if (!Utilities.TryParseInt32(err.Substring(x, s - x), out outTableMax)) return QC.koc;

    return null; // success
  }

  /// <summary>
  /// Writes the rectangle as two corners: x 10, y 20, w 100, h 50 gives 10, 20, 110, 70.
  /// </summary>
  public static void SetRect(NIndirectObject layer, double x, double y, double w, double h) {
    layer.set_PropString(ObjectMethod.Rect, 0, string.Format(NumberFormatInfo.InvariantInfo, QC.kpd, x, y, x + w, y + h));
  }

  /// <summary>
  /// Builds eight quad-point numbers for text markup, ordered top-left, top-right, bottom-left,
  /// bottom-right, each x then y. Without the Rect bit the corners are returned as given. With it,
  /// rotated cases swap the rectangle's extent, write the new rectangle back through the ref
  /// parameters, and may shift the quad by fractions of its size per markup type.
  /// </summary>
  public static double[] ToQuadPoints(ref double left, ref double bottom, ref double right, ref double top
    , int pageRotate
    , TextMarkupTypeT markupType, TextMarkupAdjustT adjust) {
    if ((adjust & TextMarkupAdjustT.Rect) != 0) {
      // Without the NoRotate bit the rotation is taken as 0 and the switch reaches the default
      // case.
      if ((adjust & TextMarkupAdjustT.NoRotate) == 0)
        pageRotate = 0;
      // C# keeps the sign of %, so 450 gives 90 and -90 stays -90; the case labels cover both
      // signs.
      switch (pageRotate % 360) {
        case 90:
        case -270:
          {
            // Left 0, bottom 0, right 100, top 20 (cx 100, cy 20) becomes right 20, top 0, bottom
            // -100: a box 20 wide and 100 tall.
            double cy = top - bottom, cx = right - left;
            right = left + cy;
            top = bottom;
            bottom -= cx;

            double rm_down, rm_up;
            if ((adjust & TextMarkupAdjustT.Adobe) != 0) {
              switch (markupType) {
                case TextMarkupTypeT.Highlight:
                  // With the markup adjustment flag, a highlight with cx 100 shifts x by 23.57 and
                  // lowers y by 29.82.
                  rm_down = cx * 2357d / 10000d;
                  rm_up = cx * 2982d / 10000d;
                  break;
                case TextMarkupTypeT.Underline:
                case TextMarkupTypeT.StrikeOut:
                  rm_down = cx * 2357d / 10000d;
                  rm_up = cx * 3607d / 10000d;
                  break;
                case TextMarkupTypeT.Squiggly:
                  rm_down = cx * 2357d / 10000d;
                  rm_up = cx * 2482d / 10000d + 1d;
                  break;
                default:
                  rm_down = 0;
                  rm_up = 0;
                  break;
              }
            } else {
              rm_down = 0;
              rm_up = 0;
            }

            return new double[] {
              left + rm_down, top - rm_up,
              right + rm_down, top - rm_up,
              left + rm_down, bottom - rm_up,
              right + rm_down, bottom - rm_up
            };
          }
        case 270:
        case -90:
          {
            // Left 0, bottom 0, right 100, top 20 becomes left 100, right 120, bottom -80, top 20.
            double cy = top - bottom, cx = right - left;
            left = right;
            right = right + cy;
            bottom = top - cx;

            double rm_up, rm_down;
            if ((adjust & TextMarkupAdjustT.Adobe) != 0) {
              switch (markupType) {
                case TextMarkupTypeT.Highlight:
                  rm_up = cx * 2982d / 10000d;
                  rm_down = cx * 2357d / 10000d;
                  break;
                case TextMarkupTypeT.Underline:
                case TextMarkupTypeT.StrikeOut:
                  rm_up = cx * 3607d / 10000d;
                  rm_down = cx * 2357d / 10000d;
                  break;
                case TextMarkupTypeT.Squiggly:
                  rm_up = cx * 2357d / 10000d + 1d;
                  rm_down = cx * 2482d / 10000d;
                  break;
                default:
                  rm_up = 0;
                  rm_down = 0;
                  break;
              }
            } else {
              rm_up = 0;
              rm_down = 0;
            }

            return new double[] {
              left + rm_up, top + rm_down,
              right + rm_up, top + rm_down,
              left + rm_up, bottom + rm_down,
              right + rm_up, bottom + rm_down
            };
          }
        case 180:
        case -180:
          {
            // Left 0, bottom 0, right 100, top 20 becomes left 100, right 200, top 0, bottom -20.
            double cx = right - left, cy = top - bottom;
            left = right;
            right = right + cx;
            top = bottom;
            bottom -= cy;

            double rm_down, rm_up;
            if ((adjust & TextMarkupAdjustT.Adobe) != 0) {
              switch (markupType) {
                case TextMarkupTypeT.Highlight:
                  // A highlight with cy 20 shifts x by 10.678 and lowers y by 1.25.
                  rm_down = cy * 5339d / 10000d;
                  rm_up = cy / 16d;
                  break;
                case TextMarkupTypeT.Underline:
                case TextMarkupTypeT.StrikeOut:
                  rm_down = cy * 5964d / 10000d;
                  rm_up = cy / 8d;
                  break;
                case TextMarkupTypeT.Squiggly:
                  rm_down = cy * 4839d / 10000d + 1;
                  rm_up = 1;
                  break;
                default:
                  rm_down = 0;
                  rm_up = 0;
                  break;
              }
            } else {
              rm_down = 0;
              rm_up = 0;
            }

            return new double[] {
              left + rm_down, top - rm_up,
              right + rm_down, top - rm_up,
              left + rm_down, bottom - rm_up,
              right + rm_down, bottom - rm_up
            };
          }
        default:
          // Unrotated squiggly markup with the adjustment flag moves left by one eightieth of its
          // height: a height of 40 shifts x by 0.5.
          if ((adjust & TextMarkupAdjustT.Adobe) != 0 && markupType == TextMarkupTypeT.Squiggly) {
            double rm = (top - bottom) / 80d;
            return new double[] { left - rm, top, right - rm, top, left - rm, bottom, right - rm, bottom };
          }
          break;
      }
    }
    return new double[] { left, top, right, top, left, bottom, right, bottom };
  }
}
}
