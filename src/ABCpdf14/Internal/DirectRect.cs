using System;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Direct access to the sides of an XRect: reads and writes go straight to the rectangle
	/// (and so to the document value the rectangle stands for).
	/// </summary>
	internal struct DirectRect
	{
		private readonly XRect mRect;

		public DirectRect(XRect rect)
		{
			mRect = rect;
		}

		public string String
		{
			get { return mRect.String; }
			set { mRect.String = value; }
		}

		public double Left { get { return mRect.Left; } }

		public double Bottom { get { return mRect.Bottom; } }

		public double Right { get { return mRect.Right; } }

		public double Top { get { return mRect.Top; } }

		public double Width
		{
			get { return mRect.Width; }
			set { mRect.Width = value; }
		}

		public double Height
		{
			get { return mRect.Height; }
			set { mRect.Height = value; }
		}

		/// <summary>
		/// Give the rectangle the sides of another.
		/// </summary>
		public void SetRect(DirectRect rect)
		{
			mRect.SetSides(rect.Left, rect.Bottom, rect.Right, rect.Top);
		}

		public SizeD GetSize()
		{
			return new SizeD(Width, Height);
		}

		/// <summary>
		/// The rectangle as position (left, bottom) and size.
		/// </summary>
		public RectV GetRectV()
		{
			return new RectV(Left, Bottom, Width, Height);
		}
	}
}
