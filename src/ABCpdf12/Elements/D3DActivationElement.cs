using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Delegates;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// <para>The D3DActivationElement class represents the activation dictionary used when activating 3D streams.
	/// </para>
	/// </summary>
	public class D3DActivationElement : Element
	{
		/// <summary>
		/// The MCI for the EntryWindow.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaWindowElement mEntryWindow;

		/// <summary>
		/// Initializes a new instance of the D3DActivationElement class.
		/// </summary>
		public D3DActivationElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the D3DActivationElement class.
		/// </summary>
		/// <param name="atom">The DictAtom instance that will be used as a starting point.</param>
		/// <param name="host">The IndirectObject instance that will be used as a starting point.</param>
		public D3DActivationElement(Atom atom, IndirectObject host) : this()
		{
			// Throws rather than leaving a half-assigned element. Assign fails when the atom is
			// not a dictionary, so callers get an exception instead of an element whose entries
			// cannot be read.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Initializes a new instance of the D3DActivationElement class.
		/// </summary>
		/// <param name="obj">The IndirectObject instance that will be used as a starting point.</param>
		public D3DActivationElement(IndirectObject obj) : this()
		{
			// Same rule as the atom constructor: an object whose atom is not a dictionary is
			// rejected here instead of failing later on the first entry access.
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Initializes a new instance of the D3DActivationElement class.
		/// </summary>
		/// <param name="relation">The element that will be used as a starting point.</param>
		/// <param name="options">An optional Element.CreationOptions parameter that controls how the new element is assigned when 
		/// its parent is not known. Default uses the options as per the parents lifetime, direct is only valid for transient parents,
		/// and indirect is always valid.</param>
		public D3DActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only Indirect and Direct change the Indirect flag. Default leaves it as it is, so
			// the base class decides the lifetime.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			// The checks are separate ifs, but the two values exclude each other, so at most one
			// assignment runs.
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			// Create runs after Indirect is set, so the new dictionary is built with the chosen
			// lifetime. Only relation.Host is used, not relation itself, and a null relation
			// throws here.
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
			// The base assignment runs first, so the Atom checked here is the newly assigned one.
			// A false result still leaves the base assignment in place.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates an independent copy of this object. 
		/// </summary>
		/// <returns>The copy of this object.</returns>
		public override object Clone()
		{
			return Element.Clone<D3DActivationElement>(this, Indirect);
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
			// Entries the base class knows take priority. default(PDFVersion) means the base does
			// not recognise the key, and only then is the local table consulted.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != default(PDFVersion))
			{
				return result;
			}
			// Version table for this dictionary. It must agree with the remarks on each Entry
			// property and with the keys started in Validate. Unknown keys fall through and return
			// default(PDFVersion).
			if (entry == am.bkh(-420750951) ||
				entry == am.bkh(-420805177) ||
				entry == am.bkh(-420743909) ||
				entry == am.bkh(-420805315))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420805333) ||
				entry == am.bkh(-420805344))
			{
				result = PDFVersion.PDF17;
			}
			else if (entry == am.bkh(-420805351) ||
				entry == am.bkh(-420805355) ||
				entry == am.bkh(-420805370))
			{
				// Style, Window and Transparent need the extension level, not just PDF 1.7.
				result = PDFVersion.PDF17Extension3;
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
				// Start returning false ends validation of this element at once. The finally block
				// still runs, so Finish is always paired with Start.
				if (!validation.Start(this)) return;

				// The base entries are validated before ValidationContext is set, so base checks
				// do not run with this element's context.
				base.Validate(validation);
				// Set after the base call and cleared in finally. Child array and element reads
				// use it to report against this validation.
				ValidationContext = validation;

				// A - 1
				validation.Start(am.bkh(-420750951));
				String eA = EntryA;
				// A null value means the entry is absent, which is allowed because A is optional.
				// Any other value must be one of the three listed names.
				if (eA != am.bkh(-420743721) && eA != am.bkh(-420743739) && eA != am.bkh(-420805260) && eA != null)
				{
					validation.ReportIncorrectEntryValue(eA);
				}
				// AIS - 4
				validation.Start(am.bkh(-420805177));
				String eAIS = EntryAIS;
				// AIS accepts only two names. Null, meaning absent, is not reported.
				if (eAIS != am.bkh(-420743416) && eAIS != am.bkh(-420805267) && eAIS != null)
				{
					validation.ReportIncorrectEntryValue(eAIS);
				}
				// D - 4
				validation.Start(am.bkh(-420743909));
				String eD = EntryD;
				if (eD != am.bkh(-420743732) && eD != am.bkh(-420743886) && eD != am.bkh(-420805275) && eD != null)
				{
					validation.ReportIncorrectEntryValue(eD);
				}
				// DIS - 2
				validation.Start(am.bkh(-420805315));
				String eDIS = EntryDIS;
				// DIS shares two of its accepted names with AIS and adds a third. Null is not
				// reported.
				if (eDIS != am.bkh(-420743917) && eDIS != am.bkh(-420743416) && eDIS != am.bkh(-420805267) && eDIS != null)
				{
					validation.ReportIncorrectEntryValue(eDIS);
				}
				// TB - 1.7
				validation.Start(am.bkh(-420805333));
				// TB, NP and Transparent are only read under their own Start call. No value is
				// rejected, so only a failure while reading them can produce a report.
				Nullable<Boolean> eTB = EntryTB;
				// NP - 1.7
				validation.Start(am.bkh(-420805344));
				Nullable<Boolean> eNP = EntryNP;
				// Style - 3
				validation.Start(am.bkh(-420805351));
				String eStyle = EntryStyle;
				if (eStyle != am.bkh(-420805294) && eStyle != am.bkh(-420805299) && eStyle != null)
				{
					validation.ReportIncorrectEntryValue(eStyle);
				}
				// Window - 3
				validation.Start(am.bkh(-420805355));
				RichMediaWindowElement eWindow = EntryWindow;
				// Window is optional. When present, it is validated as a child under the Window
				// key that was just started.
				if (eWindow != null)
				{
					eWindow.Validate(validation);
				}
				// Transparent - 3
				validation.Start(am.bkh(-420805370));
				Nullable<Boolean> eTransparent = EntryTransparent;
			}
			catch (Exception ex)
			{
				// Any exception during validation is recorded against this element instead of
				// being thrown to the caller, so one bad entry does not stop validation of the
				// whole document.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Cleared before Finish so that no later use of this element reports into a
				// finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		} 

		// -----------------------------------------------------------------------------

		/// <summary>
		/// <para>
		/// Gets or sets the A entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The A entry.
		/// </para>
		/// <para>This property is in PDF versions 1.0 and upwards.</para>
		/// </remarks>
		public String EntryA
		{
			get
			{
			    return GetName(am.bkh(-420750951));
			}
			set
			{
			    SetName(am.bkh(-420750951), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the AIS entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The AIS entry.
		/// </para>
		/// <para>This property is in PDF versions 1.0 and upwards.</para>
		/// </remarks>
		public String EntryAIS
		{
			get
			{
			    return GetName(am.bkh(-420805177));
			}
			set
			{
			    SetName(am.bkh(-420805177), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the D entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The D entry.
		/// </para>
		/// <para>This property is in PDF versions 1.0 and upwards.</para>
		/// </remarks>
		public String EntryD
		{
			get
			{
			    return GetName(am.bkh(-420743909));
			}
			set
			{
			    SetName(am.bkh(-420743909), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the DIS entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The DIS entry.
		/// </para>
		/// <para>This property is in PDF versions 1.0 and upwards.</para>
		/// </remarks>
		public String EntryDIS
		{
			get
			{
			    return GetName(am.bkh(-420805315));
			}
			set
			{
			    SetName(am.bkh(-420805315), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the TB entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The TB entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7 and upwards.</para>
		/// </remarks>
		public Nullable<Boolean> EntryTB
		{
			get
			{
			    return GetBool(am.bkh(-420805333));
			}
			set
			{
			    SetBool(am.bkh(-420805333), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the NP entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The NP entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7 and upwards.</para>
		/// </remarks>
		public Nullable<Boolean> EntryNP
		{
			get
			{
			    return GetBool(am.bkh(-420805344));
			}
			set
			{
			    SetBool(am.bkh(-420805344), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the Style entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The Style entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public String EntryStyle
		{
			get
			{
			    return GetName(am.bkh(-420805351));
			}
			set
			{
			    SetName(am.bkh(-420805351), value);
			}   
		}

		/// <summary>
		/// <para>
		/// Gets or sets the Window entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The Window entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public RichMediaWindowElement EntryWindow
		{
			get
			{
				// The element is created once and cached. After the underlying atom changes,
				// ClearCache must be called or this getter keeps returning the old wrapper.
				if (mEntryWindow == null)
				{
					mEntryWindow = GetElement<RichMediaWindowElement>(am.bkh(-420805355), false, null);
				}
				return mEntryWindow;
			}
			set
			{
				// The setter replaces the cache with whatever SetElement returns, so the getter
				// and the dictionary stay in step. Setting null is passed through unchanged.
				mEntryWindow = SetElement<RichMediaWindowElement>(am.bkh(-420805355), false, null, value);
			}
		}

		/// <summary>
		/// <para>
		/// Gets or sets the Transparent entry.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>The PDF value associated with this property.</para>
		/// </value>
		/// <remarks>
		/// <para>
		/// The Transparent entry.
		/// </para>
		/// <para>This property is in PDF versions 1.7, Extension Level 3 and upwards.</para>
		/// </remarks>
		public Nullable<Boolean> EntryTransparent
		{
			get
			{
			    return GetBool(am.bkh(-420805370));
			}
			set
			{
			    SetBool(am.bkh(-420805370), value);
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
			base.ClearCache();
			// Only the Window wrapper is cached here. The name and boolean entries are read from
			// the dictionary on every access.
			mEntryWindow = null;
		}
	}
}
