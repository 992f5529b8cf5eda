using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Encryption;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using System.Diagnostics;
using WebAlvetor.ABCearly3;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Rich media view parameters
	/// </summary>
	public class ViewParamsElement : Element
	{
		#region fields

		/// <summary>
		/// Cache for EntryInstance
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaInstanceElement mEntryInstance;
		/// <summary>
		/// Cache for EntryData
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryData;
		#endregion

		#region ctors
		/// <summary>
		/// Create blank instance
		/// </summary>
		public ViewParamsElement() : base() { }
		/// <summary>
		/// Initialize element from the specified Atom
		/// </summary>
		/// <param name="atom">Atom to initialize from</param>
		/// <param name="host">Document</param>
		public ViewParamsElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		/// <summary>
		/// Initialize an element from the specified indirect object
		/// </summary>
		/// <param name="obj"> IndirectObject to copy.</param>
		public ViewParamsElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
		/// Create new instance related to the specified relation
		/// </summary>
		/// <param name="relation">related to</param>
		/// <param name="options">creation options</param>
		public ViewParamsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Options other than Indirect or Direct leave Indirect unchanged, so Default keeps
			// whatever the base constructor chose.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		/// <summary>
		/// Assign this element from the specified atom
		/// </summary>
		/// <param name="atom">Atom to assign from</param>
		/// <param name="host">Document</param>
		/// <returns>True for success</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assignment fails unless the atom is a dictionary, so the constructors that call
			// Assign throw on any other kind of atom.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Create a deep clone
		/// </summary>
		/// <returns>A copy of this element and it's children</returns>
		public override object Clone() { return Elements.Element.Clone<ViewParamsElement>(this, Indirect); }

		/// <summary>
		/// Adds the instance key and the data key after the base class's keys. Validate reports
		/// only the instance key as missing; an absent data entry is allowed there.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420792154), am.bkh(-420792175) });
		}
		/// <summary>
		/// Both keys need PDF 1.7 extension level 3 unless the base class already asks for a higher
		/// version than PDF10.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var output = base.GetEntryVersion(entry);
			if (output != PDFVersion.PDF10) return output;
			if (entry == am.bkh(-420792154)
				|| entry == am.bkh(-420792175))
				return PDFVersion.PDF17Extension3;
			return output;
		}

		/// <summary>
		/// Recursively validate element
		/// </summary>
		/// <param name="validation">Validation parameters</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				{
					validation.Start(am.bkh(-420792154));
					var entryInstance = EntryInstance;
					if (entryInstance == null) validation.ReportMissingRequiredEntry();
					if (entryInstance != null)
					{
						// The instance must be stored as an indirect object; a direct dictionary
						// is still validated after being reported.
						if (entryInstance.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						entryInstance.Validate(validation);
					}
				}
				{
					validation.Start(am.bkh(-420792175));
					var entryData = EntryData;
					// Data is optional, so nothing is reported when it is absent.
					if (entryData != null)
					{
						if (entryData.Atom is StringAtom)
						{
							var a = ((StringAtom)entryData.Atom).Text;
						}
						if (entryData != null) entryData.Validate(validation);
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// [Required]: An artwork instance dictionary that describes the artwork to display.
		/// </summary>
		public RichMediaInstanceElement EntryInstance { get { return this.mEntryInstance == null ? this.mEntryInstance = GetElement<RichMediaInstanceElement>(am.bkh(-420792154), true, null) : this.mEntryInstance; } set { mEntryInstance = SetElement<RichMediaInstanceElement>(am.bkh(-420792154), true, null, value); } }
		/// <summary>
		/// [Optional]: A string containing the data passed to the displayed object. The content and format of this data is defined by the application that will display the artwork at run time.
		/// </summary>
		public Element EntryData { get 
			{
				// A resolved string is wrapped as a plain Element; any other resolved type is read
				// as a stream, through the reference. A missing entry leaves the cache empty so
				// the next read looks again.
				if (mEntryData != null) return mEntryData;
				var atom = DictAtom[am.bkh(-420792175)];
				var pj = Host.Resolve(atom);
				if (pj != null)
				{
					if (pj is StringAtom) mEntryData = new Element(atom, Host);
					else mEntryData = GetElement<StreamElement>(am.bkh(-420792175), true, null);
				}
				return mEntryData;
			} set 
			{
				// A string is stored directly and a stream indirectly. Any other non-null element
				// is also stored indirectly through the autodetect factory, and a null value
				// removes the entry.
				if (value != null && value.Atom is StringAtom) mEntryData = SetElement<Element>(am.bkh(-420792175), false, ElementFactories.AutodetectFactory, value);
				else if (value is StreamElement) mEntryData = SetElement<StreamElement>(am.bkh(-420792175), true, null, value as StreamElement);
				else if (value != null) mEntryData = SetElement<Element>(am.bkh(-420792175), true, ElementFactories.AutodetectFactory, value);
				else mEntryData = SetElement<Element>(am.bkh(-420792175), false, null, null);
			} 
		}
		/// <summary>
		/// Clear the element's cache.
		/// </summary>
		public override void ClearCache()
		{
			// Drops both cached children so the next read goes back to the dictionary. Add any new
			// cache field here as well.
			base.ClearCache();
			mEntryInstance = null;
			mEntryData = null;
		}
	}
}
