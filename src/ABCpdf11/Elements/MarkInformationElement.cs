using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Resources;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents mark information.
	/// </summary>
	public class MarkInformationElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the MarkInformationElement class.
		/// </summary>
		public MarkInformationElement()
		{
		}
		/// <summary>
		/// Initializes a new instance of the MarkInformationElement class.
		/// </summary>
		public MarkInformationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		/// <summary>
		/// Initializes a new instance of the MarkInformationElement class.
		/// </summary>
		public MarkInformationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		/// <summary>
		/// Initializes a new instance of the MarkInformationElement class,
		/// creating in the same document as the relation.
		/// </summary>
		public MarkInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#region Framework
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// A non-dictionary atom makes Assign fail, so the constructors throw ArgumentException
			// for it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<MarkInformationElement>(this, Indirect);
		}
		/// <summary>
		/// Returns the required version for the specified entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			switch (entry)
			{
				case "Marked": version = PDFVersion.PDF10; break;
				// Suspects carries both its PDF 1.6 introduction and a PDF 2.0 deprecation flag in
				// one value.
				case "Suspects": version = PDFVersion.PDF16 | PDFVersion.PDF20Deprecated; break;
				case "UserProperties": version = PDFVersion.PDF16; break;
			}

			// Entries not listed keep the base version or zero, meaning no requirement.
			return version;
		}
		/// <summary>
		/// Validates the element. 
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				// The three boolean entries are read only so their getters check them against this
				// validation run.
				ValidationContext = validation;

				validation.Start("Marked");
				var marked = EntryMarked;

				validation.Start("UserProperties");
				var userProperties = EntryUserProperties;

				validation.Start("Suspects");
				var suspects = EntrySuspects;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// The context is cleared before Finish on every path, including an early return or
				// an exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entry Properties
		/// <summary>
		/// Get/Set the optional Marked entry.
		/// </summary>
		public bool? EntryMarked
		{
			get { return GetBool("Marked"); }
			set { SetBool("Marked", value); }
		}

		/// <summary>
		/// Get/Set the optional UserProperties entry.
		/// </summary>
		public bool? EntryUserProperties
		{
			get { return GetBool("UserProperties"); }
			set { SetBool("UserProperties", value); }
		}

		/// <summary>
		/// Get/Set the optional Suspects entry.
		/// </summary>
		public bool? EntrySuspects
		{
			get { return GetBool("Suspects"); }
			set { SetBool("Suspects", value); }
		}
		#endregion

		#region Framework
		/// <summary>
		/// Clears all caches back to the document file.
		/// </summary>
		public override void ClearCache()
		{
			// No entry wrappers are cached here, so there is nothing to reset beyond the base
			// class.
			base.ClearCache();
		}
		#endregion
	}
}
