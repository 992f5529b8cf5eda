using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class FlashMovieTests
	{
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
			Assert.Equal(0x78, packed[0]);
			Assert.Equal(0, ((packed[0] << 8) | packed[1]) % 31);
			Assert.Equal(body, Inflate(packed, 2).Take(body.Length).ToArray());
			// zlib trailer: Adler-32 of the body, big-endian
			uint a = 1, b = 0;
			foreach (byte x in body) { a = (a + x) % 65521; b = (b + a) % 65521; }
			uint adler = (b << 16) | a;
			Assert.Equal(adler, (uint)(packed[packed.Length - 4] << 24 | packed[packed.Length - 3] << 16 | packed[packed.Length - 2] << 8 | packed[packed.Length - 1]));
		}

		[Fact]
		public void ZlibCompressStreamRejectsBadArguments()
		{
			Assert.Throws<ArgumentNullException>(() => new ZlibCompressStream(null));
			Assert.Throws<ArgumentException>(() => new ZlibCompressStream(new MemoryStream(new byte[4], false)));
			using (ZlibCompressStream zs = new ZlibCompressStream(new MemoryStream()))
			{
				Assert.Throws<ArgumentNullException>(() => zs.Write(null, 0, 1));
				Assert.Throws<ArgumentOutOfRangeException>(() => zs.Write(new byte[4], -1, 1));
				Assert.Throws<ArgumentOutOfRangeException>(() => zs.Write(new byte[4], 2, 3));
				Assert.Throws<NotSupportedException>(() => zs.Read(new byte[4], 0, 4));
				Assert.Throws<NotSupportedException>(() => zs.Seek(0, SeekOrigin.Begin));
				Assert.False(zs.CanRead);
			}
		}
			// ---- the script engine's global object and built-ins ----

		private sealed class Script
		{
			public readonly SwfData.GlobalObject Global;
			public readonly SwfContext Context;

			public Script(byte version)
			{
				Global = new SwfData.GlobalObject(new SwfMovie(version));
				Context = new SwfContext(Global, null);
			}

			public SwfData Get(SwfData.Object obj, string name)
			{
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
				CallArgs callArgs = new CallArgs(new Invocation(null, obj), new InternalArguments(args, 0));
				int depth = Context.StackCount;
				SwfData error = function.Call(Context, ref callArgs);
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
			Assert.Null(value._ToString(script.Context, out string text));
			return text;
		}

		[Fact]
		public void ScriptMathFunctionsRunOnTheirArguments()
		{
			Script script = new Script(8);
			SwfData.Object math = script.GlobalMember("Math");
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
			Assert.Equal("World", Text(script, script.Call(s, "substring", Num(12), Num(7)))); // swapped
			Assert.Equal("World", Text(script, script.Call(s, "substr", Num(-5))));
			Assert.Equal("7", Text(script, script.Call(s, "indexOf", Str("W"))));
			Assert.Equal("-1", Text(script, script.Call(s, "lastIndexOf", Str("o"), Num(3))));
			Assert.Equal("HELLO, WORLD", Text(script, script.Call(s, "toUpperCase")));
			Assert.Equal("NaN", Text(script, script.Call(s, "charCodeAt", Num(99))));
			SwfData.Array parts = (SwfData.Array)script.Call(s, "split", Str(", "));
			Assert.Equal("Hello,World", Text(script, parts));
			Assert.Equal("12", Text(script, script.Get(s, "length")));
			Assert.Equal("AB", Text(script, script.Call(s, "fromCharCode", Num(65), Num(66))));
		}

		[Fact]
		public void ScriptParseFunctionsReadTheLeadingNumber()
		{
			Script script = new Script(8);
			Assert.Equal("31", Text(script, script.Call(script.Global, "parseInt", Str(" 0x1F"))));
			Assert.Equal("8", Text(script, script.Call(script.Global, "parseInt", Str("010"))));
			Assert.Equal("5", Text(script, script.Call(script.Global, "parseInt", Str("101"), Num(2))));
			Assert.Equal("350", Text(script, script.Call(script.Global, "parseFloat", Str("3.5e2xyz"))));
			Assert.Equal("NaN", Text(script, script.Call(script.Global, "parseInt", Str("xyz"))));
		}

		[Fact]
		public void ScriptErrorsAreThrownFromVersion7AndSilentBefore()
		{
			// Calling Math as a function is a type error.
			Script v7 = new Script(7);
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

			SwfData.Object bad = (SwfData.Object)script.New("XML", Str("<a><b></a>"));
			Assert.NotEqual("0", Text(script, script.Get(bad, Hidden(5324831))));
		}
	}
}
