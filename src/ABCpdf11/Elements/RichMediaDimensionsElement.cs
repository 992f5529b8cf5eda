/*
 * Wraps a dictionary of three optional real numbers, Default, Max and Min, each read and written
 * directly with no caching. Validate only reads each value under its own entry name.
 */
using System;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class RichMediaDimensionsElement : Element
	{
		public RichMediaDimensionsElement() : base()
		{
		}

		public RichMediaDimensionsElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		public RichMediaDimensionsElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		public RichMediaDimensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		override public bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		override public object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch (entry)
			{
				case "Default":
					return PDFVersion.PDF17Extension3;
				case "Max":
					return PDFVersion.PDF17Extension3;
				case "Min":
					return PDFVersion.PDF17Extension3;
				default:
					break;
			}
			return PDFVersion.None;
		}

		override public void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Default");
				// The values are read but not compared: this method makes no range or ordering
				// check, so Min 5 with Max 2 raises nothing here. A failure while reading is
				// caught and sent to ReportException.
				Double? entry_Default = EntryDefault;

				validation.Start("Max");
				Double? entry_Max = EntryMax;

				validation.Start("Min");
				Double? entry_Min = EntryMin;

			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public Double? EntryDefault
		{
			// Reads come back as Double?, so callers must handle null as well as a number.
			get { return GetReal("Default"); }
			set { SetReal("Default", value); }
		}

		public Double? EntryMax
		{
			get { return GetReal("Max"); }
			set { SetReal("Max", value); }
		}

		public Double? EntryMin
		{
			get { return GetReal("Min"); }
			set { SetReal("Min", value); }
		}

		override public void ClearCache()
		{
			// With no cached fields, only the base cache is cleared.
			base.ClearCache();
		}
	}
}
