/*
 * Wraps a resource dictionary, giving typed access to its named sub-dictionaries (ExtGState,
 * ColorSpace, Pattern, Shading, XObject, Font and Properties) and to its ProcSet name array. Each
 * Entry property builds its wrapper on first get through a base-class helper and caches it in a
 * protected field. ClearCache drops all eight caches so that later reads rebuild them. Validate
 * walks the entries in a fixed order, calling Start with each entry name and validating every
 * non-null value. GetEntryVersion supplies the version at which each entry became valid.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	// 750 (misc) Resource
	// resource dictionary
	public class ResourceElement : Element
	{
		#region private vars
		/// <summary>
		/// Cached wrappers, one per entry; each stays null until its Entry property is first read
		/// or set.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<GraphicsStateParameterElement> mEntryExtGState;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<ColorSpaceElement> mEntryColorSpace;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<PatternElement> mEntryPattern;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<ShadingElement> mEntryShading;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<XObjectElement> mEntryXObject;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<FontElement> mEntryFont;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryProcSet;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<Element> mEntryProperties;
		#endregion private vars

		#region construction/initialization
		public ResourceElement() : base()
		{
		}

		public ResourceElement(Atom atom, IndirectObject host) : this()
		{	
			// Assign below also requires a dictionary atom, so any other atom type makes this
			// constructor throw.
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid atom.");
		}
		
		public ResourceElement(IndirectObject obj) : this()
		{	
			if (!Assign(obj))
				throw new ArgumentException("Invalid atom.");
		}
	
		/// <summary>
		/// Indirect changes only for the Indirect and Direct options, and it is set before Create
		/// runs in the relation's host.
		/// </summary>
		public ResourceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// handle indirect
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// then elements
			Create(relation.Host);
		}

		// initialize an element (if appropriate) from an element
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both conditions must hold: the base assignment has to succeed and the resulting atom
			// has to be a DictAtom; otherwise the caller gets false.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		#endregion construction/initialization

		#region public object overrides
		public override object Clone()
		{
			// The copy keeps the current Indirect flag.
			return Element.Clone<ResourceElement>(this, Indirect);
		}
		#endregion public object overrides

		#region public methods
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-NA base answer is returned as it is; only otherwise does the entry fall to the
			// switch below.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.NA) return ver;
			
			switch (entry)
			{
				// resource dictionaries
				case "ExtGState": return PDFVersion.PDF10;
				case "ColorSpace": return PDFVersion.PDF10;
				case "Pattern": return PDFVersion.PDF10;
				// Shading is the only entry mapped to PDF13. Properties maps to PDF12, and the
				// other sub-dictionaries map to PDF10.
				case "Shading": return PDFVersion.PDF13;
				case "XObject": return PDFVersion.PDF10;
				case "Font": return PDFVersion.PDF10;
				// Combines PDF10 with the PDF20Deprecated marker by bitwise OR, so the result
				// carries both the starting version and the deprecation.
				case "ProcSet": return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case "Properties": return PDFVersion.PDF12;
				default: return PDFVersion.NA;
			}
		}
		// validation
		public override void Validate(Validation validation)
		{
			try
			{
				// Even on this early return the finally block runs, clearing the context and
				// calling Finish.
				if (!validation.Start(this)) return;
				// base validation
				base.Validate(validation);
				// our state
				ValidationContext = validation;
				// ExtGState - optional, dictionary of GS, no version
				validation.Start("ExtGState");
				// Each block below reads its entry through the Entry property, which loads and
				// caches the wrapper, and then validates every non-null value in the dictionary.
				// An absent entry is skipped.
				DictElement<GraphicsStateParameterElement> ExtGState = EntryExtGState;
				if (ExtGState != null) {
					foreach (KeyValuePair<string, GraphicsStateParameterElement> row in ExtGState) {
						if (row.Value != null) row.Value.Validate(validation);
					}
				}
				// ColorSpace - optional, dictionary of CS, no version
				validation.Start("ColorSpace");
				DictElement<ColorSpaceElement> ColorSpace = EntryColorSpace;
				if (ColorSpace != null) {
					foreach (KeyValuePair<string, ColorSpaceElement> row in ColorSpace) {
						if (row.Value != null) row.Value.Validate(validation);
					}
				}
				// Pattern - optional, dictionary of S, no version
				validation.Start("Pattern");
				DictElement<PatternElement> Pattern = EntryPattern;
				if (Pattern != null) {
					foreach (KeyValuePair<string, PatternElement> row in Pattern) {
						if (row.Value != null) row.Value.Validate(validation);
					}
				}
				// Shading - optional, dictionary of S, version = 13
				validation.Start("Shading");
				DictElement<ShadingElement> Shading = EntryShading;
				if (Shading != null) {
					foreach (KeyValuePair<string, ShadingElement> row in Shading) {
						if (row.Value != null) row.Value.Validate(validation);
					}
				}
				// XObject - optional, dictionary of XObjects, no version
				validation.Start("XObject");
				DictElement<XObjectElement> XObject = EntryXObject;
				if (XObject != null) {
					foreach (KeyValuePair<string, XObjectElement> row in XObject) {
						if (row.Value != null) row.Value.Validate(validation);
					}
				}
				// Font - optional, dictionary of Fonts, no version
				validation.Start("Font");
				DictElement<FontElement> Font = EntryFont;
				if (Font != null) {
					foreach (KeyValuePair<string, FontElement> row in Font) {
						if (row.Value != null) row.Value.Validate(validation);
					}
				}
				// ProcSet - optional, array of names, no version
				validation.Start("ProcSet");
				// Read through the IList view; the getter also fills mEntryProcSet, which the
				// following lines use directly.
				IList<string> ProcSet = EntryProcSet;
				if (ProcSet != null) {
					int i, count = ProcSet.Count;
					try {
						// The context stays attached to the array while each name is read.
						mEntryProcSet.ValidationContext = ValidationContext; // temp set for atomic validation
						for (i = 0; i < count; i++) {
							string name = ProcSet[i];
						}
					}
					finally {
						// Reset in finally, so a failure while reading a name cannot leave the
						// context set on the array.
						mEntryProcSet.ValidationContext = null;
					}
				}
				// Properties - optional, dictionary of ...?, version = 1.2
				validation.Start("Properties");
				// Properties values are typed only as Element, so each one is checked through its
				// own Validate override.
				DictElement<Element> Properties = EntryProperties;
				if (Properties != null) {
					foreach (KeyValuePair<string, Element> row in Properties) {
						if (row.Value != null) row.Value.Validate(validation);
					}
				}
			}
			catch (System.Exception ex)
			{
				// Exceptions from any entry check are reported against this element instead of
				// leaving Validate.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Runs on every exit path, including the early return, so every Start for this
				// element is followed by Finish.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion public methods

		#region public properties
		//ExtGState
		public DictElement<GraphicsStateParameterElement> EntryExtGState
		{
			get
			{
				// Loaded without a factory argument, unlike the other sub-dictionaries, which pass
				// one from Factories.
				if (mEntryExtGState == null) mEntryExtGState = GetDictElement<GraphicsStateParameterElement>("ExtGState");
				return mEntryExtGState;
			}
			set
			{
				// The setter passes an explicit null factory; the wrapper it returns becomes the
				// new cache.
				mEntryExtGState = SetDictElement<GraphicsStateParameterElement>("ExtGState", false, null, value);
			}
		}

		//ColorSpace
		public DictElement<ColorSpaceElement> EntryColorSpace
		{
			get
			{
				// ColorSpace values are built with ColorSpaceFactory, and the setter passes the
				// same factory, so reads and writes agree.
				if (mEntryColorSpace == null) mEntryColorSpace = GetDictElement<ColorSpaceElement>("ColorSpace", Factories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set
			{
				mEntryColorSpace = SetDictElement<ColorSpaceElement>("ColorSpace", false, Factories.ColorSpaceFactory, value);
			}
		}

		//Pattern
		public DictElement<PatternElement> EntryPattern
		{
			get
			{
				// Pattern, Shading, XObject and Font all use AutodetectFactory to build their
				// values, in both getter and setter.
				if (mEntryPattern == null) mEntryPattern = GetDictElement<PatternElement>("Pattern", Factories.AutodetectFactory);
				return mEntryPattern;
			}
			set
			{
				mEntryPattern = SetDictElement<PatternElement>("Pattern", false, Factories.AutodetectFactory, value);
			}
		}

		//Shading
		public DictElement<ShadingElement> EntryShading
		{
			get
			{
				if (mEntryShading == null) mEntryShading = GetDictElement<ShadingElement>("Shading", Factories.AutodetectFactory);
				return mEntryShading;
			}
			set
			{
				mEntryShading = SetDictElement<ShadingElement>("Shading", false, Factories.AutodetectFactory, value);
			}
		}

		//XObject
		public DictElement<XObjectElement> EntryXObject
		{
			get
			{
				if (mEntryXObject == null) mEntryXObject = GetDictElement<XObjectElement>("XObject", Factories.AutodetectFactory);
				return mEntryXObject;
			}
			set
			{
				mEntryXObject = SetDictElement<XObjectElement>("XObject", false, Factories.AutodetectFactory, value);
			}
		}

		//Font
		public DictElement<FontElement> EntryFont
		{
			get
			{
				if (mEntryFont == null) mEntryFont = GetDictElement<FontElement>("Font", Factories.AutodetectFactory);
				return mEntryFont;
			}
			set
			{
				mEntryFont = SetDictElement<FontElement>("Font", false, Factories.AutodetectFactory, value);
			}
		}

		//ProcSet - array of names
		public IList<string> EntryProcSet
		{
			get
			{
				// The names are read as atomic values of AtomicTypes.Names rather than as element
				// wrappers.
				if (mEntryProcSet == null) mEntryProcSet = GetAtomicArrayElement<string>("ProcSet", false, AtomicTypes.Names);
				return mEntryProcSet;
			}
			set
			{
				// The existing cached array is passed along with the new value, and the result
				// replaces the cache.
				mEntryProcSet = SetAtomicArrayElement<string>("ProcSet", AtomicTypes.Names, mEntryProcSet, value);
			}
		}

		//Properties
		public DictElement<Element> EntryProperties
		{
			get
			{
				// Properties values are built through PrivateObjectFactory, in both getter and
				// setter.
				if (mEntryProperties == null) mEntryProperties = GetDictElement<Element>("Properties", Factories.PrivateObjectFactory);
				return mEntryProperties;
			}
			set
			{
				mEntryProperties = SetDictElement<Element>("Properties", false, Factories.PrivateObjectFactory, value);
			}
		}
		#endregion public properties

		#region public overrides
		/// <summary>
		/// Clears the base cache first, then all eight cached entry wrappers.
		/// </summary>
		public override void ClearCache()
		{
			// super
			base.ClearCache();
			// ours
			mEntryExtGState = null;
			mEntryColorSpace = null;
			mEntryPattern = null;
			mEntryShading = null;
			mEntryXObject = null;
			mEntryFont = null;
			mEntryProcSet = null;
			mEntryProperties = null;
		}
		#endregion public overrides

		#region factory management
		/// <summary>
		/// Factory delegates used by the dictionary getters and setters above.
		/// </summary>
		private static class Factories
		{
			public static Element.Factory ColorSpaceFactory;
			public static Element.Factory AutodetectFactory;
			public static Element.Factory PrivateObjectFactory;
		}
		#endregion factory management
	}
}
