/*
 * Wraps a PDF dictionary that maps trigger keys to actions and validates it. Construction binds it
 * to an existing dictionary atom or object, or creates a new one in a related element's host. Ten
 * optional keys each hold an ActionElement; Validate visits them in a fixed order, names each key
 * in the Validation object first, then validates the action if one is present. Every action is
 * read through a getter that caches it in a matching protected field until ClearCache resets all
 * ten. No key is required, so an empty dictionary produces no missing-entry reports from this
 * class.
 */
using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	#region AnnotationAdditionalActionsElement
	public class AnnotationAdditionalActionsElement : Element
	{
		#region ctors
		public AnnotationAdditionalActionsElement()
		{
		}

		public AnnotationAdditionalActionsElement(Atom atom, IndirectObject host) : this()
		{
			// Throws rather than keep an element whose Assign failed, for example when the atom is
			// not a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(Utility.ThemeResources.AssignAtomToElementIncompatibleError());
		}

		public AnnotationAdditionalActionsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Utility.ThemeResources.AssignIndirectObjectToElementIncompatibleError());
		}

		/// <summary>
		/// With CreationOptions.Default both checks are skipped and Indirect is left as it was
		/// before Create.
		/// </summary>
		public AnnotationAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Assign
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Binding holds only when the base succeeds and the atom is a dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return Clone<AnnotationAdditionalActionsElement>(this, Indirect);
		}
		#endregion

		#region IsValid
		public override PDFVersion GetEntryVersion(string entry)
		{
			var v = base.GetEntryVersion(entry);
			if (v != default(PDFVersion))
				return v;

			// Reached only when the base class gave no version. E, X, D, U, Fo and Bl map to PDF
			// 1.2; PO, PC, PV and PI map to PDF 1.5; any other key keeps the default version. For
			// example "Fo" yields PDF12 and "Q" yields the default.
			switch (entry)
			{
				case "E":
					v = PDFVersion.PDF12;
					break;
				case "X":
					v = PDFVersion.PDF12;
					break;
				case "D":
					v = PDFVersion.PDF12;
					break;
				case "U":
					v = PDFVersion.PDF12;
					break;
				case "Fo":
					v = PDFVersion.PDF12;
					break;
				case "Bl":
					v = PDFVersion.PDF12;
					break;
				case "PO":
					v = PDFVersion.PDF15;
					break;
				case "PC":
					v = PDFVersion.PDF15;
					break;
				case "PV":
					v = PDFVersion.PDF15;
					break;
				case "PI":
					v = PDFVersion.PDF15;
					break;
			}
			return v;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines, the method returns, but the finally block still clears the
				// context and calls Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

#region E
				// Each key is named in the validation before its value is read, and an absent
				// action is silently skipped.
				validation.Start("E");
				var entryE = EntryE;
				if (entryE != null)
					entryE.Validate(validation);
#endregion
#region X
				validation.Start("X");
				var entryX = EntryX;
				if (entryX != null)
					entryX.Validate(validation);
#endregion
#region D
				validation.Start("D");
				var entryD = EntryD;
				if (entryD != null)
					entryD.Validate(validation);
#endregion
#region U
				validation.Start("U");
				var entryU = EntryU;
				if (entryU != null)
					entryU.Validate(validation);
#endregion
#region Fo
				validation.Start("Fo");
				var entryFo = EntryFo;
				if (entryFo != null)
					entryFo.Validate(validation);
#endregion
#region Bl
				validation.Start("Bl");
				var entryBl = EntryBl;
				if (entryBl != null)
					entryBl.Validate(validation);
#endregion
#region PO
				validation.Start("PO");
				var entryPO = EntryPO;
				if (entryPO != null)
					entryPO.Validate(validation);
#endregion
#region PC
				validation.Start("PC");
				var entryPC = EntryPC;
				if (entryPC != null)
					entryPC.Validate(validation);
#endregion
#region PV
				validation.Start("PV");
				var entryPV = EntryPV;
				if (entryPV != null)
					entryPV.Validate(validation);
#endregion
#region PI
				validation.Start("PI");
				var entryPI = EntryPI;
				if (entryPI != null)
					entryPI.Validate(validation);
#endregion
			}
			catch (Exception exception)
			{
				// Any exception from reading or validating an entry is reported against this
				// element, and the entries after it are not checked.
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
		/// <summary>
		/// Each getter reads the action through the shared autodetecting factory on first access
		/// and caches it; each setter caches the element it writes.
		/// </summary>
		public ActionElement EntryE { get { return mEntryE != null ? mEntryE : mEntryE = GetElement<ActionElement>("E", false, factory); } set { mEntryE = SetElement<ActionElement>("E", false, factory, value); } }
		public ActionElement EntryX { get { return mEntryX != null ? mEntryX : mEntryX = GetElement<ActionElement>("X", false, factory); } set { mEntryX = SetElement<ActionElement>("X", false, factory, value); } }
		public ActionElement EntryD { get { return mEntryD != null ? mEntryD : mEntryD = GetElement<ActionElement>("D", false, factory); } set { mEntryD = SetElement<ActionElement>("D", false, factory, value); } }
		public ActionElement EntryU { get { return mEntryU != null ? mEntryU : mEntryU = GetElement<ActionElement>("U", false, factory); } set { mEntryU = SetElement<ActionElement>("U", false, factory, value); } }
		public ActionElement EntryFo { get { return mEntryFo != null ? mEntryFo : mEntryFo = GetElement<ActionElement>("Fo", false, factory); } set { mEntryFo = SetElement<ActionElement>("Fo", false, factory, value); } }
		public ActionElement EntryBl { get { return mEntryBl != null ? mEntryBl : mEntryBl = GetElement<ActionElement>("Bl", false, factory); } set { mEntryBl = SetElement<ActionElement>("Bl", false, factory, value); } }
		public ActionElement EntryPO { get { return mEntryPO != null ? mEntryPO : mEntryPO = GetElement<ActionElement>("PO", false, factory); } set { mEntryPO = SetElement<ActionElement>("PO", false, factory, value); } }
		public ActionElement EntryPC { get { return mEntryPC != null ? mEntryPC : mEntryPC = GetElement<ActionElement>("PC", false, factory); } set { mEntryPC = SetElement<ActionElement>("PC", false, factory, value); } }
		public ActionElement EntryPV { get { return mEntryPV != null ? mEntryPV : mEntryPV = GetElement<ActionElement>("PV", false, factory); } set { mEntryPV = SetElement<ActionElement>("PV", false, factory, value); } }
		public ActionElement EntryPI { get { return mEntryPI != null ? mEntryPI : mEntryPI = GetElement<ActionElement>("PI", false, factory); } set { mEntryPI = SetElement<ActionElement>("PI", false, factory, value); } }
		#endregion

		#region ClearCache
		public override void ClearCache()
		{
			// Resets all ten cached actions so the next reads rebuild them from the dictionary.
			base.ClearCache();
			mEntryE = null;
			mEntryX = null;
			mEntryD = null;
			mEntryU = null;
			mEntryFo = null;
			mEntryBl = null;
			mEntryPO = null;
			mEntryPC = null;
			mEntryPV = null;
			mEntryPI = null;
		}
		#endregion

		#region Elements
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryE;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryU;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryFo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryBl;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryPO;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryPC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryPV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryPI;
		#endregion

		#region factory
		/// <summary>
		/// One factory is shared by all instances and used for every action entry.
		/// </summary>
		static Factory factory = ElementFactories.AutodetectFactory;
		#endregion
	}
	#endregion
}
