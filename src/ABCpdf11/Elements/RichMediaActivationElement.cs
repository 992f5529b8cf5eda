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
	/// RichMediaActivationElement represents a PDF Rich Media Activation Element.
	/// </summary>
	public class RichMediaActivationElement : Element
	{
		/// <summary>
		/// Animation, View, Configuration and Presentation are cached on first read. Scripts is
		/// rebuilt on every read like the fields of the reset action.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaAnimationElement mEntryAnimation = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DViewElement mEntryView = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaConfigElement mEntryConfiguration = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaPresentationElement mEntryPresentation = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryScripts = null;
		/// <summary>
		/// Create a RichMediaActivationElement.
		/// </summary>
		public RichMediaActivationElement() : base() {}
		/// <summary>
		/// Create an RichMediaActivationElement from a supplied Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">The atom for the element</param>
		/// <param name="host">Optional host</param>
		public RichMediaActivationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(Constants.Errors.InvalidElement);
		}
		/// <summary>
		/// Create an RichMediaActivationElement on a supplied indirect object.
		/// </summary>
		public RichMediaActivationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Constants.Errors.InvalidElement);
		}
		/// <summary>
		/// Create an RichMediaActivationElement on a supplied relation.
		/// </summary>
		public RichMediaActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// The version table below is used only when the base class has no answer; every entry
			// it lists came in with extension level 3 of PDF 1.7.
			if (ret != PDFVersion.Unknown) return ret;
			switch (entry)
			{
			case Constants.Keys.Type: ret = PDFVersion.PDF17Extension3; break;
			case Constants.Keys.Condition: ret = PDFVersion.PDF17Extension3; break;
			case Constants.Keys.Animation: ret = PDFVersion.PDF17Extension3; break;
			case Constants.Keys.View: ret = PDFVersion.PDF17Extension3; break;
			case Constants.Keys.Configuration: ret = PDFVersion.PDF17Extension3; break;
			case Constants.Keys.Presentation: ret = PDFVersion.PDF17Extension3; break;
			case Constants.Keys.Scripts: ret = PDFVersion.PDF17Extension3; break;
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
					// Setting the context after base.Validate keeps the base checks from using it;
					// the finally resets it to null whatever happens.
					ValidationContext = validation;

					// Entry Type
					// Always RichMediaActivation
					validation.Start(Constants.Keys.Type); 
					string sEntryType = EntryType; 
					// A missing Type is accepted, since the entry is optional. Only a present
					// value other than RichMediaActivation is reported.
					if (sEntryType != Constants.Keys.RichMediaActivation && sEntryType != null) validation.ReportIncorrectEntryValue(sEntryType);

					// Entry Condition
					validation.Start(Constants.Keys.Condition); 
					string sEntryCondition = EntryCondition; 
					// A missing Condition is accepted; a present value must be one of XA, PO or
					// PV.
					if (sEntryCondition != "XA" && sEntryCondition != Constants.Keys.PO && sEntryCondition != Constants.Keys.PV && sEntryCondition != null) validation.ReportIncorrectEntryValue(sEntryCondition);

					// Entry Animation
					validation.Start(Constants.Keys.Animation); 
					RichMediaAnimationElement elementEntryAnimation = EntryAnimation;
					if (elementEntryAnimation != null) elementEntryAnimation.Validate(validation);

					// Entry View
					validation.Start(Constants.Keys.View); 
					D3DViewElement elementEntryView = EntryView;
					if (elementEntryView != null) 
					{
						// View must be stored as an indirect object, so a view with no Ref is
						// reported. It is still validated afterwards, so its own problems are also
						// listed.
						if (elementEntryView.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						elementEntryView.Validate(validation);
					}

					// Entry Configuration
					validation.Start(Constants.Keys.Configuration); 
					RichMediaConfigElement elementEntryConfiguration = EntryConfiguration;
					if (elementEntryConfiguration != null) 
					{
						// The same indirect rule applies to Configuration, and its content is
						// validated whether or not the rule was met.
						if (elementEntryConfiguration.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						elementEntryConfiguration.Validate(validation);
					}

					// Entry Presentation
					validation.Start(Constants.Keys.Presentation); 
					RichMediaPresentationElement elementEntryPresentation = EntryPresentation;
					if (elementEntryPresentation != null) elementEntryPresentation.Validate(validation);

					// Entry Scripts
					validation.Start(Constants.Keys.Scripts); 
					// Reading EntryScripts sets mEntryScripts, which the try below uses, so this
					// read must come first.
					ArrayElement<FileSpecificationElement> arrayEntryScripts = EntryScripts;
					if (arrayEntryScripts != null)
					{
						int cEntryScripts = arrayEntryScripts.Count;
						try
						{
							mEntryScripts.ValidationContext = ValidationContext;
							for (int i = 0; i < cEntryScripts; i++) 
							{
								FileSpecificationElement fileSpecificationElement = arrayEntryScripts[i];
								if (fileSpecificationElement != null) fileSpecificationElement.Validate(validation);
							}
						}
						finally { mEntryScripts.ValidationContext = null; }
					}
				}
			}
				
			catch (System.Exception exception) {validation.ReportException(this, exception);}
			finally {ValidationContext = null; validation.Finish(this);}
		}
		/// <summary>
		/// Entry Type.
		/// The type of annotation. For a RichMedia annotation, the value of this key shall be RichMediaActivation.
		/// </summary>
		/// <value>A string.</value>
		public string EntryType 
		{ 
			get {return GetName(Constants.Keys.Type);}
			set {SetName(Constants.Keys.Type, value);}
		}
		/// <summary>
		/// Entry Condition.
		/// The type of content activation event that causes the RichMedia content to be initialized and activated.
		/// </summary>
		/// <value>A string.</value>
		public string EntryCondition 
		{ 
			get {return GetName(Constants.Keys.Condition);}
			set {SetName(Constants.Keys.Condition, value);}
		}
		/// <summary>
		/// Entry Animation.
		/// A dictionary specifying how the RichMedia content shall be played (see Table 295). Sound and video content 
		/// can be played multiple times or for a specified number of seconds. This content can also have its playback 
		/// speed specified.
		/// </summary>
		/// <value>A Dictionary.</value>
		public RichMediaAnimationElement EntryAnimation 
		{ 
			// The animation dictionary is read directly from this element and cached until
			// ClearCache; it may be stored directly, unlike View.
			get {if (mEntryAnimation == null) mEntryAnimation = (RichMediaAnimationElement) GetElement<RichMediaAnimationElement>(Constants.Keys.Animation, false, null); return mEntryAnimation;}
			set {mEntryAnimation = (RichMediaAnimationElement) SetElement<RichMediaAnimationElement>(Constants.Keys.Animation, false, null, value);}
		}
		/// <summary>
		/// Entry View.
		/// A dictionary containing the settings for an embedded 3D artwork view.
		/// </summary>
		/// <value>A Dictionary.</value>
		/// <remarks>
		/// <para>
		/// Changes to properties and subelements of elements contained in the dictionary will be tracked and updates returned to the 
		/// Parent and Host. Alternatively, use the <see cref="GetUpdateHost()" /> method.
		/// </para>
		/// </remarks>
		public D3DViewElement EntryView 
		{ 
			// The true argument here differs from Animation and Presentation, matching the
			// indirect rule checked for View during validation.
			get {if (mEntryView == null) mEntryView = (D3DViewElement) GetElement<D3DViewElement>(Constants.Keys.View, true, null); return mEntryView;}
			set {mEntryView = (D3DViewElement) SetElement<D3DViewElement>(Constants.Keys.View, true, null, value);}
		}
		/// <summary>
		/// Entry Configuration.
		/// A dictionary containing the settings for an embedded multimedia player for a specific RichMedia content type. If 
		/// this entry is present, the View entry shall be present and also specify that RichMedia type. If this entry is not 
		/// present, the View entry is optional. The Configuration and View entries shall both be indirect objects.
		/// </summary>
		/// <value>A Dictionary.</value>
		/// <remarks>
		/// <para>
		/// Changes to properties and subelements of elements contained in the dictionary will be tracked and updates returned to the 
		/// Parent and Host. Alternatively, use the <see cref="GetUpdateHost()" /> method.
		/// </para>
		/// </remarks>
		public RichMediaConfigElement EntryConfiguration 
		{ 
			get {if (mEntryConfiguration == null) mEntryConfiguration = (RichMediaConfigElement) GetElement<RichMediaConfigElement>(Constants.Keys.Configuration, true, null); return mEntryConfiguration;}
			set {mEntryConfiguration = (RichMediaConfigElement) SetElement<RichMediaConfigElement>(Constants.Keys.Configuration, true, null, value);}
		}
		/// <summary>
		/// Entry Presentation.
		/// A dictionary specifying how the RichMedia content shall be presented within the RichMedia annotation (see Table 295).
		/// </summary>
		/// <value>A Dictionary.</value>
		/// <remarks>
		/// <para>
		/// Changes to properties and subelements of elements contained in the dictionary will be tracked and updates returned to the 
		/// Parent and Host. Alternatively, use the <see cref="GetUpdateHost()" /> method.
		/// </para>
		/// </remarks>
		public RichMediaPresentationElement EntryPresentation 
		{ 
			get {if (mEntryPresentation == null) mEntryPresentation = (RichMediaPresentationElement) GetElement<RichMediaPresentationElement>(Constants.Keys.Presentation, false, null); return mEntryPresentation;}
			set {mEntryPresentation = (RichMediaPresentationElement) SetElement<RichMediaPresentationElement>(Constants.Keys.Presentation, false, null, value);}
		}
		/// <summary>
		/// Entry Scripts.
		/// An array of file specification dictionaries containing script scripts that shall be executed by a multimedia 
		/// player.
		/// </summary>
		/// <value>An Array of FileSpecificationElements.</value>
		public ArrayElement<FileSpecificationElement> EntryScripts 
		{ 
			// Each read rebuilds the scripts array and overwrites the cache, so the result is
			// always current with the dictionary.
			get {return mEntryScripts = (ArrayElement<FileSpecificationElement>) GetArrayElement<FileSpecificationElement>(Constants.Keys.Scripts, true, false, false, ElementFactories.FileSpecificationFactory);}
			set {mEntryScripts = (ArrayElement<FileSpecificationElement>) SetArrayElement<FileSpecificationElement>(Constants.Keys.Scripts, true, false, false, ElementFactories.FileSpecificationFactory, value);}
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
			// All five caches are dropped, so the next read of each entry rebuilds it.
			base.ClearCache();
			mEntryAnimation = null;
			mEntryView = null;
			mEntryConfiguration = null;
			mEntryPresentation = null;
			mEntryScripts = null;
		}
	}
	
	
	/// <summary>
	/// RichMediaAnimationElement represents a PDF Rich Media Animation Element.
	/// </summary>
	public class RichMediaAnimationElement : Element
	{
		/// <summary>
		/// Create a RichMediaAnimationElement.
		/// </summary>
		public RichMediaAnimationElement() : base() {}
		/// <summary>
		/// Create an RichMediaAnimationElement from a supplied Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">The atom for the element</param>
		/// <param name="host">Optional host</param>
		public RichMediaAnimationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(Constants.Errors.InvalidElement);
		}
		/// <summary>
		/// Create an RichMediaAnimationElement on a supplied indirect object.
		/// </summary>
		public RichMediaAnimationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Constants.Errors.InvalidElement);
		}
		/// <summary>
		/// Create an RichMediaAnimationElement on a supplied relation.
		/// </summary>
		public RichMediaAnimationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// Base class versions take precedence; the four animation keys all date from extension
			// level 3 of PDF 1.7.
			if (ret != PDFVersion.Unknown) return ret;
			switch (entry)
			{
			case Constants.Keys.Type: ret = PDFVersion.PDF17Extension3; break;
			case Constants.Keys.Subtype: ret = PDFVersion.PDF17Extension3; break;
			case Constants.Keys.PlayCount: ret = PDFVersion.PDF17Extension3; break;
			case Constants.Keys.Speed: ret = PDFVersion.PDF17Extension3; break;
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
					ValidationContext = validation;

					// Entry Type
					// Always RichMediaAnimation
					validation.Start(Constants.Keys.Type); 
					string sEntryType = EntryType; 
					// Type is optional; only a present value other than RichMediaAnimation is
					// reported.
					if (sEntryType != Constants.Keys.RichMediaAnimation && sEntryType != null) validation.ReportIncorrectEntryValue(sEntryType);

					// Entry Subtype
					validation.Start(Constants.Keys.Subtype); 
					string sEntrySubtype = EntrySubtype; 
					// Subtype, when present, must be None, Linear or Oscillating.
					if (sEntrySubtype != "None" && sEntrySubtype != Constants.Keys.Linear && sEntrySubtype != Constants.Keys.Oscillating && sEntrySubtype != null) validation.ReportIncorrectEntryValue(sEntrySubtype);

					// Entry PlayCount
					validation.Start(Constants.Keys.PlayCount); 
					// PlayCount is read only so that a malformed number throws and is reported. A
					// value of 0, meaning continuous play, is accepted.
					_ = EntryPlayCount; 

					// Entry Speed
					validation.Start(Constants.Keys.Speed); 
					double? dEntrySpeed = EntrySpeed; 
					// On a nullable double the lifted comparison is false when Speed is missing,
					// so an absent Speed is not reported. Only a stored value of 0 or less is, for
					// example 0 or -1.5, while 0.25 passes.
					if (dEntrySpeed <= 0) validation.ReportIncorrectEntryValue(dEntrySpeed.ToString());
				}
			}
				
			catch (System.Exception exception) {validation.ReportException(this, exception);}
			finally {ValidationContext = null; validation.Finish(this);}
		}
		/// <summary>
		/// Entry Type.
		/// The type of the animation. For a RichMedia animation, the value of this key shall be RichMediaAnimation.
		/// </summary>
		/// <value>A string.</value>
		public string EntryType 
		{ 
			get {return GetName(Constants.Keys.Type);}
			set {SetName(Constants.Keys.Type, value);}
		}
		/// <summary>
		/// Entry Subtype.
		/// The subtype of the animation.
		/// </summary>
		/// <value>A string.</value>
		public string EntrySubtype 
		{ 
			get {return GetName(Constants.Keys.Subtype);}
			set {SetName(Constants.Keys.Subtype, value);}
		}
		/// <summary>
		/// Entry PlayCount.
		/// The number of times RichMedia content shall be played. If the value is set to 0, continuous play shall be used, 
		/// and RichMedia content shall continue playing until the page is closed.
		/// </summary>
		/// <value>An integer.</value>
		public int? EntryPlayCount 
		{ 
			get {return GetNum(Constants.Keys.PlayCount);}
			set {SetNum(Constants.Keys.PlayCount, value);}
		}
		/// <summary>
		/// Entry Speed.
		/// The relative speed at which the RichMedia content shall be played, specified as a floating point number greater than 0.0. 
		/// The default is 1.0.
		/// </summary>
		/// <value>A number.</value>
		public double? EntrySpeed 
		{ 
			// A missing Speed reads as null rather than as any default, so callers must supply a
			// default themselves.
			get {return GetReal(Constants.Keys.Speed);}
			set {SetReal(Constants.Keys.Speed, value);}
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
			// This element caches no sub-elements, so only the base caches need clearing.
			base.ClearCache();
		}
	}
}
