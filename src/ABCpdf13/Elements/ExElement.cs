/*
 * Typed views over dictionary atoms for three kinds of PDF elements. Each class exposes dictionary
 * entries as Entry properties, lists its required keys, maps each key to the PDF version that
 * introduced it, and checks its entries in Validate. Array and sub-element entries are read once
 * into protected wrapper fields. Validate reads them through the properties and then uses those
 * cached fields, and ClearCache drops them so the next read goes back to the atom. Validate
 * reports problems to the Validation object instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Extends D3DMeasurementElement, so the base class's entries, required keys and checks run
	/// before the ones added here. EntryType and EntrySubtype come from that base class.
	/// </summary>
	public class D3DCommentNoteElement	: D3DMeasurementElement {

		#region Constructors

		public			D3DCommentNoteElement		()
		{
		}

		/// <summary>
		/// Wraps an existing atom inside a host object. If Assign rejects the pair, the constructor
		/// throws an ArgumentException, so a caller never gets a half-bound instance.
		/// </summary>
		public			D3DCommentNoteElement		(Atom atom,IndirectObject host) :this()
		{
			if(!Assign(atom,host))
				throw(new ArgumentException(am.bkh(-420744256)));
		}
		
		/// <summary>
		/// Binds directly to an indirect object. If Assign fails, the constructor throws an
		/// ArgumentException.
		/// </summary>
		public			D3DCommentNoteElement		(IndirectObject obj) :this()
		{
			if(!Assign(obj))
				throw(new ArgumentException(am.bkh(-420744436)));
		}
		
		/// <summary>
		/// Creates a new element in the same host as relation, so relation must not be null. The
		/// Indirect and Direct options force placement; Default leaves Indirect at whatever the
		/// base class chose.
		/// </summary>
		public			D3DCommentNoteElement		(Element relation,CreationOptions options=CreationOptions.Default) :this()
		{
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;

			Create(relation.Host);
		}
		
		#endregion

		#region Implementation

		/// <summary>
		/// Passes the current Indirect flag, so the copy keeps the original's direct or indirect
		/// placement.
		/// </summary>
		public override object		Clone						()
		{
			return Clone(this,Indirect);
		}

		internal override void		GetRequiredEntries			(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These three keys are the ones Validate reports as missing: Subtype, A1 and TP. They
			// are added after the base class's keys.
			entries.AddRange(new string[] {am.bkh(-420772616),am.bkh(-420804932),am.bkh(-420743405)});
		}

		public override PDFVersion	GetEntryVersion				(string entry)
		{
			// A nonzero version from the base class wins. Only keys the base class does not know
			// fall through to the table below.
			PDFVersion v=base.GetEntryVersion(entry);
			if(v!=0) return v;

			// Every key this class adds maps to PDF17Extension3. For example, the TP key gives
			// PDF17Extension3, while a key that neither table knows stays 0.
			if(entry==am.bkh(-420760090)) v=PDFVersion.PDF17Extension3;
			else if(entry==am.bkh(-420772616)) v=PDFVersion.PDF17Extension3;
			else if(entry==am.bkh(-420804932)) v=PDFVersion.PDF17Extension3;
			else if(entry==am.bkh(-420804986)) v=PDFVersion.PDF17Extension3;
			else if(entry==am.bkh(-420743405)) v=PDFVersion.PDF17Extension3;
			else if(entry==am.bkh(-420805333)) v=PDFVersion.PDF17Extension3;
			else if(entry==am.bkh(-420804876)) v=PDFVersion.PDF17Extension3;
			else if(entry==am.bkh(-420743548)) v=PDFVersion.PDF17Extension3;
			else if(entry==am.bkh(-420804883)) v=PDFVersion.PDF17Extension3;
			else if(entry==am.bkh(-420750033)) v=PDFVersion.PDF17Extension3;

			return v;
		}

		/// <summary>
		/// Checks each entry in a fixed order, calling validation.Start with an entry's key before
		/// the reports for that entry. Any exception is reported rather than thrown, and the
		/// finally block always clears the context and calls Finish, even when Start(this) returned
		/// false.
		/// </summary>
		public override void		Validate					(Validation validation)
		{
			try
			{
				// A false result skips every check but still reaches Finish in the finally block.
				if(validation.Start(this))
				{
				base.Validate(validation);

				// Stored so that nested wrappers and sub-elements can report into the same
				// validation run. The finally block resets it to null.
				ValidationContext=validation;

				#region Type
				validation.Start(am.bkh(-420760090));
				string val_Type=EntryType;

				// Type is optional: a null value passes, and any other value that does not match
				// the expected name is reported.
				if(val_Type!=am.bkh(-420804909)&&val_Type!=null) validation.ReportIncorrectEntryValue(val_Type);
				#endregion

				#region Subtype
				validation.Start(am.bkh(-420772616));
				string val_Subtype=EntrySubtype;
				// A missing Subtype is reported only as missing. The null guard on the next line
				// stops it from also being reported as an incorrect value.
				if(val_Subtype==null) validation.ReportMissingRequiredEntry();
				if(val_Subtype!=am.bkh(-420804732)&&val_Subtype!=null) validation.ReportIncorrectEntryValue(val_Subtype);
				#endregion

				#region A1
				validation.Start(am.bkh(-420804932));
				IList<double> val_A1=EntryA1;
				if(val_A1==null) validation.ReportMissingRequiredEntry();
				if(val_A1!=null) {
					int val_A1Count=val_A1.Count;
					try {
						// mEntryA1 cannot be null here, because the EntryA1 getter just filled it
						// and returned it as val_A1. Reading the property first is what makes this
						// dereference valid.
						mEntryA1.ValidationContext=ValidationContext;
						for(int i=0;i<val_A1Count;i++) {
							double item=val_A1[i];
						}
					} finally {
						// Always detached in finally, so the cached array does not keep a
						// reference to a finished validation run.
						mEntryA1.ValidationContext=null;
					}					
				}
				#endregion

				#region N1
				validation.Start(am.bkh(-420804986));
				string val_N1=EntryN1;
				#endregion

				#region TP
				validation.Start(am.bkh(-420743405));
				IList<double> val_TP=EntryTP;
				if(val_TP==null) validation.ReportMissingRequiredEntry();
				if(val_TP!=null) {
					int val_TPCount=val_TP.Count;
					// The count is reported, but the elements are still walked. For example, a
					// two-number TP reports "expected 3, got 2" and then visits both items.
					if(val_TPCount!=3) {
						validation.ReportIncorrectNumberOfEntries(3,val_TPCount);
					}
					try {
						mEntryTP.ValidationContext=ValidationContext;
						for(int i=0;i<val_TPCount;i++) {
							double item=val_TP[i];
						}
					} finally {
						mEntryTP.ValidationContext=null;
					}
				}
				#endregion

				#region TB
				validation.Start(am.bkh(-420805333));
				IList<int> val_TB=EntryTB;
				// TB is optional, so a missing array produces no report. If the array is present,
				// it must hold exactly two integers.
				if(val_TB!=null) {
					int val_TBCount=val_TB.Count;
					if(val_TBCount!=2) {
						validation.ReportIncorrectNumberOfEntries(2,val_TBCount);
					}
					try {
						mEntryTB.ValidationContext=ValidationContext;
						for(int i=0;i<val_TBCount;i++) {
							int item=val_TB[i];
						}
					} finally {
						mEntryTB.ValidationContext=null;
					}
				}
				#endregion

				#region TS
				validation.Start(am.bkh(-420804876));
				double? val_TS=EntryTS;
				#endregion

				#region C
				validation.Start(am.bkh(-420743548));
				IList<double> val_C=EntryC;
				if(val_C!=null) {
					int val_CCount=val_C.Count;
					if(val_CCount!=3) {
						validation.ReportIncorrectNumberOfEntries(3,val_CCount);
					}
					try {
						mEntryC.ValidationContext=ValidationContext;
						for(int i=0;i<val_CCount;i++) {
							double item=val_C[i];
							// Each colour component must lie in [0,1]. For example, a C of [0.2,
							// 1.5, -0.1] produces two incorrect-value reports, one for "1.5" and
							// one for "-0.1".
							if(item<0) {
								validation.ReportIncorrectEntryValue(item.ToString());
							}
							if(item>1) {
								validation.ReportIncorrectEntryValue(item.ToString());
							}
						}
					} finally {
						mEntryC.ValidationContext=null;
					}
				}
				#endregion

				#region UT
				validation.Start(am.bkh(-420804883));
				string val_UT=EntryUT;
				#endregion

				#region 3DView
				validation.Start(am.bkh(-420750033));
				ProjectionAnnotationElement val_3DView=EntryS;
				if(val_3DView!=null) {
					// The 3DView element is expected to be an indirect object. A direct dictionary
					// (one with a null Ref) is reported, but it is still validated recursively on
					// the next line.
					if(val_3DView.Ref==null&&ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					val_3DView.Validate(validation);
				}
				#endregion

				}
			}
			catch(Exception ex)
			{
				// Converts any failure while reading entries into a validation report, so one
				// malformed element does not stop validation of the rest of the document.
				validation.ReportException(this,ex);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		#endregion
	
		#region Entries

		public IList<double>							EntryA1				{
			get				{
				// Lazily wraps the number array on first access and caches the wrapper. Later
				// reads return the same instance until ClearCache or the setter replaces it.
				if(mEntryA1==null) mEntryA1=GetAtomicArrayElement<double>(am.bkh(-420804932),false,AtomicTypes.Numbers);
				return mEntryA1;
			}
			set				{
				// The setter receives the current cached wrapper and stores whatever wrapper comes
				// back, so the cache stays in step with the dictionary.
				mEntryA1=SetAtomicArrayElement<double>(am.bkh(-420804932),AtomicTypes.Numbers,mEntryA1,value);
			}
		}

		public string									EntryN1				{
			get				{
				// String entries are not cached; each read goes back to the dictionary.
				return GetString(am.bkh(-420804986));
			}
			set				{
				SetString(am.bkh(-420804986),value);
			}
		}

		public IList<double>							EntryTP				{
			get				{
				if(mEntryTP==null) mEntryTP=GetAtomicArrayElement<double>(am.bkh(-420743405),false,AtomicTypes.Numbers);
				return mEntryTP;
			}
			set				{
				mEntryTP=SetAtomicArrayElement<double>(am.bkh(-420743405),AtomicTypes.Numbers,mEntryTP,value);
			}
		}

		public IList<int>								EntryTB				{
			get				{
				if(mEntryTB==null) mEntryTB=GetAtomicArrayElement<int>(am.bkh(-420805333),false,AtomicTypes.Numbers);
				return mEntryTB;
			}
			set				{
				mEntryTB=SetAtomicArrayElement<int>(am.bkh(-420805333),AtomicTypes.Numbers,mEntryTB,value);
			}
		}

		public double?									EntryTS				{
			get				{
				// Returns null when the entry is absent, which Validate treats as acceptable.
				return GetReal(am.bkh(-420804876));
			}
			set				{
				SetReal(am.bkh(-420804876),value);
			}
		}

		public IList<double>							EntryC				{
			get				{
				if(mEntryC==null) mEntryC=GetAtomicArrayElement<double>(am.bkh(-420743548),false,AtomicTypes.Numbers);
				return mEntryC;
			}
			set				{
				mEntryC=SetAtomicArrayElement<double>(am.bkh(-420743548),AtomicTypes.Numbers,mEntryC,value);
			}
		}

		public string									EntryUT				{
			get				{
				return GetString(am.bkh(-420804883));
			}
			set				{
				SetString(am.bkh(-420804883),value);
			}
		}

		public ProjectionAnnotationElement				EntryS				{
			get				{
				// Cached like the array entries. Validate relies on this field through EntryS.
				if(mEntryS==null) mEntryS=GetElement<ProjectionAnnotationElement>(am.bkh(-420750033),true,null);
				return mEntryS;
			}
			set				{
				mEntryS=SetElement<ProjectionAnnotationElement>(am.bkh(-420750033),true,null,value);
			}
		}

		#endregion
		
		#region Managed references
		
		/// <summary>
		/// Hold the wrappers created by the Entry getters. The fields are protected so that
		/// subclasses can see them, and ClearCache resets them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double>			mEntryA1	=null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double>			mEntryTP	=null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int>				mEntryTB	=null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double>			mEntryC		=null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ProjectionAnnotationElement			mEntryS		=null;
		#endregion
		
		#region Managed entries
		
		/// <summary>
		/// Calls the base class first and then drops every cached wrapper, so the next property
		/// read rebuilds it from the current atom.
		/// </summary>
		public override void		ClearCache				()
		{
			base.ClearCache();
			mEntryA1=null;
			mEntryTP=null;
			mEntryTB=null;
			mEntryC=null;
			mEntryS=null;
		}
		#endregion
	}
	/// <summary>
	/// Derives directly from Element and accepts only dictionary atoms. O is its one required
	/// entry, a three-number array. PC and IC are arrays whose items are validated recursively.
	/// </summary>
	public class D3DCrossSectionElement	: Element {

		#region Constructors

		public			D3DCrossSectionElement		()
		{
		}

		public			D3DCrossSectionElement		(Atom atom,IndirectObject host) :this()
		{
			if(!Assign(atom,host))
				throw(new ArgumentException(am.bkh(-420744256)));
		}
		
		public			D3DCrossSectionElement		(IndirectObject obj) :this()
		{
			if(!Assign(obj))
				throw(new ArgumentException(am.bkh(-420744436)));
		}
		
		public			D3DCrossSectionElement		(Element relation,CreationOptions options=CreationOptions.Default) :this()
		{
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;

			Create(relation.Host);
		}
		
		#endregion

		#region Implementation

		/// <summary>
		/// base.Assign runs first. Only if it succeeds is the bound atom checked to be a
		/// dictionary, so a non-dictionary atom makes the constructors throw an ArgumentException.
		/// </summary>
		public override bool		Assign						(Atom atom,IndirectObject host)
		{
			return base.Assign(atom,host)&&Atom is DictAtom;
		}

		public override object		Clone						()
		{
			return Clone(this,Indirect);
		}

		internal override void		GetRequiredEntries			(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// O is the only key this class adds to the required list. It is also the only entry
			// that Validate reports as missing.
			entries.AddRange(new string[] {am.bkh(-420747089)});
		}

		public override PDFVersion	GetEntryVersion				(string entry)
		{
			PDFVersion v=base.GetEntryVersion(entry);
			if(v!=0) return v;

			// Most keys map to PDF10. The last two, for ST and SC, map to PDF20. Keys the base
			// class already versions never reach this table.
			if(entry==am.bkh(-420760090)) v=PDFVersion.PDF10;
			else if(entry==am.bkh(-420743548)) v=PDFVersion.PDF10;
			else if(entry==am.bkh(-420747089)) v=PDFVersion.PDF10;
			else if(entry==am.bkh(-420743721)) v=PDFVersion.PDF10;
			else if(entry==am.bkh(-420743732)) v=PDFVersion.PDF10;
			else if(entry==am.bkh(-420804622)) v=PDFVersion.PDF10;
			else if(entry==am.bkh(-420745689)) v=PDFVersion.PDF10;
			else if(entry==am.bkh(-420804629)) v=PDFVersion.PDF20;
			else if(entry==am.bkh(-420770801)) v=PDFVersion.PDF20;

			return v;
		}

		public override void		Validate					(Validation validation)
		{
			try
			{
				if(validation.Start(this))
				{
				base.Validate(validation);

				ValidationContext=validation;

				#region Type
				validation.Start(am.bkh(-420760090));
				string val_Type=EntryType;

				if(val_Type!=am.bkh(-420804640)&&val_Type!=null) validation.ReportIncorrectEntryValue(val_Type);
				#endregion

				#region C
				validation.Start(am.bkh(-420743548));
				IList<double> val_C=EntryC;
				if(val_C!=null) {
					int val_CCount=val_C.Count;
					if(val_CCount!=3) {
						validation.ReportIncorrectNumberOfEntries(3,val_CCount);
					}
					try {
						mEntryC.ValidationContext=ValidationContext;
						for(int i=0;i<val_CCount;i++) {
							double item=val_C[i];
						}
					} finally {
						mEntryC.ValidationContext=null;
					}
				}
				#endregion

				#region O
				validation.Start(am.bkh(-420747089));
				// Items are nullable doubles, so an element that is not a number can appear as
				// null rather than fail the read. Only the count of three is enforced.
				IList<double?> val_O=EntryO;
				if(val_O==null) validation.ReportMissingRequiredEntry();
				if(val_O!=null) {
					int val_OCount=val_O.Count;
					if(val_OCount!=3) {
						validation.ReportIncorrectNumberOfEntries(3,val_OCount);
					}
					try {
						mEntryO.ValidationContext=ValidationContext;
						for(int i=0;i<val_OCount;i++) {
							double? item=val_O[i];
						}
					} finally {
						mEntryO.ValidationContext=null;
					}
				}
				#endregion

				#region PO
				validation.Start(am.bkh(-420743721));
				double? val_PO=EntryPO;
				// The lifted comparisons are false for null, so a missing PO produces no report.
				// For example, 0.5 passes and 1.2 is reported.
				if(val_PO<0) validation.ReportIncorrectEntryValue(val_PO.ToString());
				if(val_PO>1) validation.ReportIncorrectEntryValue(val_PO.ToString());
				#endregion

				#region PC
				validation.Start(am.bkh(-420743732));
				ArrayElement<Element> val_PC=EntryPC;
				if(val_PC!=null) {
					int val_PCCount=val_PC.Count;
					try {
						mEntryPC.ValidationContext=ValidationContext;
						for(int i=0;i<val_PCCount;i++) {
							Element item=val_PC[i];
							if(item!=null) {
								// Each non-null item is validated recursively with the same
								// Validation object. Null slots are skipped without any report.
								item.Validate(validation);
							}
						}
					} finally {
						mEntryPC.ValidationContext=null;
					}
				}
				#endregion

				#region IV
				validation.Start(am.bkh(-420804622));
				bool? val_IV=EntryIV;
				#endregion

				#region IC
				validation.Start(am.bkh(-420745689));
				// IC follows the same pattern as PC: an optional array whose non-null items are
				// each validated recursively.
				ArrayElement<Element> val_IC=EntryIC;
				if(val_IC!=null) {
					int val_ICCount=val_IC.Count;
					try {
						mEntryIC.ValidationContext=ValidationContext;
						for(int i=0;i<val_ICCount;i++) {
							Element item=val_IC[i];
							if(item!=null) {
								item.Validate(validation);
							}
						}
					} finally {
						mEntryIC.ValidationContext=null;
					}
				}
				#endregion

				#region ST
				validation.Start(am.bkh(-420804629));
				bool? val_ST=EntryST;
				#endregion

				#region SC
				validation.Start(am.bkh(-420770801));
				bool? val_SC=EntrySC;
				#endregion

				}
			}
			catch(Exception ex)
			{
				validation.ReportException(this,ex);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		#endregion
	
		#region Entries

		public string									EntryType			{
			get				{
				return GetName(am.bkh(-420760090));
			}
			set				{
				SetName(am.bkh(-420760090),value);
			}
		}

		public IList<double>							EntryC				{
			get				{
				if(mEntryC==null) mEntryC=GetAtomicArrayElement<double>(am.bkh(-420743548),false,AtomicTypes.Numbers);
				return mEntryC;
			}
			set				{
				mEntryC=SetAtomicArrayElement<double>(am.bkh(-420743548),AtomicTypes.Numbers,mEntryC,value);
			}
		}

		public IList<double?>							EntryO				{
			get				{
				if(mEntryO==null) mEntryO=GetAtomicArrayElement<double?>(am.bkh(-420747089),false,AtomicTypes.Numbers);
				return mEntryO;
			}
			set				{
				mEntryO=SetAtomicArrayElement<double?>(am.bkh(-420747089),AtomicTypes.Numbers,mEntryO,value);
			}
		}

		public double?									EntryPO				{
			get				{
				return GetReal(am.bkh(-420743721));
			}
			set				{
				SetReal(am.bkh(-420743721),value);
			}
		}

		public ArrayElement<Element>					EntryPC				{
			get				{
				// The three false flags and the factory are passed the same way by the getter and
				// the setter, so reads and writes use one configuration.
				if(mEntryPC==null) mEntryPC=GetArrayElement<Element>(am.bkh(-420743732),false,false,false,ElementFactories.AutodetectFactory);
				return mEntryPC;
			}
			set				{
				mEntryPC=SetArrayElement<Element>(am.bkh(-420743732),false,false,false,ElementFactories.AutodetectFactory,value);
			}
		}

		public bool?									EntryIV				{
			get				{
				return GetBool(am.bkh(-420804622));
			}
			set				{
				SetBool(am.bkh(-420804622),value);
			}
		}

		public ArrayElement<Element>					EntryIC				{
			get				{
				if(mEntryIC==null) mEntryIC=GetArrayElement<Element>(am.bkh(-420745689),false,false,false,ElementFactories.AutodetectFactory);
				return mEntryIC;
			}
			set				{
				mEntryIC=SetArrayElement<Element>(am.bkh(-420745689),false,false,false,ElementFactories.AutodetectFactory,value);
			}
		}

		public bool?									EntryST				{
			get				{
				return GetBool(am.bkh(-420804629));
			}
			set				{
				SetBool(am.bkh(-420804629),value);
			}
		}

		public bool?									EntrySC				{
			get				{
				return GetBool(am.bkh(-420770801));
			}
			set				{
				SetBool(am.bkh(-420770801),value);
			}
		}

		#endregion
		
		#region Managed references
		
		/// <summary>
		/// Cached wrappers for the array entries. Each is filled on first read through its Entry
		/// property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double>			mEntryC		=null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double?>			mEntryO		=null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element>					mEntryPC	=null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element>					mEntryIC	=null;
		#endregion
		
		#region Managed entries
		
		/// <summary>
		/// Resets the four cached arrays after the base class clears its own state.
		/// </summary>
		public override void		ClearCache				()
		{
			base.ClearCache();
			mEntryC=null;
			mEntryO=null;
			mEntryPC=null;
			mEntryIC=null;
		}
		#endregion
	}
	/// <summary>
	/// Derives from Element and accepts only dictionary atoms. Subtype is its one required entry,
	/// and it must be one of a fixed list of names.
	/// </summary>
	public class D3DLightingSchemeElement	: Element {

		#region Constructors

		public			D3DLightingSchemeElement	()
		{
		}

		public			D3DLightingSchemeElement	(Atom atom,IndirectObject host) :this()
		{
			if(!Assign(atom,host))
				throw(new ArgumentException(am.bkh(-420744256)));
		}
		
		public			D3DLightingSchemeElement	(IndirectObject obj) :this()
		{
			if(!Assign(obj))
				throw(new ArgumentException(am.bkh(-420744436)));
		}
		
		public			D3DLightingSchemeElement	(Element relation,CreationOptions options=CreationOptions.Default) :this()
		{
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;

			Create(relation.Host);
		}
		
		#endregion

		#region Implementation

		public override bool		Assign						(Atom atom,IndirectObject host)
		{
			// Rejects non-dictionary atoms after base.Assign succeeds, in the same way as
			// D3DCrossSectionElement.
			return base.Assign(atom,host)&&Atom is DictAtom;
		}

		public override object		Clone						()
		{
			return Clone(this,Indirect);
		}

		internal override void		GetRequiredEntries			(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {am.bkh(-420772616)});
		}

		public override PDFVersion	GetEntryVersion				(string entry)
		{
			PDFVersion v=base.GetEntryVersion(entry);
			if(v!=0) return v;

			if(entry==am.bkh(-420760090)) v=PDFVersion.PDF10;
			else if(entry==am.bkh(-420772616)) v=PDFVersion.PDF10;

			return v;
		}

		public override void		Validate					(Validation validation)
		{
			try
			{
				if(validation.Start(this))
				{
				base.Validate(validation);

				ValidationContext=validation;

				#region Type
				validation.Start(am.bkh(-420760090));
				string val_Type=EntryType;

				if(val_Type!=am.bkh(-420804651)&&val_Type!=null) validation.ReportIncorrectEntryValue(val_Type);
				#endregion

				#region Subtype
				validation.Start(am.bkh(-420772616));
				string val_Subtype=EntrySubtype;
				if(val_Subtype==null) validation.ReportMissingRequiredEntry();
				// Subtype must match one of twelve accepted names. For example, a value outside
				// the list produces one incorrect-value report, while null skips this check
				// because it was already reported as missing.
				if(val_Subtype!=null
					&&val_Subtype!=am.bkh(-420804804)
					&&val_Subtype!=am.bkh(-420804818)
					&&val_Subtype!=am.bkh(-420746559)
					&&val_Subtype!=am.bkh(-420804840)
					&&val_Subtype!=am.bkh(-420804841)
					&&val_Subtype!=am.bkh(-420804862)
					&&val_Subtype!=am.bkh(-420804743)
					&&val_Subtype!=am.bkh(-420804747)
					&&val_Subtype!=am.bkh(-420804767)
					&&val_Subtype!=am.bkh(-420804769)
					&&val_Subtype!=am.bkh(-420804779)
					&&val_Subtype!=am.bkh(-420804797))
					validation.ReportIncorrectEntryValue(val_Subtype);
				#endregion

				}
			}
			catch(Exception ex)
			{
				validation.ReportException(this,ex);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		#endregion
	
		#region Entries

		public string									EntryType			{
			get				{
				return GetName(am.bkh(-420760090));
			}
			set				{
				SetName(am.bkh(-420760090),value);
			}
		}

		public string									EntrySubtype		{
			get				{
				return GetName(am.bkh(-420772616));
			}
			set				{
				SetName(am.bkh(-420772616),value);
			}
		}

		#endregion
		
		#region Managed entries
		
		/// <summary>
		/// There are no cached wrappers in this class, so clearing only delegates to the base
		/// class.
		/// </summary>
		public override void		ClearCache				()
		{
			base.ClearCache();
		}
		#endregion
	}
}
