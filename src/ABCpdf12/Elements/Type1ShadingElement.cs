namespace WebAlvetor.ABCpdf12.Elements {
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.Collections;

	using WebAlvetor.ABCpdf12;
	using WebAlvetor.ABCpdf12.Objects;
	using WebAlvetor.ABCpdf12.Atoms;
	
	/// <summary>
	/// The Type1ShadingElement class.
	/// </summary>
	public class Type1ShadingElement : ShadingElement {
		#region auto-generated
		#region object model

		/// <summary>Initializes a new instance of the Type1ShadingElement class.</summary>
		public Type1ShadingElement() {
		}

		/// <summary>Initializes a new instance of the Type1ShadingElement class, as an element on a given atom.</summary>
		public Type1ShadingElement(Atom atom, IndirectObject host)
			: this() {
			// Throws when the atom cannot be taken on as a shading element.
			if (!Assign(atom, host)) throw new ArgumentException(Internal.bkh(- 420744256));
		}
		/// <summary>Initializes a new instance of the Type1ShadingElement class, as a detached element.</summary>
		public Type1ShadingElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) throw new ArgumentException(Internal.bkh(- 420744436));
		}

		/// <summary>Initializes a new instance of the Type1ShadingElement class, as an element.</summary>
		public Type1ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			
			if (options==CreationOptions.Indirect) Indirect = true;
			if (options==CreationOptions.Direct) Indirect = false;
			
			Create(relation.Host);
		}

		/// <summary>Duplicates an element.</summary>
		public override object Clone() {
			return Element.Clone<Type1ShadingElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Internal.bkh(- 420793120),
				Internal.bkh(- 420786761),
				
			});
		}
		#endregion
		
		#region version
		/// <summary>Returns the version at which a given entry was introduced.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			// Base class versions take precedence; only unknown entries reach the local table, and
			// unrecognized names stay PDF00.
			if (v!=PDFVersion.PDF00) return v;				if (entry==Internal.bkh(- 420795434)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420793120)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420760978)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420786761)) { v = PDFVersion.PDF10;
			}
			return v;
		}
		#endregion
		
		#region validate
		/// <summary>Validates a Type 1 shading, a function-based shading.<para>Version = 1.0</para> <example>Fully qualified name: /Shading → /Type1</example></summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Internal.bkh(- 420793120));
				{
					int? val = EntryShadingType;
					if (val==null) validation.ReportMissingRequiredEntry();
					// A shading type other than 1 is reported as an incorrect value; null is
					// reported only as missing.
					if (val!=null&&val.Value!=1) validation.ReportIncorrectEntryValue(val.ToString());
				}
				validation.Start(Internal.bkh(- 420795434));
				{
					IList<double> ary = EntryDomain;
					if (ary!=null) {
						int ct = ary.Count;
						// The domain must have four numbers, for example 0 1 0 1 as two ranges;
						// other counts are reported but still read.
						if (ct!=4) validation.ReportIncorrectNumberOfEntries(4, ct);
						try {
							mEntryDomain.ValidationContext = ValidationContext;
							for (int i = 0; i<ct; i++) {
								double val = ary[i];
							}
						} finally {
							mEntryDomain.ValidationContext = null;
						}
					}
				}
				validation.Start(Internal.bkh(- 420760978));
				{
					IList<double> ary = EntryMatrix;
					if (ary!=null) {
						int ct = ary.Count;
						// A matrix needs six numbers; a wrong count is reported without stopping
						// the item reads.
						if (ct!=6) validation.ReportIncorrectNumberOfEntries(6, ct);
						try {
							mEntryMatrix.ValidationContext = ValidationContext;
							for (int i = 0; i<ct; i++) {
								double val = ary[i];
							}
						} finally {
							mEntryMatrix.ValidationContext = null;
						}
					}
				}
				validation.Start(Internal.bkh(- 420786761));
				{
					ArrayElement<FunctionElement> ary = EntryFunction;
					// The function entry is required; when present, every non-null function in the
					// array is validated in turn.
					if (ary==null) validation.ReportMissingRequiredEntry();
					if (ary!=null) {
						int ct = ary.Count;
						try {
							// The cached array receives the validation context only while it is
							// iterated; finally detaches it even on exceptions.
							mEntryFunction.ValidationContext = ValidationContext;
							for (int i = 0; i<ct; i++) {
								FunctionElement val = ary[i];
								if (val!=null) val.Validate(validation);
							}
						} finally {
							mEntryFunction.ValidationContext = null;
						}
					}
				}
			} catch (Exception __ex__) {
				validation.ReportException(this, __ex__);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		
		#region entries
		/// <summary>Gets or sets the domain entry - an array of four numbers specifying the domain. <para>Type = IList{double}.</para> <example>Optional.</example></summary>
		public IList<double> EntryDomain {
			get {
				if (mEntryDomain==null) {
					mEntryDomain = GetAtomicArrayElement<double>(Internal.bkh(- 420795434), false, AtomicTypes.Numbers);
				}
				return mEntryDomain;
			}
			set { mEntryDomain = SetAtomicArrayElement<double>(Internal.bkh(- 420795434), AtomicTypes.Numbers, mEntryDomain, value); }
		}
		/// <summary>Gets or sets the matrix entry - an array of six numbers specifying the matrix. <para>Type = IList{double}.</para> <example>Optional.</example></summary>
		public IList<double> EntryMatrix {
			get {
				if (mEntryMatrix==null) {
					mEntryMatrix = GetAtomicArrayElement<double>(Internal.bkh(- 420760978), false, AtomicTypes.Numbers);
				}
				return mEntryMatrix;
			}
			set { mEntryMatrix = SetAtomicArrayElement<double>(Internal.bkh(- 420760978), AtomicTypes.Numbers, mEntryMatrix, value); }
		}
		/// <summary>Gets or sets the function entry - an array of one or more functions used to compute the colour at each point. <para>Type = ArrayElement{FunctionElement}.</para> <example>Required.</example></summary>
		public ArrayElement<FunctionElement> EntryFunction {
			get {
				if (mEntryFunction==null) {
					// Items are built with the autodetect factory so each function gets the
					// element type matching its own dictionary.
					mEntryFunction = GetArrayElement<FunctionElement>(Internal.bkh(- 420786761), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryFunction;
			}
			set { mEntryFunction = SetArrayElement<FunctionElement>(Internal.bkh(- 420786761), false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		#endregion

		#region cache

		/// <summary>Removes any cached values throughout the element tree.</summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryDomain = null;
			mEntryMatrix = null;
			// The array caches are dropped so later reads reflect the current dictionary.
			mEntryFunction = null;
		}
		/// <summary>Cached EntryDomain.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;
		/// <summary>Cached EntryMatrix.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;
		/// <summary>Cached EntryFunction.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		#endregion

		#endregion
	}
}
