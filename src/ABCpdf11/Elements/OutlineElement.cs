using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Outline dictionary. Items are specified via the First and Last entries.
	/// </summary>
	public class OutlineElement: Element
	{

        /// <summary>
        /// Initializes a new instance of the OutlineElement class.
        /// </summary>
		public OutlineElement()
		{
			// Outline roots default to indirect; the relation constructor can still override this
			// with CreationOptions.Direct.
			Indirect = true;
		}


		/// <summary>
		/// Initializes a new instance of the OutlineElement class with the specified atom.
		/// </summary>
		/// <param name="atom">Wrapped atom.</param>
		/// <param name="host">Atom's host.</param>
		/// <exception cref="System.ArgumentException">atom cannot be inserted into specified Host.</exception>
		
		public OutlineElement(Atom atom, IndirectObject host) : this()
		{
			// Assign rejects any atom that is not a dictionary, so a wrong atom type surfaces here
			// as an ArgumentException.
			if (!Assign(atom, host))
				throw new ArgumentException(XRef.CantAddAtom);
		}


		/// <summary>
		/// Initializes a new instance of the OutlineElement class with the specified indirect object.
		/// </summary>
		/// <param name="obj">Indirect object wrapped.</param>
		/// <exception cref="System.ArgumentException">obj cannot be inserted into its Host.</exception>
		
		public OutlineElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRef.CantAddObject);
		}


		/// <summary>
		/// Initializes a new instance of the OutlineElement class.
		/// </summary>
		/// <param name="relation">relation's host receives the new element.</param>
		/// <param name="options">Options controlling the relocation.</param>
		
		public OutlineElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit options change the flag; Default keeps the indirect setting from
			// the parameterless constructor.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}


		/// <summary>
		/// Associates OutlineElement with matching atom.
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
			return Clone<OutlineElement>(this, Indirect);
		}

		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// First, Last and Count are required, appended after the inherited entries.
			entries.AddRange(new string[] {"First", "Last", "Count"});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base class versions take precedence; Type, First, Last and Count are resolved only
			// when the base reports Unknown.
			var v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown)
				return v;
			if (entry == "Type" || entry == "First" || entry == "Last" || entry == "Count")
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
				// is skipped, so linked items are not revisited.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				var v_Type = EntryType;
				// Type may be absent; a present value other than Outlines is reported.
				if (v_Type != "Outlines" && v_Type != null)
					validation.ReportIncorrectEntryValue(v_Type);
				validation.Start("First");
				var v_First = EntryFirst;
				if (v_First != null)
				{
					// First must be an indirect reference; a direct dictionary is reported but its
					// contents are still validated.
					if (v_First.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					// The child validates with the same Validation object, so its reports join
					// this pass.
					v_First.Validate(validation);
				}
				validation.Start("Last");
				var v_Last = EntryLast;
				if (v_Last != null)
				{
					// Last has the same rule as First: a direct dictionary is reported, then
					// validated anyway.
					if (v_Last.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					v_Last.Validate(validation);
				}
				validation.Start("Count");
				// Count is read without a value check, so any integer or none passes.
				var v_Count = EntryCount;
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}


		/// <summary>
		/// Type entry, a name.
		/// </summary>

		
		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}


		/// <summary>
		/// First
		/// ValueType:ElementType
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryFirst;

		public OutlineItemElement EntryFirst
		{
			get
			{
				// Cached after the first read; ClearCache drops the cache so the next get reads
				// the dictionary again.
				if (mEntryFirst == null)
					mEntryFirst = GetElement<OutlineItemElement>("First", true, null);
				return mEntryFirst;
			}
			set
			{
				// The setter returns the element now stored in First, which replaces the cached
				// one.
				mEntryFirst = SetElement("First", true, null, value);
			}
		}


		/// <summary>
		/// Last
		/// ValueType:ElementType
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryLast;

		public OutlineItemElement EntryLast
		{
			get
			{
				if (mEntryLast == null)
					mEntryLast = GetElement<OutlineItemElement>("Last", true, null);
				return mEntryLast;
			}
			set
			{
				// The setter returns the element now stored in Last, which replaces the cached
				// one.
				mEntryLast = SetElement("Last", true, null, value);
			}
		}


		/// <summary>
		/// Count
		/// ValueType:NumberType
		/// </summary>
		
		public int? EntryCount
		{
			get
			{
				// The nullable result is null when Count is absent.
				return GetNum("Count");
			}
			set
			{
				SetNum("Count", value);
			}
		}


		/// <summary>
		/// Clears state to reflect the underlying dictionary.
		/// </summary>
		
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached items are dropped so First and Last are read again from the dictionary.
			mEntryFirst = null;
			mEntryLast = null;
		}
		
	}
}
