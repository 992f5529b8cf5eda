/*
 * Wraps a native effect chosen by name and applies it to pixmaps. The constructor checks the name
 * against Names, creates the effect, and mirrors its parameter string into a dictionary that
 * callers see read-only. Apply sends every parameter to the effect, converts the pixmap to 8 bits
 * per component and RGB, and runs the effect. It then rebuilds the parameters if the effect
 * changed them and, when AutoRestore is set, converts the pixmap back and recompresses it. Dispose
 * deletes the native effect.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations {
	/// <summary>
	/// Operation to apply a visual effect.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("Operation to apply a visual effect.")]
	public sealed class EffectOperation : Operation {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private NEffect effect;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly string effectName;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly string effectDescription;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool autoRestore;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int autoQuality;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<string, EffectParameter> parameters;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ReadOnlyDictionary<string, EffectParameter> readOnlyParameters;
		private EffectOperation() { }
		/// <summary>
		/// Effect constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Effect constructor.")]
		public EffectOperation(string name) {
			// The name must equal one of Names exactly, because Array.IndexOf uses default string
			// equality, which is case-sensitive.
			if (Array.IndexOf(Names, name) < 0) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(string.Format(am.bkh(-420764880), name));
			}
			effect = NEffect.NewFromString(name);
			effectName = name;
			effectDescription = effect.Description;
			autoRestore = true;
			autoQuality = 75;
			parameters = EffectParameter.CreateArray(effect.Parameters);
			readOnlyParameters = new ReadOnlyDictionary<string, EffectParameter>(parameters);
			GC.KeepAlive(effect);
		}
		/// <summary>
		/// Names of the effects that are available.
		/// </summary>
		public static string[] Names { get { return NEffect.GetNames().Split('\t'); } }
		/// <summary>
		/// Effect destructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Effect destructor.")]
		~EffectOperation() { Dispose(false); }
		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing) {
			if (!effect.IsNull) {
				effect.Delete();
				effect = new NEffect();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Name of the effect.
		/// </summary>
		public string Name { get { return effectName; } }
		/// <summary>
		/// Description of the effect.
		/// </summary>
		public string Description { get { return effectDescription; } }
		/// <summary>
		/// Indicates whether the image is converted back to its original color space and compressed after the effect is applied.
		/// </summary>
		public bool AutoRestore { get { return autoRestore; } set { autoRestore = value; } }
		/// <summary>
		/// When auto restore is set, this is the JPEG compression quality to use when compressing images.
		/// </summary>
		public int AutoQuality { get { return autoQuality; } set { autoQuality = value; } }
		/// <summary>
		/// Parameters that control the effect's behavior.
		/// </summary>
		public IDictionary<string, EffectParameter> Parameters { get { return readOnlyParameters; } }
		/// <summary>
		/// Applies the effect to an image.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Effect constructor.")]
		public void Apply(PixMap pixMap) {
			string help = null;
			bool isRgb, isGray, isOneBit;
			// Every parameter is sent before the pixmap is touched. The first non-empty message
			// throws, leaving the earlier parameters already applied.
			foreach (var kvp in parameters) {
				help = effect.ApplyParameter(kvp.Value.Name, kvp.Value.GetValueString());
				if (!string.IsNullOrEmpty(help)) {
					throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkh(-420764905) + help);
				}
			}
			isRgb = false;
			isGray = false;
			isOneBit = false;
			PreProcessPixMap(pixMap, out isRgb, out isGray, out isOneBit);
			// Snapshot of the parameter string, so that changes the effect makes during Apply can
			// be detected.
			string original = effect.Parameters;
			help = effect.Apply(pixMap.mIndirectObject);
			if (!string.IsNullOrEmpty(help)) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkh(-420764811) + help);
			}
			string updated = effect.Parameters;
			// The parameters are rebuilt only when the string differs, after which Parameters
			// returns a new dictionary.
			if (original != updated) {
				parameters = EffectParameter.CreateArray(updated);
				readOnlyParameters = new ReadOnlyDictionary<string, EffectParameter>(parameters);
			}
			PostProcessPixMap(pixMap, isRgb, isGray, isOneBit);
			GC.KeepAlive(effect);
		}
		/// <summary>
		/// Records the original bits per component before resampling to 8, so a 1-bit image is
		/// remembered as one. Gray and calibrated gray count as gray, RGB and calibrated RGB as
		/// RGB, and ICC-based images are classed by component count. Anything else is neither and,
		/// like gray, is recolored to RGB. For example, a 1-bit DeviceGray image gets isGray and
		/// isOneBit set and becomes 8-bit RGB.
		/// </summary>
		internal void PreProcessPixMap(PixMap pm, out bool isRgb, out bool isGray, out bool isOneBit) {
			pm.Realize();
			int bpc = pm.BitsPerComponent;
			pm.Resample(8);
			isRgb = false;
			isGray = false;
			isOneBit = bpc == 1;
			switch (pm.ColorSpaceType) {
				case ColorSpaceType.DeviceGray:
				case ColorSpaceType.CalGray:
					isGray = true;
					break;
				case ColorSpaceType.DeviceRGB:
				case ColorSpaceType.CalRGB:
					isRgb = true;
					break;
				case ColorSpaceType.ICCBased:
					isRgb = pm.Components == 3;
					isGray = pm.Components == 1;
					break;
			}
			if (!isRgb) {
				pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceRGB));
			}
		}
		/// <summary>
		/// Does nothing unless autoRestore is set, leaving the 8-bit RGB result. Otherwise gray
		/// sources are recolored back to gray, and 1-bit sources are resampled to 1 bit and
		/// Flate-compressed. All others are JPEG-compressed at AutoQuality, including sources that
		/// were neither gray nor RGB, which stay RGB.
		/// </summary>
		internal void PostProcessPixMap(PixMap pm, bool isRgb, bool isGray, bool isOneBit) {
			if (autoRestore) {
				if (isGray) {
					pm.Recolor(new ColorSpace(pm.Doc.ObjectSoup, ColorSpaceType.DeviceGray));
				}
				if (isOneBit) {
					pm.Resample(1);
					pm.CompressFlate();
				} else {
					pm.CompressJpeg(AutoQuality);
				}
			}
		}
	}
}
