/*
 * Wraps a native PDF indirect object handle in a managed object and links it to the ObjectSoup
 * that owns it, which is the object table used to follow references. IndirectObjectFactory reads
 * the native type and builds the matching wrapper subclass, so callers get a Page, Font or
 * StreamObject rather than the plain base class. Most members pass calls through to the native
 * handle and then call GC.KeepAlive, so the finalizer, which deletes the handle, cannot run in the
 * middle of a native call. The typed GetNullable and SetNullable helpers store values under path
 * keys with a type suffix. IndirectObjectEnumerator walks a soup by index and fails if the soup's
 * count changes during the walk.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using WebAlvetor.ABCpdf9.Const;
using WebAlvetor.ABCpdf9.Atoms;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Objects {
///    <summary>
///    A PDF Indirect Object.
///    </summary>
	[Category("Component")] [Description("A PDF Indirect Object.")]
	public class IndirectObject : ICloneable, IDisposable {

		/// <summary>
		/// Native handle that every property reads and writes; Dispose deletes it and resets it to
		/// the default value, after which IsNull is true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NIndirectObject mIndirectObject;
		/// <summary>
		/// Owning object table, used to resolve references and to look up objects by ID; null when
		/// the object is detached, as with clones and objects built from strings.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ObjectSoup mObjects;

		/// <summary>
		/// Wraps an existing handle without copying it, so this wrapper takes over deleting it on
		/// Dispose or finalization.
		/// </summary>
		internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects) {
			mIndirectObject = inIndirectObject;
			mObjects = objects;GC.KeepAlive(this);
		}

		/// <summary>
		/// Builds a detached object with no soup, so Resolve can only return non-reference atoms.
		/// </summary>
		internal IndirectObject(string value) : this(value, null) {
		}

		/// <summary>
		/// Parses the string into a new native object; the result is always the base class, whereas
		/// FromString picks a subclass through the factory.
		/// </summary>
		internal IndirectObject(string value, ObjectSoup objects) {
			mIndirectObject = NIndirectObject.NewFromString(value);
			mObjects = objects;GC.KeepAlive(this);
		}

///    <include file='Shared.xml' path='//Construct[@name="Nothing"]/*' />
		[Category("Settings")] [Description("IndirectObject constructor.")]
		public IndirectObject() {
			// A null string is passed to the native parser to get an empty object, and no soup is
			// attached.
			mIndirectObject = NIndirectObject.NewFromString(null);
			mObjects = null;
GC.KeepAlive(this);
		}

///    <include file='Shared.xml' path='//Shared/DDL/TestOnlyNO[./sku = "Per" or ./sku = "Std" or ./sku = "Pro"]/*' />
		[Category("Settings")] [Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value) {
			// Goes through the factory so the returned instance has the subclass matching the
			// parsed type; it has no soup.
			return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
		}

///    <summary>
///    IndirectObject destructor.
///    </summary>
		[Category("Settings")] [Description("IndirectObject destructor.")]
		~IndirectObject() {
			// Runs only when Dispose was not called, because Dispose suppresses finalization; it
			// still deletes the native handle.
			Dispose(false);
		}

///    <summary>
///    Whether the two IndirectObjects are the same.
///    </summary>
		[Category("Settings")] [Description("Whether the two IndirectObjects are the same.")]
		public override bool Equals(object obj) {
			// Requires the exact same runtime type, so a Page and a base IndirectObject over the
			// same native object are not equal.
			if (obj == null || GetType() != obj.GetType()) return false;
			IndirectObject io = (IndirectObject)obj;
			// Equality is native identity through NativeSame, not a comparison of string contents.
			bool equal = NIndirectObject.NativeSame(mIndirectObject, io.mIndirectObject); GC.KeepAlive(this); GC.KeepAlive(io); return equal;
		}

///    <summary>
///    Creates a deep copy of the current IndirectObject.
///    </summary>
		[Category("Settings")] [Description("Creates a deep copy of the current IndirectObject.")]
		public IndirectObject Clone() {
			// The copy is built from a native clone with no soup, so references in the copy cannot
			// be resolved until it is added to a document.
			IndirectObject io = IndirectObjectFactory.Copy(mIndirectObject); GC.KeepAlive(this); return io;
		}

		internal IndirectObject Transcode() {
			// Unlike Clone, the transcoded object keeps this object's soup; the result may be null
			// (see IndirectObjectFactory.Transcode).
			IndirectObject io = IndirectObjectFactory.Transcode(mIndirectObject, mObjects); GC.KeepAlive(this); return io;
		}

		
///    <summary>
///    A hash code for the IndirectObject.
///    </summary>
		[Category("Settings")] [Description("A hash code for the IndirectObject.")]
		public override int GetHashCode() {
			// Hash comes from the native object, which keeps it consistent with the native
			// identity test in Equals.
			return XUtils.KeepAlive(this, mIndirectObject.Hash);
		}

///    <summary>
///    The string representation of the IndirectObject.
///    </summary>
		[Category("Settings")] [Description("The string representation of the IndirectObject.")]
		public override string ToString() {
			return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Value, 0));
		}

///    <summary>
///    Dispose of the IndirectObject.
///    </summary>
		[Category("Settings")] [Description("Dispose of the IndirectObject.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

///    <summary>
///    Dispose of the IndirectObject.
///    </summary>
		[Category("Settings")] [Description("Dispose of the IndirectObject.")]
		protected virtual void Dispose(bool disposing) {
			// The null check makes a second call harmless: the handle is deleted once, then reset,
			// so later calls skip the delete.
			if (!mIndirectObject.IsNull) {
				mIndirectObject.Delete();
				mIndirectObject = default(NIndirectObject);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Two nulls count as the same, and one null against a non-null does not; otherwise the
		/// native identity test decides.
		/// </summary>
		internal static bool NativeSame(IndirectObject v0, IndirectObject v1) {
			bool same = v0 == null ? v1 == null : (v1 == null ? false : NIndirectObject.NativeSame(v0.mIndirectObject, v1.mIndirectObject)); GC.KeepAlive(v0); GC.KeepAlive(v1); return same;
		}

///    <summary>
///    The ID of the PDF object.
///    </summary>
		[Category("Settings")] [Description("The ID of the PDF object.")]
		public int ID { get { return XUtils.KeepAlive(this, mIndirectObject.ID); } }
///    <summary>
///    The Generation of the PDF object.
///    </summary>
		[Category("Settings")] [Description("The Generation of the PDF object.")]
		public int Gen { get { return XUtils.KeepAlive(this, mIndirectObject.Gen); } }

///    <summary>
///    The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.
///    </summary>
		[Category("Settings")] [Description("The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.")]
		public int Revision { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Revision, 0)); } }

///    <summary>
///    The minimum version of the PDF specification required to support this object.
///    </summary>
		[Category("Settings")] [Description("The minimum version of the PDF specification required to support this object.")]
		public int Version {
			get {
				// The native value is stored 10 higher than the public one: a native 17 reads as
				// 7.
				return XUtils.KeepAlive(this, mIndirectObject.Version) - 10;
			}
			set {
				// Adds the same offset back, so setting 7 stores 17.
				mIndirectObject.Version = value + 10; GC.KeepAlive(this);
			}
		}

///    <summary>
///    The minimum extension level of Adobe Supplement to the PDF specification required to support this object.
///    </summary>
		[Category("Settings")] [Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
		public int[] AdbeExtLevel {
			get {
				int version = 0;
				int ext_level = 0;
				// A false return from the native call means there is no extension level, and the
				// getter returns null.
				if (!mIndirectObject.get_AdbeExtLevel(ref version, ref ext_level))
					return null;
				GC.KeepAlive(this);
				// The first element gets the same offset of 10 as Version; the second is returned
				// unchanged.
				return new int[] { version - 10, ext_level };
			}
			set {
				if (value == null) {
					// Null clears the setting by passing 0 and int.MinValue to the native call.
					mIndirectObject.set_AdbeExtLevel(0, int.MinValue);
				} else if (value.Length >= 2) {
					// Only an array of two or more elements with a positive version and a
					// non-negative level is stored; anything else leaves the current value as it
					// is.
					if (value[0] > 0 && value[1] >= 0) {
						mIndirectObject.set_AdbeExtLevel(value[0] + 10, value[1]);
					}
				}
				GC.KeepAlive(this);
			}
		}

///    <summary>
///    Whether the IndirectObject is currently alive.
///    </summary>
		[Category("Settings")] [Description("Whether the IndirectObject is currently alive.")]
		public bool Alive { get { return XUtils.KeepAlive(this, mIndirectObject.Alive) != 0; } }

///    <summary>
///    The atom contained by the IndirectObject.
///    </summary>
		[Category("Settings")] [Description("The atom contained by the IndirectObject.")]
		public Atom Atom {
			// Builds a managed Atom over the native atom pointer on each read.
			get { return Atom.CreateFromIntPtr(XUtils.KeepAlive(this, mIndirectObject.get_Atom())); }
			set {
				if (!Equals(value)) {
					// The atom is converted by GetInsertable before its native handle is stored,
					// and GC.KeepAlive is called on both objects so each stays alive through the
					// native call.
					value = value.GetInsertable();
					mIndirectObject.set_Atom(value.mAtom); GC.KeepAlive(this); GC.KeepAlive(value);
				}
			}
		}


		object ICloneable.Clone() {
			return Clone();
		}

///    <summary>
///    Resolves any indirect references and returns the Atom.
///    </summary>
///    <param name='atom'>The Atom to be resolved.</param>
		[Category("Settings")] [Description("Resolves any indirect references and returns the Atom.")]
		public Atom Resolve(Atom atom) {
			// With no soup a reference cannot be followed, so a RefAtom yields null while any
			// other atom is returned as it is.
			if (mObjects == null) {
				if (atom is RefAtom) {
					return null;
				} else {
					return atom;
				}
			} else {
				return mObjects.Resolve(atom);
			}
		}

///    <summary>
///    Resolves any indirect references and returns the final RefAtom.
///    </summary>
///    <param name='atom'>The Atom to be resolved.</param>
		[Category("Settings")] [Description("Resolves any indirect references and returns the final RefAtom.")]
		public RefAtom ResolveRef(Atom atom) {
			// With no soup there is no table to follow the chain through, so the result is null.
			if (mObjects == null) {
				return null;
			} else {
				return mObjects.ResolveRef(atom);
			}
		}

///    <summary>
///    Resolves any indirect references and returns the final IndirectObject.
///    </summary>
///    <param name='atom'>The Atom to be resolved.</param>
		[Category("Settings")] [Description("Resolves any indirect references and returns the final IndirectObject.")]
		public IndirectObject ResolveObj(Atom atom) {
			// Same rule as ResolveRef: a detached object resolves nothing.
			if (mObjects == null) {
				return null;
			} else {
				return mObjects.ResolveObject(atom);
			}
		}

///    <summary>
///    The Doc containing this IndirectObject.
///    </summary>
		[Category("Settings")] [Description("The Doc containing this IndirectObject.")]
		public Doc Doc {
			get { return mObjects == null ? null : mObjects.Doc; }
		}

		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<IndirectObject>(inIDs, inObjects);
		}

		/// <summary>
		/// Each ID is looked up in the soup, and the soup's result is cast with as, so any entry
		/// that is not of type ObjT becomes null. The array always has the same length as inIDs.
		/// </summary>
		internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject {
			ObjT[] objs = new ObjT[inIDs.Length];
			for (int i = 0; i < inIDs.Length; i++) {
				IndirectObject obj = inObjects[inIDs[i]];
				objs[i] = obj as ObjT;
			}
			return objs;
		}

		/// <summary>
		/// Recursively gathers the entries of one resource category, such as fonts, from an
		/// object's Resources and, if the flags ask for it, from its XObjects, Patterns, annotation
		/// appearances and Parent chain. set collects every value found, while map keeps the first
		/// value seen for each key. Because this object's entries are added before any recursion, a
		/// key /F1 defined on both a page and one of its XObjects keeps the page's value.
		/// </summary>
		internal void GetResourcesByType(int objWithResID, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, System.Collections.Generic.ISet<int> skip, System.Collections.Generic.ISet<Atom> set, System.Collections.Generic.IDictionary<string, Atom> map) {
			// The skip set prevents repeated or cyclic visits; the ID is recorded before the
			// lookup, so even a missing object is visited only once.
			if (skip.Contains(objWithResID)) return;
			skip.Add(objWithResID);

			IndirectObject objWithRes = mObjects[objWithResID];
			if (objWithRes == null) return;

			DictAtom resources = objWithRes.Resolve(Atom.GetItem(objWithRes.Atom, "Resources")) as DictAtom;

			DictAtom type_atoms = objWithRes.Resolve(Atom.GetItem(resources, type)) as DictAtom;
			if (type_atoms != null) {
				foreach (System.Collections.Generic.KeyValuePair<string, Atom> kp in type_atoms) {
					if (set != null) set.Add(kp.Value);
					if (map != null && !map.ContainsKey(kp.Key)) {
						map[kp.Key] = kp.Value;
					}
				}
			}

			if (includeXObj) {
				DictAtom xObjectAtoms = objWithRes.Resolve(Atom.GetItem(resources, "XObject")) as DictAtom;
				if (xObjectAtoms != null) {
					foreach (System.Collections.Generic.KeyValuePair<string, Atom> kp in xObjectAtoms) {
						IndirectObject xObj01 = objWithRes.ResolveObj(kp.Value);
						if (xObj01 != null) {
							GetResourcesByType(xObj01.ID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map);
						}
					}
				}
			}

			if (includePatterns) {
				DictAtom patternAtoms = objWithRes.Resolve(Atom.GetItem(resources, "Pattern")) as DictAtom;
				if (patternAtoms != null) {
					foreach (System.Collections.Generic.KeyValuePair<string, Atom> kp in patternAtoms) {
						IndirectObject pattern01 = objWithRes.ResolveObj(kp.Value);
						if (pattern01 != null) {
							GetResourcesByType(pattern01.ID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map);
						}
					}
				}
			}

			if (includeAnnots) {
				ArrayAtom annotsAtom = objWithRes.Resolve(Atom.GetItem(objWithRes.Atom, "Annots")) as ArrayAtom;
				if (annotsAtom != null) {
					int count = annotsAtom.Count;
					for (int i = 0; i < count; i++) {
						IndirectObject annotObj = objWithRes.ResolveObj(annotsAtom[i]);
						if (annotObj == null) continue;
						// AP entries are either direct references to appearance streams, which are
						// recursed into, or sub-dictionaries of appearance states whose values are
						// recursed into one level deeper.
						DictAtom annot_resources = objWithRes.Resolve(Atom.GetItem(annotObj.Atom, "AP")) as DictAtom;
						if (annot_resources != null) {
							foreach (System.Collections.Generic.KeyValuePair<string, Atom> kp in annot_resources) {
								IndirectObject annot01 = objWithRes.ResolveObj(kp.Value);
								if (annot01 != null) {
									GetResourcesByType(annot01.ID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map);
								} else {
									DictAtom ap = objWithRes.Resolve(kp.Value) as DictAtom;
									if (ap != null) {
										foreach (System.Collections.Generic.KeyValuePair<string, Atom> kp2 in ap) {
											annot01 = objWithRes.ResolveObj(kp2.Value);
											if (annot01 != null) {
												GetResourcesByType(annot01.ID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map);
											}
										}
									}
								}
							}
						}
					}
				}
			}

			if (includeParents) {
				// Following Parent picks up resources inherited from ancestors, which are visited
				// after this object, so their map keys never replace ones already found.
				var obj = objWithRes.ResolveObj(Atom.GetItem(objWithRes.Atom, "Parent"));
				if (obj != null) {
				  	GetResourcesByType(obj.ID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map);
				}
			}
		}

		/// <summary>
		/// Enforces single ownership: this object must belong to a soup. A detached io is added to
		/// that soup, io in another soup throws, and io already in this soup or null is returned
		/// unchanged.
		/// </summary>
		internal IndirectObject AddIndirectObject(IndirectObject io) {
			if (io != null) {
				if (mObjects == null) {
					throw new InvalidOperationException("Indirect objects can not have dangling references.");
				} else if (io.mObjects == null) {
					mObjects.Add(io);
				} else if (io.mObjects != mObjects) {
					throw new InvalidOperationException("Indirect objects can not have dangling references.");
				}
			}
			return io;
		}

		internal IndirectObject GetIndirectObject(string path) {
			int id;
			// Reads the stored ID and looks it up in the soup; null is returned when the value is
			// missing or does not parse.
			if (Utilities.TryParseInt32(GetInfo(path + ".id"), out id)) {
				return mObjects[id];
			}
			return null;
		}

		internal void SetIndirectObject(string path, IndirectObject io) {
			if (io == null) {
				// A null value is written to the .Exists key of the path instead of a typed key.
				SetInfo(path + ".Exists", string.Empty);
			} else {
				// io is attached to this soup before its ID is stored, so the stored ID refers to
				// an object in the same table.
				AddIndirectObject(io);
				SetInfo(path + ".id", io.ID.ToString());
			}
		}

		internal string GetNullableString(string path) {
			return ObjectUtils.GetNullableString(GetInfo(path + ".text"));
		}

		internal void SetNullableString(string path, string value) {
			if (value == null) {
				SetInfo(path + ".Exists", string.Empty);
			} else {
				SetInfo(path + ".text", value);
			}
		}

		internal string GetNullableName(string path) {
			string text = GetInfo(path + ".name");
			// Empty text is treated the same as a missing value and gives null.
			return string.IsNullOrEmpty(text) ? null : text;
		}

		internal void SetNullableName(string path, string value) {
			if (value == null) {
				SetInfo(path + ".Exists", string.Empty);
			} else {
				SetInfo(path + ".name", value);
			}
		}

		internal int? GetNullableInt(string path) {
			int val;
			// Text that does not parse as an Int32 gives null rather than zero.
			if (Utilities.TryParseInt32(GetInfo(path + ".int"), out val))
				return val;
			return null;
		}

		internal void SetNullableInt(string path, int? value) {
			if (value == null) {
				SetInfo(path + ".Exists", string.Empty);
			} else {
				SetInfo(path + ".int", value.Value.ToString());
			}
		}

		internal DateTime? GetNullableDateTime(string path) {
			string text = GetInfo(path + ".date");
			if (string.IsNullOrEmpty(text))
				return null;
			// Empty text and a parse result of DateTime.MinValue both give null.
			DateTime val = Utilities.ParsePdfDate(text, false);
			if (val == DateTime.MinValue)
				return null;
			return val;
		}
		
		internal void SetNullableDateTime(string path, DateTime? value) {
			if (value == null) {
				SetInfo(path + ".Exists", string.Empty);
			} else {
				SetInfo(path + ".date", Utilities.FormatPdfDate(value.Value));
			}
		}

		internal bool? GetNullableBool(string path) {
			string text = GetInfo(path + ".bool");
			// Only the exact lowercase strings "true" and "false" match, compared ordinally; any
			// other text gives null.
			if (text.Equals("true", StringComparison.Ordinal)) return true;
			else if (text.Equals("false", StringComparison.Ordinal)) return false;
			return null;
		}

		internal void SetNullableBool(string path, bool? value) {
			if (value == null) {
				SetInfo(path + ".Exists", string.Empty);
			} else {
				SetInfo(path, value.Value ? "true" : "false");
			}
		}

		/// <summary>
		/// Central read point for the path-based helpers; the native call gets null as its second
		/// argument.
		/// </summary>
		internal string GetInfo(string type) {
			return XUtils.KeepAlive(this, mIndirectObject.GetInfo(type, null));
		}

		internal int GetInfoInt(string type) {
			int val;
			// The success flag of the parse is ignored, so callers cannot tell a parse failure
			// apart from the value left in val.
			Utilities.TryParseInt32(GetInfo(type), out val);
			return val;
		}

		internal DateTime GetInfoDate(string type) {
			// Defaults allowLocal to false.
			return GetInfoDate(type, false);
		}

		internal DateTime GetInfoDate(string type, bool allowLocal) {
			return Utilities.ParsePdfDate(GetInfo(type), allowLocal);
		}

		internal void SetInfo(string type, string value) {
			mIndirectObject.SetInfo(type, value); GC.KeepAlive(this);
		}

		internal void SetInfoInt(string type, int info) {
			SetInfo(type, info.ToString());
		}

		internal void SetInfoDate(string type, DateTime info) {
			SetInfo(type, Utilities.FormatPdfDate(info));
		}
	}

///    <summary>
///    Enumerates the Indirect objects.
///    </summary>
	internal sealed class IndirectObjectEnumerator : System.Collections.Generic.IEnumerator<IndirectObject> {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectSoup mObjects;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndirectObject mCurrent;

		public IndirectObjectEnumerator (ObjectSoup col) {
			mObjects = col;
			// The count is taken once here; MoveNext compares it with the soup's current count to
			// detect changes made during the walk.
			mIndex = -1; mCount = mObjects.Count;
			mCurrent = null;
		}

		void IDisposable.Dispose ()
		{
		}

		public IndirectObject Current {
			get {
				return mCurrent;
			}
		}

		object System.Collections.IEnumerator.Current {
			get {
				return Current;
			}
		}

		public bool MoveNext() {
			// The index starts at -1, so the first call moves to 0; Current is cleared first so
			// that it stays null once the end is reached.
			++mIndex;
			mCurrent = null;
			// Any change to the soup's count since construction throws, even after the end has
			// been reached.
			if (mCount != mObjects.Count) throw new InvalidOperationException();
			if (mIndex < 0 || mIndex >= mCount) return false;
			// Entries are fetched by position in the soup, so Current may hold whatever the soup
			// returns for that index.
			mCurrent = mObjects[mIndex];
			return true;
		}

		public void Reset() {
			// Returns to the state before the first MoveNext; the count taken at construction is
			// kept.
			mIndex = -1;
			mCurrent = null;
		}
	}

	internal static class IndirectObjectFactory {	
		/// <summary>
		/// Maps the native object type to a wrapper class. Several stream-based types (Grid, EPS,
		/// XRef, ObjStm, patterns, shadings, functions and embedded files) share StreamObject,
		/// Gecko and Layer both map to Layer, and EMF maps to ViewLayer.
		/// </summary>
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects) {
			var type = inIndirectObject.TypeEx;
			switch (type.Type) {
				case ObjectType.Catalog: return new Catalog(inIndirectObject, inObjects);
				case ObjectType.Pages: return new Pages(inIndirectObject, inObjects);
				case ObjectType.Page: return new Page(inIndirectObject, inObjects);
				case ObjectType.Annotation: return new Annotation(inIndirectObject, inObjects);
				case ObjectType.Stream: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.Outline: return new Outline(inIndirectObject, inObjects);
				case ObjectType.Font: return new FontObject(inIndirectObject, inObjects);
				case ObjectType.Bookmark: return new Bookmark(inIndirectObject, inObjects);
				case ObjectType.Image: return new ImageLayer(inIndirectObject, inObjects);
				case ObjectType.PixMap: return new PixMap(inIndirectObject, inObjects);
				case ObjectType.Text: return new TextLayer(inIndirectObject, inObjects);
				case ObjectType.Graphic: return new GraphicLayer(inIndirectObject, inObjects);
				case ObjectType.EMF: return new ViewLayer(inIndirectObject, inObjects);
				case ObjectType.Gecko: return new Layer(inIndirectObject, inObjects);
				case ObjectType.Layer: return new Layer(inIndirectObject, inObjects);
				case ObjectType.Grid: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.EPS: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.ColorSpace: return new ColorSpace(inIndirectObject, inObjects);
				case ObjectType.ICCProfile: return new IccProfile(inIndirectObject, inObjects);
				case ObjectType.XRef: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.GraphicsState: return new GraphicsState(inIndirectObject, inObjects);
				case ObjectType.ObjStm: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.FormXObject: return new FormXObject(inIndirectObject, inObjects);
				case ObjectType.TilingPattern: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamShading: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamFunction: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.EmbeddedFile: return new StreamObject(inIndirectObject, inObjects);
				// Types not listed still get StreamObject when the native type reports a stream,
				// and the plain base class otherwise.
				default: return type.IsStreamObj ? (IndirectObject) new StreamObject(inIndirectObject, inObjects) : (IndirectObject) new IndirectObject(inIndirectObject, inObjects);
			}
		}

		internal static IndirectObject Copy(NIndirectObject inIndirectObject) {
			// The native object is cloned and wrapped with no soup, which makes the copy detached.
			return Create(inIndirectObject.Clone(), null);
		}

		internal static IndirectObject Transcode(NIndirectObject inIndirectObject, ObjectSoup inObjects) {
			NIndirectObject clone = inIndirectObject.Transcode();
			// A null or minus-one handle from the native transcode means there is no result, so
			// null is returned rather than a wrapper around it.
			if (clone.IsNull || clone.IsMinusOne) return null;
			return Create(clone, inObjects);
		}
	}
}
