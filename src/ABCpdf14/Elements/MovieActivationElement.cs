using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Wraps a legacy movie activation dictionary and caches the Start, Duration, FWScale and
	/// FWPosition entries it reads. Every entry is marked obsolescent from PDF 1.7, and ClearCache
	/// must drop all four cached fields so they are re-read from the dictionary.
	/// </summary>
	public class MovieActivationElement : Element
	{
		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieActivationElement" />.</para>
		/// </summary>
		public MovieActivationElement() : base(){}

		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieActivationElement" />.</para>
		/// </summary>
		/// <param name="atom">The atom to create the element from.</param>
		/// <param name="host">The object the atom belongs to.</param>
		public MovieActivationElement(Atom atom, IndirectObject host) : this()
		{
			// A false return means the atom is not a dictionary or the base class rejected it, so
			// the element is never left half-assigned.
			if (!Assign(atom, host))
				throw new ArgumentException(global::am.bkh(-420744256));
		}

		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieActivationElement" />.</para>
		/// </summary>
		/// <param name="obj">The indirect object to create the element from.</param>
		public MovieActivationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(global::am.bkh(-420744436));
		}

		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieActivationElement" />.</para>
		/// </summary>
		/// <param name="relation">An element which is part of the object the element must be added to.</param>
		/// <param name="options">Specify <see cref="F:WebAlvetor.ABCpdf14.Elements.CreationOptions.Indirect" /> to have the element automatically added to its host in an indirect object.</param>
		public MovieActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default changes neither flag, so the setting from the base constructor stands; only
			// the explicit options override it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			// The element is created in the relation's host, so relation must not be null.
			Create(relation.Host);
		}

		#region --- Diagnostics ---

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryStart;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDuration;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryFWScale;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFWPosition;
		#endregion

		#region --- Overrides ---

		/// <summary>
		/// 	<para>Assigns an element from an atom. This method is intended for internal use.</para>
		/// 	<para>This method assumes the type has already been determined. If you aren't sure what type the atom is, use <see cref="M:WebAlvetor.ABCpdf14.Elements.ElementFactory.GetElement(WebAlvetor.ABCpdf14.Atoms.Atom,WebAlvetor.ABCpdf14.Objects.IndirectObject)" /> instead.</para>
		/// </summary>
		/// <param name="atom">The atom to create the element from.</param>
		/// <param name="host">The object the atom belongs to.</param>
		/// <returns>True if the element could be created from the atom.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first, so the DictAtom check sees the atom it has just
			// stored; any other atom kind makes Assign fail.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		///<summary>
		///	<para>Creates a new element that is a copy of the current element.</para>
		///</summary>
		///<returns>A new element that is a copy of this element.</returns>
		public override Object Clone()
		{
			return Element.Clone<MovieActivationElement>(this, Indirect);
		}

		/// <summary>
		/// 	<para>Returns the version in which a particular entry was introduced.</para>
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The PDF version that introduced the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Inherited entries also get the obsolescent flag, so the whole dictionary reports as
			// legacy and not only the entries listed here.
			if (version != PDFVersion.None)
				return version | PDFVersion.PDF17Obsolescent;

			if (entry == global::am.bkh(-420791230))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			else if (entry == global::am.bkh(-420797768))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			else if (entry == global::am.bkh(-420797781))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			else if (entry == global::am.bkh(-420797795))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			else if (entry == global::am.bkh(-420797810))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			else if (entry == global::am.bkh(-420797786))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			else if (entry == global::am.bkh(-420797699))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			else if (entry == global::am.bkh(-420797725))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			else if (entry == global::am.bkh(-420797731))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			// An entry not known here or in the base returns PDFVersion.None, which callers can
			// take to mean "not an entry of this dictionary".
			return version;
		}

		/// <summary>
		/// 	<para>Checks the element against the PDF specification.</para>
		/// </summary>
		/// <param name="validation">Specifies the version of the specification to check against.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips all checks, but the finally block still runs and calls
				// Finish, so Start and Finish stay paired.
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				// ValidationContext is set only after base validation and is reset in finally, so
				// it never outlives this call, even when a check throws.
				ValidationContext = validation;

				#region --- Start ---
				// 12.6 Multimedia
				// Table 262 - Entries in a movie activation dictionary
				validation.Start(global::am.bkh(-420791230));
				Element value_Start = EntryStart;
				if (value_Start != null)
				{
					// A Start value may be a number, a string or an array, so each form is checked
					// on its own. Only a negative number is reported; a null Num is skipped.
					if (value_Start.Atom is NumAtom)
					{
						System.Nullable<int> value_Start_NumAtomNum = ((NumAtom) value_Start.Atom).Num;
						if (value_Start_NumAtomNum != null && value_Start_NumAtomNum < 0)
							validation.ReportIncorrectEntryValue(value_Start_NumAtomNum.ToString());
					}
					// Strings are read but their text is not checked.
					if (value_Start.Atom is StringAtom)
					{
						string value_Start_StringAtomText = ((StringAtom) value_Start.Atom).Text;
					}
					// Arrays are detected by their generic element type, not by the atom, because
					// the getter builds an ArrayElement<Element> for array atoms. Each item then
					// validates itself.
					if (value_Start.GetType().IsGenericType && value_Start.GetType().GetGenericTypeDefinition() == typeof(WebAlvetor.ABCpdf14.Elements.ArrayElement<>))
					{
						IList<Element> list_Start = (IList<Element>) value_Start;
						if (list_Start != null)
						{
							int count_Start = list_Start.Count;
							for (int i = 0; i < count_Start; i++)
							{
								Element item_Start = list_Start[i];
								if (item_Start != null) item_Start.Validate(validation);
							}
						}
					}
				}
				#endregion
				#region --- Duration ---
				// 12.6 Multimedia
				// Table 262 - Entries in a movie activation dictionary
				validation.Start(global::am.bkh(-420797768));
				Element value_Duration = EntryDuration;
				if (value_Duration != null)
				{
					// Duration accepts the same three forms as Start, but a numeric value has no
					// range check.
					if (value_Duration.Atom is NumAtom)
					{
						double value_Duration_NumAtomNum = ((NumAtom) value_Duration.Atom).Num;
					}
					if (value_Duration.Atom is StringAtom)
					{
						string value_Duration_StringAtomText = ((StringAtom) value_Duration.Atom).Text;
					}
					if (value_Duration.GetType().IsGenericType && value_Duration.GetType().GetGenericTypeDefinition() == typeof(WebAlvetor.ABCpdf14.Elements.ArrayElement<>))
					{
						IList<Element> list_Duration = (IList<Element>) value_Duration;
						if (list_Duration != null)
						{
							int count_Duration = list_Duration.Count;
							for (int i = 0; i < count_Duration; i++)
							{
								Element item_Duration = list_Duration[i];
								if (item_Duration != null) item_Duration.Validate(validation);
							}
						}
					}
				}
				#endregion
				#region --- Rate ---
				// 12.6 Multimedia
				// Table 262 - Entries in a movie activation dictionary
				validation.Start(global::am.bkh(-420797781));
				System.Nullable<double> value_Rate = EntryRate;
				#endregion
				#region --- Volume ---
				// 12.6 Multimedia
				// Table 262 - Entries in a movie activation dictionary
				validation.Start(global::am.bkh(-420797795));
				System.Nullable<double> value_Volume = EntryVolume;
				// Comparisons with a null double? are false, so a missing Volume reports nothing.
				// Only values outside 0 to 1 are flagged.
				if (value_Volume < 0) validation.ReportIncorrectEntryValue(value_Volume.ToString());
				if (value_Volume > 1) validation.ReportIncorrectEntryValue(value_Volume.ToString());
				#endregion
				#region --- ShowControls ---
				// 12.6 Multimedia
				// Table 262 - Entries in a movie activation dictionary
				validation.Start(global::am.bkh(-420797810));
				System.Nullable<bool> value_ShowControls = EntryShowControls;
				#endregion
				#region --- Mode ---
				// 12.6 Multimedia
				// Table 262 - Entries in a movie activation dictionary
				validation.Start(global::am.bkh(-420797786));
				string value_Mode = EntryMode;
				// A null Mode means the entry is absent and is accepted. Any other name outside
				// the four allowed values is reported.
				if (value_Mode != global::am.bkh(-420797758)
					&& value_Mode != global::am.bkh(-420797895)
					&& value_Mode != global::am.bkh(-420797900)
					&& value_Mode != global::am.bkh(-420797919)
					&& value_Mode != null)
					validation.ReportIncorrectEntryValue(value_Mode);
				#endregion
				#region --- Synchronous ---
				// 12.6 Multimedia
				// Table 262 - Entries in a movie activation dictionary
				validation.Start(global::am.bkh(-420797699));
				System.Nullable<bool> value_Synchronous = EntrySynchronous;
				#endregion
				#region --- FWScale ---
				// 12.6 Multimedia
				// Table 262 - Entries in a movie activation dictionary
				validation.Start(global::am.bkh(-420797725));
				IList<int> value_FWScale = EntryFWScale;
				if (value_FWScale != null)
				{
					int count_FWScale = value_FWScale.Count;
					// A wrong count is reported but the loop still checks every item present, so a
					// one-item or three-item array also gets value checks.
					if (count_FWScale != 2)
						validation.ReportIncorrectNumberOfEntries(2, count_FWScale);

					try
					{
						// The cached array borrows this element's context so that reports raised
						// while items are read are attributed here. The finally block always
						// detaches it.
						mEntryFWScale.ValidationContext = this.ValidationContext;
						for (int i = 0; i < count_FWScale; i++)
						{
							int ItemValue = value_FWScale[i];
							// Each scale factor must be at least 1; zero or a negative value is
							// reported.
							if (ItemValue < 1)
								validation.ReportIncorrectEntryValue(ItemValue.ToString());
						}
					}
					finally
					{
						mEntryFWScale.ValidationContext = null;
					}
				}
				#endregion
				#region --- FWPosition ---
				// 12.6 Multimedia
				// Table 262 - Entries in a movie activation dictionary
				validation.Start(global::am.bkh(-420797731));
				IList<double> value_FWPosition = EntryFWPosition;
				if (value_FWPosition != null)
				{
					int count_FWPosition = value_FWPosition.Count;
					// Both coordinates are fractions of the annotation, so each must lie between
					// 0.0 and 1.0 inclusive.
					if (count_FWPosition != 2)
						validation.ReportIncorrectNumberOfEntries(2, count_FWPosition);

					try
					{
						mEntryFWPosition.ValidationContext = this.ValidationContext;
						for (int i = 0; i < count_FWPosition; i++)
						{
							double ItemValue = value_FWPosition[i];
							if (ItemValue < 0.0)
								validation.ReportIncorrectEntryValue(ItemValue.ToString());
							if (ItemValue > 1.0)
								validation.ReportIncorrectEntryValue(ItemValue.ToString());
						}
					}
					finally
					{
						mEntryFWPosition.ValidationContext = null;
					}
				}
				#endregion

			}
			catch(Exception exception)
			{
				// An exception in any check is reported and not rethrown, so later validation of
				// other elements can continue.
				validation.ReportException(this, exception);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}

		}

		#endregion

		///<summary>
		///	<para>Gets or sets the start entry.</para>
		///	<para>Suggested range: 0 to &#8734;.</para>
		///</summary>
		/// <value>
		///<para>An element containing a time in milliseconds.</para>
		///</value>
		public Element EntryStart
		{
			get
			{
				// The cache is filled only on first read. A null result is not cached, so a
				// missing entry is looked up again on every get.
				if (mEntryStart == null)
				{
					Atom atom = DictAtom[global::am.bkh(-420791230)];
					// The type is decided from the resolved atom, while the Element wraps the
					// unresolved one, so an indirect reference keeps pointing at its object.
					Atom resolved = this.Host.Resolve(atom);
					if (resolved != null)
					{
						// Any other resolved kind, such as a dictionary, leaves the cache null, so
						// the getter returns null for it.
						if (resolved is NumAtom)
							mEntryStart = new Element(atom, this.Host);
						else if (resolved is StringAtom)
							mEntryStart = new Element(atom, this.Host);
						else if (resolved is ArrayAtom)
							mEntryStart = GetArrayElement<Element>(global::am.bkh(-420791230), false, false, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryStart;
			}
			set
			{
				if (value != null && value.Atom is NumAtom)
					mEntryStart = SetElement<Element>(global::am.bkh(-420791230), false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryStart = SetElement<Element>(global::am.bkh(-420791230), false, ElementFactories.AutodetectFactory, value);
				else if (value != null)
					mEntryStart = SetArrayElement<Element>(global::am.bkh(-420791230), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else
					mEntryStart = SetElement<Element>(global::am.bkh(-420791230), false, null, null);
			}
		}

		///<summary>
		///	<para>Gets or sets the duration entry.</para>
		///</summary>
		/// <value>
		///<para>An element containing a time in milliseconds.</para>
		///</value>
		public Element EntryDuration
		{
			get
			{
				if (mEntryDuration == null)
				{
					Atom atom = DictAtom[global::am.bkh(-420797768)];
					Atom resolved = this.Host.Resolve(atom);
					if (resolved != null)
					{
						if (resolved is NumAtom)
							mEntryDuration = new Element(atom, this.Host);
						else if (resolved is StringAtom)
							mEntryDuration = new Element(atom, this.Host);
						else if (resolved is ArrayAtom)
							mEntryDuration = GetArrayElement<Element>(global::am.bkh(-420797768), false, false, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryDuration;
			}
			set
			{
				if (value != null && value.Atom is NumAtom)
					mEntryDuration = SetElement<Element>(global::am.bkh(-420797768), false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryDuration = SetElement<Element>(global::am.bkh(-420797768), false, ElementFactories.AutodetectFactory, value);
				else if (value != null)
					mEntryDuration = SetArrayElement<Element>(global::am.bkh(-420797768), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else
					mEntryDuration = SetElement<Element>(global::am.bkh(-420797768), false, null, null);
			}
		}

		/// <summary>
		///	<para>Gets or sets the rate entry.</para>
		/// </summary>
		/// <value>
		///<para>A number indicating the rate.</para>
		/// </value>
		public double? EntryRate
		{
			get
			{
				return GetReal(global::am.bkh(-420797781));
			}
			set
			{
				SetReal(global::am.bkh(-420797781), value);
			}
		}

		/// <summary>
		///	<para>Gets or sets the volume entry.</para>
		///	<para>Suggested range: 0 to 1.</para>
		/// </summary>
		/// <value>
		///<para>A number indicating the volume.</para>
		/// </value>
		public double? EntryVolume
		{
			get
			{
				return GetReal(global::am.bkh(-420797795));
			}
			set
			{
				SetReal(global::am.bkh(-420797795), value);
			}
		}

		///<summary>
		///	<para>Gets or sets the show controls entry.</para>
		///</summary>
		/// <value>
		///<para>True if the player should be displayed during the animation, False if not.</para>
		///</value>
		public bool? EntryShowControls
		{
			get
			{
				return GetBool(global::am.bkh(-420797810));
			}
			set
			{
				SetBool(global::am.bkh(-420797810), value);
			}
		}

		/// <summary>
		///	<para>Gets or sets the mode entry.</para>
		/// </summary>
		/// <value>
		///	<para>A name indicating the play mode.</para>
		/// </value>
		public string EntryMode
		{
			get
			{
				return GetName(global::am.bkh(-420797786));
			}
			set
			{
				SetName(global::am.bkh(-420797786), value);
			}
		}

		///<summary>
		///	<para>Gets or sets the synchronous entry.</para>
		///</summary>
		/// <value>
		///<para>True if playback should wait until enough data is loaded.</para>
		///</value>
		public bool? EntrySynchronous
		{
			get
			{
				return GetBool(global::am.bkh(-420797699));
			}
			set
			{
				SetBool(global::am.bkh(-420797699), value);
			}
		}

		/// <summary>
		///	<para>Gets or sets the FW scale entry.</para>
		///	<para>Suggested range: 1 to &#8734;.</para>
		/// </summary>
		/// <value>
		///<para>An array of numbers [ <c>horizontal</c>, <c>vertical</c> ] defining a scale independent of the normal scaling.</para>
		/// </value>
		public IList<int> EntryFWScale
		{
			get
			{
				// The array is cached once read, and the setter replaces both the entry and the
				// cached instance together.
				if (mEntryFWScale == null)
					mEntryFWScale = GetAtomicArrayElement<int>(global::am.bkh(-420797725), false, AtomicTypes.Numbers);
				return mEntryFWScale;
			}
			set
			{
				mEntryFWScale = SetAtomicArrayElement<int>(global::am.bkh(-420797725), AtomicTypes.Numbers, mEntryFWScale, value);
			}
		}

		/// <summary>
		///	<para>Gets or sets the FW position entry.</para>
		/// </summary>
		/// <value>
		///<para>An array of numbers [ <c>horizontal</c>, <c>vertical</c> ], in the range 0.0 - 1.0, defining a position in the annotation where the movie should be displayed.</para>
		/// </value>
		public IList<double> EntryFWPosition
		{
			get
			{
				if (mEntryFWPosition == null)
					mEntryFWPosition = GetAtomicArrayElement<double>(global::am.bkh(-420797731), false, AtomicTypes.Numbers);
				return mEntryFWPosition;
			}
			set
			{
				mEntryFWPosition = SetAtomicArrayElement<double>(global::am.bkh(-420797731), AtomicTypes.Numbers, mEntryFWPosition, value);
			}
		}

		/// <summary>
		///	<para>Clears the Element's cache, if any.</para>
		///	<para>Elements typically store nested Elements in a cache and then serialize them with the Element when the most-derived Element is serialized. Advanced users may want to clear the cache if they have manipulated an Element returned by another Element and now want to serialize the result.</para>
		///</summary>
		public override void ClearCache()
		{
			// The base cache is cleared first, then each cached entry here, so the next getter
			// calls re-read from the dictionary.
			base.ClearCache();
			mEntryStart = null;
			mEntryDuration = null;
			mEntryFWScale = null;
			mEntryFWPosition = null;
		}
	}
}
