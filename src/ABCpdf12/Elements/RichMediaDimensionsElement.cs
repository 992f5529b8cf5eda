using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A specifier used to indicate the intended width and height
	/// of a given rich media configuration’s plug-in window.
	/// </summary>
	public class RichMediaDimensionsElement : Element
	{
		/// <summary>
		/// This element keeps the Indirect default of the base class.
		/// </summary>
		public RichMediaDimensionsElement()
		{
		}

		/// <summary>
		/// Creates a new instance of the element with the specified data.
		/// </summary>
		/// <param name="atom">Must be a DictAtom, or an exception will be thrown.</param>
		/// <param name="host">The parent IndirectObject.</param>
		public RichMediaDimensionsElement(Atom atom, IndirectObject host) : this()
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
		public RichMediaDimensionsElement(IndirectObject obj) : this()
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
		public RichMediaDimensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// The short circuit means the dictionary check runs only after a successful base
			// assignment.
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
			// Only entries the base class leaves at 1.0 are raised to the extension version.
			if (res != PDFVersion.PDF10) return res;

			if (entry == Internal.am.bkh(-420794912))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420782886))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420782868))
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

                validation.Start(Internal.am.bkh(-420794912));
#pragma warning disable 219
				// The values are read but not range checked, so a bad entry only shows up if
				// reading it throws, which the catch below reports.
				double? etEntryDefault = EntryDefault;
#pragma warning restore 219

                validation.Start(Internal.am.bkh(-420782886));
#pragma warning disable 219
				double? etEntryMax = EntryMax;
#pragma warning restore 219

                validation.Start(Internal.am.bkh(-420782868));
#pragma warning disable 219
				double? etEntryMin = EntryMin;
#pragma warning restore 219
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
		/// The tentative dimension (in PostScript user space units) in which to display the plug-in .
		/// </summary>
		public double? EntryDefault
		{
			get
			{
				// Returns null when the entry is absent; the setter takes a nullable value too.
				return GetReal(Internal.am.bkh(-420794912));
			}
			set
			{
                SetReal(Internal.am.bkh(-420794912), value);
			}
		}

		/// <summary>
		/// The maximum dimension (in PostScript user space units) from which the
		/// user can choose.
		/// </summary>
		public double? EntryMax
		{
			get
			{
				return GetReal(Internal.am.bkh(-420782886));
			}
			set
			{
                SetReal(Internal.am.bkh(-420782886), value);
			}
		}

		/// <summary>
		/// The minimum dimension (in PostScript user space units) from which the
		/// user can choose.
		/// </summary>
		public double? EntryMin
		{
			get
			{
				return GetReal(Internal.am.bkh(-420782868));
			}
			set
			{
                SetReal(Internal.am.bkh(-420782868), value);
			}
		}

		/// <summary>
		/// Clears any cached subelements.
		/// </summary>
		public override void ClearCache()
		{
			// There are no cached subelements, so only the base cache is cleared.
			base.ClearCache();
		}
	}

}
