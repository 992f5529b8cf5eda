using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Wraps a movie annotation. Subtype and Movie are required, and the activation entry A may be
	/// a boolean or an activation dictionary.
	/// </summary>
	public class MovieAnnotationElement : AnnotationElement
	{
		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieAnnotationElement" />.</para>
		/// </summary>
		public MovieAnnotationElement() : base()
		{
			// Annotations are indirect objects by default; the relation constructor can still
			// switch this with CreationOptions.Direct.
			this.Indirect = true;
		}

		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieAnnotationElement" />.</para>
		/// </summary>
		/// <param name="atom">The atom to create the element from.</param>
		/// <param name="host">The object the atom belongs to.</param>
		public MovieAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(global::am.bkh(-420744256));
		}

		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieAnnotationElement" />.</para>
		/// </summary>
		/// <param name="obj">The indirect object to create the element from.</param>
		public MovieAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(global::am.bkh(-420744436));
		}

		/// <summary>
		/// 	<para>Initializes a new instance of <see cref="MovieAnnotationElement" />.</para>
		/// </summary>
		/// <param name="relation">An element which is part of the object the element must be added to.</param>
		/// <param name="options">Specify <see cref="F:WebAlvetor.ABCpdf14.Elements.CreationOptions.Indirect" /> to have the element automatically added to its host in an indirect object.</param>
		public MovieAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#region --- Diagnostics ---

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MovieElement mEntryMovie;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryA;
		#endregion

		#region --- Overrides ---

		///<summary>
		///	<para>Creates a new element that is a copy of the current element.</para>
		///</summary>
		///<returns>A new element that is a copy of this element.</returns>
		public override Object Clone()
		{
			return Element.Clone<MovieAnnotationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These two required entries are appended after those required by the base annotation.
			entries.AddRange(new string[]{
				global::am.bkh(-420772616),
				global::am.bkh(-420743951)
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
			// Entries inherited from the annotation base are not marked obsolescent, unlike those
			// of the movie dictionaries.
			if (version != PDFVersion.None)
				return version;

			if (entry == global::am.bkh(-420772616))
				version = PDFVersion.PDF10;
			else if (entry == global::am.bkh(-420746848))
				version = PDFVersion.PDF10;
			else if (entry == global::am.bkh(-420743951))
				version = PDFVersion.PDF10;
			else if (entry == global::am.bkh(-420750951))
				version = PDFVersion.PDF10;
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

				#region --- Subtype ---
				// Table 171 - Entries common to all annotation dictionaries
				validation.Start(global::am.bkh(-420772616));
				string value_Subtype = EntrySubtype;
				// A missing Subtype is reported once as missing, not also as incorrect, because
				// the value check skips null.
				if (value_Subtype == null)
					validation.ReportMissingRequiredEntry();
				if (value_Subtype != global::am.bkh(-420743951) && value_Subtype != null)
					validation.ReportIncorrectEntryValue(value_Subtype.ToString());
				#endregion
				#region --- T ---
				// Table 285 - Additional entries specific to a movie annotation
				validation.Start(global::am.bkh(-420746848));
				string value_T = EntryT;
				#endregion
				#region --- Movie ---
				// Table 285 - Additional entries specific to a movie annotation
				validation.Start(global::am.bkh(-420743951));
				MovieElement value_Movie = EntryMovie;
				// The Movie entry is required. When it is present, the movie dictionary validates
				// itself within this annotation's validation.
				if (value_Movie == null)
					validation.ReportMissingRequiredEntry();
				if (value_Movie != null) value_Movie.Validate(validation);
				#endregion
				#region --- A ---
				// Table 285 - Additional entries specific to a movie annotation
				validation.Start(global::am.bkh(-420750951));
				Element value_A = EntryA;
				if (value_A != null)
				{
					if (value_A != null) value_A.Validate(validation);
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
		///	<para>Gets or sets the movie annotation's title.</para>
		/// </summary>
		/// <value>
		///<para>The string displayed in the title bar.</para>
		/// </value>
		public string EntryT
		{
			get
			{
				return GetString(global::am.bkh(-420746848));
			}
			set
			{
				SetString(global::am.bkh(-420746848), value);
			}
		}

		///<summary>
		///	<para>Gets or sets the movie entry.</para>
		///</summary>
		/// <value>
		///<para>The movie element.</para>
		///</value>
		public MovieElement EntryMovie
		{
			get
			{
				if (mEntryMovie == null)
					mEntryMovie = GetElement<MovieElement>(global::am.bkh(-420743951), false, null);
				return mEntryMovie;
			}
			set
			{
				mEntryMovie = SetElement<MovieElement>(global::am.bkh(-420743951), false, null, value);
			}
		}

		///<summary>
		///	<para>Gets or sets the annotation to activate.</para>
		///</summary>
		/// <value>
		///<para>A true or false value, or a movie activation dictionary.</para>
		///</value>
		public Element EntryA
		{
			get
			{
				if (mEntryA == null)
				{
					Atom atom = DictAtom[global::am.bkh(-420750951)];
					Atom resolved = this.Host.Resolve(atom);
					if (resolved != null)
					{
						// A boolean A is kept as a plain element; every other resolved kind is
						// read as a movie activation dictionary.
						if (resolved is BoolAtom)
							mEntryA = new Element(atom, this.Host);
						else
							mEntryA = GetElement<MovieActivationElement>(global::am.bkh(-420750951), false, null);
					}
				}
				return mEntryA;
			}
			set
			{
				// The boolean check comes first so that a boolean is never written through the
				// activation dictionary path.
				if (value != null && value.Atom is BoolAtom)
					mEntryA = SetElement<Element>(global::am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
				else if (value is MovieActivationElement)
					mEntryA = SetElement<MovieActivationElement>(global::am.bkh(-420750951), false, null, value as MovieActivationElement);
				else if (value != null)
					mEntryA = SetElement<Element>(global::am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
				else
					mEntryA = SetElement<Element>(global::am.bkh(-420750951), false, null, null);
			}
		}

		/// <summary>
		///	<para>Clears the Element's cache, if any.</para>
		///	<para>Elements typically store nested Elements in a cache and then serialize them with the Element when the most-derived Element is serialized. Advanced users may want to clear the cache if they have manipulated an Element returned by another Element and now want to serialize the result.</para>
		///</summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryMovie = null;
			mEntryA = null;
		}
	}
}
