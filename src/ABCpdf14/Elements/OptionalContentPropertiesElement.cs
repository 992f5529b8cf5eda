/*
 * Presents a PDF dictionary with OCGs, D and Configs entries as a typed element. Constructors
 * either wrap an existing atom or indirect object, throwing ArgumentException when Assign rejects
 * it, or create a new dictionary in the host of a related element. Each entry property reads its
 * child wrapper once and caches it in a protected field, and ClearCache discards those fields so
 * the next access reads again. Validate checks OCGs, D and Configs in that order and recurses into
 * every non-null child.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// OptionalContentPropertiesElement is a PDF Optional Content Properties element. 
	/// </summary>
	public partial class OptionalContentPropertiesElement : Element
	{
		#region Constructors + Dispose

		/// <summary>
		/// Constructs the OptionalContentPropertiesElement.
		/// </summary>
		public OptionalContentPropertiesElement()
		{
		}

		/// <summary>
		/// Constructs the OptionalContentPropertiesElement based on a previously existing Atom in the PDF.
		/// </summary>
		/// <param name="atom">The atom containing the element data.</param>
		/// <param name="host">The host PDF's ObjectSoup.</param>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.Atom"/>
		public OptionalContentPropertiesElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Exceptions.BadDataToCreateObject);
		}

		/// <summary>
		/// Constructs the OptionalContentPropertiesElement from an existing indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public OptionalContentPropertiesElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Exceptions.BadDataToCreateObject);
		}

		/// <summary>
		/// Constructs the OptionalContentPropertiesElement.
		/// </summary>
		/// <param name="relation">Any existing element.</param>
		/// <param name="options">Whether or not to make the element indirect.</param>
		public OptionalContentPropertiesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only Indirect and Direct change Indirect; any other option, such as Default, keeps
			// what the parameterless constructor left.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Public Methods

		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Short-circuits, so the dictionary check runs only after the base assignment
			// succeeds; a non-dictionary atom makes the constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			 return Element.Clone<OptionalContentPropertiesElement>(this, Indirect);
		}
		#endregion

		#region Element Management

		/// <inheritdoc />
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds OCGs and D after whatever the base class already requires.
			entries.AddRange( new string[] { "OCGs", "D" } );
		}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A version known to the base class wins; otherwise an unknown entry such as "Foo"
			// falls through the switch and returns None, while "Configs" gives PDF10.
			if (version != PDFVersion.None) return version;
			
			switch (entry)
			{
				case "OCGs" : version = PDFVersion.PDF10; break;
				case "D" : version = PDFVersion.PDF10; break;
				case "Configs" : version = PDFVersion.PDF10; break;
			}
			return version;
		}

		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext is cleared.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start( "OCGs" );
				{
					var entry = EntryOCGs;
					// A missing array is reported and its items are skipped; a present array is
					// never reported as missing.
					if (entry == null) validation.ReportMissingRequiredEntry();
					if (entry != null)
					{
						var count = entry.Count;
						try
						{
							// Uses the cached field, which equals entry because the getter stores
							// what it returns; the finally block clears the context even if an
							// item throws.
							mEntryOCGs.ValidationContext = ValidationContext;
							for (int index = 0; index < count; index++)
							{
								var element = entry[index];
								// Null items in the array are skipped without a report.
								element?.Validate(validation);
							}
						}
						finally
						{
							mEntryOCGs.ValidationContext = null;
						}
					}
				}
				validation.Start( "D" );
				{
					var entry = EntryD;
					// Reports a missing D but still lets the null-conditional call skip
					// validation.
					if (entry == null) validation.ReportMissingRequiredEntry();
					entry?.Validate(validation);
				}
				validation.Start( "Configs" );
				{
					var entry = EntryConfigs;
					if (entry != null)
					{
						var count = entry.Count;
						try
						{
							mEntryConfigs.ValidationContext = ValidationContext;
							for (int index = 0; index < count; index++)
							{
								var element = entry[index];
								element?.Validate(validation);
							}
						}
						finally
						{
							mEntryConfigs.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception is recorded against this element instead of propagating, and the
				// remaining entries go unchecked.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
		/// <summary>
		/// PDF dictionary entry: OCGs.
		/// </summary>
		/// <seealso cref="EntryOCGs"/>
		public ArrayElement<OptionalContentGroupElement> EntryOCGs
		{
			get
			{
				// Reads the entry only on first access; later calls return the cached wrapper
				// until ClearCache runs. The call differs from Configs only in its first flag.
				return mEntryOCGs ??= GetArrayElement<OptionalContentGroupElement>("OCGs", true, false, false, null);
			}
			set
			{
				// Stores the wrapper returned by SetArrayElement so the cache matches the
				// dictionary.
				mEntryOCGs = SetArrayElement("OCGs", true, false, false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentConfigElement mEntryD;
		/// <summary>
		/// PDF dictionary entry: D.
		/// </summary>
		/// <seealso cref="EntryD"/>
		public OptionalContentConfigElement EntryD
		{
			get
			{
				return mEntryD ??= GetElement<OptionalContentConfigElement>("D", false);
			}
			set
			{
				// Keeps the cache in step with the value written to D.
				mEntryD = SetElement("D", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentConfigElement> mEntryConfigs;
		/// <summary>
		/// PDF dictionary entry: Configs.
		/// </summary>
		/// <seealso cref="EntryConfigs"/>
		public ArrayElement<OptionalContentConfigElement> EntryConfigs
		{
			get
			{
				return mEntryConfigs ??= GetArrayElement<OptionalContentConfigElement>("Configs", false, false, false, null);
			}
			set
			{
				mEntryConfigs = SetArrayElement("Configs", false, false, false, null, value);
			}
		}
		#endregion

		#region Private

		/// <inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping all three caches makes the next property access rebuild each wrapper from
			// the dictionary.
			mEntryOCGs = null;
			mEntryD = null;
			mEntryConfigs = null;
		}
		#endregion
	}
}
