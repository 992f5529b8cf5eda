using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A field in a PDF form.
	/// </summary>
	/// <remarks>
	/// <para>A field is part of a PDF form, and is typically an object that accepts user input. Unlike an Annotation, a Field is a purely abstract concept that describes a name, type, and value. You can also think of a Field as an object which can fire the events that are triggered by user input. In contrast, an Annotation is a visual representation of a Field, and may appear multiple times if a field has multiple instances.</para>
	/// <para>
	/// Field supports the well known keys: Count, Parent, Kids, T, and Subtype.
	/// </para>
	/// </remarks>
	/// <seealso cref="Doc.Form"/>
	[CategoryAttribute("Component"), DescriptionAttribute("A field in a PDF form.")]
	public class Field : IndirectObject, IEquatable<Field>
	{
		#region fields instance

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Fields mFields;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string[] mOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mTextColor;

		#endregion

		#region constructors static

		internal static Field Create(int id, ObjectSoup soup)
		{
			Field field = null;
			NIndirectObject obj = soup.GetObjectPtr(id);
			// A null object gives a null field, not an empty wrapper.
			if (obj.IsNull)
			{
				field = null;
			}
			else
			{
				// Signature fields get the Signature subclass, so callers can cast the result.
				if (GetFieldType(obj) == Objects.FieldType.Signature)
				{
					field = new Signature(obj, soup);
				}
				else
				{
					field = new Field(obj, soup);
				}
			}
			return field;
		}
		internal static FieldType GetFieldType(NIndirectObject inIndirectObject)
		{
			string fieldType = inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
            FieldType f = Objects.FieldType.Unknown;
            if (fieldType != null)
            {
                // The length only narrows the candidates; each branch still compares the whole
                // string. Null and any other length stay Unknown.
                switch (fieldType.Length)
                {
                    case 4:
                        {
                            if (am.bkh(-420758265) == fieldType)
                            {
                                f = Objects.FieldType.Text;
                            }
                            else if (am.bkh(-420758158) == fieldType)
                            {
                                f = Objects.FieldType.List;
                            }
                        }
                        break;
                    case 5:
                        {
                            if (am.bkh(-420758241) == fieldType) // Radio
                            {
                                f = Objects.FieldType.Radio;
                            }
                            else if (am.bkh(-420758261) == fieldType)  // Combo
                            {
                                f = Objects.FieldType.Combo;
                            }
                        }
                        break;
                    case 8:
                        {
                            if (am.bkh(-420758228) == fieldType)
                            {
                                f = Objects.FieldType.Checkbox;
                            }
                        }
                        break;
                    case 9:
                        {
                            if (am.bkh(-420758167) == fieldType)
                            {
                                f = Objects.FieldType.Signature;
                            }
                        }
                        break;
                    case 10:
                        {
                            if (am.bkh(-420758209) == fieldType)
                            {
                                f = Objects.FieldType.Pushbutton;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return f;
		}

		#endregion

		#region constructors

		internal Field(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		#endregion

		#region methods

		/// <summary>
		/// Test whether the two Fields are the same.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		/// <returns>True if the current Field is equal to the other Field, false otherwise.</returns>
		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two Fields are the same.")]
		public bool Equals(Field other)
		{
			// Equality is decided by the base IndirectObject comparison.
			return base.Equals((IndirectObject)other);
		}

		/// <summary>
		/// The value of the field.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The value of the field.")]
		public string Value
		{
			get
			{
				// GC.KeepAlive keeps this wrapper reachable until the native read has returned.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
			}
			set
			{
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The type of the field.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The type of the field.")]
		public FieldType FieldType
		{
			get
			{
                FieldType fx = GetFieldType(mIndirectObject);
                GC.KeepAlive(this);
                return fx;
			}
		}

		/// <summary>
		/// The possible values for this field.
		/// </summary>
		/// <remarks>
		/// The array returned is possibly the same array that was assigned to Options. Modifying the array in place will have no effect on the document.
		/// </remarks>
		[CategoryAttribute("Settings"), DescriptionAttribute("The possible values for this field.")]
		public string[] Options
		{
			get
			{
                // Read once and cached for later reads.
                if (mOptions == null)
                {
                    mOptions = GetOptions();
                }
                return mOptions;
            }
			set
			{
                SetOptions(value, null);
                mOptions = null;
            }
		}

		/// <summary>
		/// The fully qualified field name.
		/// </summary>
		/// <remarks>
		/// The value of T is often called the field name when there is only one immediate ancestor, and that ancestor has no T entry of its own.
		/// </remarks>
		[CategoryAttribute("Settings"), DescriptionAttribute("The fully qualified field name.")]
		public string Name
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0));
			}
		}

		/// <summary>
		/// The Page on which this field is located.
		/// </summary>
		/// <remarks>
		/// Page is a read/write property. You can read it to determine which Page this field is associated with, or you can assign a Page to set the annotation's page.
		/// </remarks>
		[CategoryAttribute("Settings"), DescriptionAttribute("The Page on which this field is located.")]
		public Page Page
		{
			get
			{
				// Without an object soup there is no page to look up.
				if (mObjects != null)
				{
					return mObjects[PageID] as Page;
				}
				return null;
			}
			set
			{
				// Requires exactly one annotation, otherwise this throws.
				Annotation a = GetSingleAnnotation(true);
				a.Page = value;
			}
		}

		/// <summary>
		/// The ID of the Page on which this field is located.
		/// </summary>
		/// <remarks>
		/// PageID is a read/write property. You can read it to determine which Page this field is associated with, or you can write it to explicitly set which Page should display the annotation.
		/// </remarks>
		[CategoryAttribute("Settings"), DescriptionAttribute("The ID of the Page on which this field is located.")]
		public virtual int PageID
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
			}
			set
			{
				// Routes through Page, so the same single-annotation rule applies.
				Page = (mObjects == null) ? null : mObjects[value] as Page;
			}
		}

		/// <summary>
		/// The Parent of this field.
		/// </summary>
		/// <value>The Parent of this field if one exists; otherwise; null.</value>
		[CategoryAttribute("Settings"), DescriptionAttribute("The Parent of this field.")]
		public Field Parent
		{
			get
			{
				IndirectObject obj = ResolveObj(Atom.GetItem(Atom, am.bkh(-420760770)));
				if (obj == null)
				{
					return null;
				}
				// Each read builds a fresh wrapper, so a Signature parent comes back as a
				// Signature.
				return Field.Create(obj.ID, Soup);
			}
			set
			{
                // if the parent is null clear the reference
                if (value == null)
                {
                    Atom.RemoveItem(Atom, am.bkh(-420760770));
                }
                else
                {
                    // set the Parent reference
                    Atom.SetItem(Atom, am.bkh(-420760770), new RefAtom(value));
                }
            }
		}

		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		/// <remarks>
		/// <para>Rect is the visual element of a Field, which is viewable as part of an Annotation.</para>
		/// <para>In the unusual case where a Field has more than one visual element, or none at all, reading Rect will return an empty rectangle. Likewise, you cannot assign Rect unless ABCpdf can do so unambiguously.</para>
		/// </remarks>
		[CategoryAttribute("Settings"), DescriptionAttribute("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
		{
			// Without a Doc the rectangle comes straight from this object. Otherwise it is read
			// only when there is exactly one annotation, and an empty rectangle is returned for
			// zero or several.
			get
            {
                if (Doc == null)
                {
                    return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
                }
                Annotation[] annotations = GetAnnotations();
                if (annotations.Length != 1)
                {
                    return new XRect();
                }
                return annotations[0].Rect;
            }
			set
            {
                // Null is rejected before the annotation lookup. That lookup throws unless there
                // is exactly one annotation.
                if (value == null)
                {
                    throw new NullReferenceException();
                }
                Annotation a = GetSingleAnnotation(true);
                a.Rect = value;
            }
		}

		/// <summary>
		/// All the immediate children of this field.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("All the immediate children of this field.")]
		public Fields Kids
		{
			get
			{
				// Built once on first use and then reused.
				if (mFields == null)
				{
					mFields = new Fields(this);
				}
				return mFields;
			}
		}

		/// <summary>
		/// Prepare document for drawing at the field location.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Prepare document for drawing at the field location.")]
		public bool Focus()
		{
			return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Focus, 0));
		}

		/// <summary>
		/// Stamp this field into the document.
		/// </summary>
		/// <remarks>
		/// <para>This function stamps the field and its kids into the document. Each stamped field is removed from the Form object hierarchy.</para>
		/// </remarks>
		[CategoryAttribute("Settings"), DescriptionAttribute("Stamp this field into the document.")]
		public void Stamp()
		{
			// An ID of 0 means the field has no object to stamp, so nothing is done.
			if (ID == 0)
				return;

            // collate the field and its kids.
            List<Field> fields = new List<Field>();
            var hashSet = new HashSet<int>();
            // Kids are gathered up to 100 levels deep. The set keeps a shared or cyclic kid from
            // being stamped twice.
            GetAllKidsAsFields(this, 100, hashSet, fields);
            // This field is added last so its descendants are stamped first. It is skipped when a
            // cycle has already brought it in as its own kid.
            if (!hashSet.Contains(ID))
                fields.Add(this);

            // Stamp all the fields if stampable.
            foreach (var f in fields)
            {
                if (f != null && f.ID != 0)
                {
                    // Only fields that StampSelf reports as stamped are deleted from the
                    // hierarchy. Untyped intermediate nodes stay.
                    if (f.StampSelf())
                    {
                        // Remove the field from the field hierarchy.
                        Doc.Delete(f.ID);
                    }
                }
            }
        }
        /// <summary>
        /// Only an object that is also an annotation draws itself into the page. A typed field
        /// without a widget still returns true, so the caller deletes it.
        /// </summary>
        internal bool StampSelf()
        {
            bool hasAnnot = mObjects[ID] is Annotation;
            if (hasAnnot)
                mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf14.Internal.ObjectMethod.Stamp, 0);

            bool f = hasAnnot || (FieldType != Objects.FieldType.Unknown);

            GC.KeepAlive(this);
            return f;
        }

        /// <summary>
        /// Gets all the Annotations referenced by this field or its children.
        /// </summary>
        /// <returns>A list of annotations.</returns>
        [CategoryAttribute("Settings"), DescriptionAttribute("Gets all the Annotations referenced by this field or its children.")]
        public Annotation[] GetAnnotations()
        {
            var ids = new System.Collections.Generic.HashSet<int>();
            // The depth is unbounded; the visited set alone stops the walk. This field's own ID is
            // included, so a merged field and widget object also yields its annotation.
            GetAnnotations(this, int.MaxValue, ids, null);
            var annotations = new System.Collections.Generic.List<Annotation>();
            foreach(var id in ids)
            {
                // Visited objects that are not annotations, such as intermediate field nodes, are
                // dropped.
                Annotation a = this.Doc.ObjectSoup[id] as Annotation;
                if (a != null) annotations.Add(a);
            }
            return annotations.ToArray();
        }

        /// <summary>
        /// With throwIfNotSingle, zero or several annotations throw. Without it, both cases give
        /// null.
        /// </summary>
        private Annotation GetSingleAnnotation(bool throwIfNotSingle)
        {
            Annotation[] a = GetAnnotations();
            if (a.Length == 0 && throwIfNotSingle) throw new ArgumentOutOfRangeException(am.bkh(-420758742));
            if (a.Length > 1 && throwIfNotSingle) throw new ArgumentOutOfRangeException(am.bkh(-420758771));
            if (a.Length != 1) return null;
            return a[0];
        }

        /// <summary>
        /// Gets all the Fields that are descendents of this one.
        /// </summary>
        /// <param name="maximumDepth">The maximum depth to scan in the field hierarchy.</param>
        /// <returns>A list of fields.</returns>
        [CategoryAttribute("Settings"), DescriptionAttribute("Gets all the Fields that are descendents of this one.")]
        public Field[] GetKids(int maximumDepth)
        {
            var fields = new System.Collections.Generic.List<Field>();
            GetAllKidsAsFields(this, maximumDepth, new System.Collections.Generic.HashSet<int>(), fields);
            return fields.ToArray();
        }

        internal static void GetAllKidsAsFields(Field parent, int depth,
                System.Collections.Generic.HashSet<int> set, System.Collections.Generic.List<Field> fields)
        {
            // A depth of 1 returns only the immediate kids, and 0 or less returns nothing. The
            // starting field is never put in the set.
            if (parent == null || depth <= 0) return;
            foreach(var kid in parent.Kids)
            {
                if (kid != null)
                {
                    // Skipping IDs already seen keeps a shared or cyclic kid from being listed or
                    // walked twice.
                    if (set.Contains(kid.ID)) continue;
                    set.Add(kid.ID);
                    fields.Add(kid);
                    GetAllKidsAsFields(kid, depth - 1, set, fields);
                }
            }
        }

        static void GetAnnotations(IndirectObject parent, int depth, System.Collections.Generic.HashSet<int> set,
                System.Collections.Generic.List<IndirectObject> fields)
        {
            // The visited set ends the walk on a cycle or a repeated kid. Each object is recorded
            // before its kids, so the order is depth-first, parent first.
            if (depth <= 0 || parent == null || set.Contains(parent.ID)) return;
            set.Add(parent.ID);
            if (fields != null) fields.Add(parent);
            ArrayAtom kids = parent.Resolve(Atom.GetItem(parent.Atom, am.bkh(-420772470))) as ArrayAtom;
            if (kids != null)
            {
                for (int i = 0; i < kids.Count; i++)
                {
                    IndirectObject obj = parent.ResolveObj(kids[i]);
                    GetAnnotations(obj, depth - 1, set, fields);
                }
            }
        }

		/// <summary>
		/// The partial field name.
		/// </summary>
		/// <remarks>
		/// The value of T is often called the field name when there is only one immediate ancestor, and that ancestor has no T entry of its own.
		/// </remarks>
		[CategoryAttribute("Settings"), DescriptionAttribute("The partial field name.")]
		public string PartialName
		{
			get
            {
                // A missing entry reads as an empty string, so absent and empty cannot be told
                // apart here.
                var value = Soup.Convert.ToString(Atom, am.bkh(-420746848));
                if (value != null)
                {
                    return value;
                }
                return string.Empty;
            }
			set
            {
                // Null removes the entry; an empty string is stored as an empty name.
                if (value == null)
                {
                    Atom.RemoveItem(Atom, am.bkh(-420746848));
                    return;
                }
                Atom.SetItem(Atom, am.bkh(-420746848), new StringAtom(value));
            }
		}

		/// <summary>
		/// The format for this field.
		/// </summary>
		/// <remarks>
		/// Values are a URI for a format or a blank string.
		/// </remarks>
		[CategoryAttribute("Settings"), DescriptionAttribute("The format for this field.")]
		public string Format
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Format, 0));
			}
		}

		/// <summary>
		/// Whether the field supports multiple selections.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether the field supports multiple selections.")]
		public bool MultiSelect
		{
			get
            {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0));
            }
		}

        /// <summary>
        /// Field Flags Enumeration.
        /// </summary>
        [CategoryAttribute("Settings"), DescriptionAttribute("Field Flags Enumeration.")]
        [FlagsAttribute()]
        public enum FieldFlags
        {
            /// <summary>
            /// Each member is a 1-based bit position shifted into place. Radio is bit 16, which is
            /// 1 &lt;&lt; 15 = 32768.
            /// </summary>
            ReadOnly = 1 << (1 - 1),
            Required = 1 << (2 - 1),
            NoExport = 1 << (3 - 1),
            NoToggleToOff = 1 << (15 - 1),
            Radio = 1 << (16 - 1),
            Pushbutton = 1 << (17 - 1),
            /// <summary>
            /// RadiosInUnison and RichText share bit 26. Which meaning applies depends on the field
            /// type.
            /// </summary>
            RadiosInUnison = 1 << (26 - 1),
            Multiline = 1 << (13 - 1),
            Password = 1 << (14 - 1),
            FileSelect = 1 << (21 - 1),
            DoNotSpellCheck = 1 << (23 - 1),
            DoNotScroll = 1 << (24 - 1),
            Comb = 1 << (25 - 1),
            RichText = 1 << (26 - 1),
            Combo = 1 << (18 - 1),
            Edit = 1 << (19 - 1),
            Sort = 1 << (20 - 1),
            MultiSelect = 1 << (22 - 1),
            CommitOnSelChange = 1 << (27 - 1)
        }

        /// <summary>
        /// Alignment or quadding of text within a field in a PDF form.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("QuaddingType Enumeration.")]
        public enum AlignmentType
        {
            /// <summary>
            /// Left aligned text.
            /// </summary>
            [System.ComponentModel.CategoryAttribute("Settings")]
            [System.ComponentModel.DescriptionAttribute("Left aligned text.")]
            Left = 0,
            /// <summary>
            /// Center aligned text.
            /// </summary>
            [System.ComponentModel.CategoryAttribute("Settings")]
            [System.ComponentModel.DescriptionAttribute("Center aligned text.")]
            Center = 1,
            /// <summary>
            /// Right aligned text.
            /// </summary>
            [System.ComponentModel.CategoryAttribute("Settings")]
            [System.ComponentModel.DescriptionAttribute("Right aligned text.")]
            Right = 2,
        }

        /// <summary>
        /// The Field Flags (Ff) entry.
        /// </summary>
        [CategoryAttribute("Settings"), DescriptionAttribute("The Field Flags (Ff) entry.")]
        public FieldFlags Flags
        {
            get
            {
                return (FieldFlags)Doc.GetInfoInt(ID, am.bkh(-420758701));
            }
            set
            {
                Doc.SetInfo(ID, am.bkh(-420758718), ((int)value).ToString());
            }
        }

		/// <summary>
		/// The quadding or alignment for the text.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The quadding or alignment for the text.")]
		public AlignmentType TextAlignment
		{
			get
            {
                string value = GetInheritedValue(Doc, ID, am.bkh(-420758340));
                // No value anywhere in the chain means Left. A non-numeric value makes int.Parse
                // throw.
                if (string.IsNullOrEmpty(value))
                {
                    return AlignmentType.Left;
                }
                return (AlignmentType)int.Parse(value);
            }
			set
            {
                Doc.SetInfo(ID, am.bkh(-420758354), ((int)value).ToString());
            }
		}

		/// <summary>
		/// The default appearance (DA) used for the text.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The default appearance string consists of PDF operators for setting text state or colour. For example, "/Helv 10 Tf 0 g" sets the font for text to Helvetia Size 10 and the colour for non-stroked operations to gray black.
		/// </para>
		/// </remarks>
		[CategoryAttribute("Settings"), DescriptionAttribute("The default appearance (DA) used for the text.")]
		public ArrayAtom DefaultAppearance
		{
			get
            {
                string text = GetInheritedValue(this.Doc, ID, am.bkh(-420758373));
                if (text == null) return null;
                return ArrayAtom.FromContentStream(text);
            }
			set
            {
                if (value == null)
                {
                    // Clearing stores an empty string rather than removing the entry.
                    Doc.SetInfo(ID, am.bkh(-420758391), string.Empty);
                    return;
                }
                // ToString yields the array in brackets, and the first and last characters are cut
                // off. "[/Helv 10 Tf 0 g]" is stored as "/Helv 10 Tf 0 g".
                string ss = value.ToString(); // "[ operators and parameters ]";
                Doc.SetInfo(ID, am.bkh(-420758277), ss.Substring(1, ss.Length - 2));
            }
		}

		/// <summary>
		/// The font used for the text.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The font used for the text.")]
		public FontObject TextFont
		{
			get
			{
                var i = GetFontAndSize(false);
                if (i == null) return null;
                return i.Item1;
            }
		}

		/// <summary>
		/// The font size used for the text.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The font size used for the text.")]
		public double? TextSize
		{
			get
            {
                var i = GetFontAndSize(false);
                if (i == null) return null;
                return i.Item2;
            }
		}
		
		/// <summary>
		/// Uses the last Tf in the appearance: its first operand is the resource name and its
		/// second is the size. Any lookup or cast failure inside the try gives null, unless buck is
		/// true, in which case the exception is rethrown.
		/// </summary>
		private Tuple<FontObject, double> GetFontAndSize(bool buck)
        {
            try
            {
                var da = this.DefaultAppearance;
                if (da == null) return null;
                var tfs = OpAtom.Find(da, new string[] { am.bkh(-420770591) });
                if (tfs.Count == 0) throw new ArgumentException(am.bkh(-420758296));
                var ps = OpAtom.GetParameters(da, tfs[tfs.Count - 1].Item2);
                if (ps == null) throw new ArgumentException(am.bkh(-420758329));
                // The font object is found by resource name through the document root. An ID of 0
                // means there is no such resource.
                int n = Doc.GetInfoInt(Doc.Root, am.bkh(-420758524) +
                        ((NameAtom)ps[0]).Text + am.bkh(-420773753));
                if (n == 0) throw new ArgumentException(am.bkh(-420758432));
                var font = Doc.ObjectSoup[n] as FontObject;
                if (font == null) throw new ArgumentException(am.bkh(-420758098));
                return new Tuple<FontObject, double>(font, ((NumAtom)ps[1]).Real);
            }
            catch
            {
                if (buck) throw;
                return null;
            }
		}

		/// <summary>
		/// Sets the font and font size to be used for text.
		/// </summary>
		/// <param name="font">The font to use for text.</param>
		/// <param name="size">The font size to use for the text.</param>
		/// <remarks>
		/// This function modifies the DefaultAppearance property. Setting the font to null will clear the existing font resource in DefaultAppearance.
		/// </remarks>
		[CategoryAttribute("Operation"), DescriptionAttribute("Sets the font and font size to be used for text.")]
		public void SetFont(FontObject font, Double size)
        {
            var nn = (font == null) ? null : Doc.Form.AddResource(font, am.bkh(-420770329), am.bkh(-420758018));
            int iSkip = 0;
            var oa = DefaultAppearance;
            if (oa != null)
            {
                var tfs = OpAtom.Find(oa, new string[] { am.bkh(-420770591) });
                // n is the index just past the last Tf operator, and iSkip backs up over at most
                // two operands. For "/Helv 10 Tf 0 g" the atoms are [/Helv, 10, Tf, 0, g], so Tf
                // sits at 2, n is 3, iSkip is 0 and three atoms go. A Tf at index 1 would remove
                // only two, and no atom before index 0 is ever touched.
                int n = (tfs.Count > 0) ? tfs[tfs.Count - 1].Item2 + 1 : 0;
                if (n > 0)
                {
                    iSkip = System.Math.Max(0, n - 3);
                    oa.RemoveRange(iSkip, n - iSkip);
                }
            }
            // With a null font the old Tf triple is only removed. If there was no appearance at
            // all, oa stays null and the setter stores an empty string.
            if (font != null)
            {
                if (oa == null) oa = new ArrayAtom();
                // Each insert goes at the same index, so they are written in reverse. The result
                // reads name, size, Tf, for example "/F1 12 Tf", in the place the old triple held.
                oa.Insert(iSkip, new OpAtom(am.bkh(-420770591)));
                oa.Insert(iSkip, new NumAtom(size));
                oa.Insert(iSkip, new NameAtom(nn));
            }
            this.DefaultAppearance = oa;
		}

		/// <summary>
		/// The color used for the text.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This property modifies the DefaultAppearance entry.
		/// </para>
		/// </remarks>
		[CategoryAttribute("Settings"), DescriptionAttribute("The color used for the text.")]
		public XColor TextColor
		{
			get
			{
				if (mTextColor == null)
				{
                    ArrayAtom oa = this.DefaultAppearance;
                    if (oa != null)
                    {
                        mTextColor = XColor.FromContentStream(oa);
                    }
                    if (mTextColor == null)
                    {
                        // With no appearance, or no colour operator in it, the colour reads as
                        // black gray 0 and is cached like any other value.
                        mTextColor = XColor.FromGray(0f);
                    }
                    // Changes made to the returned colour are written back through the setter.
                    // This way the appearance string follows the cached object.
                    mTextColor.SetOnChangeHandler((c, o) => ((Field)o).TextColor = c, this);
                }
                return mTextColor;
			}
			set
            {
                if (value == null) throw new ArgumentNullException
                        (am.bkh(-420833433));
                var oa = DefaultAppearance;
                int op = (oa == null) ? -1 : XColor.GetLastColorOperator(oa);
                if (op >= 0)
                {
                    var ps = OpAtom.GetParameters(oa, op);
                    int pc = (ps == null) ? 0 : ps.Length;
                    // The parameters sit just before the operator. For "/Helv 10 Tf 0 g", g is at
                    // 4 with one parameter, so op becomes 3 and two atoms are removed. The new
                    // colour then goes in at 3, in the same place as the old one.
                    op -= pc;  // remove existing non-stroke color operator + parameters
                    oa.RemoveRange(op, pc + 1);
                }
                else if (oa != null)
                {
                    op = oa.Count;
                }
                else
                {
                    oa = new ArrayAtom();
                    op = 0;
                }
                value.InsertSetColorOperator(oa, op, false);
                // A different XColor instance has been assigned, so the cached one is dropped and
                // the next read rebuilds it from the stored appearance. When the same instance is
                // assigned again it is kept, so its change handler stays live.
                if ((mTextColor != null) && (!object.ReferenceEquals(
                    value, mTextColor)))
                {
                    mTextColor.Dispose();
                    mTextColor = null;
                }
                this.DefaultAppearance = oa;
            }
		}

        /// <summary>
        /// Update the Appearance Stream for all the Annotations associated with this field.
        /// This will apply any graphical changes for annotations that are associated with this Field.
        /// </summary>
        /// <remarks>
        /// <para>When a Field value is changed, any corresponding Annotations are not updated them selves. This method will update all the Annotations associated with this field.</para>
        /// </remarks>
        [CategoryAttribute("Settings"), DescriptionAttribute("Update the Appearance Stream for all the Annotations associated with this field.")]
        public void UpdateAppearance()
        {
            Annotation[] annotations = GetAnnotations();
            // Annotations under kid fields are included, since GetAnnotations walks the whole
            // subtree.
            foreach (var annot in annotations)
            {
                annot.UpdateAppearance();
            }
        }

        #endregion

        #region internal static methods and helpers

        /// <summary>
        /// Walks up the Parent chain at most 100 levels, so a cyclic chain cannot loop forever.
        /// Past that, or at a field with no parent, it falls back to the form-level entry of the
        /// same name.
        /// </summary>
        internal static string GetInheritedValue(Doc doc, int id, string name)
        {
            // Inherites from field or parent.
            string result = string.Empty;
            for (int i = 0; (i < 100); i++)
            {
                result = doc.GetInfo(id, name);
                // An entry counts only when it is non-empty and is not the null marker. Otherwise
                // the search moves on to the parent.
                if ((result.Length > 0) && (!ObjectUtils.NullIsReturned(result)))
                {
                    return result;
                }
                id = doc.GetInfoInt(id, am.bkh(-420758048));
                if (id == 0)
                {
                    break;
                }
            }
            // Inherites from form.
            result = doc.GetInfo(doc.Root, am.bkh(-420758058) + name);
            return ObjectUtils.GetNullableString(result);
        }

        #endregion

        #region private methods

        internal string[] GetOptions()
        {
            // Retrieve concatenated options.
            string s = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
            GC.KeepAlive(this);
            // Null when the field has no options. Otherwise the escaped, concatenated string is
            // split back into items.
            if (s == null) return null;
            return Utilities.UnescapeStringToStringArray(s, am.bkh(-420773171));
        }

        internal void SetOptions(string[] options, int[] selected)
        {
            var ce = new ComboFieldElement(this);
            // A null argument leaves that entry as it is.
            if (options != null)
            {
                ce.EntryOpt = new ArrayElement<Element>(ArrayAtom.FromStrings(options), this);
            }
            if (selected != null)
            {
                ce.EntryI = selected;
            }
        }

        /// <summary>
        /// The export values for this field.
        /// </summary>
        /// <remarks>
        /// <para>Return the export values for this field. These may differ from the options &amp; selections. </para>
        /// </remarks>
        [CategoryAttribute("Settings"), DescriptionAttribute("The export values for this field.")]
		public string[] GetExportValues()
        {
            // A missing or non-array entry yields an empty array rather than null.
            ArrayAtom arr = this.Resolve(Atom.GetItem(Atom, am.bkh(-420758183))) as ArrayAtom;

            int len = (arr != null) ? arr.Count : 0;
            string[] exportValues = new string[len];
            for (int i = 0; (i < len); i++)
            {
                Atom a = this.Resolve(arr[i]);
                // An entry given as an array uses its first element as the export value.
                if (a is ArrayAtom)
                {
                    a = Resolve(Atom.GetItem(a, 0));
                }
                if (a is StringAtom)
                {
                    exportValues[i] = ((StringAtom)a).Text;
                }
                else
                {
                    // Entries that are not strings become empty strings, so indexes still line up
                    // with the source array.
                    exportValues[i] = string.Empty;
                }
            }

            return exportValues;
        }

		#endregion

		#region IDisposable Methods

		/// <summary>
		/// Dispose of the Field.
		/// </summary>
		/// <param name="disposing">False if called by Finalize.</param>
		[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the Field.")]
		protected override void Dispose(Boolean disposing)
		{
			if (mTextColor != null)
			{
				// On finalization the cached colour is only detached from its handler, because
				// other managed objects may already have been finalized.
				if (disposing)
					mTextColor.Dispose();
				else
					mTextColor.SetOnChangeHandler(null, null);
			}
			base.Dispose(disposing);
		}

		#endregion

	}

	internal sealed class FieldEnumerator : IEnumerator<Field>, IDisposable
	{
		#region fields instance

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Fields mCollection;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Field mCurrent;

		#endregion

		#region constructors

		public FieldEnumerator(Fields col)
		{
			mCollection = col;
			mIndex = -1;
			// The count is taken once. MoveNext throws if the collection's count changes during
			// enumeration.
			mCount = mCollection.Count;
			mCurrent = null;
		}

		#endregion

		#region IDisposable Methods

		void IDisposable.Dispose()
		{
		}

		#endregion

		#region IEnumerator methods

		public Field Current
		{
			get
            {
                // Current is only valid after a successful MoveNext, and it throws before the
                // first call or past the end.
                if (mIndex < 0 || mIndex >= mCount) throw new InvalidOperationException();
                return mCurrent;
            }
		}

		Object IEnumerator.Current
		{
			get
            {
                return this.Current;
            }
		}

		public Boolean MoveNext()
        {
            mIndex++;
            mCurrent = null;
            // The check runs before the bounds test, so a changed collection throws even on the
            // final call.
            if (mCount != mCollection.Count) throw new InvalidOperationException(am.bkh(-420789455));
            if (mIndex < 0 || mIndex >= mCount) return false;
            mCurrent = mCollection[mIndex];
            return true;
        }

		public void Reset()
		{
			mIndex = -1;
			mCurrent = null;
		}

		#endregion

	}
}
