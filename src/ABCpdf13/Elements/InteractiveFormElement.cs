using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Defines the <see cref="InteractiveFormElement"/> class, for use with the <see cref="Document"/> class.
	/// </summary>
	public class InteractiveFormElement : Element
	{

		/// <summary>
		/// Cached wrappers for Fields and CO; both use the field factory, so items come back as
		/// FieldElement subclasses.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryCO;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryDR;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryXFA;

		#region Constructors

		/// <summary>
		/// Create an <see cref="InteractiveFormElement"/> instance.
		/// </summary>
		public InteractiveFormElement()
			: base()
		{
		}

		/// <summary>
		/// Create an <see cref="InteractiveFormElement"/> for <paramref name="atom"/> in <paramref name="host"/>.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public InteractiveFormElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(AtomAssignExceptionMessage);
		}

		/// <summary>
		/// Create an <see cref="InteractiveFormElement"/> from <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj"></param>
		public InteractiveFormElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(ObjectAssignExceptionMessage);
		}

		/// <summary>
		/// Create an <see cref="InteractiveFormElement"/> to relate to <paramref name="relation"/>, using creation <paramref name="options"/>.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options"></param>
		public InteractiveFormElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Assigns an <see cref="Atom"/> to a <see cref="Element"/>. Optionally, the assignment will be as indirect object and attached to the provided <see cref="IndirectObject"/> <paramref name="host"/>.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The form must wrap a dictionary; any other atom type makes Assign fail, which makes
			// the atom constructor throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Return a copy of this element. If <see cref="Element.Indirect"/> is <see langword="true"/>, a new indirect object is generated. Object hierarchies are not deep copied.
		/// </summary>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		// required entries
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// CO is optional; Validate only checks it when present and reports nothing when it is
			// absent.
			entries.AddRange(new string[] { Entries.Fields });
		}

		// min version
		public override PDFVersion GetEntryVersion(string entry)
		{
			if (base.GetEntryVersion(entry) != PDFVersion.NoVersion)
				return base.GetEntryVersion(entry);

			switch (entry)
			{
				case Entries.Fields: return PDFVersion.PDF10;
				// NeedAppearances is flagged with both its first version and the PDF 2.0
				// deprecation bit, so a single value carries both facts.
				case Entries.AcroForm.NeedAppearances: return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case Entries.AcroForm.SigFlags: return PDFVersion.PDF13;
				case Entries.AcroForm.CO: return PDFVersion.PDF13;
				case Entries.AcroForm.DR: return PDFVersion.PDF10;
				case Entries.AcroForm.DA: return PDFVersion.PDF10;
				case Entries.AcroForm.Q: return PDFVersion.PDF10;
				// XFA carries the same deprecation flag as NeedAppearances, combined with PDF 1.5
				// as its first version.
				case Entries.AcroForm.XFA: return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
			}

			return PDFVersion.NoVersion;
		}

		/// <summary>
		/// Validates the <see cref="Element"/> and potentially its entire branch by calling the <see cref="Element.Validate(Validation.Validation)"/> to all 
		/// child <see cref="Element"/>s. Errors and exceptions are registered with the <paramref name="validation"/> and the <see cref="ValidationContext"/> is set 
		/// to <paramref name="validation"/> for the duration of the validation. Validation is considered from the version supported by the attached <see cref="Document"/>; 
		/// if these two versions do not agree then an error will be registered.
		/// </summary>
		/// <param name="validation"></param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false the element is skipped; the finally block still calls
				// Finish so Start and Finish stay paired.
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				// validate Fields
				validation.Start(Entries.Fields);
				var fields = EntryFields;
				if (fields == null)
					validation.ReportMissingRequiredEntry();
				if (fields != null)
				{
					var count = fields.Count;
					try
					{
						// The array wrapper is given this validation context while its items are
						// validated and has it cleared in finally, even if a field throws.
						mEntryFields.ValidationContext = ValidationContext;
						for (var i = 0; i < count; ++i)
						{
							var field = fields[i];
							if (field != null)
								field.Validate(validation);
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}

				// validate NeedAppearances
				validation.Start(Entries.AcroForm.NeedAppearances);
				// NeedAppearances and SigFlags are only read under their own Start calls; their
				// values are not checked further.
				var needAppearances = EntryNeedAppearances;

				// validate SigFlags
				validation.Start(Entries.AcroForm.SigFlags);
				var sigFlags = EntrySigFlags;

				// validate CO
				validation.Start(Entries.AcroForm.CO);
				var co = EntryCO;
				// Unlike Fields, a missing CO is not reported here, so absence passes validation
				// as the entry is optional.
				if (co != null)
				{
					var count = co.Count;
					try
					{
						mEntryCO.ValidationContext = ValidationContext;
						for (var i = 0; i < count; ++i)
						{
							var field = co[i];
							if (field != null)
								field.Validate(validation);
						}
					}
					finally
					{
						mEntryCO.ValidationContext = null;
					}
				}

				// validate DR
				validation.Start(Entries.AcroForm.DR);
				var dr = EntryDR;
				if (dr != null)
				{
					dr.Validate(validation);
				}

				// validate DA
				validation.Start(Entries.AcroForm.DA);
				var da = EntryDA;

				// validate Q
				validation.Start(Entries.AcroForm.Q);
				var q = EntryQ;

				// validate XFA
				validation.Start(Entries.AcroForm.XFA);
				var xfa = EntryXFA;
				if (xfa != null)
				{
					// XFA can hold an array or a stream, so the concrete generic type is checked
					// before treating it as a list of elements.
					if (xfa.GetType().IsGenericType && xfa.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
					{
						// The as-cast yields null when the array does not expose IList<Element>;
						// in that case only the array itself is validated below.
						var list = xfa as IList<Element>;
						if (list != null)
						{
							var count = list.Count;
							for (var i = 0; i < count; ++i)
							{
								var item = list[i];
								if (item != null)
									item.Validate(validation);
							}
						}
					}
					// The XFA value itself is always validated, after its items when it is an
					// array.
					xfa.Validate(validation);
				}
			}
			catch (Exception e)
			{
				// Exceptions are recorded against this form rather than thrown, so validation of
				// the rest of the document can continue.
				validation.ReportException(this, e);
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
		/// Gets or sets the object at <see cref="Entries.Fields"/> in the PDF object as a <see cref="ArrayElement"/> of <see cref="FieldElement"/>, or null if not present.
		/// </summary>
		/// <value>Required. An array of references to the document's root fields (those with no ancestors in the field hierarchy). It is referred through <see cref="Entries.AcroForm"/> entry in the document catalog dictionary.</value>
		/// <remarks>If the element does not exist, an empty <see cref="ArrayElement"/> is created and the parent object is flagged as having been modified.</remarks>
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				// Passing true here, unlike the ink list getter, asks for the field array to be
				// handled as indirect, in line with the indirect field references the doc
				// describes.
				if (mEntryFields == null)
					mEntryFields = GetArrayElement<FieldElement>(Entries.Fields, true, false, false, ElementFactories.FieldElementFromAtom);

				return mEntryFields;
			}

			set
			{
				mEntryFields = SetArrayElement<FieldElement>(Entries.Fields, true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}

		/// <summary>
		/// Gets or sets the value at <see cref="Entries.AcroForm.NeedAppearances"/> in the PDF object as a <see cref="System.Nullable{Boolean}"/>, or null if not present.
		/// </summary>
		/// <value>A flag indicating whether the viewer application should recompute the contents of all widget annotations based on the field values, that is, generate new appearance streams (see <see cref="AppearanceStreamElement"/>).
		/// If set, the viewer shall construct new appearance streams for all widget annotations. The default value is <see langword="false"/>.
		/// </value>
		/// <remarks>If the element does not exist, an empty boolean is created and the parent object is flagged as having been modified.</remarks>
		public bool? EntryNeedAppearances
		{
			get { return GetBool(Entries.AcroForm.NeedAppearances); }
			set { SetBool(Entries.AcroForm.NeedAppearances, value); }
		}

		/// <summary>
		/// Gets or sets the value at <see cref="Entries.AcroForm.SigFlags"/> in the PDF object as a <see cref="Int32"/>, or null if not present.
		/// </summary>
		/// <value>A set of flags specifying various document-level characteristics related to signature fields (see <see cref="SignatureFieldElement"/>).</value>
		/// <remarks>If the element does not exist, an empty int is created and the parent object is flagged as having been modified.</remarks>
		public int? EntrySigFlags
		{
			get { return GetNum(Entries.AcroForm.SigFlags); }
			set { SetNum(Entries.AcroForm.SigFlags, value); }
		}

		/// <summary>
		/// Gets or sets the object at <see cref="Entries.AcroForm.CO"/> in the PDF object as a <see cref="ArrayElement"/> of <see cref="FieldElement"/>, or null if not present.
		/// </summary>
		/// <value>An array of indirect references to field dictionaries with calculation actions, defining the calculation order in which their values will be recalculated when the value of any field changes. It is referred through <see cref="Entries.AcroForm"/> entry in the document catalog dictionary.</value>
		/// <remarks>If the element does not exist, an empty <see cref="ArrayElement"/> is created and the parent object is flagged as having been modified.</remarks>
		public ArrayElement<FieldElement> EntryCO
		{
			get
			{
				if (mEntryCO == null)
					mEntryCO = GetArrayElement<FieldElement>(Entries.AcroForm.CO, true, false, false, ElementFactories.FieldElementFromAtom);

				return mEntryCO;
			}

			set
			{
				mEntryCO = SetArrayElement<FieldElement>(Entries.AcroForm.CO, true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}

		/// <summary>
		/// Gets or sets the object at <see cref="Entries.AcroForm.DR"/> in the PDF object as a <see cref="ResourceElement"/>, or null if not present.
		/// </summary>
		/// <value>A resource dictionary containing default resources (such as fonts, patterns, or colour spaces) that shall be used by form field appearance streams (see <see cref="AppearanceStreamElement"/>).
		/// <para> At a minimum, this dictionary shall contain a font entry specifying the resource name and font dictionary of the default font for displaying text. Must be an indirect object. Structure is a subset of <see cref="ResourceElement"/>.</para>
		/// </value>
		/// <remarks>If the element does not exist, an empty <see cref="ResourceElement"/> is created and the parent object is flagged as having been modified.</remarks>
		public ResourceElement EntryDR
		{
			get
			{
				if (mEntryDR == null)
					mEntryDR = GetElement<ResourceElement>(Entries.AcroForm.DR, false, null);

				return mEntryDR;
			}
			set
			{
				mEntryDR = SetElement(Entries.AcroForm.DR, false, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the pdf string at <see cref="Entries.AcroForm.DA"/> in the PDF object as a <see cref="System.String"/>, or null if not present.
		/// </summary>
		/// <value>A default appearance string containing a sequence of valid page-content graphics or text state operators that shall be used in constructing appearance streams for form fields.</value>
		/// <remarks>If the element does not exist, an empty string is created and the parent object is flagged as having been modified.</remarks>
		public string EntryDA
		{
			get { return GetString(Entries.AcroForm.DA); }
			set { SetString(Entries.AcroForm.DA, value); }
		}

		/// <summary>
		/// Gets or sets the value at <see cref="Entries.AcroForm.Q"/> in the PDF object as a <see cref="System.Nullable{Int32}"/>, or null if not present.
		/// </summary>
		/// <value>A code specifying the form of quadding (justification) that shall be used in displaying text: <list type="bullets">
		/// <item>0 - Left-justified</item>
		/// <item>1 - Centered</item>
		/// <item>2 - Right-justified</item>
		/// </list>
		/// </value>
		/// <remarks>If the element does not exist, an empty int is created and the parent object is flagged as having been modified.</remarks>
		public int? EntryQ
		{
			get { return GetNum(Entries.AcroForm.Q); }
			set { SetNum(Entries.AcroForm.Q, value); }
		}

		/// <summary>
		/// Gets or sets the object at <see cref="Entries.AcroForm.XFA"/> in the PDF object as a <see cref="Element"/>, or null if not present.
		/// </summary>
		/// <value>A data structure representing the form's contents and various processing instructions. It may be used by an XML forms processor.</value>
		/// <remarks>If the element does not exist, an empty <see cref="Element"/> is created and the parent object is flagged as having been modified.
		/// </remarks>
		public Element EntryXFA
		{
			get
			{
				if (mEntryXFA == null)
				{
					// The raw entry is resolved first so the wrapper type can be chosen from what
					// the reference actually points to.
					var atom = DictAtom[Entries.AcroForm.XFA];
					var obj = Host.Resolve(atom);
					// When the entry is missing or does not resolve, the cache stays null and the
					// next read tries again.
					if (obj != null)
					{
						// An array is wrapped as an element array; anything else is read as a
						// stream, the other form the XFA entry takes.
						if (obj is ArrayAtom)
							mEntryXFA = GetArrayElement<Element>(Entries.AcroForm.XFA, false, false, false, ElementFactories.AutodetectFactory);
						else
							mEntryXFA = GetElement<StreamElement>(Entries.AcroForm.XFA, true, null);
					}
				}

				return mEntryXFA;
			}

			set
			{
				// Arrays and streams get their own setters; any other non-null element uses the
				// autodetect factory, and null clears the entry.
				if (value is ArrayElement<Element>)
					mEntryXFA = SetArrayElement(Entries.AcroForm.XFA, true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else if (value is StreamElement)
					mEntryXFA = SetElement(Entries.AcroForm.XFA, true, null, value as StreamElement);
				else if (value != null)
					mEntryXFA = SetElement(Entries.AcroForm.XFA, true, ElementFactories.AutodetectFactory, value);
				else
					mEntryXFA = SetElement<Element>(Entries.AcroForm.XFA, false, null, null);
			}
		}

		#endregion

		#region Cache Methods

		/// <summary>
		/// Clear cached <see cref="Element"/> objects, assignments will be refreshed from <see cref="Element.Atom"/> if required.
		/// </summary>
		public override void ClearCache()
		{
			// Every lazily filled field must be reset here, XFA included, or a later read would
			// return a wrapper for a replaced entry.
			base.ClearCache();

			mEntryFields = null;
			mEntryCO = null;
			mEntryDR = null;
			mEntryXFA = null;
		}

		#endregion
	}
}
