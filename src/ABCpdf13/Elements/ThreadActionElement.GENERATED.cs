using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public partial class ThreadActionElement : ActionElement
	{
		/// <summary>
		/// Cached wrappers for F, D and B; ClearCache resets all three.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected Element mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected Element mEntryB;
		/// <summary>
		/// Unlike the other elements here, a thread action keeps the default indirect setting of
		/// its base class.
		/// </summary>
		public ThreadActionElement()
		{
		}
		public ThreadActionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Names.ExceptionElementParse);
		}
		public ThreadActionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Names.ExceptionObjectParse);
		}
		public ThreadActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#region ICloneable
		public override System.Object Clone()
		{
			return Element.Clone<ThreadActionElement>(this, Indirect);
		}
		#endregion
		#region Element
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and D are required, on top of the base required entries.
			entries.AddRange(new[]{Names.Key_S, Names.Key_D});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch(entry)
			{
				case Names.Key_S:
					return PDFVersion.PDF10;
				case WebAlvetor.ABCpdf13.Names.Key_F:
					return PDFVersion.PDF10;
				case Names.Key_D:
					return PDFVersion.PDF10;
				case Names.Key_B:
					return PDFVersion.PDF10;
				default:
				break;
			}
			return PDFVersion.None;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// 'S'
				validation.Start(Names.Key_S);
				string _entryS = EntryS;
				if (_entryS == null)
					validation.ReportMissingRequiredEntry();
				// Thread
				if (_entryS != Names.Value_Thread && _entryS != null)
					validation.ReportIncorrectEntryValue(_entryS);
				// 'F'
				validation.Start(WebAlvetor.ABCpdf13.Names.Key_F);
				FileSpecificationElement _entryF = EntryF;
				if (_entryF != null)
					_entryF.Validate(validation);
				// 'D'
				validation.Start(Names.Key_D);
				Element _entryD = EntryD;
				if (_entryD == null)
					validation.ReportMissingRequiredEntry();
				// D may be a number or a title string, so those forms are only read; any form is
				// then validated as an element.
				if (_entryD != null && _entryD.Atom is NumAtom)
					_ = ((NumAtom)_entryD.Atom).Num;
				if (_entryD != null && _entryD.Atom is StringAtom)
					_ = ((StringAtom)_entryD.Atom).Text;
				if (_entryD != null && _entryD != null)
					_entryD.Validate(validation);
				// 'B'
				validation.Start(Names.Key_B);
				Element _entryB = EntryB;
				// B may be a bead number, so that form is only read before the element is
				// validated.
				if (_entryB != null && _entryB.Atom is NumAtom)
					_ = ((NumAtom)_entryB.Atom).Num;
				if (_entryB != null && _entryB != null)
					_entryB.Validate(validation);
			}
			catch(Exception e)
			{
				 validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Public Properties
		/// <summary>
		/// <para>
		/// A file specification ABCpdf13.Elements.FileSpecificationElement
		/// giving the location of the file containing the target thread. If
		/// this entry is absent, the target thread shall be in the current
		/// document.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional.
		/// </para>
		/// </value>
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>(WebAlvetor.ABCpdf13.Names.Key_F, false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set { mEntryF = base.SetElement(WebAlvetor.ABCpdf13.Names.Key_F, false, ElementFactories.FileSpecificationFactory, value); }
		}
		/// <summary>
		/// <para>
		/// The thread to which the thread action should go. It can be identified
		/// either by means of a ABCpdf13.Elements.ThreadElement
		/// (or ABCpdf13.Atoms.NumAtom
		/// referring to it) or by its title (a ABCpdf13.Atoms.StringAtom).
		/// </para>
		/// <para>
		/// Before moving to another thread, the reader should record the
		/// current thread in a stack. This stack pushing and popping is what
		/// enables a subsequent thread action whose <c>D</c> entry contains
		/// an integer –1 to return to the previous thread stored in the
		/// stack, if any.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional.
		/// </para>
		/// </value>
		public Element EntryD
		{
			get
			{
				if (mEntryD == null)
				{
					// The raw atom is kept so that a reference stays a reference; the resolved
					// atom only decides which wrapper to build.
					Atom _entryAtom = DictAtom[Names.Key_D];
					Atom _entryResolved = Host.Resolve(_entryAtom);
					if (_entryResolved != null)
					{
						// Numbers and strings get a plain Element wrapper; anything else is
						// treated as a thread dictionary and read as an indirect reference.
						if (_entryResolved is NumAtom)
							mEntryD = new Element(_entryAtom, Host);
						else if (_entryResolved is StringAtom)
							mEntryD = new Element(_entryAtom, Host);
						else
							mEntryD = GetElement<ThreadElement>(Names.Key_D, true, null);
					}
				}
				return mEntryD;
			}
			set
			{
				// Numbers and title strings are stored directly, thread dictionaries as indirect
				// references, and other elements indirectly through the autodetect factory.
				if (value != null && value.Atom is NumAtom)
					mEntryD = base.SetElement<Element>(Names.Key_D, false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryD = base.SetElement<Element>(Names.Key_D, false, ElementFactories.AutodetectFactory, value);
				else if (value is ThreadElement)
					mEntryD = base.SetElement<ThreadElement>(Names.Key_D, true, null, value as ThreadElement);
				else if (value != null)
					mEntryD = base.SetElement<Element>(Names.Key_D, true, ElementFactories.AutodetectFactory, value);
				else
					mEntryD = base.SetElement<Element>(Names.Key_D, false, null, null);
			}
		}
		/// <summary>
		/// <para>
		/// A ABCpdf13.Elements.BeadElement that shall determine the
		/// initial bead in the target thread. It can be identified either by
		/// means of the bead dictionary itself (or ABCpdf13.Atoms.NumAtom
		/// referring to it) or by its sequence number within the thread (an
		/// integer, with the first bead having number 0).
		/// </para>
		/// <para>
		/// If this entry is absent, the first bead of the target thread shall
		/// be the target.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional.
		/// </para>
		/// </value>
		public Element EntryB
		{
			get
			{
				if (mEntryB == null)
				{
					Atom _entryAtom = DictAtom[Names.Key_B];
					Atom _entryResolved = Host.Resolve(_entryAtom);
					if (_entryResolved != null)
					{
						// A number is a bead index within the thread, for example 0 for the first
						// bead; anything else is read as a bead dictionary.
						if (_entryResolved is NumAtom)
							mEntryB = new Element(_entryAtom, Host);
						else
							mEntryB = GetElement<BeadElement>(Names.Key_B, true, null);
					}
				}
				return mEntryB;
			}
			set
			{
				// Bead numbers are stored directly; bead dictionaries and other elements are
				// stored as indirect references.
				if (value != null && value.Atom is NumAtom)
					mEntryB = base.SetElement<Element>(Names.Key_B, false, ElementFactories.AutodetectFactory, value);
				else if (value is BeadElement)
					mEntryB = base.SetElement<BeadElement>(Names.Key_B, true, null, value as BeadElement);
				else if (value != null)
					mEntryB = base.SetElement<Element>(Names.Key_B, true, ElementFactories.AutodetectFactory, value);
				else
					mEntryB = base.SetElement<Element>(Names.Key_B, false, null, null);
			}
		}
		#endregion
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryD = null;
			mEntryB = null;
		}
	}
}
