/*
 * Wraps a PDF dictionary whose optional /Type is "DPartRoot" as a typed element, exposing its
 * /Type, /DPart, /Level and /Nodes entries through accessor properties. The /DPart element and the
 * /Nodes name array are read lazily on first access and held in protected fields, so ClearCache
 * must be called if the underlying dictionary changes behind this object. Validate walks the
 * entries in a fixed order, opening a validation scope per entry name and reporting problems
 * rather than throwing. GetRequiredEntries and GetEntryVersion tell the base class which entry is
 * mandatory and which entries need PDF 2.0.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using AT = WebAlvetor.ABCpdf11.Atoms;
using Wsg = WebAlvetor;


namespace WebAlvetor.ABCpdf11.Elements
{
public class DocumentPartRootElement : Element
	{
		
		#region Members
		
		// caching
		
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]

		protected DocumentPartElement mEntryDPartRootNode;
		/// <summary>
		/// Cached /Nodes array, null until EntryNodeNameList is first read or assigned, and reset
		/// by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]

		protected AtomicArrayElement<string> mEntryNodeNameList;		
		#endregion
		
		
		#region Construction
		
		/// <summary>
		/// Every other constructor chains here, so an instance is indirect unless
		/// CreationOptions.Direct is passed later.
		/// </summary>
		public DocumentPartRootElement()
			: base()
		{
				
			// remember that this element is indirect by default
			Indirect = true;			
		}
		
		public DocumentPartRootElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
			: this()
		{
			// Assign returns false for a non-dictionary atom, which this constructor turns into an
			// ArgumentException.
			if (!Assign(atom, host))
				throw new ArgumentException(Wsg.Helpers.CanAssignErrorString);
		}

		public DocumentPartRootElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Wsg.Helpers.CanAssignErrorString);
		}
		
		public DocumentPartRootElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// With CreationOptions.Default neither branch runs, so the indirect setting from the
			// parameterless constructor stands.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			
			if (options == CreationOptions.Direct)
				Indirect = false;
			
			// The new dictionary is created in the same host as relation; a null relation throws
			// before Create runs.
			Create(relation.Host);
		}
		#endregion

		
		#region Overridable
		
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
		
			// The base assignment runs first; the result is true only if it succeeds and the
			// assigned atom is a dictionary.
			return base.Assign(atom, host) &&
				Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom;
		}
		
		public override object Clone()
		{
			return Clone<DocumentPartRootElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			
			// /DPart is the only entry added on top of the base list, matching the missing-entry
			// report in Validate.
			entries.AddRange(new string[] {"DPart", });
		}
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			// entry -> PDF version
			PDFVersion version = base.GetEntryVersion(entry);
			// A base-class answer wins; only names the base reports as Unknown fall through to the
			// local table, and any other name stays Unknown.
			if (version != PDFVersion.Unknown)
				return version;
			
			if (entry == "Type")
				version = PDFVersion.PDF20;
			else if (entry == "DPart")
				version = PDFVersion.PDF20;
			else if (entry == "Level")
				version = PDFVersion.PDF20;
			else if (entry == "Nodes")
				version = PDFVersion.PDF20;
			
			return version;
		}
		
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				
				base.Validate(validation);
				ValidationContext = validation;
				
				validation.Start("Type");
				string entryType = EntryType;
				// A missing /Type is accepted; any name other than DPartRoot is reported, but
				// validation goes on to the remaining entries.
				switch (entryType)
				{
					case null:
					case "DPartRoot":
						break;
					
					default:
						validation.ReportIncorrectEntryValue(entryType);
						break;
				}

				validation.Start("DPart");
				DocumentPartElement entryDPartRootNode = EntryDPartRootNode;
				if (entryDPartRootNode == null)
					validation.ReportMissingRequiredEntry();
				
				if (entryDPartRootNode != null)
				{
					// The /DPart child must be indirect: a direct dictionary has no Ref and is
					// reported, yet it is still validated recursively.
					if (entryDPartRootNode.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();	
					entryDPartRootNode.Validate(validation);
				}
				
				validation.Start("Level");
				int? entryRecordLevel = EntryRecordLevel;
				
					
				validation.Start("Nodes");
				IList<string> entryNodeNameList = EntryNodeNameList;
				if (entryNodeNameList != null)
				{ 
					int count = entryNodeNameList.Count;
					try
					{
						// The context is attached only while items are read and detached in
						// finally, even if reading an item throws.
						mEntryNodeNameList.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							string item = entryNodeNameList[i];
						}
					}
					finally
					{
						mEntryNodeNameList.ValidationContext = null;
					}
				}
				
				return;
			}
			catch (Exception e)
			{
				// Exceptions from accessors or child validation are reported against this element
				// instead of propagating; the finally block still clears the context and calls
				// Finish, also when Start returned false.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		
		
		#region Entries
		
		
		// Type
		
		/// <summary>
		/// <p>Value accessor for the /Type entry.</p>
		/// </summary>	
		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{				
				SetName("Type", value);
			}
		}
		
		
		// DPartRootNode
		
		/// <summary>
		/// <p>Value accessor for the /DPart entry.</p>
		/// </summary>	
		public DocumentPartElement EntryDPartRootNode
		{
			get
			{
				if (mEntryDPartRootNode == null)
					mEntryDPartRootNode = GetElement<DocumentPartElement>("DPart", true, null);
				return mEntryDPartRootNode;
			}
			set
			{
				// The cache holds whatever SetElement returns, keeping it in step with the
				// dictionary.
				mEntryDPartRootNode = SetElement<DocumentPartElement>("DPart", true, null, value);		
			}
		}
		
		
		// RecordLevel
		
		/// <summary>
		/// <p>Value accessor for the /Level entry.</p>
		/// </summary>	
		public int? EntryRecordLevel
		{
			get
			{
				// /Level is not cached, so each read goes straight to the dictionary.
				return GetNum("Level");
			}
			set
			{				
				SetNum("Level", value);
			}
		}
		
		
		// NodeNameList
		
		/// <summary>
		/// <p>Value accessor for the /Nodes entry.</p>
		/// </summary>	
		public IList<string> EntryNodeNameList
		{
			get
			{
				if (mEntryNodeNameList == null)
					mEntryNodeNameList = GetAtomicArrayElement<string>("Nodes", false, AtomicTypes.Names);
				return mEntryNodeNameList;
			}
			set
			{
				mEntryNodeNameList = SetAtomicArrayElement<string>("Nodes", AtomicTypes.Names, mEntryNodeNameList, value);		
			}
		}	
		#endregion
		
		
		
		
		/// <summary>
		/// <p>Clears any cached values. Use this method if the underlying PDF data for this object
		/// may have been changed since the last operation on it.</p>
		/// </summary>
		public override void ClearCache()
		{
			// The base cache is cleared first, then both lazily held entries, so the next accessor
			// read rebuilds them from the dictionary.
			base.ClearCache();			
			mEntryDPartRootNode = null;
			mEntryNodeNameList = null;
		}
	}
}
