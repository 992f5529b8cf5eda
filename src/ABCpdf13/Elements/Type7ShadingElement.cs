/*
 * Wraps a type 7 shading dictionary held in a stream object, giving typed access to its entries
 * and validating them against fixed rules. Instances come from an existing atom or indirect
 * object, and construction throws ArgumentException if that object is not a stream; otherwise a
 * new stream is created in the host's soup. The Decode and Function arrays are cached as wrappers
 * on first read, and ClearCache discards them. Validate checks each entry in turn under its own
 * validation.Start, so problems are reported against the right entry.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Resources;
using WebAlvetor.ABCpdf13.Serialization;
using WebAlvetor.ABCpdf13.Operations;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
	// A Type7ShadingElement.
	public class Type7ShadingElement : ShadingElement
	{
		/// <summary>
		/// Instances start out indirect; only CreationOptions.Direct in the relation constructor
		/// turns that off.
		/// </summary>
		public Type7ShadingElement()
		{
			Indirect = true;
		}
		public Type7ShadingElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		public Type7ShadingElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		public Type7ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Passing Default leaves the indirect flag exactly as this() set it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// The host contributes only its soup, in which a new empty stream object is created and
		/// assigned.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// An atom is accepted only when the base takes it and the result is a stream, so a
			// bare dictionary makes the constructors throw.
			return base.Assign(atom, host) && Object is StreamObject;
		}
		public override object Clone()
		{
			return Clone<Type7ShadingElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Five entries are required; Function is optional here and in Validate.
			entries.AddRange(new String[] { ABCpdf13.Language.Strings.ShadingType, ABCpdf13.Language.Strings.BitsPerCoordinate, ABCpdf13.Language.Strings.BitsPerComponent, ABCpdf13.Language.Strings.Decode, ABCpdf13.Language.Strings.BitsPerFlag });
		}
		public override PDFVersion GetEntryVersion(String entry)
		{
			// Lookup order is base class, then stream element, then the local table, and the first
			// non-NONE result is returned. Unlisted entries fall through as NONE.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.NONE)
				return version;
			var streamElement = StreamElement;
			if (streamElement != null)
			{
				version = streamElement.GetEntryVersion(entry);
				if (version != PDFVersion.NONE)
					return version;
			}
			switch (entry)
			{
				//PDFVER: PDF 1.0
				case ABCpdf13.Language.Strings.ShadingType: version = PDFVersion.PDF10; break;
				//PDFVER: PDF 1.0
				case ABCpdf13.Language.Strings.BitsPerCoordinate: version = PDFVersion.PDF10; break;
				//PDFVER: PDF 1.0
				case ABCpdf13.Language.Strings.BitsPerComponent: version = PDFVersion.PDF10; break;
				//PDFVER: PDF 1.0
				case ABCpdf13.Language.Strings.Decode: version = PDFVersion.PDF10; break;
				//PDFVER: PDF 1.0
				case ABCpdf13.Language.Strings.Function: version = PDFVersion.PDF10; break;
				//PDFVER: PDF 1.0
				case ABCpdf13.Language.Strings.BitsPerFlag: version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still executes the finally block, so Finish runs and the context
				// is reset.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is assigned after base.Validate has run, and the Decode and Function
				// wrappers borrow it while their items are read.
				ValidationContext = validation;
				var streamElement = StreamElement;
				// If there is no stream element, a missing required entry is reported and
				// validation continues.
				if (streamElement != null)
				{
					streamElement.Validate(validation);
				}
				else
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(ABCpdf13.Language.Strings.ShadingType);
				{
					var value = EntryShadingType;
					if (value == null)
						validation.ReportMissingRequiredEntry();
					// A present ShadingType must be exactly 7; for example, a 6 is reported as
					// "6".
					if (value != null && value.Value != 7)
						validation.ReportIncorrectEntryValue(value.ToString());
				}
				validation.Start(ABCpdf13.Language.Strings.BitsPerCoordinate);
				{
					var value = EntryBitsPerCoordinate;
					if (value == null)
						validation.ReportMissingRequiredEntry();
				}
				validation.Start(ABCpdf13.Language.Strings.BitsPerComponent);
				{
					var value = EntryBitsPerComponent;
					if (value == null)
						validation.ReportMissingRequiredEntry();
				}
				validation.Start(ABCpdf13.Language.Strings.Decode);
				{
					var list = EntryDecode;
					if (list == null)
						validation.ReportMissingRequiredEntry();
					if (list != null)
					{
						var count = list.Count;
						try
						{
							// Because EntryDecode returns mEntryDecode, this field is non-null
							// whenever list is. The finally resets its context even if an item
							// read throws.
							mEntryDecode.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++)
							{
								var child = list[i];
							}
						}
						finally
						{
							mEntryDecode.ValidationContext = null;
						}

					}
				}
				validation.Start(ABCpdf13.Language.Strings.Function);
				{
					// An absent Function array is fine. Otherwise every non-null function in it is
					// validated under this same validation.
					var list = EntryFunction;
					if (list != null)
					{
						var count = list.Count;
						try
						{
							mEntryFunction.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++)
							{
								var child = list[i];
								if (child != null)
									child.Validate(validation);
							}
						}
						finally
						{
							mEntryFunction.ValidationContext = null;
						}
					}
				}
				validation.Start(ABCpdf13.Language.Strings.BitsPerFlag);
				{
					var value = EntryBitsPerFlag;
					if (value == null)
						validation.ReportMissingRequiredEntry();
					// A null value is skipped here, so a missing value is reported only
					// once. Accepted values are 2, 4 and 8.
					if (value != null && value != 2 && value != 4 && value != 8)
						validation.ReportIncorrectEntryValue(value.ToString());
				}
			}
			catch (Exception ex)
			{
				// The first exception ends all remaining checks and is reported against this
				// element.
				validation.ReportException(this, ex);
			}
			finally
			{
				// This reset happens on every exit path: completion, early return or exception.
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
		public Int32? EntryBitsPerCoordinate
		{
			get
			{
				return GetNum(ABCpdf13.Language.Strings.BitsPerCoordinate);
			}
			set
			{
				SetNum(ABCpdf13.Language.Strings.BitsPerCoordinate, value);
			}
		}
		public Int32? EntryBitsPerComponent
		{
			get
			{
				return GetNum(ABCpdf13.Language.Strings.BitsPerComponent);
			}
			set
			{
				SetNum(ABCpdf13.Language.Strings.BitsPerComponent, value);
			}
		}
		/// <summary>
		/// Lazily created wrapper for Decode; null means it has not been read since construction or
		/// the last ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryDecode;
		public IList<Double> EntryDecode
		{
			get
			{
				if (mEntryDecode == null)
					mEntryDecode = GetAtomicArrayElement<Double>(ABCpdf13.Language.Strings.Decode, false, AtomicTypes.Numbers);
				return mEntryDecode;
			}
			set
			{
				// SetAtomicArrayElement receives the current cache, and its return value replaces
				// it.
				mEntryDecode = SetAtomicArrayElement<Double>(ABCpdf13.Language.Strings.Decode, AtomicTypes.Numbers, mEntryDecode, value);
			}
		}
		/// <summary>
		/// Lazily created wrapper for Function, whose items come from
		/// ElementFactories.AutodetectFactory.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				if (mEntryFunction == null)
					mEntryFunction = GetArrayElement<FunctionElement>(ABCpdf13.Language.Strings.Function, false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set
			{
				mEntryFunction = SetArrayElement<FunctionElement>(ABCpdf13.Language.Strings.Function, false, true, false, ElementFactories.AutodetectFactory, value);
			}
		}
		public Int32? EntryBitsPerFlag
		{
			get
			{
				return GetNum(ABCpdf13.Language.Strings.BitsPerFlag);
			}
			set
			{
				SetNum(ABCpdf13.Language.Strings.BitsPerFlag, value);
			}
		}
		public override void ClearCache()
		{
			// After the base cache is cleared, both array wrappers are dropped so they are rebuilt
			// on next access.
			base.ClearCache();
			mEntryDecode = null;
			mEntryFunction = null;
		}
	}
}
