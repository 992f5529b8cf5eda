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
	/// A dictionary representation of a 3D view action element.
	/// </summary>
	public class GoTo3DViewActionElement : ActionElement
	{
		/// <summary>
		/// Entry id backing field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AnnotationElement mEntryTA;
		/// <summary>
		/// Entry id backing field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryV;

		/// <summary>
		/// Initializes a new instance of the <see cref="GoTo3DViewActionElement"/> class.
		/// </summary>
		public GoTo3DViewActionElement() : base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="GoTo3DViewActionElement"/> class from an atom and host.
		/// </summary>
		/// <param name="atom">The underlying atom.</param>
		/// <param name="host">The host object.</param>
		public GoTo3DViewActionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom and host");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GoTo3DViewActionElement"/> class from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public GoTo3DViewActionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GoTo3DViewActionElement"/> class from a parent relation.
		/// In most cases, the constructor for its PDF equivalent will be used instead.
		/// </summary>
		/// <param name="relation">The relation from the parent.</param>
		/// <param name="options">Various creation options.</param>
		public GoTo3DViewActionElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Clone<GoTo3DViewActionElement>(this, Indirect);
		}

		/// <summary>
		/// Gets the names of the entries required by this element.
		/// </summary>
		/// <param name="entries">The list that the entry names are added to.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S, TA and V are all required for this action.
			entries.AddRange(new string[] { "S", "TA", "V" });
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
			// Every entry listed here is PDF10, so the switch never raises the version above the
			// base answer.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.PDF10)
				return retVal;
			switch (entry)
			{
				case "S" :
					retVal = PDFVersion.PDF10;
					break;
				case "TA" :
					retVal = PDFVersion.PDF10;
					break;
				case "V" :
					retVal = PDFVersion.PDF10;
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
				// S must be the name 3D. A missing S is reported only as missing.
				if (entryS == "3D" || entryS == null)
				{
				}
				else
					validation.ReportIncorrectEntryValue(entryS);
				validation.Start("TA");
				AnnotationElement tA = EntryTA;
				// The target annotation is required. When present, it is validated recursively
				// through its autodetected type.
				if (tA == null)
					validation.ReportMissingRequiredEntry();
				if (tA != null)
					tA.Validate(validation);
				validation.Start("V");
				Element entryV = EntryV;
				// V may be a number, a name, a string or a view dictionary. Numbers and strings
				// are accepted without any check of their value.
				if (entryV != null && entryV.Atom is NumAtom)
				{	
					double num = ((NumAtom)entryV.Atom).Num;
				}
				if (entryV != null && entryV.Atom is NameAtom)
				{	
					string entryVName = ((NameAtom)(entryV.Atom)).Text;
					// Only these names are accepted for V; any other name is reported as a wrong
					// value.
					if (entryVName == "DEFAULT" || entryVName == "PVIV" || entryVName == "PVEX" || entryVName == "PVWS" || entryVName == "D" || null == entryVName) {}
					else
						validation.ReportIncorrectEntryValue(entryVName);
				}
				if (entryV != null && entryV.Atom is StringAtom)
				{	
					string text = ((StringAtom)(entryV.Atom)).Text;
				}
				// Whatever form V takes, it is also validated as a general element.
				if (entryV != null)
				if (entryV != null)
					entryV.Validate(validation);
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
		/// Gets or sets the 'TA' entry of the element.
		/// </summary>
		public AnnotationElement EntryTA
		{
			get
			{
				if (mEntryTA == null)
					mEntryTA = GetElement<AnnotationElement>("TA", false, ElementFactories.AutodetectFactory);
				return mEntryTA;
			}
			set
			{
				mEntryTA = SetElement<AnnotationElement>("TA", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Gets or sets the 'V' entry of the element.
		/// </summary>
		public Element EntryV
		{
			get
			{
				if (mEntryV == null)
				{
					// The atom is resolved only to test its type. The Element keeps the unresolved
					// atom, so an indirect reference stays a reference.
					Atom tmpAtom = DictAtom["V"];
					Atom tmpAtomResolved = Host.Resolve(tmpAtom);
					if (tmpAtomResolved != null)
					{
						if (tmpAtomResolved is NumAtom)
							mEntryV = new Element(tmpAtom, Host);
						else if (tmpAtomResolved is NameAtom)
							mEntryV = new Element(tmpAtom, Host);
						else if (tmpAtomResolved is StringAtom)
							mEntryV = new Element(tmpAtom, Host);
						else
							mEntryV = GetElement<D3DViewElement>("V", false, null);
					}
				}
				return mEntryV;
			}
			set
			{
				// Atom type is tested before the element's class, so a number, name or string is
				// stored as a plain element whatever wrapper carries it.
				if (value != null && value.Atom is NumAtom)
					mEntryV = SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is NameAtom)
					mEntryV = SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryV = SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
				else if (value is D3DViewElement)
					mEntryV = SetElement<D3DViewElement>("V", false, null, value as D3DViewElement);
				else if (value != null)
					mEntryV = SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryV = SetElement<Element>("V", false, null, null);
			}
		}
		#endregion

		/// <summary>
		/// Clears and reinitializes all cached entry values.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both caches must be dropped so the next read reflects the current dictionary.
			mEntryTA = null;
			mEntryV = null;
		}
	}
}
