using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Delegates;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Object implementing the PDF 1.3 Shading element construct.
    /// </summary>
    public class ShadingElement : Element
    {
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ShadingElement class.  Creates an empty ShadingElement object.
		/// </summary>
		public ShadingElement() : base()
        {
		}

		/// <summary>
		/// Initializes a new instance of the ShadingElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Atom to Element conversion failed.</exception>
		/// <param name="atom">An atom from which to build the element.</param>
		/// <param name="host">An IndirectObject to host the element.</param>
		public ShadingElement( Atom atom, IndirectObject host) : this()
		{
			// Throws rather than leave an element that is not bound to a dictionary.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Internal.Message.CreateFromAtomFailed);
			}
		}

		/// <summary>
		/// Initializes a new instance of the ShadingElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Atom to Element conversion failed.</exception>
		/// <param name="obj">An IndirectObject from which to build the element.</param>
		public ShadingElement( IndirectObject obj) : this()
		{
			// Throws when the object cannot be wrapped as a shading.
			if (!Assign(obj))
			{
				throw new ArgumentException(Internal.Message.CreateFromObjFailed);
			}
		}

		/// <summary>
		/// Initializes a new instance of the ShadingElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Invalid Element.</exception>
		/// <param name="relation">An Element from which to build the object.</param>
		/// <param name="options">CreationOptions controling use of indirection.</param>
		public ShadingElement( Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default keeps whatever indirection the parameterless constructor chose.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Create runs last so it sees the final Indirect setting.
			Create(relation.Host);
		}
		#endregion

		/// <summary>
		///  Assigns a PDF Atom to the Element. Returns false on failure.
		/// </summary>
		/// <exception cref="System.Exception">Atom improperly formed for type.</exception>
		/// <param name="atom">An Atom from which to build the element.</param>
		/// <param name="host">The Element's underlying IndirectObject.</param>
		/// <returns>True on success, false on failure.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Base binding must succeed first. A shading must also be a dictionary, so an atom of
			// any other kind is refused even when the base accepts it.
			return base.Assign (atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates copy of object instance.  Creates an indirect object if called from an indirect object.
		/// </summary>
		/// <returns>Clone of object as object.</returns>
		public override object Clone()
		{
			// The copy keeps this element's indirection.
			return Element.Clone<ShadingElement>(this, this.Indirect );
		}

		#region Internals
		internal override void GetRequiredEntries(List<string> entries)
		{
			// ShadingType and ColorSpace are added on top of any entries the base requires.
			base.GetRequiredEntries (entries);
			entries.AddRange( new string[]{
				"ShadingType",
				"ColorSpace",
			} );
		}
		#endregion

		#region Versions

		/// <summary>
		/// Returns the required PDF Version for the given dictionary entry and value.
		/// </summary>
		/// <param name="entry">A dictionary entry.</param>
		/// <returns>Returns a PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// The base class answers first. Only keys it leaves at default are resolved here, and
			// unlisted keys stay at default.
			if (version != default(PDFVersion)) return version;
			switch (entry)
			{
				case "ShadingType": version = ABCpdf12.PDFVersion.PDF10; break;
				case "ColorSpace": version = ABCpdf12.PDFVersion.PDF10; break;
				case "Background": version = ABCpdf12.PDFVersion.PDF10; break;
				case "BBox": version = ABCpdf12.PDFVersion.PDF10; break;
				case "AntiAlias": version = ABCpdf12.PDFVersion.PDF10; break;
			}
			return version;
		}
		#endregion

		#region Validation

		/// <summary>
		/// Validate the IndirectObject's properties.
		/// </summary>
		/// <param name="validation">Validation context from parent's Validation.</param>
		public override void Validate (Validation validation)
		{
			try
			{
				// A false Start returns early, but Finish in the finally block still runs.
				if (!validation.Start(this)) return;
				base.Validate (validation);
				// The context is published only for this element's own checks and reset in
				// finally.
				ValidationContext = validation;
				validation.Start("ShadingType");
				int? val_ShadingType = EntryShadingType;
				// A missing value is reported here. The range check below runs only when a number
				// is present.
				if (val_ShadingType == null) validation.ReportMissingRequiredEntry();
				if (val_ShadingType.HasValue)
				{
					#region S
					int S = val_ShadingType.GetValueOrDefault();
					// Only shading types 1 through 7 are accepted. For example, 0 or 8 is reported
					// as an incorrect value.
					switch (S)
					{
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
						case 6:
						case 7:
							break;
						default: validation.ReportIncorrectEntryValue(val_ShadingType.ToString()); break;
					}
					#endregion
				}
				validation.Start("ColorSpace");
				ColorSpaceElement val_ColorSpace = EntryColorSpace;
				if (val_ColorSpace == null) validation.ReportMissingRequiredEntry();
				// The colour space is validated only when present. Its absence was already
				// reported as a missing required entry.
				if (val_ColorSpace != null) val_ColorSpace.Validate(validation);
				validation.Start("Background");
				IList<double> val_Background = EntryBackground;
				if (val_Background != null)
				{
					int count = val_Background.Count;
					try
					{
						// The getter has just cached this array in mEntryBackground. It shares the
						// context only while the loop runs.
						this.mEntryBackground.ValidationContext = this.ValidationContext;
						for (int i = 0 ; i < count; i++)
						{
							double obj = val_Background[i];
						}
					}
					finally
					{
						this.mEntryBackground.ValidationContext = null;
					}
				}
				validation.Start("BBox");
				RectangleElement val_BBox = EntryBBox;
				// BBox is optional, so it is checked only when present.
				if (val_BBox != null) val_BBox.Validate(validation);
				validation.Start("AntiAlias");
				bool? val_AntiAlias = EntryAntiAlias;
			}
			catch (Exception ex)
			{
				// An exception stops the remaining checks for this shading but is recorded instead
				// of propagating to the caller.
				validation.ReportException (this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish (this);
			}
		}
		#endregion

		#region Dictionary Entries
		/// <summary>
		/// Gets or sets the shading type.  Represented by the PDF dictionary key 'ShadingType' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element int? value.</returns>
		public int? EntryShadingType
		{
			get { return GetNum("ShadingType"); }
			set { SetNum("ShadingType", value); }
		}

		/// <summary>
		/// Gets or sets the color space in which color values are expressed.  This may be any type of color space except a Pattern color space.  Represented by the PDF dictionary key 'ColorSpace' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Color space.</returns>
		public ColorSpaceElement EntryColorSpace
		{
			// Resolved through the colour-space factory so the concrete colour-space type is
			// produced. The result is cached until ClearCache.
			get { return this.mEntryColorSpace ?? ( this.mEntryColorSpace = GetElement<ColorSpaceElement>("ColorSpace", false, ElementFactories.ColorSpaceFactory )); }
			set { this.mEntryColorSpace = SetElement<ColorSpaceElement>("ColorSpace", false, ElementFactories.ColorSpaceFactory, value); }
		}

		/// <summary>
		/// Gets or sets an array of color components specifying a single background color value.  Represented by the PDF dictionary key 'Background' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element IList of double.</returns>
		public IList<double> EntryBackground
		{
			get { return this.mEntryBackground ?? ( this.mEntryBackground = GetAtomicArrayElement<double>("Background", false, AtomicTypes.Numbers )); }
			// The current wrapper is passed in so the setter can reuse or replace it. The returned
			// wrapper becomes the new cache.
			set { this.mEntryBackground = SetAtomicArrayElement<double>("Background", AtomicTypes.Numbers, this.mEntryBackground, value); }
		}

		/// <summary>
		/// Gets or sets a rectangle, expressed in the shading's target coordinate space, that shall be used to clip the shading. Represented by the PDF dictionary key 'BBox' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>A rectangle.</returns>
		public RectangleElement EntryBBox
		{
			// Cached after the first read. Setting null passes through SetElement with a null
			// factory.
			get { return this.mEntryBBox ?? ( this.mEntryBBox = GetElement<RectangleElement>("BBox", false )); }
			set { this.mEntryBBox = SetElement<RectangleElement>("BBox", false, null, value); }
		}

		/// <summary>
		/// Gets or sets a flag indicating whether to filter the shading's colors to eliminate aliasing artifacts. Represented by the PDF dictionary key 'AntiAlias' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element bool? value.</returns>
		public bool? EntryAntiAlias
		{
			get { return GetBool("AntiAlias"); }
			set { SetBool("AntiAlias", value); }
		}
		#endregion

		#region Indirect Cache Clearance
		/// <summary>
		/// Clears indirect objects cached by this element.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache ();
			// All three cached wrappers are dropped so the getters re-read the dictionary.
			this.mEntryColorSpace = null;
			this.mEntryBackground = null;
			this.mEntryBBox = null;
		}
		#endregion

		#region Dictionary Objects

		/// <summary>
		/// Gets or sets the color space in which color values are expressed.  This may be any type of color space except a Pattern color space.  Represented by the PDF dictionary key 'ColorSpace' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Color space.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;

		/// <summary>
		/// Gets or sets an array of color components specifying a single background color value.  Represented by the PDF dictionary key 'Background' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element IList of double.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBackground;

		/// <summary>
		/// Gets or sets a rectangle, expressed in the shading's target coordinate space, that shall be used to clip the shading. Represented by the PDF dictionary key 'BBox' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>A rectangle.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		#endregion
	}
}
