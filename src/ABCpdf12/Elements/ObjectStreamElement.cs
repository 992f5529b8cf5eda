using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// This element represents an object stream.
    /// </summary>
    public class ObjectStreamElement : Element
    {
        /// <summary>
        /// ObjectStreamElement constructor
        /// </summary>
        public ObjectStreamElement()
        {
            // Object streams default to indirect; only an explicit Direct option in the relation
            // constructor overrides this.
            Indirect = true;
        }

        /// <summary>
        /// ObjectStreamElement constructor
        /// </summary>
        /// <param name="atom">An Atom</param>
        /// <param name="host">Host object</param>
        public ObjectStreamElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// ObjectStreamElement constructor
        /// </summary>
        /// <param name="obj">An object</param>
        public ObjectStreamElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// ObjectStreamElement constructor
        /// </summary>
        /// <param name="relation">A related element</param>
        /// <param name="options">A CreationOptions value</param>
        public ObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
                : this()
        {
            // Direct is honoured even here, although Create still always builds a stream object.
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }

        /// <summary>
        /// Override to create a default object when needed.
        /// </summary>
        /// <param name="host">Host object</param>
        protected override void Create(IndirectObject host)
        {
            // A stream object is created rather than a plain dictionary, so the result passes the
            // StreamObject check in Assign.
            Assign(new StreamObject(host.Soup));
        }

        /// <summary>
        /// Assigns an object to the element
        /// </summary>
        /// <param name="atom">An atom</param>
        /// <param name="host">Host object</param>
        /// <returns>True if successful</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // This checks the host object, not the atom. An element whose object is not a stream
            // is rejected even if its atom is a dictionary.
            return base.Assign(atom, host) && Object is StreamObject;
        }

        /// <summary>
        /// Override of Clone().
        /// </summary>
        /// <returns>A new element</returns>
        public override object Clone()
        {
            return Clone<ObjectStreamElement>(this, Indirect);
        }

        /// <summary>
        /// EntryType, EntryN and EntryFirst are the keys this type adds to the required list;
        /// EntryExtends is optional.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            string[] misc = new[] {
                am.bkh(-420760090),am.bkh(-420743424),am.bkh(-420796813),
            };
            entries.AddRange(misc);
        }

        /// <summary>
        /// Determines the PDF version required for an entry to be
        /// properly used.  Depending on the specified entry other versions,
        /// au-delure the version intended for an entry may require this
        /// entry to be at another version as well.
        /// </summary>
        /// <param name="entry">the entry to check</param>
        /// <returns>A PDFVersion</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Unknown) { return ver; }
            // Entries that belong to the underlying stream dictionary are answered by
            // StreamElement before this type's own table is consulted.
            StreamElement parent = StreamElement;
            if (parent != null)
            {
                ver = parent.GetEntryVersion(entry);
                if (ver != PDFVersion.Unknown) { return ver; }
            }
            if (entry == am.bkh(-420760090)) { return PDFVersion.PDF10; } // EntryType : Required
            if (entry == am.bkh(-420743424)) { return PDFVersion.PDF10; } // EntryN : Required
            if (entry == am.bkh(-420796813)) { return PDFVersion.PDF10; } // EntryFirst : Required
            if (entry == am.bkh(-420796817)) { return PDFVersion.PDF10; } // EntryExtends
            // Entries known to neither the base class, the stream nor this table stay Unknown.
            return ver;
        }

        /// <summary>
        /// Validates the element for subtle issues that might prevent
        /// this element from behaving as expected by the specification.
        /// </summary>
        /// <param name="validation">The validation to run</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation; // so that we can operate on arrays

                // The stream part is validated first. A null StreamElement is reported as a
                // missing required entry under this element's own context, before any entry is
                // started.
                StreamElement s = StreamElement;
                if (s != null) { s.Validate(validation); }
                if (s == null) { validation.ReportMissingRequiredEntry(); }

                validation.Start(am.bkh(-420760090)); // EntryType                                                                                -
                string entrytype = EntryType;
                if (entrytype == null) { validation.ReportMissingRequiredEntry(); }

                if (entrytype != am.bkh(-420790683) && entrytype != null) // Check required fixed value
                {
                    validation.ReportIncorrectEntryValue(entrytype);
                }

                validation.Start(am.bkh(-420743424)); // EntryN                                                                                     m
                // Only presence is checked; neither EntryN nor EntryFirst is range-checked or
                // compared with the stream data.
                if (EntryN == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start(am.bkh(-420796813)); // EntryFirst                                                                                 m
                if (EntryFirst == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start(am.bkh(-420796817)); // EntryExtends                                                                               -
                ObjectStreamElement ext = EntryExtends;
                if (ext != null)
                {
                    // An extended object stream must be referenced indirectly; a null Ref means it
                    // is embedded directly.
                    if (ext.Ref == null && ValidationContext != null) // check if it's an indirect object
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    // Validation follows the Extends chain one link per level, reusing the same
                    // validation run.
                    ext.Validate(validation);
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }


        #region Misc

        /// <summary>
        /// The StreamElement wraps up the base information for this stream.
        /// </summary>
        public StreamElement StreamElement { get { return GetStreamElement(); } }

        #endregion

        #region PDF Entries

        /// <remarks>
        /// May not be null.
        /// The only supported value is PDF 1.5 [Page 73].
        /// </remarks>
        public string EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }
        /// <summary>
        /// Required
        /// </summary>
        /// <remarks>
        /// May not be null.
        /// </remarks>
        public int? EntryN { get { return GetNum(am.bkh(-420743424)); } set { SetNum(am.bkh(-420743424), value); } }
        /// <summary>
        /// Required
        /// </summary>
        /// <remarks>
        /// May not be null.
        /// </remarks>
        public int? EntryFirst { get { return GetNum(am.bkh(-420796813)); } set { SetNum(am.bkh(-420796813), value); } }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ObjectStreamElement mEntryExtends;
        /// <summary>
        /// Cached after the first non-null read; cleared only by ClearCache, or replaced by the
        /// setter.
        /// </summary>
        public ObjectStreamElement EntryExtends { get { if (mEntryExtends == null) { mEntryExtends = GetElement<ObjectStreamElement>(am.bkh(-420796817), true, null); } return mEntryExtends; } set { mEntryExtends = SetElement<ObjectStreamElement>(am.bkh(-420796817), true, null, value); } }

        #endregion

        /// <summary>
        /// ClearCache
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Only EntryExtends holds a cached wrapper here. EntryN and EntryFirst are read from
            // the dictionary on every access.
            mEntryExtends = null;
        }

    }
}
