/*
 * Exposes fixed English strings through static getters that return the same literal on each call;
 * Method is the parameter name given to the argument exceptions of InstanceBase's method checks.
 */
namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>The messages and parameter names of the argument checks.</summary>
	internal static class Resource
	{
		public static string Method { get { return "method"; } }
		public static string MethodNull { get { return "The method must not be null."; } }
		public static string IntefaceRequired { get { return "The type argument must be an interface."; } }
		public static string MethodNotDelegate { get { return "The method must be a delegate."; } }
		public static string MethodNotMarshal { get { return "The method must belong to a type that is marshalled by reference."; } }
		public static string ValueMustBePositive { get { return "The value must be positive."; } }
	}
}
