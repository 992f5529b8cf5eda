using System;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The ways a destination can show its page, written as the name of the value.
	/// </summary>
	public enum DestinationType
	{
		/// <summary>No destination.</summary>
		None,
		/// <summary>Position at left, top and zoom.</summary>
		XYZ,
		/// <summary>Fit the page in the window.</summary>
		Fit,
		/// <summary>Fit the width of the page, at a top position.</summary>
		FitH,
		/// <summary>Fit the height of the page, at a left position.</summary>
		FitV,
		/// <summary>Fit a rectangle in the window.</summary>
		FitR,
		/// <summary>Fit the bounding box of the page in the window.</summary>
		FitB,
		/// <summary>Fit the width of the bounding box, at a top position.</summary>
		FitBH,
		/// <summary>Fit the height of the bounding box, at a left position.</summary>
		FitBV
	}
}
