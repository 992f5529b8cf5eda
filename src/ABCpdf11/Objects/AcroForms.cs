using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14.Internal;



namespace WebAlvetor.ABCpdf11.Objects
{
	#region FieldEnumerator Class

	/// <summary>
	/// FieldEnumerator Class.
	/// </summary>
	internal sealed class FieldEnumerator : System.Collections.Generic.IEnumerator<Field>
	{
		#region Variables

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Fields mFields;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mCurrentIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mCollectionSize;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Field mCurrentItem;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FieldEnumerator class.
		/// </summary>
		///
		/// <param name="col">The Fields to iterate over.</param>
		public FieldEnumerator(Fields col)
		{
			mFields = col;
			mCurrentIndex = -1;
			// This snapshot of the count is what MoveNext compares against to detect changes to
			// the collection during enumeration.
			mCollectionSize = mFields.Count;
			mCurrentItem = null;
		}

		#endregion
		
		#region IDisposable Interface

		/// <summary>
		/// Dispose the FieldEnumerator.
		/// </summary>
		void IDisposable.Dispose()
		{
		}

		#endregion
		
		#region IEnumerator Interface

		/// <summary>
		/// Get the Current Field.
		/// </summary>
		public Field Current
		{
			get
			{
				// Current throws before the first MoveNext (index -1) and after the last one
				// (index equal to size). A finished MoveNext also cleared mCurrentItem.
				if (mCurrentIndex < 0 || mCurrentIndex >= mCollectionSize) throw new InvalidOperationException();
				return mCurrentItem;
			}
		}

		/// <summary>
		/// From iterface.
		/// </summary>
		object System.Collections.IEnumerator.Current => Current;

		/// <summary>
		/// Move to the next Field in the collection.
		/// </summary>
		public bool MoveNext()
		{
			mCurrentIndex++;
			mCurrentItem = null;
			// The size was captured when the enumerator was made. If the collection has changed
			// since, enumeration stops with an exception rather than skipping or repeating items.
			// The check runs before the bounds test, so even the step past the end reports a
			// change.
			if (mCollectionSize != mFields.Count) throw new System.InvalidOperationException(Utils.Get(293));
			if (mCurrentIndex < 0 || mCurrentIndex >= mCollectionSize) return false;
			mCurrentItem = mFields[mCurrentIndex];
			return true;
		}

		/// <summary>
		/// Reset index position and current item.
		/// </summary>
 		public void Reset()
		{
			mCurrentIndex = -1;
			mCurrentItem = null;
		}

		#endregion
	}

	#endregion


	#region Field Class

	/// <summary>
	/// Field represents an AcroForm form field.
	/// </summary>
	[Category("Component")]
	[Description("A field in a PDF form.")]
	public partial class Field : IndirectObject, IEquatable<Field>
	{
		#region FieldFlags Enumeration

		/// <summary>
		/// Field Flags Enumeration.
		/// </summary>
		[Flags]
		[Category("Settings")]
		[Description("Field Flags Enumeration.")]
		public enum FieldFlags
		{
			/// <summary>
			/// PDF Ff 1 (Bit 1).
			/// </summary>
			ReadOnly = 0x00000001,
			/// <summary>
			/// PDF Ff 2 (Bit 2).
			/// </summary>
			Required = 0x00000002,
			/// <summary>
			/// PDF Ff 4 (Bit 3).
			/// </summary>
			NoExport = 0x00000004,
			/// <summary>
			/// PDF Ff 16385 (Bit 15).
			/// </summary>
			NoToggleToOff = 0x00004000,
			/// <summary>
			/// PDF Ff 32769 (Bit 16).
			/// </summary>
			Radio = 0x00008000,
			/// <summary>
			/// PDF Ff 65537 (Bit 17).
			/// </summary>
			Pushbutton = 0x00010000,
			/// <summary>
			/// PDF Ff 33554433 (Bit 26).
			/// </summary>
			RadiosInUnison = 0x02000000,
			/// <summary>
			/// PDF Ff 4097 (Bit 13).
			/// </summary>
			Multiline = 0x00001000,
			/// <summary>
			/// PDF Ff 8193 (Bit 14).
			/// </summary>
			Password = 0x00002000,
			/// <summary>
			/// PDF Ff 1048577 (Bit 21).
			/// </summary>
			FileSelect = 0x00100000,
			/// <summary>
			/// PDF Ff 4194305 (Bit 23).
			/// </summary>
			DoNotSpellCheck = 0x00400000,
			/// <summary>
			/// PDF Ff 8388609 (Bit 24).
			/// </summary>
			DoNotScroll = 0x00800000,
			/// <summary>
			/// PDF Ff 16777217 (Bit 25).
			/// </summary>
			Comb = 0x01000000,
			/// <summary>
			/// PDF Ff 33554433 (Bit 26).
			/// </summary>
			RichText = 0x02000000,
			/// <summary>
			/// PDF Ff 131073 (Bit 18).
			/// </summary>
			Combo = 0x00020000,
			/// <summary>
			/// PDF Ff 262145 (Bit 19).
			/// </summary>
			Edit = 0x00040000,
			/// <summary>
			/// PDF Ff 524289 (Bit 20).
			/// </summary>
			Sort = 0x00080000,
			/// <summary>
			/// PDF Ff 2097153 (Bit 22).
			/// </summary>
			MultiSelect = 0x00200000,
			/// <summary>
			/// PDF Ff 67108865 (Bit 27).
			/// </summary>
			CommitOnSelChange = 0x04000000,
		};

