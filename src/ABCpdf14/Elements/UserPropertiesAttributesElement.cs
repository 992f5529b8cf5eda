/*
 * Wraps an attributes dictionary whose owner, read by EntryO, must equal one fixed name, and whose
 * EntryP array lists UserPropertyElement items. The class extends AttributesElement and has no
 * Assign override of its own, so the accepted atoms are whatever the base accepts. EntryP is
 * cached in mEntryP on its first non-null read and cleared by ClearCache. Validate runs the base
 * pass, checks the owner value, then requires the array and validates each property in it.
 */
using system=global::System;
using diagnostics=global::System.Diagnostics;
using Atoms=global::WebAlvetor.ABCpdf14.Atoms;
using Objects=global::WebAlvetor.ABCpdf14.Objects;
using EncodedStrings=global::WebAlvetor.ABCpdf14.bkh.aif;
namespace WebAlvetor.ABCpdf14.Elements
{
    #pragma warning disable 1591
    public class UserPropertiesAttributesElement : AttributesElement
    {
        /// <summary>
        /// A ArrayElement of UserPropertyElements.
        /// </summary>
        [diagnostics::DebuggerBrowsable(diagnostics::DebuggerBrowsableState.Never)]
        protected ArrayElement<UserPropertyElement> mEntryP;
        public UserPropertiesAttributesElement() {
        }
        /// <summary>
        /// Throws ArgumentException when the inherited Assign rejects the atom and host.
        /// </summary>
        public UserPropertiesAttributesElement(Atoms::Atom atom, Objects::IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new system::ArgumentException(EncodedStrings.bkh(-420744256));
            }
        }
        public UserPropertiesAttributesElement(Objects::IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new system::ArgumentException(EncodedStrings.bkh(-420744436));
            }
        }
        /// <summary>
        /// Indirect and Direct set Indirect before Create runs; Default leaves it unchanged. Only
        /// relation.Host is used, so relation must not be null.
        /// </summary>
        public UserPropertiesAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            Create(relation.Host);
        }
        public override object Clone() {
            return Element.Clone<UserPropertiesAttributesElement>(this, Indirect);
        }

        #pragma warning disable 1591
        internal override void GetRequiredEntries(system::Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Both the owner key and the EntryP key are required. They are appended after whatever
            // keys AttributesElement adds.
            entries.AddRange(new string[] {EncodedStrings.bkh(-420747089),EncodedStrings.bkh(-420773322)});
        }

        #pragma warning disable 1591
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            // Local keys apply only when the base returns 0, and both map to PDF10.
            if (ret != 0)
            {
            return ret;
            }
            if (entry==EncodedStrings.bkh(-420747089))
            {
                ret = PDFVersion.PDF10;
            }
            else if (entry==EncodedStrings.bkh(-420773322))
            {
                ret = PDFVersion.PDF10;
            }
            return ret;
        }
        #pragma warning disable 1591
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(EncodedStrings.bkh(-420747089));
                // The owner is checked twice: null is reported as missing, and any other value
                // except the one allowed name is reported as incorrect.
                var owner = EntryO;
                if (owner==null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (owner!=EncodedStrings.bkh(-420793147)&&owner!=null)
                {
                    validation.ReportIncorrectEntryValue(owner);
                }
                validation.Start(EncodedStrings.bkh(-420773322));
                // This read fills mEntryP, which the try block below relies on.
                ArrayElement<UserPropertyElement> properties = EntryP;
                if (properties==null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // A missing array is reported and its loop skipped; an empty array passes with no
                // report.
                if (properties!=null)
                {
                    int count = properties.Count;
                    try
                    {
                        // The array holds this element's context only while its items validate;
                        // finally clears it even on an exception.
                        mEntryP.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                        {
                            UserPropertyElement property = properties[index];
                            // Null items are skipped silently. Each present property runs its own
                            // Validate, which brackets itself with Start and Finish under the same
                            // Validation.
                            if (property!=null)
                            {
                                property.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryP.ValidationContext = null;
                    }
                }
                return;
            }
            catch (system::Exception exception)
            {
                // The exception is recorded against this element and not rethrown.
                validation.ReportException(this,exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #pragma warning disable 1591
        /// <summary>
        /// The getter keeps only a non-null result, so an absent key is looked up again on each
        /// read. The setter stores what SetArrayElement returns.
        /// </summary>
        public ArrayElement<UserPropertyElement> EntryP { get { if (mEntryP==null) { mEntryP = GetArrayElement<UserPropertyElement>(EncodedStrings.bkh(-420773322),false,false,false,null);} return mEntryP; } set { mEntryP = SetArrayElement<UserPropertyElement>(EncodedStrings.bkh(-420773322),false,false,false,null,value);} }
        #pragma warning disable 1591
        public override void ClearCache()
        {
            base.ClearCache();
            // Clearing mEntryP makes the next EntryP read rebuild the array.
            mEntryP = null;
        }
    }
    #pragma warning restore 1591
}
#pragma warning restore 1591
