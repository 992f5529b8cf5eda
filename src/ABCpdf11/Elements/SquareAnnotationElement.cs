/*
 * Wraps a square annotation dictionary: a markup annotation with an optional border style,
 * interior colour array, border effect, rectangle differences and intent name. GetEntryVersion
 * assigns each key the PDF version from which it is allowed, in one else-if chain. Validate checks
 * the subtype, validates each present sub-element, and checks that every interior colour component
 * lies between 0 and 1. Four entries are cached in fields that ClearCache resets together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	#region SquareAnnotationElement
	public class SquareAnnotationElement : MarkupAnnotationElement {
		#region SquareAnnotationElement()
		/// <summary>
		/// Each of the four cached fields stays null until its entry is first found, and goes back
		/// to null on ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderEffectElement mEntryBE;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRD;

		/// <summary>
		/// Square annotations default to indirect. CreationOptions.Direct in the relation
		/// constructor turns this off.
		/// </summary>
		public SquareAnnotationElement() { Indirect = true; }

		public SquareAnnotationElement(Atom atom, IndirectObject host)
			: this()    {
			if ( !Assign(atom, host) ) throw new ArgumentException(am.bkh(-420744256));
		}
		
		public SquareAnnotationElement(IndirectObject obj)
			: this() {
			if ( !Assign(obj) ) throw new ArgumentException(am.bkh(-420744436));
		}
		
		public SquareAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		#region RequiredEntries / GetEntryVersion / Validate
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries (entries);
			entries.AddRange(new string[] {
				am.bkh(-420772616)
			});
		}

		/// <summary>
		/// Examples: the subtype and border style keys give PDF10, the interior colour key gives
		/// PDF14, and the intent key gives PDF16. Unknown keys stay Default.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if ( version != PDFVersion.Default ) return version;
			
			if ( entry == am.bkh(-420772616) || entry == am.bkh(-420745682) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh(-420745689) )
				version = PDFVersion.PDF14;
			else if ( entry == am.bkh(-420745700) || entry == am.bkh(-420746514) )
				version = PDFVersion.PDF15;
			else if ( entry == am.bkh(-420746532) )
				version  = PDFVersion.PDF16;

			return version;
		}
		
		public override void Validate(Validation validation) {
			try {
				if ( !validation.Start(this) ) return;
				base.Validate(validation);

				ValidationContext = validation;
				
				validation.Start(am.bkh(-420772616));
				{
					string Subtype = EntrySubtype;
					if ( Subtype == null ) validation.ReportMissingRequiredEntry();
					// Only one subtype name is accepted. Any other present name is reported with
					// its value.
					if ( Subtype != am.bkh(-420793436) && Subtype != null ) validation.ReportIncorrectEntryValue(Subtype);
				}

				validation.Start(am.bkh(-420745682));
				{
					BorderStyleElement BS = EntryBS;
					if ( BS != null ) BS.Validate(validation);
				}
				
				validation.Start(am.bkh(-420745689));
				{                    
					IList<double> IC = EntryIC;
					if ( IC != null ) {
						int nCount = IC.Count;
						try {
							// The EntryIC getter just filled mEntryIC, so the context can be
							// attached to it for the duration of the loop.
							mEntryIC.ValidationContext = ValidationContext;
							for ( int i = 0; i < nCount; i++ ) {
								double  v = IC[i];
								// Each component must lie in [0, 1]. For {0, 0.5, 1.2}, only 1.2
								// is reported. Endpoints pass, because the tests are strict.
								if ( v < 0 ) validation.ReportIncorrectEntryValue(v.ToString());
								if ( v > 1 ) validation.ReportIncorrectEntryValue(v.ToString());
							}
						} finally {
							// Runs even if reading a component throws, so the array never keeps a
							// stale validation context.
							mEntryIC.ValidationContext = null;
						}
					}
				}
				
				validation.Start(am.bkh(-420745700));
				{
					BorderEffectElement BE = EntryBE;
					if ( BE != null ) BE.Validate(validation);
				}

				validation.Start(am.bkh(-420746514));
				{
					RectangleElement RD = EntryRD;
					if ( RD != null ) RD.Validate(validation);
				}
					
				validation.Start(am.bkh(-420746532));
				string IT = EntryIT;
			} catch ( Exception e ) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		public BorderStyleElement EntryBS		{
			get {
				if ( mEntryBS == null ) mEntryBS = GetElement<BorderStyleElement>(am.bkh(-420745682), false, null);
				return mEntryBS;
				}
			set {
				mEntryBS = SetElement<BorderStyleElement>(am.bkh(-420745682), false, null, value);
			}
		}
		public IList<double> EntryIC		{
			get {
				// Reads the entry as an atomic array restricted to numbers, caching the wrapper so
				// later reads and Validate share it.
				if ( mEntryIC == null ) mEntryIC = GetAtomicArrayElement<double>(am.bkh(-420745689), false, AtomicTypes.Numbers);
				return mEntryIC;
				}
			set {
				// The current cached wrapper is passed in along with the new values, and the
				// result replaces the cache.
				mEntryIC = SetAtomicArrayElement<double>(am.bkh(-420745689), AtomicTypes.Numbers, mEntryIC, value);
			}
		}
		public BorderEffectElement EntryBE		{
			get {
				if ( mEntryBE == null ) mEntryBE = GetElement<BorderEffectElement>(am.bkh(-420745700), false, null);
				return mEntryBE;
				}
			set {
				mEntryBE = SetElement<BorderEffectElement>(am.bkh(-420745700), false, null, value);
			}
		}
		public RectangleElement EntryRD		{
			get {
				if ( mEntryRD == null ) mEntryRD = GetElement<RectangleElement>(am.bkh(-420746514), false, null);
				return mEntryRD;
				}
			set {
				mEntryRD = SetElement<RectangleElement>(am.bkh(-420746514), false, null, value);
			}
		}
		public string EntryIT {
			get {
				return GetName(am.bkh(-420746532));
				}
			set {
				SetName(am.bkh(-420746532), value);
			}
		}
		#endregion

		/// <summary>
		/// Resets all four cached entries, so each getter re-reads from the dictionary next time.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryRD = null;
		}
	}
	#endregion
}
