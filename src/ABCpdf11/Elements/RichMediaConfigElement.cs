using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Wraps a rich media configuration dictionary. No entry is required; Type, Subtype and the
	/// instance list are checked when present.
	/// </summary>
	public class RichMediaConfigElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RichMediaInstanceElement> mEntryInstances;
		
		public RichMediaConfigElement() : base()
		{
			// Configurations default to indirect objects, unlike content and command dictionaries,
			// which keep the base default.
			Indirect = true;
		}

		public RichMediaConfigElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		public RichMediaConfigElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		public RichMediaConfigElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		override public bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}


		override public object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF17Extension3;
				case "Subtype":
					return PDFVersion.PDF17Extension3;
				case "Name":
					return PDFVersion.PDF17Extension3;
				case "Instances":
					return PDFVersion.PDF17Extension3;
				default:
					break;
			}
			return PDFVersion.None;
		}

		override public void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				string entry_Type = EntryType;
				switch (entry_Type)
				{
					case "RichMediaConfiguration":
						break;
					default:
						if (entry_Type != null)
							validation.ReportIncorrectEntryValue(entry_Type);
						break;
				}

				validation.Start("Subtype");
				string entry_Subtype = EntrySubtype;
				// Subtype is optional, but when present it must be exactly one of Video, Sound, 3D
				// or Flash. Any other name is reported as an incorrect value.
				switch (entry_Subtype)
				{
					case "Video":
						break;
					case "Sound":
						break;
					case "3D":
						break;
					case "Flash":
						break;
					default:
						if (entry_Subtype != null)
							validation.ReportIncorrectEntryValue(entry_Subtype);
						break;
				}

				validation.Start("Name");
				Element entry_Name = EntryName;
				// Name is only registered as seen, not type-checked, even though its documentation
				// expects a name object.
				if (entry_Name != null && ValidationContext != null)
					ValidationContext.Seen(entry_Name.Ref);

				validation.Start("Instances");
				ArrayElement<RichMediaInstanceElement> entry_Instances = EntryInstances;
				if (entry_Instances != null)
				{
					int l = entry_Instances.Count;
					try
					{
						// The cached field is used here because the EntryInstances getter just
						// populated it, so it is non-null whenever entry_Instances is. The finally
						// block detaches the context again even if an instance throws.
						mEntryInstances.ValidationContext = ValidationContext;
						for (int x = 0; x < l; ++x)
						{
							RichMediaInstanceElement n = entry_Instances[x];
							// Null slots in the array are skipped rather than reported.
							if (n != null)
								n.Validate(validation);
						}
					}
					finally
					{
						mEntryInstances.ValidationContext = null;
					}
				}

			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The type of PDF object that this dictionary describes;
		/// must be RichMediaConfiguration for a rich media configuration
		/// dictionary
		/// (Optional)
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// The intended role of the rich media content item with which
		/// this configuration is associated.
		/// (Optional)
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		/// <summary>
		/// A name object to be used for display and navigation purposes.
		/// (Optional)
		/// </summary>
		public Element EntryName
		{
			get
			{
				if (mEntryName == null)
					mEntryName = GetElement<Element>("Name");
				return mEntryName;
			}
			set { mEntryName = SetElement<Element>("Name", false, null, value); }
		}

		/// <summary>
		/// An array of instance dictionaries holding initial settings for instances of various
		/// media types. 
		/// (Optional)
		/// </summary>
		public ArrayElement<RichMediaInstanceElement> EntryInstances
		{
			get
			{
				if (mEntryInstances == null)
					mEntryInstances = GetArrayElement<RichMediaInstanceElement>("Instances", true, false, false);
				return mEntryInstances;
			}
			set { mEntryInstances = SetArrayElement<RichMediaInstanceElement>("Instances", true, false, false, null, value); }
		}

		override public void ClearCache()
		{
			base.ClearCache();
			mEntryName = null;
			mEntryInstances = null;
		}
	}
}
