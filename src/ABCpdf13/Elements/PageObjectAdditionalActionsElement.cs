using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using Border = WebAlvetor.ABCpdf13.Atoms.Border;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Element PageObjectAdditionalActions.
	/// </summary>
	public class PageObjectAdditionalActionsElement : Element
	{
		#region PageObjectAdditionalActions

		#region Construction

	/// <summary>
	/// Create a <see cref="PageObjectAdditionalActionsElement"/> element. 
	/// </summary>
		public PageObjectAdditionalActionsElement()
		{
		}

		/// <summary>
		/// Create a <see cref="PageObjectAdditionalActionsElement"/> element from a prototype atom.
		/// </summary>
		/// <param name="atom">Prototype atom.</param>
		/// <param name="host">The object which will host the element.</param>
		public PageObjectAdditionalActionsElement(Atom atom, IndirectObject host) : this()
		{
			// Construction fails unless the atom is a dictionary that the base accepts.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Create a <see cref="PageObjectAdditionalActionsElement"/> for the given indirect object.
		/// </summary>
		/// <param name="obj">Indirect object.</param>
		public PageObjectAdditionalActionsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Create a new <see cref="PageObjectAdditionalActionsElement"/> based on the host of an existing element.
		/// </summary>
		/// <param name="relation">Linked element.</param>
		/// <param name="options">Creation options.</param>
		public PageObjectAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only explicit Indirect or Direct options change the Indirect setting; Default leaves
			// it as it is.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		#endregion
		#region Methods
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion eV = base.GetEntryVersion(entry);
			// A version already set by the base class takes precedence over these entries.
			if (eV != PDFVersion.PDF10)
			{
				return eV;
			}
			// Both action entries need PDF12, so setting either one raises the required version to
			// at least 1.2.
			if (entry == am.bkh(-420747089))
			{
				eV = PDFVersion.PDF12;
				return eV;
			}
			if (entry == am.bkh(-420743548))
			{
				eV = PDFVersion.PDF12;
			}
			return eV;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips all checks, while the finally block still pairs it with
				// Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420747089));
				ActionElement entryOVar = EntryO;
				// An absent action is allowed; a present one is validated recursively with the
				// same validation.
				if (entryOVar != null)
				{
					entryOVar.Validate(validation);
				}
				validation.Start(am.bkh(-420743548));
				ActionElement entryCVar = EntryC;
				if (entryCVar != null)
				{
					entryCVar.Validate(validation);
				}
				return;
			}
			catch (Exception exception)
			{
				// Exceptions from reading or validating actions are reported against this
				// page-actions element.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Entry O.
		/// </summary>
		/// <remarks>The entry is optional.</remarks>
		public ActionElement EntryO
		{
			get
			{
				// The action is detected by the autodetect factory and cached; ClearCache resets
				// it.
				if (mEntryO == null)
				{
					mEntryO = GetElement<ActionElement>(am.bkh(-420747089), false, ElementFactories.AutodetectFactory);
				}
				return mEntryO;
			}
			set
			{
				// The cache holds whatever element SetElement returns, so later reads see the
				// stored action.
				mEntryO = SetElement(am.bkh(-420747089), false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Entry C.
		/// </summary>
		/// <remarks>The entry is optional.</remarks>
		public ActionElement EntryC
		{
			get
			{
				if (mEntryC == null)
				{
					mEntryC = GetElement<ActionElement>(am.bkh(-420743548), false, ElementFactories.AutodetectFactory);
				}
				return mEntryC;
			}
			set
			{
				mEntryC = SetElement(am.bkh(-420743548), false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion

		#region Overrides
		public override void ClearCache()
		{
			base.ClearCache();
			// PageObjectAdditionalActions
			mEntryO = null;
			// Both cached actions are cleared so stale wrappers are not returned after the
			// dictionary changes.
			mEntryC = null;
		}
		#endregion

		#region Fields
		// PageObjectAdditionalActions
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryO;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryC;

		#endregion
		#endregion
		private static class FactoryCache
		{
#region PageObjectAdditionalActions
			public static Element.Factory ElementFactory;
#endregion
		}
	}
}
