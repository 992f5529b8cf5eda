/*
 * Gives typed access to a transform parameters dictionary layered over TransformParametersElement:
 * Action and V are name entries, and Fields is a cached string list. GetRequiredEntries and
 * GetEntryVersion extend the base answers with this dictionary's keys. Validate runs the base
 * checks, then checks Type, Action, Fields and V in that order, reporting any exception instead of
 * throwing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	using WebAlvetor.ABCpdf14.Internal;
	/// <summary>
	/// FieldMDPTransformParametersElement object
	/// </summary>
	public class FieldMDPTransformParametersElement : TransformParametersElement
	{
		/// <summary>
		/// FieldMDPTransformParametersElement constructor
		/// </summary>
		public FieldMDPTransformParametersElement()
			: base()
		{
		}
		/// <summary>
		/// FieldMDPTransformParametersElement constructor
		/// </summary>
		/// <param name="atom">Atom to assign to Element</param>
		/// <param name="host">Indirect object to assign Element</param>
		public FieldMDPTransformParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign is not overridden here, so any atom the base class accepts is allowed.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// FieldMDPTransformParametersElement constructor
		/// </summary>
		/// <param name="obj">IndirectObject to assign Element</param>
		public FieldMDPTransformParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// FieldMDPTransformParametersElement constructor
		/// </summary>
		/// <param name="relation">Relation to assign Element</param>
		/// <param name="options">Creation options</param>
		public FieldMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default keeps whatever indirect setting the base constructor leaves, since the
			// parameterless constructor here does not set one.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Clone<FieldMDPTransformParametersElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds the Action and Fields keys after the base's required keys.
			entries.AddRange(new string[]
			{
				am.bkh(-420744002),
				am.bkh(-420792778)
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Undefined)
			{
				return result;
			}
			// When the base has no answer, the Type, Action, Fields and V keys all map to PDF10;
			// any other key stays Undefined.
			if (entry == am.bkh(-420760090))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420744002))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420792778))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420746856))
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines, the method returns early, but the finally block still clears
				// the context and calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				base.ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string entryType = this.EntryType;
				// Type must be absent or equal one specific name.
				if (!(entryType == am.bkh(-420791161)) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkh(-420744002));
				string entryAction = this.EntryAction;
				// Action is required. When it is missing, only the missing-entry report is made,
				// because the value test below skips null. When it is present, it must be one of
				// three names.
				if (entryAction == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (!(entryAction == am.bkh(-420792471)) && !(entryAction == am.bkh(-420792473)) && !(entryAction == am.bkh(-420792495)) && entryAction != null)
				{
					validation.ReportIncorrectEntryValue(entryAction);
				}
				validation.Start(am.bkh(-420792778));
				// Reading EntryFields fills mEntryFields, which the loop dereferences; its items
				// are only read.
				IList<string> entryFields = this.EntryFields;
				if (entryFields != null)
				{
					int num = entryFields.Count;
					try
					{
						this.mEntryFields.ValidationContext = base.ValidationContext;
						for (int i = 0; i < num; i++)
						{
							string text = entryFields[i];
						}
					}
					finally
					{
						this.mEntryFields.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420746856));
				string entryV = this.EntryV;
				// V must be absent or one of two names.
				if (!(entryV == am.bkh(-420791063)) && !(entryV == am.bkh(-420757951)) && entryV != null)
				{
					validation.ReportIncorrectEntryValue(entryV);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				base.ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Action entry for FieldMDPTransformParametersElement object
		/// </summary>
		public string EntryAction
		{
			get
			{
				return GetName(am.bkh(-420744002));
			}
			set
			{
				SetName(am.bkh(-420744002), value);
			}
		}
		/// <summary>
		/// Fields entry for FieldMDPTransformParametersElement object
		/// </summary>
		public IList<string> EntryFields
		{
			get
			{
				if(mEntryFields == null)
				{
					// The list is built lazily and cached until ClearCache runs.
					mEntryFields = GetAtomicArrayElement<string>(am.bkh(-420792778), false, AtomicTypes.Strings);
				}
				return mEntryFields;
			}
			set
			{
				// The current cached wrapper is passed with the new list; it is null if the getter
				// was never read. The result becomes the new cache.
				mEntryFields = SetAtomicArrayElement<string>(am.bkh(-420792778), AtomicTypes.Strings, mEntryFields, value);
			}
		}
		/// <summary>
		/// V entry for FieldMDPTransformParametersElement object
		/// </summary>
		public string EntryV
		{
			get
			{
				return GetName(am.bkh(-420746856));
			}
			set
			{
				SetName(am.bkh(-420746856), value);
			}
		}
		/// <summary>
		/// Clear cached entries in this element
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Only Fields is cached, so it is the only entry reset here.
			mEntryFields = null;
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFields;
	
	}

}
