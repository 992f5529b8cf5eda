/*
 * Wraps a PDF import-data action: S names the action type and F holds the file specification to
 * import. Constructors either bind to an existing atom or object, or create a new action in
 * another element's host. Validate runs the base action checks first, then requires S to be
 * ImportData and F to be present and valid. F is the only object entry, so it is the only one
 * cached and reset by ClearCache.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	
	public class ImportDataActionElement : ActionElement
	{
		/// <summary>
		/// Unlike the image XObject, this sets no Indirect value here, so the base default applies
		/// unless CreationOptions chooses one.
		/// </summary>
		public ImportDataActionElement() : base()
		{
		}
		
		public ImportDataActionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		
		public ImportDataActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		
		public ImportDataActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) {Indirect = true;}
			if (options == CreationOptions.Direct) {Indirect = false;}
			Create(relation.Host);
		}
		public override object Clone() { return Clone<ImportDataActionElement>(this, Indirect); }
		
		#region Entry Information
		
		#region General Info
		
		/// <summary>
		/// S and F are added after the base action's required keys.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				"S",
				"F",
			});
		}
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			var res = base.GetEntryVersion(entry);
			if (res != PDFVersion.Undefined) { return res; }
			switch (entry)
			{
				case "S": return PDFVersion.PDF10;
				case "F": return PDFVersion.PDF10;
				default: break;
			}
			return res;
		}
		#endregion
		#region Validation
		
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				
				#region inherited
				base.Validate(validation);
				#endregion
				#region Local
				
				ValidationContext = validation;
			validation.Start("S");
				// An absent S is reported once as missing, because the null case below keeps it
				// from also counting as a wrong value. Any other name, such as Launch, is reported
				// as incorrect.
				if (EntryS == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				switch (EntryS)
				{
					case "ImportData": case null: break;
					default: validation.ReportIncorrectEntryValue(EntryS); break;
				}
				validation.Start("F");
				// F is required, and when present its file specification validates itself under
				// the same Validation.
				if (EntryF == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (EntryF != null)
				{
					EntryF.Validate(validation);
				}
				#endregion
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		
		#endregion
		
		#region Entry Element Access
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;

		#region Type

		public string EntryS
		{
			get { return GetName("S"); }
			set { SetName("S", value); }
		}
		#endregion
		#region General Info

		public FileSpecificationElement EntryF
		{
			// The wrapper is built through FileSpecificationFactory on the first read that finds
			// F, and it is kept until ClearCache.
			get { if (mEntryF == null) { mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory); } return mEntryF; }
			set { mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value); }
		}
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
		}
		#endregion
		
		#endregion
	}
}
