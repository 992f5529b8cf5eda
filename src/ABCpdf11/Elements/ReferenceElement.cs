using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Graphics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Dictionary pointing to a page in an external file, identified by file specification, page
	/// and optional file identifiers.
	/// </summary>
	public class ReferenceElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPage = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID = null;
		/// <summary>
		///	Simple constructor.
		///	</summary>
		public ReferenceElement()
			: base()
		{
		}
		/// <summary>
		///	Constructor. Create an element from an atom.
		///	</summary>
		///	<param name="atom">The dictionary atom from which to create the element.</param>
		///	<param name="host">The indirect object containing this element.</param>
		public ReferenceElement(Atom atom, IndirectObject host) : this()
		{
			if (!this.Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		///	Constructor. Construct from indirect object.
		///	</summary>
		///	<param name="obj">The indirect object containing the element.</param>
		public ReferenceElement(IndirectObject obj) : this()
		{
			if (!this.Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		///	Constructor. Construct from a related element.
		///	</summary>
		///	<param name="relation">An element already inside an indirect object.</param>
		///	<param name="options">Whether the object should be direct or indirect.</param>
		///	<remarks>
		///	<para>The new element is created inside the same indirect object as the <i>relation</i>
		///	element. This is a convenient way to create a new object that has to share the same indirect
		///	object as an existing element. For instance, a font encoding dictionary must be inside the
		///	same indirect object as the related font.</para>
		///	</remarks>
		public ReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			this.Create(relation.Host);
		}

		/// <summary>
		///	Assigns to an atom, populating the element, returning true if successful.
		///	</summary>
		///	<param name="atom">The atom to use.</param>
		///	<param name="host">The indirect object containing the atom.</param>
		///	<returns>True if successful.</returns>
		///	<remarks>
		///	Used exclusively by the core indirect object system. Should not be used otherwise.
		///	</remarks>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Succeeds only when the atom is a dictionary, since every entry is read through
			// DictAtom.
			return base.Assign(atom, host) &&
				this.Atom is DictAtom;
		}

		/// <summary>
		///	Create a copy of the element.
		///	</summary>
		///	<returns>The copy of this element.</returns>
		public override Object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// F and Page are both required.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420757864), am.bkh(-420743838)});
		}

		/// <summary>
		///	Get the required PDF version for an entry. Versions are used for informational purposes only.
		///	Until a document is explicitly upgraded, only the lowest version is guaranteed.
		///	</summary>
		///	<param name="entry">A required element entry.</param>
		///	<returns>The required entry version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undefined)
				return version;
			if (entry == am.bkh(-420757864)
				|| entry == am.bkh(-420743838)
				|| entry == am.bkh(-420805436))
			{
				version = PDFVersion.PDF10;
			}
			return version;
		}

		/// <summary>
		///	Validate this element.
		///	</summary>
		///	<param name="validation">The validation problem logger.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420757864));
				FileSpecificationElement T_F_DICT = this.EntryF;
				if (T_F_DICT == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (T_F_DICT != null)
				{
					T_F_DICT.Validate(validation);
				}

				validation.Start(am.bkh(-420743838));
				Element T_PAGE_OBJ = this.EntryPage;
				// Page may be a number or a string; both are only read, and other types are
				// neither accepted nor reported.
				if (T_PAGE_OBJ != null && T_PAGE_OBJ.Atom is NumAtom)
				{
					int PAGE_INT = ((NumAtom)T_PAGE_OBJ.Atom).Num;
				}
				if (T_PAGE_OBJ != null && T_PAGE_OBJ.Atom is StringAtom)
				{
					string PAGE_S = ((StringAtom)T_PAGE_OBJ.Atom).Text;
				}

				validation.Start(am.bkh(-420805436));
				IList<string> T_ID_ARRAY = this.EntryID;
				if (T_ID_ARRAY != null)
				{
					int counter = T_ID_ARRAY.Count;
					// ID must hold exactly two strings; a wrong count is reported but the strings
					// are still read.
					if (counter != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, counter);
					}
					try
					{
						this.mEntryID.ValidationContext = validation;
						for (int i = 0; i < counter; i++)
						{
							string T_ID_NAME = T_ID_ARRAY[i];
						}
					}
					finally
					{
						this.mEntryID.ValidationContext = null;
					}
				}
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

		/// <summary>
		///	Gets an element describing the file referred to by this element.
		///	</summary>
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
					mEntryF = this.GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set { mEntryF = this.SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value); }
		}
		/// <summary>
		///	Gets or sets the first page of the target file.
		///	</summary>
		public Element EntryPage
		{
			get
			{
				if (mEntryPage == null)
				{
					// The raw atom is wrapped, not the resolved one, so an indirect reference
					// stays a reference while its target decides the type.
					Atom atom = DictAtom[am.bkh(-420743838)];
					Atom atom2 = Host.Resolve(atom);
					// A missing entry or one resolving to neither a number nor a string leaves the
					// cache null, so the lookup repeats on each access.
					if (atom2 != null)
					{
						if (atom2 is NumAtom)
						{
							mEntryPage = new Element(atom, Host);
						}
						else if (atom2 is StringAtom)
						{
							mEntryPage = new Element(atom, Host);
						}
					}
				}
				return mEntryPage;
			}
			set {
				// All three non-null branches do the same store; any non-null value is written.
				if (value != null && value.Atom is NumAtom)
				{
					mEntryPage = this.SetElement<Element>(am.bkh(-420743838), false, ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value != null && value.Atom is StringAtom)
				{
					mEntryPage = this.SetElement<Element>(am.bkh(-420743838), false, ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value != null)
				{
					mEntryPage = this.SetElement<Element>(am.bkh(-420743838), false, ElementFactories.AutodetectFactory, value);
					return;
				}
				// A null value removes the Page entry.
				mEntryPage = this.SetElement<Element>(am.bkh(-420743838), false);
			}
		}
		/// <summary>
		///	Gets or sets the file identifier of the target file.
		///	</summary>
		public IList<string> EntryID
		{
			get
			{
				if (mEntryID == null)
					mEntryID = this.GetAtomicArrayElement<string>(am.bkh(-420805436), false, AtomicTypes.Strings);
				return mEntryID;
			}
			set { mEntryID = this.SetAtomicArrayElement<string>(am.bkh(-420805436), AtomicTypes.Strings, mEntryID, value); }
		}

		/// <summary>
		///	Clear the internal element cache. Typically this is only used by the PDF editor.
		///	</summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryPage = null;
			mEntryID = null;
		}

	}
}
