namespace WebAlvetor.FlashWrite;

using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// Used when writing to enable back-referencing to any movie components we created earlier.
/// </summary>
[StructLayout(LayoutKind.Auto)]
struct CharacterId
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  ushort id;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  long tagPosition;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  uint tagLength;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  uint compressedByteCount;

  /// <summary>
  /// Unique identification number.
  /// </summary>
  public ushort Id => id;
  
  /// <summary>
  /// The position in the file that this is stored.
  /// </summary>
  public long TagPosition => tagPosition;

  /// <summary>
  /// The number of bytes used to store this tag.
  /// </summary>
  public uint TagLength => tagLength;

  /// <summary> For JpegTagType.DefineBitsLossless[1,2].  Not vital for end users. </summary>
  public uint CompressedByteCount => compressedByteCount;

  /// <summary>
  /// Used for tags that carry no separately compressed payload, so the compressed count is 0.
  /// </summary>
  public CharacterId(ushort id, long tagPosition, uint tagLength)
     : this(id, tagPosition, tagLength, 0) { }

    
  public CharacterId(ushort id, long tagPosition, uint tagLength, uint compressedByteCount)
  {
    this.id = id;
    this.tagPosition = tagPosition;
    this.tagLength = tagLength;
    this.compressedByteCount = compressedByteCount;
  }
}
