namespace WebAlvetor.FlashEngine;

using System.IO;
using System.IO.Compression;

sealed class ZlibData
{
    byte[] compressedData;
    byte[] decompressedData;

    public ZlibData(byte[] compressedData)
    {
        this.compressedData = compressedData;
    }
    
    public byte[] CompressedData { get { return compressedData; } set { compressedData = value; } }
    
    public byte[] DecompressedData { get { return decompressedData; } set { decompressedData = value; } }


    public byte[] Decompress(ref int length)
    {
        // The first two bytes are the big-endian zlib CMF/FLG header, which must be a multiple of
        // 31.
        ushort cmf_flg = BitStream.ToBigEndianUInt16(compressedData, 0);
        
        if (0 != cmf_flg % 31)
            throw new InvalidDataException("Invalid Deflate block header.");

        //-- only DEFLATE without a preset dictionary is accepted
        if ((cmf_flg & 0x0f20) != 0x0800)
        {
            if ((cmf_flg & 0x0f00) != 0x0800)
                throw new InvalidDataException("Invalid Deflate block header.");
            if (0 != (cmf_flg & (1 << 5)))
                throw new InvalidDataException("Invalid Deflate block header.");
        }
        
        // The caller gives the expected size; on return length holds the total bytes read, which
        // can be fewer if the stream ends early.
        var result = new byte[length];
        // The two header bytes are skipped because DeflateStream expects raw deflate data.
        DeflateStream ds = new PositionDeflateStream(new MemoryStream(compressedData, 2, compressedData.Length - 2), CompressionMode.Decompress);
        try
        {
            length = new BitStream(ds).Read(result, 0, length);
        }
        finally
        {
            ds.Dispose();
        }
        return result;
    }
}
