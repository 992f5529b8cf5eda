using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Resources;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a set of Attributes used by Link Annotations.
	/// </summary>
	public class LinkAttributesElement : AttributesElement
	{
		/// <summary>
		/// Initializes a new instance of the LinkAttributesElement class.
		/// </summary>
		public LinkAttributesElement() { }
		/// <summary>
		/// Initializes a new instance of the LinkAttributesElement class.
		/// </summary>
		public LinkAttributesElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		/// <summary>
		/// Initializes a new instance of the LinkAttributesElement class.
		/// </summary>
		public LinkAttributesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		/// <summary>
		/// Initializes a new instance of the LinkAttributesElement class,
		/// creating in the same document as the relation.
		/// </summary>
		public LinkAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// Assign fails unless the atom is a dictionary, so the constructors reject
			// non-dictionary atoms with an ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Returns the required version for the specified entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			// ID and S have no documented PDF version, so they are flagged as Adobe-undocumented
			// rather than given a version number.
			if (entry == "ID" || entry == "S")
				return PDFVersion.AdobeUndocumented;

			// Every other entry not handled by the base class has no version requirement.
			return PDFVersion.None;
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
				// With the context set, the reads below check ID and S through their getters; the
				// values themselves are not used.
				ValidationContext = validation;

				//ID
				validation.Start("ID");
				var id = EntryID;

				//S
				validation.Start("S");
				var s = EntryS;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// The context is cleared on every path so later reads outside validation do not
				// report into this run.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entry Properties
		/// <summary>
		/// Get/Set the optional ID entry (Optional) An identifier of the user that specified the attributes.
		/// </summary>
		public string EntryID
		{
			get
			{
				return GetString("ID");
			}
			set
			{
				SetString("ID", value);
			}
		}

		/// <summary>
		/// Get/Set the optional S entry (Optional) The style of the underline, which specifies the way the underline is drawn.
		///  S : Solid
		///  D : Dashed
		/// </summary>
		public string EntryS
		{
			get
			{
				return GetName("S");
			}
			set
			{
				SetName("S", value);
			}
		}
		#endregion
	}
}
