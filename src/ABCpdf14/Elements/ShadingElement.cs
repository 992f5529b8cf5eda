/*
 * Wraps a shading dictionary with an integer type, a colour space, an optional numeric background
 * array, an optional rectangle and an optional boolean. Typed properties read and write entries by
 * key through base-class helpers. The three composite values are cached in protected fields that
 * the getters fill on first use and ClearCache resets. Validate checks that the type and colour
 * space are present and that the type lies in 1 to 7. It also recurses into the colour space and
 * rectangle, and it reports exceptions to the Validation instead of throwing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
public class ShadingElement : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ColorSpaceElement mEntryColorSpace = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryBackground = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement mEntryBBox = null;

	public ShadingElement  () : base()
	{
	}
	public ShadingElement(Atom atom, IndirectObject host) : this()
	{
		if (!Assign(atom, host))
			throw new ArgumentException(am.bkh(-420744256));
	}
	public ShadingElement(IndirectObject obj) : this()
	{
		if (!Assign(obj))
			throw new ArgumentException(am.bkh(-420744436));
	}
	public ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	public override bool Assign(Atom atom, IndirectObject host)
	{
		// Binding succeeds only when the base assignment works and the bound atom is a dictionary;
		// the constructors turn a false result into an ArgumentException.
		return (base.Assign(atom, host) && Atom is DictAtom);
	}
	public override object Clone()
	{
		return Element.Clone<ShadingElement>(this, Indirect);
	}
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] { am.bkh(-420793120), am.bkh(-420759576) });
	}
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion v = base.GetEntryVersion(entry);
		if (v != PDFVersion.Unknown) return v;
		// Each key listed here maps to PDF10; an unlisted key keeps Unknown, which is what the
		// base returned to reach this point.
		if (entry == am.bkh(-420793120)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420759576)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420745722)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420760973)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420786140)) v = PDFVersion.PDF10;
		return v;
	}
	public override void Validate(Validation validation)
	{
		try
		{
			// When Start declines this element, the method returns early, but the finally block
			// still clears ValidationContext and calls Finish.
			if (!validation.Start(this))
				return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(am . bkh(-420793120));
			ColorSpaceElement colorSpace = null;
			IList<double> background = null;
			RectangleElement bbox = null;
			Nullable<int> shadingType = EntryShadingType;
			if (shadingType.HasValue == false) validation.ReportMissingRequiredEntry();
			if (shadingType.HasValue == true)
			{
				int type = shadingType.GetValueOrDefault();
				// Range check: a type of 4 passes, while 0 or 8 is reported through the value's
				// string form.
				if (type < 1 || type > 7) validation.ReportIncorrectEntryValue(shadingType.ToString());
			}
			validation.Start(am . bkh(-420759576));
			colorSpace = EntryColorSpace;
			if (colorSpace == null) validation.ReportMissingRequiredEntry();
			// A colour space is validated recursively only when present; its absence was reported
			// just above.
			if (colorSpace != null) colorSpace.Validate(validation);
			validation.Start(am . bkh(-420745722));
			background = EntryBackground;
			if (background != null)
			{
				int count = background.Count;
				try
				{
					// background is the object the EntryBackground getter stored in
					// mEntryBackground, so the field is non-null inside this block.
					mEntryBackground.ValidationContext = ValidationContext;
					for (int i = 0; i < count; ++i)
					{
						// Each item is only read; an exception from a read is caught below and
						// reported against this element.
						double component = background[i];
					}
				}
				finally
				{
					mEntryBackground.ValidationContext = null;
				}
			}
			validation.Start(am . bkh(-420760973));
			bbox = EntryBBox;
			if (bbox != null) bbox.Validate(validation);
			validation.Start(am . bkh(-420786140));
			bool? antiAlias = EntryAntiAlias;
		}
		catch (Exception ex) { validation.ReportException(this, ex); }
		finally
		{
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	public Nullable<int> EntryShadingType
	{
		get
		{
			return GetNum(am . bkh(-420793120));
		}
		set
		{
			SetNum(am . bkh(-420793120), value);
		}
	}
	public ColorSpaceElement EntryColorSpace
	{
		get
		{
			// The wrapper is built once with the colour space factory and then returned from the
			// cache until the setter replaces it or ClearCache drops it.
			if (mEntryColorSpace == null) mEntryColorSpace = GetElement<ColorSpaceElement>(am . bkh(-420759576), false, ElementFactories.ColorSpaceFactory);
			return mEntryColorSpace;
		}
		set
		{
			mEntryColorSpace = SetElement<ColorSpaceElement>(am . bkh(-420759576), false, ElementFactories.ColorSpaceFactory, value);
		}
	}
	public IList<double> EntryBackground
	{
		get
		{
			if (mEntryBackground == null) mEntryBackground = GetAtomicArrayElement<double>(am . bkh(-420745722), false, AtomicTypes.Numbers);
			return mEntryBackground;
		}
		set
		{
			// The current cached wrapper is passed in with the new list, and the wrapper the
			// helper returns becomes the new cache.
			mEntryBackground = SetAtomicArrayElement<double>(am . bkh(-420745722), AtomicTypes.Numbers, mEntryBackground, value);
		}
	}
	public RectangleElement EntryBBox
	{
		get
		{
			// A null factory leaves construction of the rectangle wrapper to the generic helper.
			if (mEntryBBox == null) mEntryBBox = GetElement<RectangleElement>(am . bkh(-420760973), false, null);
			return mEntryBBox;
		}
		set
		{
			mEntryBBox = SetElement<RectangleElement>(am . bkh(-420760973), false, null, value);
		}
	}
	public bool? EntryAntiAlias
	{
		get
		{
			return GetBool(am . bkh(-420786140));
		}
		set
		{
			SetBool(am . bkh(-420786140), value);
		}
	}
	public override void ClearCache()
	{
		base.ClearCache();
		// Only composite wrappers are cached; scalar properties read the dictionary on every
		// access, so they need no reset.
		mEntryColorSpace = null;
		mEntryBackground = null;
		mEntryBBox = null;
	} 
}
}
