using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a Link Annotation.
	/// </summary>
	public class LinkAnnotationElement : AnnotationElement
	{
		/// <summary>
		/// Initializes a new instance of the LinkAnnotationElement class.
		/// </summary>
		public LinkAnnotationElement()
		{
			// Link annotations default to indirect objects; the relation constructor can still
			// override this through CreationOptions.
			Indirect = true;
		}
		/// <summary>
		/// Initializes a new instance of the LinkAnnotationElement class.
		/// </summary>
		public LinkAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom does not fit this element, so a mismatched atom
			// surfaces as an ArgumentException rather than a half-bound element.
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		/// <summary>
		/// Initializes a new instance of the LinkAnnotationElement class.
		/// </summary>
		public LinkAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		/// <summary>
		/// Initializes a new instance of the LinkAnnotationElement class,
		/// creating in the same document as the relation.
		/// </summary>
		public LinkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves the Indirect value set by the parameterless constructor, so only the
			// two explicit options change it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			// Create uses the relation's host, so the new element belongs to the same document as
			// the relation.
			Create(relation.Host);
		}
		/// <summary>
		/// The Clone() method creates a new element of the same value.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<LinkAnnotationElement>(this, Indirect);
		}

		#region Framework
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is added on top of whatever the base annotation already requires.
			entries.AddRange(new[] { "Subtype" });
		}
		/// <summary>
		/// Returns the required version for the specified entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero version from the base class means the entry is a common annotation entry,
			// and that version takes precedence over the link-specific table below.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			// Entries not listed here keep the zero version, meaning this class places no version
			// requirement on them.
			switch (entry)
			{
				case "A":
					version = PDFVersion.PDF11;
					break;
				case "BS":
					version = PDFVersion.PDF16;
					break;
				case "Dest":
					version = PDFVersion.PDF10;
					break;
				case "H":
					version = PDFVersion.PDF12;
					break;
				case "PA":
					version = PDFVersion.PDF13;
					break;
				case "QuadPoints":
					version = PDFVersion.PDF16;
					break;
				case "Subtype":
					version = PDFVersion.PDF10;
					break;
			}

			return version;
		}
		/// <summary>
		/// Validates the element. 
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false the element is not validated again, but the finally
				// block still calls Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				// ValidationContext is set only after base validation, so the entry getters below
				// report into this validation run. The finally block always clears it.
				ValidationContext = validation;

				//Subtype
				validation.Start("Subtype");
				string subtype = EntrySubtype;
				// A missing Subtype and a wrong Subtype are separate reports. Only a non-null
				// value other than "Link" counts as incorrect.
				if (subtype == null)
					validation.ReportMissingRequiredEntry();
				if (subtype != "Link" && subtype != null)
					validation.ReportIncorrectEntryValue(subtype);

				//A
				validation.Start("A");
				if (EntryA != null)
					EntryA.Validate(validation);

				//Dest
				validation.Start("Dest");
				var destination = EntryDest;
				// Dest may be a named or string destination held as a plain Element, or a
				// DestinationElement. All three forms go through Validate below.
				if (destination != null && destination.Atom is NameAtom)
				{
					var n = ((NameAtom)destination.Atom).Text;
				}
				if (destination != null && destination.Atom is StringAtom)
				{
					var s = ((StringAtom)destination.Atom).Text;
				}
				if (destination != null)
				{
					destination.Validate(validation);
				}

				//H
				validation.Start("H");
				var h = EntryH;
				// A null H is accepted, because an absent entry falls back to the default mode.
				// Any other name outside N, I, O and P is reported.
				if (h != "N" && //None
					h != "I" && //Invert
					h != "O" && //Outline
					h != "P" && //Push
					h != null) //nothing
				{
					validation.ReportIncorrectEntryValue(h);
				}

				//PA
				validation.Start("PA");
				if (EntryPA != null)
					EntryPA.Validate(validation);

				//QuadPoints
				validation.Start("QuadPoints");
				var qp = EntryQuadPoints;
				if (qp != null)
				{
					int n = qp.Count;
					// The QuadPoints array gets the context only while its items are read, so
					// reading each item lets the array report bad values. The finally block
					// detaches it even if a read throws.
					try
					{
						mEntryQuadPoints.ValidationContext = ValidationContext;
						// Each item is read only to trigger that per-item check; the values
						// themselves are not kept.
						for (int i = 0; i < n; ++i)
						{
							double x = qp[i];
						}
					}
					finally
					{
						mEntryQuadPoints.ValidationContext = null;
					}
				}

				//BS
				validation.Start("BS");
				var bs = EntryBS;
				if (bs != null)
					bs.Validate(validation);
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entry Properties
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		/// <summary>
		///  (Optional; PDF 1.1) An action to be performed when the link annotation is activated (see 12.6, “Actions”)
		/// </summary>
		public ActionElement EntryA
		{
			get
			{
				if (mEntryA == null)
					mEntryA = GetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory);
				return mEntryA;
			}
			set
			{
				mEntryA = SetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDest;
		/// <summary>
		///  (Optional) A destination to be displayed when the annotation is activated (see 12.3.2, “Destinations”).
		/// </summary>
		public Element EntryDest
		{
			get
			{
				if (mEntryDest == null)
				{
					// The raw atom is kept for the Element so that a reference stays a reference,
					// while the resolved value decides which wrapper to use.
					var destAtom = DictAtom["Dest"];
					var destTranslation = Host.Resolve(destAtom);
					// When Dest resolves to null, the cache stays null and the lookup is repeated
					// on the next get.
					if (destTranslation != null)
						if (destTranslation is NameAtom)
							mEntryDest = new Element(destAtom, Host);
						else if (destTranslation is StringAtom)
							mEntryDest = new Element(destAtom, Host);
						else
							mEntryDest = GetElement<DestinationElement>("Dest", false, ElementFactories.AutodetectFactory);
				}
				return mEntryDest;
			}
			set
			{
				// Name and string destinations are stored as plain Elements. Other values are
				// stored as DestinationElement when they are one, and null removes the entry.
				if (value != null && value.Atom is NameAtom)
					mEntryDest = SetElement<Element>("Dest", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryDest = SetElement<Element>("Dest", false, ElementFactories.AutodetectFactory, value);
				else if (value is DestinationElement)
					mEntryDest = SetElement<DestinationElement>("Dest", false, ElementFactories.AutodetectFactory, value as DestinationElement);
				else if (value != null)
					mEntryDest = SetElement<Element>("Dest", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryDest = SetElement<Element>("Dest", false, null, null);
			}
		}

		/// <summary>
		///  (Optional; PDF 1.2) The annotation’s highlighting mode, the visual effect to be used when the mouse button is pressed or held down inside its active area:
		/// N No highlighting
		/// I Invert the contents of the annotation rectangle.
		/// O Invert the annotation’s border.
		/// P Display the annotation as if it were being pushed below the surface of the page.
		/// T(Deprecated) Same as P (which is preferred).
		/// If this entry has no value, highlighting mode I is used. If the A entry is present, this entry is ignored. Also see 8.4.5, “Highlighting Mode”.
		/// </summary>
		public string EntryH
		{
			get { return GetName("H"); }
			set { SetName("H", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected UriActionElement mEntryPA;
		/// <summary>
		///  (Optional; PDF 1.3) An action to be performed when the annotation is double-clicked or the pen taps on itusingful if H is not P.
		/// </summary>
		public UriActionElement EntryPA
		{
			get
			{
				if (mEntryPA == null)
					mEntryPA = GetElement<UriActionElement>("PA", false, null);
				return mEntryPA;
			}
			set
			{
				mEntryPA = SetElement<UriActionElement>("PA", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryQuadPoints;
		/// <summary>
		/// (Required if this is a subentry of another annotation, optional otherwise; PDF 1.6) An array of 8 x n numbers to be used with Widget annotations. This array specifies the numbers of quadrilaterals accurately than with the simple Rect entry.
		/// </summary>
		public IList<double> EntryQuadPoints
		{
			get
			{
				if (mEntryQuadPoints == null)
					mEntryQuadPoints = GetAtomicArrayElement<double>("QuadPoints", false, AtomicTypes.Numbers);
				return mEntryQuadPoints;
			}
			set
			{
				// The current cached array is passed in so the setter can reuse or replace it; the
				// returned element becomes the new cache.
				mEntryQuadPoints = SetAtomicArrayElement<double>("QuadPoints", AtomicTypes.Numbers, mEntryQuadPoints, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		/// <summary>
		///  (Optional; PDF 1.6) A border style dictionary specifying the line width and dash pattern that is to be used in drawing the annotation’s border. Table 166 shows the entries in a border style dictionary.
		/// </summary>
		public BorderStyleElement EntryBS
		{
			get
			{
				if (mEntryBS == null)
					mEntryBS = GetElement<BorderStyleElement>("BS", false, null);
				return mEntryBS;
			}
			set
			{
				mEntryBS = SetElement<BorderStyleElement>("BS", false, null, value);
			}
		}
		#endregion

		#region Framework
		/// <summary>
		/// Clears all caches back to the document file.
		/// </summary>
		public override void ClearCache()
		{
			// Every cached entry wrapper is dropped so the next get reads it again from the
			// dictionary.
			base.ClearCache();
			mEntryA = null;
			mEntryDest = null;
			mEntryPA = null;
			mEntryQuadPoints = null;
			mEntryBS = null;
		}
		#endregion
	}
}
