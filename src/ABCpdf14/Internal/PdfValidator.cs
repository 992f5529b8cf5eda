namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Base of the document checkers (PDF/A validation and the like). The engine walks the
	/// document and reports back through InvokeDelegate, which ObjectUtils.ReadFromStream passes
	/// on with each read it asks for.
	/// </summary>
	internal abstract class PdfValidator
	{
		/// <summary>
		/// The call back from the engine: a method number and its arguments as text, answered
		/// with text (null when the checker has nothing to say).
		/// </summary>
		public delegate string ValidatorCallback(int method, string args);

		private readonly ValidatorCallback mInvokeDelegate;

		protected PdfValidator()
		{
			mInvokeDelegate = Invoke;
		}

		/// <summary>
		/// The same delegate for the life of the checker, so a function pointer made from it
		/// stays valid while the checker is alive.
		/// </summary>
		public ValidatorCallback InvokeDelegate { get { return mInvokeDelegate; } }

		/// <summary>
		/// Answers a call back from the engine. The base checker has nothing to add.
		/// </summary>
		protected virtual string Invoke(int method, string args)
		{
			return null;
		}
	}
}
