/*
 * Models a launch action, an action element with an optional file specification and three
 * platform-specific sub-elements plus a boolean flag. Element-valued entries are read lazily
 * through GetElement and cached in protected fields, setters refresh the cache with what
 * SetElement returns, and ClearCache drops every cache so later reads go back to the underlying
 * data. GetEntryVersion maps each known key to the version that introduced it, and Validate walks
 * the entries in a fixed order: it reports a missing or unexpected S value, recurses into F and
 * the Windows entry, and only marks the Mac and Unix entries as seen.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf14;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    public class LaunchActionElement : ActionElement
    {
        /// <summary>
        /// Cache for EntryF; null means not yet read or cleared, so the getter retries the lookup
        /// each time until a value is found.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        /// <summary>
        /// The Win, Mac and Unix caches hold plain Element values because their getters pass no
        /// factory.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryWin;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryMac;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryUnix;

        public LaunchActionElement()
        {
        }

        /// <summary>
        /// Throws ArgumentException when Assign fails, so callers never receive an unattached
        /// instance.
        /// </summary>
        public LaunchActionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        public LaunchActionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Default keeps the existing Indirect setting; relation is dereferenced for its Host, so a
        /// null relation throws.
        /// </summary>
        public LaunchActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
        /// Clones through the generic helper, passing the current Indirect flag so the copy keeps
        /// the same direct or indirect form.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<LaunchActionElement>(this, base.Indirect);
        }

        /// <summary>
        /// Appends two keys after the base list; they are the same key expressions Validate starts
        /// for EntryS and EntryF.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420757864) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // Any version the base already knows wins; only base results of PDF00 reach the key
            // checks below.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDF00)
            {
                return version;
            }
            // The two required keys map to PDF10, the Win, Mac and Unix keys to PDF10 flagged as
            // deprecated in PDF 2.0, and the EntryNewWindow key to PDF12; any other key keeps the
            // base's PDF00.
            if ((entry != am.bkh(-420750033)) && (entry != am.bkh(-420757864)))
            {
                if (entry == am.bkh(-420794659))
                {
                    return (PDFVersion.PDF10 | PDFVersion.PDF20Deprecated);
                }
                if (entry != am.bkh(-420757874))
                {
                    if (entry != am.bkh(-420757884))
                    {
                        if (entry == am.bkh(-420793000))
                        {
                            return PDFVersion.PDF12;
                        }
                        return version;
                    }
                    return (PDFVersion.PDF10 | PDFVersion.PDF20Deprecated);
                }
                return (PDFVersion.PDF10 | PDFVersion.PDF20Deprecated);
            }
            return PDFVersion.PDF10;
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
                // The context is set only after base validation, so Seen calls made below are
                // recorded against this validation.
                base.ValidationContext = validation;
                validation.Start(am.bkh(-420750033));
                string entryS = this.EntryS;
                if (entryS == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // A null S is reported once as missing and not again as an incorrect value; any
                // other value but the one expected is reported as incorrect.
                if ((entryS != am.bkh(-420743979)) && (entryS != null))
                {
                    validation.ReportIncorrectEntryValue(entryS);
                }
                validation.Start(am.bkh(-420757864));
                // F is optional here: absence raises no report, and a present file specification
                // validates itself.
                FileSpecificationElement entryF = this.EntryF;
                if (entryF != null)
                {
                    entryF.Validate(validation);
                }
                validation.Start(am.bkh(-420794659));
                Element entryWin = this.EntryWin;
                if (entryWin != null)
                {
                    entryWin.Validate(validation);
                }
                validation.Start(am.bkh(-420757874));
                Element entryMac = this.EntryMac;
                // Mac and Unix entries are only registered as seen by reference and not validated
                // recursively, unlike F and Win.
                if ((entryMac != null) && (base.ValidationContext != null))
                {
                    base.ValidationContext.Seen(entryMac.Ref);
                }
                validation.Start(am.bkh(-420757884));
                Element entryUnix = this.EntryUnix;
                if ((entryUnix != null) && (base.ValidationContext != null))
                {
                    base.ValidationContext.Seen(entryUnix.Ref);
                }
                // If reading EntryNewWindow throws, the catch below reports the exception against
                // this element instead of letting it escape.
                validation.Start(am.bkh(-420793000));
                bool? entryNewWindow = this.EntryNewWindow;
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                // Clearing the context in finally stops later Seen calls from reaching a
                // validation that has already finished.
                base.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Uses the file-specification factory so the stored value is built as a
        /// FileSpecificationElement; the setter caches SetElement's return value, so the cache
        /// matches what was written.
        /// </summary>
        public FileSpecificationElement EntryF
        {
            get
            {
                if (this.mEntryF == null)
                {
                    this.mEntryF = base.GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
                }
                return this.mEntryF;
            }
            set
            {
                this.mEntryF = base.SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        /// <summary>
        /// No factory is passed, so the value comes back as a generic Element; the getter caches it
        /// after the first non-null read.
        /// </summary>
        public Element EntryWin
        {
            get
            {
                if (this.mEntryWin == null)
                {
                    this.mEntryWin = base.GetElement<Element>(am.bkh(-420794659), false, null);
                }
                return this.mEntryWin;
            }
            set
            {
                this.mEntryWin = base.SetElement<Element>(am.bkh(-420794659), false, null, value);
            }
        }

        public Element EntryMac
        {
            get
            {
                if (this.mEntryMac == null)
                {
                    this.mEntryMac = base.GetElement<Element>(am.bkh(-420757874), false, null);
                }
                return this.mEntryMac;
            }
            set
            {
                this.mEntryMac = base.SetElement<Element>(am.bkh(-420757874), false, null, value);
            }
        }

        public Element EntryUnix
        {
            get
            {
                if (this.mEntryUnix == null)
                {
                    this.mEntryUnix = base.GetElement<Element>(am.bkh(-420757884), false, null);
                }
                return this.mEntryUnix;
            }
            set
            {
                this.mEntryUnix = base.SetElement<Element>(am.bkh(-420757884), false, null, value);
            }
        }

        /// <summary>
        /// Not cached: each get reads the stored boolean again, and null means the entry is absent
        /// or unreadable as a boolean.
        /// </summary>
        public bool? EntryNewWindow
        {
            get
            {
                return base.GetBool(am.bkh(-420793000));
            }
            set
            {
                base.SetBool(am.bkh(-420793000), value);
            }
        }

        /// <summary>
        /// Must reset all four caches after the base clears its own; a cache left set would keep
        /// returning the stale element after the underlying data changes.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            this.mEntryF = null;
            this.mEntryWin = null;
            this.mEntryMac = null;
            this.mEntryUnix = null;
        }

        private static class FactoryHolder
        {
            public static Factory Instance;
        }
    }
}
