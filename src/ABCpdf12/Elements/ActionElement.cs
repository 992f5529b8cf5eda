/*
 * Wraps a dictionary atom as an action, with typed access through EntryType, EntryS and EntryNext
 * and a validator for them. Each constructor either wraps an existing atom or indirect object,
 * throwing if it is rejected, or creates a new dictionary in another element's host. EntryNext is
 * read lazily into mEntryNext and cached until ClearCache runs. Validate walks the next actions
 * recursively, sharing one Validation instance.
 */
using ns2;
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class ActionElement : Element
	{
		/// <summary>
		/// Cache for EntryNext. Null means not yet read, so the getter fetches it from the
		/// dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ActionElement> mEntryNext;

		public ActionElement()
		{
		}

		public ActionElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		public ActionElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// CreationOptions.Default leaves the base Indirect setting as it is; only Indirect and
		/// Direct override it before Create builds the dictionary.
		/// </summary>
		public ActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				base.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				base.Indirect = false;
			}
			Create(relation.Host);
		}

		/// <summary>
		/// Accepts the atom only when the base accepts it and it is a dictionary atom, so any other
		/// kind makes the constructors above throw.
		/// </summary>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			if (base.Assign(atom, host))
			{
				return base.Atom is DictAtom;
			}
			return false;
		}

		public override object Clone()
		{
			return Element.Clone(this, base.Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[1] { am.bkh(-420750033) });
		}

		/// <summary>
		/// A non-default answer from the base wins. Otherwise the keys of EntryType and EntryS map
		/// to PDF10, the EntryNext key to PDF12, and any other name gets the default.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != default(PDFVersion))
			{
				return entryVersion;
			}
			if (entry == am.bkh(-420760090) || entry == am.bkh(-420750033))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420744381))
			{
				return PDFVersion.PDF12;
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called even when Start
				// declines this element.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				// A missing type is accepted; a present one must equal the single allowed name.
				if (entryType != am.bkh(-420744002) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkh(-420750033));
				string entryS = EntryS;
				if (entryS == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryS != null)
				{
					// A present EntryS must exactly match one of these twenty names.
					string[] validTypes = new string[]
					{
						am.bkh(-420744021),
						am.bkh(-420744026),
						am.bkh(-420744035),
						am.bkh(-420744055),
						am.bkh(-420744059),
						am.bkh(-420743951),
						am.bkh(-420743955),
						am.bkh(-420743975),
						am.bkh(-420744141),
						am.bkh(-420743979),
						am.bkh(-420743994),
						am.bkh(-420744087),
						am.bkh(-420744181),
						am.bkh(-420744072),
						am.bkh(-420744166),
						am.bkh(-420744114),
						am.bkh(-420744098),
						am.bkh(-420743764),
						am.bkh(-420744148),
						am.bkh(-420743746)
					};
					if (Array.IndexOf(validTypes, entryS) < 0)
					{
						validation.ReportIncorrectEntryValue(entryS);
					}
				}
				validation.Start(am.bkh(-420744381));
				ArrayElement<ActionElement> entryNext = EntryNext;
				if (entryNext != null)
				{
					int count = entryNext.Count;
					try
					{
						// The cached array shares this element's context while its items validate.
						// It loses that context in finally, even if an item throws.
						mEntryNext.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							ActionElement actionElement = entryNext[i];
							if (actionElement != null)
							{
								actionElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryNext.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(am.bkh(-420760090));
			}
			set
			{
				SetName(am.bkh(-420760090), value);
			}
		}

		public string EntryS
		{
			get
			{
				return GetName(am.bkh(-420750033));
			}
			set
			{
				SetName(am.bkh(-420750033), value);
			}
		}

		public ArrayElement<ActionElement> EntryNext
		{
			get
			{
				if (mEntryNext == null)
				{
					mEntryNext = GetArrayElement<ActionElement>(am.bkh(-420744381), false, true, false, ElementFactories.AutodetectFactory);
				}
				return mEntryNext;
			}
			set
			{
				mEntryNext = SetArrayElement(am.bkh(-420744381), false, true, false, ElementFactories.AutodetectFactory, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryNext = null;
		}
	}
}
