namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// A resource of a content stream: the object and the name it is filed under in the
    /// resource dictionary.
    /// </summary>
    internal struct Resource<T>
    {
        public PdfName Name;
        public T Value;
    }
}
