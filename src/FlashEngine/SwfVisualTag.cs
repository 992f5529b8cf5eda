/*
 * Base for drawable definition tags: subclasses supply bounds and hit tests for a given ratio, and
 * the protected helpers do the shared rectangle math for them.
 */
namespace WebAlvetor.FlashEngine;

using WebAlvetor.FlashEngine.Execution;


abstract class SwfVisualTag : SwfDefinitionTag
{
    public abstract RefRectD GetBounds(SwfContext context, ushort ratio, MatrixD matrix);

    public abstract bool HitTest(SwfContext context, ushort ratio, double x, double y);
    public abstract bool HitTest(SwfContext context, ushort ratio, RefRectD rect);

    protected SwfVisualTag() { }


    protected RefRectD GetBounds(RectI bounds, MatrixD matrix)
    {
        // With no matrix the integer bounds come back untransformed; a matrix that is not
        // invertible gives null rather than a box.
        if (matrix == null)
            return new RefRectD(bounds);
        if (!matrix.IsVeryInvertible) // returning a degenerate box is maybe misleading
            return null;
        var result = new RefRectD();
        matrix.GetRectBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height,
                             out result.X, out result.Y, out result.Width, out result.Height);
        return result;
    }
    
    protected bool HitTest(RectI bounds, double x, double y)
    {
        // Half-open test: with Left 0 and Right 10, x 0 hits and x 10 misses.
        return x >= bounds.Left && x < bounds.Right &&
               y >= bounds.Top && y < bounds.Bottom;
    }

    protected bool HitTest(RectI bounds, RefRectD rect)
    {
        var left = rect.X;
        var right = rect.X + rect.Width;
        // A negative width or height is normalized first, so X 5 with width -5 covers 0 to 5.
        if (left > right) { var swap = left; left = right; right = swap; }
        
        var top = rect.Y;
        var bottom = rect.Y + rect.Height;
        if (top > bottom) { var swap = top; top = bottom; bottom = swap; }
        
        // Strict comparisons mean that rectangles which only touch at an edge do not count as
        // overlapping.
        return left < bounds.Right && right > bounds.Left &&
               top < bounds.Bottom && bottom > bounds.Top;
    }
}
