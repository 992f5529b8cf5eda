using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operators;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// CMapStreamElement.
	/// </summary>
	public class CMapStreamElement : Element
	{
		#region cached fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryCIDSystemInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryUseCMap;
		#endregion
		#region Constructor
		/// <summary>
		/// CMapStreamElement constructor.
		/// </summary>
		public CMapStreamElement() 
		{
			// CMap streams default to indirect objects, as all streams must be.
			Indirect = true;
		}
		
		/// <summary>
		/// CMapStreamElement constructor, content from an atom.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public CMapStreamElement(Atom atom, IndirectObject host) : this()
		{
			// Throws unless the content is backed by a stream object, as the Assign override below
			// requires.
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		/// <summary>
		/// CMapStreamElement constructor, content from an IndirectObject.
		/// </summary>
		/// <param name="obj"></param>
		public CMapStreamElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		/// <summary>
		/// CMapStreamElement constructor, returns a new indirect, non-cloned, existing instance.
		/// </summary>
		/// <param name="relation">Element within some containing document.</param>
		/// <param name="options">CreationOptions.</param>
		public CMapStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
			// Create is overridden below, so a new empty stream object is made in the host's Soup.
			Create(relation.Host);
		}
		#endregion
		#region public creation
		/// <summary>
		/// Creates a new instance of this element based on an existing element.
		/// </summary>
		/// <param name="host">IndirectObject to create the element within.</param>
		protected override void Create(IndirectObject host)
		{
			// Creates a fresh stream object instead of a dictionary, which lets Assign's stream
			// check pass.
			Assign(new StreamObject(host.Soup));
		}
		#endregion
		#region public assignment
		/// <summary>
		/// Assigns from an atom and host.
		/// </summary>
		/// <param name="atom">Atom that contains the content.</param>
		/// <param name="host">IndirectObject that contains the Atom.</param>
		/// <returns>Returns true on success.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Rejects content that is not held in a stream object, such as a plain dictionary.
			return base.Assign(atom, host) && Object as StreamObject!=null;
		}
		#endregion
		#region public cloning
		/// <summary>
		/// Creates an identical copy of an element.
		/// </summary>
		/// <returns>A copy of the original element.</returns>
		public override object Clone()
		{
			return Clone<CMapStreamElement>(this, Indirect);		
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
			entries.AddRange(new string[] {kType, kCMapName, kCIDSystemInfo});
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
			var requiredVersion = base.GetEntryVersion(entry);
			if (requiredVersion!=PDFVersion.PDF10)
			{
				return requiredVersion;
			}
			// The generic stream entries can raise the version before the CMap-specific entries
			// are looked at.
			StreamElement streamElement = StreamElement;
			if (streamElement!=null)
			{
				requiredVersion = streamElement.GetEntryVersion(entry);
				if (requiredVersion!=PDFVersion.PDF10)
				{
					return requiredVersion;
				}
			}
			switch (entry)
			{
				case kType: requiredVersion = PDFVersion.PDF10; break;
				case kCMapName: requiredVersion = PDFVersion.PDF10; break;
				case kCIDSystemInfo: requiredVersion = PDFVersion.PDF10; break;
				case kWMode: requiredVersion = PDFVersion.PDF10; break;
				case kUseCMap: requiredVersion = PDFVersion.PDF10; break;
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
				if (!validation.Start(this))
					return;
				
				base.Validate(validation);
				ValidationContext = validation;

				// Stream-level entries are validated first, and a missing stream is reported as a
				// missing required entry.
				StreamElement streamElement = StreamElement;
				if (streamElement!=null)
				{
					streamElement.Validate(validation);
				}
				if (streamElement==null)
					validation.ReportMissingRequiredEntry();

				validation.Start(kType);
				//required entry and value checking
				string a;
				// Type must be present and must equal kCMap.
				if ((a=EntryType)==null)
					validation.ReportMissingRequiredEntry();
				else if (a!=kCMap)
					validation.ReportIncorrectEntryValue(a);
					

				validation.Start(kCMapName);
				//required entry and value checking
				if (EntryCMapName==null)
					validation.ReportMissingRequiredEntry();
					

				validation.Start(kCIDSystemInfo);
				//required entry and value checking
				Element d;
				// This entry is held as a plain Element, so validation dispatches on whatever
				// element the getter returned.
				if ((d=EntryCIDSystemInfo)==null)
					validation.ReportMissingRequiredEntry();
				if (d!=null)
					d.Validate(validation);

				validation.Start(kWMode);
				// WMode is read only so that a badly typed value surfaces through the getter; no
				// range is checked.
				int? unused0 = EntryWMode;
				
				validation.Start(kUseCMap);
				Element b;
				// A name is read without any check on its value, while a stream is validated as an
				// element.
				if ((b=EntryUseCMap)!=null && b.Atom as NameAtom!=null)
				{
					string unused1 = ((NameAtom)b.Atom).Text;
				}
				if (b!=null)
					b.Validate(validation);
			}
			catch(Exception e)
			{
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
		/// CMapStream entry data.
		/// </summary>
        public StreamElement StreamElement
        {
            get
            {
                return GetStreamElement();
            }
        }
		/// <summary>
		/// CMapStream entry Type.
		/// </summary>
		public string EntryType {get {return GetName(kType);} set {SetName(kType, value);}}
		/// <summary>
		/// CMapStream entry CMapName.
		/// </summary>
		public string EntryCMapName {get {return GetName(kCMapName);} set {SetName(kCMapName, value);}}
		/// <summary>
		/// CMapStream entry CIDSystemInfo.
		/// </summary>
		public Element EntryCIDSystemInfo {
			get 
			{
				if (mEntryCIDSystemInfo==null)
					mEntryCIDSystemInfo = GetElement<Element>(kCIDSystemInfo, false, null);
				return mEntryCIDSystemInfo;
			} 
			set 
			{
				mEntryCIDSystemInfo = SetElement<Element>(kCIDSystemInfo, false, null, value);
			}
		}
		/// <summary>
		/// CMapStream entry WMode.
		/// </summary>
		public int? EntryWMode {get {return GetNum(kWMode);} set {SetNum(kWMode, value);}}
		/// <summary>
		/// CMapStream entry UseCMap.
		/// </summary>
		public Element EntryUseCMap {
			get 
			{
				if (mEntryUseCMap==null)
				{
                    Atom atom = DictAtom[kUseCMap];

                    // UseCMap may be a name or a stream; an unresolvable entry leaves the field
                    // null, and it is looked up again on the next read.
                    Atom resolvedAtom = Host.Resolve(atom);
					if (resolvedAtom != null)
					{
                        if (resolvedAtom as NameAtom != null)
                        {
                            mEntryUseCMap = new Element(atom, Host);
                        }
                        else
                        {
                            mEntryUseCMap = GetElement<StreamElement>(kUseCMap, true, null);
                        }
					}
				}
				return mEntryUseCMap;
			} 
			set 
			{
                // Names are stored directly, streams indirectly, and other elements indirectly
                // through autodetection; null removes the entry.
                if (value as Element != null && (value as Element).Atom as NameAtom != null)
				{
					mEntryUseCMap = SetElement<Element>(kUseCMap, false, ElementFactories.AutodetectFactory, value as Element);
				}
                else if (value as StreamElement != null)
                {
                    mEntryUseCMap = SetElement<StreamElement>(kUseCMap, true, null, value as StreamElement);
                }
                else if (value != null)
				{
					mEntryUseCMap = SetElement<Element>(kUseCMap, true, ElementFactories.AutodetectFactory, value as Element);
				}
                else
                {
                    mEntryUseCMap = SetElement<Element>(kUseCMap, false, null, (Element)null);
                }
			} 
		}
		#endregion

		/// <summary>
		/// Drops the cached wrappers so edits made through the dictionary are seen on the next
		/// read.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache ();
			mEntryCIDSystemInfo = null;
			mEntryUseCMap = null;
		}
	}
}
