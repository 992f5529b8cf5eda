using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Docling;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations.Accessibility;

namespace WebAlvetor.ABCpdf14 {

    /// <summary>
    /// Tagging class.
    /// </summary>
    public sealed class XTagging {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Doc _doc;
        private XTagging() { }

        [DebuggerDisplayAttribute("Page# {PageNumber} Bounds \"{Region.Bounds}\"")]
        internal struct FocusV {
            public enum ContentLocation {
                Omit,
                AfterPrev,
                BeforeNext,
            }

            public interface IStructureElementConstruct {
                PdfTagData.RefItemT DataRef { get; }
                string EleType { get; }
                bool Remove();
                StructureElementElement Realize(Structure structr, StructureElementElement ele);
            }

            public StructureElementElement Element;
            public int KidIndex;
            public bool NoMcids;
            public HashSet<string> OpaqueTypes;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IStructureElementConstruct eleConstruct;
            public string EleType;
            public int PageNumber;
            public RectRegionV Region;
            public ContentLocation EmptyLocation;

            public FocusV(StructureElementElement element, int pageNumber, in RectV rect) {
                Element = element;
                // Appending starts after any existing kids of the element.
                KidIndex = element.EntryK != null ? element.EntryK.Count : 0;
                NoMcids = false;
                OpaqueTypes = null;
                eleConstruct = null;
                EleType = element.EntryS;
                PageNumber = pageNumber;
                Region = default;
                Region.Assign(in rect);
                EmptyLocation = ContentLocation.Omit;
            }

            /// <summary>
            /// A deferred element is described by a construct and only created by RealizeElement;
            /// KidIndex starts at 0 until then.
            /// </summary>
            public FocusV(StructureElementElement element, IStructureElementConstruct eleConstruct, int pageNumber, in RectV rect, ContentLocation emptyLocation = ContentLocation.Omit) {
                Element = element;
                KidIndex = 0;
                NoMcids = false;
                OpaqueTypes = null;
                this.eleConstruct = eleConstruct;
                EleType = eleConstruct.EleType;
                PageNumber = pageNumber;
                Region = default;
                Region.Assign(in rect);
                EmptyLocation = emptyLocation;
            }

            public bool IsNull => Element == null && eleConstruct == null;
            public bool Removable => eleConstruct != null;
            public PdfTagData.RefItemT DataRef => eleConstruct != null ? eleConstruct.DataRef : default;

            public void RealizeElement(Structure structr) {
                // Realize runs even when Element is already set, but only a null Element is
                // replaced by the new one.
                StructureElementElement newEle = eleConstruct?.Realize(structr, Element);
                if (Element == null) {
                    Element = newEle;
                    // KidIndex is recalculated so content is appended after kids the new element
                    // already holds.
                    KidIndex = Element.EntryK != null ? Element.EntryK.Count : 0;
                }
            }

            public bool RemoveElement() {
                // Only an element that exists and was built from a construct can be removed; a
                // construct refusing removal returns false.
                if (Element == null || !eleConstruct.Remove()) return false;
                Element = null;
                return true;
            }
        }

        /// <summary>
        /// Focus Class.
        /// </summary>
        [DebuggerDisplayAttribute("Page# {PageNumber} Rect \"{Bounds}\"")]
        public class Focus {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            FocusV _v;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal FocusV V => _v;

            /// <summary>
            /// Create an instance of a focus class.
            /// </summary>
            public Focus(StructureElementElement element, int pageNumber, XRect area) {
                // The area is converted through its direct rect into the region; the page is fixed
                // at creation.
                _v = new FocusV(element, pageNumber, area.DirectRect.GetRectV());
            }

            /// <summary>
            /// The currently targeted Tag.
            /// </summary>
            public StructureElementElement Tag {
                get => _v.Element;
                set => _v.Element = value;
            }

            /// <summary>
            /// The target Page.
            /// </summary>
            public int PageNumber {
                get => _v.PageNumber;
                set => _v.PageNumber = value;
            }

            /// <summary>
            /// The focus area as a rect.
            /// </summary>
            public XRect Bounds {
                get {
                    RectV v = _v.Region.Bounds;
                    return XRect.FromLbwh(v.X, v.Y, v.Width, v.Height);
                }
                set {
                    _v.Region.Assign(value.DirectRect.GetRectV());
                }
            }

            /// <summary>
            /// Whether the focus element should contain mcids.
            /// </summary>
            public bool AddMcids {
                // Stored inverted so the default struct value means mcids are added.
                get => !_v.NoMcids;
                set => _v.NoMcids = !value;
            }

            /// <summary>
            /// Types that don't accept ancestor text.
            /// </summary>
            public HashSet<string> OpaqueTypes {
                get => _v.OpaqueTypes;
                set => _v.OpaqueTypes = value;
            }
        }

        /// <summary>
        /// Tag Class.
        /// </summary>
        [DebuggerDisplayAttribute("{ID} {Type}")]
        public sealed class Tag {
            private Tag() { }

