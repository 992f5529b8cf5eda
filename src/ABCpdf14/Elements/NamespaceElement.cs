/*
 * Wraps a namespace dictionary with Type, NS, Schema and RoleMapNS entries, all tagged PDF 2.0 by
 * GetEntryVersion unless the base class already gives a version. Assign accepts only dictionary
 * atoms, so the atom and object constructors throw ArgumentException for anything else. Schema and
 * RoleMapNS are wrapped on first access and cached in fields that ClearCache resets. Validate
 * checks Type, requires NS and validates the two nested elements.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements {
	public class NamespaceElement : Element {
		public NamespaceElement() {
			// New namespace dictionaries default to indirect, and the Default creation option
			// keeps that.
			this.Indirect = true;
		}
		public NamespaceElement(Atom atom, Objects.IndirectObject host)
			: this() {
			if (!this.Assign(atom, host))
				throw new ArgumentException();
		}
		public NamespaceElement(Objects.IndirectObject obj)
			: this() {
			if (!this.Assign(obj))
				throw new ArgumentException();
		}
		public NamespaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Base assignment must succeed and the resulting atom must be a dictionary; otherwise
		/// false is returned.
		/// </summary>
		public override bool Assign(Atom atom, Objects.IndirectObject host) {
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		public override object Clone() {
			return Clone<NamespaceElement>(this, this.Indirect);
		}
		/// <summary>
		/// NS is the only entry this class adds to the required list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Names.NS
			});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;

			if (entry == Names.Type)
				version = PDFVersion.PDF20;
			if (entry == Names.NS)
				version = PDFVersion.PDF20;
			if (entry == Names.Schema)
				version = PDFVersion.PDF20;
			if (entry == Names.RoleMapNS)
				version = PDFVersion.PDF20;

			return version;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				this.ValidationContext = validation;

				validation.Start(Names.Type);
				string t = this.EntryType;
				// Type is optional: only a non-null value other than Values.Namespace is reported.
				if (t != Values.Namespace)
					if (t != null)
						validation.ReportIncorrectEntryValue(t);

				validation.Start(Names.NS);
				// NS is required, so a null string is reported as missing.
				if (this.EntryNS == null)
					validation.ReportMissingRequiredEntry();

				// The schema is validated as a file specification only when present.
				validation.Start(Names.Schema);
				FileSpecificationElement schema = this.EntrySchema;
				if (schema != null)
					schema.Validate(validation);

				validation.Start(Names.RoleMapNS);
				Element roleMapNS = this.EntryRoleMapNS;
				if (roleMapNS != null)
					roleMapNS.Validate(validation);
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType {
			get { return this.GetName(Names.Type); }
			set { this.SetName(Names.Type, value); }
		}
		public string EntryNS {
			get { return this.GetString(Names.NS); }
			set { this.SetString(Names.NS, value); }
		}
		public FileSpecificationElement EntrySchema {
			get {
				// Built once through FileSpecificationFactory and reused until ClearCache resets
				// mEntrySchema.
				if (this.mEntrySchema == null)
					this.mEntrySchema = this.GetElement<FileSpecificationElement>(Names.Schema, false, ElementFactories.FileSpecificationFactory);
				return this.mEntrySchema;
			}
			set { this.mEntrySchema = this.SetElement<FileSpecificationElement>(Names.Schema, false, ElementFactories.FileSpecificationFactory, value); }
		}
		public Element EntryRoleMapNS {
			get {
				// No factory is passed, so the entry is wrapped as a plain Element.
				if (this.mEntryRoleMapNS == null)
					this.mEntryRoleMapNS = this.GetElement<Element>(Names.RoleMapNS, true, null);
				return this.mEntryRoleMapNS;
			}
			set { this.mEntryRoleMapNS = this.SetElement<Element>(Names.RoleMapNS, true, null, value); }
		}

		/// <summary>
		/// Resets the cached wrappers so the next access re-reads Schema and RoleMapNS from the
		/// dictionary; Type and NS are read directly each time and need no reset.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntrySchema = null;
			this.mEntryRoleMapNS = null;
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntrySchema;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryRoleMapNS;
	}
}
