using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>
	///Represents a CMapStream element in a PDF document.
	///</summary>
	///
	public class CMapStreamElement : Element
    {
        #region Construction

        ///<summary>
        ///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CMapStreamElement"/> class.
        ///The new element is empty. It is created pre-indirected, so can be freely assigned to indirect and direct element entries.
        ///Use <see cref="Element.Direct" /> to change this behavior after construction.
        ///</summary>
        ///
		public CMapStreamElement()
        {
            // Starting indirect suits a stream, which is stored as an indirect object.
            Indirect = true;
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CMapStreamElement"/> class.
        ///Chooses an appropriate concrete element class, and instantiates the result.
        ///</summary>
        ///<param name="atom">An indirect or a dict atom.</param>
        ///<param name="host">The host indirect object.</param>
        ///
		public CMapStreamElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(XRefs.kCannotConstructElement);
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CMapStreamElement"/> class.
        ///</summary>
        ///<param name="obj">An indirect or a dict atom.</param>
        ///
		public CMapStreamElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(XRefs.kCannotConstructElement);
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.CMapStreamElement"/> class.
        ///</summary>
        ///<param name="relation">An existing element in a document. The new element is created within this.</param>
        ///<param name="options">Options.</param>
        ///
		public CMapStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion

        #region Methods

        ///<summary>
        ///Allocates a new indirect object.
        ///</summary>
        ///<param name="host">The host document.</param>
        ///
		protected override void Create(IndirectObject host)
        {
            // Create always makes a StreamObject, so the Object check in Assign passes for new
            // elements.
            Assign(new StreamObject(host.Soup));
        }

        ///<summary>
        ///Assigns to an atom and a host, which may be null.
        ///If atom is a DictAtom, a StreamAtom, or an IndirectAtom that does not resolve to an element, elements are wrapped around atom directly.
        ///Otherwise data is copied, or shared if possible. If atom is an empty RefAtom, behaves like Create.
        ///</summary>
        ///<param name="atom"></param>
        ///<param name="host"></param>
        ///<returns>False if atom could not be assigned.</returns>
        ///
		public override bool Assign(Atom atom, IndirectObject host)
        {
            // The element is accepted only when it is backed by a stream object. Anything else
            // fails, and the constructors throw.
            return base.Assign(atom, host) && Object is StreamObject;
        }

        ///<summary>
        ///Clones this element, using the same host as the original.
        ///The clone is indirect if original is indirect.
        ///</summary>
        ///
		public override object Clone() { return Clone(this, Indirect); }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);

            entries.AddRange(new string[] { "Type", "CMapName", "CIDSystemInfo" });
        }

        ///<summary>
        ///Gets the PDF version required to use a named entry.
        ///</summary>
        ///<param name="entry">The entry.</param>
        ///<returns>The PDF version.</returns>
        ///
		public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDF10) return version;
            // Entries of the underlying stream, such as its filter entries, can need a later
            // version than the CMap entries do. That version is checked before the switch below.
            StreamElement inner = StreamElement;
            if (inner != null) {
                version = inner.GetEntryVersion(entry);
                if (version != PDFVersion.PDF10) return version;
            }
            switch (entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "CMapName": return PDFVersion.PDF10;
                case "CIDSystemInfo": return PDFVersion.PDF10;
                case "WMode": return PDFVersion.PDF10;
                case "UseCMap": return PDFVersion.PDF10;
                default: return PDFVersion.PDF10;
            }
        }

        ///<summary>
        ///Performs validation on this element. This method is called by <see cref="M:WebAlvetor.ABCpdf12.Doc.Validate"></see> and should not be called directly by users of this interface.
        ///</summary>
        ///<param name="validation">Provided by Doc.Validate.</param>
        ///
		public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // The stream is validated before the dictionary entries, and a missing stream is
                // reported as a missing required entry.
                StreamElement _StreamElement = this.StreamElement;
                if (_StreamElement != null) _StreamElement.Validate(validation);
                if (_StreamElement == null) validation.ReportMissingRequiredEntry();
                
                validation.Start("Type");
                string
                    EntryType = this.EntryType;
                if (EntryType == null) validation.ReportMissingRequiredEntry();
                // Type must be exactly CMap. A missing Type is reported only as missing, not also
                // as incorrect.
                if (EntryType != null && EntryType != "CMap") validation.ReportIncorrectEntryValue(EntryType);
                
                validation.Start("CMapName");
                if (this.EntryCMapName == null) validation.ReportMissingRequiredEntry();
                
                validation.Start("CIDSystemInfo");
                // CIDSystemInfo is held here as a plain Element, unlike in CIDFontElement.
                // Validation therefore runs through Element's Validate.
                Element _EntryCIDSystemInfo = this.EntryCIDSystemInfo;
                if (_EntryCIDSystemInfo == null) validation.ReportMissingRequiredEntry();
                if (_EntryCIDSystemInfo != null) _EntryCIDSystemInfo.Validate(validation);
                
                validation.Start("WMode");
                int? EntryWMode = this.EntryWMode;
                
                validation.Start("UseCMap");
                Element _EntryUseCMap = this.EntryUseCMap;
                if (_EntryUseCMap != null && _EntryUseCMap.Atom is NameAtom)
                {
                    string __EntryUseCMap = ((NameAtom)_EntryUseCMap.Atom).Text;
                }
                if (_EntryUseCMap != null && _EntryUseCMap != null) _EntryUseCMap.Validate(validation);
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region CMapStreamElement

        ///<summary>
        ///Required.
        ///The underlying stream of this element.
        ///</summary>
        ///
		public StreamElement StreamElement
        {
            get { return GetStreamElement(); }
        }

        ///<summary>
        ///Required.
        ///The name of the entry (read / write).
        ///</summary>
        ///
		public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        ///<summary>
        ///Required.
        ///The name of the entry (read / write).
        ///</summary>
        ///
		public string EntryCMapName
        {
            get { return GetName("CMapName"); }
            set { SetName("CMapName", value); }
        }

        ///<summary>
        ///Required.
        ///The CIDSystemInfo of the entry (read / write).
        ///</summary>
        ///
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryCIDSystemInfo;
		public Element EntryCIDSystemInfo
        {
            get
            {
                // The value is cached after the first successful read, and ClearCache resets it.
                if (mEntryCIDSystemInfo == null) mEntryCIDSystemInfo = GetElement<Element>("CIDSystemInfo", false, null);
                return mEntryCIDSystemInfo;
            }
            set { mEntryCIDSystemInfo = SetElement<Element>("CIDSystemInfo", false, null, value); }
        }

        ///<summary>
        ///Optional.
        ///The WMode of the entry (read / write).
        ///</summary>
        ///
		public int? EntryWMode
        {
            get { return GetNum("WMode"); }
            set { SetNum("WMode", value); }
        }

        ///<summary>
        ///Optional.
        ///The element should be explicitly specified, such as with <see cref="M:InitElement(WebAlvetor.ABCpdf12.Objects.IndirectObject,System.Type,WebAlvetor.ABCpdf12.Elements.CreationOptions)"></see>, if it needs to be of a particular type.
        ///The UseCMap of the entry (read / write).
        ///</summary>
        ///
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryUseCMap;
		public Element EntryUseCMap
        {
            get
            {
                if (mEntryUseCMap == null)
                {
                    // This resolves the same way as CIDToGIDMap. A name, even one behind a
                    // reference, is wrapped directly. Any other value is read as a stream.
                    Atom atom = DictAtom["UseCMap"];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                    {
                        if (resolved is NameAtom)
                            mEntryUseCMap = new Element(atom, Host);
                        else mEntryUseCMap = GetElement<StreamElement>("UseCMap", true, null);
                    }
                }
                return mEntryUseCMap;
            }
            set
            {
                // The setter dispatches on the value: a name is stored directly, a stream is
                // stored indirectly, and null removes the entry.
                if (value != null && value.Atom is NameAtom)
                    mEntryUseCMap = SetElement<Element>("UseCMap", false, ElementFactories.AutodetectFactory, value);
                else if (value is StreamElement)
                    mEntryUseCMap = SetElement<StreamElement>("UseCMap", true, null, value as StreamElement);
                else if (value != null) mEntryUseCMap = SetElement<Element>("UseCMap", true, ElementFactories.AutodetectFactory, value);
                else mEntryUseCMap = SetElement<Element>("UseCMap", false, null, null);
            }
        }
        #endregion
        #region IHasCache

        ///<summary>
        ///Clears this element of internal caches. Called if the underlying IndirectObject changes.
        ///</summary>
        ///
		public override void ClearCache()
        {
            base.ClearCache();
            // Both cached entries are reset so the next get re-reads the dictionary.
            mEntryCIDSystemInfo = null;
            mEntryUseCMap = null;
        }
        #endregion
    }
}
