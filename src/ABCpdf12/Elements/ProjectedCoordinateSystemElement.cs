/*
 * Wraps a dictionary atom as a typed element with three entries: it reports the version each entry
 * was introduced in and checks them during validation. Constructors either bind an existing atom
 * or indirect object, throwing when Assign fails, or create a new object in the host of a related
 * element. Validate runs between Start and Finish, sets ValidationContext only while it runs, and
 * reports exceptions rather than throwing them.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class ProjectedCoordinateSystemElement : Element
	{
		public ProjectedCoordinateSystemElement()
		{ }
		public ProjectedCoordinateSystemElement(Atom atom, IndirectObject host) : this()
		{
			if ( !Assign(atom, host) ) throw new System.ArgumentException(am.bkh(-420744256));
		}
		public ProjectedCoordinateSystemElement(IndirectObject obj) : this()
		{
			if ( !Assign(obj) ) throw new System.ArgumentException(am.bkh(-420744436));
		}
		public ProjectedCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With Default options, Indirect is left as it is; only Indirect or Direct change it
			// before Create.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create(relation.Host);
		}	
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Base.Assign runs first, and the atom is accepted only if it is also a dictionary, so
			// other kinds of atom make the binding constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#region Runtime
		public override object Clone()
		{
			return Clone<ProjectedCoordinateSystemElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]  { am.bkh(-420760090) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// Versions known to the base class win; only these three entry names are added here,
			// and any other name returns Unknown.
			if ( result != PDFVersion.Unknown ) return result;
			if ( entry == am.bkh(-420760090) ) return PDFVersion.PDF17Extension3;
			if ( entry == am.bkh(-420795585) ) return PDFVersion.PDF17Extension3;
			if ( entry == am.bkh(-420795606) ) return PDFVersion.PDF17Extension3;

			return result;
		}
		
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning early still reaches the finally block, so Finish runs for every Start.
				if ( !validation.Start(this) ) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420760090));
				string sType = EntryType;
				if ( sType == null ) validation.ReportMissingRequiredEntry();
				// A null type is reported once, as missing, and not also as incorrect.
				if ( sType != am.bkh(-420790340) && sType != null ) validation.ReportIncorrectEntryValue(sType);
				
				validation.Start(am.bkh(-420795585));
				// These entries are read but not range-checked; any exception thrown while reading
				// them goes to ReportException.
				int? obEPSG = EntryEPSG;
				
				validation.Start(am.bkh(-420795606));
				string sWKT = EntryWKT;
			}
			catch (System.Exception ex)	{ validation.ReportException(this, ex); }
			finally
			{
				// This is cleared in finally so that an exception does not leave the context set.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		public string EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }
		public int? EntryEPSG { get { return GetNum(am.bkh(-420795585)); } set { SetNum(am.bkh(-420795585), value); } }
		public string EntryWKT { get { return GetString(am.bkh(-420795606)); } set { SetString(am.bkh(-420795606), value); } }
		#endregion
		#region Cache
		public override void ClearCache()
		{
			base.ClearCache();
		}
		#endregion
	}
}
