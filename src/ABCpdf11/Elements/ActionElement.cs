/*
 * Wraps a PDF dictionary as an action and checks it: the constructors bind it to an existing atom
 * or object, or create a new one in the host of a related element, and refuse anything that is not
 * a dictionary. Validate walks the Type, S and Next entries in turn, reporting problems to the
 * Validation object rather than throwing. The Next array is read lazily and cached in mEntryNext
 * until ClearCache drops it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	#region ActionElement
	public class ActionElement : Element
	{
		#region ctors
		public ActionElement()
		{
		}

		public ActionElement(Atom atom, IndirectObject host) : this()
		{
			// Throws rather than leave a half-bound element when Assign rejects the atom, for
			// example when it is not a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(Utility.ThemeResources.AssignAtomToElementIncompatibleError());
		}

		public ActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Utility.ThemeResources.AssignIndirectObjectToElementIncompatibleError());
		}

		/// <summary>
		/// With CreationOptions.Default neither branch runs, so Indirect keeps whatever value it
		/// already had before Create.
		/// </summary>
		public ActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Base binding must succeed and the bound atom must be a dictionary; an array or name
			// atom yields false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return Clone<ActionElement>(this, Indirect);
		}
		#endregion

		#region IsValid
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S is the only key this type adds to the base list of required entries.
			entries.AddRange(new string[]{
											 "S",
										 });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var v = base.GetEntryVersion(entry);
			// A version known to the base class wins; only unknown keys fall through to this
			// table, and keys not listed here return the default version.
			if (v != default(PDFVersion))
				return v;

			if (entry == "Type")
				v = PDFVersion.PDF10;
			else if (entry == "S")
				v = PDFVersion.PDF10;
			else if (entry == "Next")
				v = PDFVersion.PDF12;
			return v;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called even when Start
				// declines.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

#region Type
				validation.Start("Type");
				var entryType = EntryType;
				switch (entryType)
				{
					case "Action":
						break;
					default:
						if (entryType != null)
							validation.ReportIncorrectEntryValue(entryType);
						break;
				}
#endregion
#region S
				// A missing S is reported as a missing required entry; any name outside the list
				// below is reported as an incorrect value.
				validation.Start("S");
				var entryS = EntryS;
				if (entryS == null)
				{ validation.ReportMissingRequiredEntry(); }
				else
					switch (entryS)
					{
						case "Raw":
						case "URI":
						case "Trans":
						case "Rendition":
						case "GoTo":
						case "Hide":
						case "GoToR":
						case "GoToE":
						case "Sound":
						case "Movie":
						case "Named":
						case "Thread":
						case "GoToDp":
						case "Launch":
						case "Trigger":
						case "GoTo3DView":
						case "ImportData":
						case "JavaScript":
						case "SubmitForm":
						case "ResetForm":
						case "RichMedia":
						case "SetOCGState":
						case "GoTo3DCameraView":
						case "RichMediaExecute":
							break;
						default:
							validation.ReportIncorrectEntryValue(entryS);
							break;
					}
#endregion
#region Next
				validation.Start("Next");
				var entryNext = EntryNext;
				if (entryNext != null)
				{
					int count = entryNext.Count;
					try
					{
						// mEntryNext is already filled by the EntryNext getter above, so the array
						// can share this validation context while its items validate.
						mEntryNext.ValidationContext = ValidationContext;
						for (int index = 0; index < count; index++)
						{
							var elem = entryNext[index];
							if (elem != null)
								elem.Validate(validation);
						}
					}
					finally
					{
						mEntryNext.ValidationContext = null;
					}
				}
#endregion
			}
			catch (Exception exception)
			{
				// Exceptions raised while reading entries are reported against this element
				// instead of escaping Validate.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries
		public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }
		public string EntryS { get { return GetName("S"); } set { SetName("S", value); } }
		/// <summary>
		/// The getter caches the array on first read; the setter stores the array it writes so
		/// later reads return it.
		/// </summary>
		public ArrayElement<ActionElement> EntryNext { get { return mEntryNext != null ? mEntryNext : mEntryNext = GetArrayElement<ActionElement>("Next", false, true, false, factory); } set { mEntryNext = SetArrayElement<ActionElement>("Next", false, true, false, factory, value); } }
		#endregion

		#region ClearCache
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached array makes the next EntryNext read rebuild it from the
			// dictionary.
			mEntryNext = null;
		}
		#endregion

		#region Elements
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<ActionElement> mEntryNext;
		#endregion

		#region factory
		static Factory factory = ElementFactories.AutodetectFactory;
		#endregion
	}
	#endregion
}
