/*
 * Wraps a RichMedia activation dictionary. Type and Condition are plain names, while Animation,
 * View, Configuration, Presentation and Scripts are element wrappers that are built lazily and
 * cached in protected fields until ClearCache. Validate checks the names against fixed values,
 * reports View and Configuration when present but not indirect, and validates each nested element
 * and each non-null script file specification. GetEntryVersion maps every entry to PDF17Extension3
 * unless the base class already gives it a version.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	// 1102 RichMedia Activation
	// Populated subset
	// August 2011 late addition
	public class RichMediaActivationElement : Element
	{
		#region private vars
		/// <summary>
		/// Cached wrappers for the element-valued entries; the name entries are read from the
		/// dictionary on every access.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RichMediaAnimationElement mEntryAnimation;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected D3DViewElement mEntryView;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RichMediaConfigElement mEntryConfiguration;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RichMediaPresentationElement mEntryPresentation;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryScripts;
		#endregion private vars

		#region construction/initialization
		public RichMediaActivationElement() : base()
		{
		}

		public RichMediaActivationElement(Atom atom, IndirectObject host) : this()
		{	
			// Assign requires a dictionary atom, so a non-dictionary atom ends in
			// ArgumentException.
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid atom.");
		}
		
		public RichMediaActivationElement(IndirectObject obj) : this()
		{	
			if (!Assign(obj))
				throw new ArgumentException("Invalid atom.");
		}
	
		/// <summary>
		/// Default keeps the base Indirect setting; any other option is applied before Create
		/// builds the element in the relation's host.
		/// </summary>
		public RichMediaActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// Returns false unless the base assignment succeeds and the atom is a DictAtom.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		#endregion construction/initialization

		#region public object overrides
		public override object Clone()
		{
			return Element.Clone<RichMediaActivationElement>(this, Indirect);
		}
		#endregion public object overrides

		#region public methods
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base versions take priority; only an NA from the base falls through to this switch.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.NA) return ver;
			
			switch (entry)
			{
				case "Type": return PDFVersion.PDF17Extension3;
				case "Condition": return PDFVersion.PDF17Extension3;
				case "Animation": return PDFVersion.PDF17Extension3;
				case "View": return PDFVersion.PDF17Extension3;
				case "Configuration": return PDFVersion.PDF17Extension3;
				case "Presentation": return PDFVersion.PDF17Extension3;
				case "Scripts": return PDFVersion.PDF17Extension3;

				default: return PDFVersion.NA;
			}
		}
		// validation
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called for this
				// element either way.
				if (!validation.Start(this)) return;
				// base validation
				base.Validate(validation);
				// our state
				ValidationContext = validation;
				// Type - optional, must be name "RichMediaActivation"
                validation.Start("Type");
				string Type = EntryType;
                // An absent Type passes; a present name other than RichMediaActivation is reported
                // as incorrect.
                if (Type != null && Type != "RichMediaActivation") validation.ReportIncorrectEntryValue(Type);
				// Condition - optional, must be name "PO", "PV", "PI"
                validation.Start("Condition");
				// Accepted values are XA, PO and PV. An absent Condition passes, and any other
				// value, such as PC, is reported as incorrect.
				string Condition = EntryCondition;
				// see also the RichMediaExecuteAction
                if (Condition != null && 
					Condition != "XA" && Condition != "PO" && Condition != "PV") validation.ReportIncorrectEntryValue(Condition);
				// Animation - optional, animations are optional
				validation.Start("Animation");
				RichMediaAnimationElement Animation = EntryAnimation;
				if (Animation != null) Animation.Validate(validation);
				// View - must be indirect
				validation.Start("View");
				// A present View with a null Ref is reported as not being an indirect object, and
				// it is still validated afterwards.
				D3DViewElement View = EntryView;
				if (View != null) {
					if (View.Ref == null) validation.ReportNotIndirectObject();
					View.Validate(validation);
				}
				// Configuration - must be indirect
				validation.Start("Configuration");
				// Same rule as View: a direct Configuration is reported and then validated anyway.
				RichMediaConfigElement Configuration = EntryConfiguration;
				if (Configuration != null) {
					if (Configuration.Ref == null) validation.ReportNotIndirectObject();
					Configuration.Validate(validation);
				}
				// Presentation - optional
				// in other parts it is described as optional, sometimes not
				validation.Start("Presentation");
				// Presentation is validated only when it is present.
				RichMediaPresentationElement Presentation = EntryPresentation;
				if (Presentation != null) Presentation.Validate(validation);
				// Scripts - optional
				// in other parts it is described as optional, sometimes not
				validation.Start("Scripts");
				ArrayElement<FileSpecificationElement> Scripts = EntryScripts;
				if (Scripts != null) {
					int i, count = Scripts.Count;
					FileSpecificationElement obj;
					try {
						// mEntryScripts is the object the EntryScripts get has just cached, so
						// this sets the context on Scripts itself; null items are skipped.
						mEntryScripts.ValidationContext = ValidationContext; // temp set for atomic validation
						for (i = 0; i < count; i++) {
							obj = Scripts[i];
							if (obj != null) obj.Validate(validation);
						}
					}
					finally {
						// Cleared in finally, so an exception from one script's validation does
						// not leave the context on the array.
						mEntryScripts.ValidationContext = null;
					}
				}
			}
			catch (System.Exception ex)
			{
				// Any exception from the checks is reported against this element and not rethrown.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Runs on every exit path, including the early return.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion public methods

		#region public properties
		//string
		public string EntryType
		{
			// Type and Condition are names read straight from the dictionary, with no cache.
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		//string
		public string EntryCondition
		{
			get { return GetName("Condition"); }
			set { SetName("Condition", value); }
		}
		
		//Animation
		public RichMediaAnimationElement EntryAnimation
		{
			get
			{
				if (mEntryAnimation == null) mEntryAnimation = GetElement<RichMediaAnimationElement>("Animation");
				return mEntryAnimation;
			}
			set
			{
				mEntryAnimation = SetElement<RichMediaAnimationElement>("Animation", false, null, value);
			}
		}

		//View
		public D3DViewElement EntryView
		{
			get
			{
				// The getter and setter for View and Configuration both pass true. The setters for
				// Animation and Presentation pass false.
				if (mEntryView == null) mEntryView = GetElement<D3DViewElement>("View", true);
				return mEntryView;
			}
			set
			{
				mEntryView = SetElement<D3DViewElement>("View", true, null, value);
			}
		}

		//Configuration
		public RichMediaConfigElement EntryConfiguration
		{
			get
			{
				if (mEntryConfiguration == null) mEntryConfiguration = GetElement<RichMediaConfigElement>("Configuration", true);
				return mEntryConfiguration;
			}
			set
			{
				mEntryConfiguration = SetElement<RichMediaConfigElement>("Configuration", true, null, value);
			}
		}

		//Presentation
		public RichMediaPresentationElement EntryPresentation
		{
			get
			{
				if (mEntryPresentation == null) mEntryPresentation = GetElement<RichMediaPresentationElement>("Presentation");
				return mEntryPresentation;
			}
			set
			{
				mEntryPresentation = SetElement<RichMediaPresentationElement>("Presentation", false, null, value);
			}
		}

		//Scripts
		public ArrayElement<FileSpecificationElement> EntryScripts
		{
			get
			{
				// Script items are built through FileSpecificationFactory in both getter and
				// setter.
				if (mEntryScripts == null) mEntryScripts = GetArrayElement<FileSpecificationElement>("Scripts", true, Factories.FileSpecificationFactory);
				return mEntryScripts;
			}
			set
			{
				mEntryScripts = SetArrayElement<FileSpecificationElement>("Scripts", true, Factories.FileSpecificationFactory, value);
			}
		}
		#endregion public properties

		#region public overrides
		/// <summary>
		/// Drops all five cached wrappers after the base cache, so later reads reload them.
		/// </summary>
		public override void ClearCache()
		{
			// super
			base.ClearCache();
			// ours
			mEntryAnimation = null;
			mEntryView = null;
			mEntryConfiguration = null;
			mEntryPresentation = null;
			mEntryScripts = null;
		}
		#endregion public overrides

		#region factory management
		private static class Factories
		{
			/// <summary>
			/// Initialized from the shared ElementFactories.FileSpecificationFactory.
			/// </summary>
			public static Element.Factory FileSpecificationFactory = ElementFactories.FileSpecificationFactory;
		}
		#endregion factory management
	}
}
