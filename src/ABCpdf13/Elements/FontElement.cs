using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Xhtml;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Wraps a font element.
	/// </summary>
	public class FontElement : Element {
		#region Constructors
		/// <summary>
		/// Creates an indirect element.
		/// </summary>
		public FontElement()
		{
			// Font dictionaries default to indirect; the options constructor can still make one
			// direct.
			Indirect = true;
		}
		/// <summary>
		/// Creates an element by wrapping an <see cref="WebAlvetor.ABCpdf13.Atoms.Atom">Atom</see>.
		/// </summary>
		/// <param name="atom">Atom to wrap.</param>
		/// <param name="host">Indirect owner.</param>
		public FontElement(Atom atom, IndirectObject host):this() {
			// Throws when the atom cannot be assigned, including when it is not a dictionary.
			if (!this.Assign(atom, host)) throw new ArgumentException(Helpers.WriteString(-420744256));
		}
		/// <summary>
		/// Creates an element by wrapping an <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject">IndirectObject</see>.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Can be used to create of any subclassed element, as long as the <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject">IndirectObject</see>
		/// has an atom and host.
		/// </para>
		/// </remarks>
		/// <param name="obj"><see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject">IndirectObject</see> to wrap.</param>
		public FontElement(IndirectObject obj):this() {
			if (!this.Assign(obj)) throw new ArgumentException(Helpers.WriteString(-420744436));
		}
		/// <summary>
		/// Creates an element by adding an <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see> to a document.
		/// </summary>
		/// <param name="relation"><see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see> specifying the document.</param>
		/// <param name="options">Determines whether the element is created directly or indirectly.</param>
		public FontElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		/// <param name="atom">See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.</param>
		/// <param name="host">See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The dictionary check runs after base assignment, because Atom is only set by it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		public override Object Clone() => Element.Clone<FontElement>(this, Indirect);
		#endregion
		#region Properties
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only Type is required at this level.
			entries.AddRange(new[]{
				"Type",
			});
		}
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		/// <param name="entry">Entry to check</param>
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			// Only Type is known here; any other entry not known to the base returns zero.
			if (version != 0) return version;
			if (entry == "Type") {
				version = PDFVersion.PDF10;
			}
			return version;
		}
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// Cleared in finally so no later call reports against a finished run.
				ValidationContext = validation;

				validation.Start("Type");
				var Type = EntryType;
				// A missing Type and a Type other than Font are reported as separate faults.
				if (Type == null) validation.ReportMissingRequiredEntry();
				else if (Type != "Font") validation.ReportIncorrectEntryValue(Type);
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryType {
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		#endregion
		#region Other
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		public override void ClearCache() {
			// Nothing is cached at this level; kept as an override so subclasses can chain through
			// it.
			base.ClearCache();
		}
		#endregion
	}
}
