namespace WebAlvetor.ABCpdf12.Objects
{
	using System;
	using System.IO;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf14;
	using WebAlvetor.ABCpdf14.Internal;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Elements;

	/// <summary>
	/// A field in a PDF form.
	/// </summary>
	[
	Category("Component"),
	Description("A field in a PDF form.")
	]
	public class Field : IndirectObject, IEquatable<Field>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Fields mFields;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string[] mOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mTextColor;

		internal Field(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>
		/// Test whether the two Fields are the same.
		/// </summary>
		[
		Category("Settings"),
		Description("Test whether the two Fields are the same.")
		]
		public bool Equals(Field other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// The value of the field.
		/// </summary>
		[
		Category("Settings"),
		Description("The value of the field.")
		]
		public string Value
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); }
			// GC.KeepAlive keeps this wrapper reachable until the native call has returned, so
			// finalization cannot release the underlying object during the call.
			set { mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); GC.KeepAlive(this); }
		}

		/// <summary>
		/// The type of the field.
		/// </summary>
		[
		Category("Settings"),
		Description("The type of the field.")
		]
		public FieldType FieldType
		{
			get 
			{ 
				FieldType fieldType = GetFieldType(mIndirectObject); 
				GC.KeepAlive(this); 
				return fieldType; 
			}
		}

		/// <summary>
		/// The possible values for this field.
		/// </summary>
		[
		Category("Settings"),
		Description("The possible values for this field.")
		]
		public string[] Options
		{
			// The options are read once and cached for later calls.
			get { if (mOptions == null) mOptions = GetOptions(); return mOptions; }
			set { SetOptions(value, null); mOptions = null; }
		}

		/// <summary>
		/// The fully qualified field name.
		/// </summary>
		[
		Category("Settings"),
		Description("The fully qualified field name.")
		]
		public string Name
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); }
		}

		/// <summary>
		/// The Page on which this field is located.
		/// </summary>
		[
		Category("Settings"),
		Description("The Page on which this field is located.")
		]
		public Page Page
		{
			get { return (mObjects == null) ? null : mObjects[PageID] as Page; }
			set { getSingleAnnotation(true).Page = value; }
		}

		/// <summary>
		/// The ID of the Page on which this field is located.
		/// </summary>
		[
		Category("Settings"),
		Description("The ID of the Page on which this field is located.")
		]
		public virtual int PageID
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); }
			// An ID that does not resolve to a Page sets the page to null.
			set { Page = (mObjects == null) ? null : (mObjects[value] as Page); }
		}

		/// <summary>
		/// The Parent of this field.
		/// </summary>
		[
		Category("Settings"),
		Description("The Parent of this field.")
		]
		public Field Parent
		{
			get 
			{ 
				IndirectObject parent = ResolveObj(Atom.GetItem(Atom, am.bkh(-420760770)));
				// The parent comes back as a new wrapper, a Signature when its type says so.
				return (parent == null) ? null : Create(parent.ID, Soup);
			}
			set
			{
				if (value == null) Atom.RemoveItem(Atom, am.bkh(-420760770));
				else Atom.SetItem(Atom, am.bkh(-420760770), new RefAtom(value));
			}
		}

		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[
		Category("Settings"),
		Description("The rectangle which defines the position and area of the annotation on the page.")
		]
		public XRect Rect
		{
			get 
			{ 
				// Without a Doc, the rectangle is read straight from the underlying object.
				// Otherwise it is defined only when exactly one annotation exists, and an empty
				// rectangle is returned when there are none or several.
				if (Doc == null) return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
				Annotation[] annots = GetAnnotations();
				return (annots.Length == 1) ? annots[0].Rect : new XRect();
			}
			// Like Page, setting needs exactly one annotation. None or several throw
			// ArgumentOutOfRangeException.
			set { if (value == null) throw new NullReferenceException(); getSingleAnnotation(true).Rect = value; }
		}

		/// <summary>
		/// All the immediate children of this field.
		/// </summary>
		[
		Category("Settings"),
		Description("All the immediate children of this field.")
		]
		public Fields Kids
		{
			get 
			{ 
				if (mFields == null) mFields = new Fields(this);
				return mFields;
			}
		}

		/// <summary>
		/// Prepare document for drawing at the field location.
		/// </summary>
		[
		Category("Settings"),
		Description("Prepare document for drawing at the field location.")
		]
		public bool Focus()
		{
			return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Focus, 0));
		}

		/// <summary>
		/// Stamp this field into the document.
		/// </summary>
		[
		Category("Settings"),
		Description("Stamp this field into the document.")
		]
		public void Stamp()
		{
			// An object without an ID is left alone. Descendants are gathered first, up to 100
			// levels deep. The field itself is added last, unless a cycle in the Kids tree already
			// listed it.
			if (ID == 0) return;
			List<Field> allKids = new List<Field>();
			HashSet<int> listed = new HashSet<int>();
			GetAllKidsAsFields(this, 100, listed, allKids);
			if (!listed.Contains(ID)) allKids.Add(this);
			// Each entry whose StampSelf reports true is deleted after stamping, so a field of
			// known type is removed even when it is not itself an annotation.
			foreach (Field kid in allKids)
				if (kid != null && kid.ID != 0 && kid.StampSelf())
					Doc.Delete(kid.ID);
		}

		/// <summary>
		/// Gets all the Annotations referenced by this field or its children.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets all the Annotations referenced by this field or its children.")
		]
		public Annotation[] GetAnnotations()
		{
			HashSet<int> listed = new HashSet<int>();
			FindAnnotations(this, int.MaxValue, listed, null);
			List<Annotation> list = new List<Annotation>();
			foreach (int id in listed)
			{
				// Listed objects that are not annotations are skipped.
				Annotation annotation = Doc.ObjectSoup[id] as Annotation;
				if (annotation != null)
					list.Add(annotation);
			}
			return list.ToArray();
		}
		/// <summary>
		/// Gets single associated Annotation
		/// </summary>
		/// <param name="throwOnInvalid">When true, when no annotation/multiple annotations are encountered, an appropriate exception will be thrown.</param>
		private Annotation getSingleAnnotation(bool throwOnInvalid)
		{
			// With throwOnInvalid false, zero or several annotations both give null.
			Annotation[] annots = GetAnnotations();
			if (annots.Length == 0 && throwOnInvalid) throw new ArgumentOutOfRangeException(am.bkh(-420758742));
			if (annots.Length > 1 && throwOnInvalid) throw new ArgumentOutOfRangeException(am.bkh(-420758771));
			return (annots.Length == 1) ? annots[0] : null;
		}

		/// <summary>
		/// Gets all the Fields that are descendents of this one.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets all the Fields that are descendents of this one.")
		]
		public Field[] GetKids(int maximumDepth)
		{
			List<Field> fields = new List<Field>();
			GetAllKidsAsFields(this, maximumDepth, new HashSet<int>(), fields);
			return fields.ToArray();
		}

		/// <summary>
		/// The partial field name.
		/// </summary>
		[
		Category("Settings"),
		Description("The partial field name.")
		]
		public string PartialName
		{
			get { string name = Soup.Convert.ToString(Atom, am.bkh(-420746848)); return (name == null) ? string.Empty : name; }
			set { if (value == null) Atom.RemoveItem(Atom, am.bkh(-420746848)); else Atom.SetItem(Atom, am.bkh(-420746848), new StringAtom(value)); }
		}

		/// <summary>
		/// The format for this field.
		/// </summary>
		[
		Category("Settings"),
		Description("The format for this field.")
		]
		public string Format
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Format, 0)); }
		}

		/// <summary>
		/// Whether the field supports multiple selections.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether the field supports multiple selections.")
		]
		public bool MultiSelect
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0)); }
		}

		/// <summary>
		/// Field Flags Enumeration.
		/// </summary>
		[
		Flags,
		Category("Settings"),
		Description("Field Flags Enumeration.")
		]
		public enum FieldFlags : int
		{
			ReadOnly = 0x1,
			Required = 0x2,
			NoExport = 0x4,

			NoToggleToOff = 0x4000,
			Radio = 0x8000,
			Pushbutton = 0x10000,
			/// <summary>
			/// Some bits are shared between field types: RadiosInUnison and RichText are both
			/// 0x2000000, so the meaning of a bit depends on FieldType.
			/// </summary>
			RadiosInUnison = 0x2000000,

			Multiline = 0x00001000,
			Password = 0x00002000,
			FileSelect = 0x00100000,
			DoNotSpellCheck = 0x00400000,
			DoNotScroll = 0x00800000,
			Comb = 0x01000000,
			RichText = 0x02000000,

			Combo = 0x00020000,
			Edit = 0x00040000,
			Sort = 0x00080000,
			MultiSelect = 0x00200000,
			CommitOnSelChange = 0x04000000,
		};

		/// <summary>
		/// The Field Flags (Ff) entry.
		/// </summary>
		[
		Category("Settings"),
		Description("The Field Flags (Ff) entry.")
		]
		public FieldFlags Flags
		{
			get { return (FieldFlags)Doc.GetInfoInt(ID, am.bkh(-420758701)); }
			set { Doc.SetInfo(ID, am.bkh(-420758718), ((int)value).ToString()); }
		}

		/// <summary>
		/// QuaddingType Enumeration.
		/// </summary>
		[
		Category("Settings"),
		Description("QuaddingType Enumeration.")
		]
		public enum AlignmentType : int
		{
			/// <summary>
			/// Left aligned text.
			/// </summary>
			[
			Category("Settings"),
			Description("Left aligned text.")
			]
			Left = 0,
			/// <summary>
			/// Center aligned text.
			/// </summary>
			[
			Category("Settings"),
			Description("Center aligned text.")
			]
			Center = 1,
			/// <summary>
			/// Right aligned text.
			/// </summary>
			[
			Category("Settings"),
			Description("Right aligned text.")
			]
			Right = 2,
		};

		/// <summary>
		/// The quadding or alignment for the text.
		/// </summary>
		[
		Category("Settings"),
		Description("The quadding or alignment for the text.")
		]
		public AlignmentType TextAlignment
		{
			// An empty or missing inherited value means Left. Any other value must parse as an integer, or
			// int.Parse throws.
			get { string value = GetInheritedValue(Doc, ID, am.bkh(-420758340)); return string.IsNullOrEmpty(value) ? AlignmentType.Left : (AlignmentType)int.Parse(value); }
			set { Doc.SetInfo(ID, am.bkh(-420758354), ((int)value).ToString()); }
		}

		/// <summary>
		/// The default appearance (DA) used for the text.
		/// </summary>
		[
		Category("Settings"),
		Description("The default appearance (DA) used for the text.")
		]
		public ArrayAtom DefaultAppearance 
		{ 
			get 
			{
				string value = GetInheritedValue(Doc, ID, am.bkh(-420758373));
				return (value == null) ? null : ArrayAtom.FromContentStream(value);
			}
			set
			{
				// Clearing stores an empty string rather than removing the entry.
				if (value == null) { Doc.SetInfo(ID, am.bkh(-420758391), string.Empty); return; }
				string text = value.ToString();
				// The first and last characters of the array's text form are dropped, so only the
				// contents between them are stored.
				Doc.SetInfo(ID, am.bkh(-420758277), text.Substring(1, text.Length - 2));
			}
		}

		Tuple<FontObject, double> getFontParameters(bool throwOnInvalid)
		{
			// Any failure is caught, including a first or second operand of the wrong atom type.
			// With throwOnInvalid false, the caller gets null instead of an exception.
			try
			{
				ArrayAtom arr = DefaultAppearance;
				// No default appearance gives null rather than an exception, even when
				// throwOnInvalid is set.
				if (arr == null) return null;
				IList<Tuple<string, int>> ops = OpAtom.Find(arr, new string[] { am.bkh(-420770591) });
				if (ops.Count == 0) throw new ArgumentException(am.bkh(-420758296));
				// Only the last font operator counts, as a later one overrides earlier ones in a
				// content stream.
				Atom[] parameters = OpAtom.GetParameters(arr, ops[ops.Count - 1].Item2);
				if (parameters == null) throw new ArgumentException(am.bkh(-420758329));
				int id = Doc.GetInfoInt(Doc.Root, am.bkh(-420758524) + ((WebAlvetor.ABCpdf12.Atoms.NameAtom)parameters[0]).Text + am.bkh(-420773753));
				// Zero means the named font is not present in the resources looked up under the
				// document root.
				if (id == 0) throw new ArgumentException(am.bkh(-420758432));
				FontObject font = Doc.ObjectSoup[id] as FontObject;
				if (font == null) throw new ArgumentException(am.bkh(-420758098));
				return new Tuple<FontObject, double>(font, ((WebAlvetor.ABCpdf12.Atoms.NumAtom)parameters[1]).Real);
			}
			catch
			{
				if (throwOnInvalid)
					throw;
				return null;
			}
		}

		/// <summary>
		/// The font used for the text.
		/// </summary>
		[
		Category("Settings"),
		Description("The font used for the text.")
		]
		public FontObject TextFont
		{
			get
			{
				Tuple<FontObject, double> parameters = getFontParameters(false);
				return parameters == null ? null : parameters.Item1;
			}
		}

		/// <summary>
		/// The font size used for the text.
		/// </summary>
		[
		Category("Settings"),
		Description("The font size used for the text.")
		]
		public double? TextSize
		{
			get
			{
				Tuple<FontObject, double> parameters = getFontParameters(false);
				return parameters == null ? (double?)null : parameters.Item2;
			}
		}

		/// <summary>
		/// Sets the font and font size to be used for text.
		/// </summary>
		[
		Category("Operation"),
		Description("Sets the font and font size to be used for text.")
		]
		public void SetFont(FontObject font, double size)
		{
			string fontName = font == null ? null : Doc.Form.AddResource(font, am.bkh(-420770329), am.bkh(-420758018));
			int start = 0;
			ArrayAtom arr = DefaultAppearance;
			if (arr != null)
			{
				IList<Tuple<string, int>> ops = OpAtom.Find(arr, new string[] { am.bkh(-420770591) });
				// end is one past the last font operator. Its two operands are taken to sit just
				// before it, so start backs up three slots, clamped at zero. With the operator at
				// index 5, end is 6 and items 3 to 5 are removed.
				int end = ops.Count > 0 ? ((ops[ops.Count - 1]).Item2 + 1) : 0;
				if (end > 0) { start = Math.Max(0, end - 3); arr.RemoveRange(start, end - start); }
			}
			if (font != null)
			{
				if (arr == null) arr = new ArrayAtom();
				// Every insert goes at the same index, so inserting operator, size, then name
				// leaves them as name, size, operator. A null font only removes the old setting.
				arr.Insert(start, new OpAtom(am.bkh(-420770591)));
				arr.Insert(start, new NumAtom(size));
				arr.Insert(start, new NameAtom(fontName));
			}
			DefaultAppearance = arr;
		}

		/// <summary>
		/// The color used for the text.
		/// </summary>
		[
		Category("Settings"),
		Description("The color used for the text.")
		]
		public XColor TextColor
		{
			get
			{
				if (mTextColor == null)
				{
					ArrayAtom arr = DefaultAppearance;
					if (arr != null) mTextColor = XColor.FromContentStream(arr);
					// according the spec the text color defaults to black but this is not mandated explicitly, and acrobat doesn't seem to initialize it
					if (mTextColor == null) mTextColor = XColor.FromGray(0);
					// Any later change to the cached colour is written back into the default
					// appearance. The field is passed as handler state and recovered from the
					// first argument.
					mTextColor.SetOnChangeHandler((c, args) => { Field field = c as Field; (field.DefaultAppearance, _) = field.mTextColor.InsertSetColorOperator(field.DefaultAppearance, false); }, this);
				}
				return mTextColor;
			}
			set
			{
				if (value == null) throw new ArgumentNullException(am.bkh(-420778570));
				ArrayAtom arr = DefaultAppearance;
				// Without an existing colour operator, the new one is appended at the end, or
				// starts a new array when there is no default appearance.
				int pos = (arr == null) ? -1 : XColor.GetLastColorOperator(arr);
				if (pos >= 0)
				{
					Atom[] parameters = OpAtom.GetParameters(arr, pos);
					int numParameters = (parameters == null) ? 0 : parameters.Length;
					// Operands sit directly before their operator. With the colour operator at
					// index 7 taking three operands, pos becomes 4 and items 4 to 7 are removed.
					// The new colour is then written at 4.
					pos -= numParameters; arr.RemoveRange(pos, numParameters + 1);
				}
				else if (arr != null) pos = arr.Count;
				else { arr = new ArrayAtom(); pos = 0; }
				value.InsertSetColorOperator(arr, pos, false);
				// A cached colour that differs from the new value is disposed and dropped, so the
				// next read rebuilds it from the updated default appearance.
				if (mTextColor != null && !ReferenceEquals(value, mTextColor)) { mTextColor.Dispose(); mTextColor = null; }
				DefaultAppearance = arr;
			}
		}

		/// <summary>
		/// Update the Appearance Stream for all the Annotations associated with this field.
		/// </summary>
		[
		Category("Settings"),
		Description("Update the Appearance Stream for all the Annotations associated with this field.")
		]
		public void UpdateAppearance()
		{
			Annotation[] annotations = GetAnnotations();
			foreach (Annotation annotation in annotations)
				annotation.UpdateAppearance();
		}

		/// <summary>
		/// Looks for the entry on the field, then on each ancestor, and finally under the document
		/// root. The first non-empty value that is not the null marker wins.
		/// </summary>
		internal static string GetInheritedValue(Doc doc, int id, string name)
		{
			string value = string.Empty;

			// walk up chain to parents, with maximum 100 levels accounted for
			for (int i = 0; i < 100; i++)
			{
				value = doc.GetInfo(id, name);
				if (value.Length > 0 && !ObjectUtils.NullIsReturned(value))
					return value;
				// Zero means there is no further parent, which ends the walk early.
				id = doc.GetInfoInt(id, am.bkh(-420758048));
				if (id == 0) break;
			}
			// getting here means that we didn't find the value in any of our parents
			// .. so then we check the default resources
			value = doc.GetInfo(doc.Root, am.bkh(-420758058) + name);
			return ObjectUtils.GetNullableString(value);
		}

		/// <summary>
		/// Depth counts levels: 1 returns only immediate kids, and zero or less returns nothing.
		/// The shared set stops a kid reached twice, or through a cycle, from being listed again.
		/// </summary>
		internal static void GetAllKidsAsFields(Field parent, int depth, HashSet<int> set, List<Field> fields)
		{
			if (parent == null || depth <= 0) return;
			foreach (Field kid in parent.Kids)
				if (kid != null && !set.Contains(kid.ID))
				{
					set.Add(kid.ID);
					fields.Add(kid);
					GetAllKidsAsFields(kid, depth - 1, set, fields);
				}
		}

		/// <summary>
		/// Unlike GetAllKidsAsFields, the starting item itself is recorded, so a field that is also
		/// its own annotation is found. The listed set ends cycles, and depth drops by one per
		/// level.
		/// </summary>
		private static void FindAnnotations(IndirectObject item, int depth, HashSet<int> listed, List<IndirectObject> list)
		{
			if (depth <= 0 || item == null || listed.Contains(item.ID)) return;
			listed.Add(item.ID);
			if (list != null) list.Add(item);
			// recurse through children as well as resolving the Kids entry
			ArrayAtom kids = item.Resolve(Atom.GetItem(item.Atom, am.bkh(-420772470))) as ArrayAtom;
			if (kids != null)
				for (int i = 0; i < kids.Count; i++)
					FindAnnotations(item.ResolveObj(kids[i]), depth - 1, listed, list);
		}

		internal static Field Create(int id, ObjectSoup soup)
		{
			Field field = null;
			NIndirectObject h = soup.GetObjectPtr(id);
			// A null handle gives null. Signature fields get the Signature subclass, and all
			// others get Field.
			if (h.IsNull) field = null;
			else if (GetFieldType(h) == FieldType.Signature) field = new Signature(h, soup);
			else field = new Field(h, soup);
			return field;
		}

		internal static FieldType GetFieldType(NIndirectObject inIndirectObject)
		{
			FieldType type = FieldType.Unknown;
			string typeName = inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
			if (typeName != null)
			{
				int typeNameLength = typeName.Length;
				// Length, then first character, narrow the candidates before the full string
				// comparison. A null name or one matching none gives Unknown.
				switch (typeNameLength)
				{
					case 10:
						if (!(typeName == am.bkh(-420758209))) break;
						type = FieldType.Pushbutton;
						break;
					case 8:
						if (!(typeName == am.bkh(-420758228))) break;
						type = FieldType.Checkbox;
						break;
					case 5:
						switch (typeName[0])
						{
							case 'C':
								if (!(typeName == am.bkh(-420758261))) break;
								type = FieldType.Combo;
								break;
							case 'R':
								if (!(typeName == am.bkh(-420758241))) break;
								type = FieldType.Radio;
								break;
						}
						break;
					case 4:
						switch (typeName[0])
						{
							case 'T':
								if (!(typeName == am.bkh(-420758265))) break;
								type = FieldType.Text;
								break;
							case 'L':
								if (!(typeName == am.bkh(-420758158))) break;
								type = FieldType.List;
								break;
						}
						break;
					case 9:
						if (!(typeName == am.bkh(-420758167))) break;
						type = FieldType.Signature;
						break;
				}
			}
			return type;
		}

		internal bool StampSelf()
		{
			// Only an object that is also an Annotation is stamped into the page. The result is
			// also true for any field of known type, which tells the caller to delete it.
			bool stampable = mObjects[ID] is Annotation;
			if (stampable) mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
			stampable |= (FieldType != FieldType.Unknown);
			GC.KeepAlive(this);
			return stampable;
		}

		internal string[] GetOptions()
		{
			string options = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			return (options == null) ? null : Utilities.UnescapeStringToStringArray(options, am.bkh(-420773171));
		}

		internal void SetOptions(string[] options, int[] selected)
		{
			ComboFieldElement c = new ComboFieldElement(this);
			if (options != null) c.EntryOpt = new ArrayElement<Element>(ArrayAtom.FromStrings(options), this);
			if (selected != null) c.EntryI = selected;
		}

		/// <summary>
		/// The export values for this field.
		/// </summary>
		[
		Category("Settings"),
		Description("The export values for this field.")
		]
		public string[] GetExportValues()
		{
			// Each entry may be a string, or an array whose first item is the string. Anything
			// else yields an empty string, so the result has one item per entry, and is empty when
			// the entry is missing.
			ArrayAtom AP = Resolve(Atom.GetItem(Atom, am.bkh(-420758183))) as ArrayAtom;
			int cnt = (AP == null) ? 0 : AP.Count;
			string[] values = new string[cnt];
			for (int i = 0; i < cnt; i++)
			{
				Atom at = Resolve(AP[i]);
				if (at is ArrayAtom) at = Resolve(Atom.GetItem(at, 0));
				if (at is StringAtom) values[i] = ((StringAtom)at).Text;
				else values[i] = string.Empty;
			}
			return values;
		}

		/// <summary>
		/// Dispose of the Field.
		/// </summary>
		[
		Category("Settings"),
		Description("Dispose of the Field.")
		]
		protected override void Dispose(bool disposing)
		{
			if (mTextColor != null)
			{
				// On the finalizer path the colour is not disposed; only its change handler back
				// to this field is detached.
				if (disposing) mTextColor.Dispose(); else mTextColor.SetOnChangeHandler(null, null);
			}
			base.Dispose(disposing);
		}
	}
}
