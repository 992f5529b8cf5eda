using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Typed view of a halftone dictionary whose HalftoneType is 10, with Xsquare and Ysquare as
    /// required integer entries.
    /// </summary>
    public class Type10HalftoneElement : HalftoneElement
    {
        #region Constructor
        public Type10HalftoneElement() : base() { }
        /// <summary>
        /// Throws rather than returning a half-bound element, so a constructed instance always
        /// wraps a compatible atom.
        /// </summary>
        public Type10HalftoneElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("atom is incompatible with the Type10HalftoneElement type"); }
        public Type10HalftoneElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("obj is incompatible with the Type10HalftoneElement type"); }
        /// <summary>
        /// Only the Indirect and Direct options change Indirect; any other option keeps the value
        /// set by the base constructor.
        /// </summary>
        public Type10HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new dictionary is created in the same document host as the related element, not
            // inside the relation itself.
            Create(relation.Host);
        }
        #endregion
        #region Methods
        #region Clone

        /// <summary>
        /// Creates a copy of this Element object.
        /// </summary>
        /// <returns>The new instance.</returns>
        /// <remarks>
        /// <para>If the <strong>Element</strong> object is part of a document
        /// its content will be copied too, unless it is a
        /// resource&#8212;in which case a reference will exist to the
        /// original copy.</para>
        /// </remarks>

        public override object Clone()
        {
            // Passes the current Indirect flag so the copy keeps the same direct or indirect
            // placement as the source.
            return Element.Clone(this, Indirect);
        }
        #endregion

        #region GetRequiredEntries

        /// <exclude />
        /// <summary>
        /// Compiles a New list of the required entries.
        /// </summary>
        /// <param name="entries">An instance of a <strong>IList</strong>.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries come first, so the list holds the inherited required entries followed
            // by the three type 10 ones.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {"HalftoneType","Xsquare","Ysquare"});
        }

        #endregion

        #region GetEntryVersion

        /// <exclude />
        /// <summary>
        /// Determines the version number of a given entry.
        /// </summary>
        /// <remarks>
        /// <para>This is a useful method to get a quick overview the Version 
        /// the entries of the object.</para>
        /// </remarks>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var retval = base.GetEntryVersion(entry);
            // Versions known to the base class win; the switch below only answers for entries the
            // base reports as None.
            if (retval != PDFVersion.None) return retval;
            switch (entry)
            {
                case "HalftoneName": return PDFVersion.PDF10; //SP
                case "HalftoneType": return PDFVersion.PDF10; //SP
                case "Type": return PDFVersion.PDF10; //SP
                case "Xsquare": return PDFVersion.PDF10; //SP
                case "Ysquare": return PDFVersion.PDF10; //SP
                case "TransferFunction": return PDFVersion.PDF10; //SaP
            }
            // Unknown entries fall through and return None.
            return retval;
        }
        #endregion

        #region Validate
        /// <exclude />
        /// <summary>
        /// Validates the <strong>Element</strong> object against
        /// the PDF specification in order to identify missing, incorrect,
        /// or redundant entries.
        /// </summary>
        /// <param name="validation">An instance of the
        /// <strong>Validation</strong> object.</param>

        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start means this element is not to be validated again, and the finally
                // block still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after base validation so base code cannot clear it before the entry checks
                // below use it.
                ValidationContext = validation;
                validation.Start("Type");

                var type = this.EntryType;
                switch (type)
                {
                    case "Halftone":
                        break;

                    // A missing Type is accepted because the entry is optional, so only a present
                    // value other than Halftone is reported.
                    case null:
                        break;

                    default:
                        validation.ReportIncorrectEntryValue(type);
                        break;
                }
                validation.Start("HalftoneType");

                var halftoneType = this.EntryHalftoneType;
                // A missing HalftoneType is reported once as missing; only a present value is
                // compared against 10.
                if (halftoneType == null) validation.ReportMissingRequiredEntry();
                if (halftoneType != null)
                {
                    if (halftoneType != 10)
                        validation.ReportIncorrectEntryValue(halftoneType.ToString());
                }
                validation.Start("HalftoneName");

                // Read only so that the HalftoneName getter runs inside its validation scope; no
                // value is checked.
                var halftoneName = this.EntryHalftoneName;
                validation.Start("Xsquare");

                var xsquare = this.EntryXsquare;
                // Only presence is checked; the numeric value of Xsquare or Ysquare is not range
                // checked.
                if (xsquare == null) validation.ReportMissingRequiredEntry();
                validation.Start("Ysquare");

                var ysquare = this.EntryYsquare;
                if (ysquare == null) validation.ReportMissingRequiredEntry();
                validation.Start("TransferFunction");

                var element = this.EntryTransferFunction;
                // A name value is checked against the allowed names; a function value is only
                // validated by the call below.
                if (element != null && element.Atom is NameAtom)
                {
                    var transferFunctionName = ((NameAtom)element.Atom).Text;
                    switch (transferFunctionName)
                    {
                        case "Identity":
                            break;

                        case null:
                            break;

                        default:
                            validation.ReportIncorrectEntryValue(transferFunctionName);
                            break;
                    }
                }
                // Runs for both name and function values, so a name value is validated as a plain
                // Element after its text check.
                if (element != null && element != null) element.Validate(validation);
            }
            catch (Exception e)
            {
                // Any exception while reading entries is recorded against this element instead of
                // escaping to the caller.
                validation.ReportException(this, e);
            }
            finally
            {
                // Cleared in finally so a later read outside validation never reports into a
                // finished Validation.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #endregion
        #region Properties
        #region HalftoneName
        /// <remarks>
        /// <para>
        /// This is an optional entry in all Halftone types.
        /// </para>
        /// <para>
        /// (Optional; PDF 1.2) A name that can be used by viewer applications
        /// to identify the halftone screen.
        /// </para>
        /// </remarks>

        public string EntryHalftoneName
        {
            get { return GetString("HalftoneName"); }
            set { SetString("HalftoneName", value); }
        }
        #endregion

        #region Xsquare
        /// <remarks>
        /// <para>
        /// This is a required entry.
        /// </para>
        /// </remarks>

        public int? EntryXsquare
        {
            get { return GetNum("Xsquare"); }
            set { SetNum("Xsquare", value); }
        }
        #endregion

        #region Ysquare
        /// <remarks>
        /// <para>
        /// This is a required entry.
        /// </para>
        /// </remarks>

        public int? EntryYsquare
        {
            get { return GetNum("Ysquare"); }
            set { SetNum("Ysquare", value); }
        }
        #endregion

        #region TransferFunction
        /// <remarks>
        /// <para>
        /// This is an optional entry.
        /// </para>
        /// <para>
        /// (Optional) A function object
        /// </para>
        /// </remarks>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryTransferFunction;

        /// <summary>
        /// A name value is wrapped as a plain Element and any other value is read as a
        /// FunctionElement, so callers must test the Atom type.
        /// </summary>
        public Element EntryTransferFunction
        {
            get
            {
                // Cached after the first lookup; ClearCache resets it so a change to the
                // underlying dictionary is seen again.
                if (mEntryTransferFunction == null)
                {
                    var atom = DictAtom["TransferFunction"];
                    // Resolved so that a reference to a name is detected as a name, while the
                    // unresolved atom is kept for the wrapper.
                    var resolved = Host.Resolve(atom);

                    // An absent entry leaves the cache null, so every get repeats the lookup until
                    // a value exists.
                    if (resolved != null)
                    {
                        if (resolved is NameAtom) mEntryTransferFunction = new Element(atom, Host);
                        else mEntryTransferFunction = GetElement<FunctionElement>("TransferFunction", false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryTransferFunction;
            }
            set
            {
                // The name branch is checked first so a name-valued Element is stored as given and
                // not read as a function.
                if (value != null && value.Atom is NameAtom) mEntryTransferFunction = SetElement("TransferFunction", false, ElementFactories.AutodetectFactory, value);
                else if (value is FunctionElement) mEntryTransferFunction = SetElement("TransferFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
                else if (value != null) mEntryTransferFunction = SetElement("TransferFunction", false, ElementFactories.AutodetectFactory, value);
                else mEntryTransferFunction = SetElement("TransferFunction", false, null, null);
            }
        }
        #endregion
        #endregion
        #region ClearCache
        /// <summary>
        /// Clearing the base cache alone would leave a stale transfer function from the old
        /// dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryTransferFunction = null;
        }
        #endregion
    }
}
