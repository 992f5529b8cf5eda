/*
 * Typed access, on top of ParameterElement, to four integer entries (EntryPredictor, EntryColors,
 * EntryBitsPerComponent and EntryColumns), each read and written through GetNum and SetNum, so no
 * child wrappers are cached and ClearCache only defers to the base. GetEntryVersion derives the
 * version for colors and bits per component from their current values. Validate checks the
 * predictor against an allowed set, accepts the listed bit depths only together with a predictor
 * above 1, and rejects negative column counts.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf12;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Delegates;
    using WebAlvetor.ABCpdf12.Internal;
    using WebAlvetor.ABCpdf12.Interpretation;
    using WebAlvetor.ABCpdf12.Objects;
    
    public class FlateParametersElement : ParameterElement
    {
        public FlateParametersElement() : base()
        {
        }

        public FlateParametersElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public FlateParametersElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public FlateParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect){Indirect=true;} if (options == CreationOptions.Direct){Indirect=false;};
            Create(relation.Host);
        }

        public override object Clone()
        {
            return Element.Clone<FlateParametersElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            var baseVersion = base.GetEntryVersion(entry);
            if (baseVersion != PDFVersion.Unknown) return baseVersion;
            // A version the base class knows wins. An absent EntryColors reads as 0 through
            // GetValueOrDefault, so values from 0 to 4 give PDF10 and 5 gives PDF13. For
            // EntryBitsPerComponent, an absent entry or 8 gives PDF10, while 16 gives PDF15.
            return
                (entry == am.bkh(-420796246)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420745269)) ? (EntryColors.GetValueOrDefault() <= 4 ? PDFVersion.PDF10 : PDFVersion.PDF13) :
                (entry == am.bkh(-420763143)) ? (EntryBitsPerComponent.GetValueOrDefault() < 16 ? PDFVersion.PDF10 : PDFVersion.PDF15) :
                (entry == am.bkh(-420745737)) ? PDFVersion.PDF10 :
                    PDFVersion.Unknown;
        }
        
        public override void Validate(Validation validation)
        {
            try
            {
                // As in the other Validate methods, the finally block also runs after this early
                // return.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // i holds the predictor first and the bit depth later.
                int i;
                validation.Start(am.bkh(-420796246));
                var entryPredictor=EntryPredictor;
                if (entryPredictor != null)
                {
                    i = entryPredictor.GetValueOrDefault();
                    // Each unsigned cast folds a two-sided range test into one comparison.
                    // (uint)(i-1) > 1 is false only for 1 and 2, and (uint)(i-10) > 5 is false
                    // only for 10 to 15. So 12 passes because (uint)2 is not above 5, while 0 is
                    // reported because (uint)(-1) and (uint)(-10) wrap to huge values.
                    if (((uint)(i - 1) > 1U) && ((uint)(i - 10) > 5U)) validation.ReportIncorrectEntryValue(entryPredictor.ToString());
                }
                validation.Start(am.bkh(-420745269));
                var entryColors=EntryColors;
                validation.Start(am.bkh(-420763143));
                var entryBitsPerComponent=EntryBitsPerComponent;
                if (entryBitsPerComponent != null)
                {
                    i = entryBitsPerComponent.GetValueOrDefault();
                    switch(i)
                    {
                        case 1:
                        case 2:
                        case 4:
                        case 8:
                        case 16:
                            // The listed depths are accepted only with a predictor above 1, and an
                            // absent predictor counts as 0. So 8 with predictor 2 passes, but 8
                            // with no predictor is reported.
                            if (entryPredictor.GetValueOrDefault() > 1) break;
                            validation.ReportIncorrectEntryValue(entryBitsPerComponent.ToString());
                            break;
                        default:
                            // Any other depth, such as 3, is reported whatever the predictor.
                            validation.ReportIncorrectEntryValue(entryBitsPerComponent.ToString());
                            break;
                    }
                }
                validation.Start(am.bkh(-420745737));
                var entryColumns=EntryColumns;
                // An absent EntryColumns is skipped by this nullable comparison, 0 passes, and
                // only negative values are reported.
                if (entryColumns < 0) validation.ReportIncorrectEntryValue(entryColumns.ToString());
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
                return;
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public int? EntryPredictor
        {
            get
            {
                return GetNum(am.bkh(-420796246));
            }
            set
            {
                SetNum(am.bkh(-420796246), value);
            }
        }
        public int? EntryColors
        {
            get
            {
                return GetNum(am.bkh(-420745269));
            }
            set
            {
                SetNum(am.bkh(-420745269), value);
            }
        }
        public int? EntryBitsPerComponent
        {
            get
            {
                return GetNum(am.bkh(-420763143));
            }
            set
            {
                SetNum(am.bkh(-420763143), value);
            }
        }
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

        public override void ClearCache()
        {
            base.ClearCache();
        }
        
    }
}
