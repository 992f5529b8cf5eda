using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Optional content usage dictionary holding the zoom range.
	/// </summary>
	public class OptionalContentUsageZoomElement: Element
	{

		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageZoomElement class.
		/// </summary>
		
		public OptionalContentUsageZoomElement()
		{
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageZoomElement class with the specified atom.
		/// </summary>
		/// <param name="atom">Wrapped atom.</param>
		/// <param name="host">Atom's host.</param>
		/// <exception cref="System.ArgumentException">atom cannot be inserted into specified Host.</exception>
		
		public OptionalContentUsageZoomElement(Atom atom, IndirectObject host) : this()
		{
			// Assign rejects any atom that is not a dictionary, so a wrong atom type surfaces here
			// as an ArgumentException.
			if (!Assign(atom, host))
				throw new ArgumentException(XRef.CantAddAtom);
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageZoomElement class with the specified indirect object.
		/// </summary>
		/// <param name="obj">Indirect object wrapped.</param>
		/// <exception cref="System.ArgumentException">obj cannot be inserted into its Host.</exception>
		
		public OptionalContentUsageZoomElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRef.CantAddObject);
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageZoomElement class.
		/// </summary>
		/// <param name="relation">relation's host receives the new element.</param>
		/// <param name="options">Options controlling the relocation.</param>
		
		public OptionalContentUsageZoomElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options change the flag; Default keeps the
			// constructor's setting.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}


		/// <summary>
		/// Associates OptionalContentUsageZoomElement with matching atom.
		/// </summary>
		/// <param name="atom">Atom to take.</param>
		/// <param name="host">IndirectObject in which atom is contained.</param>
		/// <returns>True if atom could be assigned, False otherwise.</returns>
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Base assignment must succeed and the resulting atom must be a dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates the same kind of element as this one.
		/// </summary>
		/// <returns>New element with data copied from this one.</returns>
		
		public override object Clone()
		{
			return Clone<OptionalContentUsageZoomElement>(this, Indirect);
		}

		
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base class versions take precedence; the two limit entries are resolved only when
			// the base reports Unknown.
			var v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown)
				return v;
			if (entry == "min" || entry == "max")
				v = PDFVersion.PDF10;
			return v;
		}


		/// <summary>
		/// Validates the integrity of this element.
		/// </summary>
		/// <param name="validation">Used to manage validation context, and report results.</param>
		
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false this element has already been handled in this pass and
				// is skipped.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("min");
				// Both limits are read without range or order checks, so any number, or none,
				// passes validation.
				var v_min = EntryMin;
				validation.Start("max");
				var v_Max = EntryMax;
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}


		/// <summary>
		/// Lower zoom limit, an optional number.
		/// </summary>
		
		public double? EntryMin
		{
			get
			{
				// The nullable result is null when the entry is absent.
				return GetReal("min");
			}
			set
			{
				SetReal("min", value);
			}
		}


		/// <summary>
		/// Upper zoom limit, an optional number.
		/// </summary>
		
		public double? EntryMax
		{
			get
			{
				return GetReal("max");
			}
			set
			{
				SetReal("max", value);
			}
		}


		/// <summary>
		/// Clears state to reflect the underlying dictionary.
		/// </summary>
		
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}
}
