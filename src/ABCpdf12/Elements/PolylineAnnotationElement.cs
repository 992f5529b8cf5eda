using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Matrices;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Interactive;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents the polyline annotation.
	/// </summary>
	public class PolylineAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineAnnotationElement"/> class.
		/// </summary>
		public PolylineAnnotationElement()
		{
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineAnnotationElement"/> class.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public PolylineAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom and host cannot back this element; the
			// constructor turns that into an ArgumentException so no half-built wrapper escapes.
			if ( !Assign(atom, host) ) throw new System.ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineAnnotationElement"/> class.
		/// </summary>
		/// <param name="obj">The obj (must be in a GlobalContext).</param>
		public PolylineAnnotationElement(IndirectObject obj) : this()
		{
			if ( !Assign(obj) ) throw new System.ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineAnnotationElement"/> class.
		/// </summary>
		/// <param name="relation">The element used to determined the GlobalContext and CreationOptions.</param>
		/// <param name="options">The options.</param>
		public PolylineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default matches neither test, so Indirect keeps the true set by the
			// parameterless constructor.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create(relation.Host);
		}
		#region Runtime
		/// <summary>
		/// Cached wrappers for the entries, filled lazily by the getters below; every field added
		/// here must also be cleared in ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	protected AtomicArrayElement<double> mEntryVertices;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	protected AtomicArrayElement<string> mEntryLE;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	protected AtomicArrayElement<double> mEntryIC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	protected Element mEntryBE;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	protected MeasureElement mEntryMeasure;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	protected ArrayElement<Element> mEntryPath;
		/// <summary>
		/// Returns a new <see cref="PolylineAnnotationElement"/> that is an copy of the original.
		/// </summary>
		public override object Clone()
		{
			return Clone<PolylineAnnotationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Two entries are required for this annotation, added on top of whatever the base type
			// requires.
			entries.AddRange(new string[] { am.bkh(-420772616), am.bkh(-420783345) });
		}

		/// <summary>
		/// Gets the version of a particular dictionary entry used by this element.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The <see cref="PDFVersion"/> the entry was introduced in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class answers first, so an entry it knows keeps the base version even if a
			// branch below names the same key.
			PDFVersion result = base.GetEntryVersion(entry);
			if ( result != PDFVersion.Unknown ) return result;
			if ( entry == am.bkh(-420772616) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420783345) ) return PDFVersion.PDF10;
			// This entry's version depends on its contents: GetLineEndingVersion is given the
			// current line endings and a floor of PDF 1.0, so newer ending styles can raise it.
			if ( entry == am.bkh(-420795856) ) return AnnotationElement.GetLineEndingVersion(EntryLE, PDFVersion.PDF10);
			if ( entry == am.bkh(-420745682) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420745689) ) return PDFVersion.PDF14;
			if ( entry == am.bkh(-420745700) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420746532) ) return PDFVersion.PDF16;
			if ( entry == am.bkh(-420795654) ) return PDFVersion.PDF17;
			if ( entry == am.bkh(-420794723) ) return PDFVersion.PDF20;

			return result;
		}

		/// <summary>
		/// Validates the element using the specified validation.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if ( !validation.Start(this) ) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420772616));
				string sSubtype = EntrySubtype;
				if ( sSubtype == null ) validation.ReportMissingRequiredEntry();
				// Checked only when present, so a missing entry is reported once, above, and not
				// again as a wrong value.
				if ( sSubtype != am.bkh(-420793846) && sSubtype != null ) validation.ReportIncorrectEntryValue(sSubtype);
				
				validation.Start(am.bkh(-420783345));
				IList<double> arrVertices = EntryVertices;
				if ( arrVertices == null ) validation.ReportMissingRequiredEntry();
				if ( arrVertices != null )
				{
					int iL = arrVertices.Count;
					try
					{
						// The array wrapper is given the validation context while its items are
						// read, so problems found in the array are reported against it; the
						// finally clears it even if reading throws.
						mEntryVertices.ValidationContext = ValidationContext;
						for (int i = 0; i < iL; i++)
						{
							// Each item is only read, not range-checked; reading it forces the
							// numeric conversion.
							double num = arrVertices[i];
						}
					}
					finally { mEntryVertices.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420795856));
				IList<string> arrLE = EntryLE;
				if ( arrLE != null )
				{
					int iL = arrLE.Count;
					// Exactly two names are expected, one per end; any other count is reported,
					// but the names present are still checked.
					if ( iL != 2 ) validation.ReportIncorrectNumberOfEntries(2, iL);
					try
					{
						mEntryLE.ValidationContext = ValidationContext;
						for (int i = 0; i < iL; i++)
						{
							string s = arrLE[i];
							// Any of these ten names is accepted; anything else that is not null
							// is reported as an incorrect value.
							if ( s == am.bkh(-420795784)
								|| s == am.bkh(-420795798)
								|| s == am.bkh(-420795814)
								|| s == am.bkh(-420795833)
								|| s == am.bkh(-420795468)
								|| s == am.bkh(-420793436)
								|| s == am.bkh(-420745707)
								|| s == am.bkh(-420746559)
								|| s == am.bkh(-420795832)
								|| s == am.bkh(-420795493) ) continue;
							if ( s != null ) validation.ReportIncorrectEntryValue(s);
						}
					}
					finally { mEntryLE.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420745682));
				BorderStyleElement obBS = EntryBS;
				if ( obBS != null ) obBS.Validate(validation);
				
				validation.Start(am.bkh(-420745689));
				IList<double> pfIC = EntryIC;
				if ( pfIC != null )
				{
					int iL = pfIC.Count;
					try
					{
						mEntryIC.ValidationContext = ValidationContext;
						for (int i = 0; i < iL; i++)
						{
							double f = pfIC[i];
							// Each colour component must lie in 0 to 1 inclusive; for example 1.5
							// and -0.2 are each reported, while 0 and 1 pass.
							if ( f < 0 ) validation.ReportIncorrectEntryValue(f.ToString());
							if ( f > 1 ) validation.ReportIncorrectEntryValue(f.ToString());
						}
					}
					finally { mEntryIC.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420745700));
				Element obBE = EntryBE;
				if ( obBE != null ) obBE.Validate(validation);
				
				validation.Start(am.bkh(-420746532));
				string sIT = EntryIT;
				// Only three intent names are accepted; a missing intent is allowed.
				if ( sIT != am.bkh(-420783234) && sIT != am.bkh(-420783251) && sIT != am.bkh(-420783275) && sIT != null ) validation.ReportIncorrectEntryValue(sIT);
				
				validation.Start(am.bkh(-420795654));
				MeasureElement obMeasure = EntryMeasure;
				if ( obMeasure != null ) obMeasure.Validate(validation);
				
				validation.Start(am.bkh(-420794723));
				ArrayElement<Element> arrPath = EntryPath;
				if ( arrPath != null )
				{
					int iL = arrPath.Count;
					try
					{
						mEntryPath.ValidationContext = ValidationContext;
						for (int i = 0; i < iL; i++)
						{
							Element e = arrPath[i];
							if ( e != null ) e.Validate(validation);
						}
					}
					finally { mEntryPath.ValidationContext = null; }
				}
			}
			catch (System.Exception ex)	{ validation.ReportException(this, ex); }
			finally
			{
				// Reset in finally so a later access outside validation does not report into a
				// finished run, and Finish is always paired with Start.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		/// <summary>
		/// Gets or sets the vertices array for the polyline annotation.
		/// </summary>
		/// <value>The vertices array for the polyline annotation.</value>
		public IList<double> EntryVertices { get {  if ( mEntryVertices == null ) mEntryVertices = GetAtomicArrayElement<double>(am.bkh(-420783345), false, AtomicTypes.Numbers); return mEntryVertices; } set {  mEntryVertices = SetAtomicArrayElement<double>(am.bkh(-420783345), AtomicTypes.Numbers, mEntryVertices, value); } }
		/// <summary>
		/// Gets or sets the line ending styles.
		/// </summary>
		/// <value>The line ending styles.</value>
		public IList<string> EntryLE { get { if ( mEntryLE == null ) mEntryLE = GetAtomicArrayElement<string>(am.bkh(-420795856), false, AtomicTypes.Names); return mEntryLE; } set { mEntryLE = SetAtomicArrayElement<string>(am.bkh(-420795856), AtomicTypes.Names, mEntryLE, value); } }
		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		/// <value>The border style.</value>
		public BorderStyleElement EntryBS { get { if ( mEntryBS == null ) mEntryBS = GetElement<BorderStyleElement>(am.bkh(-420745682), false, null); return mEntryBS; } set { mEntryBS = SetElement<BorderStyleElement>(am.bkh(-420745682), false, null, value); } }
		/// <summary>
		/// Gets or sets the array of interior color components.
		/// </summary>
		/// <value>The array of interior color components.</value>
		public IList<double> EntryIC { get { if ( mEntryIC == null ) mEntryIC = GetAtomicArrayElement<double>(am.bkh(-420745689), false, AtomicTypes.Numbers); return mEntryIC; } set { mEntryIC = SetAtomicArrayElement<double>(am.bkh(-420745689), AtomicTypes.Numbers, mEntryIC, value); } }
		/// <summary>
		/// Gets or sets the border effect.
		/// </summary>
		/// <value>The border effect.</value>
		public Element EntryBE { get { if ( mEntryBE == null ) mEntryBE = GetElement<Element>(am.bkh(-420745700), false, null); return mEntryBE; } set { mEntryBE = SetElement<Element>(am.bkh(-420745700), false, null, value); } }
		/// <summary>
		/// Gets or sets the intent of the polyline annotation.
		/// </summary>
		/// <value>The intent of the polyline annotation.</value>
		public override string EntryIT { get { return GetName(am.bkh(-420746532)); } set { SetName(am.bkh(-420746532), value); } }
		/// <summary>
		/// Gets or sets the projected measurement dictionary.
		/// </summary>
		/// <value>The projected measurement dictionary.</value>
		public MeasureElement EntryMeasure { get { if ( mEntryMeasure == null ) mEntryMeasure = GetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory); return mEntryMeasure; } set { mEntryMeasure = SetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory, value); } }
		/// <summary>
		/// Gets or sets a Path arrays.
		/// </summary>
		/// <value>Path arrays.</value>
		public ArrayElement<Element> EntryPath { get {  if ( mEntryPath == null ) mEntryPath = GetArrayElement<Element>(am.bkh(-420794723), false, false, false, ElementFactories.AutodetectFactory); return mEntryPath; } set {  mEntryPath = SetArrayElement<Element>(am.bkh(-420794723), false, false, false, ElementFactories.AutodetectFactory, value); } }
		#endregion
		#region Cache
		/// <summary>
		/// Drops every cached entry wrapper so the next getter call rereads the dictionary; a field
		/// left out here would keep returning stale data.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryVertices = null;
			mEntryLE = null;
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryMeasure = null;
			mEntryPath = null;
		}
		#endregion
	}
}
