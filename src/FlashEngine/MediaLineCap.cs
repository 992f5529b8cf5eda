namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// How stroked lines end; the values are the PDF line cap styles.
    /// </summary>
    internal enum MediaLineCap
    {
        Flat = 0,
        Round = 1,
        Square = 2,
    }
}
