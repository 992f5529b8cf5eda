/*
 * Wraps a 3D units dictionary whose nine entries come in three groups, TSm/TSn/TU, USm/USn/UU and
 * DSm/DSn/DU, each group a pair of real numbers plus a string. Binding accepts only a dictionary
 * atom, and the properties read and write the dictionary directly with no cached state. Validate
 * reads each entry under its own label, and GetEntryVersion marks all nine as PDF17Extension3.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class D3DUnitsElement : Element
	{
		/// <summary>
		/// No Indirect default is set here, so the Default creation option leaves the base setting
		/// unchanged.
		/// </summary>
		public D3DUnitsElement()
		{
		}

		public D3DUnitsElement(Atom atom, IndirectObject host) :
			this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Incorrect element type");
		}

		public D3DUnitsElement(IndirectObject obj) :
			this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Incorrect element type");
		}

		public D3DUnitsElement(Element relation, CreationOptions options = CreationOptions.Default) :
			this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Requires a dictionary atom; any other atom makes the binding constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10)
				return version;
			// Applies only when the base reports PDF10; TU then becomes PDF17Extension3, while an
			// unlisted key stays PDF10.
			switch (entry)
			{
				case "TSm":
				case "TSn":
				case "TU":
				case "USm":
				case "USn":
				case "UU":
				case "DSm":
				case "DSn":
				case "DU":
					version = PDFVersion.PDF17Extension3;
					break;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				// Each entry is read under its own label, so an exception thrown while reading one
				// is reported by the catch below against this element.
				validation.Start("TSm");
				var self_TSm = EntryTSm;

				validation.Start("TSn");
				var self_TSn = EntryTSn;

				validation.Start("TU");
				var self_TU = EntryTU;

				validation.Start("USm");
				var self_USm = EntryUSm;

				validation.Start("USn");
				var self_USn = EntryUSn;

				validation.Start("UU");
				var self_UU = EntryUU;

				validation.Start("DSm");
				var self_DSm = EntryDSm;

				validation.Start("DSn");
				var self_DSn = EntryDSn;

				validation.Start("DU");
				var self_DU = EntryDU;

			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public double? EntryTSm
		{
			get { return GetReal("TSm"); }
			set { SetReal("TSm", value); }
		}

		public double? EntryTSn
		{
			get { return GetReal("TSn"); }
			set { SetReal("TSn", value); }
		}

		public string EntryTU
		{
			get { return GetString("TU"); }
			set { SetString("TU", value); }
		}

		public double? EntryUSm
		{
			get { return GetReal("USm"); }
			set { SetReal("USm", value); }
		}

		public double? EntryUSn
		{
			get { return GetReal("USn"); }
			set { SetReal("USn", value); }
		}

		public string EntryUU
		{
			get { return GetString("UU"); }
			set { SetString("UU", value); }
		}

		public double? EntryDSm
		{
			get { return GetReal("DSm"); }
			set { SetReal("DSm", value); }
		}

		public double? EntryDSn
		{
			get { return GetReal("DSn"); }
			set { SetReal("DSn", value); }
		}

		public string EntryDU
		{
			get { return GetString("DU"); }
			set { SetString("DU", value); }
		}

		public override void ClearCache()
		{
			// No entries are cached in this class, so clearing defers to the base alone.
			base.ClearCache();
		}

	}
}
