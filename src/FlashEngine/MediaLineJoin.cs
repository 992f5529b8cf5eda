namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// How stroked line segments join; the values are the PDF line join styles.
    /// </summary>
    internal enum MediaLineJoin
    {
        Miter = 0,
        Round = 1,
        Bevel = 2,
    }
}
