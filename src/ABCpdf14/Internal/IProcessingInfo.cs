namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// What the SWF render core fills in on the info an operation hands to its event handlers:
	/// the area of the frame and its background colour.
	/// </summary>
	internal interface IProcessingInfo
	{
		/// <summary>True when there is no info behind this one.</summary>
		bool IsNull { get; }

		void SetX(double? value);

		void SetY(double? value);

		void SetWidth(double? value);

		void SetHeight(double? value);

		void SetBackgroundColor(string value);
	}
}
