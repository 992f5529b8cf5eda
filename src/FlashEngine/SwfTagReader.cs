/*
 * Decodes the tagged binary records of an SWF movie from a BitStream into tag objects. ReadHeader
 * and ReadMovieHeader read the file and movie headers. After that, each ReadTag call reads one
 * record header and dispatches on the tag type to a static Read…Tag method. It then checks that
 * the body was not overrun and skips any unread bytes. The tag readers share one scratch array,
 * m_buffer, which several helpers enlarge by replacing it, so any local copy of the reference must
 * be reloaded after such a call; character ids are resolved through the MapDefinition delegate,
 * nested sprite tags go through ReadControlTagList, and shape and glyph data go to the style
 * readers, which are cleared after each use. Version and OldEncoding choose the text encoding and
 * the clip-event flag width, so they must be set before tags are read.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Read helpers return false, and tag readers return an error string, instead of throwing when
	/// the stream ends early; a null string means success. Tag readers return NoTag for a short
	/// read and Error.InvalidFormat for sizes or ids that do not fit together.
	/// </summary>
	internal sealed class SwfTagReader : IDisposable {
		/// <summary>
		/// Returned whenever the stream yields fewer bytes than a field needs, including mid-tag.
		/// </summary>
		public const string NoTag = "The stream does not contain SWF tag.";
		public const string InvalidTag = "The stream contains an invalid SWF tag.";
		/// <summary>
		/// Source of all bytes; ReadTag measures body consumption through its BaseStream.Position,
		/// and Dispose disposes that underlying stream.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BitStream m_stream;
		/// <summary>
		/// Shared scratch array for fixed-size fields and chunked reads. Methods only ever replace
		/// it with a larger array when a read needs more room, so a tag reader that copied the
		/// reference into a local must reload it after calling Skip or any growing helper.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] m_buffer;
		/// <summary>
		/// Decode target shared by ReadFixedString and ReadString; created lazily and replaced when
		/// a decoded chunk has more characters than it holds.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private char[] m_charBuffer;
		/// <summary>
		/// Below 6, strings decode with m_oldEncoding and clip-event flags are 16 bits wide; from 6
		/// on, strings are UTF-8 and the flags are 32 bits.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte m_version;
		/// <summary>
		/// Encoding for strings in movies whose version is below 6; it must be set before such a
		/// movie's strings are read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Encoding m_oldEncoding;
		/// <summary>
		/// Owning movie, attached to button, edit text and sprite tags and consulted for the JPEG
		/// tables tag.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfMovie m_movie;
		/// <summary>
		/// Maps a character id to an earlier definition. Results are cast with as, so an id that
		/// maps to nothing or to the wrong kind of definition leaves the field null instead of
		/// failing the tag.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private MapDefinitionMethod m_mapDefinitionProc;
		/// <summary>
		/// Reads a sprite's nested tag list; DefineSprite passes it the body length left after its
		/// own 4-byte head.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ReadControlTagListMethod m_readControlTagListProc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RequestResolveFrameLabelMethod m_requestResolveFrameLabel;
		/// <summary>
		/// Both style readers keep per-shape state; every caller clears them in a finally block so
		/// the next shape starts fresh even after an error.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfStyleReader m_styleReader;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfMorphStyleReader m_morphStyleReader;

		public SwfTagReader(BitStream stream) {
			m_stream = stream;
			// 80 bytes covers the largest fixed-size read done without a size check, the 80-byte
			// color matrix.
			m_buffer = new byte[80];
			// Each style reader gets a back-reference to this reader.
			m_styleReader = new SwfStyleReader { TagReader = this };
			m_morphStyleReader = new SwfMorphStyleReader { TagReader = this };
		}

		/// <summary>
		/// Reads a clip action list: a 2-byte field, the all-events flags, then records until a
		/// zero flag word. Each record is filed under every event bit it sets, in 19 slots, so one
		/// SwfEventAction object can appear in several slots. Flags are 16 bits for version below 6
		/// and 32 bits otherwise.
		/// </summary>
		private string ProcessClipActions(ref SwfClipEventActions outV) {
			int i;
			uint endFlags;
			if (m_version < 6) {
				if (m_stream.Read(m_buffer, 0, 6) != 6) {
					return NoTag;
				}
				// The first two bytes of the read are passed over; the all-events flags start at
				// offset 2, and the word after them is the first record's flag word, which the
				// loop below uses.
				outV.EventFlags.RawUInt16 = BitStream.ToUInt16(m_buffer, 2);
				endFlags = BitStream.ToUInt16(m_buffer, 4);
			}
			else {
				if (m_stream.Read(m_buffer, 0, 10) != 10) {
					return NoTag;
				}
				outV.EventFlags.RawUInt32 = BitStream.ToUInt32(m_buffer, 2);
				endFlags = BitStream.ToUInt32(m_buffer, 6);
			}
			// Slot i collects records whose flag bit i is set; slots no record uses stay null, and
			// the whole array stays empty when the first flag word is zero.
			var eventActions = new List<SwfEventAction>[19];

			// read action item
			if (endFlags != 0) {
				var reader = new SwfActionReader(this);
				do {
					SwfEventAction item;
					uint actionSize = 0;
					// actionSize counts the bytes after this field, including the key code byte
					// when present, which is why the action reader's ByteCount is seeded with 0 or
					// 1 below.
					if (!ReadUInt32(ref actionSize)) {
						return NoTag;
					}
					item = new SwfEventAction();

					// Bit 17 of the flags marks a record that carries a key code byte before its
					// actions; with 16-bit flags this bit is never set.
					if ((endFlags & 0x00020000U) == 0) {
						reader.ByteCount = 0U;
					}
					else {
						if (m_stream.Read(m_buffer, 0, 1) != 1) {
							return NoTag;
						}
						item.KeyCode = (SwfKeyCode)m_buffer[0];
						reader.ByteCount = 1U;
					}

					var error = reader.ReadActionArray(ref item.Actions);
					if (error != null) {
						return error;
					}

					// The action reader may stop short of the declared size, so the slack is
					// skipped to keep the next flag word aligned, while reading past the size is
					// treated as corrupt. Example: actionSize 20 and ByteCount 17 skip 3 bytes.
					if (reader.ByteCount != actionSize) {
						if (reader.ByteCount > actionSize) {
							return Error.InvalidFormat;
						}
						else {
							if (!m_stream.Skip(ref m_buffer, actionSize - reader.ByteCount)) {
								return NoTag;
							}
						}
					}
					item.Actions.TrimExcess();

					// set this action item to event types.
					for (i = 0; i < 19; i++) {
						// With 16-bit flags, bits 16 to 18 are zero, so only the low 16 slots can
						// fill.
						if ((endFlags & (1 << i)) != 0) {
							if (eventActions[i] == null) {
								eventActions[i] = new List<SwfEventAction>(1);
							}
							eventActions[i].Add(item);
						}
					}

					// read next flags
					if (m_version < 6) {
						// The next record's flag word; zero ends the list just as it does for the
						// first one.
						if (m_stream.Read(m_buffer, 0, 2) != 2) {
							return NoTag;
						}
						endFlags = BitStream.ToUInt16(m_buffer, 0);
					}
					else {
						if (!ReadUInt32(ref endFlags)) {
							return NoTag;
						}
					}
				} while (endFlags != 0);

				for (i = 0; i < 19; i++) {
					if (eventActions[i] != null) {
						eventActions[i].TrimExcess();
					}
				}
			}

			outV.EventActions = eventActions;
			return null;
		}

		/// <summary>
		/// Actions are read until the action reader stops; length is not consulted, and ReadTag
		/// skips whatever the body still holds.
		/// </summary>
		private static string ReadDoActionTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var actionReader = new SwfActionReader(tagReader);
			var doActionTag = new SwfDoActionTag();
			var err = actionReader.ReadActionArray(ref doActionTag.Actions);
			if (err != null) {
				return err;
			}
			doActionTag.Actions.TrimExcess();
			outTag = doActionTag;
			return null;
		}

		private static string ReadDoInitActionTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			// The first two body bytes name the sprite these init actions belong to; a missing or
			// non-sprite definition leaves Character null.
			ushort spriteId = 0;
			if (!tagReader.ReadUInt16(ref spriteId)) {
				return NoTag;
			}
			var doInitActionTag = new SwfDoInitActionTag();
			doInitActionTag.Character = tagReader.m_mapDefinitionProc(spriteId) as SwfDefineSpriteTag;
			var actionReader = new SwfActionReader(tagReader);
			var err = actionReader.ReadActionArray(ref doInitActionTag.Actions);
			if (err != null) {
				return err;
			}
			doInitActionTag.Actions.TrimExcess();
			outTag = doInitActionTag;
			return null;
		}

		/// <summary>
		/// The 3-byte read covers the character id and the first record's flags byte. Records
		/// repeat while their flags byte is nonzero; each has a 2-byte character id, a 2-byte depth
		/// and a matrix. An action list follows the records.
		/// </summary>
		private static string ReadDefineButtonTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 3) != 3) {
				return NoTag;
			}
			var defineButtonTag = new SwfDefineButtonTag();
			defineButtonTag.CharacterId = BitStream.ToUInt16(buffer, 0);

			SwfButtonRecord buttonItem;
			var items = new List<SwfButtonRecord>();
			// A zero first flags byte means no records; Records is then an empty list, never null.
			if (buffer[2] != 0) {
				// read button item
				var value = buffer[2];
				do {
					buttonItem = new SwfButtonRecord();
					buttonItem.RecordFlags.RawByte = value;
					if (stream.Read(buffer, 0, 4) != 4) {
						return NoTag;
					}
					buttonItem.Character = tagReader.m_mapDefinitionProc(BitStream.ToUInt16(buffer, 0)) as SwfVisualTag;
					buttonItem.Depth = BitStream.ToUInt16(buffer, 2);

					if (!tagReader.ReadSwfMatrix(ref buttonItem.Matrix)) {
						return NoTag;
					}
					items.Add(buttonItem);

					// The byte after each record is the next record's flags byte, or zero to end.
					if (!stream.ReadByte(buffer, ref value)) {
						return NoTag;
					}
				} while (value != 0);
				items.TrimExcess();
			}
			defineButtonTag.Records = items;

			var actionReader = new SwfActionReader(tagReader);
			var err = actionReader.ReadActionArray(ref defineButtonTag.Actions);
			if (err != null) {
				return err;
			}
			defineButtonTag.Actions.TrimExcess();
			defineButtonTag.Movie = tagReader.m_movie;
			outTag = defineButtonTag;
			return null;
		}

		private static string ReadButtonColorTransform(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var array = tagReader.m_buffer;
			if (tagReader.m_stream.Read(array, 0, 2) != 2) {
				return NoTag;
			}
			// Only the first transform reaching a DefineButton is attached to it. Later ones, and
			// ones naming an id that is not a DefineButton, are still returned as their own tag.
			var tag = tagReader.m_mapDefinitionProc(BitStream.ToUInt16(array, 0)) as SwfDefineButtonTag;
			var ctTag = new SwfDefineButtonTag.ButtonColorTransformTag();
			if (!tagReader.ReadSwfRgbTransform(ref ctTag.ColorTransform)) {
				return NoTag;
			}
			if (tag != null && tag.ColorTransform == null) {
				tag.ColorTransform = ctTag;
			}
			outTag = ctTag;
			return null;
		}

		/// <summary>
		/// The 6-byte read covers the id, the flags byte, the 2-byte action offset and the first
		/// record's flags byte. position counts bytes consumed after the action offset field and
		/// starts at 1 for that flags byte, so it can be compared with the offset.
		/// </summary>
		private static string ReadDefineButton2Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 6) != 6) {
				return NoTag;
			}
			var defineButton2Tag = new SwfDefineButton2Tag();
			defineButton2Tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			defineButton2Tag.ButtonFlags.RawByte = buffer[2];
			var conditionBlockOffset = BitStream.ToUInt16(buffer, 3);

			// The offset is 0 for no actions or counts from the start of its own 2-byte field, so
			// 1 could only point inside that field.
			if (conditionBlockOffset == 0x0001) {
				return Error.InvalidFormat;
			}

			// read button item
			SwfButton2Record buttonItem;
			var items = new List<SwfButton2Record>();
			var position = 1;
			if (buffer[5] != 0) {
				var value = buffer[5];
				do {
					buttonItem = new SwfButton2Record();
					buttonItem.RecordFlags.RawByte = value;
					if (stream.Read(buffer, 0, 4) != 4) {
						return NoTag;
					}
					// position must cover every byte of the record so the gap to the action block
					// can be checked: 4 for id and depth, plus what the matrix, color transform,
					// filters and blend byte report.
					position += 4;
					buttonItem.Character = tagReader.m_mapDefinitionProc(BitStream.ToUInt16(buffer, 0)) as SwfVisualTag;
					buttonItem.Depth = BitStream.ToUInt16(buffer, 2);

					if (!tagReader.ReadSwfMatrix(ref buttonItem.Matrix, ref position)) {
						return NoTag;
					}
					if (!tagReader.ReadSwfRgbaTransform(ref buttonItem.ColorTransform, ref position)) {
						return NoTag;
					}
					if (buttonItem.RecordFlags.HasFilters) {
						var error = tagReader.ProcessFilterList(ref buttonItem.Filters, ref position);
						if (error != null) {
							return error;
						}
					}			
					if (buttonItem.RecordFlags.HasBlendMode) {
						if (stream.Read(buffer, 0, 1) != 1) {
							return NoTag;
						}
						position++;
						buttonItem.BlendMode = (SwfBlendMode)buffer[0];
					}
					items.Add(buttonItem);

					if (!stream.ReadByte(buffer, ref value)) {
						return NoTag;
					}
					position++;
				} while (value != 0);

				items.TrimExcess();
				// Records end up ordered by ascending depth; Depth is a ushort, so the subtraction
				// cannot overflow an int.
				items.Sort((x, y) => x.Depth - y.Depth);
			}
			defineButton2Tag.Records = items;

			// Subtracting 2 makes the offset relative to the end of its field, the same base as
			// position. Example: offset 30 with 26 bytes of records read skips 2 bytes, and with
			// 31 bytes read the tag fails.
			if (conditionBlockOffset >= 2) {
				conditionBlockOffset -= 2;
				if (position != conditionBlockOffset) {
					if (position > conditionBlockOffset) {
						return Error.InvalidFormat;
					}
					else {
						// Skip receives m_buffer by ref and may replace it, so the local alias is
						// dropped and reloaded afterwards.
						buffer = null;
						if (!stream.Skip(ref tagReader.m_buffer, (uint)(conditionBlockOffset - position))) {
							return NoTag;
						}
						buffer = tagReader.m_buffer;
					}
				}
				// Each condition block begins with its own 2-byte size up to the next block; zero
				// marks the last block.
				if (!stream.ReadUInt16(buffer, ref conditionBlockOffset)) {
					return NoTag;
				}

				// Ten event slots; slot 9 gathers key-press handlers and is filled from the key
				// code, not only from the event bits.
				var actions = new List<SwfEventAction>[10];

				// read action item
				var reader = new SwfActionReader(tagReader);
				var endFlags = new SwfButtonEventFlags();
				do {
					if (stream.Read(buffer, 0, 2) != 2) {
						return NoTag;
					}
					endFlags.RawUInt16 = BitStream.ToUInt16(buffer, 0);

					var item = new SwfEventAction();
					item.KeyCode = endFlags.KeyCode;
					// 4 accounts for the block's size field and its 2-byte condition flags, so
					// ByteCount is measured on the same base as the block size.
					reader.ByteCount = 4U;
					var err = reader.ReadActionArray(ref item.Actions);
					if (err != null) {
						return err;
					}
					item.Actions.TrimExcess();

					// set this action item to event types.
					var eventValue = endFlags.NonKeyPressEventTypeFlags;
					for (var i = 0; i < 10; i++) {
						if ((eventValue & (1 << i)) != 0) {
							if (actions[i] == null) {
								actions[i] = new List<SwfEventAction>(1);
							}
							actions[i].Add(item);
						}
					}

					// set this action item to KeyPress event type.
					if ((byte)(item.KeyCode) != 0) {
						// A nonzero key code means the block also fires on that key, so it is
						// added to slot 9 in addition to any event bits.
						var keyPressEventIndex = 9;
						if (actions[keyPressEventIndex] == null) {
							actions[keyPressEventIndex] = new List<SwfEventAction>(1);
						}
						actions[keyPressEventIndex].Add(item);
					}

					// The last block has no following size field, so the loop ends before skipping
					// or reading one.
					if (conditionBlockOffset == 0) {
						break;
					}

					if (reader.ByteCount != conditionBlockOffset) {
						if (reader.ByteCount > conditionBlockOffset) {
							return Error.InvalidFormat;
						}
						else {
							buffer = null;
							if (!stream.Skip(ref tagReader.m_buffer, conditionBlockOffset - reader.ByteCount)) {
								return NoTag;
							}
							buffer = tagReader.m_buffer;
						}
					}
					if (!stream.ReadUInt16(buffer, ref conditionBlockOffset)) {
						return NoTag;
					}
				} while (true);

				for (var i = 0; i < 10; i++) {
					if (actions[i] != null) {
						actions[i].TrimExcess();
					}
				}
				defineButton2Tag.EventActions = actions;
			}
			defineButton2Tag.Movie = tagReader.m_movie;
			outTag = defineButton2Tag;
			return null;
		}

		/// <summary>
		/// Builds an opaque color from three bytes in red, green, blue order.
		/// </summary>
		public static Argb ToRgb(byte[] buffer, int offset) {
			return Argb.FromArgb(0xFF, buffer[offset + 0], buffer[offset + 1], buffer[offset + 2]);
		}

		/// <summary>
		/// Bytes come as red, green, blue, alpha; alpha moves to the front for Argb.
		/// </summary>
		public static Argb ToRgba(byte[] buffer, int offset) {
			return Argb.FromArgb(buffer[offset + 3], buffer[offset + 0], buffer[offset + 1], buffer[offset + 2]);
		}

		/// <summary>
		/// One byte widened to ushort, for fields that are stored in a single byte.
		/// </summary>
		public bool ReadUInt16FromByte(ref ushort outV) {
			if (m_stream.Read(m_buffer, 0, 1) != 1) {
				return false;
			}
			outV = m_buffer[0];
			return true;
		}

		/// <summary>
		/// Reads a count from one byte, or from three when the first byte is 0xFF, which acts as an
		/// escape for a 16-bit value that follows. outByteCount grows by 1 or 3. Example: 0xFF
		/// followed by a 16-bit 300 gives 300 and adds 3.
		/// </summary>
		public bool ReadConditionalCountUInt16(ref ushort outV, ref uint outByteCount) {
			byte count = 0;
			if (!ReadByte(ref count)) {
				return false;
			}
			if (count != 0xFF) {
				outV = count;
				outByteCount++;
				return true;
			}
			else if (!ReadUInt16(ref outV)) {
				return false;
			}
			outByteCount += 3;
			return true;
		}

		public bool ReadByte(ref byte outV) {
			return m_stream.ReadByte(m_buffer, ref outV);
		}

		public bool ReadInt16(ref short outV) {
			return m_stream.ReadInt16(m_buffer, ref outV);
		}

		public bool ReadUInt16(ref ushort outV) {
			return m_stream.ReadUInt16(m_buffer, ref outV);
		}

		public bool ReadInt32(ref int outV) {
			return m_stream.ReadInt32(m_buffer, ref outV);
		}

		public bool ReadUInt32(ref uint outV) {
			return m_stream.ReadUInt32(m_buffer, ref outV);
		}

		public bool ReadSingle(ref float outV) {
			return m_stream.ReadSingle(m_buffer, ref outV);
		}

		public bool ReadDouble(ref double outV) {
			return m_stream.ReadDouble(m_buffer, ref outV);
		}

		public bool ReadRgb(ref Argb outV) {
			if (m_stream.Read(m_buffer, 0, 3) != 3) {
				return false;
			}
			outV = ToRgb(m_buffer, 0);
			return true;
		}

		public bool ReadRgba(ref Argb outV) {
			if (m_stream.Read(m_buffer, 0, 4) != 4) {
				return false;
			}
			outV = ToRgba(m_buffer, 0);
			return true;
		}

		public bool ReadRgbArray(ref Argb[] outV, int count) {
			var a = new Argb[count];
			if (!ReadRgbArray(a, 0, count)) {
				return false;
			}
			else {
				outV = a;
				return true;
			}
		}

		/// <summary>
		/// Reads count 3-byte colors into outV starting at index, in chunks of at most 2730 colors
		/// (8190 bytes) so the scratch array stays bounded. Example: 3000 colors read 2730, then
		/// 270 (810 bytes).
		/// </summary>
		public bool ReadRgbArray(Argb[] outV, int index, int count) {
			const int arrayLength = 2730;
			var arraySize = 3 * (count < arrayLength ? (ushort)count : (ushort)arrayLength);

			if (m_buffer.Length < arraySize) {
				m_buffer = new byte[arraySize];
			}

			var k = index;
			// Past-the-end index; a count of 0 reads nothing, and the loop ends at once.
			var maxEndIndex = index + count;

			do {
				if (m_stream.Read(m_buffer, 0, arraySize) != arraySize) {
					return false;
				}

				for (var j = 0; j < arraySize; j += 3) {
					outV[k] = ToRgb(m_buffer, j);
					k++;
				}

				// end?
				if (k >= maxEndIndex) {
					break;
				}
				// change read length
				var left = maxEndIndex - k;
				// Only the last chunk shrinks; all earlier chunks keep the full size.
				if (arrayLength > left) {
					arraySize = 3 * (left < arrayLength ? (ushort)left : (ushort)arrayLength);
				}
			} while (true);

			return true;
		}

		public bool ReadRgbaArray(ref Argb[] outV, int count) {
			var a = new Argb[count];
			if (!ReadRgbaArray(a, 0, count)) {
				return false;
			}
			else {
				outV = a;
				return true;
			}
		}
		/// <summary>
		/// Same chunked scheme with 4-byte colors, at most 2048 per chunk (8192 bytes).
		/// </summary>
		public bool ReadRgbaArray(Argb[] outV, int index, int count) {
			const int arrayLength = 2048;
			var arraySize = 4 * (count < arrayLength ? (ushort)count : (ushort)arrayLength);

			if (m_buffer.Length < arraySize) {
				m_buffer = new byte[arraySize];
			}

			var k = index;
			var maxEndIndex = index + count;

			while (true) {
				if (m_stream.Read(m_buffer, 0, arraySize) != arraySize) {
					return false;
				}

				for (var j = 0; j < arraySize; j += 4) {
					outV[k] = ToRgba(m_buffer, j);
					k++;
				}

				// end?
				if (k >= maxEndIndex) {
					break;
				}
				// change read length
				var left = maxEndIndex - k;
				if (arrayLength > left) {
					arraySize = 4 * (left < arrayLength ? (ushort)left : (ushort)arrayLength);
				}
			}

			return true;
		}

		/// <summary>
		/// Reads exactly byteCount bytes as one string and drops a single trailing NUL. Short
		/// strings take one read. Longer ones are read in chunks through a Decoder, which keeps
		/// state between calls, so a multi-byte character split across two chunks still decodes.
		/// </summary>
		public bool ReadFixedString(ref string outV, int byteCount) {
			// The chunk size is byteCount capped at a bound that starts at 8192 and can be larger
			// once both buffers have grown. Example: byteCount 20 gives 20 and the single-read
			// path.
			var bufferSize = Math.Min(byteCount, this.m_charBuffer == null ? 8192 : Math.Max(8192, Math.Min(m_buffer.Length, this.m_charBuffer.Length)));
			if (m_buffer.Length < bufferSize) {
				m_buffer = new byte[bufferSize];
			}
			var enc = (m_version < 6) ? m_oldEncoding : Encoding.UTF8;

			if (bufferSize >= byteCount) {
				// in most case.
				if (m_stream.Read(m_buffer, 0, bufferSize) != bufferSize) {
					return false;
				}
				outV = enc.GetString(m_buffer, 0, bufferSize);

				// trim last '\0'
				if (outV.Length > 0 && outV[outV.Length - 1] == 0) {
					outV = outV.Substring(0, outV.Length - 1);
				}
			}
			else {
				if (this.m_charBuffer == null || this.m_charBuffer.Length < bufferSize) {
					this.m_charBuffer = new char[bufferSize];
				}
				var decoder = enc.GetDecoder();
				var s = new StringBuilder();
				do {
					if (m_stream.Read(m_buffer, 0, bufferSize) != bufferSize) {
						return false;
					}
					// GetCharCount is asked first so m_charBuffer can grow before GetChars writes
					// into it.
					var charCount = decoder.GetCharCount(m_buffer, 0, bufferSize);
					if (this.m_charBuffer.Length < charCount) {
						this.m_charBuffer = new char[charCount];
					}

					charCount = decoder.GetChars(m_buffer, 0, bufferSize, this.m_charBuffer, 0);
					s.Append(this.m_charBuffer, 0, charCount);

					// Stops after the remainder chunk; otherwise the count drops and the final
					// chunk shrinks to what is left. Example: 20000 bytes with 8192-byte chunks
					// read 8192, 8192, then 3616.
					if (byteCount <= bufferSize) {
						break;
					}
					byteCount -= bufferSize;
					if (byteCount < bufferSize) {
						bufferSize = byteCount;
					}
				} while (true);

				// trim last '\0'
				if (s.Length > 0 && s[s.Length - 1] == 0) {
					outV = s.ToString(0, s.Length - 1);
				}
				else {
					outV = s.ToString();
				}
			}
			return true;
		}

		public bool ReadString(ref string outV) {
			var unused = 0;
			return ReadString(ref outV, ref unused);
		}

		/// <summary>
		/// Reads a NUL-terminated string. Bytes collect in m_buffer from index 0 and are decoded
		/// whenever the array fills and once more at the end. outByteCount gains the string's bytes
		/// plus the terminator. Example: "ab" followed by 0 adds 3.
		/// </summary>
		public bool ReadString(ref string outV, ref int outByteCount) {
			if (m_stream.Read(m_buffer, 0, 1) != 1) {
				return false;
			}
			outByteCount++;

			// A terminator as the first byte gives an empty string after one byte.
			if (m_buffer[0] == 0) {
				outV = string.Empty;
				return true;
			}

			var size = Math.Min(8192, m_buffer.Length);
			if (this.m_charBuffer == null || this.m_charBuffer.Length < size) {
				this.m_charBuffer = new char[size];
			}

			var i = 1;
			var decoder = ((m_version < 6) ? m_oldEncoding : Encoding.UTF8).GetDecoder();
			var s = new StringBuilder();
			// Bytes are read one at a time, so nothing after the terminator is consumed.
			do {
				// find zero-terminated.
				if (m_stream.Read(m_buffer, i, 1) != 1) {
					return false;
				}
				if (m_buffer[i] == 0) {
					break;
				}

				// decode string
				if (++i >= m_buffer.Length) {
					// On a full array, the decoded text is appended and filling restarts at index
					// 0; the Decoder carries any character split across the boundary.
					var charCount = decoder.GetCharCount(m_buffer, 0, i);
					if (this.m_charBuffer.Length < charCount) {
						this.m_charBuffer = new char[charCount];
					}

					charCount = decoder.GetChars(m_buffer, 0, i, this.m_charBuffer, 0);
					s.Append(this.m_charBuffer, 0, charCount);
					outByteCount += i;
					i = 0;
				}
			} while (true);

			// last
			if (i > 0) {
				var charCount = decoder.GetCharCount(m_buffer, 0, i);
				if (this.m_charBuffer.Length < charCount) {
					this.m_charBuffer = new char[charCount];
				}
				charCount = decoder.GetChars(m_buffer, 0, i, this.m_charBuffer, 0);
				s.Append(this.m_charBuffer, 0, charCount);
				outByteCount += i;
			}

			outV = s.ToString();
			return true;
		}

		public bool ReadSwfRectangle(ref RectI outV) {
			var unused = 0;
			return ReadSwfRectangle(ref outV, ref unused);
		}

		/// <summary>
		/// The first byte holds a 5-bit field width and the first bits of four signed values: x
		/// min, x max, y min and y max. Width and Height are stored as max minus min.
		/// </summary>
		public bool ReadSwfRectangle(ref RectI outV, ref int outByteCount) {
			if (m_stream.Read(m_buffer, 0, 1) != 1) {
				return false;
			}
			var pointBitCount = BitStream.BitsToByte(m_buffer[0], 5);
			// A zero width means all four values are zero and only the first byte was used.
			if (pointBitCount <= 0) {
				outV.X = outV.Width = outV.Y = outV.Height = 0;
				outByteCount++;
				return true;
			}

			// Position = 5 + (4 * pointBitCount) - 1 => Position / 8 = byteCount - 1;
			var byteCount = (5 + (4 * pointBitCount) - 1) >> 3;
			// Example for width 15: (5 + 60 - 1) >> 3 = 8 more bytes, 9 in all for 65 bits.
			if (m_stream.Read(m_buffer, 1, byteCount) != byteCount) {
				return false;
			}

			var offset = 5;
			outV.X = BitStream.BitsToInt32(m_buffer, offset, pointBitCount);
			offset += pointBitCount;
			outV.Width = BitStream.BitsToInt32(m_buffer, offset, pointBitCount) - outV.X;
			offset += pointBitCount;
			outV.Y = BitStream.BitsToInt32(m_buffer, offset, pointBitCount);
			outV.Height = BitStream.BitsToInt32(m_buffer, offset + pointBitCount, pointBitCount) - outV.Y;

			// Counts the first byte plus the extra bytes.
			outByteCount += ++byteCount;
			return true;
		}

		public bool ReadSwfMatrix(ref SwfMatrix outV) {
			var unused = 0;
			return ReadSwfMatrix(ref outV, ref unused);
		}

		/// <summary>
		/// Overload for callers that count bytes in a uint.
		/// </summary>
		public bool ReadSwfMatrix(ref SwfMatrix outV, ref uint outByteCount) {
			var c = 0;
			if (!ReadSwfMatrix(ref outV, ref c)) {
				return false;
			}
			outByteCount += (uint)c;
			return true;
		}

		/// <summary>
		/// Parses a bit-packed matrix: an optional scale pair, an optional rotate/skew pair, then
		/// the translate pair, each pair led by a 5-bit width. The buffer is filled in steps, and
		/// each step asks ReadBits only for bits up to the next width field. totalByteCount starts
		/// at 1 for the byte already read and is what outByteCount grows by.
		/// </summary>
		public bool ReadSwfMatrix(ref SwfMatrix outV, ref int outByteCount) {
			if (m_stream.Read(m_buffer, 0, 1) != 1) {
				return false;
			}
			int bitCount, currentBitCount, skewBitCount, translateBitCount;
			var totalByteCount = 1;
			currentBitCount = 1;

			// Without scale, the factors are set to one instead of being left as they were.
			if (!BitStream.BitToBool(m_buffer[0])) {
				// no scale
				outV.ScaleX.SetToOne();
				outV.ScaleY.SetToOne();
			}
			else {
				bitCount = (int)BitStream.BitsToUInt32(m_buffer, currentBitCount, 5);
				currentBitCount += 5;

				// Asks for the two scale values plus 6 bits: the skew flag and a 5-bit width,
				// which is the translate width when no skew follows. Example: width 17 starting at
				// bit 6 needs bits through 6 + 34 + 6 = 46, which is 6 bytes.
				if (!m_stream.ReadBits(m_buffer, ref totalByteCount, currentBitCount + 2 * bitCount + 6)) {
					return false;
				}

				outV.ScaleX.RawInt32 = BitStream.BitsToInt32(m_buffer, currentBitCount, bitCount);
				currentBitCount += bitCount;
				outV.ScaleY.RawInt32 = BitStream.BitsToInt32(m_buffer, currentBitCount, bitCount);
				currentBitCount += bitCount;
			}

			// read skew
			if (!BitStream.BitToBool(m_buffer, currentBitCount++)) {
				// no skew
				outV.RotateSkew0.SetToZero();
				outV.RotateSkew1.SetToZero();
			}
			else {
				skewBitCount = (int)BitStream.BitsToUInt32(m_buffer, currentBitCount, 5);
				currentBitCount += 5;

				// Two skew values plus the 5-bit translate width that follows them.
				if (!m_stream.ReadBits(m_buffer, ref totalByteCount, currentBitCount + 2 * skewBitCount + 5)) {
					return false;
				}

				outV.RotateSkew0.RawInt32 = BitStream.BitsToInt32(m_buffer, currentBitCount, skewBitCount);
				currentBitCount += skewBitCount;
				outV.RotateSkew1.RawInt32 = BitStream.BitsToInt32(m_buffer, currentBitCount, skewBitCount);
				currentBitCount += skewBitCount;
			}

			// read translate
			translateBitCount = (int)BitStream.BitsToUInt32(m_buffer, currentBitCount, 5);
			currentBitCount += 5;

			// Final step: both translate values, each translateBitCount bits wide.
			if (!m_stream.ReadBits(m_buffer, ref totalByteCount, currentBitCount + 2 * translateBitCount)) {
				return false;
			}

			outV.TranslateX = BitStream.BitsToInt32(m_buffer, currentBitCount, translateBitCount);
			outV.TranslateY = BitStream.BitsToInt32(m_buffer, currentBitCount + translateBitCount, translateBitCount);

			outByteCount += totalByteCount;
			return true;
		}

		public bool ReadSwfRgbTransform(ref ISwfColorTransform outV) {
			var a = new SwfRgbTransform();
			if (!ReadSwfRgbTransform(ref a)) {
				return false;
			}
			outV = a;
			return true;
		}

		/// <summary>
		/// Reads a color transform without alpha. The first bit of the first byte flags add terms,
		/// the second flags multiply terms, and 4 bits starting at bit 2 give the field width.
		/// Multiply terms precede add terms in the bits. A missing part becomes identity:
		/// multipliers one and additions zero.
		/// </summary>
		public bool ReadSwfRgbTransform(ref SwfRgbTransform outV) {
			if (m_stream.Read(m_buffer, 0, 1) != 1) {
				return false;
			}

			var unitBitCount = BitStream.BitsToByte(m_buffer[0], 2, 4);
			var currentBitCount = 6;
			var totalBitCount = currentBitCount;
			var totalByteCount = 1;
			var hasAdd = BitStream.BitToBool(m_buffer[0]);
			if (hasAdd == true) {
				totalBitCount += 3 * unitBitCount;
			}
			else {
				outV.TranslateRed = outV.TranslateGreen = outV.TranslateBlue = 0;
			}
			var hasMul = BitStream.BitToBool(m_buffer[0], 1);
			if (hasMul == true) {
				totalBitCount += 3 * unitBitCount;
			}
			else {
				outV.ScaleRed.SetToOne();
				outV.ScaleGreen.SetToOne();
				outV.ScaleBlue.SetToOne();
			}

			// Only the header byte is needed when neither part is present. Example: width 9 with
			// both parts needs 6 + 54 = 60 bits, which is 8 bytes.
			if (totalBitCount > currentBitCount) {
				if (!m_stream.ReadBits(m_buffer, ref totalByteCount, totalBitCount)) {
					return false;
				}
				if (hasMul == true) {
					outV.ScaleRed.RawInt16 = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					currentBitCount += unitBitCount;
					outV.ScaleGreen.RawInt16 = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					currentBitCount += unitBitCount;
					outV.ScaleBlue.RawInt16 = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					currentBitCount += unitBitCount;
				}
				if (hasAdd == true) {
					outV.TranslateRed = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					currentBitCount += unitBitCount;
					outV.TranslateGreen = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					outV.TranslateBlue = (short)BitStream.BitsToInt32(m_buffer, currentBitCount + unitBitCount, unitBitCount);
				}
			}
			return true;
		}

		public bool ReadSwfRgbaTransform(ref ISwfColorTransform outV) {
			var unused = 0;
			var a = new SwfRgbaTransform();
			if (!ReadSwfRgbaTransform(ref a, ref unused)) {
				return false;
			}
			outV = a;
			return true;
		}

		public bool ReadSwfRgbaTransform(ref ISwfColorTransform outV, ref int outByteCount) {
			var a = new SwfRgbaTransform();
			if (!ReadSwfRgbaTransform(ref a, ref outByteCount)) {
				return false;
			}
			outV = a;
			return true;
		}

		public bool ReadSwfRgbaTransform(ref SwfRgbaTransform outV) {
			var unused = 0;
			return ReadSwfRgbaTransform(ref outV, ref unused);
		}

		/// <summary>
		/// Same layout as the RGB version with a fourth, alpha, field in each part; this overload
		/// also reports the bytes used. Example: width 8 with both parts needs 6 + 64 = 70 bits,
		/// which is 9 bytes.
		/// </summary>
		public bool ReadSwfRgbaTransform(ref SwfRgbaTransform outV, ref int outByteCount) {
			if (m_stream.Read(m_buffer, 0, 1) != 1) {
				return false;
			}

			var unitBitCount = BitStream.BitsToByte(m_buffer[0], 2, 4);
			var currentBitCount = 6;
			var totalBitCount = currentBitCount;
			var hasAdd = BitStream.BitToBool(m_buffer[0]);
			var totalByteCount = 1;
			if (hasAdd == true) {
				totalBitCount += 4 * unitBitCount;
			}
			else {
				outV.TranslateRed = outV.TranslateGreen = outV.TranslateBlue = outV.TranslateAlpha = 0;
			}
			var hasMul = BitStream.BitToBool(m_buffer[0], 1);
			if (hasMul == true) {
				totalBitCount += 4 * unitBitCount;
			}
			else {
				outV.ScaleRed.SetToOne();
				outV.ScaleGreen.SetToOne();
				outV.ScaleBlue.SetToOne();
				outV.ScaleAlpha.SetToOne();
			}

			if (totalBitCount > currentBitCount) {
				if (!m_stream.ReadBits(m_buffer, ref totalByteCount, totalBitCount)) {
					return false;
				}
				if (hasMul == true) {
					outV.ScaleRed.RawInt16 = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					currentBitCount += unitBitCount;
					outV.ScaleGreen.RawInt16 = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					currentBitCount += unitBitCount;
					outV.ScaleBlue.RawInt16 = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					currentBitCount += unitBitCount;
					outV.ScaleAlpha.RawInt16 = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					currentBitCount += unitBitCount;
				}
				if (hasAdd == true) {
					outV.TranslateRed = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					currentBitCount += unitBitCount;
					outV.TranslateGreen = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					currentBitCount += unitBitCount;
					outV.TranslateBlue = (short)BitStream.BitsToInt32(m_buffer, currentBitCount, unitBitCount);
					outV.TranslateAlpha = (short)BitStream.BitsToInt32(m_buffer, currentBitCount + unitBitCount, unitBitCount);
				}
			}

			outByteCount += totalByteCount;
			return true;
		}

		/// <summary>
		/// Reads twenty 32-bit floats. The second digit of the field names changes every five
		/// values: the first five fill Matrix00 to Matrix40, the next five Matrix01 to Matrix41,
		/// and so on. It relies on m_buffer holding at least 80 bytes, as the constructor provides.
		/// </summary>
		public bool ReadSwfColorMatrix(ref SwfColorMatrix outV) {
			// fixed read
			if (m_stream.Read(m_buffer, 0, 80) != 80) {
				return false;
			}
			outV.Matrix00 = BitStream.ToSingle(m_buffer, 0);
			var i = 4;
			outV.Matrix10 = BitStream.ToSingle(m_buffer, i); outV.Matrix20 = BitStream.ToSingle(m_buffer, i += 4); outV.Matrix30 = BitStream.ToSingle(m_buffer, i += 4);
			outV.Matrix40 = BitStream.ToSingle(m_buffer, i += 4); outV.Matrix01 = BitStream.ToSingle(m_buffer, i += 4); outV.Matrix11 = BitStream.ToSingle(m_buffer, i += 4);
			outV.Matrix21 = BitStream.ToSingle(m_buffer, i += 4); outV.Matrix31 = BitStream.ToSingle(m_buffer, i += 4); outV.Matrix41 = BitStream.ToSingle(m_buffer, i += 4);
			outV.Matrix02 = BitStream.ToSingle(m_buffer, i += 4); outV.Matrix12 = BitStream.ToSingle(m_buffer, i += 4); outV.Matrix22 = BitStream.ToSingle(m_buffer, i += 4);
			outV.Matrix32 = BitStream.ToSingle(m_buffer, i += 4); outV.Matrix42 = BitStream.ToSingle(m_buffer, i += 4); outV.Matrix03 = BitStream.ToSingle(m_buffer, i += 4);
			outV.Matrix13 = BitStream.ToSingle(m_buffer, i += 4); outV.Matrix23 = BitStream.ToSingle(m_buffer, i += 4); outV.Matrix33 = BitStream.ToSingle(m_buffer, i += 4);
			outV.Matrix43 = BitStream.ToSingle(m_buffer, i + 4);

			return true;
		}

		public bool ReadInt16Array(ref short[] outV, int count) {
			var a = new short[count];
			if (!ReadInt16Array(a, 0, count)) {
				return false;
			}
			else {
				outV = a;
				return true;
			}
		}

		/// <summary>
		/// Reads count 16-bit values in chunks of at most 4096 values (8192 bytes).
		/// </summary>
		public bool ReadInt16Array(short[] outV, int index, int count) {
			const int arrayLength = 4096;
			var arraySize = 2 * (count < arrayLength ? (ushort)count : (ushort)arrayLength);

			if (m_buffer.Length < arraySize) {
				m_buffer = new byte[arraySize];
			}

			var k = index;
			var maxEndIndex = index + count;

			while (true) {
				if (m_stream.Read(m_buffer, 0, arraySize) != arraySize) {
					return false;
				}

				for (var j = 0; j < arraySize; j += 2) {
					outV[k] = BitStream.ToInt16(m_buffer, j);
					k++;
				}

				// end?
				if (k >= maxEndIndex) {
					break;
				}
				// change read length
				var left = maxEndIndex - k;
				if (arrayLength > left) {
					arraySize = 2 * (left < arrayLength ? (ushort)left : (ushort)arrayLength);
				}
			}

			return true;
		}

		public bool ReadSwfCodeTable(ref char[] outV, int count, bool wideCode) {
			var a = new char[count];
			if (!ReadSwfCodeTable(a, 0, count, wideCode)) {
				return false;
			}
			else {
				outV = a;
				return true;
			}
		}

		/// <summary>
		/// Wide codes are 16-bit characters, read in chunks of 4096; narrow codes are single bytes
		/// widened to char, read in chunks of 8192.
		/// </summary>
		public bool ReadSwfCodeTable(char[] outV, int index, int count, bool wideCode) {
			if (wideCode) {
				const int arrayLength = 4096;
				var arraySize = 2 * (count < arrayLength ? (ushort)count : (ushort)arrayLength);

				if (m_buffer.Length < arraySize) {
					m_buffer = new byte[arraySize];
				}

				var k = index;
				var maxEndIndex = index + count;
				do {
					if (m_stream.Read(m_buffer, 0, arraySize) != arraySize) {
						return false;
					}
					for (var j = 0; j < arraySize; j += 2) {
						outV[k] = (char)BitStream.ToUInt16(m_buffer, j);
						k++;
					}

					// end?
					if (k >= maxEndIndex) {
						break;
					}
					// change read length
					var left = maxEndIndex - k;
					if (arrayLength > left) {
						arraySize = 2 * (left < arrayLength ? (ushort)left : (ushort)arrayLength);
					}
				} while (true);
			}
			else {
				const int arrayLength = 8192;
				var arraySize = count < arrayLength ? (ushort)count : (ushort)arrayLength;

				if (m_buffer.Length < arraySize) {
					m_buffer = new byte[arraySize];
				}

				var k = index;
				var maxEndIndex = index + count;

				while (true) {
					if (m_stream.Read(m_buffer, 0, arraySize) != arraySize) {
						return false;
					}

					for (var j = 0; j < arraySize; j++) {
						outV[k] = (char)m_buffer[j];
						k++;
					}

					// end?
					if (k >= maxEndIndex) {
						break;
					}
					// change read length
					var left = maxEndIndex - k;
					if (arraySize > left) {
						arraySize = (left < arrayLength ? (ushort)left : (ushort)arrayLength);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// byteCount starts at 4 for the id and depth and grows by the matrix size; a color
		/// transform is read only when the body is longer than that. Example: a 10-byte body with a
		/// 3-byte matrix leaves 3 bytes, so a transform is read.
		/// </summary>
		private static string ReadDefinePlaceObjectTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			var byteCount = 4;
			if (stream.Read(buffer, 0, 4) != 4) {
				return NoTag;
			}
			var tag = new SwfPlaceObjectTag();
			// character
			tag.Character = tagReader.m_mapDefinitionProc(BitStream.ToUInt16(buffer, 0)) as SwfVisualTag;
			// depth
			tag.Depth = BitStream.ToUInt16(buffer, 2);
			// matrix
			var matrix = new SwfMatrix();
			if (!tagReader.ReadSwfMatrix(ref matrix, ref byteCount)) {
				return NoTag;
			}
			tag.Matrix = matrix;
			// color transform
			if (length > byteCount) {
				var rgbTransform = new SwfRgbTransform();
				if (!tagReader.ReadSwfRgbTransform(ref rgbTransform)) {
					return NoTag;
				}
				tag.ColorTransform = rgbTransform;
			}
			outTag = tag;
			return null;
		}

		/// <summary>
		/// The 3 bytes are the flags and depth; the rest of the body length, floored at zero, is
		/// passed on.
		/// </summary>
		private static string ReadDefinePlaceObject2Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 3) != 3) {
				return NoTag;
			}
			var tag = new SwfPlaceObject2Tag();
			// flags
			tag.PlacementFlags.RawByte = buffer[0];
			// depth
			tag.Depth = BitStream.ToUInt16(buffer, 1);
			// content
			var err = tagReader.ProcessPo2BaseTag(tag, length <= 3 ? 0 : length - 3);
			if (err != null) {
				return err;
			}
			// clip action
			if (tag.PlacementFlags.HasClipActions) {
				err = tagReader.ProcessClipActions(ref tag.ClipActions);
				if (err != null) {
					return err;
				}
			}
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Flags are 16 bits here. Fields follow in stream order: class name, the content shared
		/// with PlaceObject2, filters, blend mode, the cache-as-bitmap byte and clip actions. Each
		/// of these is read only when its flag is set.
		/// </summary>
		private static string ReadDefinePlaceObject3Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 4) != 4) {
				return NoTag;
			}
			var tag = new SwfPlaceObject3Tag();
			// flags
			tag.PlacementFlags.RawUInt16 = BitStream.ToUInt16(buffer, 0);
			// depth
			tag.Depth = BitStream.ToUInt16(buffer, 2);

			// class name
			if (tag.PlacementFlags.HasClassName || (tag.PlacementFlags.HasImage && tag.PlacementFlags.HasCharacter)) {
				// A class name is also read when both the image and character flags are set, even
				// without the class-name flag.
				if (!tagReader.ReadString(ref tag.ClassName)) {
					return NoTag;
				}
			}

			// content
			var error = tagReader.ProcessPo2BaseTag(tag, length <= 4 ? 0 : length - 4);
			if (error != null) {
				return error;
			}

			// filter
			if (tag.PlacementFlags.HasFilters) {
				error = tagReader.ProcessFilterList(ref tag.Filters);
				if (error != null) {
					return error;
				}
			}

			// blend mode
			if (tag.PlacementFlags.HasBlendMode) {
				if (stream.Read(buffer, 0, 1) != 1) {
					return NoTag;
				}
				tag.BlendMode = (SwfBlendMode)buffer[0];
			}

			// opaque bitmap
			if (tag.PlacementFlags.HasCacheAsBitmap && !tagReader.ReadByte(ref tag.CacheAsBitmap)) {
				return NoTag;
			}

			// clip action
			if (tag.PlacementFlags.HasClipActions) {
				error = tagReader.ProcessClipActions(ref tag.ClipActions);
				if (error != null) {
					return error;
				}
			}

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads the optional fields shared by PlaceObject2 and PlaceObject3 in stream order:
		/// character id, matrix, color transform with alpha, ratio, name and clip depth. Fields
		/// whose flag is clear keep the values they already had.
		/// </summary>
		private string ProcessPo2BaseTag(SwfPlaceObject2BaseTag outTag, uint bodyLength) {
			if (outTag.PlacementFlags.HasCharacter) {
				ushort spriteId = 0;
				if (!ReadUInt16(ref spriteId)) {
					return NoTag;
				}
				outTag.Character = m_mapDefinitionProc(spriteId) as SwfVisualTag;
			}
			if (outTag.PlacementFlags.HasMatrix) {
				var matrix = new SwfMatrix();
				if (!ReadSwfMatrix(ref matrix)) {
					return NoTag;
				}
				outTag.Matrix = matrix;
			}
			if (outTag.PlacementFlags.HasColorTransform && !ReadSwfRgbaTransform(ref outTag.ColorTransform)) {
				return NoTag;
			}
			if (outTag.PlacementFlags.HasRatio && !ReadUInt16(ref outTag.Ratio)) {
				return NoTag;
			}
			if (outTag.PlacementFlags.HasName && !ReadString(ref outTag.Name)) {
				return NoTag;
			}
			if (outTag.PlacementFlags.HasClipDepth && !ReadUInt16(ref outTag.ClipDepth)) {
				return NoTag;
			}
			return null;
		}

		private string ProcessFilterList(ref ISwfFilter[] outV) {
			var unused = 0;
			return ProcessFilterList(ref outV, ref unused);
		}
		/// <summary>
		/// Reads a one-byte count, then that many filters, each led by a type byte. outByteCount
		/// gains one for the count and, for each filter, its body plus the type byte, e.g. 23 + 1 =
		/// 24 for a drop shadow. An unknown type fails with InvalidFormat, since its size cannot be
		/// known.
		/// </summary>
		private string ProcessFilterList(ref ISwfFilter[] outV, ref int outByteCount) {
			byte filterCount = 0;
			if (!ReadByte(ref filterCount)) {
				return NoTag;
			}
			outByteCount++;
			// A count of zero gives an empty array.
			outV = new ISwfFilter[filterCount];

			for (uint i = 0; i < filterCount; i++) {
				if (m_stream.Read(m_buffer, 0, 1) != 1) {
					return NoTag;
				}

				switch ((SwfFilterType)m_buffer[0]) {
					case SwfFilterType.DropShadow: {
							if (m_stream.Read(m_buffer, 0, 23) != 23) {
								return NoTag;
							}

							var filterTag = new SwfDropShadowFilter();
							filterTag.Color = ToRgba(m_buffer, 0);
							filterTag.BlurX.RawInt32 = BitStream.ToInt32(m_buffer, 4);
							filterTag.BlurY.RawInt32 = BitStream.ToInt32(m_buffer, 8);
							filterTag.Angle.RawInt32 = BitStream.ToInt32(m_buffer, 12);
							filterTag.Distance.RawInt32 = BitStream.ToInt32(m_buffer, 16);
							filterTag.Strength.RawInt16 = BitStream.ToInt16(m_buffer, 20);
							filterTag.FilterFlags.RawByte = m_buffer[22];
							outV[i] = filterTag;
							outByteCount += 24;
							break;
						}
					case SwfFilterType.Blur: {
							if (m_stream.Read(m_buffer, 0, 9) != 9) {
								return NoTag;
							}

							var filterTag = new SwfBlurFilter();
							filterTag.BlurX.RawInt32 = BitStream.ToInt32(m_buffer, 0);
							filterTag.BlurY.RawInt32 = BitStream.ToInt32(m_buffer, 4);
							filterTag.FilterFlags.RawByte = m_buffer[8];
							outV[i] = filterTag;
							outByteCount += 10;
							break;
						}
					case SwfFilterType.Glow: {
							if (m_stream.Read(m_buffer, 0, 15) != 15) {
								return NoTag;
							}

							var filterTag = new SwfGlowFilter();
							filterTag.Color = ToRgba(m_buffer, 0);
							filterTag.BlurX.RawInt32 = BitStream.ToInt32(m_buffer, 4);
							filterTag.BlurY.RawInt32 = BitStream.ToInt32(m_buffer, 8);
							filterTag.Strength.RawInt16 = BitStream.ToInt16(m_buffer, 12);
							filterTag.FilterFlags.RawByte = m_buffer[14];
							outV[i] = filterTag;
							outByteCount += 16;
							break;
						}
					case SwfFilterType.Bevel: {
							if (m_stream.Read(m_buffer, 0, 27) != 27) {
								return NoTag;
							}

							var filterTag = new SwfBevelFilter();
							filterTag.ShadowColor = ToRgba(m_buffer, 0);
							filterTag.HighlightColor = ToRgba(m_buffer, 4);
							filterTag.BlurX.RawInt32 = BitStream.ToInt32(m_buffer, 8);
							filterTag.BlurY.RawInt32 = BitStream.ToInt32(m_buffer, 12);
							filterTag.Angle.RawInt32 = BitStream.ToInt32(m_buffer, 16);
							filterTag.Distance.RawInt32 = BitStream.ToInt32(m_buffer, 20);
							filterTag.Strength.RawInt16 = BitStream.ToInt16(m_buffer, 24);
							filterTag.FilterFlags.RawByte = m_buffer[26];
							outV[i] = filterTag;
							outByteCount += 28;
							break;
						}
					case SwfFilterType.GradientGlow: {
							var filterTag = new SwfGradientGlowFilter();
							if (!ProcessGradientFilter(filterTag, ref outByteCount)) {
								return NoTag;
							}
							outV[i] = filterTag;
							// ProcessGradientFilter has already added its own bytes; this adds the
							// type byte.
							outByteCount += 1;
							break;
						}
					// The 10 bytes are the column count, row count, divisor and bias; the matrix
					// values, a color and a flags byte follow in one second read.
					case SwfFilterType.Convolution: {
							if (m_stream.Read(m_buffer, 0, 10) != 10) {
								return NoTag;
							}

							var xCount = m_buffer[0];
							var yCount = m_buffer[1];

							var filterTag = new SwfConvolutionFilter();
							filterTag.Divisor = BitStream.ToSingle(m_buffer, 2);
							filterTag.Bias = BitStream.ToSingle(m_buffer, 6);

							// Argb(SwfRgba) + Flags
							var typeOffset = 4 * yCount * xCount;
							// Example: a 3 by 3 kernel has 36 bytes of values, so the second read
							// is 41 bytes, with the color at 36 and the flags at 40.
							var count = typeOffset + 5;

							if (m_buffer.Length < count) {
								m_buffer = new byte[count];
							}

							if (m_stream.Read(m_buffer, 0, count) != count) {
								return NoTag;
							}

							var matValue = new float[xCount, yCount];
							int j;

							for (var k = 0; k < xCount; k++) {
								for (j = 0; j < yCount; j++) {
									// Values are stored row after row, so column k of row j sits
									// at byte 4 * (k + xCount * j); in a 3 by 3 kernel, column 1
									// of row 2 is at byte 28.
									matValue[k, j] = BitStream.ToSingle(m_buffer, 4 * (k + (xCount * j)));
								}
							}
							filterTag.Matrix = matValue;
							filterTag.Color = ToRgba(m_buffer, typeOffset);
							filterTag.FilterFlags.RawByte = m_buffer[typeOffset + 4];

							outV[i] = filterTag;
							// Adds the 10-byte head, the type byte and the second read.
							outByteCount += 11 + count;
							break;
						}
					case SwfFilterType.ColorMatrix: {
							var filterTag = new SwfColorMatrixFilter();
							if (!ReadSwfColorMatrix(ref filterTag.ColorMatrix)) {
								return NoTag;
							}
							outV[i] = filterTag;
							// 80 bytes of floats plus the type byte.
							outByteCount += 81;
							break;
						}
					case SwfFilterType.GradientBevel: {
							var filterTag = new SwfGradientBevelFilter();
							if (!ProcessGradientFilter(filterTag, ref outByteCount)) {
								return NoTag;
							}
							outV[i] = filterTag;
							outByteCount += 1;
							break;
						}
					default: {
							return Error.InvalidFormat;
						}
				}
			}
			return null;
		}

		/// <summary>
		/// Reads a color count, then one block of 5 bytes per color plus 19: all colors (4 bytes
		/// each), all ratios (1 byte each), then blur x, blur y, angle and distance (4 bytes each),
		/// strength (2) and a flags byte. Example: 3 colors give a 34-byte read with the blur at
		/// offset 15. outByteCount includes the count byte.
		/// </summary>
		private bool ProcessGradientFilter(SwfGradientFilter outV, ref int outByteCount) {
			int j, currentOffset, newOffset, itemCount;

			// number of color
			byte colorCount = 0;
			if (!ReadByte(ref colorCount)) {
				return false;
			}
			currentOffset = 5 * colorCount;
			newOffset = currentOffset + 19;

			if (m_buffer.Length < newOffset) {
				m_buffer = new byte[newOffset];
			}
			if (m_stream.Read(m_buffer, 0, newOffset) != newOffset) {
				return false;
			}
			itemCount = colorCount;
			var gradient = new SwfGradientRecord[itemCount];
			for (j = 0; j < itemCount; j++) {
				gradient[j].Color = ToRgba(m_buffer, 4 * j);
				gradient[j].Ratio = m_buffer[4 * itemCount + j];
			}
			outV.Records = gradient;

			outV.BlurX.RawInt32 = BitStream.ToInt32(m_buffer, currentOffset);
			outV.BlurY.RawInt32 = BitStream.ToInt32(m_buffer, 4 + currentOffset);
			outV.Angle.RawInt32 = BitStream.ToInt32(m_buffer, 8 + currentOffset);
			outV.Distance.RawInt32 = BitStream.ToInt32(m_buffer, 12 + currentOffset);
			outV.Strength.RawInt16 = BitStream.ToInt16(m_buffer, 16 + currentOffset);
			outV.FilterFlags.RawByte = m_buffer[18 + currentOffset];

			outByteCount += 1 + newOffset;
			return true;
		}

		/// <summary>
		/// A 2-byte character id resolved through the map, then a 2-byte depth.
		/// </summary>
		private static string ReadRemoveObjectTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 4) != 4) {
				return NoTag;
			}
			var tag = new SwfRemoveObjectTag();
			tag.Character = tagReader.m_mapDefinitionProc(BitStream.ToUInt16(buffer, 0)) as SwfVisualTag;
			tag.Depth = BitStream.ToUInt16(buffer, 2);
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Only a depth; the object at that depth is what gets removed.
		/// </summary>
		private static string ReadRemoveObject2Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var tag = new SwfRemoveObject2Tag();
			if (!tagReader.ReadUInt16(ref tag.Depth)) {
				return NoTag;
			}
			outTag = tag;
			return null;
		}

		/// <summary>
		/// The first offset-table entry is the table's own size in bytes, and each entry takes two
		/// bytes, so half of it is the glyph count; e.g. a first offset of 10 means 5 glyphs. The
		/// two bytes already read are copied in and the rest of the table is read, after which
		/// glyph shapes are read one after another from the stream.
		/// </summary>
		private static string ReadDefineFontTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 4) != 4) {
				return NoTag;
			}
			var defineFontTag = new SwfDefineFontTag();
			defineFontTag.CharacterId = BitStream.ToUInt16(buffer, 0);
			var table0 = BitStream.ToUInt16(buffer, 2);
			// A first entry below 2 gives zero glyphs and an empty Shapes array.
			var shapeCount = table0 / 2;
			defineFontTag.Shapes = new List<SwfPath>[shapeCount];

			// shape offset
			if (shapeCount > 0) {
				var offsetTable = new byte[table0];
				offsetTable[0] = buffer[2];
				offsetTable[1] = buffer[3];
				if (stream.Read(offsetTable, 2, table0 - 2) != table0 - 2) {
					return NoTag;
				}
				try {
					for (var i = 0; i < shapeCount; i++) {
						var error = tagReader.m_styleReader.ReadShape(ref defineFontTag.Shapes[i], tagReader.m_styleReader.DefineShapeConditionalReader);
						if (error != null) {
							return error;
						}
						defineFontTag.Shapes[i].TrimExcess();
					}
				}
				finally {
					tagReader.m_styleReader.Clear();
				}
			}
			outTag = defineFontTag;
			return null;
		}

		/// <summary>
		/// The font must already be defined as a DefineFont, otherwise the tag is rejected. A
		/// name-length byte precedes the name, and the code table holds one entry per glyph of that
		/// font. Only the first info tag for a font is attached; later ones are returned but leave
		/// the font as it was.
		/// </summary>
		private static string ReadDefineFontInfoTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {

			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 3) != 3) {
				return NoTag;
			}
			var tDefineFontTag = tagReader.m_mapDefinitionProc(BitStream.ToUInt16(buffer, 0)) as SwfDefineFontTag;
			if (tDefineFontTag == null) {
				return Error.InvalidFormat;
			}
			var tInfoTag = new SwfDefineFontTag.FontInfoTag();
			// A zero name length leaves FontName unset.
			if (buffer[2] > 0 && !tagReader.ReadFixedString(ref tInfoTag.FontName, buffer[2])) {
				return NoTag;
			}

			if (stream.Read(buffer, 0, 1) != 1) {
				return NoTag;
			}
			tInfoTag.FontInfoFlags.RawByte = buffer[0];

			if (!tagReader.ReadSwfCodeTable(ref tInfoTag.CodeTable, tDefineFontTag.Shapes.Length, tInfoTag.FontInfoFlags.WideCode)) {
				return NoTag;
			}
			if (tDefineFontTag.FontInfo == null) {
				tDefineFontTag.FontInfo = tInfoTag;
			}
			outTag = tInfoTag;
			return null;
		}

		/// <summary>
		/// Adds a language byte after the flags and, unlike DefineFontInfo, always replaces the
		/// font's info.
		/// </summary>
		private static string ReadDefineFontInfo2Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 3) != 3) {
				return NoTag;
			}
			var fontTag = tagReader.m_mapDefinitionProc(BitStream.ToUInt16(buffer, 0)) as SwfDefineFontTag;
			if (fontTag == null) {
				return Error.InvalidFormat;
			}
			var infoTag = new SwfDefineFontTag.FontInfo2Tag();
			if (buffer[2] > 0 && !tagReader.ReadFixedString(ref infoTag.FontName, buffer[2])) {
				return NoTag;
			}

			if (stream.Read(buffer, 0, 2) != 2) {
				return NoTag;
			}
			infoTag.FontInfoFlags.RawByte = buffer[0];
			infoTag.LanguageCode = buffer[1];

			if (!tagReader.ReadSwfCodeTable(ref infoTag.CodeTable, fontTag.Shapes.Length, infoTag.FontInfoFlags.WideCode)) {
				return NoTag;
			}
			fontTag.FontInfo = infoTag;
			outTag = infoTag;
			return null;
		}

		/// <summary>
		/// DefineFont2 and DefineFont3 share one parser and differ only in the conditional reader
		/// used for glyph shapes.
		/// </summary>
		private static string ReadDefineFont2Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var fontTag = new SwfDefineFont2Tag();
			var err = tagReader.ProcessDefineFontTag(fontTag, length, tagReader.m_styleReader.DefineShape3ConditionalReader);
			if (err != null) {
				return err;
			}
			outTag = fontTag;
			return null;
		}

		private static string ReadDefineFont3Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var fontTag = new SwfDefineFont3Tag();
			var err = tagReader.ProcessDefineFontTag(fontTag, length, tagReader.m_styleReader.DefineShape4ConditionalReader);
			if (err != null) {
				return err;
			}
			outTag = fontTag;
			return null;
		}

		/// <summary>
		/// The 5-byte head holds the id, flags, language and name length. Then come the glyph
		/// count, an offset table whose last entry ends the glyph data, the glyph shapes and the
		/// code table. When HasLayout is set, ascent, descent, leading, advances, bounds and
		/// kerning pairs follow. Both branches leave ascent, descent and leading at offsets 4, 6
		/// and 8 of m_buffer for the shared layout code.
		/// </summary>
		private string ProcessDefineFontTag(SwfDefineFont2BaseTag outTag, uint length, SwfStyleReader.ConditionalReader morphReader) {
			if (m_stream.Read(m_buffer, 0, 5) != 5) {
				return NoTag;
			}
			outTag.CharacterId = BitStream.ToUInt16(m_buffer, 0);
			outTag.FontFlags.RawByte = m_buffer[2];
			outTag.LanguageCode = m_buffer[3];
			// A zero name length leaves FontName unset.
			if (m_buffer[4] > 0 && !ReadFixedString(ref outTag.FontName, m_buffer[4])) {
				return NoTag;
			}

			// glyph, char table
			ushort glyphCount = 0;
			if (!ReadUInt16(ref glyphCount)) {
				return NoTag;
			}
			outTag.Shapes = new List<SwfPath>[glyphCount];

			// glyphCount is unsigned, so this branch is the zero case.
			if (glyphCount <= 0) {
				// offset table is not asigned.
				if (outTag.FontFlags.HasLayout) {
					// With no glyphs, the 4- or 2-byte field before the layout is read along with
					// it so that ascent lands at index 4 either way: wide reads 12 bytes from
					// index 0 and narrow reads 10 from index 2. The kerning count then sits at
					// index 10.
					if (outTag.FontFlags.WideOffset) {
						if (m_stream.Read(m_buffer, 0, 12) != 12) {
							return NoTag;
						}
					}
					else {
						if (m_stream.Read(m_buffer, 2, 10) != 10) {
							return NoTag;
						}
					}
				}
			}
			else {
				// offet tables

				bool wideOffset = outTag.FontFlags.WideOffset;
				// glyphCount + 1 entries, the last one marking where the code table begins; e.g. 3
				// narrow glyphs give 8 bytes.
				int offsetLength = wideOffset ? (glyphCount + 1) << 2 : (glyphCount + 1) << 1;

				var offsetTable = new byte[offsetLength]; // glyphCount + 1
				if (m_stream.Read(offsetTable, 0, offsetLength) != offsetLength) {
					return NoTag;
				}

				uint outLength;
				if (wideOffset) {
					outLength = BitStream.ToUInt32(offsetTable, offsetLength - 4);
				}
				else {
					outLength = BitStream.ToUInt16(offsetTable, offsetLength - 2);
				}
				uint actualByteCount;
				try {
					// Seeding with the table size makes ByteCount measure from the start of the
					// offset table, the same base as the table's last entry.
					m_styleReader.ByteCount = (uint)offsetLength;

					for (var i = 0; i < glyphCount; i++) {
						string error = m_styleReader.ReadShape(ref outTag.Shapes[i], morphReader);
						if (error != null) {
							return error;
						}
						outTag.Shapes[i].TrimExcess();
					}
					actualByteCount = m_styleReader.ByteCount;
				}
				finally {
					m_styleReader.Clear();
				}

				// Shape data that ends before the code table leaves padding, which is skipped;
				// shape data running past it is corrupt.
				if (actualByteCount != outLength) {
					if (actualByteCount > outLength) {
						return Error.InvalidFormat;
					}
					else {
						if (!m_stream.Skip(ref m_buffer, outLength - actualByteCount)) {
							return NoTag;
						}
					}
				}

				// One code per glyph. With HasLayout, the 6 bytes of ascent, descent and leading
				// read next go to index 4, matching where the zero-glyph branch puts them.
				if (!ReadSwfCodeTable(ref outTag.CodeTable, glyphCount, outTag.FontFlags.WideCode)) {
					return NoTag;
				}

				// layout
				if (outTag.FontFlags.HasLayout && m_stream.Read(m_buffer, 4, 6) != 6) {
					return NoTag;
				}
			}

			// layout
			if (outTag.FontFlags.HasLayout) {
				var layout = new SwfFontLayout {
					Ascent = BitStream.ToInt16(m_buffer, 4),
					Descent = BitStream.ToInt16(m_buffer, 6),
					Leading = BitStream.ToInt16(m_buffer, 8)
				};
				ushort kerningCount = 0;
				// With no glyphs there are no advance or bounds tables, and the kerning count is
				// already in the buffer.
				if (glyphCount <= 0) {
					kerningCount = BitStream.ToUInt16(m_buffer, 10);
				}
				else {
					if (!ReadInt16Array(ref layout.AdvanceTable, glyphCount)) {
						return NoTag;
					}
					var bounds = new RectI[glyphCount];
					for (var i = 0; i < glyphCount; i++) {
						if (!ReadSwfRectangle(ref bounds[i])) {
							return NoTag;
						}
					}
					layout.BoundsTable = bounds;
					if (!ReadUInt16(ref kerningCount)) {
						return NoTag;
					}
				}
				if (kerningCount > 0) {
					var table = new SwfFontLayout.Kerning[kerningCount];

					if (outTag.FontFlags.WideCode) {
						// Wide kerning records are 6 bytes: two 16-bit codes and a signed
						// adjustment, at most 1365 per chunk (8190 bytes). Narrow records are 4
						// bytes, at most 2048 per chunk.
						const int arrayLength = 4095 / 3;
						var arraySize = 6 * (kerningCount < arrayLength ? kerningCount : (ushort)arrayLength);

						if (m_buffer.Length < arraySize) {
							m_buffer = new byte[arraySize];
						}

						var k = 0;
						do {
							if (m_stream.Read(m_buffer, 0, arraySize) != arraySize) {
								return NoTag;
							}

							for (int j = 0; j < arraySize; j += 6) {
								table[k].Code1 = (char)BitStream.ToUInt16(m_buffer, j);
								table[k].Code2 = (char)BitStream.ToUInt16(m_buffer, j + 2);
								table[k].Adjustment = BitStream.ToInt16(m_buffer, j + 4);
								k++;
							}

							// end?
							if (k >= kerningCount) {
								break;
							}
							// change read length
							var left = kerningCount - k;
							if (arrayLength > left) {
								arraySize = 6 * (left < arrayLength ? (ushort)left : (ushort)arrayLength);
							}
						} while (true);
					}
					else {
						const int arrayLength = 2048;
						var arraySize = 4 * (kerningCount < arrayLength ? kerningCount : (ushort)arrayLength);

						if (m_buffer.Length < arraySize) {
							m_buffer = new byte[arraySize];
						}

						var k = 0;
						do {
							if (m_stream.Read(m_buffer, 0, arraySize) != arraySize) {
								return NoTag;
							}

							for (var j = 0; j < arraySize; j += 4) {
								table[k].Code1 = (char)m_buffer[j];
								table[k].Code2 = (char)m_buffer[j + 1];
								table[k].Adjustment = BitStream.ToInt16(m_buffer, j + 2);
								k++;
							}

							// end?
							if (k >= kerningCount) {
								break;
							}
							// change read length
							var left = kerningCount - k;
							if (arrayLength > left) {
								arraySize = 4 * (left < arrayLength ? (ushort)left : (ushort)arrayLength);
							}
						} while (true);
					}
					layout.KerningTable = table;
				}
				outTag.FontLayout = layout;
			}
			return null;
		}

		private static string ReadDefineTextTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var tag = new SwfDefineTextTag();
			var err = tagReader.ProcessDefineTextTag(tag, length, tagReader.m_styleReader.DefineShapeConditionalReader);
			if (err != null) {
				return err;
			}
			outTag = tag;
			return null;
		}

		private static string ReadDefineText2Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var tag = new SwfDefineText2Tag();
			var err = tagReader.ProcessDefineTextTag(tag, length, tagReader.m_styleReader.DefineShape3ConditionalReader);
			if (err != null) {
				return err;
			}
			outTag = tag;
			return null;
		}

		/// <summary>
		/// After the id, bounds and matrix, two bytes give the bit widths of the glyph index and
		/// the advance. Records follow while their flags byte is nonzero, and none are read when
		/// both widths are zero. Each record has optional font id, color, x, y and height fields, a
		/// glyph count and a bit-packed glyph array; the color size and decoding come from the
		/// conditional reader passed in.
		/// </summary>
		private string ProcessDefineTextTag(SwfDefineTextBaseTag outTag, uint bodyLength, SwfStyleReader.ConditionalReader hasColor) {
			if (!ReadUInt16(ref outTag.CharacterId)) {
				return NoTag;
			}
			if (!ReadSwfRectangle(ref outTag.Bounds)) {
				return NoTag;
			}
			if (!ReadSwfMatrix(ref outTag.Matrix)) {
				return NoTag;
			}
			if (m_stream.Read(m_buffer, 0, 3) != 3) {
				return NoTag;
			}
			ushort glyphBitCount = m_buffer[0];
			ushort advanceBitCount = m_buffer[1];
			var totalBitCount = (ushort)(glyphBitCount + advanceBitCount);

			// field
			SwfTextRecord record;
			var records = new List<SwfTextRecord>();
			if (m_buffer[2] != 0 && totalBitCount > 0) {
				// records
				var recordValue = m_buffer[2];
				var colorLength = hasColor.ColorByteCount;
				ushort maxArray;
				var remainder = totalBitCount % 8;
				// maxArray bounds one chunk at 65536 bits, or at 65529 when the entry width leaves
				// odd bit alignments. Example: width 12 (remainder 4) gives 5461 entries, and
				// width 13 gives 65529 / 13 = 5040.
				if (remainder == 0 || remainder == 4) {
					maxArray = (ushort)(65536 / totalBitCount);
				}
				else {
					maxArray = (ushort)((65536 - 7) / totalBitCount);
				}

				do {
					record = new SwfTextRecord();
					record.RecordFlags.RawByte = recordValue;
					// One byte for the glyph count plus the flagged fields; HasFont covers both
					// the 2-byte font id and the 2-byte height.
					var len = 1; // maximum byte count
					if (record.RecordFlags.HasX) {
						len += 2;
					}
					if (record.RecordFlags.HasY) {
						len += 2;
					}
					if (record.RecordFlags.HasColor) {
						len += colorLength;
					}
					if (record.RecordFlags.HasFont) {
						len += 4;
					}
					if (m_stream.Read(m_buffer, 0, len) != len) {
						return NoTag;
					}

					// The fields come in stream order: font id, color, x, y and height, with the
					// glyph count at the final offset.
					var offset = 0;
					if (record.RecordFlags.HasFont) {
						record.Font = m_mapDefinitionProc(BitStream.ToUInt16(m_buffer, 0)) as SwfDefineFontBaseTag;
						offset = 2;
					}
					if (record.RecordFlags.HasColor) {
						record.Color = hasColor.ToColor(m_buffer, offset);
						offset += colorLength;
					}
					if (record.RecordFlags.HasX) {
						record.Point.X = BitStream.ToInt16(m_buffer, offset);
						offset += 2;
					}
					if (record.RecordFlags.HasY) {
						record.Point.Y = BitStream.ToInt16(m_buffer, offset);
						offset += 2;
					}
					if (record.RecordFlags.HasFont) {
						record.FontHeight = BitStream.ToUInt16(m_buffer, offset);
						offset += 2;
					}
					var glyphCount = m_buffer[offset];
					var glyphs = new SwfTextRecord.Glyph[glyphCount];

					int i, currentPosition;
					if (glyphCount > 0) {
						// glyph table
						var endIndex = Math.Min(maxArray, glyphCount);
						// arraySize is in bits: the glyphs in this chunk times the entry width.
						// Example: 10 glyphs at 12 bits is 120 bits, or 15 bytes.
						var arraySize = totalBitCount * endIndex; // bit
						// 4bit vs 4bit padding = (totalBitCount * maxArray) % 8 == 0				     <= 4bit vs 4bit
						// 4bit vs 1bit padding = (totalBitCount * maxArray) % 8 == 0, endpadding = 7 	 <= 1bit vs 4bit, 1bit vs 1bit
						// 1bit vs 1bit padding = (totalBitCount * maxArray) % 8 == 1, endpadding = 0 	 <= 1bit vs 1bit
						var byteCount = (arraySize + 7) >> 3;

						if (m_buffer.Length < byteCount) {
							m_buffer = new byte[byteCount];
						}

						i = 0;
						currentPosition = 0;
						offset = 0;
						do {
							var endBit = currentPosition + arraySize;
							// offset counts the bytes in m_buffer, and endBit is the bit position
							// this chunk must reach.
							if (!m_stream.ReadBits(m_buffer, ref offset, endBit)) {
								return NoTag;
							}

							// read
							if (glyphBitCount <= 32 && advanceBitCount <= 32) {
								// index 32bit adv 32bit
								while (currentPosition < endBit) {
									// Widths up to 32 bits are read whole. The branches below
									// handle wider fields by starting 32 bits before the field's
									// end, so only its last 32 bits are kept.
									glyphs[i].Index = BitStream.BitsToUInt32(m_buffer, currentPosition, glyphBitCount);
									glyphs[i].Advance = BitStream.BitsToInt32(m_buffer, currentPosition + glyphBitCount, advanceBitCount);
									i++;
									currentPosition += totalBitCount;
								}
							}
							else if (glyphBitCount <= 32) {
								// index 32bit adv 64bit
								while (currentPosition < endBit) {
									glyphs[i].Index = BitStream.BitsToUInt32(m_buffer, currentPosition, glyphBitCount);
									glyphs[i].Advance = BitStream.BitsToInt32(m_buffer, currentPosition + glyphBitCount + advanceBitCount - 32, 32);
									i++;
									currentPosition += totalBitCount;
								}
							}
							else if (advanceBitCount <= 32) {
								// index 64bit adv 32bit
								while (currentPosition < endBit) {
									glyphs[i].Index = BitStream.BitsToUInt32(m_buffer, currentPosition + glyphBitCount - 32, 32);
									glyphs[i].Advance = BitStream.BitsToInt32(m_buffer, currentPosition + glyphBitCount, advanceBitCount);
									i++;
									currentPosition += totalBitCount;
								}
							}
							else {
								// index 64bit adv 64bit
								while (currentPosition < endBit) {
									glyphs[i].Index = BitStream.BitsToUInt32(m_buffer, currentPosition + glyphBitCount - 32, 32);
									glyphs[i].Advance = BitStream.BitsToInt32(m_buffer, currentPosition + glyphBitCount + advanceBitCount - 32, 32);
									i++;
									currentPosition += totalBitCount;
								}
							}

							// end?
							if (i >= glyphCount) {
								break;
							}
							// change read length
							var left = glyphCount - i;
							if (maxArray > left) {
								endIndex = (ushort)Math.Min(maxArray, left);
								arraySize = totalBitCount * endIndex;
							}
							// Before the next chunk, fully used bytes leave the count and a partly
							// used byte is copied back, so currentPosition, reduced to a bit
							// offset below 8, still points at the next entry.
							offset -= (currentPosition / 8);
							if ((currentPosition % 8) != 0) {
								m_buffer[offset - 1] = m_buffer[currentPosition / 8];
							}
							currentPosition = currentPosition % 8;
						} while (true);
					}
					record.Glyphs = glyphs;
					records.Add(record);

					// record end
					if (!ReadByte(ref recordValue)) {
						return NoTag;
					}
				} while (recordValue != 0);
				records.TrimExcess();
			}
			outTag.Records = records;
			return null;
		}

		/// <summary>
		/// After the id, bounds and 16-bit flags, the flagged fixed fields are read in one block:
		/// font id and height (4), color (4), max length (2) and layout (9: an alignment byte, then
		/// left margin, right margin, indent and leading, 2 bytes each). A missing color defaults
		/// to black. The variable name is always present; the initial text only with HasText.
		/// </summary>
		private static string ReadDefineEditTextTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 2) != 2) {
				return NoTag;
			}
			var tag = new SwfDefineEditTextTag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			if (!tagReader.ReadSwfRectangle(ref tag.Bounds)) {
				return NoTag;
			}

			if (stream.Read(buffer, 0, 2) != 2) {
				return NoTag;
			}
			tag.EditTextFlags.RawUInt16 = BitStream.ToUInt16(buffer, 0);
			var filedLength = 0;
			if (tag.EditTextFlags.HasFont) {
				filedLength += 4;
			}
			if (tag.EditTextFlags.HasColor) {
				filedLength += 4;
			}
			if (tag.EditTextFlags.HasMaxLength) {
				filedLength += 2;
			}
			if (tag.EditTextFlags.HasLayout) {
				filedLength += 9;
			}

			if (stream.Read(buffer, 0, filedLength) != filedLength) {
				return NoTag;
			}

			var offset = 0;
			if (tag.EditTextFlags.HasFont) {
				tag.Font = tagReader.m_mapDefinitionProc(BitStream.ToUInt16(buffer, 0)) as SwfDefineFont2BaseTag;
				tag.FontHeight = BitStream.ToUInt16(buffer, 2);
				offset = 4;
			}
			if (tag.EditTextFlags.HasColor) {
				tag.Color = ToRgba(buffer, offset);
				offset += 4;
			}
			else {
				tag.Color = Argb.Black;
			}
			if (tag.EditTextFlags.HasMaxLength) {
				tag.MaxLength = BitStream.ToUInt16(buffer, offset);
				offset += 2;
			}
			if (tag.EditTextFlags.HasLayout) {
				tag.Align = (SwfStringAlignment)(buffer[offset]);
				tag.LeftMargin = BitStream.ToUInt16(buffer, offset += 1);
				tag.RightMargin = BitStream.ToUInt16(buffer, offset += 2);
				tag.Indent = BitStream.ToUInt16(buffer, offset += 2);
				tag.Leading = BitStream.ToInt16(buffer, offset += 2);
			}
			if (!tagReader.ReadString(ref tag.VariableName)) {
				return NoTag;
			}
			if (tag.EditTextFlags.HasText && !tagReader.ReadString(ref tag.InitialText)) {
				return NoTag;
			}
			tag.Movie = tagReader.m_movie;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Disposes the underlying stream and clears BaseStream so a second call does not dispose
		/// it again, then drops the buffers and delegates and disposes both style readers.
		/// </summary>
		public void Dispose() {
			if (m_stream.BaseStream != null) {
				m_stream.BaseStream.Dispose();
				m_stream.BaseStream = null;
			}
			m_buffer = null;
			m_charBuffer = null;
			m_oldEncoding = null;
			m_mapDefinitionProc = null;
			m_readControlTagListProc = null;
			m_styleReader.Dispose();
			m_morphStyleReader.Dispose();
		}

		public BitStream BaseStream {
			get {
				return m_stream;
			}
			set {
				m_stream = value;
			}
		}

		/// <summary>
		/// A caller that replaces this array must leave it at least 80 bytes, since
		/// ReadSwfColorMatrix and several fixed-size tag reads use it without a size check.
		/// </summary>
		internal byte[] Buffer {
			get {
				return m_buffer;
			}
			set {
				m_buffer = value;
			}
		}

		public byte Version {
			get {
				return m_version;
			}
			set {
				m_version = value;
			}
		}

		public Encoding OldEncoding {
			get {
				return m_oldEncoding;
			}
			set {
				m_oldEncoding = value;
			}
		}

		public SwfMovie Movie {
			get {
				return m_movie;
			}
			set {
				m_movie = value;
			}
		}

		/// <summary>
		/// Called directly wherever a tag names a character, so it must be set before such tags are
		/// read.
		/// </summary>
		public MapDefinitionMethod MapDefinition {
			get {
				return m_mapDefinitionProc;
			}
			set {
				m_mapDefinitionProc = value;
			}
		}

		public ReadControlTagListMethod ReadControlTagList {
			get {
				return m_readControlTagListProc;
			}
			set {
				m_readControlTagListProc = value;
			}
		}

		public RequestResolveFrameLabelMethod RequestResolveFrameLabel {
			get {
				return m_requestResolveFrameLabel;
			}
			set {
				m_requestResolveFrameLabel = value;
			}
		}

		public delegate void RequestResolveFrameLabelMethod(string label, SwfGoToLabelAction action);

		public delegate string ReadControlTagListMethod(ref SwfFrameControlList outV, ref int frameCount, uint bodyLength);

		public delegate SwfDefinitionTag MapDefinitionMethod(ushort characterId);

		/// <summary>
		/// Reads the 8-byte file header: three signature bytes, the version byte and a 32-bit movie
		/// length. The first signature byte decides Compressed; any other value, or a mismatch in
		/// the second or third byte, gives UnknownFormat, and a short read gives InvalidData. The
		/// version is returned in the header and not stored in Version.
		/// </summary>
		public string ReadHeader(ref SwfHeader outHeader) {
			if (m_stream.Read(m_buffer, 0, 8) != 8) {
				return Error.InvalidData;
			}

			// must be "FWS or CWS"
			if (m_buffer[2] != 0x53 || m_buffer[1] != 0x57) {
				return Error.UnknownFormat;
			}

			// extract version and recordSize
			if (m_buffer[0] == 0x46) {
				outHeader.Compressed = false;
			}
			else if (m_buffer[0] == 0x43) {
				outHeader.Compressed = true;
			}
			else {
				return Error.UnknownFormat;
			}

			outHeader.Version = m_buffer[3];
			outHeader.MovieLength = BitStream.ToUInt32(m_buffer, 4);
			return null;
		}

		/// <summary>
		/// Reads the frame bounds, then a raw 16-bit frame rate and a 16-bit frame count;
		/// outByteCount gains the rectangle size plus 4.
		/// </summary>
		public string ReadMovieHeader(ref SwfHeader outHeader, ref int outByteCount) {
			if (!ReadSwfRectangle(ref outHeader.FrameBounds, ref outByteCount)) {
				return Error.InvalidData;
			}
			if (m_stream.Read(m_buffer, 0, 4) != 4) {
				return Error.InvalidData;
			}
			outByteCount += 4;
			outHeader.FrameRate.RawUInt16 = BitStream.ToUInt16(m_buffer, 0);
			outHeader.FrameCount = BitStream.ToUInt16(m_buffer, 2);
			return null;
		}

		/// <summary>
		/// The 16-bit record header holds the type in its upper 10 bits and the body length in its
		/// lower 6, with 0x3F in the lower bits meaning a 32-bit length follows. Example: 0x0A3F is
		/// type 40 with a long length, and 0x0043 is type 1 with 3 bytes. After dispatch, the bytes
		/// consumed are checked against the body length.
		/// </summary>
		public string ReadTag(ref SwfTag outTag) {
			// read tag head
			uint bodyLength;
			string err;
			SwfTagType tagType;
			long endPosition;

			ushort tagAndLength = 0;
			if (!ReadUInt16(ref tagAndLength)) {
				return NoTag;
			}

			tagType = (SwfTagType)(tagAndLength >> 6);
			bodyLength = (uint)(tagAndLength & 0x3F);

			// Lengths of 63 or more are always written in the long form, so 0x3F itself is never a
			// real short length.
			if (bodyLength == 0x3F) {
				if (!ReadUInt32(ref bodyLength)) {
					return NoTag;
				}
			}

			// Position of the underlying stream at the start of the body; it is compared with the
			// position after dispatch.
			endPosition = m_stream.BaseStream.Position;

			switch (tagType) {
				case SwfTagType.End:
					err = ReadEndTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.ShowFrame:
					err = ReadShowFrameTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.SetBackgroundColor:
					err = ReadSetBackgroundColorTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineShape:
					err = ReadDefineShapeTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineShape2:
					err = ReadDefineShape2Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineShape3:
					err = ReadDefineShape3Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineShape4:
					err = ReadDefineShape4Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineMorphShape:
					err = ReadDefineMorphShapeTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineMorphShape2:
					err = ReadDefineMorphShape2Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.PlaceObject:
					err = ReadDefinePlaceObjectTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.PlaceObject2:
					err = ReadDefinePlaceObject2Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.PlaceObject3:
					err = ReadDefinePlaceObject3Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.RemoveObject:
					err = ReadRemoveObjectTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.RemoveObject2:
					err = ReadRemoveObject2Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineFont:
					err = ReadDefineFontTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineFontInfo:
					err = ReadDefineFontInfoTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineFontInfo2:
					err = ReadDefineFontInfo2Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineFont2:
					err = ReadDefineFont2Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineFont3:
					err = ReadDefineFont3Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineText:
					err = ReadDefineTextTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineText2:
					err = ReadDefineText2Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineEditText:
					err = ReadDefineEditTextTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineSprite:
					err = ReadDefineSpriteTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineBitsJpeg:
					err = ReadDefineBitsJpegTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.JpegTables:
					err = ReadJpegTablesTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineBitsJpeg2:
					err = ReadDefineBitsJpeg2Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineBitsJpeg3:
					err = ReadDefineBitsJpeg3Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineBitsJpeg4:
					err = ReadDefineBitsJpeg4Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineBitsLossLess:
					err = ReadDefineBitsLossLessTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineBitsLossLess2:
					err = ReadDefineBitsLossLess2Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineButton:
					err = ReadDefineButtonTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineButtonColorTransform:
					err = ReadButtonColorTransform(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DefineButton2:
					err = ReadDefineButton2Tag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DoAction:
					err = ReadDoActionTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.DoInitAction:
					err = ReadDoInitActionTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.FrameLabel:
					err = ReadFrameLabelTag(this, ref outTag, bodyLength);
					break;

				case SwfTagType.ExportAssets:
					err = ReadExportAssetsTag(this, ref outTag, bodyLength);
					break;

				default:
					// Unlisted types are skipped whole and give a null tag with no error, so
					// callers must expect outTag to be null.
					err = ReadUnknownTag(ref outTag, bodyLength, null);
					break;
			}

			if (err != null) {
				return err;
			}

			var len = m_stream.BaseStream.Position - endPosition;
			if (len != bodyLength) {
				if (len < 0 || len > bodyLength) {
					return Error.InvalidFormat;
				}
				// Overrunning the body fails; anything left is skipped, so tag readers may ignore
				// trailing fields. Example: a 20-byte body with 14 bytes consumed skips 6.
				if (!m_stream.Skip(ref m_buffer, bodyLength - (uint)len)) {
					return NoTag;
				}
			}
			return null;
		}

		public bool Skip(uint byteCount) {
			return m_stream.Skip(ref m_buffer, byteCount);
		}

		/// <summary>
		/// Skips the whole body and returns the given tag; End and ShowFrame use this with their
		/// shared instances.
		/// </summary>
		private string ReadUnknownTag(ref SwfTag outTag, uint length, SwfTag tag) {
			if (length > 0 && !m_stream.Skip(ref m_buffer, length)) {
				return NoTag;
			}
			outTag = tag;
			return null;
		}

		private static string ReadEndTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			return tagReader.ReadUnknownTag(ref outTag, length, SwfEndTag.Instance);
		}

		private static string ReadShowFrameTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			return tagReader.ReadUnknownTag(ref outTag, length, SwfShowFrameTag.Instance);
		}

		/// <summary>
		/// Only the 3-byte color is read; ReadTag skips any extra body bytes.
		/// </summary>
		private static string ReadSetBackgroundColorTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var tag = new SwfSetBackgroundColorTag();
			if (!tagReader.ReadRgb(ref tag.Color)) {
				return NoTag;
			}
			outTag = tag;
			return null;
		}

		private static string ReadDefineShapeTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var tag = new SwfDefineShapeTag();
			return tagReader.ProcessDefineShapeTag(ref outTag, length, tag, tagReader.m_styleReader.DefineShapeConditionalReader);
		}

		private static string ReadDefineShape2Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var tag = new SwfDefineShape2Tag();
			return tagReader.ProcessDefineShapeTag(ref outTag, length, tag, tagReader.m_styleReader.DefineShape2ConditionalReader);
		}

		private static string ReadDefineShape3Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var tag = new SwfDefineShape3Tag();
			return tagReader.ProcessDefineShapeTag(ref outTag, length, tag, tagReader.m_styleReader.DefineShape3ConditionalReader);
		}

		/// <summary>
		/// Shared by DefineShape 1 to 3: id, bounds, then styled paths read by the style reader
		/// through the conditional reader for that version.
		/// </summary>
		private string ProcessDefineShapeTag(ref SwfTag outTag, uint bodyLength, SwfDefineShapeBaseTag definitionTag, SwfStyleReader.ConditionalReader reader) {
			if (!ReadUInt16(ref definitionTag.CharacterId)) {
				return NoTag;
			}
			if (!ReadSwfRectangle(ref definitionTag.Bounds)) {
				return NoTag;
			}
			try {
				var error = m_styleReader.ReadShapeWithStyle(ref definitionTag.Paths, reader);
				if (error != null) {
					return error;
				}
			}
			finally {
				m_styleReader.Clear();
			}
			definitionTag.Paths.TrimExcess();
			outTag = definitionTag;
			return null;
		}

		/// <summary>
		/// Adds a second bounds rectangle and a flags byte before the paths.
		/// </summary>
		private static string ReadDefineShape4Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var defTag = new SwfDefineShape4Tag();
			if (!tagReader.ReadUInt16(ref defTag.CharacterId)) {
				return NoTag;
			}
			if (!tagReader.ReadSwfRectangle(ref defTag.Bounds)) {
				return NoTag;
			}
			if (!tagReader.ReadSwfRectangle(ref defTag.NonStrokeBounds)) {
				return NoTag;
			}

			// shape flags
			byte shapeFlags = 0;
			if (!tagReader.ReadByte(ref shapeFlags)) {
				return NoTag;
			}
			defTag.StrokeInfoFlags.RawByte = shapeFlags;

			// path list
			try {
				var error = tagReader.m_styleReader.ReadShapeWithStyle(ref defTag.Paths, tagReader.m_styleReader.DefineShape4ConditionalReader);
				if (error != null) {
					return error;
				}
			}
			finally {
				tagReader.m_styleReader.Clear();
			}
			defTag.Paths.TrimExcess();
			outTag = defTag;
			return null;
		}

		/// <summary>
		/// The 32-bit offset to the end shape's edge data is passed to the morph reader; outTag is
		/// set only when paths were produced.
		/// </summary>
		private static string ReadDefineMorphShapeTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var defTag = new SwfDefineMorphShapeTag();
			if (!tagReader.ReadUInt16(ref defTag.CharacterId)) {
				return NoTag;
			}
			if (!tagReader.ReadSwfRectangle(ref defTag.StartBounds)) {
				return NoTag;
			}
			if (!tagReader.ReadSwfRectangle(ref defTag.EndBounds)) {
				return NoTag;
			}
			uint outputOffset = 0;
			if (!tagReader.ReadUInt32(ref outputOffset)) {
				return NoTag;
			}

			try {
				var error = tagReader.m_morphStyleReader.ReadShapeWithStyle(ref defTag.Paths, outputOffset, tagReader.m_morphStyleReader.DefineMorphShapeConditionalReader);
				if (error != null) {
					return error;
				}
			}
			finally {
				tagReader.m_morphStyleReader.Clear();
			}
			if (defTag.Paths != null) {
				defTag.Paths.TrimExcess();
				outTag = defTag;
			}
			return null;
		}

		/// <summary>
		/// Adds non-stroke bounds for both shapes and a flags byte before the offset.
		/// </summary>
		private static string ReadDefineMorphShape2Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var defTag = new SwfDefineMorphShape2Tag();
			if (!tagReader.ReadUInt16(ref defTag.CharacterId)) {
				return NoTag;
			}
			if (!tagReader.ReadSwfRectangle(ref defTag.StartBounds)) {
				return NoTag;
			}
			if (!tagReader.ReadSwfRectangle(ref defTag.EndBounds)) {
				return NoTag;
			}
			if (!tagReader.ReadSwfRectangle(ref defTag.StartNonStrokeBounds)) {
				return NoTag;
			}
			if (!tagReader.ReadSwfRectangle(ref defTag.EndNonStrokeBounds)) {
				return NoTag;
			}

			// shape flags
			byte shapeFlags = 0;
			if (!tagReader.ReadByte(ref shapeFlags)) {
				return NoTag;
			}
			defTag.StrokeInfoFlags.RawByte = shapeFlags;
			// 32 bit relative offset to start of edge data for end shape.
			uint outputOffset = 0;
			if (!tagReader.ReadUInt32(ref outputOffset)) {
				return NoTag;
			}

			try {
				var error = tagReader.m_morphStyleReader.ReadShapeWithStyle(ref defTag.Paths, outputOffset, tagReader.m_morphStyleReader.DefineMorphShape2ConditionalReader);
				if (error != null) {
					return error;
				}
			}
			finally {
				tagReader.m_morphStyleReader.Clear();
			}
			if (defTag.Paths != null) {
				defTag.Paths.TrimExcess();
				outTag = defTag;
			}
			return null;
		}

		/// <summary>
		/// A 2-byte id and a 2-byte frame count, then the nested tag list read through the delegate
		/// with the body length less these 4 bytes, floored at 0. frameCount is passed by ref.
		/// </summary>
		private static string ReadDefineSpriteTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 4) != 4) {
				return NoTag;
			}
			var tag = new SwfDefineSpriteTag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			int frameCount = BitStream.ToUInt16(buffer, 2);
			var error = tagReader.m_readControlTagListProc(ref tag.FrameControlList, ref frameCount, length <= 4 ? 0 : length - 4);
			if (error != null) {
				return error;
			}
			tag.FrameControlList.ControlList.TrimExcess();
			tag.Movie = tagReader.m_movie;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// The body after the id is the image data; it is linked to whatever JPEG tables tag the
		/// movie holds when this tag is read.
		/// </summary>
		private static string ReadDefineBitsJpegTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var tag = new SwfDefineBitsJpegTag();
			if (!tagReader.ReadUInt16(ref tag.CharacterId)) {
				return NoTag;
			}
			// Example: a 2-byte body leaves no data and is rejected.
			var dataSize = (int)length - 2;
			if (dataSize <= 0) {
				return Error.InvalidFormat;
			}
			var data = new byte[dataSize];
			if (tagReader.m_stream.Read(data, 0, dataSize) != dataSize) {
				return NoTag;
			}
			tag.JpegData = data;
			tag.TablesTag = tagReader.Movie.UniqueTags.JpegTablesTag;
			outTag = tag;
			return null;
		}

		private static string ReadJpegTablesTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			// A body length beyond the int range turns negative and is rejected; a zero length
			// gives an empty array.
			var length2 = (int)length;
			if (length2 < 0) {
				return Error.InvalidFormat;
			}
			var data = new byte[length2];
			if (length2 > 0 && tagReader.m_stream.Read(data, 0, length2) != length2) {
				return NoTag;
			}

			var tag = new SwfJpegTablesTag();
			tag.JpegData = data;
			outTag = tag;
			return null;
		}

		private static string ReadDefineBitsJpeg2Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var tag = new SwfDefineBitsJpeg2Tag();
			if (!tagReader.ReadUInt16(ref tag.CharacterId)) {
				return NoTag;
			}
			var dataSize = (int)length - 2;
			if (dataSize <= 0) {
				return Error.InvalidFormat;
			}
			var data = new byte[dataSize];
			if (tagReader.m_stream.Read(data, 0, dataSize) != dataSize) {
				return NoTag;
			}
			tag.JpegData = data;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// The 6-byte head holds the id and a 32-bit image size, which must be positive and fit
		/// within the body. When IsJpeg, the bytes after the image are kept as zlib alpha data and
		/// must be non-empty. Example: a 100-byte body with image size 60 leaves 34 alpha bytes.
		/// </summary>
		private static string ReadDefineBitsJpeg3Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 6) != 6) {
				return NoTag;
			}
			var tag = new SwfDefineBitsJpeg3Tag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			var dataSize = (int)BitStream.ToUInt32(buffer, 2);
			if (dataSize <= 0 || length < 6 || (uint)dataSize > length - 6) {
				return Error.InvalidFormat;
			}
			var data = new byte[dataSize];
			if (tagReader.m_stream.Read(data, 0, dataSize) != dataSize) {
				return NoTag;
			}
			tag.JpegData = data;

			dataSize = (int)(length - 6 - dataSize);
			if (dataSize < 0) {
				return Error.InvalidFormat;
			}
			if (tag.IsJpeg) {
				// alpha
				if (dataSize <= 0) {
					return Error.InvalidFormat;
				}
				data = new byte[dataSize];
				if (tagReader.m_stream.Read(data, 0, dataSize) != dataSize) {
					return NoTag;
				}
				tag.AlphaData = new ZlibData(data);
			}

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Same as DefineBitsJpeg3 with a 2-byte deblocking value after the size, so the head is 8
		/// bytes.
		/// </summary>
		private static string ReadDefineBitsJpeg4Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 8) != 8) {
				return NoTag;
			}
			var tag = new SwfDefineBitsJpeg4Tag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			var dataSize = (int)BitStream.ToUInt32(buffer, 2);
			if (dataSize <= 0 || length < 8 || (uint)dataSize > length - 8) {
				return Error.InvalidFormat;
			}
			tag.DeblockParam.RawUInt16 = BitStream.ToUInt16(buffer, 6);
			var data = new byte[dataSize];
			if (tagReader.m_stream.Read(data, 0, dataSize) != dataSize) {
				return NoTag;
			}
			tag.JpegData = data;

			dataSize = (int)(length - 8 - dataSize);
			if (dataSize < 0) {
				return Error.InvalidFormat;
			}
			if (tag.IsJpeg) {
				// alpha(zlib, little endian)
				if (dataSize <= 0) {
					return Error.InvalidFormat;
				}
				data = new byte[dataSize];
				if (tagReader.m_stream.Read(data, 0, dataSize) != dataSize) {
					return NoTag;
				}
				tag.AlphaData = new ZlibData(data);
			}

			outTag = tag;
			return null;
		}

		/// <summary>
		/// The 7-byte head holds the id, format, width and height. For the 8-bit indexed format,
		/// one more byte holds the palette size minus one, so 0 means 1 entry and 255 means 256.
		/// Everything after the head is kept as compressed data.
		/// </summary>
		private static string ReadDefineBitsLossLessTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 7) != 7) {
				return NoTag;
			}

			var tag = new SwfDefineBitsLossLessTag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			tag.PixelFormat = (SwfDefineBitsLossLessTag.OpaquePixelFormat)(buffer[2]);
			tag.Width = BitStream.ToUInt16(buffer, 3);
			tag.Height = BitStream.ToUInt16(buffer, 5);
			var dataBeginOffset = 7;
			if (tag.PixelFormat == SwfDefineBitsLossLessTag.OpaquePixelFormat.Format8bppIndexed) {
				// Argb[one less than count][template]
				byte limit = 0;
				if (!tagReader.ReadByte(ref limit)) {
					return NoTag;
				}
				// The palette is only sized here; its entries are part of the compressed data kept
				// below.
				tag.Palette = new Argb[limit + 1];
				dataBeginOffset++; // must be 0 ~ 255, include sizeof(byte)
			}

			var imageSize = (int)length - dataBeginOffset;
			if (imageSize <= 0) {
				return Error.InvalidFormat;
			}
			var data = new byte[imageSize]; // max array length = 16,776,015 Byte
			if (tagReader.m_stream.Read(data, 0, imageSize) != imageSize) {
				return NoTag;
			}
			tag.Data = new ZlibData(data);
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Same layout as DefineBitsLossLess, using the transparent pixel formats.
		/// </summary>
		private static string ReadDefineBitsLossLess2Tag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var stream = tagReader.m_stream;
			var buffer = tagReader.m_buffer;
			if (stream.Read(buffer, 0, 7) != 7) {
				return NoTag;
			}

			var tag = new SwfDefineBitsLossLess2Tag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			tag.PixelFormat = (SwfDefineBitsLossLess2Tag.TransparentPixelFormat)(buffer[2]);
			tag.Width = BitStream.ToUInt16(buffer, 3);
			tag.Height = BitStream.ToUInt16(buffer, 5);
			var dataBeginOffset = 7;
			if (tag.PixelFormat == SwfDefineBitsLossLess2Tag.TransparentPixelFormat.Format8bppIndexed) {
				// Argb[one less than count][template]
				// one less than count is written into SWF.
				byte limit = 0;
				if (!tagReader.ReadByte(ref limit)) {
					return NoTag;
				}
				tag.Palette = new Argb[limit + 1];
				dataBeginOffset++; // must be 0 ~ 255, include sizeof(byte)
			}

			var imageSize = (int)length - dataBeginOffset;
			if (imageSize <= 0) {
				return Error.InvalidFormat;
			}
			var data = new byte[imageSize]; // max array length = 16,776,015 Byte
			if (tagReader.m_stream.Read(data, 0, imageSize) != imageSize) {
				return NoTag;
			}
			tag.Data = new ZlibData(data);
			outTag = tag;
			return null;
		}

		/// <summary>
		/// When the label's bytes, terminator included, fall short of the body, one more byte is
		/// read as the anchor flag. Example: "intro" takes 6 bytes, so a 7-byte body carries an
		/// anchor byte.
		/// </summary>
		private static string ReadFrameLabelTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			var byteCount = 0;
			var tag = new SwfFrameLabelTag();
			if (!tagReader.ReadString(ref tag.Label, ref byteCount)) {
				return NoTag;
			}
			if (byteCount < length) {
				byte type = 0;
				if (!tagReader.ReadByte(ref type)) {
					return NoTag;
				}
				tag.IsAnchor = type != 0;
			}
			outTag = tag;
			return null;
		}

		/// <summary>
		/// A 16-bit count, then for each asset a 16-bit id and a NUL-terminated name; ids are
		/// stored as read and are not resolved through the map.
		/// </summary>
		private static string ReadExportAssetsTag(SwfTagReader tagReader, ref SwfTag outTag, uint length) {
			ushort count = 0;
			if (!tagReader.ReadUInt16(ref count)) {
				return NoTag;
			}

			var items = new SwfAsset[count];
			for (ushort i = 0; i < count; i++) {
				if (!tagReader.ReadUInt16(ref items[i].CharacterId)) {
					return NoTag;
				}
				if (!tagReader.ReadString(ref items[i].Name)) {
					return NoTag;
				}
			}

			// make tag
			var tag = new SwfExportAssetsTag();
			tag.Assets = items;
			outTag = tag;
			return null;
		}
	}
}
