using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Optional content usage dictionary specifying the users that are intended to view the content.
	/// </summary>
	public class OptionalContentUsageUserElement: Element
	{

		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageUserElement class.
		/// </summary>
		
		public OptionalContentUsageUserElement()
		{
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageUserElement class with the specified atom.
		/// </summary>
		/// <param name="atom">Wrapped atom.</param>
		/// <param name="host">Atom's host.</param>
		/// <exception cref="System.ArgumentException">atom cannot be inserted into specified Host.</exception>
		
		public OptionalContentUsageUserElement(Atom atom, IndirectObject host) : this()
		{
			// Assign rejects any atom that is not a dictionary, so a wrong atom type surfaces here
			// as an ArgumentException.
			if (!Assign(atom, host))
				throw new ArgumentException(XRef.CantAddAtom);
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageUserElement class with the specified indirect object.
		/// </summary>
		/// <param name="obj">Indirect object wrapped.</param>
		/// <exception cref="System.ArgumentException">obj cannot be inserted into its Host.</exception>
		
		public OptionalContentUsageUserElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRef.CantAddObject);
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageUserElement class.
		/// </summary>
		/// <param name="relation">relation's host receives the new element.</param>
		/// <param name="options">Options controlling the relocation.</param>
		
		public OptionalContentUsageUserElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options change the flag; Default keeps the
			// constructor's setting.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}


		/// <summary>
		/// Associates OptionalContentUsageUserElement with matching atom.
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
			return Clone<OptionalContentUsageUserElement>(this, Indirect);
		}

		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both Type and Name are required; they are appended after the inherited entries.
			entries.AddRange(new string[] {"Type", "Name"});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base class versions take precedence; Type and Name are resolved only when the base
			// reports Unknown.
			var v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown)
				return v;
			if (entry == "Type" || entry == "Name")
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
				validation.Start("Type");
				var v_Type = EntryType;
				if (v_Type == null)
					validation.ReportMissingRequiredEntry();
				// The value test skips null, so a missing Type produces only the missing-entry
				// report.
				if (v_Type != "Ind" && v_Type != "Ttl" && v_Type != "Org" && v_Type != null)
					validation.ReportIncorrectEntryValue(v_Type);
				validation.Start("Name");
				var v_Name = EntryName;
				// A missing Name array is reported, and the element loop below is then skipped
				// because the array is null.
				if (v_Name == null)
					validation.ReportMissingRequiredEntry();
				var all_Name = v_Name;
				if (all_Name != null)
				{
					var c = all_Name.Count;
					try
					{
						// The array wrapper shares this element's context while its items are
						// read, and the finally block clears it even if a read throws.
						mEntryName.ValidationContext = ValidationContext;
						for (var i = 0; i < c; i++)
						{
							var i_Name = all_Name[i];
						}
					}
					finally { mEntryName.ValidationContext = null; }
				}
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}


		/// <summary>
		/// Type entry, a required name describing the users that can view the content.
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


		/// <summary>
		/// Name entry, a required array of strings.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryName;

		public System.Collections.Generic.IList<string> EntryName
		{
			get
			{
				// Cached after the first read; ClearCache drops the cache so the next get reads
				// the dictionary again.
				if (mEntryName == null)
					mEntryName = GetAtomicArrayElement<string>("Name", true, AtomicTypes.Strings);
				return mEntryName;
			}
			set
			{
				// The setter returns the wrapper now backing the entry, which replaces the cached
				// one.
				mEntryName = SetAtomicArrayElement("Name", AtomicTypes.Strings, mEntryName, value);
			}
		}


		/// <summary>
		/// Clears state to reflect the underlying dictionary.
		/// </summary>
		
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached array keeps EntryName from returning a wrapper over a dictionary
			// that has since changed.
			mEntryName = null;
		}
		
	}
}
