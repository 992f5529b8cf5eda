namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// An item of a content stream (an operand or an operator) that writes itself as content-stream
    /// text through ToString.
    /// </summary>
    internal abstract class PdfContent
    {
        public abstract override string ToString();
    }
}
