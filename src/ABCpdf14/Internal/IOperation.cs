using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The settings and events of an import operation as the SWF render core sees them.
	/// </summary>
	internal interface IOperation<TInfo> where TInfo : IProcessingInfo
	{
		bool HasTimeout { get; }

		TimeSpan TimeoutValue { get; }

		bool HasContentScaleMode { get; }

		WebAlvetor.FlashEngine.SwfData.ScaleMode ContentScaleModeValue { get; }

		bool HasContentAlign { get; }

		WebAlvetor.FlashEngine.SwfData.StageAlign ContentAlignValue { get; }

		WebAlvetor.FlashEngine.Argb? DefaultBackgroundColor { get; }

		/// <summary>
		/// The part of the stage to show, in twips (y is the top); false when none is set.
		/// </summary>
		bool GetRegion(out double x, out double y, out double width, out double height);

		/// <summary>Raises ProcessingObject; returns the handler's tag.</summary>
		object OnProcessingObject(WebAlvetor.ABCpdf14.Objects.IndirectObject obj, TInfo info);

		/// <summary>Raises ProcessedObject with the tag from OnProcessingObject.</summary>
		void OnProcessedObject(WebAlvetor.ABCpdf14.Objects.IndirectObject obj, bool successful, object tag);

		TInfo NewProcessingInfo(WebAlvetor.ABCpdf14.Operations.ProcessingSourceType sourceType, TInfo parent);
	}
}
