using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Xhtml;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Encapsulates an additional actions form field element.
	/// </summary>
	public class FormFieldAdditionalActionsElement : Element {
		#region Constructors
		/// <summary>
		/// Creates a direct element.
		/// </summary>
		public FormFieldAdditionalActionsElement()
		{
		}
		/// <summary>
		/// Creates an element by wrapping an <see cref="WebAlvetor.ABCpdf13.Atoms.Atom">Atom</see>.
		/// </summary>
		/// <param name="atom">Atom to wrap.</param>
		/// <param name="host">Indirect owner.</param>
		public FormFieldAdditionalActionsElement(Atom atom, IndirectObject host):this() {
			// Unlike the font types, the parameterless constructor leaves Indirect at its default,
			// so this wraps as a direct element unless the options say otherwise.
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
		public FormFieldAdditionalActionsElement(IndirectObject obj):this() {
			if (!this.Assign(obj)) throw new ArgumentException(Helpers.WriteString(-420744436));
		}
		/// <summary>
		/// Creates an element by adding an <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see> to a document.
		/// </summary>
		/// <param name="relation"><see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see> specifying the document.</param>
		/// <param name="options">Determines whether the element is created directly or indirectly.</param>
		public FormFieldAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
			// With CreationOptions.Default neither line fires, so the dictionary is created with
			// the direct default from the parameterless constructor.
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
			// Accepts only dictionary atoms; anything else makes the wrapping constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		public override Object Clone() => Element.Clone<FormFieldAdditionalActionsElement>(this, Indirect);
		#endregion
		#region Properties
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		/// <param name="entry">Entry to check</param>
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			// All four trigger entries date from PDF 1.3; a null entry matches no case and returns
			// zero.
			switch (entry) {
			case "K":
				version = PDFVersion.PDF13;
				break;
			case "F":
				version = PDFVersion.PDF13;
				break;
			case "V":
				version = PDFVersion.PDF13;
				break;
			case "C":
				version = PDFVersion.PDF13;
				break;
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

				ValidationContext = validation;

				// Each trigger is optional, so only a present action is validated and absence is
				// never reported.
				validation.Start("K");
				var k = EntryK;
				if (k != null) k.Validate(validation);
				validation.Start("F");
				var f = EntryF;
				if (f != null) f.Validate(validation);
				validation.Start("V");
				var v = EntryV;
				if (v != null) v.Validate(validation);
				validation.Start("C");
				var c = EntryC;
				if (c != null) c.Validate(validation);
			} catch (Exception ex) {
				// Exceptions from a nested action are reported against this dictionary and
				// validation ends normally.
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryK;
		public JavaScriptActionElement EntryK {
			get {
				if (mEntryK == null) {
					// Read lazily and cached; the cache holds until a setter or ClearCache
					// replaces it.
					mEntryK = GetElement<JavaScriptActionElement>("K");
				}
				return mEntryK;
			}
			set {
				// False here means the action is stored without forcing a separate object.
				mEntryK = SetElement("K", false, null, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryF;
		public JavaScriptActionElement EntryF {
			get {
				if (mEntryF == null) {
					mEntryF = GetElement<JavaScriptActionElement>("F");
				}
				return mEntryF;
			}
			set {
				mEntryF = SetElement("F", false, null, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryV;
		public JavaScriptActionElement EntryV {
			get {
				if (mEntryV == null) {
					mEntryV = GetElement<JavaScriptActionElement>("V");
				}
				return mEntryV;
			}
			set {
				mEntryV = SetElement("V", false, null, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryC;
		public JavaScriptActionElement EntryC {
			get {
				if (mEntryC == null) {
					mEntryC = GetElement<JavaScriptActionElement>("C");
				}
				return mEntryC;
			}
			set {
				mEntryC = SetElement("C", false, null, value);
			}
		}
		#endregion
		#region Other
		/// <summary>
		/// See <see cref="WebAlvetor.ABCpdf13.Elements.Element">Element</see>.
		/// </summary>
		public override void ClearCache() {
			// All four cached action fields must be reset, or reads after a change to the
			// dictionary return stale wrappers.
			base.ClearCache();
			mEntryK = null;
			mEntryF = null;
			mEntryV = null;
			mEntryC = null;
		}
		#endregion
	}
}
