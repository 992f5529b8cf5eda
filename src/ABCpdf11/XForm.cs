using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Elements;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11 
{	
	/// <summary>
	/// XForm Class.
	/// </summary>
	[Category("Component")]
	[Description("XForm Class.")]
	public class XForm
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Doc            mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Fields         mFields;

		internal XForm(Doc inDoc)
		{
			mDoc = inDoc;
		}

		/// <summary>
		/// All top level fields in the form.
		/// </summary>
		[Category("Settings")]
		[Description("All top level fields in the form.")]
		public virtual Fields Fields
		{
			get
			{
				// Built lazily on first read; Stamp and Clear reset it to null so it is rebuilt
				// against the current document.
				if (mFields == null) mFields = new Fields(Field.Create(mDoc.Root, mDoc.ObjectSoup));
				return mFields;
			}
		}
		
		/// <summary>
		/// Whether values should be formatted before insertion into fields.
		/// </summary>
		[Category("Settings")]
		[Description("Whether values should be formatted before insertion into fields.")]
		public virtual bool FormatFields
		{
			get { return mDoc.GetInfoBool(0, "XFORM:FORMATFIELDS"); }
			set { mDoc.SetInfo(0, "XFORM:FORMATFIELDS", value); }
		}
		
		/// <summary>
		/// The format provider for formatting dates and times.
		/// </summary>
		[Category("Settings")]
		[Description("The format provider for formatting dates and times.")]
		public virtual IFormatProvider DateTimeFormat 
		{
			get { return mDoc.mFormDateTimeFormat; }
			set { mDoc.SetFormDateTimeFormat(value); }
		}

		/// <summary>
		/// Whether field appearances should be pre-generated.
		/// </summary>
		[Category("Settings")]
		[Description("Whether field appearances should be pre-generated.")]
		public virtual bool GenerateAppearances
		{
			get { return mDoc.GetInfoBool(0, "XFORM:GENERATEAPPEARANCES"); }
			set { mDoc.SetInfo(0, "XFORM:GENERATEAPPEARANCES", value); }
		}

		/// <summary>
		/// Whether the viewer should automatically regenerate field appearances.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool NeedAppearances
		{
			get { return mDoc.GetInfoBool(0, "XFORM:NEEDAPPEARANCES"); }
			set { mDoc.SetInfo(0, "XFORM:NEEDAPPEARANCES", value); }
		}

		/// <summary>
		/// Whether the viewer should run JavaScript field calculations.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the viewer should run JavaScript field calculations.")]
		public virtual bool UseFieldScript
		{
			get { return mDoc.GetInfoBool(0, "XFORM:USEFIELDSCRIPT"); }
			set { mDoc.SetInfo(0, "XFORM:USEFIELDSCRIPT", value); }
		}

		/// <summary>
		/// The full names of all the fields in the document.
		/// </summary>
		[Category("Settings")]
		[Description("The full names of all the fields in the document.")]
		public string[] GetFieldNames()
		{
			return mDoc.ObjectSoup.Catalog.GetFieldNames();
		}

		/// <summary>
		/// Returns a particular field referenced by full name.
		/// </summary>
		[Category("Settings")]
		[Description("Returns a particular field referenced by full name.")]
		public Field this[string name] 
		{
			get 
			{	
				Field field = null;
				// A dotted name such as "a.b.c" is resolved by taking "a" from the top-level
				// fields, then "b" and "c" from each field's Kids; the first missing segment
				// returns null.
				string[] names = name.Split(new char[] {'.'});	
				for (int index = 0; index < names.Length; index += 1) 
				{
					field = (index == 0) ? this.Fields[names[index]] : field.Kids[names[index]];
					if (field == null) break;
				}
				return field;
			}
		}

		/// <summary>
		/// Stamp all fields into the document.
		/// </summary>
		[Category("Settings")]
		[Description("Stamp all fields into the document.")]
		public void Stamp() 
		{
			// make sure document is up to date
			mDoc.GetInfo(mDoc.Root, "XFORM:GENERATEAPPEARANCES");
			// get all fields into list
			List<Field> all = new List<Field>();
			HashSet<int> map = new HashSet<int>();
			foreach(Field field in Fields)
			{
				// Collects the field's descendants first, down to a depth of 100, then the field
				// itself; entries with ID 0 are skipped because they have no object to stamp.
				Field.GetAllKidsAsFields(field, 100, map, all);
				if (map.Contains(field.ID) || field.ID == 0) continue;
				map.Add(field.ID);
				all.Add(field);
			}
			// prepare each, in turn, for stamping
			foreach(Field field in all)
			{
				if (field != null && field.ID != 0) field.StampSelf();
			}
			// Stamping changes the field tree, so the cached collection is dropped and the next
			// read of Fields rebuilds it from the catalog.
			mFields = null;
		}

		/// <summary>
		/// Refresh and reload the document fields.
		/// </summary>
		[Category("Settings")]
		[Description("Refresh and reload the document fields.")]
		public void Refresh()
		{
		}

		internal void Clear()
		{
			mFields = null;
		}

		/// <summary>
		/// Make fields unique across pages, duplicating fields if necessary.
		/// </summary>
		[Category("Settings")]
		[Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique() 
		{
			MakeFieldsUnique(null);
		}
		
		/// <summary>
		/// Make fields unique across pages, duplicating fields if necessary.
		/// </summary>
		[Category("Settings")]
		[Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique(string token) 
		{
			// A null token falls back to "@.".
			mDoc.mDoc.MakeFieldsUnique(token ?? "@.");
			// Keeps the wrapper reachable until the inner call has returned.
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// Add a particular type of resource.
		/// </summary>
		[Category("Operation")]
		[Description("Add a particular type of resource.")]
		public string AddResource(IndirectObject resource, string type, string name)
		{
			Catalog catalog = this.mDoc.ObjectSoup.Catalog;
			return catalog.AddResourceInternal(catalog, resource, Names.AcroForm, type, name);
		}
	
		/// <summary>
		/// Create the form.
		/// </summary>
		internal void Create()
		{
			// Only adds entries that are missing, so calling this again on a form that already has
			// them changes nothing.
			CatalogElement catalog = new CatalogElement(mDoc.ObjectSoup.Catalog);
			// create the form if not present
			if (catalog.EntryAcroForm == null)
			{
				catalog.EntryAcroForm = new InteractiveFormElement(catalog, CreationOptions.Indirect);
			}	
			// initialize as we want them below
			if (catalog.EntryAcroForm.EntryFields == null)
			{
				catalog.EntryAcroForm.EntryFields = new ArrayElement<FieldElement>(catalog, CreationOptions.Default);
			}
			// initialize resources if necessary
			if (catalog.EntryAcroForm.EntryDR == null)
			{
				catalog.EntryAcroForm.EntryDR = new ResourceElement(catalog, CreationOptions.Default);
			}
			if (catalog.EntryAcroForm.EntryDR.EntryFont == null)
			{
				catalog.EntryAcroForm.EntryDR.EntryFont = new DictElement<FontElement>(catalog, CreationOptions.Default);
			}
			DictAtom fonts = catalog.EntryAcroForm.EntryDR.EntryFont.DictAtom;
			// make sure these names are available
			if (!fonts.Contains("AnyBC"))
			{				
				 AddResource(mDoc.ObjectSoup[mDoc.AddFont("Arial Unicode MS", LanguageType.Latin)], Names.Font, "AnyBC");
			}
			if (!fonts.Contains("CJKBC"))
			{				
				 AddResource(mDoc.ObjectSoup[mDoc.AddFont("MS Gothic", LanguageType.Latin)], Names.Font, "CJKBC");
			}
			if (!fonts.Contains("CJKIBC"))
			{				
				 AddResource(mDoc.ObjectSoup[mDoc.AddFont("MS PGothic", LanguageType.Latin)], Names.Font, "CJKIBC");
			}

			if (catalog.EntryAcroForm.EntryFields.Ref != null)
			{
				catalog.EntryAcroForm.EntryFields = catalog.EntryAcroForm.EntryFields;
			}
		}
		
		internal Signature AddDocTimestamp()
		{
			string basename = "DocTimestampField";
			int index = 1;
			// Tries DocTimestampField1, DocTimestampField2 and so on, and uses the first name no
			// top-level field has.
			for(;;)
			{
				String name = basename + index;
				if (this.mDoc.Form.Fields[name] == null)
				{
					return AddDocTimestamp(name);
				}
				index++;
			};
		}

		internal Signature AddDocTimestamp(string name)
		{
			// The widget is attached to the current page, so that page must exist.
			if (!(this.mDoc.ObjectSoup[this.mDoc.Page] is Page))
			{
				throw new Exception("The document must have at least one page when adding a timestamp signature.");
			}
			// Any signature still pending is committed before the new field is added.
			Signature? sig = Signature.FindSignatureToSign(this.mDoc);
			if (sig != null)
			{
				sig.Commit();
			}

			Create();

			CatalogElement catalog = new CatalogElement(this.mDoc.ObjectSoup.Catalog);
			// 3 sets both the SignaturesExist (1) and AppendOnly (2) flags of the interactive
			// form.
			catalog.EntryAcroForm.EntrySigFlags = 3;

			// page -> annot/sig
			int aSigId = this.mDoc.AddObject("<</P 1 0 R /Subtype /Widget /FT /Sig/Rect[0 0 0 0]/F 132>>");

			WidgetAnnotationElement annot = new WidgetAnnotationElement(this.mDoc.ObjectSoup[aSigId]);
			SignatureFieldElement annotSig = (SignatureFieldElement)annot.FieldElement;

			// v annot/v sig
			int sigId = this.mDoc.AddObject("<</Type /DocTimeStamp/Filter /Adobe.PPKLite/SubFilter /ETSI.RFC3161/ByteRange[0 ********** ********** **********]/Contents<00>>>");
			SignatureElement annotSigSig = new SignatureElement(mDoc.ObjectSoup[sigId]);
			annotSig.EntryV = annotSigSig;
			
			// Index 0 puts the widget first in the page's Annots and in the form's Fields.
			this.mDoc.SetInfo(this.mDoc.Page, "/Annots[]/0", aSigId);
			this.mDoc.SetInfo(this.mDoc.Root, "/AcroForm/Fields[]/0", aSigId);
			// The name is set before the lookup below, which finds the field by this name.
			this.mDoc.SetInfo(aSigId, "/T", name);

			Signature timeStampSig = (Signature)this.mDoc.Form.Fields[name];
			// Ties the annotation to the current page.
			annot.Object.Page = this.mDoc.ObjectSoup[this.mDoc.Page] as Page;

			return timeStampSig;
		}
	}
}
