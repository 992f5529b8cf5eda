/*
 * Wraps a form XObject stream. BBox and Matrix read and write entries in the stream's dictionary,
 * and the resource methods hand off to helpers inherited from the base classes. The public
 * constructor creates a new object and, when a soup is given, adds it there.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
    /// <summary>
    /// Class that represents a form XObject.
    /// </summary>
    [Category("Component")]
    [Description("A Form XObject is a self contained stream of graphics operations which can be referenced as a group.")]
    public class FormXObject : StreamObject, IEquatable<FormXObject>
    {
        /// <summary>
        /// Wraps an existing native object for objects that are already present in a soup.
        /// </summary>
        internal FormXObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
        
        #region Public constructor
		
		/// <summary>
        /// StreamObject constructor.
        /// </summary>
        [Category("Settings"), Description("StreamObject constructor.")]
        public FormXObject(ObjectSoup soup) : base(am.bkh(-420761066))
        {
            // A null soup leaves the new object unattached to any document.
            if (soup != null) soup.Add(this);
        }
		
		#endregion
        	
		#region Common
		
		// IEquatable
        
        /// <summary>
        /// Test whether the two FormXObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two FormXObjects are the same.")]
        public bool Equals(FormXObject other)
        {
            return base.Equals(other);
        }
		
		#endregion
		
		#region Settings

        /// <summary>
        /// The rect defining the bounding box of the graphic. Content will be clipped to this area.
        /// </summary>
        [Category("Settings"), Description("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
        public XRect BBox
        {
            get
            {
                ArrayAtom bbox = Resolve(Atom.GetItem(Atom, am.bkh(-420760973))) as ArrayAtom;
                // A missing or non-array entry produces an XRect built from an empty string.
                return new XRect(bbox != null ? bbox.ToString() : String.Empty);
            }
            set
            {
                // Replaces the whole entry with an array built from the rectangle.
                Atom.SetItem(Atom, am.bkh(-420760973), ArrayAtom.FromXRect(value));
            }
        }

        /// <summary>
        /// The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.
        /// </summary>
        [Category("Settings"), Description("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
        public XTransform Matrix
        {
            get
            {
                ArrayAtom matrix = Resolve(Atom.GetItem(Atom, am.bkh(-420760978))) as ArrayAtom;
                if (matrix == null)
                {
                    // Null stands for an absent entry, which means the identity matrix.
                    return null;
                }
                else
                {
                    return new XTransform(matrix.ToString());
                }
            }
            set
            {
                if (value == null)
                {
                    // Assigning null removes the entry instead of storing an identity array.
                    Atom.RemoveItem(Atom, am.bkh(-420760978));
                }
                else
                {
                    Atom.SetItem(Atom, am.bkh(-420760978), ArrayAtom.FromXTransform(value));
                }
            }
        }
        #endregion

        #region Resources

		[Category("Operation"), Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(string type)
        {
            return GetResourceMap(type, false, false, null, null);
        }

		[Category("Operation"), Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(string type, bool includeXObj, bool includePatterns, ISet<int> skip, ISet<Atom> set)
        {
            if (skip == null)
            {
                // Without a caller-supplied set, a new empty one is used, so no object IDs are
                // skipped.
                skip = new SortedSet<int>();
            }

            IDictionary<string, Atom> dict = new Dictionary<string, Atom>();
            // The walk starts at this object's ID and collects its results into dict; the two
            // fixed flags stay false for this public entry point.
            GetResourcesByType(ID, type, false, includeXObj, includePatterns, false, skip, set, dict);
            return dict;
        }

		[Category("Operation"), Description("Add a particular type of resource.")]
        public string AddResource(IndirectObject resource, string type, string name)
        {
            // Hands this form to the shared helper as the owner, and returns whatever name the
            // helper reports.
            return AddResourceInternal(this, resource, am.bkh(-420760997), type, name);
        }

        #endregion
    }
}
