using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A command sent by a trigger to a rich media instance.
	/// </summary>
	public class RichMediaCommandElement : Element
	{
		/// <summary>
		/// A search criterion that the JavaScript portion uses to locate
		/// the object to which to send the command. May have multiple values.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryA;


		/// <summary>
		/// Unlike the annotation, this element keeps whatever Indirect default the base class gives
		/// it.
		/// </summary>
		public RichMediaCommandElement()
		{
		}

		/// <summary>
		/// Creates a new instance of the element with the specified data.
		/// </summary>
		/// <param name="atom">Must be a DictAtom, or an exception will be thrown.</param>
		/// <param name="host">The parent IndirectObject.</param>
		public RichMediaCommandElement(Atom atom, IndirectObject host) : this()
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
		public RichMediaCommandElement(IndirectObject obj) : this()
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
		public RichMediaCommandElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// Base assignment alone is not enough; the atom must also be a dictionary, and a false
			// result makes the constructors throw.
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

		internal override void GetRequiredEntries(List<string> entries)
		{
            base.GetRequiredEntries(entries);
            // Only the command name is required; the type and the search criterion are optional.
            entries.AddRange(new string[] { Internal.am.bkh(-420743548) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			// Entries the base class dates later than 1.0 keep that version, and the keys here are
			// raised only from 1.0.
			if (res != PDFVersion.PDF10) return res;

			if (entry == Internal.am.bkh(-420760090))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420743548))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420750951))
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
                // The type entry is optional, so a missing value passes and only a present value
                // that does not match is reported.
                if ((etEntryType = EntryType) != null && etEntryType != Internal.am.bkh(-420793938)) validation.ReportIncorrectEntryValue(etEntryType);

                validation.Start(Internal.am.bkh(-420743548));
                // The command is read as a string here, so a missing or unreadable entry is
                // reported as missing.
                if (EntryC == null) validation.ReportMissingRequiredEntry();

                validation.Start(Internal.am.bkh(-420750951));
                Element etEntryA = EntryA;
				if (etEntryA != null)
				{
                    // The search criterion may hold various values, so it is only marked as seen
                    // rather than validated as a typed element.
                    if (ValidationContext != null) ValidationContext.Seen(etEntryA.Ref);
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
		/// The name of the command to be sent to the instance. This command triggers
		/// the actions in the instance itself and is application-dependent.
		/// </summary>
		public string EntryC
		{
			get
			{
				return GetString(Internal.am.bkh(-420743548));
			}
			set
			{
                SetString(Internal.am.bkh(-420743548), value);
			}
		}

		/// <summary>
		/// A search criterion that the JavaScript portion uses to locate
		/// the object to which to send the command. May have multiple values.
		/// </summary>
		public Element EntryA
		{
			get
			{
				if (mEntryA == null)
				{
					// This read is cached and must be reset in ClearCache.
					mEntryA = (Element)GetElement<Element>(Internal.am.bkh(-420750951), false);
				}

				return mEntryA;
			}
			set
			{
				mEntryA = (Element)SetElement<Element>(Internal.am.bkh(-420750951), false, value);
			}
		}

		/// <summary>
		/// Clears any cached subelements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryA = null;
		}
	}

}
