/*
 * Wraps a PDF Form XObject stream with typed access to its BBox and Matrix entries and to its
 * resources. New instances are created with the Form subtype key and added to the soup when one is
 * given. Resource lookups and additions are delegated to shared helpers keyed by this object's ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects
{
	[Category("Component"), Description("A Form XObject is a self contained stream of graphics operations which can be referenced as a group.")]
	public class FormXObject : StreamObject, IEquatable<FormXObject>
	{
		internal FormXObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		[Category("Settings"), Description("StreamObject constructor.")]
		public FormXObject(ObjectSoup soup) : base(XSharedStrings.cnKey_Form)
		{
			// A null soup leaves the object unattached.
			if (soup != null) soup.Add(this);
		}
		[Category("Settings"), Description("Test whether the two FormXObjects are the same.")]
		public bool Equals(FormXObject other)
		{
			return base.Equals(other);
		}
		[Category("Settings"), Description("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
		public XRect BBox
		{
			get
			{
				ArrayAtom a = Resolve(Atom.GetItem(Atom, XSharedStrings.cnKey_BBox)) as ArrayAtom;
				// A missing or non-array BBox is parsed from an empty string.
				return new XRect(a != null ? a.ToString() : string.Empty);
			}
			set
			{
				Atom.SetItem(Atom, XSharedStrings.cnKey_BBox, ArrayAtom.FromXRect(value));
			}
		}
		[Category("Settings"), Description("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
		public XTransform Matrix
		{
			get
			{
				ArrayAtom a = Resolve(Atom.GetItem(Atom, XSharedStrings.cnKey_Matrix)) as ArrayAtom;
				// Null is returned when no Matrix array exists, which PDF treats as the identity
				// matrix.
				return (a == null) ? null : new XTransform(a.ToString());
			}
			set
			{
				Atom.SetItem(Atom, XSharedStrings.cnKey_Matrix, ArrayAtom.FromXTransform(value));
			}
		}
		// methods:
		[Category("Operation"), Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(string type)
		{
			// Excludes nested XObjects and patterns and starts with an empty skip set.
			return GetResourceMap(type, false, false, null, null);
		}
		[Category("Operation"), Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(string type, bool includeXObj, bool includePatterns, ISet<int> skip, ISet<Atom> set)
		{
			// The skip set tracks object IDs that must not be visited. A fresh set is made when
			// none is given, and the set argument is passed on as is.
			if (skip == null) skip = new SortedSet<int>();
			IDictionary<string, Atom> retval = new Dictionary<string, Atom>();
			GetResourcesByType(ID, type, false, includeXObj, includePatterns, false, skip, set, retval);	
			return retval;
		}
		[Category("Operation"), Description("Add a particular type of resource.")]
		public string AddResource(IndirectObject resource, string type, string name)
		{
			// Stores the resource under this form's own Resources dictionary and returns the name
			// from the shared helper.
			return AddResourceInternal(this, resource, XSharedStrings.cnKey_Resources, type, name);
		}
	}
}
