/*
 * Carries the data for one event raised before an operation processes an IndirectObject. It is
 * cancellable through the inherited CancelEventArgs. The object and the optional ProcessingInfo
 * are fixed at construction and exposed read-only, while Tag is a free slot that handlers can read
 * and write.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO.Compression;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	[Category("Settings")]
	[Description("Provides data related to an Operation about to be performed on an IndirectObject.")]
	public partial class ProcessingObjectEventArgs : CancelEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndirectObject _object = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object _tag;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ProcessingInfo _info = null;
		[Category("Settings")]
		[Description("ProcessingObjectEventArgs constructor.")]
		public ProcessingObjectEventArgs(IndirectObject obj)
			: this(obj, null)
		{ }
		[Category("Settings")]
		[Description("ProcessingObjectEventArgs constructor.")]
		public ProcessingObjectEventArgs(IndirectObject obj, ProcessingInfo info)
		{
			// Both values are stored as given, with no null check, so Object and Info may return
			// null.
			_object = obj;
			_info = info;
		}
		[Category("Settings")]
		[Description("Gets the IndirectObject to be processed.")]
		public IndirectObject Object
		{
			get
			{
				return _object;
			}
		}
		[Category("Settings")]
		[Description("Gets or sets an object which can be used to save data about the event.")]
		public object Tag
		{
			// Tag starts as null and is never set by this class; only handlers or callers give it
			// a value.
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}
		[Category("Settings")]
		[Description("Gets the info relative to the operation.")]
		public ProcessingInfo Info
		{
			get
			{
				return _info;
			}
		}
	};
}
