/*
 * Wraps an interactive form dictionary and exposes typed accessors for Fields, NeedAppearances,
 * SigFlags, CO, DR, DA, Q and XFA. Array, resource and XFA wrappers are cached in protected fields
 * until a setter or ClearCache replaces them, while scalar entries are read from the dictionary on
 * every call. Validate runs the base checks, then visits each entry in dictionary order and
 * recurses into nested field, resource and XFA elements. XFA may be stored as either an array or a
 * stream, so both its getter and its setter decide the wrapper type at run time.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Diagnostics;
	using System.Text;

	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	public class InteractiveFormElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryCO;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryDR;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryXFA;

		public InteractiveFormElement() : base()
		{
		}
		public InteractiveFormElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Helpers.GetString("CannotCreateWithAtom"));
		}
		public InteractiveFormElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Helpers.GetString("CannotCreateWithObject"));
		}
		public InteractiveFormElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Accepts the atom only when the base accepts it and the resulting atom is a DictAtom. Any
		/// other atom makes the atom constructor throw ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<InteractiveFormElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"Fields",
				"CO",
			});
		}

		/// <summary>
		/// Some entries combine their first version with the PDF20Deprecated flag in one value.
		/// Unlisted names keep the Unknown result.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			switch (entry)
			{
			case "Fields":
				ret = PDFVersion.PDF10;
				break;
			case "NeedAppearances":
				ret = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				break;
			case "SigFlags":
				ret = PDFVersion.PDF13;
				break;
			case "CO":
				ret = PDFVersion.PDF13;
				break;
			case "DR":
				ret = PDFVersion.PDF10;
				break;
			case "DA":
				ret = PDFVersion.PDF10;
				break;
			case "Q":
				ret = PDFVersion.PDF10;
				break;
			case "XFA":
				ret = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
				break;
			}
			return ret;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Fields");
				// iter is shared by the Fields, CO and XFA passes, and each pass assigns it before
				// use.
				Element iter = null;
				var entryFields = EntryFields;
				if (entryFields == null) validation.ReportMissingRequiredEntry();
				// required
				// array
				// nested elements
				if (entryFields != null)
				{
					var entryFieldsCount = entryFields.Count;
					try
					{
						// Each field item is validated while the array wrapper carries this
						// context. The finally resets the context even if an item throws.
						mEntryFields.ValidationContext = ValidationContext;
						for (var entryFieldsIndex = 0; entryFieldsIndex < entryFieldsCount; entryFieldsIndex += 1)
						{
							iter = entryFields[entryFieldsIndex];
							if (iter != null) iter.Validate(validation);
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}

				validation.Start("NeedAppearances");
				var entryNeedAppearances = EntryNeedAppearances;
				// optional property, don't validate date type

				validation.Start("SigFlags");
				var entrySigFlags = EntrySigFlags;
				// optional property, don't validate date type

				validation.Start("CO");
				var entryCO = EntryCO;
				// optional
				// array
				// nested elements
				if (entryCO != null)
				{
					var entryCOCount = entryCO.Count;
					try
					{
						// CO is walked the same way as Fields, but an absent CO is not reported
						// here.
						mEntryCO.ValidationContext = ValidationContext;
						for (var entryCOIndex = 0; entryCOIndex < entryCOCount; entryCOIndex += 1)
						{
							iter = entryCO[entryCOIndex];
							if (iter != null) iter.Validate(validation);
						}
					}
					finally
					{
						mEntryCO.ValidationContext = null;
					}
				}

				validation.Start("DR");
				var entryDR = EntryDR;
				// optional
				// nested element
				if (entryDR != null) entryDR.Validate(validation);

				validation.Start("DA");
				var entryDA = EntryDA;
				// optional property, don't validate date type

				validation.Start("Q");
				var entryQ = EntryQ;
				// optional property, don't validate date type

				validation.Start("XFA");
				// The cached XFA value can be an array wrapper or a stream element, so its runtime
				// type selects the checks below.
				iter = EntryXFA;
				// optional
				// optional array
				// nested elements
				if (iter != null && iter.GetType().IsGenericType && iter.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					foreach (var iterArray in (System.Collections.Generic.IList<Element>)iter)
						if (iterArray != null) iterArray.Validate(validation);
				}
				// nested element
				if (iter != null) iter.Validate(validation);
			}
			catch (Exception ex)
			{
				// Exceptions are recorded against this form element, and the finally block still
				// pairs Finish with Start.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Type: Array of Dictionary&lt;FieldElement&gt;
		/// </summary>
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				// Items are built by FieldElementFromAtom, so every slot of the array is read as a
				// field dictionary.
				if (mEntryFields == null) mEntryFields = GetArrayElement<FieldElement>(@"Fields", true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryFields;
			}
			set { mEntryFields = SetArrayElement<FieldElement>(@"Fields", true, false, false, ElementFactories.FieldElementFromAtom, value); }
		}

		/// <summary>
		/// Type: Bool
		/// </summary>
		public bool? EntryNeedAppearances
		{
			get { return GetBool(@"NeedAppearances"); }
			set { SetBool(@"NeedAppearances", value); }
		}

		/// <summary>
		/// Type: Integer
		/// </summary>
		public int? EntrySigFlags
		{
			get { return GetNum(@"SigFlags"); }
			set { SetNum(@"SigFlags", value); }
		}

		/// <summary>
		/// Type: Array of Dictionary&lt;FieldElement&gt;
		/// </summary>
		public ArrayElement<FieldElement> EntryCO
		{
			get
			{
				if (mEntryCO == null) mEntryCO = GetArrayElement<FieldElement>(@"CO", true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryCO;
			}
			set { mEntryCO = SetArrayElement<FieldElement>(@"CO", true, false, false, ElementFactories.FieldElementFromAtom, value); }
		}

		/// <summary>
		/// Type: Dictionary&lt;ResourceElement&gt;
		/// </summary>
		public ResourceElement EntryDR
		{
			get
			{
				if (mEntryDR == null) mEntryDR = GetElement<ResourceElement>(@"DR", false, null);
				return mEntryDR;
			}
			set { mEntryDR = SetElement(@"DR", false, null, value); }
		}

		/// <summary>
		/// Type: String
		/// </summary>
		public string EntryDA
		{
			get { return GetString(@"DA"); }
			set { SetString(@"DA", value); }
		}

		/// <summary>
		/// Type: Integer
		/// </summary>
		public int? EntryQ
		{
			get { return GetNum(@"Q"); }
			set { SetNum(@"Q", value); }
		}

		/// <summary>
		/// Type: Array|Stream
		/// </summary>
		public Element EntryXFA
		{
			get
			{
				if (mEntryXFA == null)
				{
					// The raw entry is resolved through the host first, because it may be a
					// reference and only the resolved atom shows whether it is an array.
					var entryXFAAtom = DictAtom[@"XFA"];
					var xfa = Host.Resolve(entryXFAAtom);
					// An absent entry leaves the cache null, so the lookup is repeated on the next
					// read.
					if (xfa != null)
					{
						// Any resolved atom that is not an ArrayAtom is requested as a
						// StreamElement.
						if (xfa is ArrayAtom) mEntryXFA = GetArrayElement<Element>(@"XFA", false, false, false, ElementFactories.AutodetectFactory);
						else mEntryXFA = GetElement<StreamElement>(@"XFA", true, null);
					}
				}
				return mEntryXFA;
			}
			set
			{
				// The type tests run from most to least specific. An ArrayElement<Element> or a
				// StreamElement is also an Element, so the general branch has to come after both.
				// A null value reaches the last branch.
				if (value is ArrayElement<Element>) mEntryXFA = SetArrayElement<Element>(@"XFA", true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else if (value is StreamElement) mEntryXFA = SetElement<StreamElement>(@"XFA", true, null, value as StreamElement);
				else if (value != null) mEntryXFA = SetElement<Element>(@"XFA", true, ElementFactories.AutodetectFactory, value);
				else mEntryXFA = SetElement<Element>(@"XFA", false, null, null);
			}
		}

		/// <summary>
		/// Clears the base cache and all four cached wrappers, so later reads go back to the
		/// dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryFields = null;
			mEntryCO = null;
			mEntryDR = null;
			mEntryXFA = null;
		}
	}
}
