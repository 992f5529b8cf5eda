using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using IndirectList = System.Collections.Generic.IList<WebAlvetor.ABCpdf12.Atoms.Atom>;

#pragma warning disable
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// PDF 3D Linear measurement element. 
	/// </summary>
	/// <remarks>
	/// <para>This element corresponds to the PDF dictionary /LMeasure.</para>
	/// <para>This element is defined in the PDF 1.7 extension Level 3. 
	/// You can assume support by any reader that lists Adobe&amp;#174; Acrobat&amp;#174; 9.0 as supported version.  </para>
	/// <para>You can use standard functions like 
	/// <see cref="Doc.GetIndirect"/>,
	/// <see cref="Doc.GetInfo"/>,
	/// <see cref="Doc.SetIndirect"/>,
	/// <see cref="Doc.SetInfo"/>
	/// to work with Element indirect and direct representation. See
	/// <see cref="Doc.GetElement(Atom,IndirectObject)" VName="Doc.GetElement(Atom atom, IndirectObject host)"/>
	/// and
	/// <see cref="Doc.SetElement(Element,Atom,IndirectObject)" VName="Doc.SetElement(Element element, Atom atom, IndirectObject host)"/>
	/// for more details.
	/// </para>
	/// </remarks>
	public class D3DLinearMeasurementElement : D3DMeasurementElement
	{
		/// <summary>
		/// Default constructor. Prefer to use 
		/// <see cref="Doc.GetElement(Atom,IndirectObject)" VName="Doc.GetElement(Atom atom, IndirectObject host)"/> 
		/// and 
		/// <see cref="Doc.SetElement(Element,Atom,IndirectObject)" VName="Doc.SetElement(Element element, Atom atom, IndirectObject host)"/>
		/// to work with Element indirect and direct representation. 
		/// </summary>
		public D3DLinearMeasurementElement() { }
		/// <summary>
		/// Constructor. Direct representation wrapper with 
		/// <see cref="Element.Atom"/> 
		/// and host <see cref="Element.Host"/>. Prefer to use 
		/// <see cref="Doc.GetElement(Atom,IndirectObject)" VName="Doc.GetElement(Atom atom, IndirectObject host)"/> 
		/// and 
		/// <see cref="Doc.SetElement(Element,Atom,IndirectObject)" VName="Doc.SetElement(Element element, Atom atom, IndirectObject host)"/>
		/// to work with Element indirect and direct representation. 
		/// </summary>
		/// <param name="atom">Memory representation of the element.</param>
		/// <param name="host">Host object representing the file location.</param>
		public D3DLinearMeasurementElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false rather than throwing when the pair cannot be wrapped, so the
			// constructor turns that into an ArgumentException. The inherited override also
			// rejects any atom that is not a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException("Failed to assign atom and host to an element. Check that they are correct and not null.");
		}
		/// <summary>
		/// Constructor. Indirect representation wrapper. Prefer to use 
		/// <see cref="Doc.GetElement(Atom,IndirectObject)" VName="Doc.GetElement(Atom atom, IndirectObject host)"/> 
		/// and 
		/// <see cref="Doc.SetElement(Element,Atom,IndirectObject)" VName="Doc.SetElement(Element element, Atom atom, IndirectObject host)"/>
		/// to work with Element indirect and direct representation. 
		/// </summary>
		/// <param name="obj">Indirect object to wrap.</param>
		public D3DLinearMeasurementElement(IndirectObject obj) : this()
		{
			// An indirect object whose value cannot be wrapped makes Assign return false, and that
			// is reported here as an ArgumentException.
			if (!Assign(obj))
				throw new ArgumentException("Failed to assign indirect object to an element. Check that it is correct and not null.");
		}
		/// <summary>
		/// Constructor for creating object with parent relationship. 
		/// <para>
		/// Both direct and indirect versions are supported. 
		/// For PDF version 1.6+, direct objects are created by default. Otherwise - 
		/// indirect.
        /// To control direct / indirect representation use <see cref="CreationOptions"/>.
        /// </para>
		/// </summary>
		/// <param name="relation">Owner of the element to create. Defines where the element is located in the PDF file.</param>
        /// <param name="options">Control of direct vs indirect object representation.</param>
		public D3DLinearMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options change the flag.
			// CreationOptions.Default leaves Indirect as the base class set it, so the base class
			// picks the representation.
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			// Create uses only the host of the relation, so the new dictionary lives in the same
			// file as its owner. The relation is not made to point at it, and a null relation
			// throws before anything is created.
			base.Create(relation.Host);
		}
		/// <summary>
		/// <para>Clone an Element.</para>
		/// <para>This function attempts to clone the underlying PDF object, if the element wraps
		/// one.</para>
		/// <para>You can additionally specify whether the cloned element should be direct or indirect,
		/// which will have the usual effect of changing whether the PDF object is embedded in its parent dictionary or added to the PDF.</para>
		/// </summary>
		/// <param name="indirect">Whether the PDF object should be indirect (true), direct (false) or the same as the original (null)</param>
		/// <remarks>
		/// <para>The underlying object may not be cloned (but simply copied instead), if none is wrapped or if it is indirect and has no host.</para>
		/// </remarks>
		/// <example>C#
		/// <code>
		///   Console.WriteLine(doc.Form.Forms[1].Element.Refer.ID);
		///   Console.WriteLine(doc.Form.Forms[1].SubformsUnsafe[1].Element.Refer.ID);
		///   Element e2 = doc.Form.Forms[1].SubformsUnsafe[1].Element.Clone();
		///   doc.Form.Forms[1].Element = e2;
		///   // original object and its clone share their IndirectObject
		///   Console.WriteLine(doc.Form.Forms[1].Element.Refer.ID);
		///   Console.WriteLine(doc.Form.Forms[1].SubformsUnsafe[1].Element.Refer.ID);
		/// </code>
		/// <code>
		///   doc.Form.Forms[1].Element.DeepCopy();
		///   Console.WriteLine(doc.Form.Forms[1].Element.Refer.ID);
		///   doc.Form.Forms[1].SubformsUnsafe[1].Element.DeepCopy();
		///   Console.WriteLine(doc.Form.Forms[1].SubformsUnsafe[1].Element.Refer.ID);
		///   Element e2 = doc.Form.Forms[1].SubformsUnsafe[1].Element;
		///   doc.Form.Forms[1].Element = e2;
		///   // original object and its clone now have separate IndirectObjects
		///   Console.WriteLine(doc.Form.Forms[1].Element.Refer.ID);
		///   Console.WriteLine(doc.Form.Forms[1].SubformsUnsafe[1].Element.Refer.ID);
		/// </code>
		/// VB.NET
		/// <code>
		///   Console.WriteLine(doc.Form.Forms(1).Element.Refer.ID)
		///   Console.WriteLine(doc.Form.Forms(1).SubformsUnsafe(1).Element.Refer.ID)
		///   Dim e2 As Element = doc.Form.Forms(1).SubformsUnsafe(1).Element.Clone
		///   doc.Form.Forms(1).Element = e2
		///   ' original object and its clone share their IndirectObject
		///   Console.WriteLine(doc.Form.Forms(1).Element.Refer.ID)
		///   Console.WriteLine(doc.Form.Forms(1).SubformsUnsafe(1).Element.Refer.ID)
		/// </code>
		/// <code>
		///   doc.Form.Forms(1).Element.DeepCopy
		///   Console.WriteLine(doc.Form.Forms(1).Element.Refer.ID)
		///   doc.Form.Forms(1).SubformsUnsafe(1).Element.DeepCopy
		///   Console.WriteLine(doc.Form.Forms(1).SubformsUnsafe(1).Element.Refer.ID)
		///   Dim e2 As Element = doc.Form.Forms(1).SubformsUnsafe(1).Element
		///   doc.Form.Forms(1).Element = e2
		///   ' original object and its clone now have separate IndirectObjects
		///   Console.WriteLine(doc.Form.Forms(1).Element.Refer.ID)
		///   Console.WriteLine(doc.Form.Forms(1).SubformsUnsafe(1).Element.Refer.ID)
		/// </code>
		/// </example>
		override public Object Clone()
		{
			// Passing the current Indirect value means the clone keeps the direct or indirect form
			// of the original.
			return Clone<D3DLinearMeasurementElement>(this, Indirect);
		}
		/// <summary>
		/// The base class adds its entries first, so Subtype is listed twice, once by
		/// D3DMeasurementElement and once here. Callers that count entries must allow for
		/// duplicates.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// N1, N2, TS, C, P, UT and S are left out because they are optional. This list must
			// match the missing-entry checks in Validate.
			entries.AddRange(new String[]{"Subtype", "AP", "A1", "A2", "TP", "TY", "V", "U"});
		}
		/// <summary>
		/// Returns for an entry the PDF version it was introduced in. 
		/// Returns PDFVersion.Unknown if neither Element class, nor its base ones, 
		/// know the entry.
		/// </summary>
		/// <param name="entry">Entry to query.</param>
		public override PDFVersion GetEntryVersion(String entry)
		{
			// Entries known to a base class keep the version the base class gives. Only names the
			// base classes report as Unknown reach the switch.
			PDFVersion a = base.GetEntryVersion(entry);
			if (a != PDFVersion.Unknown)
				return a;
			switch (entry)
			{
				case "U":
				// Every entry in this switch maps to PDF17Extension3. The grouping has no effect
				// on the result.
				case "V": return PDFVersion.PDF17Extension3;
				case "C":
				case "P":
				case "S": return PDFVersion.PDF17Extension3;
				case "Type":
				case "Subtype":
				case "AP":
				case "A1":
				case "N1":
				case "A2":
				case "N2":
				case "TP":
				case "TY":
				case "TS":
				case "UT": return PDFVersion.PDF17Extension3;
			}
			// This is still PDFVersion.Unknown here, so names outside the switch stay unknown.
			return a;
		}
		/// <summary>
		/// Validate as much as possible within rules set in validation. 
		/// Unlike ModelDoc.Validate (which validates Doc itself), this function
		/// validates an individual element. Override this within Element derived classes to 
		/// connect specific checks (check code written for this particular element). To check 
		/// nested elements, use .Validate(validation) for those elements. This will ensure that 
		/// specific checks are triggered recursively.
		/// </summary>
		/// <param name="validation">Validation object holder. Used to report validation results.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the finally block still calls Finish. Start and Finish
				// therefore stay paired even when validation is skipped.
				if (!validation.Start(this))
					return;
				// The base class checks Type and Subtype on its own. This class checks them again
				// with its stricter rules, so one fault can be reported twice.
				base.Validate(validation);
				// This is set after the base call because the base clears ValidationContext in its
				// own finally. Setting it earlier would leave it null for the rest of this method.
				ValidationContext = validation;

				// string
				validation.Start("Type");
				String Type = EntryType;
				// Type is optional, so only a value that is present is compared with Measure.
				if (Type != "Measure" && Type != null)
					validation.ReportIncorrectEntryValue(Type);
				validation.Start("Subtype");
				String Subtype = EntrySubtype;
				if (Subtype == null)
					validation.ReportMissingRequiredEntry();
				// A linear measure must have subtype L3D. A missing subtype is already reported
				// above, so null is not reported again as a wrong value.
				if (Subtype != "L3D" && Subtype != null)
					validation.ReportIncorrectEntryValue(Subtype);
				validation.Start("AP");
				// Each array list is named one position ahead of its key: AP is read into A1, A1
				// into A2, A2 into A3. TP is read into TR and TY into T1.
				IList<Double> A1 = EntryAP;
				if (A1 == null)
					validation.ReportMissingRequiredEntry();
				if (A1 != null)
				{
					Int32 n = A1.Count;
					try
					{
						// While ValidationContext is set, reading items through the list can
						// report problems to this validation. The finally block clears it so that
						// later reads outside Validate report nothing.
						this.mEntryAP.ValidationContext = ValidationContext;
						for (Int32 i = 0; i < n; i++)
						{
							// Reading each item checks only that it converts to a number. This
							// array has no check on its length or range.
							Double item = A1[i];
							// real
						}
					}
					finally
					{
						this.mEntryAP.ValidationContext = null;
					}
				}
				validation.Start("A1");
				IList<Double> A2 = EntryA1;
				if (A2 == null)
					validation.ReportMissingRequiredEntry();
				if (A2 != null)
				{
					Int32 n = A2.Count;
					try
					{
						this.mEntryA1.ValidationContext = ValidationContext;
						for (Int32 i = 0; i < n; i++)
						{
							Double item = A2[i];
							// real
						}
					}
					finally
					{
						this.mEntryA1.ValidationContext = null;
					}
				}

				// string
				validation.Start("N1");
				// N1 is optional and has no value rule, so only its read is checked.
				String N1 = EntryN1;

				validation.Start("A2");
				IList<Double> A3 = EntryA2;
				if (A3 == null)
					validation.ReportMissingRequiredEntry();
				if (A3 != null)
				{
					Int32 n = A3.Count;
					try
					{
						this.mEntryA2.ValidationContext = ValidationContext;
						for (Int32 i = 0; i < n; i++)
						{
							Double item = A3[i];
							// real
						}
					}
					finally
					{
						this.mEntryA2.ValidationContext = null;
					}
				}

				// string
				validation.Start("N2");
				String N2 = EntryN2;

				validation.Start("TP");
				IList<Double> TR = EntryTP;
				if (TR == null)
					validation.ReportMissingRequiredEntry();
				if (TR != null)
				{
					Int32 n = TR.Count;
					try
					{
						this.mEntryTP.ValidationContext = ValidationContext;
						for (Int32 i = 0; i < n; i++)
						{
							Double item = TR[i];
							// real
						}
					}
					finally
					{
						this.mEntryTP.ValidationContext = null;
					}
				}
				validation.Start("TY");
				IList<Double> T1 = EntryTY;
				if (T1 == null)
					validation.ReportMissingRequiredEntry();
				if (T1 != null)
				{
					Int32 n = T1.Count;
					try
					{
						this.mEntryTY.ValidationContext = ValidationContext;
						for (Int32 i = 0; i < n; i++)
						{
							Double item = T1[i];
							// real
						}
					}
					finally
					{
						this.mEntryTY.ValidationContext = null;
					}
				}

				// real
				validation.Start("TS");
				// TS is optional and any real value is accepted.
				Double? TS = EntryTS;
				validation.Start("C");
				IList<Double> C = EntryC;
				if (C != null)
				{
					Int32 n = C.Count;
					// A wrong length is reported, but every item that is present is still
					// range-checked. For example, [0.5 2] gives one count report and one value
					// report, for the 2.
					if (n != 3)
						validation.ReportIncorrectNumberOfEntries(3, n);
					try
					{
						this.mEntryC.ValidationContext = ValidationContext;
						for (Int32 i = 0; i < n; i++)
						{
							Double item = C[i];
							// Each colour component must lie in 0 through 1, with both ends
							// allowed. A value of -0.1 and a value of 1.5 are each reported once.
							if (item < 0)
								validation.ReportIncorrectEntryValue(item.ToString());
							if (item > 1)
								validation.ReportIncorrectEntryValue(item.ToString());
						}
					}
					finally
					{
						this.mEntryC.ValidationContext = null;
					}
				}

				// real
				validation.Start("V");
				Double? V = EntryV;
				if (V == null)
					validation.ReportMissingRequiredEntry();

				// string
				validation.Start("U");
				String U = EntryU;
				if (U == null)
					validation.ReportMissingRequiredEntry();

				// int
				validation.Start("P");
				// P is read as an integer. A file that stores a real number here may read back
				// differently through this property.
				Int32? P = EntryP;

				// string
				validation.Start("UT");
				String UT = EntryUT;

				// dict
				validation.Start("S");
				ProjectionAnnotationElement S = EntryS;
				if (S != null)
				{
					// S is reported when it is embedded directly instead of being an indirect
					// reference. It is still validated after that report.
					if (S.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					S.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				// An exception from any entry stops the rest of the checks. It is recorded against
				// this element instead of being passed to the caller.
				validation.ReportException(this, exception);
			}
			finally
			{
				// This clears the context set after the base call, so that later reads outside
				// Validate report nothing.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// <para>
		/// [REQUIRED]
		/// </para>
		/// <para>
		/// A required array of numbers specifying the annotation's starting and ending 
		/// points in default user space units. The default value is [ 0 0 1 0 ], 
		/// which shall be overridden by specifying a valid measure array [x1 y1 x2 y2].
		/// </para>
		/// </summary>
		public IList<Double> EntryAP
		{
			get
			{
				// The wrapper list is built on first use and reused after that. ClearCache must
				// reset it so the next read sees any change made to the dictionary in another way.
				if (this.mEntryAP == null)
					this.mEntryAP = base.GetAtomicArrayElement<Double>("AP", false, AtomicTypes.Numbers);
				return this.mEntryAP;
			}
			// The setter stores the wrapper that SetAtomicArrayElement returns. A later get then
			// sees the new value without reading the dictionary again.
			set { this.mEntryAP = base.SetAtomicArrayElement("AP", AtomicTypes.Numbers, this.mEntryAP, value); }
		}
		/// <summary>
		/// <para>
		/// [REQUIRED]
		/// </para>
		/// <para>
		/// A required array of numbers specifying the annotation's starting and ending 
		/// points in default user space units. The default value is [ 0 0 1 0 ], 
		/// which shall be overridden by specifying a valid measure array [x1 y1 x2 y2].
		/// </para>
		/// </summary>
		public IList<Double> EntryA1
		{
			get
			{
				if (this.mEntryA1 == null)
					this.mEntryA1 = base.GetAtomicArrayElement<Double>("A1", false, AtomicTypes.Numbers);
				return this.mEntryA1;
			}
			set { this.mEntryA1 = base.SetAtomicArrayElement("A1", AtomicTypes.Numbers, this.mEntryA1, value); }
		}
		/// <summary>
		/// <para>
		/// [OPTIONAL] 
		/// </para>
		/// <para>
		/// A text string representing the units of the starting point coordinate.
		/// The default value is "pt"
		/// </para>
		/// </summary>
		public String EntryN1
		{
			// N1 is not cached, so every read goes back to the dictionary.
			get { return this.GetString("N1"); }
			set { base.SetString("N1", value); }
		}
		/// <summary>
		/// <para>
		/// [REQUIRED]
		/// </para>
		/// <para>
		/// A required array of numbers specifying the annotation's starting and ending 
		/// points in default user space units. The default value is [ 0 0 1 0 ], 
		/// which shall be overridden by specifying a valid measure array [x1 y1 x2 y2].
		/// </para>
		/// </summary>
		public IList<Double> EntryA2
		{
			get
			{
				if (this.mEntryA2 == null)
					this.mEntryA2 = base.GetAtomicArrayElement<Double>("A2", false, AtomicTypes.Numbers);
				return this.mEntryA2;
			}
			set { this.mEntryA2 = base.SetAtomicArrayElement("A2", AtomicTypes.Numbers, this.mEntryA2, value); }
		}
		/// <summary>
		/// <para>
		/// [OPTIONAL] 
		/// </para>
		/// <para>
		/// A text string representing the units of the ending point coordinate.
		/// The default value is "pt"
		/// </para>
		/// </summary>
		public String EntryN2
		{
			get { return this.GetString("N2"); }
			set { base.SetString("N2", value); }
		}
		/// <summary>
		/// <para>
		/// [REQUIRED]
		/// </para>
		/// <para>
		/// A required array of numbers specifying the annotation's starting and ending 
		/// points in default user space units. The default value is [ 0 0 1 0 ], 
		/// which shall be overridden by specifying a valid measure array [x1 y1 x2 y2].
		/// </para>
		/// </summary>
		public IList<Double> EntryTP
		{
			get
			{
				if (this.mEntryTP == null)
					this.mEntryTP = base.GetAtomicArrayElement<Double>("TP", false, AtomicTypes.Numbers);
				return this.mEntryTP;
			}
			set { this.mEntryTP = base.SetAtomicArrayElement("TP", AtomicTypes.Numbers, this.mEntryTP, value); }
		}
		/// <summary>
		/// <para>
		/// [REQUIRED]
		/// </para>
		/// <para>
		/// A required array of numbers specifying the annotation's starting and ending 
		/// points in default user space units. The default value is [ 0 0 1 0 ], 
		/// which shall be overridden by specifying a valid measure array [x1 y1 x2 y2].
		/// </para>
		/// </summary>
		public IList<Double> EntryTY
		{
			get
			{
				if (this.mEntryTY == null)
					this.mEntryTY = base.GetAtomicArrayElement<Double>("TY", false, AtomicTypes.Numbers);
				return this.mEntryTY;
			}
			set { this.mEntryTY = base.SetAtomicArrayElement("TY", AtomicTypes.Numbers, this.mEntryTY, value); }
		}
		/// <summary>
		/// <para>
		/// [OPTIONAL] 
		/// </para>
		/// <para>
		/// A number specifying the angle of the text in degrees in the counter-clockwise direction. 
		/// A positive angle turns the line angle in the positive direction. A negative angle turns
		/// the line angle in negative direction. When the the angle is 0 and the ends of the line are
		/// from right to left, the baseline direction of the text is set to point to the right rather
		/// than to the left. Same is the case when the angle resolves to 0 (360, -180, etc.). 
		/// Default value: 0.
		/// </para>
		/// </summary>
		public Double? EntryTS
		{
			// TS is not cached. A missing entry reads as null, not as its default of 0.
			get { return this.GetReal("TS"); }
			set { base.SetReal("TS", value); }
		}
		/// <summary>
		/// <para>
		/// [OPTIONAL]
		/// </para>
		/// <para>
		/// An array of three numbers in the range of 0 to 1 specifying the color of the annotation.
		/// </para>
		/// </summary>
		public IList<Double> EntryC
		{
			get
			{
				if (this.mEntryC == null)
					this.mEntryC = base.GetAtomicArrayElement<Double>("C", false, AtomicTypes.Numbers);
				return this.mEntryC;
			}
			set { this.mEntryC = base.SetAtomicArrayElement("C", AtomicTypes.Numbers, this.mEntryC, value); }
		}
		/// <summary>
		/// <para>
		/// [REQUIRED]
		/// </para>
		/// <para>
		/// A required number specifying the perceptual length of the line in 3D units.
		/// </para>
		/// </summary>
		public Double? EntryV
		{
			get { return this.GetReal("V"); }
			set { base.SetReal("V", value); }
		}
		/// <summary>
		/// <para>
		/// [REQUIRED]
		/// </para>
		/// <para>
		/// A text string representing the units of the line length.
		/// </para>
		/// </summary>
		public String EntryU
		{
			get { return this.GetString("U"); }
			set { base.SetString("U", value); }
		}
		/// <summary>
		/// <para>
		/// [OPTIONAL] 
		/// </para>
		/// <para>
		/// The number of units per 3D unit of distance. The default value is 1. 
		/// If present, a measure shall be added following the string specified 
		/// by U. 
		/// An example would be that if the length of the line is 50mm and the 
		/// scaling factor is 2, then the value of V shall be 100mm 
		/// (or as appropriate for the predefined measurement system being used).
		/// The viewer application should honor the resulting system of measurement; 
		/// even if it provides no means of expressing the V value in that units, 
		/// it may interpret it when performing measurements.
		/// </para>
		/// </summary>
		public Int32? EntryP
		{
			// A missing P reads as null, not as the documented default of 1.
			get { return this.GetNum("P"); }
			set { base.SetNum("P", value); }
		}
		/// <summary>
		/// <para>
		/// [OPTIONAL] 
		/// </para>
		/// <para>
		/// A text string that provides 3D units abbreviated name to display to the user 
		/// for the V entry.
		/// </para>
		/// </summary>
		public String EntryUT
		{
			get { return this.GetString("UT"); }
			set { base.SetString("UT", value); }
		}
		/// <summary>
		/// <para>
		/// [OPTIONAL] 
		/// </para>
		/// <para>
		/// Projection annotation type.
		/// </para>
		/// </summary>
		public ProjectionAnnotationElement EntryS
		{
			get
			{
				if (this.mEntryS == null)
					this.mEntryS = base.GetElement<ProjectionAnnotationElement>("S", true, null);
				return this.mEntryS;
			}
			// The cached field is replaced with whatever SetElement returns, so a null value
			// clears the cache as well.
			set { this.mEntryS = base.SetElement("S", true, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryAP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryA2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryTP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryTY;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;
		/// <summary>
		/// Release all memory caches. This is to permit reclaimation of memory if the cache
		/// in Atom.Tag is used. WEAK entries are used to aid in such cleanup.
		/// </summary>
		public override void ClearCache()
		{
			// The base class clears its own caches first. Every cached field declared in this
			// class must be reset here, or a later read returns stale data.
			base.ClearCache();
			this.mEntryAP = null;
			this.mEntryA1 = null;
			this.mEntryA2 = null;
			this.mEntryTP = null;
			this.mEntryTY = null;
			this.mEntryC = null;
			this.mEntryS = null;
		}
	}
}
