/*
 * Wraps a rich media cue point dictionary, which pairs a name and a time with an action and may be
 * typed as a navigation or event point. Name, Time and A are required and are reported when
 * missing, while Type and Subtype are checked only against their allowed values. The action is
 * resolved through the autodetecting factory and cached in mEntryA until the setter or ClearCache
 * replaces it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class CuePointElement:Element {
		/// <summary>
		/// Cached action; null until EntryA is first read, and reset by ClearCache.
		/// </summary>
		[
			DebuggerBrowsable(DebuggerBrowsableState.Never)
		]
		protected ActionElement mEntryA=null;

		public				CuePointElement() {
		}
		public				CuePointElement(Atom atom,IndirectObject host) : this() {
			if (!Assign(atom,host)) throw new ArgumentException(xc.j("xrefstream_atom_error"));
		}
		public				CuePointElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(xc.j("xrefstream_obj_error"));
		}
		public				CuePointElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>
		/// Binding succeeds only when the base assignment works and the atom is a dictionary.
		/// </summary>
		public override bool	Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		public override object	Clone() {
			return Clone<CuePointElement>(Indirect);
		}

		internal override void	GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"Name",
				"Time",
				"A",
			});
		}
		public override PDFVersion	GetEntryVersion(string entry) {
			PDFVersion pv=base.GetEntryVersion(entry);
			if (pv!=PDFVersion.Unknown) return pv;
			switch (entry) {
				case ("Type"):
					// Every entry here dates from PDF 1.7 Extension Level 3, not from a base PDF
					// version.
					return PDFVersion.PDF17Extension3;
				case ("Subtype"):
					return PDFVersion.PDF17Extension3;
				case ("Name"):
					return PDFVersion.PDF17Extension3;
				case ("Time"):
					return PDFVersion.PDF17Extension3;
				case ("A"):
					return PDFVersion.PDF17Extension3;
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
				// A null Type passes; only a name other than RichMediaCuePoint is reported.
				if (type!="RichMediaCuePoint" && type!=null) validation.ReportIncorrectEntryValue(type);
				validation.Start("Subtype");
				string subtype=EntrySubtype;
				// Subtype, when present, must be Navigation or Event.
				if (subtype!="Navigation" && subtype!="Event" && subtype!=null) validation.ReportIncorrectEntryValue(subtype);
				validation.Start("Name");
				// Name is read as a text string through GetString, while Type and Subtype are read
				// as names.
				if (EntryName==null) validation.ReportMissingRequiredEntry();
				validation.Start("Time");
				// Time is a real number and only its presence is checked, so a negative time
				// passes.
				if (EntryTime==null) validation.ReportMissingRequiredEntry();
				validation.Start("A");
				ActionElement a=EntryA;
				if (a==null) validation.ReportMissingRequiredEntry();
				// A present action is checked by its own Validate within the A scope.
				if (a!=null) a.Validate(validation);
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
		public string	EntrySubtype {
			get {
				return GetName("Subtype");
			}
			set {
				SetName("Subtype",value);
			}
		}
		public string	EntryName {
			get {
				return GetString("Name");
			}
			set {
				SetString("Name",value);
			}
		}
		public double?	EntryTime {
			get {
				return GetReal("Time");
			}
			set {
				SetReal("Time",value);
			}
		}
		public ActionElement	EntryA {
			get {
				// The action is built by AutodetectFactory instead of a fixed type and is cached
				// after the first read.
				if (mEntryA==null) mEntryA=GetElement<ActionElement>("A",false,ElementFactories.AutodetectFactory);
				return mEntryA;
			}
			set {
				// The setter stores the wrapper returned by SetElement, so later reads return that
				// wrapper.
				mEntryA=SetElement<ActionElement>("A",false,ElementFactories.AutodetectFactory,value);
			}
		}
		public override void ClearCache() {
			base.ClearCache();
			mEntryA=null;
		}
	}
}
