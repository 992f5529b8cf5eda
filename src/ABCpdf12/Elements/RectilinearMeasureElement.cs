using System;
using System.Collections.Generic;
using System.Collections;

namespace WebAlvetor.ABCpdf12.Elements
{
	//-------------------------------------------------------
	/// <summary>
	/// Represents an rectilinear measurement text span or a line annotation dictionary. It specifies a rectilinear coordinate system for the measurement of distance on the page. The x and y axes are horizontal and vertical, divided into arbitrarily many units with optional subdivisions of those units
	/// </summary>
	public partial class RectilinearMeasureElement : MeasureElement
	{

		

#region Protected State

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryX;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryY;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryD;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryA;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryT;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryS;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryO;
		#endregion

#region Construction

		/// <summary>
		/// RectilinearMeasureElement Constructor
		/// </summary>
		public RectilinearMeasureElement()
		{
		}

		/// <summary>
		/// RectilinearMeasureElement Constructor
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Host IndirectObject</param>
		public RectilinearMeasureElement(Atoms.Atom atom, Objects.IndirectObject host): this()
		{
			// Throws when Assign rejects the atom or host, so an element built this way is always
			// bound to its data.
			if (!Assign(atom, host)) throw new System.ArgumentException("atom");
		}

		/// <summary>
		/// RectilinearMeasureElement Constructor
		/// </summary>
		/// <param name="obj">IndirectObject to be assigned</param>
		public RectilinearMeasureElement(Objects.IndirectObject obj): this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("obj");
		}


		/// <summary>
		/// RectilinearMeasureElement Constructor
		/// </summary>
		/// <param name="relation">Relation from this Element</param>
		/// <param name="options">Creation Options</param>
		public RectilinearMeasureElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// Only Indirect and Direct override the flag; any other option keeps the value set by
			// the parameterless constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the relation's host, so the relation must already
			// be attached to a host.
			Create(relation.Host);
		}

		/// <summary>
		/// Clones the Element.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
#endregion

