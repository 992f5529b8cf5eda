using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Helpers of the SWF import: range checks of stage sizes, the scale of a frame's form
	/// XObject and the Flash variables.
	/// </summary>
	internal static class SwfUtils
	{
		/// <summary>
		/// The frame an import's ProcessingObject handler asked for (SwfImportOperation.SetExactFrame)
		/// on this thread: cleared when a movie renderer is made, taken by the next frame it plays.
		/// </summary>
		[ThreadStatic] internal static long? RequestedFrame;

		/// <summary>
		/// The ID of the drawing the last render made on a page on this thread: cleared when a
		/// movie renderer is made, taken by SwfImportOperation.GetPropertyInt (Root).
		/// </summary>
		[ThreadStatic] internal static int? RenderedRoot;

		/// <summary>
		/// True, with the value, when it is set and lies above zero and within Int32.MaxValue.
		/// </summary>
		public static bool TryGetWithinPositiveInt32(double? value, out double result)
		{
			result = 0d;
			if (!value.HasValue)
			{
				return false;
			}
			double v = value.Value;
			if (double.IsNaN(v) || v <= 0d || v > int.MaxValue)
			{
				return false;
			}
			result = v;
			return true;
		}

		/// <summary>
		/// The scale of a form XObject's own space against an area of the given size: one form
		/// unit a point. False when the area has no size (nothing can be scaled into it).
		/// </summary>
		public static bool GetScale(double width, double height, out double scaleX, out double scaleY)
		{
			scaleX = 1d;
			scaleY = 1d;
			if (double.IsNaN(width) || double.IsNaN(height) || double.IsInfinity(width) || double.IsInfinity(height))
			{
				return false;
			}
			return width > 0d && height > 0d;
		}

		/// <summary>
		/// Hands the Flash variables to the machine; the root clip gets them as variables when
		/// the movie starts. A later value of a name replaces an earlier one.
		/// </summary>
		public static void ApplyFlashVars(WebAlvetor.FlashEngine.SwfMachine machine, IEnumerable<KeyValuePair<string, object>> flashVars)
		{
			foreach (KeyValuePair<string, object> pair in flashVars)
			{
				if (pair.Key == null)
				{
					continue;
				}
				machine.FlashVars.RemoveAll(p => p.Key == pair.Key);
				machine.FlashVars.Add(pair);
			}
		}
	}
}
