using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Typed view of a halftone dictionary whose HalftoneType is 16, with Width and Height required
    /// and Width2 and Height2 optional.
    /// </summary>
    public class Type16HalftoneElement : HalftoneElement
    {
        #region Constructor
        public Type16HalftoneElement() : base() { }
        /// <summary>
        /// Throws rather than returning a half-bound element, so a constructed instance always
        /// wraps a compatible atom.
        /// </summary>
        public Type16HalftoneElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("atom is incompatible with the Type16HalftoneElement type"); }
        public Type16HalftoneElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("obj is incompatible with the Type16HalftoneElement type"); }
        /// <summary>
        /// Only the Indirect and Direct options change Indirect; any other option keeps the base
        /// default.
        /// </summary>
        public Type16HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new dictionary is created in the host of the related element.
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
            // Passes the current Indirect flag so the copy keeps the same placement as the source.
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
            base.GetRequiredEntries(entries);
            // Width2 and Height2 are left out because they are optional.
            entries.AddRange(new string[] {"HalftoneType","Width","Height"});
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
            // Base versions win; this switch only covers entries the base reports as None.
            if (retval != PDFVersion.None) return retval;
            switch (entry)
            {
                case "HalftoneName": return PDFVersion.PDF10; //SP
                case "HalftoneType": return PDFVersion.PDF10; //SP
                case "Height": return PDFVersion.PDF10; //SaP
                case "Height2": return PDFVersion.PDF10; //SaP
                case "Type": return PDFVersion.PDF10; //SP
                case "Width": return PDFVersion.PDF10; //SaP
                case "Width2": return PDFVersion.PDF10; //SaP
                case "TransferFunction": return PDFVersion.PDF10; //SaP
            }
            // Unknown entries return None.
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
                // A false Start skips validation, while the finally block still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after base validation so the entry checks below report into this Validation.
                ValidationContext = validation;
                validation.Start("Type");

                var type = this.EntryType;
                switch (type)
                {
                    case "Halftone":
                        break;

                    // A missing Type is accepted; only a present value other than Halftone is
                    // reported.
                    case null:
                        break;

                    default:
                        validation.ReportIncorrectEntryValue(type);
                        break;
                }
                validation.Start("HalftoneType");

                var halftoneType = this.EntryHalftoneType;
                // A missing HalftoneType is reported as missing; only a present value is compared
                // against 16.
                if (halftoneType == null) validation.ReportMissingRequiredEntry();
                if (halftoneType != null)
                {
                    if (halftoneType != 16)
                        validation.ReportIncorrectEntryValue(halftoneType.ToString());
                }
                validation.Start("HalftoneName");

                // Read only to run the getter inside its scope; HalftoneName, Width2 and Height2
                // values are not checked.
                var halftoneName = this.EntryHalftoneName;
                validation.Start("Width");

                var width = this.EntryWidth;
                // Only presence of Width and Height is checked, not their range.
                if (width == null) validation.ReportMissingRequiredEntry();
                validation.Start("Height");

                var height = this.EntryHeight;
                if (height == null) validation.ReportMissingRequiredEntry();
                validation.Start("Width2");

                var width2 = this.EntryWidth2;
                validation.Start("Height2");

                var height2 = this.EntryHeight2;
                validation.Start("TransferFunction");

                var element = this.EntryTransferFunction;
                // A name value is checked against the allowed names; a function value is only
                // validated below.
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
                // Runs for both name and function values after the name check.
                if (element != null && element != null) element.Validate(validation);
            }
            catch (Exception e)
            {
                // Exceptions while reading entries are recorded against this element and do not
                // propagate.
                validation.ReportException(this, e);
            }
            finally
            {
                // Cleared in finally so later reads do not report into a finished Validation.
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

        #region Width
        /// <remarks>
        /// <para>
        /// This is a required entry.
        /// </para>
        /// </remarks>

        public int? EntryWidth
        {
            get { return GetNum("Width"); }
            set { SetNum("Width", value); }
        }
        #endregion

        #region Height
        /// <remarks>
        /// <para>
        /// This is a required entry.
        /// </para>
        /// </remarks>

        public int? EntryHeight
        {
            get { return GetNum("Height"); }
            set { SetNum("Height", value); }
        }
        #endregion

        #region Width2
        /// <remarks>
        /// <para>
        /// This is an optional entry.
        /// </para>
        /// </remarks>

        public int? EntryWidth2
        {
            get { return GetNum("Width2"); }
            set { SetNum("Width2", value); }
        }
        #endregion

        #region Height2
        /// <remarks>
        /// <para>
        /// This is an optional entry.
        /// </para>
        /// </remarks>

        public int? EntryHeight2
        {
            get { return GetNum("Height2"); }
            set { SetNum("Height2", value); }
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
        /// FunctionElement.
        /// </summary>
        public Element EntryTransferFunction
        {
            get
            {
                if (mEntryTransferFunction == null)
                {
                    var atom = DictAtom["TransferFunction"];
                    // Resolved so that an indirect reference to a name is still treated as a name.
                    var resolved = Host.Resolve(atom);

                    // An absent entry leaves the cache null, so the lookup repeats until a value
                    // exists.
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
                // The name test comes first so a name-valued Element is not written as a function.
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
        /// Drops the cached transfer function as well as the base cache so the next read sees
        /// current data.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryTransferFunction = null;
        }
        #endregion
    }
}
