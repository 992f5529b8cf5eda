using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// <para>MinimumBitDepthElement is an element defined by the PDF specification.</para>
	/// <para>(Optional; PDF 1.6) Information about the minimum bit depth required to view PDF documents containing alternate images; a bit depth that cannot display the rendering intent of one or more alternate images may adversely affect the viewing experience of the document as a whole.</para>
	/// </summary>
	public class MinimumBitDepthElement : Element {

		#region Initialisation

		/// <summary>
		/// Initializes a new instance of the <see cref="MinimumBitDepthElement"></see> class.
		/// </summary>
		public MinimumBitDepthElement() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="MinimumBitDepthElement"></see> class.
		/// </summary>
		public MinimumBitDepthElement(Atoms.Atom atom, Objects.IndirectObject host): this() {
			// A constructed instance always wraps a dictionary atom that Assign accepted.
			if (!Assign(atom, host)) throw new ArgumentException("invalid init atom");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MinimumBitDepthElement"></see> class.
		/// </summary>
		public MinimumBitDepthElement(Objects.IndirectObject obj): this() {
			if (!Assign(obj)) throw new ArgumentException("invalid init object");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MinimumBitDepthElement"></see> class.
		/// </summary>
		public MinimumBitDepthElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Assign
		/// <summary>
		/// Assigns an Atom and IndirectObject to this Element.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Non-dictionary atoms are rejected after base assignment.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion

		#region Clone
		/// <summary>
		/// <para>Clones this instance.</para>
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public override object Clone() {
			return Clone<MinimumBitDepthElement>(this, Indirect);
		}
		#endregion

		#region GetRequiredEntries
		/// <summary>
		/// Sets the dictionary's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// V is the only required key added to the base list.
			entries.AddRange(new string[]{k.V});
		}
		#endregion

		#region GetEntryVersion

		/// <summary>
		/// Returns the minimum PDF version supporting the given entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// A higher version from the base wins over the PDF 1.0 listed below.
			if (version != PDFVersion.PDF10) return version;
			switch(entry) {
				case k.Type:
					version = PDFVersion.PDF10;
					break;
				case k.V:
					version = PDFVersion.PDF10;
					break;
				case k.M:
					version = PDFVersion.PDF10;
					break;
				default:
					break;
			}
			return version;
		}
		#endregion

		#region Validate

		/// <summary>
		/// Validates PDF output.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(k.Type);                 
				var entrytype = EntryType;
				// Type is optional; only a present value other than MinBitDepth is flagged.
				if (entrytype != v.MinBitDepth && entrytype != null) validation.ReportIncorrectEntryValue(entrytype);

				validation.Start(k.V);
				var entryv = EntryV;
				// A missing V gets only the missing report, because the comparison below with null
				// is false.
				if (entryv == null) validation.ReportMissingRequiredEntry();
				// V must be at least 1, so 0 or negative bit depths are reported, e.g. 0 reports
				// "0".
				if (entryv < 1) validation.ReportIncorrectEntryValue(entryv.ToString());

				validation.Start(k.M);
				// M is read but has no range check.
				var entrym = EntryM;

			}
			catch(Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// <para>(Optional) The type of PDF object that this dictionary describes; must be MinBitDepth for an minimum bit-depth dictionary.</para>
		/// </summary>
		public string EntryType {
			get { return GetName(k.Type); }
			set { SetName(k.Type, value); }
		}
		/// <summary>
		/// <para>(Required) The minimum bit depth needed; i.e., the number of bits per pixel in the frame buffer required to display all alternate images in a PDF document (minus any that are explicitly omitted via OPI or the OCState entry of the alternate image dictionary) correctly.</para>
		/// </summary>
		public int? EntryV {
			get { return GetNum(k.V); }
			set { SetNum(k.V, value); }
		}
		/// <summary>
		/// <para>(Optional; PDF 2.0) The minimum number of bits per pixel needed to view the rendering intent of the associated alternate image.
		/// Used together with the namespace object SoftwareIdentifier to narrow down the scope of the minimum bit depth information; this value shall be a subset of the minimum bit-depth information in the range of minimum bit depths.</para>
		/// </summary>
		public int? EntryM {
			get { return GetNum(k.M); }
			set { SetNum(k.M, value); }
		}
		#endregion

		#region ClearCache
		/// <summary>
		/// Called when adding/removing dictionary properties.
		/// </summary>
		public override void ClearCache() {
			// No cached children exist, so only the base cache is cleared.
			base.ClearCache();
		}
		#endregion
	}
}
