using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Defines the <see cref="InkAnnotationElement"/> class, for use with the <see cref="MarkupAnnotationElement"/>.
	/// </summary>
	public class InkAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Cached wrapper for the InkList entry; filled lazily by EntryInkList and reset to null by
		/// ClearCache so the next read goes back to the atom.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryInkList;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryPath;

		#region Constructors

		/// <summary>
		/// Create an <see cref="InkAnnotationElement"/> instance.
		/// </summary>
		public InkAnnotationElement()
			: base()
		{
			// Ink annotations are created as indirect objects by default; the relation constructor
			// may still override this from its options.
			Indirect = true;
		}
		
		/// <summary>
		/// Create an <see cref="InkAnnotationElement"/> for <paramref name="atom"/> in <paramref name="host"/>.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public InkAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returning false means the atom could not be wrapped, so construction fails
			// instead of leaving an unattached element.
			if (!Assign(atom, host))
				throw new ArgumentException(AtomAssignExceptionMessage);
		}

		/// <summary>
		/// Create an <see cref="InkAnnotationElement"/> from <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj"></param>
		public InkAnnotationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(ObjectAssignExceptionMessage);
		}

		/// <summary>
		/// Create an <see cref="InkAnnotationElement"/> to relate to <paramref name="relation"/>, using creation <paramref name="options"/>.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options"></param>
		public InkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

			// The new element is created in the same host document as the relation element, not
			// attached to the relation itself.
			Create(relation.Host);
		}

		#endregion

		#region Methods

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
			// Subtype and InkList are added after the base entries, so the list holds both the
			// markup annotation requirements and these.
			entries.AddRange(new string[] { Entries.Subtype, Entries.InkList });
		}

		// min version
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An entry known to the base class keeps the base version; only entries the base
			// reports as NoVersion fall through to the switch.
			if (base.GetEntryVersion(entry) != PDFVersion.NoVersion)
				return base.GetEntryVersion(entry);

			switch (entry)
			{
				case Entries.Subtype: return PDFVersion.PDF10;
				case Entries.InkList: return PDFVersion.PDF10;
				case Entries.BS: return PDFVersion.PDF10;
				case Entries.IT: return PDFVersion.PDF16;
				// Path is only recognised from PDF 2.0, so documents validated against earlier
				// versions treat it as out of version.
				case Entries.Path: return PDFVersion.PDF20;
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
				// When Start returns false the element is not validated again, but the finally
				// block still calls Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				// validate subtype
				validation.Start(Entries.Subtype);
				string subtype = EntrySubtype;
				if (subtype == null)
					validation.ReportMissingRequiredEntry();

				// A present but different subtype is reported as an incorrect value; a missing one
				// was already reported above, so null is excluded here.
				if (subtype != SubtypeInk && subtype != null)
					validation.ReportIncorrectEntryValue(subtype);

				// validate InkList
				validation.Start(Entries.InkList);
				var inkList = EntryInkList;
				if (inkList == null)
					validation.ReportMissingRequiredEntry();
				if (inkList != null)
				{
					var count = inkList.Count;
					
					try
					{
						// The cached array field is used rather than the local, which relies on
						// the EntryInkList getter having just filled mEntryInkList.
						mEntryInkList.ValidationContext = ValidationContext;
						for (var i = 0; i < count; ++i)
						{
							var listEntry = inkList[i];
							if (listEntry != null)
								listEntry.Validate(validation);
						}
					}
					finally
					{
						// Cleared in finally so an exception from a child validation does not
						// leave the array pointing at this validation.
						mEntryInkList.ValidationContext = null;
					}
				}

				// validate BS
				validation.Start(Entries.BS);
				var bs = EntryBS;
				if (bs != null)
				{
					bs.Validate(validation);
				}

				// validate IT
				validation.Start(Entries.IT);
				// IT is read so the entry is visited under its own Start, but its value is not
				// checked.
				var it = EntryIT;

				// validate Path
				validation.Start(Entries.Path);
				var path = EntryPath;
				if (path != null)
				{
					var count = path.Count;

					try
					{
						mEntryPath.ValidationContext = ValidationContext;
						for (var i = 0; i < count; ++i)
						{
							var listEntry = path[i];
							if (listEntry != null)
								listEntry.Validate(validation);
						}
					}
					finally
					{
						mEntryPath.ValidationContext = null;
					}
				}

			}
			catch (Exception e)
			{
				// Exceptions are recorded against this element instead of propagating, so one bad
				// annotation does not stop validation of the rest of the document.
				validation.ReportException(this, e);
			}
			finally
			{
				// Reset before Finish so the element carries no validation context once this pass
				// is over.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entry Properties

		/// <summary>
		/// Gets or sets the object at <see cref="Entries.InkList"/> in the PDF object as a <see cref="ArrayElement"/> of <see cref="Element"/>, or null if not present.
		/// </summary>
		/// <value>Required. An array of n-item arrays, where n is an even number greater than or equal to 2.
		/// <para> Each item in the array is an array representing a sequence of (x, y) coordinates in default user space, defining a stroked path, as would be drawn by the path construction operators 
		/// (<see cref="Constants.m"/> and <see cref="Constants.l"/>) in PDF.This sequence of coordinates represents a single gesture made by the user using a device such as a mouse or a stylus. </para></value>
		/// <remarks>If the element does not exist, an empty <see cref="ArrayElement"/> is created and the parent object is flagged as having been modified.</remarks>
		public ArrayElement<Element> EntryInkList
		{
			get
			{
				if (mEntryInkList == null)
					mEntryInkList = GetArrayElement<Element>(Entries.InkList, false, false, false, ElementFactories.AutodetectFactory);

				return mEntryInkList;
			}

			set
			{
				// The cache takes whatever SetArrayElement returns, so setting null leaves the
				// cache consistent with the dictionary.
				mEntryInkList = SetArrayElement(Entries.InkList, false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Gets or sets the object at <see cref="Entries.BS"/> in the PDF object as a <see cref="BorderStyleElement"/>, or null if not present.
		/// </summary>
		/// <value>An border style dictionary specifying the characteristics of the annotation's border. 
		/// <para>If this entry is absent, the border shall be drawn as a solid line with a width of 1 point.</para></value>
		/// <remarks>If the element does not exist, an empty <see cref="BorderStyleElement"/> is created and the parent object is flagged as having been modified.</remarks>
		public BorderStyleElement EntryBS
		{
			get
			{
				if (mEntryBS == null)
					mEntryBS = GetElement<BorderStyleElement>(Entries.BS, false, null);

				return mEntryBS;
			}
			set
			{
				mEntryBS = SetElement(Entries.BS, false, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the name at <see cref="Entries.IT"/> in the PDF object as a <see cref="System.String"/>, or null if not present.
		/// </summary>
		/// <value>
		/// Name on an ink annotation with intent <see cref="Constants.InkIT"/>. Default Value: <see cref="Constants.InkIT"/> .
		/// </value>
		/// <remarks>If the element does not exist, an empty name is created and the parent object is flagged as having been modified.</remarks>
		public override string EntryIT
		{
			get { return GetName(Entries.IT); }
			set { SetName(Entries.IT, value); }
		}

		/// <summary>
		/// Gets or sets the object at <see cref="Entries.Path"/> in the PDF object as a <see cref="ArrayElement"/> of <see cref="Element"/>, or null if not present.
		/// </summary>
		/// <value>Array of <code>Element</code> elements where each element shall be an <see cref="ArrayElement"/> object whose first element is a name identifying the type of drawing operation followed by drawing operators.
		/// <para>All of the current annotation's <code>IT</code> values shall be Ink, <see cref="Constants.InkInkIT"/>.</para></value>
		/// <remarks>If the element does not exist, an empty <see cref="ArrayElement"/> is created and the parent object is flagged as having been modified.</remarks>
		public ArrayElement<Element> EntryPath
		{
			get
			{
				if (mEntryPath == null)
					mEntryPath = GetArrayElement<Element>(Entries.Path, false, false, false, ElementFactories.AutodetectFactory);

				return mEntryPath;
			}

			set
			{
				mEntryPath = SetArrayElement(Entries.Path, false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		#endregion

		#region Cache Methods

		/// <summary>
		/// Clear cached <see cref="Element"/> objects, assignments will be refreshed from <see cref="Element.Atom"/> if required.
		/// </summary>
		public override void ClearCache()
		{
			// Base caches are cleared first; the three entry caches below must cover every lazily
			// filled field or stale wrappers would survive.
			base.ClearCache();

			mEntryInkList = null;
			mEntryBS = null;
			mEntryPath = null;
		}

		#endregion
	}
}
