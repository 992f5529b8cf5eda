/*
 * Records one text object from the page XML: its stream ID, its start and end offsets, whether its
 * end was implicit, and its text operators.
 */
using System.Collections.Generic;

using am = WebAlvetor.ABCpdf14.Operations.azmi;

#nullable enable

namespace WebAlvetor.ABCpdf14.Operations
{
    sealed class TextObject
    {
        public string? StreamID;
        public string? StreamOffsetStart;
        public string? StreamOffsetEnd;
        public bool EndTextImplicit;
        public List<DrawTextOperator> TextOperators = new List<DrawTextOperator>();
    }
}