#region Common


		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Y, T, S, O and CYX are optional and are not listed here; the base class's entries
			// are kept ahead of these.
			entries.AddRange(new string[] { "R" , "X" , "D" , "A" });
		}


 

		
		/// <summary>
		/// Returns the PDF version number in which an entry was introduced. PDF10 is the earliest possible PDF version number which may be returned by this function.
		/// </summary>
		/// <param name="entry">Entry name. The empty string "" is used to test for type validity. If the type is valid, PDF10 will be returned.</param>
		/// <returns>PDF version number enumeration.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class answers first, so an entry it knows keeps the base version and the
			// cases below only cover names it reports as Unknown.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) return result;
			switch (entry) {

				case "Type": 

				case "Subtype": 

				case "R": 

				case "X": 

				case "Y": 

				case "D": 

				case "A": 

				case "T": 

				case "S": 

				case "O": 

				// Every entry of this dictionary is reported as PDF10; a name not listed stays
				// Unknown.
				case "CYX": result = PDFVersion.PDF10; break;
				 
			}
			return result;
		}


		/// <summary>
		///  Validates ABCpdf object model.
		/// </summary>
		/// <param name="validation">Validation object.</param>
		public override void Validate(Validation validation)
		{
			try {
				// When Start declines this element, the method returns at once, though the finally
				// block still runs and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Array entries are validated with this context attached, and it is cleared in the
				// finally block below.
				ValidationContext = validation;
				validation.Start("Type");
				string tempType = EntryType; 
				// A missing Type or Subtype is accepted; only a present value other than Measure
				// or RL is reported.
				if (tempType != "Measure" && tempType != null) validation.ReportIncorrectEntryValue(tempType);
				validation.Start("Subtype");
				string tempSubtype = EntrySubtype; 
				if (tempSubtype != "RL" && tempSubtype != null) validation.ReportIncorrectEntryValue(tempSubtype);
				validation.Start("R");
				if (EntryR == null) validation.ReportMissingRequiredEntry();
				validation.Start("X");
				if (EntryX != null) {
					// The count is read once, so the loop assumes the array is not changed while
					// its members are validated.
					int length = (mEntryX as ICollection<NumberFormatElement>).Count;
					try {
						mEntryX.ValidationContext = ValidationContext;
						for(int i = 0; i < length; i++) {
							NumberFormatElement value = (mEntryX as IList<NumberFormatElement>)[i];
							// Null members are skipped without a report.
							if (value != null) {

							value.Validate(validation);
							}
						}
					}
					finally {
						// The array's context is cleared even when a member's validation throws,
						// so it never keeps a reference to this Validation.
						mEntryX.ValidationContext = null;
					}
				}
				else {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start("Y");
				// Unlike X, D and A, a missing Y is not reported, because Y is optional.
				if (EntryY != null) {
					int length = (mEntryY as ICollection<NumberFormatElement>).Count;
					try {
						mEntryY.ValidationContext = ValidationContext;
						for(int i = 0; i < length; i++) {
							NumberFormatElement value = (mEntryY as IList<NumberFormatElement>)[i];
							if (value != null) {

							value.Validate(validation);
							}
						}
					}
					finally {
						mEntryY.ValidationContext = null;
					}
				}
				validation.Start("D");
				if (EntryD != null) {
					int length = (mEntryD as ICollection<NumberFormatElement>).Count;
					try {
						mEntryD.ValidationContext = ValidationContext;
						for(int i = 0; i < length; i++) {
							NumberFormatElement value = (mEntryD as IList<NumberFormatElement>)[i];
							if (value != null) {

							value.Validate(validation);
							}
						}
					}
					finally {
						mEntryD.ValidationContext = null;
					}
				}
				else {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start("A");
				if (EntryA != null) {
					int length = (mEntryA as ICollection<NumberFormatElement>).Count;
					try {
						mEntryA.ValidationContext = ValidationContext;
						for(int i = 0; i < length; i++) {
							NumberFormatElement value = (mEntryA as IList<NumberFormatElement>)[i];
							if (value != null) {

							value.Validate(validation);
							}
						}
					}
					finally {
						mEntryA.ValidationContext = null;
					}
				}
				else {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start("T");
				if (EntryT != null) {
					int length = (mEntryT as ICollection<NumberFormatElement>).Count;
					try {
						mEntryT.ValidationContext = ValidationContext;
						for(int i = 0; i < length; i++) {
							NumberFormatElement value = (mEntryT as IList<NumberFormatElement>)[i];
							if (value != null) {

							value.Validate(validation);
							}
						}
					}
					finally {
						mEntryT.ValidationContext = null;
					}
				}
				validation.Start("S");
				if (EntryS != null) {
					int length = (mEntryS as ICollection<NumberFormatElement>).Count;
					try {
						mEntryS.ValidationContext = ValidationContext;
						for(int i = 0; i < length; i++) {
							NumberFormatElement value = (mEntryS as IList<NumberFormatElement>)[i];
							if (value != null) {

							value.Validate(validation);
							}
						}
					}
					finally {
						mEntryS.ValidationContext = null;
					}
				}
				validation.Start("O");
				if (EntryO != null) {
					int length = (mEntryO as ICollection<double>).Count;
					// O must hold exactly two numbers, for example [0 0], and the values are then
					// read without any range check.
					if (length != 2) validation.ReportIncorrectNumberOfEntries(2, length);
					try {
						mEntryO.ValidationContext = ValidationContext;
						for(int i = 0; i < length; i++) {
							double value = (mEntryO as IList<double>)[i];
						}
					}
					finally {
						mEntryO.ValidationContext = null;
					}
				}
				validation.Start("CYX");
				// CYX is read only so that a failure while reading it is caught and reported by
				// the handler below.
				double? tempCYX = EntryCYX;
			}
			catch (Exception exception) {
				// Any exception is reported against this element instead of being thrown, so one
				// bad entry does not stop validation of the rest.
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
#endregion


#region R

		/// <summary>
		/// A text string naming the scale ratio of the drawing
		/// </summary>
		/// <para>PDF 1.6.</para>
		public string EntryR {
			get { 
				return GetString("R");								
			}
			set { 
				SetString("R", value);								
			}
		}
				
#endregion

#region X

		/// <summary>
		/// An array of number format dictionaries specifying how to interpret and format the changes along the x-axis, which are measured in the units specified by the D array (in PDF 1.7 a single NumberFormatElement may also be expressed as an array; in that case it applies equally to all the array elements). These entries are typically used to format only units and decimal precision.
		/// </summary>
		/// <para>PDF 1.6.</para>
		/// <para>Required.</para>
		public ArrayElement<NumberFormatElement> EntryX {
			get { 
				// The array is fetched once and cached in the field until ClearCache or the setter
				// replaces it.
				if (mEntryX == null) mEntryX = GetArrayElement<NumberFormatElement>("X", false, false, false, null);
				return mEntryX;
			}
			set { 
				mEntryX = SetArrayElement<NumberFormatElement>("X", false, false, false, null, value);				
			}
		}
				
#endregion

#region Y

		/// <summary>
		/// Similar to the X entry, except used for the y-axis and measured in the units specified by the Y array
		/// </summary>
		/// <para>PDF 1.6.</para>
		/// <para>Optional.</para>
		public ArrayElement<NumberFormatElement> EntryY {
			get { 
				if (mEntryY == null) mEntryY = GetArrayElement<NumberFormatElement>("Y", false, false, false, null);
				return mEntryY;
			}
			set { 
				mEntryY = SetArrayElement<NumberFormatElement>("Y", false, false, false, null, value);				
			}
		}
				
#endregion

#region D

		/// <summary>
		/// Similar to the X entry, except measured in the units defined by this entry. It is used to convert from the X-value units of the X array to the units
		/// </summary>
		/// <para>PDF 1.6.</para>
		/// <para>Required.</para>
		public ArrayElement<NumberFormatElement> EntryD {
			get { 
				if (mEntryD == null) mEntryD = GetArrayElement<NumberFormatElement>("D", false, false, false, null);
				return mEntryD;
			}
			set { 
				mEntryD = SetArrayElement<NumberFormatElement>("D", false, false, false, null, value);				
			}
		}
				
#endregion

#region A

		/// <summary>
		/// An array of number format dictionaries similar to X, but used for measuring areas
		/// </summary>
		/// <para>PDF 1.6.</para>
		/// <para>Required.</para>
		public ArrayElement<NumberFormatElement> EntryA {
			get { 
				if (mEntryA == null) mEntryA = GetArrayElement<NumberFormatElement>("A", false, false, false, null);
				return mEntryA;
			}
			set { 
				mEntryA = SetArrayElement<NumberFormatElement>("A", false, false, false, null, value);				
			}
		}
				
#endregion

#region T

		/// <summary>
		/// An array of number format dictionaries similar to X, but used for measuring angles
		/// </summary>
		/// <para>PDF 1.6.</para>
		/// <para>Optional; PDF 1.7.</para>
		public ArrayElement<NumberFormatElement> EntryT {
			get { 
				if (mEntryT == null) mEntryT = GetArrayElement<NumberFormatElement>("T", false, false, false, null);
				return mEntryT;
			}
			set { 
				mEntryT = SetArrayElement<NumberFormatElement>("T", false, false, false, null, value);				
			}
		}
				
#endregion

#region S

		/// <summary>
		/// An array of number format dictionaries similar to X, but used for measuring the slope of a line
		/// </summary>
		/// <para>PDF 1.6.</para>
		/// <para>Optional; PDF 1.7.</para>
		public ArrayElement<NumberFormatElement> EntryS {
			get { 
				if (mEntryS == null) mEntryS = GetArrayElement<NumberFormatElement>("S", false, false, false, null);
				return mEntryS;
			}
			set { 
				mEntryS = SetArrayElement<NumberFormatElement>("S", false, false, false, null, value);				
			}
		}
				
#endregion

#region O

		/// <summary>
		/// An array of two numbers specifying the origin of the measurement coordinate system in default user space coordinates
		/// </summary>
		/// <para>PDF 1.6.</para>
		/// <para>Optional; PDF 1.7.</para>
		public IList<double> EntryO {
			get { 
				// O is read as a plain number array, not as number format dictionaries.
				if (mEntryO == null) mEntryO = GetAtomicArrayElement<double>("O", false, AtomicTypes.Numbers);
				return mEntryO;
			}
			set { 
				mEntryO = SetAtomicArrayElement<double>("O", AtomicTypes.Numbers, mEntryO, value);				
			}
		}
				
#endregion

#region CYX

		/// <summary>
		/// A number describing the vertical offset of the measurement coordinate system from the annotation's origin
		/// </summary>
		/// <para>PDF 1.6.</para>
		/// <para>Optional; PDF 1.7.</para>
		public double? EntryCYX {
			get { 
				return GetReal("CYX");								
			}
			set { 
				SetReal("CYX", value);								
			}
		}
				
#endregion
		/// <summary>
		/// Clears the cache of variables in this Element. Override as required in derived classes.
		/// </summary>

		public override void ClearCache()
		{
			base.ClearCache();
			// Every cached entry is dropped, so the next getter call reads it again from the
			// dictionary.
			mEntryX = null;
			mEntryY = null;
			mEntryD = null;
			mEntryA = null;
			mEntryT = null;
			mEntryS = null;
			mEntryO = null;
		}
	}
}
