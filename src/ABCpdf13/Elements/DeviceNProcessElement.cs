/*
 * Wraps a PDF dictionary as a typed element with two required entries: a color space and an array
 * of names. Constructors either bind to an existing atom or indirect object, throwing
 * ArgumentException when the atom is not a dictionary, or create a new object in the host of a
 * related element. Each entry property reads lazily from the dictionary and caches the wrapper in
 * a field. Setters write through and replace that cache, and ClearCache drops both caches so the
 * next read rebuilds them. Validate checks that both entries are present and validates the color
 * space.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// DeviceNProcessElement
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
	public class DeviceNProcessElement : Element
	{
		/// <summary>
		/// DeviceNProcessElement Default Constructor
		/// </summary>
		public DeviceNProcessElement()
		{
		}

		/// <summary>
		/// DeviceNProcessElement Constructor
		/// </summary>
		public DeviceNProcessElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false for a non-dictionary atom, so construction stops instead of
			// leaving an element over the wrong atom type.
			if (!Assign(atom, host)) throw new ArgumentException(global::am.bkh(-420744256));
		}

		/// <summary>
		/// DeviceNProcessElement Constructor
		/// </summary>
		public DeviceNProcessElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException(global::am.bkh(-420744436));
		}

		/// <summary>
		/// DeviceNProcessElement Constructor
		/// </summary>
		public DeviceNProcessElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect at its current value; only the explicit Indirect or Direct
			// options override it, and they must be set before Create runs.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assign / Update Atom
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The dictionary check applies only after the base assignment succeeds, and a false
			// result rejects the atom.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <summary>
		/// Clone
		/// </summary>
		public override object Clone()
		{
			return Clone<DeviceNProcessElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These are the same two keys that the EntryColorSpace and EntryComponents properties
			// read and write.
			entries.AddRange(new string[]
			{
				global::am.bkh(-420759576),
				global::am.bkh(-420791372),
			});
		}

		/// <summary>
		/// GetEntryVersion
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// The base class's answer takes precedence; only when it reports NA are this class's
			// two keys mapped to PDF 1.0, and any other key stays NA.
			if (version != PDFVersion.NA) return version;
			if (entry == global::am.bkh(-420759576)) version = PDFVersion.PDF10;
			if (entry == global::am.bkh(-420791372)) version = PDFVersion.PDF10;
			return version;
		}

		/// <summary>
		/// Validate
		/// </summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
		public override void Validate(Validation validation)
		{
			try
			{
				// An early return here still passes through the finally block, which clears the
				// context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				{
					validation.Start(global::am.bkh(-420759576));
					var colorSpace = EntryColorSpace;
					// A missing entry is reported, and nothing further is checked for it.
					if (colorSpace == null) validation.ReportMissingRequiredEntry();
					if (colorSpace != null) colorSpace.Validate(validation);
				}
				{
					validation.Start(global::am.bkh(-420791372));
					var components = EntryComponents;
					if (components == null) validation.ReportMissingRequiredEntry();
					if (components != null)
					{
						int componentsCount = components.Count;
						try
						{
							// The EntryComponents read just above has filled mEntryComponents, so
							// the field is non-null here. The array shares this context only while
							// its items are read, and finally resets it even if a read throws.
							mEntryComponents.ValidationContext = ValidationContext;
							for (int n = 0; n < componentsCount; ++n)
							{
								var components2 = components[n];
							}
						}
						finally
						{
							mEntryComponents.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception exept)
			{
				validation.ReportException(this, exept);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;

		/// <summary>
		/// ColorSpace
		/// </summary>
		public ColorSpaceElement EntryColorSpace
		{
			get
			{
				// A null lookup result is not cached, so each later read retries the lookup.
				if (mEntryColorSpace == null) mEntryColorSpace = GetElement<ColorSpaceElement>(global::am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set
			{
				mEntryColorSpace = SetElement<ColorSpaceElement>(global::am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryComponents;

		/// <summary>
		/// Components
		/// </summary>
		public IList<string> EntryComponents
		{
			get
			{
				if (mEntryComponents == null) mEntryComponents = GetAtomicArrayElement<string>(global::am.bkh(-420791372), false, AtomicTypes.Names);
				return mEntryComponents;
			}
			set
			{
				// The currently cached array is passed along with the new value, and the returned
				// array replaces the cache.
				mEntryComponents = SetAtomicArrayElement<string>(global::am.bkh(-420791372), AtomicTypes.Names, mEntryComponents, value);
			}
		}

		/// <summary>
		/// ClearCache
		/// </summary>
		public override void ClearCache()
		{
			// After this, both getters re-read their entries from the dictionary on next access.
			base.ClearCache();
			mEntryColorSpace = null;
			mEntryComponents = null;
		}
	}
}
