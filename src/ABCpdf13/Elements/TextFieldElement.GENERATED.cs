/*
 * Models a field dictionary that adds one entry, DataPrep, read and written as a nullable real
 * number. The version lookup lets the base class answer first and falls back to its own table only
 * for DataPrep. Validate runs the base checks, then reads DataPrep inside a Start/Finish bracket
 * that sets and clears ValidationContext.
 */
using System;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public partial class TextFieldElement : FieldElement
	{
		public TextFieldElement()
		{
			Indirect = true;
		}
		public TextFieldElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Names.ExceptionElementParse);
		}
		public TextFieldElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Names.ExceptionObjectParse);
		}
		/// <summary>
		/// relation supplies the Host passed to Create and must be non-null. With
		/// CreationOptions.Default, Indirect stays true as set by this(); Direct turns it off.
		/// </summary>
		public TextFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#region ICloneable
		public override System.Object Clone()
		{
			return Element.Clone<TextFieldElement>(this, Indirect);
		}
		#endregion
		#region Element
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A version from the base class wins, so DataPrep maps to PDF17Extension3 only when
			// the base reports None for it.
			if (version != PDFVersion.None)
				return version;
			switch(entry)
			{
				case Names.Key_DataPrep:
					return PDFVersion.PDF17Extension3;
				default:
				break;
			}
			return PDFVersion.None;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// 'DataPrep'
				validation.Start(Names.Key_DataPrep);
				double? _entryDataPrep = EntryDataPrep;
			}
			catch(Exception e)
			{
				 validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Public Properties
		public double? EntryDataPrep
		{
			get { return GetReal(Names.Key_DataPrep); }
			set { SetReal(Names.Key_DataPrep, value); }
		}
		#endregion
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
