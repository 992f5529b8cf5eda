using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Element that encapsulates a signature field time stamp dictionary.
	/// </summary>
	public class SignatureFieldTimeStampElement : Element
	{
		/// <summary>
		/// Constructs a new element.
		/// </summary>
		public SignatureFieldTimeStampElement()
		{
		}
		/// <summary>
		/// Constructs a element that points to an existing object represented by an atom.
		/// </summary>
		/// <param name="atom">The atom representing the element to work with.</param>
		/// <param name="host">The indirect object that hosts the original atom.</param>
		/// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
		public SignatureFieldTimeStampElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		/// <summary>
		/// Constructs an element that points to an existing resolvable indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to work with. The content should be a dictionary.</param>
		/// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
		public SignatureFieldTimeStampElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		/// <summary>
		/// Constructs an element that points to a new object created in the same document as the relation element.
		/// </summary>
		/// <param name="relation">The relation element that will be used to determine the document that will host the new element.</param>
		/// <param name="options">The options for creation.</param>
		/// <seealso cref="Element.Create(Doc)"/>
		public SignatureFieldTimeStampElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Sets the atom that is the focus for this element.
		/// </summary>
		/// <param name="atom">The atom to work with. The content should be a dictionary.</param>
		/// <param name="host">The indirect object that hosts the atom.</param>
		/// <returns>True if the atom is a dictionary.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Clones the element - an alternative to <see cref="WebAlvetor.ABCpdf11.Doc.Clone(Element)"/>.
		/// </summary>
		/// <returns>A new element.</returns>
		/// <seealso cref="WebAlvetor.ABCpdf11.Doc.Clone(Element)"/>
		public override object Clone()
		{
			return Clone<SignatureFieldTimeStampElement>(this, Indirect);
		}
		#region Operations
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The required entry here is the URL entry, whose version is
			// also checked below.
			entries.AddRange(new string[] { am.bkh(-420745529), });
		}
		/// <summary>
		/// Gets the lowest PDF version in which the given entry was used.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// Entries already dated by the base class keep that version.
			if(version != 0) return version;
			if(entry == am.bkh(-420745529))
			{
				version = PDFVersion.PDF10;
			}
			else if(entry == am.bkh(-420745576))
			{
				version = PDFVersion.PDF10;
			}
			return version;
		}
		/// <summary>
		/// Tests the element according to the rules of PDF ISO-32000 or a particular validation regime, reporting the results.
		/// </summary>
		/// <param name="validation">The validation object with which to report the progress.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A skipped element still reaches Finish through the finally block.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420745529));
				// Values are read so that any read failure is reported through ReportException,
				// but they are not range-checked.
				var EntryURL = this.EntryURL;
				validation.Start(am.bkh(-420745576));
				var EntryFf = this.EntryFf;
			}
			catch(Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries
		/// <summary>
		/// Gets and sets the URL entry.
		/// </summary>
		public string EntryURL
		{
			get { return GetString(am.bkh(-420745529)); }
			set { SetString(am.bkh(-420745529), value); }
		}
		/// <summary>
		/// Gets and sets the Ff entry.
		/// </summary>
		/// <seealso cref="AANumeric.SignatureSeedFlags12Type"/>
		public int? EntryFf
		{
			get { return GetNum(am.bkh(-420745576)); }
			set { SetNum(am.bkh(-420745576), value); }
		}
		#endregion

		#region Caching
		/// <summary>
		/// Clears any local caches, allowing another element to take ownership using the same underlying atoms.
		/// </summary>
		public override void ClearCache()
		{
			// This element caches nothing itself, so only the base cache is cleared.
			base.ClearCache();
		}
		#endregion
	}
}
