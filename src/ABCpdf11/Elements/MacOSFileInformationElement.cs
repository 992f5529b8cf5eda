using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Resources;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents Mac OS file information.
	/// </summary>
	public class MacOSFileInformationElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the MacOSFileInformationElement class.
		/// </summary>
		public MacOSFileInformationElement()
		{
		}
		/// <summary>
		/// Initializes a new instance of the MacOSFileInformationElement class.
		/// </summary>
		public MacOSFileInformationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		/// <summary>
		/// Initializes a new instance of the MacOSFileInformationElement class.
		/// </summary>
		public MacOSFileInformationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		/// <summary>
		/// Initializes a new instance of the MacOSFileInformationElement class,
		/// creating in the same document as the relation.
		/// </summary>
		public MacOSFileInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// The element binds only to dictionaries; any other atom makes Assign fail and the
			// constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<MacOSFileInformationElement>(this, Indirect);
		}
		/// <summary>
		/// Returns the required version for the specified entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			// Every listed entry is PDF 1.0.
			switch (entry)
			{
				case "Creator":
				case "ResFork":
				case "Subtype":
					version = PDFVersion.PDF10;
					break;
			}

			// The deprecation flag is ORed onto every result, including base-class versions of
			// zero, so all entries of this dictionary are marked deprecated in PDF 2.0.
			return version | PDFVersion.PDF20Deprecated;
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
				ValidationContext = validation;

				//Subtype
				validation.Start("Subtype");
				var subtype = EntrySubtype;
				
				//Creator
				validation.Start("Creator");
				var creator = EntryCreator;

				//ResFork
				validation.Start("ResFork");
				var resFork = EntryResFork;
				if (resFork != null)
				{
					// ResFork must be an indirect stream. A direct one is reported, but it is
					// still validated as a stream.
					if (resFork.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					resFork.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entry Properties
		/// <summary>
		/// Get/Set the optional Subtype entry.
		/// </summary>
		public int? EntrySubtype
		{
			get { return GetNum("Subtype"); }
			set { SetNum("Subtype", value); }
		}

		/// <summary>
		/// Get/Set the optional Creator entry.
		/// </summary>
		public int? EntryCreator
		{
			get { return GetNum("Creator"); }
			set { SetNum("Creator", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryResFork;
		/// <summary>
		/// Get/Set the optional ResFork entry.
		/// </summary>
		public StreamElement EntryResFork
		{
			get
			{
				if (mEntryResFork == null)
					mEntryResFork = GetElement<StreamElement>("ResFork", true, default(Factory));
				return mEntryResFork;
			}
			set
			{
				mEntryResFork = SetElement<StreamElement>("ResFork", true, default(Factory), value);
			}
		}
		#endregion

		#region Framework
		/// <summary>
		/// Clears all caches back to the document file.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the ResFork wrapper is cached; the numeric entries are read directly each time.
			mEntryResFork = null;
		}
		#endregion
	}
}
