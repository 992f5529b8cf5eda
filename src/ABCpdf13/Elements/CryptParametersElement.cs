/*
 * Wraps a crypt filter parameter dictionary, exposing its Type and Name entries and checking that
 * Type, when present, is CryptParams. It derives from ParameterElement and does not override
 * Assign or Create, so those come from the base class.
 */
using System;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class CryptParametersElement:ParameterElement {
		public				CryptParametersElement() {
		}
		public				CryptParametersElement(Atom atom,IndirectObject host) : this() {
			if (!Assign(atom,host)) throw new ArgumentException(xc.j("xrefstream_atom_error"));
		}
		public				CryptParametersElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(xc.j("xrefstream_obj_error"));
		}
		public				CryptParametersElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			// Create is not overridden here, so the base class decides what object is built for
			// the host.
			Create(relation.Host);
		}

		public override object	Clone() {
			return Clone<CryptParametersElement>(Indirect);
		}

		public override PDFVersion	GetEntryVersion(string entry) {
			PDFVersion pv=base.GetEntryVersion(entry);
			// Base versions are checked first, so keys that ParameterElement knows keep their
			// versions there.
			if (pv!=PDFVersion.Unknown) return pv;
			switch (entry) {
				case ("Type"):
					return PDFVersion.PDF10;
				case ("Name"):
					return PDFVersion.PDF10;
			}
			return PDFVersion.Unknown;
		}
		public override void	Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start("Type");
				string type=EntryType;
				// A null Type passes; any other name than CryptParams is reported.
				if (type!="CryptParams" && type!=null) validation.ReportIncorrectEntryValue(type);
				validation.Start("Name");
				// Name is read under its own Start scope with no value rule applied.
				string name=EntryName;
			} catch (Exception x) {
				validation.ReportException(this,x);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		public string	EntryType {
			get {
				return GetName("Type");
			}
			set {
				SetName("Type",value);
			}
		}
		public string	EntryName {
			get {
				return GetName("Name");
			}
			set {
				SetName("Name",value);
			}
		}
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