		#endregion

		
		#region QuaddingType Enumeration

		/// <summary>
		/// QuaddingType Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("QuaddingType Enumeration.")]
		public enum AlignmentType
		{
			/// <summary>
			/// PDF Q 0.
			/// </summary>
			[Category("Settings")]
			[Description("Left aligned text.")]
			Left = 0,
			/// <summary>
			/// PDF Q 1.
			/// </summary>
			[Category("Settings")]
			[Description("Center aligned text.")]
			Center = 1,
			/// <summary>
			/// PDF Q 2.
			/// </summary>
			[Category("Settings")]
			[Description("Right aligned text.")]
			Right = 2,
		};

		#endregion


		#region Variables

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Fields mFields;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string[] mOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mTextColor;

		#endregion


		#region Constructors

		internal Field(ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) :
			base(inIndirectObject, objects)
		{
		}

		#endregion


		#region Settings

		/// <summary>
		/// Test whether the two Fields are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two Fields are the same.")]
		public bool Equals(Field other)
		{
			return base.Equals(other);
		}
		
		/// <summary>
		/// The value of the field.
		/// </summary>
		[Category("Settings")]
		[Description("The value of the field.")]
		public string Value
		{
			[return: NotNull]
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
			}

			set
			{
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				// This keeps the wrapper reachable until the native setter returns, so it cannot
				// be finalized during the call.
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The type of the field.
		/// </summary>
		[Category("Settings")]
		[Description("The type of the field.")]
		public FieldType FieldType => XUtils.KeepAlive(this, GetFieldType(mIndirectObject));
		
		/// <summary>
		/// The possible values for this field.
		/// </summary>
		[Category("Settings")]
		[Description("The possible values for this field.")]
		public string[] Options
		{
			get
			{
				// Options are read once and cached, so later edits to /Opt are not seen through
				// this wrapper.
				if (mOptions == null) mOptions = GetOptions();
				return mOptions;
			}
		}

		/// <summary>
		/// The fully qualified field name.
		/// </summary>
		[Category("Settings")]
		[Description("The fully qualified field name.")]
		[return: NotNull]
		public string Name => XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0));
		
		/// <summary>
		/// The Page on which this field is located.
		/// </summary>
		[Category("Settings")]
		[Description("The Page on which this field is located.")]
		public Page? Page
		{
			get => (Soup == null) ? null : Soup[PageID] as Page;

			set
			{
				// This requires exactly one annotation. None or several throw
				// ArgumentOutOfRangeException.
				GetSingleAnnotation(true).Page = value;
			}
		}

