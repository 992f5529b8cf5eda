/*
 * Presents one PDF dictionary atom as a typed element. Scalar entries are read and written
 * directly on the atom. Object and array entries go through wrapper fields that are cached lazily.
 * Each cached getter fills its field on first read, and each setter stores the wrapper returned by
 * the base setter. ClearCache drops every cached wrapper, so the next read rebuilds it from the
 * atom. Validate checks the entries in a fixed order, calls validation.Start before each one, and
 * recurses into nested elements, while GetEntryVersion and GetRequiredEntries supply per-key
 * version and requirement data to the base class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using am = WebAlvetor.ABCpdf13.Internal.Internal.AutomaticResourceManager;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class D3DViewElement : Element
	{
		#region Construction
		/// <summary>
		/// New instances default to indirect, and every other constructor chains here. The relation
		/// constructor can still override the flag before Create runs.
		/// </summary>
		public D3DViewElement() { Indirect = true; }

		/// <summary>
		/// Construction fails with ArgumentException whenever Assign returns false, which includes
		/// any atom that is not a DictAtom.
		/// </summary>
		public D3DViewElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		public D3DViewElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }

		/// <summary>
		/// Builds a new element in relation's host. CreationOptions.Default keeps the indirect flag
		/// set by the parameterless constructor, and only Indirect or Direct change it. A null
		/// relation throws on relation.Host.
		/// </summary>
		public D3DViewElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region Atomic assignment
		/// <summary>
		/// The base assignment runs first. Because &amp;&amp; short-circuits, the Atom type check
		/// is only made when the base accepts, and arrays or scalars are then rejected.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		#endregion
		#region ICloneable
		public override object Clone() { return Clone(this, Indirect); }
		#endregion
		#region Internal methods
		/// <summary>
		/// Appends three keys to the base list: the ones behind EntryXN, EntryC2W and EntryU3DPath.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420791909), am.bkh(-420791920), am.bkh(-420791922) });
		}

		/// <summary>
		/// Any non-None answer from the base class wins. Otherwise each key known here maps to a
		/// minimum version. The keys behind EntryRM, EntryLS, EntrySA, EntryNA and EntryNR give
		/// PDF17. The keys of EntryMA, EntrySnapshot and EntryParams give PDF17Extension3. The rest
		/// give PDF10, and an unlisted key gives None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion baseVersion = base.GetEntryVersion(entry);
			if (baseVersion != PDFVersion.None) return baseVersion;
			if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420791909)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420791816)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420791920)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420791922)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420791823)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420773322)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420747089)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420743361)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792180)) return PDFVersion.PDF17;
			if (entry == am.bkh(-420791826)) return PDFVersion.PDF17;
			if (entry == am.bkh(-420791833)) return PDFVersion.PDF17;
			if (entry == am.bkh(-420791844)) return PDFVersion.PDF17;
			if (entry == am.bkh(-420791851)) return PDFVersion.PDF17;
			if (entry == am.bkh(-420791870)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792005)) return PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420792016)) return PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420792029)) return PDFVersion.PDF17Extension3;
			return PDFVersion.None;
		}
		
		/// <summary>
		/// Problems are reported through validation instead of being thrown. An exception goes to
		/// ReportException. The finally block clears ValidationContext and calls Finish, even when
		/// Start(this) returns false and the method returns early.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so that the array wrappers below can borrow this
				// context; the outer finally clears it again.
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string eType = EntryType;
				// An absent type entry passes, and only a present value other than the expected
				// name is reported.
				if (eType != am.bkh(-420792036) && eType != null) validation.ReportIncorrectEntryValue(eType);
				validation.Start(am.bkh(-420791909));
				if (EntryXN == null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420791816));
				// The value is only read. A read that throws leaves the try block and is reported
				// through ReportException.
				string entryIN = EntryIN;
				validation.Start(am.bkh(-420791920));
				IList<double> eC2W = EntryC2W;
				if (eC2W != null)
				{
					int count = eC2W.Count;
					// The array must hold exactly 12 numbers. For example, a 9-item array calls
					// ReportIncorrectNumberOfEntries(12, 9), and the loop still reads all 9 items.
					if (count != 12) validation.ReportIncorrectNumberOfEntries(12, count);
					try
					{
						// mEntryC2W is non-null here because reading EntryC2W just cached it. The
						// wrapper borrows this context while its items are read, and the finally
						// block resets it even if a read throws.
						mEntryC2W.ValidationContext = ValidationContext;
						for (int pos = 0; pos < count; pos++)
						{
							// Each item is read and discarded, so the only failure this loop can
							// cause is an exception from the read itself.
							double item = eC2W[pos];
						}
					}
					finally { mEntryC2W.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420791922));
				IList<string> entryU3DPath = EntryU3DPath;
				if (entryU3DPath != null)
				{
					int count = entryU3DPath.Count;
					try
					{
						mEntryU3DPath.ValidationContext = ValidationContext;
						for (int pos = 0; pos < count; pos++)
						{
							string item = entryU3DPath[pos];
						}
					}
					finally { mEntryU3DPath.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420791823));
				double? eCO = EntryCO;
				// This is a lifted comparison, so a null value gives false and an absent entry
				// passes. For example, -0.5 is reported, while 0 and 2.5 pass.
				if (eCO < 0) validation.ReportIncorrectEntryValue(eCO.ToString());
				validation.Start(am.bkh(-420773322));
				ProjectionElement eP = EntryP;
				if (eP != null) eP.Validate(validation);
				validation.Start(am.bkh(-420747089));
				FormXObjectElement eO = EntryO;
				if (eO != null)
				{
					// An entry with a null Ref is reported as not indirect. The form is still
					// validated recursively after that report.
					if (ReferenceEquals(eO.Ref, null) && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					eO.Validate(validation);
				}
				validation.Start(am.bkh(-420743361));
				D3DBackgroundElement eBG = EntryBG;
				if (eBG != null) eBG.Validate(validation);
				validation.Start(am.bkh(-420792180));
				RenderModeElement eRM = EntryRM;
				if (eRM != null) eRM.Validate(validation);
				validation.Start(am.bkh(-420791826));
				D3DLightingSchemeElement eLS = EntryLS;
				if (eLS != null) eLS.Validate(validation);
				validation.Start(am.bkh(-420791833));
				// Null items are skipped, and every other item validates recursively while the
				// array wrapper holds this element's context. EntryNA, EntryMA and EntryParams
				// below follow the same pattern.
				ArrayElement<D3DCrossSectionElement> eSA = EntrySA;
				if (eSA != null)
				{
					int count = eSA.Count;
					try
					{
						mEntrySA.ValidationContext = ValidationContext;
						for (int pos = 0; pos < count; pos++)
						{
							D3DCrossSectionElement item = eSA[pos];
							if (item != null) item.Validate(validation);
						}
					}
					finally { mEntrySA.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420791844));
				ArrayElement<D3DNodeElement> eNA = EntryNA;
				if (eNA != null)
				{
					int count = eNA.Count;
					try
					{
						mEntryNA.ValidationContext = ValidationContext;
						for (int pos = 0; pos < count; pos++)
						{
							D3DNodeElement item = eNA[pos];
							if (item != null) item.Validate(validation);
						}
					}
					finally { mEntryNA.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420791851));
				bool? eNR = EntryNR;
				validation.Start(am.bkh(-420791870));
				string eMS = EntryMS;
				// Only two names are accepted, along with absence; any other name is reported as
				// an incorrect value.
				if (eMS != am.bkh(-420743540) && eMS != am.bkh(-420792308) && eMS != null) validation.ReportIncorrectEntryValue(eMS);
				validation.Start(am.bkh(-420792005));
				ArrayElement<D3DMeasurementElement> eMA = EntryMA;
				if (eMA != null)
				{
					int count = eMA.Count;
					try
					{
						mEntryMA.ValidationContext = ValidationContext;
						for (int pos = 0; pos < count; pos++)
						{
							D3DMeasurementElement item = eMA[pos];
							if (item != null) item.Validate(validation);
						}
					}
					finally { mEntryMA.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420792016));
				ImageXObjectElement eSnapshot = EntrySnapshot;
				if (eSnapshot != null)
				{
					// Same rule as EntryO: a snapshot image with a null Ref is reported, then
					// validated anyway.
					if (ReferenceEquals(eSnapshot.Ref, null) && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					eSnapshot.Validate(validation);
				}
				validation.Start(am.bkh(-420792029));
				ArrayElement<ViewParamsElement> eParams = EntryParams;
				if (eParams != null)
				{
					int count = eParams.Count;
					try
					{
						mEntryParams.ValidationContext = ValidationContext;
						for (int pos = 0; pos < count; pos++)
						{
							ViewParamsElement item = eParams[pos];
							if (item != null) item.Validate(validation);
						}
					}
					finally { mEntryParams.ValidationContext = null; }
				}
			}
			catch (Exception ex)
			{
				// A failure ends the remaining checks of this element but is not rethrown, so the
				// caller's validation continues.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Fields
		/// <summary>
		/// Cached wrappers for the object and array entries. Null means not yet read, or cleared by
		/// ClearCache, and the matching property refills the field on its next read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC2W = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryU3DPath = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionElement mEntryP = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryO = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DBackgroundElement mEntryBG = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RenderModeElement mEntryRM = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DLightingSchemeElement mEntryLS = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DCrossSectionElement> mEntrySA = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DNodeElement> mEntryNA = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DMeasurementElement> mEntryMA = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntrySnapshot = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ViewParamsElement> mEntryParams = null;
		#endregion
		#region Typed entries
		public string EntryType { get {return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }
		public string EntryXN { get {return GetString(am.bkh(-420791909)); } set { SetString(am.bkh(-420791909), value); } }
		public string EntryIN { get {return GetString(am.bkh(-420791816)); } set { SetString(am.bkh(-420791816), value); } }
		/// <summary>
		/// If the getter call returns null, the field stays null and the next read tries again. The
		/// setter replaces the cache with whatever SetAtomicArrayElement returns.
		/// </summary>
		public IList<double> EntryC2W { get { return mEntryC2W ?? (mEntryC2W = GetAtomicArrayElement<double>(am.bkh(-420791920), false, AtomicTypes.Numbers)); } set { mEntryC2W = SetAtomicArrayElement<double>(am.bkh(-420791920), AtomicTypes.Numbers, mEntryC2W, value); } }
		public IList<string> EntryU3DPath { get { return mEntryU3DPath ?? (mEntryU3DPath = GetAtomicArrayElement<string>(am.bkh(-420791922), true, AtomicTypes.Strings)); } set { mEntryU3DPath = SetAtomicArrayElement<string>(am.bkh(-420791922), AtomicTypes.Strings, mEntryU3DPath, value); } }
		public double? EntryCO { get { return GetReal(am.bkh(-420791823)); } set { SetReal(am.bkh(-420791823), value); } }
		public ProjectionElement EntryP { get { return mEntryP ?? (mEntryP = GetElement<ProjectionElement>(am.bkh(-420773322)));} set { mEntryP = SetElement<ProjectionElement>(am.bkh(-420773322), false, null, value); } }
		public FormXObjectElement EntryO { get { return mEntryO ?? (mEntryO = GetElement<FormXObjectElement>(am.bkh(-420747089), true)); } set { mEntryO = SetElement<FormXObjectElement>(am.bkh(-420747089), true, null, value); } }
		public D3DBackgroundElement EntryBG { get { return mEntryBG ?? (mEntryBG = GetElement<D3DBackgroundElement>(am.bkh(-420743361)));} set { mEntryBG = SetElement<D3DBackgroundElement>(am.bkh(-420743361), false, null, value); } }
		public RenderModeElement EntryRM { get { return mEntryRM ?? (mEntryRM = GetElement<RenderModeElement>(am.bkh(-420792180)));} set { mEntryRM = SetElement<RenderModeElement>(am.bkh(-420792180), false, null, value); } }
		public D3DLightingSchemeElement EntryLS { get { return mEntryLS ?? (mEntryLS = GetElement<D3DLightingSchemeElement>(am.bkh(-420791826)));} set { mEntryLS = SetElement<D3DLightingSchemeElement>(am.bkh(-420791826), false, null, value); } }
		public ArrayElement<D3DCrossSectionElement> EntrySA { get { return mEntrySA ?? (mEntrySA = GetArrayElement<D3DCrossSectionElement>(am.bkh(-420791833)));} set { mEntrySA = SetArrayElement<D3DCrossSectionElement>(am.bkh(-420791833), false, false, false, null, value); } }
		public ArrayElement<D3DNodeElement> EntryNA { get { return mEntryNA ?? (mEntryNA = GetArrayElement<D3DNodeElement>(am.bkh(-420791844)));} set { mEntryNA = SetArrayElement<D3DNodeElement>(am.bkh(-420791844), false, false, false, null, value); } }
		public bool? EntryNR { get { return GetBool(am.bkh(-420791851)); } set { SetBool(am.bkh(-420791851), value); } }
		public string EntryMS { get {return GetName(am.bkh(-420791870)); } set { SetName(am.bkh(-420791870), value); } }
		/// <summary>
		/// Unlike the other array entries, which pass null, this one passes
		/// ElementFactories.AutodetectFactory on both read and write.
		/// </summary>
		public ArrayElement<D3DMeasurementElement> EntryMA { get { return mEntryMA ?? (mEntryMA = GetArrayElement<D3DMeasurementElement>(am.bkh(-420792005), false, false, false, ElementFactories.AutodetectFactory)); } set { mEntryMA = SetArrayElement<D3DMeasurementElement>(am.bkh(-420792005), false, false, false, ElementFactories.AutodetectFactory, value); } }
		public ImageXObjectElement EntrySnapshot { get { return mEntrySnapshot ?? (mEntrySnapshot = GetElement<ImageXObjectElement>(am.bkh(-420792016), true)); } set { mEntrySnapshot = SetElement<ImageXObjectElement>(am.bkh(-420792016), true, null, value); } }
		public ArrayElement<ViewParamsElement> EntryParams { get { return mEntryParams ?? (mEntryParams = GetArrayElement<ViewParamsElement>(am.bkh(-420792029)));} set { mEntryParams = SetArrayElement<ViewParamsElement>(am.bkh(-420792029), false, false, false, null, value); } }
		#endregion
		#region Cleanup
		/// <summary>
		/// Runs the base cleanup first, then nulls every wrapper field. Scalar entries keep no
		/// cache, so they need no reset. Without this, a getter would keep returning a wrapper
		/// built before the atom changed.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryC2W = null;
			mEntryU3DPath = null;
			mEntryP = null;
			mEntryO = null;
			mEntryBG = null;
			mEntryRM = null;
			mEntryLS = null;
			mEntrySA = null;
			mEntryNA = null;
			mEntryMA = null;
			mEntrySnapshot = null;
			mEntryParams = null;
		}
		#endregion
	}
}
