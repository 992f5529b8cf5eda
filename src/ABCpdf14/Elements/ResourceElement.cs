using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Container for entries from the Resources Dictionary.</summary>
	public class ResourceElement : Element
	{
		#region protected fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<GraphicsStateParameterElement> mEntryExtGState;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ColorSpaceElement> mEntryColorSpace;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<PatternElement> mEntryPattern;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ShadingElement> mEntryShading;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<XObjectElement> mEntryXObject;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<FontElement> mEntryFont;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryProcSet;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<Element> mEntryProperties;

		#endregion

		#region constructors

		/// <summary>Default constructor.</summary>
		public ResourceElement()
			:
			base()
		{
		}

		/// <summary>Creates a wrapper around an existing element.</summary>
		/// <remarks>Used when the underlying element is already available and no costly shared resolving is required.</remarks>
		/// <param name="atom">Root atom for this element</param>
		/// <param name="host">PDF object that contains this element</param>
		public ResourceElement(Atom atom, IndirectObject host)
			:
			this()
		{
			// A rejected atom, including any atom that is not a dictionary, makes the constructor
			// throw instead of leaving an unbound wrapper.
			if(!Assign(atom, host))
				throw new ArgumentException(ABCpdfText.InvalidParameters);
		}

		/// <summary>Copy constructor. This element holds the same atom as the specified element.</summary>
		/// <remarks>Used when instantiating related elements and the underlying atom must be shared.</remarks>
		/// <param name="obj">Element whose atom is to be borrowed by this one</param>
		public ResourceElement(IndirectObject obj)
			:
			this()
		{
			if(!Assign(obj))
				throw new ArgumentException(ABCpdfText.InvalidObject);
		}

		/// <summary>Instantiates new element in "parent" container with optionally specified indirectness.</summary>
		/// <remarks>Used when instantiating related elements but new atoms should be created in the same container.
		///	The new element is initially null and without a valid atom so it will not be saveable until converted.
		/// By default new elements assume the same indirectness as is specified in the relation element.</remarks>
		/// <param name="relation">Element that pre-determines the parent container for this element</param>
		/// <param name="options">Options for atom creation based on inheritance or explicit direct or indirect</param>
		public ResourceElement(Element relation, CreationOptions options = CreationOptions.Default)
			:
			this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;

			if(options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region public methods

		/// <summary>Assigns the specified atom to this element.</summary>
		/// <remarks>A valid atom should be a <see cref="ArrayAtom"> or <see cref="DictAtom"> for string and name trees, and a <see cref="DictAtom"> otherwise.</remarks>
		/// <param name="atom">atom</param>
		/// <param name="host">host</param>
		/// <returns>True if succeeded, false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Base assignment runs first and then the atom type is checked, so only a dictionary
			// atom is accepted.
			return
				base.Assign(atom, host) &&
				(Atom is DictAtom);
		}

		/// <summary>Creates a clone of this object. The clone will have the same direct or indirect status, but will be saved separately.</summary>
		/// <returns>The clone new element.</returns>
		public override object Clone()
		{
			return Element.Clone<ResourceElement>(this, Indirect);
		}

		/// <summary>Gets the PDF specification version that deprecated a particular entry.</summary>
		/// <remarks>Used when validating PDF to determine if an entry is obsolete.</remarks>
		/// <param name="entry">Name of entry</param>
		/// <returns>Returns a PDFVersion that deprecated the corresponding entry. PDFVersion.Unknown if not deprecated.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base entries are resolved first; only zero falls through to the resource entries
			// below.
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != 0)
				return result;

			if(entry == PDFName.EXTGSTATE)
				result = PDFVersion.PDF10;
			else if(entry == PDFName.COLORSPACE)
				result = PDFVersion.PDF10;
			else if(entry == PDFName.PATTERN)
				result = PDFVersion.PDF10;
			else if(entry == PDFName.SHADING)
				result = PDFVersion.PDF13;
			else if(entry == PDFName.XOBJECT)
				result = PDFVersion.PDF10;
			else if(entry == PDFName.FONT)
				result = PDFVersion.PDF10;
			else if(entry == PDFName.PROCSET)
				result = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if(entry == PDFName.PROPERTIES)
				result = PDFVersion.PDF12;

			return result;
		}

		/// <summary>Validates this element.</summary>
		/// <remarks>
		/// This method allows developers to check whether a loaded PDF conforms to the PDF file specification. It can be used as ABCpdf's Save method
		///  is called automatically by this method.
		/// </remarks>
		/// <param name="validation">Validation context should contain logger and document being validated</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if(false == validation.Start(this))
					return;

				//base
				{
					base.Validate(validation);
				}

				// Child dictionaries are validated with this element's context in place; finally
				// clears it on every path.
				ValidationContext = validation;

				//entries
				validation.Start(PDFName.EXTGSTATE);
				{
					DictElement<GraphicsStateParameterElement> value = EntryExtGState;
					// Null dictionary values are skipped, so an entry whose value cannot be
					// resolved raises no report here.
					if(value != null)
						foreach(KeyValuePair<string, GraphicsStateParameterElement> keyValue in value)
							if(keyValue.Value != null)
								keyValue.Value.Validate(validation);
				}
				validation.Start(PDFName.COLORSPACE);
				{
					DictElement<ColorSpaceElement> value = EntryColorSpace;
					if(value != null)
						foreach(KeyValuePair<string, ColorSpaceElement> keyValue in value)
							if(keyValue.Value != null)
								keyValue.Value.Validate(validation);
				}
				validation.Start(PDFName.PATTERN);
				{
					DictElement<PatternElement> value = EntryPattern;
					if(value != null)
						foreach(KeyValuePair<string, PatternElement> keyValue in value)
							if(keyValue.Value != null)
								keyValue.Value.Validate(validation);
				}
				validation.Start(PDFName.SHADING);
				{
					DictElement<ShadingElement> value = EntryShading;
					if(value != null)
						foreach(KeyValuePair<string, ShadingElement> keyValue in value)
							if(keyValue.Value != null)
								keyValue.Value.Validate(validation);
				}
				validation.Start(PDFName.XOBJECT);
				{
					DictElement<XObjectElement> value = EntryXObject;
					if(value != null)
						foreach(KeyValuePair<string, XObjectElement> keyValue in value)
							if(keyValue.Value != null)
								keyValue.Value.Validate(validation);
				}
				validation.Start(PDFName.FONT);
				{
					DictElement<FontElement> value = EntryFont;
					if(value != null)
						foreach(KeyValuePair<string, FontElement> keyValue in value)
							if(keyValue.Value != null)
								keyValue.Value.Validate(validation);
				}
				validation.Start(PDFName.PROCSET);
				{
					IList<string> value = EntryProcSet;
					if(value != null)
					{
						int count = value.Count;
						try
						{
							// Names in ProcSet are only read, not checked; the context is set so
							// that read errors are tied to this element.
							this.mEntryProcSet.ValidationContext = this.ValidationContext;
							for(int i = 0; i < count; i++)
							{
								string element = value[i];
							}
						}
						finally
						{
							this.mEntryProcSet.ValidationContext = null;
						}
					}
				}
				validation.Start(PDFName.PROPERTIES);
				{
					DictElement<Element> value = EntryProperties;
					if(value != null)
						foreach(KeyValuePair<string, Element> keyValue in value)
							if(keyValue.Value != null)
								keyValue.Value.Validate(validation);
				}
			}
			catch(Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region public properties

		/// <summary>Gets or sets the graphics state parameterss. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public DictElement<GraphicsStateParameterElement> EntryExtGState
		{
			get
			{
				if(mEntryExtGState == null)
					mEntryExtGState = GetDictElement<GraphicsStateParameterElement>(PDFName.EXTGSTATE, false, null);
				return mEntryExtGState;
			}
			set
			{
				mEntryExtGState = SetDictElement<GraphicsStateParameterElement>(PDFName.EXTGSTATE, false, null, value);
			}
		}

		/// <summary>Gets or sets the color spaces. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public DictElement<ColorSpaceElement> EntryColorSpace
		{
			get
			{
				if(mEntryColorSpace == null)
					mEntryColorSpace = GetDictElement<ColorSpaceElement>(PDFName.COLORSPACE, false, ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set
			{
				mEntryColorSpace = SetDictElement<ColorSpaceElement>(PDFName.COLORSPACE, false, ElementFactories.ColorSpaceFactory, value);
			}
		}

		/// <summary>Gets or sets the patterns. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public DictElement<PatternElement> EntryPattern
		{
			get
			{
				// Patterns, shadings, XObjects and fonts autodetect their subtype, so one entry
				// can hold values of different concrete classes.
				if(mEntryPattern == null)
					mEntryPattern = GetDictElement<PatternElement>(PDFName.PATTERN, false, ElementFactories.AutodetectFactory);
				return mEntryPattern;
			}
			set
			{
				mEntryPattern = SetDictElement<PatternElement>(PDFName.PATTERN, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>Gets or sets the shading patterns. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public DictElement<ShadingElement> EntryShading
		{
			get
			{
				if(mEntryShading == null)
					mEntryShading = GetDictElement<ShadingElement>(PDFName.SHADING, false, ElementFactories.AutodetectFactory);
				return mEntryShading;
			}
			set
			{
				mEntryShading = SetDictElement<ShadingElement>(PDFName.SHADING, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>Gets or sets the external objects. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public DictElement<XObjectElement> EntryXObject
		{
			get
			{
				if(mEntryXObject == null)
					mEntryXObject = GetDictElement<XObjectElement>(PDFName.XOBJECT, false, ElementFactories.AutodetectFactory);
				return mEntryXObject;
			}
			set
			{
				mEntryXObject = SetDictElement<XObjectElement>(PDFName.XOBJECT, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>Gets or sets the fonts. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public DictElement<FontElement> EntryFont
		{
			get
			{
				if(mEntryFont == null)
					mEntryFont = GetDictElement<FontElement>(PDFName.FONT, false, ElementFactories.AutodetectFactory);
				return mEntryFont;
			}
			set
			{
				mEntryFont = SetDictElement<FontElement>(PDFName.FONT, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>Gets or sets the procedure sets. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public IList<string> EntryProcSet
		{
			get
			{
				if(mEntryProcSet == null)
					mEntryProcSet = GetAtomicArrayElement<string>(PDFName.PROCSET, false, AtomicTypes.Names);
				return mEntryProcSet;
			}
			set
			{
				// Unlike the other setters, this one passes the current cached array, so an
				// existing wrapper can be reused for the new names.
				mEntryProcSet = SetAtomicArrayElement<string>(PDFName.PROCSET, AtomicTypes.Names, this.mEntryProcSet, value);
			}
		}

		/// <summary>Gets or sets the the property list. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public DictElement<Element> EntryProperties
		{
			get
			{
				// Property lists use the private object factory because their contents are not
				// fixed by a single element type.
				if(mEntryProperties == null)
					mEntryProperties = GetDictElement<Element>(PDFName.PROPERTIES, false, ElementFactories.PrivateObjectFactory);
				return mEntryProperties;
			}
			set
			{
				mEntryProperties = SetDictElement<Element>(PDFName.PROPERTIES, false, ElementFactories.PrivateObjectFactory, value);
			}
		}

		#endregion

		/// <summary>
		/// Every cached wrapper must be cleared here; a field added without a matching line would
		/// return a stale view after the atom changes.
		/// </summary>
		public override void ClearCache()
		{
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
