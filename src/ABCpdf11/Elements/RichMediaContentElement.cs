/*
 * Wraps a rich media content dictionary: a name tree of asset file specifications, an array of
 * configuration dictionaries and an array of 3D views. Each getter loads its entry on first access
 * and caches it in a protected field until ClearCache or a setter replaces it. Validate checks the
 * optional Type name, then validates the asset tree and each array item in turn. While an array's
 * items are checked, that array holds this element's validation context.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class RichMediaContentElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FileSpecificationElement> mEntryAssets;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RichMediaConfigElement> mEntryConfigurations;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DViewElement> mEntryViews;
		
		/// <summary>
		/// Unlike the annotation wrapper, this constructor leaves Indirect at the base default.
		/// </summary>
		public RichMediaContentElement() : base()
		{
		}

		public RichMediaContentElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		public RichMediaContentElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		public RichMediaContentElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		override public bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted; a failed Assign makes the binding constructors
			// throw ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		override public object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF17Extension3;
				case "Assets":
					return PDFVersion.PDF17Extension3;
				case "Configurations":
					return PDFVersion.PDF17Extension3;
				case "Views":
					return PDFVersion.PDF17Extension3;
				default:
					break;
			}
			return PDFVersion.None;
		}

		override public void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				string entry_Type = EntryType;
				// Type is optional; a null name passes and anything other than RichMediaContent is
				// reported as incorrect.
				switch (entry_Type)
				{
					case "RichMediaContent":
						break;
					default:
						if (entry_Type != null)
							validation.ReportIncorrectEntryValue(entry_Type);
						break;
				}

				validation.Start("Assets");
				NameTreeNodeElement<FileSpecificationElement> entry_Assets = EntryAssets;
				if (entry_Assets != null)
					entry_Assets.Validate(validation);

				validation.Start("Configurations");
				ArrayElement<RichMediaConfigElement> entry_Configurations = EntryConfigurations;
				if (entry_Configurations != null)
				{
					// The count is read once before the loop, and null items are skipped rather
					// than reported.
					int l = entry_Configurations.Count;
					try
					{
						// mEntryConfigurations is the same object as entry_Configurations because
						// the getter just cached it; the array borrows this element's context only
						// while its items validate.
						mEntryConfigurations.ValidationContext = ValidationContext;
						for (int x = 0; x < l; ++x)
						{
							RichMediaConfigElement n = entry_Configurations[x];
							if (n != null)
								n.Validate(validation);
						}
					}
					finally
					{
						// Cleared in finally, so an exception from an item does not leave the
						// array holding this validation's context after the outer catch reports
						// it.
						mEntryConfigurations.ValidationContext = null;
					}
				}

				validation.Start("Views");
				ArrayElement<D3DViewElement> entry_Views = EntryViews;
				if (entry_Views != null)
				{
					int l = entry_Views.Count;
					try
					{
						// Same pattern as Configurations: each D3DViewElement is validated while
						// the array carries the context, so three views give three Validate calls
						// unless some are null.
						mEntryViews.ValidationContext = ValidationContext;
						for (int x = 0; x < l; ++x)
						{
							D3DViewElement n = entry_Views[x];
							if (n != null)
								n.Validate(validation);
						}
					}
					finally
					{
						mEntryViews.ValidationContext = null;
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
		/// The type of PDF object that this dictionary describes;
		/// must be RichMediaContent for a rich media content dictionary
		/// (Optional)
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// A name tree that maps name objects to file specification objects that
		/// are embedded in or associated with the PDF file for use by rich
		/// media annotations.
		/// (Optional)
		/// </summary>
		public NameTreeNodeElement<FileSpecificationElement> EntryAssets
		{
			get
			{
				if (mEntryAssets == null)
				{
					// The asset tree is fetched once and its ElementFactory cleared on that first
					// load; a tree assigned through the setter is stored as SetElement returns it,
					// and this step is not applied.
					mEntryAssets = GetElement<NameTreeNodeElement<FileSpecificationElement>>("Assets");
					if (mEntryAssets != null)
						mEntryAssets.ElementFactory = null;
				}
				return mEntryAssets;
			}
			set { mEntryAssets = SetElement<NameTreeNodeElement<FileSpecificationElement>>("Assets", false, null, value); }
		}

		/// <summary>
		/// An array of rich media configuration dictionaries.
		/// (Optional)
		/// </summary>
		public ArrayElement<RichMediaConfigElement> EntryConfigurations
		{
			get
			{
				if (mEntryConfigurations == null)
					mEntryConfigurations = GetArrayElement<RichMediaConfigElement>("Configurations", true, false, false);
				return mEntryConfigurations;
			}
			set { mEntryConfigurations = SetArrayElement<RichMediaConfigElement>("Configurations", true, false, false, null, value); }
		}

		/// <summary>
		/// A list of named 3D views to which the annotations may refer.
		/// (Optional)
		/// </summary>
		public ArrayElement<D3DViewElement> EntryViews
		{
			get
			{
				if (mEntryViews == null)
					mEntryViews = GetArrayElement<D3DViewElement>("Views", true, false, false);
				return mEntryViews;
			}
			set { mEntryViews = SetArrayElement<D3DViewElement>("Views", true, false, false, null, value); }
		}

		override public void ClearCache()
		{
			base.ClearCache();
			// All three caches are dropped so the next getter call reloads from the dictionary,
			// which also reapplies the Assets factory reset.
			mEntryAssets = null;
			mEntryConfigurations = null;
			mEntryViews = null;
		}
	}
}
