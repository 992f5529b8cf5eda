namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>
	/// Activation elements of a rich media content element.
	/// </summary>
	public class D3DActivationElement : Element
	{

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="D3DActivationElement"/>
		/// class.
		/// </summary>
		public D3DActivationElement()
			: base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="D3DActivationElement"/>
		/// from the specified atom.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="host">The host of the atom.</param>
		/// <exception cref="System.ArgumentException">An argument is invalid.</exception>
		public D3DActivationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="D3DActivationElement"/>
		/// from the indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		/// <exception cref="System.ArgumentException">An argument is invalid.</exception>
		public D3DActivationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="D3DActivationElement"/>
		/// from the specified element.
		/// </summary>
		/// <param name="relation">An atom belonging to a PDF document.</param>
		/// <param name="options">The creation options.</param>
		/// <exception cref="System.ArgumentException">An argument is invalid.</exception>
		public D3DActivationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}


		#endregion

		#region Methods

		#region Public Methods

		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			return Clone<D3DActivationElement>(this, Indirect);
		}

		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;
			if (entry == am.bkh(-420805177)
				|| entry == am.bkh(-420750951)
				|| entry == am.bkh(-420805315)
				|| entry == am.bkh(-420743909))
			{
				v = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420805333)
				|| entry == am.bkh(-420805344))
			{
				// Toolbar and navigation pane entries need 1.7; style, window and transparency
				// need extension level 3.
				v = PDFVersion.PDF17;
			}
			else if (entry == am.bkh(-420805351)
				|| entry == am.bkh(-420805355)
				|| entry == am.bkh(-420805370))
			{
				v = PDFVersion.PDF17Extension3;
			}
			return v;
		}

		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420750951));
				string s;
				// Three activation conditions are accepted; an absent entry is allowed.
				s = EntryA; if (s != am.bkh(-420743721) && s != am.bkh(-420743739) && s != am.bkh(-420805260) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420805177));
				// The activation state shares one of its accepted names with the deactivation
				// state check below.
				s = EntryAIS; if (s != am.bkh(-420743416) && s != am.bkh(-420805267) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420743909));
				s = EntryD; if (s != am.bkh(-420743732) && s != am.bkh(-420743886) && s != am.bkh(-420805275) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420805315));
				// Deactivation state accepts three names, one more than the activation state.
				s = EntryDIS; if (s != am.bkh(-420743917) && s != am.bkh(-420743416) && s != am.bkh(-420805267) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420805333));
				// Boolean entries are only read so that a badly typed value is reported through
				// the getter or the catch.
				_ = EntryTB;
				validation.Start(am.bkh(-420805344));
				_ = EntryNP;
				validation.Start(am.bkh(-420805351));
				s = EntryStyle; if (s != am.bkh(-420805294) && s != am.bkh(-420805299) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420805355));
				// The window is optional; when present it is validated as a nested element.
				var w = EntryWindow; if (w != null) w.Validate(validation);
				validation.Start(am.bkh(-420805370));
				_ = EntryTransparent;
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <inheritdoc/>
		public override void ClearCache()
		{
			base.ClearCache();
			// The cached window wrapper is dropped so a later read reflects the current
			// dictionary.
			mEntryWindow = null;
		}

		#endregion

		#endregion

		#region Public Properties

		/// <summary>
		/// The circumstances under which the rich media content shall be
		/// activated.
		/// <para>Optional.</para>
		/// </summary>
		public string EntryA
		{
			get { return GetName(am.bkh(-420750951)); }
			set { SetName(am.bkh(-420750951), value); }
		}

		/// <summary>
		/// The state that the rich media content shall assume when it is
		/// activated.
		/// <para>Optional.</para>
		/// </summary>
		public string EntryAIS
		{
			get { return GetName(am.bkh(-420805177)); }
			set { SetName(am.bkh(-420805177), value); }
		}

		/// <summary>
		/// The circumstances under which the rich media content shall be
		/// deactivated.
		/// <para>Optional.</para>
		/// </summary>
		public string EntryD
		{
			get { return GetName(am.bkh(-420743909)); }
			set { SetName(am.bkh(-420743909), value); }
		}

		/// <summary>
		/// The state that the rich media content shall assume when it is
		/// deactivated, as specified by <see cref="EntryD"/>.
		/// <para>Optional.</para>
		/// </summary>
		public string EntryDIS
		{
			get { return GetName(am.bkh(-420805315)); }
			set { SetName(am.bkh(-420805315), value); }
		}

		/// <summary>
		/// If <c>true</c>, a toolbar associated with the rich media
		/// content shall be displayed within the rich media annotation's window
		/// after the rich media content has been activated. If <c>false</c>,
		/// a toolbar shall not be displayed. The toolbar is typically used to
		/// display status information about the rich media content or it might
		/// be used to present controls that can be used to stop and restart the
		/// rich media content.
		/// <para>Optional.</para>
		/// </summary>
		public bool? EntryTB
		{
			get { return GetBool(am.bkh(-420805333)); }
			set { SetBool(am.bkh(-420805333), value); }
		}

		/// <summary>
		/// If <c>true</c>, a navigation pane associated with the rich
		/// media content shall be displayed within the rich media
		/// annotation's window after the rich media content has been activated.
		/// If <c>false</c>, a navigation pane shall not be displayed. The
		/// navigation pane is typically used to display a navigable tree of the
		/// rich media content.
		/// <para>Optional.</para>
		/// </summary>
		public bool? EntryNP
		{
			get { return GetBool(am.bkh(-420805344)); }
			set { SetBool(am.bkh(-420805344), value); }
		}

		/// <summary>
		/// The presentation style that the rich media annotation, as
		/// determined by its containing rich media window object, shall adopt
		/// when the associated rich media content is activated.
		/// <para>Optional.</para>
		/// </summary>
		public string EntryStyle
		{
			get { return GetName(am.bkh(-420805351)); }
			set { SetName(am.bkh(-420805351), value); }
		}

		/// <summary>
		/// The rich media window object associated with the rich media content.
		/// <para>Optional.</para>
		/// </summary>
		public RichMediaWindowElement EntryWindow
		{
			get
			{
				if (mEntryWindow == null)
				{
					// No factory is passed, so the entry is always wrapped as a plain rich media
					// window element.
					mEntryWindow = GetElement<RichMediaWindowElement>(am.bkh(-420805355), false, null);
				}
				return mEntryWindow;
			}
			set
			{
				mEntryWindow = SetElement<RichMediaWindowElement>(am.bkh(-420805355), false, null, value);
			}
		}

		/// <summary>
		/// If <c>true</c>, the alpha channel of the PDF color space shall
		/// be used for compositing the sprite bitmap processed by the 3D API.
		/// <para>Optional.</para>
		/// </summary>
		public bool? EntryTransparent
		{
			get { return GetBool(am.bkh(-420805370)); }
			set { SetBool(am.bkh(-420805370), value); }
		}


		#endregion



		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaWindowElement mEntryWindow;
		#endregion
	}

}
