/*
 * Defines an abstract base with a nested value type holding one column-break counter.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf13.Internal.Office
{
    internal abstract class WordParagraphBase
    {
        /// <summary>
        /// Auto layout lets the runtime order fields, so this struct cannot be marshalled.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        public struct PageContext
        {
            public int ColumnBreakCount;
        }
    }
}
