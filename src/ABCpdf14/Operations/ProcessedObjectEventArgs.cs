using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Event data raised after an operation has worked on an IndirectObject. Tag carries what the
	/// ProcessingObject handler left in its own event data.
	/// </summary>
	[Category("Settings")]
	[Description("Provides data related to an Operation performed on an IndirectObject.")]
	public class ProcessedObjectEventArgs : EventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndirectObject _object;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _successful;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object _tag;

		[Category("Settings")]
		[Description("ProcessedObjectEventArgs constructor.")]
		public ProcessedObjectEventArgs(IndirectObject obj, bool successful)
		{
			_object = obj;
			_successful = successful;
		}

		[Category("Settings")]
		[Description("Gets the IndirectObject that was processed.")]
		public IndirectObject Object { get { return _object; } }

		[Category("Settings")]
		[Description("Gets whether the operation succeeded on the object.")]
		public bool Successful { get { return _successful; } }

		[Category("Settings")]
		[Description("Gets or sets an object which can be used to save data about the event.")]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}
	}
}
