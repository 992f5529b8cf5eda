using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operators;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// CIDSystemInfoElement.
	/// </summary>
	public class CIDSystemInfoElement : Element
	{
		#region Constructor
		/// <summary>
		/// CIDSystemInfoElement constructor.
		/// </summary>
		public CIDSystemInfoElement() 
		{
		}
		
		/// <summary>
		/// CIDSystemInfoElement constructor, content from an atom.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public CIDSystemInfoElement(Atom atom, IndirectObject host) : this()
		{
			// Throws unless the atom is a dictionary, as the Assign override below requires.
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		/// <summary>
		/// CIDSystemInfoElement constructor, content from an IndirectObject.
		/// </summary>
		/// <param name="obj"></param>
		public CIDSystemInfoElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		/// <summary>
		/// CIDSystemInfoElement constructor, returns a new indirect, non-cloned, existing instance.
		/// </summary>
		/// <param name="relation">Element within some containing document.</param>
		/// <param name="options">CreationOptions.</param>
		public CIDSystemInfoElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
            // Unlike CIDFontElement, the parameterless constructor does not set Indirect, so
            // Default keeps the base class setting.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
			Create(relation.Host);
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
			// Only a dictionary atom is accepted; anything else makes Assign fail even when the
			// base assignment succeeds.
			return base.Assign(atom, host) && Atom as DictAtom!=null;
		}
		#endregion
		#region public cloning
		/// <summary>
		/// Creates an identical copy of an element.
		/// </summary>
		/// <returns>A copy of the original element.</returns>
		public override object Clone()
		{
			return Clone<CIDSystemInfoElement>(this, Indirect);		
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
			entries.AddRange(new string[] {kRegistry, kOrdering, kSupplement});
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
			// A higher version from the base class takes precedence over the per-entry values
			// below.
			var requiredVersion = base.GetEntryVersion(entry);
			if (requiredVersion!=PDFVersion.PDF10)
			{
				return requiredVersion;
			}
			switch (entry)
			{
				case kRegistry: requiredVersion = PDFVersion.PDF10; break;
				case kOrdering: requiredVersion = PDFVersion.PDF10; break;
				case kSupplement: requiredVersion = PDFVersion.PDF10; break;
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
				// When Start declines, the method returns early, and the finally block still
				// clears the context and calls Finish.
				if (!validation.Start(this))
					return;
				
				base.Validate(validation);
				ValidationContext = validation;

				// All three entries are required; only their presence is checked, not their
				// values.
				validation.Start(kRegistry);
				//required entry and value checking
				if (EntryRegistry==null)
					validation.ReportMissingRequiredEntry();
					

				validation.Start(kOrdering);
				//required entry and value checking
				if (EntryOrdering==null)
					validation.ReportMissingRequiredEntry();
					

				validation.Start(kSupplement);
				//required entry and value checking
				if (EntrySupplement==null)
					validation.ReportMissingRequiredEntry();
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
		/// CIDSystemInfo entry Registry.
		/// </summary>
		public string EntryRegistry {get {return GetString(kRegistry);} set {SetString(kRegistry, value);}}
		/// <summary>
		/// CIDSystemInfo entry Ordering.
		/// </summary>
		public string EntryOrdering {get {return GetString(kOrdering);} set {SetString(kOrdering, value);}}
		/// <summary>
		/// CIDSystemInfo entry Supplement.
		/// </summary>
		public int? EntrySupplement {get {return GetNum(kSupplement);} set {SetNum(kSupplement, value);}}
		#endregion

		/// <summary>
		/// There are no cached entry fields here, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache ();
		}
	}
}
