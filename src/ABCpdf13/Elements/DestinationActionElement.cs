/*
 * Presents an action dictionary whose one typed entry is a destination. The destination is read
 * through ElementFactories.AutodetectFactory and cached in mEntryD. Every instance sets
 * AnyEntryOK, Assign accepts only dictionary atoms, and Validate requires the destination and
 * validates it recursively.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using am = WebAlvetor.ABCpdf13.Internal.Internal.AutomaticResourceManager;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class DestinationActionElement : Element
	{
		#region Construction
		/// <summary>
		/// Every constructor chains here, so each instance has AnyEntryOK set.
		/// </summary>
		public DestinationActionElement() { AnyEntryOK = true; }

		public DestinationActionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		public DestinationActionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		
		public DestinationActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region Atomic assignment
		/// <summary>
		/// Rejects any atom that is not a DictAtom, even when the base assignment succeeds.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		#endregion
		#region Internal methods
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion baseVersion = base.GetEntryVersion(entry);
			if (baseVersion != PDFVersion.None) return baseVersion;
			// The destination key needs at least PDF11.
			if (entry == am.bkh(-420743909)) return PDFVersion.PDF11;
			return PDFVersion.None;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420743909));
				DestinationElement EL = EntryD;
				// An absent destination is reported as a missing required entry, and a present one
				// is validated in place.
				if (EL == null) validation.ReportMissingRequiredEntry();
				if (EL != null) EL.Validate(validation);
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
		#endregion
		#region Typed entries
		/// <summary>
		/// Reads and writes both pass AutodetectFactory. The result stays cached in mEntryD until
		/// the setter replaces it.
		/// </summary>
		public DestinationElement EntryD { get { return mEntryD ?? (mEntryD = GetElement<DestinationElement>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory));} set { mEntryD = SetElement<DestinationElement>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value); } }
		#endregion
		#region Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DestinationElement mEntryD = null;
		#endregion
	}
}
