using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents prefix extension support for <see cref="DictElement"/>, in the form of the <c>ExtensionLevel</c> and <c>BaseVersion</c> entries.
	/// Usually represented by an entry in the prefix.DeveloperExtensions dictionary.
	/// </summary>
	/// <seealso cref="ExtensionsElement"/>
	public class DeveloperExtensionsElement : Element
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="DeveloperExtensionsElement"/> class.
		/// </summary>
		public DeveloperExtensionsElement()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeveloperExtensionsElement"/> class from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="atom">An <see cref="Atom"/> to construct the element from.</param>
		/// <param name="host">A host <see cref="IndirectObject"/> for the element.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.</exception>
		public DeveloperExtensionsElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign failing means the atom is not a dictionary, so construction is refused.
			if (!Assign(atom, host)) throw new ArgumentException("Parameter not allowed.");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeveloperExtensionsElement"/> class from the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">An <see cref="IndirectObject"/> to construct the element from.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="IndirectObject"/>.</exception>
		public DeveloperExtensionsElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException("Parameter not allowed.");
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="DeveloperExtensionsElement"/> referring to a developer extension dictionary based upon the existing <see cref="Element"/>.
        /// </summary>
        /// <param name="relation">An <see cref="Element"/> to reference when constructing the new element.</param>
        /// <param name="options">A value from the <see cref="CreationOptions"/> enumeration.</param>
        public DeveloperExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the explicit Indirect and Direct options change the flag; Default keeps the
            // base choice.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new dictionary is created in the host of the relation element.
            Create(relation.Host);
        }


		/// <exclude />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom is accepted; any other atom makes Assign return false.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}
		
		/// <returns>A copy of the object.</returns>
		public override object Clone()
		{
            // The clone keeps the indirect setting of the source.
            return Element.Clone<DeveloperExtensionsElement>(this, this.Indirect);
		}


		/// <exclude/>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both entries are listed as required, matching the missing-entry reports in Validate.
			entries.AddRange(new string[] { "BaseVersion", "ExtensionLevel" });
		}


		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An entry version known to the base class takes precedence over the ones listed here.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			else if (entry == "Type") return PDFVersion.PDF10;
			else if (entry == "BaseVersion") return PDFVersion.PDF10;
			else if (entry == "ExtensionLevel") return PDFVersion.PDF10;
			else if (entry == "URL") return PDFVersion.PDF20;
			return PDFVersion.None;
		}


		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				this.ValidationContext = validation;

				validation.Start("Type");
				string entryType = this.EntryType;
				// Type may be absent, but when present it must be exactly DeveloperExtensions.
				if (entryType != null && entryType != "DeveloperExtensions")
					validation.ReportIncorrectEntryValue(entryType);

				validation.Start("BaseVersion");
				// BaseVersion and ExtensionLevel are required, so a null read of either is
				// reported as missing.
				if (this.EntryBaseVersion == null) validation.ReportMissingRequiredEntry();

				validation.Start("ExtensionLevel");
				if (this.EntryExtensionLevel == null) validation.ReportMissingRequiredEntry();

				validation.Start("URL");
				// URL is read under its own validation scope; the value is not checked further
				// here.
				string entryUrl = this.EntryURL;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// The finally block clears the context and closes the scope even after an
				// exception or early return.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// Represents the <c>Type</c> entry of the extension. May be <c>null</c>.
		/// </summary>
		/// <remarks>Should be a name with value "DeveloperExtensions".</remarks>
		public string EntryType
		{
			get { return this.GetName("Type"); }
			set { this.SetName("Type", value); }
		}

		/// <summary>
		/// Represents the <c>BaseVersion</c> entry of the extension. May be <c>null</c>.
		/// </summary>
		/// <remarks>Should be a name, like <c>/1.7</c>.</remarks>
		public string EntryBaseVersion
		{
			get { return this.GetName("BaseVersion"); }
			set { this.SetName("BaseVersion", value); }
		}

		/// <summary>
		/// Represents the <c>ExtensionLevel</c> entry of the extension. May be <c>null</c>.
		/// </summary>
		public int? EntryExtensionLevel
		{
			// A value that cannot be read as a number gives null here, which Validate reports as
			// missing.
			get { return this.GetNum("ExtensionLevel"); }
			set { this.SetNum("ExtensionLevel", value); }
		}
		
		/// <summary>
		/// Represents the <c>URL</c> entry of the extension. May be <c>null</c>.
		/// </summary>
		/// <remarks>Should be a string address of an Adobe Supplement pdf file.</remarks>
		public string EntryURL
		{
			get { return this.GetString("URL"); }
			set { this.SetString("URL", value); }
		}
		
		/// <exclude />
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
