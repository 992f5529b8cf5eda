/*
 * Wraps a type 6 shading dictionary, which must sit in a stream object, exposing its entries as
 * typed properties and checking them against fixed rules. A new instance either adopts an existing
 * atom or indirect object, and the constructors throw ArgumentException unless it is a stream, or
 * it creates a fresh stream in the host's soup. Array entries are wrapped lazily and cached in
 * fields that ClearCache drops, so the next read rebuilds them. Validate walks the entries one
 * after another and calls validation.Start before each check, so each report attaches to that
 * entry.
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
	// A Type6ShadingElement.
	public class Type6ShadingElement : ShadingElement
	{
		/// <summary>
		/// New shading elements are indirect by default, and the relation constructor keeps that
		/// unless Direct is asked for.
		/// </summary>
		public Type6ShadingElement()
		{
			Indirect = true;
		}
		public Type6ShadingElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		public Type6ShadingElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		public Type6ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// CreationOptions.Default changes nothing here, so the indirect setting made by this()
			// stands.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Only the host's soup is used: an empty stream object is built in it and adopted as this
		/// element's object.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both conditions must hold, so an atom that resolves to a plain dictionary fails and
			// the constructors throw ArgumentException.
			return base.Assign(atom, host) && Object is StreamObject;
		}
		public override object Clone()
		{
			return Clone<Type6ShadingElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Function is not in this list, and Validate likewise never reports it as missing.
			entries.AddRange(new String[] { ABCpdf13.Language.Strings.ShadingType, ABCpdf13.Language.Strings.BitsPerCoordinate, ABCpdf13.Language.Strings.BitsPerComponent, ABCpdf13.Language.Strings.Decode, ABCpdf13.Language.Strings.BitsPerFlag });
		}
		public override PDFVersion GetEntryVersion(String entry)
		{
			// The first answer other than NONE wins, checked in order: base class, then stream
			// element, then the table below. An entry found nowhere returns NONE.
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
				// An early return here still runs the finally block, so Finish and the context
				// reset happen either way.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set after base.Validate, and the array wrappers below copy it
				// while their items are read.
				ValidationContext = validation;
				var streamElement = StreamElement;
				// A missing stream element is reported as a missing required entry, but the
				// remaining checks still run.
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
					// Any present value other than 6 is reported using its own text; for example,
					// a 7 is reported as "7".
					if (value != null && value.Value != 6)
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
							// The EntryDecode getter stores its wrapper in mEntryDecode, so the
							// field is set whenever list is. The finally clears the context even
							// if reading an item throws.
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
					// Function is optional, so an absent array is skipped. Each present, non-null
					// function is validated recursively under the same validation.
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
					// The null check keeps a missing value from being reported a second time.
					// Accepted values are 2, 4 and 8.
					if (value != null && value != 2 && value != 4 && value != 8)
						validation.ReportIncorrectEntryValue(value.ToString());
				}
			}
			catch (Exception ex)
			{
				// An exception from any check skips the remaining checks and is reported against
				// this element.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Runs whether the checks completed, returned early or threw.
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
		/// Cached wrapper over the Decode array. It is null until EntryDecode is first read and is
		/// reset by ClearCache.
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
				// The old cache is passed in, and whatever wrapper SetAtomicArrayElement returns
				// becomes the new cache.
				mEntryDecode = SetAtomicArrayElement<Double>(ABCpdf13.Language.Strings.Decode, AtomicTypes.Numbers, mEntryDecode, value);
			}
		}
		/// <summary>
		/// Cached wrapper over the Function array. Its items are built by
		/// ElementFactories.AutodetectFactory on first read.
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
			// The base cache is cleared first. Dropping both wrappers makes the next EntryDecode
			// or EntryFunction read build them again.
			base.ClearCache();
			mEntryDecode = null;
			mEntryFunction = null;
		}
	}
}
