/*
 * Wraps a shading object that must be stored as a stream, exposes typed accessors for its
 * dictionary entries, and checks those entries in Validate. Constructors either bind to an
 * existing atom or indirect object, throwing ArgumentException when Assign rejects it, or create a
 * fresh stream object in the host's soup. The two array-valued entries are cached in the protected
 * fields on first read and dropped by ClearCache, while the numeric entries go through GetNum on
 * every access. Validate walks the entries in a fixed order against the running Validation,
 * requiring the shading type to equal 6 and the flag bit count to lie in 0..3.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	public class Type6ShadingElement : ShadingElement
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
	
		public Type6ShadingElement()
		{
			// New shadings start out indirect; the relation constructor can override this before
			// Create runs.
			Indirect = true;
		}
	
		public Type6ShadingElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			// Assign also fails when the atom does not resolve to a stream object, so a non-stream
			// shading throws here.
			if (Assign(atom, host) == false) {
				throw new System.ArgumentException(am.bkh(-420744256));
			}
		}
	
		public Type6ShadingElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (Assign(obj) == false) {
				throw new System.ArgumentException(am.bkh(-420744436));
			}
		}
	
		public Type6ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default leaves the indirect setting from this() unchanged; only the
			// explicit Indirect or Direct options change it.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// relation must already have a Host, because the new stream object is placed in that
			// host's soup.
			Create(relation.Host);
		}
	
		protected override void Create(WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			Assign(new WebAlvetor.ABCpdf11.Objects.StreamObject(host.Soup));
		}
	
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			// Both conditions must hold, so an object the base accepts is still rejected unless it
			// is a StreamObject.
			return base.Assign(atom, host) && Object is WebAlvetor.ABCpdf11.Objects.StreamObject;
		}
	
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
	
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The key read by EntryFunction is not added, so that entry is optional while the
			// shading type, both bit counts, the decode array and the flag bits are required.
			entries.AddRange(new string[]{am.bkh(-420793120), am.bkh(-420786749), am.bkh(-420763143), am.bkh(-420795135), am.bkh(-420786901)});
		}
	
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Lookup order is the base class, then the stream's own entries, then this class's
			// table, and the first non-default result wins. Any key not listed anywhere returns
			// default(PDFVersion).
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != default(PDFVersion)) {
				return v;
			}
			StreamElement s = StreamElement;
			if (s != null) {
				v = s.GetEntryVersion(entry);
				if (v != default(PDFVersion)) {
					return v;
				}
			}
	
			if (entry == am.bkh(-420793120)) {
				v = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420786749)) {
				v = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420763143)) {
				v = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420795135)) {
				v = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420786761)) {
				v = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420786901)) {
				v = PDFVersion.PDF10;
			}
			return v;
		}
	
		public override void Validate(Validation validation)
		{
			try {
				// When Start returns false, every check is skipped, but the finally block still
				// calls Finish.
				if (validation.Start(this) == false) {
					return;
				}
				base.Validate(validation);
				// This is set after base.Validate so the array wrappers below can borrow it, and
				// the finally block clears it again.
				ValidationContext = validation;
	
				int i0;
				int i1;
				{
					StreamElement property1 = StreamElement;
					if (property1 != null) {
						property1.Validate(validation);
					}
					if (property1 == null) {
						validation.ReportMissingRequiredEntry();
					}
				}
				validation.Start(am.bkh(-420793120));
				{
					System.Nullable<int> nullable0 = EntryShadingType;
					if (nullable0.HasValue == false) {
						validation.ReportMissingRequiredEntry();
					}
					// For example, a shading type of 4 is reported as incorrect. A missing value
					// produces only the missing-entry report, not both reports.
					if (nullable0.HasValue && nullable0.GetValueOrDefault() != 6) {
						validation.ReportIncorrectEntryValue(nullable0.ToString());
					}
				}
				validation.Start(am.bkh(-420786749));
				if (EntryBitsPerCoordinate.HasValue == false) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420763143));
				if (EntryBitsPerComponent.HasValue == false) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420795135));
				{
					System.Collections.Generic.IList<double> property2 = EntryDecode;
					if (property2 == null) {
						validation.ReportMissingRequiredEntry();
					}
					if (property2 != null) {
						int i2 = property2.Count;
						try {
							// mEntryDecode is non-null here because EntryDecode has just filled
							// it. The context is lent for the loop and taken back in finally even
							// if reading an item throws.
							mEntryDecode.ValidationContext = ValidationContext;
							for (i0 = 0; i0 != i2; ++i0) {
								double d0 = property2[i0];
							}
						} finally {
							mEntryDecode.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420786761));
				{
					ArrayElement<FunctionElement> property3 = EntryFunction;
					if (property3 != null) {
						int i3 = property3.Count;
						try {
							mEntryFunction.ValidationContext = ValidationContext;
							for (i1 = 0; i1 != i3; ++i1) {
								FunctionElement e0 = property3[i1];
								// Null items are skipped rather than reported.
								if (e0 != null) {
									e0.Validate(validation);
								}
							}
						} finally {
							mEntryFunction.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420786901));
				{
					System.Nullable<int> property4 = EntryBitsPerFlag;
					if (property4.HasValue == false) {
						validation.ReportMissingRequiredEntry();
					}
					System.Nullable<int> nullable1a = property4;
					int i4 = 0;
					// For example, a flag bit count of -1 fails this check and 5 fails the next
					// one, while 0 through 3 pass. A missing value gives only the missing-entry
					// report.
					if (nullable1a.GetValueOrDefault() < i4 && nullable1a.HasValue) {
						validation.ReportIncorrectEntryValue(property4.ToString());
					}
					System.Nullable<int> nullable1b = property4;
					int i5 = 3;
					if (nullable1b.GetValueOrDefault() > i5 && nullable1b.HasValue) {
						validation.ReportIncorrectEntryValue(property4.ToString());
					}
				}
			} catch (System.Exception e1) {
				// An exception thrown during any check is recorded against this element instead of
				// reaching the caller.
				validation.ReportException(this, e1);
			} finally {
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
		
		public System.Nullable<int> EntryBitsPerCoordinate
		{
			get
			{
				return GetNum(am.bkh(-420786749));
			}
			set
			{
				SetNum(am.bkh(-420786749), value);
			}
		}
		
		public System.Nullable<int> EntryBitsPerComponent
		{
			get
			{
				return GetNum(am.bkh(-420763143));
			}
			set
			{
				SetNum(am.bkh(-420763143), value);
			}
		}
		
		public System.Collections.Generic.IList<double> EntryDecode
		{
			get
			{
				if (mEntryDecode == null) {
					// If this returns null for an absent entry, nothing is cached and the next
					// read looks again; Validate treats that null as a missing entry.
					mEntryDecode = GetAtomicArrayElement<double>(am.bkh(-420795135), false, AtomicTypes.Numbers);
				}
				return mEntryDecode;
			}
			set
			{
				// The current cache is passed in, and whatever SetAtomicArrayElement returns
				// becomes the new cache.
				mEntryDecode = SetAtomicArrayElement<double>(am.bkh(-420795135), AtomicTypes.Numbers, mEntryDecode, value);
			}
		}
		
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				if (mEntryFunction == null) {
					mEntryFunction = GetArrayElement<FunctionElement>(am.bkh(-420786761), false, true, false, ElementFactories.AutodetectFactory);
				}
				return mEntryFunction;
			}
			set
			{
				mEntryFunction = SetArrayElement<FunctionElement>(am.bkh(-420786761), false, true, false, ElementFactories.AutodetectFactory, value);
			}
		}
		
		public System.Nullable<int> EntryBitsPerFlag
		{
			get
			{
				return GetNum(am.bkh(-420786901));
			}
			set
			{
				SetNum(am.bkh(-420786901), value);
			}
		}
		
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the two array wrappers are cached here; the numeric entries are read fresh on
			// each access, so nothing else needs resetting.
			mEntryDecode = null;
			mEntryFunction = null;
		}
	}
}
