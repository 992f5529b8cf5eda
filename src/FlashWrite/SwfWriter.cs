namespace WebAlvetor.FlashWrite;

/// <summary>
/// Writes the tags of a movie being built; a control tag writes itself to it and reports how
/// many bytes it wrote. (The code names only the type; no member of it is called yet.)
/// </summary>
sealed class SwfWriter
{
}
