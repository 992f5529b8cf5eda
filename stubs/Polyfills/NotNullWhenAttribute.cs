// Polyfill: .NET Framework 4.8 has no public System.Diagnostics.CodeAnalysis.NotNullWhenAttribute
// (newer .NET does); the code marks out-parameters with it. It is only a compiler annotation.
namespace System.Diagnostics.CodeAnalysis
{
	/// <summary>
	/// The out-parameter is not null when the method returns the given value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
	internal sealed class NotNullWhenAttribute : Attribute
	{
		/// <summary>Create an instance.</summary>
		/// <param name="returnValue">The return value that promises a non-null argument.</param>
		public NotNullWhenAttribute(bool returnValue) { ReturnValue = returnValue; }

		/// <summary>The return value that promises a non-null argument.</summary>
		public bool ReturnValue { get; }
	}
}
