/*
 * Wraps a dictionary of attestation entries: twenty nullable counts, one nullable flag and one
 * string, each a pass-through property over GetNum, GetBool or GetString with its own key and
 * nothing cached. Binding through the Assign override also requires the atom to be a dictionary.
 * GetEntryVersion assigns a version to each of the 22 keys, flagging three as deprecated in PDF
 * 2.0. Validate walks every key in a fixed order inside one try block, so an exception while
 * reading a value is reported instead of thrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
	public class LegalAttestationElement : Element
	{
		
		/// <summary>
		/// Each count property reads and writes straight through to the object on every access; a
		/// null value is handed to SetNum as given.
		/// </summary>
		public int? EntryJavaScriptActions
		{
			get
			{
				return this.GetNum(am.bkh(-420794677));
			}
			set
			{
				this.SetNum(am.bkh(-420794677), value);
			}
		}

		
		public int? EntryLaunchActions
		{
			get
			{
				return this.GetNum(am.bkh(-420794853));
			}
			set
			{
				this.SetNum(am.bkh(-420794853), value);
			}
		}

		
		public int? EntryURIActions
		{
			get
			{
				return this.GetNum(am.bkh(-420794765));
			}
			set
			{
				this.SetNum(am.bkh(-420794765), value);
			}
		}

		
		public int? EntryMovieActions
		{
			get
			{
				return this.GetNum(am.bkh(-420794784));
			}
			set
			{
				this.SetNum(am.bkh(-420794784), value);
			}
		}

		
		public int? EntrySoundActions
		{
			get
			{
				return this.GetNum(am.bkh(-420794793));
			}
			set
			{
				this.SetNum(am.bkh(-420794793), value);
			}
		}

		
		public int? EntryHideAnnotationActions
		{
			get
			{
				return this.GetNum(am.bkh(-420794455));
			}
			set
			{
				this.SetNum(am.bkh(-420794455), value);
			}
		}

		
		public int? EntryGoToRemoteActions
		{
			get
			{
				return this.GetNum(am.bkh(-420794829));
			}
			set
			{
				this.SetNum(am.bkh(-420794829), value);
			}
		}

		
		public int? EntryAlternateImages
		{
			get
			{
				return this.GetNum(am.bkh(-420794475));
			}
			set
			{
				this.SetNum(am.bkh(-420794475), value);
			}
		}

		
		public int? EntryExternalStreams
		{
			get
			{
				return this.GetNum(am.bkh(-420794369));
			}
			set
			{
				this.SetNum(am.bkh(-420794369), value);
			}
		}

		
		public int? EntryTrueTypeFonts
		{
			get
			{
				return this.GetNum(am.bkh(-420794865));
			}
			set
			{
				this.SetNum(am.bkh(-420794865), value);
			}
		}

		
		public int? EntryExternalRefXobjects
		{
			get
			{
				return this.GetNum(am.bkh(-420794421));
			}
			set
			{
				this.SetNum(am.bkh(-420794421), value);
			}
		}

		
		public int? EntryExternalOPIdicts
		{
			get
			{
				return this.GetNum(am.bkh(-420794575));
			}
			set
			{
				this.SetNum(am.bkh(-420794575), value);
			}
		}

		
		public int? EntryNonEmbeddedFonts
		{
			get
			{
				return this.GetNum(am.bkh(-420794600));
			}
			set
			{
				this.SetNum(am.bkh(-420794600), value);
			}
		}

		
		public int? EntryDevDepGS_OP
		{
			get
			{
				return this.GetNum(am.bkh(-420794621));
			}
			set
			{
				this.SetNum(am.bkh(-420794621), value);
			}
		}

		
		public int? EntryDevDepGS_HT
		{
			get
			{
				return this.GetNum(am.bkh(-420794511));
			}
			set
			{
				this.SetNum(am.bkh(-420794511), value);
			}
		}

		
		public int? EntryDevDepGS_TR
		{
			get
			{
				return this.GetNum(am.bkh(-420794521));
			}
			set
			{
				this.SetNum(am.bkh(-420794521), value);
			}
		}

		
		public int? EntryDevDepGS_UCR
		{
			get
			{
				return this.GetNum(am.bkh(-420794438));
			}
			set
			{
				this.SetNum(am.bkh(-420794438), value);
			}
		}

		
		public int? EntryDevDepGS_BG
		{
			get
			{
				return this.GetNum(am.bkh(-420794539));
			}
			set
			{
				this.SetNum(am.bkh(-420794539), value);
			}
		}

		
		public int? EntryDevDepGS_FL
		{
			get
			{
				return this.GetNum(am.bkh(-420798277));
			}
			set
			{
				this.SetNum(am.bkh(-420798277), value);
			}
		}

		
		public int? EntryAnnotations
		{
			get
			{
				return this.GetNum(am.bkh(-420798295));
			}
			set
			{
				this.SetNum(am.bkh(-420798295), value);
			}
		}

		
		/// <summary>
		/// The only boolean entry, read through GetBool rather than GetNum like the counts above.
		/// </summary>
		public bool? EntryOptionalContent
		{
			get
			{
				return this.GetBool(am.bkh(-420794399));
			}
			set
			{
				this.SetBool(am.bkh(-420794399), value);
			}
		}

		
		public string EntryAttestation
		{
			get
			{
				return this.GetString(am.bkh(-420798305));
			}
			set
			{
				this.SetString(am.bkh(-420798305), value);
			}
		}

		
		public LegalAttestationElement()
		{
		}

		
		public LegalAttestationElement(Atom atom, IndirectObject host) : this()
		{
			// Calls Element's Assign directly, so the dictionary check in this class's override
			// does not run for this constructor.
			if (!base.Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		
		public LegalAttestationElement(IndirectObject obj) : this()
		{
			if (!base.Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		
		/// <summary>
		/// Default matches neither case, so Indirect keeps whatever the parameterless constructor
		/// left. Only relation.Host is used, so a null relation throws NullReferenceException
		/// before Create runs.
		/// </summary>
		public LegalAttestationElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this()
		{
			switch (options)
			{
			case Element.CreationOptions.Indirect:
				this.Indirect = true;
				break;
			case Element.CreationOptions.Direct:
				this.Indirect = false;
				break;
			}
			this.Create(relation.Host);
		}

		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Short-circuits: when the base binding fails, the atom type is not inspected; when it
			// succeeds but the atom is not a DictAtom, the result is still false even though the
			// base has already bound it.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		
		public override object Clone()
		{
			return Element.Clone<LegalAttestationElement>(this, this.Indirect);
		}

		
		public override Validation.PDFVersion GetEntryVersion(string entry)
		{
			Validation.PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != 0)
			{
				return entryVersion;
			}
			// A null key returns the 0 the base already produced, skipping the string comparisons.
			if (entry == null)
			{
				return entryVersion;
			}
			// These three keys (behind EntryMovieActions, EntrySoundActions and
			// EntryExternalOPIdicts) get PDF10 plus the PDF20Deprecated flag; for example, the
			// EntrySoundActions key yields PDF10 | PDF20Deprecated, not plain PDF10.
			if (entry == am.bkh(-420794784)
				|| entry == am.bkh(-420794793)
				|| entry == am.bkh(-420794575))
			{
				entryVersion = (Validation.PDFVersion.PDF10 | Validation.PDFVersion.PDF20Deprecated);
			}
			else if (entry == am.bkh(-420794677)
				|| entry == am.bkh(-420794853)
				|| entry == am.bkh(-420794765)
				|| entry == am.bkh(-420794455)
				|| entry == am.bkh(-420794829)
				|| entry == am.bkh(-420794475)
				|| entry == am.bkh(-420794369)
				|| entry == am.bkh(-420794865)
				|| entry == am.bkh(-420794421)
				|| entry == am.bkh(-420794600)
				|| entry == am.bkh(-420794621)
				|| entry == am.bkh(-420794511)
				|| entry == am.bkh(-420794521)
				|| entry == am.bkh(-420794438)
				|| entry == am.bkh(-420794539)
				|| entry == am.bkh(-420798277)
				|| entry == am.bkh(-420798295)
				|| entry == am.bkh(-420794399)
				|| entry == am.bkh(-420798305))
			{
				// The remaining nineteen keys are plain PDF10; any key not listed here falls
				// through and returns 0.
				entryVersion = Validation.PDFVersion.PDF10;
			}
			return entryVersion;
		}

		
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					// The context is attached only after base.Validate has run and is detached in
					// finally, so it is live just for the entry reads below.
					this.ValidationContext = validation;
					// Each Start names a key and is followed by a read of the matching property.
					// No value, range or type is checked here, so a problem can only surface as an
					// exception from a read, which the catch reports and which stops the remaining
					// reads.
					validation.Start(am.bkh(-420794677));
					int? entryJavaScriptActions = this.EntryJavaScriptActions;
					validation.Start(am.bkh(-420794853));
					int? entryLaunchActions = this.EntryLaunchActions;
					validation.Start(am.bkh(-420794765));
					int? entryURIActions = this.EntryURIActions;
					validation.Start(am.bkh(-420794784));
					int? entryMovieActions = this.EntryMovieActions;
					validation.Start(am.bkh(-420794793));
					int? entrySoundActions = this.EntrySoundActions;
					validation.Start(am.bkh(-420794455));
					int? entryHideAnnotationActions = this.EntryHideAnnotationActions;
					validation.Start(am.bkh(-420794829));
					int? entryGoToRemoteActions = this.EntryGoToRemoteActions;
					validation.Start(am.bkh(-420794475));
					int? entryAlternateImages = this.EntryAlternateImages;
					validation.Start(am.bkh(-420794369));
					int? entryExternalStreams = this.EntryExternalStreams;
					validation.Start(am.bkh(-420794865));
					int? entryTrueTypeFonts = this.EntryTrueTypeFonts;
					validation.Start(am.bkh(-420794421));
					int? entryExternalRefXobjects = this.EntryExternalRefXobjects;
					validation.Start(am.bkh(-420794575));
					int? entryExternalOPIdicts = this.EntryExternalOPIdicts;
					validation.Start(am.bkh(-420794600));
					int? entryNonEmbeddedFonts = this.EntryNonEmbeddedFonts;
					validation.Start(am.bkh(-420794621));
					int? entryDevDepGS_OP = this.EntryDevDepGS_OP;
					validation.Start(am.bkh(-420794511));
					int? entryDevDepGS_HT = this.EntryDevDepGS_HT;
					validation.Start(am.bkh(-420794521));
					int? entryDevDepGS_TR = this.EntryDevDepGS_TR;
					validation.Start(am.bkh(-420794438));
					int? entryDevDepGS_UCR = this.EntryDevDepGS_UCR;
					validation.Start(am.bkh(-420794539));
					int? entryDevDepGS_BG = this.EntryDevDepGS_BG;
					validation.Start(am.bkh(-420798277));
					int? entryDevDepGS_FL = this.EntryDevDepGS_FL;
					validation.Start(am.bkh(-420798295));
					int? entryAnnotations = this.EntryAnnotations;
					validation.Start(am.bkh(-420794399));
					bool? entryOptionalContent = this.EntryOptionalContent;
					validation.Start(am.bkh(-420798305));
					string entryAttestation = this.EntryAttestation;
				}
			}
			catch (Exception ex)
			{
				// An exception ends the walk at the current key: earlier keys have already been
				// visited and later ones are skipped for this pass.
				validation.ReportException(this, ex);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		
		public override void ClearCache()
		{
			// This class caches no fields, so clearing only delegates to the base.
			base.ClearCache();
		}
	}
}
