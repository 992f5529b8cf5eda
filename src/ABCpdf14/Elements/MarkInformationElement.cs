/*
 * Wraps a dictionary atom as a typed element with three optional boolean entries, reports a
 * version for each entry key, and checks those entries during validation. The element either takes
 * an existing atom or indirect object, throwing ArgumentException when the atom is not a
 * dictionary, or builds a new one in the host of a related element. Validate opens a scope for the
 * element and then one for each entry in turn, reading each through its property. The validation
 * context is cleared and the scope finished in the finally block, which also runs on the early
 * return.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class MarkInformationElement : Element
	{
		public MarkInformationElement()
		{
		}
		public MarkInformationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public MarkInformationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		/// <summary>
		/// Default keeps whatever Indirect the base class set; only Indirect and Direct override it
		/// before Create builds the new atom in the related element's host.
		/// </summary>
		public MarkInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		/// <summary>
		/// Fails when the base assignment fails or the atom is not a dictionary, which is what
		/// makes the two assigning constructors throw.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<MarkInformationElement>(this, Indirect);
		}
		/// <summary>
		/// A nonzero base version wins; otherwise each of the three keys gets its own value and any
		/// other key stays zero, e.g. the key read by EntrySuspects yields PDF16 combined with the
		/// PDF20Deprecated flag.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pdfVersion = base.GetEntryVersion(entry);
			if (pdfVersion != 0)
			{
				return pdfVersion;
			}
			if (!(entry == am.bkh(-420798358)))
			{
				if (!(entry == am.bkh(-420793147)))
				{
					if (entry == am.bkh(-420798361))
					{
						pdfVersion = (PDFVersion.PDF16 | PDFVersion.PDF20Deprecated);
					}
				}
				else
				{
					pdfVersion = PDFVersion.PDF16;
				}
			}
			else
			{
				pdfVersion = PDFVersion.PDF10;
			}
			return pdfVersion;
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
				validation.Start(am.bkh(-420798358));
				// Each read goes through its property, so an exception thrown while reading an
				// entry is caught below and reported against this element.
				_ = EntryMarked;
				validation.Start(am.bkh(-420793147));
				_ = EntryUserProperties;
				validation.Start(am.bkh(-420798361));
				_ = EntrySuspects;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public bool? EntryMarked
		{
			get
			{
				return GetBool(am.bkh(-420798358));
			}
			set
			{
				SetBool(am.bkh(-420798358), value);
			}
		}
		public bool? EntryUserProperties
		{
			get
			{
				return GetBool(am.bkh(-420793147));
			}
			set
			{
				SetBool(am.bkh(-420793147), value);
			}
		}
		public bool? EntrySuspects
		{
			get
			{
				return GetBool(am.bkh(-420798361));
			}
			set
			{
				SetBool(am.bkh(-420798361), value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
