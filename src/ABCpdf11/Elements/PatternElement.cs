/*
 * Wraps a Pattern dictionary and checks only its Type entry. Assign accepts only dictionaries, and
 * GetEntryVersion maps Type to PDF10 when the base leaves AnyVersion. Validate reports a non-null
 * Type other than the Pattern constant, but, unlike the page-tree node, does not report a missing
 * Type.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Describes &lt;&lt;/Type /Pattern&gt; ...&gt;&gt;.
	/// </summary>
	public class PatternElement : Element
	{
		#region Attributes

		#endregion Attributes

		#region Constructors

		public PatternElement()
			: base() {
		}
		public PatternElement(Atom atom, IndirectObject host)
			: this() {
			if (!this.Assign(atom, host)) {
				throw new ArgumentException(LText.asT_atom_does_not_match_element_constructor);
			}
		}
		public PatternElement(IndirectObject obj)
			: this() {
			if (!this.Assign(obj)) {
				throw new ArgumentException(LText.asT_object_does_not_match_element_constructor);
			}
		}
		/// <summary>
		/// Creates the dictionary in the host of relation. Indirect and Direct override the flag,
		/// and Default keeps the base setting.
		/// </summary>
		public PatternElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
                this.Indirect = true;
			}
			if (options == CreationOptions.Direct) {
                this.Indirect = false;
			}
			this.Create(relation.Host);
		}
		#endregion Constructors

		#region Assign

		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host)
				&& this.Atom is DictAtom;
		}

		#endregion Assign

		#region Clone

		public override Object Clone() {
			return Clone<PatternElement>(this, this.Indirect);
		}

		#endregion Clone

		#region GetEntryVersion

		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.AnyVersion) {
				return version;
			}
			switch (entry) {
                case LText.PatternElement_EntryType:
                version = PDFVersion.PDF10;
                break;
			}
			return version;
		}

		#endregion GetEntryVersion

		#region Validation

		/// <summary>
		/// Finish runs from finally even when Start refuses, and ValidationContext is cleared there
		/// as well.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(LText.PatternElement_EntryType);
				var entryType = this.EntryType;
				// Example: /Type /XObject is reported as incorrect, while an absent Type passes
				// without a report.
				if (entryType != LText.PatternElement_ValuePattern
					&& entryType != null
				) {
					validation.ReportIncorrectEntryValue(entryType);
				}
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Validation

		#region Entry Accessors
		/// <summary>
		/// Type is read afresh with GetName on each access. No field caches it, so ClearCache only
		/// calls the base.
		/// </summary>
		public String EntryType
		{
			get {
				return this.GetName(LText.PatternElement_EntryType);
			}
			set {
				this.SetName(LText.PatternElement_EntryType, value);
			}
		}
		#endregion

		#region ClearCache
		public override void ClearCache() {
			base.ClearCache();
        }

        #endregion
	}
}
