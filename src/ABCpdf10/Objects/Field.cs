/*
 * Wraps one interactive form field. Value, name, page and options come from property calls on the
 * underlying indirect object, while flags, alignment and the default appearance (DA) string are
 * read and written as dictionary entries through Doc. The field tree is walked through Kids, which
 * builds child Field or Signature wrappers once and caches them; annotations are found by a
 * separate recursive walk over Kids entries. The font and color accessors both parse and rewrite
 * the DA operator array, and the cached TextColor pushes its own edits back into DA. Stamping
 * works bottom-up: each descendant is stamped and deleted before the field itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects {

	/// <summary>
	/// A field in a PDF form.
	/// </summary>
	[Category("Component")]
	[Description("A field in a PDF form.")]
	public class Field: IndirectObject, IEquatable<Field> {

		#region publics
		/// <summary>
		/// Field Flags Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("Field Flags Enumeration.")]
		[Flags]
		public enum FieldFlags {
			/// <summary>
			/// Bit masks for the Ff entry, combined with bitwise OR; for example, ReadOnly |
			/// Required is 1 + 2 = 3.
			/// </summary>
			ReadOnly = (1 << 0),
			Required = (1 << 1),
			NoExport = (1 << 2),
			NoToggleToOff = (1 << 14),
			Radio = (1 << 15),
			Pushbutton = (1 << 16),
			RadiosInUnison = (1 << 25),
			Multiline = (1 << 12),
			Password = (1 << 13),
			FileSelect = (1 << 20),
			DoNotSpellCheck = (1 << 22),
			DoNotScroll = (1 << 23),
			Comb = (1 << 24),
			RichText = (1 << 25),
			Combo = (1 << 17),
			Edit = (1 << 18),
			Sort = (1 << 19),
			MultiSelect = (1 << 21),
			CommitOnSelChange = (1 << 26),
		}
		/// <summary>
		/// QuaddingType Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("QuaddingType Enumeration.")]
		public enum AlignmentType {
			[Category("Settings")]
			[Description("Left aligned text.")]
			Left = 0,
			[Category("Settings")]
			[Description("Center aligned text.")]
			Center = 1,
			[Category("Settings")]
			[Description("Right aligned text.")]
			Right = 2
		}
		#endregion

		// locals
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Fields mFields = null;
		/// <summary>
		/// Filled on the first read of Options and not refreshed afterwards.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string[] mOptions = null;
		/// <summary>
		/// Color parsed from DA by TextColor; owned by this field and disposed by it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mTextColor = null;
		/// <summary>
		/// Parent reports this stored wrapper; it is not re-read from the object's Parent entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Field mParent = null;

		/// <summary>
		/// GetKidsAsFields passes the wrapper whose Kids are being built as parent.
		/// </summary>
		internal Field(NIndirectObject inIndirectObject, ObjectSoup objects, Field parent) : base(inIndirectObject, objects) {
			this.mParent = parent;
		}

		#region operators

		/// <summary>
		/// Test whether the two Fields are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two Fields are the same.")]
		public bool Equals(Field other) {
			return (base.Equals(other));
		}
		#endregion
		#region properties

		/// <summary>
		/// The value of the field.
		/// </summary>
		[Category("Settings")]
		[Description("The value of the field.")]
		public string Value {
			// GC.KeepAlive keeps this wrapper reachable until the property call has returned.
			get { return XUtils.KeepAlive(this, this.mIndirectObject.PropString(ObjectMethod.FieldValue, 0)); }
			set { this.mIndirectObject.PropString(ObjectMethod.FieldValue, 0, value); GC.KeepAlive(this); }
		}

		/// <summary>
		/// The type of the field.
		/// </summary>
		[Category("Settings")]
		[Description("The type of the field.")]
		public WebAlvetor.ABCpdf10.Objects.FieldType FieldType {
			get { WebAlvetor.ABCpdf10.Objects.FieldType result = Field.GetFieldType(this.mIndirectObject); GC.KeepAlive(this); return result; }
		}

		/// <summary>
		/// The possible values for this field.
		/// </summary>
		[Category("Settings")]
		[Description("The possible values for this field.")]
		public string[] Options {
			// GetOptions runs only on the first read, so later changes to the options are not
			// reflected.
			get { return this.mOptions == null ? this.mOptions = this.GetOptions() : this.mOptions; }
		}

		/// <summary>
		/// The fully qualified field name.
		/// </summary>
		[Category("Settings")]
		[Description("The fully qualified field name.")]
		public string Name {
			get { return XUtils.KeepAlive(this, this.mIndirectObject.PropString(ObjectMethod.FullName, 0)); }
		}

		/// <summary>
		/// The Page on which this field is located.
		/// </summary>
		[Category("Settings")]
		[Description("The Page on which this field is located.")]
		public Page Page {
			// An ID that does not resolve to a Page yields null, as does a field with no object
			// soup.
			get { return this.mObjects == null ? null : this.mObjects[this.PageID] as Page; }
			// Moving a field needs exactly one annotation; GetAnnotation(true) throws when there
			// are none or several.
			set { GetAnnotation(true).Page = value; }
		}

		/// <summary>
		/// The ID of the Page on which this field is located.
		/// </summary>
		[Category("Settings")]
		[Description("The ID of the Page on which this field is located.")]
		public virtual int PageID {
			get { return XUtils.KeepAlive(this, this.mIndirectObject.PropInt32(ObjectMethod.Page, 0)); }
			set { this.Page = this.mObjects == null ? null : this.mObjects[value] as Page; }
		}

		/// <summary>
		/// The Parent of this field.
		/// </summary>
		[Category("Settings")]
		[Description("The Parent of this field.")]
		public Field Parent {
			get { return this.mParent; }
		}

		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[Category("Settings")]
		[Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect {
		  // Without a Doc, the rectangle is parsed from the native Rect string; otherwise it comes
		  // from the single annotation, and zero or several annotations give an empty XRect.
		  get { if (this.Doc == null) return new XRect(XUtils.KeepAlive(this, this.mIndirectObject.PropString(ObjectMethod.Rect, 0))); Annotation[] anns = this.GetAnnotations(); if (anns.Length != 1) return new XRect(); return anns[0].Rect; }
		  set { if (value == null) throw new NullReferenceException(); this.GetAnnotation(true).Rect = value; }
		}

		/// <summary>
		/// All the immediate children of this field.
		/// </summary>
		[Category("Settings")]
		[Description("All the immediate children of this field.")]
		public Fields Kids {
			get {
				if (this.mFields == null) {
					// An ID of 0 means there is no backing object, so an empty collection is
					// cached instead of querying the catalog.
					int id = this.ID;
					this.mFields = (id == 0) ? new Fields(new Field[0], new string[0]) : GetKidsAsFields(this, this.mObjects);
				}
				return this.mFields;
			}
		}

		#endregion

		#region methods

		/// <summary>
		/// Prepare document for drawing at the field location.
		/// </summary>
		[Category("Settings")]
		[Description("Prepare document for drawing at the field location.")]
		public bool Focus() {
			return XUtils.KeepAlive(this, this.mIndirectObject.PropBool(ObjectMethod.Focus, 0));
		}

		/// <summary>
		/// Stamp this field into the document.
		/// </summary>
		[Category("Settings")]
		[Description("Stamp this field into the document.")]
		public void Stamp() {
			// Starts the recursive stamp at depth 0.
			this.StampKids(0);
		}

		/// <summary>
		/// Gets all the Annotations referenced by this field or its children.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the Annotations referenced by this field or its children.")]
		public Annotation[] GetAnnotations() {
			// With a null list, the walk only records visited IDs. The seen set is both the result
			// and the cycle guard, and it includes this field and any non-annotation kids, which
			// the cast below filters out.
			HashSet<int> seen = new HashSet<int>();
			AppendAnnotations(this, int.MaxValue, seen, null);
			List<Annotation> list = new List<Annotation>();
			// The order follows HashSet enumeration, which is not guaranteed to match Kids order.
			foreach (int id in seen) {
				Annotation a = Doc.ObjectSoup[id] as Annotation;
				if (a != null) list.Add(a);
			}
			return list.ToArray();
		}

		private Annotation GetAnnotation(bool mustExist) {
			Annotation[] anns = this.GetAnnotations();
			// With mustExist false, neither check throws, and the result is null unless exactly
			// one annotation exists.
			if (anns.Length == 0 & mustExist) throw new ArgumentOutOfRangeException(Strings.NoChildrenHaveCorrespondingAreaOnPage);
			if (anns.Length > 1 & mustExist) throw new ArgumentOutOfRangeException(Strings.MultipleChildrenHaveCorrespondingAreasOnPage);
			return anns.Length == 1 ? anns[0] : null;
		}

		/// <summary>
		/// Gets all the Fields that are descendents of this one.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the Fields that are descendents of this one.")]
		public Field[] GetKids(int maximumDepth) {
			// maximumDepth counts levels below this field: 1 returns only immediate kids, 2 adds
			// grandchildren, and 0 or less returns an empty array.
			List<Field> list = new List<Field>();
			AppendFields(this, maximumDepth, new HashSet<int>(), list);
			return list.ToArray();
		}

		/// <summary>
		/// The partial field name.
		/// </summary>
		[Category("Settings")]
		[Description("The partial field name.")]
		public string PartialName {
			get { return XUtils.KeepAlive(this, this.mIndirectObject.PropString(ObjectMethod.PartialName, 0)); }
		}
		
		/// <summary>
		/// The format for this field.
		/// </summary>
		[Category("Settings")]
		[Description("The format for this field.")]
		public string Format {
			get { return XUtils.KeepAlive(this, this.mIndirectObject.PropString(ObjectMethod.Format, 0)); }
		}
		
		/// <summary>
		/// Whether the field supports multiple selections.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the field supports multiple selections.")]
		public bool MultiSelect {
			get { return XUtils.KeepAlive(this, this.mIndirectObject.PropBool(ObjectMethod.MultiSelect, 0)); }
		}

		/// <summary>
		/// The Field Flags (Ff) entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Field Flags (Ff) entry.")]
		public FieldFlags Flags {
			// Reads Ff from this field only, with no inheritance. Writing stores decimal text; for
			// example, Radio | NoToggleToOff is 32768 + 16384 = 49152.
			get { return (FieldFlags)this.Doc.GetInfoInt(this.ID, Atom.Ff); }
			set { this.Doc.SetInfo(this.ID, Atom.Ff, ((int)value).ToString()); }
		}

		/// <summary>
		/// The quadding or alignment for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The quadding or alignment for the text.")]
		public AlignmentType TextAlignment {
			get {
				// Q is looked up along the Parent chain and then the AcroForm default. A missing
				// or empty value means Left, and non-numeric text makes int.Parse throw.
				string s = GetInheritedValue(Doc, ID, Atom.Q);
				return !string.IsNullOrEmpty(s) ? ((AlignmentType)int.Parse(s)) : AlignmentType.Left;
			}
			// Writes Q on this field only, overriding any inherited value.
			set { Doc.SetInfo(ID, Atom.Q, ((int)value).ToString()); }
		}

		/// <summary>
		/// The default appearance (DA) used for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The default appearance (DA) used for the text.")]
		public ArrayAtom DefaultAppearance {
			get {
				string s = Field.GetInheritedValue(Doc, ID, Atom.DA);
				return s == null ? null : ArrayAtom.FromContentStream(s);
			}
			set {
				if (value == null) {
					// Null clears DA by writing an empty string.
					Doc.SetInfo(ID, Atom.DA, string.Empty);
				} else {
					string s = value.ToString();
					// Drops the first and last character of the array's string form, storing only
					// the contents between the outer delimiters.
					Doc.SetInfo(ID, Atom.DA, s.Substring(1, s.Length - 2));
				}
			}
		}

		/// <summary>
		/// The font used for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The font used for the text.")]
		public FontObject TextFont {
			// Lookup failures are swallowed, so a missing or malformed DA yields null.
			get { var fontAndSize = GetTextFontAndSize(false); return fontAndSize == null ? null : fontAndSize.Item1; }
		}

		/// <summary>
		/// The font size used for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The font size used for the text.")]
		public double? TextSize {
			get { var fontAndSize = GetTextFontAndSize(false); return fontAndSize == null ? (double?)null : fontAndSize.Item2; }
		}

		private Tuple<FontObject, double> GetTextFontAndSize(bool throwOnError) {
			// Any failure, including a wrong atom type in the casts below, is caught and then
			// rethrown or turned into null, depending on throwOnError.
			try {
				ArrayAtom daa = this.DefaultAppearance;
				if (daa == null) return null;
				IList<Tuple<string, int>> ops = OpAtom.Find(daa, Atom.Tf);
				if (ops.Count == 0) throw new ArgumentException(Strings.CannotFindTextOperation);
				// Only the last Tf operator counts. Its first operand is the font resource name
				// and its second is the size; for example, /Helv 12 Tf gives name Helv and size
				// 12.
				Atom[] optfsz = OpAtom.GetParameters(daa, ops[ops.Count - 1].Item2);
				if (optfsz == null) throw new ArgumentException(Strings.CannotFindTextOperationParameters);
				// The name is resolved through the root's AcroForm/DR/Font resources; an ID of 0
				// means it is not registered there.
				int id = this.Doc.GetInfoInt(this.Doc.Root, Atom.AcroForm + "/" + Atom.DR + "/" + Atom.Font + "/" + ((NameAtom)optfsz[0]).Text);
				if (id == 0) throw new ArgumentException(Strings.CannotFindTextOperationResourceReference);
				FontObject fontObj = this.Doc.ObjectSoup[id] as FontObject;
				if (fontObj == null) throw new ArgumentException(Strings.CannotFindTextOperationFont);
				return new Tuple<FontObject, double>(fontObj, ((NumAtom)optfsz[1]).Real);
			} catch {
				if (throwOnError) throw;
				return null;
			}
		}

		/// <summary>
		/// Sets the font and font size to be used for text.
		/// </summary>
		[Category("Operation")]
		[Description("Sets the font and font size to be used for text.")]
		public void SetFont(FontObject font, double size) {
			// The returned resource name is what DA will refer to. A null font adds nothing, so
			// the Tf operator is only removed.
			string res = font == null ? null : this.Doc.Form.AddResource(font, Atom.Font, "F");
			int opStart = 0;
			ArrayAtom daa = this.DefaultAppearance;
			if (daa != null) {
				var ops = OpAtom.Find(daa, Atom.Tf);
				// opEnd is one past the last Tf operator; opStart steps back three items to cover
				// name, size and operator, clamped at 0.
				int opEnd = ops.Count > 0 ? ops[ops.Count - 1].Item2 + 1 : 0;
				if (opEnd > 0) {
					opStart = Math.Max(0, opEnd - 3);
					// Example: in [/Helv 12 Tf 0 g], Tf is at index 2, so opEnd is 3, opStart is
					// 0, and removing three items leaves [0 g].
					daa.RemoveRange(opStart, opEnd - opStart);
				}
			}
			if (font != null) {
				if (daa == null) daa = new ArrayAtom();
				// Inserting at one index in reverse order yields name, size, Tf; the example
				// becomes [name 10 Tf 0 g].
				daa.Insert(opStart, new OpAtom(Atom.Tf));
				daa.Insert(opStart, new NumAtom(size));
				daa.Insert(opStart, new NameAtom(res));
			}
			// A null array reaching the DA setter is stored as an empty string.
			this.DefaultAppearance = daa;
		}

		/// <summary>
		/// The color used for the text.
		/// </summary>
		[Category("Settings")]
		[Description("The color used for the text.")]
		public XColor TextColor {
			get {
				// Parsed once and cached; without a DA or a color operator, it defaults to gray 0.
				if (this.mTextColor == null) {
					ArrayAtom daa = this.DefaultAppearance;
					if (daa != null) this.mTextColor = XColor.FromContentStream(daa);
					if (this.mTextColor == null) this.mTextColor = XColor.FromGray(0);
					// The handler receives the field through its state argument and rewrites the
					// DA color operator on every change, so edits to the returned XColor reach the
					// document.
					this.mTextColor.SetOnChangeHandler((e, x) => { Field f = (Field)x; ArrayAtom a = f.DefaultAppearance ?? new ArrayAtom(); a.SetOp(e); f.DefaultAppearance = a; }, this);
				}
				return this.mTextColor;
			}
			set {
				if (value == null) throw new ArgumentNullException();
				ArrayAtom daa = DefaultAppearance;
				// p is the index of the last color operator, or -1 when DA is absent or has none.
				int p = daa == null ? -1 : XColor.GetLastColorOperator(daa);
				if (p >= 0) { // remove the old color setting operator
					Atom[] pars = OpAtom.GetParameters(daa, p);
					int cnt = pars != null ? pars.Length : 0;
					// Steps back over the operands; for example, an operator at index 6 with three
					// operands gives p = 3, and four items are removed.
					p -= cnt;
					daa.RemoveRange(p, cnt + 1);
				} else if (daa != null) p = daa.Count;
				else { daa = new ArrayAtom(); p = 0; }
				// The new operator takes the old one's position, or goes at the end, keeping its
				// order relative to other DA operators.
				value.InsertSetColorOperator(daa, p, false);
				// A different XColor invalidates the cache, so the old one is disposed and the
				// next read re-parses DA.
				if (this.mTextColor != null && value != this.mTextColor) { this.mTextColor.Dispose(); this.mTextColor = null; }
				this.DefaultAppearance = daa;
			}
		}

		/// <summary>
		/// Update the Appearance Stream for all the Annotations associated with this field.
		/// </summary>
		[Category("Settings")]
		[Description("Update the Appearance Stream for all the Annotations associated with this field.")]
		public void UpdateAppearance() {
			Annotation[] anns = GetAnnotations();
			foreach (Annotation ann in anns) ann.UpdateAppearance();
		}

		internal static string GetInheritedValue(Doc doc, int id, string name) {
			string value = string.Empty;
			// At most 100 levels are climbed, bounding cyclic Parent chains. The first non-empty
			// value not flagged by NullIsReturned wins.
			for (int i = 0; i < 100; i++) {
				value = doc.GetInfo(id, name);
				if (value.Length > 0 && !value.NullIsReturned()) return value;
				id = doc.GetInfoInt(id, Atom.Parent);
				if (id == 0) break;
			}
			// Falls back to the entry of the same name in the AcroForm dictionary.
			value = doc.GetInfo(doc.Root, Atom.AcroForm + "/" + name);
			return value.GetNullableString();
		}

		internal static Fields GetKidsAsFields(Field parent, ObjectSoup soup) {
			// A null parent maps to ID 0, which asks the catalog for the top-level fields.
			int id = parent == null ? 0 : parent.ID;
			int[] kids = null;
			string[] kidNames = null;
			Catalog catalog = soup == null ? null : soup.Catalog;
			Utilities.UnescapeStringToIntStringArray(catalog == null ? string.Empty : catalog.GetFieldString(id), Atom.Kids, out kids, out kidNames);
			Field[] fields = new Field[kids.Length];
			for (int i = 0; i < kids.Length; ++i) {
				NIndirectObject iobj = catalog.mObjects.GetObjectPtr(kids[i]);
				// Unresolvable kids stay as null entries, so fields stays index-aligned with
				// kidNames.
				if (iobj.IsNull) {
					fields[i] = null;
				} else {
					// Signature fields get the Signature subclass; every other type, including
					// Unknown, uses Field.
					switch (GetFieldType(iobj)) {
						case WebAlvetor.ABCpdf10.Objects.FieldType.Signature:
							fields[i] = new Signature(iobj, catalog.mObjects, parent);
							break;
						default:
							fields[i] = new Field(iobj, catalog.mObjects, parent);
							break;
					}
				}
			}
			return new Fields(fields, kidNames);
		}

		private void AppendFields(Field f, int maximumDepth, HashSet<int> seen, List<Field> list) {
			// The seen set stops a field listed under several parents from being added twice or
			// from looping.
			if (f == null || maximumDepth <= 0) return;
			foreach (Field item in f.Kids) {
				if (item == null) continue;
				if (seen.Contains(item.ID)) continue;
				seen.Add(item.ID);
				list.Add(item);
				AppendFields(item, maximumDepth - 1, seen, list);
			}
		}

		private static void AppendAnnotations(IndirectObject i, int maximumDepth, HashSet<int> seen, List<IndirectObject> list) {
			// Each object is visited once even if Kids entries form a cycle.
			if (maximumDepth <= 0 || i == null || seen.Contains(i.ID)) return;
			seen.Add(i.ID);
			if (list != null) list.Add(i);
			// Kids may be indirect, so it is resolved first; an object without a Kids array ends
			// the branch.
			ArrayAtom kids = i.Resolve(i.Atom.GetItem(Atom.Kids)) as ArrayAtom;
			if (kids == null) return;
			for (int k=0; k < kids.Count; k++) AppendAnnotations(i.ResolveObj(kids[k]), maximumDepth - 1, seen, list);
		}

		internal static FieldType GetFieldType(NIndirectObject inIndirectObject) {
			string s = inIndirectObject.PropString(ObjectMethod.FieldType, 0);
			WebAlvetor.ABCpdf10.Objects.FieldType r = WebAlvetor.ABCpdf10.Objects.FieldType.Unknown;
			// Switching on length first narrows each case to one or two comparisons; null or
			// unmatched text stays Unknown.
			if (s != null) switch (s.Length) {
				case 5:
					if (s == Atom.Radio) r = WebAlvetor.ABCpdf10.Objects.FieldType.Radio;
					else if (s == Atom.Combo) r = WebAlvetor.ABCpdf10.Objects.FieldType.Combo;
					break;
				case 4:
					if (s == Atom.Text) r = WebAlvetor.ABCpdf10.Objects.FieldType.Text;
					else if (s == Atom.List) r = WebAlvetor.ABCpdf10.Objects.FieldType.List;
					break;
				case 10:
					if (s == Atom.Pushbutton) r = WebAlvetor.ABCpdf10.Objects.FieldType.Pushbutton;
					break;
				case 8:
					if (s == Atom.Checkbox) r = WebAlvetor.ABCpdf10.Objects.FieldType.Checkbox;
					break;
				case 9:
					if (s == Atom.Signature) r = WebAlvetor.ABCpdf10.Objects.FieldType.Signature;
					break;
			}
			return r;
		}

		internal void StampKids(int depth) {
			// Recursion stops below 100 levels, leaving deeper descendants unstamped.
			if (depth > 100) return;
			if (this.ID == 0) return;
			if (this.mFields == null) this.mFields = GetKidsAsFields(this, this.mObjects);
			// Kids are read and stamped before this field is deleted.
			foreach (Field f in this.mFields) if (f != null) f.StampKids(depth + 1);
			// Those kids have just been deleted, so the cache is dropped and Kids rebuilds on next
			// use.
			this.mFields = null;
			this.StampSelf();
		}

		internal void StampSelf() {
			this.mIndirectObject.PropInt32(ObjectMethod.Stamp, 0);
			// The field object is deleted from the document after the stamp call.
			this.mObjects.Doc.Delete(this.ID);
			GC.KeepAlive(this);
		}

		internal string[] GetOptions() {
			string s = this.mIndirectObject.PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(s, Atom.Opt);
		}

		/// <summary>
		/// Dispose of the Field.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Field.")]
		protected override void Dispose(bool disposing) {
			// On explicit disposal, the owned color is disposed; from a finalizer, only its
			// handler is detached, so the color no longer calls back into this field.
			if (this.mTextColor != null) { if (disposing) this.mTextColor.Dispose(); else this.mTextColor.SetOnChangeHandler(null, null); }
			base.Dispose(disposing);
		}

		/// <summary>
		/// The export values for this field.
		/// </summary>
		[Category("Settings")]
		[Description("The export values for this field.")]
		public string[] GetExportValues() {
			// One entry per Kids item, read from the Opt entry at the same index. A string is taken
			// as is, an array gives its first item, and anything else gives an empty string.
			ArrayAtom kids = this.Resolve(this.Atom.GetItem(Atom.Kids)) as ArrayAtom;
			ArrayAtom opts = this.Resolve(this.Atom.GetItem(Atom.Opt)) as ArrayAtom;
			int num = kids == null ? 0 : kids.Count;
			string[] ret = new string[num];
			for (int i = 0; i < num; ++i) {
				Atom val = (opts == null || i >= opts.Count) ? null : this.Resolve(opts[i]);
				if (val is ArrayAtom) val = this.Resolve(val.GetItem(0));
				if (val is StringAtom) ret[i] = ((StringAtom)val).Text;
				else ret[i] = string.Empty;
			}
			return ret;
		}

		#endregion
	}
}
