using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// A field in a PDF form.
    /// </summary>
    [Guid("1CB92EF1-A0DC-4D32-A722-4F0927960734")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IField))]
    [ProgId("ABCpdf14.XField")]
    [Category("Component"),
    Description("A field in a PDF form.")]
    public partial class Field : IndirectObject, IField, IEquatable<Field>
    {
        /// <summary>
        /// The QuaddingType value of a Field.
        /// </summary>
        [Category("Settings"),
        Description("QuaddingType Enumeration.")]
        public enum AlignmentType
        {
            /// <summary>
            /// Left aligned text.
            /// </summary>
            [Category("Settings"),
            Description("Left aligned text.")]
            Left,
            /// <summary>
            /// Center aligned text.
            /// </summary>
            [Category("Settings"),
            Description("Center aligned text.")]
            Center,
            /// <summary>
            /// Right aligned text.
            /// </summary>
            [Category("Settings"),
            Description("Right aligned text.")]
            Right
        }

        /// <summary>
        /// The FieldFlags value of a Field.
        /// </summary>
        [Flags]
        [Category("Settings"),
        Description("Field Flags Enumeration.")]
        public enum FieldFlags
        {
            /// <summary>
            /// This field cannot be edited by a user.
            /// </summary>
            ReadOnly = 0x00000001,
            /// <summary>
            /// This field's value must be set prior to submitting.
            /// </summary>
            Required = 0x00000002,
            /// <summary>
            /// This field's value should not be exported on submit.
            /// </summary>
            NoExport = 0x00000004,
            /// <summary>
            /// Disallow user from deselecting a button.
            /// </summary>
            NoToggleToOff = 0x00004000,
            /// <summary>
            /// This field is a radio button.
            /// </summary>
            Radio = 0x00008000,
            /// <summary>
            /// This field is a push button.
            /// </summary>
            Pushbutton = 0x00010000,
            /// <summary>
            /// Allow a radio button to highlight all others with the same value.
            /// </summary>
            RadiosInUnison = 0x02000000,
            /// <summary>
            /// This field is a text field with multiple lines.
            /// </summary>
            Multiline = 0x00001000,
            /// <summary>
            /// This field is a text field that cannot be sent on submit.
            /// </summary>
            Password = 0x00002000,
            /// <summary>
            /// This field is a file select dialog.
            /// </summary>
            FileSelect = 0x00100000,
            /// <summary>
            /// This field should not be spell checked.
            /// </summary>
            DoNotSpellCheck = 0x00400000,
            /// <summary>
            /// This field should not scroll.
            /// </summary>
            DoNotScroll = 0x00800000,
            /// <summary>
            /// This field should have its characters evenly spaced.
            /// </summary>
            Comb = 0x01000000,
            /// <summary>
            /// This field supports rich text input.
            /// </summary>
            RichText = 0x02000000,
            /// <summary>
            /// This field is a combo box.
            /// </summary>
            Combo = 0x00020000,
            /// <summary>
            /// This field is an editable combo box.
            /// </summary>
            Edit = 0x00040000,
            /// <summary>
            /// Current values of this field should be sorted.
            /// </summary>
            Sort = 0x00080000,
            /// <summary>
            /// This field supports multiple values.
            /// </summary>
            MultiSelect = 0x00200000,
            /// <summary>
            /// Commit selection changes immediately.
            /// </summary>
            CommitOnSelChange = 0x04000000,
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]internal Fields mFields;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]internal string[] mOptions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]internal XColor mTextColor;

        internal Field(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IComFactory IField.ComFactory => Internal.ComFactory.Instance;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string IField.Type => FieldType.ToString();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object IField.Options => Utilities.ToObjectArray(Options);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int IField.Page => PageID;

        /// <summary>
        /// This is raised as a COMException with a failure HRESULT, so COM clients see an error
        /// code rather than a .NET exception.
        /// </summary>
        internal Exception NewSigMethodNotSupportedException(string name) 
            => new System.Runtime.InteropServices.COMException(am.bkh(-420736458) + name, -2147352570);

        internal Exception NewSigPropertyNotSupportedException(string name) 
            => new System.Runtime.InteropServices.COMException(am.bkh(-420736390) + name, -2147352570);
        /// <summary>
        /// On a plain Field, each signature-only member of IField always throws.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int IField.ValidationPolicy
        {
            get => throw NewSigPropertyNotSupportedException(am.bkh(-420736436));
            set => throw NewSigPropertyNotSupportedException(am.bkh(-420736436));
        }
        object IField.GetCertificates() => throw NewSigMethodNotSupportedException(am.bkh(-420736073));
        void IField.Sign(object pathOrData, string password) => throw NewSigMethodNotSupportedException(am.bkh(-420736103));
        void IField.Commit() => throw NewSigMethodNotSupportedException(am.bkh(-420736108));
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string IField.Location
        {
            get => throw NewSigPropertyNotSupportedException(am.bkh(-420786079));
            set => throw NewSigPropertyNotSupportedException(am.bkh(-420786079));
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string IField.Reason
        {
            get => throw NewSigPropertyNotSupportedException(am.bkh(-420786172));
            set => throw NewSigPropertyNotSupportedException(am.bkh(-420786172));
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string IField.Signer
        {
            get => throw NewSigPropertyNotSupportedException(am.bkh(-420736127));
            set => throw NewSigPropertyNotSupportedException(am.bkh(-420736127));
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string IField.TimestampServiceUrl
        {
            get => throw NewSigPropertyNotSupportedException(am.bkh(-420736014));
            set => throw NewSigPropertyNotSupportedException(am.bkh(-420736014));
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime IField.SigningUtcTime
        {
            get => throw NewSigPropertyNotSupportedException(am.bkh(-420736040));
            set => throw NewSigPropertyNotSupportedException(am.bkh(-420736040));
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IField.IsModified => throw NewSigPropertyNotSupportedException(am.bkh(-420736051));
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IField.IsTrusted => throw NewSigPropertyNotSupportedException(am.bkh(-420736206));
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IField.IsTimeValid => throw NewSigPropertyNotSupportedException(am.bkh(-420736222));
        bool IField.Validate(object certificates) => throw NewSigMethodNotSupportedException(am.bkh(-420736240));

        /// <summary>Test whether the two Fields are the same.</summary>
        [Category("Settings"),
        Description("Test whether the two Fields are the same.")]
        public bool Equals(Field other) => base.Equals(other);

        /// <summary>
        /// The value of the field.
        /// </summary>
        [Category("Settings"),
        Description("The value of the field.")]
        public string Value
        {
            // KeepAlive holds this Field reachable until the native call returns, so finalisation
            // cannot release mIndirectObject during the call.
            get => XUtils.KeepAlive(this,mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
            set { mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); System.GC.KeepAlive(this); }
        }

        /// <summary>
        /// The type of the field.
        /// </summary>
        [Category("Settings"),
        Description("The type of the field.")]
        public FieldType FieldType
        {
            get
            {
                FieldType val = GetFieldType(mIndirectObject);
                 System.GC.KeepAlive(this);
                return val;
            }
        }

        /// <summary>
        /// The possible values for this field.
        /// </summary>
        [Category("Settings"),
        Description("The possible values for this field.")]
        public string[] Options
        {
            get
            {
                // The options are cached after the first read. A null result is not cached, so the
                // next read queries again.
                if (mOptions == null) mOptions = GetOptions();
                return mOptions;
            }
            set
            {
                // The selected indices entry is left as it is. The cache is dropped so the next
                // read gives the new options.
                SetOptions(value, null);
                mOptions = null;
            }
        }

        /// <summary>
        /// The fully qualified field name.
        /// </summary>
        [Category("Settings"),
        Description("The fully qualified field name.")]
        public string Name
        {
            get => XUtils.KeepAlive(this,mIndirectObject.get_PropString(ObjectMethod.FullName, 0));
        }

        /// <summary>
        /// The Page on which this field is located.
        /// </summary>
        [Category("Settings"),
        Description("The Page on which this field is located.")]
        public Page Page
        {
            // This gives null when the object under PageID is not a Page.
            get => mObjects == null ? null : mObjects[PageID] as Page;
            // The page is set on the single widget annotation. This throws if the field has none
            // or several.
            set => GetUnique().Page = value;
        }

        /// <summary>
        /// The ID of the Page on which this field is located.
        /// </summary>
        [Category("Settings"),
        Description("The ID of the Page on which this field is located.")]
        public virtual int PageID
        {
            get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
            // An ID that is not a Page object sets the page to null.
            set => Page = mObjects == null ? null : mObjects[value] as Page;
        }

        /// <summary>
        /// The Parent of this field.
        /// </summary>
        [Category("Settings"),
        Description("The Parent of this field.")]
        public Field Parent
        {
            get
            {
                IndirectObject iobj = ResolveObj(Atom.GetItem(Atom, am.bkh(-420760770)));
                if (iobj == null) return null;
                return Field.Create(iobj.ID, Soup);
            }
            set
            {
                // Null removes the entry instead of storing a null reference.
                if (value == null) Atom.RemoveItem(Atom, am.bkh(-420760770));
                else Atom.SetItem(Atom, am.bkh(-420760770), new RefAtom(value));
            }
        }

        /// <summary>
        /// The rectangle which defines the position and area of the annotation on the page.
        /// </summary>
        [Category("Settings"),
        Description("The rectangle which defines the position and area of the annotation on the page.")]
        public XRect Rect
        {
            // Effectively a redirect to the associated annot's Rect method.
            get => Doc == null ? new XRect(XUtils.KeepAlive(this,mIndirectObject.get_PropString(ObjectMethod.Rect, 0))) : GetAnnotations().Length == 1 ? GetAnnotations()[0].Rect : new XRect();
            set
            {
                // Null is rejected before the unique-annotation lookup, which would otherwise
                // throw its own range error.
                if (value == null) throw new NullReferenceException();
                GetUnique().Rect = value;
            }
        }

        /// <summary>
        /// All the immediate children of this field.
        /// </summary>
        [Category("Settings"),
        Description("All the immediate children of this field.")]
        public Fields Kids
        {
            get
            {
                // The child collection is created once and reused on later reads.
                if (mFields == null) mFields = new Fields(this);
                return mFields;
            }
        }

        /// <summary>
        /// Prepare document for drawing at the field location.
        /// </summary>
        [Category("Settings"),
        Description("Prepare document for drawing at the field location.")]
        public bool Focus() => XUtils.KeepAlive(this,mIndirectObject.get_PropBool(ObjectMethod.Focus, 0));

        /// <summary>
        /// Stamp this field into the document.
        /// </summary>
        [Category("Settings"),
        Description("Stamp this field into the document.")]
        public void Stamp()
        {
            // Don't do anything if this field is an orphan.
            // Fields can only be stamped into actual documents with some
            // physical ObjectID.
            if (ID == 0) return;

            // Resolve child IDs into usable field objects.
            List<Field> children = new List<Field>();
            // The visited set stops cycles in the Kids graph, and the depth of 100 bounds the
            // recursion.
            HashSet<int> set = new HashSet<int>();
            GetAllKidsAsFields(this, 100, set, children);

            // No infinite recursion allowed else fields will be stamped multiple times.
            if (!set.Contains(ID)) children.Add(this);

            // Stamp all child fields into the document.
            foreach (Field child in children)
            {
                // Children can have unusual IDs.
                // This includes ID == 0 or out of range values.
                if (child != null && child.ID != 0)
                {
                    // Children are listed before this field, so they are stamped and deleted
                    // first. Only objects for which StampSelf returns true are removed from the
                    // document.
                    if (child.StampSelf()) Doc.Delete(child.ID);
                }
            }
        }

        /// <summary>
        /// Gets all the Annotations referenced by this field or its children.
        /// </summary>
        [Category("Settings"),
        Description("Gets all the Annotations referenced by this field or its children.")]
        public Annotation[] GetAnnotations()
        {
            HashSet<int> annots = new HashSet<int>();
            // This walk includes this field's own ID, so a field that is also its own widget is
            // returned. Depth is unbounded and the set stops cycles. HashSet enumeration order is
            // not defined, so the result need not follow Kids order.
            getAllKidsAsIObjects(this, int.MaxValue, annots, null);
            List<Annotation> list = new List<Annotation>();
            foreach (int entry in annots)
            {
                Annotation annot = Doc.ObjectSoup[entry] as Annotation;
                if (annot != null) list.Add(annot);
            }
            return list.ToArray();
        }

        /// <summary>
        /// With bThrow set, this throws when there are no annotations or more than one. Without it,
        /// this returns null in both cases.
        /// </summary>
        private Annotation GetUnique(bool bThrow = true)
        {
            Annotation[] list = GetAnnotations();
            if (list.Length == 0 && bThrow) throw new System.ArgumentOutOfRangeException(am.bkh(-420758742));
            if (list.Length > 1 && bThrow) throw new System.ArgumentOutOfRangeException(am.bkh(-420758771));
            return list.Length == 1 ? list[0] : null;
        }

        /// <summary>
        /// Gets all the Fields that are descendents of this one.
        /// </summary>
        [Category("Settings"),
        Description("Gets all the Fields that are descendents of this one.")]
        public Field[] GetKids(int maximumDepth)
        {
            // Resolve child IDs into usable field objects.
            List<Field> children = new List<Field>();
            HashSet<int> set = new HashSet<int>();
            // The starting field is not included in the result.
            GetAllKidsAsFields(this, maximumDepth, set, children);
            return children.ToArray();
        }

        /// <summary>
        /// The partial field name.
        /// </summary>
        [Category("Settings"),
        Description("The partial field name.")]
        public string PartialName
        {
            // A missing name yields an empty string, never null. Setting null removes the entry.
            get => Soup.Convert.ToString(Atom, am.bkh(-420746848)) ?? string.Empty;
            set
            {
                if (value == null) Atom.RemoveItem(Atom, am.bkh(-420746848));
                else Atom.SetItem(Atom, am.bkh(-420746848), new StringAtom(value));
            }
        }

        /// <summary>
        /// The format for this field.
        /// </summary>
        [Category("Settings"),
        Description("The format for this field.")]
        public string Format
        {
            get => XUtils.KeepAlive(this,mIndirectObject.get_PropString(ObjectMethod.Format, 0));
        }

        /// <summary>
        /// Whether the field supports multiple selections.
        /// </summary>
        [Category("Settings"),
        Description("Whether the field supports multiple selections.")]
        public bool MultiSelect
        {
            get => XUtils.KeepAlive(this,mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0));
        }

        /// <summary>
        /// The Field Flags (Ff) entry.
        /// </summary>
        [Category("Settings"),
        Description("The Field Flags (Ff) entry.")]
        public FieldFlags Flags { get => (FieldFlags)Doc.GetInfoInt(ID, am.bkh(-420758701)); set => Doc.SetInfo(ID, am.bkh(-420758718), ((int)value).ToString()); }

        /// <summary>
        /// The quadding or alignment for the text.
        /// </summary>
        [Category("Settings"),
        Description("The quadding or alignment for the text.")]
        public AlignmentType TextAlignment
        {
            get
            {
                string str = GetInheritedValue(Doc, ID, am.bkh(-420758340));
                // A missing or empty value means Left. A non-numeric value makes int.Parse throw.
                // Numbers outside 0 to 2 cast to undefined enum values.
                return str != null && str.Length > 0 ? (AlignmentType)int.Parse(str) : AlignmentType.Left;
            }
            // This is written only on this field. Parents and the form keep their own inherited
            // values.
            set => Doc.SetInfo(ID, am.bkh(-420758354), ((int)value).ToString());
        }

        /// <summary>
        /// The default appearance (DA) used for the text.
        /// </summary>
        [Category("Settings"),
        Description("The default appearance (DA) used for the text.")]
        public ArrayAtom DefaultAppearance
        {
            get
            {
                string str = GetInheritedValue(Doc, ID, am.bkh(-420758373));
                return str != null ? ArrayAtom.FromContentStream(str) : null;
            }
            set
            {
                if (value == null)
                {
                    // Null writes an empty string, which the inherited lookup then treats as
                    // absent.
                    Doc.SetInfo(ID, am.bkh(-420758391), string.Empty);
                    return;
                }
                string str = value.ToString();
                Doc.SetInfo(ID, am.bkh(-420758277), str.Substring(1, str.Length - 2));
            }
        }

        /// <summary>
        /// The font used for the text.
        /// </summary>
        [Category("Settings"),
        Description("The font used for the text.")]
        public FontObject TextFont
        {
            get => GetDAStateFontAndSize(false)?.Item1;
        }

        /// <summary>
        /// The font size used for the text.
        /// </summary>
        [Category("Settings"),
        Description("The font size used for the text.")]
        public double? TextSize
        {
            get => GetDAStateFontAndSize(false)?.Item2;
        }

        private Tuple<FontObject, double> GetDAStateFontAndSize(bool bThrow)
        {
            Tuple<FontObject, double> value = null;
            try
            {
                var da = DefaultAppearance;
                if (da == null) return null;
                var stateList = OpAtom.Find(da, new string[] { am.bkh(-420770591) });
                if (stateList.Count == 0) throw new ArgumentException(am.bkh(-420758296));
                var lastState = stateList[stateList.Count - 1];
                // Only the last occurrence of the operator is read, because a later one overrides
                // earlier ones in the content stream. Its parameters are expected to be a name and
                // then a size.
                var lastStateParams = OpAtom.GetParameters(da, lastState.Item2); // name, size
                if (lastStateParams == null) throw new ArgumentException(am.bkh(-420758329));
                // A first parameter that is not a name, or a second that is not a number, throws
                // on the cast. Like every failure in this block, that error becomes a null result
                // when bThrow is false.
                int fontID = Doc.GetInfoInt(Doc.Root, am.bkh(-420758524) + ((NameAtom)lastStateParams[0]).Text + am.bkh(-420773753));
                if (fontID == 0) throw new ArgumentException(am.bkh(-420758432));
                FontObject fo = Doc.ObjectSoup[fontID] as FontObject;
                if (fo == null) throw new ArgumentException(am.bkh(-420758098));
                value = new Tuple<FontObject, double>(fo, ((NumAtom)lastStateParams[1]).Real);
            }
            catch { if (bThrow) throw; }
            return value;
        }

        /// <summary>
        /// Sets the font and font size to be used for text.
        /// </summary>
        [Category("Operation"),
        Description("Sets the font and font size to be used for text.")]
        public void SetFont(FontObject font, double size)
        {
            string key = font != null ? Doc.Form.AddResource(font, am.bkh(-420770329), am.bkh(-420758018)) : null;
            int startPos = 0;
            var da = DefaultAppearance;
            if (da != null)
            {
                var stateList = OpAtom.Find(da, new string[] { am.bkh(-420770591) });
                int endPos = stateList.Count > 0 ? stateList[stateList.Count - 1].Item2 + 1 : 0;
                if (endPos > 0)
                {
                    // This assumes the operator takes exactly two operands, a name and a size.
                    // With the operator at index 5, endPos is 6 and startPos is 3, so indices 3 to
                    // 5 are removed. Max(0) keeps the start in range when fewer items come before
                    // the operator.
                    startPos = System.Math.Max(0, endPos - 3);
                    da.RemoveRange(startPos, endPos - startPos);
                }
            }
            if (font != null)
            {
                if (da == null) da = new ArrayAtom();
                // All three inserts go in at the same index in reverse order, so the result reads
                // key, size, operator. A null font only removes the old operator and adds nothing.
                da.Insert(startPos, new OpAtom(am.bkh(-420770591)));
                da.Insert(startPos, new NumAtom(size));
                da.Insert(startPos, new NameAtom(key));
            }
            // This is written back even when da is null, which clears the entry through the
            // setter's null branch.
            DefaultAppearance = da;
        }

        /// <summary>
        /// The color used for the text.
        /// </summary>
        [Category("Settings"),
        Description("The color used for the text.")]
        public XColor TextColor
        {
            get
            {
                // The colour is built once from the appearance and cached. The handler is
                // registered so this field is notified when the returned colour is changed.
                if (mTextColor == null)
                {
                    // Get color information from the DefaultAppearance
                    var da = DefaultAppearance;
                    if (da != null) mTextColor = XColor.FromContentStream(da);

                    // Set the default to black if no information available.
                    if (mTextColor == null) mTextColor = XColor.FromGray(0);

                    // Assign a change handler.
                    mTextColor.SetOnChangeHandler(TextColorChanged, this);
                }
                return mTextColor;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(am.bkh(-420736253));
                var da = DefaultAppearance;
                int i = da == null ? -1 : XColor.GetLastColorOperator(da);
                if (i >= 0)
                {
                    // The operands come before the operator, so the start moves back by their
                    // count. With the operator at 7 and three operands, i becomes 4, items 4 to 7
                    // are removed and the new colour is inserted at 4.
                    Atom[] sub = OpAtom.GetParameters(da, i);
                    int cnt = sub != null ? sub.Length : 0;
                    i -= cnt;
                    da.RemoveRange(i, cnt + 1);
                }
                else if (da != null)
                    i = da.Count;
                else
                {
                    da = new ArrayAtom();
                    i = 0;
                }
                value.InsertSetColorOperator(da, i, false);
                // The cached colour is dropped only if a different object is assigned. The next
                // get rebuilds it from the updated appearance. Assigning the cached object itself
                // keeps it.
                if (mTextColor != null && !object.ReferenceEquals(value, mTextColor))
                {
                    mTextColor.Dispose();
                    mTextColor = null;
                }
                DefaultAppearance = da;
            }
        }

        /// <summary>
        /// Update the Appearance Stream for all the Annotations associated with this field.
        /// </summary>
        [Category("Settings"),
        Description("Update the Appearance Stream for all the Annotations associated with this field.")]
        public void UpdateAppearance()
        {
            Annotation[] list = GetAnnotations();
            foreach (Annotation annot in list) annot.UpdateAppearance();
        }

        // Search up the chain of parents looking for a value which may be inherited. Eg. DA, Q.
        internal static string GetInheritedValue(Doc doc, int id, string name)
        {
            // Search up the chain of this objects parents.
            string val = string.Empty;
            // At most 100 levels are followed, so a loop in the parent chain cannot hang. If none
            // of them holds the value, the form-level entry is used.
            for (int cnt = 0; cnt < 100; cnt++)
            {
                val = doc.GetInfo(id, name);
                // An empty value, or one that ObjectUtils reports as a null, is treated as absent,
                // so the search moves on to the parent.
                if (val.Length > 0 && !ObjectUtils.NullIsReturned(val)) return val; // See if object has property defining a value.
                id = doc.GetInfoInt(id, am.bkh(-420758048));
                // A parent ID of 0 means the top of the chain.
                if (id == 0) break; // No more parents?
            }

            // As a last resort, the AcroForm.
            val = doc.GetInfo(doc.Root, am.bkh(-420758058) + name);
            // This may return null when neither the chain nor the form defines the value.
            return Internal.ObjectUtils.GetNullableString(val);
        }

        // Walk through child items and collect them as fields.
        internal static void GetAllKidsAsFields(Field parent, int depth, HashSet<int> set, List<Field> fields)
        {
            // Each level lowers the depth. A depth of 1 returns immediate children only, and 0 or
            // less returns nothing.
            if (parent == null || depth <= 0) return;

            // Find children of this object.
            foreach (Field child in parent.Kids)
            {
                // Ignore any objects which have already been added.
                if (child != null && !set.Contains(child.ID))
                {
                    // The set is shared across the whole walk, so a field reachable by two paths
                    // is listed once. The starting field is never added.
                    set.Add(child.ID);
                    fields.Add(child);
                    GetAllKidsAsFields(child, depth - 1, set, fields);
                }
            }
        }

        /// <summary>
        /// Unlike GetAllKidsAsFields, this records the parent itself and marks it as visited on
        /// entry. Pass a null list to collect IDs only.
        /// </summary>
        private static void getAllKidsAsIObjects(IndirectObject parent, int depth, HashSet<int> set, List<IndirectObject> iobjects)
        {
            if (depth <= 0 || parent == null) return;
            if (set.Contains(parent.ID)) return;
            set.Add(parent.ID);
            if (iobjects != null) iobjects.Add(parent);
            // A Kids entry that is missing or is not an array ends the walk at this object.
            ArrayAtom kids = parent.Resolve(Atom.GetItem(parent.Atom, am.bkh(-420772470))) as ArrayAtom;
            if (kids != null)
            {
                for (int pos = 0; pos < kids.Count; pos++)
                    getAllKidsAsIObjects(parent.ResolveObj(kids[pos]), depth - 1, set, iobjects);
            }
        }

        /// <summary>
        /// This returns null when the ID does not resolve. Signature fields get the Signature
        /// subclass, so callers should test the runtime type.
        /// </summary>
        internal static Field Create(int id, ObjectSoup soup)
        {
            Field result;
            NIndirectObject inIndirectObject = soup.GetObjectPtr(id);
            if (inIndirectObject.IsNull)
                result = null;
            else
                if (GetFieldType(inIndirectObject) == FieldType.Signature)
                    result = new Signature(inIndirectObject, soup);
                else
                    result = new Field(inIndirectObject, soup);
            return result;
        }

        internal static FieldType GetFieldType(Internal.NIndirectObject inIndirectObject)
        {
            string str = inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
            FieldType type = FieldType.Unknown;
            // A null or unrecognised type gives Unknown.
            if (str == am.bkh(-420758265)) type = FieldType.Text; else if (str == am.bkh(-420758158)) type = FieldType.List;
            else if (str == am.bkh(-420758241)) type = FieldType.Radio; else if (str == am.bkh(-420758261)) type = FieldType.Combo;
            else if (str == am.bkh(-420758228)) type = FieldType.Checkbox;
            else if (str == am.bkh(-420758167)) type = FieldType.Signature;
            else if (str == am.bkh(-420758209)) type = FieldType.Pushbutton;
            return type;
        }

        internal bool StampSelf()
        {
            // Only annotations are actually stamped. A non-annotation with a known field type
            // still returns true, so Stamp deletes it. A non-annotation of unknown type is kept.
            bool isannot = mObjects[ID] is Annotation;
            if (isannot) mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
            bool retVal = isannot || GetFieldType(mIndirectObject) != FieldType.Unknown;
            GC.KeepAlive(this);
            return retVal;
        }

        internal string[] GetOptions()
        {
            string str = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
            GC.KeepAlive(this);
            if (str == null) return null;
            // A null string means there is no options entry. Otherwise the string is unescaped and
            // split on the separator.
            return Utilities.UnescapeStringToStringArray(str, am.bkh(-420773171));
        }

        internal void SetOptions(string[] options, int[] selected)
        {
            // A null array leaves the corresponding entry unchanged rather than clearing it.
            ComboFieldElement choice = new ComboFieldElement(this);
            if (options != null) choice.EntryOpt = new ArrayElement<Element>(ArrayAtom.FromStrings(options), this);
            if (selected != null) choice.EntryI = selected;
        }

        /// <summary>
        /// The export values for this field.
        /// </summary>
        [Category("Settings"),
        Description("The export values for this field.")]
        public string[] GetExportValues()
        {
            // The result has one item per entry and is empty when the entry is missing. An entry
            // may be a string or an array whose first item is taken. Anything else gives an empty
            // string.
            var exportatm = Resolve(Atom.GetItem(Atom, am.bkh(-420758183))) as ArrayAtom;
            int cnt = exportatm != null ? exportatm.Count : 0;
            string[] info = new string[cnt];
            for (int i = 0; i < cnt; i++)
            {
                var atm = Resolve(exportatm[i]);
                if (atm is ArrayAtom) atm = Resolve(Atom.GetItem(atm, 0));
                if (atm is StringAtom)
                    info[i] = ((StringAtom)atm).Text;
                else
                    info[i] = string.Empty;
            }
            return info;
        }

        /// <summary>
        /// Dispose of the Field.
        /// </summary>
        [Category("Settings"),
        Description("Dispose of the Field.")]
        protected override void Dispose(bool disposing)
        {
            // When disposing, the cached colour is disposed. On the finaliser path only its
            // handler is detached, since the colour may already have been finalised.
            if (mTextColor != null)
            {
                if (disposing)
                    mTextColor.Dispose();
                else
                    mTextColor.SetOnChangeHandler(null, null);
            }
            base.Dispose(disposing);
        }
    }
}
