namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// A colour to fill or stroke with: a grey, an RGB colour, a pattern or an image.
    /// </summary>
    internal abstract class PdfColor
    {
        /// <summary>
        /// True for the same colour. Kinds that do not override this compare by reference.
        /// </summary>
        public virtual bool Equals(PdfColor color)
        {
            return color == this;
        }
    }
}
