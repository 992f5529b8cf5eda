using System;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Delegates;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// <para>The D3DAnimationStyleElement class represents the animation style dictionary for 3D annotations.
	/// This corresponds to the PDF 'D3DAnimationStyle' dictionary.
	/// </para>
	/// </summary>
	public class D3DAnimationStyleElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the D3DAnimationStyleElement class.
		/// </summary>
		public D3DAnimationStyleElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the D3DAnimationStyleElement class.
		/// </summary>
		/// <param name="atom">The DictAtom instance that will be used as a starting point.</param>
		/// <param name="host">The IndirectObject instance that will be used as a starting point.</param>
		public D3DAnimationStyleElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom cannot be assigned. Assign below accepts only dictionary atoms.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Initializes a new instance of the D3DAnimationStyleElement class.
		/// </summary>
		/// <param name="obj">The IndirectObject instance that will be used as a starting point.</param>
		public D3DAnimationStyleElement(IndirectObject obj) : this()
		{
			// An object whose atom is not a dictionary is rejected here.
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Initializes a new instance of the D3DAnimationStyleElement class.
		/// </summary>
		/// <param name="relation">The element that will be used as a starting point.</param>
		/// <param name="options">An optional Element.CreationOptions parameter that controls how the new element is assigned when 
		/// its parent is not known. Default uses the options as per the parents lifetime, direct is only valid for transient parents,
		/// and indirect is always valid.</param>
		public D3DAnimationStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only Indirect and Direct set the flag explicitly. Default leaves the lifetime to the
			// base class.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			// The dictionary is created after Indirect is settled. It lives in the host of the
			// relation.
			Create(relation.Host);
		}

		/// <summary>
		/// <para>
		/// Assigns ABCpdf elements to an existing high level element, optionally assigns an atom to an object.
		/// </para>
		/// </summary>
		/// <param name="atom">
		/// <para>The atom to assign to the indirect object, or null.</para>
		/// </param>
		/// <param name="host">
		/// <para>The IndirectObject to use, or null.</para>
		/// </param>
		/// <returns>
		/// <para>True if the atom conforms to the type and can therefore be assigned to this element.</para>
		/// </returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first. The type check then applies to the atom that was
			// just assigned.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates an independent copy of this object. 
		/// </summary>
		/// <returns>The copy of this object.</returns>
		public override object Clone()
		{
			return Element.Clone<D3DAnimationStyleElement>(this, Indirect);
		}

		/// <summary>
		/// <para>
		/// Gets the minimum PDF version that supports the given entry.
		/// </para>
		/// </summary>
		/// <param name="entry">
		/// <para>The entry, which is the key into the PDF dictionary.</para>
		/// </param>
		/// <returns>
		/// <para>The minimum PDF version that supports the entry.</para>
		/// </returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != default(PDFVersion))
			{
				return result;
			}
			// All four local entries date from PDF 1.0. Keys the base class knows are answered
			// before this table is consulted.
			if (entry == am.bkh(-420760090) ||
				entry == am.bkh(-420772616) ||
				entry == am.bkh(-420743732) ||
				entry == am.bkh(-420805063))
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}

		/// <summary>
		/// <para>
		/// Validates this element and its children.
		/// </para>
		/// </summary>
		/// <param name="validation">
		/// <para>An instance of the Validation class that records validation issues.</para>
		/// </param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				// Type - 2
				validation.Start(am.bkh(-420760090));
				String eType = EntryType;
				// Type is optional. If present, it must be the single accepted name.
				if (eType != am.bkh(-420805066) && eType != null)
				{
					validation.ReportIncorrectEntryValue(eType);
				}
				// Subtype - 2
				validation.Start(am.bkh(-420772616));
				String eSubtype = EntrySubtype;
				// Subtype is optional. If present, it must be one of the three accepted names.
				if (eSubtype != am.bkh(-420746559) && eSubtype != am.bkh(-420805095) && eSubtype != am.bkh(-420805110) && eSubtype != null)
				{
					validation.ReportIncorrectEntryValue(eSubtype);
				}
				// PC - 2
				validation.Start(am.bkh(-420743732));
				// PC is read only under its own Start call. No integer value is rejected,
				// including zero and negative values.
				Nullable<Int32> ePC = EntryPC;
				// TM - 2
				validation.Start(am.bkh(-420805063));
				Nullable<Double> eTM = EntryTM;
				// TM must be strictly positive. GetValueOrDefault gives 0 when TM is absent, so
				// the HasValue test stops an absent entry from being reported. For example, 0 and
				// -1.5 are reported, while 0.25 and null are not.
				if ((eTM.GetValueOrDefault() <= 0) && eTM.HasValue)
				{
					validation.ReportIncorrectEntryValue(eTM.ToString());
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

		// -----------------------------------------------------------------------------

		/// <summary>
		/// <para>
		/// Gets or sets the Type entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The Type entry.
		/// </para>
		/// <para>This property is in PDF versions 1.0 and upwards.</para>
		/// </remarks>
		public String EntryType
		{
			get
			{
			    return GetName(am.bkh(-420760090));
			}
			set
			{
			    SetName(am.bkh(-420760090), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the Subtype entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The Subtype entry.
		/// </para>
		/// <para>This property is in PDF versions 1.0 and upwards.</para>
		/// </remarks>
		public String EntrySubtype
		{
			get
			{
			    return GetName(am.bkh(-420772616));
			}
			set
			{
			    SetName(am.bkh(-420772616), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the PC entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The PC entry.
		/// </para>
		/// <para>This property is in PDF versions 1.0 and upwards.</para>
		/// </remarks>
		public Nullable<Int32> EntryPC
		{
			get
			{
			    return GetNum(am.bkh(-420743732));
			}
			set
			{
			    SetNum(am.bkh(-420743732), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the TM entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The TM entry.
		/// </para>
		/// <para>This property is in PDF versions 1.0 and upwards.</para>
		/// </remarks>
		public Nullable<Double> EntryTM
		{
			get
			{
			    return GetReal(am.bkh(-420805063));
			}
			set
			{
			    SetReal(am.bkh(-420805063), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Clears any internal caches.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>Caches are used to avoid recreating high level elements each time they are requested. If an atom is changed it <b>MUST</b> be removed from the cache to prevent the system referring to an out of date atom.</para>
		/// <para>In addition if you intend to change the Atom of the Host then you <b>MUST</b> clear the cache.</para>
		/// </remarks>
		public override void ClearCache()
		{
			// This class holds no cached wrappers, since every entry is read directly from the
			// dictionary. Only the base caches are cleared.
			base.ClearCache();
		}
	}
}
