using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A rendering environment.
	/// </summary>
	public class RichMediaConfigElement : Element
	{
		/// <summary>
		/// A name that allows each RM configuration dictionary can refer
		/// to another. May have multiple values.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryName;

		/// <summary>
		/// One or more rich media instance dictionaries.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RichMediaInstanceElement> mEntryInstances;


		/// <summary>
		/// Defaults to being indirect.
		/// </summary>
		public RichMediaConfigElement()
		{
			// Configurations start out indirect; the creation options can still make them direct.
			Indirect = true;
		}

		/// <summary>
		/// Creates a new instance of the element with the specified data.
		/// </summary>
		/// <param name="atom">Must be a DictAtom, or an exception will be thrown.</param>
		/// <param name="host">The parent IndirectObject.</param>
		public RichMediaConfigElement(Atom atom, IndirectObject host) : this()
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
		public RichMediaConfigElement(IndirectObject obj) : this()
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
		public RichMediaConfigElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// The dictionary type check runs only after a base assignment succeeds, because of the
			// short circuit.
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
			// Only entries the base class leaves at 1.0 are raised to the extension version here.
			if (res != PDFVersion.PDF10) return res;

			if (entry == Internal.am.bkh(-420760090))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420772616))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420805212))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420782480))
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
                // The type check passes a missing value and reports only a present value that
                // differs.
                if ((etEntryType = EntryType) != null && etEntryType != Internal.am.bkh(-420790664)) validation.ReportIncorrectEntryValue(etEntryType);

                validation.Start(Internal.am.bkh(-420772616));
                string etEntrySubtype;
                etEntrySubtype = EntrySubtype;
				// An absent subtype is allowed; a present subtype must be one of the four accepted
				// names, or it is reported.
				if (etEntrySubtype != null &&
					etEntrySubtype != Internal.am.bkh(-420804686) &&
					etEntrySubtype != Internal.am.bkh(-420782496) &&
					etEntrySubtype != Internal.am.bkh(-420744059) &&
					etEntrySubtype != Internal.am.bkh(-420782500))
				{
					validation.ReportIncorrectEntryValue(etEntrySubtype);
				}

                validation.Start(Internal.am.bkh(-420805212));
                Element etEntryName = EntryName;
				if (etEntryName != null)
				{
                    // The name entry may have several forms, so it is only marked as seen and not
                    // validated further.
                    if (ValidationContext != null) ValidationContext.Seen(etEntryName.Ref);
				}

                validation.Start(Internal.am.bkh(-420782480));
                ArrayElement<RichMediaInstanceElement> etEntryInstances = EntryInstances;
				if (etEntryInstances != null)
				{
					// The count is read once before the loop, so the loop runs over the array as
					// it was when validation began.
					int count = etEntryInstances.Count;
					try
					{
						// This sets the context on the cached field, which the EntryInstances read
						// just above has filled, so it refers to the same array.
						mEntryInstances.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							RichMediaInstanceElement el = etEntryInstances[n];
							// Null entries are skipped without any report.
							if (el != null)
							{
								el.Validate(validation);
							}
						}
					}
					finally
					{
						// Cleared in finally so that a failing instance does not leave the array
						// bound to this validation run.
						mEntryInstances.ValidationContext = null;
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
		/// The type of the element.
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
		/// The type of the configuration.
		/// </summary>
		public string EntrySubtype
		{
			get
			{
				return GetName(Internal.am.bkh(-420772616));
			}
			set
			{
                SetName(Internal.am.bkh(-420772616), value);
			}
		}

		/// <summary>
		/// A name that allows each RM configuration dictionary can refer
		/// to another. May have multiple values.
		/// </summary>
		public Element EntryName
		{
			get
			{
				if (mEntryName == null)
				{
					mEntryName = (Element)GetElement<Element>(Internal.am.bkh(-420805212), false);
				}

				return mEntryName;
			}
			set
			{
				mEntryName = (Element)SetElement<Element>(Internal.am.bkh(-420805212), false, value);
			}
		}

		/// <summary>
		/// One or more rich media instance dictionaries.
		/// </summary>
		public ArrayElement<RichMediaInstanceElement> EntryInstances
		{
			get
			{
				if (mEntryInstances == null)
				{
					// The flag arguments differ from those of the single-element entries; the
					// cached array must be reset in ClearCache.
					mEntryInstances = GetArrayElement<RichMediaInstanceElement>(Internal.am.bkh(-420782480), true, false, false);
				}

				return mEntryInstances;
			}
			set
			{
				mEntryInstances = SetArrayElement<RichMediaInstanceElement>(Internal.am.bkh(-420782480), true, false, false, value);
			}
		}

		/// <summary>
		/// Clears any cached subelements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryName = null;
			mEntryInstances = null;
		}
	}

}
