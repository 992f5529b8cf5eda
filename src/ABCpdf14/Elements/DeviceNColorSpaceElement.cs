/*
 * Wraps a DeviceN colour space array. Index 1 holds the colorant names, index 2 the alternate
 * colour space, index 3 the tint transform function, and index 4 an optional attributes
 * dictionary. Each property reads or writes a fixed array index. Only the names wrapper is cached,
 * so the alternate space, tint transform and attributes are rebuilt on every read. Validate checks
 * the required positions in order and descends into the nested elements.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DeviceNColorSpaceElement : ColorSpaceElement
	{
		public DeviceNColorSpaceElement()
			: base()
		{
		}
		public DeviceNColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("incompatible constructor arguments");
		}
		public DeviceNColorSpaceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("incompatible constructor argument");
		}
		public DeviceNColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown)
				return ver;
			// Any entry that the base class does not version is treated as needing PDF 1.3.
			return PDFVersion.PDF13;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(0);
				IList<string> names = EntryNames;
				if (names == null)
					validation.ReportMissingRequiredEntry();
				if (names != null)
					for (int n = 0; n < names.Count; n++)
					{
						string name = names[n];
					}

				validation.Start(kEntryAlternateColorSpace);
				ColorSpaceElement alternateColorSpace = EntryAlternateColorSpace;
				// The alternate space and the tint transform are both required: a missing one is
				// reported, and a present one is validated in turn.
				if (alternateColorSpace == null)
					validation.ReportMissingRequiredEntry();
				if (alternateColorSpace != null)
					alternateColorSpace.Validate(validation);

				validation.Start(kEntryTintTransform);
				FunctionElement tintTransform = EntryTintTransform;
				if (tintTransform == null)
					validation.ReportMissingRequiredEntry();
				if (tintTransform != null)
					tintTransform.Validate(validation);

				validation.Start(kEntryAttributes);
				DeviceNColorSpaceAttributesElement attributes = EntryAttributes;
				if (attributes != null)
					attributes.Validate(validation);

				return;
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<string> mEntryNames;
		public IList<string> EntryNames
		{
			get
			{
				if (mEntryNames == null)
				{
					// The wrapper is built over element 1 as it stands, and the result is cached
					// until ClearCache.
					mEntryNames = new AtomicArrayElement<string>(ArrayAtom[1], Host);
					if (mEntryNames != null)
						mEntryNames.AtomicTypes = AtomicTypes.Names;
				}
				return mEntryNames;
			}
			set
			{
				// When no names array can be read, an empty array is first written at index 1 so
				// the wrapper has something to fill.
				if (mEntryNames == null && EntryNames == null)
					ArrayAtom[1] = new ArrayAtom();
				if (EntryNames == null)
					return;
				// The names are copied first, as the value may be this very list.
				List<string> items = value != null ? new List<string>(value) : null;
				// The existing wrapper is cleared and refilled in place rather than replaced. For
				// example, setting ["Cyan", "Magenta"] leaves exactly those two names, and null
				// leaves the list empty.
				mEntryNames.Clear();
				if (items != null)
					foreach (string item in items)
					mEntryNames.Add(item);
			}
		}
		public ColorSpaceElement EntryAlternateColorSpace
		{
			get
			{
				return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory);
			}
			set
			{
				SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value);
			}
		}
		public FunctionElement EntryTintTransform
		{
			get
			{
				return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory);
			}
			set
			{
				SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value);
			}
		}
		public DeviceNColorSpaceAttributesElement EntryAttributes
		{
			get
			{
				// Only a fifth element can hold attributes, so an array of exactly four entries
				// gives null.
				if (ArrayAtom.Count <= 4)
					return null;
				return GetElement<DeviceNColorSpaceAttributesElement>(4, false);
			}
			set
			{
				if (value == null)
				{
					// Clearing trims the array back to four elements.
					while (ArrayAtom.Count > 4)
						ArrayAtom.RemoveAt(ArrayAtom.Count - 1);
					return;
				}
				// Missing required slots are padded with null atoms so that the attributes land at
				// index 4; for example, a two-entry array gains two nulls first.
				while (ArrayAtom.Count < 4)
					ArrayAtom.Add(new NullAtom());
				SetElement<DeviceNColorSpaceAttributesElement>(4, false, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Only the names wrapper is cached, so it is the only field reset.
			mEntryNames = null;
		}
	}
}
