/*
 * Wraps a stream-backed PDF object as a typed element: creating one always makes a new
 * StreamObject, and Assign refuses anything not backed by one. GetEntryVersion and Validate
 * consult the base class, then the StreamElement, then this class's own Type and AF keys. The AF
 * array wrapper is cached in mEntryAF until ClearCache clears it.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class XObjectElement : Element
	{
		public XObjectElement()
		{
			// XObjects start out indirect; the relation constructor's options can switch this
			// before Create runs.
			Indirect = true;
		}
		public XObjectElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public XObjectElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public XObjectElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host)
		{
			// Overrides the base creation so the new element is always a fresh stream in the
			// host's Soup.
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// This checks the stored Object, not the atom, so an atom not backed by a StreamObject
			// is refused.
			return base.Assign(atom, host) && Object is StreamObject;
		}
		public override object Clone()
		{
			return Clone<XObjectElement>(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10)
			{
				return version;
			}
			// A non-PDF10 answer from the stream's own rules wins before the local table is
			// consulted; for example, the AF key yields PDF20 only when the base and the stream
			// both gave PDF10.
			StreamElement streamElement = StreamElement;
			if (streamElement != null)
			{
				version = streamElement.GetEntryVersion(entry);
				if (version != PDFVersion.PDF10)
				{
					return version;
				}
			}
			if (entry == am.bkh(-420760090))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420743499))
			{
				version = PDFVersion.PDF20;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				StreamElement streamElement = StreamElement;
				if (streamElement != null)
				{
					streamElement.Validate(validation);
				}
				// A missing stream is reported as a missing required entry, before any entry key
				// has been started.
				if (streamElement == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				// Absence is allowed; a present Type other than the one accepted name is reported
				// with its value.
				if (!(entryType == am.bkh(-420770560)) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkh(-420743499));
				ArrayElement<FileSpecificationElement> entryAF = EntryAF;
				if (entryAF != null)
				{
					int count = entryAF.Count;
					try
					{
						// The AF array borrows this element's ValidationContext only while its
						// items are checked, and the finally block resets it even if an item
						// throws.
						mEntryAF.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							// Null items are skipped rather than reported.
							FileSpecificationElement fileSpecificationElement = entryAF[i];
							if (fileSpecificationElement != null)
							{
								fileSpecificationElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryAF.ValidationContext = null;
					}
				}
			}
			catch (Exception exc)
			{
				validation.ReportException(this, exc);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public StreamElement StreamElement
		{
			get
			{
				return GetStreamElement();
			}
		}
		public string EntryType
		{
			get
			{
				return GetName(am.bkh(-420760090));
			}
			set
			{
				SetName(am.bkh(-420760090), value);
			}
		}
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if (mEntryAF == null)
				{
					// Only a non-null array wrapper is cached; if the key is absent, the lookup is
					// repeated on each get.
					mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryAF;
			}
			set
			{
				mEntryAF = SetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryAF = null;
		}
	}
}
