using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// A colour: its components (0 to 1, as PDF writes them) in a gray, RGB or CMYK space, and an
	/// alpha. The string form gives gray and RGB components from 0 to 255 and CMYK components from
	/// 0 to 100, for example "255 0 0" for red.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ABCpdf14.XColor")]
	[Category("Component")]
	[Description("XColor Class.")]
	[DebuggerDisplay("{String}")]
	public sealed partial class XColor : IDisposable
	{
		/// <summary>
		/// Called after the colour has changed.
		/// </summary>
		public delegate void OnChangedHandler(XColor color);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ComponentList mComponents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorSpaceType mColorSpace = ColorSpaceType.Gray;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mAlpha = 255;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private OnChangedHandler mHandler;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;

		/// <summary>
		/// Create black.
		/// </summary>
		public XColor()
		{
			mComponents = new ComponentList(this);
			mComponents.SetAll(new double[] { 0 });
		}

		/// <summary>
		/// A gray from 0 (black) to 255 (white).
		/// </summary>
		public static XColor FromGray(int gray)
		{
			XColor color = new XColor();
			color.mComponents.SetAll(new double[] { gray / 255.0 });
			return color;
		}

		/// <summary>
		/// The components, from 0 to 1. Changing them changes the colour.
		/// </summary>
		[Category("Settings"), Description("The color components from 0 to 1.")]
		public IList<double> Components
		{
			get { return mComponents; }
		}

		/// <summary>
		/// The number of components.
		/// </summary>
		public int GetComponentCount()
		{
			return mComponents.Count;
		}

		/// <summary>
		/// The colour space: Gray, RGB or CMYK. Setting one of these converts the components;
		/// setting ColorOperatorType.ColorSpace takes the space from the number of components.
		/// </summary>
		[Category("Settings"), Description("The color space.")]
		public ColorSpaceType ColorSpace
		{
			get
			{
				// Components added or removed one by one decide the space by their number.
				ColorSpaceType space = SpaceForCount(mComponents.Count);
				return space == SpaceForCount(CountFor(mColorSpace)) ? mColorSpace : space;
			}
			set
			{
				if (value == ColorOperatorType.ColorSpace)
				{
					mColorSpace = SpaceForCount(mComponents.Count);
					Changed();
					return;
				}
				double[] c = Convert(ToArray(), ColorSpace, value);
				mColorSpace = value;
				mComponents.SetAll(c);
				Changed();
			}
		}

		/// <summary>
		/// The opacity from 0 (transparent) to 255 (opaque).
		/// </summary>
		[Category("Settings"), Description("The alpha from 0 to 255.")]
		public int Alpha
		{
			get { return mAlpha; }
			set
			{
				mAlpha = Math.Max(0, Math.Min(255, value));
				Changed();
			}
		}

		/// <summary>
		/// The colour as numbers separated by spaces: one for gray and three for RGB (0 to 255),
		/// four for CMYK (0 to 100).
		/// </summary>
		[Category("Settings"), Description("A string representation of the color.")]
		public string String
		{
			get
			{
				double scale = mComponents.Count == 4 ? 100 : 255;
				StringBuilder sb = new StringBuilder();
				foreach (double v in mComponents)
				{
					if (sb.Length > 0)
						sb.Append(' ');
					sb.Append(Math.Round(v * scale, 3).ToString(CultureInfo.InvariantCulture));
				}
				return sb.ToString();
			}
			set
			{
				string[] parts = (value ?? "").Split(new char[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length != 1 && parts.Length != 3 && parts.Length != 4)
					throw new ArgumentException("Invalid color string '" + value + "'.", "value");
				double[] c = new double[parts.Length];
				double scale = parts.Length == 4 ? 100 : 255;
				for (int i = 0; i < c.Length; i++)
				{
					double v;
					if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v))
						throw new ArgumentException("Invalid color string '" + value + "'.", "value");
					c[i] = Math.Max(0, Math.Min(1, v / scale));
				}
				mColorSpace = SpaceForCount(c.Length);
				mComponents.SetAll(c);
				Changed();
			}
		}

		/// <summary>
		/// Call the handler, on behalf of the owner, after each change; null handler to stop.
		/// </summary>
		public void SetOnChangeHandler(OnChangedHandler handler, object owner)
		{
			mHandler = handler;
			mOwner = handler != null ? owner : null;
		}

		/// <summary>
		/// Drop the change handler.
		/// </summary>
		public void Dispose()
		{
			SetOnChangeHandler(null, null);
		}

		/// <summary>
		/// The string form.
		/// </summary>
		public override string ToString()
		{
			return String;
		}

		internal double[] ToArray()
		{
			double[] c = new double[mComponents.Count];
			mComponents.CopyTo(c, 0);
			return c;
		}

		/// <summary>
		/// Set components and space from PDF values, without calling the handler.
		/// </summary>
		internal void SetComponents(double[] c)
		{
			mColorSpace = SpaceForCount(c.Length);
			mComponents.SetAll(c);
		}

		private void Changed()
		{
			if (mHandler != null)
				mHandler(this);
		}

		private static ColorSpaceType SpaceForCount(int n)
		{
			switch (n)
			{
				case 1: return ColorSpaceType.Gray;
				case 3: return ColorSpaceType.RGB;
				case 4: return ColorSpaceType.CMYK;
				case 0: return ColorSpaceType.None;
				default: return ColorSpaceType.None;
			}
		}

		private static int CountFor(ColorSpaceType space)
		{
			switch (space)
			{
				case ColorSpaceType.Gray: return 1;
				case ColorSpaceType.RGB: return 3;
				case ColorSpaceType.CMYK: return 4;
				default: return 0;
			}
		}

		private static double[] Convert(double[] c, ColorSpaceType from, ColorSpaceType to)
		{
			if (from == to)
				return c;
			double r, g, b;
			if (c.Length == 1)
				r = g = b = c[0];
			else if (c.Length == 3)
			{
				r = c[0]; g = c[1]; b = c[2];
			}
			else if (c.Length == 4)
			{
				r = 1 - Math.Min(1, c[0] + c[3]);
				g = 1 - Math.Min(1, c[1] + c[3]);
				b = 1 - Math.Min(1, c[2] + c[3]);
			}
			else
				return c;
			switch (to)
			{
				case ColorSpaceType.Gray:
					return new double[] { 0.3 * r + 0.59 * g + 0.11 * b };
				case ColorSpaceType.RGB:
					return new double[] { r, g, b };
				case ColorSpaceType.CMYK:
					double k = 1 - Math.Max(r, Math.Max(g, b));
					if (k >= 1)
						return new double[] { 0, 0, 0, 1 };
					return new double[] { (1 - r - k) / (1 - k), (1 - g - k) / (1 - k), (1 - b - k) / (1 - k), k };
				default:
					return c;
			}
		}

		/// <summary>
		/// The component list; each change is passed on to the colour's handler.
		/// </summary>
		private sealed class ComponentList : Collection<double>
		{
			private readonly XColor mColor;
			private bool mQuiet;

			public ComponentList(XColor color)
			{
				mColor = color;
			}

			public void SetAll(double[] values)
			{
				mQuiet = true;
				try
				{
					Clear();
					foreach (double v in values)
						Add(v);
				}
				finally { mQuiet = false; }
			}

			protected override void InsertItem(int index, double item)
			{
				base.InsertItem(index, item);
				Notify();
			}

			protected override void SetItem(int index, double item)
			{
				base.SetItem(index, item);
				Notify();
			}

			protected override void RemoveItem(int index)
			{
				base.RemoveItem(index);
				Notify();
			}

			protected override void ClearItems()
			{
				base.ClearItems();
				Notify();
			}

			private void Notify()
			{
				if (!mQuiet)
					mColor.Changed();
			}
		}
	}
}
