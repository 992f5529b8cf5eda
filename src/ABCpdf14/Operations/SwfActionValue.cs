using System;

namespace WebAlvetor.ABCpdf14.Operations {
	/// <summary>
	/// Represents a value of the <see cref="SwfActionDataTypeCode.Undefined"/>
	/// or <see cref="SwfActionDataTypeCode.Null"/> type.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("SWF action value.")]
	public sealed class SwfActionValue {
		/// <summary>
		/// The constructor is private, so only the two shared instances can exist, and each can be
		/// compared by reference.
		/// </summary>
		SwfActionValue(SwfActionDataTypeCode typeCode) {
			_TypeCode = typeCode;
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		readonly SwfActionDataTypeCode _TypeCode;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly SwfActionValue _Undefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly SwfActionValue _Null = new SwfActionValue(SwfActionDataTypeCode.Null);

		/// <summary>
		/// Gets the <b>undefined</b> value.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The undefined value.")]
		public static SwfActionValue Undefined {
			get { return _Undefined; }
		}

		/// <summary>
		/// Gets the <b>null</b> value.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The null value.")]
		public static SwfActionValue Null {
			get { return _Null; }
		}

		/// <summary>
		/// Gets the type of data.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The type code.")]
		public SwfActionDataTypeCode TypeCode {
			get { return _TypeCode; }
		}
	}
}
