/*
 * Wraps an ICC profile, which must be a stream object and is indirect by default. It has the
 * entries N, Alternate, Range and Metadata, with N required. GetEntryVersion asks the base class
 * first, then the stream dictionary, and then uses its own keys. Validate checks the stream first,
 * then each entry in turn. Alternate and Range are cached in fields until ClearCache resets them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	using am = AtomFactory;

	// ICC Profile Streams
	public partial class ICCProfileStreamElement : Element
	{
		// construction ---
		public ICCProfileStreamElement()
			: base()
		{
			// Indirect is set before any constructor body runs, so the relation constructor's
			// Direct option can still turn it off before Create.
			Indirect = true;
		}

		public ICCProfileStreamElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		public ICCProfileStreamElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		public ICCProfileStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		/// <summary>
		/// A new StreamObject is created in the host's Soup and bound at once; because Assign
		/// requires a StreamObject, this path always satisfies the binding test.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}

		// Element ---
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Binding fails unless the bound object is a StreamObject, so a plain dictionary makes
			// the constructors throw.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		public override object Clone()
		{
			return Element.Clone<ICCProfileStreamElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new []{ am.bkh(-420743424) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Versions are decided in a fixed order: base class, stream entries, then local keys.
			// For example, the key checked under Metadata gives PDF14 only when both earlier steps
			// returned PDF10.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10)
				return version;

			StreamElement stream = this.StreamElement;
			if (stream != null)
			{
				version = stream.GetEntryVersion(entry);
				if (version != PDFVersion.PDF10)
					return version;
			}

			if (entry == am.bkh(-420743424))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420760610))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420795453))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420746297))
				version = PDFVersion.PDF14;

			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;
			
				// The stream is validated before any entry is started; a null stream is reported
				// as a missing required entry.
				var stream = this.StreamElement;
				if (stream != null)
					stream.Validate(validation);
				if (stream == null) // !REQUIRED
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkh(-420743424)); // N
				var nEntryN = EntryN; // !REQUIRED
				if (nEntryN == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkh(-420760610)); // Alternate
				var oEntryAlternate = EntryAlternate;
				if (oEntryAlternate != null)
				{
					oEntryAlternate.Validate(validation);
				}
				{
					validation.Start(am.bkh(-420795453)); // Range
					var nEntry = EntryRange;
					if (nEntry != null)
					{
					
						int nCnt = nEntry.Count;
						try
						{
							// nEntry is the object cached in mEntryRange by the EntryRange getter,
							// so the context is set on the same array whose items are read; the
							// finally block clears it even if a read throws.
							mEntryRange.ValidationContext = ValidationContext;
							for (var i = 0; i < nCnt; i++)
							{
								var r1 = nEntry[i];
							}
						}
						finally
						{
							mEntryRange.ValidationContext = null;
						}
					}
				}

				validation.Start(am.bkh(-420746297)); // Metadata
				var oEntryMetadata = EntryMetadata;
				{
					if (oEntryMetadata != null)
					{
						// A Metadata stream without a Ref, so not stored as an indirect object, is
						// reported, but it is still validated afterwards.
						if (oEntryMetadata.Ref == null)
						{
							if (ValidationContext != null)
								ValidationContext.ReportNotIndirectObject();
						}
						oEntryMetadata.Validate(validation);
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entries ---
		public StreamElement StreamElement
		{
			// The stream element is fetched again on each access and is not cached.
			get { return GetStreamElement(); }
		}

		public int? EntryN
		{
			get { return GetNum(am.bkh(-420743424)); }
			set { SetNum(am.bkh(-420743424), value); }
		}

		// Element
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryAlternate;
		public ColorSpaceElement EntryAlternate
		{
			get
			{
				// A null result is not cached, so an absent Alternate entry is looked up again on
				// each read.
				if (mEntryAlternate == null)
				    mEntryAlternate = GetElement<ColorSpaceElement>(am.bkh(-420760610), default(bool), ElementFactories.ColorSpaceFactory);
				return mEntryAlternate;
			}
			set { mEntryAlternate = SetElement<ColorSpaceElement>(am.bkh(-420760610), default(bool), ElementFactories.ColorSpaceFactory, value); }
		}

		// Range
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryRange;
		public IList<double> EntryRange
		
		{
			get
			{
				if (mEntryRange == null)
					mEntryRange = GetAtomicArrayElement<double>(am.bkh(-420795453), default(bool), AtomicTypes.Numbers);
				return mEntryRange;
			}
			// The current cached array is passed in together with the new values, and the returned
			// array becomes the new cache.
			set { mEntryRange = SetAtomicArrayElement<double>(am.bkh(-420795453), AtomicTypes.Numbers, mEntryRange, value); }
		}

		// Element ---
		public override void ClearCache()
		{
			base.ClearCache();
		
			// Both cached fields are reset, so the next reads rebuild them from the stream
			// dictionary.
			mEntryAlternate = null;
			mEntryRange = null;
		}
	}
}
