/*
 * Wraps an action dictionary with two checked entries: EntryS must equal one fixed name, and
 * EntryF must hold a file specification. Only EntryF is cached here, and ClearCache drops that
 * cache after the base class clears its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
namespace WebAlvetor.ABCpdf13.Elements {
	public class ImportDataActionElement: ActionElement {
		/// <summary>
		/// Unlike the image element, this constructor leaves Indirect untouched, so only the
		/// CreationOptions of the relation constructor change it.
		/// </summary>
		public ImportDataActionElement() { }
		public ImportDataActionElement(Atom atom,Objects.IndirectObject host):this() { if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256)); }
		public ImportDataActionElement(Objects.IndirectObject obj):this() { if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public ImportDataActionElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		public override object Clone() { return Clone(this,Indirect); }
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420750033),
				am.bkh(-420757864)
			});
		}
		/// <summary>
		/// Both of this type's keys map to PDF10, and only when the base class returns None for
		/// them.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			if(result!=PDFVersion.None) return result;
			if(entry==am.bkh(-420750033)) return PDFVersion.PDF10;
			if(entry==am.bkh(-420757864)) return PDFVersion.PDF10;
			return result;
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkh(-420750033));
				string temp_string;
				temp_string=EntryS;
				// A null value is reported once, as missing, and the null guard stops a second
				// report as an incorrect value.
				if(temp_string==null) validation.ReportMissingRequiredEntry();
				if(temp_string!=am.bkh(-420744181) && temp_string!=null) validation.ReportIncorrectEntryValue(temp_string);
				
				validation.Start(am.bkh(-420757864));
				FileSpecificationElement temp_fse;
				temp_fse=EntryF;
				// A missing file specification is reported, and a present one validates itself
				// through its own rules.
				if(temp_fse==null) validation.ReportMissingRequiredEntry();
				if(temp_fse!=null) temp_fse.Validate(validation);
				} catch(Exception ex) {
					validation.ReportException(this,ex);
				} finally {
					ValidationContext=null;validation.Finish(this);
				}
		}
			/// <summary>
			/// Cache for EntryF, built by FileSpecificationFactory on first read.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntryF;
		public FileSpecificationElement EntryF { 
			get { return mEntryF ?? (mEntryF=GetElement<FileSpecificationElement>(am.bkh(-420757864),false,ElementFactories.FileSpecificationFactory));	}
			set { mEntryF=SetElement<FileSpecificationElement>(am.bkh(-420757864),false,ElementFactories.FileSpecificationFactory,value); } }
		public override void ClearCache() { base.ClearCache(); mEntryF=null; }
	}
}
