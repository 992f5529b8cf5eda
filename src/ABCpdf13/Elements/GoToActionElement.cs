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
	/// Go-To action
	/// </summary>
	public partial class GoToActionElement : ActionElement
	{
		/// <summary>
		/// Associates a d element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected WebAlvetor.ABCpdf13.Elements.Element mEntryD;
		/// <summary>
		/// Associates a sd element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected WebAlvetor.ABCpdf13.Elements.DestinationElement mEntrySD;

		/// <summary>
		/// Initializes a new instance of the <see cref="GoToActionElement"/> class.
		/// </summary>
		public GoToActionElement() : base()
		{
			// Do nothing.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GoToActionElement"/> class.
		/// </summary>
		public GoToActionElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(@"atom");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GoToActionElement"/> class.
		/// </summary>
		public GoToActionElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(@"obj");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GoToActionElement"/> class.
		/// </summary>
		public GoToActionElement(WebAlvetor.ABCpdf13.Elements.Element relation, WebAlvetor.ABCpdf13.CreationOptions options = WebAlvetor.ABCpdf13.CreationOptions.Default) : this()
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
			entries.AddRange(new string[] {@"S",@"D"});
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
				case @"S": return PDFVersion.PDF10;
				case @"D": return PDFVersion.PDF10;
				// SD needs PDF 2.0, while S and D are valid from PDF 1.0.
				case @"SD": return PDFVersion.PDF20;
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
				// S is required and must be GoTo.
				if (_errorEntry != null && _errorEntry != @"GoTo") validation.ReportIncorrectEntryValue(_errorEntry);
				validation.Start(@"D");
				Element entryD = this.EntryD;
				// D may be a name, a string or a destination array; names and strings are read
				// here but not checked against the document's named destinations.
				if (entryD != null && entryD.Atom is NameAtom) {
					string temp = ((NameAtom) entryD.Atom).Text;
				}
				if (entryD != null && entryD.Atom is StringAtom) {
					string temp0 = ((StringAtom) entryD.Atom).Text;
				}
				if (entryD != null) entryD.Validate(validation);
				validation.Start(@"SD");
				DestinationElement entrySD = this.EntrySD;
				// SD is optional and only validated when present.
				if (entrySD != null) entrySD.Validate(validation);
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
		public Element EntryD
		{
			get
			{
				if (this.mEntryD == null) {
					// The unresolved atom is kept so that an indirect D still refers to the same
					// object.
					Atom a = this.DictAtom[@"D"];
					Atom b = this.Host.Resolve(a);
					if (b is NameAtom) this.mEntryD = new Element(a, this.Host);
					else if (b is StringAtom) this.mEntryD = new Element(a, this.Host);
					else if (b != null) this.mEntryD = this.GetElement<DestinationElement>(@"D", false, ElementFactories.AutodetectFactory);

				}
				return this.mEntryD;
			}
			set
			{
				// Names and strings are tested before the DestinationElement check, so their atoms
				// are stored as given, not as a destination.
				if (value != null && value.Atom is NameAtom) this.mEntryD = this.SetElement<Element>(@"D", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom) this.mEntryD = this.SetElement<Element>(@"D", false, ElementFactories.AutodetectFactory, value);
				else if (value as DestinationElement != null) this.mEntryD = this.SetElement<DestinationElement>(@"D", false, ElementFactories.AutodetectFactory, value as DestinationElement);
				else if (value != null) this.mEntryD = this.SetElement<Element>(@"D", false, ElementFactories.AutodetectFactory, value);
				else this.mEntryD = this.SetElement<Element>(@"D", false, null, null);
			}
		}

		/// <returns>null if entry dose not exist or is a 'null' atom.</returns>
		public WebAlvetor.ABCpdf13.Elements.DestinationElement EntrySD
		{
			get { if (this.mEntrySD == null) this.mEntrySD = this.GetElement<DestinationElement>(@"SD"); return this.mEntrySD; }
			set { this.mEntrySD = this.SetElement<DestinationElement>(@"SD", false, null, value); }
		}
		/// <summary>
		/// Both caches are dropped so the getters re-read D and SD from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryD = null;
			this.mEntrySD = null;
		}
	}
}
