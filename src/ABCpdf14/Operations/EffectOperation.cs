/*
 * Applies a named native image effect to a PixMap. The constructor accepts only a name returned by
 * Names and reads the effect's parameters into a dictionary, exposed through a read-only wrapper.
 * Apply sends every parameter value to the effect and converts the image to 8-bit RGB. It then
 * runs the effect, re-reads the parameters if the effect rewrote them, and can convert and
 * recompress the result. Dispose releases the native effect.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary> 
	/// Use this object to apply effects to an image.
	/// </summary>
	[Category("Component")]
	[Description("Operation to apply a visual effect.")]
	public sealed class EffectOperation : Operation
	{
		#region Private Fields
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private NEffect mValue;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly String mName;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly String mDescription;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mAutoRestore;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mAutoQuality;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<String, EffectParameter> mParameters;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf14.Internal.ReadOnlyDictionary<String, EffectParameter> mParametersWrapped;
		#endregion
		#region Constructor

		/// <summary> 
		/// Do not use.
		/// </summary>
		private EffectOperation()
		{
		}
		/// <summary> 
		/// Create an effect operation.
		/// </summary>
		[Category("Settings")]
		[Description("Effect constructor.")]
		public EffectOperation(System.String name)
		{
			// Matching uses string equality, so the name must equal one returned by Names exactly,
			// including case.
			if (Array.IndexOf(EffectOperation.Names, name) < 0)
			{
				throw PDFException.Create(String.Format("Effect '{0}' is not available.", name));
			}
			mValue = NEffect.NewFromString(name);
			mName = name;
			mDescription = mValue.Description;
			mAutoRestore = true;
			// New effects default to restoring color and compression after Apply, with JPEG
			// quality 75.
			mAutoQuality = 75;
			mParameters = EffectParameter.CreateArray(mValue.Parameters);
			mParametersWrapped = new WebAlvetor.ABCpdf14.Internal.ReadOnlyDictionary<String, EffectParameter>(mParameters);
			GC.KeepAlive(mValue);
		}
		#endregion //Constructor

		#region Doc Members

		/// <summary>
		/// Available names.
		/// </summary>
		public static String[] Names
		{
			get
			{
				// Splits the native tab-separated list, building a new array on every access.
				return NEffect.GetNames().Split('\t');
			}
		}

		/// <summary> 
		/// Destruct an Effect Operaion.
		/// </summary>
		[Category("Settings")]
		[Description("Effect destructor.")]
		~EffectOperation()
		{
			Dispose(false);
		}
		/// <summary> 
		/// Dispose of the Effect operation. Internal.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing)
		{
			// Checking IsNull and then storing an empty NEffect keeps a second Dispose or the
			// later finalizer from deleting the native effect twice.
			if (!mValue.IsNull)
			{
				mValue.Delete();
				mValue = new NEffect();
			}
			base.Dispose(disposing);
		}
		/// <summary> 
		/// Effect name. Read-only.
		/// </summary>
		/// <seealso  cref="WebAlvetor.ABCpdf14"/>
		public String Name
		{
			get
			{
				return mName;
			}
		}
		/// <summary> 
		/// Effect description. Read-only.
		/// </summary>
		/// <seealso  cref="WebAlvetor.ABCpdf14"/>
		public String Description
		{
			get
			{
				return mDescription;
			}
		}
		/// <summary> 
		/// Restores the original color depth and compresses the image after the effect is applied.
		/// </summary>
		/// <seealso  cref="WebAlvetor.ABCpdf14"/>
		public bool AutoRestore
		{
			get
			{
				return mAutoRestore;
			}
			set
			{
				mAutoRestore = value;
			}
		}
		/// <summary>
		/// Jpeg quality parameter.
		/// </summary>
		/// <seealso  cref="WebAlvetor.ABCpdf14"/>
		public int AutoQuality
		{
			get
			{
				return mAutoQuality;
			}
			set
			{
				mAutoQuality = value;
			}
		}
		/// <summary>
		/// Parameters.
		/// </summary>
		public IDictionary<String, EffectParameter> Parameters
		{
			get
			{
				return mParametersWrapped;
			}
		}
		/// <summary> 
		/// Apply effect to the specified pixmap.
		/// </summary>
		/// <param name="pixMap">The pixmap to process.</param>
		/// <seealso cref="WebAlvetor.ABCpdf14"/>
		[Category("Settings")]
		[Description("Effect constructor.")]
		public void Apply(PixMap pixMap)
		{
			String errorCode = null;
			// Every parameter is pushed before the image is touched. The first error throws, and
			// any parameters already applied stay set on the effect.
			foreach (KeyValuePair<String, EffectParameter> kvp in mParameters)
			{
				errorCode = mValue.ApplyParameter(kvp.Value.Name, kvp.Value.GetValueString());
				if (!String.IsNullOrEmpty(errorCode))
				{
					throw PDFException.Create("Unable to apply effect parameter: " + errorCode);
				}
			}
			Boolean isRgb = false;
			Boolean isGray = false;
			Boolean isOneBit = false;
			this.PreProcessPixMap(pixMap, out isRgb, out isGray, out isOneBit);
			String parameters = mValue.Parameters;
			errorCode = mValue.Apply(pixMap.mIndirectObject);
			if (!String.IsNullOrEmpty(errorCode))
			{
				throw PDFException.Create("Unable to apply effect: " + errorCode);
			}
			// If the effect changed its parameter string while running, the dictionary and wrapper
			// are rebuilt. A Parameters reference taken before Apply still points at the old
			// wrapper.
			String newParameters = mValue.Parameters;
			if (parameters != newParameters)
			{
				mParameters = EffectParameter.CreateArray(newParameters);
				mParametersWrapped = new WebAlvetor.ABCpdf14.Internal.ReadOnlyDictionary<String, EffectParameter>(mParameters);
			}
			this.PostProcessPixMap(pixMap, isRgb, isGray, isOneBit);
			GC.KeepAlive(mValue);
		}
		internal void PreProcessPixMap(PixMap pm, out Boolean isRgb, out Boolean isGray, out Boolean isOneBit)
		{
			// The pixmap is realized and resampled to 8 bits per component first. The original
			// depth is kept only to tell whether it was 1-bit.
			pm.Realize();
			Int32 oldBpc = pm.BitsPerComponent;
			pm.Resample(8);
			isRgb = false;
			isGray = false;
			isOneBit = oldBpc == 1;
			switch (pm.ColorSpaceType)
			{
				case ColorSpaceType.DeviceGray:
				case ColorSpaceType.CalGray:
					isGray = true;
					break;
				case ColorSpaceType.DeviceRGB:
				case ColorSpaceType.CalRGB:
					isRgb = true;
					break;
				// An ICC-based space counts as RGB with 3 components and as gray with 1. Any other
				// count, like any color space not listed, is neither.
				case ColorSpaceType.ICCBased:
					isRgb = pm.Components == 3;
					isGray = pm.Components == 1;
					break;
			}
			// The effect always receives DeviceRGB data, so every non-RGB image, gray included, is
			// converted here.
			if (!isRgb)
			{
				pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceRGB));
			}
		}
		internal void PostProcessPixMap(PixMap pm, Boolean isRgb, Boolean isGray, Boolean isOneBit)
		{
			// With AutoRestore off, the image stays 8-bit RGB after the effect.
			if (mAutoRestore)
			{
				// Only gray sources are converted back. Other non-RGB sources, such as 4-component
				// ICC, stay in DeviceRGB.
				if (isGray)
				{
					pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceGray));
				}
				// A 1-bit source goes back to 1 bit with Flate compression. Every other image is
				// JPEG compressed at AutoQuality.
				if (isOneBit)
				{
					pm.Resample(1);
					pm.CompressFlate();
				}
				else
				{
					pm.CompressJpeg(mAutoQuality);
				}
			}
		}
		#endregion //Doc Members
	}
}
