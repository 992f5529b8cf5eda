namespace WebAlvetor.TaskGarden
{
	/// <summary>
	/// A method run in a worker takes this parameter to send progress data back to the caller
	/// while it runs; the caller passes its own implementation, which receives the data.
	/// </summary>
	internal interface IProgressStream
	{
		void Write(byte[] buffer, int offset, int count);
		void Flush();
	}
}
