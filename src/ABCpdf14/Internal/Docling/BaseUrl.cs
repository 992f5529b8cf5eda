/*
 * Wraps a Python URL object and presents it as the first alternative of a two-way union with
 * PythonPath, so code that consumes the union can branch on TypeNum.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
    internal sealed class BaseUrl : CachingDependentRef, IRefUnion<BaseUrl, PythonPath>
    {
        public BaseUrl(DocumentCache cache, in NewReference reference) : base(cache, in reference)
        {
        }
        public BaseUrl(DocumentCache cache, BorrowedReference reference) : base(cache, reference)
        {
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DocumentCache IRefUnion<BaseUrl, PythonPath>.Cache => _cache;
        /// <summary>
        /// As a union member this type always reports type 1, returns itself as the first
        /// alternative and null as the second.
        /// </summary>
        int IRefUnion<BaseUrl, PythonPath>.TypeNum => 1;
        BaseUrl IRefUnion<BaseUrl, PythonPath>.AsType1 => this;
        PythonPath IRefUnion<BaseUrl, PythonPath>.AsType2 => null;

        /// <summary>
        /// Gets the text form by calling the Python object's __unicode__ method.
        /// </summary>
        public string UnicodeString => InvokeMethod<string>("__unicode__", true);
    }
}
