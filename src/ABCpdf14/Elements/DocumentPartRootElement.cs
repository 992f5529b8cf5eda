#nullable disable

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// The root node of a document part hierarchy.
    /// </summary>
    public class DocumentPartRootElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentPartElement mEntryDPartRootNode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryNodeNameList;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentPartRootElement"/> class.
        /// </summary>
        [DebuggerStepThrough]
        public DocumentPartRootElement()
        {
            Indirect = true; // indirect by default
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentPartRootElement"/> class around an existing atom.
        /// </summary>
        /// <param name="atom">The atom from which the element will be created.</param>
        /// <param name="host">The host. Optional for direct atom, must be supplied for indirect atom.</param>
        [DebuggerStepThrough]
        public DocumentPartRootElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails, and this constructor throws, when the atom is not a dictionary,
            // because the override below demands a DictAtom.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(Res.Errors.Internal);
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentPartRootElement"/> class around an existing indirect object.
        /// </summary>
        /// <param name="obj">The indirect object from which the element will be created.</param>
        [DebuggerStepThrough]
        public DocumentPartRootElement(IndirectObject obj)
            : this()
        {
            // This goes through the same Assign check, so an indirect object whose atom is not a
            // dictionary is rejected here.
            if (!Assign(obj))
            {
                throw new ArgumentException(Res.Errors.Internal);
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentPartRootElement"/> class.
        /// </summary>
        /// <remarks>Creates atom and the associated indirect object for future use.</remarks>
        /// <param name="relation">The nearest element in the item hierarchy that has a host. For efficiency, this is usually the owner element.</param>
        /// <param name="options"><see cref="CreationOptions.Indirect"/> (the default option) or <see cref="CreationOptions.Direct"/>.</param>
        [DebuggerStepThrough]
        public DocumentPartRootElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // The parameterless constructor has already made the element indirect, so Default
            // keeps it indirect. Only Direct changes the outcome.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // Create must run after Indirect is settled, because it needs that flag to decide
            // whether to make an indirect object in the relation's host.
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first so that Atom is set before its type is tested. A
            // non-dictionary atom makes the whole assignment fail.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // DPartRoot is the only required entry this type adds to those required by its base.
            entries.AddRange(new string[] { "DPartRoot" });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins. The switch below only covers entries that
            // the base leaves Unspecified.
            var result = base.GetEntryVersion(entry);
            if (result != PDFVersion.Unspecified)
            {
                return result;
            }
            switch (entry)
            {
                case "Type":
                case "DPartRoot":
                case "RecordLevel":
                case "NodeNameList":
                    return PDFVersion.PDF20;
            }
            return result;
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
                // This is set so that the cached entry elements report into the same validation
                // run. The finally block clears it on every exit path.
                ValidationContext = validation;
                validation.Start("Type");
                var entryType = EntryType;
                // A missing Type is accepted, and only a value other than DPartRoot is reported.
                if (entryType != "DPartRoot" && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start("DPartRoot");
                var entryDPartRootNode = EntryDPartRootNode;
                if (entryDPartRootNode == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryDPartRootNode != null)
                {
                    // The hierarchy's root node must be an indirect object, so a direct dictionary
                    // here is reported even though it is still validated.
                    if (entryDPartRootNode.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    entryDPartRootNode.Validate(validation);
                }
                validation.Start("RecordLevel");
                // RecordLevel is read only so that a wrong type can surface through the getter. No
                // range is checked.
                var entryRecordLevel = EntryRecordLevel;
                validation.Start("NodeNameList");
                var entryNodeNameList = EntryNodeNameList;
                if (entryNodeNameList != null)
                {
                    var count = entryNodeNameList.Count;
                    try
                    {
                        mEntryNodeNameList.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            // Indexing each item makes the array element convert it under the
                            // shared context, so badly typed names are reported there.
                            var item = entryNodeNameList[i];
                        }
                    }
                    finally
                    {
                        // The context is cleared in finally, so a later read outside validation
                        // never reports into this run.
                        mEntryNodeNameList.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from an entry is recorded against this element rather than allowed
                // to stop validation of the rest of the document.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType
        {
            get => GetName("Type");
            set => SetName("Type", value);
        }

        public DocumentPartElement EntryDPartRootNode
        {
            // The element is cached after the first read. It must be dropped through ClearCache if
            // the underlying atom is edited directly.
            get => mEntryDPartRootNode ??= GetElement<DocumentPartElement>("DPartRoot", true);
            set => mEntryDPartRootNode = SetElement("DPartRoot", true, null, value);
        }

        public int? EntryRecordLevel
        {
            get => GetNum("RecordLevel");
            set => SetNum("RecordLevel", value);
        }

        public IList<string> EntryNodeNameList
        {
            // The getter passes false where the DPartRoot getter passes true, so this lookup is
            // made differently from that one.
            get => mEntryNodeNameList ??= GetAtomicArrayElement<string>("NodeNameList", false, AtomicTypes.Names);
            set => mEntryNodeNameList = SetAtomicArrayElement("NodeNameList", AtomicTypes.Names, mEntryNodeNameList, value);
        }

        /// <summary>
        /// Call if you have changed any properties directly through an atom.
        /// </summary>
        /// <remarks>This method ensures that any cached property elements are freshened from the atoms.</remarks>
        [DebuggerStepThrough]
        public override void ClearCache()
        {
            base.ClearCache();
            // The cached wrappers are dropped so that the next getter call builds them again from
            // the current atoms.
            mEntryDPartRootNode = null;
            mEntryNodeNameList = null;
        }
    }
}
