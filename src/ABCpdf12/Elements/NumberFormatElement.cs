using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using am = WebAlvetor.AntiManipulation;
namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Summary description for NumberFormatElement.
	/// </summary>
	public class NumberFormatElement : Element
	{
		/// <summary>
		/// NumberFormatElement leaves Indirect at its default, unlike the navigator and number tree
		/// nodes.
		/// </summary>
		public NumberFormatElement()
		{
		}
		public NumberFormatElement(Atom atom,IndirectObject host) : this()
		{
			if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));//Invalid atom type				
		}
		public NumberFormatElement(IndirectObject obj) : this()
		{
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));//Invalid IndirectObject
		}
		public NumberFormatElement(Element relation,CreationOptions options=CreationOptions.Default) : this()
		{
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		
		public override bool Assign(Atom atom,IndirectObject host)
		{
			// Number formats must be dictionaries; other atom types are rejected.
			return base.Assign(atom,host) && Atom as DictAtom!=null;
		}
		public override object Clone() { return Element.Clone<NumberFormatElement>(this,Indirect); }
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries (entries);
			// U and C are the entries Validate reports as missing.
			entries.AddRange(new string[] {am.bkh(-420743917),am.bkh(-420743548)});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version=base.GetEntryVersion(entry);
			if(version!=PDFVersion.None) return version;
			// Every number format key is available from PDF 1.0; other keys fall back to None.
			if(entry==am.bkh(-420760090)/*Type*/ || entry==am.bkh(-420743917)/*U*/ || entry==am.bkh(-420743548)/*C*/ ||
				entry==am.bkh(-420757864)/*F*/ || entry==am.bkh(-420743909)/*D*/ || entry==am.bkh(-420795949)/*FD*/ ||
				entry==am.bkh(-420796262)/*RT*/ || entry==am.bkh(-420746514)/*RD*/ || entry==am.bkh(-420769867)/*PS*/ ||
				entry==am.bkh(-420796911)/*SS*/ || entry==am.bkh(-420747089)/*O*/) version=PDFVersion.PDF10;
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext=validation;
				validation.Start(am.bkh(-420760090));
#pragma warning disable 168
				string type=this.EntryType;
				if(type==am.bkh(-420794183) || type==null) {}
				else validation.ReportIncorrectEntryValue(type);
#pragma warning restore 168
				validation.Start(am.bkh(-420743917));
				if(this.EntryU==null)validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420743548));
				// C is nullable, so an absent or non-numeric factor shows up as no value and
				// counts as missing.
				if(!this.EntryC.HasValue)validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420757864));
#pragma warning disable 168
				string f=this.EntryF;
				// F accepts four names or no entry; any other name is reported.
				if(f==am.bkh(-420743909) || f==am.bkh(-420757864) || f==am.bkh(-420750981) || f==am.bkh(-420746848) || f==null) {}
				else validation.ReportIncorrectEntryValue(f);
#pragma warning restore 168
				validation.Start(am.bkh(-420743909));
#pragma warning disable 168
				int? d=this.EntryD;
#pragma warning restore 168
				// D must be positive; a null D compares false here and passes, so 0 or -3 are
				// reported but a missing D is not.
				if(d<1) validation.ReportIncorrectEntryValue(d.ToString());
				validation.Start(am.bkh(-420795949));
#pragma warning disable 168
				bool? fd=this.EntryFD;
#pragma warning restore 168
				validation.Start(am.bkh(-420796262));
#pragma warning disable 168
				string rt=this.EntryRT;
#pragma warning restore 168
				validation.Start(am.bkh(-420746514));
#pragma warning disable 168
				string rd=this.EntryRD;
#pragma warning restore 168
				validation.Start(am.bkh(-420769867));
#pragma warning disable 168
				string ps=this.EntryPS;
#pragma warning restore 168
				validation.Start(am.bkh(-420796911));
