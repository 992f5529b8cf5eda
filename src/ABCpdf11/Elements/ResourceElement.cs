using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Objects;
using System.Linq;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// ResourceElement represents a PDF Resource Element.
	/// </summary>
	public class ResourceElement : Element
	{
		/// <summary>
		/// Only the ExtGState and ProcSet getters reuse these caches once set. The other getters
		/// overwrite theirs on every read, so ClearCache matters chiefly for those two.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<GraphicsStateParameterElement> mEntryExtGState = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ColorSpaceElement> mEntryColorSpace = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<PatternElement> mEntryPattern = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ShadingElement> mEntryShading = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<XObjectElement> mEntryXObject = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<FontElement> mEntryFont = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryProcSet = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<Element> mEntryProperties = null;
		/// <summary>
		/// Create a ResourceElement.
		/// </summary>
		public ResourceElement() : base() {}
		/// <summary>
		/// Create an ResourceElement from a supplied Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">The atom for the element</param>
		/// <param name="host">Optional host</param>
		public ResourceElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(Constants.Errors.InvalidElement);
		}
		/// <summary>
		/// Create an ResourceElement on a supplied indirect object.
		/// </summary>
		public ResourceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Constants.Errors.InvalidElement);
		}
		/// <summary>
		/// Create an ResourceElement on a supplied relation.
		/// </summary>
		public ResourceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Assign atom and host to the element and any children that are derived from the supplied atom.
		/// </summary>
		/// <param name="atom">An atom that the Element can be derived from.</param>
		/// <param name="host">An optional host.</param>
		/// <returns>True if the atom matches the element, false otherwise</returns>
		/// <remarks>
		/// <para>As with all AssignAtom routines, false may indicate that the element did not match and was unchanged, or
		/// the element was changed but will be partially uninitialized.</para>
		/// </remarks>
		public override bool Assign(Atom atom, IndirectObject host) { return (base.Assign(atom, host) && (Atom is DictAtom)); }
		/// <summary>
		/// Clone the element. If the original element was indirect then the clone will share the same host, but be a new indirect object.
		/// 
		/// Direct elements are not shared, and the entire hierarchy will be deep cloned, including sub indirect elements.
		/// </summary>
		/// <returns>A clone of the element</returns>
		public override object Clone() { return Element.Clone(this, Indirect); }
		/// <summary>
		/// Given an entry, what is the supported version of the Specification.
		/// </summary>
		/// <param name="entry">Name of the entry.</param>
		/// <returns>PDF Version Information</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion (entry);
			// Keys known to the base class keep its version; only unknown keys fall through to the
			// resource table below.
			if (ret != PDFVersion.Unknown) return ret;
			switch (entry)
			{
			case Constants.Keys.ExtGState: ret = PDFVersion.PDF10; break;
			case Constants.Keys.ColorSpace: ret = PDFVersion.PDF10; break;
			case Constants.Keys.Pattern: ret = PDFVersion.PDF10; break;
			// Shading is the only entry here introduced after PDF 1.0 apart from Properties.
			case Constants.Keys.Shading: ret = PDFVersion.PDF13; break;
			case Constants.Keys.XObject: ret = PDFVersion.PDF10; break;
			case Constants.Keys.Font: ret = PDFVersion.PDF10; break;
			// The flags combine, so a caller can see both that ProcSet dates from PDF 1.0 and that
			// PDF 2.0 deprecates it.
			case Constants.Keys.ProcSet: ret = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated; break;
			case Constants.Keys.Properties: ret = PDFVersion.PDF12; break;
			}
			return ret;
		}
		/// <summary>
		/// Validate element and subelements.
		/// </summary>
		/// <param name="validation">The validation object</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					// The context is set only after base.Validate, and the finally clears it on
					// every path, including when a getter throws part way through.
					ValidationContext = validation;
					
					// Entry ExtGState
					validation.Start(Constants.Keys.ExtGState); 
					DictElement<GraphicsStateParameterElement> dictEntryExtGState = EntryExtGState;
					// Null values in the dictionary are skipped rather than reported, so an empty
					// or partly unresolved map validates without error.
					if (dictEntryExtGState != null) foreach (KeyValuePair<string, GraphicsStateParameterElement> pairElement in dictEntryExtGState) if (pairElement.Value != null) pairElement.Value.Validate(validation);

					// Entry ColorSpace
					validation.Start(Constants.Keys.ColorSpace); 
					DictElement<ColorSpaceElement> dictEntryColorSpace = EntryColorSpace;
					if (dictEntryColorSpace != null) foreach (KeyValuePair<string, ColorSpaceElement> pairElement in dictEntryColorSpace) if (pairElement.Value != null) pairElement.Value.Validate(validation);

					// Entry Pattern
					validation.Start(Constants.Keys.Pattern); 
					DictElement<PatternElement> dictEntryPattern = EntryPattern;
					if (dictEntryPattern != null) foreach (KeyValuePair<string, PatternElement> pairElement in dictEntryPattern) if (pairElement.Value != null) pairElement.Value.Validate(validation);

					// Entry Shading
					validation.Start(Constants.Keys.Shading); 
					DictElement<ShadingElement> dictEntryShading = EntryShading;
					if (dictEntryShading != null) foreach (KeyValuePair<string, ShadingElement> pairElement in dictEntryShading) if (pairElement.Value != null) pairElement.Value.Validate(validation);

					// Entry XObject
					validation.Start(Constants.Keys.XObject); 
					DictElement<XObjectElement> dictEntryXObject = EntryXObject;
					if (dictEntryXObject != null) foreach (KeyValuePair<string, XObjectElement> pairElement in dictEntryXObject) if (pairElement.Value != null) pairElement.Value.Validate(validation);

					// Entry Font
					validation.Start(Constants.Keys.Font); 
					DictElement<FontElement> dictEntryFont = EntryFont;
					if (dictEntryFont != null) foreach (KeyValuePair<string, FontElement> pairElement in dictEntryFont) if (pairElement.Value != null) pairElement.Value.Validate(validation);

					// Entry ProcSet
					validation.Start(Constants.Keys.ProcSet); 
					// Reading EntryProcSet fills mEntryProcSet when it is empty, so mEntryProcSet
					// is non-null inside the try whenever this list is.
					IList<string> arrayEntryProcSet = EntryProcSet;
					if (arrayEntryProcSet != null)
					{
						int cEntryProcSet = arrayEntryProcSet.Count;
						try
						{
							mEntryProcSet.ValidationContext = ValidationContext;
							for (int i = 0; i < cEntryProcSet; i++) 
							{
								// Each name is only read, so that a malformed array item throws
								// and is reported by the catch. The names themselves are not
								// compared with any allowed set.
								_ = arrayEntryProcSet[i];
							}
						}
						finally { mEntryProcSet.ValidationContext = null; }
					}

					// Entry Properties
					validation.Start(Constants.Keys.Properties); 
					DictElement<Element> dictEntryProperties = EntryProperties;
					// Properties values are built by the private object factory as plain Elements,
					// so only the generic validation of each value runs.
					if (dictEntryProperties != null) foreach (KeyValuePair<string, Element> pairElement in dictEntryProperties) if (pairElement.Value != null) pairElement.Value.Validate(validation);
				}
			}
				
			catch (System.Exception exception) {validation.ReportException(this, exception);}
			finally {ValidationContext = null; validation.Finish(this);}
		}
		/// <summary>
		/// Entry ExtGState.
		/// A dictionary that maps resource names to graphics state parameter dictionaries.
		/// </summary>
		/// <value>A Dictionary, indexed by string, ready for subelements.</value>
		/// <remarks>
		/// <para>
		/// You can either add new key/values to the dictionary through the dictionary interface.
		/// Or add a pair with the <see cref="Item(string)"/> indexer.
		/// Or assign a new dictionary to the property.
		/// Attempting to set the property to null will clear the underlying dictionary.
		/// 
		/// Changes to properties and subelements of elements contained in the dictionary will be tracked and updates returned to the 
		/// Parent and Host. Alternatively, use the <see cref="GetUpdateHost()" /> method.
		/// </para>
		/// </remarks>
		public DictElement<GraphicsStateParameterElement> EntryExtGState 
		{ 
			// The dictionary is fetched once and then reused until ClearCache. Direct edits to the
			// underlying atom are not seen until the cache is cleared.
			get {if (mEntryExtGState == null) mEntryExtGState = (DictElement<GraphicsStateParameterElement>) GetDictElement<GraphicsStateParameterElement>(Constants.Keys.ExtGState, false, null); return mEntryExtGState;}
			set {mEntryExtGState = (DictElement<GraphicsStateParameterElement>) SetDictElement<GraphicsStateParameterElement>(Constants.Keys.ExtGState, false, null, value);}
		}
		/// <summary>
		/// Entry ColorSpace.
		/// A dictionary that maps resource names to colour space names.
		/// </summary>
		/// <value>A Dictionary, indexed by string, ready for subelements.</value>
		/// <remarks>
		/// <para>
		/// You can either add new key/values to the dictionary through the dictionary interface.
		/// Or add a pair with the <see cref="Item(string)"/> indexer.
		/// Or assign a new dictionary to the property.
		/// Attempting to set the property to null will clear the underlying dictionary.
		/// 
		/// Changes to properties and subelements of elements contained in the dictionary will be tracked and updates returned to the 
		/// Parent and Host. Alternatively, use the <see cref="GetUpdateHost()" /> method.
		/// </para>
		/// </remarks>
		public DictElement<ColorSpaceElement> EntryColorSpace 
		{ 
			// ColorSpace values go through the colour space factory, so each name can map to a
			// different ColorSpaceElement subtype.
			get {return mEntryColorSpace = (DictElement<ColorSpaceElement>) GetDictElement<ColorSpaceElement>(Constants.Keys.ColorSpace, false, ElementFactories.ColorSpaceFactory);}
			set {mEntryColorSpace = (DictElement<ColorSpaceElement>) SetDictElement<ColorSpaceElement>(Constants.Keys.ColorSpace, false, ElementFactories.ColorSpaceFactory, value);}
		}
		/// <summary>
		/// Entry Pattern.
		/// A dictionary that maps resource names to pattern objects.
		/// </summary>
		/// <value>A Dictionary, indexed by string, ready for subelements.</value>
		/// <remarks>
		/// <para>
		/// You can either add new key/values to the dictionary through the dictionary interface.
		/// Or add a pair with the <see cref="Item(string)"/> indexer.
		/// Or assign a new dictionary to the property.
		/// Attempting to set the property to null will clear the underlying dictionary.
		/// 
		/// Changes to properties and subelements of elements contained in the dictionary will be tracked and updates returned to the 
		/// Parent and Host. Alternatively, use the <see cref="GetUpdateHost()" /> method.
		/// </para>
		/// </remarks>
		public DictElement<PatternElement> EntryPattern 
		{ 
			// Pattern, Shading, XObject and Font use the autodetect factory, letting the stored
			// dictionary decide which subclass is built.
			get {return mEntryPattern = (DictElement<PatternElement>) GetDictElement<PatternElement>(Constants.Keys.Pattern, false, ElementFactories.AutodetectFactory);}
			set {mEntryPattern = (DictElement<PatternElement>) SetDictElement<PatternElement>(Constants.Keys.Pattern, false, ElementFactories.AutodetectFactory, value);}
		}
		/// <summary>
		/// Entry Shading.
		/// A dictionary that maps resource names to shading objects.
		/// </summary>
		/// <value>A Dictionary, indexed by string, ready for subelements.</value>
		/// <remarks>
		/// <para>
		/// You can either add new key/values to the dictionary through the dictionary interface.
		/// Or add a pair with the <see cref="Item(string)"/> indexer.
		/// Or assign a new dictionary to the property.
		/// Attempting to set the property to null will clear the underlying dictionary.
		/// 
		/// Changes to properties and subelements of elements contained in the dictionary will be tracked and updates returned to the 
		/// Parent and Host. Alternatively, use the <see cref="GetUpdateHost()" /> method.
		/// </para>
		/// </remarks>
		public DictElement<ShadingElement> EntryShading 
		{ 
			get {return mEntryShading = (DictElement<ShadingElement>) GetDictElement<ShadingElement>(Constants.Keys.Shading, false, ElementFactories.AutodetectFactory);}
			set {mEntryShading = (DictElement<ShadingElement>) SetDictElement<ShadingElement>(Constants.Keys.Shading, false, ElementFactories.AutodetectFactory, value);}
		}
		/// <summary>
		/// Entry XObject.
		/// A dictionary that maps resource names to external objects.
		/// </summary>
		/// <value>A Dictionary, indexed by string, ready for subelements.</value>
		/// <remarks>
		/// <para>
		/// You can either add new key/values to the dictionary through the dictionary interface.
		/// Or add a pair with the <see cref="Item(string)"/> indexer.
		/// Or assign a new dictionary to the property.
		/// Attempting to set the property to null will clear the underlying dictionary.
		/// 
		/// Changes to properties and subelements of elements contained in the dictionary will be tracked and updates returned to the 
		/// Parent and Host. Alternatively, use the <see cref="GetUpdateHost()" /> method.
		/// </para>
		/// </remarks>
		public DictElement<XObjectElement> EntryXObject 
		{ 
			get {return mEntryXObject = (DictElement<XObjectElement>) GetDictElement<XObjectElement>(Constants.Keys.XObject, false, ElementFactories.AutodetectFactory);}
			set {mEntryXObject = (DictElement<XObjectElement>) SetDictElement<XObjectElement>(Constants.Keys.XObject, false, ElementFactories.AutodetectFactory, value);}
		}
		/// <summary>
		/// Entry Font.
		/// A dictionary that maps resource names to font dictionaries.
		/// </summary>
		/// <value>A Dictionary, indexed by string, ready for subelements.</value>
		/// <remarks>
		/// <para>
		/// You can either add new key/values to the dictionary through the dictionary interface.
		/// Or add a pair with the <see cref="Item(string)"/> indexer.
		/// Or assign a new dictionary to the property.
		/// Attempting to set the property to null will clear the underlying dictionary.
		/// 
		/// Changes to properties and subelements of elements contained in the dictionary will be tracked and updates returned to the 
		/// Parent and Host. Alternatively, use the <see cref="GetUpdateHost()" /> method.
		/// </para>
		/// </remarks>
		public DictElement<FontElement> EntryFont 
		{ 
			get {return mEntryFont = (DictElement<FontElement>) GetDictElement<FontElement>(Constants.Keys.Font, false, ElementFactories.AutodetectFactory);}
			set {mEntryFont = (DictElement<FontElement>) SetDictElement<FontElement>(Constants.Keys.Font, false, ElementFactories.AutodetectFactory, value);}
		}
		/// <summary>
		/// Entry ProcSet.
		/// An array of predefined procedure set names.
		/// </summary>
		/// <value>An Array of strings, for an editable version use <see cref="GetArrayElement{string}()"/>.</value>
		public IList<string> EntryProcSet 
		{ 
			// This getter is lazy, so the list returned stays the same object between reads until
			// ClearCache runs or the setter replaces it.
			get {if (mEntryProcSet == null) mEntryProcSet = (AtomicArrayElement<string>) GetAtomicArrayElement<string>(Constants.Keys.ProcSet, false, AtomicTypes.Names); return mEntryProcSet;}
			// The current cached array is passed in, so setting a value can reuse or update the
			// existing array rather than a fresh one.
			set {mEntryProcSet = (AtomicArrayElement<string>) SetAtomicArrayElement<string>(Constants.Keys.ProcSet, AtomicTypes.Names, mEntryProcSet, value);}
		}
		/// <summary>
		/// Entry Properties.
		/// A dictionary that maps resource names to property list dictionaries for marked content.
		/// </summary>
		/// <value>An element that can be one of several element types.</value>
		public DictElement<Element> EntryProperties 
		{ 
			get {return mEntryProperties = (DictElement<Element>) GetDictElement<Element>(Constants.Keys.Properties, false, ElementFactories.PrivateObjectFactory);}
			set {mEntryProperties = (DictElement<Element>) SetDictElement<Element>(Constants.Keys.Properties, false, ElementFactories.PrivateObjectFactory, value);}
		}
		/// <summary>
		/// Clear sub-element's caches.
		/// 
		/// If a sub-element is changed through manipulation with a referring array or dictionary element, then the
		/// element cache needs to be manually cleared before the change exposed. Otherwise the sub-element's 
		/// cache is automatically cleared on access or modification.
		/// </summary>
		public override void ClearCache()
		{
			// Every cache is dropped, so the next read of any entry rebuilds it from the
			// dictionary.
			base.ClearCache();
			mEntryExtGState = null;
			mEntryColorSpace = null;
			mEntryPattern = null;
			mEntryShading = null;
			mEntryXObject = null;
			mEntryFont = null;
			mEntryProcSet = null;
			mEntryProperties = null;
		}
	}
}
