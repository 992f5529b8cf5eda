/*
 * Holds a read image together with its read module, file extension and horizontal and vertical
 * resolution. Dispose releases the image and clears the reference, so a second call does nothing;
 * DisposeImage does the same unless delayLoad is true.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14
{
	sealed class XReadResult : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XImage _image;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ReadModuleType readModule;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string fileExt;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double hRes;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double vRes;

		/// <summary>
		/// Each resolution defaults to 96 when omitted, and no value is checked.
		/// </summary>
		public XReadResult(double hRes = 96.0, double vRes = 96.0)
		{
			this.HRes = hRes;
			this.VRes = vRes;
		}

		public XImage Image
		{
			get { return _image; }
			set { _image = value; }
		}

		public ReadModuleType ActualReadModule
		{
			get { return readModule; }
			set { readModule = value; }
		}

		public string ActualFileExtension
		{
			get { return fileExt; }
			set { fileExt = value; }
		}

		public double HRes
		{
			get { return hRes; }
			set { hRes = value; }
		}

		public double VRes
		{
			get { return vRes; }
			set { vRes = value; }
		}

		public void Dispose()
		{
			if (Image != null)
			{
				Image.Dispose();
				Image = null;
			}
		}

		/// <summary>
		/// With delayLoad true, the image stays referenced and undisposed.
		/// </summary>
		internal void DisposeImage(bool delayLoad)
		{
			// Only dispose if the image is not delay-loaded.
			if (Image != null && !delayLoad)
			{
				Image.Dispose();
				Image = null;
			}
		}
	}
}
