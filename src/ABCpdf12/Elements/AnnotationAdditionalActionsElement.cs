/*
 * Wraps a dictionary of up to ten optional actions, each exposed through its own Entry property
 * and decoded as an ActionElement by the autodetecting element factory. Construction follows the
 * usual pattern of wrapping a dictionary atom or creating a new one in a related element's host.
 * Getters cache the element on first read, setters store what SetElement returns, and ClearCache
 * empties every cache. Validate visits the entries in a fixed order and hands each present action
 * to ActionElement.Validate, while GetEntryVersion maps each key to a PDFVersion.
 */
using ns2;
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class AnnotationAdditionalActionsElement : Element
	{
		/// <summary>
		/// Lazily filled caches, one per action entry. None is required, and Validate treats a null
		/// from a getter as nothing to check.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryE;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryX;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryD;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryU;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryFo;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryBl;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryPO;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryPC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryPV;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryPI;

		public AnnotationAdditionalActionsElement()
		{
		}

		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, for example because it is not a
		/// dictionary.
		/// </summary>
		public AnnotationAdditionalActionsElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Wraps an indirect object; a rejected object also ends in ArgumentException.
		/// </summary>
		public AnnotationAdditionalActionsElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// The new dictionary is created in relation's host, so relation must be non-null because
		/// its Host is read.
		/// </summary>
		public AnnotationAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// Only a dictionary atom is accepted, after the base Assign has succeeded.
		/// </summary>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			if (base.Assign(atom, host))
			{
				return base.Atom is DictAtom;
			}
			return false;
		}

		/// <summary>
		/// Clones through Element.Clone, keeping whether this element is indirect.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone(this, base.Indirect);
		}

		/// <summary>
		/// A non-default base answer wins, and a null name returns the default. One-character names
		/// are settled by the switch alone: 'D' gives PDF12, while 'Q' falls through to the default
		/// without reaching the longer-key tests below.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != default(PDFVersion))
			{
				return entryVersion;
			}
			if (entry == null)
			{
				return entryVersion;
			}
			if (entry.Length == 1)
			{
				switch (entry[0])
				{
				case 'D':
				case 'E':
				case 'U':
				case 'X':
					return PDFVersion.PDF12;
				}
				return entryVersion;
			}
			// Keys read by EntryFo and EntryBl give PDF12, and those read by EntryPO, EntryPC,
			// EntryPV and EntryPI give PDF15. Any other name gets the default.
			if (entry == am.bkh(-420743711) || entry == am.bkh(-420743714))
			{
				return PDFVersion.PDF12;
			}
			if (entry == am.bkh(-420743721) || entry == am.bkh(-420743732) || entry == am.bkh(-420743739) || entry == am.bkh(-420743886))
			{
				return PDFVersion.PDF15;
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines, the return still passes through finally, which clears the
				// context and calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				// Each Start names the entry about to be checked before its getter runs. None of
				// the ten is required, so a missing one is skipped without a report.
				validation.Start(am.bkh(-420743893));
				ActionElement entryE = EntryE;
				if (entryE != null)
				{
					entryE.Validate(validation);
				}
				validation.Start(am.bkh(-420743901));
				ActionElement entryX = EntryX;
				if (entryX != null)
				{
					entryX.Validate(validation);
				}
				validation.Start(am.bkh(-420743909));
				ActionElement entryD = EntryD;
				if (entryD != null)
				{
					entryD.Validate(validation);
				}
				validation.Start(am.bkh(-420743917));
				ActionElement entryU = EntryU;
				if (entryU != null)
				{
					entryU.Validate(validation);
				}
				validation.Start(am.bkh(-420743711));
				ActionElement entryFo = EntryFo;
				if (entryFo != null)
				{
					entryFo.Validate(validation);
				}
				validation.Start(am.bkh(-420743714));
				ActionElement entryBl = EntryBl;
				if (entryBl != null)
				{
					entryBl.Validate(validation);
				}
				validation.Start(am.bkh(-420743721));
				ActionElement entryPO = EntryPO;
				if (entryPO != null)
				{
					entryPO.Validate(validation);
				}
				validation.Start(am.bkh(-420743732));
				ActionElement entryPC = EntryPC;
				if (entryPC != null)
				{
					entryPC.Validate(validation);
				}
				validation.Start(am.bkh(-420743739));
				ActionElement entryPV = EntryPV;
				if (entryPV != null)
				{
					entryPV.Validate(validation);
				}
				validation.Start(am.bkh(-420743886));
				ActionElement entryPI = EntryPI;
				if (entryPI != null)
				{
					entryPI.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// An exception from any getter or nested Validate is reported against this element
				// and stops the remaining entries.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Like the other nine action properties, the getter reads the entry once and serves the
		/// cached element afterwards. The setter writes through SetElement and caches its result.
		/// </summary>
		public ActionElement EntryE
		{
			get
			{
				if (mEntryE == null)
				{
					mEntryE = GetElement<ActionElement>(am.bkh(-420743893), required: false, ElementFactories.AutodetectFactory);
				}
				return mEntryE;
			}
			set
			{
				mEntryE = SetElement(am.bkh(-420743893), required: false, ElementFactories.AutodetectFactory, value);
			}
		}

		public ActionElement EntryX
		{
			get
			{
				if (mEntryX == null)
				{
					mEntryX = GetElement<ActionElement>(am.bkh(-420743901), required: false, ElementFactories.AutodetectFactory);
				}
				return mEntryX;
			}
			set
			{
				mEntryX = SetElement(am.bkh(-420743901), required: false, ElementFactories.AutodetectFactory, value);
			}
		}

		public ActionElement EntryD
		{
			get
			{
				if (mEntryD == null)
				{
					mEntryD = GetElement<ActionElement>(am.bkh(-420743909), required: false, ElementFactories.AutodetectFactory);
				}
				return mEntryD;
			}
			set
			{
				mEntryD = SetElement(am.bkh(-420743909), required: false, ElementFactories.AutodetectFactory, value);
			}
		}

		public ActionElement EntryU
		{
			get
			{
				if (mEntryU == null)
				{
					mEntryU = GetElement<ActionElement>(am.bkh(-420743917), required: false, ElementFactories.AutodetectFactory);
				}
				return mEntryU;
			}
			set
			{
				mEntryU = SetElement(am.bkh(-420743917), required: false, ElementFactories.AutodetectFactory, value);
			}
		}

		public ActionElement EntryFo
		{
			get
			{
				if (mEntryFo == null)
				{
					mEntryFo = GetElement<ActionElement>(am.bkh(-420743711), required: false, ElementFactories.AutodetectFactory);
				}
				return mEntryFo;
			}
			set
			{
				mEntryFo = SetElement(am.bkh(-420743711), required: false, ElementFactories.AutodetectFactory, value);
			}
		}

		public ActionElement EntryBl
		{
			get
			{
				if (mEntryBl == null)
				{
					mEntryBl = GetElement<ActionElement>(am.bkh(-420743714), required: false, ElementFactories.AutodetectFactory);
				}
				return mEntryBl;
			}
			set
			{
				mEntryBl = SetElement(am.bkh(-420743714), required: false, ElementFactories.AutodetectFactory, value);
			}
		}

		public ActionElement EntryPO
		{
			get
			{
				if (mEntryPO == null)
				{
					mEntryPO = GetElement<ActionElement>(am.bkh(-420743721), required: false, ElementFactories.AutodetectFactory);
				}
				return mEntryPO;
			}
			set
			{
				mEntryPO = SetElement(am.bkh(-420743721), required: false, ElementFactories.AutodetectFactory, value);
			}
		}

		public ActionElement EntryPC
		{
			get
			{
				if (mEntryPC == null)
				{
					mEntryPC = GetElement<ActionElement>(am.bkh(-420743732), required: false, ElementFactories.AutodetectFactory);
				}
				return mEntryPC;
			}
			set
			{
				mEntryPC = SetElement(am.bkh(-420743732), required: false, ElementFactories.AutodetectFactory, value);
			}
		}

		public ActionElement EntryPV
		{
			get
			{
				if (mEntryPV == null)
				{
					mEntryPV = GetElement<ActionElement>(am.bkh(-420743739), required: false, ElementFactories.AutodetectFactory);
				}
				return mEntryPV;
			}
			set
			{
				mEntryPV = SetElement(am.bkh(-420743739), required: false, ElementFactories.AutodetectFactory, value);
			}
		}

		public ActionElement EntryPI
		{
			get
			{
				if (mEntryPI == null)
				{
					mEntryPI = GetElement<ActionElement>(am.bkh(-420743886), required: false, ElementFactories.AutodetectFactory);
				}
				return mEntryPI;
			}
			set
			{
				mEntryPI = SetElement(am.bkh(-420743886), required: false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Clears all ten caches after the base cache, so each getter re-reads its entry on next
		/// use.
		/// </summary>
		public override void ClearCache()
		{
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
	}
}
