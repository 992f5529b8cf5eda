/*
 * Wraps native PDF objects in managed classes: IndirectObject holds a native handle plus the
 * ObjectSoup that owns it, and IccProfile and ImageLayer build on it for ICC colour profile
 * streams and image placements on a page. Each call into the native handle is followed by
 * GC.KeepAlive or passes its result through XUtils.KeepAlive with this, so the finalizer, which
 * deletes the native object, cannot run before the call returns. IndirectObject compares and
 * hashes objects by identity or by chosen parts, and it follows references only through its soup;
 * without a soup it returns null for any reference. An iterative walk gathers resource
 * dictionaries of one type across parents, annotation appearances, patterns and XObjects. Typed
 * nullable getters and setters store values under info paths ending in /@Id, /@String, /@Name,
 * /@Integer, /@Date, /@Boolean or /@Null.
 */
#region Using...
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using Resources = WebAlvetor.ABCpdf14.Properties.Resources;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
#endregion

namespace WebAlvetor.ABCpdf11.Objects {
	/// <summary>An ICC Color Profile.</summary>
	[Category("Component"), Description("An ICC Color Profile.")]
	public class IccProfile : StreamObject, IEquatable<IccProfile> {
		/// <summary>
		/// Wraps a native object that already exists without adding it to the soup, unlike the
		/// public constructors.
		/// </summary>
		internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>IccProfile constructor.</summary>
        /// <param name="soup">The ObjectSoup holding this IccProfile.</param>
        /// <param name="path">The name of the file.</param>
        [Category("Settings"), Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, string path) : base(path, Resources.XObject) {
			// A null soup leaves the profile unowned; otherwise it is registered with the soup
			// given.
			if (soup != null) soup.Add(this);
		}
		/// <summary>IccProfile constructor.</summary>
        /// <param name="soup">The ObjectSoup holding this IccProfile.</param>
        /// <param name="data">The binary data for the file.</param>
        [Category("Settings"), Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, byte[] data) : base(data, Resources.XObject) {
			// Same ownership rule as the path constructor: the profile is only added when a soup
			// is supplied.
			if (soup != null) soup.Add(this);
		}
		/// <summary>Test whether the two IccProfiles are the same.</summary>
		/// <param name="other">The IccProfile to compare to the current IccProfile.</param>
		[Category("Settings"), Description("Test whether the two IccProfiles are the same.")]
		public bool Equals(IccProfile other) { return base.Equals(other); }

