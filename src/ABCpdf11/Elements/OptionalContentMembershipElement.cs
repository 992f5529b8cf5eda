using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Delegates;
using WebAlvetor.ABCpdf11.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents an optional content membership dictionary
	/// </summary>
	public class OptionalContentMembershipElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryVE;

		/// <summary>
		/// Default constructor
		/// </summary>
		public OptionalContentMembershipElement() :
			base()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="atom">internal, do not use</param>
		/// <param name="host">internal, do not use</param>
		/// <exception cref="ArgumentException">internal, do not use</exception>
		public OptionalContentMembershipElement(Atom atom, IndirectObject host) :
			this()
		{
			// Throws when the atom is not a dictionary, as Assign enforces.
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(-420744256));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="obj">internal, do not use</param>
		/// <exception cref="ArgumentException">internal, do not use</exception>
		public OptionalContentMembershipElement(IndirectObject obj) :
			this()
		{
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(-420744436));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="relation">internal, do not use</param>
		/// <param name="options">internal, do not use</param>
		public OptionalContentMembershipElement(Element relation, CreationOptions options = CreationOptions.Default) :
			this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// This element clones itself. This override is used internally by other elements.
		/// </summary>
		/// <returns>a clone of the element</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the first key is listed as required, although Validate treats the others as
			// optional too.
			entries.AddRange(new string[] { StringTable.Get(-420760090) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.PDF10)
				return ret;
			if (entry == StringTable.Get(-420760090))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420796465))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420773322))
				return PDFVersion.PDF10;
			// This entry is the only one in the class that reports a version above PDF10.
			if (entry == StringTable.Get(-420796614))
				return PDFVersion.PDF16;
			return PDFVersion.PDF10;
		}

		/// <summary>
		/// This element validates itself.
		/// </summary>
		/// <param name="validation">element for reporting</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					ValidationContext = validation;
					validation.Start(StringTable.Get(-420760090));
					string entryType = EntryType;
					if (entryType == null)
						validation.ReportMissingRequiredEntry();
					// Absent Type is reported as missing; a different value is reported as
					// incorrect.
					if (entryType != StringTable.Get(-420790377) && entryType != null)
						validation.ReportIncorrectEntryValue(entryType);
					validation.Start(StringTable.Get(-420796465));
					ArrayElement<OptionalContentGroupElement> entryOCGs = EntryOCGs;
					if (entryOCGs != null)
					{
						int entryOCGsCount = entryOCGs.Count;
						try
						{
							// Context is attached to the cached array only during item access and
							// cleared in the finally.
							mEntryOCGs.ValidationContext = ValidationContext;
							for (int k = 0; k < entryOCGsCount; k++)
							{
								OptionalContentGroupElement entryOCGsK = entryOCGs[k];
								// The null test is repeated; either half alone gives the same
								// result.
								if (entryOCGsK != null && entryOCGsK != null)
									entryOCGsK.Validate(validation);
							}
						}
						finally
						{
							mEntryOCGs.ValidationContext = null;
						}
					}
					validation.Start(StringTable.Get(-420773322));
					string entryP = EntryP;
					// Null passes; any value outside the four accepted names is reported.
					if (entryP != StringTable.Get(-420796621) && entryP != StringTable.Get(-420796625) && entryP != StringTable.Get(-420796645) && entryP != StringTable.Get(-420796652) && entryP != null)
						validation.ReportIncorrectEntryValue(entryP);
					validation.Start(StringTable.Get(-420796614));
					ArrayElement<Element> entryVE = EntryVE;
					if (entryVE != null)
					{
						int entryVECount = entryVE.Count;
						try
						{
							// Items are built by the autodetect factory, so each one validates
							// with its own detected type.
							mEntryVE.ValidationContext = ValidationContext;
							for (int l = 0; l < entryVECount; l++)
							{
								Element entryVEL = entryVE[l];
								if (entryVEL != null)
									entryVEL.Validate(validation);
							}
						}
						finally
						{
							mEntryVE.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "Type" entry value. Type of PDF object that the dictionary describes; if present, must be "OCMD" for an optional content membership dictionary.
		/// </summary>
		/// <remarks>PDF2.0, Optional, name</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public string EntryType
		{
			get { return GetName(StringTable.Get(-420760090)); }
			set { SetName(StringTable.Get(-420760090), value); }
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "OCGs" entry value. (Required if VE is absent) A single optional content group or an array of optional content groups that this membership dictionary shall represent. Not used if VE is present.
		/// </summary>
		/// <remarks>PDF2.0, Optional, dictionary or array</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public ArrayElement<OptionalContentGroupElement> EntryOCGs
		{
			get
			{
				if (mEntryOCGs == null)
					mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(StringTable.Get(-420796465), false, true, true, null);
				return mEntryOCGs;
			}
			set
			{
				mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(StringTable.Get(-420796465), false, true, true, null, value);
			}
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "P" entry value. A visibility policy for content belonging to this membership dictionary. Shall be one of the following values: AllOn, AnyOn, AnyOff, AllOff.
		/// <para>Default value: AnyOn.</para>
		/// </summary>
		/// <remarks>PDF2.0, Optional, Name</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public string EntryP
		{
			get { return GetName(StringTable.Get(-420773322)); }
			set { SetName(StringTable.Get(-420773322), value); }
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "VE" entry value. A visibility expression used to determine visibility of content. The array shall consist of at least four entries, one of the operators Not, And, or Or, and a corresponding number of operands defined for that particular operator.
		/// </summary>
		/// <remarks>PDF2.0, Required if OCGs is absent, otherwise PDF1.6, array</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public ArrayElement<Element> EntryVE
		{
			get
			{
				if (mEntryVE == null)
					mEntryVE = GetArrayElement<Element>(StringTable.Get(-420796614), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryVE;
			}
			set
			{
				mEntryVE = SetArrayElement<Element>(StringTable.Get(-420796614), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
#pragma warning restore CS1570

		/// <summary>
		/// Clears the cached entry elements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached arrays are dropped so later getters rebuild from the dictionary.
			mEntryOCGs = null;
			mEntryVE = null;
		}
	}
}
