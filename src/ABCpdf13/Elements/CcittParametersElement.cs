using System;
using System.Security;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Element class for CCITT encoding and decoding parameters(Table 11).
    /// </summary>
    public class CcittParametersElement : ParameterElement
    {
        #region Constructors
        /// <summary>
        /// Creates the element.
        /// </summary>
        public CcittParametersElement()
        {
        }
        #endregion

        #region Creation
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="obj">An indirect object to supply the generation number and document host.</param>
        /// <exception cref="System.ArgumentException">Construction failed.</exception><para>S.3.3.3.1</para>
        public CcittParametersElement(IndirectObject obj) 
            : this()
        {
            // A failed assignment becomes an exception, so callers never get a parameters element
            // without a backing object.
            if(!Assign(obj)) throw new ArgumentException(Localize.Mr("--AQN0RYk9RyIkOC50ghhugiLy"));
        }
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="atom">An atom to contain the dictionary.</param>
        /// <param name="host">An object to supply the generation number.</param>
        /// <exception cref="System.ArgumentException">Construction failed.</exception><para>S.3.3.3.1</para>
        public CcittParametersElement(Atom atom, IndirectObject host) 
            : this()
        {
            if(!Assign(atom, host)) throw new ArgumentException(Localize.Mr("--AQN0RYk3xDScCqN8wSl5ZIAM"));
        }
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="relation">An element to obtain context from.</param>
        /// <param name="options">Creation options.</param>
        /// <exception cref="System.ArgumentException">Construction failed.</exception><para>S.3.3.3.1</para>
        public CcittParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // The Default option keeps the setting made by the parameterless constructor.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Clones the element.
        /// </summary>
        public override object Clone()
        {
            return Clone<CcittParametersElement>(this, Indirect);
        }
        #endregion
        #region Entry lookup
        /// <summary>
        /// Returns the PDF version for the element entry.
        /// </summary>
        /// <param name="entry">A dictionary key.</param>
        public override Atoms.PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion retval = base.GetEntryVersion(entry);
            // Versions known to the base class win; this switch is reached only on Unknown.
            if (retval != PDFVersion.Unknown) return retval;
            switch (entry)
            {
                case "K":
                    retval = PDFVersion.PDF10;
                    break;
                case "EndOfLine":
                    retval = PDFVersion.PDF10;
                    break;
                case "EncodedByteAlign":
                    retval = PDFVersion.PDF10;
                    break;
                case "Columns":
                    retval = PDFVersion.PDF10;
                    break;
                case "Rows":
                    retval = PDFVersion.PDF10;
                    break;
                case "EndOfBlock":
                    retval = PDFVersion.PDF10;
                    break;
                case "BlackIs1":
                    retval = PDFVersion.PDF10;
                    break;
                case "DamagedRowsBeforeError":
                    retval = PDFVersion.PDF10;
                    break;
            }
            // Every entry listed here maps to PDF 1.0; any other key stays Unknown.
            return retval;
        }
        #endregion
        #region Entries
        /// <summary>
        /// Gets or sets the number of an integer value(K) entry.
        /// </summary>
        /// <para>S.3.3.3.2 Table 12</para>
        public int? EntryK
        {
            get
            {
                // Null means the entry is absent; the getter does not fill in a default.
                return GetNum("K");
            }
            set
            {
                SetNum("K", value);
            }
        }
        /// <summary>
        /// Gets or sets the bool of a boolean value(EndOfLine) entry.
        /// </summary>
        /// <remarks>The default value is <c>false</c>.</remarks>
        /// <para>S.3.3.3.2 Table 12</para>
        public bool? EntryEndOfLine
        {
            get
            {
                return GetBool("EndOfLine");
            }
            set
            {
                SetBool("EndOfLine", value);
            }
        }
        /// <summary>
        /// Gets or sets the bool of a boolean value(EncodedByteAlign) entry.
        /// </summary>
        /// <remarks>The default value is <c>false</c>.</remarks>
        /// <para>S.3.3.3.2 Table 12</para>
        public bool? EntryEncodedByteAlign
        {
            get
            {
                return GetBool("EncodedByteAlign");
            }
            set
            {
                SetBool("EncodedByteAlign", value);
            }
        }
        /// <summary>
        /// Gets or sets the number of an integer value(Columns) entry.
        /// </summary>
        /// <remarks>The default value is <c>1728</c>.</remarks>
        /// <para>S.3.3.3.2 Table 12</para>
        public int? EntryColumns
        {
            get
            {
                // Absence is reported as null, not as the documented default of 1728, so callers
                // must apply the default themselves.
                return GetNum("Columns");
            }
            set
            {
                SetNum("Columns", value);
            }
        }
        /// <summary>
        /// Gets or sets the number of an integer value(Rows) entry.
        /// </summary>
        /// <remarks>The default value is <c>0</c>.</remarks>
        /// <para>S.3.3.3.2 Table 12</para>
        public int? EntryRows
        {
            get
            {
                return GetNum("Rows");
            }
            set
            {
                SetNum("Rows", value);
            }
        }
        /// <summary>
        /// Gets or sets the bool of a boolean value(EndOfBlock) entry.
        /// </summary>
        /// <remarks>The default value is <c>true</c>.</remarks>
        /// <para>S.3.3.3.2 Table 12</para>
        public bool? EntryEndOfBlock
        {
            get
            {
                return GetBool("EndOfBlock");
            }
            set
            {
                SetBool("EndOfBlock", value);
            }
        }
        /// <summary>
        /// Gets or sets the bool of a boolean value(BlackIs1) entry.
        /// </summary>
        /// <remarks>The default value is <c>false</c>.</remarks>
        /// <para>S.3.3.3.2 Table 12</para>
        public bool? EntryBlackIs1
        {
            get
            {
                return GetBool("BlackIs1");
            }
            set
            {
                SetBool("BlackIs1", value);
            }
        }
        /// <summary>
        /// Gets or sets the number of an integer value(DamagedRowsBeforeError) entry.
        /// </summary>
        /// <remarks>The default value is <c>0</c>.</remarks>
        /// <para>S.3.3.3.2 Table 12</para>
        public int? EntryDamagedRowsBeforeError
        {
            get
            {
                return GetNum("DamagedRowsBeforeError");
            }
            set
            {
                SetNum("DamagedRowsBeforeError", value);
            }
        }
        #endregion
        #region Validation
        #region VerifyGeneral
        /// <summary>
        /// Validates the element.
        /// </summary>
        /// <param name="validation">Validation results.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                // ValidationContext is set after base validation and reset in finally, so it
                // applies only to this element's own entries.
                ValidationContext = validation;

                validation.Start("K");
                int? __EntryK = EntryK;//Entryopt

                validation.Start("EndOfLine");
                bool? __EntryEndOfLine = EntryEndOfLine;//Entryopt

                validation.Start("EncodedByteAlign");
                bool? __EntryEncodedByteAlign = EntryEncodedByteAlign;//Entryopt

                validation.Start("Columns");
                int? __EntryColumns = EntryColumns;//Entryopt
                // A lifted comparison with null is false, so an absent entry is never reported;
                // only a present negative value is.
                if (__EntryColumns < 0)
                {
                    validation.ReportIncorrectEntryValue(__EntryColumns.ToString());
                }

                validation.Start("Rows");
                int? __EntryRows = EntryRows;//Entryopt
                // Zero passes this check; only values below zero are reported.
                if (__EntryRows < 0)
                {
                    validation.ReportIncorrectEntryValue(__EntryRows.ToString());
                }

                validation.Start("EndOfBlock");
                bool? __EntryEndOfBlock = EntryEndOfBlock;//Entryopt

                validation.Start("BlackIs1");
                bool? __EntryBlackIs1 = EntryBlackIs1;//Entryopt

                validation.Start("DamagedRowsBeforeError");
                int? __EntryDamagedRowsBeforeError = EntryDamagedRowsBeforeError;//Entryopt
                // The same null-safe rule applies: a missing entry passes and only a negative
                // count is reported.
                if (__EntryDamagedRowsBeforeError < 0)
                {
                    validation.ReportIncorrectEntryValue(__EntryDamagedRowsBeforeError.ToString());
                }

            }
            catch (Exception x)
            {
                // Exceptions are recorded against this element instead of escaping, so one bad
                // entry does not stop the whole validation run.
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                // Finish always runs, even after an early return or an exception.
                validation.Finish(this);
            }
        }
        #endregion
        #endregion
        #region Clear Cache
        /// <summary>
        /// Clears cached elements and arrays.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
        #endregion
    }
}
