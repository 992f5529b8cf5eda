using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Container for entries from the set of sub-dictionaries that define actions. </summary>
	public class ResetFormActionElement : ActionElement
	{
		#region protected fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;

		#endregion

		#region constructors

		/// <summary>Default constructor.</summary>
		public ResetFormActionElement()
			:
			base()
		{
		}

		/// <summary>Creates a wrapper around an existing element.</summary>
		/// <remarks>Used when the underlying element is already available and no costly shared resolving is required.</remarks>
		/// <param name="atom">Root atom for this element</param>
		/// <param name="host">PDF object that contains this element</param>
		public ResetFormActionElement(Atom atom, IndirectObject host)
			:
			this()
		{
			// Assign fails rather than throws, so the constructor turns a rejected atom or host
			// into an ArgumentException; a constructed instance is always bound.
			if(!Assign(atom, host))
				throw new ArgumentException(ABCpdfText.InvalidParameters);
		}

		/// <summary>Copy constructor. This element holds the same atom as the specified element.</summary>
		/// <remarks>Used when instantiating related elements and the underlying atom must be shared.</remarks>
		/// <param name="obj">Element whose atom is to be borrowed by this one</param>
		public ResetFormActionElement(IndirectObject obj)
			:
			this()
		{
			if(!Assign(obj))
				throw new ArgumentException(ABCpdfText.InvalidObject);
		}

		/// <summary>Instantiates new element in "parent" container with optionally specified indirectness.</summary>
		/// <remarks>Used when instantiating related elements but new atoms should be created in the same container.
		///	The new element is initially null and without a valid atom so it will not be saveable until converted.
		/// By default new elements assume the same indirectness as is specified in the relation element.</remarks>
		/// <param name="relation">Element that pre-determines the parent container for this element</param>
		/// <param name="options">Options for atom creation based on inheritance or explicit direct or indirect</param>
		public ResetFormActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			:
			this()
		{
			// Only an explicit Indirect or Direct option overrides indirectness; Default leaves
			// the value this element already has when Create runs.
			if(options == CreationOptions.Indirect)
				Indirect = true;

			if(options == CreationOptions.Direct)
				Indirect = false;

			// The new atom is created in the relation's host, so the relation decides which
			// container owns it.
			Create(relation.Host);
		}

		#endregion

		#region public methods

		/// <summary>Creates a clone of this object. The clone will have the same direct or indirect status, but will be saved separately.</summary>
		/// <returns>The clone new element.</returns>
		public override object Clone()
		{
			// The clone keeps this element's indirectness, so an indirect source yields a new
			// indirect object rather than a shared reference.
			return Element.Clone<ResetFormActionElement>(this, Indirect);
		}

		/// <summary>Gets the element's required entries.</summary>
		/// <param name="entries">List of entries.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// S is the only entry this class adds to the required list; the base adds its own
			// first, so duplicates come from the base only.
			entries.AddRange(new string[] { "S" });
		}

		/// <summary>Gets the PDF specification version that deprecated a particular entry.</summary>
		/// <remarks>Used when validating PDF to determine if an entry is obsolete.</remarks>
		/// <param name="entry">Name of entry</param>
		/// <returns>Returns a PDFVersion that deprecated the corresponding entry. PDFVersion.Unknown if not deprecated.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero result from the base means the entry belongs to the base dictionary and
			// takes precedence over the entries listed here.
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != 0)
				return result;

			if(entry == PDFName.S)
				result = PDFVersion.PDF10;
			else if(entry == PDFName.FIELDS)
				result = PDFVersion.PDF10;
			else if(entry == PDFName.FLAGS)
				result = PDFVersion.PDF10;

			// Entries not named here return zero, which callers read as an unknown entry.
			return result;
		}

		/// <summary>Validates this element.</summary>
		/// <remarks>
		/// This method allows developers to check whether a loaded PDF conforms to the PDF file specification. It can be used as ABCpdf's Save method
		///  is called automatically by this method.
		/// </remarks>
		/// <param name="validation">Validation context should contain logger and document being validated</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false means this element is not to be validated now, and the
				// finally block still calls Finish.
				if(false == validation.Start(this))
					return;

				//base
				{
					base.Validate(validation);
				}

				// ValidationContext is set after base validation so that the base runs without
				// this element's context; it is cleared in finally.
				ValidationContext = validation;

				//entries
				{
					//S - required
					validation.Start(PDFName.S);
					string value = EntryS;
					if(value == null)
						validation.ReportMissingRequiredEntry();
					// A missing S is reported as missing, never also as an incorrect value; only a
					// present value other than ResetForm is flagged.
					if(value != null && value != PDFName.RESETFORM)
						validation.ReportIncorrectEntryValue(value);
				}
				//mEntryFields - optional
				validation.Start(PDFName.FIELDS);
				{
					ArrayElement<FieldElement> value = EntryFields;
					if(value != null)
					{
						int count = value.Count;
						try
						{
							// The array borrows this element's context only while its items are
							// checked, and finally clears it even if an item throws.
							this.mEntryFields.ValidationContext = this.ValidationContext;
							for(int i = 0; i < count; i++)
							{
								FieldElement element = value[i];
								if(element != null)
									element.Validate(validation);
							}
						}
						finally
						{
							this.mEntryFields.ValidationContext = null;
						}
					}
				}
				//EntryFlags - optional
				validation.Start(PDFName.FLAGS);
				{
					// Flags is read so that a malformed value surfaces through the catch below; no
					// range is checked.
					int? value = EntryFlags;
				}
			}
			catch(Exception x)
			{
				// Any exception during validation is reported against this element instead of
				// propagating to the caller.
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region public properties

		/// <summary>Gets or sets the fields whose values are to be be reset or exported. If this entry is absent, all fields are reset or exported, as controlled by the <see cref="EntryFlags">Include/Exclude</see> flag. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				// The array wrapper is cached after the first read; ClearCache must drop it
				// whenever the underlying dictionary changes.
				if(mEntryFields == null)
					mEntryFields = GetArrayElement<FieldElement>(PDFName.FIELDS, true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryFields;
			}
			set
			{
				// The setter stores whatever SetArrayElement returns, so the cache matches the
				// written entry rather than the caller's object.
				mEntryFields = SetArrayElement<FieldElement>(PDFName.FIELDS, true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}

		/// <summary>Gets or sets the Include/Exclude flag. If set to 0 (default), the subset of fields is inclusive copy; if set to 1 (bit 1), the subset is exclusive. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public int? EntryFlags
		{
			get
			{
				return GetNum(PDFName.FLAGS);
			}
			set
			{
				SetNum(PDFName.FLAGS, value);
			}
		}

		#endregion

		public override void ClearCache()
		{
			base.ClearCache();

			// Dropping the cache forces the next EntryFields read to rebuild from the atom.
			mEntryFields = null;
		}

	}
}
