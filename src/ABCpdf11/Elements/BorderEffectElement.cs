using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using am = WebAlvetor.ABCpdf11.Decryption.am.bb;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>BorderEffectElement</summary>
    public class BorderEffectElement : Element
    {
        /// <summary>Initializes a new instance of the BorderEffectElement class.</summary>
        public BorderEffectElement() { }

        /// <summary>
        ///     Initializes a new instance of the BorderEffectElement class, as a reference to an Atom.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="atom">Required.</param>
        /// <param name="host">Required.</param>
        public BorderEffectElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }

        /// <summary>
        ///     Initializes a new instance of the BorderEffectElement class, as a reference to an IndirectObject.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="obj">Required.</param>
        public BorderEffectElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkh(-420744436)); } }

        /// <summary>
        ///     Initializes a new instance of the BorderEffectElement class,
        ///     and create backing atoms to attach to the host of the specified relation.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="relation">Required.</param>
        /// <param name="options">Optional.</param>
        public BorderEffectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Indirect is set only for the explicit Indirect and Direct options, so Default keeps
            // whatever the parameterless constructor left in place.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // Creation attaches to the relation's host, so a null relation throws here before any
            // atom exists.
            Create(relation.Host);
        }

        /// <summary>Assign an atom plus host to this object so it has a backing dictionary.</summary>
        /// <param name="atom">Required.</param>
        /// <param name="host">Required.</param>
        /// <returns>True if successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Assignment succeeds only when the base accepts the pair and the backing atom is a
            // dictionary; the atom constructor throws ArgumentException when this returns false.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        /// <summary>Return a clone of this element which shares resources but does not share state.</summary>
        /// <returns>Required.</returns>
        public override object Clone()
        {
            // The clone keeps this element's Indirect setting, so a copy of a direct element stays
            // direct.
            return Clone(this, Indirect);
        }

        /// <summary>Get the required PDF version to support this entry.</summary>
        /// <param name="entry">Required.</param>
        /// <returns>Required.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries the base class knows take priority; this class answers only for entries the
            // base leaves unspecified.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unspecified) return entryVersion;
            // Both entries this class declares need only the first PDF version.
            if (entry == am.bkh(-420750033) || entry == am.bkh(-420743416))
            {
                return PDFVersion.PDF10;
            }

            // Unknown entries stay unspecified so the caller can decide how to treat them.
            return PDFVersion.Unspecified;
        }

        /// <summary>Validate.</summary>
        /// <param name="validation">Required.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returning false ends validation at once; the finally block still calls
                // Finish, so every Start is paired with a Finish.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // The context is set only after the base has validated, and it is cleared in
                // finally so it never outlives this call.
                ValidationContext = validation;
                // S
                validation.Start(am.bkh(-420750033));
                string entryS = EntryS;
                // A missing name is allowed; only a present name outside the two accepted values
                // is reported.
                if (entryS != null && entryS != am.bkh(-420750033) && entryS != am.bkh(-420743548))
                {
                    validation.ReportIncorrectEntryValue(entryS);
                }
                // I
                validation.Start(am.bkh(-420743416));
                double? entryI = EntryI;
                if (entryI < 0)
                {
                    validation.ReportIncorrectEntryValue(entryI.ToString());
                }
                // The accepted range is 0 to 2 inclusive; for example 2.5 is reported and 2 is
                // not.
                if (entryI > 2)
                {
                    validation.ReportIncorrectEntryValue(entryI.ToString());
                }
                // <= 2
            }
            catch (Exception e)
            {
                // Exceptions thrown while reading entries are reported against this element
                // instead of ending validation of the document.
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>Get/set Entry S</summary>
        public string EntryS
        {
            get { return GetName(am.bkh(-420750033)); }
            set { SetName(am.bkh(-420750033), value); }
        }

        /// <summary>Get/set Entry I</summary>
        public double? EntryI
        {
            get { return GetReal(am.bkh(-420743416)); }
            set { SetReal(am.bkh(-420743416), value); }
        }

        /// <summary>Clear cached Elements.</summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
