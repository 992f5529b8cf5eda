namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>
	/// A wrapper around a dictionary that works as a CuePoint
	/// in PDF implementation.
	/// </summary>
	public class CuePointElement : Element
	{

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CuePointElement"/>
		/// class.
		/// </summary>
		public CuePointElement()
			: base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="CuePointElement"/>
		/// from the specified atom.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="host">The host of the atom.</param>
		/// <exception cref="System.ArgumentException">An argument is invalid.</exception>
		public CuePointElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CuePointElement"/>
		/// from the indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		/// <exception cref="System.ArgumentException">An argument is invalid.</exception>
		public CuePointElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CuePointElement"/>
		/// from the specified element.
		/// </summary>
		/// <param name="relation">An atom belonging to the PDF document.</param>
		/// <param name="options">The creation options.</param>
		/// <exception cref="System.ArgumentException">An argument is invalid.</exception>
		public CuePointElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Clone<CuePointElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The three required entries are appended after the base's, so validation and creation
			// see the base requirements first.
			entries.AddRange(new string[] { am.bkh(-420805212), am.bkh(-420805124), am.bkh(-420750951) });
		}

		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;
			if (entry == am.bkh(-420760090)
				|| entry == am.bkh(-420772616)
				|| entry == am.bkh(-420805212)
				|| entry == am.bkh(-420805124)
				|| entry == am.bkh(-420750951))
			{
				// All cue point entries, including Type, need the 1.7 extension level 3.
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
				validation.Start(am.bkh(-420760090));
				string s;
				s = EntryType; if (s != am.bkh(-420805141) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420772616));
				s = EntrySubtype; if (s != am.bkh(-420805158) && s != am.bkh(-420805173) && s != null) validation.ReportIncorrectEntryValue(s);
				validation.Start(am.bkh(-420805212));
				// Missing required entries are reported without stopping, so every remaining entry
				// is still checked.
				if (EntryName == null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420805124));
				if (EntryTime == null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420750951));
				// A missing action is reported once; a present action is validated in full as a
				// nested element.
				var a = EntryA; if (a == null) validation.ReportMissingRequiredEntry();
				if (a != null) a.Validate(validation);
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
			// The cached action is dropped so the next read rebuilds it from the dictionary rather
			// than returning a stale wrapper.
			mEntryA = null;
		}

		#endregion

		#endregion

		#region Public Properties

		/// <summary>
		/// <para>The type of PDF object that is basis for this element. Its
		/// value shall be <b>Cue</b>.</para>
		/// <para>Optional, but strongly recommended.</para>
		/// </summary>
		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}

		/// <summary>
		/// The type of the cue point.
		/// <para>Optional.</para>
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName(am.bkh(-420772616)); }
			set { SetName(am.bkh(-420772616), value); }
		}

		/// <summary>
		/// The name of the cue point.
		/// <para>Required.</para>
		/// </summary>
		public string EntryName
		{
			get { return GetString(am.bkh(-420805212)); }
			set { SetString(am.bkh(-420805212), value); }
		}

		/// <summary>
		/// The time of the cue point.
		/// <para>Required.</para>
		/// </summary>
		public double? EntryTime
		{
			get { return GetReal(am.bkh(-420805124)); }
			set { SetReal(am.bkh(-420805124), value); }
		}

		/// <summary>
		/// The action to be performed when the cue point is encountered.
		/// <para>Required.</para>
		/// </summary>
		public ActionElement EntryA
		{
			get
			{
				// The action wrapper is built on first read and reused; ClearCache resets it.
				if (mEntryA == null)
				{
					// The autodetect factory picks the concrete action class from the stored
					// dictionary.
					mEntryA = GetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory);
				}
				return mEntryA;
			}
			set
			{
				// The cache takes the value SetElement returns, which keeps it matching what is
				// stored.
				mEntryA = SetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
			}
		}

		#endregion



		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		#endregion
	}
}
