/*
 * Wraps a PDF dictionary whose F, UF, DOS, Mac and Unix keys each hold an array, giving typed
 * access to those arrays and validating their items. Each array is fetched lazily by its property
 * and kept in a protected field. ClearCache drops these fields, so the next read rebuilds each
 * wrapper from the dictionary. Validate walks the five keys in a fixed order, gives each non-null
 * array item its own Validate call, and reports any exception through the Validation object.
 * GetEntryVersion adds per-key PDF versions on top of whatever the base class returns.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Represents a Related file set.
    /// See 14.13.4.3
    /// </summary>
    public class RelatedFileSetElement : Element
    {
        /// <summary>
        /// Cached F array. It stays null until EntryF is first read or set, and ClearCache sets it
        /// back to null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryF;		/* ref WebAlvetor.ABCpdf13.Elements.Element */
        /// <summary>
        /// Cached UF array, filled by EntryUF and cleared by ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryUF;		/* ref WebAlvetor.ABCpdf13.Elements.Element */
        /// <summary>
        /// Cached DOS array, filled by EntryDOS and cleared by ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryDOS;		/* ref WebAlvetor.ABCpdf13.Elements.Element */
        /// <summary>
        /// Cached Mac array, filled by EntryMac and cleared by ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryMac;		/* ref WebAlvetor.ABCpdf13.Elements.Element */
        /// <summary>
        /// Cached Unix array, filled by EntryUnix and cleared by ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryUnix;		/* ref WebAlvetor.ABCpdf13.Elements.Element */

        #region construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public RelatedFileSetElement()
            : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public RelatedFileSetElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false when the base class rejects the atom or the atom is not a
            // dictionary (see the Assign override). The constructor then throws an
            // ArgumentException naming atom.
            if (!Assign(atom, host))
                throw new System.ArgumentException("atom");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="obj"></param>
        public RelatedFileSetElement(IndirectObject obj)
            : this()
        {
            // Binds through the single-argument Assign. A false result is turned into an
            // ArgumentException naming obj.
            if (!Assign(obj))
                throw new System.ArgumentException("obj");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="relation">Existing element that this element will have the specified relation to</param>
        /// <param name="options">Whether to create indirect element (defaults to Default)</param>
        public RelatedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Indirect and Direct force the flag either way, while CreationOptions.Default leaves
            // Indirect as the base constructor set it.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // The new dictionary is created in the same host as relation. A null relation fails
            // here, because its Host is read.
            Create(relation.Host);
        }

        #endregion
        #region Element

        /// <summary>
        /// Accepts the atom only when the base binding succeeds and the bound Atom is a DictAtom.
        /// The &amp;&amp; short-circuits, so Atom is not inspected after a failed base assignment.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return (base.Assign(atom, host) && (Atom as DictAtom) != null);
        }

        public override object Clone()
        {
            // Passes the current Indirect flag, so the copy keeps the same direct or indirect form
            // as this element.
            return Clone<RelatedFileSetElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A nonzero version from the base class wins, so keys the base class already knows are
            // never overridden by the switch below.
            if (ver != 0)
                return ver;
            // Keys not listed fall through with ver still 0 from the base call. For example, "UF"
            // returns PDF17, while an unknown key such as "Foo" returns 0.
            switch (entry)
            {
                case "F":
                    ver = PDFVersion.PDF13;
                    break;
                case "UF":
                    ver = PDFVersion.PDF17;
                    break;
                case "DOS":
                    // ORs three PDFVersion members, so a caller sees PDF13 together with the
                    // PDF17Obsolescent and PDF20Deprecated markers. Mac and Unix below get the
                    // same combined value.
                    ver = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                    break;
                case "Mac":
                    ver = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                    break;
                case "Unix":
                    ver = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                    break;
            }
            return ver;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, the method returns at once. The finally block
                // still clears ValidationContext and calls Finish, so every Start(this) is paired
                // with Finish(this).
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set after base validation so that each per-key block below can hand the same
                // context to its array wrapper.
                ValidationContext = validation;

                {
                    // Names the key before its value is read. Each of the five blocks repeats this
                    // Start, read, validate sequence with its own key.
                    validation.Start("F");
                    var val = EntryF;
                    if (val != null)
                    {
                        int count = val.Count;
                        try
                        {
                            // Reading EntryF above stored the array in mEntryF, so when val is
                            // non-null the field refers to that same array. The context is set
                            // only for the loop, and finally clears it even when an item's
                            // Validate throws.
                            mEntryF.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                var el = val[i];
                                // Null items are skipped without any report.
                                if (el != null)
                                    el.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryF.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start("UF");
                    var val = EntryUF;
                    if (val != null)
                    {
                        int count = val.Count;
                        try
                        {
                            // Same pattern as F: reading EntryUF filled mEntryUF, whose context is
                            // set for the loop and cleared in finally.
                            mEntryUF.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                var el = val[i];
                                if (el != null)
                                    el.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryUF.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start("DOS");
                    var val = EntryDOS;
                    if (val != null)
                    {
                        int count = val.Count;
                        try
                        {
                            // Same pattern for DOS: the field was filled by the EntryDOS read just
                            // above.
                            mEntryDOS.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                var el = val[i];
                                if (el != null)
                                    el.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryDOS.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start("Mac");
                    var val = EntryMac;
                    if (val != null)
                    {
                        int count = val.Count;
                        try
                        {
                            // Same pattern for Mac: the field was filled by the EntryMac read just
                            // above.
                            mEntryMac.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                var el = val[i];
                                if (el != null)
                                    el.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryMac.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start("Unix");
                    var val = EntryUnix;
                    if (val != null)
                    {
                        int count = val.Count;
                        try
                        {
                            // Same pattern for Unix, the last key checked.
                            mEntryUnix.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                var el = val[i];
                                if (el != null)
                                    el.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryUnix.ValidationContext = null;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception from the entry checks is recorded against this element through
                // ReportException instead of escaping to the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs on every exit path, including the early return, so the element never keeps
                // a stale ValidationContext after Finish.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region private

        private static class LocalFactories
        {
            public static Element.Factory RelatedFileSetFactory;
        }

        #endregion

        #region public

        public ArrayElement<Element> EntryF		/* ref WebAlvetor.ABCpdf13.Elements.Element */
        {
            get
            {
                // Builds the wrapper once and caches it. All five array keys pass the same three
                // false flags and ElementFactories.RelatedFileSetFactory for their items.
                if (mEntryF == null)
                    mEntryF = GetArrayElement<Element>("F", false, false, false, ElementFactories.RelatedFileSetFactory);
                return mEntryF;
            }
            set
            {
                // Caches the wrapper that SetArrayElement returns rather than value itself, so
                // later reads of EntryF return what the setter produced.
                mEntryF = SetArrayElement<Element>("F", false, false, false, ElementFactories.RelatedFileSetFactory, value);
            }
        }

        public ArrayElement<Element> EntryUF		/* ref WebAlvetor.ABCpdf13.Elements.Element */
        {
            get
            {
                // UF follows the same lazy read and cache as F.
                if (mEntryUF == null)
                    mEntryUF = GetArrayElement<Element>("UF", false, false, false, ElementFactories.RelatedFileSetFactory);
                return mEntryUF;
            }
            set
            {
                mEntryUF = SetArrayElement<Element>("UF", false, false, false, ElementFactories.RelatedFileSetFactory, value);
            }
        }

        public ArrayElement<Element> EntryDOS		/* ref WebAlvetor.ABCpdf13.Elements.Element */
        {
            get
            {
                // DOS follows the same lazy read and cache as F.
                if (mEntryDOS == null)
                    mEntryDOS = GetArrayElement<Element>("DOS", false, false, false, ElementFactories.RelatedFileSetFactory);
                return mEntryDOS;
            }
            set
            {
                mEntryDOS = SetArrayElement<Element>("DOS", false, false, false, ElementFactories.RelatedFileSetFactory, value);
            }
        }

        public ArrayElement<Element> EntryMac		/* ref WebAlvetor.ABCpdf13.Elements.Element */
        {
            get
            {
                // Mac follows the same lazy read and cache as F.
                if (mEntryMac == null)
                    mEntryMac = GetArrayElement<Element>("Mac", false, false, false, ElementFactories.RelatedFileSetFactory);
                return mEntryMac;
            }
            set
            {
                mEntryMac = SetArrayElement<Element>("Mac", false, false, false, ElementFactories.RelatedFileSetFactory, value);
            }
        }

        public ArrayElement<Element> EntryUnix		/* ref WebAlvetor.ABCpdf13.Elements.Element */
        {
            get
            {
                // Unix follows the same lazy read and cache as F.
                if (mEntryUnix == null)
                    mEntryUnix = GetArrayElement<Element>("Unix", false, false, false, ElementFactories.RelatedFileSetFactory);
                return mEntryUnix;
            }
            set
            {
                mEntryUnix = SetArrayElement<Element>("Unix", false, false, false, ElementFactories.RelatedFileSetFactory, value);
            }
        }

        #endregion
        #region public NC

        /// <summary>
        /// Clears the base cache first, then drops all five cached arrays, so the next property
        /// read rebuilds each wrapper from the current dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryF = null;
            mEntryUF = null;
            mEntryDOS = null;
            mEntryMac = null;
            mEntryUnix = null;
        }

        #endregion

    }
}
