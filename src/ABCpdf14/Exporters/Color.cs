/*
 * Represents one color held on the native side and reached through a shared ManagedCallback: each
 * property read sends a command and then reads the answer from the callback's memory pool. The
 * color space and purpose are fixed at construction, while components and transparency are fetched
 * fresh on every get.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class Color
	{
		internal Color(ManagedCallback callback, ColorSpace colorSpace, ColorPurpose purpose)
		{
			mCallback = callback;
			ColorSpace = colorSpace;
			Purpose = purpose;
		}

		public double[] Components
		{
			get
			{
				double[] components;
				// The lock keeps each command together with the read of its result, because all
				// commands share the same memory pool.
				lock (mCallback.SyncRoot)
				{
					mCallback.ExecuteNativeFunc(CallbackCmd.Color_Components);
					components = MessageReader.ReadDoubleArray(mCallback.MemoryPoolPtr);
				}
				ColorSpaceType cst = ColorSpace.ColorSpaceType;
				// Only the three device spaces are checked (RGB needs 3 components, CMYK 4 and
				// Gray 1); any other space accepts any count.
				if ((cst == ColorSpaceType.DeviceRGB && components.Length != 3) ||
					(cst == ColorSpaceType.DeviceCMYK && components.Length != 4) ||
					(cst == ColorSpaceType.DeviceGray && components.Length != 1))
				{
					throw new System.InvalidOperationException(
						am.bkh(-420827746) + cst.ToString()
						+ am.bkh(-420754973) + components.Length.ToString());
				}
				return components;
			}
		}

		/// <summary>
		/// Pack = 1 and the field order must match the native bytes that Transparency marshals from
		/// the pool.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TransparencyInfo
		{
			public BlendMode BlendingMode;
			public double Alpha;
			public double Shape;
			public double Opacity;
		}

		public Color.TransparencyInfo Transparency
		{
			get
			{
				TransparencyInfo transIf;
				lock (mCallback.SyncRoot)
				{
					mCallback.ExecuteNativeFunc(CallbackCmd.Color_Transparency);
					transIf = (TransparencyInfo)SafeUtils.Marshal_PtrToStructure(
						mCallback.MemoryPoolPtr, typeof(TransparencyInfo));
				}
				return transIf;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ManagedCallback mCallback;

		public ColorPurpose Purpose
		{
			get
			{ return mPurpose; }
			private set
			{ mPurpose = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorPurpose mPurpose;

		public ColorSpace ColorSpace
		{
			get
			{ return mColorSpace; }
			private set
			{ mColorSpace = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorSpace mColorSpace;
	}
}
