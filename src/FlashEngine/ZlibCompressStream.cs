/*
 * Write-only, non-seekable stream that compresses what is written to it through an NStreamConvert
 * converter and writes the output to a base stream. Small writes collect as pending input in a
 * lazily allocated work buffer until a 4096-byte chunk fills, and runs of at least 4096 bytes go
 * to the converter straight from the caller's data. FlushPending drives the converter over pending
 * input, putting output in the same buffer after that input. Flush finishes in Prepare mode; Close
 * finishes in Finalize mode, then closes the base stream unless leaveOpen was given and deletes
 * the converter.
 */
namespace WebAlvetor.FlashEngine;

using System;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

sealed class ZlibCompressStream : Stream
{
    /// <summary>
    /// Pending input never goes past ChunkSize, so at least 6144 bytes of the work buffer are
    /// always left for output.
    /// </summary>
    const int BufferSize = 10240;
    const int ChunkSize = 4096;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Stream baseStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    NStreamConvert converter;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool leaveStreamOpen;
    /// <summary>
    /// Pending uncompressed input sits in workBuffer from pendingOffset for pendingCount bytes;
    /// FlushPending moves the offset forward as input is consumed, and the writes shift the input
    /// back to zero.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int pendingCount;
    
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int pendingOffset;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    byte[] workBuffer;

    /// <summary>
    /// The enum values equal the action codes that FlushPending passes to the converter: 0, 1 and
    /// 2.
    /// </summary>
    enum FinishMode
    {
        NotFinish = 0,
        Finalize = 1,
        Prepare = 2,
    }


    /// <summary>
    /// Defaults windowBits to 15 and leaves the base stream to be closed by Close.
    /// </summary>
    public ZlibCompressStream(Stream stream) : this(stream, 15)
    {
    }

    public ZlibCompressStream(Stream stream, bool leaveOpen) : this(stream)
    {
        leaveStreamOpen = leaveOpen;
    }

    public ZlibCompressStream(Stream stream, int windowBits)
    {
        //-- validate:
        if (stream == null)
            throw new ArgumentNullException("stream");
        if (!stream.CanWrite)
            throw new ArgumentException("streamWriteNotSupported");
        
        // windowBits is shifted into the upper 16 bits of the second argument, so the default 15
        // passes 9 | 0xF0000.
        converter = NStreamConvert.New(2053925218, 9 | (windowBits << 16), 2, null);
        // A null converter handle means creation failed, which is reported as a PDFException.
        if (converter.IsNull)
            throw PDFException.Create("zlibError");
        
        baseStream = stream;
    }

    public ZlibCompressStream(Stream stream, int windowBits, bool leaveOpen) : this(stream, windowBits)
    {
        leaveStreamOpen = leaveOpen;
    }
    
    /// <summary> Special form of Zlib deflate:  No magic bytes are included. </summary>
    public static
    ZlibCompressStream NewSwfDeflateStream(Stream stream)
    {
        return new ZlibCompressStream(stream, -13);
    }
    
    public static
    ZlibCompressStream NewSwfDeflateStream(Stream stream, bool leaveOpen)
    {
        return new ZlibCompressStream(stream, -13, leaveOpen);
    }


    public Stream BaseStream { get { return baseStream; } }


    public override long Length { get { throw new NotSupportedException(); } }
    
    public override long Position
    {
        get { throw new NotSupportedException(); }
        set { throw new NotSupportedException(); }
    }
    
    public override bool CanRead => false;

    public override bool CanWrite => true;

