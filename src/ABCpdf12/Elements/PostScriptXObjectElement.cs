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
	/// Represents the postscript XObject.
	/// </summary>
	public class PostScriptXObjectElement : XObjectElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PostScriptXObjectElement"/> class.
		/// </summary>
		public PostScriptXObjectElement()
		{
			// Defaults to indirect; the relation constructor can switch this to direct.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PostScriptXObjectElement"/> class.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public PostScriptXObjectElement(Atom atom, IndirectObject host) : this()
		{
			if ( !Assign(atom, host) ) throw new System.ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PostScriptXObjectElement"/> class.
		/// </summary>
		/// <param name="obj">The obj (must be in a GlobalContext).</param>
		public PostScriptXObjectElement(IndirectObject obj) : this()
		{
			// Assign failing means the object cannot back this XObject; an ArgumentException is
			// thrown.
			if ( !Assign(obj) ) throw new System.ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PostScriptXObjectElement"/> class.
		/// </summary>
		/// <param name="relation">The element used to determined the GlobalContext and CreationOptions.</param>
		/// <param name="options">The options.</param>
		public PostScriptXObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create(relation.Host);
		}
		#region Runtime
		/// <summary>
		/// Cached stream wrapper, reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]	protected StreamElement mEntryLevel1;
		/// <summary>
		/// Returns a new <see cref="PostScriptXObjectElement"/> that is an copy of the original.
		/// </summary>
		public override object Clone()
		{
			return Clone<PostScriptXObjectElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420772616) });
		}

		/// <summary>
		/// Gets the version of a particular dictionary entry used by this element.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The <see cref="PDFVersion"/> the entry was introduced in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if ( result != PDFVersion.Unknown ) return result;
			// Else-if keeps the first match; an unknown key leaves result as Unknown.
			if ( entry == am.bkh(-420772616) ) result = PDFVersion.PDF10;
			else if ( entry == am.bkh(-420782916) ) result = PDFVersion.PDF10;

			// The obsolescence and deprecation flags are OR-ed into every answer reached here,
			// including Unknown, so callers always see this whole type as obsolescent in PDF 1.7
			// and deprecated in PDF 2.0.
			return result | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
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
				// A present subtype must be the single accepted name; a missing one was reported
				// above.
				if ( sSubtype != am.bkh(-420769867) && sSubtype != null ) validation.ReportIncorrectEntryValue(sSubtype);
				
				validation.Start(am.bkh(-420782916));
				StreamElement obLevel1 = EntryLevel1;
				if ( obLevel1 != null )
				{
					// The stream must be an indirect object; a direct one is reported but still
					// validated.
					if ( obLevel1.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					obLevel1.Validate(validation);
				}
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
		/// Gets or sets the subtype.
		/// </summary>
		/// <value>The subtype.</value>
		public string EntrySubtype { get { return GetName(am.bkh(-420772616)); } set { SetName(am.bkh(-420772616), value); } }
		/// <summary>
		/// Gets or sets the level1.
		/// </summary>
		/// <value>The level1.</value>
		public StreamElement EntryLevel1 { get { if ( mEntryLevel1 == null ) mEntryLevel1 = GetElement<StreamElement>(am.bkh(-420782916), true, null); return mEntryLevel1; } set { mEntryLevel1 = SetElement<StreamElement>(am.bkh(-420782916), true, null, value);} }
		#endregion
		#region Cache
		public override void ClearCache()
		{
			base.ClearCache();
			// Forces the stream entry to be reread on next access.
			mEntryLevel1 = null;
		}
		#endregion
	}
}
