using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Optional content usage dictionary holding the language.
	/// </summary>
	public class OptionalContentUsageLanguageElement: Element
	{

		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageLanguageElement class.
		/// </summary>
		
		public OptionalContentUsageLanguageElement()
		{
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageLanguageElement class with the specified atom.
		/// </summary>
		/// <param name="atom">Wrapped atom.</param>
		/// <param name="host">Atom's host.</param>
		/// <exception cref="System.ArgumentException">atom cannot be inserted into specified Host.</exception>
		
		public OptionalContentUsageLanguageElement(Atom atom, IndirectObject host) : this()
		{
			// Assign rejects any atom that is not a dictionary, so a wrong atom type surfaces here
			// as an ArgumentException.
			if (!Assign(atom, host))
				throw new ArgumentException(XRef.CantAddAtom);
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageLanguageElement class with the specified indirect object.
		/// </summary>
		/// <param name="obj">Indirect object wrapped.</param>
		/// <exception cref="System.ArgumentException">obj cannot be inserted into its Host.</exception>
		
		public OptionalContentUsageLanguageElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRef.CantAddObject);
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageLanguageElement class.
		/// </summary>
		/// <param name="relation">relation's host receives the new element.</param>
		/// <param name="options">Options controlling the relocation.</param>
		
		public OptionalContentUsageLanguageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options change the flag; Default keeps the
			// constructor's setting.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The dictionary is created in the relation's host; linking it into an entry is up to
			// the caller.
			Create(relation.Host);
		}


		/// <summary>
		/// Associates OptionalContentUsageLanguageElement with matching atom.
		/// </summary>
		/// <param name="atom">Atom to take.</param>
		/// <param name="host">IndirectObject in which atom is contained.</param>
		/// <returns>True if atom could be assigned, False otherwise.</returns>
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Base assignment must succeed and the resulting atom must be a dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates the same kind of element as this one.
		/// </summary>
		/// <returns>New element with data copied from this one.</returns>
		
		public override object Clone()
		{
			return Clone<OptionalContentUsageLanguageElement>(this, Indirect);
		}

		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The base list is filled first so this class adds Lang to it, not in place of it.
			entries.AddRange(new string[] {"Lang"});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base class versions take precedence; Lang and Preferred are resolved only when the
			// base reports Unknown.
			var v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown)
				return v;
			if (entry == "Lang" || entry == "Preferred")
				v = PDFVersion.PDF10;
			return v;
		}


		/// <summary>
		/// Validates the integrity of this element.
		/// </summary>
		/// <param name="validation">Used to manage validation context, and report results.</param>
		
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false this element has already been handled in this pass and
				// is skipped.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Lang");
				// A missing Lang is reported, but checking continues so Preferred is still
				// examined.
				if (EntryLang == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Preferred");
				var v_Preferred = EntryPreferred;
				// A missing Preferred is accepted; only a present value other than ON or OFF is
				// reported.
				if (v_Preferred != "ON" && v_Preferred != "OFF" && v_Preferred != null)
					validation.ReportIncorrectEntryValue(v_Preferred);
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}


		/// <summary>
		/// Lang entry, a required string.
		/// </summary>

		
		public string EntryLang
		{
			get
			{
				return GetString("Lang");
			}
			set
			{
				SetString("Lang", value);
			}
		}


		/// <summary>
		/// Preferred entry, a name that is ON or OFF.
		/// </summary>

		
		public string EntryPreferred
		{
			get
			{
				return GetName("Preferred");
			}
			set
			{
				SetName("Preferred", value);
			}
		}


		/// <summary>
		/// Clears state to reflect the underlying dictionary.
		/// </summary>
		
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}
}
