using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;

using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a UserProperty dictionary.
	/// </summary>
	/// <seealso cref="Element"/>
	public class UserPropertyElement : Element
	{
		/// <summary>
		/// Creates a new instance of UserPropertyElement.
		/// </summary>
		public UserPropertyElement() : base()
		{
		}

		/// <summary>
		/// Wraps an existing Atom and represents the result as an UserPropertyElement.
		/// </summary>
		/// <param name="atom">Atom to be wrapped.</param>
		/// <param name="host">Host IndirectObject (owner).</param>
		public UserPropertyElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Cannot assign arguments to element.");
		}

		/// <summary>
		/// Wraps an existing IndirectObject and represents the result as an UserPropertyElement.
		/// </summary>
		/// <param name="obj">IndirectObject to be wrapped.</param>
		public UserPropertyElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Cannot assign arguments to element.");
		}

		/// <summary>
		/// Creates an UserPropertyElement relative to an existing Element.
		/// </summary>
		/// <param name="relation">Relative Element.</param>
		/// <param name="options">Creation options.</param>
		public UserPropertyElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns the UserPropertyElement an existing Atom.
		/// </summary>
		/// <param name="atom">Atom to be wrapped.</param>
		/// <param name="host">Host IndirectObject (owner).</param>
		/// <returns>True if the Element could be assigned the arguments and false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom can be wrapped as a user property.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones the UserPropertyElement. This method may be slow for elements with a large number of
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
			// N and V are required; F and H are optional.
			entries.AddRange(new string[] { Constants.N, Constants.V });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion baseResult = base.GetEntryVersion(entry);
			if (baseResult != PDFVersion.PDF10) return baseResult;
			switch (entry)
			{
				case Constants.N: return PDFVersion.PDF10;
				case Constants.V: return PDFVersion.PDF10;
				case Constants.F: return PDFVersion.PDF10;
				case Constants.H: return PDFVersion.PDF10;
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
				validation.Start(Constants.N);
				string entryN = EntryN;
				if (entryN == null) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.V);
				Element entryV = EntryV;
				// V can be any element, so only its presence is checked and it is not validated
				// further.
				if (entryV == null) validation.ReportMissingRequiredEntry();
				// Marking V's reference as seen records it in the validator's seen counts even
				// though V itself is not validated.
				if (entryV != null && ValidationContext != null) ValidationContext.Seen(entryV.Ref);
				validation.Start(Constants.F);
				string entryF = EntryF;
				validation.Start(Constants.H);
				// F and H are only read so that malformed values surface as reported exceptions.
				bool? entryH = EntryH;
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
		protected Element mEntryV;
		/// <summary>
		/// Name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string EntryN
		{
			get
			{
				return GetString(Constants.N);
			}
			set
			{
				SetString(Constants.N, value);
			}
		}
		/// <summary>
		/// Value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Element EntryV
		{
			get
			{
				// V is read through the generic Element wrapper, so any value type is accepted and
				// cached.
				if (mEntryV == null) mEntryV = GetElement<Element>(Constants.V, isOptional: false, altFactory: null);
				return mEntryV;
			}
			set
			{
				mEntryV = SetElement<Element>(Constants.V, isOptional: false, altFactory: null, value);
			}
		}
		/// <summary>
		/// Format.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string EntryF
		{
			get
			{
				return GetString(Constants.F);
			}
			set
			{
				SetString(Constants.F, value);
			}
		}
		/// <summary>
		/// Hidden.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool? EntryH
		{
			get
			{
				return GetBool(Constants.H);
			}
			set
			{
				SetBool(Constants.H, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Resetting the cached V makes the next read rewrap the current entry.
			mEntryV = null;
		}
	}
}
