/*
 * Wraps a type 4 shading whose data sits in a stream object, and exposes its dictionary entries as
 * typed properties. Decode and Function are cached as array wrappers in the two fields. They are
 * built on first get and dropped by ClearCache, so the next read goes back to the dictionary.
 * Validate walks the entries in a fixed order and reports missing required entries and a
 * ShadingType other than 4. It passes the stream and each function to their own Validate.
 * GetEntryVersion consults the base class, then the stream, then a local table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class Type4ShadingElement : ShadingElement
	{
		/// <summary>
		/// Cached Decode wrapper; it stays null until EntryDecode is first read or set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		/// <summary>
		/// Cached Function array wrapper; Validate sets its ValidationContext around each item.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;

		public Type4ShadingElement()
		{
			Indirect = true;
		}
		public Type4ShadingElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(PDFKey);
		}
		public Type4ShadingElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(PDFKey);
		}
		public Type4ShadingElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this()
		{
			if (options == Element.CreationOptions.Indirect) Indirect = true;
			if (options == Element.CreationOptions.Direct) Indirect = false;
			// Creates the backing stream in the same soup as the relation's host; nothing else
			// links the new element to the relation.
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Succeeds only when the base accepts the atom and the element's object is a stream,
			// so a plain dictionary makes the wrapping constructors throw.
			return base.Assign(atom, host) && Object is StreamObject;
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Function is absent from this list, so Validate checks it only when it is present.
			entries.AddRange(new string[] { "ShadingType", "BitsPerCoordinate", "BitsPerComponent", "Decode", "BitsPerFlag" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undetermined) return version;
			StreamElement streamElement = StreamElement;
			if (streamElement != null)
			{
				version = streamElement.GetEntryVersion(entry);
				if (version != PDFVersion.Undetermined) return version;
			}
			// Reached only when neither the base nor the stream knows the key. The listed keys map
			// to PDF 1.0, and all others stay Undetermined.
			switch (entry)
			{
				case "ShadingType":
				case "BitsPerCoordinate":
				case "BitsPerComponent":
				case "Decode":
				case "Function":
				case "BitsPerFlag": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, which clears ValidationContext and
				// calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				StreamElement streamElement = StreamElement;
				if (streamElement != null) streamElement.Validate(validation);
				if (streamElement == null) validation.ReportMissingRequiredEntry();
				validation.Start("ShadingType");
				int? entryShadingType = EntryShadingType;
				if (!entryShadingType.HasValue) validation.ReportMissingRequiredEntry();
				// A present ShadingType other than 4, such as 5, is reported as the text "5"; an
				// absent one is reported only as missing.
				if (entryShadingType != null && entryShadingType != 4) validation.ReportIncorrectEntryValue(entryShadingType.ToString());

				validation.Start("BitsPerCoordinate");
				if (!EntryBitsPerCoordinate.HasValue) validation.ReportMissingRequiredEntry();

				validation.Start("BitsPerComponent");
				if (!EntryBitsPerComponent.HasValue) validation.ReportMissingRequiredEntry();

				validation.Start("Decode");
				IList<double> entryDecode = EntryDecode;
				if (entryDecode == null) validation.ReportMissingRequiredEntry();
				if (entryDecode != null) for (int i = 0, iSize = entryDecode.Count; i < iSize; i++) { double item = entryDecode[i]; try { mEntryDecode.ValidationContext = ValidationContext; } finally { mEntryDecode.ValidationContext = null; } }

				validation.Start("Function");
				ArrayElement<FunctionElement> entryFunction = EntryFunction;
				// Each non-null function is validated with the array's ValidationContext set. The
				// finally resets the context even if an item's Validate throws, and the outer
				// catch then reports that exception.
				if (entryFunction != null) for (int i = 0, iSize = entryFunction.Count; i < iSize; i++) { FunctionElement item = entryFunction[i]; try { mEntryFunction.ValidationContext = ValidationContext; if (item != null) item.Validate(validation); } finally { mEntryFunction.ValidationContext = null; } }

				validation.Start("BitsPerFlag");
				if (!EntryBitsPerFlag.HasValue) validation.ReportMissingRequiredEntry();
			}
			catch (Exception ex)
			{
				// Any exception stops the remaining checks for this element and is reported
				// against it instead of propagating.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public StreamElement StreamElement { get { return GetStreamElement(); } }
		public int? EntryBitsPerCoordinate { get { return GetNum("BitsPerCoordinate"); } set { SetNum("BitsPerCoordinate", value); } }
		public int? EntryBitsPerComponent { get { return GetNum("BitsPerComponent"); } set { SetNum("BitsPerComponent", value); } }
		/// <summary>
		/// The getter caches whatever GetAtomicArrayElement returns. The setter hands the old
		/// wrapper to SetAtomicArrayElement and caches the result.
		/// </summary>
		public IList<double> EntryDecode { get { if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>("Decode", false, AtomicTypes.Numbers); return mEntryDecode; } set { mEntryDecode = SetAtomicArrayElement("Decode", AtomicTypes.Numbers, mEntryDecode, value); } }
		public ArrayElement<FunctionElement> EntryFunction { get { if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory); return mEntryFunction; } set { mEntryFunction = SetArrayElement("Function", false, true, false, ElementFactories.AutodetectFactory, value); } }
		public int? EntryBitsPerFlag { get { return GetNum("BitsPerFlag"); } set { SetNum("BitsPerFlag", value); } }
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the wrappers forces the next get to rebuild them from the current
			// dictionary.
			mEntryDecode = null;
			mEntryFunction = null;
		}
	}
}
