/*
 * Wraps a RichMedia animation dictionary with four entries held directly in it: the names Type and
 * Subtype, the integer PlayCount and the real number Speed. The class keeps no wrapper fields, so
 * each property reads or writes the stored value on every call and ClearCache only clears the base
 * cache. Validate checks Type and Subtype against fixed names and reports a Speed of zero or less,
 * sending problems to the Validation object instead of throwing.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	// 1103 RichMedia Animation
	// August 2011 late addition
	public class RichMediaAnimationElement : Element
	{
		#region construction/initialization
		public RichMediaAnimationElement() : base()
		{
		}

		public RichMediaAnimationElement(Atom atom, IndirectObject host) : this()
		{	
			// Throws ArgumentException when Assign refuses the atom, which happens for any atom
			// that is not a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid atom.");
		}
		
		public RichMediaAnimationElement(IndirectObject obj) : this()
		{	
			if (!Assign(obj))
				throw new ArgumentException("Invalid atom.");
		}
	
		public RichMediaAnimationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// handle indirect
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// then elements
			Create(relation.Host);
		}

		// initialize an element (if appropriate) from an element
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Accepts the atom only when the base assignment succeeds and the atom is a DictAtom.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		#endregion construction/initialization

		#region public object overrides
		public override object Clone()
		{
			return Element.Clone<RichMediaAnimationElement>(this, Indirect);
		}
		#endregion public object overrides

		#region public methods
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer comes first; the four entries handled here all map to
			// PDF17Extension3.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.NA) return ver;
			
			switch (entry)
			{
				case "Type": return PDFVersion.PDF17Extension3;
				case "Subtype": return PDFVersion.PDF17Extension3;
				case "PlayCount": return PDFVersion.PDF17Extension3;
				case "Speed": return PDFVersion.PDF17Extension3;

				default: return PDFVersion.NA;
			}
		}
		// validation
		public override void Validate(Validation validation)
		{
			try
			{
				// Even when Start declines the element, the finally block still clears the context
				// and calls Finish.
				if (!validation.Start(this)) return;
				// base validation
				base.Validate(validation);
				// our state
				ValidationContext = validation;
				// Type - optional, must be name "RichMediaAnimation"
                validation.Start("Type");
				string Type = EntryType;
                // A missing Type passes; a present name other than RichMediaAnimation is reported.
                if (Type != null && Type != "RichMediaAnimation") validation.ReportIncorrectEntryValue(Type);
				// Subtype - must be one of the animation styles
				validation.Start("Subtype");
				string Subtype = EntrySubtype;
                // A missing Subtype passes; only a present value other than None, Linear or
                // Oscillating is reported.
                if (Subtype != "None" && Subtype != "Linear" && Subtype != "Oscillating" && Subtype != null) validation.ReportIncorrectEntryValue(Subtype);
				// PlayCount - optional
				validation.Start("PlayCount");
				// PlayCount is only read; if reading it throws, the catch reports it.
				_ = EntryPlayCount;
				// Speed - optional
				validation.Start("Speed");
				double? Speed = EntrySpeed;
                // This is a lifted comparison on double?. A missing Speed gives null, the
                // comparison is false and nothing is reported. Speed 0 or -1.5 is reported with
                // Speed.ToString().
                if (Speed <= 0) validation.ReportIncorrectEntryValue(Speed.ToString());
			}
			catch (System.Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Runs on every exit path.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion public methods

		#region public properties
		//string
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		//string
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}
		// integer
		public int? EntryPlayCount
		{
			// These accessors pass straight to GetNum/SetNum and GetReal/SetReal, with no caching
			// in between.
			get { return GetNum("PlayCount"); }
			set { SetNum("PlayCount", value); }
		}
		// number
		public double? EntrySpeed
		{
			get { return GetReal("Speed"); }
			set { SetReal("Speed", value); }
		}
		#endregion public properties

		#region public overrides
		/// <summary>
		/// Only the base cache needs clearing, since this class keeps no cached wrappers of its
		/// own.
		/// </summary>
		public override void ClearCache()
		{
			// super
			base.ClearCache();
		}
		#endregion public overrides

		#region factory management
		#endregion factory management
	}
}
