using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Parameters used by the CCITTFax...
	/// </summary>
	public partial class CcittParametersElement : ParameterElement
	{
		/// <summary>
		/// Constructs an unassigned element
		/// </summary>
		public CcittParametersElement() {}

		/// <summary>
		/// Constructs a element based on an existing Atom
		/// </summary>
		/// <param name='atom'>The atom</param>
		/// <param name='host'>The Element's host</param>
		public CcittParametersElement(Atom atom, IndirectObject host) : this()
		{
			// A failed Assign becomes an ArgumentException, so callers never receive an unbound
			// parameters element.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Constructs an element based on an existing IndirectObject
		/// </summary>
		/// <param name='obj'>The IndirectObject</param>
		public CcittParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Constructs an element within the relation
		/// </summary>
		/// <param name='relation'>An element that delineates the scope of the new element</param>
		/// <param name='options'>How to create the new element</param>
		public CcittParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only Indirect and Direct override the flag; Default keeps the inherited setting
			// before Create builds the dictionary.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

#pragma warning disable CS1591
		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base-class entries win; only entries the base reports as NotSet are checked against
			// the eight fax parameters here.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.NotSet)
			{
				return retVal;
			}
			if (entry == am.bkh(-420755886)
				|| entry == am.bkh(-420745828)
				|| entry == am.bkh(-420745844)
				|| entry == am.bkh(-420745737)
				|| entry == am.bkh(-420745759)
				|| entry == am.bkh(-420745764)
				|| entry == am.bkh(-420745779)
				|| entry == am.bkh(-420745924))
			{
				// All eight parameter entries are reported as PDF 1.0; any other name falls
				// through as NotSet.
				retVal = PDFVersion.PDF10;
			}
			return retVal;
		}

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
				// Each Start names the entry about to be read, so a failure in its getter is
				// reported under that entry.
				validation.Start(am.bkh(-420755886));
				int? entryK = EntryK;
				validation.Start(am.bkh(-420745828));
				bool? entryEndOfLine = EntryEndOfLine;
				validation.Start(am.bkh(-420745844));
				bool? entryEncodedByteAlign = EntryEncodedByteAlign;
				validation.Start(am.bkh(-420745737));
				int? entryColumns = EntryColumns;
				validation.Start(am.bkh(-420745759));
				int? entryRows = EntryRows;
				validation.Start(am.bkh(-420745764));
				bool? entryEndOfBlock = EntryEndOfBlock;
				validation.Start(am.bkh(-420745779));
				bool? entryBlackIs1 = EntryBlackIs1;
				validation.Start(am.bkh(-420745924));
				int? entryDamagedRowsBeforeError = EntryDamagedRowsBeforeError;
				// A null value compares as false here, so an absent entry is not reported; only an
				// explicit negative count is flagged, and zero is accepted.
				if (entryDamagedRowsBeforeError < 0)
				{
					// The value is converted to text only to go into the report; validation
					// carries on with the remaining entries.
					validation.ReportIncorrectEntryValue(System.Convert.ToString(entryDamagedRowsBeforeError));
				}
			}
			catch (Exception exception1)
			{
				validation.ReportException(this, exception1);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
#pragma warning restore CS1591

		/// <summary>
		///  (Optional) A code identifying the CCITT encoding scheme used to encode the image data.A greater than zero implies Group 4.A equal to zero implies Group 3, 2-Dimensional.A less than zero implies Group 3, 1-Dimensional (default).
		/// </summary>
		public int? EntryK
		{
			get
			{
				return GetNum(am.bkh(-420755886));
			}
			set
			{
				SetNum(am.bkh(-420755886), value);
			}
		}

		/// <summary>
		///  (Optional) true if the end-of-line bit pattern is present in data; othersise false (default).
		/// </summary>
		public bool? EntryEndOfLine
		{
			get
			{
				return GetBool(am.bkh(-420745828));
			}
			set
			{
				SetBool(am.bkh(-420745828), value);
			}
		}

		/// <summary>
		///  (Optional) true if 1-bits are to be padded to end byte boundaries; otherwise false (default).
		/// </summary>
		public bool? EntryEncodedByteAlign
		{
			get
			{
				return GetBool(am.bkh(-420745844));
			}
			set
			{
				SetBool(am.bkh(-420745844), value);
			}
		}

		/// <summary>
		///  (Optional) Width of the image in pixels. If absent, the PDF consumer should use the width of the image specified in the image dictionary (default 1728).
		/// </summary>
		public int? EntryColumns
		{
			get
			{
				return GetNum(am.bkh(-420745737));
			}
			set
			{
				SetNum(am.bkh(-420745737), value);
			}
		}

		/// <summary>
		///  (Optional) Height of the image in scan lines. If absent, the PDF consumer should use the height of the image specified in the image dictionary.
		/// </summary>
		public int? EntryRows
		{
			get
			{
				return GetNum(am.bkh(-420745759));
			}
			set
			{
				SetNum(am.bkh(-420745759), value);
			}
		}

		/// <summary>
		///  (Optional) true if the EOFB or RTC bit pattern is present in the data; otherwise false (default).
		/// </summary>
		public bool? EntryEndOfBlock
		{
			get
			{
				return GetBool(am.bkh(-420745764));
			}
			set
			{
				SetBool(am.bkh(-420745764), value);
			}
		}

#pragma warning disable CS1591
		/// <summary>
		/// Returns null when the entry is absent, so callers must tell "not set" apart from an
		/// explicit false.
		/// </summary>
		public bool? EntryBlackIs1
		{
			get
			{
				return GetBool(am.bkh(-420745779));
			}
			set
			{
				SetBool(am.bkh(-420745779), value);
			}
		}
#pragma warning restore CS1591

		/// <summary>
		///  (Optional) The expected number of damaged rows at the beginning of a decoding error in the decoded image.
		/// </summary>
		public int? EntryDamagedRowsBeforeError
		{
			get
			{
				return GetNum(am.bkh(-420745924));
			}
			set
			{
				SetNum(am.bkh(-420745924), value);
			}
		}

		/// <summary>
		/// Discards any cached data, releasing memory...
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
