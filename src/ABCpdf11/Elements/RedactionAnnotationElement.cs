using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Graphics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Redaction annotation dictionary: marks regions and the overlay to show once redaction is
	/// applied.
	/// </summary>
	public class RedactionAnnotationElement : AnnotationElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryQuadPoints = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryRO = null;
		/// <summary>
		///	Simple constructor.
		///	</summary>
		public RedactionAnnotationElement()
			: base()
		{
			// Annotations default to indirect objects; the relation constructor can still override
			// this.
			Indirect = true;
		}
		/// <summary>
		///	Constructor. Create an element from an atom.
		///	</summary>
		///	<param name="atom">The dictionary atom from which to create the element.</param>
		///	<param name="host">The indirect object containing this element.</param>
		public RedactionAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!this.Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		///	Constructor. Construct from indirect object.
		///	</summary>
		///	<param name="obj">The indirect object containing the element.</param>
		public RedactionAnnotationElement(IndirectObject obj) : this()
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
		public RedactionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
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
		/// Subtype and DA are required on top of the base annotation entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420772616), am.bkh(-420792561)});
		}

		/// <summary>
		///	Get the required PDF version for an entry. Versions are used for informational purposes only.
		///	Until a document is explicitly upgraded, only the lowest version is guaranteed.
		///	</summary>
		///	<param name="entry">A required element entry.</param>
		///	<returns>The required entry version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undefined)
				return version;
			if (entry == am.bkh(-420772616)
				|| entry == am.bkh(-420798427)
				|| entry == am.bkh(-420745689)
				|| entry == am.bkh(-420783096)
				|| entry == am.bkh(-420783103)
				|| entry == am.bkh(-420797900)
				|| entry == am.bkh(-420792561)
				|| entry == am.bkh(-420792463))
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
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420772616));
				string T_SUBTYPE_S = this.EntrySubtype;
				if (T_SUBTYPE_S == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// Subtype is reported once if missing and once if it differs from the expected
				// value, never both.
				if (T_SUBTYPE_S != am.bkh(-420793455) && T_SUBTYPE_S != null)
				{
					validation.ReportIncorrectEntryValue(T_SUBTYPE_S);
				}

				validation.Start(am.bkh(-420798427));
				IList<double> T_QUADPOINTS_ARRAY = this.EntryQuadPoints;
				if (T_QUADPOINTS_ARRAY != null)
				{
					int counter = T_QUADPOINTS_ARRAY.Count;
					try
					{
						this.mEntryQuadPoints.ValidationContext = validation;
						for (int i = 0; i < counter; i++)
						{
							double T_QUADPOINTS_REAL = T_QUADPOINTS_ARRAY[i];
						}
					}
					finally
					{
						this.mEntryQuadPoints.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420745689));
				IList<double> T_IC_ARRAY = this.EntryIC;
				if (T_IC_ARRAY != null)
				{
					int counter = T_IC_ARRAY.Count;
					// IC must hold exactly three components; each is also checked to lie between
					// 0.0 and 1.0 inclusive.
					if (counter != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, counter);
					}
					try
					{
						this.mEntryIC.ValidationContext = validation;
						for (int i = 0; i < counter; i++)
						{
							double T_IC_NUM = T_IC_ARRAY[i];
							// Both bounds are tested separately, but a value can fail at most one
							// of them.
							if (T_IC_NUM < 0.0)
							{
								validation.ReportIncorrectEntryValue(T_IC_NUM.ToString());
							}
							if (T_IC_NUM > 1.0)
							{
								validation.ReportIncorrectEntryValue(T_IC_NUM.ToString());
							}
						}
					}
					finally
					{
						this.mEntryIC.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420783096));
				FormXObjectElement T_RO_STREAM = this.EntryRO;
				if (T_RO_STREAM != null)
				{
					// RO must be an indirect stream; a direct one is reported but still validated.
					if (T_RO_STREAM.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					T_RO_STREAM.Validate(validation);
				}

				validation.Start(am.bkh(-420783103));
				string T_OVERLAYTEXT_S = this.EntryOverlayText;

				validation.Start(am.bkh(-420797900));
				bool? T_REPEAT_BOOL = this.EntryRepeat;

				validation.Start(am.bkh(-420792561));
				string T_DA_S = this.EntryDA;

				validation.Start(am.bkh(-420792463));
				int? T_Q_INT = this.EntryQ;
				// Q is allowed only in the range 0 to 2; an absent Q passes.
				if (T_Q_INT < 0 && T_Q_INT != null)
				{
					validation.ReportIncorrectEntryValue(T_Q_INT.ToString());
				}
				if (T_Q_INT > 2 && T_Q_INT != null)
				{
					validation.ReportIncorrectEntryValue(T_Q_INT.ToString());
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		///	Gets or sets an array of numbers specifying the quadrilaterals that
		///	make up the region to be redacted.
		///	</summary>
		public IList<double> EntryQuadPoints
		{
			get
			{
				if (mEntryQuadPoints == null)
					mEntryQuadPoints = this.GetAtomicArrayElement<double>(am.bkh(-420798427), false, AtomicTypes.Numbers);
				return mEntryQuadPoints;
			}
			// QuadPoints count is not checked here, so any length is accepted.
			set { mEntryQuadPoints = this.SetAtomicArrayElement<double>(am.bkh(-420798427), AtomicTypes.Numbers, mEntryQuadPoints, value); }
		}
		/// <summary>
		///	Gets or sets an array of three numbers in the range 0.0 to 1.0 specifying
		///	the components, in the DeviceRGB color space, of the background color for
		///	the redaction annotation.
		///	</summary>
		public IList<double> EntryIC
		{
			get
			{
				if (mEntryIC == null)
					mEntryIC = this.GetAtomicArrayElement<double>(am.bkh(-420745689), false, AtomicTypes.Numbers);
				return mEntryIC;
			}
			set { mEntryIC = this.SetAtomicArrayElement<double>(am.bkh(-420745689), AtomicTypes.Numbers, mEntryIC, value); }
		}
		/// <summary>
		///	Gets or sets a form XObject that shall be used as the redaction overlay
		///	when the annotation is deleted.
		///	</summary>
		public FormXObjectElement EntryRO
		{
			get
			{
				if (mEntryRO == null)
					mEntryRO = this.GetElement<FormXObjectElement>(am.bkh(-420783096), true, null);
				return mEntryRO;
			}
			set { mEntryRO = this.SetElement<FormXObjectElement>(am.bkh(-420783096), true, null, value);}
		}
		/// <summary>
		///	Gets or sets a text string to be displayed as an overlay of the annotation's
		///	rectangle when the annotation is deleted.
		///	</summary>
		public string EntryOverlayText
		{
			get { return this.GetString(am.bkh(-420783103)); }
			set { this.SetString(am.bkh(-420783103), value); }
		}
		/// <summary>
		///	Gets or sets a boolean specifying whether to repeat the overlay text over
		///	the redaction region when the annotation is deleted.
		///	</summary>
		public bool? EntryRepeat
		{
			get { return this.GetBool(am.bkh(-420797900)); }
			set { this.SetBool(am.bkh(-420797900), value); }
		}
		/// <summary>
		///	Gets or sets variable text for the annotation's appearance stream.
		///	</summary>
		public string EntryDA
		{
			get { return this.GetString(am.bkh(-420792561)); }
			set { this.SetString(am.bkh(-420792561), value); }
		}
		/// <summary>
		///	Gets or sets a code for the justification of the text in the overlay.
		///	</summary>
		public int? EntryQ
		{
			get { return this.GetNum(am.bkh(-420792463)); }
			set { this.SetNum(am.bkh(-420792463), value); }
		}

		/// <summary>
		///	Clear the internal element cache. Typically this is only used by the PDF editor.
		///	</summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryQuadPoints = null;
			mEntryIC = null;
			mEntryRO = null;
		}

	}
}
