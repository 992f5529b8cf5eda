using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations
{
	public partial class ProcessingObjectEventArgs
	{
		/// <summary>
		/// The operation that raised the event.
		/// </summary>
		[Category("Settings"), Description("The operation that raised the event.")]
		public Operation Operation { get; internal set; }

		/// <summary>
		/// The name the object is to get; null leaves it unnamed.
		/// </summary>
		[Category("Settings"), Description("The name the object is to get.")]
		public string ObjectName { get; set; }

		/// <summary>
		/// The types of object the operation is to make for it; null for its default.
		/// </summary>
		[Category("Settings"), Description("The types of object the operation is to make.")]
		public ObjectTypeCollection ObjectTypes { get; set; }
	}
}