    public override bool CanSeek => false;

    
    public override void Close()
    {
        //-- Close the compressed stream if not nulled out.
        if (baseStream != null)
        {
            // Draining with a limit of 0 in Finalize mode pushes out all pending input and ends
            // the compressed data before the base stream is closed.
            FlushPending(0, FinishMode.Finalize);
            if (!leaveStreamOpen) 
                baseStream.Close();
            // Nulling baseStream makes any later Close skip the flush and the close.
            baseStream = null;
        }
        //-- Always release the converter if not null.
        if (!converter.IsNull)
        {
            converter.Delete();
            converter = default(NStreamConvert);
        }
    }
    
    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }
    
    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }
    
    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }

    public override void Flush()
    {
        // Drains all pending input in Prepare mode, which also keeps calling the converter while a
        // call fills the whole output area.
        FlushPending(0, FinishMode.Prepare);
    }

    void FlushPending(int maxWriteBytes, FinishMode finish)
    {
        // In NotFinish mode nothing happens until more than maxWriteBytes bytes are pending; both
        // finishing modes always call the converter at least once.
        if (pendingCount <= maxWriteBytes && finish == FinishMode.NotFinish)
            return;
        if (workBuffer == null)
            workBuffer = new byte[BufferSize];
        int action = 0;
        switch (finish)
        {
        case FinishMode.Finalize:
            action = 1;
            break;
        case FinishMode.Prepare:
            action = 2;
            break;
        }
        for (;;)
        {
            // Once all input is consumed, the offset returns to 0 to give the output area the most
            // room.
            if (pendingCount <= 0)
                pendingOffset = 0;
            // Output goes right after the pending input in the same buffer; with 4096 bytes
            // pending at offset 0, output may use the remaining 6144 bytes.
            int outputOffset = pendingOffset + pendingCount;
            int result;
            int producedByteCount = 0;
            result = converter.Convert(action, workBuffer, pendingOffset, pendingCount, workBuffer, outputOffset, (BufferSize - outputOffset), out producedByteCount);

            // A result is either the count of input bytes consumed, from 0 to pendingCount, or its
            // bitwise complement when all pending input was consumed; anything else is treated as
            // a converter failure.
            if ((result > pendingCount) || ((result < 0) && (result != (~ pendingCount))))
                throw PDFException.Create("zlibError");
            if (producedByteCount > 0)
                baseStream.Write(workBuffer, outputOffset, producedByteCount);
            
            // Decodes either form back to a count: a result of ~100 gives 100.
            int byteCountConvert = result >= 0 ? result : (~ result);

            pendingOffset += byteCountConvert;
            pendingCount -= byteCountConvert;
            if (pendingCount <= maxWriteBytes)
            {
                // In Prepare mode, output that filled all the room left after the input means more
                // may follow, so the converter is called again.
                if (finish == FinishMode.Prepare  &&  ((producedByteCount >= (BufferSize - (pendingOffset + pendingCount)))))
                    continue;
                // NotFinish and Prepare stop once pending input is down to maxWriteBytes; Finalize
                // keeps going until the converter also returns a complemented count.
                if (finish != FinishMode.Finalize  ||  (result < 0))
                    break;
            }
        }
        // Keeps this stream reachable until the converter calls above have returned.
        GC.KeepAlive(this);
    }
    
    public override void Write(byte[] buffer, int offset, int count)
    {
        //-- validate:
        if (buffer == null)
            throw new ArgumentNullException("buffer");
        if (offset < 0)
            throw new ArgumentOutOfRangeException("offset");
        if (count < 0)
            throw new ArgumentOutOfRangeException("count");
        if (offset + count > buffer.Length)
            throw new ArgumentOutOfRangeException("excessiveParameter");
        // After the argument checks, a zero-length write does nothing.
        if (count <= 0)
            return;
        
        if (pendingCount > 0)
        {
            // Moves pending input to the start of the buffer so it can grow to ChunkSize.
            if (pendingOffset > 0)
            {
                Array.Copy(workBuffer, pendingOffset, workBuffer, 0, pendingCount);
                pendingOffset = 0;
            }
            int bytesAvailable = ChunkSize - pendingCount;
            // Input that doesn't complete a chunk is just appended: 1000 bytes pending plus a
            // 500-byte write leaves 1500 pending.
            if (count < bytesAvailable)
            {
                Array.Copy(buffer, offset, workBuffer, pendingCount, count);
                pendingCount += count;
                return;
            }
            
            Array.Copy(buffer, offset, workBuffer, pendingCount, bytesAvailable);
            pendingCount += bytesAvailable;
            
            // Reached only when count equals bytesAvailable; the now full chunk is compressed
            // until fewer than 4096 bytes are pending.
            if (count <= bytesAvailable)
            {
                FlushPending(ChunkSize - 1, FinishMode.NotFinish);
                return;
            }
            
            // Input the converter leaves pending is the tail of what was just copied from the
            // caller, so offset and count step back over it and those bytes are read again from
            // the caller's buffer. With 1000 pending and a 5000-byte write, 3096 bytes are copied;
            // if all 4096 are consumed, offset moves 3096 and 1904 bytes remain.
            FlushPending(bytesAvailable, FinishMode.NotFinish);
            offset += bytesAvailable - pendingCount;
            count -= bytesAvailable - pendingCount;
        }
        
        if (workBuffer == null)
            workBuffer = new byte[BufferSize];
        
        // Each pass reads from the caller's buffer and writes output at the start of workBuffer; a
        // result outside 0 to count is treated as a converter failure.
        while (count >= ChunkSize)
        {
            int producedByteCount = 0;
            // Large input is compressed straight from the caller's buffer in place of being
            // copied.
            int consumedByteCount = converter.Convert(0, buffer, offset, count, workBuffer, 0, BufferSize, out producedByteCount);
            if (consumedByteCount < 0  ||  consumedByteCount > count)
                throw PDFException.Create("zlibError");
            if (producedByteCount > 0)
                baseStream.Write(workBuffer, 0, producedByteCount);
            offset += consumedByteCount;
            count -= consumedByteCount;
        }
        GC.KeepAlive(this);
        
        // A tail under 4096 bytes becomes the new pending input at offset 0, replacing whatever
        // was pending before.
        if (count > 0)
        {
            Array.Copy(buffer, offset, workBuffer, 0, count);
            pendingCount = count;
            pendingOffset = 0;
        }
    }
    
    public void Write(ReadOnlySpan<byte> buffer)
    {
        if (buffer.IsEmpty)
            return;
        
        if (pendingCount > 0)
        {
            if (pendingOffset > 0)
            {
                Array.Copy(workBuffer, pendingOffset, workBuffer, 0, pendingCount);
                pendingOffset = 0;
            }
            var remain = ChunkSize - pendingCount;
            // The target span runs to the end of workBuffer, but at most remain bytes are copied
            // into it.
            var bytesAvailable = new Span<byte>(workBuffer, pendingCount, workBuffer.Length - pendingCount);
            if (buffer.Length < remain)
            {
                buffer.CopyTo(bytesAvailable);
                pendingCount += buffer.Length;
                return;
            }
            
            buffer.Slice(0, remain).CopyTo(bytesAvailable);
            pendingCount += remain;
            
            if (buffer.Length <= remain)
            {
                FlushPending(ChunkSize - 1, FinishMode.NotFinish);
                return;
            }
            
            FlushPending(remain, FinishMode.NotFinish);
            // Same step-back as in the array overload: bytes the converter left pending are taken
            // again from the caller's span.
            buffer = buffer.Slice(remain - pendingCount);
        }
        
        if (workBuffer == null)
            workBuffer = new byte[BufferSize];
        
        while (buffer.Length >= ChunkSize)
        {
            var producedByteCount = 0;
            // The span overload returns the consumed count and gives the produced count, and these
            // are checked as in the array form.
            var consumedByteCount = converter.Convert(0, buffer, workBuffer, out producedByteCount);
            if (consumedByteCount < 0  ||  consumedByteCount > buffer.Length)
                throw PDFException.Create("zlibError");
            if (producedByteCount > 0)
                baseStream.Write(workBuffer, 0, producedByteCount);
            buffer = buffer.Slice(consumedByteCount);
        }
        GC.KeepAlive(this);

        if (!buffer.IsEmpty)
        {
            // The remaining tail, under 4096 bytes, is copied to the start of workBuffer as
            // pending input.
            buffer.CopyTo(workBuffer);
            pendingCount = buffer.Length;
            pendingOffset = 0;
        }
    }
    
    public override void WriteByte(byte value)
    {
        // A single byte goes through the pending path, so single-byte writes are compressed only
        // once 4096 bytes have built up or the stream is flushed or closed.
        Write(new ReadOnlySpan<byte>(new[] { value }));
    }
}
#pragma warning restore
