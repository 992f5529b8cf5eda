/*
 * Wraps a PDF CIDFont dictionary and exposes its entries as typed properties on top of
 * FontElement. Simple entries are read and written straight through name and number accessors.
 * Child dictionaries, arrays and the CIDToGIDMap are wrapped on first read and held in protected
 * fields until a setter replaces them or ClearCache empties them. Validate walks the entries in a
 * fixed order and announces each key to the Validation object before checking it. It reports
 * missing required entries, wrong values and a wrong DW2 length instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operators;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// CIDFontElement.
	/// </summary>
	public class CIDFontElement : FontElement
	{
		#region cached fields
		/// <summary>
		/// Cached wrappers for entries that are objects rather than plain values. Each stays null
		/// until its property getter first finds the entry, and an absent entry leaves it null, so
		/// the getter looks again on the next read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CIDSystemInfoElement mEntryCIDSystemInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryW;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDW2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryW2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryCIDToGIDMap;
		#endregion
		#region Constructor
		/// <summary>
		/// CIDFontElement constructor.
		/// </summary>
		public CIDFontElement() 
		{
			// New instances default to indirect. The relation constructor changes this only for an
			// explicit Indirect or Direct option, so Default keeps it true.
			Indirect = true;
		}
		
		/// <summary>
		/// CIDFontElement constructor, content from an atom.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public CIDFontElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returning false means the atom could not be taken as this element, and the
			// constructor turns that into an ArgumentException.
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		/// <summary>
		/// CIDFontElement constructor, content from an IndirectObject.
		/// </summary>
		/// <param name="obj"></param>
		public CIDFontElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		/// <summary>
		/// CIDFontElement constructor, returns a new indirect, non-cloned, existing instance.
		/// </summary>
		/// <param name="relation">Element within some containing document.</param>
		/// <param name="options">CreationOptions.</param>
		public CIDFontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
			// Create builds the new content within the relation's host, so the element belongs to
			// the same document as relation.
			Create(relation.Host);
		}
		#endregion
		#region public cloning
		/// <summary>
		/// Creates an identical copy of an element.
		/// </summary>
		/// <returns>A copy of the original element.</returns>
		public override object Clone()
		{
			// The copy keeps this element's Indirect setting.
			return Clone<CIDFontElement>(this, Indirect);		
		}
		#endregion
		#region Required Entries
		/// <summary>
		/// Returns entry names.
		/// </summary>
		/// <param name="entries"></param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Base entries come first. DW, W, DW2, W2 and CIDToGIDMap are optional, so they are
			// not added.
			entries.AddRange(new string[] {kType, kSubtype, kBaseFont, kCIDSystemInfo, kFontDescriptor});
		}
		#endregion
		#region public GetEntryVersion and Validation
		/// <summary>
		/// Get the minimum required PDFVersion for a named entry.
		/// </summary>
		/// <remarks>Use this routine to determine whether a certain entry requires a particular PDFVersion in order for it to be rendered correctly.</remarks>
		/// <param name="entry">Entry key.</param>
		/// <returns>Minimum required PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
            // A base result other than PDF10 wins. Every key listed below maps to PDF10, so for
            // this class the answer is the base result, and unknown keys also get PDF10.
            var requiredVersion = base.GetEntryVersion(entry);
            if (requiredVersion != PDFVersion.PDF10)
            {
                return requiredVersion;
            }
            switch (entry)
            {
                case kType:
                    requiredVersion = PDFVersion.PDF10;
                    break;
                case kSubtype:
                    requiredVersion = PDFVersion.PDF10;
                    break;
                case kBaseFont:
                    requiredVersion = PDFVersion.PDF10;
                    break;
                case kCIDSystemInfo:
                    requiredVersion = PDFVersion.PDF10;
                    break;
                case kFontDescriptor:
                    requiredVersion = PDFVersion.PDF10;
                    break;
                case kDW:
                    requiredVersion = PDFVersion.PDF10;
                    break;
                case kW:
                    requiredVersion = PDFVersion.PDF10;
                    break;
                case kDW2:
                    requiredVersion = PDFVersion.PDF10;
                    break;
                case kW2:
                    requiredVersion = PDFVersion.PDF10;
                    break;
                case kCIDToGIDMap:
                    requiredVersion = PDFVersion.PDF10;
                    break;
            }
            return requiredVersion;
		}
		/// <summary>
		/// Validates an element against the current standards, going through all children recursively. The problems are written into the supplied Validation object.
		/// </summary>
		/// <param name="validation">Validation object to write into.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips all checks, but the finally block still clears the context
				// and calls Finish.
				if (!validation.Start(this))
					return;
				
				base.Validate(validation);
				// ValidationContext lets reports made through this element, such as
				// ReportNotIndirectObject below, reach the same Validation. It is cleared in the
				// finally block.
				ValidationContext = validation;

				// Each Start(key) sets which entry the following reports are filed under, so a
				// check must sit after its own Start.
				validation.Start(kType);
				//required entry and value checking
				string a;
				// Type must be present and equal to kFont. A wrong value is reported together with
				// the value found.
				if ((a=EntryType)==null)
					validation.ReportMissingRequiredEntry();
				else if (a!=kFont)
					validation.ReportIncorrectEntryValue(a);
					

				validation.Start(kSubtype);
				//required entry and value checking
				string b;
				// Subtype must be one of the two CIDFont subtypes, kCIDFontType0 or kCIDFontType2.
				if ((b=EntrySubtype)==null)
					validation.ReportMissingRequiredEntry();
				else if (b!=kCIDFontType0 && b!=kCIDFontType2)
					validation.ReportIncorrectEntryValue(b);
					

				validation.Start(kBaseFont);
				//required entry and value checking
				if (EntryBaseFont==null)
					validation.ReportMissingRequiredEntry();
					

				validation.Start(kCIDSystemInfo);
				//required entry and value checking
				CIDSystemInfoElement h;
				if ((h=EntryCIDSystemInfo)==null)
					validation.ReportMissingRequiredEntry();
				if (h!=null)
					h.Validate(validation);


				validation.Start(kFontDescriptor);
				//required entry and value checking
				FontDescriptorElement e;
				if ((e=EntryFontDescriptor)==null)
					validation.ReportMissingRequiredEntry();
				if (e!=null)
				{
					// FontDescriptor must be an indirect object. A null Ref is reported as not
					// indirect, yet the descriptor is still validated.
					if (e.Ref==null)
						if (ValidationContext!=null)
							ValidationContext.ReportNotIndirectObject();
					e.Validate(validation);
				}

				validation.Start(kDW);
				int? unused0 = EntryDW;
				
				validation.Start(kW);
				ArrayElement<Element> c;
				if ((c=EntryW)!=null)
				{
					int nCountW = c.Count;
					try
					{
						// The EntryW read above filled mEntryW, so its context can be set here.
						// The finally block clears it even when an item's Validate throws.
						mEntryW.ValidationContext = ValidationContext;
						for(int nItW=0;nItW<nCountW;nItW++)
						{
							Element item = c[nItW];
							if (item!=null)
								item.Validate(validation);
							
						}
					}
					finally
					{
						mEntryW.ValidationContext = null;
					}
				}

				validation.Start(kDW2);
				IList<double> d;
				if ((d=EntryDW2)!=null)
				{
					int n = d.Count;
					// DW2 must hold exactly two numbers. With three items, for example, the report
					// gives expected 2 and found 3.
					if (n!=2)
						validation.ReportIncorrectNumberOfEntries(2,n);
					try
					{
						mEntryDW2.ValidationContext = ValidationContext;
						for(int k=0;k<n;k++)
						{
							double value = d[k];
						}
					}
					finally
					{
						mEntryDW2.ValidationContext = null;
					}
				}

				validation.Start(kW2);
				ArrayElement<Element> f;
				if ((f=EntryW2)!=null)
				{
					int nCountW2 = f.Count;
					try
					{
						// Same pattern as W: the context is set on the cached array for the item
						// loop and cleared in the finally block.
						mEntryW2.ValidationContext = ValidationContext;
						for(int nItW2=0;nItW2<nCountW2;nItW2++)
						{
							Element item = f[nItW2];
							if (item!=null)
								item.Validate(validation);
							
						}
					}
					finally
					{
						mEntryW2.ValidationContext = null;
					}
				}

				validation.Start(kCIDToGIDMap);
				Element g;
				// A name-valued CIDToGIDMap must be kIdentity. A stream value gets no value check,
				// and either form is then validated as an element.
				if ((g=EntryCIDToGIDMap)!=null && g.Atom as NameAtom!=null)
				{
					string s = ((NameAtom)g.Atom).Text;
					if (s!=null && s!=kIdentity)
						validation.ReportIncorrectEntryValue(s);
				}
				if (g!=null)
					g.Validate(validation);
			}
			catch(Exception e)
			{
				// Any exception is reported against this element instead of propagating to the
				// caller.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region public properties
		/// <summary>
		/// CIDFont entry Subtype.
		/// </summary>
		public string EntrySubtype {get {return GetName(kSubtype);} set {SetName(kSubtype, value);}}
		/// <summary>
		/// CIDFont entry BaseFont.
		/// </summary>
		public string EntryBaseFont {get {return GetName(kBaseFont);} set {SetName(kBaseFont, value);}}
		/// <summary>
		/// CIDFont entry CIDSystemInfo.
		/// </summary>
		public CIDSystemInfoElement EntryCIDSystemInfo {
			get 
			{
				if (mEntryCIDSystemInfo==null)
					mEntryCIDSystemInfo = GetElement<CIDSystemInfoElement>(kCIDSystemInfo, false, null);
				return mEntryCIDSystemInfo;
			} 
			set 
			{
				// The setter caches whatever SetElement returns, which keeps the field in step
				// with the dictionary entry.
				mEntryCIDSystemInfo = SetElement<CIDSystemInfoElement>(kCIDSystemInfo, false, null, value);
			}
		}
		/// <summary>
		/// CIDFont entry FontDescriptor.
		/// </summary>
		public FontDescriptorElement EntryFontDescriptor {
			get 
			{
				if (mEntryFontDescriptor==null)
					mEntryFontDescriptor = GetElement<FontDescriptorElement>(kFontDescriptor, true, null);
				return mEntryFontDescriptor;
			} 
			set 
			{
				mEntryFontDescriptor = SetElement<FontDescriptorElement>(kFontDescriptor, true, null, value);
			}
		}
		/// <summary>
		/// CIDFont entry DW.
		/// </summary>
		public int? EntryDW {get {return GetNum(kDW);} set {SetNum(kDW, value);}}
		/// <summary>
		/// CIDFont entry W.
		/// </summary>
		public ArrayElement<Element> EntryW {
			get 
			{
				if (mEntryW==null)
					mEntryW = GetArrayElement<Element>(kW, false, false, false, ElementFactories.AutodetectFactory);
				return mEntryW;
			} 
			set 
			{
				mEntryW = SetArrayElement<Element>(kW, false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// CIDFont entry DW2.
		/// </summary>
		public IList<double> EntryDW2 {
			get 
			{
				if (mEntryDW2==null)
					mEntryDW2 = GetAtomicArrayElement<double>(kDW2, false, AtomicTypes.Numbers);
				return mEntryDW2;
			} 
			set 
			{
				// The current cached array is handed to SetAtomicArrayElement along with the new
				// values.
				mEntryDW2 = SetAtomicArrayElement<double>(kDW2, AtomicTypes.Numbers, mEntryDW2, value);
			}
		}
		/// <summary>
		/// CIDFont entry W2.
		/// </summary>
		public ArrayElement<Element> EntryW2 {
			get 
			{
				if (mEntryW2==null)
					mEntryW2 = GetArrayElement<Element>(kW2, false, false, false, ElementFactories.AutodetectFactory);
				return mEntryW2;
			} 
			set 
			{
				mEntryW2 = SetArrayElement<Element>(kW2, false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// CIDFont entry CIDToGIDMap.
		/// </summary>
		public Element EntryCIDToGIDMap {
			get 
			{
				if (mEntryCIDToGIDMap==null)
				{
                    // The raw atom may be a reference, so it is resolved first to decide the form.
                    // A name gives a plain Element over the unresolved atom, and anything else is
                    // read as a StreamElement. If resolution yields null, the cache stays null.
                    Atom atom = DictAtom[kCIDToGIDMap];

                    Atom resolvedAtom = Host.Resolve(atom);
					if (resolvedAtom != null)
					{
                        if (resolvedAtom as NameAtom != null)
                        {
                            mEntryCIDToGIDMap = new Element(atom, Host);
                        }
                        else
                        {
                            mEntryCIDToGIDMap = GetElement<StreamElement>(kCIDToGIDMap, true, null);
                        }
					}
				}
				return mEntryCIDToGIDMap;
			} 
			set 
			{
                // The branches are tried in order. An element holding a name atom is stored with
                // false and the autodetect factory, and a StreamElement is stored with true and no
                // factory. Any other element goes through the autodetect factory with true, and
                // null is passed on to SetElement for the entry.
                if (value as Element != null && (value as Element).Atom as NameAtom != null)
				{
					mEntryCIDToGIDMap = SetElement<Element>(kCIDToGIDMap, false, ElementFactories.AutodetectFactory, value as Element);
				}
                else if (value as StreamElement != null)
                {
                    mEntryCIDToGIDMap = SetElement<StreamElement>(kCIDToGIDMap, true, null, value as StreamElement);
                }
                else if (value != null)
				{
					mEntryCIDToGIDMap = SetElement<Element>(kCIDToGIDMap, true, ElementFactories.AutodetectFactory, value as Element);
				}
                else
                {
                    mEntryCIDToGIDMap = SetElement<Element>(kCIDToGIDMap, false, null, (Element)null);
                }
			} 
		}
		#endregion

		/// <summary>
		/// Drops every cached wrapper after clearing the base cache, so the next property read
		/// rebuilds it from the current dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache ();
			mEntryCIDSystemInfo = null;
			mEntryFontDescriptor = null;
			mEntryW = null;
			mEntryDW2 = null;
			mEntryW2 = null;
			mEntryCIDToGIDMap = null;
		}
	}
}
