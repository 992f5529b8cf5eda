namespace WebAlvetor.ABCpdf12.Elements {
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.Collections;

	using WebAlvetor.ABCpdf12;
	using WebAlvetor.ABCpdf12.Objects;
	using WebAlvetor.ABCpdf12.Atoms;
	
	/// <summary>
	/// The Type1PatternElement class.
	/// </summary>
	public class Type1PatternElement : PatternElement {
		#region auto-generated
		#region object model

		/// <summary>Initializes a new instance of the Type1PatternElement class.</summary>
		public Type1PatternElement() {
			// Patterns default to indirect because they must be stream objects, which cannot be
			// stored directly inside another dictionary.
			Indirect = true;
		}

		/// <summary>Initializes a new instance of the Type1PatternElement class, as an element on a given atom.</summary>
		public Type1PatternElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) throw new ArgumentException(Internal.bkh(- 420744256));
		}
		/// <summary>Initializes a new instance of the Type1PatternElement class, as a detached element.</summary>
		public Type1PatternElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) throw new ArgumentException(Internal.bkh(- 420744436));
		}

		/// <summary>Initializes a new instance of the Type1PatternElement class, as an element.</summary>
		public Type1PatternElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			
			// An explicit Direct option overrides the indirect default even though Assign requires
			// a stream object.
			if (options==CreationOptions.Indirect) Indirect = true;
			if (options==CreationOptions.Direct) Indirect = false;
			
			Create(relation.Host);
		}

		protected override void Create(IndirectObject host) {
			// Always backed by a new stream object in the host's soup, whatever the relation was.
			Assign(new StreamObject(host.Soup));
		}

		/// <summary>Converts an atom to a pattern element.</summary>
		/// <returns>True if the conversion was successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Rejects any atom whose object is not a stream, so the constructors throw for plain
			// dictionaries.
			return base.Assign(atom, host) && (Object is StreamObject);
		}

		/// <summary>Duplicates an element.</summary>
		public override object Clone() {
			return Element.Clone<Type1PatternElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Internal.bkh(- 420793102),
				Internal.bkh(- 420787090),
				Internal.bkh(- 420787106),
				Internal.bkh(- 420760973),
				Internal.bkh(- 420787121),
				Internal.bkh(- 420786757),
				Internal.bkh(- 420760626),
				
			});
		}
		#endregion
		
		#region version
		/// <summary>Returns the version at which a given entry was introduced.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v!=PDFVersion.PDF00) return v;
			// Stream dictionary entries such as length and filters are versioned by the stream
			// element before the pattern's own table.
			StreamElement stm = StreamElement;
			if (stm!=null) {
				v = stm.GetEntryVersion(entry);
				if (v!=PDFVersion.PDF00) return v;
			}
			if (entry==Internal.bkh(- 420793102)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420787090)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420787106)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420760973)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420787121)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420786757)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420760626)) { v = PDFVersion.PDF10;
			} else if (entry==Internal.bkh(- 420760978)) { v = PDFVersion.PDF10;
			}
			return v;
		}
		#endregion
		
		#region validate
		/// <summary>Validate the syntax of a pattern object, parsing for elements that are incorrectly formed.</summary>
		/// <param name="validation">The validation object to collect any reported errors.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				{
					// The stream content is validated first, and a missing stream counts as a
					// missing required entry.
					StreamElement stm = StreamElement;
					if (stm!=null) stm.Validate(validation);
					if (stm==null) validation.ReportMissingRequiredEntry();
				}
				validation.Start(Internal.bkh(- 420793102));
				{
					int? val = EntryPatternType;
					if (val==null) validation.ReportMissingRequiredEntry();
					if (val!=null&&val.Value!=1) validation.ReportIncorrectEntryValue(val.ToString());
				}
				validation.Start(Internal.bkh(- 420787090));
				if (EntryPaintType==null) validation.ReportMissingRequiredEntry();
				validation.Start(Internal.bkh(- 420787106));
				if (EntryTilingType==null) validation.ReportMissingRequiredEntry();
				validation.Start(Internal.bkh(- 420760973));
				{
					RectangleElement val = EntryBBox;
					if (val==null) validation.ReportMissingRequiredEntry();
					if (val!=null) val.Validate(validation);
				}
				validation.Start(Internal.bkh(- 420787121));
				if (EntryXStep==null) validation.ReportMissingRequiredEntry();
				validation.Start(Internal.bkh(- 420786757));
				{
					double? val = EntryYStep;
					if (val==null) validation.ReportMissingRequiredEntry();
					// Only the vertical step is checked for being positive; zero and negatives are
					// reported.
					if (val!=null&&val.Value<=0.0) validation.ReportIncorrectEntryValue(val.ToString());
				}
				validation.Start(Internal.bkh(- 420760626));
				{
					ResourceElement val = EntryResources;
					if (val==null) validation.ReportMissingRequiredEntry();
					if (val!=null) val.Validate(validation);
				}
				validation.Start(Internal.bkh(- 420760978));
				{
					IList<double> ary = EntryMatrix;
					if (ary!=null) {
						int ct = ary.Count;
						// A wrong count is reported but the elements are still read, so bad
						// numbers also surface as exceptions.
						if (ct!=6) validation.ReportIncorrectNumberOfEntries(6, ct);
						try {
							// Points the cached array at this validation context while its items
							// are read, then always detaches it.
							mEntryMatrix.ValidationContext = ValidationContext;
							for (int i = 0; i<ct; i++) {
								double val = ary[i];
							}
						} finally {
							mEntryMatrix.ValidationContext = null;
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
		/// <summary>Gets the StreamElement.</summary>
		public StreamElement StreamElement {
			get { return GetStreamElement(); }
		}
		/// <summary>Gets or sets the patternType entry - the kind of pattern, must be 1. <para>Type = int.</para> <example>Required.</example></summary>
		public int? EntryPatternType {
			get { return GetNum(Internal.bkh(- 420793102)); }
			set { SetNum(Internal.bkh(- 420793102), value); }
		}
		/// <summary>Gets or sets the paintType entry - 1 for a coloured tiling pattern, 2 for an uncoloured pattern. <para>Type = int.</para> <example>Required.</example></summary>
		public int? EntryPaintType {
			get { return GetNum(Internal.bkh(- 420787090)); }
			set { SetNum(Internal.bkh(- 420787090), value); }
		}
		/// <summary>Gets or sets the tilingType entry - the way the pattern should be tiled, 1, 2 or 3. <para>Type = int.</para> <example>Required.</example></summary>
		public int? EntryTilingType {
			get { return GetNum(Internal.bkh(- 420787106)); }
			set { SetNum(Internal.bkh(- 420787106), value); }
		}
		/// <summary>Gets or sets the bBox entry - the pattern's bounding box. <para>Type = RectangleElement.</para> <example>Required.</example></summary>
		public RectangleElement EntryBBox {
			get {
				if (mEntryBBox==null) {
					mEntryBBox = GetElement<RectangleElement>(Internal.bkh(- 420760973), false, null);
				}
				return mEntryBBox;
			}
			// Setting through SetElement keeps the cache and the dictionary entry in step; a null
			// value removes the entry.
			set { mEntryBBox = SetElement<RectangleElement>(Internal.bkh(- 420760973), false, null, value); }
		}
		/// <summary>Gets or sets the xStep entry - the horizontal spacing between pattern cells. <para>Type = double.</para> <example>Required.</example></summary>
		public double? EntryXStep {
			get { return GetReal(Internal.bkh(- 420787121)); }
			set { SetReal(Internal.bkh(- 420787121), value); }
		}
		/// <summary>Gets or sets the yStep entry - the vertical spacing between pattern cells. <para>Type = double.</para> <example>Required.</example></summary>
		public double? EntryYStep {
			get { return GetReal(Internal.bkh(- 420786757)); }
			set { SetReal(Internal.bkh(- 420786757), value); }
		}
		/// <summary>Gets or sets the resources entry - a resource dictionary defining resources used by the pattern. <para>Type = ResourceElement.</para> <example>Required.</example></summary>
		public ResourceElement EntryResources {
			get {
				if (mEntryResources==null) {
					mEntryResources = GetElement<ResourceElement>(Internal.bkh(- 420760626), false, null);
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<ResourceElement>(Internal.bkh(- 420760626), false, null, value); }
		}
		/// <summary>Gets or sets the matrix entry - an array of six numbers specifying the pattern's matrix. <para>Type = IList{double}.</para> <example>Optional.</example></summary>
		public IList<double> EntryMatrix {
			get {
				if (mEntryMatrix==null) {
					mEntryMatrix = GetAtomicArrayElement<double>(Internal.bkh(- 420760978), false, AtomicTypes.Numbers);
				}
				return mEntryMatrix;
			}
			// The current cached array is passed in so the setter can reuse or replace it.
			set { mEntryMatrix = SetAtomicArrayElement<double>(Internal.bkh(- 420760978), AtomicTypes.Numbers, mEntryMatrix, value); }
		}
		#endregion

		#region cache

		/// <summary>Removes any cached values throughout the element tree.</summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryBBox = null;
			mEntryResources = null;
			// Clearing these caches forces the next getter to rebuild wrappers from the current
			// dictionary.
			mEntryMatrix = null;
		}
		/// <summary>Cached EntryBBox.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		/// <summary>Cached EntryResources.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		/// <summary>Cached EntryMatrix.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;
		#endregion

		#endregion
	}
}
