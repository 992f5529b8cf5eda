using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public partial class TimespanElement : Element
	{
		/// <summary>
		/// A timespan keeps the default indirect setting of its base class.
		/// </summary>
		public TimespanElement()
		{
		}
		public TimespanElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Names.ExceptionElementParse);
		}
		public TimespanElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Names.ExceptionObjectParse);
		}
		public TimespanElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#region Element
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assign fails unless the atom is a dictionary, so a constructor given any other atom
			// throws.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion
		#region ICloneable
		public override System.Object Clone()
		{
			return Element.Clone<TimespanElement>(this, Indirect);
		}
		#endregion
		#region Element
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and V are required; Type is optional.
			entries.AddRange(new[]{Names.Key_S, Names.Key_V});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch(entry)
			{
				case Names.Key_Type:
					return PDFVersion.PDF10;
				case Names.Key_S:
					return PDFVersion.PDF10;
				case Names.Key_V:
					return PDFVersion.PDF10;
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
				// 'Type'
				validation.Start(Names.Key_Type);
				string _entryType = EntryType;
				// Timespan
				if (_entryType != Names.Value_Timespan && _entryType != null)
					validation.ReportIncorrectEntryValue(_entryType);
				// 'S'
				validation.Start(Names.Key_S);
				string _entryS = EntryS;
				// Missing and incorrect S values are reported separately, so null is never
				// reported twice.
				if (_entryS == null)
					validation.ReportMissingRequiredEntry();
				// S
				if (_entryS != Names.Key_S && _entryS != null)
					validation.ReportIncorrectEntryValue(_entryS);
				// 'V'
				validation.Start(Names.Key_V);
				double? _entryV = EntryV;
				// V has no default, so an absent value is always reported.
				if (_entryV == null)
					validation.ReportMissingRequiredEntry();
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
		/// <summary>
		/// <para>
		/// The type of PDF object that this dictionary describes; if present, shall be Timespan.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// <list type="bullet">
		/// <item><description><para>Timespan</para></description></item>
		/// </list>
		/// </para>
		/// </remarks>
		public string EntryType
		{
			get { return GetName(Names.Key_Type); }
			set { SetName(Names.Key_Type, value); }
		}
		/// <summary>
		/// <para>
		/// The subtype of a timespan dictionary, describing the timebase of the timespan.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Required.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// <list type="bullet">
		/// <item><description><para>S</para></description></item>
		/// </list>
		/// </para>
		/// </remarks>
		public string EntryS
		{
			get { return GetName(Names.Key_S); }
			set { SetName(Names.Key_S, value); }
		}
		/// <summary>
		/// <para>
		/// The end point of the timespan.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Required (shall have no default value).
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// This integer/float value is represented in different ways depending upon S.
		/// </para>
		/// </remarks>
		public double? EntryV
		{
			// V is read as a real number, so an integer is returned as a double; null means
			// absent.
			get { return GetReal(Names.Key_V); }
			set { SetReal(Names.Key_V, value); }
		}
		#endregion
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
