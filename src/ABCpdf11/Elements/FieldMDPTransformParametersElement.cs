using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Field mdp TransformParameters Element (See PDF 32000-1:2008 12.8.2.2.3 Page 487)
	///
	/// Version History
	///
	///     PDF  1.6 
	///  
	/// Referencing resources
	///
	/// No extra resources are required.
	/// </summary>
	public class FieldMDPTransformParametersElement : TransformParametersElement
	{
		/// <summary>
		/// Fields.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFields = null;

		/// <summary>
		/// Create a new FieldMDPTransformParametersElement.
		/// </summary>
		public FieldMDPTransformParametersElement()
		{
		}

		/// <summary>
		/// Create a new FieldMDPTransformParametersElement.
		/// </summary>
		/// <param name="atom">canonical atom</param>
		/// <param name="host">atom's host</param>
		public FieldMDPTransformParametersElement(Atom atom, IndirectObject host) : this()
		{
			// Assign failing is treated as a caller error, not bad document data.
			if (!Assign(atom, host))
				throw new ArgumentException("Argument is invalid"); //this is a development error rather than a runtime error
		}

		/// <summary>
		/// Create a new FieldMDPTransformParametersElement.
		/// </summary>
		/// <param name="obj">indirect object holding the canonical atom and the host</param>
		public FieldMDPTransformParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Argument is invalid"); //this is a development error rather than a runtime error
		}

		/// <summary>
		/// Create a new FieldMDPTransformParametersElement.
		/// </summary>
		/// <param name="relation">a related Element that we are creating a new form or grid stream as part of</param>
		/// <param name="options">a set of creation options</param>
		public FieldMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// The parameterless constructor sets no indirect flag, so Default keeps the base class
			// setting.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clone.
		/// </summary>
		/// <returns>clone</returns>
		public override object Clone()
		{
			return Clone<FieldMDPTransformParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Build list of required entries.
		/// </summary>
		/// <param name = "entries">entries list</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Action and Fields are appended to whatever the base reports as required.
			base.GetRequiredEntries(entries);
			entries.AddRange
			(
				new string[]
				{
					"Action",
					"Fields"
				}
			);
		}

		/// <summary>
		/// Get entry version.
		/// </summary>
		/// <param name="entry">entry</param>
		/// <returns>version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base version wins when it knows the entry. Unknown entries return None.
			var result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
				return result;
			switch (entry)
			{
			case "Type":
				result = PDFVersion.PDF10;
				break;
			case "Action":
				result = PDFVersion.PDF10;
				break;
			case "Fields":
				result = PDFVersion.PDF10;
				break;
			case "V":
				result = PDFVersion.PDF10;
				break;
			}
			return result;
		}

		/// <summary>
		/// Validate.
		/// </summary>
		/// <param name="validation">validation context</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				var entryType = EntryType;
				// Type is optional. When present, it must be TransformParams.
				if (entryType != "TransformParams" && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);
				validation.Start("Action");
				var entryAction = EntryAction;
				// A missing Action is reported once here. The null test below stops a second
				// report for the same entry.
				if (entryAction == null)
					validation.ReportMissingRequiredEntry();
				if (entryAction != "All" && entryAction != "Include" && entryAction != "Exclude" && entryAction != null)
					validation.ReportIncorrectEntryValue(entryAction);
				validation.Start("Fields");
				var entryFields = EntryFields;
				if (entryFields != null)
				{
					var count = entryFields.Count;
					try
					{
                        // The context is attached only while the items are read and is removed in
                        // finally even on an exception.
                        mEntryFields.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							var item = entryFields[i];
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start("V");
				var entryV = EntryV;
				// V is read as a name, so only the names 1.2 and 1.4 are accepted. A missing V
				// passes.
				if (entryV != "1.2" && entryV != "1.4" && entryV != null)
					validation.ReportIncorrectEntryValue(entryV);
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is cleared on every exit path, including the early return and an
				// exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Get and set entry Action.
		/// </summary>
		public	string	EntryAction { get { return GetName("Action"); } set { SetName("Action", value); } }
		/// <summary>
		/// Get and set entry Fields.
		/// </summary>
		public	IList<string> EntryFields { get { if (mEntryFields == null) mEntryFields = GetAtomicArrayElement<string>("Fields", false, AtomicTypes.Strings); return mEntryFields; } set { mEntryFields = SetAtomicArrayElement("Fields", AtomicTypes.Strings, mEntryFields, value); } }
		/// <summary>
		/// Get and set entry V.
		/// </summary>
		public	string	EntryV { get { return GetName("V"); } set { SetName("V", value); } }

		/// <summary>
		/// Clear cache.
		/// </summary>
		public override void ClearCache()
		{
			// Without this, a stale Fields list would survive a change to the underlying
			// dictionary.
			base.ClearCache();
			mEntryFields = null;
		}
	}
}
