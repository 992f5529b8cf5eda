/*
 * Reads and writes a dictionary of attestation counters: mostly integer counts keyed by action,
 * font, stream and graphics-state categories, plus one boolean and one string entry. Every
 * property goes straight to GetNum, GetBool or GetString on each access, so there are no cached
 * fields and ClearCache adds nothing to the base. Assign accepts only dictionary atoms, which
 * makes the atom and indirect-object constructors throw for other atom kinds. GetEntryVersion
 * narrows each key by length and one character before the full string comparison, and Validate
 * reads every entry in turn under its own Start so that a failing read is reported against the
 * right entry.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using WebAlvetor.ABCpdf14;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    /// <summary>
    /// Because the class keeps no per-entry state, instances stay consistent with the underlying
    /// dictionary without any cache invalidation.
    /// </summary>
    public class LegalAttestationElement : Element
    {
        public LegalAttestationElement()
        {
        }

        /// <summary>
        /// Assign is overridden below to require a dictionary, so a non-dictionary atom makes this
        /// constructor throw ArgumentException.
        /// </summary>
        public LegalAttestationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Throws ArgumentException when Assign(obj) returns false, so a constructed instance is
        /// always attached.
        /// </summary>
        public LegalAttestationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Indirect and Direct force the flag and Default leaves it as it was; the new dictionary
        /// is created in relation's host, so relation must not be null.
        /// </summary>
        public LegalAttestationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                base.Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                base.Indirect = false;
            }
            base.Create(relation.Host);
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the atom type is checked only after the base
        /// assignment succeeds; for example, an array atom assigns in the base but still yields
        /// false here.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return (base.Assign(atom, host) && (base.Atom is DictAtom));
        }

        /// <summary>
        /// Passes the current Indirect flag so the clone keeps the same direct or indirect form as
        /// this element.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<LegalAttestationElement>(this, base.Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version from the base takes precedence; only when the base returns PDF00 does the
            // key lookup below run.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDF00)
            {
                return version;
            }
            // A null key skips the lookup and returns the base's PDF00.
            if (entry != null)
            {
                int length = entry.Length;
                // Switching on length first and then on one character means each key costs at most
                // one full string comparison; for example, a 17-character key starting with 'J' is
                // compared only with the key used by EntryJavaScriptActions.
                switch (length)
                {
                    case 17:
                        // A 17-character key starting with a letter other than 'G' or 'J' breaks
                        // out and ends with the base's PDF00.
                        switch (entry[0])
                        {
                            case 'G':
                                if (entry == am.bkh(-420794829))
                                {
                                    return PDFVersion.PDF10;
                                }
                                break;

                            case 'J':
                                if (entry == am.bkh(-420794677))
                                {
                                    return PDFVersion.PDF10;
                                }
                                break;
                        }
                        break;

                    case 13:
                        switch (entry[0])
                        {
                            case 'L':
                                if (entry == am.bkh(-420794853))
                                {
                                    return PDFVersion.PDF10;
                                }
                                break;

                            case 'T':
                                if (entry == am.bkh(-420794865))
                                {
                                    return PDFVersion.PDF10;
                                }
                                break;
                        }
                        break;

                    case 12:
                        switch (entry[0])
                        {
                            case 'D':
                                if (entry == am.bkh(-420794438))
                                {
                                    return PDFVersion.PDF10;
                                }
                                break;

                            // Within the 12-character group, the keys used by EntryMovieActions
                            // and EntrySoundActions return PDF10 flagged as deprecated in PDF 2.0,
                            // while the key used by EntryDevDepGS_UCR returns plain PDF10.
                            case 'M':
                                if (entry == am.bkh(-420794784))
                                {
                                    return (PDFVersion.PDF10 | PDFVersion.PDF20Deprecated);
                                }
                                break;

                            case 'S':
                                if (entry == am.bkh(-420794793))
                                {
                                    return (PDFVersion.PDF10 | PDFVersion.PDF20Deprecated);
                                }
                                break;
                        }
                        break;

                    case 15:
                        switch (entry[0])
                        {
                            case 'A':
                                if (entry == am.bkh(-420794475))
                                {
                                    return PDFVersion.PDF10;
                                }
                                break;

                            case 'E':
                                if (entry == am.bkh(-420794369))
                                {
                                    return PDFVersion.PDF10;
                                }
                                break;

                            case 'O':
                                if (entry == am.bkh(-420794399))
                                {
                                    return PDFVersion.PDF10;
                                }
                                break;
                        }
                        break;

                    case 16:
                        switch (entry[0])
                        {
                            // The key used by EntryExternalOPIdicts is the third key carrying the
                            // PDF 2.0 deprecation flag; every other matched key returns plain
                            // PDF10.
                            case 'E':
                                if (entry == am.bkh(-420794575))
                                {
                                    return (PDFVersion.PDF10 | PDFVersion.PDF20Deprecated);
                                }
                                break;

                            case 'N':
                                if (entry == am.bkh(-420794600))
                                {
                                    return PDFVersion.PDF10;
                                }
                                break;
                        }
                        break;

                    // The 11-character keys are told apart by the character at index 9, which is
                    // always in range for this length; a key starting with 'D' is compared only if
                    // its tenth character selects a case.
                    case 11:
                        switch (entry[9])
                        {
                            case 'B':
                                if (entry == am.bkh(-420794539))
                                {
                                    return PDFVersion.PDF10;
                                }
                                // Returning version directly gives the same PDF00 result as
                                // breaking out; an unmatched 11-character key never reaches
                                // another group.
                                return version;

                            case 'F':
                                if (entry == am.bkh(-420798277))
                                {
                                    return PDFVersion.PDF10;
                                }
                                return version;

                            case 'H':
                                if (entry == am.bkh(-420794511))
                                {
                                    return PDFVersion.PDF10;
                                }
                                return version;

                            case 'O':
                                if (entry == am.bkh(-420794621))
                                {
                                    return PDFVersion.PDF10;
                                }
                                return version;

                            case 'T':
                                if (entry == am.bkh(-420794521))
                                {
                                    return PDFVersion.PDF10;
                                }
                                return version;

                            case 'n':
                                if (entry == am.bkh(-420798295))
                                {
                                    return PDFVersion.PDF10;
                                }
                                return version;

                            case 'o':
                                if (entry == am.bkh(-420798305))
                                {
                                    return PDFVersion.PDF10;
                                }
                                break;
                        }
                        return version;

                    // The 10-, 21- and 19-character groups each hold one key and need no character
                    // switch, so the length alone selects the comparison.
                    case 10:
                        if (entry == am.bkh(-420794765))
                        {
                            return PDFVersion.PDF10;
                        }
                        break;

                    case 21:
                        if (entry == am.bkh(-420794455))
                        {
                            return PDFVersion.PDF10;
                        }
                        break;

                    case 19:
                        if (entry == am.bkh(-420794421))
                        {
                            return PDFVersion.PDF10;
                        }
                        break;
                }
            }
            // Keys of any other length, and keys that passed a length and character check but
            // failed the full comparison, end here with the base's PDF00.
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return still runs the finally block, so Finish is called and the
                // context cleared even when this element is skipped.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // Setting the context after base.Validate keeps the base's checks separate from
                // the per-entry checks below.
                base.ValidationContext = validation;
                // Each Start names the entry that the following read belongs to, and each read
                // uses the same key expression as its Start; if a read throws, the remaining reads
                // are skipped and the exception is reported through ReportException.
                validation.Start(am.bkh(-420794677));
                int? entryJavaScriptActions = this.EntryJavaScriptActions;
                validation.Start(am.bkh(-420794853));
                int? entryLaunchActions = this.EntryLaunchActions;
                validation.Start(am.bkh(-420794765));
                int? entryURIActions = this.EntryURIActions;
                validation.Start(am.bkh(-420794784));
                int? entryMovieActions = this.EntryMovieActions;
                validation.Start(am.bkh(-420794793));
                int? entrySoundActions = this.EntrySoundActions;
                validation.Start(am.bkh(-420794455));
                int? entryHideAnnotationActions = this.EntryHideAnnotationActions;
                validation.Start(am.bkh(-420794829));
                int? entryGoToRemoteActions = this.EntryGoToRemoteActions;
                validation.Start(am.bkh(-420794475));
                int? entryAlternateImages = this.EntryAlternateImages;
                validation.Start(am.bkh(-420794369));
                int? entryExternalStreams = this.EntryExternalStreams;
                validation.Start(am.bkh(-420794865));
                int? entryTrueTypeFonts = this.EntryTrueTypeFonts;
                validation.Start(am.bkh(-420794421));
                int? entryExternalRefXobjects = this.EntryExternalRefXobjects;
                validation.Start(am.bkh(-420794575));
                int? entryExternalOPIdicts = this.EntryExternalOPIdicts;
                validation.Start(am.bkh(-420794600));
                int? entryNonEmbeddedFonts = this.EntryNonEmbeddedFonts;
                validation.Start(am.bkh(-420794621));
                // The six graphics-state counters are read in the order OP, HT, TR, UCR, BG, FL,
                // which differs from the order of their version lookups; only this sequence
                // affects which entry an exception is reported under.
                int? entryDevDepGSOP = this.EntryDevDepGS_OP;
                validation.Start(am.bkh(-420794511));
                int? entryDevDepGSHT = this.EntryDevDepGS_HT;
                validation.Start(am.bkh(-420794521));
                int? entryDevDepGSTR = this.EntryDevDepGS_TR;
                validation.Start(am.bkh(-420794438));
                int? entryDevDepGSUCR = this.EntryDevDepGS_UCR;
                validation.Start(am.bkh(-420794539));
                int? entryDevDepGSBG = this.EntryDevDepGS_BG;
                validation.Start(am.bkh(-420798277));
                int? entryDevDepGSFL = this.EntryDevDepGS_FL;
                validation.Start(am.bkh(-420798295));
                int? entryAnnotations = this.EntryAnnotations;
                validation.Start(am.bkh(-420794399));
                // EntryOptionalContent and EntryAttestation are the only non-integer reads; they
                // go through GetBool and GetString instead of GetNum.
                bool? entryOptionalContent = this.EntryOptionalContent;
                validation.Start(am.bkh(-420798305));
                string entryAttestation = this.EntryAttestation;
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                // Clearing the context in finally detaches it on the success, early-return and
                // exception paths alike.
                base.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Each counter property is a direct GetNum/SetNum pair on one key, with nothing cached, so
        /// a get after a set reflects the stored value immediately; null means the entry is absent
        /// or not readable as a number.
        /// </summary>
        public int? EntryJavaScriptActions
        {
            get
            {
                return base.GetNum(am.bkh(-420794677));
            }
            set
            {
                base.SetNum(am.bkh(-420794677), value);
            }
        }

        public int? EntryLaunchActions
        {
            get
            {
                return base.GetNum(am.bkh(-420794853));
            }
            set
            {
                base.SetNum(am.bkh(-420794853), value);
            }
        }

        public int? EntryURIActions
        {
            get
            {
                return base.GetNum(am.bkh(-420794765));
            }
            set
            {
                base.SetNum(am.bkh(-420794765), value);
            }
        }

        /// <summary>
        /// EntryMovieActions, EntrySoundActions and EntryExternalOPIdicts are the counters that
        /// GetEntryVersion flags as deprecated in PDF 2.0.
        /// </summary>
        public int? EntryMovieActions
        {
            get
            {
                return base.GetNum(am.bkh(-420794784));
            }
            set
            {
                base.SetNum(am.bkh(-420794784), value);
            }
        }

        public int? EntrySoundActions
        {
            get
            {
                return base.GetNum(am.bkh(-420794793));
            }
            set
            {
                base.SetNum(am.bkh(-420794793), value);
            }
        }

        public int? EntryHideAnnotationActions
        {
            get
            {
                return base.GetNum(am.bkh(-420794455));
            }
            set
            {
                base.SetNum(am.bkh(-420794455), value);
            }
        }

        public int? EntryGoToRemoteActions
        {
            get
            {
                return base.GetNum(am.bkh(-420794829));
            }
            set
            {
                base.SetNum(am.bkh(-420794829), value);
            }
        }

        public int? EntryAlternateImages
        {
            get
            {
                return base.GetNum(am.bkh(-420794475));
            }
            set
            {
                base.SetNum(am.bkh(-420794475), value);
            }
        }

        public int? EntryExternalStreams
        {
            get
            {
                return base.GetNum(am.bkh(-420794369));
            }
            set
            {
                base.SetNum(am.bkh(-420794369), value);
            }
        }

        public int? EntryTrueTypeFonts
        {
            get
            {
                return base.GetNum(am.bkh(-420794865));
            }
            set
            {
                base.SetNum(am.bkh(-420794865), value);
            }
        }

        public int? EntryExternalRefXobjects
        {
            get
            {
                return base.GetNum(am.bkh(-420794421));
            }
            set
            {
                base.SetNum(am.bkh(-420794421), value);
            }
        }

        public int? EntryExternalOPIdicts
        {
            get
            {
                return base.GetNum(am.bkh(-420794575));
            }
            set
            {
                base.SetNum(am.bkh(-420794575), value);
            }
        }

        public int? EntryNonEmbeddedFonts
        {
            get
            {
                return base.GetNum(am.bkh(-420794600));
            }
            set
            {
                base.SetNum(am.bkh(-420794600), value);
            }
        }

        /// <summary>
        /// The DevDepGS properties share one pattern, each bound to its own key; the same key
        /// expressions appear in the length-15, 12 and 11 groups of GetEntryVersion.
        /// </summary>
        public int? EntryDevDepGS_OP
        {
            get
            {
                return base.GetNum(am.bkh(-420794621));
            }
            set
            {
                base.SetNum(am.bkh(-420794621), value);
            }
        }

        public int? EntryDevDepGS_HT
        {
            get
            {
                return base.GetNum(am.bkh(-420794511));
            }
            set
            {
                base.SetNum(am.bkh(-420794511), value);
            }
        }

        public int? EntryDevDepGS_TR
        {
            get
            {
                return base.GetNum(am.bkh(-420794521));
            }
            set
            {
                base.SetNum(am.bkh(-420794521), value);
            }
        }

        public int? EntryDevDepGS_UCR
        {
            get
            {
                return base.GetNum(am.bkh(-420794438));
            }
            set
            {
                base.SetNum(am.bkh(-420794438), value);
            }
        }

        public int? EntryDevDepGS_BG
        {
            get
            {
                return base.GetNum(am.bkh(-420794539));
            }
            set
            {
                base.SetNum(am.bkh(-420794539), value);
            }
        }

        public int? EntryDevDepGS_FL
        {
            get
            {
                return base.GetNum(am.bkh(-420798277));
            }
            set
            {
                base.SetNum(am.bkh(-420798277), value);
            }
        }

        /// <summary>
        /// Uses the same key as the 11-character case for 'n' in GetEntryVersion, so that lookup
        /// returns PDF10 for it.
        /// </summary>
        public int? EntryAnnotations
        {
            get
            {
                return base.GetNum(am.bkh(-420798295));
            }
            set
            {
                base.SetNum(am.bkh(-420798295), value);
            }
        }

        /// <summary>
        /// The only boolean entry; it goes through GetBool and SetBool, and null means the entry is
        /// absent or not a boolean.
        /// </summary>
        public bool? EntryOptionalContent
        {
            get
            {
                return base.GetBool(am.bkh(-420794399));
            }
            set
            {
                base.SetBool(am.bkh(-420794399), value);
            }
        }

        /// <summary>
        /// The only string entry; its key is matched in the 11-character group of GetEntryVersion
        /// under the character 'o'.
        /// </summary>
        public string EntryAttestation
        {
            get
            {
                return base.GetString(am.bkh(-420798305));
            }
            set
            {
                base.SetString(am.bkh(-420798305), value);
            }
        }

        /// <summary>
        /// Nothing is cached at this level, so only the base's caches are cleared; adding a cached
        /// field later would require resetting it here.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
