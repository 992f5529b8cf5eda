using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Provides data related to an Operation performed on an IndirectObject.
	/// </summary>
	[Category("Settings")]
	[Description("Provides data related to an Operation performed on an IndirectObject.")]
	public class ProcessedObjectEventArgs : EventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndirectObject _object;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _successful;

		/// <summary>
		/// ProcessedObjectEventArgs constructor.
		/// </summary>
		[Category("Settings")]
		[Description("ProcessedObjectEventArgs constructor.")]
		public ProcessedObjectEventArgs(IndirectObject obj, bool successful)
		{
			_object = obj;
			_successful = successful;
		}

		/// <summary>
		/// Gets the IndirectObject that was processed.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the IndirectObject that was processed.")]
		public IndirectObject Object { get { return _object; } }

		/// <summary>
		/// Gets whether the operation succeeded on the object.
		/// </summary>
		[Category("Settings")]
		[Description("Gets whether the operation succeeded on the object.")]
		public bool Successful { get { return _successful; } }

		/// <summary>
		/// Gets or sets the object passed on from the ProcessingObject event.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the object passed on from the ProcessingObject event.")]
		public object Tag { get; set; }

		/// <summary>
		/// Gets the Operation that processed the object.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the Operation that processed the object.")]
		public Operation Operation { get; internal set; }
	}
}
