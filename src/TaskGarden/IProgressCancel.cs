namespace WebAlvetor.TaskGarden
{
	/// <summary>Lets a running method learn that its call is to be cancelled.</summary>
	internal interface IProgressCancel
	{
		bool CancellationIsRequested { get; }
		bool HasQuitted { get; }
	}
}
