using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations
{
	public partial class ProcessingInfo
	{
		/// <summary>
		/// ProcessingInfo constructor for a source inside another one (a frame of a movie): the
		/// new info starts with the parent's values.
		/// </summary>
		public ProcessingInfo(ProcessingSourceType sourceType, ProcessingInfo parent) : this(sourceType)
		{
			Parent = parent;
			if (parent != null)
			{
				ObjectID = parent.ObjectID;
				FrameNumber = parent.FrameNumber;
				FrameCount = parent.FrameCount;
				FrameRate = parent.FrameRate;
				X = parent.X;
				Y = parent.Y;
				Width = parent.Width;
				Height = parent.Height;
				BackgroundColor = parent.BackgroundColor;
			}
		}

		/// <summary>The info of the source this one is part of, or null.</summary>
		[Description("The info of the source this one is part of.")]
		public ProcessingInfo Parent { get; private set; }

		/// <summary>
		/// The frame to process, from one; a handler sets it to choose the next frame and leaves
		/// it empty to end.
		/// </summary>
		[Description("The frame to process.")]
		public long? FrameNumber { get; set; }

		/// <summary>The number of frames of the source.</summary>
		[Description("The number of frames of the source.")]
		public long? FrameCount { get; private set; }

		/// <summary>The frame rate of the source in frames a second.</summary>
		[Description("The frame rate of the source.")]
		public double? FrameRate { get; private set; }

		/// <summary>The left of the source's area.</summary>
		[Description("The left of the source's area.")]
		public double? X { get; private set; }

		/// <summary>The top of the source's area.</summary>
		[Description("The top of the source's area.")]
		public double? Y { get; private set; }

		/// <summary>The width of the source's area.</summary>
		[Description("The width of the source's area.")]
		public double? Width { get; private set; }

		/// <summary>The height of the source's area.</summary>
		[Description("The height of the source's area.")]
		public double? Height { get; private set; }

		/// <summary>The background colour of the source, as an XColor string.</summary>
		[Description("The background colour of the source.")]
		public string BackgroundColor { get; private set; }

		/// <summary>Whether a handler has dealt with the source itself.</summary>
		[Description("Whether a handler has dealt with the source itself.")]
		public bool Handled { get; set; }

		internal void SetFrameNumber(long? value) { FrameNumber = value; }

		internal void SetFrameCount(long? value) { FrameCount = value; }

		internal void SetFrameRate(double? value) { FrameRate = value; }

		internal void SetX(double? value) { X = value; }

		internal void SetY(double? value) { Y = value; }

		internal void SetWidth(double? value) { Width = value; }

		internal void SetHeight(double? value) { Height = value; }

		internal void SetBackgroundColor(string value) { BackgroundColor = value; }

		internal void SetHandled(bool value) { Handled = value; }

		/// <summary>
		/// A new info for the next frame of the same source: same parent, object and area, with
		/// the frame number, frame count and handled flag given.
		/// </summary>
		internal ProcessingInfo CloneForFrame(ProcessingSourceType sourceType, long? frameNumber, long? frameCount, bool handled)
		{
			ProcessingInfo info = new ProcessingInfo(sourceType, this);
			info.Parent = Parent;
			info.FrameNumber = frameNumber;
			info.FrameCount = frameCount;
			info.Handled = handled;
			return info;
		}
	}
}
