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
	/// The <see cref="EncryptionElement" /> associated with the public key security handler.
	/// </summary>
	public partial class PublicKeyEncryptionElement : EncryptionElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PublicKeyEncryptionElement" />  class.
		/// </summary>
		public PublicKeyEncryptionElement()
		{
			
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PublicKeyEncryptionElement" />  class with the specified <paramref name="atom"/> and <paramref name="host"/>.
		/// </summary>
		/// <param name="atom">The <see cref="Atoms.Atom"/> for this <see cref="Element"/>.  Note that the atom is used directly rather than as a copy.</param>
		/// <param name="host">The <see cref="IndirectObject" /> to which this <see cref="Element" /> belongs.</param> 
		public PublicKeyEncryptionElement(Atom atom, IndirectObject host)
			: this()
		{
			// Construction throws rather than leaving an element bound to an atom it cannot use.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Cannot create PublicKeyEncryptionElement from atom.");;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PublicKeyEncryptionElement" />  class with the specified <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject" /> from which to initialize this <see cref="Element" />.</param>
		/// <remarks>If there is an indirection, the indirect object will be used.</remarks>
		public PublicKeyEncryptionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Cannot create PublicKeyEncryptionElement from atom.");;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PublicKeyEncryptionElement" />  class from the specified <paramref name="relation"/> with CreationOptions <paramref name="options"/>.  By default, the object is created using the same direct-indirect representation as the <paramref name="relation"/>.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> constraining the new class.</param>
		/// <param name="options">The <see cref="CreationOptions"/> to use when creating the <see cref="Element" />.</param>
		/// <remarks>The <see cref="Atom"/> of the is created within the <paramref name="relation"/> Host.  If the host <see cref="Doc"/> restricts the creation of additional indirect objects, the relation cannot be used.  </remarks>
		public PublicKeyEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only explicit Indirect or Direct options change the representation.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones this <see cref="PublicKeyEncryptionElement"/>.
		/// </summary>
		/// <returns>a clone of this <see cref="PublicKeyEncryptionElement"/>.</returns>
		public override object Clone()
		{
			return Clone<PublicKeyEncryptionElement>(this, Indirect);
		}

		/// <summary>
		/// Returns the required entries for the Element.
		/// </summary>
		/// <param name="entries">The <see cref="List"/> of entries to add the required entries to.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Recipients is listed as required, yet Validate reports only a missing P; a null
			// Recipients passes.
			entries.AddRange(new string[] { kPublicKeyEncryptionEntryRecipients, kPublicKeyEncryptionEntryP });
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
				case kPublicKeyEncryptionEntryRecipients:
					// Recipients is dated PDF 1.3 while P is dated PDF 1.0.
					version = PDFVersion.PDF13;
					break;
				case kPublicKeyEncryptionEntryP:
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
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(kPublicKeyEncryptionEntryRecipients);
				System.Collections.Generic.IList<string> EntryRecipients = this.EntryRecipients;
				// An absent Recipients array is skipped without a report; only present elements
				// are read.
				if (EntryRecipients != null)
				{
					int i = EntryRecipients.Count;
					try
					{
						// The context is set on the cached wrapper filled by the getter just
						// above, so elements read during the loop report into this run.
						mEntryRecipients.ValidationContext = ValidationContext;
						for (int j = 0; j < i; j++)
						{
							string value = EntryRecipients[j];
						}
					}
					finally
					{
						// The context is cleared in finally so that an exception during reads does
						// not leave it attached.
						mEntryRecipients.ValidationContext = null;
					}
				}
				validation.Start(kPublicKeyEncryptionEntryP);
				// P is the only entry reported as missing; its value is not range-checked.
				if (EntryP == null)
				{
					validation.ReportMissingRequiredEntry();
				}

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
		/// The Recipients <see cref="Elements.Element" /> of the <see cref="PublicKeyEncryptionElement" />.
		/// </summary>
		/// <remarks>An array of one or more byte strings, each of which holds the bytes of a PKCS#7 object for the recipients of the document.</remarks>
		public System.Collections.Generic.IList<string> EntryRecipients
		{
			get
			{
				if (mEntryRecipients == null)
				{
					// The flag is false here, unlike the crypt filter element, which passes true
					// for its Recipients.
					mEntryRecipients = GetAtomicArrayElement<string>(kPublicKeyEncryptionEntryRecipients, false, AtomicTypes.Strings);
				}
				return mEntryRecipients;
			}
			set
			{
				mEntryRecipients = SetAtomicArrayElement<string>(kPublicKeyEncryptionEntryRecipients, AtomicTypes.Strings, mEntryRecipients, value);
			}
		}

		/// <summary>
		/// The EntryP <see cref="Elements.Num" /> of the <see cref="PublicKeyEncryptionElement" />.
		/// </summary>
		/// <remarks>The permissions entry (required).</remarks>
		public int? EntryP
		{
			get
			{
				return GetNum(kPublicKeyEncryptionEntryP);
			}
			set
			{
				SetNum(kPublicKeyEncryptionEntryP, value);
			}
		}

		/// <summary>
		/// Clears any cache, forcing evaluation from atoms rather than cached elements.  Use this after directly modifying the atom.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrapper forces the next read to rebuild it from the atom.
			mEntryRecipients = null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryRecipients;
	}
}
