using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// <para>MetadataStreamElement (Table 14.5) is an element defined by the PDF specification.</para>
	/// <para>Metadata is information characterizing a PDF document as a whole.</para>
	/// </summary>
	public class MetadataStreamElement : Element {

		#region Initialisation

		/// <summary>
		/// Initializes a new instance of the <see cref="MetadataStreamElement"></see> class.
		/// </summary>
		public MetadataStreamElement() {Indirect = true;}		

		/// <summary>
		/// Initializes a new instance of the <see cref="MetadataStreamElement"></see> class.
		/// </summary>
		public MetadataStreamElement(Atoms.Atom atom, Objects.IndirectObject host): this() {
			if (!Assign(atom, host)) throw new ArgumentException("invalid init atom");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetadataStreamElement"></see> class.
		/// </summary>
		public MetadataStreamElement(Objects.IndirectObject obj): this() {
			if (!Assign(obj)) throw new ArgumentException("invalid init object");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetadataStreamElement"></see> class.
		/// </summary>
		public MetadataStreamElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			// Direct overrides the indirect default set by the constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}override protected void Create(IndirectObject host) {
			// Creation always makes a new stream object in the host's soup instead of a bare
			// dictionary.
			Assign(new StreamObject(host.Soup));
		}
		#endregion

		#region Assign
		/// <summary>
		/// Assigns an Atom and IndirectObject to this Element.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Only a stream object is accepted, so a plain dictionary atom fails assignment.
			return base.Assign(atom, host) && Object is StreamObject;
		}
		#endregion

		#region Clone
		/// <summary>
		/// <para>Clones this instance.</para>
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public override object Clone() {
			return Clone<MetadataStreamElement>(this, Indirect);
		}
		#endregion

		#region GetRequiredEntries
		/// <summary>
		/// Sets the dictionary's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Type and Subtype are both required here, unlike the optional Type in the other
			// dictionaries.
			entries.AddRange(new string[]{k.Type, k.Subtype});
		}
		#endregion

		#region GetEntryVersion

		/// <summary>
		/// Returns the minimum PDF version supporting the given entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10) return version;
			var streamElement = StreamElement;			
			if (streamElement != null) { 
				// The stream entries' versions are checked before this dictionary's own keys, and
				// a higher one wins.
				version = streamElement.GetEntryVersion(entry);
				if (version != PDFVersion.PDF10) return version;
			}
			switch(entry) {
				case k.Type:
					version = PDFVersion.PDF10;
					break;
				case k.Subtype:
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
				var streamElement = StreamElement;
				if (streamElement != null)streamElement.Validate(validation);
				// A metadata stream without stream data is reported as missing a required entry.
				if(streamElement == null) validation.ReportMissingRequiredEntry();

				validation.Start(k.Type);
				var entrytype = EntryType;
				// Missing and wrong values are reported separately; a null Type gives only the
				// missing report.
				if (entrytype == null) validation.ReportMissingRequiredEntry();
				if (entrytype != v.Metadata && entrytype != null) validation.ReportIncorrectEntryValue(entrytype);

				validation.Start(k.Subtype);
				var entrysubtype = EntrySubtype;
				if (entrysubtype == null) validation.ReportMissingRequiredEntry();
				// Subtype must be XML when present.
				if (entrysubtype != v.XML && entrysubtype != null) validation.ReportIncorrectEntryValue(entrysubtype);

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
		/// <para>The stream element holding the stream entries of this metadata stream.</para>
		/// </summary>
		public StreamElement StreamElement {
			get { return GetStreamElement(); }
		}
		/// <summary>
		/// <para>(Required) The type of PDF object that this dictionary describes; must be Metadata for a metadata stream.</para>
		/// </summary>
		public string EntryType {
			get { return GetName(k.Type); }
			set { SetName(k.Type, value); }
		}
		/// <summary>
		/// <para>(Required) The subtype of the metadata stream; shall be XML if the metadata stream is XML metadata.</para>
		/// </summary>
		public string EntrySubtype {
			get { return GetName(k.Subtype); }
			set { SetName(k.Subtype, value); }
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
