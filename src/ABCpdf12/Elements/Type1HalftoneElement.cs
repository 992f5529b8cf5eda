/*
 * Exposes a PDF halftone dictionary of halftone type 1 as a typed element. Scalar entries are read
 * and written directly through the base class's GetString/GetReal/GetBool helpers. The spot
 * function and transfer function entries are resolved lazily into two cached fields, and
 * ClearCache empties those fields. Validate checks each entry in a fixed order. Each check opens
 * with validation.Start for that entry's key, so the Report calls that follow, which take no key,
 * apply to that entry.
 */
namespace WebAlvetor.ABCpdf12.Elements {
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;

	using WebAlvetor.ABCpdf12;
	using WebAlvetor.ABCpdf12.Objects;
	using WebAlvetor.ABCpdf12.Atoms;
	
	/// <summary>
	/// The Type1HalftoneElement class.
	/// </summary>
	public class Type1HalftoneElement : HalftoneElement {
		#region auto-generated
		#region object model

		/// <summary>Initializes a new instance of the Type1HalftoneElement class.</summary>
		public Type1HalftoneElement() {
		}

		/// <summary>Initializes a new instance of the Type1HalftoneElement class, as an element on a given atom.</summary>
		public Type1HalftoneElement(Atom atom, IndirectObject host)
			: this() {
			// When the atom cannot be taken as this element, construction fails with an
			// ArgumentException instead of leaving a half-bound object.
			if (!Assign(atom, host)) throw new ArgumentException(Internal.bkh(- 420744256));
		}
		/// <summary>Initializes a new instance of the Type1HalftoneElement class, as a detached element.</summary>
		public Type1HalftoneElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) throw new ArgumentException(Internal.bkh(- 420744436));
		}

		/// <summary>Initializes a new instance of the Type1HalftoneElement class, as an element.</summary>
		public Type1HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			
			// Only the explicit Indirect and Direct options change the flag; Default keeps
			// whatever the parameterless constructor left.
			if (options==CreationOptions.Indirect) Indirect = true;
			if (options==CreationOptions.Direct) Indirect = false;
			
			// Only the relation's Host is used, so relation must not be null.
			Create(relation.Host);
		}

		/// <summary>Duplicates an element.</summary>
		public override object Clone() {
			// The current Indirect setting is passed along to the generic clone helper.
			return Element.Clone<Type1HalftoneElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			// The base class's required keys go first, then this type's four keys. These are the
			// same keys used by the EntryHalftoneType check, EntryFrequency, EntryAngle and
			// EntrySpotFunction.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Internal.bkh(- 420793130),
				Internal.bkh(- 420787256),
				Internal.bkh(- 420787400),
				Internal.bkh(- 420787404),
				
			});
		}
		#endregion
		
		#region version
		/// <summary>Returns the version at which a given entry was introduced.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			// A version from the base class wins whenever it is not PDF00. Otherwise each of the
			// eight keys listed here maps to PDF10, and a key not listed stays PDF00.
			if (v!=PDFVersion.PDF00) return v;				if (entry==Internal.bkh(- 420760090)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420793130)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420787305)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420787256)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420787400)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420787404)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420787429)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420787206)) { v = PDFVersion.PDF10;
			}
			return v;
		}
		#endregion
		
		#region validate
		/// <summary>Validates a Type 1 halftone.<para>Version = 1.0</para> <example>Fully qualified name: /Halftone → /Type1</example></summary>
		public override void Validate(Validation validation) {
			try {
				// On an early return the finally block still runs, so Finish is called and
				// ValidationContext is cleared.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set for the duration of this validation and reset in the finally block.
				ValidationContext = validation;
				validation.Start(Internal.bkh(- 420760090));					{
					string txt = EntryType;
					// A missing Type passes; only a present value that differs from the expected
					// name is reported.
					if (txt!=Internal.bkh(- 420794943)&&txt!=null) validation.ReportIncorrectEntryValue(txt);
				}
				validation.Start(Internal.bkh(- 420793130));
				{
					int? val = EntryHalftoneType;
					if (val==null) validation.ReportMissingRequiredEntry();
					// Absence and a wrong value are reported separately. For example, a stored 5
					// is reported as the text "5".
					if (val!=null&&val.Value!=1) validation.ReportIncorrectEntryValue(val.ToString());
				}
				validation.Start(Internal.bkh(- 420787305));
				#pragma warning disable 168
					// The value is read and discarded; reading it lets a malformed entry surface
					// as an exception caught below.
					string val_2 = EntryHalftoneName;
				#pragma warning restore 168

				validation.Start(Internal.bkh(- 420787256));
				// Only presence is checked; any number is accepted.
				if (EntryFrequency==null) validation.ReportMissingRequiredEntry();
				validation.Start(Internal.bkh(- 420787400));
				if (EntryAngle==null) validation.ReportMissingRequiredEntry();
				validation.Start(Internal.bkh(- 420787404));
				{
					Element val = EntrySpotFunction;
					// A spot function given as a name is checked against a fixed list of 21
					// accepted names. A dictionary or stream form skips this list.
					if (val!=null&&val.Atom is NameAtom) {
						string txt = ((NameAtom)val.Atom).Text;
						if (txt==Internal.bkh(- 420787443)||txt==Internal.bkh(- 420787331)||txt==Internal.bkh(- 420787347)||txt==Internal.bkh(- 420787363)||txt==Internal.bkh(- 420787387)||txt==Internal.bkh(- 420784876)||txt==Internal.bkh(- 420793436)||txt==Internal.bkh(- 420787050)||txt==Internal.bkh(- 420787070)||txt==Internal.bkh(- 420786946)||txt==Internal.bkh(- 420786966)||txt==Internal.bkh(- 420786970)||txt==Internal.bkh(- 420795784)||txt==Internal.bkh(- 420786992)||txt==Internal.bkh(- 420787005)||txt==Internal.bkh(- 420787150)||txt==Internal.bkh(- 420787155)||txt==Internal.bkh(- 420787172)||txt==Internal.bkh(- 420787193)||txt==Internal.bkh(- 420787027)||txt==Internal.bkh(- 420793812)) {
						} else if (txt!=null) validation.ReportIncorrectEntryValue(txt);
					}
					// Both the name form and the function form are validated further.
					if (val!=null) val.Validate(validation);
				}
				validation.Start(Internal.bkh(- 420787429));
				#pragma warning disable 168
					bool? val_7 = EntryAccurateScreens;
				#pragma warning restore 168

				validation.Start(Internal.bkh(- 420787206));
				{
					Element val = EntryTransferFunction;
					if (val!=null&&val.Atom is NameAtom) {
						string txt = ((NameAtom)val.Atom).Text;
						// A transfer function given as a name is accepted only if it equals one
						// specific name.
						if (txt!=Internal.bkh(- 420753574)&&txt!=null) validation.ReportIncorrectEntryValue(txt);
					}
					if (val!=null) val.Validate(validation);
				}
			} catch (Exception __ex__) {
				// An exception is recorded against this element instead of escaping the method.
				validation.ReportException(this, __ex__);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		
		#region entries
		/// <summary>Gets or sets the halftoneName entry - the name of the halftone. <para>Type = string.</para> <example>Optional.</example></summary>
		public string EntryHalftoneName {
			get { return GetString(Internal.bkh(- 420787305)); }
			set { SetString(Internal.bkh(- 420787305), value); }
		}
		/// <summary>Gets or sets the frequency entry - the halftone frequency. <para>Type = double.</para> <example>Required.</example></summary>
		public double? EntryFrequency {
			get { return GetReal(Internal.bkh(- 420787256)); }
			set { SetReal(Internal.bkh(- 420787256), value); }
		}
		/// <summary>Gets or sets the angle entry - the halftone angle. <para>Type = double.</para> <example>Required.</example></summary>
		public double? EntryAngle {
			get { return GetReal(Internal.bkh(- 420787400)); }
			set { SetReal(Internal.bkh(- 420787400), value); }
		}
		/// <summary>Gets or sets the spotFunction entry - the spot function used to generate the halftone screen. <para>Type = Element.</para> <example>Required.</example></summary>
		public Element EntrySpotFunction {
			get {
				if (mEntrySpotFunction==null) {
					// The raw atom is kept because the name branch builds on it, while Resolve
					// supplies the target whose kind decides the branch.
					Atom raw = DictAtom[Internal.bkh(- 420787404)]; Atom elem = Host.Resolve(raw);
					// When the entry is absent the cache stays null, so each later get looks the
					// entry up again.
					if (elem!=null) {
						// A name becomes a plain Element over the raw atom; any other form is
						// built as a FunctionElement by the autodetect factory.
						if (elem is NameAtom) mEntrySpotFunction = new Element(raw, Host);
						else mEntrySpotFunction = GetElement<FunctionElement>(Internal.bkh(- 420787404), false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntrySpotFunction;
			}
			set {
				// The SetElement overload is chosen by the value's kind: name, FunctionElement or
				// other Element. A null value goes through with no factory. The cache takes
				// whatever SetElement returns.
				if (value!=null&&value.Atom is NameAtom) mEntrySpotFunction = SetElement<Element>(Internal.bkh(- 420787404), false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement) mEntrySpotFunction = SetElement<FunctionElement>(Internal.bkh(- 420787404), false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value!=null) mEntrySpotFunction = SetElement<Element>(Internal.bkh(- 420787404), false, ElementFactories.AutodetectFactory, value);
				else mEntrySpotFunction = SetElement<Element>(Internal.bkh(- 420787404), false, null, null);
			}
		}
		/// <summary>Gets or sets the accurateScreens entry. <para>Type = bool.</para> <example>Optional.</example></summary>
		public bool? EntryAccurateScreens {
			get { return GetBool(Internal.bkh(- 420787429)); }
			set { SetBool(Internal.bkh(- 420787429), value); }
		}
		/// <summary>Gets or sets the transferFunction entry - a function to correct the final dot pattern. <para>Type = Element.</para> <example>Optional.</example></summary>
		public Element EntryTransferFunction {
			get {
				if (mEntryTransferFunction==null) {
					// Uses the same lookup and caching pattern as EntrySpotFunction, keyed on the
					// transfer function entry.
					Atom raw = DictAtom[Internal.bkh(- 420787206)]; Atom elem = Host.Resolve(raw);
					if (elem!=null) {
						if (elem is NameAtom) mEntryTransferFunction = new Element(raw, Host);
						else mEntryTransferFunction = GetElement<FunctionElement>(Internal.bkh(- 420787206), false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTransferFunction;
			}
			set {
				// Uses the same per-kind dispatch as the EntrySpotFunction setter.
				if (value!=null&&value.Atom is NameAtom) mEntryTransferFunction = SetElement<Element>(Internal.bkh(- 420787206), false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement) mEntryTransferFunction = SetElement<FunctionElement>(Internal.bkh(- 420787206), false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value!=null) mEntryTransferFunction = SetElement<Element>(Internal.bkh(- 420787206), false, ElementFactories.AutodetectFactory, value);
				else mEntryTransferFunction = SetElement<Element>(Internal.bkh(- 420787206), false, null, null);
			}
		}
		#endregion

		#region cache

		/// <summary>Removes any cached values throughout the element tree.</summary>
		public override void ClearCache() {
			// Dropping both cached elements makes the next get rebuild them from the current
			// dictionary contents.
			base.ClearCache();
			mEntrySpotFunction = null;
			mEntryTransferFunction = null;
		}
		/// <summary>Cached EntrySpotFunction.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySpotFunction;
		/// <summary>Cached EntryTransferFunction.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;
		#endregion

		#endregion
	}
}
