using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// A <see cref="CryptFilterElement" /> containing parameters for the public key security handler.
	/// </summary>
	public partial class PublicKeyCryptFilterElement : CryptFilterElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PublicKeyCryptFilterElement" />  class.
		/// </summary>
		public PublicKeyCryptFilterElement()
		{
			
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PublicKeyCryptFilterElement" />  class with the specified <paramref name="atom"/> and <paramref name="host"/>.
		/// </summary>
		/// <param name="atom">The <see cref="Atoms.Atom"/> for this <see cref="Element"/>.  Note that the atom is used directly rather than as a copy.</param>
		/// <param name="host">The <see cref="IndirectObject" /> to which this <see cref="Element" /> belongs.</param> 
		public PublicKeyCryptFilterElement(Atom atom, IndirectObject host)
			: this()
		{
			// Construction fails when Assign rejects the atom, so a wrapper is never left unbound.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Cannot create PublicKeyCryptFilterElement from atom.");;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PublicKeyCryptFilterElement" />  class with the specified <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject" /> from which to initialize this <see cref="Element" />.</param>
		/// <remarks>If there is an indirection, the indirect object will be used.</remarks>
		public PublicKeyCryptFilterElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Cannot create PublicKeyCryptFilterElement from atom.");;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PublicKeyCryptFilterElement" />  class from the specified <paramref name="relation"/> with CreationOptions <paramref name="options"/>.  By default, the object is created using the same direct-indirect representation as the <paramref name="relation"/>.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> constraining the new class.</param>
		/// <param name="options">The <see cref="CreationOptions"/> to use when creating the <see cref="Element" />.</param>
		/// <remarks>The <see cref="Atom"/> of the is created within the <paramref name="relation"/> Host.  If the host <see cref="Doc"/> restricts the creation of additional indirect objects, the relation cannot be used.  </remarks>
		public PublicKeyCryptFilterElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only an explicit Indirect or Direct option changes the flag; the default keeps the
			// base behaviour.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones this <see cref="PublicKeyCryptFilterElement"/>.
		/// </summary>
		/// <returns>a clone of this <see cref="PublicKeyCryptFilterElement"/>.</returns>
		public override object Clone()
		{
			return Clone<PublicKeyCryptFilterElement>(this, Indirect);
		}

		/// <summary>
		/// Returns the required entries for the Element.
		/// </summary>
		/// <param name="entries">The <see cref="List"/> of entries to add the required entries to.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { kPublicKeyCryptFilterEntryRecipients });
		}

		/// <summary>
		/// Gets the <see cref="PDFVersion"/> of the specifed entry.
		/// </summary>
		/// <param name="entry">The entry to evaluate.</param>
		/// <returns>The PDF version where the entry was introduced.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
			{
				return version;
			}
			switch (entry)
			{
				case kPublicKeyCryptFilterEntryType:
				// All three crypt filter entries report the same introducing version.
				case kPublicKeyCryptFilterEntryRecipients:
					version = PDFVersion.PDF10;
					break;
				case kPublicKeyCryptFilterEntryEncryptMetadata:
					version = PDFVersion.PDF10;
					break;
			}
			return version;
		}

		/// <summary>
		/// Validates this <see cref="Element"/> with the specified <paramref name="validation"/>.  A <see cref="Document"/> can be validated against each PDF specification using <see cref="Document.Validate" />.
		/// </summary>
        /// <param name="validation"><see cref="Validation"/> reporting configuration options.</param>
		/// <remarks>By default, references in this Element are followed.  The exception is <see cref="Preview" />.</remarks>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines, the finally block still resets the context and calls
				// Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(kPublicKeyCryptFilterEntryType);
				string EntryType = this.EntryType;
				// Type is optional; a missing value is accepted alongside the standard name.
				if (!(EntryType == kPublicKeyCryptFilterEntryType_Standard || EntryType == null))
				{
					validation.ReportIncorrectEntryValue(EntryType);
				}

				validation.Start(kPublicKeyCryptFilterEntryRecipients);
				System.Collections.Generic.IList<string> EntryRecipients = this.EntryRecipients;
				// Recipients is required for a crypt filter and is reported missing only when the
				// getter yields null.
				if (EntryRecipients == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (EntryRecipients != null)
				{
					int i = EntryRecipients.Count;
					try
					{
						// The cached array wrapper gets the context so that element reads during
						// the loop report into this validation.
						mEntryRecipients.ValidationContext = ValidationContext;
						for (int j = 0; j < i; j++)
						{
							// Each element is read only to trigger conversion, so a bad entry
							// surfaces through the context or as an exception.
							string value = EntryRecipients[j];
						}
					}
					finally
					{
						// The wrapper's context is cleared even if a read throws, so later use
						// does not report into a finished run.
						mEntryRecipients.ValidationContext = null;
					}
				}
				validation.Start(kPublicKeyCryptFilterEntryEncryptMetadata);
				// EncryptMetadata is read only so a malformed value raises an exception, which is
				// reported.
				bool? EntryEncryptMetadata = this.EntryEncryptMetadata;

			}
			catch (Exception xc)
			{
				validation.ReportException(this, xc);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The Recipients Elements of the <see cref="PublicKeyCryptFilterElement" />.
		/// </summary>
		/// <remarks>
		/// An array of one or more byte strings, each of which holds the bytes of a PKCS#7 object for the recipients of the document (required).
		/// </remarks>
		public System.Collections.Generic.IList<string> EntryRecipients
		{
			get
			{
				if (mEntryRecipients == null)
				{
					// The array is fetched with the flag set to true here, while the encryption
					// element passes false for the same kind of entry.
					mEntryRecipients = GetAtomicArrayElement<string>(kPublicKeyCryptFilterEntryRecipients, true, AtomicTypes.Strings);
				}
				return mEntryRecipients;
			}
			set
			{
				// The setter passes the current cache so the existing array can be reused, and
				// then stores the wrapper it returns.
				mEntryRecipients = SetAtomicArrayElement<string>(kPublicKeyCryptFilterEntryRecipients, AtomicTypes.Strings, mEntryRecipients, value);
			}
		}

		/// <summary>
		///  Gets or sets a value indicating whether metadata encrypted.
		/// </summary>
		/// <remarks>
		/// <para>A flag indicating whether the document metadata shall be encrypted.</para>
		/// </remarks>
		public bool? EntryEncryptMetadata
		{
			get
			{
				return GetBool(kPublicKeyCryptFilterEntryEncryptMetadata);
			}
			set
			{
				SetBool(kPublicKeyCryptFilterEntryEncryptMetadata, value);
			}
		}

		/// <summary>
		/// Clears any cache, forcing evaluation from atoms rather than cached elements.  Use this after directly modifying the atom.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the recipients wrapper makes the next read reflect direct edits to the
			// atom.
			mEntryRecipients = null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryRecipients;
	}
}
