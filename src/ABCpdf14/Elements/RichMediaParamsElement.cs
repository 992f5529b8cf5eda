namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	/// <summary>
	/// The RichMediaParams class represents PDF richmediaparams.
	/// </summary>
	/// <preliminary/>
	public class RichMediaParamsElement : Element
	{
		/// <summary>
		/// Create a new PDF RichMediaParams.
		/// </summary>
		public RichMediaParamsElement() : base()
		{
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaParamsElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom is not a dictionary or cannot be bound.
			if (!Assign(atom, host)) throw new ArgumentException(KnownXrefIndex.Frac(-420744256));
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaParamsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(KnownXrefIndex.Frac(-420744436));
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaParamsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct option changes the flag. Otherwise the base
			// default is kept.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, IndirectObject host)
		{
			// Requires a dictionary so that the DictAtom lookups in the FlashVars and Settings
			// getters are valid.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override object Clone() { return Element.Clone<RichMediaParamsElement>(this, Indirect); }

		/// <summary>
		/// Returns a <see cref="WebAlvetor.ABCpdf14.Elements.StreamElement"/> that represents PDF flashvars.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryFlashVars;
		/// <summary>
		/// Returns a <b>ArrayElement&lt;CuePointElement&gt;</b> that represents PDF cuepoints.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<CuePointElement> mEntryCuePoints;
		/// <summary>
		/// Returns a <see cref="WebAlvetor.ABCpdf14.Elements.StreamElement"/> that represents PDF settings.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySettings;

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// No entry of this dictionary is required; Validate reports none when missing.
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// A non-Any result from the base class wins.
			if (result != PDFVersion.Any) return result;
			// All entries get PDF 1.7 extension level 3 except Settings, which is given PDF 1.0.
			if (entry == KnownXrefIndex.Frac(-420760090)) result = PDFVersion.PDF17Extension3;
			else if (entry == KnownXrefIndex.Frac(-420782107) ||
					 entry == KnownXrefIndex.Frac(-420782123) ||
					 entry == KnownXrefIndex.Frac(-420782196) ||
					 entry == KnownXrefIndex.Frac(-420782137)) result = PDFVersion.PDF17Extension3;
			else if (entry == KnownXrefIndex.Frac(-420782102)) result = PDFVersion.PDF10;
			return result;
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// Returns early when validation declines this element. The finally block still
				// calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(KnownXrefIndex.Frac(-420760090));
				string type = EntryType;
				if (type != KnownXrefIndex.Frac(-420793886) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(KnownXrefIndex.Frac(-420782107));
				Element flashvars = EntryFlashVars;
				if (flashvars != null && flashvars.Atom is StringAtom) { string str = ((StringAtom)flashvars.Atom).Text; }
				if (flashvars != null && flashvars != null) flashvars.Validate(validation);
				validation.Start(KnownXrefIndex.Frac(-420782123));
				string binding = EntryBinding;
				// Binding may be absent. A present Binding is limited to four allowed names.
				if (binding != KnownXrefIndex.Frac(-420746559) && binding != KnownXrefIndex.Frac(-420782281) &&
					binding != KnownXrefIndex.Frac(-420745722) && binding != KnownXrefIndex.Frac(-420782300) && binding != null) validation.ReportIncorrectEntryValue(binding);
				validation.Start(KnownXrefIndex.Frac(-420782196));
				string bindingMaterialName = EntryBindingMaterialName;
				validation.Start(KnownXrefIndex.Frac(-420782137));
				ArrayElement<CuePointElement> cuePoints = EntryCuePoints;
				// CuePoints is optional; when it is absent, nothing is checked.
				if (cuePoints != null)
				{
					int count = cuePoints.Count;
					try
					{
						// The array shares this element's context while its children are
						// validated. The inner finally clears it even when a child throws.
						mEntryCuePoints.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							CuePointElement child = cuePoints[i];
							// Null children are skipped rather than reported.
							if (child != null) child.Validate(validation);
						}
					}
					finally { mEntryCuePoints.ValidationContext = null; }
				}
				validation.Start(KnownXrefIndex.Frac(-420782102));
				Element settings = EntrySettings;
				if (settings != null && settings.Atom is StringAtom) { string str = ((StringAtom)settings.Atom).Text; }
				if (settings != null && settings != null) settings.Validate(validation);
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Gets or sets the <code>Type</code> entry.
		/// </summary>
		public string EntryType
		{
			get { return GetName(KnownXrefIndex.Frac(-420760090)); }
			set { SetName(KnownXrefIndex.Frac(-420760090), value); }
		}

		/// <summary>
		/// Gets or sets the <code>FlashVars</code> entry.
		/// </summary>
		public Element EntryFlashVars
		{
			get
			{
				// FlashVars may be a string or a stream, so the generic helpers cannot pick the
				// type. The entry is resolved first to decide which view to build.
				if (mEntryFlashVars == null)
				{
					Atom value = DictAtom[KnownXrefIndex.Frac(-420782107)];
					Atom realValue = Host.Resolve(value);
					// An absent entry leaves the cache null, so the next read looks again.
					if (realValue != null)
					{
						// A string is wrapped as a plain Element around the unresolved value. This
						// keeps the original atom, even when it is a reference.
						if (realValue is StringAtom) mEntryFlashVars = new Element(value, Host);
						else mEntryFlashVars = GetElement<StreamElement>(KnownXrefIndex.Frac(-420782107), true, null);
					}
				}
				return mEntryFlashVars;
			}
			set
			{
				// The setter follows the getter's split. A string is written direct, a
				// StreamElement is written indirect as a stream, and any other element is written
				// indirect through autodetection.
				if (value != null && value.Atom is StringAtom)
				{
					mEntryFlashVars = SetElement<Element>(KnownXrefIndex.Frac(-420782107), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is StreamElement)
				{
					mEntryFlashVars = SetElement<StreamElement>(KnownXrefIndex.Frac(-420782107), true, null, value as StreamElement);
				}
				else if (value != null)
				{
					mEntryFlashVars = SetElement<Element>(KnownXrefIndex.Frac(-420782107), true, ElementFactories.AutodetectFactory, value);
				}
				else mEntryFlashVars = SetElement<Element>(KnownXrefIndex.Frac(-420782107), false, null, null);
			}
		}

		/// <summary>
		/// Gets or sets the <code>Binding</code> entry.
		/// </summary>
		public string EntryBinding
		{
			get { return GetName(KnownXrefIndex.Frac(-420782123)); }
			set { SetName(KnownXrefIndex.Frac(-420782123), value); }
		}

		/// <summary>
		/// Gets or sets the <code>BindingMaterialName</code> entry.
		/// </summary>
		public string EntryBindingMaterialName
		{
			// BindingMaterialName is a string, not a name, unlike Binding.
			get { return GetString(KnownXrefIndex.Frac(-420782196)); }
			set { SetString(KnownXrefIndex.Frac(-420782196), value); }
		}

		/// <summary>
		/// Gets or sets the <code>CuePoints</code> entry.
		/// </summary>
		public ArrayElement<CuePointElement> EntryCuePoints
		{
			get
			{
				// The array is read without being created when absent. A missing CuePoints gives
				// null.
				if (mEntryCuePoints == null) mEntryCuePoints = GetArrayElement<CuePointElement>(KnownXrefIndex.Frac(-420782137), false, false, false, null);
				return mEntryCuePoints;
			}
			set
			{
				mEntryCuePoints = SetArrayElement<CuePointElement>(KnownXrefIndex.Frac(-420782137), false, false, false, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the <code>Settings</code> entry.
		/// </summary>
		public Element EntrySettings
		{
			get
			{
				// Same string-or-stream resolution as FlashVars, applied to Settings.
				if (mEntrySettings == null)
				{
					Atom value = DictAtom[KnownXrefIndex.Frac(-420782102)];
					Atom realValue = Host.Resolve(value);
					if (realValue != null)
					{
						if (realValue is StringAtom) mEntrySettings = new Element(value, Host);
						else mEntrySettings = GetElement<StreamElement>(KnownXrefIndex.Frac(-420782102), true, null);
					}
				}
				return mEntrySettings;
			}
			set
			{
				// Same write rules as FlashVars: string direct, stream indirect, other elements
				// autodetected, null removes.
				if (value != null && value.Atom is StringAtom)
				{
					mEntrySettings = SetElement<Element>(KnownXrefIndex.Frac(-420782102), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is StreamElement)
				{
					mEntrySettings = SetElement<StreamElement>(KnownXrefIndex.Frac(-420782102), true, null, value as StreamElement);
				}
				else if (value != null)
				{
					mEntrySettings = SetElement<Element>(KnownXrefIndex.Frac(-420782102), true, ElementFactories.AutodetectFactory, value);
				}
				else mEntrySettings = SetElement<Element>(KnownXrefIndex.Frac(-420782102), false, null, null);
			}
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// All three cached views are dropped, because each may wrap an atom that has since
			// been replaced.
			mEntryFlashVars = null;
			mEntryCuePoints = null;
			mEntrySettings = null;
		}
	}
}
