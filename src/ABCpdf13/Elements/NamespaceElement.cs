/*
 * Wraps a dictionary describing a namespace. It has one required string entry (EntryNS), an
 * optional type name, an optional file specification (EntrySchema), and an optional referenced
 * element (EntryRoleMapNS). Assign accepts only dictionary atoms, so every constructor that binds
 * an existing atom or object depends on it. The two element-valued entries are cached in fields,
 * which ClearCache resets. Validate checks the type value and required string, then validates each
 * nested element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class NamespaceElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntrySchema;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryRoleMapNS;

		public NamespaceElement()
		{
			// Namespace dictionaries default to indirect unless CreationOptions.Direct is passed
			// to the relation constructor.
			Indirect = true;
		}

		public NamespaceElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException("atom");
		}

		public NamespaceElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("obj");
		}

		public NamespaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
		{
			// base.Assign must succeed first, and the resulting atom must be a DictAtom. Otherwise
			// the atom and object constructors throw ArgumentException.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<NamespaceElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new [] {cq.from(K.gc)});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
				// All four entries of this dictionary report PDF20 when the base has no version
				// for them.
				if (entry == cq.from(K.gl)) return PDFVersion.PDF20;
				else if (entry == cq.from(K.gc)) return PDFVersion.PDF20;
				else if (entry == cq.from(K.gn)) return PDFVersion.PDF20;
				else if (entry == cq.from(K.h1)) return PDFVersion.PDF20;
			return v;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(cq.from(K.gl));
				string entryType = EntryType;
				// A missing type is allowed, but a present type other than the single accepted
				// name is reported.
				if (entryType != cq.from(K.h2) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(cq.from(K.gc));
				// The required string is only checked for presence, not content.
				if (EntryNS == null) validation.ReportMissingRequiredEntry();
				validation.Start(cq.from(K.gn));
				FileSpecificationElement entrySchema = EntrySchema;
				// Nested elements are validated with the same Validation, so their reports belong
				// to this run.
				if (entrySchema != null) entrySchema.Validate(validation);
				validation.Start(cq.from(K.h1));
				Element entryRoleMapNS = EntryRoleMapNS;
				if (entryRoleMapNS != null) entryRoleMapNS.Validate(validation);
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// type=Name, enum=NamespaceTypes
		public string EntryType
		{
			get { return GetName(cq.from(K.gl)); }
			set { SetName(cq.from(K.gl), value); }
		}

		// type=String, required=true
		public string EntryNS
		{
			get { return GetString(cq.from(K.gc)); }
			set { SetString(cq.from(K.gc), value); }
		}

		// type=FileSpecification
		public FileSpecificationElement EntrySchema
		{
			// The schema is built by the file-specification factory and cached until it is
			// replaced or ClearCache runs.
			get { return mEntrySchema ?? (mEntrySchema = GetElement<FileSpecificationElement>(cq.from(K.gn), false, ElementFactories.FileSpecificationFactory)); }
			set { mEntrySchema = SetElement<FileSpecificationElement>(cq.from(K.gn), false, ElementFactories.FileSpecificationFactory, value); }
		}

		// type=ObjectReference
		public Element EntryRoleMapNS
		{
			get { return mEntryRoleMapNS ??= GetElement<Element>(cq.from(K.h1), true, null); }
			set { mEntryRoleMapNS = SetElement<Element>(cq.from(K.h1), true, null, value); }
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing both cached fields makes the next read rebuild them from the underlying
			// dictionary.
			mEntrySchema = null;
			mEntryRoleMapNS = null;
		}
	}
}
