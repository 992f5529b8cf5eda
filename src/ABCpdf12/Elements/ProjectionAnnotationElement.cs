using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Matrices;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Interactive;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents the projection annotation.
	/// </summary>
	public class ProjectionAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectionAnnotationElement"/> class.
		/// </summary>
		public ProjectionAnnotationElement()
		{
			// Defaults to indirect; only CreationOptions.Direct in the relation constructor
			// changes it.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectionAnnotationElement"/> class.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public ProjectionAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if ( !Assign(atom, host) ) throw new System.ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectionAnnotationElement"/> class.
		/// </summary>
		/// <param name="obj">The obj (must be in a GlobalContext).</param>
		public ProjectionAnnotationElement(IndirectObject obj) : this()
		{
			// Assign failing for the object throws an ArgumentException.
			if ( !Assign(obj) ) throw new System.ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectionAnnotationElement"/> class.
		/// </summary>
		/// <param name="relation">The element used to determined the GlobalContext and CreationOptions.</param>
		/// <param name="options">The options.</param>
		public ProjectionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create(relation.Host);
		}
		#region Runtime
		/// <summary>
		/// Returns a new <see cref="ProjectionAnnotationElement"/> that is an copy of the original.
		/// </summary>
		public override object Clone()
		{
			return Clone<ProjectionAnnotationElement>(this, Indirect);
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
			// The subtype is dated by Extension Level 3, later than the intent below, because this
			// annotation type itself arrived with that extension.
			if ( entry == am.bkh(-420772616) ) return PDFVersion.PDF17Extension3;
			if ( entry == am.bkh(-420746532) ) return PDFVersion.PDF16;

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
				// Only a present, different subtype is reported here; a missing one was reported
				// above.
				if ( sSubtype != am.bkh(-420743179) && sSubtype != null ) validation.ReportIncorrectEntryValue(sSubtype);
				
				validation.Start(am.bkh(-420746532));
				// The intent is read but any name is accepted.
				string sIT = EntryIT;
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
		/// Gets or sets the intent of the projection annotation.
		/// </summary>
		/// <value>The intent of the projection annotation.</value>
		public override string EntryIT { get { return GetName(am.bkh(-420746532)); } set { SetName(am.bkh(-420746532), value); } }
		#endregion
		#region Cache
		/// <summary>
		/// Nothing is cached here beyond the base cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
		#endregion
	}
}
