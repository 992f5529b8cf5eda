/*
 * Wraps a Python annotation object attached to a document item and reads its attributes on demand
 * through the cached reference inherited from CachingDependentRef. Each property calls GetAttr
 * with a fallback of null for strings or NaN for doubles. The properties prefixed with an
 * annotation type name read attributes that belong to that kind of annotation. Dispose releases
 * the two dependent lists before the base reference.
 */
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
    /// <summary>
    /// Common parent class for DocItem annotations.
    /// </summary>
    internal class BaseAnnotation : CachingDependentRef
    {
        /// <summary>
        /// Constants named after the same annotation types as the prefixed properties below.
        /// </summary>
        public const string PictureClassificationData_Kind = "classification";
        public const string DescriptionAnnotation_Kind = "description";
        public const string PictureMoleculeData_Kind = "molecule_data";
        public const string MiscAnnotation_Kind = "misc";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CachingDependentRef.RefAccessor _refAccessor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DependentRefList<PictureClassificationClass> _predictedClasses;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DependentTupleList<double, double> _valuePairs;

        /// <summary>
        /// Takes ownership of a new reference; the overload below takes a borrowed one, and both
        /// pass the cache to the base class.
        /// </summary>
        public BaseAnnotation(DocumentCache cache, in NewReference reference) : base(cache, in reference)
        {
        }
        public BaseAnnotation(DocumentCache cache, BorrowedReference reference) : base(cache, reference)
        {
        }

        /// <summary>
        /// kind.
        /// </summary>
        public string Kind => GetAttr<string>("kind", null);

        /// <summary>
        /// AsChartData.
        /// </summary>
        public virtual PictureChartData AsChartData => null;

        /// <summary>
        /// provenance.
        /// </summary>
        public string Provenance => GetAttr<string>("provenance", null);

        /// <summary>
        /// text.
        /// </summary>
        public string DescriptionAnnotation_Text => GetAttr<string>("text", null);

        /// <summary>
        /// class_name.
        /// </summary>
        public string PictureMoleculeData_ClassName => GetAttr<string>("class_name", null);

        /// <summary>
        /// confidence.
        /// </summary>
        public double PictureMoleculeData_Confidence => GetAttr<double>("confidence", double.NaN);

        /// <summary>
        /// smi.
        /// </summary>
        public string PictureMoleculeData_Smi => GetAttr<string>("smi", null);

        /// <summary>
        /// The dependent lists are released before base.Dispose, so they are disposed while the
        /// base reference is still held.
        /// </summary>
        public override void Dispose()
        {
            // The lists are disposed only when the accessor reports nonzero ref flags, and the
            // null-conditional calls skip any list that was never created; base.Dispose runs in
            // every case.
            if (_refAccessor.HasRefFlags != 0)
            {
                _predictedClasses?.Dispose();
                _valuePairs?.Dispose();
            }
            base.Dispose();
        }
    }
}
