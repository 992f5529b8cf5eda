using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    ///Produced automatically from ISO 32000-1:2008, Table 184 - Additional entries in a caret annotation's annotation dictionary.
    ///</summary>
    public class CaretAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// Underlying field for Entry.RD
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRD = null;
        /// <summary>
        /// Sets up an empty CaretAnnotationElement.
        /// </summary>
        public CaretAnnotationElement()
        {
            // Annotations default to indirect Objects; the other constructors chain here, so only
            // an explicit Direct option or an assigned Atom changes this.
            Indirect = true;
        }
        /// <summary>
        /// Sets up a CaretAnnotationElement based on an existing Atom.
        /// </summary>
        /// <param name="atom">The Atom on which this Element will be based. An ArgumentException will be thrown if the Atom cannot be interpreted as this type of Element. Pass <see langword="null"/> to create an empty Element, which may be end up as a direct or indirect Object.</param>
        /// <param name="host">This should almost always be the IndirectObject containing the Atom, and will be required to interpret the Element if it contains any indirect references. If the Atom argument is <see langword="null"/>, this argument determines whether the empty Element will end up as a direct or indirect Object (<see langword="null"/> means direct).</param>
        public CaretAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when Assign rejects the Atom, so a constructed element is always assigned.
            if (!Assign(atom, host))
            {
                throw (new ArgumentException(am.bkh(-420744256)));
            }
        }
        /// <summary>
        /// Sets up a CaretAnnotationElement based on an existing IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject on which this Element will be based. An ArgumentException will be thrown if the Atom it contains (as <c>obj.Atom</c>) cannot be interpreted as this type of Element.</param>
        public CaretAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw (new ArgumentException(am.bkh(-420744436)));
            }
        }
        /// <summary>
        /// Sets up a CaretAnnotationElement based on an existing Element. This will create a new indirect Object
        /// unless the Object containing the Element is direct. It will also throw an ArgumentException
        /// if the Relation contains an invalid Atom for this Element, but since this is almost always
        /// created dynamically after a Resolve operation, this is very unlikely.
        /// </summary>
        /// <param name="relation">The Element from which the Object containing the Element that will host the new one will be taken.</param>
        /// <param name="options">This affects whether the new CaretAnnotationElement will live inside an indirect or direct Object. By default (or when <see cref="CreationOptions.Default"/> or <see cref="CreationOptions.Infer"/> are used) the <paramref name="options"/> argument is ignored and the Element will be created in the same sort of Object as the Element based on which it is being created. If you specify <see cref="CreationOptions.Indirect"/>, it will always be indirect, and if you specify <see cref="CreationOptions.Direct"/>, it will always be direct.</param>
        public CaretAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct override the indirect default set by the parameterless
            // constructor.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // relation must not be null, since its Host supplies the Object for the new
            // annotation.
            Create(relation.Host);
        }
        /// <summary>
        /// Produces a complete (and if necessary new) Object graph that has an identical content to this CaretAnnotationElement, but belongs to a different <see cref="Doc"/>.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            // The clone keeps the same direct or indirect kind as this annotation.
            return Clone<CaretAnnotationElement>(this, Indirect);
        }
        /// <summary>
        /// Lists any required child Elements (those it is invalid not to have).
        /// </summary>
        /// <param name="entries">Entries will be added to this list</param>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The key added here is required on top of whatever the markup annotation base already
            // requires.
            entries.AddRange(new string[] { am.bkh(-420772616) });
        }

        /// <summary>
        /// Determines the minimum PDF version associated with a given entry. This is usually information recorded in the PDF reference, but not readily accessible from code, so will only be available if it has been coded up.
        /// </summary>
        /// <param name="entry">The entry in question.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result;

            // Base versions win, so keys shared with the markup annotation base keep the base's
            // version.
            result = base.GetEntryVersion(entry);

            if (result != PDFVersion.Unspecified)
            {
                return result;
            }

            // Keys here map to PDF 1.0, 1.5, 1.0 and 1.6 in turn; any other key stays Unspecified.
            if (entry == am.bkh(-420772616))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420746514))
            {
                result = PDFVersion.PDF15;
            }
            else if (entry == am.bkh(-420746521))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420746532))
            {
                result = PDFVersion.PDF16;
            }

            return result;
        }

        /// <summary>
        ///Validate the element against criteria that are either documented or assumed in the PDF specification, and are not necessarily checked programmatically when the Element is populated. This is provided to assist with debugging only, and specific results should not be taken as definitive that a PDF satisfies the PDF reference standard.
        ///</summary>
        ///<param name="validation">Used to hold context, to suppress similar messages etc.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start means this annotation was already visited.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);

                // now make checks
                ValidationContext = validation;

                //Subtype
                validation.Start(am.bkh(-420772616));
                string entrySubtype = EntrySubtype;
                if (entrySubtype == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // A missing subtype is already reported above, so the null test stops it being
                // reported twice.
                if ((entrySubtype != am.bkh(-420746539)) && (entrySubtype != null))
                {
                    validation.ReportIncorrectEntryValue(entrySubtype);
                }

                //RD
                validation.Start(am.bkh(-420746514));
                RectangleElement entryRD = EntryRD;
                // The rectangle is optional; when present it is validated with the same Validation
                // object.
                if (entryRD != null)
                {
                    entryRD.Validate(validation);
                }

                //Sy
                validation.Start(am.bkh(-420746521));
                string entrySy = EntrySy;
                // The entry is optional, so null passes; any value other than the two accepted
                // names is reported.
                if ((entrySy != am.bkh(-420773322)) && (entrySy != am.bkh(-420746559)) && (entrySy != null))
                {
                    validation.ReportIncorrectEntryValue(entrySy);
                }

                //IT
                validation.Start(am.bkh(-420746532));
                // The value is only resolved, not checked, so any exception from reading it is
                // reported below.
                string entryIT = EntryIT;
            }
            catch (Exception ex)
            {
                // Exceptions raised while resolving entries become validation reports instead of
                // propagating.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs on every path so each Start is matched by Finish.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        ///Corresponds to the literal PDF name <c>/RD</c> in the text of the PDF specification version 1.7 where it holds for a CaretAnnotationElement. Accessing this property will Resolve an Entry in the content Dict as directed by the Handles logic, but not unpack its value.
        ///</summary>
        public RectangleElement EntryRD
        {
            get
            {
                if (mEntryRD == null)
                {
                    // Looked up only while the cache is empty; an absent entry stays null and is
                    // retried on each read.
                    mEntryRD = GetElement<RectangleElement>(am.bkh(-420746514), false, null);
                }

                return mEntryRD;
            }
            set
            {
                // The returned element replaces the cache so later reads match the new entry.
                mEntryRD = SetElement(am.bkh(-420746514), false, null, value);
            }
        }
        /// <summary>
        ///Corresponds to the literal PDF name <c>/Sy</c> in the text of the PDF specification version 1.7 where it holds for a CaretAnnotationElement. Accessing this property will Resolve an Entry in the content Dict as directed by the Handles logic, but not unpack its value.
        ///</summary>
        public string EntrySy
        {
            get
            {
                return GetName(am.bkh(-420746521));
            }
            set
            {
                SetName(am.bkh(-420746521), value);
            }
        }
        /// <summary>
        ///Corresponds to the literal PDF name <c>/IT</c> in the text of the PDF specification version 1.7 where it holds for a CaretAnnotationElement. Accessing this property will Resolve an Entry in the content Dict as directed by the Handles logic, but not unpack its value.
        ///</summary>
        public override string EntryIT
        {
            get
            {
                // This overrides the base property but reads and writes the same kind of name
                // entry, with no caching.
                return GetName(am.bkh(-420746532));
            }
            set
            {
                SetName(am.bkh(-420746532), value);
            }
        }
        /// <summary>
        /// Instructs cached properties of the Element to refresh themselves. For example, any Element that exposes access to other Elements via cached properties should clear those caches. This is normally chained through the whole Object structure.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Only the rectangle is cached here; the name entries are read straight from the
            // dictionary each time.
            mEntryRD = null;
        }
    }
}
