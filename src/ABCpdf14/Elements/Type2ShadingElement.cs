/*
 * Wraps a PDF shading dictionary whose ShadingType must be 2, giving typed access to its Coords,
 * Domain, Function and Extend entries. Each array is fetched lazily into a protected field that is
 * reused until ClearCache resets it. Validate checks the entries in a fixed order, enforces the
 * expected array lengths and validates each function in the Function array, sending all findings
 * to one Validation object. GetRequiredEntries adds ShadingType, Coords and Function to the base
 * class list, and GetEntryVersion maps this dictionary's keys to PDF versions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class Type2ShadingElement: ShadingElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCoords;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;
		/// <summary>
		/// Cached array of function elements, each resolved through the autodetecting factory when
		/// the array is fetched.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		/// <summary>
		/// Cached array of booleans for Extend, read as Booleans rather than Numbers.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<bool> mEntryExtend;

		public Type2ShadingElement()
		{
		}

		public Type2ShadingElement(Atom atom, IndirectObject host)
		:this()
		{
			// Construction fails with ArgumentException when the atom cannot be bound to this
			// element.
			if(!Assign(atom, host))
				throw new ArgumentException("Couldn't assign atom to element");

		}

		public Type2ShadingElement(IndirectObject obj)
		:this()
		{
			if(!Assign(obj))
				throw new ArgumentException("Couldn't assign object to element");
		}
		public Type2ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
		:this()
		{
			// Only Indirect and Direct change the Indirect flag. Default keeps whatever the
			// parameterless constructor left, and Create then uses the related element's host.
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
				"ShadingType",
				"Coords",
				"Function",
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class answer wins unless it is AnyPDF. After that, each of the five keys
			// here resolves to PDF10 and any other key keeps AnyPDF.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.AnyPDF)
				return version;
			switch(entry)
			{
				case "ShadingType":
				{
					version = PDFVersion.PDF10;
				}
				break;
				case "Coords":
				{
					version = PDFVersion.PDF10;
				}
				break;
				case "Domain":
				{
					version = PDFVersion.PDF10;
				}
				break;
				case "Function":
				{
					version = PDFVersion.PDF10;
				}
				break;
				case "Extend":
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
				// Even when Start declines this element, the finally block still clears
				// ValidationContext and calls Finish.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("ShadingType");
				int? ShadingTypeValue = EntryShadingType;
				if(ShadingTypeValue == null)
					validation.ReportMissingRequiredEntry();
				// Only a present ShadingType other than 2 is reported by value. A null one was
				// already reported as missing.
				if(ShadingTypeValue != null && ShadingTypeValue != 2)
					validation.ReportIncorrectEntryValue(ShadingTypeValue.ToString());

				validation.Start("Coords");
				IList<double> CoordsValues = EntryCoords;
				// Coords is required, so a missing array is reported and its length check is
				// skipped.
				if(CoordsValues == null)
					validation.ReportMissingRequiredEntry();
				if(CoordsValues != null)
				{
					int count = CoordsValues.Count;
					// A length other than 4 is reported, and all present values are still read.
					// For example, 3 coordinates report (4, 3) and then read three values.
					if(count != 4)
						validation.ReportIncorrectNumberOfEntries(4, count);
					AtomicArrayElement<double> arrElemCoordsValues = mEntryCoords;
					try
					{
						// The array is bound to this validation only while its values are read.
						// The finally block unbinds it, so a failed read does not leave the
						// context attached.
						arrElemCoordsValues.ValidationContext = ValidationContext;
						for(int i=0; i<count; i++)
						{
							double val = CoordsValues[i];
						}
					}
					finally
					{
						arrElemCoordsValues.ValidationContext = null;
					}
				}

				validation.Start("Domain");
				IList<double> DomainValues = EntryDomain;
				// Domain is optional. When present it must have exactly 2 numbers, or the actual
				// count is reported against 2.
				if(DomainValues != null)
				{
					int count = DomainValues.Count;
					if(count != 2)
						validation.ReportIncorrectNumberOfEntries(2, count);
					AtomicArrayElement<double> arrElemDomainValues = mEntryDomain;
					try
					{
						arrElemDomainValues.ValidationContext = ValidationContext;
						for(int i=0; i<count; i++)
						{
							double val = DomainValues[i];
						}
					}
					finally
					{
						arrElemDomainValues.ValidationContext = null;
					}
				}

				validation.Start("Function");
				ArrayElement<FunctionElement> FunctionValues = EntryFunction;
				// Function is required. When present, it has no length check, unlike Coords,
				// Domain and Extend.
				if(FunctionValues == null)
					validation.ReportMissingRequiredEntry();
				if(FunctionValues != null)
				{
					int count = FunctionValues.Count;
					ArrayElement<FunctionElement> arrElemFunctionValues = mEntryFunction;
					try
					{
						arrElemFunctionValues.ValidationContext = ValidationContext;
						for(int i=0; i<count; i++)
						{
							FunctionElement FunctionElem = FunctionValues[i];
							// Null slots are skipped. Every non-null function is validated under
							// the same Validation object, so its findings are grouped with this
							// shading's.
							if(FunctionElem != null)
								FunctionElem.Validate(validation);
						}
					}
					finally
					{
						arrElemFunctionValues.ValidationContext = null;
					}
				}

				validation.Start("Extend");
				IList<bool> ExtendValues = EntryExtend;
				// Extend is optional. When present it must hold exactly 2 booleans, otherwise the
				// actual count is reported against 2.
				if(ExtendValues != null)
				{
					int count = ExtendValues.Count;
					if(count != 2)
						validation.ReportIncorrectNumberOfEntries(2, count);
					AtomicArrayElement<bool> arrElemExtendValues = mEntryExtend;
					try
					{
						arrElemExtendValues.ValidationContext = ValidationContext;
						for(int i=0; i<count; i++)
						{
							bool val = ExtendValues[i];
						}
					}
					finally
					{
						arrElemExtendValues.ValidationContext = null;
					}
				}
			}
			catch(Exception e)
			{
				// Any exception from the checks above is recorded for this element, and Validate
				// returns normally.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public IList<double> EntryCoords
		{
			get	
			{
				// Fetched on first access and reused. A null result is not cached, so a later read
				// looks the entry up again.
				if(mEntryCoords == null)
					mEntryCoords = GetAtomicArrayElement<double>("Coords", false, AtomicTypes.Numbers);
				return mEntryCoords;
			}
			set	
			{
				// The old wrapper is handed to the setter, and whatever it returns becomes the new
				// cached array.
				mEntryCoords = SetAtomicArrayElement("Coords", AtomicTypes.Numbers, mEntryCoords, value);
			}
		}

		public IList<double> EntryDomain
		{
			get	
			{
				if(mEntryDomain == null)
					mEntryDomain = GetAtomicArrayElement<double>("Domain", false, AtomicTypes.Numbers);
				return mEntryDomain;
			}
			set	
			{
				mEntryDomain = SetAtomicArrayElement("Domain", AtomicTypes.Numbers, mEntryDomain, value);
			}
		}

		public ArrayElement<FunctionElement> EntryFunction
		{
			get	
			{
				// The array and its function elements are built with the autodetecting factory and
				// kept until ClearCache.
				if(mEntryFunction == null)
					mEntryFunction = GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set	
			{
				// The element returned by the setter replaces the cache, so EntryFunction then
				// reflects the new array.
				mEntryFunction = SetArrayElement("Function", false, true, false, ElementFactories.AutodetectFactory, value);
			}
		}

		public IList<bool> EntryExtend
		{
			get	
			{
				if(mEntryExtend == null)
					mEntryExtend = GetAtomicArrayElement<bool>("Extend", false, AtomicTypes.Booleans);
				return mEntryExtend;
			}
			set	
			{
				mEntryExtend = SetAtomicArrayElement("Extend", AtomicTypes.Booleans, mEntryExtend, value);
			}
		}

		public override void ClearCache()
		{
			// Resetting all four cached arrays makes each getter rebuild from the current
			// dictionary on its next call.
			base.ClearCache();
			mEntryCoords = null;
			mEntryDomain = null;
			mEntryFunction = null;
			mEntryExtend = null;
		}
	}
}
