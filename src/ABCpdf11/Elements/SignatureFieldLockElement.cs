using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Element that encapsulates a signature field lock dictionary.
	/// </summary>
	public class SignatureFieldLockElement : Element
	{
		/// <summary>
		/// Constructs a new element.
		/// </summary>
		public SignatureFieldLockElement()
		{
			// The default constructor makes the element indirect, so the other constructors start
			// from indirect unless options say otherwise.
			Indirect = true;
		}
		/// <summary>
		/// Constructs a element that points to an existing object represented by an atom.
		/// </summary>
		/// <param name="atom">The atom representing the element to work with.</param>
		/// <param name="host">The indirect object that hosts the original atom.</param>
		/// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
		public SignatureFieldLockElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails for anything that does not resolve to a dictionary, so a constructed
			// element always wraps a dictionary.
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
		public SignatureFieldLockElement(IndirectObject obj) : this()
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
		public SignatureFieldLockElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default options leave the indirect setting from the parameterless constructor
			// unchanged.
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			// The new object is created in the document that hosts the relation element, not in
			// the relation element itself.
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
			// The base assignment runs first, and a non-dictionary atom still makes the result
			// false even when the base succeeds.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Clones the element - an alternative to <see cref="WebAlvetor.ABCpdf11.Doc.Clone(Element)"/>.
		/// </summary>
		/// <returns>A new element.</returns>
		/// <seealso cref="WebAlvetor.ABCpdf11.Doc.Clone(Element)"/>
		public override object Clone()
		{
			return Clone<SignatureFieldLockElement>(this, Indirect);
		}
		#region Operations
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Required entries are added after the base ones, and the missing-entry report in
			// Validate is raised only for the first of them.
			entries.AddRange(new string[] { am.bkh(-420744002), am.bkh(-420792778), });
		}
		/// <summary>
		/// Gets the lowest PDF version in which the given entry was used.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// A non-zero version from the base class wins, so entries it knows are never re-dated
			// here.
			if(version != 0) return version;
			if(entry == am.bkh(-420760090))
			{
				version = PDFVersion.PDF10;
			}
			else if(entry == am.bkh(-420744002))
			{
				version = PDFVersion.PDF10;
			}
			else if(entry == am.bkh(-420792778))
			{
				version = PDFVersion.PDF10;
			}
			else if(entry == am.bkh(-420773322))
			{
				version = PDFVersion.PDF17Extension3;
			}
			// An entry not recognised here or by the base class yields zero.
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
				// When Start returns false the element is skipped, yet the finally block still
				// calls Finish.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// The context is held only for the duration of validation and cleared in the
				// finally block, so array elements are validated against this run only.
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				var EntryType = this.EntryType;
				if(EntryType != am.bkh(-420790454) && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
				validation.Start(am.bkh(-420744002));
				var EntryAction = this.EntryAction;
				// A missing value is reported as missing once, and the null guard on the next
				// check stops it also being reported as incorrect.
				if(EntryAction == null) validation.ReportMissingRequiredEntry();
				if(EntryAction != am.bkh(-420792471) && EntryAction != am.bkh(-420792473) && EntryAction != am.bkh(-420785725) && EntryAction != null) validation.ReportIncorrectEntryValue(EntryAction);
				validation.Start(am.bkh(-420792778));
				var EntryFields = this.EntryFields;
				// The getter fills the cached array field, so the field is non-null inside this
				// block and can take the context.
				if(EntryFields != null)
				{
					var mEntryFieldsCount = EntryFields.Count;
					try
					{
						mEntryFields.ValidationContext = ValidationContext;
						for(var i = 0; i < mEntryFieldsCount; i++)
						{
							var mEntryFieldsItem = EntryFields[i];
						}
					}
					finally
					{
						// Clearing in finally keeps a stale context off the cached array even if
						// reading an item throws.
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420773322));
				var EntryP = this.EntryP;
				// Only values 1 to 3 pass; a null value fails both comparisons and is not
				// reported.
				if(EntryP < 1) validation.ReportIncorrectEntryValue(EntryP.ToString());
				if(EntryP > 3) validation.ReportIncorrectEntryValue(EntryP.ToString());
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
		/// Gets and sets the Type entry.
		/// </summary>
		/// <seealso cref="AATypes.SigFieldLock()"/>
		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}
		/// <summary>
		/// Gets and sets the Action entry.
		/// </summary>
		/// <seealso cref="AAActions"/>
		public string EntryAction
		{
			get { return GetName(am.bkh(-420744002)); }
			set { SetName(am.bkh(-420744002), value); }
		}
		/// <summary>
		/// Gets and sets the Fields entry.
		/// </summary>
		public IList<string> EntryFields
		{
			// The array wrapper is read once and cached until ClearCache runs.
			get { if(mEntryFields == null) mEntryFields = GetAtomicArrayElement<string>(am.bkh(-420792778), false, AtomicTypes.Strings); return mEntryFields; }
			set { mEntryFields = SetAtomicArrayElement(am.bkh(-420792778), AtomicTypes.Strings, mEntryFields, value); }
		}
		/// <summary>
		/// Gets and sets the P entry.
		/// </summary>
		/// <seealso cref="AANumeric.PermissionsActions12Type"/>
		public int? EntryP
		{
			get { return GetNum(am.bkh(-420773322)); }
			set { SetNum(am.bkh(-420773322), value); }
		}
		#endregion

		#region Caching
		/// <summary>
		/// Clears any local caches, allowing another element to take ownership using the same underlying atoms.
		/// </summary>
		public override void ClearCache()
		{
			// Dropping the cached array lets another element take over the same atoms without a
			// stale wrapper.
			base.ClearCache();
			mEntryFields = null;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFields;
		#endregion
	}
}
