namespace WebAlvetor.FlashWrite;

/// <summary>
/// The display-list state a control tag is written against. (The code names only the type; no
/// member of it is called yet.)
/// </summary>
sealed class DisplayInfo
{
}
