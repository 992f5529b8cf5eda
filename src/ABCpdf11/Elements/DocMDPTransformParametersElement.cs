/*
 * Wraps a transform-parameters dictionary with two entries, a number read through EntryP and a
 * name read through EntryV, and reports the PDF version each entry needs. Validate first runs the
 * base class checks. It then tests Type, P and V against fixed allowed values and reports bad
 * values through the validation object rather than throwing.
 */
using System;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class DocMDPTransformParametersElement : TransformParametersElement
    {
        public DocMDPTransformParametersElement() { }

        /// <summary>
        /// Construction succeeds only when Assign accepts the atom and host; otherwise an
        /// ArgumentException is thrown.
        /// </summary>
        public DocMDPTransformParametersElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public DocMDPTransformParametersElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Default options leave Indirect as the parameterless constructor set it; only Indirect or
        /// Direct change it before Create runs with the relation's host.
        /// </summary>
        public DocMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        #region Entries

        #region Get/Set

        public int? EntryP
        {
            get { return GetNum(am.bkh(-420773322)); }
            set { SetNum(am.bkh(-420773322), value); }
        }

        public string EntryV
        {
            get { return GetName(am.bkh(-420746856)); }
            set { SetName(am.bkh(-420746856), value); }
        }
        #endregion


        #endregion

        #region GetEntryVersion(add new to the end)

        /// <summary>
        /// The base class answers first; only when it returns Default are this class's three keys
        /// mapped, each to PDF10, and any other key yields Default.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Default) return version;
            if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
            if (entry == am.bkh(-420773322)) return PDFVersion.PDF10;
            if (entry == am.bkh(-420746856)) return PDFVersion.PDF10;
            return version;
        }
        #endregion

        public override void Validate(WebAlvetor.ABCpdf11.Validation validation)
        {
            try
            {
                // When Start declines, the early return still passes through finally, so Finish is
                // called and ValidationContext is cleared.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                #region Required

                #endregion

                #region Other

                //Type
                validation.Start(am.bkh(-420760090));
                string Type = EntryType;
                if (Type != am.bkh(-420791161) && Type != null) validation.ReportIncorrectEntryValue(Type);

                //P
                validation.Start(am.bkh(-420773322));
                int? P = EntryP;
                // A missing P passes; values outside 1 to 3 are reported, for example 0 by this
                // line and 4 by the next.
                if (P < 1 && P != null) validation.ReportIncorrectEntryValue(P.ToString());
                if (P > 3 && P != null) validation.ReportIncorrectEntryValue(P.ToString());

                //V
                validation.Start(am.bkh(-420746856));
                string V = EntryV;
                if (V != am.bkh(-420791063) && V != am.bkh(-420757951) && V != null) validation.ReportIncorrectEntryValue(V);

                #endregion
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
