/*
 * Abstract SwfError subclass with two optional private strings, null until set.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public abstract partial class SwfNativeError : SwfError
	{
		private string? constructorName_;
		private string? function_;
	}
}
