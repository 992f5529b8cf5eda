using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Contains parameters related to rich media activation. </summary>
	public class RichMediaActivationElement : Element
	{
		#region protected fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaAnimationElement mEntryAnimation;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DViewElement mEntryView;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaConfigElement mEntryConfiguration;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaPresentationElement mEntryPresentation;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryScripts;

		#endregion

		#region constructors

		/// <summary>Default constructor.</summary>
		public RichMediaActivationElement()
			:
			base()
		{
		}

		/// <summary>Creates a wrapper around an existing element.</summary>
		/// <remarks>Used when the underlying element is already available and no costly shared resolving is required.</remarks>
		/// <param name="atom">Root atom for this element</param>
		/// <param name="host">PDF object that contains this element</param>
		public RichMediaActivationElement(Atom atom, IndirectObject host)
			:
			this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException(ABCpdfText.InvalidParameters);
		}

		/// <summary>Copy constructor. This element holds the same atom as the specified element.</summary>
		/// <remarks>Used when instantiating related elements and the underlying atom must be shared.</remarks>
		/// <param name="obj">Element whose atom is to be borrowed by this one</param>
		public RichMediaActivationElement(IndirectObject obj)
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
		public RichMediaActivationElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			// Only dictionary atoms are accepted; any other atom makes Assign return false and the
			// constructors throw.
			return
				base.Assign(atom, host) &&
				(Atom is DictAtom);
		}

		/// <summary>Creates a clone of this object. The clone will have the same direct or indirect status, but will be saved separately.</summary>
		/// <returns>The clone new element.</returns>
		public override object Clone()
		{
			return Element.Clone<RichMediaActivationElement>(this, Indirect);
		}

		/// <summary>Gets the PDF specification version that deprecated a particular entry.</summary>
		/// <remarks>Used when validating PDF to determine if an entry is obsolete.</remarks>
		/// <param name="entry">Name of entry</param>
		/// <returns>Returns a PDFVersion that deprecated the corresponding entry. PDFVersion.Unknown if not deprecated.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Inherited entries come from the base; all entries listed here share the PDF 1.7
			// extension level 3 version.
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != 0)
				return result;

			if(entry == PDFName.TYPE)
				result = PDFVersion.PDF17Extension3;
			else if(entry == PDFName.CONDITION)
				result = PDFVersion.PDF17Extension3;
			else if(entry == PDFName.ANIMATION)
				result = PDFVersion.PDF17Extension3;
			else if(entry == PDFName.VIEW)
				result = PDFVersion.PDF17Extension3;
			else if(entry == PDFName.CONFIGURATION)
				result = PDFVersion.PDF17Extension3;
			else if(entry == PDFName.PRESENTATION)
				result = PDFVersion.PDF17Extension3;
			else if(entry == PDFName.SCRIPTS)
				result = PDFVersion.PDF17Extension3;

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

				ValidationContext = validation;

				//entries
				{
					//EntryType
					validation.Start(PDFName.TYPE);
					string value = EntryType;
					// An absent Type is allowed; only a present value other than
					// RichMediaActivation is reported.
					if(value != null && value != PDFName.RICHMEDIAACTIVATION)
						validation.ReportIncorrectEntryValue(value);
				}
				//EntryCondition
				validation.Start(PDFName.CONDITION);
				{
					string value = EntryCondition;
					// Condition must be one of XA, PO or PV when present; absence is not reported.
					if(value != null && value != "XA" && value != "PO" && value != "PV")
						validation.ReportIncorrectEntryValue(value);
				}
				//EntryAnimation
				validation.Start(PDFName.ANIMATION);
				{
					RichMediaAnimationElement value = EntryAnimation;
					if(value != null)
						value.Validate(validation);
				}
				//EntryView
				validation.Start(PDFName.VIEW);
				{
					D3DViewElement value = EntryView;
					if(value != null)
					{
						// View must be an indirect reference; a direct dictionary is reported but
						// still validated.
						if(value.Ref == null && ValidationContext != null)
							ValidationContext.ReportNotIndirectObject();
						value.Validate(validation);
					}
				}
				//EntryConfiguration
				validation.Start(PDFName.CONFIGURATION);
				{
					RichMediaConfigElement value = EntryConfiguration;
					if(value != null)
					{
						// Configuration carries the same indirect-reference rule as View, and the
						// check is skipped when no context is set.
						if(value.Ref == null && ValidationContext != null)
							ValidationContext.ReportNotIndirectObject();
						value.Validate(validation);
					}
				}
				//EntryPresentation
				validation.Start(PDFName.PRESENTATION);
				{
					RichMediaPresentationElement value = EntryPresentation;
					if(value != null)
						value.Validate(validation);
				}
				//EntryScripts
				validation.Start(PDFName.SCRIPTS);
				{
					ArrayElement<FileSpecificationElement> value = EntryScripts;
					if(value != null)
					{
						int count = value.Count;
						try
						{
							// The scripts array takes this element's context only during the loop,
							// and finally clears it.
							this.mEntryScripts.ValidationContext = this.ValidationContext;
							for(int i = 0; i < count; i++)
							{
								FileSpecificationElement element = value[i];
								if(element != null)
									element.Validate(validation);
							}
						}
						finally
						{
							this.mEntryScripts.ValidationContext = null;
						}
					}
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

		/// <summary>Gets or sets the type of the dictionary. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public string EntryType
		{
			get
			{
				return GetName(PDFName.TYPE);
			}
			set
			{
				SetName(PDFName.TYPE, value);
			}
		}

		/// <summary>Gets or sets the condition that will activate the rich media. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public string EntryCondition
		{
			get
			{
				return GetName(PDFName.CONDITION);
			}
			set
			{
				SetName(PDFName.CONDITION, value);
			}
		}

		/// <summary>Gets or sets the describes animation settings. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public RichMediaAnimationElement EntryAnimation
		{
			get
			{
				if(mEntryAnimation == null)
					mEntryAnimation = GetElement<RichMediaAnimationElement>(PDFName.ANIMATION, false, null);
				return mEntryAnimation;
			}
			set
			{
				mEntryAnimation = SetElement<RichMediaAnimationElement>(PDFName.ANIMATION, false, null, value);
			}
		}

		/// <summary>Gets or sets the u3d or prc whose view is to be activated. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public D3DViewElement EntryView
		{
			get
			{
				if(mEntryView == null)
					mEntryView = GetElement<D3DViewElement>(PDFName.VIEW, true, null);
				return mEntryView;
			}
			set
			{
				mEntryView = SetElement<D3DViewElement>(PDFName.VIEW, true, null, value);
			}
		}

		/// <summary>Gets or sets the rich media configuration dictionary. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public RichMediaConfigElement EntryConfiguration
		{
			get
			{
				if(mEntryConfiguration == null)
					mEntryConfiguration = GetElement<RichMediaConfigElement>(PDFName.CONFIGURATION, true, null);
				return mEntryConfiguration;
			}
			set
			{
				mEntryConfiguration = SetElement<RichMediaConfigElement>(PDFName.CONFIGURATION, true, null, value);
			}
		}

		/// <summary>Gets or sets the describes presentation settings. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public RichMediaPresentationElement EntryPresentation
		{
			get
			{
				if(mEntryPresentation == null)
					mEntryPresentation = GetElement<RichMediaPresentationElement>(PDFName.PRESENTATION, false, null);
				return mEntryPresentation;
			}
			set
			{
				mEntryPresentation = SetElement<RichMediaPresentationElement>(PDFName.PRESENTATION, false, null, value);
			}
		}

		/// <summary>Gets or sets the array of rich media script specifications. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public ArrayElement<FileSpecificationElement> EntryScripts
		{
			get
			{
				// The cached array must be cleared in ClearCache whenever the underlying
				// dictionary is replaced or edited.
				if(mEntryScripts == null)
					mEntryScripts = GetArrayElement<FileSpecificationElement>(PDFName.SCRIPTS, true, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryScripts;
			}
			set
			{
				mEntryScripts = SetArrayElement<FileSpecificationElement>(PDFName.SCRIPTS, true, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		#endregion

		/// <summary>
		/// Each cached child wrapper is reset so the next read reflects the current atom.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			mEntryAnimation = null;

			mEntryView = null;

			mEntryConfiguration = null;

			mEntryPresentation = null;

			mEntryScripts = null;
		}

	}
}
