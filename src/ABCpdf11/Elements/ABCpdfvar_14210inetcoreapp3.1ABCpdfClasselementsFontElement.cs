using System.Collections.Generic;

#pragma warning disable 1591 // missing XML comment

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary><para>FontElement wraps the font element.</para></summary>
	public class FontElement : Element
	{
		/// <summary>Creates a new instance of the wrapper.</summary>
		public FontElement()
		{
			// Font dictionaries default to indirect objects unless CreationOptions.Direct is
			// passed.
			Indirect = true;
		}
		/// <summary>Creates a wrapper from a given <link WebAlvetor.ABCpdf11.Atoms.Atom, atom> and <link WebAlvetor.ABCpdf11.Objects.IndirectObject, host>.</summary>
		public FontElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			// Throws instead of returning a wrapper over a non-dictionary atom.
			if (!Assign(atom, host))
				throw new System.ArgumentException("Incorrect atom or host");
		}
		/// <summary>Creates a wrapper from a given <link WebAlvetor.ABCpdf11.Objects.IndirectObject, obj>.</summary>
		public FontElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException("Incorrect indirect object");
		}
		/// <summary>Creates a wrapper from a given relation.</summary>
		public FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The relation supplies only the host document; it must be non-null.
			Create(relation.Host);
		}
		/// <exclude />
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			if (!base.Assign(atom, host))
				return false;
			// Only dictionary atoms can back a font.
			if (!(Atom is Atoms.DictAtom))
				return false;
			return true;
		}
		/// <exclude />
		public override object Clone()
		{
			return Element.Clone<FontElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Type is the only entry this level requires.
			entries.AddRange(new string[] {"Type"});
		}
		/// <summary>
		///  Returns the version of PDF that added or removed the given entry.
		/// </summary>
		/// <param name="entry">Dictionary entry name.</param>
		public override WebAlvetor.ABCpdf11.PDFVersion GetEntryVersion(string entry)
		{
			WebAlvetor.ABCpdf11.PDFVersion retval = base.GetEntryVersion(entry);
			// A non-zero base result is kept; only Type is known at this level.
			if (retval != 0)
				return retval;
			if (entry == "Type") retval = PDFVersion.PDF10;
			return retval;
		}

		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips all checks, but Finish is still called by the finally block.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext=validation;
				#region Type
				validation.Start("Type");
				// Type must be the name Font; a missing Type and any other name are reported
				// separately.
				switch(EntryType)
				{
					case "Font":
						break;
					case null:
						validation.ReportMissingRequiredEntry();
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryType);
						break;
				}
				#endregion
			}
			catch (System.Exception exception)
			{
				// Exceptions are reported, not rethrown, so validation of the rest of the document
				// continues.
				validation.ReportException(this,exception);
			}
			finally
			{
				ValidationContext=null;validation.Finish(this);
			}
		}

		#region Entries
		/// <summary>Gets/sets the Type parameter (see the PDF manual for more details).</summary>
		public string EntryType{get{return GetName("Type");}set{SetName("Type",value);}}
		#endregion

		/// <summary>Resets internal caches. Any newly added child elements must be cleared here.</summary>
		public override void ClearCache()
		{
			// No child caches exist here, so only the base caches are reset.
			base.ClearCache();
		}
	}
}
