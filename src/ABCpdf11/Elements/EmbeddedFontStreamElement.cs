using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System.Xml.XPath;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// This class encapsulates the embeddedfontstream interface element, which has the following description:
	/// <para>
	/// o Length1 -> Int (required)
	/// </para>
	/// <para>
	/// o Length2 -> Int (required)
	/// </para>
	/// <para>
	/// o Length3 -> Int (required)
	/// </para>
	/// <para>
	/// o Subtype -> Name (required) [1.2]
	/// </para>
	/// <para>
	/// o Metadata -> MetadataStreamElement (optional) [1.4]
	/// </para>
	/// </summary>
	public class EmbeddedFontStreamElement : Element {
		/// <summary>
		/// Creates an EmbeddedFontStreamElement.
		/// </summary>
		public EmbeddedFontStreamElement() {
			// Font program streams are streams, so they default to indirect. The relation
			// constructor can override this with Direct.
			Indirect = true;
		}

		/// <summary>
		/// Creates an instance of the EmbeddedFontStreamElement class, based on an Atom and associated host.
		/// </summary>
		/// <param name="atom">The Atom to use as the Atom field.</param>
		/// <param name="host">The IndirectObject to use as the Host field.</param>
		public EmbeddedFontStreamElement(Atom atom, IndirectObject host) : this() {
			// Throws unless the atom resolves to a StreamObject.
			if (!Assign(atom, host))
				throw new ArgumentException(EncodedStrings.Decode(-420744256));
		}

		/// <summary>
		/// Creates an instance of the EmbeddedFontStreamElement class, based on an IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject to use as the basis for the element.</param>
		public EmbeddedFontStreamElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(EncodedStrings.Decode(-420744436));
		}

		/// <summary>
		/// Creates an instance of the EmbeddedFontStreamElement class, based on an existing relation element.
		/// </summary>
		/// <param name="relation">The element to use as the basis for the new element.</param>
		/// <param name="options">Specify if object should be created indirect (else default to original).</param>
		public EmbeddedFontStreamElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			// Runs after the default constructor set Indirect to true. Only the Direct option
			// changes it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a EmbeddedFontStreamElement containing a new empty stream object.
		/// </summary>
		/// <param name="host">The host soup for the new stream object.</param>
		protected override void Create(IndirectObject host) {
			// Creates an empty stream in the host's soup and binds this element to it.
			Assign(new StreamObject(host.Soup));
		}

		/// <summary>
		/// Change the current object to be defined by a given Atom and Host.
		/// </summary>
		/// <param name="atom">The Atom to use.</param>
		/// <param name="host">The host that owns the Atom.</param>
		/// <returns>True on success, false on failure.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Requires the resolved object to be a stream. A dictionary-only object fails here.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		/// <summary>
		/// Creates a copy of the EmbeddedFontStreamElement.
		/// </summary>
		/// <returns>A copy of the EmbeddedFontStreamElement.</returns>
		public override object Clone() {
			return Clone<EmbeddedFontStreamElement>(this, Indirect);
		}

		/// <summary>
		/// Get a node for each entry that must be present (recursively, up the base tree).
		/// </summary>
		/// <param name="entries">A list that contains any required property names current determined.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Length1, Length2, Length3 and Subtype are required, in addition to whatever the base
			// classes list.
			entries.AddRange(new[] {
				EncodedStrings.Decode(-420793069),
				EncodedStrings.Decode(-420793075),
				EncodedStrings.Decode(-420792961),
				EncodedStrings.Decode(-420772616)
			});
		}

		/// <summary>
		/// Gets information about when a property was defined.
		/// </summary>
		/// <param name="entry">The property name.</param>
		/// <returns>When the property was defined.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != 0)
				return ret;
			
			// Stream dictionary keys are resolved through the StreamElement first. This class's
			// table then covers the font-specific keys.
			StreamElement entryStream = this.StreamElement; if (entryStream != null) { PDFVersion r = entryStream.GetEntryVersion(entry); if (r != 0) return r; }
			if (entry == EncodedStrings.Decode(-420793069)) return PDFVersion.PDF10;
			if (entry == EncodedStrings.Decode(-420793075)) return PDFVersion.PDF10;
			if (entry == EncodedStrings.Decode(-420792961)) return PDFVersion.PDF10;
			// Subtype dates from 1.2 and Metadata from 1.4. The three length keys are 1.0.
			if (entry == EncodedStrings.Decode(-420772616)) return PDFVersion.PDF12;
			if (entry == EncodedStrings.Decode(-420746297)) return PDFVersion.PDF14;
			return ret;
		}

		/// <summary>
		/// Enables validation of a EmbeddedFontStreamElement utilizing a given validation context.
		/// </summary>
		/// <param name="validation">The validation context to apply.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				StreamElement entryStream = this.StreamElement;
				if (entryStream != null)
					entryStream.Validate(validation);
				// An absent stream is reported as a missing required entry, but the dictionary
				// keys are still checked.
				if (entryStream == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(EncodedStrings.Decode(-420793069));
				if (this.EntryLength1 != null) {
				} else {
				}
				validation.Start(EncodedStrings.Decode(-420793075));
				if (this.EntryLength2 != null) {
				} else {
				}
				validation.Start(EncodedStrings.Decode(-420792961));
				if (this.EntryLength3 != null) {
				} else {
				}
				validation.Start(EncodedStrings.Decode(-420772616));
				// Subtype is accepted if it is null or one of three names. Any other value is
				// reported as incorrect.
				string s = this.EntrySubtype; if (s == EncodedStrings.Decode(-420772811) || s == EncodedStrings.Decode(-420772826) || s == EncodedStrings.Decode(-420792983) || s == null) { } else { validation.ReportIncorrectEntryValue(s); }
				validation.Start(EncodedStrings.Decode(-420746297));
				// Metadata must be indirect. A direct metadata stream is reported, yet still
				// validated.
				MetadataStreamElement entryElemToValidateMetadata = this.EntryMetadata; if (entryElemToValidateMetadata != null) { if (entryElemToValidateMetadata.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryElemToValidateMetadata.Validate(validation);
				}
			} catch (Exception e) {
				// The exception is reported against this font stream, and the remaining keys are
				// skipped.
				validation.ReportException(this, e);
			} finally {
				// The context is cleared before Finish, whether validation succeeded or threw.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets the underlying StreamElement of an embedded font program stream.
		/// </summary>
		public StreamElement StreamElement {
			get {
				return GetStreamElement();
			}
		}

		/// <summary>
		/// The employed Length1 (Length1) of the EmbeddedFontStream (required).
		/// </summary>
		public int? EntryLength1 {
			get {
				// Returns null when absent, even though the key is required. Validation enforces
				// presence only through the required-entries list.
				return GetNum(EncodedStrings.Decode(-420793069));
			}
			set {
				SetNum(EncodedStrings.Decode(-420793069), value);
			}
		}
		/// <summary>
		/// The employed Length2 (Length2) of the EmbeddedFontStream (required).
		/// </summary>
		public int? EntryLength2 {
			get {
				return GetNum(EncodedStrings.Decode(-420793075));
			}
			set {
				SetNum(EncodedStrings.Decode(-420793075), value);
			}
		}
		/// <summary>
		/// The employed Length3 (Length3) of the EmbeddedFontStream (required).
		/// </summary>
		public int? EntryLength3 {
			get {
				return GetNum(EncodedStrings.Decode(-420792961));
			}
			set {
				SetNum(EncodedStrings.Decode(-420792961), value);
			}
		}
		/// <summary>
		/// The employed Subtype (Subtype) of the EmbeddedFontStream (required).
		/// </summary>
		public string EntrySubtype {
			get {
				return GetName(EncodedStrings.Decode(-420772616));
			}
			set {
				SetName(EncodedStrings.Decode(-420772616), value);
			}
		}

		/// <summary>
		/// This method releases cached information about the element. Any changes made to underlying
		/// PDF objects will be respected, but changes to this element object will be lost. Although
		/// this method can be used at any time, it is primarily designed to enable fine tuning of
		/// memory consumption.
		/// </summary>
		public override void ClearCache() {
			// No cached child wrappers exist here, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
