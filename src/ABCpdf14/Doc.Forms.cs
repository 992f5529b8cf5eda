using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XForm mForm;

		/// <summary>
		/// The format provider for dates and times put into form fields; null for the current
		/// culture's.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IFormatProvider mFormDateTimeFormat;

		/// <summary>
		/// Sets the format provider for dates and times put into form fields.
		/// </summary>
		internal void SetFormDateTimeFormat(IFormatProvider value)
		{
			mFormDateTimeFormat = value;
		}

		/// <summary>
		/// The interactive form (AcroForm) of the document and its fields.
		/// </summary>
		[Category("Settings"), Description("The interactive form of the document.")]
		public XForm Form
		{
			get
			{
				if (mForm == null)
					mForm = new XForm(this);
				return mForm;
			}
		}
	}
}
