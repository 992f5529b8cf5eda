using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Test;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A dictionary representation of a Go To action.
	/// </summary>
	public class GoToActionElement : ActionElement
	{
		/// <summary>
		/// Entry id backing field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD;
		/// <summary>
		/// Entry id backing field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DestinationElement mEntrySD;

		/// <summary>
		/// Initializes a new instance of the <see cref="GoToActionElement"/> class.
		/// </summary>
		public GoToActionElement() : base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="GoToActionElement"/> class from an atom and host.
		/// </summary>
		/// <param name="atom">The underlying atom.</param>
		/// <param name="host">The host object.</param>
		public GoToActionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom and host");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GoToActionElement"/> class from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public GoToActionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GoToActionElement"/> class from a parent relation.
		/// In most cases, the constructor for its PDF equivalent will be used instead.
		/// </summary>
		/// <param name="relation">The relation from the parent.</param>
		/// <param name="options">Various creation options.</param>
		public GoToActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones the <see cref="Element"/>.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return Clone<GoToActionElement>(this, Indirect);
		}

		/// <summary>
		/// Gets the names of the entries required by this element.
		/// </summary>
		/// <param name="entries">The list that the entry names are added to.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and D are required. SD is optional.
			entries.AddRange(new string[] { "S", "D" });
		}

		/// <summary>
		/// Gets the version of PDF referenced by the specified entry.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>
		/// The corresponding PDF version.
		/// </returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.PDF10)
				return retVal;
			switch (entry)
			{
				case "S" :
					retVal = PDFVersion.PDF10;
					break;
				case "D" :
					retVal = PDFVersion.PDF10;
					break;
				case "SD" :
					// SD needs PDF 2.0, while S and D date from PDF10.
					retVal = PDFVersion.PDF20;
					break;
			}
			return retVal;
		}

		/// <summary>
		/// Recursively validates the <see cref="Element"/>.
		/// </summary>
		/// <param name="validation">The <see cref="WebAlvetor.ABCpdf11.Test.Validation"/> state that oversees validation.</param>
		public override void Validate( Validation validation )
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("S");
				string entryS = EntryS;
				if (entryS == null)
					validation.ReportMissingRequiredEntry();
				// S must be the name GoTo. A missing S is reported only as missing, not also as a
				// wrong value.
				if (entryS == "GoTo" || entryS == null)
				{
				}
				else
					validation.ReportIncorrectEntryValue(entryS);
				validation.Start("D");
				Element entryD = EntryD;
				// D may be a name, a string or an explicit destination. Names and strings get no
				// value check here, only the general element validation below.
				if (entryD != null && entryD.Atom is NameAtom)
				{	
					string entryDName = ((NameAtom)(entryD.Atom)).Text;
				}
				if (entryD != null && entryD.Atom is StringAtom)
				{	
					string text = ((StringAtom)(entryD.Atom)).Text;
				}
				if (entryD != null)
				if (entryD != null)
					entryD.Validate(validation);
				validation.Start("SD");
				DestinationElement sD = EntrySD;
				// SD is validated only when present, because it is optional.
				if (sD != null)
					sD.Validate(validation);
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

		#region entry properties
		/// <summary>
		/// Gets or sets the 'D' entry of the element.
		/// </summary>
		public Element EntryD
		{
			get
			{
				if (mEntryD == null)
				{
					Atom tmpAtom = DictAtom["D"];
					// The resolved atom decides the wrapper type, but the Element keeps the
					// original atom, so an indirect reference is preserved.
					Atom tmpAtomResolved = Host.Resolve(tmpAtom);
					if (tmpAtomResolved != null)
					{
						if (tmpAtomResolved is NameAtom)
							mEntryD = new Element(tmpAtom, Host);
						else if (tmpAtomResolved is StringAtom)
							mEntryD = new Element(tmpAtom, Host);
						else
							mEntryD = GetElement<DestinationElement>("D", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryD;
			}
			set
			{
				// Name and string atoms are stored as plain elements before the DestinationElement
				// test, so the atom's kind decides the path.
				if (value != null && value.Atom is NameAtom)
					mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
				else if (value is DestinationElement)
					mEntryD = SetElement<DestinationElement>("D", false, ElementFactories.AutodetectFactory, value as DestinationElement);
				else if (value != null)
					mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryD = SetElement<Element>("D", false, null, null);
			}
		}

		/// <summary>
		/// Gets or sets the 'SD' entry of the element.
		/// </summary>
		public DestinationElement EntrySD
		{
			get
			{
				if (mEntrySD == null)
					mEntrySD = GetElement<DestinationElement>("SD", false, null);
				return mEntrySD;
			}
			set
			{
				// The returned wrapper replaces the cache, so later reads of EntrySD see the value
				// just set.
				mEntrySD = SetElement<DestinationElement>("SD", false, null, value);
			}
		}
		#endregion

		/// <summary>
		/// Clears and reinitializes all cached entry values.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached entries must be dropped together, so D and SD are re-read from the same
			// state of the dictionary.
			mEntryD = null;
			mEntrySD = null;
		}
	}
}
