/*
 * Wraps a navigation node dictionary: NA and PA hold actions, Next and Prev link to other
 * navigation nodes, and Dur holds a number. Assign accepts only dictionary atoms. Action and node
 * entries are wrapped on first access and cached in fields cleared by ClearCache. Validate checks
 * Type and then validates each present action and linked node. Next and Prev lead to further nodes
 * of this same class, so whether the walk continues through them depends on validation.Start.
 */
using System;

namespace WebAlvetor.ABCpdf14.Elements {
	public class NavigationNodeElement : Element {
		/// <summary>
		/// Unlike NamespaceElement, this constructor does not set Indirect.
		/// </summary>
		public NavigationNodeElement() {
		}
		public NavigationNodeElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this() {
			if (!this.Assign(atom, host))
				throw new ArgumentException();
		}
		public NavigationNodeElement(Objects.IndirectObject obj)
			: this() {
			if (!this.Assign(obj))
				throw new ArgumentException();
		}
		public NavigationNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Base assignment must succeed and the atom must be a dictionary; otherwise the atom and
		/// object constructors throw.
		/// </summary>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
			return base.Assign(atom, host) && this.Atom is Atoms.DictAtom;
		}

		public override object Clone() {
			return Clone<NavigationNodeElement>(this, this.Indirect);
		}
		/// <summary>
		/// The base class's answer wins; otherwise all six entries map to PDF 1.0 and any other
		/// entry to None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;

			if (entry == Names.Type)
				version = PDFVersion.PDF10;
			if (entry == Names.NA)
				version = PDFVersion.PDF10;
			if (entry == Names.PA)
				version = PDFVersion.PDF10;
			if (entry == Names.Next)
				version = PDFVersion.PDF10;
			if (entry == Names.Prev)
				version = PDFVersion.PDF10;
			if (entry == Names.Dur)
				version = PDFVersion.PDF10;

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
				// Type is optional: only a non-null value other than Values.Nav is reported.
				if (t != Values.Nav)
					if (t != null)
						validation.ReportIncorrectEntryValue(t);

				// Each action and linked node is validated only when present, and none of them is
				// required.
				validation.Start(Names.NA);
				ActionElement na = this.EntryNA;
				if (na != null)
					na.Validate(validation);
				validation.Start(Names.PA);
				ActionElement pa = this.EntryPA;
				if (pa != null)
					pa.Validate(validation);
				// Validating Next starts another node's Validate, which begins with its own Start
				// check.
				validation.Start(Names.Next);
				NavigationNodeElement next = this.EntryNext;
				if (next != null)
					next.Validate(validation);
				validation.Start(Names.Prev);
				NavigationNodeElement prev = this.EntryPrev;
				if (prev != null)
					prev.Validate(validation);
				validation.Start(Names.Dur);
				double? dur = this.EntryDur;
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
		public ActionElement EntryNA {
			get {
				// Built with AutodetectFactory rather than a fixed wrapper and cached until
				// ClearCache resets mEntryNA.
				if (this.mEntryNA == null)
					this.mEntryNA = this.GetElement<ActionElement>(Names.NA, false, ElementFactories.AutodetectFactory);
				return this.mEntryNA;
			}
			set { this.mEntryNA = this.SetElement<ActionElement>(Names.NA, false, ElementFactories.AutodetectFactory, value); }
		}
		public ActionElement EntryPA {
			get {
				// Built the same way as NA, through AutodetectFactory, and cached in mEntryPA.
				if (this.mEntryPA == null)
					this.mEntryPA = this.GetElement<ActionElement>(Names.PA, false, ElementFactories.AutodetectFactory);
				return this.mEntryPA;
			}
			set { this.mEntryPA = this.SetElement<ActionElement>(Names.PA, false, ElementFactories.AutodetectFactory, value); }
		}
		public NavigationNodeElement EntryNext {
			get {
				// No factory is passed, so the Next entry is wrapped directly as a
				// NavigationNodeElement and cached.
				if (this.mEntryNext == null)
					this.mEntryNext = this.GetElement<NavigationNodeElement>(Names.Next, false, null);
				return this.mEntryNext;
			}
			set { this.mEntryNext = this.SetElement<NavigationNodeElement>(Names.Next, false, null, value); }
		}
		public NavigationNodeElement EntryPrev {
			get {
				// Wrapped and cached the same way as Next, but from the Prev entry.
				if (this.mEntryPrev == null)
					this.mEntryPrev = this.GetElement<NavigationNodeElement>(Names.Prev, false, null);
				return this.mEntryPrev;
			}
			set { this.mEntryPrev = this.SetElement<NavigationNodeElement>(Names.Prev, false, null, value); }
		}
		public double? EntryDur {
			get { return this.GetReal(Names.Dur); }
			set { this.SetReal(Names.Dur, value); }
		}

		/// <summary>
		/// Resets all four cached wrappers so later reads see the dictionary's current entries;
		/// Type and Dur are read directly each time.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryNA = null;
			this.mEntryPA = null;
			this.mEntryNext = null;
			this.mEntryPrev = null;
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ActionElement mEntryNA;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ActionElement mEntryPA;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NavigationNodeElement mEntryNext;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NavigationNodeElement mEntryPrev;
	}
}
