namespace WebAlvetor.FlashWrite;

/// <summary>
/// Mutates movie by adding or removing objects or editing object properties.
/// </summary>
abstract class ControlTag
{
    public abstract uint WriteTo(SwfWriter writer, DisplayInfo info);


    protected ControlTag() { }


    /// <summary>
    /// Returns false for tags that hold no display depth; overrides set outDepth and return true.
    /// </summary>
    public virtual bool OccupiesDepth(ref ushort outDepth)
    {
        return false;
    }
}
