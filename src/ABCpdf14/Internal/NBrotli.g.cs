using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal
{
	[SecuritySafeCritical]
	internal static partial class NBrotli
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate IntPtr CreateEncoderProc(int p0, int p1);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate IntPtr CreateDecoderProc();

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int ProcessProc(IntPtr p0, IntPtr p1, int p2, IntPtr p3, int p4, out int p5, out int p6);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int FreeProc(IntPtr p0);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int FinishProc(IntPtr p0, IntPtr p1, int p2, out int p3);

		private partial class BrotliState
		{
		}

		private sealed class DecoderState : BrotliState
		{
		}

		private sealed class EncoderState : BrotliState
		{
			internal EncoderState(int quality, int windowBits)
			{
			}
		}

		private static readonly CreateEncoderProc createEncoder = CreateEncoder;

		private static readonly CreateDecoderProc createDecoder = CreateDecoder;

		private static readonly ProcessProc encode = Encode;

		private static readonly ProcessProc decode = Decode;

		private static readonly FinishProc finish = Finish;

		private static readonly FreeProc free = Free;

		private static class NativeMethods
		{
			[DllImport("ABCpdf14-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NBrotli_Initialize", ExactSpelling = true, SetLastError = true)]
			public static extern void Initialize32(CreateEncoderProc createEncoder, CreateDecoderProc createDecoder, ProcessProc encode, ProcessProc decode, FinishProc finish, FreeProc free);

			[DllImport("ABCpdf14-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NBrotli_Initialize", ExactSpelling = true, SetLastError = true)]
			public static extern void Initialize64(CreateEncoderProc createEncoder, CreateDecoderProc createDecoder, ProcessProc encode, ProcessProc decode, FinishProc finish, FreeProc free);
		}

		public static void Initialize()
		{
			NativeInitialize(createEncoder, createDecoder, encode, decode, finish, free);
		}

		private static IntPtr CreateEncoder(int quality, int windowBits)
		{
			try
			{
				quality = Math.Max(0, Math.Min(11, quality));
				windowBits = Math.Max(10, Math.Min(22, windowBits));
				return GCHandle.ToIntPtr(GCHandle.Alloc(new EncoderState(quality, windowBits)));
			}
			catch
			{
				return IntPtr.Zero;
			}
		}

		private static IntPtr CreateDecoder()
		{
			try
			{
				return GCHandle.ToIntPtr(GCHandle.Alloc(new DecoderState()));
			}
			catch
			{
				return IntPtr.Zero;
			}
		}

		private static void NativeInitialize(CreateEncoderProc a, CreateDecoderProc b, ProcessProc d, ProcessProc e, FinishProc f, FreeProc g)
		{
			NativeInvoke.NI();
			if (Product.Uses32Bit)
			{
				NativeMethods.Initialize32(a, b, d, e, f, g);
			}
			else
			{
				NativeMethods.Initialize64(a, b, d, e, f, g);
			}
		}
	}
}
