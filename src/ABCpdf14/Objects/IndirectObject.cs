/*
 * Wraps a native PDF indirect-object handle together with the optional ObjectSoup that owns it,
 * and exposes identity, content comparison, hashing, cloning and disposal on top of that handle.
 * Most calls forward to the handle and then hold the wrapper with GC.KeepAlive, because the
 * finalizer deletes the handle and must not run while a native call is still using it. Reference
 * resolution goes through the soup, so an object created without one can read only its direct
 * atoms. The resource helpers read and edit the Resources dictionary, and GetResourcesByType walks
 * linked objects iteratively, using Crawl, a work stack and a visited set. The typed Get/Set
 * helpers store values as info strings under a path plus a type suffix, and they mark null by
 * writing the AsNull suffix instead.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// A PDF Indirect Object.
    /// </summary>
    [DebuggerDisplay("ID {ID} {ToString()}")]
    [Category("Component"), Description("A PDF Indirect Object.")]
    public partial class IndirectObject : ICloneable, IDisposable, IEquatable<IndirectObject>
    {
        //Handles
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NIndirectObject mIndirectObject;
        /// <summary>
        /// The soup this object belongs to, or null for a standalone object; without it, Resolve
        /// cannot follow references and Doc returns null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ObjectSoup mObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ObjectType mCreationType;

        //Init
        internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects) { mIndirectObject = inIndirectObject; mObjects = objects; GC.KeepAlive(this); }

        internal IndirectObject(string value) : this(value, null) { }
        /// <summary>
        /// Storing a soup here does not register the object with it; FromString(value, soup) is the
        /// overload that calls soup.Add.
        /// </summary>
        internal IndirectObject(string value, ObjectSoup objects) { mIndirectObject = NIndirectObject.NewFromString(value); mObjects = objects; GC.KeepAlive(this); }


        /// <summary>
        /// IndirectObject constructor.
        /// </summary>
        [Category("Settings"), Description("IndirectObject constructor.")]
        public IndirectObject()
        {
            // A null string is passed to the native factory, so the initial content is whatever
            // that factory produces for null.
            mIndirectObject = NIndirectObject.NewFromString(null);
            mObjects = null;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Construct an appropriate type of IndirectObject given a string value.
        /// </summary>
        [Category("Settings"), Description("Construct an appropriate type of IndirectObject given a string value.")]
        public static IndirectObject FromString(string value)
        {
            // The factory chooses the concrete subclass for the parsed content; with a null soup,
            // the result resolves only direct atoms.
            return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
        }

        /// <summary>
        /// Construct an appropriate type of IndirectObject given a string value.
        /// </summary>
        [Category("Settings"), Description("Construct an appropriate type of IndirectObject given a string value.")]
        public static IndirectObject FromString(string value, ObjectSoup soup)
        {
            // The object is built standalone first and only then added; a null soup makes the
            // following Add call throw NullReferenceException.
            IndirectObject indirectObject = FromString(value);
            soup.Add(indirectObject);
            return indirectObject;
        }

        /// <summary>
        /// IndirectObject destructor.
        /// </summary>
        [Category("Settings"), Description("IndirectObject destructor.")]
        ~IndirectObject() { Dispose(false); }

        /// <summary>
        /// Whether the two IndirectObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Whether the two IndirectObjects are the same.")]
        public override bool Equals(object obj)
        {
            // The exact-type check means a subclass instance never equals an object of another
            // runtime type, even over the same native handle; Equals(IndirectObject) below skips
            // this check.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            IndirectObject other = (IndirectObject)obj;
            // Compares native identity, not content; two objects with identical data but different
            // handles are not equal here.
            bool result = NIndirectObject.NativeSame(this.mIndirectObject, other.mIndirectObject);
            // Both wrappers are held until the native call returns, so neither finalizer can
            // delete a handle in the middle of the comparison.
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return result;
        }

        /// <summary>
        /// Test whether the two IndirectObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two IndirectObjects are the same.")]
        public bool Equals(IndirectObject other)
        {
            if (other == null)
            {
                return false;
            }

            bool result = NIndirectObject.NativeSame(this.mIndirectObject, other.mIndirectObject);
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return result;
        }

        /// <summary>
        /// Test whether the two IndirectObjects are equivalent.
        /// </summary>
        [Category("Settings"), Description("Test whether the two IndirectObjects are the same.")]
        public bool Equals(IndirectObject other, ComparisonType type)
        {
            if (other == null)
            {
                return false;
            }
            // The Object flag takes precedence; when it is set, the ID, Atom and Data flags are
            // ignored and only native identity decides.
            if ((type & ComparisonType.Object) == ComparisonType.Object)
            {
                return Equals(other);
            }
            // The remaining flags combine as a logical AND, so ID|Atom needs equal IDs and equal
            // atoms; with no flags set, the method returns true.
            if ((type & ComparisonType.ID) == ComparisonType.ID)
            {
                if (this.ID != other.ID)
                {
                    return false;
                }
            }
            if ((type & ComparisonType.Atom) == ComparisonType.Atom)
            {
                if (!this.Atom.Equals(other.Atom))
                {
                    return false;
                }
            }
            if ((type & ComparisonType.Data) == ComparisonType.Data)
            {
                // Data comparison is done natively between the two handles and does not involve
                // the atoms fetched above.
                if (XUtils.KeepAlive(this, mIndirectObject.DataEquals(other.mIndirectObject)) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Creates a deep copy of the current IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Creates a deep copy of the current IndirectObject.")]
        public IndirectObject Clone()
        {
            // Only the native handle is passed to the copy, not mObjects, so the soup is not
            // handed to the clone by this call.
            var result = IndirectObjectFactory.Copy(this.mIndirectObject);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Transcodes and reloads the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Transcodes and reloads the IndirectObject.")]
        public IndirectObject Transcode()
        {
            // Unlike Clone, the soup is passed along with the handle.
            var result = IndirectObjectFactory.Transcode(mIndirectObject, mObjects);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// A hash code for the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("A hash code for the IndirectObject.")]
        public override int GetHashCode()
        {
            return XUtils.KeepAlive(this, ((mIndirectObject.Hash)));
        }

        /// <summary>
        /// A hash code derived from this IndirectObject.
        /// </summary>
        [Category("Settings"), Description("A hash code derived from this IndirectObject.")]
        public int GetHashCode(ComparisonType type)
        {
            // Mirrors Equals(other, type) flag by flag, so objects that compare equal under a
            // given type also hash equally under it.
            if ((type & ComparisonType.Object) == ComparisonType.Object)
            {
                return GetHashCode();
            }
            // Seed 17 is folded with each selected part; for type ID alone the result is
            // CombineHash(17, ID), and with no flags it stays 17, which fits Equals returning
            // true.
            int hashCode = 17;
            hashCode = (type & ComparisonType.ID) == ComparisonType.ID ? Utilities.CombineHash(hashCode, ID) : hashCode;
            hashCode = (type & ComparisonType.Atom) == ComparisonType.Atom ? Utilities.CombineHash(hashCode, Atom.GetHashCode()) : hashCode;
            hashCode = (type & ComparisonType.Data) == ComparisonType.Data ? Utilities.CombineHash(hashCode, XUtils.KeepAlive(this, (mIndirectObject.get_PropInt32(ObjectMethod.DataHash, 0)))) : hashCode;
            return hashCode;
        }

        /// <summary>
        /// The string representation of the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The string representation of the IndirectObject.")]
        public override string ToString()
        {
            // Reads the native Value property, with 0 as the second argument.
            return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Value, 0));
        }

        /// <summary>
        /// Dispose of the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Dispose of the IndirectObject.")]
        public void Dispose()
        {
            Dispose(true);
            // The native handle is already released, so the finalizer is suppressed to avoid a
            // second pass through Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Dispose of the IndirectObject.")]
        protected virtual void Dispose(bool disposing)
        {
            // The deleted handle is replaced with a newly constructed one, so later calls act on
            // that handle instead of the deleted one; disposing is not consulted, so the finalizer
            // path releases the handle the same way.
            if (!mIndirectObject.IsNull)
            {
                mIndirectObject.Delete();
                mIndirectObject = new NIndirectObject();
            }
            GC.KeepAlive(this);
        }

        internal static bool NativeSame(IndirectObject v0, IndirectObject v1)
        {
            // Two nulls count as the same and one null as different; only when both are present is
            // native identity compared.
            var result = v0 == null ? v1 == null : v1 != null && NIndirectObject.NativeSame(v0.mIndirectObject, v1.mIndirectObject);
            GC.KeepAlive(v0);
            GC.KeepAlive(v1);
            return result;
        }

        /// <summary>
        /// The ID of the PDF object.
        /// </summary>
        [Category("Settings"), Description("The ID of the PDF object.")]
        public int ID { get { return XUtils.KeepAlive(this, mIndirectObject.ID); } }

        /// <summary>
        /// The Generation of the PDF object.
        /// </summary>
        [Category("Settings"), Description("The Generation of the PDF object.")]
        public int Gen { get { return XUtils.KeepAlive(this, mIndirectObject.Gen); } }

        /// <summary>
        /// The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.
        /// </summary>
        [Category("Settings"), Description("The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.")]
        public int Revision { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Revision, 0)); } }

        /// <summary>
        /// The minimum version of the PDF specification required to support this object.
        /// </summary>
        [Category("Settings"), Description("The minimum version of the PDF specification required to support this object.")]
        public int Version
        {
            // The setter writes the native version directly and does no range check.
            get { return XUtils.KeepAlive(this, mIndirectObject.Version); }
            set { mIndirectObject.Version = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// The minimum extension level of Adobe Supplement to the PDF specification required to support this object.
        /// </summary>
        [Category("Settings"), Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
        public int[] AdbeExtLevel
        {
            get
            {
                int baseVersion = 0;
                int extensionLevel = 0;
                // Returns null when the native call reports no extension level; otherwise the
                // array is {baseVersion, extensionLevel}.
                if (!mIndirectObject.get_AdbeExtLevel(ref baseVersion, ref extensionLevel)) return null;
                GC.KeepAlive(this);
                return new int[] { baseVersion, extensionLevel };
            }
            set
            {
                // Null clears the setting by passing 0 and int.MinValue.
                if (value == null)
                {
                    mIndirectObject.set_AdbeExtLevel(0, int.MinValue);
                }
                else if (value.Length >= 2 && value[0] > 0 && value[1] >= 0)
                {
                    mIndirectObject.set_AdbeExtLevel(value[0], value[1]);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Whether the IndirectObject is currently alive.
        /// </summary>
        [Category("Settings"), Description("Whether the IndirectObject is currently alive.")]
        public bool Alive { get { return XUtils.KeepAlive(this, mIndirectObject.Alive) != 0; } }

        /// <summary>
        /// The atom contained by the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The atom contained by the IndirectObject.")]
        public Atom Atom
        {
            // A new Atom wrapper is created from the native pointer on each read.
            get { return Atom.CreateFromIntPtr(XUtils.KeepAlive(this, mIndirectObject.get_Atom())); }
            // The value goes through GetInsertable before its native atom is stored; a null value
            // reaches value.GetInsertable() and throws NullReferenceException.
            set { if (!this.Equals(value)) { value = value.GetInsertable(); mIndirectObject.set_Atom(value.mAtom); GC.KeepAlive(this); GC.KeepAlive(value); } }
        }

        object ICloneable.Clone() { return Clone(); }

        /// <summary>
        /// Resolves any indirect references and returns the Atom.
        /// </summary>
        [Category("Settings"), Description("Resolves any indirect references and returns the Atom.")]
        public Atom Resolve(Atom atom)
        {
            // Without a soup, a reference cannot be followed, so a RefAtom yields null and any
            // other atom is returned unchanged.
            if (mObjects == null)
            {
                return (atom is RefAtom) ? null : atom;
            }
            else
            {
                return mObjects.Resolve(atom);
            }
        }

        /// <summary>
        /// Resolves any indirect references and returns the final RefAtom.
        /// </summary>
        [Category("Settings"), Description("Resolves any indirect references and returns the final RefAtom.")]
        public RefAtom ResolveRef(Atom atom)
        {
            // Returns null for any input when there is no soup to search.
            if (mObjects == null)
            {
                return null;
            }
            else
            {
                return mObjects.ResolveRef(atom);
            }
        }

        /// <summary>
        /// Resolves any indirect references and returns the final IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Resolves any indirect references and returns the final IndirectObject.")]
        public IndirectObject ResolveObj(Atom atom)
        {
            // As with ResolveRef, any input yields null without a soup, even if the atom is not a
            // reference.
            if (mObjects == null)
            {
                return null;
            }
            else
            {
                return mObjects.ResolveObject(atom);
            }
        }

        /// <summary>
        /// The Doc containing this IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The Doc containing this IndirectObject.")]
        public Doc Doc { get { return mObjects == null ? null : mObjects.Doc; } }

        /// <summary>
        /// The ObjectSoup containing this IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The ObjectSoup containing this IndirectObject.")]
        public ObjectSoup Soup { get { return mObjects; } }

        /// <summary>
        /// Passes the release flag through to the native stream accessor unchanged.
        /// </summary>
        internal DecompressedStream GetStreamRawData(bool release = false)
        {
            var result = mIndirectObject.GetStreamRawData(release);
            GC.KeepAlive(this);
            return result;
        }

        internal void ClearStreamRawData()
        {
            mIndirectObject.ClearStreamRawData();
            GC.KeepAlive(this);
        }

        #region Methods

        #region IndirectObject Fetching

        /// <summary>
        /// Non-generic shortcut for MakeArray&lt;IndirectObject&gt;.
        /// </summary>
        internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<IndirectObject>(inIDs, inObjects);
        }

        internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects)
            where ObjT : IndirectObject
        {
            // The output keeps the length and order of inIDs.
            ObjT[] outObjects = new ObjT[inIDs.Length];
            for (int i = 0; i < inIDs.Length; i++)
            {
                IndirectObject io = inObjects[inIDs[i]];
                // A missing ID, or an object that is not an ObjT, leaves a null in that slot
                // instead of throwing.
                outObjects[i] = io as ObjT;
            }
            return outObjects;
        }

        /// <summary>
        /// Returns the next object ID to process for GetResourcesByType. When ioNext is null, has
        /// ID 0 or is already in theSet, theResult comes back unchanged. Otherwise the new ID is
        /// marked visited, any pending non-zero theResult is pushed onto the lazily created stack,
        /// and the new ID is returned. For example, theResult 0 with a new ID 12 returns 12 and
        /// leaves the stack alone; a later new ID 15 pushes 12 and returns 15.
        /// </summary>
        private static int Crawl(ref Stack<int> stack, int theResult, IndirectObject ioNext, ISet<int> theSet)
        {
            int idNext = (ioNext == null) ? 0 : ioNext.ID;
            if (idNext == 0)
            {
                return theResult;
            }
            if (!theSet.Add(idNext))
            {
                return theResult;
            }
            if (theResult != 0)
            {
                if (stack == null)
                    stack = new Stack<int>();

                stack.Push(theResult);
            }
            return idNext;
        }

        #endregion

        #region Resources

        internal static void SetResource(IndirectObject item, string type, string name, IndirectObject rez)
        {
            // Resources may be direct or a reference, so it is resolved before use.
            DictAtom datResources = item.Resolve(Atom.GetItem(item.Atom, Keys.Resources)) as DictAtom;
            // Missing levels are created: a new Resources dictionary if there is none, then a new
            // subdictionary for the type.
            if (datResources == null)
            {
                datResources = new DictAtom();
                Atom.SetItem(item.Atom, Keys.Resources, datResources);
            }
            DictAtom datRez = item.Resolve(Atom.GetItem(datResources, type)) as DictAtom;
            if (datRez == null)
            {
                datRez = new DictAtom();
                Atom.SetItem(datResources, type, datRez);
            }
            // The entry is an indirect reference to rez, and any existing entry with the same name
            // is replaced.
            Atom.SetItem(datRez, name, new RefAtom(rez));
        }

        internal static void RemoveResource(IndirectObject item, string type, string name)
        {
            // Looks up Resources, then the type subdictionary, and removes the name from it; no
            // levels are created here.
            DictAtom datResources = item.Resolve(Atom.GetItem(item.Atom, Keys.Resources)) as DictAtom;
            DictAtom datRez = item.Resolve(Atom.GetItem(datResources, type)) as DictAtom;
            Atom.RemoveItem(datRez, name);
        }

        internal static IndirectObject GetResource(IndirectObject item, Page page, string type, string name)
        {
            // Resorcerer locates the entry, using page when one is given, and ResolveObj turns it
            // into an object; this returns null when the item has no soup.
            return item.ResolveObj(Resorcerer.GetRez(item, page, type, name));
        }

        internal static IndirectObject GetResource(IndirectObject item, string type, string name)
        {
            return item.ResolveObj(Resorcerer.GetRez(item, null, type, name));
        }

        internal void GetResourcesByType(int objWithResID, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set, IDictionary<string, Atom> map)
        {
            // Collects the matching dictionaries first, then flattens their entries into set
            // and/or map; either of these may be null and is then skipped.
            List<DictAtom> resources = new List<DictAtom>();
            GetResourcesByType(objWithResID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, resources);

            foreach (var dictAtom in resources)
            {
                foreach (var v in dictAtom)
                {
                    if (set != null)
                    {
                        set.Add(v.Value);
                    }
                    if (map != null)
                    {
                        // Only the first value for each key is kept; the starting object is
                        // visited first, so its names take priority over same-named entries found
                        // through parents or nested objects.
                        if (!map.ContainsKey(v.Key))
                        {
                            map[v.Key] = v.Value;
                        }
                    }
                }
            }
        }

        internal void GetResourcesByType(int objWithResID, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, IList<DictAtom> resources)
        {
            // An ID of 0, or one already in skip, means nothing to do. skip serves as both input,
            // for IDs to avoid, and output, for visited IDs, and must not be null.
            if (objWithResID == 0 || !skip.Add(objWithResID)) { return; }

            IndirectObject ioResources;
            int i;

            IndirectObject ioNext;
            Stack<int> stack = null;
            // objWithResID holds the next ID to visit; when it is 0, the next pending ID is popped
            // from the stack that Crawl fills.
            do
            {
                if (objWithResID == 0)
                {
                    objWithResID = stack.Pop();
                }

                // An ID with no object in the soup is skipped, and the loop moves on to pending
                // IDs.
                ioResources = mObjects[objWithResID];
                if (ioResources == null)
                {
                    objWithResID = 0; continue;
                }
                DictAtom datResources = ioResources.Resolve(Atom.GetItem(ioResources.Atom, Keys.Resources)) as DictAtom;
                // A missing Resources or type dictionary simply adds nothing for this object; its
                // links are still followed below.
                DictAtom datType = ioResources.Resolve(Atom.GetItem(datResources, type)) as DictAtom;

                if (datType != null)
                {
                    resources.Add(datType);
                }

                // Cleared so the Crawl calls below can pick the next ID, while earlier picks are
                // pushed onto the stack.
                objWithResID = 0;

                if (includeParents)
                {
                    // Follows Parent so that ancestors' resource dictionaries are gathered as
                    // well.
                    ioNext = ioResources.ResolveObj(Atom.GetItem(ioResources.Atom, Keys.Parent));
                    objWithResID = Crawl(ref stack, objWithResID, ioNext, skip);
                }

                if (includeAnnots)
                {
                    // For each annotation, the N entry is read; each value there is either an
                    // indirect object, which is crawled directly, or a dictionary whose values are
                    // crawled one level further down.
                    ArrayAtom datAnnots = ioResources.Resolve(Atom.GetItem(ioResources.Atom, Keys.Annots)) as ArrayAtom;
                    if (datAnnots != null)
                    {
                        // annots
                        int theCount = datAnnots.Count;
                        for (i = 0; i < theCount; i++)
                        {
                            ioNext = ioResources.ResolveObj(datAnnots[i]);
                            if (ioNext == null) { continue; }

                            DictAtom datN = ioResources.Resolve(Atom.GetItem(ioNext.Atom, Keys.N)) as DictAtom;
                            if (datN != null)
                            {
                                // annot obj
                                foreach (var v in datN)
                                {
                                    ioNext = ioResources.ResolveObj(v.Value);
                                    if (ioNext != null)
                                    {
                                        objWithResID = Crawl(ref stack, objWithResID, ioNext, skip);
                                    }
                                    else
                                    {
                                        DictAtom datNested = ioResources.Resolve(v.Value) as DictAtom;
                                        if (datNested != null)
                                        {
                                            foreach (var nested in datNested)
                                            {
                                                // annot obj
                                                ioNext = ioResources.ResolveObj(nested.Value);
                                                objWithResID = Crawl(ref stack, objWithResID, ioNext, skip);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // patterns
                if (includePatterns)
                {
                    // Pattern objects may carry their own resources, so each one joins the crawl.
                    DictAtom datPatterns = ioResources.Resolve(Atom.GetItem(datResources, Keys.Pattern)) as DictAtom;
                    if (datPatterns != null)
                    {
                        foreach (var v in datPatterns)
                        {
                            ioNext = ioResources.ResolveObj(v.Value);
                            objWithResID = Crawl(ref stack, objWithResID, ioNext, skip);
                        }
                    }
                }

                // objects
                if (includeXObj)
                {
                    // Each XObject is crawled the same way, so its resources are collected too.
                    DictAtom datXObject = ioResources.Resolve(Atom.GetItem(datResources, Keys.XObject)) as DictAtom;
                    if (datXObject != null)
                    {
                        foreach (var v in datXObject)
                        {
                            ioNext = ioResources.ResolveObj(v.Value);
                            objWithResID = Crawl(ref stack, objWithResID, ioNext, skip);
                        }
                    }
                }
            }
            while (objWithResID != 0 || (stack != null && stack.Count > 0));
        }

        /// <summary>
        /// Returns the resource name to use in container. If container's own type dictionary
        /// already references resource with the same ID and generation, that existing key is
        /// returned. Otherwise, a free info path is found and set to resource's ID.
        /// </summary>
        internal string AddResourceInternal(IndirectObject container, IndirectObject resource, string holder, string type, string name)
        {
            SortedSet<int> skip = new SortedSet<int>();
            Dictionary<string, Atom> map = new Dictionary<string, Atom>();

            // Parents, annotations, patterns and XObjects are all excluded, so only the
            // container's direct entries are searched.
            GetResourcesByType(container.ID, type, false, false, false, false, skip, null, map);
            foreach (var v in map)
            {
                RefAtom rat = v.Value as RefAtom;
                if (rat != null && rat.ID == resource.ID && rat.Gen == resource.Gen)
                {
                    return v.Key;
                }
            }

            int index = 0;
            // The path is holder, type and name joined by Keys.Delim; a numeric suffix is added on
            // retries.
            string init = holder + Keys.Delim + type + Keys.Delim + name;
            string retry;
            // Tries the bare name first and then suffixes 1, 2 and so on; for name "Fm" with a
            // taken path, the next try is "Fm1", and "Fm1" is returned. This goes through
            // this.Doc, so the object needs a soup with a Doc.
            do
            {
                retry = init + (index == 0 ? string.Empty : index.ToString());
                // An empty info string counts as an unused path.
                if (this.Doc.GetInfo(container.ID, retry).Length == 0)
                {
                    this.Doc.SetInfo(container.ID, retry + Keys.AsRef, resource.ID);
                    return name + (index == 0 ? string.Empty : index.ToString());
                }
                index++;
            }
            while (true);
        }

        /// <summary>
        /// Ensures io's Resources and the listed subdictionaries are direct dictionaries that io
        /// holds itself, replacing references with clones of what they point to. Entries inside
        /// those subdictionaries, such as individual fonts, stay as they are. io.Atom must be a
        /// DictAtom, or the cast throws InvalidCastException.
        /// </summary>
        internal static DictAtom MakeResourcesSelfContained(IndirectObject io)
        {
            DictAtom root = (DictAtom)io.Atom;
            DictAtom resources = FetchMaterialize(io, root, Keys.Resources);
            if (resources == null)
            {
                // With no usable Resources, an empty dictionary is inserted and returned.
                return (DictAtom)Atom.SetItem(root, Keys.Resources, new DictAtom());
            }
            foreach (var key in new string[] { Keys.ColorSpace, Keys.ExtGState, Keys.Pattern, Keys.Font, Keys.Properties, Keys.XObject, Keys.Shading, Keys.ProcSet })
            {
                FetchMaterialize(io, resources, key);
            }
            return resources;
        }

        /// <summary>
        /// A direct value is returned as a DictAtom, or null if it is absent or not a dictionary. A
        /// reference is resolved and replaced in root by a clone of its target. A reference that
        /// does not resolve to a dictionary yields null and is left in place.
        /// </summary>
        private static DictAtom FetchMaterialize(IndirectObject io, DictAtom root, string key)
        {
            if (root == null) return null;
            Atom atom = Atom.GetItem(root, key);
            if ((atom is RefAtom)==false)
            {
                return atom as DictAtom;
            }
            DictAtom dict = io.Resolve(atom) as DictAtom;
            if (dict == null) return null;
            return Atom.SetItem(root, key, dict.Clone()) as DictAtom;
        }

        #endregion

        /// <summary>
        /// Null passes through unchanged. This object must have a soup, a standalone io is added to
        /// that soup, and an io owned by a different soup is rejected; in both failure cases an
        /// InvalidOperationException is thrown.
        /// </summary>
        internal IndirectObject AddIndirectObject(IndirectObject io)
        {
            if (io != null)
            {
                if (mObjects == null)
                {
                    throw new InvalidOperationException();
                }
                if (io.mObjects == null)
                {
                    mObjects.Add(io);
                }
                else
                {
                    if (io.mObjects != mObjects)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
            return io;
        }

        internal IndirectObject GetIndirectObject(string path)
        {
            int id;
            // The ID is stored as text under path plus AsRef; text that does not parse yields
            // null.
            if (Utilities.TryParseInt32(GetInfo(path + Keys.AsRef), out id))
            {
                return mObjects[id];
            }
            return null;
        }

        internal void SetIndirectObject(string path, IndirectObject io)
        {
            // Null is recorded under path plus AsNull with an empty value instead of removing
            // anything.
            if (io == null)
            {
                this.SetInfo(path + Keys.AsNull, string.Empty);
                return;
            }
            // The object is added to this soup before its ID is written, so the stored reference
            // points into the same soup.
            AddIndirectObject(io);
            this.SetInfo(path + Keys.AsRef, io.ID.ToString());
        }

        internal string GetNullableString(string path)
        {
            // Reads the AsText form and leaves the conversion of a missing value to ObjectUtils.
            return ObjectUtils.GetNullableString(GetInfo(path + Keys.AsText));
        }

        internal void SetNullableString(string path, string value)
        {
            if (value == null)
            {
                this.SetInfo(path + Keys.AsNull, string.Empty);
                return;
            }
            this.SetInfo(path + Keys.AsText, value);
        }

        internal string GetNullableName(string path)
        {
            string name = GetInfo(path + Keys.AsName);
            // An empty name is treated the same as a missing one and returns null.
            if (String.IsNullOrEmpty(name)) { return null; }
            return name;
        }

        internal void SetNullableName(string path, string value)
        {
            if (value == null)
            {
                this.SetInfo(path + Keys.AsNull, string.Empty);
                return;
            }
            this.SetInfo(path + Keys.AsName, value);
        }

        internal int? GetNullableInt(string path)
        {
            int info;
            // Text that does not parse as an integer returns null rather than 0.
            return Utilities.TryParseInt32(GetInfo(path + Keys.AsNumber), out info) ? (int?)info : null;
        }

        internal void SetNullableInt(string path, int? value)
        {
            if (value == null)
            {
                this.SetInfo(path + Keys.AsNull, string.Empty);
                return;
            }
            this.SetInfo(path + Keys.AsNumber, value.Value.ToString());
        }

        internal DateTime? GetNullableDateTime(string path)
        {
            string info = GetInfo(path + Keys.AsDate);
            if (String.IsNullOrEmpty(info))
            {
                return null;
            }
            DateTime parse = Utilities.ParsePdfDate(info, false);
            // DateTime.MinValue is taken as a parse failure and reported as null.
            if (parse == DateTime.MinValue)
            {
                return null;
            }
            return parse;
        }

        internal void SetNullableDateTime(string path, DateTime? value)
        {
            if (value == null)
            {
                this.SetInfo(path + Keys.AsNull, string.Empty);
                return;
            }
            this.SetInfo(path + Keys.AsDate, Utilities.FormatPdfDate(value.Value));
        }

        internal bool? GetNullableBool(string path)
        {
            string info = GetInfo(path + Keys.AsBool);
            // Only exact ordinal matches with Keys.True or Keys.False count; any other text
            // returns null.
            if (info.Equals(Keys.True, StringComparison.Ordinal))
            {
                return true;
            }
            if (info.Equals(Keys.False, StringComparison.Ordinal))
            {
                return false;
            }
            return null;
        }

        internal void SetNullableBool(string path, bool? value)
        {
            if (value == null)
            {
                this.SetInfo(path + Keys.AsNull, string.Empty);
                return;
            }
            this.SetInfo(path + Keys.AsBool, value.Value ? Keys.True : Keys.False);
        }

        /// <summary>
        /// Reads raw info text for the given key, passing null as the second native argument.
        /// </summary>
        internal string GetInfo(string type) { return XUtils.KeepAlive(this, mIndirectObject.GetInfo(type, null)); }

        /// <summary>
        /// The success flag from TryParse is ignored, so v is returned whatever its state after a
        /// failed parse.
        /// </summary>
        internal int GetInfoInt(string type) { int v; Utilities.TryParseInt32(GetInfo(type), out v); return v; }
        internal long GetInfoInt64(string type) { long v; Utilities.TryParseInt64(GetInfo(type), out v); return v; }
        internal DateTime GetInfoDate(string type) { return GetInfoDate(type, false); }
        /// <summary>
        /// allowLocal is passed straight to ParsePdfDate; the one-argument overload passes false.
        /// </summary>
        internal DateTime GetInfoDate(string type, bool allowLocal) { return Utilities.ParsePdfDate(GetInfo(type), allowLocal); }

        internal void SetInfo(string type, string value)
        {
            // Writes raw info text; the typed setters above build their keys and values and then
            // route through this method.
            mIndirectObject.SetInfo(type, value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The integer is stored in its ToString form, which GetInfoInt parses back.
        /// </summary>
        internal void SetInfoInt(string type, int info) { SetInfo(type, info.ToString()); }
        internal void SetInfoDate(string type, DateTime info) { SetInfo(type, Utilities.FormatPdfDate(info)); }

        #endregion
    }
}
