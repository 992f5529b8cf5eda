using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Wraps a legacy movie dictionary. The file specification F is required, while Aspect, Rotate
	/// and Poster are optional and obsolescent from PDF 1.7.
	/// </summary>
	public class MovieElement : Element
	{
		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieElement" />.</para>
		/// </summary>
		public MovieElement() : base(){}

		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieElement" />.</para>
		/// </summary>
		/// <param name="atom">The atom to create the element from.</param>
		/// <param name="host">The object the atom belongs to.</param>
		public MovieElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(global::am.bkh(-420744256));
		}

		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieElement" />.</para>
		/// </summary>
		/// <param name="obj">The indirect object to create the element from.</param>
		public MovieElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(global::am.bkh(-420744436));
		}

		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieElement" />.</para>
		/// </summary>
		/// <param name="relation">An element which is part of the object the element must be added to.</param>
		/// <param name="options">Specify <see cref="F:WebAlvetor.ABCpdf14.Elements.CreationOptions.Indirect" /> to have the element automatically added to its host in an indirect object.</param>
		public MovieElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#region --- Diagnostics ---

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryAspect;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryPoster;
		#endregion

		#region --- Overrides ---

		/// <summary>
		/// 	<para>Assigns an element from an atom. This method is intended for internal use.</para>
		/// 	<para>This method assumes the type has already been determined. If you aren't sure what type the atom is, use <see cref="M:WebAlvetor.ABCpdf14.Elements.ElementFactory.GetElement(WebAlvetor.ABCpdf14.Atoms.Atom,WebAlvetor.ABCpdf14.Objects.IndirectObject)" /> instead.</para>
		/// </summary>
		/// <param name="atom">The atom to create the element from.</param>
		/// <param name="host">The object the atom belongs to.</param>
		/// <returns>True if the element could be created from the atom.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		///<summary>
		///	<para>Creates a new element that is a copy of the current element.</para>
		///</summary>
		///<returns>A new element that is a copy of this element.</returns>
		public override Object Clone()
		{
			return Element.Clone<MovieElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				global::am.bkh(-420757864)
			});
		}

		/// <summary>
		/// 	<para>Returns the version in which a particular entry was introduced.</para>
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The PDF version that introduced the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version | PDFVersion.PDF17Obsolescent;

			if (entry == global::am.bkh(-420757864))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			else if (entry == global::am.bkh(-420797930))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			else if (entry == global::am.bkh(-420797949))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			else if (entry == global::am.bkh(-420797828))
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			return version;
		}

		/// <summary>
		/// 	<para>Checks the element against the PDF specification.</para>
		/// </summary>
		/// <param name="validation">Specifies the version of the specification to check against.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				#region --- F ---
				// 12.6 Multimedia
				// Table 263 - Entries in a legacy Movie dictionary
				validation.Start(global::am.bkh(-420757864));
				{
					FileSpecificationElement value_F = EntryF;
					// A missing F is reported, and validation goes on with the optional entries.
					if (value_F == null)
						validation.ReportMissingRequiredEntry();
					if (value_F != null) value_F.Validate(validation);
				}
				#endregion
				#region --- Aspect ---
				// 12.6 Multimedia
				// Table 263 - Entries in a legacy Movie dictionary
				validation.Start(global::am.bkh(-420797930));
				IList<int> value_Aspect = EntryAspect;
				if (value_Aspect != null)
				{
					int count_Aspect = value_Aspect.Count;
					if (count_Aspect != 2)
						validation.ReportIncorrectNumberOfEntries(2, count_Aspect);

					try
					{
						mEntryAspect.ValidationContext = this.ValidationContext;
						for (int i = 0; i < count_Aspect; i++)
						{
							int ItemValue = value_Aspect[i];
							// Width and height may be zero; only negative values are reported.
							if (ItemValue < 0)
								validation.ReportIncorrectEntryValue(ItemValue.ToString());
						}
					}
					finally
					{
						mEntryAspect.ValidationContext = null;
					}
				}
				#endregion
				#region --- Rotate ---
				// 12.6 Multimedia
				// Table 263 - Entries in a legacy Movie dictionary
				validation.Start(global::am.bkh(-420797949));
				// Rotate is read but not checked.
				System.Nullable<int> value_Rotate = EntryRotate;
				#endregion
				#region --- Poster ---
				// 12.6 Multimedia
				// Table 263 - Entries in a legacy Movie dictionary
				validation.Start(global::am.bkh(-420797828));
				Element value_Poster = EntryPoster;
				if (value_Poster != null)
				{
					if (value_Poster != null) value_Poster.Validate(validation);
				}
				#endregion

			}
			catch(Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}

		}

		#endregion

		/// <summary>
		///	<para>Gets or sets the file specification entry.</para>
		/// </summary>
		/// <value>
		///<para>Specifies the file of the movie.</para>
		/// </value>
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>(global::am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>(global::am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		/// <summary>
		///	<para>Gets or sets the aspect entry.</para>
		/// </summary>
		/// <value>
		///<para>An integer array [ <c>width</c>, <c>height</c> ] specifying in pixels the width and height of the movie.</para>
		/// </value>
		public IList<int> EntryAspect
		{
			get
			{
				if (mEntryAspect == null)
					mEntryAspect = GetAtomicArrayElement<int>(global::am.bkh(-420797930), false, AtomicTypes.Numbers);
				return mEntryAspect;
			}
			set
			{
				mEntryAspect = SetAtomicArrayElement<int>(global::am.bkh(-420797930), AtomicTypes.Numbers, mEntryAspect, value);
			}
		}

		///<summary>
		///	<para>Gets or sets the rotate entry.</para>
		///</summary>
		/// <value>
		///<para>The clockwise rotation of the movie, always a multiple of 90 degrees.</para>
		///</value>
		public int? EntryRotate
		{
			get
			{
				return GetNum(global::am.bkh(-420797949));
			}
			set
			{
				SetNum(global::am.bkh(-420797949), value);
			}
		}

		///<summary>
		///	<para>Gets or sets the poster entry.</para>
		///</summary>
		/// <value>
		///<para>A flag indicating whether to retrieve a poster from the movie, or a stream containing sample poster data.</para>
		///</value>
		public Element EntryPoster
		{
			get
			{
				if (mEntryPoster == null)
				{
					Atom atom = DictAtom[global::am.bkh(-420797828)];
					Atom resolved = this.Host.Resolve(atom);
					if (resolved != null)
					{
						// A boolean Poster means "take the poster from the movie". Anything else
						// is read as an image XObject, which is loaded as an indirect stream.
						if (resolved is BoolAtom)
							mEntryPoster = new Element(atom, this.Host);
						else
							mEntryPoster = GetElement<ImageXObjectElement>(global::am.bkh(-420797828), true, null);
					}
				}
				return mEntryPoster;
			}
			set
			{
				// Booleans are written directly; image and other elements are written indirectly,
				// because a stream cannot be stored inline in a dictionary.
				if (value != null && value.Atom is BoolAtom)
					mEntryPoster = SetElement<Element>(global::am.bkh(-420797828), false, ElementFactories.AutodetectFactory, value);
				else if (value is ImageXObjectElement)
					mEntryPoster = SetElement<ImageXObjectElement>(global::am.bkh(-420797828), true, null, value as ImageXObjectElement);
				else if (value != null)
					mEntryPoster = SetElement<Element>(global::am.bkh(-420797828), true, ElementFactories.AutodetectFactory, value);
				else
					mEntryPoster = SetElement<Element>(global::am.bkh(-420797828), false, null, null);
			}
		}

		/// <summary>
		///	<para>Clears the Element's cache, if any.</para>
		///	<para>Elements typically store nested Elements in a cache and then serialize them with the Element when the most-derived Element is serialized. Advanced users may want to clear the cache if they have manipulated an Element returned by another Element and now want to serialize the result.</para>
		///</summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryAspect = null;
			mEntryPoster = null;
		}
	}
}
