/*
 * Wraps an interactive form dictionary and gives typed access to its field lists, flags, default
 * resources, default appearance, quadding and XFA data. Assign accepts only dictionary atoms, so
 * the constructors that assign existing content throw when given anything else. Array, resource
 * and XFA entries are cached lazily in protected fields, while the scalar entries are read from
 * the dictionary on every access. Validate checks that Fields is present, then walks each entry in
 * turn, recursing into nested fields, resources and XFA parts.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Security.Permissions;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class InteractiveFormElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FieldElement> mEntryFields;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FieldElement> mEntryCO;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ResourceElement mEntryDR;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryXFA;
		
		public InteractiveFormElement() : base()
		{
			
		}

		public InteractiveFormElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(CR.binErrorAtom);
		}
		
		public InteractiveFormElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(CR.binErrorObj);
		}
		
		public InteractiveFormElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			
			Create(relation.Host);
		}

		#region	clone and validate

		public override bool Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
		{
			// Both conditions must hold. A base assignment that succeeds on a non-dictionary atom
			// still returns false here, and the constructors turn that into an ArgumentException.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
		}
		
		public override object Clone()
		{
			return WebAlvetor.ABCpdf12.Elements.Element.Clone<InteractiveFormElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			
			// Both Fields and CO are appended after the inherited required keys.
			entries.AddRange(new string[] {"Fields", "CO"});
		}


		public override PDFVersion GetEntryVersion(string entry)
		 {
		 	// The base table is consulted first, and the switch below only dates keys the base
		 	// reports as None.
		 	PDFVersion version = base.GetEntryVersion(entry);
		 	if (version != PDFVersion.None) return version;

			switch (entry)
		 	{
		 		case "Fields": version = PDFVersion.PDF10; break;
		 		// Versions are combined with a bitwise OR here, so NeedAppearances carries both
		 		// its starting version and the PDF20Deprecated marker. XFA below is built the same
		 		// way.
		 		case "NeedAppearances": version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated; break;
		 		case "SigFlags": version = PDFVersion.PDF13; break;
		 		case "CO": version = PDFVersion.PDF13; break;
		 		case "DR": version = PDFVersion.PDF10; break;
		 		case "DA": version = PDFVersion.PDF10; break;
		 		case "Q": version = PDFVersion.PDF10; break;
		 		case "XFA": version = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated; break;
		 	}
		 	return version;
		}

		#region	Validate

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				#region required entries

				validation.Start("Fields");
				{
					ArrayElement<FieldElement> value = EntryFields;
					if (value == null) validation.ReportMissingRequiredEntry();
				}
				#endregion
				
				{ ArrayElement<FieldElement> value = EntryFields; if (value != null) { int ct = value.Count; try { mEntryFields.ValidationContext = this.ValidationContext; for (int i = 0; i < ct; i++) { FieldElement value2 = value[i]; if (value2 != null) { value2.Validate(validation); } } } finally { mEntryFields.ValidationContext = null; } } }
				{ validation.Start("NeedAppearances"); bool? value = EntryNeedAppearances; }
				{ validation.Start("SigFlags"); int? value = EntrySigFlags; }
				{ validation.Start("CO"); ArrayElement<FieldElement> value = EntryCO; if (value != null) { int ct = value.Count; try { mEntryCO.ValidationContext = this.ValidationContext; for (int i = 0; i < ct; i++) { FieldElement value2 = value[i]; if (value2 != null) { value2.Validate(validation); } } } finally { mEntryCO.ValidationContext = null; } } }
				{ validation.Start("DR"); ResourceElement value = EntryDR; if (value != null) { value.Validate(validation); } }
				{ validation.Start("DA"); string value = EntryDA; }
				{ validation.Start("Q"); int? value = EntryQ; }
				{ validation.Start("XFA"); Element value = EntryXFA; if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) { var items = (IList<Element>)value; if (items != null) { int ct = items.Count; for (int i = 0; i < ct; i++) { var value2 = items[i]; if (value2 != null) { value2.Validate(validation); } } } } if (value != null) { value.Validate(validation); } }
			}
			catch (Exception exception)
			{
				// Reports the exception against this form. The finally block still clears the
				// context and runs Finish.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
			
		}

		#endregion
		
		#endregion
		#region	properties
		
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				// Fields and CO use FieldElementFromAtom, so their items come back as FieldElement
				// wrappers that Validate can recurse into as fields.
				if (mEntryFields == null)
					mEntryFields = GetArrayElement<FieldElement>("Fields", true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryFields;
			}
			set
			{
				mEntryFields = SetArrayElement<FieldElement>("Fields", true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		public bool? EntryNeedAppearances
		{
			get
			{
				// Scalar entries such as this one are not cached. Every get reads the dictionary
				// and every set writes to it.
				return GetBool("NeedAppearances");
			}
			set
			{
				SetBool("NeedAppearances", value);
			}
		}
		public int? EntrySigFlags
		{
			get
			{
				return GetNum("SigFlags");
			}
			set
			{
				SetNum("SigFlags", value);
			}
		}
		public ArrayElement<FieldElement> EntryCO
		{
			get
			{
				if (mEntryCO == null)
					mEntryCO = GetArrayElement<FieldElement>("CO", true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryCO;
			}
			set
			{
				mEntryCO = SetArrayElement<FieldElement>("CO", true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		public ResourceElement EntryDR
		{
			get
			{
				if (mEntryDR == null)
					mEntryDR = GetElement<ResourceElement>("DR", false, (Factory)null);
				return mEntryDR;
			}
			set
			{
				mEntryDR = SetElement<ResourceElement>("DR", false, (Factory)null, value);
			}
		}
		public string EntryDA
		{
			get
			{
				return GetString("DA");
			}
			set
			{
				SetString("DA", value);
			}
		}
		public int? EntryQ
		{
			get
			{
				return GetNum("Q");
			}
			set
			{
				SetNum("Q", value);
			}
		}
		public Element EntryXFA
		{
			get
			{
				// The XFA entry can hold either an array or a stream, so the raw entry is first
				// resolved through the host to pick which wrapper to build. When it resolves to
				// null nothing is cached, and the next read repeats the lookup.
				if (mEntryXFA == null)
				{
					Atom entryAtom = this.DictAtom["XFA"];
					Atom resolvedAtom = Host.Resolve(entryAtom);
					if (resolvedAtom != null)
					{
						// Arrays become a generic element array whose item types are autodetected.
						if (resolvedAtom is ArrayAtom)
						{
							mEntryXFA = GetArrayElement<Element>("XFA", false, false, false, ElementFactories.AutodetectFactory);
						}
						else // may be null, but this is from previous versions
						{
							mEntryXFA = GetElement<StreamElement>("XFA", true, (Factory)null);
						}
					}
				}
				return mEntryXFA;
			}
			set
			{
				// The runtime type of the value chooses how it is stored. The cases are tried in
				// order: an element array, a stream, any other element through the autodetect
				// factory, and finally null, which is passed to SetElement with no factory.
				if (value is ArrayElement<Element>)
				{
					mEntryXFA = SetArrayElement<Element>("XFA", true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				}
				else if (value is StreamElement)
				{
					mEntryXFA = SetElement<StreamElement>("XFA", true, null, value as StreamElement);
				}
				else if (value != null)
				{
					mEntryXFA = SetElement<Element>("XFA", true, ElementFactories.AutodetectFactory, value);
				}
				else mEntryXFA = SetElement<Element>("XFA", false, null, null);
			}
		}
		
		#endregion
		#region misc
		
		/// <summary>
		/// Resetting the XFA field makes the next EntryXFA read redo its array-or-stream check
		/// against the current dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryFields = null;
			mEntryCO = null;
			mEntryDR = null;
			mEntryXFA = null;
		}
		#endregion
	}
}
