/*
 * Decodes a byte stream of Flash action records into a list of SwfAction objects, one record per
 * pass of the loop in ReadActionArray. Codes below 0x80 have no payload and map to shared
 * instances from a 128-entry table that is built once on first use. Higher codes carry a 16-bit
 * body length and go to a per-code Read method, and on success each of these ends in
 * ReadGenericSkipIfNeeded, which skips unread body bytes and advances bytesRead. The byte offset
 * of each action is kept in offsetQueue so that sizes given in bytes (branches, functions, With,
 * Try) can be turned into action counts. Backward targets are looked up at once, while forward
 * ones wait in delayedActionsToRead until the loop reaches their offset.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace WebAlvetor.FlashEngine {
	internal sealed partial class SwfActionReader {
		/// <summary>
		/// Receives the number of actions between the registering action and a target byte offset;
		/// returning false makes ReadActionArray fail with FlashInvalid.
		/// </summary>
		private delegate bool ActionReadBackPositionCallback(ushort relativeOffset);
		/// <summary>
		/// A forward target waiting to be reached: readOffset holds the InitialOffset seen when the
		/// target was registered, and callback gets the action count once the loop arrives at the
		/// target's byte offset.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		private struct DelayedActionToRead {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			public uint readOffset;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			public ActionReadBackPositionCallback callback;
			public DelayedActionToRead(uint offsetValue, ActionReadBackPositionCallback callbackValue) {
				readOffset = offsetValue;
				callback = callbackValue;
			}
		}
		private sealed partial class TryBlockReader {
			private SwfActionReader inner;
			private SwfTryAction result;
			/// <summary>
			/// Byte offset just past the Try record (bytesRead + 3 + body length), set by ReadTry.
			/// </summary>
			public uint outsideReadOffset;
			/// <summary>
			/// Action index just after the Try action, as InitialOffset gave it while the record
			/// was being read.
			/// </summary>
			public uint initialOffset;
			/// <summary>
			/// Byte sizes of the try, catch and finally blocks, as read from the record.
			/// </summary>
			public ushort trySize;
			public ushort catchSize;
			public ushort finallySize;
			public TryBlockReader(SwfActionReader inner, SwfTryAction result) {
				this.inner = inner;
				this.result = result;
			}
		}
		/// <summary>
		/// Shared by every reader and thread once built, indexed by action codes 0x00 to 0x7F, so
		/// its entries must not keep per-use state.
		/// </summary>
		private static SwfAction[] globalActions;
		// Cached actions, SwfCallActions do not store any state and are generally reused.
		private SwfCallAction callAction;
		// The reader to read from.
		private SwfTagReader reader;
		// A temporary storage of accumulative byte count of all actions read, useful for knowing current bytes location.
		private uint bytesRead;
		// The offset that the remaining action array is extending the offset queue window.
		private uint recordOffset;
		/// <summary>
		/// Strings from the most recent ConstantPool record; ConstantIndex8 and ConstantIndex16
		/// push values index into it, and it is not reset between ReadActionArray calls on the same
		/// reader.
		/// </summary>
		private string[] currentConstantPools;
		// Keeps track of previous action offsets for back jumps.
		private RandomAccessQueue<uint> offsetQueue;
		/// <summary>
		/// Forward targets keyed by byte offset and kept sorted by TryBackReadOffset; several
		/// entries may share one offset.
		/// </summary>
		private KeyValueList<uint, DelayedActionToRead> delayedActionsToRead;
		public SwfActionReader(SwfTagReader reader) {
			this.reader = reader;
			this.offsetQueue = new RandomAccessQueue<uint>();
			this.delayedActionsToRead = new KeyValueList<uint, DelayedActionToRead>();
		}
		/// <summary>
		/// The SwfActionReader type object serves as the lock while the global table is built.
		/// </summary>
		private static object GetActionsSyncObject() {
			return typeof(SwfActionReader);
		}
		/// <summary>
		/// The unlocked null test lets callers skip the lock once the table has been published.
		/// </summary>
		private static SwfAction[] GlobalActions {
			get {
				if (globalActions == null)
					return CreateGlobalActions();
				return globalActions;
			}
		}
		private static SwfAction[] CreateGlobalActions() {
			lock (GetActionsSyncObject()) {
				// Prevent thread timing issues when property gets called twice in different threads at once, first thread creates, second thread would double create.
				if (globalActions != null)
					return globalActions;
				// One slot for each code below 0x80; these are the codes that have no length field
				// or body.
				SwfAction[] newGlobalActions = new SwfAction[128];
				// Create and cache our singleton actions.
				newGlobalActions[((byte)SwfActionType.End)] = new SwfEndAction();
				newGlobalActions[((byte)SwfActionType.NextFrame)] = new SwfNextFrameAction();
				newGlobalActions[((byte)SwfActionType.PreviousFrame)] = new SwfPreviousFrameAction();
				newGlobalActions[((byte)SwfActionType.Play)] = new SwfPlayAction();
				newGlobalActions[((byte)SwfActionType.Stop)] = new SwfStopAction();
				newGlobalActions[((byte)SwfActionType.ToggleQuality)] = new SwfToggleQualityAction();
				newGlobalActions[((byte)SwfActionType.StopSounds)] = new SwfStopSoundsAction();
				newGlobalActions[((byte)SwfActionType.Add)] = new SwfAddAction();
				newGlobalActions[((byte)SwfActionType.Subtract)] = new SwfSubtractAction();
				newGlobalActions[((byte)SwfActionType.Multiply)] = new SwfMultiplyAction();
				newGlobalActions[((byte)SwfActionType.Divide)] = new SwfDivideAction();
				newGlobalActions[((byte)SwfActionType.Equals)] = new SwfEqualsAction();
				newGlobalActions[((byte)SwfActionType.Less)] = new SwfLessAction();
				newGlobalActions[((byte)SwfActionType.And)] = new SwfAndAction();
				newGlobalActions[((byte)SwfActionType.Or)] = new SwfOrAction();
				newGlobalActions[((byte)SwfActionType.Not)] = new SwfNotAction();
				newGlobalActions[((byte)SwfActionType.StringEquals)] = new SwfStringEqualsAction();
				newGlobalActions[((byte)SwfActionType.StringLength)] = new SwfStringLengthAction();
				newGlobalActions[((byte)SwfActionType.StringExtract)] = new SwfStringExtractAction();
				newGlobalActions[((byte)SwfActionType.Pop)] = new SwfPopAction();
				newGlobalActions[((byte)SwfActionType.ToInteger)] = new SwfToIntegerAction();
				newGlobalActions[((byte)SwfActionType.GetVariable)] = new SwfGetVariableAction();
				newGlobalActions[((byte)SwfActionType.SetVariable)] = new SwfSetVariableAction();
				newGlobalActions[((byte)SwfActionType.SetTarget2)] = new SwfSetTarget2Action();
				newGlobalActions[((byte)SwfActionType.StringAdd)] = new SwfStringAddAction();
				newGlobalActions[((byte)SwfActionType.GetProperty)] = new SwfGetPropertyAction();
				newGlobalActions[((byte)SwfActionType.SetProperty)] = new SwfSetPropertyAction();
				newGlobalActions[((byte)SwfActionType.CloneSprite)] = new SwfCloneSpriteAction();
				newGlobalActions[((byte)SwfActionType.RemoveSprite)] = new SwfRemoveSpriteAction();
				newGlobalActions[((byte)SwfActionType.Trace)] = new SwfTraceAction();
				newGlobalActions[((byte)SwfActionType.StartDrag)] = new SwfStartDragAction();
				newGlobalActions[((byte)SwfActionType.EndDrag)] = new SwfEndDragAction();
				newGlobalActions[((byte)SwfActionType.StringLess)] = new SwfStringLessAction();
				newGlobalActions[((byte)SwfActionType.Throw)] = new SwfThrowAction();
				newGlobalActions[((byte)SwfActionType.CastOp)] = new SwfCastOpAction();
				newGlobalActions[((byte)SwfActionType.ImplementsOp)] = new SwfImplementsOpAction();
				newGlobalActions[((byte)SwfActionType.FSCommand2)] = new SwfFSCommand2Action();
				newGlobalActions[((byte)SwfActionType.RandomNumber)] = new SwfRandomNumberAction();
				newGlobalActions[((byte)SwfActionType.MbStringLength)] = new SwfMbStringLengthAction();
				newGlobalActions[((byte)SwfActionType.CharToAscii)] = new SwfCharToAsciiAction();
				newGlobalActions[((byte)SwfActionType.AsciiToChar)] = new SwfAsciiToCharAction();
				newGlobalActions[((byte)SwfActionType.GetTime)] = new SwfGetTimeAction();
				newGlobalActions[((byte)SwfActionType.MbStringExtract)] = new SwfMbStringExtractAction();
				newGlobalActions[((byte)SwfActionType.MbCharToAscii)] = new SwfMbCharToAsciiAction();
				newGlobalActions[((byte)SwfActionType.MbAsciiToChar)] = new SwfMbAsciiToCharAction();
				newGlobalActions[((byte)SwfActionType.Delete)] = new SwfDeleteAction();
				newGlobalActions[((byte)SwfActionType.Delete2)] = new SwfDelete2Action();
				newGlobalActions[((byte)SwfActionType.DefineLocal)] = new SwfDefineLocalAction();
				newGlobalActions[((byte)SwfActionType.CallFunction)] = new SwfCallFunctionAction();
				newGlobalActions[((byte)SwfActionType.Return)] = new SwfReturnAction();
				newGlobalActions[((byte)SwfActionType.Modulo)] = new SwfModuloAction();
				newGlobalActions[((byte)SwfActionType.NewObject)] = new SwfNewObjectAction();
				newGlobalActions[((byte)SwfActionType.DefineLocal2)] = new SwfDefineLocal2Action();
				newGlobalActions[((byte)SwfActionType.InitArray)] = new SwfInitArrayAction();
				newGlobalActions[((byte)SwfActionType.InitObject)] = new SwfInitObjectAction();
				newGlobalActions[((byte)SwfActionType.TypeOf)] = new SwfTypeOfAction();
				newGlobalActions[((byte)SwfActionType.TargetPath)] = new SwfTargetPathAction();
				newGlobalActions[((byte)SwfActionType.Enumerate)] = new SwfEnumerateAction();
				newGlobalActions[((byte)SwfActionType.Add2)] = new SwfAdd2Action();
				newGlobalActions[((byte)SwfActionType.Less2)] = new SwfLess2Action();
				newGlobalActions[((byte)SwfActionType.Equals2)] = new SwfEquals2Action();
				newGlobalActions[((byte)SwfActionType.ToNumber)] = new SwfToNumberAction();
				newGlobalActions[((byte)SwfActionType.ToString)] = new SwfToStringAction();
				newGlobalActions[((byte)SwfActionType.PushDuplicate)] = new SwfPushDuplicateAction();
				newGlobalActions[((byte)SwfActionType.StackSwap)] = new SwfStackSwapAction();
				newGlobalActions[((byte)SwfActionType.GetMember)] = new SwfGetMemberAction();
				newGlobalActions[((byte)SwfActionType.SetMember)] = new SwfSetMemberAction();
				newGlobalActions[((byte)SwfActionType.Increment)] = new SwfIncrementAction();
				newGlobalActions[((byte)SwfActionType.Decrement)] = new SwfDecrementAction();
				newGlobalActions[((byte)SwfActionType.CallMethod)] = new SwfCallMethodAction();
				newGlobalActions[((byte)SwfActionType.NewMethod)] = new SwfNewMethodAction();
				newGlobalActions[((byte)SwfActionType.InstanceOf)] = new SwfInstanceOfAction();
				newGlobalActions[((byte)SwfActionType.Enumerate2)] = new SwfEnumerate2Action();
				newGlobalActions[((byte)SwfActionType.BitAnd)] = new SwfBitAndAction();
				newGlobalActions[((byte)SwfActionType.BitOr)] = new SwfBitOrAction();
				newGlobalActions[((byte)SwfActionType.BitXor)] = new SwfBitXorAction();
				newGlobalActions[((byte)SwfActionType.BitLShift)] = new SwfBitLShiftAction();
				newGlobalActions[((byte)SwfActionType.BitRShift)] = new SwfBitRShiftAction();
				newGlobalActions[((byte)SwfActionType.BitURShift)] = new SwfBitURShiftAction();
				newGlobalActions[((byte)SwfActionType.StrictEquals)] = new SwfStrictEqualsAction();
				newGlobalActions[((byte)SwfActionType.Greater)] = new SwfGreaterAction();
				newGlobalActions[((byte)SwfActionType.StringGreater)] = new SwfStringGreaterAction();
				newGlobalActions[((byte)SwfActionType.Extends)] = new SwfExtendsAction();
				// Create any actions not singletons.
				for (int i = 0; i < 0x80; ++i)
					if (newGlobalActions[i] == null)
						newGlobalActions[i] = new SwfGenericAction((SwfActionType)(byte)i);
				// The barrier keeps the filled slots from becoming visible after the reference
				// does, for threads that read globalActions without taking the lock.
				Thread.MemoryBarrier();
				globalActions = newGlobalActions;
				return newGlobalActions;
			}
		}
		/// <summary>
		/// Running byte offset that every target calculation is measured against; pending forward
		/// targets are compared with it, so setting it moves where they are reached.
		/// </summary>
		public uint ByteCount {
			get { return bytesRead; }
			set { bytesRead = value; }
		}
		/// <summary>
		/// Absolute index of the next action to be recorded: actions evicted from the window plus
		/// those still queued. Example: recordOffset 5 with 32768 queued offsets gives 32773.
		/// </summary>
		private uint InitialOffset {
			get { return recordOffset + (uint)offsetQueue.Count; }
		}
		/// <summary>
		/// Reads records until the End code (0) and returns null on success or an error string
		/// otherwise; outV is created when null and cleared when not.
		/// </summary>
		public string ReadActionArray(ref List<SwfAction> outV) {
			// Parse actual actions.
			BitStream stream = reader.BaseStream;
			byte[] buffer = reader.Buffer;
			SwfAction[] globalActions = GlobalActions;
			if (outV == null)
				outV = new List<SwfAction>();
			else
				outV.Clear();
			SwfAction item = null;
			IList<uint> queuePositions = delayedActionsToRead.Keys;
			IList<DelayedActionToRead> queueValues = delayedActionsToRead.Values;
			for (;;) {
				// Each pass starts with the single code byte, and running out before End gives
				// FlashMalformed.
				if (stream.Read(buffer, 0, 1) != 1)
					return Strings.FlashMalformed;
				// Execute any back read positions.
				if (delayedActionsToRead.Count > 0 && queuePositions[0] <= bytesRead) {
					// A pending target below the current offset fell inside an earlier record
					// rather than on an action boundary.
					if (queuePositions[0] < bytesRead)
						return Strings.FlashInvalid;
					// i ends as the number of leading entries whose offset equals bytesRead; a
					// later entry that is still below bytesRead is also invalid.
					int i = 1;
					for (int length = delayedActionsToRead.Count; i < length; ++i) {
						if (queuePositions[i] != bytesRead) {
							if (queuePositions[i] < bytesRead)
								return Strings.FlashInvalid;
							break;
						}
					}
					for (int j = 0; j < i; ++j) {
						DelayedActionToRead delayed = queueValues[j];
						// Example: a function registered with InitialOffset 6 whose target is
						// reached after 9 actions gets 3 as the number of actions in its body.
						if (!delayed.callback((ushort)(InitialOffset - delayed.readOffset)))
							return Strings.FlashInvalid;
					}
					delayedActionsToRead.RemoveRange(0, i);
				}
				// Cache the positions.
				if (offsetQueue.Count < 32768)
					offsetQueue.Enqueue(bytesRead, 32768);
				else {
					offsetQueue.DequeueAndEnqueue(bytesRead);
					++recordOffset;
				}
				SwfActionType actionType = (SwfActionType)buffer[0];
				// Optimize commons actions to free.
				if ((((byte)actionType) < 0x80)) {
					item = globalActions[((byte)actionType)];
					++bytesRead;
					// End stops the loop and is not added to outV.
					if (((byte)actionType) == 0)
						break; // Exit loop.
					outV.Add(item);
					continue;
				}
				string ret;
				// Each handler reads its own 16-bit body length and, on success, leaves bytesRead
				// past the whole record.
				switch (actionType) {
					// High codes not listed here keep their raw body bytes.
					default:
						ret = ReadGeneric(this, ref item, actionType);
						break;
					// Uncommon actions, alloc is ok.
					// HAS DATA
					case (SwfActionType.GoToFrame):
						ret = ReadGoToFrame(this, ref item, actionType);
						break;
					case (SwfActionType.GetUrl):
						ret = ReadGetUrl(this, ref item, actionType);
						break;
					case (SwfActionType.StoreRegister):
						ret = ReadStoreRegister(this, ref item, actionType);
						break;
					case (SwfActionType.ConstantPool):
						ret = ReadConstantPool(this, ref item, actionType);
						break;
					case (SwfActionType.StrictMode):
						ret = ReadStrictMode(this, ref item, actionType);
						break;
					case (SwfActionType.WaitForFrame):
						ret = ReadWaitForFrame(this, ref item, actionType);
						break;
					case (SwfActionType.SetTarget):
						ret = ReadSetTarget(this, ref item, actionType);
						break;
					case (SwfActionType.GoToLabel):
						ret = ReadGoToLabel(this, ref item, actionType);
						break;
					case (SwfActionType.WaitForFrame2):
						ret = ReadWaitForFrame2(this, ref item, actionType);
						break;
					case (SwfActionType.DefineFunction2):
						ret = ReadDefineFunction2(this, ref item, actionType);
						break;
					case (SwfActionType.Try):
						ret = ReadTry(this, ref item, actionType);
						break;
					case (SwfActionType.With):
						ret = ReadWith(this, ref item, actionType);
						break;
					case (SwfActionType.Push):
						ret = ReadPush(this, ref item, actionType);
						break;
					case (SwfActionType.Jump):
						ret = ReadJump(this, ref item, actionType);
						break;
					case (SwfActionType.GetUrl2):
						ret = ReadGetUrl2(this, ref item, actionType);
						break;
					case (SwfActionType.DefineFunction):
						ret = ReadDefineFunction(this, ref item, actionType);
						break;
					case (SwfActionType.If):
						ret = ReadIf(this, ref item, actionType);
						break;
					case (SwfActionType.Call):
						ret = ReadCall(this, ref item, actionType);
						break;
					case (SwfActionType.GoToFrame2):
						ret = ReadGoToFrame2(this, ref item, actionType);
						break;
				}
				if (ret != null)
					return ret;
				// Actions covered by a function, With or forward branch are read by later passes
				// into this same list; the owning record only receives their count through its
				// callback.
				outV.Add(item);
			}
			// A target that was never reached means some size pointed past the End action.
			if (delayedActionsToRead.Count > 0)
				return Strings.FlashInvalid;
			return null;
		}
		/// <summary>
		/// Reads one push value of the given type and adds the body bytes it used to pos; maxPos is
		/// the record's body length.
		/// </summary>
		private string ReadSwfData(ref SwfFreeData outV, SwfDataType type, ref int pos, ushort maxPos) {
			switch (type) {
			case (SwfDataType.String):
				SwfData.String str = new SwfData.String();
				// ReadString advances pos itself, while the fixed-size cases below add their own
				// sizes.
				if (!reader.ReadString(ref str.Value, ref pos))
					return Strings.FlashMalformed;
				outV = str;
				break;
			case (SwfDataType.Single):
				SwfData.Single sng = new SwfData.Single();
				if (!reader.ReadSingle(ref sng.Value))
					return Strings.FlashMalformed;
				pos += 4;
				outV = sng;
				break;
			// Null and Undefined carry no value bytes and use shared instances.
			case (SwfDataType.Null):
				outV = SwfData.Null.Instance;
				break;
			case (SwfDataType.Undefined):
				outV = SwfData.Undefined.Instance;
				break;
			case (SwfDataType.Register):
				SwfFreeData.Register reg = new SwfFreeData.Register();
				if (!reader.ReadByte(ref reg.RegisterIndex))
					return Strings.FlashMalformed;
				pos += 1;
				outV = reg;
				break;
			case (SwfDataType.Boolean):
				byte bl = 0;
				if (!reader.ReadByte(ref bl))
					return Strings.FlashMalformed;
				pos += 1;
				outV = SwfData.Boolean.From(bl != 0);
				break;
			case (SwfDataType.Double):
				SwfData.Double dbl = new SwfData.Double();
				if (!reader.ReadDouble(ref dbl.Value))
					return Strings.FlashMalformed;
				pos += 8;
				outV = dbl;
				break;
			case (SwfDataType.Int32):
				SwfData.Int32 int32 = new SwfData.Int32();
				if (!reader.ReadInt32(ref int32.Value))
					return Strings.FlashMalformed;
				pos += 4;
				outV = int32;
				break;
			// Constant indexes need a ConstantPool read earlier on this reader; a missing pool or
			// an index past its end is invalid.
			case (SwfDataType.ConstantIndex8):
				string[] constants = currentConstantPools;
				if (constants == null)
					return Strings.FlashInvalid;
				byte b = 0;
				if (!reader.ReadByte(ref b))
					return Strings.FlashMalformed;
				if (b >= constants.Length)
					return Strings.FlashInvalid;
				pos += 1;
				SwfData.String str8 = new SwfData.String();
				str8.Value = constants[b];
				outV = str8;
				break;
			case (SwfDataType.ConstantIndex16):
				constants = currentConstantPools;
				if (constants == null)
					return Strings.FlashInvalid;
				ushort s = 0;
				if (!reader.ReadUInt16(ref s))
					return Strings.FlashMalformed;
				if (s >= constants.Length)
					return Strings.FlashInvalid;
				pos += 2;
				SwfData.String str16 = new SwfData.String();
				str16.Value = constants[s];
				outV = str16;
				break;
			// An unknown type takes every remaining body byte as raw data, so pos ends equal to
			// maxPos. Example: maxPos 10 and pos 4 read 6 bytes.
			default:
				if (pos > maxPos)
					return Strings.FlashInvalid;
				int index = maxPos - pos;
				byte[] buf = new byte[index];
				if (reader.BaseStream.Read(buf, 0, index) != index)
					return Strings.FlashMalformed;
				pos += index;
				SwfFreeData.Unknown unknown = new SwfFreeData.Unknown(type);
				unknown.Value = buf;
				outV = unknown;
				break;
			}
			return null;
		}
		/// <summary>
		/// Turns a byte offset that has already been read into an action count relative to
		/// initialOffset, negative for back targets. BinarySearch returns a negative result when
		/// the offset is not a recorded action start or has left the window.
		/// </summary>
		private bool TryBackReadOffset(uint offset, uint initialOffset, ref short relativeOutV) {
			int rel;
			if ((rel = offsetQueue.BinarySearch(offset)) < 0)
				return false; // Goes back too far.
			// Example: a target at queue index 3 with recordOffset 0, seen from a branch at index
			// 10 (initialOffset 11), gives -8.
			relativeOutV = (short)(recordOffset + rel - initialOffset);
			return true;
		}
		/// <summary>
		/// Resolves at once when offset is at or before bytesRead; otherwise it parks the callback
		/// until ReadActionArray reaches that offset.
		/// </summary>
		private bool TryBackReadOffset(uint offset, uint initialOffset, ActionReadBackPositionCallback callback) {
			int rel;
			// Check if callback is ready to go.
			if (offset <= bytesRead) {
				if ((rel = offsetQueue.BinarySearch(offset)) < 0)
					return false; // Goes back too far.
				return callback((ushort)(recordOffset + rel - initialOffset));
			}
			// A negative search result is the complement of the insertion point, so ~queueOffset
			// keeps the list sorted; an existing key inserts beside it, which allows several
			// entries to share one offset.
			int queueOffset = delayedActionsToRead.BinarySearchForKey(offset);
			delayedActionsToRead.Insert(queueOffset < 0 ? ~queueOffset : queueOffset, offset, new DelayedActionToRead(initialOffset, callback));
			return true;
		}
		private static string ReadGeneric(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader reader = actionReader.reader;
			ushort length = 0;
			if (!reader.ReadUInt16(ref length))
				return Strings.FlashMalformed;
			byte[] result = new byte[length];
			if (reader.BaseStream.Read(result, 0, length) != length)
				return Strings.FlashMalformed;
			SwfParameterAction action = new SwfParameterAction(cleanedActionType);
			action.Parameters = result;
			outV = action;
			// The 3 covers the code byte and the 2-byte length field.
			actionReader.bytesRead += 3u + length;
			return null;
		}
		/// <summary>
		/// Finishes a record, where bodyLengthRead is how much of the body the handler consumed. It
		/// skips the rest, fails when more was consumed than declared, and moves bytesRead past the
		/// record. Example: a body length of 5 with 2 consumed skips 3 bytes and adds 8.
		/// </summary>
		private string ReadGenericSkipIfNeeded(int bodyLengthRead, ushort bodyLength) {
			if (bodyLength != bodyLengthRead) {
				if (bodyLength < bodyLengthRead)
					return Strings.FlashInvalid;
				if (!reader.Skip((uint)(bodyLength - bodyLengthRead)))
					return Strings.FlashMalformed;
			}
			bytesRead += 3u + bodyLength;
			return null;
		}
		private static string ReadGoToFrame(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader stream = actionReader.reader;
			byte[] buffer = stream.Buffer;
			// The length and frame index come in one 4-byte read, so 2 body bytes are consumed.
			if (stream.BaseStream.Read(buffer, 0, (sizeof(ushort) + sizeof(ushort))) != (sizeof(ushort) + sizeof(ushort)))
				return Strings.FlashMalformed;
			ushort bodylength = BitStream.ToUInt16(buffer, 0);
			SwfGoToFrameAction action = new SwfGoToFrameAction();
			action.FrameIndex = BitStream.ToUInt16(buffer, 2);
			outV = action;
			// Read what we need.
			return actionReader.ReadGenericSkipIfNeeded(2, bodylength);
		}
		private static string ReadGetUrl(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader reader = actionReader.reader;
			ushort length = 0;
			if (!reader.ReadUInt16(ref length))
				return Strings.FlashMalformed;
			// index counts the body bytes consumed by both strings.
			int index = 0;
			SwfGetUrlAction action = new SwfGetUrlAction();
			if (!reader.ReadString(ref action.Url, ref index))
				return Strings.FlashMalformed;
			if (!reader.ReadString(ref action.Target, ref index))
				return Strings.FlashMalformed;
			outV = action;
			// Read what we need.
			return actionReader.ReadGenericSkipIfNeeded(index, length);
		}
		private static string ReadStoreRegister(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader stream = actionReader.reader;
			byte[] buffer = stream.Buffer;
			if (stream.BaseStream.Read(buffer, 0, (sizeof(ushort) + 1)) != (sizeof(ushort) + 1))
				return Strings.FlashMalformed;
			ushort bodylength = BitStream.ToUInt16(buffer, 0);
			SwfStoreRegisterAction action = new SwfStoreRegisterAction();
			action.RegisterIndex = buffer[2];
			outV = action;
			// Read what we need.
			return actionReader.ReadGenericSkipIfNeeded(1, bodylength);
		}
		private static string ReadConstantPool(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader reader = actionReader.reader;
			byte[] buffer = reader.Buffer;
			// The length and the 2-byte constant count are read together; bodyLengthRead starts at
			// 2 to count the count field.
			if (reader.BaseStream.Read(buffer, 0, sizeof(ushort) + 2) != (sizeof(ushort) + 2))
				return Strings.FlashMalformed;
			var bodyLength = BitStream.ToUInt16(buffer, 0);
			int bodyLengthRead = 2;
			for (var constants = new string[BitStream.ToUInt16(buffer, 2)];;) {
				int i = 0, l = constants.Length;
				// Save constants for later reading.
				for (; i < l; ++i) {
					if (!reader.ReadString(ref constants[i], ref bodyLengthRead))
						return Strings.FlashMalformed;
					// Stops as soon as the strings run past the declared body length.
					if (bodyLengthRead > bodyLength) {
						return Strings.FlashInvalid;
					}
				}
				// The pool is replaced for later Push values before the final body check runs.
				actionReader.currentConstantPools = constants;
				SwfConstantPoolAction pools = new SwfConstantPoolAction();
				pools.Constants = constants;
				outV = pools;
				// Read what we need.
				return actionReader.ReadGenericSkipIfNeeded(bodyLengthRead, bodyLength);
			}
		}
		private static string ReadStrictMode(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader stream = actionReader.reader;
			byte[] buffer = stream.Buffer;
			if (stream.BaseStream.Read(buffer, 0, (sizeof(ushort) + 1)) != (sizeof(ushort) + 1))
				return Strings.FlashMalformed;
			ushort bodylength = BitStream.ToUInt16(buffer, 0);
			SwfStrictModeAction action = new SwfStrictModeAction();
			action.Mode = buffer[2];
			outV = action;
			// Read what we need.
			return actionReader.ReadGenericSkipIfNeeded(1, bodylength);
		}
		private static string ReadWaitForFrame(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader reader = actionReader.reader;
			byte[] buffer = reader.Buffer;
			if (reader.BaseStream.Read(buffer, 0, sizeof(ushort) + sizeof(ushort) + 1) != (sizeof(ushort) + sizeof(ushort) + 1))
				return Strings.FlashMalformed;
			var bodyLength = BitStream.ToUInt16(buffer, 0);
			SwfWaitForFrameAction action = new SwfWaitForFrameAction();
			action.FrameIndex = BitStream.ToUInt16(buffer, 2);
			action.SkippedActionCount = buffer[4];
			outV = action;
			return actionReader.ReadGenericSkipIfNeeded(3, bodyLength);
		}
		private static string ReadSetTarget(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader reader = actionReader.reader;
			ushort length = 0;
			if (!reader.ReadUInt16(ref length))
				return Strings.FlashMalformed;
			int index = 0;
			SwfSetTargetAction action = new SwfSetTargetAction();
			if (!reader.ReadString(ref action.TargetPath, ref index))
				return Strings.FlashMalformed;
			outV = action;
			// Read what we need.
			return actionReader.ReadGenericSkipIfNeeded(index, length);
		}
		private static string ReadGoToLabel(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader reader = actionReader.reader;
			ushort length = 0;
			if (!reader.ReadUInt16(ref length))
				return Strings.FlashMalformed;
			int index = 0;
			SwfGoToLabelAction action = new SwfGoToLabelAction();
			string label = null;
			if (!reader.ReadString(ref label, ref index))
				return Strings.FlashMalformed;
			// The label is handed to the tag reader to resolve against this action; nothing on the
			// action is set from it here.
			reader.RequestResolveFrameLabel(label, action);
			outV = action;
			// Read what we need.
			return actionReader.ReadGenericSkipIfNeeded(index, length);
		}
		private static string ReadWaitForFrame2(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader stream = actionReader.reader;
			byte[] buffer = stream.Buffer;
			if (stream.BaseStream.Read(buffer, 0, (sizeof(ushort) + 1)) != (sizeof(ushort) + 1))
				return Strings.FlashMalformed;
			ushort bodylength = BitStream.ToUInt16(buffer, 0);
			SwfWaitForFrame2Action action = new SwfWaitForFrame2Action();
			action.SkippedActionCount = buffer[2];
			outV = action;
			// Read what we need.
			return actionReader.ReadGenericSkipIfNeeded(1, bodylength);
		}
		private static string ReadDefineFunction2(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			byte[] buffer;
			SwfTagReader reader = actionReader.reader;
			int pos, i;
			// Read action length
			BitStream stream = reader.BaseStream;
			buffer = reader.Buffer;
			if (stream.Read(buffer, 0, sizeof(ushort)) != (sizeof(ushort)))
				return Strings.FlashMalformed;
			ushort bodylength = BitStream.ToUInt16(buffer, 0);
			pos = 0;
			// Read function name
			var action = new SwfDefineFunction2Action();
			if (!reader.ReadString(ref action.FunctionName, ref pos))
				return Strings.FlashMalformed;
			// Read function pararameter count, local register count, and flags
			if (stream.Read(buffer, 0, 5) != 5)
				return Strings.FlashMalformed;
			ushort arg_count = BitStream.ToUInt16(buffer, 0);
			action.RegisterCount = buffer[2];
			action.ActionFlags.RawUInt16 = BitStream.ToUInt16(buffer, 3);
			// Read function parameters
			var registerIndices = new byte[arg_count];
			var parameters = new string[arg_count];
			for (i = 0; i < arg_count; i++) {
				// The register byte of each parameter is not counted in pos here; the later pos +=
				// step adds it.
				if (!reader.ReadByte(ref registerIndices[i]))
					return Strings.FlashMalformed;
				if (!reader.ReadString(ref parameters[i], ref pos))
					return Strings.FlashMalformed;
			}
			action.RegisterIndices = registerIndices;
			action.Parameters = parameters;
			// Read function code size
			if (stream.Read(buffer, 0, sizeof(ushort)) != sizeof(ushort))
				return Strings.FlashMalformed;
			var codeLength = BitStream.ToUInt16(buffer, 0);
			// The 7 is the 5 header bytes plus the 2-byte code size, and each parameter adds one
			// register byte. Example: 2 parameters add 9 to what the strings counted.
			pos += 7 + arg_count;
			if (codeLength > 0) {
				// The code block begins right after this record, so it ends at the record end plus
				// codeLength; the callback gets the number of actions in it.
				var result = actionReader.TryBackReadOffset(actionReader.bytesRead + 3u + bodylength + codeLength, actionReader.InitialOffset, action.ReadActionArray);
				if (!result)
					return Strings.FlashInvalid;
			} else
				action.ActionCount = 0;
			outV = action;
			return actionReader.ReadGenericSkipIfNeeded(pos, bodylength);
		}
		private static string ReadTry(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader reader = actionReader.reader;
			byte[] buffer = reader.Buffer;
			// Nine bytes: length (2), flags (1), then the try, catch and finally sizes (2 each).
			if (reader.BaseStream.Read(buffer, 0, 9) != 9)
				return Strings.FlashMalformed;
			ushort bodylength = BitStream.ToUInt16(buffer, 0);
			SwfTryAction action = new SwfTryAction();
			action.ActionFlags.RawByte = buffer[2];
			// Read action parameters.
			if (!new TryBlockReader(actionReader, action) {
				outsideReadOffset = actionReader.bytesRead + 3u + bodylength,
				initialOffset = actionReader.InitialOffset,
				trySize = BitStream.ToUInt16(buffer, 3),
				catchSize = BitStream.ToUInt16(buffer, 5),
				finallySize = BitStream.ToUInt16(buffer, 7)
			}.Evaluate())
				return Strings.FlashInvalid;
			int pos;
			// pos starts from the 7 fixed body bytes; a register index adds 1 byte, and otherwise
			// ReadString adds the bytes of the name.
			if (action.ActionFlags.CatchInRegister) {
				pos = 0 + 8;
				if (!reader.ReadByte(ref action.CatchRegisterIndex))
					return Strings.FlashMalformed;
			} else {
				pos = 0 + 7;
				if (!reader.ReadString(ref action.CatchParameter, ref pos))
					return Strings.FlashMalformed;
			}
			outV = action;
			// Read what we need.
			return actionReader.ReadGenericSkipIfNeeded(pos, bodylength);
		}
		private static string ReadWith(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader stream = actionReader.reader;
			byte[] buffer = stream.Buffer;
			if (stream.BaseStream.Read(buffer, 0, sizeof(ushort) + sizeof(ushort)) != (sizeof(ushort) + sizeof(ushort)))
				return Strings.FlashMalformed;
			ushort bodylength = BitStream.ToUInt16(buffer, 0);
			var action = new SwfWithAction();
			// Byte size of the With block that follows the record.
			var jumpOffset = BitStream.ToUInt16(buffer, 2);
			if (jumpOffset > 0) {
				var result = actionReader.TryBackReadOffset(actionReader.bytesRead + 3u + bodylength + jumpOffset, actionReader.InitialOffset, action.ReadActionArray);
				if (!result)
					return Strings.FlashInvalid;
			} else
				action.ActionCount = 0;
			outV = action;
			// Read what we need.
			return actionReader.ReadGenericSkipIfNeeded(sizeof(short), bodylength);
		}
		private static string ReadPush(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader reader = actionReader.reader;
			// Local var stack stuff to facilitate garbage collection.
			ushort bodyLength;
			int pos = 0;
			// These are read as we go.
			List<SwfFreeData> list;
			// Reuse the same array of bytes for each push action.
			byte[] buf;
			// Read header.
			BitStream stream = reader.BaseStream;
			buf = reader.Buffer;
			// Only need the body length and the first data type.
			if (stream.Read(buf, 0, sizeof(ushort) + 1) != (sizeof(ushort) + 1))
				return Strings.FlashMalformed;
			bodyLength = BitStream.ToUInt16(buf, 0);
			pos = 1;
			SwfDataType dataType = (SwfDataType)buf[2];
			SwfFreeData item = null;
			// ReadSwfData after byte.
			string ret = actionReader.ReadSwfData(ref item, dataType, ref pos, bodyLength);
			if (ret != null)
				return ret;
			// Handle first value as single push.
			if (pos >= bodyLength) {
				if (item is SwfFreeData.Unknown) {
					var once = new SwfPushAction.UnknownOne();
					once.Data = (SwfFreeData.Unknown)item;
					outV = once;
				} else {
					var once = new SwfPushAction.One();
					once.Value = item;
					outV = once;
				}
				return actionReader.ReadGenericSkipIfNeeded(pos, bodyLength);
			}
			// Read remaining as list.
			list = new List<SwfFreeData>();
			list.Add(item);
			// Each further value costs one type byte plus its data.
			do {
				if (stream.Read(buf, 0, sizeof(byte)) != sizeof(byte))
					return Strings.FlashMalformed;
				pos += 1;
				dataType = (SwfDataType)buf[0];
				ret = actionReader.ReadSwfData(ref item, dataType, ref pos, bodyLength);
				if (ret != null)
					return ret;
				list.Add(item);
				// Peculiarity of Flash player, if one of values is unknown, remaining values are ignored.
				if (item is SwfFreeData.Unknown) {
					list.TrimExcess();
					var many = new SwfPushAction.UnknownMany();
					many.DataList = list;
					outV = many;
					return actionReader.ReadGenericSkipIfNeeded(pos, bodyLength);
				}
			} while (pos < bodyLength);
			list.TrimExcess();
			var multi = new SwfPushAction.Many();
			multi.ValueList = list;
			outV = multi;
			// Read what we need.
			return actionReader.ReadGenericSkipIfNeeded(pos, bodyLength);
		}
		private static string ReadJump(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			return actionReader.ReadBranchAction(ref outV, cleanedActionType, new SwfJumpAction());
		}
		private static string ReadIf(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			return actionReader.ReadBranchAction(ref outV, cleanedActionType, new SwfIfAction());
		}
		/// <summary>
		/// Shared by Jump and If: a positive offset counts actions forward, zero means none, and a
		/// negative offset counts back to an action that has already been read.
		/// </summary>
		private string ReadBranchAction(ref SwfAction outV, SwfActionType cleanedActionType, SwfBranchAction action) {
			SwfTagReader stream = reader;
			byte[] buffer = stream.Buffer;
			if (stream.BaseStream.Read(buffer, 0, sizeof(ushort) + sizeof(ushort)) != (sizeof(ushort) + sizeof(ushort)))
				return Strings.FlashMalformed;
			ushort bodylength = BitStream.ToUInt16(buffer, 0);
			// Signed 16-bit offset measured from the end of this record.
			short jumpOffset = BitStream.ToInt16(buffer, 2);
			if (jumpOffset > 0) {
				var result = TryBackReadOffset(bytesRead + 3u + bodylength + (ushort)jumpOffset, InitialOffset, action.ReadActionArray);
				if (!result)
					return Strings.FlashInvalid;
			} else if (jumpOffset == 0)
				action.ActionCount = 0;
			else {
				// We need to count the amount of actions to jump back to.
				uint start = bytesRead + 3u + bodylength;
				// Distance back from the end of the record.
				uint actionStart = (uint)(-jumpOffset);
				// Anything less than the record's own size would land inside this branch, while an
				// equal value lands on its first byte.
				if (actionStart < (3 + bodylength))
					return Strings.FlashInvalid;
				// Can't go back past the array start
				else if (actionStart > start)
					actionStart = start;
				// Example: a record ending at byte 20 with an offset of -12 targets byte 8, and
				// the action count comes out negative.
				if (!TryBackReadOffset(start - actionStart, InitialOffset, ref action.ActionCount))
					return Strings.FlashInvalid;
			}
			outV = action;
			return ReadGenericSkipIfNeeded(sizeof(short), bodylength);
		}
		private static string ReadGetUrl2(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader stream = actionReader.reader;
			byte[] buffer = stream.Buffer;
			if (stream.BaseStream.Read(buffer, 0, sizeof(ushort) + 1) != (sizeof(ushort) + 1))
				return Strings.FlashMalformed;
			ushort bodylength = BitStream.ToUInt16(buffer, 0);
			SwfGetUrl2Action action = new SwfGetUrl2Action();
			action.ActionFlags.RawByte = buffer[2];
			outV = action;
			// Read what we need.
			return actionReader.ReadGenericSkipIfNeeded(1, bodylength);
		}
		private static string ReadDefineFunction(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader reader = actionReader.reader;
			int i, pos;
			ushort bodyLength = 0;
			if (!reader.ReadUInt16(ref bodyLength))
				return Strings.FlashMalformed;
			pos = 0;
			var action = new SwfDefineFunctionAction();
			if (!reader.ReadString(ref action.FunctionName, ref pos))
				return Strings.FlashMalformed;
			ushort paramCount = 0;
			if (!reader.ReadUInt16(ref paramCount))
				return Strings.FlashMalformed;
			var actionParams = new string[paramCount];
			for (i = 0; i < paramCount; ++i) {
				if (!reader.ReadString(ref actionParams[i], ref pos))
					return Strings.FlashMalformed;
			}
			action.Parameters = actionParams;
			ushort codeLength = 0;
			if (!reader.ReadUInt16(ref codeLength))
				return Strings.FlashMalformed;
			// The 4 covers the 2-byte parameter count and the 2-byte code size.
			pos += 4;
			if (codeLength > 0) {
				// The function body follows this record; its length is measured from the end of
				// the record.
				if (!actionReader.TryBackReadOffset(actionReader.bytesRead + 3u + bodyLength + codeLength, actionReader.InitialOffset, action.ReadActionArray))
					return Strings.FlashInvalid;
			} else
				action.ActionCount = 0;
			outV = action;
			return actionReader.ReadGenericSkipIfNeeded(pos, bodyLength);
		}
		private static string ReadCall(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			ushort bodyLength = 0;
			SwfTagReader stream = actionReader.reader;
			if (!stream.ReadUInt16(ref bodyLength))
				return Strings.FlashMalformed;
			// Only allocate a single call action, all state, data, and parameters are handled at run-time; the size must be read to parse but is not used.
			if (actionReader.callAction == null)
				actionReader.callAction = new SwfCallAction();
			outV = actionReader.callAction;
			// Passing 0 as consumed means the whole body is skipped.
			return actionReader.ReadGenericSkipIfNeeded(0, bodyLength);
		}
		private static string ReadGoToFrame2(SwfActionReader actionReader, ref SwfAction outV, SwfActionType cleanedActionType) {
			SwfTagReader reader = actionReader.reader;
			byte[] buffer = reader.Buffer;
			if (reader.BaseStream.Read(buffer, 0, sizeof(ushort) + 1) != (sizeof(ushort) + 1))
				return Strings.FlashMalformed;
			int pos;
			ushort bodylength = BitStream.ToUInt16(buffer, 0);
			pos = 0 + 1;
			var action = new SwfGoToFrame2Action();
			action.ActionFlags.RawByte = buffer[2];
			// The 2-byte scene bias is present only when its flag is set, and pos grows to match.
			if (action.ActionFlags.HasSceneBias) {
				if (!reader.ReadUInt16(ref action.SceneBias))
					return Strings.FlashMalformed;
				pos += 2;
			}
			outV = action;
			return actionReader.ReadGenericSkipIfNeeded(pos, bodylength);
		}
	}
}
