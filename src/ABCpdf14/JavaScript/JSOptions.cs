namespace WebAlvetor.ABCpdf14.JavaScript
{
	/// <summary>
	/// Options for running JavaScript with <see cref="XForm.RunJS"/>. A default instance is used
	/// when none is given.
	/// </summary>
	public class JSOptions
	{
		/// <summary>
		/// Default options.
		/// </summary>
		public JSOptions()
		{
		}
	}
}
