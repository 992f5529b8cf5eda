namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>
	/// Encryption filter element.
	/// </summary>
	public class CryptFilterElement : Element
	{

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CryptFilterElement"/>.
		/// </summary>
		public CryptFilterElement()
			: base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="CryptFilterElement"/>
		/// from the specified atom.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="host">The host of the atom.</param>
		/// <exception cref="System.ArgumentException">An argument is invalid.</exception>
		public CryptFilterElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CryptFilterElement"/>
		/// from the indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		/// <exception cref="System.ArgumentException">An argument is invalid.</exception>
		public CryptFilterElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CryptFilterElement"/>
		/// from the specified element.
		/// </summary>
		/// <param name="relation">An atom belonging to the PDF document.</param>
		/// <param name="options">The creation options.</param>
		/// <exception cref="System.ArgumentException">An argument is invalid.</exception>
		public CryptFilterElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect at whatever the base constructor set; only an explicit
			// Indirect or Direct option overrides it before Create runs.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Create must follow the Indirect assignment, since the new dictionary is made in the
			// relation's host using that flag.
			Create(relation.Host);
		}


		#endregion

		#region Methods

		#region Public Methods

		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assignment succeeds only when the base accepts the atom and the atom is a
			// dictionary; any other atom kind leaves the constructor throwing.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			// Passing the current Indirect flag makes the clone keep the same direct or indirect
			// form as this element.
			return Clone<CryptFilterElement>(this, Indirect);
		}

		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; entries it does not recognise yield zero and
			// are resolved here.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;
			if (entry == am.bkh(-420760090)
				|| entry == am.bkh(-420805613)
				|| entry == am.bkh(-420805623))
			{
				v = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420805511))
			{
				// The two flags are combined so the entry stays valid from 1.0 while validation
				// can warn when targeting 2.0.
				v = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated; // warn for 2.0
			}
			// An entry unknown here and to the base returns zero.
			return v;
		}

		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start means this element must not be validated now, so the method
				// returns and the finally block still calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// ValidationContext stays set only while entries are read, so property getters can
				// report problems to this run; finally always clears it.
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string s;
				// A null value means the entry is absent, which is allowed because the entry is
				// optional; only a present, wrong name is reported.
				s = EntryType; if (s != am.bkh(-420805526) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420805613));
				// Four algorithm names are accepted; any other present name is reported as
				// incorrect.
				s = EntryCFM; if (s != am.bkh(-420746559) && s != am.bkh(-420805544) && s != am.bkh(-420805551) && s != am.bkh(-420805555) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420805623));
				s = EntryAuthEvent; if (s != am.bkh(-420805191) && s != am.bkh(-420805205) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420805511));
				// The value is read only so that a malformed entry surfaces through the getter or
				// the catch below.
				_ = EntryLength;
			}
			catch (Exception e)
			{
				// An exception while reading entries is recorded against this element instead of
				// aborting the wider validation.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				// Finish runs even after an early return or an exception, pairing every Start for
				// this element.
				validation.Finish(this);
			}
		}

		/// <inheritdoc/>
		public override void ClearCache()
		{
			base.ClearCache();
		}

		#endregion

		#endregion

		#region Public Properties

		/// <summary>
		/// <para>The type of encryption dictionary. Its value should be
		/// <b>CryptFilter</b>.</para>
		/// <para>Optional.</para>
		/// </summary>
		public string EntryType
		{
			get {return GetName(am.bkh(-420760090)); }
			set {SetName(am.bkh(-420760090), value); }
		}

		/// <summary>
		/// The encryption algorithm used when decrypting the data or
		/// <see langword="null"/> if the entry is absent.
		/// </summary>
		public string EntryCFM
		{
			get {return GetName(am.bkh(-420805613)); }
			set {SetName(am.bkh(-420805613), value); }
		}

		/// <summary>
		/// An event to be used to trigger the authorization that is
		/// required to access encryption keys.
		/// <para>Optional.</para>
		/// </summary>
		public string EntryAuthEvent
		{
			get { return GetName(am.bkh(-420805623)); }
			set { SetName(am.bkh(-420805623), value); }
		}

		/// <summary>
		/// The length of the encryption key.
		/// <para>Optional.</para>
		/// </summary>
		public int? EntryLength
		{
			get { return GetNum(am.bkh(-420805511)); }
			set { SetNum(am.bkh(-420805511), value); }
		}

		#endregion
	}


	/// <summary>
	/// A wrapper around the parameters related to a cryptographic filter,
	/// a part of a PDF implementation.
	/// </summary>
	public class CryptParametersElement : ParameterElement
	{

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CryptParametersElement"/>.
		/// </summary>
		public CryptParametersElement()
			: base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="CryptParametersElement"/>
		/// from the specified atom.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="host">The host of the atom.</param>
		/// <exception cref="ArgumentException">An argument is invalid.</exception>
		public CryptParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				// Thrown when the atom cannot be assigned; unlike the filter class, no dictionary
				// check is overridden here, so acceptance rests on the base class.
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CryptParametersElement"/>
		/// from the indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		/// <exception cref="ArgumentException">An argument is invalid.</exception>
		public CryptParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CryptParametersElement"/>
		/// from the specified element.
		/// </summary>
		/// <param name="relation">An atom belonging to a PDF document.</param>
		/// <param name="options">The creation options.</param>
		/// <exception cref="ArgumentException">An argument is invalid.</exception>
		public CryptParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		public override object Clone()
		{
			return Clone<CryptParametersElement>(this, Indirect);
		}

		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;
			if (entry == am.bkh(-420760090)
				|| entry == am.bkh(-420805212))
			{
				// Both known entries date from 1.0; anything else falls back to zero unless the
				// base knows it.
				v = PDFVersion.PDF10;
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
				validation.Start(am.bkh(-420760090));
				string s;
				// Only the type name is checked; an absent entry is accepted.
				s = EntryType; if (s != am.bkh(-420805229) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420805212));
				// The name is read for getter-side reporting only; no value is required or
				// restricted.
				s = EntryName;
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
		}

		#endregion

		#endregion

		#region Public Properties

		/// <summary>
		/// <para>The type of encryption dictionary. Its value shall be
		/// <b>CryptFilterDecodeParms</b>.</para>
		/// <para>Optional.</para>
		/// </summary>
		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}

		/// <summary>
		/// The name of a crypt filter that shall be used to decode streams.
		/// <para>Optional.</para>
		/// </summary>
		public string EntryName
		{
			get { return GetName(am.bkh(-420805212)); }
			set { SetName(am.bkh(-420805212), value); }
		}


		#endregion
	}

}
