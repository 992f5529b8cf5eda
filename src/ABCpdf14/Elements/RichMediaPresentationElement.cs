namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	/// <summary>
	/// The RichMediaPresentation class represents PDF richmediapresentation.
	/// </summary>
	/// <preliminary/>
	public class RichMediaPresentationElement : Element
	{
		/// <summary>
		/// Create a new PDF RichMediaPresentation.
		/// </summary>
		public RichMediaPresentationElement() : base()
		{
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaPresentationElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			// Throws unless the atom binds as a dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(KnownXrefIndex.Frac(-420744256));
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaPresentationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(KnownXrefIndex.Frac(-420744436));
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaPresentationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		public override object Clone() { return Element.Clone<RichMediaPresentationElement>(this, Indirect); }

		/// <summary>
		/// Returns a <b>RichMediaWindowElement</b> that represents PDF RichMedia window.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaWindowElement mEntryWindow;

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// The base version wins when it is not Any.
			if (result != PDFVersion.Any) return result;
			// Every entry listed here, from Type to PassContextClick, needs PDF 1.7 extension
			// level 3.
			if (entry == KnownXrefIndex.Frac(-420760090)) result = PDFVersion.PDF17Extension3;
			else if (entry == KnownXrefIndex.Frac(-420805351) ||
					 entry == KnownXrefIndex.Frac(-420805355) ||
					 entry == KnownXrefIndex.Frac(-420805370) ||
					 entry == KnownXrefIndex.Frac(-420785985) ||
					 entry == KnownXrefIndex.Frac(-420786016) ||
					 entry == KnownXrefIndex.Frac(-420786030)) result = PDFVersion.PDF17Extension3;
			return result;
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, nothing below runs, but Finish is still called.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(KnownXrefIndex.Frac(-420760090));
				string type = EntryType;
				if (type != KnownXrefIndex.Frac(-420794100) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(KnownXrefIndex.Frac(-420805351));
				string style = EntryStyle;
				// Style allows two names or absence.
				if (style != KnownXrefIndex.Frac(-420805294) && style != KnownXrefIndex.Frac(-420805299) && style != null) validation.ReportIncorrectEntryValue(style);
				validation.Start(KnownXrefIndex.Frac(-420805355));
				RichMediaWindowElement window = EntryWindow;
				// Window is optional and validated only when present.
				if (window != null) window.Validate(validation);
				validation.Start(KnownXrefIndex.Frac(-420805370));
				// The boolean entries are read so that a read failure is caught by the catch block
				// and reported for this element. Any boolean value, or absence, is accepted.
				bool? transparent = EntryTransparent;
				validation.Start(KnownXrefIndex.Frac(-420785985));
				bool? navigationPane = EntryNavigationPane;
				validation.Start(KnownXrefIndex.Frac(-420786016));
				bool? toolbar = EntryToolbar;
				validation.Start(KnownXrefIndex.Frac(-420786030));
				bool? passContextClick = EntryPassContextClick;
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
		/// Gets or sets the <code>Style</code> entry.
		/// </summary>
		public string EntryStyle
		{
			get { return GetName(KnownXrefIndex.Frac(-420805351)); }
			set { SetName(KnownXrefIndex.Frac(-420805351), value); }
		}

		/// <summary>
		/// Gets or sets the <code>Window</code> entry.
		/// </summary>
		public RichMediaWindowElement EntryWindow
		{
			get
			{
				// The window is cached on first read. ClearCache resets the cache.
				if (mEntryWindow == null) mEntryWindow = GetElement<RichMediaWindowElement>(KnownXrefIndex.Frac(-420805355), false, null);
				return mEntryWindow;
			}
			set
			{
				mEntryWindow = SetElement<RichMediaWindowElement>(KnownXrefIndex.Frac(-420805355), false, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the <code>Transparent</code> entry.
		/// </summary>
		public bool? EntryTransparent
		{
			get { return GetBool(KnownXrefIndex.Frac(-420805370)); }
			set { SetBool(KnownXrefIndex.Frac(-420805370), value); }
		}

		/// <summary>
		/// Gets or sets the <code>NavigationPane</code> entry.
		/// </summary>
		public bool? EntryNavigationPane
		{
			get { return GetBool(KnownXrefIndex.Frac(-420785985)); }
			set { SetBool(KnownXrefIndex.Frac(-420785985), value); }
		}

		/// <summary>
		/// Gets or sets the <code>Toolbar</code> entry.
		/// </summary>
		public bool? EntryToolbar
		{
			get { return GetBool(KnownXrefIndex.Frac(-420786016)); }
			set { SetBool(KnownXrefIndex.Frac(-420786016), value); }
		}

		/// <summary>
		/// Gets or sets the <code>PassContextClick</code> entry.
		/// </summary>
		public bool? EntryPassContextClick
		{
			get { return GetBool(KnownXrefIndex.Frac(-420786030)); }
			set { SetBool(KnownXrefIndex.Frac(-420786030), value); }
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Drops the cached window so the next read reflects the dictionary.
			mEntryWindow = null;
		}
	}
}
