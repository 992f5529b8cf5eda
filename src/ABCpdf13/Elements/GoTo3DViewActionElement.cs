using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Go-To 3D View action
	/// </summary>
	public partial class GoTo3DViewActionElement : ActionElement
	{
		/// <summary>
		/// Associates a ta element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected WebAlvetor.ABCpdf13.Elements.AnnotationElement mEntryTA;
		/// <summary>
		/// Associates a v element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected WebAlvetor.ABCpdf13.Elements.Element mEntryV;

		/// <summary>
		/// Initializes a new instance of the <see cref="GoTo3DViewActionElement"/> class.
		/// </summary>
		public GoTo3DViewActionElement() : base()
		{
			// Do nothing.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GoTo3DViewActionElement"/> class.
		/// </summary>
		public GoTo3DViewActionElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(@"atom");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GoTo3DViewActionElement"/> class.
		/// </summary>
		public GoTo3DViewActionElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(@"obj");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GoTo3DViewActionElement"/> class.
		/// </summary>
		public GoTo3DViewActionElement(WebAlvetor.ABCpdf13.Elements.Element relation, WebAlvetor.ABCpdf13.CreationOptions options = WebAlvetor.ABCpdf13.CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				this.Indirect = false;
			}
			this.Create(relation.Host);
		}

		/// <summary>
		/// Clones the element.
		/// </summary>
		/// <returns>A copy of the element.</returns>
		public override object Clone()
		{
			return WebAlvetor.ABCpdf13.Elements.Element.Clone(this, this.Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {@"S",@"TA",@"V"});
		}

		/// <summary>
		/// Returns the min PDF version where the given entry is valid.
		/// </summary>
		/// <returns>The PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			switch (entry)
			{
				// All three entries report PDF 1.0, so this element never raises the version on
				// its own.
				case @"S": return PDFVersion.PDF10;
				case @"TA": return PDFVersion.PDF10;
				case @"V": return PDFVersion.PDF10;
			}
			return PDFVersion.Unknown;
		}

		/// <summary>
		/// Validates this element.
		/// </summary>
		public override void Validate(WebAlvetor.ABCpdf13.Elements.Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);

				this.ValidationContext = validation;
				validation.Start(@"S");
				string _errorEntry;
				_errorEntry = this.EntryS;
				if (_errorEntry == null) validation.ReportMissingRequiredEntry();
				// S is required and must be GoTo3DView; missing and wrong values are reported
				// separately.
				if (_errorEntry != null && _errorEntry != @"GoTo3DView") validation.ReportIncorrectEntryValue(_errorEntry);
				validation.Start(@"TA");
				AnnotationElement entryTA = this.EntryTA;
				// TA is required, and a present annotation is validated recursively.
				if (entryTA == null) validation.ReportMissingRequiredEntry();
				if (entryTA != null) entryTA.Validate(validation);
				validation.Start(@"V");
				Element entryV = this.EntryV;
				// V may be a number, a name, a string or a 3D view dictionary; only the name form
				// is checked against the allowed set below.
				if (entryV != null && entryV.Atom is NumAtom) {
					double temp = ((NumAtom) entryV.Atom).Num;
				}
				if (entryV != null && entryV.Atom is NameAtom) {
					string temp0 = ((NameAtom) entryV.Atom).Text;
					switch (temp0)
					{
						case @"F":
						case @"L":
						case @"N":
						case @"P":
						case @"D":
							break;
						default:
						// A name outside F, L, N, P and D is reported; numbers and strings are
						// accepted without a range check.
						if (temp0 != null) validation.ReportIncorrectEntryValue(temp0);
						break;
					}
				}
				if (entryV != null && entryV.Atom is StringAtom) {
					string temp1 = ((StringAtom) entryV.Atom).Text;
				}
				// Each form is then passed on to its own element validator.
				if (entryV != null) entryV.Validate(validation);
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <returns>null if entry dose not exist or is a 'null' atom.</returns>
		public WebAlvetor.ABCpdf13.Elements.AnnotationElement EntryTA
		{
			get { if (this.mEntryTA == null) this.mEntryTA = this.GetElement<AnnotationElement>(@"TA", false, ElementFactories.AutodetectFactory); return this.mEntryTA; }
			set { this.mEntryTA = this.SetElement<AnnotationElement>(@"TA", false, ElementFactories.AutodetectFactory, value); }
		}

		/// <returns>null if entry dose not exist or is a 'null' atom.</returns>
		public Element EntryV
		{
			get
			{
				if (this.mEntryV == null) {
					// The raw atom is kept for the element so an indirect reference stays intact,
					// while the resolved atom picks the wrapper type.
					Atom a = this.DictAtom[@"V"];
					Atom b = this.Host.Resolve(a);
					if (b is NumAtom) this.mEntryV = new Element(a, this.Host);
					else if (b is NameAtom) this.mEntryV = new Element(a, this.Host);
					else if (b is StringAtom) this.mEntryV = new Element(a, this.Host);
					else if (b != null) this.mEntryV = this.GetElement<WebAlvetor.ABCpdf13.Elements.D3DViewElement>(@"V");
				}
				return this.mEntryV;
			}
			set
			{
				// The checks run in order: the number, name and string forms go first, so a
				// D3DViewElement is only matched when its atom is none of these.
				if (value != null && value.Atom is NumAtom) this.mEntryV = this.SetElement<Element>(@"V", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is NameAtom) this.mEntryV = this.SetElement<Element>(@"V", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom) this.mEntryV = this.SetElement<Element>(@"V", false, ElementFactories.AutodetectFactory, value);
				else if (value as D3DViewElement != null) this.mEntryV = this.SetElement<D3DViewElement>(@"V", false, null, value as D3DViewElement);
				else if (value != null) this.mEntryV = this.SetElement<Element>(@"V", false, ElementFactories.AutodetectFactory, value);
				else this.mEntryV = this.SetElement<Element>(@"V", false, null, null);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryTA = null;
			this.mEntryV = null;
		}
	}
}
