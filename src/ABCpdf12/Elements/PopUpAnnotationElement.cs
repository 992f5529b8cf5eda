using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Matrices;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Interactive;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents the pop-up annotation.
	/// </summary>
	public class PopUpAnnotationElement : AnnotationElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PopUpAnnotationElement"/> class.
		/// </summary>
		public PopUpAnnotationElement()
		{
			// New pop-ups default to indirect objects; only the relation constructor with
			// CreationOptions.Direct changes that.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PopUpAnnotationElement"/> class.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public PopUpAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if ( !Assign(atom, host) ) throw new System.ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PopUpAnnotationElement"/> class.
		/// </summary>
		/// <param name="obj">The obj (must be in a GlobalContext).</param>
		public PopUpAnnotationElement(IndirectObject obj) : this()
		{
			// Assign failing means the object cannot back a pop-up; an ArgumentException is thrown
			// at once.
			if ( !Assign(obj) ) throw new System.ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PopUpAnnotationElement"/> class.
		/// </summary>
		/// <param name="relation">The element used to determined the GlobalContext and CreationOptions.</param>
		/// <param name="options">The options.</param>
		public PopUpAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create(relation.Host);
		}
		#region Runtime

		/// <summary>
		/// Cached parent wrapper; it is cleared in ClearCache so a changed dictionary is reread.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AnnotationElement mEntryParent;
		/// <summary>
		/// Gets or sets the entry parent.
		/// </summary>
		public AnnotationElement EntryParent { get { if ( mEntryParent == null ) mEntryParent = GetElement<AnnotationElement>(am.bkh(-420760770), true); return mEntryParent; } set { mEntryParent = SetElement<AnnotationElement>(am.bkh(-420760770), true, null, value);} }

		/// <summary>
		/// Returns a new <see cref="PopUpAnnotationElement"/> that is an copy of the original.
		/// </summary>
		public override object Clone()
		{
			return Clone<PopUpAnnotationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420772616) });
		}
		/// <summary>
		/// Base versions take precedence; the three entries below were all introduced in PDF 1.0.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if ( result != PDFVersion.Unknown ) return result;
			if ( entry == am.bkh(-420772616) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420760770) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420797895) ) return PDFVersion.PDF10;

			return result;
		}

		/// <summary>
		/// Validates the element using the specified validation.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if ( !validation.Start(this) ) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420772616));
				string sSubtype = EntrySubtype;
				if ( sSubtype == null ) validation.ReportMissingRequiredEntry();
				// Only a present but different subtype is reported here; a missing one was already
				// reported above.
				if ( sSubtype != am.bkh(-420743175) && sSubtype != null ) validation.ReportIncorrectEntryValue(sSubtype);
				
				validation.Start(am.bkh(-420760770));
				AnnotationElement obParent = EntryParent;
				if ( obParent != null )
				{
					// The parent must be referenced indirectly; a direct parent is reported, and
					// it is still validated either way.
					if ( obParent.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					obParent.Validate(validation);
				}
				
				validation.Start(am.bkh(-420797895));
				// The value is only read, so a non-boolean entry surfaces through the getter, not
				// through an explicit check.
				bool? obOpen = EntryOpen;
			}
			catch (System.Exception ex)	{ validation.ReportException(this, ex); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		/// <summary>
		/// Gets or sets the open.
		/// </summary>
		/// <value>The open.</value>
		public bool? EntryOpen { get { return GetBool(am.bkh(-420797895)); } set { SetBool(am.bkh(-420797895), value); } }
		#endregion
		#region Cache
		/// <summary>
		/// Clears the cached parent so it is looked up again on next access.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryParent = null;
		}
		#endregion
	}
}
