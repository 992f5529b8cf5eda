using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a UserPropertiesAttributes dictionary.
	/// </summary>
	/// <seealso cref="AttributesElement"/>
	public class UserPropertiesAttributesElement : AttributesElement
	{
		/// <summary>
		/// Creates a new instance of UserPropertiesAttributesElement.
		/// </summary>
		public UserPropertiesAttributesElement() : base()
		{
		}

		/// <summary>
		/// Wraps an existing Atom and represents the result as an UserPropertiesAttributesElement.
		/// </summary>
		/// <param name="atom">Atom to be wrapped.</param>
		/// <param name="host">Host IndirectObject (owner).</param>
		public UserPropertiesAttributesElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Cannot assign arguments to element.");
		}

		/// <summary>
		/// Wraps an existing IndirectObject and represents the result as an UserPropertiesAttributesElement.
		/// </summary>
		/// <param name="obj">IndirectObject to be wrapped.</param>
		public UserPropertiesAttributesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Cannot assign arguments to element.");
		}

		/// <summary>
		/// Creates an UserPropertiesAttributesElement relative to an existing Element.
		/// </summary>
		/// <param name="relation">Relative Element.</param>
		/// <param name="options">Creation options.</param>
		public UserPropertiesAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones the UserPropertiesAttributesElement. This method may be slow for elements with a large number of
		/// indirect descendants.
		/// </summary>
		/// <returns>Cloned Element.</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// O and P are both required for user property attributes.
			entries.AddRange(new string[] { Constants.O, Constants.P });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion baseResult = base.GetEntryVersion(entry);
			// An inherited entry with a non-PDF10 version keeps that version.
			if (baseResult != PDFVersion.PDF10) return baseResult;
			switch (entry)
			{
				case Constants.O: return PDFVersion.PDF10;
				case Constants.P: return PDFVersion.PDF10;
			}
			return PDFVersion.PDF10;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Constants.O);
				string entryO = EntryO;
				if (entryO == null) validation.ReportMissingRequiredEntry();
				// O must equal UserProperties; a present value with any other name is reported as
				// incorrect.
				if (entryO != null && entryO != Constants.UserProperties) validation.ReportIncorrectEntryValue(entryO);
				validation.Start(Constants.P);
				ArrayElement<UserPropertyElement> entryP = EntryP;
				// A missing P is reported, and the item loop is skipped.
				if (entryP == null) validation.ReportMissingRequiredEntry();
				if (entryP != null)
				{
					int entryPCount = entryP.Count;
					try
					{
						// The array carries this element's context during item validation; finally
						// clears it even on failure.
						mEntryP.ValidationContext = ValidationContext;
						for (int i = 0; i < entryPCount; i++)
						{
							UserPropertyElement entryP_i = entryP[i];
							// Each non-null property validates recursively, so each goes through
							// its own Start and Finish.
							if (entryP_i != null) entryP_i.Validate(validation);
						}
					}
					finally
					{
						mEntryP.ValidationContext = null;
					}
				}
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// entries
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<UserPropertyElement> mEntryP;
		/// <summary>
		/// User properties.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayElement<UserPropertyElement> EntryP
		{
			get
			{
				// The typed array is cached after the first read and rebuilt after ClearCache.
				if (mEntryP == null) mEntryP = GetArrayElement<UserPropertyElement>(Constants.P, isOptional: false, isAltFactory: false, shouldDereferenceAll: false, altFactory: null);
				return mEntryP;
			}
			set
			{
				mEntryP = SetArrayElement<UserPropertyElement>(Constants.P, isOptional: false, isAltFactory: false, shouldDereferenceAll: false, altFactory: null, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached array keeps later reads consistent with the dictionary.
			mEntryP = null;
		}
	}
}
