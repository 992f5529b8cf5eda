/*
 * Wraps a dictionary atom that names a transform method, its parameters, data and a digest method.
 * GetEntryVersion's results depend on the current EntryTransformMethod and EntryDigestMethod
 * values. CreateTransformParams picks the parameters subclass from EntryTransformMethod the first
 * time EntryTransformParams is read. Validate checks the type, transform method and digest method
 * against fixed names. It validates the parameters, and passes the data's reference to the
 * validation context.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	public class SignatureReferenceElement : Element {
		/// <summary>
		/// Leaves Indirect at the base default, like the time stamp element.
		/// </summary>
		public SignatureReferenceElement() {

		}
		public SignatureReferenceElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		public SignatureReferenceElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		public SignatureReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<SignatureReferenceElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The keys used by EntryTransformMethod and EntryData are required.
			entries.AddRange(new string[]{am.bkh(-420785442), am.bkh(-420792175)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.PDF10)
				return v;
			if (entry == am.bkh(-420760090))
				v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420785442))
				{
				v = PDFVersion.PDF10;
				// Gains PDF20Deprecated by bitwise OR when EntryTransformMethod equals the second
				// name that Validate accepts.
				if (EntryTransformMethod == am.bkh(-420785472))
					v |= PDFVersion.PDF20Deprecated;
			}
			else if (entry == am.bkh(-420791161))
				v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420792175))
				v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420785888))
				{
				// Trace: null or the first two names Validate accepts give PDF15 |
				// PDF20Deprecated. The other four accepted names replace that with plain PDF20,
				// and any unlisted name keeps PDF15.
				v = PDFVersion.PDF15;
				string method = EntryDigestMethod;
				if (method == null || method == am.bkh(-420804693) || method == am.bkh(-420785491))
					v |= PDFVersion.PDF20Deprecated;
				if (method == am.bkh(-420804693))
					v = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
				if (method == am.bkh(-420785491))
					v = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
				if (method == am.bkh(-420785512))
					v = PDFVersion.PDF20;
				if (method == am.bkh(-420785515))
					v = PDFVersion.PDF20;
				if (method == am.bkh(-420785530))
					v = PDFVersion.PDF20;
				if (method == am.bkh(-420785421))
					v = PDFVersion.PDF20;
			}
			return v;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				// test the base class
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				// the type
				string type = EntryType;
				if (type == am.bkh(-420790717))
					; // ok
				else if (type == null)
					; // ignore
				else
					validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkh(-420785442));
				// the transform method
				string transformMethod = EntryTransformMethod;
				// A missing method is reported once here; the null branch below then skips a
				// second report.
				if (transformMethod == null)
					validation.ReportMissingRequiredEntry();
				if (transformMethod == am.bkh(-420783153))
					; // ok
				else if (transformMethod == am.bkh(-420785472))
					; // ok
				else if (transformMethod == am.bkh(-420785607))
					; // ok
				else if (transformMethod == null)
					; // ignore
				else
					validation.ReportIncorrectEntryValue(transformMethod);
				validation.Start(am.bkh(-420791161));
				// the parameters
				Element ptr = EntryTransformParams;
				// Validated through whichever subclass CreateTransformParams chose.
				if (ptr != null)
					ptr.Validate(validation);
				validation.Start(am.bkh(-420792175));
				// the data
				Element data = EntryData;
				// The data is not validated; only its reference is recorded through Seen, and only
				// while a context is set.
				if (data != null && ValidationContext != null)
					ValidationContext.Seen(data.Ref);
				validation.Start(am.bkh(-420785888));
				// the method
				string method = EntryDigestMethod;
				// Six names are accepted, and an absent digest method is not reported.
				if (method == am.bkh(-420804693))
					; // ok
				else if (method == am.bkh(-420785491))
					; // ok
				else if (method == am.bkh(-420785512))
					; // ok
				else if (method == am.bkh(-420785515))
					; // ok
				else if (method == am.bkh(-420785530))
					; // ok
				else if (method == am.bkh(-420785421))
					; // ok
				else if (method == null)
					; // ignore
				else
					validation.ReportIncorrectEntryValue(method);
				// done
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// key accessors
		public string EntryType {
			get {
				return GetName(am.bkh(-420760090));
			}
			set {
				SetName(am.bkh(-420760090), value);
			}
		}
		public string EntryTransformMethod {
			get {
				return GetName(am.bkh(-420785442));
			}
			set {
				SetName(am.bkh(-420785442), value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryTransformParams;
		public Element EntryTransformParams {
			get {
				// Passes CreateTransformParams as the factory, so the wrapper type follows
				// EntryTransformMethod at first read. Because the result is cached, setting
				// EntryTransformMethod later changes nothing until ClearCache.
				if (mEntryTransformParams == null)
					mEntryTransformParams = GetElement<Element>(am.bkh(-420791161), false, CreateTransformParams);
				return mEntryTransformParams;
			}
			set {
				mEntryTransformParams = SetElement(am.bkh(-420791161), false, null, value);
			}
		}
		/// <summary>
		/// A subclass is chosen only when host resolves the atom to a DictAtom. Two method names
		/// map to UrTransformParametersElement. A non-dictionary atom or an unmatched method yields
		/// the plain TransformParametersElement.
		/// </summary>
		private TransformParametersElement CreateTransformParams(Atom atom, IndirectObject host, object context) {
			if (host.Resolve(atom) is DictAtom) {
				string method = EntryTransformMethod;
				if (method == am.bkh(-420783153))
					return new DocMDPTransformParametersElement(atom, host);
				else if (method == am.bkh(-420785472) || method == am.bkh(-420783304))
					return new UrTransformParametersElement(atom, host);
				else if (method == am.bkh(-420785607))
					return new FieldMDPTransformParametersElement(atom, host);
			}
			return new TransformParametersElement(atom, host);
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryData;
		public Element EntryData {
			get {
				if (mEntryData == null)
					mEntryData = GetElement<Element>(am.bkh(-420792175), false, null);
				return mEntryData;
			}
			set {
				mEntryData = SetElement(am.bkh(-420792175), false, null, value);
			}
		}
		public string EntryDigestMethod {
			get {
				return GetName(am.bkh(-420785888));
			}
			set {
				SetName(am.bkh(-420785888), value);
			}
		}
		// cache manager
		public override void ClearCache() {
			base.ClearCache();
			// Clearing mEntryTransformParams lets the next get re-run CreateTransformParams with
			// the current transform method.
			mEntryTransformParams = null;
			mEntryData = null;
		}
	}

}
