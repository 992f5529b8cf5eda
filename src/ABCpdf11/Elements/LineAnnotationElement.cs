using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements {
	///<summary>Represents a line markup annotation.</summary>
	public class LineAnnotationElement : MarkupAnnotationElement {
		///<summary>Reference for the L entry.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryL;
		///<summary>Reference for the BS entry.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		///<summary>Reference for the LE entry.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryLE;
		///<summary>Reference for the IC entry.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		///<summary>Reference for the Measure entry.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure;
		///<summary>Reference for the CO entry.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCO;
		///<summary>Creates an instance indirectly.</summary>
		public LineAnnotationElement() : base() {
			// Elements made with this constructor, and with every constructor that chains to it,
			// default to being indirect objects.
			Indirect = true;
		}
		///<summary>Creates an instance from an atom.</summary>
		///<param name="atom">Atom to create instance from.</param>
		///<param name="host">Host of atom.</param>
		public LineAnnotationElement(Atom atom, IndirectObject host) : this() {
			// A false result from Assign means the atom does not fit this element. Construction
			// fails, so no half-bound instance is ever returned.
			if (!Assign(atom, host))
				throw new ArgumentException(RstWrapper.GetString(-420744256));
		}
		///<summary>Creates an instance from an indirect object.</summary>
		///<param name="obj">Indirect object to create instance from.</param>
		public LineAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(RstWrapper.GetString(-420744436));
		}
		///<summary>Creates an instance as a child of a given element.</summary>
		///<param name="relation">Parent element for the new element.</param>
		///<param name="options">Creation options.</param>
		public LineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// With CreationOptions.Default neither branch runs, so Indirect keeps the value set by
			// the chained constructor.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Indirect has to be settled before Create, because Create builds the object in the
			// host of the relation.
			Create(relation.Host);
		}
		///<summary>Clones the element.</summary>
		///<remarks>The clone is unbound.</remarks>
		public override object Clone() {
			return Element.Clone<LineAnnotationElement>(this, Indirect);
		}
		///<summary>Gets all the required entries for this type.</summary>
		///<param name="entries">List to update with required entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// These keys are appended after the base class's required entries, so the list also
			// carries the inherited requirements.
			entries.AddRange(new[] { RstWrapper.GetString(-420772616), RstWrapper.GetString(-420805267), RstWrapper.GetString(-420798323) });
		}
		///<summary>Gets the minimum required PDF version for a given entry.</summary>
		///<param name="entry">Entry for which to retrieve information.</param>
		///<returns>Minimum required PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			var v = base.GetEntryVersion(entry);
			// We already know this
			if (v != PDFVersion.PDF10)
				return v;
			if (entry == RstWrapper.GetString(-420772616)
				|| entry == RstWrapper.GetString(-420805267)
				|| entry == RstWrapper.GetString(-420745682))
				return PDFVersion.PDF10;
			if (entry == RstWrapper.GetString(-420795856)
				|| entry == RstWrapper.GetString(-420745689))
				return PDFVersion.PDF14;
			if (entry == RstWrapper.GetString(-420798323)
				|| entry == RstWrapper.GetString(-420798221)
				|| entry == RstWrapper.GetString(-420798231)
				|| entry == RstWrapper.GetString(-420746532))
				return PDFVersion.PDF16;
			if (entry == RstWrapper.GetString(-420798233)
				|| entry == RstWrapper.GetString(-420798214)
				|| entry == RstWrapper.GetString(-420795654)
				|| entry == RstWrapper.GetString(-420791823))
				return PDFVersion.PDF17;
			return PDFVersion.PDF10;
		}
		///<summary>Determines if the element is valid according to a specification set.</summary>
		///<param name="validation">Specifications for checking validity.</param>
		public override void Validate(Validation validation) {
			try {
				// When Start declines this element the method returns at once, but the finally
				// block still runs, so Finish is always paired with Start and ValidationContext is
				// cleared.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// This is set after base.Validate has run and is cleared in the finally block, so
				// the array wrappers below can take it for the duration of this element's checks
				// only.
				ValidationContext = validation;
				validation.Start(RstWrapper.GetString(-420772616));
				{
					var v = EntrySubtype;
					if (v == null)
						validation.ReportMissingRequiredEntry();
					// The null test keeps a missing value from being reported twice, once as
					// missing and once as incorrect.
					if (v != RstWrapper.GetString(-420793812) && v != null)
						validation.ReportIncorrectEntryValue(v);
				}
				validation.Start(RstWrapper.GetString(-420805267));
				{
					var a = EntryL;
					if (a == null)
						validation.ReportMissingRequiredEntry();
					if (a != null) {
						var numberOfValues = a.Count;
						// A wrong count is reported, but the loop still walks the actual count.
						// For example, a three-number array reports "expected 4, got 3" and reads
						// three values.
						if (numberOfValues != 4)
							validation.ReportIncorrectNumberOfEntries(4, numberOfValues);
						try {
							// The array wrapper gets the same context while its items are read.
							// The finally block clears it even if reading an item throws.
							mEntryL.ValidationContext = ValidationContext;
							for (var i = 0; i < numberOfValues; i++) {
								var v = a[i];
							}
						}
						finally {
							mEntryL.ValidationContext = null;
						}
					}
				}
				validation.Start(RstWrapper.GetString(-420745682));
				{
					var v = EntryBS;
					if (v != null)
						v.Validate(validation);
				}
				validation.Start(RstWrapper.GetString(-420795856));
				{
					var a = EntryLE;
					if (a != null) {
						var numberOfValues = a.Count;
						// The same rule applies as for the four-value array: the count mismatch is
						// reported and every present item is still checked by name.
						if (numberOfValues != 2)
							validation.ReportIncorrectNumberOfEntries(2, numberOfValues);
						try {
							mEntryLE.ValidationContext = ValidationContext;
							for (var i = 0; i < numberOfValues; i++) {
								var v = a[i];
								// Only these names are accepted. An item that reads as null is
								// skipped rather than reported.
								if (v == RstWrapper.GetString(-420793436)
									|| v == RstWrapper.GetString(-420745707)
									|| v == RstWrapper.GetString(-420746559)
									|| v == RstWrapper.GetString(-420795832)
									|| v == RstWrapper.GetString(-420795784)
									|| v == RstWrapper.GetString(-420795798)
									|| v == RstWrapper.GetString(-420795814)
									|| v == RstWrapper.GetString(-420795833)
									|| v == RstWrapper.GetString(-420795468)
									|| v == RstWrapper.GetString(-420795493))
									continue;
								if (v != null)
									validation.ReportIncorrectEntryValue(v);
							}
						}
						finally {
							mEntryLE.ValidationContext = null;
						}
					}
				}
				validation.Start(RstWrapper.GetString(-420745689));
				{
					var a = EntryIC;
					if (a != null) {
						var numberOfValues = a.Count;
						try {
							mEntryIC.ValidationContext = ValidationContext;
							for (var i = 0; i < numberOfValues; i++) {
								var v = a[i];
								// Each colour component must lie in 0 to 1 inclusive. For example,
								// 1.2 or -0.1 is reported, while 0 and 1 pass. The number of
								// components is not checked.
								if (v < 0)
									validation.ReportIncorrectEntryValue(v.ToString());
								if (v > 1)
									validation.ReportIncorrectEntryValue(v.ToString());
							}
						}
						finally {
							mEntryIC.ValidationContext = null;
						}
					}
				}
				validation.Start(RstWrapper.GetString(-420798323));
				{
					var v = EntryLL;
					// An absent entry is not reported, and any value is accepted: a negative length
					// only turns the leader lines the other way.
				}
				validation.Start(RstWrapper.GetString(-420798221));
				{
					var v = EntryLLE;
					// An absent value passes, as does zero. Only a negative value is reported.
					if (v < 0)
						validation.ReportIncorrectEntryValue(v.ToString());
				}
				validation.Start(RstWrapper.GetString(-420798231));
				{
					var v = EntryCap;
				}
				validation.Start(RstWrapper.GetString(-420746532));
				{
					var v = EntryIT;
					// An absent name passes. A present name must be one of the two accepted
					// values.
					if (v != RstWrapper.GetString(-420798243) && v != RstWrapper.GetString(-420798259) && v != null)
						validation.ReportIncorrectEntryValue(v);
				}
				validation.Start(RstWrapper.GetString(-420798233));
				{
					var v = EntryLLO;
					// An absent value passes, as does zero. Only a negative value is reported.
					if (v < 0)
						validation.ReportIncorrectEntryValue(v.ToString());
				}
				validation.Start(RstWrapper.GetString(-420798214));
				{
					var v = EntryCP;
					// An absent name passes. A present name must be one of the two accepted
					// values.
					if (v != RstWrapper.GetString(-420747046) && v != RstWrapper.GetString(-420741820) && v != null)
						validation.ReportIncorrectEntryValue(v);
				}
				validation.Start(RstWrapper.GetString(-420795654));
				{
					var v = EntryMeasure;
					// The nested dictionary is validated in the same run, so its Start and Finish
					// calls nest inside this element's.
					if (v != null)
						v.Validate(validation);
				}
				validation.Start(RstWrapper.GetString(-420791823));
				{
					var a = EntryCO;
					if (a != null) {
						var numberOfValues = a.Count;
						try {
							mEntryCO.ValidationContext = ValidationContext;
							for (var i = 0; i < numberOfValues; i++) {
								var v = a[i];
							}
						}
						finally {
							mEntryCO.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception e) {
				// Any exception thrown while reading or checking entries is reported against this
				// element rather than propagated, so validation of the rest of the document can go
				// on.
				validation.ReportException(this, e);
			}
			finally {
				// This is cleared before Finish, so the element never keeps a reference to the
				// validation run after it ends.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		///<summary>Specifies entry L.</summary>
		///<remarks>An array of four numbers, [ x1, y1, x2, y2 ], specifying the 
		///starting and ending coordinates of the line in default user space.</remarks>
		public IList<double> EntryL {
			get {
				// The wrapper is created once and cached. ClearCache drops it, so the next read
				// goes back to the underlying dictionary.
				if (mEntryL == null)
					mEntryL = GetAtomicArrayElement<double>(RstWrapper.GetString(-420805267), false, AtomicTypes.Numbers);
				return mEntryL;
			}
			set {
				// The setter keeps the wrapper that SetAtomicArrayElement returns, so later reads
				// see the new value without a fresh lookup.
				mEntryL = SetAtomicArrayElement(RstWrapper.GetString(-420805267), AtomicTypes.Numbers, mEntryL, value);
			}
		}
		///<summary>Specifies entry BS.</summary>
		///<remarks>A border style dictionary specifying the width and dash pattern 
		///that shall be used in drawing the line.</remarks>
		public BorderStyleElement EntryBS {
			get {
				if (mEntryBS == null)
					mEntryBS = GetElement<BorderStyleElement>(RstWrapper.GetString(-420745682), false, null);
				return mEntryBS;
			}
			set {
				// The cached element is replaced by whatever SetElement returns, keeping the cache
				// and the dictionary in step.
				mEntryBS = SetElement(RstWrapper.GetString(-420745682), false, null, value);
			}
		}
		///<summary>Specifies entry LE.</summary>
		///<remarks>(Optional) An array of two names specifying the line ending styles that 
		///shall be used in drawing the line. The first and second array elements 
		///shall specify the line ending styles for the endpoints defined, respectively, 
		///by the first and second pairs of coordinates, ( x1, y1 ) and ( x2, y2 ), in the 
		///L array.
		///Recognized line ending styles are Square, Circle, Diamond, 
		///OpenArrow, ClosedArrow, None, Butt, ROpenArrow, and RClosedArrow.
		///(See Table 179 in the PDF specification.) Default value: [/None /None].
		///Note: Applications shall protect against infinitely large graphics caused by 
		///overlapping line endings.</remarks>
		public IList<string> EntryLE {
			get {
				if (mEntryLE == null)
					mEntryLE = GetAtomicArrayElement<string>(RstWrapper.GetString(-420795856), false, AtomicTypes.Names);
				return mEntryLE;
			}
			set {
				mEntryLE = SetAtomicArrayElement(RstWrapper.GetString(-420795856), AtomicTypes.Names, mEntryLE, value);
			}
		}
		///<summary>Specifies entry IC.</summary>
		///<remarks>(Optional) An array of numbers in the range 0.0 to 1.0 representing a 
		///colour used for the following purposes:
		///· The interior colour with which to fill the annotation's line endings
		///or
		///· The colour for the measuring the points for distance representation</remarks>
		public IList<double> EntryIC {
			get {
				if (mEntryIC == null)
					mEntryIC = GetAtomicArrayElement<double>(RstWrapper.GetString(-420745689), false, AtomicTypes.Numbers);
				return mEntryIC;
			}
			set {
				mEntryIC = SetAtomicArrayElement(RstWrapper.GetString(-420745689), AtomicTypes.Numbers, mEntryIC, value);
			}
		}
		///<summary>Specifies entry LL.</summary>
		///<remarks>(Optional) A number representing the length of leader lines that extend 
		///from each endpoint of the line perpendicularly to the line itself 
		///(see Table 175 in the PDF specification). Default value: 0.
		///Note: Applications shall protect against infinitely large graphics caused by 
		///overlapping leader lines.</remarks>
		public double? EntryLL {
			get {
				// Scalar entries are not cached. Each get reads the dictionary again, which is why
				// ClearCache has no field to reset for them.
				return GetReal(RstWrapper.GetString(-420798323));
			}
			set {
				SetReal(RstWrapper.GetString(-420798323), value);
			}
		}
		///<summary>Specifies entry LLE.</summary>
		///<remarks>(Optional) A number describing how long leader lines shall extend 
		///beyond the height of the line. (See Table 175 in the PDF specification). 
		///Default value: 0.</remarks>
		public double? EntryLLE {
			get {
				return GetReal(RstWrapper.GetString(-420798221));
			}
			set {
				SetReal(RstWrapper.GetString(-420798221), value);
			}
		}
		///<summary>Specifies entry Cap.</summary>
		///<remarks>(Optional. ? 1.6) A boolean indicating whether to include the text 
		///within the extended line (true). Default value: false.</remarks>
		public bool? EntryCap {
			get {
				return GetBool(RstWrapper.GetString(-420798231));
			}
			set {
				SetBool(RstWrapper.GetString(-420798231), value);
			}
		}
		///<summary>Specifies entry IT.</summary>
		///<remarks>(Optional. ? 1.6) Descriptive information about the line. The only value 
		///currently defined is LineDimension. (See Table 174 in the PDF specification).</remarks>
		public string EntryIT {
			get {
				return GetName(RstWrapper.GetString(-420746532));
			}
			set {
				SetName(RstWrapper.GetString(-420746532), value);
			}
		}
		///<summary>Specifies entry LLO.</summary>
		///<remarks>(Optional. ? 1.7) A non-negative number giving the leader line offset, 
		///the amount of empty space between the endpoints of the annotation and the 
		///beginning of the leader lines. Default value: 0.</remarks>
		public double? EntryLLO {
			get {
				return GetReal(RstWrapper.GetString(-420798233));
			}
			set {
				SetReal(RstWrapper.GetString(-420798233), value);
			}
		}
		///<summary>Specifies entry CP.</summary>
		///<remarks>(Optional. ? 1.7) Annotation caption position which specifies how the 
		///caption shall be aligned horizontally with respect to the line. 
		///The caption may be placed in the Inline position (Inline) which means that it
		///is centred about the line, or at the Top of the line (Top) which means that 
		///it is aligned on top of the line. Default value: Inline.</remarks>
		public string EntryCP {
			get {
				return GetName(RstWrapper.GetString(-420798214));
			}
			set {
				SetName(RstWrapper.GetString(-420798214), value);
			}
		}
		///<summary>Specifies entry Measure.</summary>
		///<remarks>(Optional. ? 1.7) A measure dictionary that shall specify the scale and 
		///units that apply to this line annotation. (See Table 176 in the PDF specification.)</remarks>
		public MeasureElement EntryMeasure {
			get {
				if (mEntryMeasure == null)
					mEntryMeasure = GetElement<MeasureElement>(RstWrapper.GetString(-420795654), false, ElementFactories.MeasureElementFactory);
				return mEntryMeasure;
			}
			set {
				mEntryMeasure = SetElement(RstWrapper.GetString(-420795654), false, ElementFactories.MeasureElementFactory, value);
			}
		}
		///<summary>Specifies entry CO.</summary>
		///<remarks>(Optional. ? 1.7) An array of two numbers that shall specify the offsets 
		///of the caption text from its normal position. The first value shall be the horizontal offset 
		///along the annotation line from its midpoint, with a positive value indicating offset to the right and 
		///a negative value indicating offset to the left. The second value shall be the vertical offset perpendicular 
		///to the annotation line, with a positive value indicating a shift up and a negative value indicating a shift down. 
		///(See Table 175 in the PDF specification.) Default value: [0 0] (no offset from normal positioning).</remarks>
		public IList<double> EntryCO {
			get {
				if (mEntryCO == null)
					mEntryCO = GetAtomicArrayElement<double>(RstWrapper.GetString(-420791823), false, AtomicTypes.Numbers);
				return mEntryCO;
			}
			set {
				mEntryCO = SetAtomicArrayElement(RstWrapper.GetString(-420791823), AtomicTypes.Numbers, mEntryCO, value);
			}
		}
		///<summary>Clears the element from all caches.</summary>
		///<remarks>This is used to ensure that the element is read anew from the underlying
		///objects the next time it is queried.</remarks>
		public override void ClearCache() {
			// Only the cached wrapper fields need resetting. Scalar entries are always read
			// directly.
			base.ClearCache();
			mEntryL = null;
			mEntryBS = null;
			mEntryLE = null;
			mEntryIC = null;
			mEntryMeasure = null;
			mEntryCO = null;
		}
	}
	///<summary>Represents a linearization parameter.</summary>
	public class LinearizationParameterElement : Element {
		///<summary>Reference for the H entry.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryH;
		///<summary>Creates an instance.</summary>
		public LinearizationParameterElement() : base() {
		}
		///<summary>Creates an instance with an atom and its host.</summary>
		///<param name="atom">Atom to create instance from.</param>
		///<param name="host">Host of atom.</param>
		public LinearizationParameterElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(RstWrapper.GetString(-420744256));
		}
		///<summary>Creates an instance from a generic object.</summary>
		///<param name="obj">Specific object of element to create instance from.</param>
		public LinearizationParameterElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(RstWrapper.GetString(-420744436));
		}
		///<summary>Creates an instance as a child of a given element.</summary>
		///<param name="relation">Parent element for the new element.</param>
		///<param name="options">Creation options.</param>
		public LinearizationParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		///<summary>Assigns a specific atom to this element.</summary>
		///<param name="atom">Atom to assign.</param>
		///<param name="host">Host of atom.</param>
		///<returns>True if object was assigned, false if object was not assigned.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Besides what the base class requires, only a dictionary atom is accepted. Anything
			// else makes the atom and object constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		///<summary>Clones the element.</summary>
		///<remarks>The clone is unbound.</remarks>
		public override object Clone() {
			return Element.Clone<LinearizationParameterElement>(this, Indirect);
		}
		///<summary>Gets all the required entries for this type.</summary>
		///<param name="entries">List to update with required entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Every one of these keys must be present. Validate reports each one that is missing.
			entries.AddRange(new[] { RstWrapper.GetString(-420792919), RstWrapper.GetString(-420805267), RstWrapper.GetString(-420745424), RstWrapper.GetString(-420747089), RstWrapper.GetString(-420743893), RstWrapper.GetString(-420743424), RstWrapper.GetString(-420746848) });
		}
		///<summary>Gets the minimum required PDF version for a given entry.</summary>
		///<param name="entry">Entry for which to retrieve information.</param>
		///<returns>Minimum required PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			var v = base.GetEntryVersion(entry);
			// We already know this
			if (v != PDFVersion.PDF10)
				return v;
			// Every key this class knows, the optional one included, reports PDF12. Unknown keys
			// fall through to PDF10.
			if (entry == RstWrapper.GetString(-420792919)
				|| entry == RstWrapper.GetString(-420805267)
				|| entry == RstWrapper.GetString(-420745424)
				|| entry == RstWrapper.GetString(-420747089)
				|| entry == RstWrapper.GetString(-420743893)
				|| entry == RstWrapper.GetString(-420743424)
				|| entry == RstWrapper.GetString(-420746848)
				|| entry == RstWrapper.GetString(-420773322))
				return PDFVersion.PDF12;
			return PDFVersion.PDF10;
		}
		///<summary>Determines if the element is valid according to a specification set.</summary>
		///<param name="validation">Specifications for checking validity.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(RstWrapper.GetString(-420792919));
				// Only the presence of these entries is checked. Their values are not
				// range-checked here.
				if (EntryLinearized == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(RstWrapper.GetString(-420805267));
				if (EntryL == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(RstWrapper.GetString(-420745424));
				{
					var a = EntryH;
					if (a == null)
						validation.ReportMissingRequiredEntry();
					if (a != null) {
						var numberOfValues = a.Count;
						try {
							// The wrapper gets the context while its items are read, and the
							// finally block clears it even on an exception.
							mEntryH.ValidationContext = ValidationContext;
							for (var i = 0; i < numberOfValues; i++) {
								var v = a[i];
							}
						}
						finally {
							mEntryH.ValidationContext = null;
						}
					}
				}
				validation.Start(RstWrapper.GetString(-420747089));
				if (EntryO == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(RstWrapper.GetString(-420743893));
				if (EntryE == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(RstWrapper.GetString(-420743424));
				if (EntryN == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(RstWrapper.GetString(-420746848));
				if (EntryT == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(RstWrapper.GetString(-420773322));
				{
					var v = EntryP;
				}
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		///<summary>Specifies entry Linearized.</summary>
		///<remarks>A number that shall be set to version of this standard 
		/// to indicate that this is document is linearized. Linearized files may have 
		/// exactly one linearization parameter dictionary as the first object in the file.</remarks>
		public double? EntryLinearized {
			get {
				return GetReal(RstWrapper.GetString(-420792919));
			}
			set {
				SetReal(RstWrapper.GetString(-420792919), value);
			}
		}
		///<summary>Specifies entry L.</summary>
		///<remarks>A number that shall be set to the entire file size in bytes.</remarks>
		public int? EntryL {
			get {
				return GetNum(RstWrapper.GetString(-420805267));
			}
			set {
				SetNum(RstWrapper.GetString(-420805267), value);
			}
		}
		///<summary>Specifies entry H.</summary>
		///<remarks>An array of integers giving the byte offset and length, respectively, 
		/// of the primary hint stream, and optionally the offset (entry 2) 
		/// and length (entry 3) of the overflow hint stream.</remarks>
		public IList<int> EntryH {
			get {
				if (mEntryH == null)
					mEntryH = GetAtomicArrayElement<int>(RstWrapper.GetString(-420745424), false, AtomicTypes.Numbers);
				return mEntryH;
			}
			set {
				mEntryH = SetAtomicArrayElement(RstWrapper.GetString(-420745424), AtomicTypes.Numbers, mEntryH, value);
			}
		}
		///<summary>Specifies entry O.</summary>
		///<remarks>The object number of the first object in the document body.</remarks>
		public int? EntryO {
			get {
				return GetNum(RstWrapper.GetString(-420747089));
			}
			set {
				SetNum(RstWrapper.GetString(-420747089), value);
			}
		}
		///<summary>Specifies entry E.</summary>
		///<remarks>Identical to L on single page documents, 
		/// its the byte offset of the end of the end of the first page.</remarks>
		public int? EntryE {
			get {
				return GetNum(RstWrapper.GetString(-420743893));
			}
			set {
				SetNum(RstWrapper.GetString(-420743893), value);
			}
		}
		///<summary>Specifies entry N.</summary>
		///<remarks>The number of pages in the document.</remarks>
		public int? EntryN {
			get {
				return GetNum(RstWrapper.GetString(-420743424));
			}
			set {
				SetNum(RstWrapper.GetString(-420743424), value);
			}
		}
		///<summary>Specifies entry T.</summary>
		///<remarks>Begining byte offset of the xref table.</remarks>
		public int? EntryT {
			get {
				return GetNum(RstWrapper.GetString(-420746848));
			}
			set {
				SetNum(RstWrapper.GetString(-420746848), value);
			}
		}
		///<summary>Specifies entry P.</summary>
		///<remarks>(Optional) Page index of the first logical page in the document.</remarks>
		public int? EntryP {
			get {
				return GetNum(RstWrapper.GetString(-420773322));
			}
			set {
				SetNum(RstWrapper.GetString(-420773322), value);
			}
		}
		///<summary>Clears the element from all caches.</summary>
		///<remarks>This is used to ensure that the element is read anew from the underlying
		///objects the next time it is queried.</remarks>
		public override void ClearCache() {
			base.ClearCache();
			// Only the array wrapper is cached. The integer and real entries are read from the
			// dictionary on each access.
			mEntryH = null;
		}
	}
}
