namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	/// <summary>
	/// Element holding an Activation Dictionary.
	/// </summary>
	public class D3DActivationElement : Element
	{
		#region D3DActivationElement
		/// <summary>
		/// Create instance of D3DActivationElement as part of an existing
		/// arrangement, for internal use.
		/// </summary>
		public D3DActivationElement()
		{
		}

		/// <summary>
		/// Create instance of D3DActivationElement as part of an existing
		/// arrangement, for internal use.
		/// </summary>
		/// <param name="atom">An existing Atom object.</param>
		/// <param name="host">An existing indirect object that will be the 
		/// host document.</param>
		public D3DActivationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails, and the constructor throws, unless the atom is a dictionary, so an
			// instance never wraps an array or scalar.
			if (!Assign(atom, host)) { throw new ArgumentException("A problem occurred creating a new D3DActivationElement."); }
		}

		/// <summary>
		/// Create instance of D3DActivationElement as part of an existing
		/// arrangement, for internal use.
		/// </summary>
		/// <param name="obj">The indirect object that will be the 
		/// host document.</param>
		public D3DActivationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException("A problem occurred creating a new D3DActivationElement."); }
		}

		/// <summary>
		/// Create instance of D3DActivationElement using the host document to a
		/// specified relation.
		/// </summary>
		/// <param name="relation">An object providing the host for a new
		/// D3DActivationElement.</param>
		/// <param name="options">Options indicating whether the D3DActivationElement
		/// is to be direct or indirect.</param>
		public D3DActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default matches neither test, so Indirect keeps whatever value the
			// base class gives it.
			if (CreationOptions.Indirect == options) Indirect = true;
			if (CreationOptions.Direct == options) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region Assign
		/// <summary>
		/// Assigns a new atom and host document to an existing
		/// element. For use when adopting indirect objects.
		/// </summary>
		/// <param name="atom">A new Atom object.</param>
		/// <param name="host">A new indirect object that will be the 
		/// host document.</param>
		/// <returns>True on success.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first; the dictionary test then reads the Atom it has just
			// stored, so the order cannot be swapped.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		#endregion
		#region Clone
		/// <summary>
		/// Create a copy of this element as part of a new host document.
		/// </summary>
		/// <returns>A new D3DActivationElement.</returns>
		public override object Clone()
		{
			return Element.Clone<D3DActivationElement>(this, Indirect);
		}
		#endregion
		#region GetEntryVersion
		/// <summary>
		/// Gets the PDF version associated with an entry. PDFVersion.PDF10 is 
		/// returned when the entry has always been a part of PDF.
		/// </summary>
		/// <param name="entry">An entry name.</param>
		/// <returns>A PDFVersion for the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A version the base class already reports for a shared entry wins over the table
			// below; only entries the base treats as PDF10 fall through.
			if (version != PDFVersion.PDF10) return version;
			switch (entry)
			{
				case Name.A: return PDFVersion.PDF10;
				case Name.AIS: return PDFVersion.PDF10;
				case Name.D: return PDFVersion.PDF10;
				case Name.DIS: return PDFVersion.PDF10;
				// TB and NP need PDF 1.7, and STYLE, WINDOW and TRANSPARENT need the third 1.7
				// extension level; every other entry, listed or not, maps to PDF10.
				case Name.TB: return PDFVersion.PDF17;
				case Name.NP: return PDFVersion.PDF17;
				case Name.STYLE: return PDFVersion.PDF17Extension3;
				case Name.WINDOW: return PDFVersion.PDF17Extension3;
				case Name.TRANSPARENT: return PDFVersion.PDF17Extension3;
				default: return PDFVersion.PDF10;
			}
		}
		#endregion
		#region Validate
		/// <summary>
		/// Extract and validate all information contained in the element's
		/// dictionary.
		/// </summary>
		/// <param name="validation">An object that implements the
		/// <see cref="WebAlvetor.ABCpdf14.Objects.IValidation"/> interface.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start means this element is not to be checked now, and the early return
				// still runs the finally block, so Finish always pairs with Start.
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				// ValidationContext is set only for the body of the checks and cleared in finally,
				// so a throw part way through never leaves it attached.
				ValidationContext = validation;
				validation.Start(Name.A);
				string a = EntryA;
				switch (a)
				{
					case Name.PO: break;
					case Name.PV: break;
					case Name.XA: break;
					// A missing name reads as null and passes, since none of these entries is
					// required; only a present name outside the listed set is reported.
					default: if (a != null) validation.ReportIncorrectEntryValue(a); break;
				
				}
				validation.Start(Name.AIS);
				string ais = EntryAIS;
				switch (ais)
				{
					case Name.I: break;
					case Name.L: break;
					default: if (ais != null) validation.ReportIncorrectEntryValue(ais); break;
				
				}
				validation.Start(Name.D);
				string d = EntryD;
				switch (d)
				{
					case Name.PC: break;
					case Name.PI: break;
					case Name.XD: break;
					default: if (d != null) validation.ReportIncorrectEntryValue(d); break;
				
				}
				validation.Start(Name.DIS);
				string dis = EntryDIS;
				switch (dis)
				{
					case Name.U: break;
					case Name.I: break;
					case Name.L: break;
					default: if (dis != null) validation.ReportIncorrectEntryValue(dis); break;
				
				}
				validation.Start(Name.TB);
				// TB, NP and TRANSPARENT are read only so a malformed value surfaces through the
				// reporting path; any boolean or absence is accepted.
				bool? tb = EntryTB;
				validation.Start(Name.NP);
				bool? np = EntryNP;
				validation.Start(Name.STYLE);
				string style = EntryStyle;
				switch (style)
				{
					case Name.POPUP: break;
					case Name.FULLSCREEN: break;
					default: if (style != null) validation.ReportIncorrectEntryValue(style); break;
				
				}
				validation.Start(Name.WINDOW);
				RichMediaWindowElement window = EntryWindow;
				// The window dictionary is checked recursively under the same validation object,
				// so its reports nest within the WINDOW entry.
				if (window != null) window.Validate(validation);
				validation.Start(Name.TRANSPARENT);
				bool? transparent = EntryTransparent;
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		/// <summary>
		/// A D3DActivationElement <c>A</c> entry by name.
		/// </summary>
		public string EntryA
		{
			get { return GetName(Name.A); }
			set { SetName(Name.A, value); }
		}

		/// <summary>
		/// A D3DActivationElement <c>AIS</c> entry by name.
		/// </summary>
		public string EntryAIS
		{
			get { return GetName(Name.AIS); }
			set { SetName(Name.AIS, value); }
		}

		/// <summary>
		/// A D3DActivationElement <c>D</c> entry by name.
		/// </summary>
		public string EntryD
		{
			get { return GetName(Name.D); }
			set { SetName(Name.D, value); }
		}

		/// <summary>
		/// A D3DActivationElement <c>DIS</c> entry by name.
		/// </summary>
		public string EntryDIS
		{
			get { return GetName(Name.DIS); }
			set { SetName(Name.DIS, value); }
		}

		/// <summary>
		/// A D3DActivationElement <c>TB</c> entry as bool (bool?).
		/// </summary>
		public bool? EntryTB
		{
			get { return GetBool(Name.TB); }
			set { SetBool(Name.TB, value); }
		}

		/// <summary>
		/// A D3DActivationElement <c>NP</c> entry as bool (bool?).
		/// </summary>
		public bool? EntryNP
		{
			get { return GetBool(Name.NP); }
			set { SetBool(Name.NP, value); }
		}

		/// <summary>
		/// A D3DActivationElement <c>STYLE</c> entry by name.
		/// </summary>
		public string EntryStyle
		{
			get { return GetName(Name.STYLE); }
			set { SetName(Name.STYLE, value); }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RichMediaWindowElement mEntryWindow;

		/// <summary>
		/// A D3DActivationElement <c>WINDOW</c> container element (not indirect).
		/// </summary>
		public RichMediaWindowElement EntryWindow
		{ 
			get
			{
				// The element is cached after the first lookup and passed false for direct
				// storage; ClearCache must drop it or a stale wrapper survives a reload.
				if (mEntryWindow == null) mEntryWindow = GetElement<RichMediaWindowElement>(Name.WINDOW, false);
				return mEntryWindow;
			}
			set	{ mEntryWindow = SetElement<RichMediaWindowElement>(Name.WINDOW, false, null, value); }
		}

		/// <summary>
		/// A D3DActivationElement <c>TRANSPARENT</c> entry as bool (bool?).
		/// </summary>
		public bool? EntryTransparent
		{
			get { return GetBool(Name.TRANSPARENT); }
			set { SetBool(Name.TRANSPARENT, value); }
		}
	
		/// <summary>
		/// Clear locally cached object associations.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Only the window wrapper is cached here; the name and boolean entries are read from
			// the dictionary on every access.
			mEntryWindow = null;
		}
	}
}
