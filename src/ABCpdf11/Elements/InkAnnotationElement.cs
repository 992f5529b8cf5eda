/*
 * Wraps an ink annotation dictionary in typed accessors for its InkList, BS, IT and Path entries,
 * and adds version lookup and validation for them. Getters read an entry on first use and keep the
 * wrapper in a protected field until a setter or ClearCache replaces it. Validate runs first for
 * the base class and then entry by entry. It reports each problem to the Validation object, and
 * exceptions raised while validating are caught and recorded instead of escaping.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Diagnostics;
	using System.Text;

	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	public class InkAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Cached InkList wrapper. Null means it has not been read yet, and the EntryInkList getter
		/// fills it on first access.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryInkList;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryPath;

		/// <summary>
		/// New ink annotations default to indirect objects. The relation constructor keeps this
		/// default when its options are Default.
		/// </summary>
		public InkAnnotationElement() : base()
		{
			Indirect = true;
		}
		public InkAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Helpers.GetString("CannotCreateWithAtom"));
		}
		public InkAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Helpers.GetString("CannotCreateWithObject"));
		}
		/// <summary>
		/// Creates the dictionary in the same host as relation, so a null relation throws
		/// NullReferenceException. The Indirect and Direct options override the default set by
		/// this().
		/// </summary>
		public InkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<InkAnnotationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"Subtype",
				"InkList",
			});
		}

		/// <summary>
		/// The base class is asked first, and only an Unknown answer reaches the switch. Names not
		/// listed there stay Unknown. For example, if the base does not know IT, the result is
		/// PDF16.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			switch (entry)
			{
			case "Subtype":
				ret = PDFVersion.PDF10;
				break;
			case "InkList":
				ret = PDFVersion.PDF10;
				break;
			case "BS":
				ret = PDFVersion.PDF10;
				break;
			case "IT":
				ret = PDFVersion.PDF16;
				break;
			case "Path":
				ret = PDFVersion.PDF20;
				break;
			}
			return ret;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return here still runs the finally block, so Finish is called and the
				// context is cleared.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Subtype");
				var entrySubtype = EntrySubtype;
				// A missing Subtype is reported only as missing. The value check below skips null,
				// so it is not reported a second time.
				if (entrySubtype == null) validation.ReportMissingRequiredEntry();
				// text
				if (entrySubtype != "Ink" && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);

				validation.Start("InkList");
				var entryInkList = EntryInkList;
				if (entryInkList == null) validation.ReportMissingRequiredEntry();
				// array
				// nested elements
				if (entryInkList != null)
				{
					var entryInkListCount = entryInkList.Count;
					try
					{
						// The array wrapper shares the context while its items are validated. The
						// finally resets it even if an item throws.
						mEntryInkList.ValidationContext = ValidationContext;
						for (var entryInkListIndex = 0; entryInkListIndex < entryInkListCount; entryInkListIndex += 1)
						{
							var iter = entryInkList[entryInkListIndex];
							// Null items are skipped without a report.
							if (iter != null) iter.Validate(validation);
						}
					}
					finally
					{
						mEntryInkList.ValidationContext = null;
					}
				}

				validation.Start("BS");
				var entryBS = EntryBS;
				// optional
				// nested element
				if (entryBS != null) entryBS.Validate(validation);

				validation.Start("IT");
				var entryIT = EntryIT;
				// optional property, don't validate date type

				validation.Start("Path");
				var entryPath = EntryPath;
				// optional
				// array
				// nested elements
				if (entryPath != null)
				{
					var entryPathCount = entryPath.Count;
					try
					{
						mEntryPath.ValidationContext = ValidationContext;
						for (var entryPathIndex = 0; entryPathIndex < entryPathCount; entryPathIndex += 1)
						{
							var iter = entryPath[entryPathIndex];
							if (iter != null) iter.Validate(validation);
						}
					}
					finally
					{
						mEntryPath.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				// An exception raised anywhere above is recorded against this element and does not
				// reach the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// An array of n outer arrays, where n is the number of paths in the ink. Each array is a series of horizontal and vertical coordinates, alternating in sequence, that shall be connected by straight lines.
		/// </summary>
		public ArrayElement<Element> EntryInkList
		{
			get
			{
				// The lookup runs only while the cache is null, so an absent entry is looked up
				// again on each read.
				if (mEntryInkList == null) mEntryInkList = GetArrayElement<Element>(@"InkList", false, false, false, ElementFactories.AutodetectFactory);
				return mEntryInkList;
			}
			set { mEntryInkList = SetArrayElement<Element>(@"InkList", false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// A border style dictionary specifying the width and dash pattern to be used in drawing the line.
		/// </summary>
		public BorderStyleElement EntryBS
		{
			get
			{
				if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(@"BS", false, null);
				return mEntryBS;
			}
			set { mEntryBS = SetElement(@"BS", false, null, value); }
		}

		public string EntryIT
		{
			get { return GetName(@"IT"); }
			set { SetName(@"IT", value); }
		}

		public ArrayElement<Element> EntryPath
		{
			get
			{
				if (mEntryPath == null) mEntryPath = GetArrayElement<Element>(@"Path", false, false, false, ElementFactories.AutodetectFactory);
				return mEntryPath;
			}
			set { mEntryPath = SetArrayElement<Element>(@"Path", false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// Clears the base cache and then every cached wrapper, so the next getter call rebuilds it
		/// from the current dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryInkList = null;
			mEntryBS = null;
			mEntryPath = null;
		}
	}
}
