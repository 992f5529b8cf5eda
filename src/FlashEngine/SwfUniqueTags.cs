/*
 * Holds one JPEG tables tag reference, null until assigned.
 */
namespace WebAlvetor.FlashEngine;


sealed class SwfUniqueTags
{
    public SwfJpegTablesTag JpegTablesTag;
    
    public SwfUniqueTags()
    {
    }
}
