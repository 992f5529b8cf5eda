using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Delegates;
using WebAlvetor.ABCpdf11.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents an optional content properties dictionary
	/// </summary>
	public class OptionalContentPropertiesElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentConfigElement mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentConfigElement> mEntryConfigs;

		/// <summary>
		/// Default constructor
		/// </summary>
		public OptionalContentPropertiesElement() :
			base()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="atom">internal, do not use</param>
		/// <param name="host">internal, do not use</param>
		/// <exception cref="ArgumentException">internal, do not use</exception>
		public OptionalContentPropertiesElement(Atom atom, IndirectObject host) :
			this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(-420744256));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="obj">internal, do not use</param>
		/// <exception cref="ArgumentException">internal, do not use</exception>
		public OptionalContentPropertiesElement(IndirectObject obj) :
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
		public OptionalContentPropertiesElement(Element relation, CreationOptions options = CreationOptions.Default) :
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
			// Both keys listed here are reported as missing by Validate when absent.
			entries.AddRange(new string[] { StringTable.Get(-420796465), StringTable.Get(-420743909) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.PDF10)
				return ret;
			if (entry == StringTable.Get(-420796465))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420743909))
				return PDFVersion.PDF10;
			// All entries of this class report PDF10; a higher base answer still wins.
			if (entry == StringTable.Get(-420796671))
				return PDFVersion.PDF10;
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
					validation.Start(StringTable.Get(-420796465));
					ArrayElement<OptionalContentGroupElement> arrayElement = EntryOCGs;
					// A missing array is reported, and the items are checked only when it exists.
					if (arrayElement == null)
						validation.ReportMissingRequiredEntry();
					if (arrayElement != null)
					{
						int arrayElementCount = arrayElement.Count;
						try
						{
							// Each nested group validates with this element's context, cleared
							// afterwards even on an exception.
							mEntryOCGs.ValidationContext = ValidationContext;
							for (int k = 0; k < arrayElementCount; k++)
							{
								OptionalContentGroupElement arrayElementK = arrayElement[k];
								if (arrayElementK != null)
									arrayElementK.Validate(validation);
							}
						}
						finally
						{
							mEntryOCGs.ValidationContext = null;
						}
					}
					validation.Start(StringTable.Get(-420743909));
					OptionalContentConfigElement entryD = EntryD;
					// A missing default configuration is reported; when present it is validated
					// recursively.
					if (entryD == null)
						validation.ReportMissingRequiredEntry();
					if (entryD != null)
						entryD.Validate(validation);
					validation.Start(StringTable.Get(-420796671));
					ArrayElement<OptionalContentConfigElement> entryConfigs = EntryConfigs;
					if (entryConfigs != null)
					{
						int entryConfigsCount = entryConfigs.Count;
						try
						{
							// Alternate configurations are optional; null items are skipped
							// silently.
							mEntryConfigs.ValidationContext = ValidationContext;
							for (int l = 0; l < entryConfigsCount; l++)
							{
								OptionalContentConfigElement entryConfigsL = entryConfigs[l];
								if (entryConfigsL != null)
									entryConfigsL.Validate(validation);
							}
						}
						finally
						{
							mEntryConfigs.ValidationContext = null;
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
		/// Gets or sets the "OCGs" entry value. (Required) An array of indirect references to all the optional content groups in the document, in any order.
		/// <para>OCGs not listed in the OCGs array shall not appear in any optional content configuration dictionary.</para>
		/// </summary>
		/// <remarks>PDF2.0, Required, array of dictionaries</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public ArrayElement<OptionalContentGroupElement> EntryOCGs
		{
			get
			{
				if (mEntryOCGs == null)
					mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(StringTable.Get(-420796465), true, false, false, null);
				return mEntryOCGs;
			}
			set
			{
				mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(StringTable.Get(-420796465), true, false, false, null, value);
			}
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "D" entry value. (Required) The default viewing optional content configuration dictionary; further configurations may be found in the Configs array.
		/// </summary>
		/// <remarks>PDF2.0, Required, dictionary</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public OptionalContentConfigElement EntryD
		{
			get
			{
				if (mEntryD == null)
					mEntryD = GetElement<OptionalContentConfigElement>(StringTable.Get(-420743909), false, null);
				return mEntryD;
			}
			set
			{
				mEntryD = SetElement<OptionalContentConfigElement>(StringTable.Get(-420743909), false, null, value);
			}
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "Configs" entry value. An array of alternate optional content configuration dictionaries (see OCConfigs).
		/// </summary>
		/// <remarks>PDF2.0, Optional, array of dictionaries</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public ArrayElement<OptionalContentConfigElement> EntryConfigs
		{
			get
			{
				if (mEntryConfigs == null)
					mEntryConfigs = GetArrayElement<OptionalContentConfigElement>(StringTable.Get(-420796671), false, false, false, null);
				return mEntryConfigs;
			}
			set
			{
				mEntryConfigs = SetArrayElement<OptionalContentConfigElement>(StringTable.Get(-420796671), false, false, false, null, value);
			}
		}
#pragma warning restore CS1570

		/// <summary>
		/// Clears the cached entry elements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// All three cached wrappers are dropped together so none outlives a change to the
			// dictionary.
			mEntryOCGs = null;
			mEntryD = null;
			mEntryConfigs = null;
		}
	}
}
