/*
 * Wraps an action dictionary with a required string entry, a required array of arbitrary elements
 * and an optional boolean. Constructors either bind an existing atom or indirect object, throwing
 * ArgumentException when Assign rejects it, or create a new object in the host of a related
 * element. The array wrapper is built on first read, kept in mEntryState, and reused until
 * ClearCache drops it. Validate reads the array through the getter before it touches mEntryState,
 * so the field is filled by then.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
public class SetOcgStateActionElement : ActionElement
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryState = null;

	public SetOcgStateActionElement  () : base()
	{
	}
	public SetOcgStateActionElement(Atom atom, IndirectObject host) : this()
	{
		if (!Assign(atom, host))
			throw new ArgumentException(am.bkh(-420744256));
	}
	public SetOcgStateActionElement(IndirectObject obj) : this()
	{
		if (!Assign(obj))
			throw new ArgumentException(am.bkh(-420744436));
	}
	public SetOcgStateActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		// CreationOptions.Default changes nothing, so Indirect keeps the value the base
		// constructor gave it.
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	public override object Clone()
	{
		return Element.Clone<SetOcgStateActionElement>(this, Indirect);
	}
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420786117) });
	}
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion v = base.GetEntryVersion(entry);
		if (v != PDFVersion.Unknown) return v;
		if (entry == am.bkh(-420750033)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420786117)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420786121)) v = PDFVersion.PDF10;
		return v;
	}
	public override void Validate(Validation validation)
	{
		try
		{
			if (!validation.Start(this))
				return;
			// The base checks run first, and this element's own checks follow them.
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(am . bkh(-420750033));
			string s = EntryS;
			if (s == null) validation.ReportMissingRequiredEntry();
			// A missing value was already reported on the line above, so null is excluded here and
			// only a present value other than the one accepted string is reported.
			if (String.Equals(s, am.bkh(-420743746)) == false && s != null) validation.ReportIncorrectEntryValue(s);
			validation.Start(am . bkh(-420786117));
			ArrayElement<Element> state = EntryState;
			if (state == null) validation.ReportMissingRequiredEntry();
			if (state != null)
			{
				int count = state.Count;
				try
				{
					// The validation context is attached to the cached array only while its items
					// are validated, and the finally block detaches it even if an item throws.
					mEntryState.ValidationContext = ValidationContext;
					for (int i = 0; i < count; ++i)
					{
						Element element = state[i];
						if (element != null) element.Validate(validation);
					}
				}
				finally
				{
					mEntryState.ValidationContext = null;
				}
			}
			validation.Start(am . bkh(-420786121));
			// The boolean is read but no rule is checked on its value; an exception from the read
			// is caught below and reported against this element.
			bool? preserveRB = EntryPreserveRB;
		}
		catch (Exception ex) { validation.ReportException(this, ex); }
		finally
		{
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	public ArrayElement<Element> EntryState
	{
		get
		{
			if (mEntryState == null) mEntryState = GetArrayElement<Element>(am . bkh(-420786117), false, false, false, ElementFactories.AutodetectFactory);
			return mEntryState;
		}
		set
		{
			mEntryState = SetArrayElement<Element>(am . bkh(-420786117), false, false, false, ElementFactories.AutodetectFactory, value);
		}
	}
	public bool? EntryPreserveRB
	{
		get
		{
			return GetBool(am . bkh(-420786121));
		}
		set
		{
			SetBool(am . bkh(-420786121), value);
		}
	}
	public override void ClearCache()
	{
		base.ClearCache();
		// The next read of EntryState rebuilds the wrapper from the dictionary.
		mEntryState = null;
	} 
}
}
