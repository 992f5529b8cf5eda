/*
 * Wraps a PDF folder dictionary as a typed element whose properties map to dictionary keys, and
 * new instances are indirect by default. Parent, Child and Next link to other FolderElement
 * objects. Those links, the collection item, the thumbnail image and the Free number array are
 * cached in fields on first read and dropped by ClearCache. Validate checks Type, ID and Name
 * directly and recurses into the linked elements. It reports Parent, Child, Next or Thumb when
 * they are not indirect objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class FolderElement : Element
	{
		#region constructors

		/// <summary>
		/// Folders start as indirect; in the relation constructor only the Direct option turns this
		/// off.
		/// </summary>
		public FolderElement()
			: base()
		{
			Indirect = true;
		}

		public FolderElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Utility.InvalidAssignment);
			}
		}

		public FolderElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Utility.InvalidAssignment);
			}
		}

		public FolderElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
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

		#region overrides

		/// <summary>
		/// Accepts only a successful base assignment whose atom is a dictionary.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		/// <summary>
		/// Five keys are listed as required, but Validate itself reports only a missing ID or Name.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "ID", "Name", "Parent", "Child", "Next" });
		}

		/// <summary>
		/// When the base gives PDFNone, each of the twelve listed keys maps to PDF17Extension3, and
		/// any other key stays PDFNone.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDFNone)
			{
				return version;
			}
			switch (entry)
			{
				case "Type":
				case "ID":
				case "Name":
				case "Parent":
				case "Child":
				case "Next":
				case "CI":
				case "Desc":
				case "CreationDate":
				case "ModDate":
				case "Thumb":
				case "Free":
					version = PDFVersion.PDF17Extension3;
					break;
			}
			return version;
		}

		#endregion

		#region operations

		/// <summary>
		/// Follows the same pattern as other elements. An early return when Start is false still
		/// calls Finish, exceptions are reported rather than thrown, and ValidationContext is
		/// cleared in finally.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				#region Type
				validation.Start("Type");
				string _EntryType = EntryType;
				// A missing Type is allowed; only a present name other than Folder is reported.
				if ((_EntryType != "Folder") && (_EntryType != null))
				{
					validation.ReportIncorrectEntryValue(_EntryType);
				}
				#endregion

				#region ID
				validation.Start("ID");
				int? _EntryID = EntryID;
				if (_EntryID == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// A null ID fails HasValue and is reported only as missing. An ID of -3 is
				// reported as the value "-3".
				if ((_EntryID.GetValueOrDefault() < 0) && _EntryID.HasValue)
				{
					validation.ReportIncorrectEntryValue(_EntryID.ToString());
				}
				#endregion

				#region Name
				validation.Start("Name");
				string _EntryName = EntryName;
				if (_EntryName == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				#endregion

				#region Parent
				validation.Start("Parent");
				// A Ref of null means the folder is not held as an indirect object. The linked
				// folder then runs its own Validate, which returns early whenever validation.Start
				// for it is false.
				FolderElement _EntryParent = EntryParent;
				if (_EntryParent != null)
				{
					if ((_EntryParent.Ref == null) && (ValidationContext != null))
					{
						ValidationContext.ReportNotIndirectObject();
					}
					_EntryParent.Validate(validation);
				}
				#endregion

				#region Child
				validation.Start("Child");
				FolderElement _EntryChild = EntryChild;
				if (_EntryChild != null)
				{
					if ((_EntryChild.Ref == null) && (ValidationContext != null))
					{
						ValidationContext.ReportNotIndirectObject();
					}
					_EntryChild.Validate(validation);
				}
				#endregion

				#region Next
				validation.Start("Next");
				FolderElement _EntryNext = EntryNext;
				if (_EntryNext != null)
				{
					if ((_EntryNext.Ref == null) && (ValidationContext != null))
					{
						ValidationContext.ReportNotIndirectObject();
					}
					_EntryNext.Validate(validation);
				}
				#endregion

				#region CI
				validation.Start("CI");
				// Unlike the other linked elements, CI gets no indirect-object check before it is
				// validated.
				CollectionItemElement _EntryCI = EntryCI;
				if (_EntryCI != null)
				{
					_EntryCI.Validate(validation);
				}
				#endregion

				#region Desc
				validation.Start("Desc");
				// Desc, CreationDate and ModDate are read as strings without any format rule.
				string _EntryDesc = EntryDesc;
				#endregion

				#region CreationDate
				validation.Start("CreationDate");
				string _EntryCreationDate = EntryCreationDate;
				#endregion

				#region ModDate
				validation.Start("ModDate");
				string _EntryModDate = EntryModDate;
				#endregion

				#region Thumb
				validation.Start("Thumb");
				// The thumbnail image gets the same indirect-object check and recursive validation
				// as the folder links.
				ImageXObjectElement _EntryThumb = EntryThumb;
				if (_EntryThumb != null)
				{
					if ((_EntryThumb.Ref == null) && (ValidationContext != null))
					{
						ValidationContext.ReportNotIndirectObject();
					}
					_EntryThumb.Validate(validation);
				}
				#endregion

				#region Free
				validation.Start("Free");
				// Each number is read with the context lent to mEntryFree, but no value rule is
				// applied. The context is removed in finally.
				IList<double> _EntryFree = EntryFree;
				if (_EntryFree != null)
				{
					int i, Count;
					Count = _EntryFree.Count;
					try
					{
						mEntryFree.ValidationContext = ValidationContext;
						for (i = 0; i < Count; i++)
						{
							double _EntryFreei = _EntryFree[i];
						}
					}
					finally
					{
						mEntryFree.ValidationContext = null;
					}
				}
				#endregion
			}
			catch (Exception e)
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

		#region entries

		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}

		/// <summary>
		/// Validate treats a null result here as a missing ID.
		/// </summary>
		public int? EntryID
		{
			get
			{
				return GetNum("ID");
			}
			set
			{
				SetNum("ID", value);
			}
		}

		public string EntryName
		{
			get
			{
				return GetString("Name");
			}
			set
			{
				SetString("Name", value);
			}
		}

		/// <summary>
		/// Cached Parent folder. Because it is stored only when non-null, an absent key is looked
		/// up again on every access.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement mEntryParent;
		public FolderElement EntryParent
		{
			get
			{
				if (mEntryParent == null)
				{
					mEntryParent = GetElement<FolderElement>("Parent", true, null);
				}
				return mEntryParent;
			}
			set
			{
				// The cache takes the element returned by SetElement, not necessarily the value
				// passed in.
				mEntryParent = SetElement<FolderElement>("Parent", true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement mEntryChild;
		public FolderElement EntryChild
		{
			get
			{
				if (mEntryChild == null)
				{
					mEntryChild = GetElement<FolderElement>("Child", true, null);
				}
				return mEntryChild;
			}
			set
			{
				mEntryChild = SetElement<FolderElement>("Child", true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement mEntryNext;
		public FolderElement EntryNext
		{
			get
			{
				if (mEntryNext == null)
				{
					mEntryNext = GetElement<FolderElement>("Next", true, null);
				}
				return mEntryNext;
			}
			set
			{
				mEntryNext = SetElement<FolderElement>("Next", true, null, value);
			}
		}

		/// <summary>
		/// Cached collection item, fetched with false as the second argument, unlike the folder
		/// links and the thumbnail.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionItemElement mEntryCI;
		public CollectionItemElement EntryCI
		{
			get
			{
				if (mEntryCI == null)
				{
					mEntryCI = GetElement<CollectionItemElement>("CI", false, null);
				}
				return mEntryCI;
			}
			set
			{
				mEntryCI = SetElement<CollectionItemElement>("CI", false, null, value);
			}
		}

		public string EntryDesc
		{
			get
			{
				return GetString("Desc");
			}
			set
			{
				SetString("Desc", value);
			}
		}

		public string EntryCreationDate
		{
			get
			{
				return GetString("CreationDate");
			}
			set
			{
				SetString("CreationDate", value);
			}
		}

		public string EntryModDate
		{
			get
			{
				return GetString("ModDate");
			}
			set
			{
				SetString("ModDate", value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntryThumb;
		public ImageXObjectElement EntryThumb
		{
			get
			{
				if (mEntryThumb == null)
				{
					mEntryThumb = GetElement<ImageXObjectElement>("Thumb", true, null);
				}
				return mEntryThumb;
			}
			set
			{
				mEntryThumb = SetElement<ImageXObjectElement>("Thumb", true, null, value);
			}
		}

		/// <summary>
		/// Cache for the Free numbers, read as doubles.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFree;
		public IList<double> EntryFree
		{
			get
			{
				if (mEntryFree == null)
				{
					mEntryFree = GetAtomicArrayElement<double>("Free", false, AtomicTypes.Numbers);
				}
				return mEntryFree;
			}
			set
			{
				mEntryFree = SetAtomicArrayElement("Free", AtomicTypes.Numbers, mEntryFree, value);
			}
		}

		#endregion

		#region cache

		/// <summary>
		/// Clears all six cached links and arrays, so the next read of each property goes back to
		/// the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryParent = null;
			mEntryChild = null;
			mEntryNext = null;
			mEntryCI = null;
			mEntryThumb = null;
			mEntryFree = null;
		}

		#endregion
	}
}
