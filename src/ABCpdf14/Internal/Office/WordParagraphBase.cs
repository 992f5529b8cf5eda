/*
 * Abstract base for Word paragraphs, holding a per-page column break counter.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.FlashEngine;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace WebAlvetor.ABCpdf14.Internal.Office
{
	internal abstract class WordParagraphBase
	{
		protected WordParagraphBase()
		{
		}

		/// <summary>
		/// Auto layout lets the runtime order the fields.
		/// </summary>
		[StructLayout( LayoutKind.Auto )]
		public struct PageContext
		{
			public int ColumnBreakCount;
		}
	}
}
