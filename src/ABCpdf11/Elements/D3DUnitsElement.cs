// D3DUnitsElement.cs
//

#region Using directives

using System;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operators;
using WebAlvetor.ABCpdf11.OperatorTables;

#endregion

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Wraps a dictionary holding nine unit entries: a real pair (Sm, Sn) and a string (U) for each
	/// of the prefixes T, U and D. Every property reads and writes the dictionary directly with no
	/// caching.
	/// </summary>
	public class D3DUnitsElement : Element {
		/// <summary>
		/// Sets nothing, so Indirect keeps whatever the base class gives unless the relation
		/// constructor passes an explicit option.
		/// </summary>
		public D3DUnitsElement() {
		}

		public D3DUnitsElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) throw new ArgumentException(Global_.Def("an error occurred"));
		}

		public D3DUnitsElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) throw new ArgumentException(Global_.Def("an error occurred"));
		}

		public D3DUnitsElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host) {
			// Only dictionary atoms are accepted; any other atom makes the atom and object
			// constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone() {
			return Element.Clone<D3DUnitsElement>(this, Indirect);
		}

		/// <exclude/>
public override PDFVersion GetEntryVersion(string entry) {
			// When the base reports PDF10, each of the nine unit entries maps to PDF17Extension3.
			// Any other name keeps the base's PDF10.
			PDFVersion entryHighest = base.GetEntryVersion(entry);
			if (entryHighest != PDFVersion.PDF10) return entryHighest;
			switch (entry) {
				case "DSm": return PDFVersion.PDF17Extension3;
				case "DSn": return PDFVersion.PDF17Extension3;
				case "DU": return PDFVersion.PDF17Extension3;
				case "TSm": return PDFVersion.PDF17Extension3;
				case "TSn": return PDFVersion.PDF17Extension3;
				case "TU": return PDFVersion.PDF17Extension3;
				case "USm": return PDFVersion.PDF17Extension3;
				case "USn": return PDFVersion.PDF17Extension3;
				case "UU": return PDFVersion.PDF17Extension3;
				default: return entryHighest;
			}
		}

		/// <exclude/>
public double? EntryTSm {
			// Each read goes straight to the dictionary and gives null when the entry is absent.
			get { return GetReal("TSm"); }
			set { SetReal("TSm", value); }
		}

		/// <exclude/>
public double? EntryTSn {
			get { return GetReal("TSn"); }
			set { SetReal("TSn", value); }
		}

		/// <exclude/>
public string EntryTU {
			get { return GetString("TU"); }
			set { SetString("TU", value); }
		}

		/// <exclude/>
public double? EntryUSm {
			get { return GetReal("USm"); }
			set { SetReal("USm", value); }
		}

		/// <exclude/>
public double? EntryUSn {
			get { return GetReal("USn"); }
			set { SetReal("USn", value); }
		}

		/// <exclude/>
public string EntryUU {
			get { return GetString("UU"); }
			set { SetString("UU", value); }
		}

		/// <exclude/>
public double? EntryDSm {
			get { return GetReal("DSm"); }
			set { SetReal("DSm", value); }
		}

		/// <exclude/>
public double? EntryDSn {
			get { return GetReal("DSn"); }
			set { SetReal("DSn", value); }
		}

		/// <exclude/>
public string EntryDU {
			get { return GetString("DU"); }
			set { SetString("DU", value); }
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// Each entry is only read under its own Start, with no value range or content
				// check. Only an exception raised while reading reaches ReportException below.
				validation.Start("TSm");
				double? entryTSm = EntryTSm;
				validation.Start("TSn");
				double? entryTSn = EntryTSn;
				validation.Start("TU");
				string entryTU = EntryTU;
				validation.Start("USm");
				double? entryUSm = EntryUSm;
				validation.Start("USn");
				double? entryUSn = EntryUSn;
				validation.Start("UU");
				string entryUU = EntryUU;
				validation.Start("DSm");
				double? entryDSm = EntryDSm;
				validation.Start("DSn");
				double? entryDSn = EntryDSn;
				validation.Start("DU");
				string entryDU = EntryDU;
			}
			catch(Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				// As in the other elements, the context is cleared and Finish runs on every path,
				// including the early return.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <exclude/>
public override void ClearCache() {
			// This class caches nothing itself, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
