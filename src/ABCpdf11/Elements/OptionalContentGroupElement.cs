using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Delegates;
using WebAlvetor.ABCpdf11.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents an optional content group element
	/// </summary>
	public class OptionalContentGroupElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryIntent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageElement mEntryUsage;

		/// <summary>
		/// Default constructor
		/// </summary>
		public OptionalContentGroupElement() :
			base()
		{
			// A group is created as an indirect object by default; the relation constructor below
			// may override this when its options say Direct.
			Indirect = true;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="atom">internal, do not use</param>
		/// <param name="host">internal, do not use</param>
		/// <exception cref="ArgumentException">internal, do not use</exception>
		public OptionalContentGroupElement(Atom atom, IndirectObject host) :
			this()
		{
			// Throws rather than leaving a half-assigned element, so callers never hold a wrapper
			// over a non-dictionary atom.
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(-420744256));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="obj">internal, do not use</param>
		/// <exception cref="ArgumentException">internal, do not use</exception>
		public OptionalContentGroupElement(IndirectObject obj) :
			this()
		{
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(-420744436));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="relation">internal, do not use</param>
		/// <param name="options">internal, do not use</param>
		public OptionalContentGroupElement(Element relation, CreationOptions options = CreationOptions.Default) :
			this()
		{
			// Default leaves the Indirect choice from the default constructor, so a group stays
			// indirect unless Direct is asked for.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Succeeds only if the base accepts the atom and the resulting atom is a dictionary;
			// any other atom type makes the constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// This element clones itself. This override is used internally by other elements.
		/// </summary>
		/// <returns>a clone of the element</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both keys listed here are treated as required; Validate reports only these two as
			// missing.
			entries.AddRange(new string[] { StringTable.Get(-420760090), StringTable.Get(-420805212) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			// A base answer above PDF10 wins; every entry of this class itself reports PDF10, so
			// unknown keys also fall through to PDF10.
			if (ret != PDFVersion.PDF10)
				return ret;
			if (entry == StringTable.Get(-420760090))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420805212))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420795116))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420796461))
				return PDFVersion.PDF10;
			return PDFVersion.PDF10;
		}

		/// <summary>
		/// This element validates itself.
		/// </summary>
		/// <param name="validation">element for reporting</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					// Set before the entry checks so cached child arrays can report through it;
					// the finally clears it even when a check throws.
					ValidationContext = validation;
					string s;
					validation.Start(StringTable.Get(-420760090));
					s = EntryType;
					if (s == null)
						validation.ReportMissingRequiredEntry();
					// A present Type with any other value is reported as incorrect; an absent one
					// is reported only once, as missing.
					if (s != StringTable.Get(-420743206) && s != null)
						validation.ReportIncorrectEntryValue(s);
					validation.Start(StringTable.Get(-420805212));
					if (EntryName == null)
						validation.ReportMissingRequiredEntry();
					validation.Start(StringTable.Get(-420795116));
					IList<string> entryIntent = EntryIntent;
					if (entryIntent != null)
					{
						int entryIntentCount = entryIntent.Count;
						try
						{
							// The cached array is given the context only while its items are read,
							// and the finally restores null so no later access reports into this
							// run.
							mEntryIntent.ValidationContext = ValidationContext;
							for (int k = 0; k < entryIntentCount; k++)
							{
								s = entryIntent[k];
								// Null items and the two accepted names pass; any other name is
								// reported but the loop continues, so every bad item is listed.
								if (s != StringTable.Get(-420745245) && s != StringTable.Get(-420796544) && s != null)
									validation.ReportIncorrectEntryValue(s);
							}
						}
						finally
						{
							mEntryIntent.ValidationContext = null;
						}
					}
					validation.Start(StringTable.Get(-420796461));
					OptionalContentUsageElement entryUsage = EntryUsage;
					if (entryUsage != null)
						entryUsage.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				// Exceptions from any entry are reported instead of propagating, so one broken
				// entry does not abort validation of the document.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				// Finish runs even when Start returned false, pairing every Start(this) call.
				validation.Finish(this);
			}
		}

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "Type" entry value. Type of PDF object that the dictionary describes; if present, must be "OCG" for an optional content group.
		/// </summary>
		/// <remarks>PDF2.0, Optional, name</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public string EntryType
		{
			get { return GetName(StringTable.Get(-420760090)); }
			set { SetName(StringTable.Get(-420760090), value); }
		}
#pragma warning restore CS1570

		/// <summary>
		/// Gets or sets the "Name" entry value. The name of the optional content group, suitable for presentation in a viewer application's user interface.
		/// </summary>
		/// <remarks>PDF2.0, Required, text string</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public string EntryName
		{
			get { return GetString(StringTable.Get(-420805212)); }
			set { SetString(StringTable.Get(-420805212), value); }
		}

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "Intent" entry value. The intent(s) of the optional content group, which may be used by a conforming reader to determine whether to display content whose state would otherwise make it invisible.
		/// </summary>
		/// <remarks>PDF2.0, Optional, array of names (PDF 1.6)</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public IList<string> EntryIntent
		{
			get
			{
				// Created once and cached; ClearCache must drop it if the underlying dictionary
				// changes.
				if (mEntryIntent == null)
					mEntryIntent = GetAtomicArrayElement<string>(StringTable.Get(-420795116), true, AtomicTypes.Names);
				return mEntryIntent;
			}
			set
			{
				// The setter returns the new cached wrapper, keeping the field in step with the
				// stored entry.
				mEntryIntent = SetAtomicArrayElement<string>(StringTable.Get(-420795116), AtomicTypes.Names, mEntryIntent, value);
			}
		}
#pragma warning restore CS1570

		/// <summary>
		/// Gets or sets the "Usage" entry value. Usage information for the optional content group, consisting of further subdictionaries to clearly break down the possible uses of the content group.
		/// </summary>
		/// <remarks>PDF2.0, Optional, dictionary</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public OptionalContentUsageElement EntryUsage
		{
			get
			{
				if (mEntryUsage == null)
					mEntryUsage = GetElement<OptionalContentUsageElement>(StringTable.Get(-420796461), false, null);
				return mEntryUsage;
			}
			set
			{
				mEntryUsage = SetElement(StringTable.Get(-420796461), false, null, value);
			}
		}
#pragma warning restore CS1570

		/// <summary>
		/// Clears the cached entry elements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Cached wrappers are dropped so the next getter rereads the dictionary.
			mEntryIntent = null;
			mEntryUsage = null;
		}
	}
}
