/*
 * Wraps an indexed colour space, which is stored as an array rather than a dictionary: slot 1
 * holds the base colour space, slot 2 the highest index and slot 3 the lookup table. The accessors
 * read and write those slots directly and cache nothing, so each get builds a fresh wrapper.
 * Validate requires all three slots, checks that the highest index lies within 0 to 255, and lets
 * the base colour space and the lookup validate themselves.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	using System;
	using System.Linq;
	
	public class IndexedColorSpaceElement : ColorSpaceElement
	{
		public IndexedColorSpaceElement() : base()
		{
		}
		
		public IndexedColorSpaceElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		
		public IndexedColorSpaceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		
		public IndexedColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) {Indirect = true;}
			if (options == CreationOptions.Direct) {Indirect = false;}
			Create(relation.Host);
		}
		#region Entry Information
		
		#region General Info
		/// <summary>
		/// Any entry the base does not know maps to PDF10, so this method returns PDF10 instead of
		/// Undefined for unknown names.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var res = base.GetEntryVersion(entry);
			if (res != PDFVersion.Undefined) { return res; }
			return PDFVersion.PDF10;
		}
		#endregion
		#region Validation
		
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				
				#region inherited
				base.Validate(validation);
				#endregion
				#region Local
				
				ValidationContext = validation;
				// Array slots have no keys, so Start receives descriptive labels instead.
				validation.Start("Underlying Colorspace");
				var __EntryBaseColorSpace = EntryBaseColorSpace;
				if (__EntryBaseColorSpace == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (__EntryBaseColorSpace != null)
				{
					__EntryBaseColorSpace.Validate(validation);
				}
				validation.Start("Maximum Index");
				var __EntryHiVal = EntryHiVal;
				if (__EntryHiVal == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (__EntryHiVal != null)
				{
					// Example: 255 passes, while 256 or -1 is reported. The report carries the
					// label Maximum Index, not the number.
					if (__EntryHiVal < 0 || __EntryHiVal > 255)
					{
						validation.ReportIncorrectEntryValue("Maximum Index");
					}
				}
				validation.Start("Lookup Table");
				var __EntryLookup = EntryLookup;
				if (__EntryLookup == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (__EntryLookup != null)
				{
					__EntryLookup.Validate(validation);
				}
				#endregion
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		
		#endregion
		
		#region Entry Element Access

		#region Underlying Colorspace

		public ColorSpaceElement EntryBaseColorSpace
		{
			// Slot 1 is wrapped through ColorSpaceFactory on every access and, unlike the
			// dictionary-based elements, is never cached.
			get { return GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory); }
			set { SetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory, value); }
		}
		#endregion
		#region Maximum Index

		public int? EntryHiVal
		{
			get { return GetNum(ArrayAtom, 2); }
			set { SetNum(ArrayAtom, 2, value); }
		}
		#endregion
		#region Lookup Table

		public Element EntryLookup
		{
			// Slot 3 goes through IndexedColorSpaceLookupFactory, so the wrapper type depends on
			// what that factory finds stored there.
			get { return GetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory); }
			set { SetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory, value); }
		}
		#endregion
		#endregion
	}
}
