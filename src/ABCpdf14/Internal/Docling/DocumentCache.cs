/*
 * Lazily looks up Python classes by attribute name in a few named modules and keeps each one as an
 * owned reference for the life of the cache, so wrappers such as GraphCell can ask for a label
 * class without importing again. Each public class property goes through Import or ImportRun.
 * Those load a module once into a shared field, fetch the attribute from the module's dictionary
 * and store it in the property's own field. The BorrowedReference values handed out stay valid
 * only until Dispose. Dispose releases the placeholder page, every cached class, both cached
 * modules and finally the PythonCache.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.ABCpdf14.Python;
using WebAlvetor.PythonNet.Runtime;
using static WebAlvetor.PythonNet.Runtime.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// Owns every reference it caches; callers get BorrowedReference values, which carry no
	/// ownership and must not be kept past Dispose.
	/// </summary>
	internal sealed class DocumentCache: IDisposable
	{
		/// <summary>
		/// Created together with the cache and released last in Dispose, after all Python class and
		/// module references are gone.
		/// </summary>
		public readonly PythonCache PythonCache = new PythonCache();
		
		#region PlaceHolder singleton CachingRefs
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]PageItem? p_PageItem;
		/// <summary>
		/// Created on first access around BorrowedReference.Null, so it wraps no Python object, and
		/// then returned on every later access; Dispose clears the field, so an access after
		/// Dispose builds a fresh one.
		/// </summary>
		public PageItem PlaceHolder_PageItem =>
			p_PageItem ?? (p_PageItem = new PageItem(this, BorrowedReference.Null));
		#endregion
		// every time a new CachingRef is added to the class, the same needs to happen to Dispose below.
		// while it is possible to use reflection to do it generically,
		// because it just runs once for a given run of the process, it isn't any more work
		// than whatever work would need to happen to the reflection solution to use it anyway,
		// and if there is a bug in the class definition, this will be very helpful with identifying it.
		#region Dispose
		public void Dispose()
		{
			// The placeholder exists only if PlaceHolder_PageItem was read at least once, hence
			// the null check.
			if (p_PageItem != null)
			{
				p_PageItem.Dispose();
				p_PageItem = null;
			}
			// Class references are released before the module references further down; fields
			// whose property was never read are still passed to Dispose while null.
			_DoclingDocumentClass.Dispose();
			_PageItemClass.Dispose();
			_FormItemClass.Dispose();
			_KeyValueItemClass.Dispose();
			_GraphDataClass.Dispose();
			_GraphLinkClass.Dispose();
			_GraphCellClass.Dispose();
			_TableItemClass.Dispose();
			_PictureItemClass.Dispose();
			_TextItemClass.Dispose();
			_FloatingItemClass.Dispose();
			_FormattingClass.Dispose();
			_GroupItemClass.Dispose();
			_ProvenanceItemClass.Dispose();
			_ImageRefClass.Dispose();
			_RefItemClass.Dispose();
			_DocumentOriginClass.Dispose();
			_PictureTabularChartDataClass.Dispose();
			_TableDataClass.Dispose();
			_TableCellClass.Dispose();
			_PictureScatterChartDataClass.Dispose();
			_PicturePieChartDataClass.Dispose();
			_PictureStackedBarChartDataClass.Dispose();
			_PictureBarChartDataClass.Dispose();
			_PictureLineChartDataClass.Dispose();
			_ChartPointClass.Dispose();
			_ChartSliceClass.Dispose();
			_ChartStackedBarClass.Dispose();
			_ChartBarClass.Dispose();
			_ChartLineClass.Dispose();
			_MiscAnnotationClass.Dispose();
			_PictureMoleculeDataClass.Dispose();
			_DescriptionAnnotationClass.Dispose();
			_PictureClassificationDataClass.Dispose();
			_PictureClassificationClassClass.Dispose();
			_BoundingBoxClass.Dispose();
			_SizeClass.Dispose();
			_CoordOriginClass.Dispose();
			_CodeLanguageLabelClass.Dispose();
			_GraphLinkLabelClass.Dispose();
			_GraphCellLabelClass.Dispose();
			_GroupLabelClass.Dispose();
			_DocItemLabelClass.Dispose();
			_AnyUrlClass.Dispose();
			_PathClass.Dispose();
			// Modules go after the classes taken from them; PathClass's module is not among them
			// because its Import overload releases the module right after the lookup.
			_doclingModule.Dispose();
			_anyUrlModule.Dispose();
			// PythonCache goes last, once every Python reference above has been released.
			PythonCache?.Dispose();
		}
		#endregion
		/// <summary>
		/// Borrows without any check, so a null reference comes back as a null BorrowedReference.
		/// </summary>
		static BorrowedReference IfNull(in NewReference reference) => reference.BorrowNullable();
		/// <summary>
		/// Borrows or throws when the reference is null; it is used right after C API calls whose
		/// null result signals a Python error.
		/// </summary>
		static BorrowedReference IfNullOrThrow(in NewReference reference) => reference.BorrowOrThrow();
		/// <summary>
		/// Returns the attribute cached in dictRef, filling it on the first call. The module is
		/// imported only if its field is still null; the attribute is then looked up in the module
		/// dictionary and the new reference is stored in dictRef, which owns it from then on.
		/// Example: the first read of SizeClass imports into _doclingModule and fills _SizeClass; a
		/// later first read of BoundingBoxClass skips the import and only does the lookup; a second
		/// read of SizeClass does neither.
		/// </summary>
		static BorrowedReference Import(ref NewReference module, string name, ref NewReference dictRef, string attr)
		{
			if (dictRef.IsNull())
			{
				BorrowedReference borrowedModule;
				if (module.IsNull())
				{
					// The import stays in tempModule until the module check passes, so the module
					// field is only ever set to an actual module object.
					var tempModule = PyImport_ImportModule(name);
					borrowedModule = IfNullOrThrow(tempModule);
					// PyModule_GetDict below needs a real module object, so anything else is
					// rejected here.
					if (!PyModule.IsModule(borrowedModule))
						throw new InvalidCastException(am.bkh(-420937379));
					module = tempModule;
				}
				else
				{
					// Module already imported by an earlier call for another attribute: reuse it
					// with no second import.
					borrowedModule = IfNull(module);
				}
				// PyModule_GetDict returns a borrowed reference to the module namespace, valid
				// while the module lives, so it is not released here.
				var dict = PyModule_GetDict(borrowedModule);
				// The key string is a new reference released by using at the end of the block;
				// IfNullOrThrow turns a failed string creation into an exception before the
				// lookup.
				using var pAttr = PyString_FromString(attr);
				// PyObject_GetItem returns a new reference, stored straight into the caller's
				// field, which takes ownership.
				dictRef = PyObject_GetItem(dict, IfNullOrThrow(pAttr));
				// A missing attribute raises KeyError in Python and leaves dictRef null, so the
				// exception propagates here and the next access retries the whole lookup.
				if (dictRef.IsNull())
					throw PythonException.ThrowLastAsClrException();
			}
			// The borrowed result is valid only while the field still holds its reference, that is
			// until Dispose.
			return IfNull(dictRef);
		}
		/// <summary>
		/// Overload that does not cache the module: the import goes into a local reference, so only
		/// the attribute survives in dictRef.
		/// </summary>
		static BorrowedReference Import(string module, ref NewReference dictRef, string attr)
		{
			var tempMod = new NewReference();
			try
			{
				// Once dictRef is filled, the inner call returns at once and tempMod stays null,
				// so later reads import nothing.
				return Import(ref tempMod, module, ref dictRef, attr);
			}
			finally
			{
				// Releases whatever module the inner call stored, whether the attribute lookup
				// succeeded or threw; dictRef keeps its own reference to the attribute.
				tempMod.Dispose();
			}
		}
		/// <summary>
		/// Shares the cached module in _anyUrlModule, so all attributes from that module cost one
		/// import in total.
		/// </summary>
		BorrowedReference Import(ref NewReference dictRef, string attr) => Import(ref _anyUrlModule, am.bkh(-420937407), ref dictRef, attr);
		/// <summary>
		/// Same as Import, but against the module cached in _doclingModule.
		/// </summary>
		BorrowedReference ImportRun(ref NewReference dictRef, string attr) => Import(ref _doclingModule, am.bkh(-420937047), ref dictRef, attr);
		/// <summary>
		/// This is the only property on the non-caching overload, so its first read imports its own
		/// module, and that module is released right away.
		/// </summary>
		public BorrowedReference PathClass => Import(am.bkh(-420937085), ref _PathClass, am.bkh(-420794723));
		/// <summary>
		/// Uses the _anyUrlModule overload documented above.
		/// </summary>
		public BorrowedReference AnyUrlClass => Import(ref _AnyUrlClass, am.bkh(-420936963));
		/// <summary>
		/// This property and every one below use ImportRun. The first of them to be read imports
		/// into _doclingModule, and each of the others only does a dictionary lookup on its own
		/// first read.
		/// </summary>
		public BorrowedReference DocItemLabelClass => ImportRun(ref _DocItemLabelClass, am.bkh(-420936978));
		public BorrowedReference GroupLabelClass => ImportRun(ref _GroupLabelClass, am.bkh(-420936995));
		public BorrowedReference GraphCellLabelClass => ImportRun(ref _GraphCellLabelClass, am.bkh(-420937022));
		public BorrowedReference GraphLinkLabelClass => ImportRun(ref _GraphLinkLabelClass, am.bkh(-420937161));
		public BorrowedReference CodeLanguageLabelClass => ImportRun(ref _CodeLanguageLabelClass, am.bkh(-420937192));
		public BorrowedReference CoordOriginClass => ImportRun(ref _CoordOriginClass, am.bkh(-420937216));
		public BorrowedReference SizeClass => ImportRun(ref _SizeClass, am.bkh(-420745463));
		public BorrowedReference BoundingBoxClass => ImportRun(ref _BoundingBoxClass, am.bkh(-420782673));
		public BorrowedReference PictureClassificationClassClass => ImportRun(ref _PictureClassificationClassClass, am.bkh(-420937098));
		public BorrowedReference PictureClassificationDataClass => ImportRun(ref _PictureClassificationDataClass, am.bkh(-420937129));
		public BorrowedReference DescriptionAnnotationClass => ImportRun(ref _DescriptionAnnotationClass, am.bkh(-420936777));
		public BorrowedReference PictureMoleculeDataClass => ImportRun(ref _PictureMoleculeDataClass, am.bkh(-420936813));
		public BorrowedReference MiscAnnotationClass => ImportRun(ref _MiscAnnotationClass, am.bkh(-420936711));
		public BorrowedReference ChartLineClass => ImportRun(ref _ChartLineClass, am.bkh(-420936734));
		public BorrowedReference ChartBarClass => ImportRun(ref _ChartBarClass, am.bkh(-420936750));
		public BorrowedReference ChartStackedBarClass => ImportRun(ref _ChartStackedBarClass, am.bkh(-420936755));
		public BorrowedReference ChartSliceClass => ImportRun(ref _ChartSliceClass, am.bkh(-420936905));
		public BorrowedReference ChartPointClass => ImportRun(ref _ChartPointClass, am.bkh(-420936924));
		public BorrowedReference PictureLineChartDataClass => ImportRun(ref _PictureLineChartDataClass, am.bkh(-420936939));
		public BorrowedReference PictureBarChartDataClass => ImportRun(ref _PictureBarChartDataClass, am.bkh(-420936848));
		public BorrowedReference PictureStackedBarChartDataClass => ImportRun(ref _PictureStackedBarChartDataClass, am.bkh(-420936866));
		public BorrowedReference PicturePieChartDataClass => ImportRun(ref _PicturePieChartDataClass, am.bkh(-420936513));
		public BorrowedReference PictureScatterChartDataClass => ImportRun(ref _PictureScatterChartDataClass, am.bkh(-420936539));
		public BorrowedReference TableCellClass => ImportRun(ref _TableCellClass, am.bkh(-420936569));
		public BorrowedReference TableDataClass => ImportRun(ref _TableDataClass, am.bkh(-420936457));
		public BorrowedReference PictureTabularChartDataClass => ImportRun(ref _PictureTabularChartDataClass, am.bkh(-420936473));
		public BorrowedReference DocumentOriginClass => ImportRun(ref _DocumentOriginClass, am.bkh(-420936511));
		public BorrowedReference RefItemClass => ImportRun(ref _RefItemClass, am.bkh(-420936662));
		public BorrowedReference ImageRefClass => ImportRun(ref _ImageRefClass, am.bkh(-420936668));
		public BorrowedReference ProvenanceItemClass => ImportRun(ref _ProvenanceItemClass, am.bkh(-420936681));
		public BorrowedReference GroupItemClass => ImportRun(ref _GroupItemClass, am.bkh(-420936584));
		public BorrowedReference FormattingClass => ImportRun(ref _FormattingClass, am.bkh(-420936600));
		public BorrowedReference FloatingItemClass => ImportRun(ref _FloatingItemClass, am.bkh(-420936615));
		public BorrowedReference TextItemClass => ImportRun(ref _TextItemClass, am.bkh(-420936628));
		public BorrowedReference PictureItemClass => ImportRun(ref _PictureItemClass, am.bkh(-420936257));
		public BorrowedReference TableItemClass => ImportRun(ref _TableItemClass, am.bkh(-420936275));
		public BorrowedReference GraphCellClass => ImportRun(ref _GraphCellClass, am.bkh(-420936291));
		public BorrowedReference GraphLinkClass => ImportRun(ref _GraphLinkClass, am.bkh(-420936307));
		public BorrowedReference GraphDataClass => ImportRun(ref _GraphDataClass, am.bkh(-420936195));
		public BorrowedReference KeyValueItemClass => ImportRun(ref _KeyValueItemClass, am.bkh(-420936211));
		public BorrowedReference FormItemClass => ImportRun(ref _FormItemClass, am.bkh(-420936240));
		public BorrowedReference PageItemClass => ImportRun(ref _PageItemClass, am.bkh(-420936253));
		public BorrowedReference DoclingDocumentClass => ImportRun(ref _DoclingDocumentClass, am.bkh(-420936398));
		#region Singleton CachingRefs
		/// <summary>
		/// Each field owns the reference PyObject_GetItem returned for the property of the same
		/// name; it stays null until that property is first read and is released only in Dispose.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PathClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _AnyUrlClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _DocItemLabelClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _GroupLabelClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _GraphCellLabelClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _GraphLinkLabelClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _CodeLanguageLabelClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _CoordOriginClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _SizeClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _BoundingBoxClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PictureClassificationClassClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PictureClassificationDataClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _DescriptionAnnotationClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PictureMoleculeDataClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _MiscAnnotationClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _ChartLineClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _ChartBarClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _ChartStackedBarClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _ChartSliceClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _ChartPointClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PictureLineChartDataClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PictureBarChartDataClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PictureStackedBarChartDataClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PicturePieChartDataClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PictureScatterChartDataClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _TableCellClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _TableDataClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PictureTabularChartDataClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _DocumentOriginClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _RefItemClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _ImageRefClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _ProvenanceItemClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _GroupItemClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _FormattingClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _FloatingItemClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _TextItemClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PictureItemClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _TableItemClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _GraphCellClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _GraphLinkClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _GraphDataClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _KeyValueItemClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _FormItemClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _PageItemClass;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _DoclingDocumentClass;
		/// <summary>
		/// Module references shared by Import and ImportRun, so all properties on one overload cost
		/// a single import between them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _anyUrlModule;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]NewReference _doclingModule;
		#endregion
	}
}
