/*
 * Wraps a crypt filter dictionary, giving typed access to its Type, CFM, AuthEvent and Length
 * entries and checking the names against their allowed values. Each entry is read straight from
 * the dictionary on every access, so nothing is cached and ClearCache only calls the base.
 */
using System;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class CryptFilterElement:Element {
		public				CryptFilterElement() {
		}
		public				CryptFilterElement(Atom atom,IndirectObject host) : this() {
			if (!Assign(atom,host)) throw new ArgumentException(xc.j("xrefstream_atom_error"));
		}
		public				CryptFilterElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(xc.j("xrefstream_obj_error"));
		}
		public				CryptFilterElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			// The parameterless constructor leaves Indirect at the base default, so
			// CreationOptions.Default keeps that setting.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		public override bool	Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		public override object	Clone() {
			return Clone<CryptFilterElement>(Indirect);
		}

		public override PDFVersion	GetEntryVersion(string entry) {
			PDFVersion pv=base.GetEntryVersion(entry);
			if (pv!=PDFVersion.Unknown) return pv;
			switch (entry) {
				case ("Type"):
					return PDFVersion.PDF10;
				case ("CFM"):
					return PDFVersion.PDF10;
				case ("AuthEvent"):
					return PDFVersion.PDF10;
				case ("Length"):
					// Length is valid from PDF 1.0 and also flagged as deprecated in PDF 2.0; the
					// two flags are combined with a bitwise OR.
					return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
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
				// Type and AuthEvent are optional: null passes, and any name outside the listed
				// ones is reported.
				if (type!="CryptFilter" && type!=null) validation.ReportIncorrectEntryValue(type);
				validation.Start("CFM");
				string cfm=EntryCFM;
				// When present, CFM must be one of None, V2, AESV2 or AESV3.
				if (cfm!="None" && cfm!="AESV2" && cfm!="AESV3" && cfm!="V2" && cfm!=null) validation.ReportIncorrectEntryValue(cfm);
				validation.Start("AuthEvent");
				string auth_event=EntryAuthEvent;
				if (auth_event!="DocOpen" && auth_event!="EFOpen" && auth_event!=null) validation.ReportIncorrectEntryValue(auth_event);
				validation.Start("Length");
				// Length is read under its own scope, but no range rule is applied to it.
				int? length=EntryLength;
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
		public string	EntryCFM {
			get {
				return GetName("CFM");
			}
			set {
				SetName("CFM",value);
			}
		}
		public string	EntryAuthEvent {
			get {
				return GetName("AuthEvent");
			}
			set {
				SetName("AuthEvent",value);
			}
		}
		public int?	EntryLength {
			get {
				return GetNum("Length");
			}
			set {
				SetNum("Length",value);
			}
		}
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
