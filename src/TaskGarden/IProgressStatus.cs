namespace WebAlvetor.TaskGarden
{
	/// <summary>
	/// Marks the progress objects that the worker makes; for casting only, nothing else implements it.
	/// </summary>
	internal interface IProgressStatus
	{
		void DoNotImplementThisInterface();
	}
}
