/*
 * Wraps a collection-item dictionary; the parameterless constructor, which every other constructor
 * chains to, marks it indirect and sets AnyEntryOK. Only its Type entry is typed and validated:
 * CollectionItem or an absent entry is accepted, and any other name is reported.
 */
using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	// CollectionItemElement: PDF 32000-1:2008 - 12.3.5.7
	public class CollectionItemElement : Element
	{
		#region Object Management

		public CollectionItemElement()
		{
			// Because every constructor chains here, Indirect starts true; only the relation
			// constructor with CreationOptions.Direct turns it off.
			Indirect = true;
			AnyEntryOK = true;
		}
		public CollectionItemElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException("atom"); } }
		public CollectionItemElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException("obj"); } }
		public CollectionItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With the Default option, Indirect stays true as set by the parameterless
			// constructor.
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}
		#endregion

		#region Assign
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		#endregion

		#region GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer wins; otherwise only Type maps to PDF10, and every other name stays
			// None.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) { return version; }

			switch (entry)
			{
				case "Type": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		#endregion

		#region Validate
		public override void Validate(Validation validation)
		{
			// following validation of Element
			try
			{
				// The finally block runs even after this early return, clearing the context and
				// calling Finish.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;

				// Type
				validation.Start("Type");
				const string CI = "CollectionItem";
				String entry_type = EntryType;
				// The expected Type here is CollectionItem; absence is also accepted.
				if (!(entry_type == CI || entry_type == null)) { validation.ReportIncorrectEntryValue(entry_type); }
			}
			catch (Exception e)
			{
				// An error while reading Type is reported against this item instead of being
				// thrown.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties

		// Type: name, optional
		public String EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		#endregion

		#region ClearCache
		public override void ClearCache()
		{
			base.ClearCache();
		}
		#endregion
	}
}
