namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	/// <summary>
	/// The RichMediaSettings class represents PDF richmediasettings.
	/// </summary>
	/// <preliminary/>
	public class RichMediaSettingsElement : Element
	{
		/// <summary>
		/// Create a new PDF RichMediaSettings.
		/// </summary>
		public RichMediaSettingsElement() : base()
		{
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaSettingsElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			// Throws unless the atom binds as a dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(KnownXrefIndex.Frac(-420744256));
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaSettingsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(KnownXrefIndex.Frac(-420744436));
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaSettingsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct option changes the flag.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, IndirectObject host)
		{
			// A dictionary is required for the entry accessors.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override object Clone() { return Element.Clone<RichMediaSettingsElement>(this, Indirect); }

		/// <summary>
		/// Returns a <b>RichMediaActivationElement</b> that represents PDF RichMedia activation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaActivationElement mEntryActivation;
		/// <summary>
		/// Returns a <b>RichMediaDeactivationElement</b> that represents PDF RichMedia deactivation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaDeactivationElement mEntryDeactivation;

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// The base version wins when it is not Any.
			if (result != PDFVersion.Any) return result;
			// Type, Activation and Deactivation need PDF 1.7 extension level 3.
			if (entry == KnownXrefIndex.Frac(-420760090)) result = PDFVersion.PDF17Extension3;
			else if (entry == KnownXrefIndex.Frac(-420786043) ||
					 entry == KnownXrefIndex.Frac(-420785942)) result = PDFVersion.PDF17Extension3;
			return result;
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the early return still runs Finish through the finally
				// block.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(KnownXrefIndex.Frac(-420760090));
				string type = EntryType;
				// A missing Type is accepted. A present Type with a different value is reported.
				if (type != KnownXrefIndex.Frac(-420794123) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(KnownXrefIndex.Frac(-420786043));
				RichMediaActivationElement activation = EntryActivation;
				// Activation and Deactivation are optional. Each is validated only when present,
				// under its own entry name started just before.
				if (activation != null) activation.Validate(validation);
				validation.Start(KnownXrefIndex.Frac(-420785942));
				RichMediaDeactivationElement deactivation = EntryDeactivation;
				if (deactivation != null) deactivation.Validate(validation);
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
		/// Gets or sets the <code>Activation</code> entry.
		/// </summary>
		public RichMediaActivationElement EntryActivation
		{
			get
			{
				// Read as direct with no factory, and cached until ClearCache runs.
				if (mEntryActivation == null) mEntryActivation = GetElement<RichMediaActivationElement>(KnownXrefIndex.Frac(-420786043), false, null);
				return mEntryActivation;
			}
			set
			{
				mEntryActivation = SetElement<RichMediaActivationElement>(KnownXrefIndex.Frac(-420786043), false, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the <code>Deactivation</code> entry.
		/// </summary>
		public RichMediaDeactivationElement EntryDeactivation
		{
			get
			{
				if (mEntryDeactivation == null) mEntryDeactivation = GetElement<RichMediaDeactivationElement>(KnownXrefIndex.Frac(-420785942), false, null);
				return mEntryDeactivation;
			}
			set
			{
				mEntryDeactivation = SetElement<RichMediaDeactivationElement>(KnownXrefIndex.Frac(-420785942), false, null, value);
			}
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached children are cleared together, so neither can outlive a change to the
			// dictionary.
			mEntryActivation = null;
			mEntryDeactivation = null;
		}
	}
}
