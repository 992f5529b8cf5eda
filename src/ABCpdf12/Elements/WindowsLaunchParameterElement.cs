/*
 * Wraps the Windows launch parameters dictionary with plain string accessors for /F, /D, /O and
 * /P. Only dictionary atoms are accepted, and /F is the one required entry. Values are read from
 * the dictionary on every access, so there is nothing of its own to cache. Validation reports a
 * missing /F and reads the other three entries, each inside its own validation scope.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Elements {
    // See PDF 2.0 spec section 12.6.4.6.
    public class WindowsLaunchParameterElement : Element {
        // PDF 2.0 spec Table 223.
        #region Static
        public WindowsLaunchParameterElement() {
        }

        /// <summary>
        /// Throws ArgumentException when Assign fails, including when the atom is not a dictionary.
        /// </summary>
        public WindowsLaunchParameterElement(Atom atom, IndirectObject host): this() {
            if (!Assign(atom, host))
                throw new ArgumentException(WebAlvetor.ABCpdf12.Localization.XInvalidCtor);
        }

        /// <summary>
        /// Wraps an indirect object. The same dictionary requirement applies through Assign.
        /// </summary>
        public WindowsLaunchParameterElement(IndirectObject obj): this() {
            if (!Assign(obj))
                throw new ArgumentException(WebAlvetor.ABCpdf12.Localization.XInvalidCtor);
        }

        /// <summary>
        /// Creates a new dictionary in relation's host. Direct or Indirect override the default,
        /// and Default leaves it as it is.
        /// </summary>
        public WindowsLaunchParameterElement(Element relation, CreationOptions options=CreationOptions.Default): this() {
            if (options==CreationOptions.Indirect) Indirect = true;
            if (options==CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Succeeds only if the base assignment succeeds and the resulting atom is a DictAtom. Any
        /// other atom type makes the constructors throw.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone() {
            return Element.Clone<WindowsLaunchParameterElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                "/F"
            });
        }

        /// <summary>
        /// All four entries date from PDF10. Other names fall through and keep whatever the base
        /// returned, which is PDF09 if unknown.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version=base.GetEntryVersion(entry);
            if (version!=PDFVersion.PDF09) return version;
            switch (entry) {
            case "/F":  version=PDFVersion.PDF10; break;
            case "/D":  version=PDFVersion.PDF10; break;
            case "/O":  version=PDFVersion.PDF10; break;
            case "/P":  version=PDFVersion.PDF10; break;
            }
            return version;
        }

        /// <summary>
        /// Start, the ValidationContext set-up and the finally block pair up exactly as in the
        /// other elements: Finish always runs, and the context is always cleared.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                this.ValidationContext=validation;
                // /F is required, and a null string counts as missing.
                validation.Start("/F");
                if (EntryF==null) validation.ReportMissingRequiredEntry();

                // The optional entries are only read, with no value check. Any exception raised
                // while reading them is caught below and reported.
                validation.Start("/D");
                #pragma warning disable 168
                string s=EntryD; // unused
                #pragma warning restore 168

                validation.Start("/O");
                s=EntryO; // unused

                validation.Start("/P");
                s=EntryP; // unused
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                this.ValidationContext=null;
                validation.Finish(this);
            }
        }

        #region Accessors
        #region Accessors: Entries
        /// <summary>
        /// Each accessor reads or writes its string entry directly.
        /// </summary>
        public string EntryF {
            get { return GetString("/F"); }
            set { SetString("/F", value); }
        }
        public string EntryD {
            get { return GetString("/D"); }
            set { SetString("/D", value); }
        }
        public string EntryO {
            get { return GetString("/O"); }
            set { SetString("/O", value); }
        }
        public string EntryP {
            get { return GetString("/P"); }
            set { SetString("/P", value); }
        }
        #endregion
        #endregion

        /// <summary>
        /// No cached fields exist here, so only the base cache is cleared.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }

        #endregion
    }
}

#pragma warning restore 1591
