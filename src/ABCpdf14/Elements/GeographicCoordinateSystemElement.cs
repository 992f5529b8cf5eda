/*
 * Wraps a geographic coordinate system dictionary that holds a Type name, an EPSG code and a WKT
 * string, and accepts only dictionary atoms on assignment. All three keys report PDF17Extension3
 * as their version. Validate requires Type to be GEOGCS and only reads EPSG and WKT. No
 * sub-objects are cached, so ClearCache only defers to the base.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	public class GeographicCoordinateSystemElement : Element
	{
		#region Protected Internal
		#endregion

		public GeographicCoordinateSystemElement() : base()
		{
		}
		public GeographicCoordinateSystemElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException("unable to assign to hosting object"/*@*/);
		}
		public GeographicCoordinateSystemElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("unable to assign indirect object"/*@*/);
		}
		/// <summary>
		/// Creates a new dictionary in relation's host. CreationOptions.Default keeps the default
		/// placement of the parameterless constructor.
		/// </summary>
		public GeographicCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// A non-dictionary atom makes this return false even when base assignment succeeded,
			// and the atom and host constructor then throws.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<GeographicCoordinateSystemElement>(this, Indirect);
		}

		#region Internal
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { 
				"Type"/*@1904*/
			});
		}
		#endregion

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0) return result;
			// The three keys share one version; a nonzero base result is returned first and takes
			// precedence.
			if (entry == "Type"/*@1904*/ || entry == "EPSG"/*@70139*/ || entry == "WKT"/*@71819*/) result = PDFVersion.PDF17Extension3;
			return result;
		} // GetEntryVersion

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still runs finally, so Finish is called.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type"/*@1904*/);
				{
					string value = EntryType;
					if (value == null) validation.ReportMissingRequiredEntry();
					// A missing Type is reported only once, as missing: the null clause keeps it
					// from also being reported as an incorrect value. For example, Type GEOCS is
					// reported as incorrect, while GEOGCS passes.
					if (!(value == "GEOGCS"/*@358*/ || value == null)) validation.ReportIncorrectEntryValue(value);
				}
				validation.Start("EPSG"/*@70139*/);
				{
					var value = EntryEPSG;
				}
				validation.Start("WKT"/*@71819*/);
				{
					var value = EntryWKT;
				}
				return;
			}
			catch (System.Exception ex)
			{
				// Any exception raised while checking is reported against this element, and
				// ValidationContext is still cleared in finally.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		} // Validate
		#region Public Accessors
		public string EntryType
		{
			get => GetName("Type"/*@1904*/);
			set => SetName("Type"/*@1904*/, value);
		}
		public int? EntryEPSG
		{
			get => GetNum("EPSG"/*@70139*/);
			set => SetNum("EPSG"/*@70139*/, value);
		}
		public string EntryWKT
		{
			get => GetString("WKT"/*@71819*/);
			set => SetString("WKT"/*@71819*/, value);
		}
		#endregion
		public override void ClearCache()
		{
			base.ClearCache();
		} // ClearCache
	} // GeographicCoordinateSystemElement
}
