/*
 * Tells whether a page holds content that needs de-inlining. PageNeedsDeInline checks the page's
 * own content stream first, then gathers every form XObject reachable through its resources, and
 * scans each form's decompressed data with DataNeedsDeInline. The skip set of object IDs is shared
 * across these steps.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations;

internal sealed class PageContentUtilities
{
   public PageContentUtilities()
	{
	}

   /// <summary>
   /// Sets one document info entry, on object ID zero, to true.
   /// </summary>
   internal static void DoPreflight(Doc doc)
   {
      doc.SetInfo(0, Am.Method(5523336), true);
   }

   internal static bool PageNeedsDeInline(Page page, bool includeAnnotations, HashSet<int> skip) 
   {
      if (DataNeedsDeInline(page.GetContentData())) return true;

      // Recurs through all forms on page.
      List<FormXObject> forms = new List<FormXObject>();
      List<FormXObject> allForms = new List<FormXObject>();
      IndirectObject obj;
      // Each resolved object ID is added to the caller's skip set, so later passes ignore it and
      // forms that reference each other cannot cause endless looping.
      foreach(Atom xobject_name in page.GetResourcesByType(Am.Method(3114697), includeAnnotations, true, true, true, skip))
      {
         obj = page.ResolveObj(xobject_name);
         if(obj != null) skip.Add(obj.ID);
         FormXObject form = obj as FormXObject;
         if(form != null)
         {
            forms.Add(form);
            allForms.Add(form);
         }
      }
      List<FormXObject> toDo = new List<FormXObject>(forms);
      HashSet<Atom> nameList;
      while (toDo.Count > 0)
      {
         FormXObject form = toDo[toDo.Count - 1];
         toDo.RemoveAt(toDo.Count - 1);
         nameList = new HashSet<Atom>();
         form.GetResourceMap(Am.Method(3114697), true, true, skip, nameList);
         foreach(Atom xobject_name in nameList)
         {
            obj = page.ResolveObj(xobject_name);
            if(obj == null || skip.Contains(obj.ID)) continue;
            skip.Add(obj.ID);
            FormXObject form_ref = obj as FormXObject;
            if(form_ref != null)
            {
               allForms.Add(form_ref);
               toDo.Add(form_ref);
            }
         }
      }

      foreach(FormXObject form in allForms)
      {
         byte[] data = null;
         // The first call, with a null buffer, returns the size. Zero size or any exception leaves
         // data null, which DataNeedsDeInline treats as false.
         try { int ret = form.CopyDecompressedData(null, 0, Int32.MaxValue); if(ret > 0) { data = new byte[ret]; form.CopyDecompressedData(data, 0, Int32.MaxValue); } }
         catch { data = null; }
         if(DataNeedsDeInline(data)) return true;
      }

      return false;
   }

   internal static bool DataNeedsDeInline(byte[] data)
   {
      if (data == null) return false;

      // Find 'BI\s[0-9]'
      for (int start_idx = 0; start_idx >= 0; start_idx++)
      {
         start_idx = Utilities.IndexOf(data, Am.Method(5523238), start_idx, data.Length - start_idx);
         // A 16-byte window is needed, so a match in the last 15 bytes is ignored and ends the
         // scan.
         if (start_idx < 0 || data.Length - start_idx < 16) break;
         string content = System.Text.Encoding.ASCII.GetString(data, start_idx, 16);
         // [Operator] so second char a space or tab.
         if (content.StartsWith(Am.Method(5523207))) content = content.Substring(6);
         else content = content.Substring(2);
         // If next after whitespace is number then don't inline.
         if (Char.IsWhiteSpace(content[0]))
         {
            content = content.Trim();
            // True when whitespace follows the operator and the window then holds only whitespace
            // or begins with a digit.
            if (content.Length == 0 || Char.IsNumber(content[0])) return true;
         }
      }

      return false;
   }
}
