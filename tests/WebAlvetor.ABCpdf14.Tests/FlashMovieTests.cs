/*
 * Tests three parts of the Flash engine. ZlibCompressStream is fed writes and its output is
 * inflated back with DeflateStream. The script engine's built-ins are driven through the Script
 * helper, which calls functions on a SwfContext and pops their results from its stack. SWF movies
 * are assembled byte by byte: Bits packs bit fields, Tag wraps record headers, Push and If encode
 * actions, and Movie and MovieWith put whole files together. SwfMovie.FromStream reads those
 * files, and Start and Advance run them, with results read from TraceLog and UnhandledExceptions.
 * Movie must be uncompressed for FindTag and MovieWith, since both walk the raw bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class FlashMovieTests
	{
		/// <summary>
		/// skip lets a caller step over a 2-byte zlib header, since DeflateStream reads only raw
		/// deflate data.
		/// </summary>
		private static byte[] Inflate(byte[] data, int skip)
		{
			using (MemoryStream input = new MemoryStream(data, skip, data.Length - skip))
			using (DeflateStream ds = new DeflateStream(input, CompressionMode.Decompress))
			using (MemoryStream output = new MemoryStream())
			{
				ds.CopyTo(output);
				return output.ToArray();
			}
		}

		private static byte[] Body(int length)
		{
			// i × 7 mod 251 repeats every 251 bytes, so the body compresses well without being
			// constant. For example, i = 40 gives 280 mod 251 = 29.
			return Enumerable.Range(0, length).Select(i => (byte)(i * 7 % 251)).ToArray();
		}

		[Fact]
		public void SwfDeflateStreamCompressesAMovieBodyWithoutHeader()
		{
			// Small and large writes, a flush and single bytes all end up in one raw deflate stream.
			byte[] body = Body(30000);
			MemoryStream target = new MemoryStream();
			using (ZlibCompressStream zs = ZlibCompressStream.NewSwfDeflateStream(target, true))
			{
				zs.Write(body, 0, 100);
				zs.Flush();
				zs.Write(body, 100, 20000);
				zs.WriteByte(body[20100]);
				zs.Write(body, 20101, body.Length - 20101);
			}
			// The true argument keeps the target open after the stream is disposed.
			Assert.True(target.CanRead); // left open
			byte[] packed = target.ToArray();
			Assert.True(packed.Length < body.Length);
			Assert.Equal(body, Inflate(packed, 0));
		}

		[Fact]
		public void ZlibCompressStreamWritesAZlibStreamAndClosesItsTarget()
		{
			byte[] body = Body(5000);
			MemoryStream target = new MemoryStream();
			ZlibCompressStream zs = new ZlibCompressStream(target);
			zs.Write(body, 0, body.Length);
			zs.Close();
			zs.Close(); // a second close does nothing
			Assert.False(target.CanRead);
			byte[] packed = target.ToArray();
			// 0x78 is a zlib CMF byte for deflate with a 32K window. RFC 1950 requires CMF × 256 +
			// FLG to be a multiple of 31.
			Assert.Equal(0x78, packed[0]);
			Assert.Equal(0, ((packed[0] << 8) | packed[1]) % 31);
			Assert.Equal(body, Inflate(packed, 2).Take(body.Length).ToArray());
			// zlib trailer: Adler-32 of the body, big-endian
			uint a = 1, b = 0;
			// Adler-32 starts with a = 1 and b = 0, both kept modulo 65521. The body {1, 2} gives
			// a = 4 and b = 6, so the value is 0x00060004.
			foreach (byte x in body) { a = (a + x) % 65521; b = (b + a) % 65521; }
			uint adler = (b << 16) | a;
			Assert.Equal(adler, (uint)(packed[packed.Length - 4] << 24 | packed[packed.Length - 3] << 16 | packed[packed.Length - 2] << 8 | packed[packed.Length - 1]));
		}

		[Fact]
		public void ZlibCompressStreamRejectsBadArguments()
		{
			Assert.Throws<ArgumentNullException>(() => new ZlibCompressStream(null));
			// A target that cannot be written is refused when the stream is built.
			Assert.Throws<ArgumentException>(() => new ZlibCompressStream(new MemoryStream(new byte[4], false)));
			using (ZlibCompressStream zs = new ZlibCompressStream(new MemoryStream()))
			{
				Assert.Throws<ArgumentNullException>(() => zs.Write(null, 0, 1));
				Assert.Throws<ArgumentOutOfRangeException>(() => zs.Write(new byte[4], -1, 1));
				// Offset 2 plus count 3 runs past the 4-byte buffer.
				Assert.Throws<ArgumentOutOfRangeException>(() => zs.Write(new byte[4], 2, 3));
				Assert.Throws<NotSupportedException>(() => zs.Read(new byte[4], 0, 4));
				Assert.Throws<NotSupportedException>(() => zs.Seek(0, SeekOrigin.Begin));
				Assert.False(zs.CanRead);
			}
		}
			// ---- the script engine's global object and built-ins ----

		private sealed class Script
		{
			/// <summary>
			/// Built on a movie of the given version, so version rules such as case-insensitive
			/// names and silent errors reach every lookup and call.
			/// </summary>
			public readonly SwfData.GlobalObject Global;
			public readonly SwfContext Context;

			public Script(byte version)
			{
				Global = new SwfData.GlobalObject(new SwfMovie(version));
				Context = new SwfContext(Global, null);
			}

			public SwfData Get(SwfData.Object obj, string name)
			{
				// Get returns an error object, which is null on success. The holder that supplies
				// the value is not needed here.
				Assert.Null(obj.Get(Context, obj, name, out SwfData value, out SwfData.Object holder));
				return value;
			}

			public SwfData.Object GlobalMember(string name)
			{
				return (SwfData.Object)Get(Global, name);
			}

			/// <summary>Calls obj[name](args) and gives the error (null when none) and the result.</summary>
			public SwfData Call(SwfData.Object obj, string name, out SwfData result, params SwfData[] args)
			{
				SwfData.Function function = (SwfData.Function)Get(obj, name);
				// obj is passed as the call's target, so methods such as substring act on it.
				CallArgs callArgs = new CallArgs(new Invocation(null, obj), new InternalArguments(args, 0));
				int depth = Context.StackCount;
				SwfData error = function.Call(Context, ref callArgs);
				// Functions leave their result on the context stack. Comparing the stack depth
				// before and after tells whether one was pushed, and result is null if none was.
				result = Context.StackCount > depth ? Pop() : null;
				return error;
			}

			public SwfData Call(SwfData.Object obj, string name, params SwfData[] args)
			{
				Assert.Null(Call(obj, name, out SwfData result, args));
				return result;
			}

			public SwfData New(string constructor, params SwfData[] args)
			{
				SwfData.Function function = (SwfData.Function)Get(Global, constructor);
				CallArgs callArgs = new CallArgs(new Invocation(null, null), new InternalArguments(args, 0));
				Assert.Null(function.New(Context, ref callArgs));
				// A successful New leaves the constructed object on the stack.
				return Pop();
			}

			public SwfData Pop()
			{
				Context.Pop(out SwfData value);
				return value;
			}
		}

		private static SwfData.String Str(string s) { return new SwfData.String(s); }
		/// <summary>A member name the code keeps hidden (its token).</summary>
		private static string Hidden(int id) { return global::am.bkh(id); }
		private static SwfData.Double Num(double d) { return new SwfData.Double(d); }

		private static string Text(Script script, SwfData value)
		{
			// _ToString uses the script's own conversion rules, which depend on the movie version.
			Assert.Null(value._ToString(script.Context, out string text));
			return text;
		}

		[Fact]
		public void ScriptMathFunctionsRunOnTheirArguments()
		{
			Script script = new Script(8);
			SwfData.Object math = script.GlobalMember("Math");
			// The string "7.5" is converted to a number before it is compared.
			Assert.Equal("7.5", Text(script, script.Call(math, "max", Num(3), Str("7.5"))));
			Assert.Equal("3", Text(script, script.Call(math, "abs", Num(-3))));
			// a missing argument converts undefined: NaN
			Assert.Equal("NaN", Text(script, script.Call(math, "abs")));
			Assert.Equal(Math.PI, ((SwfData.Number)script.Get(math, "PI")).DoubleValue);
		}

		[Fact]
		public void ScriptStringMethodsWorkOnStringObjects()
		{
			Script script = new Script(8);
			SwfData.Object s = (SwfData.Object)script.New("String", Str("Hello, World"));
			// substring swaps its arguments when the start exceeds the end, so (12, 7) takes
			// characters 7 to 11.
			Assert.Equal("World", Text(script, script.Call(s, "substring", Num(12), Num(7)))); // swapped
			// A negative start counts from the end, so -5 starts at "W".
			Assert.Equal("World", Text(script, script.Call(s, "substr", Num(-5))));
			Assert.Equal("7", Text(script, script.Call(s, "indexOf", Str("W"))));
			// The search runs backward from index 3, and the first "o" is at 4, so nothing is
			// found.
			Assert.Equal("-1", Text(script, script.Call(s, "lastIndexOf", Str("o"), Num(3))));
			Assert.Equal("HELLO, WORLD", Text(script, script.Call(s, "toUpperCase")));
			Assert.Equal("NaN", Text(script, script.Call(s, "charCodeAt", Num(99))));
			SwfData.Array parts = (SwfData.Array)script.Call(s, "split", Str(", "));
			// An array converts to its elements joined by commas.
			Assert.Equal("Hello,World", Text(script, parts));
			Assert.Equal("12", Text(script, script.Get(s, "length")));
			Assert.Equal("AB", Text(script, script.Call(s, "fromCharCode", Num(65), Num(66))));
		}

		[Fact]
		public void ScriptParseFunctionsReadTheLeadingNumber()
		{
			Script script = new Script(8);
			// Leading spaces are skipped and "0x" selects base 16. On the next line, a leading 0
			// selects base 8.
			Assert.Equal("31", Text(script, script.Call(script.Global, "parseInt", Str(" 0x1F"))));
			Assert.Equal("8", Text(script, script.Call(script.Global, "parseInt", Str("010"))));
			Assert.Equal("5", Text(script, script.Call(script.Global, "parseInt", Str("101"), Num(2))));
			// parseFloat stops at "xyz" and keeps 3.5e2 = 350.
			Assert.Equal("350", Text(script, script.Call(script.Global, "parseFloat", Str("3.5e2xyz"))));
			Assert.Equal("NaN", Text(script, script.Call(script.Global, "parseInt", Str("xyz"))));
		}

		[Fact]
		public void ScriptErrorsAreThrownFromVersion7AndSilentBefore()
		{
			// Calling Math as a function is a type error.
			Script v7 = new Script(7);
			// Math resolves to a Function, but calling it fails. From version 7 this is a type
			// error and nothing is pushed. In version 6 the error is silent and undefined is
			// pushed as the result.
			SwfData error = v7.Call(v7.Global, "Math", out SwfData result);
			Assert.IsType<SwfData.SwfTypeError>(error);
			Assert.Null(result);

			Script v6 = new Script(6);
			error = v6.Call(v6.Global, "Math", out result);
			Assert.IsType<SwfData.SwfSilentError>(error);
			Assert.Same(SwfData.Undefined.Instance, result);
			// undefined reads as "" and 0 before version 7, "undefined" and NaN from it on
			Assert.Equal("", Text(v6, SwfData.Undefined.Instance));
			Assert.Equal("undefined", Text(v7, SwfData.Undefined.Instance));
		}

		[Fact]
		public void ScriptIdentifiersIgnoreCaseBeforeVersion7()
		{
			Script v6 = new Script(6);
			// In version 6, "MATH" finds Math. In version 7 the same lookup gives undefined.
			Assert.IsAssignableFrom<SwfData.Function>(v6.Get(v6.Global, "MATH"));
			Script v7 = new Script(7);
			Assert.Same(SwfData.Undefined.Instance, v7.Get(v7.Global, "MATH"));
		}

		[Fact]
		public void ScriptObjectsReadPropertiesThroughTheirPrototype()
		{
			Script script = new Script(8);
			SwfData.Object proto = new SwfData.Object(script.Global);
			Assert.Null(proto.Put(script.Context, "shared", Num(1)));
			SwfData.Object obj = new SwfData.Object(script.Global) { Prototype = proto };
			Assert.Equal("1", Text(script, script.Get(obj, "shared")));
			// Put stores an own property on obj, which hides the prototype's value without
			// changing it. Delete removes only that own property, so the prototype's 1 shows
			// again.
			Assert.Null(obj.Put(script.Context, "shared", Num(2)));
			Assert.Equal("1", Text(script, script.Get(proto, "shared")));
			Assert.Equal("2", Text(script, script.Get(obj, "shared")));
			Assert.True(obj.Delete("shared"));
			Assert.Equal("1", Text(script, script.Get(obj, "shared")));
			// the global constants cannot be deleted
			Assert.False(script.Global.Delete("Math"));
			// an object converts through its valueOf
			Assert.Equal("[object Object]", Text(script, obj));
		}

		[Fact]
		public void ScriptDatesAndXmlWork()
		{
			Script script = new Script(8);
			SwfData.Object date = (SwfData.Object)script.New("Date", Num(0));
			Assert.Equal("1970", Text(script, script.Call(date, Hidden(-420726883))));
			script.Call(date, Hidden(-420730855), Num(13));
			Assert.Equal("1971", Text(script, script.Call(date, Hidden(-420726883))));
			Assert.Equal("1", Text(script, script.Call(date, Hidden(-420726806))));

			SwfData.Object xml = (SwfData.Object)script.New("XML", Str("<a x='1'><b>hi</b></a>"));
			Assert.Equal("0", Text(script, script.Get(xml, Hidden(5324831))));
			SwfData.Object a = (SwfData.Object)script.Get(xml, Hidden(5324504));
			Assert.Equal("a", Text(script, script.Get(a, Hidden(5324463))));
			SwfData.Object b = (SwfData.Object)script.Get(a, Hidden(5324504));
			Assert.Equal("hi", Text(script, script.Get((SwfData.Object)script.Get(b, Hidden(5324504)), Hidden(5324916))));
			Assert.Equal("<b>hi</b>", Text(script, script.Call(b, Hidden(-420717071))));

			// Tags that do not nest make the member that read "0" for the well-formed document
			// give something else.
			SwfData.Object bad = (SwfData.Object)script.New("XML", Str("<a><b></a>"));
			Assert.NotEqual("0", Text(script, script.Get(bad, Hidden(5324831))));
		}
			// ---- SWF movies built as bytes and read through the movie reader ----

		/// <summary>Writes the bit fields of SWF records (most significant bit first).</summary>
		private sealed class Bits
		{
			private readonly MemoryStream bytes = new MemoryStream();
			private int current, used;

			/// <summary>
			/// Bits are taken from value most significant first and gathered in current. Every
			/// eighth bit flushes one byte and resets current.
			/// </summary>
			public Bits U(int count, long value)
			{
				for (int i = count - 1; i >= 0; i--) {
					current = (current << 1) | (int)((value >> i) & 1);
					if (++used == 8) {
						bytes.WriteByte((byte)current);
						current = used = 0;
					}
				}
				return this;
			}

			/// <summary>
			/// Masking keeps the two's-complement low bits, so S(12, -2000) writes 4096 - 2000 =
			/// 2096.
			/// </summary>
			public Bits S(int count, long value) { return U(count, value & ((1L << count) - 1)); }

			public byte[] ToArray()
			{
				// A partial last byte is padded with zero bits, as SWF records end on a byte
				// boundary.
				if (used > 0)
					U(8 - used, 0);
				return bytes.ToArray();
			}
		}

		private static byte[] Rect(int xMin, int xMax, int yMin, int yMax, int bits)
		{
			// The SWF RECT layout is a 5-bit field width followed by xMin, xMax, yMin and yMax.
			// Rect(0, 11000, 0, 8000, 15) takes 65 bits, so 9 bytes.
			return new Bits().U(5, bits).S(bits, xMin).S(bits, xMax).S(bits, yMin).S(bits, yMax).ToArray();
		}

		private static byte[] Tag(int code, params byte[][] parts)
		{
			byte[] body = parts.SelectMany(p => p).ToArray();
			MemoryStream ms = new MemoryStream();
			// Short record header: the code shifted left 6, or'd with a length under 63, in 16
			// little-endian bits. Longer bodies store 63 there and then a 32-bit length.
			if (body.Length < 63) {
				int head = (code << 6) | body.Length;
				ms.WriteByte((byte)head); ms.WriteByte((byte)(head >> 8));
			}
			else {
				int head = (code << 6) | 63;
				ms.WriteByte((byte)head); ms.WriteByte((byte)(head >> 8));
				ms.Write(BitConverter.GetBytes(body.Length), 0, 4);
			}
			ms.Write(body, 0, body.Length);
			return ms.ToArray();
		}

		private static byte[] B(params int[] values) { return values.Select(v => (byte)v).ToArray(); }
		private static byte[] U16(int v) { return B(v & 0xFF, (v >> 8) & 0xFF); }
		private static byte[] Cstr(string s) { return Encoding.UTF8.GetBytes(s).Concat(new byte[] { 0 }).ToArray(); }

		/// <summary>Push of strings (type 0) and 32-bit integers (type 7).</summary>
		private static byte[] Push(params object[] values)
		{
			List<byte> body = new List<byte>();
			foreach (object v in values) {
				// Type 5 is a boolean byte as well. Values are pushed in order, so the last is on
				// top of the stack.
				if (v is string s) { body.Add(0); body.AddRange(Cstr(s)); }
				else if (v is bool b) { body.Add(5); body.Add((byte)(b ? 1 : 0)); }
				else { body.Add(7); body.AddRange(BitConverter.GetBytes((int)v)); }
			}
			return B(0x96).Concat(U16(body.Count)).Concat(body).ToArray();
		}

		/// <summary>
		/// The If offset counts from the end of this action, so If(8) skips Push("no"), 7 bytes,
		/// plus Trace, 1 byte.
		/// </summary>
		private static byte[] If(short offset) { return B(0x9D).Concat(U16(2)).Concat(BitConverter.GetBytes(offset)).ToArray(); }

		/// <summary>
		/// SWF action codes: ActionAdd2, ActionSetVariable, ActionTrace, ActionGetVariable and
		/// ActionThrow.
		/// </summary>
		private const int Add2 = 0x47, SetVariable = 0x1D, Trace = 0x26, GetVariable = 0x1C, Throw = 0x2A;

		/// <summary>
		/// A movie of two frames, 550 by 400 pixels at 12 frames a second: a red 100 by 50 pixel
		/// rectangle (character 1) placed at (10, 5) pixels on depth 1, and a frame script.
		/// </summary>
		private static byte[] Movie(byte version, byte[] script, bool compressed = false)
		{
			// Flags 0x05 are MoveTo plus FillStyle1, with 1-bit move deltas and a 1-bit style
			// index. Each edge is straight, with NumBits 10, meaning 12-bit deltas, and a flag
			// that picks horizontal or vertical. 2000 by 1000 twips is 100 by 50 pixels.
			byte[] shapeRecords = new Bits()
				.U(1, 0).U(5, 0x05).U(5, 1).S(1, 0).S(1, 0).U(1, 1)         // move to (0,0), fill style 1
				.U(1, 1).U(1, 1).U(4, 10).U(1, 0).U(1, 0).S(12, 2000)        // line right
				.U(1, 1).U(1, 1).U(4, 10).U(1, 0).U(1, 1).S(12, 1000)        // line down
				.U(1, 1).U(1, 1).U(4, 10).U(1, 0).U(1, 0).S(12, -2000)       // line left
				.U(1, 1).U(1, 1).U(4, 10).U(1, 0).U(1, 1).S(12, -1000)       // line up
				.U(1, 0).U(5, 0)                                             // end
				.ToArray();
			// DefineShape: character 1, then its bounds, then one solid red fill style, no line
			// styles, and 0x10 for one fill-index bit and zero line bits.
			byte[] shape = Tag(2, U16(1), Rect(0, 2000, 0, 1000, 13),
				B(1, 0x00, 0xFF, 0x00, 0x00), B(0), B(0x10), shapeRecords);
			// No scale and no rotate, with 9-bit translations of 200 and 100 twips, that is 10 and
			// 5 pixels.
			byte[] matrix = new Bits().U(1, 0).U(1, 0).U(5, 9).S(9, 200).S(9, 100).ToArray();
			// PlaceObject2 with flags 0x06 (has matrix, has character), depth 1 and character 1.
			byte[] place = Tag(26, B(0x06), U16(1), U16(1), matrix);
			// After the stage RECT come an 8.8 fixed frame rate (12 << 8 is 12.0) and a frame
			// count of 2. The rest is a white background, the shape, its placement, the script in
			// DoAction (closed by a 0 action byte), two ShowFrame tags and End.
			byte[] body = Rect(0, 11000, 0, 8000, 15).Concat(U16(12 << 8)).Concat(U16(2))
				.Concat(Tag(9, B(0xFF, 0xFF, 0xFF)))
				.Concat(shape).Concat(place)
				.Concat(Tag(12, script, B(0)))
				.Concat(Tag(1)).Concat(Tag(1)).Concat(Tag(0)).ToArray();
			if (compressed)
				return B('C', 'W', 'S', version).Concat(BitConverter.GetBytes(8 + body.Length)).Concat(FlashTests.Zlib(body)).ToArray();
			// The length field counts the 8-byte header plus the uncompressed body, also for the
			// CWS form.
			return B('F', 'W', 'S', version).Concat(BitConverter.GetBytes(8 + body.Length)).Concat(body).ToArray();
		}

		private static byte[] HelloScript()
		{
			// Sets x to 2 + 3, traces "hello world", and skips trace("no") because the pushed
			// condition is true.
			return Push("x", 2, 3).Concat(B(Add2, SetVariable))
				.Concat(Push("hello ", "world")).Concat(B(Add2, Trace))
				// if (true) skip: trace("no")
				.Concat(Push(true)).Concat(If(8)).Concat(Push("no")).Concat(B(Trace))
				.Concat(Push("yes")).Concat(B(Trace)).ToArray();
		}

		private static SwfMovie Read(byte[] data)
		{
			SwfMovie movie = SwfMovie.FromStream(new MemoryStream(data), "http://127.0.0.1/test.swf", out string error);
			Assert.Null(error);
			return movie;
		}

		[Fact]
		public void SwfMovieReadsHeaderAndShapes()
		{
			SwfMovie movie = Read(Movie(8, HelloScript()));
			Assert.Equal(8, movie.Version);
			Assert.Equal(2, movie.FrameCount);
			Assert.Equal(12.0, movie.FrameRate.Float);
			Assert.Equal(11000, movie.FrameBounds.Width);
			SwfDefineShapeTag shape = Assert.IsType<SwfDefineShapeTag>(movie.GetDefinition(1));
			RefRectD bounds = shape.GetBounds(null, 0, null);
			Assert.Equal(new[] { 0.0, 0.0, 2000.0, 1000.0 }, new[] { bounds.X, bounds.Y, bounds.Width, bounds.Height });
			SwfPath path = Assert.Single(shape.Paths);
			Assert.Equal(4, path.Edges.Count);
			Assert.All(path.Edges, e => Assert.IsType<SwfPath.Line>(e));
			// The edges run right to (2000, 0), down to (2000, 1000), then left to (0, 1000).
			Assert.Equal(new PointI(0, 1000), path.Edges[2].EndPoint);
			SwfSolidFillStyle fill = Assert.IsType<SwfSolidFillStyle>(path.Style.FillStyle1);
			Assert.Equal(255, fill.Color.R);
			// The style record set only FillStyle1, so FillStyle0 stays empty.
			Assert.Null(path.Style.FillStyle0);
		}

		[Fact]
		public void SwfMovieRunsItsFrameScriptAndPlacesTheShape()
		{
			SwfMovie movie = Read(Movie(8, HelloScript()));
			SwfContext context = new SwfContext(new SwfData.GlobalObject(movie), null);
			SwfSprite root = movie.Start(context);
			Assert.Equal(new[] { "hello world", "yes" }, context.TraceLog);
			SwfData x;
			Assert.Null(root.ActionObject.Get(context, root.ActionObject, "x", out x, out SwfData.Object holder));
			Assert.Equal("5", Text(new Script(8), x));
			// the placed shape moved by the placement's matrix
			RefRectD bounds = root.GetBounds(context, null);
			// The placement matrix moves the shape by 200 and 100 twips.
			Assert.Equal(new[] { 200.0, 100.0, 2000.0, 1000.0 }, new[] { bounds.X, bounds.Y, bounds.Width, bounds.Height });
			Assert.Equal(1, root.Property_CurrentFrame);
			root.Advance(context);
			Assert.Equal(2, root.Property_CurrentFrame);
		}

		[Fact]
		public void SwfMovieReadsACompressedMovie()
		{
			SwfMovie movie = Read(Movie(8, HelloScript(), true));
			Assert.Equal(2, movie.FrameCount);
			SwfContext context = new SwfContext(new SwfData.GlobalObject(movie), null);
			movie.Start(context);
			Assert.Equal(new[] { "hello world", "yes" }, context.TraceLog);
		}

		[Fact]
		public void SwfMovieRejectsDataThatIsNotAMovie()
		{
			string error;
			Assert.Null(SwfMovie.FromStream(new MemoryStream(Encoding.ASCII.GetBytes("GIF89a-not-a-movie")), null, out error));
			Assert.Equal(WebAlvetor.FlashEngine.Error.UnknownFormat, error);
			Assert.Null(SwfMovie.FromStream(new MemoryStream(B('F', 'W', 'S')), null, out error));
			Assert.Equal(WebAlvetor.FlashEngine.Error.InvalidData, error);
			// a movie that ends inside a tag
			byte[] good = Movie(8, HelloScript());
			Assert.Null(SwfMovie.FromStream(new MemoryStream(good.Take(60).ToArray()), null, out error));
			Assert.NotNull(error);
			// a compressed movie whose zlib header is damaged
			byte[] packed = Movie(8, HelloScript(), true);
			// Offset 8 is the first byte after the SWF header, the zlib CMF byte.
			packed[8] = 0x00;
			Assert.Null(SwfMovie.FromStream(new MemoryStream(packed), null, out error));
			Assert.NotNull(error);
		}

		[Fact]
		public void SwfScriptVariablesFollowTheMovieVersion()
		{
			// before version 7 names ignore case, so X reads the x the script set
			byte[] script = Push("x", 1).Concat(B(SetVariable)).Concat(Push("X")).Concat(B(GetVariable, Trace)).ToArray();
			SwfMovie v6 = Read(Movie(6, script));
			SwfContext c6 = new SwfContext(new SwfData.GlobalObject(v6), null);
			v6.Start(c6);
			Assert.Equal(new[] { "1" }, c6.TraceLog);
			SwfMovie v7 = Read(Movie(7, script));
			SwfContext c7 = new SwfContext(new SwfData.GlobalObject(v7), null);
			v7.Start(c7);
			Assert.Equal(new[] { "undefined" }, c7.TraceLog);
		}

		[Fact]
		public void SwfScriptErrorsStopTheScriptAndAreLogged()
		{
			// throw "bad"; trace("after") — the throw ends the script
			byte[] script = Push("bad").Concat(B(Throw)).Concat(Push("after")).Concat(B(Trace)).ToArray();
			SwfMovie movie = Read(Movie(8, script));
			SwfContext context = new SwfContext(new SwfData.GlobalObject(movie), null);
			movie.Start(context);
			SwfData error = Assert.Single(context.UnhandledExceptions);
			Assert.Equal("bad", Text(new Script(8), error));
			Assert.DoesNotContain("after", context.TraceLog);
		}
			private static List<string> RunScript(byte version, byte[] script)
		{
			SwfMovie movie = Read(Movie(version, script));
			SwfContext context = new SwfContext(new SwfData.GlobalObject(movie), null);
			movie.Start(context);
			Assert.Empty(context.UnhandledExceptions);
			return context.TraceLog.ToList();
		}

		private static byte[] Concat(params object[] parts)
		{
			// Byte arrays are spliced in as they are. Any other value, such as an action code,
			// becomes one byte, and Convert.ToByte throws above 255.
			return parts.SelectMany(p => p is byte[] bytes ? bytes : new[] { Convert.ToByte(p) }).ToArray();
		}

		[Fact]
		public void SwfScriptFunctionsTakeArgumentsAndReturn()
		{
			// function add(a, b) { return a + b; }  trace(add(2, 3));
			byte[] body = Concat(Push("a"), GetVariable, Push("b"), GetVariable, Add2, 0x3E);
			// DefineFunction (0x9B): "add\0" is 4 bytes, the parameter count 2, "a\0" and "b\0" 2
			// each, and the code size 2, for a total length of 12.
			byte[] define = Concat(B(0x9B), U16(4 + 2 + 2 + 2 + 2), Cstr("add"), U16(2), Cstr("a"), Cstr("b"), U16(body.Length));
			// Arguments are pushed last first, then the count 2 and the name, before CallFunction
			// (0x3D).
			byte[] script = Concat(define, body, Push(3, 2, 2, "add"), 0x3D, Trace);
			Assert.Equal(new[] { "5" }, RunScript(8, script));
		}

		[Fact]
		public void SwfScriptTryCatchFinally()
		{
			// try { throw "oops"; } catch (e) { trace("caught " + e); } finally { trace("finally"); } trace("end");
			byte[] tryBlock = Concat(Push("oops"), Throw);
			byte[] catchBlock = Concat(Push("caught ", "e"), GetVariable, Add2, Trace);
			byte[] finallyBlock = Concat(Push("finally"), Trace);
			// ActionTry is 7 bytes of flags and block sizes plus "e\0". Flags 0x03 mean it has
			// catch and finally blocks, with the caught value stored in a variable named by the
			// string.
			byte[] header = Concat(B(0x8F), U16(7 + 2), B(0x03), U16(tryBlock.Length), U16(catchBlock.Length), U16(finallyBlock.Length), Cstr("e"));
			byte[] script = Concat(header, tryBlock, catchBlock, finallyBlock, Push("end"), Trace);
			Assert.Equal(new[] { "caught oops", "finally", "end" }, RunScript(7, script));
		}

		[Fact]
		public void SwfScriptObjectsEqualityAndMembers()
		{
			byte[] script = Concat(
				// o = new Object(); o.k = 7; trace(o.k);
				Push("o", 0, "Object"), 0x40, SetVariable,
				Push("o"), GetVariable, Push("k", 7), 0x4F,
				Push("o"), GetVariable, Push("k"), 0x4E, Trace,
				// trace(1 == "1"); trace(1 === "1");
				Push(1, "1"), 0x49, Trace,
				Push(1, "1"), 0x66, Trace,
				// trace(Math.max(4, 9));
				Push(9, 4, 2, "Math"), GetVariable, Push("max"), 0x52, Trace,
				// trace(typeof "s");
				Push("s"), 0x44, Trace);
			Assert.Equal(new[] { "7", "true", "false", "9", "string" }, RunScript(8, script));
		}
			[Fact]
		public void SwfMoviePlacesNamedMovieClips()
		{
			// a sprite (character 2) whose first frame sets v = 1 and traces "inner", placed as "clip"
			byte[] inner = Concat(Push("v", 1), SetVariable, Push("inner"), Trace);
			// DefineSprite (39): character 2, one frame, with its own DoAction, ShowFrame and End.
			byte[] sprite = Tag(39, U16(2), U16(1), Tag(12, inner, B(0)), Tag(1), Tag(0));
			byte[] matrix = new Bits().U(1, 0).U(1, 0).U(5, 9).S(9, 200).S(9, 100).ToArray();
			// Flags 0x26 are has name, has matrix and has character, placing character 2 at depth
			// 2 as "clip". Its x of 200 twips reads back as 10 pixels.
			byte[] place = Tag(26, B(0x26), U16(2), U16(2), matrix, Cstr("clip"));
			// the root's script reads clip.v
			byte[] script = Concat(Push("clip"), GetVariable, Push("v"), 0x4E, Trace);
			// put the sprite and its placement in front of the root's frame script (after the shape)
			SwfMovie movie = Read(MovieWith(script, sprite, place));
			SwfContext context = new SwfContext(new SwfData.GlobalObject(movie), null);
			SwfSprite root = movie.Start(context);
			// The clip's frame script runs before the root's, so "inner" comes first.
			Assert.Equal(new[] { "inner", "1" }, context.TraceLog);
			SwfSprite clip = Assert.IsType<SwfSprite>(root.GetChild("clip"));
			Assert.Equal(10.0, clip.Property_X);
			Assert.Equal("clip", clip.Property_Name);
			Assert.Same(root, clip.Parent);
		}

		/// <summary>The offset of the first tag with a code in a movie (after the header).</summary>
		private static int FindTag(byte[] movie, int code)
		{
			int pos = 8;
			int rectBits = movie[pos] >> 3;
			// The stage RECT takes 5 + 4 × width bits, rounded up to bytes, followed by 4 bytes of
			// frame rate and count. A width of 15 gives 9 + 4 = 13, so the first tag is at offset
			// 21.
			pos += (5 + 4 * rectBits + 7) / 8 + 4;
			while (pos < movie.Length) {
				int head = movie[pos] | (movie[pos + 1] << 8);
				int length = head & 0x3F;
				int size = 2;
				// 0x3F in the short length marks the long form, whose 32-bit length follows the
				// 2-byte header.
				if (length == 0x3F) {
					length = BitConverter.ToInt32(movie, pos + 2);
					size = 6;
				}
				if (head >> 6 == code)
					return pos;
				pos += size + length;
			}
			return -1;
		}

		/// <summary>A version 8 movie with the given tags put in front of its frame script.</summary>
		private static byte[] MovieWith(byte[] script, params byte[][] tags)
		{
			byte[] movieBytes = Movie(8, script);
			int scriptTag = FindTag(movieBytes, 12);
			byte[] data = movieBytes.Take(scriptTag).Concat(tags.SelectMany(t => t)).Concat(movieBytes.Skip(scriptTag)).ToArray();
			// The inserted tags change the file size, so the length at offset 4 is rewritten.
			BitConverter.GetBytes(data.Length).CopyTo(data, 4);
			return data;
		}
			private static byte[] SquareEdges(int size, bool withStyle)
		{
			Bits bits = new Bits();
			// The square with styles sets fill style 1. The other square uses 0x01 (MoveTo only),
			// because the end edges of a morph carry no styles.
			if (withStyle)
				bits.U(1, 0).U(5, 0x05).U(5, 1).S(1, 0).S(1, 0).U(1, 1);   // move to (0,0), fill style 1
			else
				bits.U(1, 0).U(5, 0x01).U(5, 1).S(1, 0).S(1, 0);           // move to (0,0)
			// NumBits 11 means 13-bit deltas, enough for 2000.
			return bits
				.U(1, 1).U(1, 1).U(4, 11).U(1, 0).U(1, 0).S(13, size)
				.U(1, 1).U(1, 1).U(4, 11).U(1, 0).U(1, 1).S(13, size)
				.U(1, 1).U(1, 1).U(4, 11).U(1, 0).U(1, 0).S(13, -size)
				.U(1, 1).U(1, 1).U(4, 11).U(1, 0).U(1, 1).S(13, -size)
				.U(1, 0).U(5, 0)
				.ToArray();
		}

		[Fact]
		public void SwfMovieReadsMorphShapes()
		{
			// a square growing from 1000 to 2000 twips, red to blue
			byte[] styles = Concat(B(1, 0x00, 255, 0, 0, 255, 0, 0, 255, 255), B(0), B(0x10));
			byte[] startEdges = SquareEdges(1000, true);
			// The end edges begin with their own fill and line bit counts.
			byte[] endEdges = Concat(B(0x10), SquareEdges(2000, false));
			// DefineMorphShape (46): character 3, start and end bounds, then the 32-bit offset
			// from there to the end edges, which is the size of the styles plus the start edges.
			byte[] morph = Tag(46, U16(3), Rect(0, 1000, 0, 1000, 13), Rect(0, 2000, 0, 2000, 13),
				BitConverter.GetBytes(styles.Length + startEdges.Length), styles, startEdges, endEdges);
			SwfMovie movie = Read(MovieWith(Push("x"), morph));
			SwfDefineMorphShapeTag tag = Assert.IsType<SwfDefineMorphShapeTag>(movie.GetDefinition(3));
			SwfMorphPath path = Assert.Single(tag.Paths);
			Assert.Equal(4, path.Edges.Count);
			Assert.Equal(new PointI(1000, 0), path.Edges[0].EndPoint.Value0);
			Assert.Equal(new PointI(2000, 0), path.Edges[0].EndPoint.Value1);
			Assert.Equal(new PointI(2000, 2000), path.Edges[1].EndPoint.Value1);
			SwfSolidMorphFillStyle fill = Assert.IsType<SwfSolidMorphFillStyle>(path.Style.FillStyle1);
			// Ratio 32768 of 65535 is about halfway, so red and blue each come out near 127.
			Argb half = ((SwfSolidFillStyle)fill.ToFillStyle(32768)).Color;
			Assert.InRange((int)half.R, 126, 129);
			Assert.InRange((int)half.B, 126, 129);
			// the bounds follow the ratio: halfway is 1500 twips
			RefRectD bounds = tag.GetBounds(null, 32768, null);
			Assert.InRange(bounds.Width, 1499.0, 1501.0);
		}
			[Fact]
		public void SwfMovieClipsOfARegisteredClassAreItsInstances()
		{
			// frame 1: function Ball() {}  Ball.prototype.kind = "ball";  Object.registerClass("Ball", Ball);
			byte[] script = Concat(
				B(0x9B), U16(9), Cstr("Ball"), U16(0), U16(0),
				Push("Ball"), GetVariable, Push("prototype"), 0x4E, Push("kind", "ball"), 0x4F,
				Push("Ball"), GetVariable, Push("Ball", 2, "Object"), GetVariable, Push("registerClass"), 0x52, 0x17);
			// sprite 2, exported as "Ball", placed as "b" in frame 2
			byte[] sprite = Tag(39, U16(2), U16(1), Tag(1), Tag(0));
			// ExportAssets (56): one entry, giving character 2 the name "Ball".
			byte[] export = Tag(56, U16(1), U16(2), Cstr("Ball"));
			// Flags 0x22 are has name and has character, placing character 2 at depth 3 as "b".
			byte[] place = Tag(26, B(0x22), U16(3), U16(2), Cstr("b"));
			byte[] data = MovieWith(script, sprite, export);
			// ShowFrame has an empty body, so its 2 header bytes end frame 1 and the placement
			// goes into frame 2.
			int secondFrame = FindTag(data, 1) + 2;
			data = data.Take(secondFrame).Concat(place).Concat(data.Skip(secondFrame)).ToArray();
			BitConverter.GetBytes(data.Length).CopyTo(data, 4);

			SwfMovie movie = Read(data);
			SwfContext context = new SwfContext(new SwfData.GlobalObject(movie), null);
			SwfSprite root = movie.Start(context);
			Assert.Empty(context.UnhandledExceptions);
			// "b" exists only from frame 2, and the script has registered the class by then.
			Assert.Null(root.GetChild("b"));
			root.Advance(context);
			SwfSprite b = Assert.IsType<SwfSprite>(root.GetChild("b"));
			Assert.Equal("Ball", b.Symbol.AssetName);
			Assert.Null(b.ActionObject.Get(context, b.ActionObject, "kind", out SwfData kind, out SwfData.Object holder));
			Assert.Equal("ball", Text(new Script(8), kind));
		}
			[Fact]
		public void SwfMovieRunsInitScriptsOnceBeforeFrameScripts()
		{
			byte[] sprite = Tag(39, U16(2), U16(1), Tag(1), Tag(0));
			// DoInitAction (59) for sprite 2, closed by a 0 action byte.
			byte[] init = Tag(59, U16(2), Concat(Push("init"), Trace), B(0));
			SwfMovie movie = Read(MovieWith(Concat(Push("frame"), Trace), sprite, init));
			SwfContext context = new SwfContext(new SwfData.GlobalObject(movie), null);
			SwfSprite root = movie.Start(context);
			root.Advance(context);
			// The movie has two frames, so a second Advance wraps to frame 1 and reruns its
			// script, while the init script does not run again.
			root.Advance(context); // back to the first frame
			Assert.Equal(new[] { "init", "frame", "frame" }, context.TraceLog);
		}
			[Fact]
		public void SwfScriptForInLoopsBranchBack()
		{
			// o = {a: 1, b: 2}; for (k in o) trace(k);
			byte[] loop = Concat(
				B(0x87), U16(1), B(0),                         // store register 0
				B(0x96), U16(1), B(2),                         // push null
				0x49,                                          // equals2
				If(11),                                        // to the end when the names are done
				B(0x96), U16(2), B(4, 0),                      // push register 0
				Trace,
				B(0x99), U16(2), BitConverter.GetBytes((short)-25)); // jump back to the store
			// InitObject (0x43) builds {a: 1, b: 2} from the pairs under the count 2. Enumerate2
			// (0x55) then pushes null followed by each property name.
			byte[] script = Concat(Push("o", "a", 1, "b", 2, 2), 0x43, SetVariable, Push("o"), GetVariable, 0x55, loop, Push("done"), Trace);
			List<string> trace = RunScript(8, script);
			Assert.Equal("done", trace.Last());
			// Enumeration order is not fixed, so the names are sorted before they are compared.
			Assert.Equal(new[] { "a", "b" }, trace.Take(2).OrderBy(s => s, StringComparer.Ordinal));
		}

		[Fact]
		public void ScriptMathRoundTakesHalvesTowardPositiveInfinity()
		{
			Script script = new Script(8);
			SwfData.Object math = script.GlobalMember("Math");
			Assert.Equal("3", Text(script, script.Call(math, "round", Num(2.5))));
			Assert.Equal("4", Text(script, script.Call(math, "round", Num(3.5))));
			// Halves go up, so -2.5 rounds to -2 and -3.5 to -3.
			Assert.Equal("-2", Text(script, script.Call(math, "round", Num(-2.5))));
			Assert.Equal("-3", Text(script, script.Call(math, "round", Num(-3.5))));
		}

		[Fact]
		public void SwfMovieReadsTheMiterLimitOnlyForMiterJoins()
		{
			// DefineShape4 with two LINESTYLE2 lines: a round join (no miter limit stored), then a
			// miter join with a miter limit of 5, drawn by a line in the second style
			byte[] lines = Concat(B(2),
				U16(20), new Bits().U(2, 0).U(2, 0).U(4, 0).U(5, 0).U(1, 0).U(2, 0).ToArray(), B(255, 0, 0, 255),
				U16(40), new Bits().U(2, 0).U(2, 2).U(4, 0).U(5, 0).U(1, 0).U(2, 0).ToArray(), U16(5 << 8), B(0, 0, 255, 255));
			// Flags 0x09 are LineStyle plus MoveTo. Index 2 selects the blue 40-twip style.
			byte[] edges = new Bits()
				.U(1, 0).U(5, 0x09).U(5, 1).S(1, 0).S(1, 0).U(2, 2)          // move to (0,0), line style 2
				.U(1, 1).U(1, 1).U(4, 10).U(1, 0).U(1, 0).S(12, 2000)        // line right
				.U(1, 0).U(5, 0)
				.ToArray();
			// DefineShape4 (83): character 4, shape and edge bounds, a flags byte, no fill styles,
			// the line styles, then 0x02 for zero fill bits and two line bits.
			byte[] shape = Tag(83, U16(4), Rect(0, 2000, 0, 40, 13), Rect(0, 2000, 0, 0, 13), B(0), B(0), lines, B(0x02), edges);
			SwfMovie movie = Read(MovieWith(Push("x"), shape));
			SwfDefineShape4Tag tag = Assert.IsType<SwfDefineShape4Tag>(movie.GetDefinition(4));
			SwfStrokeStyle line = Assert.IsType<SwfStrokeStyle>(Assert.Single(tag.Paths).Style.LineStyle);
			Assert.Equal(40, line.Width);
			Assert.Equal(2, line.StrokeFlags.Join);
			Assert.Equal(5 << 8, line.MiterLimit.RawUInt16);
			Assert.Equal(255, Assert.IsType<SwfSolidFillStyle>(line.FillStyle).Color.B);
		}

		[Fact]
		public void SwfMovieRejectsFontInfoForAMissingFont()
		{
			// DefineFontInfo for font 9, which the movie does not define
			byte[] info = Tag(13, U16(9), B(0), B(0));
			string error;
			Assert.Null(SwfMovie.FromStream(new MemoryStream(MovieWith(Push("x"), info)), null, out error));
			Assert.Equal(WebAlvetor.FlashEngine.Error.InvalidFormat, error);
		}

		[Fact]
		public void SwfMovieClipsResolveRootToTheMovieRoot()
		{
			// a sprite placed as "clip" whose first frame sets _root.seen = "yes"
			byte[] inner = Concat(Push("_root"), GetVariable, Push("seen", "yes"), 0x4F);
			byte[] sprite = Tag(39, U16(2), U16(1), Tag(12, inner, B(0)), Tag(1), Tag(0));
			byte[] place = Tag(26, B(0x22), U16(2), U16(2), Cstr("clip"));
			SwfMovie movie = Read(MovieWith(Push("x"), sprite, place));
			SwfContext context = new SwfContext(new SwfData.GlobalObject(movie), null);
			SwfSprite root = movie.Start(context);
			Assert.Null(root.ActionObject.Get(context, root.ActionObject, "seen", out SwfData seen, out SwfData.Object holder));
			Assert.Equal("yes", Text(new Script(8), seen));
			SwfSprite clip = Assert.IsType<SwfSprite>(root.GetChild("clip"));
			Assert.Same(root, clip.GetChild("_root"));
		}
	}
}
