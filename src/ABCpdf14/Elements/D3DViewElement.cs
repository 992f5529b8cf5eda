/*
 * Wraps a dictionary atom as a typed element, exposing each entry through a property and checking
 * them all in Validate. Names, strings, numbers and booleans are read from the atom on every
 * access. Arrays and sub-elements are read once into protected fields and kept there until
 * ClearCache empties them. Validate walks the entries in a fixed order, calling validation.Start
 * with each entry key before its checks, and hands every nested element to its own Validate so the
 * whole tree is checked in one pass. GetEntryVersion sorts the keys into three version groups for
 * entries the base class does not already place.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A new instance starts as indirect; the other constructors run that default first and may
	/// then change it.
	/// </summary>
	public class D3DViewElement : Element
	{
		/// <summary>
		/// These protected fields cache the objects returned by the matching Entry getters. Each
		/// stays null until first read or set, and ClearCache returns all of them to null so the
		/// next get reads the atom again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC2W;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryU3DPath;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionElement mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryO;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DBackgroundElement mEntryBG;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RenderModeElement mEntryRM;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DLightingSchemeElement mEntryLS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DCrossSectionElement> mEntrySA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DNodeElement> mEntryNA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DMeasurementElement> mEntryMA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntrySnapshot;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ViewParamsElement> mEntryParams;

		public D3DViewElement()
		{
			// Indirect is the default for new instances; the relation constructor below can turn
			// it off with CreationOptions.Direct.
			Indirect = true;
		}

		public D3DViewElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign is overridden below to also demand a DictAtom, so any other kind of atom
			// makes this constructor throw.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(InternalAlloc.id[-420744256]);
			}
		}

		public D3DViewElement(IndirectObject obj)
			: this()
		{
			// A false result from Assign ends construction with an ArgumentException instead of
			// returning an unbound element.
			if (!Assign(obj))
			{
				throw new ArgumentException(InternalAlloc.id[-420744436]);
			}
		}

		public D3DViewElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// CreationOptions.Default matches neither test, so it keeps the indirect default from
			// this(); relation must be non-null because its Host is read.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// base.Assign runs first; the result is true only if it succeeds and the bound atom is
			// a dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			// The copy keeps this instance's current Indirect setting.
			return Clone<D3DViewElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The three keys are the ones read by EntryXN, EntryC2W and EntryU3DPath.
			entries.AddRange(new string[]{InternalAlloc.id[-420791909], InternalAlloc.id[-420791920], InternalAlloc.id[-420791922]});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pDFVersion = base.GetEntryVersion(entry);
			// A non-zero result from the base class wins; only otherwise is the key matched
			// against this class's own entries.
			if (pDFVersion != 0)
			{
				return pDFVersion;
			}
			// Keys used by EntryType, EntryXN, EntryIN, EntryC2W, EntryU3DPath, EntryCO, EntryP,
			// EntryO, EntryBG and EntryMS map to PDF10. Those of EntryRM, EntryLS, EntrySA,
			// EntryNA and EntryNR map to PDF17, and those of EntryMA, EntrySnapshot and
			// EntryParams map to PDF17Extension3. A key in none of the groups returns the base
			// result unchanged.
			if (entry == InternalAlloc.id[-420760090]
				|| entry == InternalAlloc.id[-420791909]
				|| entry == InternalAlloc.id[-420791816]
				|| entry == InternalAlloc.id[-420791920]
				|| entry == InternalAlloc.id[-420791922]
				|| entry == InternalAlloc.id[-420791823]
				|| entry == InternalAlloc.id[-420773322]
				|| entry == InternalAlloc.id[-420747089]
				|| entry == InternalAlloc.id[-420743361]
				|| entry == InternalAlloc.id[-420791870])
			{
				pDFVersion = PDFVersion.PDF10;
			}
			else if (entry == InternalAlloc.id[-420792180]
				|| entry == InternalAlloc.id[-420791826]
				|| entry == InternalAlloc.id[-420791833]
				|| entry == InternalAlloc.id[-420791844]
				|| entry == InternalAlloc.id[-420791851])
			{
				pDFVersion = PDFVersion.PDF17;
			}
			else if (entry == InternalAlloc.id[-420792005]
				|| entry == InternalAlloc.id[-420792016]
				|| entry == InternalAlloc.id[-420792029])
			{
				pDFVersion = PDFVersion.PDF17Extension3;
			}
			return pDFVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element the method returns at once, yet the finally
				// block still clears ValidationContext and calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// Set after base.Validate so the sub-element reads below run with this element's
				// context; the finally block clears it again.
				base.ValidationContext = validation;
				validation.Start(InternalAlloc.id[-420760090]);
				string entryType = EntryType;
				// A missing value passes; only a present value that differs from the one expected
				// name is reported.
				if (entryType != InternalAlloc.id[-420792036] && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(InternalAlloc.id[-420791909]);
				// This entry is the only one reported here as missing when absent.
				if (EntryXN == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(InternalAlloc.id[-420791816]);
				// This entry has no value rule; reading it means any exception thrown while
				// reading lands in the catch below.
				string entryIN = EntryIN;
				validation.Start(InternalAlloc.id[-420791920]);
				IList<double> entryC2W = EntryC2W;
				if (entryC2W != null)
				{
					// A matrix with any count other than 12 is reported, but all of its items are
					// still read.
					int num = entryC2W.Count;
					if (num != 12)
					{
						validation.ReportIncorrectNumberOfEntries(12, num);
					}
					try
					{
						// Items are read only for their side effects while the cached array
						// carries this validation context; the finally resets it so reads after
						// validation run without a context.
						mEntryC2W.ValidationContext = base.ValidationContext;
						for (int i = 0; i < num; i++)
						{
							_ = entryC2W[i];
						}
					}
					finally
					{
						mEntryC2W.ValidationContext = null;
					}
				}
				validation.Start(InternalAlloc.id[-420791922]);
				// The path has no length rule, and an empty list reads no items.
				IList<string> entryU3DPath = EntryU3DPath;
				if (entryU3DPath != null)
				{
					int num = entryU3DPath.Count;
					try
					{
						mEntryU3DPath.ValidationContext = base.ValidationContext;
						for (int j = 0; j < num; j++)
						{
							_ = entryU3DPath[j];
						}
					}
					finally
					{
						mEntryU3DPath.ValidationContext = null;
					}
				}
				validation.Start(InternalAlloc.id[-420791823]);
				double? entryCO = EntryCO;
				// Only a present negative value is reported: -0.5 is reported, 0 passes, and an
				// absent entry skips the check.
				if (entryCO.GetValueOrDefault() < 0.0 && entryCO.HasValue)
				{
					validation.ReportIncorrectEntryValue(entryCO.ToString());
				}
				validation.Start(InternalAlloc.id[-420773322]);
				ProjectionElement entryP = EntryP;
				if (entryP != null)
				{
					entryP.Validate(validation);
				}
				validation.Start(InternalAlloc.id[-420747089]);
				FormXObjectElement entryO = EntryO;
				if (entryO != null)
				{
					// The setter stores this entry as indirect, so a value with no Ref is reported
					// before the form itself is validated.
					if (entryO.Ref == null && base.ValidationContext != null)
					{
						base.ValidationContext.ReportNotIndirectObject();
					}
					entryO.Validate(validation);
				}
				validation.Start(InternalAlloc.id[-420743361]);
				D3DBackgroundElement entryBG = EntryBG;
				if (entryBG != null)
				{
					entryBG.Validate(validation);
				}
				validation.Start(InternalAlloc.id[-420792180]);
				RenderModeElement entryRM = EntryRM;
				if (entryRM != null)
				{
					entryRM.Validate(validation);
				}
				validation.Start(InternalAlloc.id[-420791826]);
				D3DLightingSchemeElement entryLS = EntryLS;
				if (entryLS != null)
				{
					entryLS.Validate(validation);
				}
				validation.Start(InternalAlloc.id[-420791833]);
				ArrayElement<D3DCrossSectionElement> entrySA = EntrySA;
				if (entrySA != null)
				{
					int count = entrySA.Count;
					try
					{
						mEntrySA.ValidationContext = base.ValidationContext;
						// Null items are skipped; every other item validates itself against the
						// same validation object.
						for (int k = 0; k < count; k++)
						{
							D3DCrossSectionElement item = entrySA[k];
							if (item != null)
							{
								item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntrySA.ValidationContext = null;
					}
				}
				validation.Start(InternalAlloc.id[-420791844]);
				ArrayElement<D3DNodeElement> entryNA = EntryNA;
				if (entryNA != null)
				{
					int count = entryNA.Count;
					try
					{
						// Same pattern as the cross-section array: the context is set for the
						// loop, cleared in finally, and null items are skipped.
						mEntryNA.ValidationContext = base.ValidationContext;
						for (int l = 0; l < count; l++)
						{
							D3DNodeElement node = entryNA[l];
							if (node != null)
							{
								node.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryNA.ValidationContext = null;
					}
				}
				validation.Start(InternalAlloc.id[-420791851]);
				// Read with no value rule, like EntryIN above.
				bool? entryNR = EntryNR;
				validation.Start(InternalAlloc.id[-420791870]);
				string entryMS = EntryMS;
				// Passes when absent or equal to one of two accepted names; any other value is
				// reported.
				if (entryMS != InternalAlloc.id[-420743540] && entryMS != InternalAlloc.id[-420792308] && entryMS != null)
				{
					validation.ReportIncorrectEntryValue(entryMS);
				}
				validation.Start(InternalAlloc.id[-420792005]);
				ArrayElement<D3DMeasurementElement> entryMA = EntryMA;
				if (entryMA != null)
				{
					int count = entryMA.Count;
					try
					{
						mEntryMA.ValidationContext = base.ValidationContext;
						for (int m = 0; m < count; m++)
						{
							D3DMeasurementElement measurement = entryMA[m];
							if (measurement != null)
							{
								measurement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryMA.ValidationContext = null;
					}
				}
				validation.Start(InternalAlloc.id[-420792016]);
				ImageXObjectElement entrySnapshot = EntrySnapshot;
				if (entrySnapshot != null)
				{
					// Like EntryO, the snapshot is stored as indirect, so a missing Ref is
					// reported.
					if (entrySnapshot.Ref == null && base.ValidationContext != null)
					{
						base.ValidationContext.ReportNotIndirectObject();
					}
					entrySnapshot.Validate(validation);
				}
				validation.Start(InternalAlloc.id[-420792029]);
				ArrayElement<ViewParamsElement> entryParams = EntryParams;
				if (entryParams != null)
				{
					int count = entryParams.Count;
					try
					{
						mEntryParams.ValidationContext = base.ValidationContext;
						for (int n = 0; n < count; n++)
						{
							ViewParamsElement viewParams = entryParams[n];
							if (viewParams != null)
							{
								viewParams.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryParams.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				// Any exception stops the remaining entry checks and is recorded against this
				// element instead of propagating.
				validation.ReportException(this, e);
			}
			finally
			{
				// Runs on every exit path, including the early return, so ValidationContext never
				// outlives this call.
				base.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Read straight from the atom on every access with no cached field; EntryXN, EntryIN,
		/// EntryCO, EntryNR and EntryMS work the same way.
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName(InternalAlloc.id[-420760090]);
			}
			set
			{
				SetName(InternalAlloc.id[-420760090], value);
			}
		}

		public string EntryXN
		{
			get
			{
				return GetString(InternalAlloc.id[-420791909]);
			}
			set
			{
				SetString(InternalAlloc.id[-420791909], value);
			}
		}

		public string EntryIN
		{
			get
			{
				return GetString(InternalAlloc.id[-420791816]);
			}
			set
			{
				SetString(InternalAlloc.id[-420791816], value);
			}
		}

		public IList<double> EntryC2W
		{
			get
			{
				if (mEntryC2W == null)
				{
					// An absent entry gives null; missingAsNull false refuses a lone number in
					// place of the matrix array.
					mEntryC2W = GetAtomicArrayElement<double>(InternalAlloc.id[-420791920], missingAsNull: false, AtomicTypes.Numbers);
				}
				return mEntryC2W;
			}
			set
			{
				mEntryC2W = SetAtomicArrayElement(InternalAlloc.id[-420791920], AtomicTypes.Numbers, mEntryC2W, value);
			}
		}

		public IList<string> EntryU3DPath
		{
			get
			{
				if (mEntryU3DPath == null)
				{
					// Unlike the matrix above, a lone string is read here as a path of one name.
					mEntryU3DPath = GetAtomicArrayElement<string>(InternalAlloc.id[-420791922], missingAsNull: true, AtomicTypes.Strings);
				}
				return mEntryU3DPath;
			}
			set
			{
				mEntryU3DPath = SetAtomicArrayElement(InternalAlloc.id[-420791922], AtomicTypes.Strings, mEntryU3DPath, value);
			}
		}

		public double? EntryCO
		{
			get
			{
				return GetReal(InternalAlloc.id[-420791823]);
			}
			set
			{
				SetReal(InternalAlloc.id[-420791823], value);
			}
		}

		public ProjectionElement EntryP
		{
			get
			{
				if (mEntryP == null)
				{
					// Only a non-null result is cached, so an absent entry is looked up again on
					// every get.
					mEntryP = GetElement<ProjectionElement>(InternalAlloc.id[-420773322], storeAsIndirect: false, null);
				}
				return mEntryP;
			}
			set
			{
				// The setter caches what SetElement returns, keeping the field in step with the
				// atom.
				mEntryP = SetElement(InternalAlloc.id[-420773322], storeAsIndirect: false, null, value);
			}
		}

		public FormXObjectElement EntryO
		{
			get
			{
				if (mEntryO == null)
				{
					// storeAsIndirect is true here and in EntrySnapshot, unlike the other
					// sub-elements, which matches the Ref checks in Validate.
					mEntryO = GetElement<FormXObjectElement>(InternalAlloc.id[-420747089], storeAsIndirect: true, null);
				}
				return mEntryO;
			}
			set
			{
				mEntryO = SetElement<FormXObjectElement>(InternalAlloc.id[-420747089], storeAsIndirect: true, null, value);
			}
		}

		public D3DBackgroundElement EntryBG
		{
			get
			{
				if (mEntryBG == null)
				{
					mEntryBG = GetElement<D3DBackgroundElement>(InternalAlloc.id[-420743361], storeAsIndirect: false, null);
				}
				return mEntryBG;
			}
			set
			{
				mEntryBG = SetElement(InternalAlloc.id[-420743361], storeAsIndirect: false, null, value);
			}
		}

		public RenderModeElement EntryRM
		{
			get
			{
				if (mEntryRM == null)
				{
					mEntryRM = GetElement<RenderModeElement>(InternalAlloc.id[-420792180], storeAsIndirect: false, null);
				}
				return mEntryRM;
			}
			set
			{
				mEntryRM = SetElement(InternalAlloc.id[-420792180], storeAsIndirect: false, null, value);
			}
		}

		public D3DLightingSchemeElement EntryLS
		{
			get
			{
				if (mEntryLS == null)
				{
					mEntryLS = GetElement<D3DLightingSchemeElement>(InternalAlloc.id[-420791826], storeAsIndirect: false, null);
				}
				return mEntryLS;
			}
			set
			{
				mEntryLS = SetElement(InternalAlloc.id[-420791826], storeAsIndirect: false, null, value);
			}
		}

		public ArrayElement<D3DCrossSectionElement> EntrySA
		{
			get
			{
				if (mEntrySA == null)
				{
					// The three false flags and the null factory are shared with EntryNA and
					// EntryParams; EntryMA differs only in its factory.
					mEntrySA = GetArrayElement<D3DCrossSectionElement>(InternalAlloc.id[-420791833], false, false, false, null);
				}
				return mEntrySA;
			}
			set
			{
				mEntrySA = SetArrayElement(InternalAlloc.id[-420791833], false, false, false, null, value);
			}
		}

		public ArrayElement<D3DNodeElement> EntryNA
		{
			get
			{
				if (mEntryNA == null)
				{
					mEntryNA = GetArrayElement<D3DNodeElement>(InternalAlloc.id[-420791844], false, false, false, null);
				}
				return mEntryNA;
			}
			set
			{
				mEntryNA = SetArrayElement(InternalAlloc.id[-420791844], false, false, false, null, value);
			}
		}

		public bool? EntryNR
		{
			get
			{
				return GetBool(InternalAlloc.id[-420791851]);
			}
			set
			{
				SetBool(InternalAlloc.id[-420791851], value);
			}
		}

		public string EntryMS
		{
			get
			{
				return GetName(InternalAlloc.id[-420791870]);
			}
			set
			{
				SetName(InternalAlloc.id[-420791870], value);
			}
		}

		public ArrayElement<D3DMeasurementElement> EntryMA
		{
			get
			{
				if (mEntryMA == null)
				{
					// Passes ElementFactories.AutodetectFactory where the other arrays pass null.
					mEntryMA = GetArrayElement<D3DMeasurementElement>(InternalAlloc.id[-420792005], false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryMA;
			}
			set
			{
				mEntryMA = SetArrayElement(InternalAlloc.id[-420792005], false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		public ImageXObjectElement EntrySnapshot
		{
			get
			{
				if (mEntrySnapshot == null)
				{
					mEntrySnapshot = GetElement<ImageXObjectElement>(InternalAlloc.id[-420792016], storeAsIndirect: true, null);
				}
				return mEntrySnapshot;
			}
			set
			{
				mEntrySnapshot = SetElement<ImageXObjectElement>(InternalAlloc.id[-420792016], storeAsIndirect: true, null, value);
			}
		}

		public ArrayElement<ViewParamsElement> EntryParams
		{
			get
			{
				if (mEntryParams == null)
				{
					mEntryParams = GetArrayElement<ViewParamsElement>(InternalAlloc.id[-420792029], false, false, false, null);
				}
				return mEntryParams;
			}
			set
			{
				mEntryParams = SetArrayElement(InternalAlloc.id[-420792029], false, false, false, null, value);
			}
		}

		/// <summary>
		/// Drops every cached field so the next get rebuilds it from the atom.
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
	}
}
