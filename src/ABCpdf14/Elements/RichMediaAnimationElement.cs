using System;

using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Contains settings for the rich media activation when animation is displayed. </summary>
	public class RichMediaAnimationElement : Element
	{
		#region constructors

		/// <summary>Default constructor.</summary>
		public RichMediaAnimationElement()
			:
			base()
		{
		}

		/// <summary>Creates a wrapper around an existing element.</summary>
		/// <remarks>Used when the underlying element is already available and no costly shared resolving is required.</remarks>
		/// <param name="atom">Root atom for this element</param>
		/// <param name="host">PDF object that contains this element</param>
		public RichMediaAnimationElement(Atom atom, IndirectObject host)
			:
			this()
		{
			// Binding failure is turned into an exception so that no instance exists without a
			// dictionary atom.
			if(!Assign(atom, host))
				throw new ArgumentException(ABCpdfText.InvalidParameters);
		}

		/// <summary>Copy constructor. This element holds the same atom as the specified element.</summary>
		/// <remarks>Used when instantiating related elements and the underlying atom must be shared.</remarks>
		/// <param name="obj">Element whose atom is to be borrowed by this one</param>
		public RichMediaAnimationElement(IndirectObject obj)
			:
			this()
		{
			if(!Assign(obj))
				throw new ArgumentException(ABCpdfText.InvalidObject);
		}

		/// <summary>Instantiates new element in "parent" container with optionally specified indirectness.</summary>
		/// <remarks>Used when instantiating related elements but new atoms should be created in the same container.
		///	The new element is initially null and without a valid atom so it will not be saveable until converted.
		/// By default new elements assume the same indirectness as is specified in the relation element.</remarks>
		/// <param name="relation">Element that pre-determines the parent container for this element</param>
		/// <param name="options">Options for atom creation based on inheritance or explicit direct or indirect</param>
		public RichMediaAnimationElement(Element relation, CreationOptions options = CreationOptions.Default)
			:
			this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;

			if(options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region public methods

		/// <summary>Assigns the specified atom to this element.</summary>
		/// <remarks>A valid atom should be a <see cref="ArrayAtom"> or <see cref="DictAtom"> for string and name trees, and a <see cref="DictAtom"> otherwise.</remarks>
		/// <param name="atom">atom</param>
		/// <param name="host">host</param>
		/// <returns>True if succeeded, false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assign accepts only a dictionary atom, after the base has bound atom and host.
			return
				base.Assign(atom, host) &&
				(Atom is DictAtom);
		}

		/// <summary>Creates a clone of this object. The clone will have the same direct or indirect status, but will be saved separately.</summary>
		/// <returns>The clone new element.</returns>
		public override object Clone()
		{
			return Element.Clone<RichMediaAnimationElement>(this, Indirect);
		}

		/// <summary>Gets the PDF specification version that deprecated a particular entry.</summary>
		/// <remarks>Used when validating PDF to determine if an entry is obsolete.</remarks>
		/// <param name="entry">Name of entry</param>
		/// <returns>Returns a PDFVersion that deprecated the corresponding entry. PDFVersion.Unknown if not deprecated.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base entries win; the four entries below all date from PDF 1.7 extension level 3,
			// and any other name returns zero.
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != 0)
				return result;

			if(entry == PDFName.TYPE)
				result = PDFVersion.PDF17Extension3;
			else if(entry == PDFName.SUBTYPE)
				result = PDFVersion.PDF17Extension3;
			else if(entry == PDFName.PLAYCOUNT)
				result = PDFVersion.PDF17Extension3;
			else if(entry == PDFName.SPEED)
				result = PDFVersion.PDF17Extension3;

			return result;
		}

		/// <summary>Validates this element.</summary>
		/// <remarks>
		/// This method allows developers to check whether a loaded PDF conforms to the PDF file specification. It can be used as ABCpdf's Save method
		///  is called automatically by this method.
		/// </remarks>
		/// <param name="validation">Validation context should contain logger and document being validated</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if(false == validation.Start(this))
					return;

				//base
				{
					base.Validate(validation);
				}

				ValidationContext = validation;

				//entries
				{
					//EntryType
					validation.Start(PDFName.TYPE);
					string value = EntryType;
					// Type is optional; only a present value other than RichMediaAnimation is
					// flagged.
					if(value != null && value != PDFName.RICHMEDIAANIMATION)
						validation.ReportIncorrectEntryValue(value);
				}
				//EntrySubtype
				validation.Start(PDFName.SUBTYPE);
				{
					string value = EntrySubtype;
					// Subtype may be absent, but when present it must be None, Linear or
					// Oscillating.
					if(value != null && value != PDFName.NONE && value != PDFName.LINEAR && value != PDFName.OSCILLATING)
						validation.ReportIncorrectEntryValue(value);
				}
				//EntryPlayCount
				validation.Start(PDFName.PLAYCOUNT);
				{
					// PlayCount is read so that parse errors reach the catch; no range is
					// enforced, so negative counts pass.
					int? value = EntryPlayCount;
				}
				//EntrySpeed
				validation.Start(PDFName.SPEED);
				{
					double? value = EntrySpeed;
					// Speed must be strictly positive: 0 or -1.5 is reported, while 0.5 or 2
					// passes; an absent value is not checked.
					if(value.HasValue && value.Value <= 0)
						validation.ReportIncorrectEntryValue(value.ToString());
				}
			}
			catch(Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region public properties

		/// <summary>Gets or sets the type of the dictionary. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public string EntryType
		{
			get
			{
				return GetName(PDFName.TYPE);
			}
			set
			{
				SetName(PDFName.TYPE, value);
			}
		}

		/// <summary>Gets or sets the the type of animation that is to be performed. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public string EntrySubtype
		{
			get
			{
				return GetName(PDFName.SUBTYPE);
			}
			set
			{
				SetName(PDFName.SUBTYPE, value);
			}
		}

		/// <summary>Gets or sets the number of times animation should repeat after it first runs. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public int? EntryPlayCount
		{
			get
			{
				return GetNum(PDFName.PLAYCOUNT);
			}
			set
			{
				SetNum(PDFName.PLAYCOUNT, value);
			}
		}

		/// <summary>Gets or sets the active animation's playback speed. </summary>
		/// <value>An element representing the PDF value according to the PDF type, or null if the PDF value is not defined.</value>
		public double? EntrySpeed
		{
			get
			{
				return GetReal(PDFName.SPEED);
			}
			set
			{
				SetReal(PDFName.SPEED, value);
			}
		}

		#endregion

		/// <summary>
		/// This element caches no child wrappers, so only the base cache needs clearing.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

		}

	}
}
