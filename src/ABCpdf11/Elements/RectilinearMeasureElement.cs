using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Graphics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Dictionary element whose entries are arrays of number format dictionaries, one array per
	/// kind of measurement, plus an optional origin and a y-to-x factor.
	/// </summary>
	public class RectilinearMeasureElement : MeasureElement
	{
		/// <summary>
		/// Each array field caches the wrapper returned by its property getter; ClearCache resets
		/// all of them to null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryX = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryY = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryD = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryA = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryT = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryS = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryO = null;
		/// <summary>
		///	Simple constructor.
		///	</summary>
		public RectilinearMeasureElement()
			: base() {}
		/// <summary>
		///	Constructor. Create an element from an atom.
		///	</summary>
		///	<param name="atom">The dictionary atom from which to create the element.</param>
		///	<param name="host">The indirect object containing this element.</param>
		public RectilinearMeasureElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returning false means the atom does not fit this element, so construction
			// fails rather than yielding an empty element.
			if (!this.Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		///	Constructor. Construct from indirect object.
		///	</summary>
		///	<param name="obj">The indirect object containing the element.</param>
		public RectilinearMeasureElement(IndirectObject obj) : this()
		{
			if (!this.Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		///	Constructor. Construct from a related element.
		///	</summary>
		///	<param name="relation">An element already inside an indirect object.</param>
		///	<param name="options">Whether the object should be direct or indirect.</param>
		///	<remarks>
		///	<para>The new element is created inside the same indirect object as the <i>relation</i>
		///	element. This is a convenient way to create a new object that has to share the same indirect
		///	object as an existing element. For instance, a font encoding dictionary must be inside the
		///	same indirect object as the related font.</para>
		///	</remarks>
		public RectilinearMeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default leaves Indirect at the value set by the base constructor.
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			// The element is created inside the relation's host, so relation must already have
			// one.
			this.Create(relation.Host);
		}

		/// <summary>
		///	Create a copy of the element.
		///	</summary>
		///	<returns>The copy of this element.</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// Adds four entries to those the base class requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420750981), am.bkh(-420743901), am.bkh(-420743909), am.bkh(-420750951)});
		}

		/// <summary>
		///	Get the required PDF version for an entry. Versions are used for informational purposes only.
		///	Until a document is explicitly upgraded, only the lowest version is guaranteed.
		///	</summary>
		///	<param name="entry">A required element entry.</param>
		///	<returns>The required entry version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class takes precedence; only entries it leaves Undefined
			// are answered here.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undefined)
				return version;
			// Every entry listed here maps to PDF 1.0; any other key stays Undefined.
			if (entry == am.bkh(-420750981)
				|| entry == am.bkh(-420743901)
				|| entry == am.bkh(-420783078)
				|| entry == am.bkh(-420743909)
				|| entry == am.bkh(-420750951)
				|| entry == am.bkh(-420746848)
				|| entry == am.bkh(-420750033)
				|| entry == am.bkh(-420747089)
				|| entry == am.bkh(-420760090)
				|| entry == am.bkh(-420772616)
				|| entry == am.bkh(-420783086))
			{
				version = PDFVersion.PDF10;
			}
			return version;
		}

		/// <summary>
		///	Validate this element.
		///	</summary>
		///	<param name="validation">The validation problem logger.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start refuses this element, nothing is checked and the finally block still
				// calls Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Set after base.Validate runs and cleared in the finally block, so the context
				// lives only for this element's checks.
				ValidationContext = validation;

				validation.Start(am.bkh(-420760090));
				string T_TYPE_S = this.EntryType;
				// A missing Type is accepted; only a present but different value is reported.
				if (T_TYPE_S != am.bkh(-420795654) && T_TYPE_S != null)
				{
					validation.ReportIncorrectEntryValue(T_TYPE_S);
				}

				validation.Start(am.bkh(-420772616));
				string T_SUBTYPE_S = this.EntrySubtype;
				if (T_SUBTYPE_S != am.bkh(-420793625) && T_SUBTYPE_S != null)
				{
					validation.ReportIncorrectEntryValue(T_SUBTYPE_S);
				}

				validation.Start(am.bkh(-420750981));
				// R is required, but its text is not checked beyond being present.
				if (this.EntryR == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkh(-420743901));
				ArrayElement<NumberFormatElement> T_X_ARRAY = this.EntryX;
				// Y is read like X but, unlike X, is not reported when missing.
				if (T_X_ARRAY == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (T_X_ARRAY != null)
				{
					int counter = T_X_ARRAY.Count;
					try
					{
						// The array wrapper receives the context only while its items are
						// validated, and the finally block clears it even if an item throws.
						this.mEntryX.ValidationContext = validation;
						for (int i = 0; i < counter; i++)
						{
							NumberFormatElement T_X_DICT = T_X_ARRAY[i];
							// Null items are skipped rather than reported.
							if (T_X_DICT != null)
								T_X_DICT.Validate(validation);
						}
					}
					finally
					{
						this.mEntryX.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420783078));
				ArrayElement<NumberFormatElement> T_Y_ARRAY = this.EntryY;
				if (T_Y_ARRAY != null)
				{
					int counter = T_Y_ARRAY.Count;
					try
					{
						this.mEntryY.ValidationContext = validation;
						for (int i = 0; i < counter; i++)
						{
							NumberFormatElement T_Y_DICT = T_Y_ARRAY[i];
							if (T_Y_DICT != null)
								T_Y_DICT.Validate(validation);
						}
					}
					finally
					{
						this.mEntryY.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420743909));
				ArrayElement<NumberFormatElement> T_D_ARRAY = this.EntryD;
				if (T_D_ARRAY == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (T_D_ARRAY != null)
				{
					int counter = T_D_ARRAY.Count;
					try
					{
						this.mEntryD.ValidationContext = validation;
						for (int i = 0; i < counter; i++)
						{
							NumberFormatElement T_D_DICT = T_D_ARRAY[i];
							if (T_D_DICT != null)
								T_D_DICT.Validate(validation);
						}
					}
					finally
					{
						this.mEntryD.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420750951));
				ArrayElement<NumberFormatElement> T_A_ARRAY = this.EntryA;
				if (T_A_ARRAY == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (T_A_ARRAY != null)
				{
					int counter = T_A_ARRAY.Count;
					try
					{
						this.mEntryA.ValidationContext = validation;
						for (int i = 0; i < counter; i++)
						{
							NumberFormatElement T_A_DICT = T_A_ARRAY[i];
							if (T_A_DICT != null)
								T_A_DICT.Validate(validation);
						}
					}
					finally
					{
						this.mEntryA.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420746848));
				ArrayElement<NumberFormatElement> T_T_ARRAY = this.EntryT;
				if (T_T_ARRAY != null)
				{
					int counter = T_T_ARRAY.Count;
					try
					{
						this.mEntryT.ValidationContext = validation;
						for (int i = 0; i < counter; i++)
						{
							NumberFormatElement T_T_DICT = T_T_ARRAY[i];
							if (T_T_DICT != null)
								T_T_DICT.Validate(validation);
						}
					}
					finally
					{
						this.mEntryT.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420750033));
				ArrayElement<NumberFormatElement> T_S_ARRAY = this.EntryS;
				if (T_S_ARRAY != null)
				{
					int counter = T_S_ARRAY.Count;
					try
					{
						this.mEntryS.ValidationContext = validation;
						for (int i = 0; i < counter; i++)
						{
							NumberFormatElement T_S_DICT = T_S_ARRAY[i];
							if (T_S_DICT != null)
								T_S_DICT.Validate(validation);
						}
					}
					finally
					{
						this.mEntryS.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420747089));
				IList<double> T_O_ARRAY = this.EntryO;
				if (T_O_ARRAY != null)
				{
					int counter = T_O_ARRAY.Count;
					// The wrong count is reported, but every item present is still read.
					if (counter != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, counter);
					}
					try
					{
						this.mEntryO.ValidationContext = validation;
						for (int i = 0; i < counter; i++)
						{
							// Reading each value runs the array's own conversion while it holds
							// the validation context; the value itself is not checked.
							double T_O_REAL = T_O_ARRAY[i];
						}
					}
					finally
					{
						this.mEntryO.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420783086));
				// CYX is only read; no range is enforced.
				double? T_CYX_REAL = this.EntryCYX;
			}
			catch (Exception ex)
			{
				// Any exception during validation is logged as a problem instead of propagating to
				// the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		///	Gets or sets the required scale ratio text.
		///	</summary>
		public string EntryR
		{
			get { return this.GetString(am.bkh(-420750981)); }
			set { this.SetString(am.bkh(-420750981), value); }
		}
		/// <summary>
		///	Gets or sets the array of number format dictionaries for the measurements
		///	along the x axis.
		///	</summary>
		public ArrayElement<NumberFormatElement> EntryX
		{
			get
			{
				// The array is looked up on first access only; later changes to the underlying
				// dictionary are seen only after ClearCache.
				if (mEntryX == null)
					mEntryX = this.GetArrayElement<NumberFormatElement>(am.bkh(-420743901), false, false, false, null);
				return mEntryX;
			}
			// The setter stores whatever SetArrayElement returns, keeping the cache in step with
			// the dictionary.
			set { mEntryX = this.SetArrayElement<NumberFormatElement>(am.bkh(-420743901), false, false, false, null, value); }
		}
		/// <summary>
		///	Gets or sets the array of number format dictionaries for the measurements
		///	along the y axis.
		///	</summary>
		public ArrayElement<NumberFormatElement> EntryY
		{
			get
			{
				if (mEntryY == null)
					mEntryY = this.GetArrayElement<NumberFormatElement>(am.bkh(-420783078), false, false, false, null);
				return mEntryY;
			}
			set { mEntryY = this.SetArrayElement<NumberFormatElement>(am.bkh(-420783078), false, false, false, null, value); }
		}
		/// <summary>
		///	Gets or sets the array of number format dictionaries for the measurements
		///	along the line follow by the author.
		///	</summary>
		public ArrayElement<NumberFormatElement> EntryD
		{
			get {
				if (mEntryD == null)
					mEntryD = this.GetArrayElement<NumberFormatElement>(am.bkh(-420743909), false, false, false, null);
				return mEntryD;
			}
			set { mEntryD = this.SetArrayElement<NumberFormatElement>(am.bkh(-420743909), false, false, false, null, value); }
		}
		/// <summary>
		///	Gets or sets the array of number format dictionaries for the area measurements.
		///	</summary>
		public ArrayElement<NumberFormatElement> EntryA
		{
			get {
				if (mEntryA == null)
					mEntryA = this.GetArrayElement<NumberFormatElement>(am.bkh(-420750951), false, false, false, null);
				return mEntryA;
			}
			set { mEntryA = this.SetArrayElement<NumberFormatElement>(am.bkh(-420750951), false, false, false, null, value); }
		}
		/// <summary>
		///	Gets or sets the array of number format dictionaries for the angle measurements.
		///	</summary>
		public ArrayElement<NumberFormatElement> EntryT
		{
			get {
				if (mEntryT == null)
					mEntryT = this.GetArrayElement<NumberFormatElement>(am.bkh(-420746848), false, false, false, null);
				return mEntryT;
			}
			set { mEntryT = this.SetArrayElement<NumberFormatElement>(am.bkh(-420746848), false, false, false, null, value); }
		}
		/// <summary>
		///	Gets or sets the array of number format dictionaries for "distance" of
		///	slope.
		///	</summary>
		public ArrayElement<NumberFormatElement> EntryS
		{
			get {
				if (mEntryS == null)
					mEntryS = this.GetArrayElement<NumberFormatElement>(am.bkh(-420750033), false, false, false, null);
				return mEntryS;
			}
			set { mEntryS = this.SetArrayElement<NumberFormatElement>(am.bkh(-420750033), false, false, false, null, value); }
		}
		/// <summary>
		///	Gets or sets the array of two numbers that shall be used to set
		///	the origin of the local coordinate system for this measure.
		///	</summary>
		public IList<double> EntryO
		{
			get
			{
				if (mEntryO == null)
					mEntryO = this.GetAtomicArrayElement<double>(am.bkh(-420747089), false, AtomicTypes.Numbers);
				return mEntryO;
			}
			// The current cached wrapper is passed in so the setter can replace or reuse it.
			set { mEntryO = this.SetAtomicArrayElement<double>(am.bkh(-420747089), AtomicTypes.Numbers, mEntryO, value); }
		}
		/// <summary>
		///	Gets or sets the described component of the value for Y axis.
		///	</summary>
		public double? EntryCYX
		{
			get { return this.GetReal(am.bkh(-420783086)); }
			set { this.SetReal(am.bkh(-420783086), value); }
		}

		/// <summary>
		///	Clear the internal element cache. Typically this is only used by the PDF editor.
		///	</summary>
		public override void ClearCache()
		{
			// Every cached wrapper must be dropped here, or getters would keep returning stale
			// arrays.
			base.ClearCache();
			mEntryX = null;
			mEntryY = null;
			mEntryD = null;
			mEntryA = null;
			mEntryT = null;
			mEntryS = null;
			mEntryO = null;
		}

	}
}
