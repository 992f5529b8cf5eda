/*
 * Wraps a PDF dictionary that describes a 3D view and exposes each of its entries as a typed
 * property. Scalar entries such as XN, IN, CO, NR and MS are read and written straight on the
 * dictionary each time. Dictionary and array entries are fetched once through the base Element
 * helpers and cached in protected fields until ClearCache drops them. Validate walks the entries
 * in a fixed order, calling validation.Start with each key before checking it, and passes nested
 * elements to their own Validate. GetEntryVersion and GetRequiredEntries add this dictionary's
 * keys to the base answers.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;
	
	public class D3DViewElement : Element
	{
		/// <summary>
		/// This field and the eleven below cache the wrappers for dictionary and array entries.
		/// Each stays null until its property is first read or set, and ClearCache resets it to
		/// null so the next read goes back to the dictionary.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC2W
			= null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryU3DPath
			= null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ProjectionElement mEntryP
			= null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryO
			= null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected D3DBackgroundElement mEntryBG
			= null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RenderModeElement mEntryRM
			= null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected D3DLightingSchemeElement mEntryLS
			= null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<D3DCrossSectionElement> mEntrySA
			= null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<D3DNodeElement> mEntryNA
			= null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<D3DMeasurementElement> mEntryMA
			= null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ImageXObjectElement mEntrySnapshot
			= null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<ViewParamsElement> mEntryParams
			= null;
		
		/// <summary>
		/// The other constructors chain here first, so with CreationOptions.Default the relation
		/// constructor still produces an indirect element.
		/// </summary>
		public D3DViewElement()
		{
			Indirect = true;
		}		
		
		/// <summary>
		/// Wraps an existing atom and throws ArgumentException when Assign rejects it, which
		/// includes any atom that is not a DictAtom.
		/// </summary>
		public D3DViewElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom incompatible with element.");
			}
		}

		public D3DViewElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Atom incompatible with element.");
			}
		}

		/// <summary>
		/// Creates a new element in the same host as relation, so relation must not be null.
		/// Indirect and Direct override the default set by the parameterless constructor, and
		/// Default leaves it unchanged.
		/// </summary>
		public D3DViewElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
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

        /// <summary>
        /// Accepts the atom only if the base accepts it and the resulting Atom is a dictionary, so
        /// an array or name atom makes this return false.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

		/// <summary>
		/// The copy keeps this element's Indirect setting.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		
		/// <summary>
		/// Appends the three keys this dictionary needs after the base's own required keys;
		/// AddRange does not remove duplicates.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "XN", "C2W", "U3DPath" });
		}
            
        /// <summary>
        /// A base answer other than None wins. Otherwise the switch gives the version for each key:
        /// RM gives PDF17 and Params gives PDF17Extension3. A key that is not listed keeps the None
        /// returned by the base call.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
            {
                return version;
            }
            switch (entry)
            {
                case "Type":
                    {
                        version = PDFVersion.PDF10;
                        break;
                    }
                case "XN":
                    {
                        version = PDFVersion.PDF10;
                        break;
                    }
                case "IN":
                    {
                        version = PDFVersion.PDF10;
                        break;
                    }
                case "C2W":
                    {
                        version = PDFVersion.PDF10;
                        break;
                    }
                case "U3DPath":
                    {
                        version = PDFVersion.PDF10;
                        break;
                    }
                case "CO":
                    {
                        version = PDFVersion.PDF10;
                        break;
                    }
                case "P":
                    {
                        version = PDFVersion.PDF10;
                        break;
                    }
                case "O":
                    {
                        version = PDFVersion.PDF10;
                        break;
                    }
                case "BG":
                    {
                        version = PDFVersion.PDF10;
                        break;
                    }
                case "RM":
                    {
                        version = PDFVersion.PDF17;
                        break;
                    }
                case "LS":
                    {
                        version = PDFVersion.PDF17;
                        break;
                    }
                case "SA":
                    {
                        version = PDFVersion.PDF17;
                        break;
                    }
                case "NA":
                    {
                        version = PDFVersion.PDF17;
                        break;
                    }
                case "NR":
                    {
                        version = PDFVersion.PDF17;
                        break;
                    }
                case "MS":
                    {
                        version = PDFVersion.PDF10;
                        break;
                    }
                case "MA":
                    {
                        version = PDFVersion.PDF17Extension3;
                        break;
                    }
                case "Snapshot":
                    {
                        version = PDFVersion.PDF17Extension3;
                        break;
                    }
                case "Params":
                    {
                        version = PDFVersion.PDF17Extension3;
                        break;
                    }
            }
            return version;
        }

		/// <summary>
		/// When validation.Start declines this element the method returns early, but the finally
		/// block still calls Finish. Any exception raised while reading or checking entries goes to
		/// ReportException instead of the caller. ValidationContext is set during the checks and
		/// cleared in finally.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
								
				ValidationContext = validation;
				validation.Start("Type");
			
				// Type is optional: only a present name other than D3D is reported.
				string EntryType = this.EntryType;
				if (EntryType != "D3D" && EntryType != null)
				{
					validation.ReportIncorrectEntryValue(EntryType);
				}

				validation.Start("XN");
				if (EntryXN == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				// IN is only read. An exception while reading it is caught below and skips every
				// later check.
				validation.Start("IN");
				string EntryIN = this.EntryIN;
				
				validation.Start("C2W");
				IList<double> EntryC2W = this.EntryC2W;
				if (EntryC2W != null)
				{
					// C2W must hold exactly 12 numbers. With 9, the call reports expected 12 and
					// found 9, and the loop still reads all 9.
					int nEntryC2W = EntryC2W.Count;
					if (nEntryC2W != 12)
					{
						validation.ReportIncorrectNumberOfEntries(12, nEntryC2W);
					}
					// Each value is read while the cached array's ValidationContext points at this
					// validation. The finally block clears it even if a read throws, so the array
					// does not keep the reference after this pass.
					try
					{
						((AtomicArrayElement<double>)(mEntryC2W)).ValidationContext = ValidationContext;
						for (int i = 0; i < nEntryC2W; i++)
						{
							double v = EntryC2W[i];
						}
					}
					finally
					{
						((AtomicArrayElement<double>)(mEntryC2W)).ValidationContext = null;
					}
				}

				// U3DPath has no length rule; its strings are read the same way as the C2W
				// numbers.
				validation.Start("U3DPath");
				IList<string> EntryU3DPath = this.EntryU3DPath;
				if (EntryU3DPath != null)
				{
					int nEntryU3DPath = EntryU3DPath.Count;
					try
					{
						((AtomicArrayElement<string>)(mEntryU3DPath)).ValidationContext = ValidationContext;
						for (int i = 0; i < nEntryU3DPath; i++)
						{
							string v = EntryU3DPath[i];
						}
					}
					finally
					{
						((AtomicArrayElement<string>)(mEntryU3DPath)).ValidationContext = null;
					}
				}

				validation.Start("CO");
				double? EntryCO = this.EntryCO;				
				// Comparing a null nullable with 0 gives false, so an absent CO passes. Zero is
				// accepted, and only a present negative value is reported.
				if (EntryCO < 0)
				{
					validation.ReportIncorrectEntryValue(EntryCO.ToString());
				}

				validation.Start("P");
				ProjectionElement EntryP = this.EntryP;
				if (EntryP != null)
				{
					EntryP.Validate(validation);
				}

				validation.Start("O");
				FormXObjectElement EntryO = this.EntryO;
				if (EntryO != null)
				{
					// An O element that has no Ref is reported as not indirect and is then
					// validated anyway.
					if (EntryO.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					EntryO.Validate(validation);
				}

				validation.Start("BG");
				D3DBackgroundElement EntryBG = this.EntryBG;
				if (EntryBG != null)
				{
					EntryBG.Validate(validation);
				}
							
				validation.Start("RM");
				RenderModeElement EntryRM = this.EntryRM;
				if (EntryRM != null)
				{
					EntryRM.Validate(validation);
				}
						
				validation.Start("LS");
				D3DLightingSchemeElement EntryLS = this.EntryLS;
				if (EntryLS != null)
				{
					EntryLS.Validate(validation);
				}
					
				validation.Start("SA");
				ArrayElement<D3DCrossSectionElement> EntrySA = this.EntrySA;
				if (EntrySA != null)
				{
					int nEntrySA = EntrySA.Count;
					try
					{
						((ArrayElement<D3DCrossSectionElement>)(mEntrySA)).ValidationContext = ValidationContext;
						// Null items are skipped; every other item validates itself against the
						// same validation object. NA, MA and Params below follow this same
						// pattern.
						for (int i = 0; i < nEntrySA; i++)
						{
							D3DCrossSectionElement v = EntrySA[i];
							if (v != null)
							{
								v.Validate(validation);
							}
						}
					}
					finally
					{
						((ArrayElement<D3DCrossSectionElement>)(mEntrySA)).ValidationContext = null;
					}
				}
						
				validation.Start("NA");
				ArrayElement<D3DNodeElement> EntryNA = this.EntryNA;
				if (EntryNA != null)
				{
					int nEntryNA = EntryNA.Count;
					try
					{
						((ArrayElement<D3DNodeElement>)(mEntryNA)).ValidationContext = ValidationContext;
						for (int i = 0; i < nEntryNA; i++)
						{
							D3DNodeElement v = EntryNA[i];
							if (v != null)
							{
								v.Validate(validation);
							}
						}
					}
					finally
					{
						((ArrayElement<D3DNodeElement>)(mEntryNA)).ValidationContext = null;
					}
				}

				validation.Start("NR");
				// NR is read without any value check.
				bool? EntryNR = this.EntryNR;
								
				validation.Start("MS");
				string EntryMS = this.EntryMS;
				// MS may be absent or only the name M or U3D; any other name is reported.
				if (EntryMS != "U3D" && EntryMS != "M" && EntryMS != null)
				{
					validation.ReportIncorrectEntryValue(EntryMS);
				}
						
				validation.Start("MA");
				ArrayElement<D3DMeasurementElement> EntryMA = this.EntryMA;
				if (EntryMA != null)
				{
					int nEntryMA = EntryMA.Count;
					try
					{
						((ArrayElement<D3DMeasurementElement>)(mEntryMA)).ValidationContext = ValidationContext;
						for (int i = 0; i < nEntryMA; i++)
						{
							D3DMeasurementElement v = EntryMA[i];
							if (v != null)
							{
								v.Validate(validation);
							}
						}
					}
					finally
					{
						((ArrayElement<D3DMeasurementElement>)(mEntryMA)).ValidationContext = null;
					}
				}
						
				validation.Start("Snapshot");
				ImageXObjectElement EntrySnapshot = this.EntrySnapshot;
				if (EntrySnapshot != null)
				{
					// Snapshot is handled like O: it is reported when it lacks a Ref and then
					// validated.
					if (EntrySnapshot.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					EntrySnapshot.Validate(validation);
				}
						
				validation.Start("Params");
				ArrayElement<ViewParamsElement> EntryParams = this.EntryParams;
				if (EntryParams != null)
				{
					int nEntryParams = EntryParams.Count;
					try
					{
						((ArrayElement<ViewParamsElement>)(mEntryParams)).ValidationContext = ValidationContext;
						for (int i = 0; i < nEntryParams; i++)
						{
							ViewParamsElement v = EntryParams[i];
							if (v != null)
							{
								v.Validate(validation);
							}
						}
					}
					finally
					{
						((ArrayElement<ViewParamsElement>)(mEntryParams)).ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				// Reports the exception against this element; the checks after the failing entry
				// do not run.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
			
		/// <summary>
		/// Validate accepts a null result here and rejects any name other than D3D.
		/// </summary>
		public string EntryType
		{
			get
			{
				return this.GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}

		public string EntryXN
		{
			get
			{
				return this.GetString("XN");
			}
			set
			{
				SetString("XN", value);
			}
		}

		public string EntryIN
		{
			get
			{
				return this.GetString("IN");
			}
			set
			{
				SetString("IN", value);
			}
		}

		/// <summary>
		/// Fetches C2W as a number array on first read and caches it. The setter stores what
		/// SetAtomicArrayElement returns, so the cache follows the new value.
		/// </summary>
		public IList<double> EntryC2W
		{
			get
			{
				if (mEntryC2W == null)
				{
					mEntryC2W = (AtomicArrayElement<double>)base.GetAtomicArrayElement<double>("C2W", false, Atoms.AtomicTypes.Numbers);
				}
				return mEntryC2W;
			}
			set
			{
				mEntryC2W = (AtomicArrayElement<double>)base.SetAtomicArrayElement<double>("C2W", WebAlvetor.ABCpdf11.Atoms.AtomicTypes.Numbers, mEntryC2W, value);
			}
		}

		public IList<string> EntryU3DPath
		{
			get
			{
				if (mEntryU3DPath == null)
				{
					mEntryU3DPath = (AtomicArrayElement<string>)base.GetAtomicArrayElement<string>("U3DPath", true, Atoms.AtomicTypes.Strings);
				}
				return mEntryU3DPath;
			}
			set
			{
				mEntryU3DPath = (AtomicArrayElement<string>)base.SetAtomicArrayElement<string>("U3DPath", WebAlvetor.ABCpdf11.Atoms.AtomicTypes.Strings, mEntryU3DPath, value);
			}
		}
			
		public double? EntryCO
		{
			get
			{
				return this.GetReal("CO");
			}
			set
			{
				SetReal("CO", value);
			}
		}
			
		/// <summary>
		/// Uses the same lazy pattern as EntryC2W: fetched on first read and kept until ClearCache
		/// runs or the setter replaces it.
		/// </summary>
		public ProjectionElement EntryP
		{
			get
			{
				if (mEntryP == null)
				{
					mEntryP = (ProjectionElement)base.GetElement<ProjectionElement>("P", false, null);
				}
				return mEntryP;
			}
			set
			{
				mEntryP = (ProjectionElement)base.SetElement<ProjectionElement>("P", false, null, value);
			}
		}
			
		public FormXObjectElement EntryO
		{
			get
			{
				if (mEntryO == null)
				{
					// O and Snapshot pass true as the second argument where the other single
					// elements pass false; Validate checks Ref for both.
					mEntryO = (FormXObjectElement)base.GetElement<FormXObjectElement>("O", true, null);
				}
				return mEntryO;
			}
			set
			{
				mEntryO = (FormXObjectElement)base.SetElement<FormXObjectElement>("O", true, null, value);
			}
		}

		public D3DBackgroundElement EntryBG
		{
			get
			{
				if (mEntryBG == null)
				{
					mEntryBG = (D3DBackgroundElement)base.GetElement<D3DBackgroundElement>("BG", false, null);
				}
				return mEntryBG;
			}
			set
			{
				mEntryBG = (D3DBackgroundElement)base.SetElement<D3DBackgroundElement>("BG", false, null, value);
			}
		}
	
		public RenderModeElement EntryRM
		{
			get
			{
				if (mEntryRM == null)
				{
					mEntryRM = (RenderModeElement)base.GetElement<RenderModeElement>("RM", false, null);
				}
				return mEntryRM;
			}
			set
			{
				mEntryRM = (RenderModeElement)base.SetElement<RenderModeElement>("RM", false, null, value);
			}
		}
			
		public D3DLightingSchemeElement EntryLS
		{
			get
			{
				if (mEntryLS == null)
				{
					mEntryLS = (D3DLightingSchemeElement)base.GetElement<D3DLightingSchemeElement>("LS", false, null);
				}
				return mEntryLS;
			}
			set
			{
				mEntryLS = (D3DLightingSchemeElement)base.SetElement<D3DLightingSchemeElement>("LS", false, null, value);
			}
		}

		public ArrayElement<D3DCrossSectionElement> EntrySA
		{
			get
			{
				if (mEntrySA == null)
				{
					// SA, NA and Params share the flags false, false, false and a null factory.
					mEntrySA = (ArrayElement<D3DCrossSectionElement>)base.GetArrayElement<D3DCrossSectionElement>("SA", false, false, false, null);
				}
				return mEntrySA;
			}
			set
			{
				mEntrySA = (ArrayElement<D3DCrossSectionElement>)base.SetArrayElement<D3DCrossSectionElement>("SA", false, false, false, null, value);
			}
		}

		public ArrayElement<D3DNodeElement> EntryNA
		{
			get
			{
				if (mEntryNA == null)
				{
					mEntryNA = (ArrayElement<D3DNodeElement>)base.GetArrayElement<D3DNodeElement>("NA", false, false, false, null);
				}
				return mEntryNA;
			}
			set
			{
				mEntryNA = (ArrayElement<D3DNodeElement>)base.SetArrayElement<D3DNodeElement>("NA", false, false, false, null, value);
			}
		}

		public bool? EntryNR
		{
			get
			{
				return this.GetBool("NR");
			}
			set
			{
				SetBool("NR", value);
			}
		}
					
		public string EntryMS
		{
			get
			{
				return this.GetName("MS");
			}
			set
			{
				SetName("MS", value);
			}
		}

		public ArrayElement<D3DMeasurementElement> EntryMA
		{
			get
			{
				if (mEntryMA == null)
				{
                    // MA differs from SA, NA and Params only in building its items through
                    // ElementFactories.AutodetectFactory.
                    mEntryMA = (ArrayElement<D3DMeasurementElement>)base.GetArrayElement<D3DMeasurementElement>("MA", false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryMA;
			}
			set
			{
                mEntryMA = (ArrayElement<D3DMeasurementElement>)base.SetArrayElement<D3DMeasurementElement>("MA", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
					
		public ImageXObjectElement EntrySnapshot
		{
			get
			{
				if (mEntrySnapshot == null)
				{
					mEntrySnapshot = (ImageXObjectElement)base.GetElement<ImageXObjectElement>("Snapshot", true, null);
				}
				return mEntrySnapshot;
			}
			set
			{
				mEntrySnapshot = (ImageXObjectElement)base.SetElement<ImageXObjectElement>("Snapshot", true, null, value);
			}
		}
					
		public ArrayElement<ViewParamsElement> EntryParams
		{
			get
			{
				if (mEntryParams == null)
				{
					mEntryParams = (ArrayElement<ViewParamsElement>)base.GetArrayElement<ViewParamsElement>("Params", false, false, false, null);
				}
				return mEntryParams;
			}
			set
			{
				mEntryParams = (ArrayElement<ViewParamsElement>)base.SetArrayElement<ViewParamsElement>("Params", false, false, false, null, value);
			}
		}

		/// <summary>
		/// Clears the base state, then drops every cached wrapper so the next getter reads the
		/// entry again from the dictionary. Scalar entries are never cached and need no reset.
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
