using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// OptionalContentMembershipElement is a  PDF Optional Content Membership element.
	/// </summary>
	public partial class OptionalContentMembershipElement : Element
	{
		#region Constructors + Dispose

		/// <summary>
		/// Constructs the OptionalContentMembershipElement.
		/// </summary>
		public OptionalContentMembershipElement()
		{
		}

		/// <summary>
		/// Constructs the OptionalContentMembershipElement based on a previously existing Atom in the PDF.
		/// </summary>
		/// <param name="atom">The atom containing the element data.</param>
		/// <param name="host">The host PDF's ObjectSoup.</param>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.Atom"/>
		public OptionalContentMembershipElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Exceptions.BadDataToCreateObject);
		}

		/// <summary>
		/// Constructs the OptionalContentMembershipElement from an existing indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public OptionalContentMembershipElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Exceptions.BadDataToCreateObject);
		}

		/// <summary>
		/// Constructs the OptionalContentMembershipElement.
		/// </summary>
		/// <param name="relation">Any existing element.</param>
		/// <param name="options">Whether or not to make the element indirect.</param>
		public OptionalContentMembershipElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Public Methods

		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			 return Element.Clone<OptionalContentMembershipElement>(this, Indirect);
		}
		#endregion

		#region Element Management

		/// <inheritdoc />
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange( new string[] { "Type" } );
		}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			
			switch (entry)
			{
				case "Type" : version = PDFVersion.PDF10; break;
				case "OCGs" : version = PDFVersion.PDF10; break;
				case "P" : version = PDFVersion.PDF10; break;
				// VE is the only entry here that is reported as needing PDF 1.6; the others are
				// reported as PDF 1.0.
				case "VE" : version = PDFVersion.PDF16; break;
			}
			return version;
		}

		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start( "Type" );
				{
					var type = EntryType;
					if (type == null) validation.ReportMissingRequiredEntry();
					// A missing Type is reported once as missing; any value other than OCMD is
					// reported as incorrect.
					if (type != "OCMD" && type != null) validation.ReportIncorrectEntryValue(type);
				}
				validation.Start( "OCGs" );
				{
					var entry = EntryOCGs;
					if (entry != null)
					{
						var count = entry.Count;
						try
						{
							// The validation context is passed to the array only for the duration
							// of the loop and is always cleared in the finally block, even if an
							// element throws.
							mEntryOCGs.ValidationContext = ValidationContext;
							for (int index = 0; index < count; index++)
							{
								var element = entry[index];
								// Null entries in the array are skipped rather than reported.
								if (element == null) continue;
								if (element != null)  element.Validate(validation);
							}
						}
						finally
						{
							mEntryOCGs.ValidationContext = null;
						}
					}
				}
				validation.Start( "P" );
				{
					var p = EntryP;
					// P is optional, so a null value passes; any value outside the four visibility
					// policies is reported as incorrect.
					if (!(p == "AllOn" || p == "AnyOn" || p == "AllOff" || p == "AnyOff") && p != null) validation.ReportIncorrectEntryValue(p);
				}
				validation.Start( "VE" );
				{
					var entry = EntryVE;
					if (entry != null)
					{
						var count = entry.Count;
						try
						{
							// VE items can be of any element type, so each item validates itself
							// according to whatever type the autodetect factory gave it.
							mEntryVE.ValidationContext = ValidationContext;
							for (int index = 0; index < count; index++)
							{
								var element = entry[index];
								element?.Validate(validation);
							}
						}
						finally
						{
							mEntryVE.ValidationContext = null;
						}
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
		#endregion

		#region Entries

		/// <summary>
		/// PDF dictionary entry: Type.
		/// </summary>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.NameAtom"/>
		/// <seealso cref="EntryType"/>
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
				// The OCGs array is read with different flags from the OCGs array in the
				// properties dictionary, so the two must not be assumed to behave the same.
				return mEntryOCGs ??= GetArrayElement<OptionalContentGroupElement>("OCGs", false, true, true, null);
			}
			set
			{
				mEntryOCGs = SetArrayElement("OCGs", false, true, true, null, value);
			}
		}

		/// <summary>
		/// PDF dictionary entry: P.
		/// </summary>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.NameAtom"/>
		/// <seealso cref="EntryP"/>
		public string EntryP
		{
			get
			{
				return GetName("P");
			}
			set
			{
				SetName("P", value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryVE;
		/// <summary>
		/// PDF dictionary entry: VE.
		/// </summary>
		/// <seealso cref="EntryVE"/>
		public ArrayElement<Element> EntryVE
		{
			get
			{
				// The autodetect factory picks the element type for each VE item from its content,
				// because the array can hold items of different kinds.
				return mEntryVE ??= GetArrayElement<Element>("VE", false, false, false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryVE = SetArrayElement("VE", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion

		#region Private

		/// <inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryOCGs = null;
			mEntryVE = null;
		}

		#endregion
	}
}