		/// <summary>Set the raw binary content of the stream.</summary>
		/// <param name="value">Binary data for the Stream.</param>
		[Category("Settings"), Description("Set the raw binary content of the stream.")]
		public override void SetData(byte[] value) {
            // The header checks below read raw bytes at fixed offsets, so setting data on a
            // compressed stream is refused first.
            if (Compressed) throw PDFException.Create(Resources.ICCISCompressed);
			// An ICC profile header is 128 bytes long; shorter data is rejected before any header
			// byte is indexed, so a 100-byte array fails here rather than with an index error at
			// offset 36.
			if (value.Length < 128) throw PDFException.Create(Resources.ICCIsInvalid);
			// Bytes 36 to 39 of an ICC header hold the profile file signature 'acsp'; any other
			// value is treated as invalid data.
			if (value[36] != 'a' || value[37] != 'c' || value[38] != 's' || value[39] != 'p') throw PDFException.Create(Resources.ICCIsInvalid);
            base.SetData(value);
			GC.KeepAlive(this);
		}
		/// <summary>Updates this object to reflect the values contained within the embedded ICC color profile data.</summary>
		[Category("Settings"), Description("Updates this object to reflect the values contained within the embedded ICC color profile data.")]
		public bool UpdateProfile() { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.SetProfile, 0)); }

		/// <summary>The alternate color space for this ICC color profile. This represents the base non-ICC color space.</summary>
		[Category("Settings"), Description("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]
		public ColorSpaceType AlternateColorSpaceType {
			get {
				// The alternate space is read from the object's IccPAlt entry if one is present.
				Atom atom = Atom.GetItem(Atom, Resources.IccPAlt);
				// If the entry is missing, UpdateProfile refreshes the object from the embedded
				// profile data, and the lookup is tried once more; if it is still missing, a null
				// atom is passed on.
				if (atom == null) {
					UpdateProfile();
					atom = Atom.GetItem(Atom, Resources.IccPAlt);
				} 
				return ColorSpace.GetColorSpaceType(this, atom);
			}
		}

		/// <summary>
		/// Entries whose IDs do not resolve to an IccProfile come back as null.
		/// </summary>
		internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<IccProfile>(inIDs, inObjects); }
	}

	/// <summary>A rendition of a image on a page.</summary>
	[Category("Component"), Description("A rendition of a image on a page.")]
	public class ImageLayer : Layer, IEquatable<ImageLayer> {
		/// <summary>
		/// Wraps an existing native object; only the soup's factory path reaches this constructor.
		/// </summary>
		internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>Test whether the two ImageLayers are the same.</summary>
		/// <param name="other">The ImageLayer to compare to the current ImageLayer.</param>
		[Category("Settings"), Description("Test whether the two ImageLayers are the same.")]
		public bool Equals(ImageLayer other) { return base.Equals(other); }

		/// <summary>The PixMap containing the image data.</summary>
		[Category("Settings"), Description("The PixMap containing the image data.")]
		public virtual PixMap PixMap { get { return (mObjects == null) ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0))] as PixMap; } }
		/// <summary>The name used to identify the PixMap in the Page resources.</summary>
		[Category("Settings"), Description("The name used to identify the PixMap in the Page resources.")]
		public string ImageName { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ImageName, 0)); } }
		/// <summary>The clipping path to be applied to the image.</summary>
		[Category("Settings"), Description("The clipping path to be applied to the image.")]
		internal string ClippingPath { 
			// The native call returns the clipping path string; the setter below writes it
			// straight back to the same property.
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ClippingPath, 0)); }
			set { mIndirectObject.set_PropString(ObjectMethod.ClippingPath, 0, value); GC.KeepAlive(this); }
		}

		/// <summary>
		/// Same typed array helper as IccProfile, filtered to ImageLayer.
		/// </summary>
		internal static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<ImageLayer>(inIDs, inObjects); }
	}

	/// <summary>A PDF Indirect Object.</summary>
	[Category("Component"), Description("A PDF Indirect Object."), DebuggerDisplay("ID {ID} {ToString()}")]
	public class IndirectObject : ICloneable, IDisposable, IEquatable<IndirectObject> {
		/// <summary>
		/// Native handle; Dispose deletes it and resets it to default, after which IsNull is true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NIndirectObject mIndirectObject;
		/// <summary>
		/// Owning soup, or null for an unowned object; reference resolution and Doc both depend on
		/// it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ObjectSoup mObjects;

		/// <summary>
		/// Takes an existing native handle; no ownership change is made in the soup.
		/// </summary>
		internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects) {
			mIndirectObject = inIndirectObject;
			mObjects = objects;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Parses a string into a new native object that belongs to no soup.
		/// </summary>
		internal IndirectObject(string value) : this(value, null) { }
		internal IndirectObject(string value, ObjectSoup objects) {
			mIndirectObject = NIndirectObject.NewFromString(value);
			mObjects = objects;
			GC.KeepAlive(this);
		}

		/// <summary>IndirectObject constructor.</summary>
		[Category("Settings"), Description("IndirectObject constructor.")]
		public IndirectObject() {
			// A null string gives a fresh native object with no parsed content.
			mIndirectObject = NIndirectObject.NewFromString(null);
			mObjects = null;
			GC.KeepAlive(this);
		}
		/// <summary>Construct an appropriate type of IndirectObject given a string value.</summary>
        /// <param name="value">String to be parsed.</param>
		[Category("Settings"), Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value) { return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null); }
		/// <summary>Construct an appropriate type of IndirectObject given a string value.</summary>
        /// <param name="value">String to be parsed.</param>
        /// <param name="soup">The ObjectSoup holding this IndirectObject.</param>
		[Category("Settings"), Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value, ObjectSoup soup) { IndirectObject io = FromString(value); soup.Add(io); return io; }
		/// <summary>IndirectObject destructor.</summary>
		[Category("Settings"), Description("IndirectObject destructor.")]
		~IndirectObject() { Dispose(false); }

		/// <summary>Whether the two IndirectObjects are the same.</summary>
		/// <param name="obj">The IndirectObject to compare to the current IndirectObject.</param>
		[Category("Settings"), Description("Whether the two IndirectObjects are the same.")]
		public override bool Equals(Object obj) {
			// The runtime types must match exactly, so an IccProfile never equals a plain
			// IndirectObject even when both wrap the same native object.
			if (obj == null || GetType() != obj.GetType()) return false;
			IndirectObject other = (IndirectObject)obj;
			// Equality is identity of the underlying native objects, not a comparison of content.
			bool ret = NIndirectObject.NativeSame(mIndirectObject, other.mIndirectObject);
            GC.KeepAlive(this);
            GC.KeepAlive(other);
			return ret;
		}
		/// <summary>Test whether the two IndirectObjects are the same.</summary>
		/// <param name="other">The IndirectObject to compare to the current IndirectObject.</param>
		[Category("Settings"), Description("Test whether the two IndirectObjects are the same.")]
		public bool Equals(IndirectObject other) {
			// Unlike Equals(object), this overload does no runtime type check before the native
			// identity test.
			if (other == null) return false;
			bool ret = NIndirectObject.NativeSame(mIndirectObject, other.mIndirectObject);
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return ret;
		}
		/// <summary>Test whether the two IndirectObjects are the same.</summary>
		/// <param name="other">The IndirectObject to compare to the current IndirectObject.</param>
		/// <param name="type">The type of comparison to perform.</param>
		[Category("Settings"), Description("Test whether the two IndirectObjects are the same.")]
		public bool Equals(IndirectObject other, ComparisonType type) {
			if (other == null) return false;
			// The Object flag overrides every other flag and returns plain identity.
			if ((type & ComparisonType.Object) == ComparisonType.Object) return Equals(other) ? true : false;
			// The remaining flags are checked in order ID, Atom, Data; the Data result is returned
			// directly, so with ID and Data set and equal IDs the answer is whatever DataEquals
			// returns.
			if ((type & ComparisonType.ID) == ComparisonType.ID && ID != other.ID) return false;
			if ((type & ComparisonType.Atom) == ComparisonType.Atom && !Atom.Equals(other.Atom)) return false; 
			if ((type & ComparisonType.Data) == ComparisonType.Data) return XUtils.KeepAlive(this, mIndirectObject.DataEquals(other.mIndirectObject)); 
			// With no flags set, any non-null other counts as equal.
			return true;
		}

		/// <summary>Creates a deep copy of the current IndirectObject.</summary>
		[Category("Settings"), Description("Creates a deep copy of the current IndirectObject.")]
		public IndirectObject Clone() { IndirectObject ret = IndirectObjectFactory.Copy(mIndirectObject); GC.KeepAlive(this); return ret; }
		/// <summary>
		/// Explicit interface form so ICloneable callers get the same deep copy as the typed Clone.
		/// </summary>
		object ICloneable.Clone() { return Clone(); }
		/// <summary>Transcodes and reloads the IndirectObject.</summary>
		[Category("Settings"), Description("Transcodes and reloads the IndirectObject.")]
		public IndirectObject Transcode() { IndirectObject ret = IndirectObjectFactory.Transcode(mIndirectObject, mObjects); GC.KeepAlive(this); return ret; }

		/// <summary>A hash code for the IndirectObject.</summary>
		[Category("Settings"), Description("A hash code for the IndirectObject.")]
		public override int GetHashCode() { return XUtils.KeepAlive(this, mIndirectObject.Hash); }
		/// <summary>A hash code derived from this IndirectObject.</summary>
		/// <param name="type">The elements of the object to consider.</param>
		[Category("Settings"), Description("A hash code derived from this IndirectObject.")]
		public int GetHashCode(ComparisonType type) {
			// Mirrors Equals(other, type): the Object flag gives the identity hash, so hashes
			// agree with that comparison.
			if ((type & ComparisonType.Object) == ComparisonType.Object) return GetHashCode();
			// Starts at 17 and folds in only the parts whose flags are set; with no flags the hash
			// is 17, matching Equals returning true for any non-null other.
			int hash = 17;
			hash = ((type & ComparisonType.ID) == ComparisonType.ID) ? Utilities.CombineHash(hash, ID) : hash;
			hash = ((type & ComparisonType.Atom) == ComparisonType.Atom) ? Utilities.CombineHash(hash, Atom.GetHashCode()) : hash;
			hash = ((type & ComparisonType.Data) == ComparisonType.Data) ? Utilities.CombineHash(hash, XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.DataHash, 0))) : hash;
			return hash;
		}

		/// <summary>The string representation of the IndirectObject.</summary>
		[Category("Settings"), Description("The string representation of the IndirectObject.")]
		public override string ToString() { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Value, 0)); }
		/// <summary>Dispose of the IndirectObject.</summary>
		[Category("Settings"), Description("Dispose of the IndirectObject.")]
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		/// <summary>Dispose of the IndirectObject.</summary>
		[Category("Settings"), Description("Dispose of the IndirectObject.")]
		protected virtual void Dispose(bool disposing) {
			// Guarded by IsNull and reset to default afterwards, so a second Dispose, or the
			// finalizer after Dispose, does not delete the native object again.
			if (!mIndirectObject.IsNull) {
				mIndirectObject.Delete();
				mIndirectObject = default(NIndirectObject);
			}
			GC.KeepAlive(this);
		}

		internal static bool NativeSame(IndirectObject v0, IndirectObject v1) { 
			// Two nulls count as the same; one null and one object do not.
			bool ret = (v0 == null) ? (v1 == null) : ((v1 != null) && NIndirectObject.NativeSame(v0.mIndirectObject, v1.mIndirectObject));
            GC.KeepAlive(v0);
            GC.KeepAlive(v1);
			return ret;
		}

		/// <summary>The ID of the PDF object.</summary>
		[Category("Settings"), Description("The ID of the PDF object.")]
		public int ID { get { return XUtils.KeepAlive(this, mIndirectObject.ID); } }
		/// <summary>The Generation of the PDF object.</summary>
		[Category("Settings"), Description("The Generation of the PDF object.")]
		public int Gen { get { return XUtils.KeepAlive(this, mIndirectObject.Gen); } }
		/// <summary>The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.</summary>
		[Category("Settings"), Description("The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.")]
		public int Revision { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Revision, 0)); } }
		/// <summary>The minimum version of the PDF specification required to support this object.</summary>
		[Category("Settings"), Description("The minimum version of the PDF specification required to support this object.")]
		public int Version {
			get { return XUtils.KeepAlive(this, mIndirectObject.Version); }
			set { mIndirectObject.Version = value; GC.KeepAlive(this); }
		}
		/// <summary>The minimum extension level of Adobe Supplement to the PDF specification required to support this object.</summary>
		[Category("Settings"), Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
		public int[] AdbeExtLevel {
			get {
				// Both levels come back from the native call through ref parameters.
				int extLevel = 0, exLevel = 0;
				// A false return means no extension level is recorded, and the property then
				// yields null.
				if (!mIndirectObject.get_AdbeExtLevel(ref extLevel, ref exLevel)) return null;
				GC.KeepAlive(this);
				return new int[] { extLevel, exLevel };
			}
            set {
                // Null clears the level by passing 0 and int.MinValue to the native setter.
                if (value == null) {
                    mIndirectObject.set_AdbeExtLevel(0, int.MinValue);
				} else if ((value.Length >= 2) && (value[0] > 0) && (value[1] >= 0)) {
                    // Only arrays of at least two entries with a first value above zero and a
                    // second value not below zero are stored; others such as {3, -1} or {0, 0} are
                    // ignored without error.
                    mIndirectObject.set_AdbeExtLevel(value[0], value[1]);
                }
				GC.KeepAlive(this); 
            }
        }
		/// <summary>Whether the IndirectObject is currently alive.</summary>
		[Category("Settings"), Description("Whether the IndirectObject is currently alive.")]
		public bool Alive { get { return XUtils.KeepAlive(this, mIndirectObject.Alive) != 0; } }
		/// <summary>The atom contained by the IndirectObject.</summary>
		[Category("Settings"), Description("The atom contained by the IndirectObject.")]
		public Atom Atom {
			// The native atom pointer is wrapped in a new managed Atom on each read.
			get { return Atom.CreateFromIntPtr(XUtils.KeepAlive(this, mIndirectObject.get_Atom())); }
			set {
				if (!Equals(value)) {
					// The atom stored is the one GetInsertable returns, which need not be the
					// instance passed in.
					value = value.GetInsertable();
					mIndirectObject.set_Atom(value.mAtom);
					GC.KeepAlive(this);
					GC.KeepAlive(value);
				}
			}
		}

		/// <summary>Resolves any indirect references and returns the Atom.</summary>
        /// <param name="atom">The atom to resolve.</param>
		[Category("Settings"), Description("Resolves any indirect references and returns the Atom.")]
		public Atom Resolve(Atom atom) {
            // Without a soup, references cannot be followed: a RefAtom gives null and any other
            // atom is returned unchanged.
            if (mObjects == null) {
				return (atom is RefAtom) ? null : atom;
			}
			return mObjects.Resolve(atom);
		}
		/// <summary>Resolves any indirect references and returns the final RefAtom.</summary>
        /// <param name="atom">The atom to resolve.</param>
		[Category("Settings"), Description("Resolves any indirect references and returns the final RefAtom.")]
		public RefAtom ResolveRef(Atom atom) {
            // Without a soup there is no reference to resolve to, so null is returned.
            if (mObjects == null) {
                return null;
            }
            return mObjects.ResolveRef(atom);
		}
		/// <summary>Resolves any indirect references and returns the final IndirectObject.</summary>
        /// <param name="atom">The atom to resolve.</param>
		[Category("Settings"), Description("Resolves any indirect references and returns the final IndirectObject.")]
		public IndirectObject ResolveObj(Atom atom) {
            // Same rule as ResolveRef: without a soup, no object can be found.
            if (mObjects == null) {
                return null;
            }
            return mObjects.ResolveObject(atom);
		}

		/// <summary>The Doc containing this IndirectObject.</summary>
		[Category("Settings"), Description("The Doc containing this IndirectObject.")]
		public Doc Doc { get { return (mObjects == null) ? null : mObjects.Doc; } }
		/// <summary>The ObjectSoup containing this IndirectObject.</summary>
		[Category("Settings"), Description("The ObjectSoup containing this IndirectObject.")]
		public ObjectSoup Soup { get { return mObjects; } }

		/// <summary>
		/// The release flag is passed on to the native call unchanged.
		/// </summary>
		internal DecompressedStream GetStreamRawData(bool release = false) { DecompressedStream ret = mIndirectObject.GetStreamRawData(release); GC.KeepAlive(this); return ret; }

		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<IndirectObject>(inIDs, inObjects); }
		/// <summary>
		/// The result always has one slot per ID; an ID whose object is missing or not an ObjT
		/// leaves null in its slot.
		/// </summary>
		internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject {
			ObjT[] ret = new ObjT[inIDs.Length];
			for (int i = 0; i < inIDs.Length; i++) {
				IndirectObject io = inObjects[inIDs[i]];
				ret[i] = io as ObjT;
			}
			return ret;
		}

        /// <summary>
        /// Uses skip as the visited set; a null object, an ID of zero or an ID already seen leaves
        /// the pending ID unchanged. Otherwise any pending ID is pushed onto the lazily created
        /// stack and the new ID becomes pending, so pending 5 and a new 7 pushes 5 and returns 7.
        /// </summary>
        static int AddToStack(ref System.Collections.Generic.Stack<int> resToVisit, int toVisitID, IndirectObject ioToVisit, System.Collections.Generic.ISet<int> skip) {
			int idToVisit = (ioToVisit == null ? 0 : ioToVisit.ID);
			if (idToVisit == 0 || !skip.Add(idToVisit)) return toVisitID;
			if (toVisitID != 0) {
				if (resToVisit == null) resToVisit = new System.Collections.Generic.Stack<int>();
				resToVisit.Push(toVisitID);
			}
			return idToVisit;
		}
		/// <summary>
		/// Flattens the gathered dictionaries; for a name found in more than one, the map keeps the
		/// value from the first dictionary gathered.
		/// </summary>
		internal void GetResourcesByType(int objWithResID, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, System.Collections.Generic.ISet<int> skip, System.Collections.Generic.ISet<Atom> set, System.Collections.Generic.IDictionary<string, Atom> map) {
			System.Collections.Generic.List<DictAtom> resources = new System.Collections.Generic.List<DictAtom>();
			GetResourcesByType(objWithResID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, resources);
			foreach (DictAtom resSet in resources) {
                foreach (System.Collections.Generic.KeyValuePair<string, Atom> resEntry in resSet) {
					if (set != null) set.Add(resEntry.Value);
					if (map != null && !map.ContainsKey(resEntry.Key)) map[resEntry.Key] = resEntry.Value; // key is resource name e.g. Im0 in Res->Image
				}
			}
		}
		/// <summary>
		/// Depth-first walk without recursion: objWithResID holds the next object to visit, and
		/// AddToStack pushes any earlier pending ID when a new one arrives. The walk stops when
		/// nothing is pending and the stack is empty.
		/// </summary>
		internal void GetResourcesByType(int objWithResID, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, System.Collections.Generic.ISet<int> skip, System.Collections.Generic.IList<DictAtom> resources) {
			// The starting object is marked visited here; an ID of zero or an object already in
			// skip ends the walk at once.
			if (objWithResID == 0 || !skip.Add(objWithResID)) return;
            System.Collections.Generic.Stack<int> resToVisit = null;
            do {
				// With nothing pending, the next object comes from the stack.
				if (objWithResID == 0) objWithResID = resToVisit.Pop();
				IndirectObject io = mObjects[objWithResID];
                // An ID with no object in the soup is dropped and the walk goes on with the stack.
                if (io == null) {
                    objWithResID = 0;
                    continue;
                }
                DictAtom objRes = io.Resolve(Atom.GetItem(io.Atom, Resources.Res)) as DictAtom;

				// The dictionary for the requested type is looked up inside the object's resource
				// dictionary, and it is collected only when it resolves to a dictionary.
				DictAtom res = io.Resolve(Atom.GetItem(objRes, type)) as DictAtom;
				if (res != null) resources.Add(res);

				// Cleared before the optional branches so that each one queues new objects through
				// AddToStack.
				objWithResID = 0;
				if (includeParents) {
					// The Parent entry is followed so that inherited resources are gathered as
					// well.
					IndirectObject parent = io.ResolveObj(Atom.GetItem(io.Atom, Resources.Parent));
					objWithResID = AddToStack(ref resToVisit, objWithResID, parent, skip);
				}

				if (includeAnnots) {
					ArrayAtom annots = io.Resolve(Atom.GetItem(io.Atom, Resources.Annots)) as ArrayAtom;
					if (annots != null) {
						int count = annots.Count;
						for (int i = 0; i < count; i++) {
							IndirectObject io2 = io.ResolveObj(annots[i]);
							if (io2 != null) {
                                // Each annotation's appearance dictionary is read; an entry is
                                // either a stream object queued directly or a dictionary of states
                                // whose values are queued one by one.
                                DictAtom captd = io.Resolve(Atom.GetItem(io2.Atom, Resources.AP)) as DictAtom;
                                if (captd != null) {
                                    foreach (System.Collections.Generic.KeyValuePair<string, Atom> kv in captd) {
                                        IndirectObject io3 = io.ResolveObj(kv.Value);
                                        if (io3 != null) objWithResID = AddToStack(ref resToVisit, objWithResID, io3, skip); else {
                                            DictAtom states = (io.Resolve(kv.Value) as DictAtom);
                                            if (states != null) foreach (System.Collections.Generic.KeyValuePair<string, Atom> state in states) {
                                                io3 = io.ResolveObj(state.Value);
                                                objWithResID = AddToStack(ref resToVisit, objWithResID, io3, skip);
                                            }
                                        }
                                    }
                                }
							}
						}
					}
				}

                if (includePatterns) {
                    // The pattern dictionary comes from the same resource dictionary, and each
                    // pattern object is queued.
                    DictAtom pats = io.Resolve(Atom.GetItem(objRes, Resources.Resources_Pattern)) as DictAtom;
                    if (pats != null) {
                        foreach (System.Collections.Generic.KeyValuePair<string, Atom> pat in pats) {
				            IndirectObject io2 = io.ResolveObj(pat.Value);
				            objWithResID = AddToStack(ref resToVisit, objWithResID, io2, skip);
                        }
                    }
                }

                if (includeXObj) {
                    // XObjects named in the resource dictionary are queued so that resources of
                    // nested forms and images are gathered too.
                    DictAtom objs = io.Resolve(Atom.GetItem(objRes, Resources.Resources_XObject)) as DictAtom;
                    if (objs != null) {
                        foreach (System.Collections.Generic.KeyValuePair<string, Atom> obj in objs) {
				            IndirectObject io2 = io.ResolveObj(obj.Value);
				            objWithResID = AddToStack(ref resToVisit, objWithResID, io2, skip);
                        }
                    }
                }
			} while (objWithResID != 0 || resToVisit != null && resToVisit.Count > 0);
		}
        internal string AddResourceInternal(IndirectObject container, IndirectObject resource, string holder, string type, string name) { 
			// A fresh skip set is used, and all traversal flags are false, so only the container's
			// own dictionary of this type is searched.
			System.Collections.Generic.SortedSet<int> skip = new System.Collections.Generic.SortedSet<int>();
			System.Collections.Generic.Dictionary<string, Atom> used = new System.Collections.Generic.Dictionary<string, Atom>(); GetResourcesByType(container.ID, type, false, false, false, false, skip, null, used);
			foreach (System.Collections.Generic.KeyValuePair<string, Atom> kv in used) {
				RefAtom rf = kv.Value as RefAtom;
				// If the container already refers to this resource by ID and generation, its
				// existing name is reused and nothing new is written.
				if (rf != null && rf.ID == resource.ID && rf.Gen == resource.Gen) return kv.Key;
			}
			int index = 0;
			// Candidate keys are holder/type/name, then the same with 1, 2 and so on appended,
			// because index zero adds no suffix.
			string key = holder + "/" + type + "/" + name;
			while (true) {
				string keyEx = key + (index == 0 ? String.Empty : index.ToString());
                // The first candidate with no info stored is claimed; for example, if name and
                // name1 are taken, name2 is written and returned.
                if (Doc.GetInfo(container.ID, keyEx).Length == 0) {
					Doc.SetInfo(container.ID, keyEx + "/@Id", resource.ID);
					return name + (index == 0 ? String.Empty : index.ToString());
				} 
                index++;
			}
		}

		/// <summary>
		/// Null passes through; an unowned object is adopted into this soup, and an object from
		/// another soup is refused.
		/// </summary>
		internal IndirectObject AddIndirectObject(IndirectObject io) {
			if (io != null) {
				// The container must belong to a soup before it can take in other objects.
				if (mObjects == null) throw new InvalidOperationException(Resources.ErrNotInSoup);
				if (io.mObjects == null) mObjects.Add(io);
				else if (io.mObjects != mObjects) throw new InvalidOperationException(Resources.ErrInTwoSoups); 
			} 
			return io;
		}

		internal IndirectObject GetIndirectObject(string path) {
			int id;
			// Reads the ID stored under path/@Id; text that does not parse as an integer gives
			// null.
			if (!Utilities.TryParseInt32(GetInfo(path + "/@Id"), out id)) return null;
			return mObjects[id];
		}
		internal void SetIndirectObject(string path, IndirectObject io) {
			if (io == null) {
				// Null is recorded as an explicit /@Null marker with an empty value, not by
				// removing the entry.
				SetInfo(path + "/@Null", String.Empty);
			} else {
				// The object is added to this soup before its ID is written, so the stored ID
				// refers to a member of the same soup.
				AddIndirectObject(io);
				SetInfo(path + "/@Id", Convert.ToString(io.ID));
			}
		}

		internal string GetNullableString(string path) { return ObjectUtils.GetNullableString(GetInfo(path + "/@String")); }
		internal void SetNullableString(string path, string value) {
			if (value == null) {
				SetInfo(path + "/@Null", String.Empty);
			} else {
				SetInfo(path + "/@String", value);
			}
		}

		internal string GetNullableName(string path) {
			// Names are read from /@Name, and an empty result is reported as null.
			string ret = GetInfo(path + "/@Name");
			return String.IsNullOrEmpty(ret) ? null : ret;
		}
		internal void SetNullableName(string path, string value) {
			if (value == null) {
				SetInfo(path + "/@Null", String.Empty);
			} else {
				SetInfo(path + "/@Name", value);
			}
		}

		internal int? GetNullableInt(string path) {
            int ret;
			// Text that does not parse under /@Integer reads as null.
			return Utilities.TryParseInt32(GetInfo(path + "/@Integer"), out ret) ? (int?)ret : null;
		}
		internal void SetNullableInt(string path, int? value) {
			if (value == null) {
				SetInfo(path + "/@Null", String.Empty);
			} else {
				SetInfo(path + "/@Integer", value.Value.ToString());
			}
		}

		internal DateTime? GetNullableDateTime(string path) {
			string value = GetInfo(path + "/@Date");
			// An empty /@Date reads as null, and so does a date that parses to DateTime.MinValue.
			if (String.IsNullOrEmpty(value)) return null;
			DateTime ret = Utilities.ParsePdfDate(value, false);
            return ret == DateTime.MinValue ? null : (DateTime?)ret;
		}
		internal void SetNullableDateTime(string path, DateTime? value) {
			if (value == null) {
				SetInfo(path + "/@Null", String.Empty);
			} else {
				SetInfo(path + "/@Date", Utilities.FormatPdfDate(value.Value));
			}
		}

		internal bool? GetNullableBool(string path) {
			string value = GetInfo(path + "/@Boolean");
			// Only the exact lowercase texts true and false are recognised; anything else,
			// including True, reads as null.
			if (value.Equals("true", StringComparison.Ordinal)) return true;
			if (value.Equals("false", StringComparison.Ordinal)) return false;
			return null;
		}
		internal void SetNullableBool(string path, bool? value) {
			if (value == null) {
				SetInfo(path + "/@Null", String.Empty);
			} else {
				// Writes the same lowercase texts that GetNullableBool accepts.
				SetInfo(path + "/@Boolean", value.Value ? "true" : "false");
			}
		}

		/// <summary>
		/// Every info getter goes through here, passing null as the second argument to the native
		/// GetInfo.
		/// </summary>
		internal string GetInfo(string type) { return XUtils.KeepAlive(this, mIndirectObject.GetInfo(type, null)); }
		/// <summary>
		/// No error is raised on bad text; the method returns whatever value TryParseInt32 leaves
		/// after a failed parse.
		/// </summary>
		internal int GetInfoInt(string type) { int ret; Utilities.TryParseInt32(GetInfo(type), out ret); return ret; }
		internal DateTime GetInfoDate(string type) { return GetInfoDate(type, false); }
		/// <summary>
		/// allowLocal is passed to the PDF date parser unchanged; the one-argument overload uses
		/// false.
		/// </summary>
		internal DateTime GetInfoDate(string type, bool allowLocal) { return Utilities.ParsePdfDate(GetInfo(type), allowLocal); }
		internal void SetInfo(string type, string value) { mIndirectObject.SetInfo(type, value); GC.KeepAlive(this); }
		/// <summary>
		/// Integers are stored as text, and GetInfoInt parses them back.
		/// </summary>
		internal void SetInfoInt(string type, int info) { SetInfo(type, info.ToString()); }
		/// <summary>
		/// Dates are stored in the text form that Utilities.FormatPdfDate produces, which
		/// GetInfoDate parses back.
		/// </summary>
		internal void SetInfoDate(string type, DateTime info) { SetInfo(type, Utilities.FormatPdfDate(info)); }
	}
}