#pragma warning disable 168
				string ss=this.EntrySS;
#pragma warning restore 168
				validation.Start(am.bkh(-420747089));
#pragma warning disable 168
				string o=this.EntryO;
				// O accepts one of two names or no entry.
				if(o==am.bkh(-420750033) || o==am.bkh(-420773322) || o==null) {}
				else validation.ReportIncorrectEntryValue(o);
#pragma warning restore 168
			}
			catch(Exception e)
			{
				validation.ReportException(this,e);
			}
			finally
			{
				this.ValidationContext=null;
				validation.Finish(this);
			}
		}
		/*
			/Type   name   optional 

			The type of PDF object that this dictionary describes.
		*/
		public string EntryType
		{
			get { return this.GetName(am.bkh(-420760090));/*Type*/ }
			set { this.SetName(am.bkh(-420760090),value);/*Type*/}
		}
		/*
			/U   string   required 

			The label used to display the units. 
		*/
		public string EntryU
		{
			get { return this.GetString(am.bkh(-420743917));/*U*/ }
			set { this.SetString(am.bkh(-420743917),value);/*U*/}
		}
		/*
			/C   number   required 

			The conversion factor used to multiply a value in partial units of the previous number format 
			to obtain a value in the units of this number format. 
		*/
		public double? EntryC
		{
			get { return this.GetReal(am.bkh(-420743548));/*C*/ }
			set { this.SetReal(am.bkh(-420743548),value);/*C*/}
		}
		/*
			/F   name   optional 

			The manner in which fractional values are displayed; one of four permitted names. 
		*/
		public string EntryF
		{
			get { return this.GetName(am.bkh(-420757864));/*F*/ }
			set { this.SetName(am.bkh(-420757864),value);/*F*/}
		}
		/*
			/D   integer   optional 

			A positive integer giving the precision or denominator of a fractional amount. 
		*/
		public int? EntryD
		{
			get { return this.GetNum(am.bkh(-420743909));/*D*/ }
			set { this.SetNum(am.bkh(-420743909),value);/*D*/}
		}
		/*
			/FD   boolean   optional 

			A flag indicating whether fractional values are displayed without adjustment. 
		*/
		public bool? EntryFD
		{
			get { return this.GetBool(am.bkh(-420795949));/*FD*/ }
			set { this.SetBool(am.bkh(-420795949),value);/*FD*/}
		}
		/*
			/RT   string   optional 

			Text used between orders of thousands in display of numerical values. 
		*/
		public string EntryRT
		{
			get { return this.GetString(am.bkh(-420796262));/*RT*/ }
			set { this.SetString(am.bkh(-420796262),value);/*RT*/}
		}
		/*
			/RD   string   optional 

			Text to be used as the decimal position in displaying numerical values. 
		*/
		public string EntryRD
		{
			get { return this.GetString(am.bkh(-420746514));/*RD*/ }
			set { this.SetString(am.bkh(-420746514),value);/*RD*/}
		}
		/*
			/PS   string   optional 

			Text to be concatenated to the left of the label. 
		*/
		public string EntryPS
		{
			get { return this.GetString(am.bkh(-420769867));/*PS*/ }
			set { this.SetString(am.bkh(-420769867),value);/*PS*/}
		}
		/*
			/SS   string   optional 

			Text to be concatenated after the label. 
		*/
		public string EntrySS
		{
			get { return this.GetString(am.bkh(-420796911));/*SS*/ }
			set { this.SetString(am.bkh(-420796911),value);/*SS*/}
		}
		/*
			/O   name   optional 

			The position of the label relative to the number; one of two permitted names. 
		*/
		public string EntryO
		{
			get { return this.GetName(am.bkh(-420747089));/*O*/ }
			set { this.SetName(am.bkh(-420747089),value);/*O*/}
		}
		/// <summary>
		/// No entries are cached here, so only the base cache needs clearing.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache ();
		}
	}
}
