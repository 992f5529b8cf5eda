namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	/// <summary>
	/// Element holding an Animation Style Dictionary.
	/// </summary>
	public class D3DAnimationStyleElement : Element
	{
		#region D3DAnimationStyleElement
		/// <summary>
		/// Create instance of D3DAnimationStyleElement as part of an existing
		/// arrangement, for internal use.
		/// </summary>
		public D3DAnimationStyleElement()
		{
		}

		/// <summary>
		/// Create instance of D3DAnimationStyleElement as part of an existing
		/// arrangement, for internal use.
		/// </summary>
		/// <param name="atom">An existing Atom object.</param>
		/// <param name="host">An existing indirect object that will be the 
		/// host document.</param>
		public D3DAnimationStyleElement(Atom atom, IndirectObject host) : this()
		{
			// Construction throws unless the atom is a dictionary, per the Assign override below.
			if (!Assign(atom, host)) { throw new ArgumentException("A problem occurred creating a new D3DAnimationStyleElement."); }
		}

		/// <summary>
		/// Create instance of D3DAnimationStyleElement as part of an existing
		/// arrangement, for internal use.
		/// </summary>
		/// <param name="obj">The indirect object that will be the 
		/// host document.</param>
		public D3DAnimationStyleElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException("A problem occurred creating a new D3DAnimationStyleElement."); }
		}

		/// <summary>
		/// Create instance of D3DAnimationStyleElement using the host document to a
		/// specified relation.
		/// </summary>
		/// <param name="relation">An object providing the host for a new
		/// D3DAnimationStyleElement.</param>
		/// <param name="options">Options indicating whether the D3DAnimationStyleElement
		/// is to be direct or indirect.</param>
		public D3DAnimationStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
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
			// Base assignment stores the Atom before the dictionary test reads it.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		#endregion
		#region Clone
		/// <summary>
		/// Create a copy of this element as part of a new host document.
		/// </summary>
		/// <returns>A new D3DAnimationStyleElement.</returns>
		public override object Clone()
		{
			return Element.Clone<D3DAnimationStyleElement>(this, Indirect);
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
			// All four entries of this dictionary are PDF10 and so is the fallthrough, so in
			// effect this returns whatever the base class reports.
			if (version != PDFVersion.PDF10) return version;
			if (entry == Name.Type) return PDFVersion.PDF10;
			if (entry == Name.Subtype) return PDFVersion.PDF10;
			if (entry == Name.PC) return PDFVersion.PDF10;
			if (entry == Name.TM) return PDFVersion.PDF10;
			return version;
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
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Name.Type);
				string type = EntryType;
				switch (type)
				{
					// Type may be absent; if present it must be the one listed name.
					case Name.I3D: break;
					default: if (type != null) validation.ReportIncorrectEntryValue(type); break;
				
				}
				validation.Start(Name.Subtype);
				string subtype = EntrySubtype;
				// Subtype is optional here, unlike in the angular measurement, so a null passes
				// without a missing-entry report.
				switch (subtype)
				{
					case Name.None: break;
					case Name.Linear: break;
					case Name.Oscillating: break;
					default: if (subtype != null) validation.ReportIncorrectEntryValue(subtype); break;
				
				}
				validation.Start(Name.PC);
				// PC is read for type checking only; no range is enforced on it.
				int? pc = EntryPC;
				validation.Start(Name.TM);
				double? tm = EntryTM;
				// A lifted comparison with null is false, so an absent TM passes; a present TM of
				// 0 or -2.5 is reported, and only strictly positive values are accepted.
				if (tm <= 0) validation.ReportIncorrectEntryValue(tm.ToString());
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
		/// A D3DAnimationStyleElement <c>Type</c> entry by name.
		/// </summary>
		public string EntryType
		{
			get { return GetName(Name.Type); }
			set { SetName(Name.Type, value); }
		}

		/// <summary>
		/// A D3DAnimationStyleElement <c>Subtype</c> entry by name.
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName(Name.Subtype); }
			set { SetName(Name.Subtype, value); }
		}

		/// <summary>
		/// A D3DAnimationStyleElement <c>PC</c> entry as int (int?).
		/// </summary>
		public int? EntryPC
		{
			get { return GetNum(Name.PC); }
			set { SetNum(Name.PC, value); }
		}

		/// <summary>
		/// A D3DAnimationStyleElement <c>TM</c> entry as double (double?).
		/// </summary>
		public double? EntryTM
		{
			get { return GetReal(Name.TM); }
			set { SetReal(Name.TM, value); }
		}
	
		/// <summary>
		/// Clear locally cached object associations.
		/// </summary>
		public override void ClearCache() {
			// No entries are cached in this class, so only the base state needs clearing.
			base.ClearCache();
		}
	}
}
