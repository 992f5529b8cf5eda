/*
 * Keeps one lazily filled record per LanguageType value, built in the static constructor, holding
 * up to four character maps fetched from ObjectUtils.GetEncoding. Beside each map it stores the
 * first run of codes that map to themselves, which GetIdentity returns after forcing the map to
 * load.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
using System.Diagnostics.CodeAnalysis;

using NPtrTag = System.Int32;
using NPtr = System.IntPtr;

namespace WebAlvetor.ABCpdf14.Internal {
  partial class ObjectUtils {
    public sealed class LanguageInfo {
      /// <summary>
      /// Indexed by the enum's integer value, so GetLanguageInfo works only while LanguageType
      /// values run 0, 1, 2 and so on without gaps.
      /// </summary>
      private static readonly List<LanguageInfo> all;
      private LanguageType languageType;

      static LanguageInfo() {
        all = new List<LanguageInfo>();
        foreach (object value in Enum.GetValues(typeof(LanguageType)))
        {
          LanguageInfo li = new LanguageInfo();
          li.languageType = (LanguageType)value;
          all.Add(li);
        }
      }

      /// <summary>
      /// Slot index is vertical * 2 + toUnicode: horizontal to-CID 0, horizontal to-Unicode 1,
      /// vertical to-CID 2, vertical to-Unicode 3.
      /// </summary>
      private IDictionary<char, char>[] encodings = new IDictionary<char, char>[4];
      private Range[] identities = new Range[4];

      public LanguageInfo() {
      }

      public static LanguageInfo GetLanguageInfo(LanguageType language) {
        return all[(int)language];
      }

      public struct Range {
        public int Start;
        public int End;
      }

      public IDictionary<char, char> GetEncoding(bool vertical, bool toUnicode) {
        int i = (vertical ? 1 : 0) * 2 + (toUnicode ? 1 : 0);
        if (encodings[i] == null) {
          encodings[i] = ObjectUtils.GetEncoding(languageType.ToString(), vertical, toUnicode);

          // When no code maps to itself, the Range slot keeps its default of Start 0 and End 0.
          int j; bool readingSeries = false;
          // Finds the first run of codes that map to themselves. Scanning one past the last char
          // code makes sure a run reaching the last code is closed. Only that first run is kept.
          for (j = 0; j <= char.MaxValue + 1; ++j) {
            if ((j <= char.MaxValue && encodings[i].TryGetValue((char)j, out char c) && j == c)) {
              if (!readingSeries) {
                identities[i].Start = j; identities[i].End = j;
                readingSeries = true;
              }
            } else if (readingSeries) {
              identities[i].End = j - 1;
              break;
            }
          }
        }

        return encodings[i];
      }

      public Range GetIdentity(bool vertical, bool toUnicode) {
        int index = (vertical ? 1 : 0) * 2 + (toUnicode ? 1 : 0);
        if (encodings[index] == null)
          GetEncoding(vertical, toUnicode);
        return identities[index];
      }
    }
  }
}