		/// <summary>
		/// The ID of the Page on which this field is located.
		/// </summary>
		[Category("Settings")]
		[Description("The ID of the Page on which this field is located.")]
		public virtual int PageID
		{
			get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));

			set
			{
				// An ID that does not resolve to a Page passes null to the Page setter.
				Page = (Soup == null) ? null : Soup[value] as Page;
			}
		}

		/// <summary>
		/// The Parent of this field.
		/// </summary>
		[Category("Settings")]
		[Description("The Parent of this field.")]
		public Field? Parent
		{
			get
			{
				var obj = ResolveObj(Atoms.Atom.GetItem(Atom, "Parent"));
				// Each call returns a new wrapper, so compare parents with Equals rather than by
				// reference.
				return (obj == null) ? null : Create(obj.ID, Soup);
			}
		}

		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[Category("Settings")]
		[Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
		{
			[return: NotNull]
			get
			{
				// With no Doc, the native rect is used. Otherwise zero or several annotations give
				// an empty XRect rather than an exception.
				if (Doc == null) return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
				var all = GetAnnotations();
				return (all.Length != 1) ? new XRect() : all[0].Rect;
			}

			set
			{
				if (value == null) throw new NullReferenceException();
				GetSingleAnnotation(true).Rect = value;
			}
		}

		/// <summary>
		/// All the immediate children of this field.
		/// </summary>
		[Category("Settings")]
		[Description("All the immediate children of this field.")]
		[return: NotNull]
		public Fields Kids
		{
			get
			{
				// The Fields wrapper is created on first use and then reused.
				if (mFields == null) mFields = new Fields(this);
				return mFields;
			}
		}

		/// <summary>
		/// Prepare document for drawing at the field location.
		/// </summary>
		[Category("Settings")]
		[Description("Prepare document for drawing at the field location.")]
		public bool Focus()
		{
			return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Focus, 0));
		}

		/// <summary>
		/// Stamp this field into the document.
		/// </summary>
		[Category("Settings")]
		[Description("Stamp this field into the document.")]
		public void Stamp()
		{
			if (ID == 0) return;
			var all = new List<Field>();
			var set = new System.Collections.Generic.HashSet<int>();
			// Depth 100 bounds the recursion, and the set keeps a kid reached by several paths
			// from being stamped twice. This field is added after its descendants so it is stamped
			// last. It is skipped if it was already reached through Kids.
			GetAllKidsAsFields(this, 100, set, all);
			if (!set.Contains(ID)) all.Add(this);

			foreach (var field in all)
			{
				if (field != null && field.ID != 0) field.StampSelf();
			}
		}

		/// <summary>
		/// Gets all the Annotations referenced by this field or its children.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the Annotations referenced by this field or its children.")]
		[return: NotNull]
		public Annotation[] GetAnnotations()
		{
			var set = new System.Collections.Generic.HashSet<int>();
			// Depth is unbounded here, and the set alone stops cycles. The set includes this
			// object itself, so a field whose dictionary is also its widget annotation returns
			// itself.
			CollectKids(this, int.MaxValue, set, null);
			var res = new List<Annotation>();
			foreach (int id in set)
			{
				// Doc must not be null, since it is dereferenced for every ID.
				if (Doc.ObjectSoup[id] is Annotation annot) res.Add(annot);
			}
			return res.ToArray();
		}

		private Annotation? GetSingleAnnotation(bool throwEx)
		{
			var all = GetAnnotations();
			// With throwEx false, zero or several annotations give null instead of an exception.
			if (all.Length == 0 & throwEx) throw new ArgumentOutOfRangeException(Utils.Get(294));
			if (all.Length > 1 & throwEx) throw new ArgumentOutOfRangeException(Utils.Get(295));
			return (all.Length != 1) ? null : all[0];
		}
		
		/// <summary>
		/// Gets all the Fields that are descendents of this one.
		/// </summary>
		///
		/// <param name="maximumDepth">How deep to recurse into the hierarchy. 1 would get only immediate children, 2, children and their children, etc.</param>
		[Category("Settings")]
		[Description("Gets all the Fields that are descendents of this one.")]
		[return: NotNull]
		public Field[] GetKids(int maximumDepth)
		{
			var fields = new List<Field>();
			// Depth 1 gives immediate children only. The set makes each field appear once, in
			// depth-first order.
			GetAllKidsAsFields(this, maximumDepth, new System.Collections.Generic.HashSet<int>(), fields);
			return fields.ToArray();
		}

		/// <summary>
		/// The partial field name.
		/// </summary>
		[Category("Settings")]
		[Description("The partial field name.")]
		[return: NotNull]
		public string PartialName
		{
			// T is read from this dictionary only, and a missing entry gives an empty string.
			get => Soup.Convert.ToString(Atom, "T") ?? String.Empty;
			internal set
			{
				// Null removes T rather than storing an empty string.
				if (value == null)
				{
					Atoms.Atom.RemoveItem(Atom, "T");
					return;
				}
				Atoms.Atom.SetItem(Atom, "T", new StringAtom(value));
			}
		}

		/// <summary>
		/// The format for this field.
		/// </summary>
		[Category("Settings")]
		[Description("The format for this field.")]
		[return: NotNull]
		public string Format => XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Format, 0));

		/// <summary>
		/// Whether the field supports multiple selections.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the field supports multiple selections.")]
		public bool MultiSelect => XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0));

		/// <summary>
		/// The Field Flags (Ff) entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Field Flags (Ff) entry.")]
		public FieldFlags Flags
		{
			// Ff is read and written on this object only and is not inherited. A missing entry
			// reads as 0.
			get => (FieldFlags)Doc.GetInfoInt(ID, "Ff");
			set => Doc.SetInfo(ID, "Ff", ((int)value).ToString());
		}

		/// <summary>
		/// The quadding or alignment for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The quadding or alignment for the text.")]
		public AlignmentType TextAlignment
		{
			get
			{
				// An empty Q, both here and at the AcroForm level, means Left.
				string res = GetInheritedValue(Doc, ID, "Q");
				return (res.Length <= 0) ? AlignmentType.Left : (AlignmentType)(int.Parse(res));
			}
			set => Doc.SetInfo(ID, "Q", ((int)value).ToString());
		}

		/// <summary>
		/// The default appearance (DA) used for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The default appearance (DA) used for the text.")]
		[return: MaybeNull]
		public ArrayAtom DefaultAppearance
		{
			get
			{
				string? res = GetInheritedValue(Doc, ID, "DA");
				return (res == null) ? null : ArrayAtom.FromContentStream(res);
			}

			set
			{
				if (value == null) 
				{
					// Null clears DA by writing an empty string rather than removing the entry.
					Doc.SetInfo(ID, "DA", String.Empty);
					return;
				}

				var str = value.ToString();
				// ToString gives the bracketed array form, and the first and last characters are
				// cut to store a bare operator string. For example, "[/Helv 12 Tf 0 g]" becomes
				// "/Helv 12 Tf 0 g".
				Doc.SetInfo(ID, "DA", str.Substring(1, str.Length - 2));
			}
		}

		/// <summary>
		/// The font used for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The font used for the text.")]
		[return: MaybeNull]
		public FontObject TextFont
		{
			get => GetFontAndSize(false)?.Item1;
		}

		/// <summary>
		/// The font size used for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The font size used for the text.")]
		[return: MaybeNull]
		public double? TextSize
		{
			get => GetFontAndSize(false)?.Item2;
		}


		private System.Tuple<FontObject, double>? GetFontAndSize(bool throwEx)
		{
			System.Tuple<FontObject, double>? res;

			try
			{
				var da = DefaultAppearance;
				if (da == null) return null;
				// The last Tf in DA is the one that takes effect, so only the final match is used.
				var opIndices = OpAtom.Find(da, "Tf");
				if (opIndices.Count == 0) throw new ArgumentException(Utils.Get(296));
				var pms = OpAtom.GetParameters(da, opIndices[opIndices.Count - 1].Item2);
				if (pms == null) throw new ArgumentException(Utils.Get(297));
				// The font name is looked up in the AcroForm DR font resources, and 0 means no
				// such resource.
				int sizeId = Doc.GetInfoInt(Doc.Root, "AcroForm/DR/Font/" + ((NameAtom)pms[0]).Text + "/Loc/Obj");
				if (sizeId == 0) throw new ArgumentException(Utils.Get(298));
				var dr = Doc.ObjectSoup[sizeId] as FontObject;
				if (dr == null) throw new ArgumentException(Utils.Get(299));
				// Operand 0 must be a name and operand 1 a number. A wrong type throws a cast
				// error, which the catch below handles like the other failures.
				res = new System.Tuple<FontObject, double>(dr, ((NumAtom)pms[1]).Real);
			}
			catch
			{
				// Every failure, including cast errors, becomes null unless throwEx is set.
				if (throwEx) throw;
				res = null;
			}

			return res;
		}
		
		/// <summary>
		/// Sets the font and font size to be used for text.
		/// </summary>
		///
		/// <param name="font">The font to use.</param>
		/// <param name="size">The point size of the font.</param>
		[Category("Operation")]
		[Description("Sets the font and font size to be used for text.")]
		public void SetFont(FontObject? font, double size)
		{
			string? pushedName = (font == null) ? null : Doc.Form.AddResource(font, "Font", "_Pushed");

			int insertPos = 0;
			var atom = DefaultAppearance;
			if (atom != null)
			{
				var opIndices = OpAtom.Find(atom, "Tf");
				int end = (opIndices.Count > 0) ? opIndices[opIndices.Count - 1].Item2 + 1 : 0;
				if (end > 0)
				{
					// This removes three atoms ending at the last Tf, on the assumption that the
					// operator follows its name and size operands. For example, in [/Helv 12 Tf 0
					// g] Tf is at 2, so end is 3 and atoms 0 to 2 are removed. Math.Max keeps the
					// start at 0 when fewer atoms precede the operator.
					insertPos = Math.Max(0, end - 3);
					atom.RemoveRange(insertPos, end - insertPos);
				}
			}

			// A null font only removes the Tf operator. If there was no DA either, atom stays null
			// and the setter writes an empty DA.
			if (font != null)
			{
				if (atom == null) atom = new ArrayAtom();
				// Each insert goes at the same position, so inserting in reverse leaves the order
				// name, size, Tf.
				atom.Insert(insertPos, new OpAtom("Tf"));
				atom.Insert(insertPos, new NumAtom(size));
				atom.Insert(insertPos, new NameAtom(pushedName));
			}
			
			DefaultAppearance = atom;
		}

		/// <summary>
		/// The color used for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The color used for the text.")]
		[return: MaybeNull]
		public XColor TextColor
		{
			[return: NotNull]
			get
			{
				if (mTextColor == null)
				{
					ArrayAtom? da = DefaultAppearance;
					if (da != null) mTextColor = XColor.FromContentStream(da);
					// Gray 0 is used when DA has no colour operator.
					if (mTextColor == null) mTextColor = XColor.FromGray(0);
					mTextColor.SetOnChangeHandler(TextColorChangeHandler, this);
				}
				return mTextColor;
			}

			set
			{
				if (value == null) throw new ArgumentNullException(Utils.Get(300));
				
				ArrayAtom? parentArray = DefaultAppearance;
				int setColorIndex = (parentArray == null) ? -1 : XColor.GetLastColorOperator(parentArray);
				
				if (setColorIndex >= 0)
				{
					var parms = OpAtom.GetParameters(parentArray, setColorIndex);
					int parmCount = (parms == null) ? 0 : parms.Length;
					// Step back over the operands so that the operator and its operands are
					// removed together and the new colour goes in the same place. For example, "0
					// 0 1 rg" with rg at index 7 has 3 operands, so removal starts at 4 and covers
					// 4 atoms.
					setColorIndex -= parmCount;
					parentArray.RemoveRange(setColorIndex, parmCount + 1);
				}
				else if (parentArray != null)
				{
					// With no colour operator, the new one is appended after everything else in
					// DA.
					setColorIndex = parentArray.Count;
				}
				else
				{
					parentArray = new ArrayAtom();
					setColorIndex = 0;
				}

				value.InsertSetColorOperator(parentArray, setColorIndex, false);
				// The cached colour is dropped only when a different object was assigned, so the
				// next get rebuilds it from the new DA.
				if (mTextColor != null && value != mTextColor)
				{
					mTextColor.Dispose();
					mTextColor = null;
				}
				DefaultAppearance = parentArray;
			}
		}

		/// <summary>
		/// Update the Appearance Stream for all the Annotations associated with this field.
		/// </summary>
		[Category("Settings")]
		[Description("Update the Appearance Stream for all the Annotations associated with this field.")]
		public void UpdateAppearance()
		{
			foreach (var annot in GetAnnotations()) annot.UpdateAppearance();
		}

		internal static string GetInheritedValue(Doc doc, int id, string name)
		{
			string res = String.Empty;
			
			// This walks at most 100 Parent levels so a cyclic chain cannot loop forever. After
			// that it falls back to the AcroForm-level entry.
			for (int i = 0; i < 100; ++i)
			{
				res = doc.GetInfo(id, name);
				if (res.Length > 0 && !ObjectUtils.NullIsReturned(res)) return res;

				id = doc.GetInfoInt(id, "Parent");
				if (id == 0) break;
			}

			res = doc.GetInfo(doc.Root, "AcroForm/" + name);
			return ObjectUtils.GetNullableString(res);
		}

		internal static void GetAllKidsAsFields(Field parent, int depth, System.Collections.Generic.HashSet<int> set, List<Field> fields)
		{
			// Depth drops by one per level, so 0 or less returns nothing.
			if (parent == null || depth <= 0) return;
			foreach (var kid in parent.Kids)
			{
				if (kid != null && !set.Contains(kid.ID)) 
				{
					set.Add(kid.ID);
					fields.Add(kid);
					GetAllKidsAsFields(kid, depth - 1, set, fields);
				}
			}
		}

		private static void CollectKids(IndirectObject? obj, int depth, System.Collections.Generic.HashSet<int> set, List<IndirectObject>? mustHaveObj)
		{
			// The ID is marked before the kids are visited, so a cycle through Kids stops here.
			if (depth <= 0 || obj == null || set.Contains(obj.ID)) return;
			set.Add(obj.ID);
			if (mustHaveObj != null) mustHaveObj.Add(obj);
		
			var kids = obj.Resolve(Atoms.Atom.GetItem(obj.Atom, "Kids")) as ArrayAtom;
			if (kids == null) return;

			for (int i = 0; i < kids.Count; ++i)
			{
				CollectKids(obj.ResolveObj(kids[i]), depth - 1, set, mustHaveObj);
			}
		}

		internal static Field Create(int id, ObjectSoup soup)
		{
			Field? res = null;
			var obj = soup.GetObjectPtr(id);
			
			// When no object has this ID, the result is null despite the return type.
			if (obj.IsNull)
			{
				res = null;
			}
			else if (GetFieldType(obj) == FieldType.Signature)
			{
				res = new Signature(obj, soup);
			}
			else
			{
				res = new Field(obj, soup);
			}

			return res;
		}

		internal static FieldType GetFieldType(ABCpdf14.Internal.NIndirectObject inIndirectObject)
		{
			string? nativeValue = inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
			FieldType res = FieldType.Unknown;
			if (nativeValue != null)
			{
				// The switch on length and first letter narrows the candidates before the full
				// compare. Names that match nothing give Unknown.
				switch (nativeValue.Length)
				{
				case 4:
					switch (nativeValue[0])
					{
					case 'T': if (nativeValue == "Text") res = FieldType.Text; break;
					case 'L': if (nativeValue == "List") res = FieldType.List; break;
					} break;
				case 5: //Radio Combo
					switch (nativeValue[0])
					{
					case 'R': if (nativeValue == "Radio") res = FieldType.Radio; break;
					case 'C': if (nativeValue == "Combo") res = FieldType.Combo; break;
					} break;
				case 8: if (nativeValue == "Checkbox") res = FieldType.Checkbox; break;
				case 9: if (nativeValue == "Signature") res = FieldType.Signature; break;
				case 10: if (nativeValue == "Pushbutton") res = FieldType.Pushbutton; break;
				}
			}
			return res;
		}

		internal void StampSelf()
		{
			// Only an annotation is drawn into the page. The object is deleted in every case, so
			// this wrapper refers to a removed object afterwards.
			if (Soup[ID] is Annotation)
			{
				mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
			}
			Soup.Doc.Delete(ID);
			GC.KeepAlive(this);
		}

		internal string[] GetOptions()
		{
			string? nval = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(nval, "/Opt");
		}

		/// <summary>
		/// The export values for this field.
		/// </summary>
		[Category("Settings")]
		[Description("The export values for this field.")]
		[return: NotNull]
		public string[] GetExportValues()
		{
			var exportValues = Resolve(Atoms.Atom.GetItem(Atom, "Opt")) as ArrayAtom;
			int nCount = (exportValues == null) ? 0 : exportValues.Count;
			var res = new string[nCount];
			for (int i = 0; i < nCount; ++i)
			{
				// An entry may be a string or an array whose first item is the string. Anything
				// else gives an empty string so indices stay aligned.
				var atom = Resolve(exportValues[i]);
				if (atom is ArrayAtom) atom = Resolve(Atoms.Atom.GetItem(atom, 0));
				if (atom is StringAtom)
				{
					res[i] = ((StringAtom)atom).Text;
				}
				else
				{
					res[i] = String.Empty;
				}
			}
			return res;
		}

		/// <summary>
		/// Dispose of the Field.
		/// </summary>
		///
		/// <param name="disposing">Managed/unmanaged flag.</param>
		[Category("Settings")]
		[Description("Dispose of the Field.")]
		protected override void Dispose(bool disposing)
		{
			if (mTextColor != null)
			{
				// The cached colour is disposed only on an explicit Dispose. On the finalizer path
				// the handler is only detached, because the colour may already have been
				// finalized.
				if (disposing) 
				{
					mTextColor.Dispose();
				}
				else
				{
					mTextColor.SetOnChangeHandler(null, null);
				}
			}

			base.Dispose(disposing);
		}
		#endregion
	}
	#endregion
}
