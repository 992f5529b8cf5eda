/*
 * Wraps a PDF function dictionary whose FunctionType must be 2, giving typed access to its C0, C1
 * and N entries. The C0 and C1 arrays are fetched lazily into protected fields and reused until
 * ClearCache drops them, while N is read from the dictionary on every access. Validate checks the
 * entries in a fixed order and reports problems to the Validation object instead of throwing.
 * GetRequiredEntries and GetEntryVersion add this dictionary's keys to the base class lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class Type2FunctionElement: FunctionElement
	{
		/// <summary>
		/// Cached wrapper for the C0 array, filled by the first EntryC0 read and reset by
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC1;

		public Type2FunctionElement()
		{
		}

		public Type2FunctionElement(Atom atom, IndirectObject host)
		:this()
		{
			// A false result from Assign means the atom could not be bound, so construction fails
			// with ArgumentException rather than leaving an empty element.
			if(!Assign(atom, host))
				throw new ArgumentException("Couldn't assign atom to element");

		}

		public Type2FunctionElement(IndirectObject obj)
		:this()
		{
			if(!Assign(obj))
				throw new ArgumentException("Couldn't assign object to element");
		}
		public Type2FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
		:this()
		{
			// Default leaves Indirect as it is; only the explicit options force the element to be
			// written indirectly or inline.
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		override public object Clone()
		{
			return Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				"FunctionType",
				"N",
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version from the base class takes precedence; the keys below are looked up only
			// when the base returns AnyPDF. For example, "C0" then yields PDF10, and an unlisted
			// key stays AnyPDF.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.AnyPDF)
				return version;
			switch(entry)
			{
				case "FunctionType":
				{
					version = PDFVersion.PDF10;
				}
				break;
				case "C0":
				{
					version = PDFVersion.PDF10;
				}
				break;
				case "C1":
				{
					version = PDFVersion.PDF10;
				}
				break;
				case "N":
				{
					version = PDFVersion.PDF10;
				}
				break;
				default:
				break;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext is cleared even when validation is skipped.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("FunctionType");
				int? FunctionTypeValue = EntryFunctionType;
				if(FunctionTypeValue == null)
					validation.ReportMissingRequiredEntry();
				// A present FunctionType other than 2 is reported by its value. A missing one gets
				// only the missing-entry report above.
				if(FunctionTypeValue != null && FunctionTypeValue != 2)
					validation.ReportIncorrectEntryValue(FunctionTypeValue.ToString());

				validation.Start("C0");
				IList<double> C0Values = EntryC0;
				if(C0Values != null)
				{
					int count = C0Values.Count;
					AtomicArrayElement<double> arrElemC0Values = mEntryC0;
					try
					{
						// Each value is read while the array shares this element's
						// ValidationContext. The finally block unbinds it, even when a read
						// throws.
						arrElemC0Values.ValidationContext = ValidationContext;
						for(int i=0; i<count; i++)
						{
							double val = C0Values[i];
						}
					}
					finally
					{
						arrElemC0Values.ValidationContext = null;
					}
				}

				validation.Start("C1");
				IList<double> C1Values = EntryC1;
				if(C1Values != null)
				{
					int count = C1Values.Count;
					AtomicArrayElement<double> arrElemC1Values = mEntryC1;
					try
					{
						arrElemC1Values.ValidationContext = ValidationContext;
						for(int i=0; i<count; i++)
						{
							double val = C1Values[i];
						}
					}
					finally
					{
						arrElemC1Values.ValidationContext = null;
					}
				}

				validation.Start("N");
				// N is required, but C0 and C1 are optional, so only N gets a missing-entry
				// report.
				double? NValue = EntryN;
				if(NValue == null)
					validation.ReportMissingRequiredEntry();
			}
			catch(Exception e)
			{
				// Any exception raised while checking entries is recorded against this element
				// rather than passed to the caller.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public IList<double> EntryC0
		{
			get	
			{
				// Reads the array only on first access. A null result is not cached, so the next
				// access tries again.
				if(mEntryC0 == null)
					mEntryC0 = GetAtomicArrayElement<double>("C0", false, AtomicTypes.Numbers);
				return mEntryC0;
			}
			set	
			{
				// The returned wrapper replaces the cached one, so later reads see the value just
				// written.
				mEntryC0 = SetAtomicArrayElement("C0", AtomicTypes.Numbers, mEntryC0, value);
			}
		}

		public IList<double> EntryC1
		{
			get	
			{
				if(mEntryC1 == null)
					mEntryC1 = GetAtomicArrayElement<double>("C1", false, AtomicTypes.Numbers);
				return mEntryC1;
			}
			set	
			{
				mEntryC1 = SetAtomicArrayElement("C1", AtomicTypes.Numbers, mEntryC1, value);
			}
		}

		public double? EntryN
		{
			get	
			{
				// N has no cached field, so a change made straight to the dictionary shows up on
				// the next read.
				return GetReal("N");
			}
			set	
			{
				SetReal("N", value);
			}
		}

		public override void ClearCache()
		{
			// The cached arrays are dropped so the next getter call rebuilds them from the current
			// dictionary.
			base.ClearCache();
			mEntryC0 = null;
			mEntryC1 = null;
		}
	}
}
