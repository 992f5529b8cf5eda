using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// The binding of the content of a rich media annotation (for example,
	/// objects such as SWF or FLV files) to the annotation.
	/// </summary>
	public class RichMediaContentElement : Element
	{
		/// <summary>
		/// A name tree mapping name objects to media data.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FileSpecificationElement> mEntryAssets;

		/// <summary>
		/// An array of rich media configuration dictionaries.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RichMediaConfigElement> mEntryConfigurations;

		/// <summary>
		/// An array of three-dimensional view dictionaries.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DViewElement> mEntryViews;


		/// <summary>
		/// This element keeps the Indirect default of the base class.
		/// </summary>
		public RichMediaContentElement()
		{
		}

		/// <summary>
		/// Creates a new instance of the element with the specified data.
		/// </summary>
		/// <param name="atom">Must be a DictAtom, or an exception will be thrown.</param>
		/// <param name="host">The parent IndirectObject.</param>
		public RichMediaContentElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Internal.am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Creates a new instance of the element with the specified data.
		/// </summary>
		/// <param name="obj">The IndirectObject must have an element value.</param>
		public RichMediaContentElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Internal.am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Creates a new instance of the element in the document of the specified relation.
		/// </summary>
		/// <param name="relation">Creation relation.</param>
		/// <param name="options">Creation options.</param>
		public RichMediaContentElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns a new atom and/or host, and resets the element.
		/// </summary>
		/// <param name="atom">Must be an atom of the correct type.</param>
		/// <param name="host">The parent IndirectObject.</param>
		/// <returns>True if the value was set.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// A non-dictionary atom makes Assign return false, and the constructors then throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones an existing element into a new instance.
		/// </summary>
		/// <returns>A clone of the element instance.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			// A later version returned by the base class takes priority over the extension version
			// set below.
			if (res != PDFVersion.PDF10) return res;

			if (entry == Internal.am.bkh(-420760090))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420782520))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420782523))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420782162))
			{
				res = PDFVersion.PDF17Extension3;
			}

			return res;
		}

		/// <summary>
		/// Validates PDF data.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

                validation.Start(Internal.am.bkh(-420760090));
                string etEntryType;
                // The type value must match the name of the content entry in the annotation,
                // though a missing type passes.
                if ((etEntryType = EntryType) != null && etEntryType != Internal.am.bkh(-420794297)) validation.ReportIncorrectEntryValue(etEntryType);

                validation.Start(Internal.am.bkh(-420782520));
                NameTreeNodeElement<FileSpecificationElement> etEntryAssets = EntryAssets;
				if (etEntryAssets != null)
				{
					// The name tree validates its own nodes; nothing about individual assets is
					// checked here.
					etEntryAssets.Validate(validation);
				}

                validation.Start(Internal.am.bkh(-420782523));
                ArrayElement<RichMediaConfigElement> etEntryConfigurations = EntryConfigurations;
				if (etEntryConfigurations != null)
				{
					// The count is taken once before the loop, and the context on the cached array
					// is cleared in finally even if a configuration throws.
					int count = etEntryConfigurations.Count;
					try
					{
						mEntryConfigurations.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							RichMediaConfigElement el = etEntryConfigurations[n];
							if (el != null)
							{
								el.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryConfigurations.ValidationContext = null;
					}
				}

                validation.Start(Internal.am.bkh(-420782162));
                ArrayElement<D3DViewElement> etEntryViews = EntryViews;
				if (etEntryViews != null)
				{
					// This follows the same pattern as the configurations: a fixed count, null
					// entries skipped, and the context always cleared.
					int count = etEntryViews.Count;
					try
					{
						mEntryViews.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							D3DViewElement el = etEntryViews[n];
							if (el != null)
							{
								el.Validate(validation);
							}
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
		/// The type of subelement.
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName(Internal.am.bkh(-420760090));
			}
			set
			{
                SetName(Internal.am.bkh(-420760090), value);
			}
		}

		/// <summary>
		/// A name tree mapping name objects to media data.
		/// </summary>
		public NameTreeNodeElement<FileSpecificationElement> EntryAssets
		{
			get
			{
				if (mEntryAssets == null)
				{
					mEntryAssets = (NameTreeNodeElement<FileSpecificationElement>)GetElement<NameTreeNodeElement<FileSpecificationElement>>(Internal.am.bkh(-420782520), false);
					// A missing assets entry gives null, so the factory is only changed when a
					// node exists.
					if (mEntryAssets != null)
					{
						// disable factory since this is a node
						mEntryAssets.ElementFactory = null;
					}
				}

				return mEntryAssets;
			}
			set
			{
				mEntryAssets = (NameTreeNodeElement<FileSpecificationElement>)SetElement<NameTreeNodeElement<FileSpecificationElement>>(Internal.am.bkh(-420782520), false, value);
			}
		}

		/// <summary>
		/// An array of rich media configuration dictionaries.
		/// </summary>
		public ArrayElement<RichMediaConfigElement> EntryConfigurations
		{
			get
			{
				if (mEntryConfigurations == null)
				{
					// The array is cached after the first read, so ClearCache must reset it along
					// with the other cached fields.
					mEntryConfigurations = GetArrayElement<RichMediaConfigElement>(Internal.am.bkh(-420782523), true, false, false);
				}

				return mEntryConfigurations;
			}
			set
			{
				mEntryConfigurations = SetArrayElement<RichMediaConfigElement>(Internal.am.bkh(-420782523), true, false, false, value);
			}
		}

		/// <summary>
		/// An array of three-dimensional view dictionaries.
		/// </summary>
		public ArrayElement<D3DViewElement> EntryViews
		{
			get
			{
				if (mEntryViews == null)
				{
					mEntryViews = GetArrayElement<D3DViewElement>(Internal.am.bkh(-420782162), true, false, false);
				}

				return mEntryViews;
			}
			set
			{
				mEntryViews = SetArrayElement<D3DViewElement>(Internal.am.bkh(-420782162), true, false, false, value);
			}
		}

		/// <summary>
		/// Clears any cached subelements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// All three cached subelements are reset, so the next reads go back to the dictionary.
			mEntryAssets = null;
			mEntryConfigurations = null;
			mEntryViews = null;
		}
	}

}
