using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Describes the object an Operation is about to process.
	/// </summary>
	[Category("Settings")]
	[Description("Information about the object an Operation is about to process.")]
	public class ProcessingInfo
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ProcessingSourceType _sourceType;

		internal ProcessingInfo(ProcessingSourceType sourceType)
		{
			_sourceType = sourceType;
		}

		/// <summary>
		/// Gets the kind of object about to be processed.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the kind of object about to be processed.")]
		public ProcessingSourceType SourceType
		{
			get { return _sourceType; }
			internal set { _sourceType = value; }
		}
	}
}
