/*
 * Wraps a PDF stream object that carries two required name entries. The stream part is exposed
 * through StreamElement and the names through EntryType and EntrySubtype. The parameterless
 * constructor makes the element indirect. Creating from a related element allocates a new
 * StreamObject in that element's host. GetEntryVersion consults the base, then the stream element,
 * then its own keys. Validate checks the stream first, then compares each name against one
 * expected value.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	public class MetadataStreamElement : Element {

		#region Public constructors

		public MetadataStreamElement() {
			// The other constructors chain through this one, so this default applies to all of
			// them; only CreationOptions.Direct turns it off.
			Indirect = true;
		}

		public MetadataStreamElement(Atom atom, IndirectObject host) : this()	{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		public MetadataStreamElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public MetadataStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()	{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Public interface

		protected override void Create(IndirectObject host)	{
			// A new StreamObject from the host's Soup backs the element, which satisfies the
			// StreamObject check in Assign.
			Assign(new StreamObject(host.Soup));
		}

		public override bool Assign(Atom atom, IndirectObject host)	{
			// Binding succeeds only when the resulting Object is a StreamObject; anything else
			// makes the constructors throw.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		public override object Clone() {
			return Clone<MetadataStreamElement>(this, Indirect);
		}

		#endregion

		#region Fixups

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420760090),
				am.bkh(-420772616),
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10) return version;
			StreamElement se = StreamElement;
			if (se != null) {
				// The stream element resolves stream-level entries. A version above PDF10 from it
				// is returned before the local keys are checked.
				version = se.GetEntryVersion(entry);
				if (version != PDFVersion.PDF10) return version;
			}
			if (entry == am.bkh(-420760090)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420772616)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}

		public override void Validate(Validation validation) {
			try	{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				StreamElement se = StreamElement;
				// A missing or incompatible stream is reported as a missing required entry before
				// any key-specific Start call.
				if (se != null) se.Validate(validation);
				else validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420760090));
				string type = EntryType;
				if (type == null) validation.ReportMissingRequiredEntry();
				// A null Type has already been reported as missing, so the null test keeps it from
				// also being reported as incorrect.
				if (type != am.bkh(-420746297) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkh(-420772616));
				string subtype = EntrySubtype;
				if (subtype == null) validation.ReportMissingRequiredEntry();
				if (subtype != am.bkh(-420793372) && subtype != null) validation.ReportIncorrectEntryValue(subtype);
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Safe attribute accessors

		//this method will clear any cached containers so they can be lazily reloaded if required
		public override void ClearCache(	) {
			// This class has no cached fields, so only the base cache is cleared.
			base.ClearCache();
		}

		//embeds a stream element. Returns null if not present or an incompatible type
		public StreamElement StreamElement {
			// The stream element is fetched on every access rather than cached, so ClearCache has
			// nothing to reset for it.
			get { return GetStreamElement(); }
		}

		// Type(required) The type of PDF object that this dictionary describes; 
		public string EntryType {
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}

		// Subtype(required) The type of metadata stream contained in the stream; 
		public string EntrySubtype {
			get { return GetName(am.bkh(-420772616)); }
			set { SetName(am.bkh(-420772616), value); }
		}

		#endregion
	}
}