            internal Tag(string type, int id) {
                Type = type;
                ID = id;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _type;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _id;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DictAtom _attrs;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IndirectObject _object;

            /// <summary>
            /// The type of element this tag represents.
            /// </summary>
            public string Type { get => _type; set => _type = value; }

            /// <summary>
            /// The ID associated with this tag (Generally used to connect this tag with one already created).
            /// </summary>
            public int ID { get => _id; set => _id = value; }

            /// <summary>
            /// The attributes for this tag.
            /// </summary>
            public DictAtom Attributes { get => _attrs; set => _attrs = value; }

            /// <summary>
            /// The object that this tag is connected with.
            /// </summary>
            public IndirectObject Object { get => _object; set => _object = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Page _page;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal List<Tag> _stack;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Structure _structure;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _autoCommit = true;

        internal PdfTagData TagData;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal List<Focus> _focii = new List<Focus>();

        internal XTagging(Doc doc) {
            _doc = doc;
            Clear();
        }

        /// <summary>
        /// A dictionary mapping role names to built in role names.
        /// </summary>
        public Dictionary<string, string> Roles {
            get => _roles;
            set => _roles = value;
        }

        /// <summary>
        /// A dictionary mapping attribute names to attribute dictionaries.
        /// </summary>
        public Dictionary<string, Atom> Classes {
            get => _classes;
            set => _classes = value;
        }

        /// <summary>
        /// Whether PDF/UA conformance should be followed.
        /// </summary>
        public bool MakePdfUAConformant {
            get => _pdfuaenabled;
            set => _pdfuaenabled = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, string> _roles;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, Atom> _classes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _pdfuaenabled;

        internal void Clear() {
            _page = null;
            _stack = new List<Tag>();
            _structure = null;
            _roles = new Dictionary<string, string>();
            _classes = new Dictionary<string, Atom>();
            MakePdfUAConformant = false;
        }

        /// <summary>
        /// Returns the structure tree object.
        /// </summary>
        public Structure GetStructure() {
            if (_structure == null)
                _structure = new Structure(_doc);
            return _structure;
        }

        /// <summary>
        /// The list of focii.
        /// </summary>
        public List<Focus> Focii => _focii;
        /// <summary>
        /// Adds a new focus.
        /// </summary>
        /// <param name="element">The element to wrap.</param>
        /// <param name="area">The area to wrap.</param>
        /// <returns></returns>
        public Focus AddFocus(StructureElementElement element, XRect area) {
            // The focus captures the document's current page number at the time of the call.
            Focus result = new Focus(element, _doc.PageNumber, area);
            Focii.Add(result);
            return result;
        }

        /// <summary>
        /// Creates a new content tag.
        /// </summary>
        /// <param name="type">The tag type.</param>
        /// <returns></returns>
        public Tag MakeTag(string type) {
            return new Tag(type, GetUID());
        }

        /// <summary>
        /// Does a single tag open and close.
        /// </summary>
        /// <param name="tag">Content tag.</param>
        /// <returns></returns>
        public Tag OpenClose(Tag tag) {
            // The tag is opened and closed immediately, giving an empty marked-content pair.
            return Close(Open(tag));
        }

        /// <summary>
        /// Does a single tag open and close.
        /// </summary>
        /// <param name="type">Tag type.</param>
        public Tag OpenClose(string type) {
            Open(type);
            return Close(type);
        }

        /// <summary>
        /// Closes the current tag and re-opens a new one.
        /// </summary>
        /// <param name="tag">Content tag.</param>
        /// <returns></returns>
        public Tag CloseOpen(Tag tag) {
            return Open(Close(tag));
        }

        /// <summary>
        /// Closes the current tag and re-opens a new one.
        /// </summary>
        /// <param name="type">Tag type.</param>
        public Tag CloseOpen(string type) {
            // Closes whatever tag is on top regardless of type; throws if nothing is open.
            Close(_stack[_stack.Count - 1]);
            return Open(type);
        }

        /// <summary>
        /// Starts a new nested tag.
        /// </summary>
        /// <param name="tag">Content tag.</param>
        /// <returns></returns>
        public Tag Open(Tag tag) {
            // Committing first makes the open marker land on the document's current page.
            Commit();
            _stack.Add(tag);
            EnterContent(tag);
            return tag;
        }

        /// <summary>
        /// Ends a nested tag.
        /// </summary>
        /// <param name="tag">Content tag.</param>
        /// <returns></returns>
        public Tag Close(Tag tag) {
            Commit();
            Tag lastTag = _stack[_stack.Count - 1];
            // Tags must close in strict reverse order of opening; the same object is required, not
            // just the same type.
            if (!object.ReferenceEquals(lastTag, tag))
                throw new Exception(Localization.Exception_NotCurrentTag3);
            LeaveContent(lastTag);
            _stack.RemoveAt(_stack.Count - 1);
            return lastTag;
        }

        /// <summary>
        /// Starts nested tags.
        /// </summary>
        /// <param name="types">Content tags.</param>
        /// <returns></returns>
        public Tag Open(params string[] types) {
            Commit();
            Tag tag = null;
            // Each type nests inside the previous; the innermost tag is returned, or null for no
            // types.
            foreach (string s in types)
                tag = Open(new Tag(s, GetUID()));
            return tag;
        }

        /// <summary>
        /// End nested tags.
        /// </summary>
        /// <param name="types">Types to close, types must correspond to already open tags.</param>
        /// <returns></returns>
        public Tag Close(params string[] types) {
            Commit();
            Tag tag = null;
            // Types are closed innermost first, so they are listed in reverse of their opening
            // order.
            foreach (string s in types) {
                tag = _stack[_stack.Count - 1];
                if (tag.Type != s)
                    throw new Exception(Localization.Exception_NotCurrentTag3);
                Close(tag);
            }
            return tag;
        }

        /// <summary>
        /// Adds raw tag data to the document.
        /// </summary>
        /// <param name="tag">Tag text.</param>
        public void WriteRaw(string tag) {
            Commit();
            _page.AddLayer(Localization.Canvas_WriteRaw + tag + "\n");
        }

        internal void Finish() {
            Commit();
            // Every opened tag must be closed before the document finishes.
            if (0 != _stack.Count)
                throw new Exception(Localization.Exception_NotOpenTag);
            // Only user-added classes or roles cause the structure tree to be created.
            if (Classes.Count > 0 || Roles.Count > 0) {
                Structure structr = new Structure(_doc);
                structr.CreateAsRequired();
                ValidateClasses(structr);
                ValidateRoles(structr);
            }
        }

        private void ValidateClasses(Structure structr) {
            foreach (var class_ in Classes) {
                var atom = (DictAtom)structr.RootTree.EntryClassMap.Atom;
                var curr = structr.Catalog.Resolve(atom[class_.Key]);
                // Classes are compared by resolved text form; an existing different definition
                // throws rather than being overwritten.
                if (curr != null && curr.ToString() != structr.Catalog.Resolve(class_.Value).ToString())
                    throw new Exception(String.Format(Localization.Exception_AlreadyDefined3, class_.Key, curr, class_.Value));
                else if (curr == null)
                    atom[class_.Key] = class_.Value.Clone();
            }
        }

        private void ValidateRoles(Structure structr) {
            foreach (var role in Roles) {
                var atom = (DictAtom)structr.RootTree.EntryRoleMap.Atom;
                var curr = atom[role.Key];
                // A role already mapped to a different name throws; an identical mapping is left
                // as is.
                if (curr != null && Atom.GetName(curr) != role.Value)
                    throw new Exception(Localization.Exception_RoleAlreadyDefined3 + role.Key + "] [" + Atom.GetName(curr) + "] [" + role.Value + "]");
                else if (curr == null)
                    atom[role.Key] = new NameAtom(role.Value);
            }
        }

        /// <summary>
        /// Whether to automatically commit tagging changes.
        /// </summary>
        public bool AutoCommit { get => _autoCommit; set => _autoCommit = value; }

        /// <summary>
        /// Updates the current page number and content streams.
        /// </summary>
        public void Commit() {
            if (null == _page) {
                // With no current page one is added, so tagging never writes to page 0.
                if (_doc.Page == 0)
                    _doc.Page = _doc.AddPage();
                _page = (Page)_doc.ObjectSoup[_doc.Page];
            } else if (_page.ID != _doc.Page) {
                // On a page change, open tags are closed innermost first on the old page and
                // reopened outermost first on the new one, so markers stay balanced per page.
                for (int i = _stack.Count - 1; i >= 0; i--)
                    LeaveContent(_stack[i]);
                _page = (Page)_doc.ObjectSoup[_doc.Page];
                for (int i = 0; i < _stack.Count; i++)
                    EnterContent(_stack[i]);
            }
        }

        private int EnterContent(Tag tag) {
            var obj = tag.Object == null ? string.Empty : string.Format(Localization.Canvas_Object1, tag.Object.ID);
            var attrs = tag.Attributes == null ? string.Empty : Localization.Page_Attributes1 + tag.Attributes.ToString();
            // Short attribute text has newlines replaced so it fits the single marker line; longer
            // text is left multi-line.
            if (attrs.Length > 0 && attrs.Length < 200)
                attrs = attrs.Replace("\n", Localization.Canvas_WriteRaw).Replace('\n', ' ').Replace('\r', ' ');
            // The tag type is name-encoded so arbitrary type strings form a valid PDF name.
            return _page.AddLayer(string.Format(Localization.Page_PdfOpenMC3, NameAtom.Encode(tag.Type), tag.ID, obj, attrs));
        }

        private int LeaveContent(Tag tag) {
            return _page.AddLayer(Localization.Page_PdfCloseMC);
        }
        /// <summary>
        /// IDs come from a document-level counter, so tags stay unique across pages.
        /// </summary>
        private int GetUID() { return _doc.GetInfoInt(0, Localization.XMP_UID); }
    }
}
