/*
 * Binds to a dictionary atom and exposes nine entries in three groups, each group holding two
 * reals and one string. The entries are read and written directly through GetReal/SetReal and
 * GetString/SetString, with no caching. GetEntryVersion defers to the base class first and then
 * gives all nine keys PDF17Extension3. Validate only reads each property in turn, so a read that
 * throws is reported through ReportException.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class D3DUnitsElement : Element
	{
		#region ctor

		/// <summary>
		/// Unlike the stream element, Indirect keeps the base class default here.
		/// </summary>
		public D3DUnitsElement() {}
		public D3DUnitsElement(Atom atom, IndirectObject host) : this() {if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));}
		public D3DUnitsElement(IndirectObject obj) : this() {if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));}
		/// <summary>
		/// Create is not overridden in this class, so the base class creates the object in the
		/// relation's host.
		/// </summary>
		public D3DUnitsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region internal methods

		/// <summary>
		/// Accepts only dictionary atoms; the constructors above throw ArgumentException otherwise.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {return base.Assign(atom, host) && Atom is DictAtom;}
		public override object Clone() {return Element.Clone(this, Indirect);}
		/// <summary>
		/// Base versions win; each of the nine keys below maps to PDF17Extension3, and any other
		/// key returns Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			var ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			if (entry == am.bkh(-420792208)) return PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420792210)) return PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420791876)) return PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420792220)) return PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420792238)) return PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420791883)) return PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420792248)) return PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420792250)) return PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420791902)) return PDFVersion.PDF17Extension3;
			return ver;
		}
		public override void Validate(Validation validation)
		{
			try
			{ 
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// Each value read is discarded and not range-checked. An exception from any read
				// ends the run, so later entries go unread, and the catch reports the exception
				// against this element.
				validation.Start(am.bkh(-420792208));
				_ = EntryTSm;
				validation.Start(am.bkh(-420792210));
				_ = EntryTSn;
				validation.Start(am.bkh(-420791876));
				_ = EntryTU;
				validation.Start(am.bkh(-420792220));
				_ = EntryUSm;
				validation.Start(am.bkh(-420792238));
				_ = EntryUSn;
				validation.Start(am.bkh(-420791883));
				_ = EntryUU;
				validation.Start(am.bkh(-420792248));
				_ = EntryDSm;
				validation.Start(am.bkh(-420792250));
				_ = EntryDSn;
				validation.Start(am.bkh(-420791902));
				_ = EntryDU;
			}
			catch (System.Exception ex) {validation.ReportException(this, ex);}
			finally {ValidationContext = null; validation.Finish(this);}
		}

		#endregion

		#region public properties

		/// <summary>
		/// Each property reads the dictionary on every access, so there is no cached state for
		/// ClearCache to reset.
		/// </summary>
		public double? EntryTSm {get {return GetReal(am.bkh(-420792208));} set {SetReal(am.bkh(-420792208), value);}}
		public double? EntryTSn {get {return GetReal(am.bkh(-420792210));} set {SetReal(am.bkh(-420792210), value);}}
		public String EntryTU {get {return GetString(am.bkh(-420791876));} set {SetString(am.bkh(-420791876), value);}}
		public double? EntryUSm {get {return GetReal(am.bkh(-420792220));} set {SetReal(am.bkh(-420792220), value);}}
		public double? EntryUSn {get {return GetReal(am.bkh(-420792238));} set {SetReal(am.bkh(-420792238), value);}}
		public String EntryUU {get {return GetString(am.bkh(-420791883));} set {SetString(am.bkh(-420791883), value);}}
		public double? EntryDSm {get {return GetReal(am.bkh(-420792248));} set {SetReal(am.bkh(-420792248), value);}}
		public double? EntryDSn {get {return GetReal(am.bkh(-420792250));} set {SetReal(am.bkh(-420792250), value);}}
		public String EntryDU {get {return GetString(am.bkh(-420791902));} set {SetString(am.bkh(-420791902), value);}}
		/// <summary>
		/// Only the base cache is cleared, as this class holds no cached fields.
		/// </summary>
		public override void ClearCache()
		{
		base.ClearCache();
		}

		#endregion
	}
}
