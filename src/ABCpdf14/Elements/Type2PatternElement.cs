/*
 * Wraps a PDF pattern dictionary whose PatternType must be 2, exposing its Shading, Matrix and
 * ExtGState entries as typed elements and arrays. Shading, Matrix and ExtGState are fetched lazily
 * into protected fields that ClearCache resets, while PatternType is read directly each time.
 * Validate checks the entries in order and recurses into the Shading and ExtGState elements,
 * reporting problems to the shared Validation object. The required-key list and per-key PDF
 * versions extend those of the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class Type2PatternElement: PatternElement
	{
		/// <summary>
		/// Cached shading element, built through the autodetecting factory on the first
		/// EntryShading read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ShadingElement mEntryShading;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected GraphicsStateParameterElement mEntryExtGState;

		public Type2PatternElement()
		{
		}

		public Type2PatternElement(Atom atom, IndirectObject host)
		:this()
		{
			// If Assign returns false the atom cannot back this element, and the constructor
			// throws instead of producing an unbound instance.
			if(!Assign(atom, host))
				throw new ArgumentException("Couldn't assign atom to element");

		}

		public Type2PatternElement(IndirectObject obj)
		:this()
		{
			if(!Assign(obj))
				throw new ArgumentException("Couldn't assign object to element");
		}
		public Type2PatternElement(Element relation, CreationOptions options = CreationOptions.Default)
		:this()
		{
			// With Default, the Indirect setting is left unchanged. The element is created in the
			// same host as the related element.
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
				"PatternType",
				"Shading",
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base class versions take precedence. The listed keys map to PDF10 only when the base
			// reports AnyPDF, and any other key stays AnyPDF.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.AnyPDF)
				return version;
			switch(entry)
			{
				case "PatternType":
				{
					version = PDFVersion.PDF10;
				}
				break;
				case "Shading":
				{
					version = PDFVersion.PDF10;
				}
				break;
				case "Matrix":
				{
					version = PDFVersion.PDF10;
				}
				break;
				case "ExtGState":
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
				// An early return still passes through the finally block, which clears the context
				// and calls Finish.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("PatternType");
				int? PatternTypeValue = EntryPatternType;
				if(PatternTypeValue == null)
					validation.ReportMissingRequiredEntry();
				// A missing PatternType is reported as missing. A present value other than 2 is
				// reported with that value.
				if(PatternTypeValue != null && PatternTypeValue != 2)
					validation.ReportIncorrectEntryValue(PatternTypeValue.ToString());

				validation.Start("Shading");
				ShadingElement ShadingValue = EntryShading;
				if(ShadingValue == null)
					validation.ReportMissingRequiredEntry();
				// The shading is validated in place under the same Validation object, so its
				// problems are reported with this pattern's.
				if(ShadingValue != null)
					ShadingValue.Validate(validation);

				validation.Start("Matrix");
				IList<double> MatrixValues = EntryMatrix;
				if(MatrixValues != null)
				{
					int count = MatrixValues.Count;
					// The wrong count is reported, but every value present is still read. A
					// 4-number Matrix reports (6, 4) and then reads four values.
					if(count != 6)
						validation.ReportIncorrectNumberOfEntries(6, count);
					AtomicArrayElement<double> arrElemMatrixValues = mEntryMatrix;
					try
					{
						// The array is tied to this validation only while its values are read. The
						// finally block unbinds it even if a read throws.
						arrElemMatrixValues.ValidationContext = ValidationContext;
						for(int i=0; i<count; i++)
						{
							double val = MatrixValues[i];
						}
					}
					finally
					{
						arrElemMatrixValues.ValidationContext = null;
					}
				}

				validation.Start("ExtGState");
				GraphicsStateParameterElement ExtGStateValue = EntryExtGState;
				// ExtGState is optional. It is validated only when present, and its absence is
				// never reported.
				if(ExtGStateValue != null)
					ExtGStateValue.Validate(validation);
			}
			catch(Exception e)
			{
				// Exceptions are recorded against this element and never reach the caller.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public int? EntryPatternType
		{
			get	
			{
				// PatternType is not cached; each read goes to the dictionary.
				return GetNum("PatternType");
			}
			set	
			{
				SetNum("PatternType", value);
			}
		}

		public ShadingElement EntryShading
		{
			get	
			{
				// Fetched once and kept. A null result leaves the field null, so later reads retry
				// the lookup.
				if(mEntryShading == null)
					mEntryShading = GetElement<ShadingElement>("Shading", false, ElementFactories.AutodetectFactory);
				return mEntryShading;
			}
			set	
			{
				mEntryShading = SetElement("Shading", false, ElementFactories.AutodetectFactory, value);
			}
		}

		public IList<double> EntryMatrix
		{
			get	
			{
				if(mEntryMatrix == null)
					mEntryMatrix = GetAtomicArrayElement<double>("Matrix", false, AtomicTypes.Numbers);
				return mEntryMatrix;
			}
			set	
			{
				mEntryMatrix = SetAtomicArrayElement("Matrix", AtomicTypes.Numbers, mEntryMatrix, value);
			}
		}

		public GraphicsStateParameterElement EntryExtGState
		{
			get	
			{
				// The lookup passes no factory, unlike Shading, which uses the autodetecting
				// factory.
				if(mEntryExtGState == null)
					mEntryExtGState = GetElement<GraphicsStateParameterElement>("ExtGState", false, null);
				return mEntryExtGState;
			}
			set	
			{
				mEntryExtGState = SetElement("ExtGState", false, null, value);
			}
		}

		public override void ClearCache()
		{
			// Resetting the cached elements makes the next getter calls read the dictionary again.
			base.ClearCache();
			mEntryShading = null;
			mEntryMatrix = null;
			mEntryExtGState = null;
		}
	}
}
