using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class StandardEncryptionElement : EncryptionElement {

// object wrappers
		/// <summary>
		/// Creates a new object, ready for data.
		/// </summary>
		public StandardEncryptionElement() : base() {}
		/// <summary>
		/// Load object from <b>Atom</b> and host <b>IndirectObject</b>.
		/// </summary>
		public StandardEncryptionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(XRef.SOriginal(-420744256)); }
		/// <summary>
		/// Load object from <b>IndirectObject</b>.
		/// </summary>
		public StandardEncryptionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(XRef.SOriginal(-420744436)); }
		/// <summary>
		/// Creates a new object as a duplicate of an existing <b>Element</b> object.
		/// </summary>
		public StandardEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Any other option leaves Indirect at the value set by the default constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// The copy keeps this element's Indirect setting.
		/// </summary>
		public override object Clone() { return Element.Clone<StandardEncryptionElement>(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);

			// These keys must match the ones used by the properties and by GetEntryVersion; OE, UE
			// and Perms are listed here even though Validate does not report them when missing.
			entries.AddRange(new string[] { XRef.SOriginal(-420792930), XRef.SOriginal(-420750981), XRef.SOriginal(-420747089), XRef.SOriginal(-420743917), XRef.SOriginal(-420785228), XRef.SOriginal(-420785235), XRef.SOriginal(-420773322), XRef.SOriginal(-420746322) });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion test;
			// A version known to the base class takes precedence; default(PDFVersion) means the
			// entry is unknown at that level.
			if ((test = base.GetEntryVersion(entry)) != default(PDFVersion)) return test;
			if (entry == XRef.SOriginal(-420792930))
				return PDFVersion.PDF10;
			if (entry == XRef.SOriginal(-420750981))
				return PDFVersion.PDF10;
			if (entry == XRef.SOriginal(-420747089))
				return PDFVersion.PDF10;
			if (entry == XRef.SOriginal(-420743917))
				return PDFVersion.PDF10;
			if (entry == XRef.SOriginal(-420785228))
				return PDFVersion.PDF17Extension3;
			if (entry == XRef.SOriginal(-420785235))
				return PDFVersion.PDF17Extension3;
			if (entry == XRef.SOriginal(-420773322))
				return PDFVersion.PDF10;
			if (entry == XRef.SOriginal(-420746322))
				return PDFVersion.PDF17Extension3;
			// EncryptMetadata has a version but is absent from the required list, so it is
			// optional.
			if (entry == XRef.SOriginal(-420783056))
				return PDFVersion.PDF15;
			// Reaching here means test still holds default(PDFVersion), which marks an entry this
			// class does not know.
			return test;
		}
		public override void Validate(Validation validation) {
			try {
			// When Start declines this element, nothing is validated, but the finally block still
			// runs and calls Finish.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;

			validation.Start(XRef.SOriginal(-420792930));
			string oF = EntryFilter;
			if (oF == null) validation.ReportMissingRequiredEntry();
			// A null Filter is reported only as missing, so the incorrect-value check skips null
			// to avoid a second report for the same entry.
			if (oF != XRef.SOriginal(-420785254) && oF != null) validation.ReportIncorrectEntryValue(oF);

			validation.Start(XRef.SOriginal(-420750981));
			int? r = EntryR;
			if (r == null) validation.ReportMissingRequiredEntry();
			if (r != null) {
				int R = r.GetValueOrDefault();
				// R is accepted only from 2 to 6 inclusive; a missing R is reported as missing,
				// never also as incorrect, because this check runs only when a value is present.
				if (R < 2 || R > 6) validation.ReportIncorrectEntryValue(r.ToString());
			}

			validation.Start(XRef.SOriginal(-420747089));
			string o = EntryO;
			if (o == null) validation.ReportMissingRequiredEntry();

			validation.Start(XRef.SOriginal(-420743917));
			string oU = EntryU;
			if (oU == null) validation.ReportMissingRequiredEntry();

			validation.Start(XRef.SOriginal(-420785228));
			string oE = EntryOE;

			validation.Start(XRef.SOriginal(-420785235));
			string uE = EntryUE;

			validation.Start(XRef.SOriginal(-420773322));
			int? p = EntryP;
			if (p == null) validation.ReportMissingRequiredEntry();

			validation.Start(XRef.SOriginal(-420746322));
			string perms = EntryPerms;

			validation.Start(XRef.SOriginal(-420783056));
			// OE, UE, Perms and EncryptMetadata are optional, so each is read only to start its
			// validation context; no report is made when they are absent.
			bool?encM = EntryEncryptMetadata;
			} catch (Exception e) {
				// Exceptions from reading entries are recorded against this element instead of
				// propagating, so one bad entry does not stop validation of the rest of the
				// document.
				validation.ReportException(this, e);
			} finally {
				// The context is cleared and Finish is called even when validation returns early
				// or throws, so Start and Finish stay paired for every call.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// The data type for <b>StandardSecurityHandler</b> entry <b>R</b>.<br/>
		/// Required entry, version: PDF10.
		/// </summary>
		public int?EntryR { 
			get { return GetNum(XRef.SOriginal(-420750981)); }
			set { SetNum(XRef.SOriginal(-420750981), value); }
		}
		/// <summary>
		/// The data type for <b>StandardSecurityHandler</b> entry <b>O</b>.<br/>
		/// Required entry, version: PDF10.
		/// </summary>
		public string EntryO { 
			get { return GetString(XRef.SOriginal(-420747089)); }
			set { SetString(XRef.SOriginal(-420747089), value); }
		}
		/// <summary>
		/// The data type for <b>StandardSecurityHandler</b> entry <b>U</b>.<br/>
		/// Required entry, version: PDF10.
		/// </summary>
		public string EntryU { 
			get { return GetString(XRef.SOriginal(-420743917)); }
			set { SetString(XRef.SOriginal(-420743917), value); }
		}
		/// <summary>
		/// The data type for <b>StandardSecurityHandler</b> entry <b>OE</b>.<br/>
		/// Version: PDF17Extension3.
		/// </summary>
		public string EntryOE { 
			get { return GetString(XRef.SOriginal(-420785228)); }
			set { SetString(XRef.SOriginal(-420785228), value); }
		}
		/// <summary>
		/// The data type for <b>StandardSecurityHandler</b> entry <b>UE</b>.<br/>
		/// Version: PDF17Extension3.
		/// </summary>
		public string EntryUE { 
			get { return GetString(XRef.SOriginal(-420785235)); }
			set { SetString(XRef.SOriginal(-420785235), value); }
		}
		/// <summary>
		/// The data type for <b>StandardSecurityHandler</b> entry <b>P</b>.<br/>
		/// Required entry, version: PDF10.
		/// </summary>
		public int?EntryP { 
			get { return GetNum(XRef.SOriginal(-420773322)); }
			set { SetNum(XRef.SOriginal(-420773322), value); }
		}
		/// <summary>
		/// The data type for <b>StandardSecurityHandler</b> entry <b>Perms</b>.<br/>
		/// Version: PDF17Extension3.
		/// </summary>
		public string EntryPerms { 
			get { return GetString(XRef.SOriginal(-420746322)); }
			set { SetString(XRef.SOriginal(-420746322), value); }
		}
		/// <summary>
		/// The data type for <b>StandardSecurityHandler</b> entry <b>EncryptMetadata</b>.<br/>
		/// Supported PDF versions: PDF20, PDF19, PDF18, PDF17Extension3, PDF17Extension2, PDF17Extension1, PDF17, PDF16, PDF15.
		/// </summary>
		public bool?EntryEncryptMetadata { 
			get { return GetBool(XRef.SOriginal(-420783056)); }
			set { SetBool(XRef.SOriginal(-420783056), value); }
		}

		/// <summary>
		/// Holds no cache of its own, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache() { base.ClearCache(); }
	}
}
