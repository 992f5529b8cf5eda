using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Information about the object an operation is about to process.
	/// </summary>
	[Description("Information about the object an operation is about to process.")]
	public partial class ProcessingInfo
	{
		/// <summary>
		/// ProcessingInfo constructor.
		/// </summary>
		public ProcessingInfo(ProcessingSourceType sourceType)
		{
			SourceType = sourceType;
		}

		/// <summary>
		/// The kind of source being processed.
		/// </summary>
		[Description("The kind of source being processed.")]
		public ProcessingSourceType SourceType { get; private set; }

		/// <summary>
		/// The ID of the object being processed, when the engine reports one.
		/// </summary>
		[Description("The ID of the object being processed.")]
		public int ObjectID { get; internal set; }
	}
}
