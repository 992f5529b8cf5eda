/*
 * Wraps a PDF dictionary with two required entries, "ColorSpace" and "Components", and exposes
 * them as typed properties that are read lazily and cached. Constructors either wrap an existing
 * atom or indirect object, throwing ArgumentException when Assign fails, or create a new
 * dictionary on a related element's host. Validation checks both entries and reports missing ones,
 * and ClearCache drops the cached wrappers so the next read goes back to the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DeviceNProcessElement : Element
	{
        //
        // Constructors
        // 

        public DeviceNProcessElement()
			: base()
        {
        }
        public DeviceNProcessElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails for any atom that is not a dictionary, because of the override below.
			if (!Assign(atom, host))
				throw new ArgumentException("atom/host [15]");
		}
		public DeviceNProcessElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj [16]");
		}
		public DeviceNProcessElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// With Default, Indirect keeps the value the base constructor gave it; only Indirect
			// or Direct changes it, and that happens before Create runs.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
        public override bool Assign(Atom atom, IndirectObject host)
		{
			// base.Assign runs first, so Atom is filled in before the DictAtom check; a
			// non-dictionary atom still returns false.
			return base.Assign(atom, host) &&
				Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<DeviceNProcessElement>(this, Indirect);
		}

        //
        // Publics
        //

        internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"ColorSpace",
				"Components"
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A nonzero version from the base class wins; both local entries map to PDF 1.0, and
			// any other entry falls through and returns 0.
			if (version != 0)
				return version;
            if (entry == "ColorSpace")
                return PDFVersion.PDF10;
            else if (entry == "Components")
                return PDFVersion.PDF10;
            return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, validation stops here, but the finally block still
				// clears the context and calls Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("ColorSpace");
				var entryColorSpace = EntryColorSpace;
				if (entryColorSpace == null)
					validation.ReportMissingRequiredEntry();
                if (entryColorSpace != null)
                    entryColorSpace.Validate(validation);
				validation.Start("Components");
				var entryComponents = EntryComponents;
				if (entryComponents == null)
					validation.ReportMissingRequiredEntry();
                if (entryComponents != null)
                {
                    int entryComponentsCount = entryComponents.Count;
                    try
                    {
                        // The component array shares the context only inside this try; the finally
                        // block clears it even if reading an element throws.
                        mEntryComponents.ValidationContext = ValidationContext;
                        for (int i = 0; i < entryComponentsCount; i++)
                        {
                            var entryComponentsElement = entryComponents[i];
                        }
                    }
                    finally {
                        mEntryComponents.ValidationContext = null;
                    }
                }
            }
			catch (Exception exception)
			{
				// Exceptions are reported against this element instead of being passed on to the
				// caller.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//
		// Entries
		//

		public ColorSpaceElement EntryColorSpace
		{
			// Read from the "ColorSpace" entry once and cached until ClearCache or the setter
			// replaces it.
			get
			{
				if (mEntryColorSpace == null)
					mEntryColorSpace = GetElement<ColorSpaceElement>(
						"ColorSpace",
						false,
						ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set
			{
				// The value SetElement returns becomes the cache, so the next get returns what was
				// just written.
				mEntryColorSpace = SetElement(
					"ColorSpace",
					false,
					ElementFactories.ColorSpaceFactory,
					value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;
		public IList<string> EntryComponents
		{
			// Names from the "Components" entry, cached the same way.
			get
			{
				if (mEntryComponents == null)
					mEntryComponents = GetAtomicArrayElement<string>(
						"Components",
						false,
						AtomicTypes.Names);
				return mEntryComponents;
			}
			set
			{
				// The cached array goes in, and the result replaces the cache.
				mEntryComponents = SetAtomicArrayElement(
					"Components",
					AtomicTypes.Names,
					mEntryComponents,
					value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryComponents;

		//
		// Element factories
		//

		private static class ElementFactories
		{
            /// <summary>
            /// The getter and setter share this factory to wrap the "ColorSpace" atom.
            /// </summary>
            internal static Element.Factory ColorSpaceFactory = (atom, host, context) => { return new ColorSpaceElement(atom, host); };
		}

		//
		// Resets
		//

        public override void ClearCache()
        {
            base.ClearCache();
            // Both caches are cleared after the base reset, so the next get rebuilds them from the
            // entries.
            mEntryColorSpace = null;
            mEntryComponents = null;
        }
	}
}
