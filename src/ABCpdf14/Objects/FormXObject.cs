/*
 * Wraps a PDF Form XObject stream, reading and writing its bounding box and matrix entries and
 * querying or extending its resources through base-class helpers. MakeIndependent decompresses the
 * content, scans its operators for resource names, and copies each one the form lacks from a
 * caller-supplied lookup, such as a page's resources. The form then carries the resources its
 * content uses.
 */
using System;
using System.ComponentModel;
using System.Dynamic;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>A <c>Form XObject</c> is a self contained stream of graphics operations which can be referenced as a group.</summary>
    [Category("Component"),
    Description("A Form XObject is a self contained stream of graphics operations which can be referenced as a group.")]
    public partial class FormXObject : StreamObject, IEquatable<FormXObject>
    {
        internal FormXObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        /// <summary>StreamObject constructor.</summary>
        [Category("Settings"),
        Description("StreamObject constructor.")]
        public FormXObject(ObjectSoup soup) : base(I(-420761066))
        {
            if (soup != null) soup.Add(this);
        }

        /// <summary>Test whether the two FormXObjects are the same.</summary>
        [Category("Settings"),
        Description("Test whether the two FormXObjects are the same.")]
        public bool Equals(FormXObject other) => base.Equals(other);

        /// <summary>The rect defining the bounding box of the graphic. Content will be clipped to this area.</summary>
        [Category("Settings"),
        Description("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
        public XRect BBox
        {
            // A missing or non-array entry gives an XRect built from an empty string rather than
            // null.
            get => new XRect(Resolve(Atom.GetItem(Atom, I(-420760973))) is ArrayAtom array ? array.ToString() : string.Empty);
            set => Atom.SetItem(Atom, I(-420760973), ArrayAtom.FromXRect(value));
        }

        /// <summary>The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.</summary>
        [Category("Settings"),
        Description("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
        public XTransform Matrix
        {
            // Only an entry that resolves to an array yields a transform; anything else returns
            // null.
            get => (Resolve(Atom.GetItem(Atom, I(-420760978))) is ArrayAtom array) ? new XTransform(array.ToString()) : null;
            set
            {
                // Null deletes the entry, so a later get returns null.
                if (value == null) Atom.RemoveItem(Atom, I(-420760978));
                else Atom.SetItem(Atom, I(-420760978), ArrayAtom.FromXTransform(value));
            }
        }

        /// <summary>Get a dictionary mapping the names of a particular type of resource to Atoms.</summary>
        [Category("Operation"),
        Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(string type) => GetResourceMap(type, false, false, null, null);
        /// <summary>Get a dictionary mapping the names of a particular type of resource to Atoms.</summary>
        [Category("Operation"),
        Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(string type, bool includeXObj, bool includePatterns, ISet<int> skip, ISet<Atom> set)
        {
            // A null skip is replaced by a new empty set so the helper never receives null; set is
            // forwarded as given, null included.
            if (skip == null) skip = new SortedSet<int>();
            var map = new Dictionary<string, Atom>();
            GetResourcesByType(ID, type, false, includeXObj, includePatterns, false, skip, set, map);
            return map;
        }
        /// <summary>Add a particular type of resource.</summary>
        [Category("Operation"),
        Description("Add a particular type of resource.")]
        public string AddResource(IndirectObject resource, string type, string name) => AddResourceInternal(this, resource, I(-420760997), type, name);

        /// <summary>Gets the next available MCID available for use in the Form XObject.</summary>
        [Category("Settings"),
        Description("Gets the next available MCID available for use in the Form XObject.")]
        public int GetNextMcid()
        {
            // GC.KeepAlive after the read keeps this wrapper reachable until the property call on
            // mIndirectObject has returned.
            int retVal = mIndirectObject.get_PropInt32(ObjectMethod.NextMcid, 0);
            GC.KeepAlive(this);
            return retVal;
        }

        internal void MakeIndependent(Page page, DictAtom pageRez) => MakeIndependent((type, name) => LookupPageResource(pageRez, type, name));

        internal void MakeIndependent(Func<ResourceType, string, Atom> lookup)
        {
            // rez may be null when the form has no such entry; it is then created only once
            // something needs copying.
            var rez = (DictAtom)Resolve(Atom.GetItem(Atom, I(-420760626)));
            // The first call, with a null buffer, only measures the decompressed length, so the
            // second call can fill a buffer of exactly that size.
            var bufLen = CopyDecompressedData(null, 0, int.MaxValue);
            var buf = new byte[bufLen];
            CopyDecompressedData(buf, 0, int.MaxValue);
            var contentStream = ArrayAtom.FromContentStream(buf);
            // Maps operator text to the resource category its name belongs to; OrdinalIgnoreCase
            // makes these lookups ignore case, unlike the exact == tests below.
            var ops = new Dictionary<string, ResourceType>(StringComparer.OrdinalIgnoreCase)
            {
                { I(-420770962), ResourceType.ExtGState },
                { I(-420770959), ResourceType.ColorSpace },
                { I(-420770731), ResourceType.Pattern },
                { I(-420770640), ResourceType.Shading },
                { I(-420770980), ResourceType.XObject },
                { I(-420770591), ResourceType.Font },
                { I(-420770719), ResourceType.Properties },
                { I(-420771006), ResourceType.Properties }
            };
            // Each hit pairs operator text (Item1) with the position handed to GetParameters
            // (Item2); operators found here but absent from ops are dropped by the TryGetValue
            // check.
            var found = OpAtom.Find(contentStream, new[] { I(-420770962), I(-420770952), I(-420770959), I(-420770721), I(-420770731), I(-420770640), I(-420770980), I(-420770591), I(-420770719), I(-420771006) });
            // Keys join type name, separator and resource name, so each pair is handled once
            // however often the content uses it; the same name under two types counts twice.
            var done = new HashSet<string>();
            foreach (var f in found)
            {
                var parameters = OpAtom.GetParameters(contentStream, f.Item2);
                if (parameters == null || parameters.Length == 0) continue;
                string name = null;
                // These two operators take the name from their last operand instead of the first.
                var gsCs = f.Item1 == I(-420770721) || f.Item1 == I(-420770731);
                // These two take the name from the second operand, so one with fewer than two
                // operands is skipped.
                if (f.Item1 == I(-420770719) || f.Item1 == I(-420771006))
                {
                    if (parameters.Length <= 1) continue;
                    if (parameters[1] is NameAtom px1) name = px1.Text;
                }
                else if (!gsCs)
                    if (parameters[0] is NameAtom px2) name = px2.Text;
                if (gsCs)
                    if (parameters[^1] is NameAtom px3) name = px3.Text;
                if (name != null && ops.TryGetValue(f.Item1, out var type))
                {
                    var tn = type.ToString();
                    if (done.Add(tn + I(-420750288) + name))
                    {
                        // The enum's name is the key, e.g. ResourceType.Font looks up the
                        // sub-dictionary keyed Font.
                        var dict = (DictAtom)Resolve(Atom.GetItem(rez, tn));
                        // Existing entries always win: lookup runs only when the sub-dictionary is
                        // missing or lacks this name.
                        if (dict == null || !dict.Contains(name))
                        {
                            var val = lookup(type, name);
                            if (val != null)
                            {
                                // rez and dict are created and attached on demand, so a form
                                // needing nothing copied is left unchanged.
                                if (rez == null) Atom.SetItem(Atom, I(-420760626), rez = new DictAtom());
                                if (dict == null) rez[tn] = dict = new DictAtom();
                                // Cloning gives the form its own atom rather than sharing the one
                                // lookup returned.
                                dict[name] = val.Clone();
                            }
                        }
                    }
                }
            }
        }
    }
}
