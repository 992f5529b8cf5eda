/*
 * Wraps a PDF 3D stream behind typed properties: a stream object whose dictionary carries Subtype,
 * VA, DV, Resources, OnInstantiate, AN and ColorSpace. An instance either binds to an existing
 * atom or object, and throws ArgumentException when that is not a stream, or creates a new stream
 * in the relation's soup. Entry getters build their wrapper elements lazily and keep them in the
 * protected fields until ClearCache drops them. Validate reads the same getters to check each
 * entry in turn, passing validation down to the stream, the view array and the sub-elements.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class D3DStreamElement : Element
	{
		/// <summary>
		/// Cached entry wrappers: each is filled on first get, replaced on set and reset to null by
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DViewElement> mEntryVA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryOnInstantiate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DAnimationStyleElement mEntryAN;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;

		/// <summary>
		/// New 3D streams default to indirect; the relation constructor changes this only when
		/// given an explicit Direct option.
		/// </summary>
		public D3DStreamElement()
		{
			Indirect = true;
		}

		public D3DStreamElement(Atom atom, IndirectObject host) :
			this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Incorrect element type");
		}

		public D3DStreamElement(IndirectObject obj) :
			this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Incorrect element type");
		}

		/// <summary>
		/// With Default options the indirect setting from the parameterless constructor is kept;
		/// relation only supplies the host whose soup receives the new stream object.
		/// </summary>
		public D3DStreamElement(Element relation, CreationOptions options = CreationOptions.Default) :
			this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Binding succeeds only if the base accepts the atom and the resulting object is a
			// StreamObject, so a plain dictionary is rejected and the binding constructors throw.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		public override object Clone()
		{
			// Passes the current Indirect flag so the copy keeps the same direct or indirect form.
			return Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is added after the base list, so it follows whatever the
			// base already requires.
			entries.AddRange(new[] { "Subtype" });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Versions are resolved in order: base element, then the stream's own entries, then
			// this dictionary; the first result other than PDF10 wins. For example AN, when
			// neither earlier step reports anything newer, reaches the switch and yields PDF17,
			// while an unlisted entry stays PDF10.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10)
				return version;
			var self = StreamElement;
			if (self != null)
			{
				version = self.GetEntryVersion(entry);
				if (version != PDFVersion.PDF10)
					return version;
			}
			switch (entry)
			{
				case "Type":
				case "Subtype":
				case "VA":
				case "DV":
				case "Resources":
				case "OnInstantiate":
				case "ColorSpace":
					version = PDFVersion.PDF10;
					break;
				case "AN":
					version = PDFVersion.PDF17;
					break;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines, the return still runs the finally block, so Finish is called
				// on every call to Validate.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Kept for the duration of this pass so nested checks, such as the indirect-object
				// report below, can reach it; the finally block clears it.
				ValidationContext = validation;

				Element self;
				string text;
				int ii;

				var stream = StreamElement;
				if (stream != null)
					stream.Validate(validation);
				// A missing underlying stream is reported as a missing required entry.
				if (stream == null)
					validation.ReportMissingRequiredEntry();

				// optional Type
				validation.Start("Type");
				// An absent Type is accepted; any value other than 3D is reported.
				switch (EntryType)
				{
					case "3D":
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryType);
						break;
				}

				// required Subtype
				validation.Start("Subtype");
				text = EntrySubtype;
				if (text == null)
					validation.ReportMissingRequiredEntry();
				// The null case falls into default but is skipped there, so a missing Subtype is
				// reported once and not also as an incorrect value.
				switch (text)
				{
					case "U3D":
					case "PRC":
						break;
					default:
						if (text != null)
							validation.ReportIncorrectEntryValue(text);
						break;
				}

				// optional VA
				validation.Start("VA");
				var self_VA = EntryVA;
				if (self_VA != null)
				{
					int self_VA_count = self_VA.Count;
					try
					{
						// The array wrapper borrows this element's context only while its items
						// are validated, and null items are skipped; finally resets it even if an
						// item throws.
						mEntryVA.ValidationContext = ValidationContext;
						for (ii = 0; ii < self_VA_count; ii++)
						{
							var self_VA_item = self_VA[ii];
							if (self_VA_item != null)
								self_VA_item.Validate(validation);
						}
					}
					finally { mEntryVA.ValidationContext = null; }
				}

				// optional DV
				validation.Start("DV");
				self = EntryDV;
				if (self != null && self.Atom is NumAtom)
				{
					var self_DV_num = (self.Atom as NumAtom).Num;
				}
				// A name value must be Previous, Default or Restore, and any other name is
				// reported; the element is then validated whatever its form.
				if (self != null && self.Atom is NameAtom)
				{
					switch ((self.Atom as NameAtom).Text)
					{
						case "Previous":
						case "Default":
						case "Restore":
							break;
						default:
							validation.ReportIncorrectEntryValue((self.Atom as NameAtom).Text);
							break;
					}
				}
				if (self != null && self.Atom is StringAtom)
				{
					var self_DV_string = (self.Atom as StringAtom).Text;
				}
				if (self != null && self != null)
				{
					self.Validate(validation);
				}

				// optional Resources
				validation.Start("Resources");
				var self_Resources = EntryResources;
				if (self_Resources != null)
				{
					self_Resources.Validate(validation);
				}

				// optional OnInstantiate
				validation.Start("OnInstantiate");
				var self_OnInstantiate = EntryOnInstantiate;
				if (self_OnInstantiate != null)
				{
					// OnInstantiate must be stored as an indirect reference; a direct stream is
					// reported but still validated.
					if (self_OnInstantiate.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					self_OnInstantiate.Validate(validation);
				}

				// optional AN
				validation.Start("AN");
				var self_AN = EntryAN;
				if (self_AN != null)
				{
					self_AN.Validate(validation);
				}

				// optional ColorSpace
				validation.Start("ColorSpace");
				var self_ColorSpace = EntryColorSpace;
				if (self_ColorSpace != null)
				{
					self_ColorSpace.Validate(validation);
				}

			}
			catch (Exception exception)
			{
				// Any exception during the checks is reported against this element rather than
				// propagated.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Validate treats a null result here as a missing required entry.
		/// </summary>
		public StreamElement StreamElement
		{
			get { return GetStreamElement(); }
		}

		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		// required
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		// optional, array of D3DViewElement
		public ArrayElement<D3DViewElement> EntryVA
		{
			get
			{
				if (mEntryVA == null)
					mEntryVA = GetArrayElement<D3DViewElement>("VA", false, false, false, (Factory)null);
				return mEntryVA;
			}
			set { mEntryVA = SetArrayElement<D3DViewElement>("VA", false, false, false, (Factory)null, value); }
		}

		// optional
		public Element EntryDV
		{
			get
			{
				if (mEntryDV == null)
				{
					// The resolved value picks the wrapper: a number, name or string is wrapped in
					// a plain Element built from the stored atom, not the resolved one, and
					// anything else is read as a D3DViewElement.
					var atom = DictAtom["DV"];
					var obj = Host.Resolve(atom);
					if (obj != null)
						if (obj is NumAtom)
							mEntryDV = new Element(atom, Host);
					if (obj != null)
						if (obj is NameAtom)
							mEntryDV = new Element(atom, Host);
					if (obj != null)
						if (obj is StringAtom)
							mEntryDV = new Element(atom, Host);
					if (mEntryDV == null)
						mEntryDV = GetElement<D3DViewElement>("DV", false, (Factory)null);
				}
				return mEntryDV;
			}
			set
			{
				// Atom type is checked before the view type: number, name and string values go
				// through the autodetecting factory, a D3DViewElement is stored as such, other
				// elements autodetect as well, and null clears the entry.
				if (value != null && value.Atom is NumAtom)
					mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is NameAtom)
					mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
				else if (value is D3DViewElement)
					mEntryDV = SetElement<D3DViewElement>("DV", false, (Factory)null, value as D3DViewElement);
				else if (value != null)
					mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryDV = SetElement<Element>("DV", false, (Factory)null, (Element)null);
			}
		}

		// optional
		public NameTreeNodeElement<Element> EntryResources
		{
			get
			{
				if (mEntryResources == null)
				{
					mEntryResources = GetElement<NameTreeNodeElement<Element>>("Resources", false, (Factory)null);
					// The factory is cleared only when a Resources node was found, since an absent
					// entry leaves the field null.
					if (mEntryResources != null)
						mEntryResources.ElementFactory = null;
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<NameTreeNodeElement<Element>>("Resources", false, (Factory)null, value); }
		}

		// optional
		public StreamElement EntryOnInstantiate
		{
			get { return mEntryOnInstantiate ?? (mEntryOnInstantiate = GetElement<StreamElement>("OnInstantiate", true, (Factory)null)); }
			set { mEntryOnInstantiate = SetElement<StreamElement>("OnInstantiate", true, (Factory)null, value); }
		}

		// optional
		public D3DAnimationStyleElement EntryAN
		{
			get { return mEntryAN ?? (mEntryAN = GetElement<D3DAnimationStyleElement>("AN", false, (Factory)null)); }
			set { mEntryAN = SetElement<D3DAnimationStyleElement>("AN", false, (Factory)null, value); }
		}

		// optional
		public ColorSpaceElement EntryColorSpace
		{
			get { return mEntryColorSpace ?? (mEntryColorSpace = GetElement<ColorSpaceElement>("ColorSpace", false, ElementFactories.ColorSpaceFactory)); }
			set { mEntryColorSpace = SetElement<ColorSpaceElement>("ColorSpace", false, ElementFactories.ColorSpaceFactory, value); }
		}

		public override void ClearCache()
		{
			// Drops every cached entry wrapper after the base cache, so each getter rebuilds from
			// the dictionary on its next access.
			base.ClearCache();
			mEntryVA = null;
			mEntryDV = null;
			mEntryResources = null;
			mEntryOnInstantiate = null;
			mEntryAN = null;
			mEntryColorSpace = null;
		}

	}
}
