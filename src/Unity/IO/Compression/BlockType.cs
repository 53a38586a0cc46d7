/*
 * Internal enum with explicit values 0, 1 and 2, so casting those integers gives Uncompressed,
 * Static and Dynamic.
 */
namespace Unity.IO.Compression
{
    enum BlockType
    {
        Uncompressed = 0, 
        Static = 1, 
        Dynamic = 2
    }
}
