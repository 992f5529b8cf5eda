using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System.Xml.XPath;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// This class encapsulates the EmbeddedFileStreamElement interface element, which has the following
	/// description:
	/// <para>
	/// o Type -> Name (optional)
	/// </para>
	/// <para>
	/// o Subtype -> Name (optional)
	/// </para>
	/// <para>
	/// o Params -> EmbeddedFileParameterElement (optional)
	/// </para>
	/// <para>
	/// o EncryptionRevision -> Int (required) [1.4, deprecated in 2.0]
	/// </para>
	/// </summary>
	public class EmbeddedFileStreamElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileParameterElement mEntryParams;

		/// <summary>
		/// Creates a EmbeddedFileStreamElement.
		/// </summary>
		public EmbeddedFileStreamElement() {
			// Embedded file streams default to indirect, since a stream can only exist as an
			// indirect object. The relation constructor may override this.
			Indirect = true;
		}

		/// <summary>
		/// Creates an instance of the EmbeddedFileStreamElement class, based on an Atom and associated host.
		/// </summary>
		/// <param name="atom">The Atom to use as the Atom field.</param>
		/// <param name="host">The IndirectObject to use as the Host field.</param>
		public EmbeddedFileStreamElement(Atom atom, IndirectObject host) : this() {
			// Throws unless the atom resolves to a StreamObject, as Assign demands.
			if (!Assign(atom, host))
				throw new ArgumentException(EncodedStrings.Decode(-420744256));
		}

		/// <summary>
		/// Creates an instance of the EmbeddedFileStreamElement class, based on an IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject to use as the basis for the element.</param>
		public EmbeddedFileStreamElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(EncodedStrings.Decode(-420744436));
		}

		/// <summary>
		/// Creates an instance of the EmbeddedFileStreamElement class, based on an existing relation element.
		/// </summary>
		/// <param name="relation">The element to use as the basis for the new element.</param>
		/// <param name="options">Specify if object should be created indirect (else default to original).</param>
		public EmbeddedFileStreamElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			// This runs after the default constructor has set Indirect to true. Only an explicit
			// Direct option turns it off.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a EmbeddedFileStreamElement containing a new empty stream object.
		/// </summary>
		/// <param name="host">The host soup for the new stream object.</param>
		protected override void Create(IndirectObject host) {
			// The new empty StreamObject is added to the host's soup. This element is then
			// assigned to it.
			Assign(new StreamObject(host.Soup));
		}

		/// <summary>
		/// Change the current object to be defined by a given Atom and Host.
		/// </summary>
		/// <param name="atom">The Atom to use.</param>
		/// <param name="host">The host that owns the Atom.</param>
		/// <returns>True on success, false on failure.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Unlike the dictionary elements, this test checks the resolved Object, not the Atom,
			// because the target must be a stream.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		/// <summary>
		/// Creates a copy of the EmbeddedFileStreamElement.
		/// </summary>
		/// <returns>A copy of the EmbeddedFileStreamElement.</returns>
		public override object Clone() {
			return Clone<EmbeddedFileStreamElement>(this, Indirect);
		}

		/// <summary>
		/// Get a node for each entry that must be present (recursively, up the base tree).
		/// </summary>
		/// <param name="entries">A list that contains any required property names current determined.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only EncryptionRevision is added as required here. Entries required by the base
			// classes come from the base call.
			entries.AddRange(new[] {
				EncodedStrings.Decode(-420793046)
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

			// Keys defined on the underlying stream dictionary are answered by the StreamElement
			// before this class's own table.
			StreamElement entryStream = this.StreamElement; if (entryStream != null) { PDFVersion r = entryStream.GetEntryVersion(entry); if (r != 0) return r; }
			if (entry == EncodedStrings.Decode(-420760090)) return PDFVersion.PDF10;
			if (entry == EncodedStrings.Decode(-420772616)) return PDFVersion.PDF10;
			if (entry == EncodedStrings.Decode(-420792029)) return PDFVersion.PDF10;
			// EncryptionRevision is dated to 1.4 and deprecated in 2.0. Both flags are returned
			// together.
			if (entry == EncodedStrings.Decode(-420793046)) return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;

			return ret;
		}
		/// <summary>
		/// Enables validation of a EmbeddedFileStreamElement utilizing a given validation context.
		/// </summary>
		/// <param name="validation">The validation context to apply.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				StreamElement entryStream = this.StreamElement;
				// A missing stream is reported as a missing required entry. Validation then
				// continues with the dictionary keys.
				if (entryStream != null)
					entryStream.Validate(validation);
				if (entryStream == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(EncodedStrings.Decode(-420760090));
				// Type may be absent. Any other value than the single accepted name is reported
				// with the offending value.
				string s = this.EntryType; if (s == EncodedStrings.Decode(-420759039) || s == null) { } else { validation.ReportIncorrectEntryValue(s); }
				validation.Start(EncodedStrings.Decode(-420772616));
				if (this.EntrySubtype != null) {
				} else {
				}
				validation.Start(EncodedStrings.Decode(-420792029));
				// Params is a direct sub-dictionary, so it is validated recursively with no
				// indirect-object check.
				EmbeddedFileParameterElement entryElemToValidateParams = this.EntryParams; if (entryElemToValidateParams != null) {
					entryElemToValidateParams.Validate(validation);
				}
				validation.Start(EncodedStrings.Decode(-420793046));
				if (this.EntryEncryptionRevision != null) {
				} else {
				}
			} catch (Exception e) {
				// Exceptions are reported against this element. The keys after the failing one are
				// not validated.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets the underlying StreamElement of an embedded file stream.
		/// </summary>
		public StreamElement StreamElement {
			get {
				// This is not cached, so each read asks the base class again.
				return GetStreamElement();
			}
		}

		/// <summary>
		/// The employed Type (Type) of the EmbeddedFile (optional).
		/// </summary>
		public string EntryType {
			get {
				return GetName(EncodedStrings.Decode(-420760090));
			}
			set {
				SetName(EncodedStrings.Decode(-420760090), value);
			}
		}
		/// <summary>
		/// The employed Subtype (Subtype) of the EmbeddedFile (optional).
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
		/// The employed Params (Params) of the EmbeddedFile (optional).
		/// </summary>
		public EmbeddedFileParameterElement EntryParams {
			get {
				if (mEntryParams == null)
					mEntryParams = GetElement<EmbeddedFileParameterElement>(EncodedStrings.Decode(-420792029), false, null);
				return mEntryParams;
			}
			set {
				mEntryParams = SetElement<EmbeddedFileParameterElement>(EncodedStrings.Decode(-420792029), false, null, value);
			}
		}
		/// <summary>
		/// The employed EncryptionRevision (EncryptionRevision) of the EmbeddedFile (required).
		/// </summary>
		public int? EntryEncryptionRevision {
			get {
				// Returns null when the entry is absent, even though the entry is listed as
				// required. Nothing here supplies a default.
				return GetNum(EncodedStrings.Decode(-420793046));
			}
			set {
				SetNum(EncodedStrings.Decode(-420793046), value);
			}
		}

		/// <summary>
		/// This method releases cached information about the element. Any changes made to underlying
		/// PDF objects will be respected, but changes to this element object will be lost. Although
		/// this method can be used at any time, it is primarily designed to enable fine tuning of
		/// memory consumption.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Only Params is cached, so it is the only field to reset.
			mEntryParams = null;
		}
	}
}
