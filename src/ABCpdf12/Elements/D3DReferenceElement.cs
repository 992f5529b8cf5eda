/*
 * Wraps a PDF dictionary whose 3DD entry points at 3D stream data, and accepts only dictionary
 * atoms. Validate reports a Type other than "3D" when present, requires 3DD as an indirect object,
 * and then validates that stream recursively. The 3DD wrapper is cached until ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{

	public class D3DReferenceElement : Element
	{
		#region Constructors

		public D3DReferenceElement()
			: base()
		{
		}

		public D3DReferenceElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		public D3DReferenceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		public D3DReferenceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}


		#endregion


		#region Public Methods

		/// <summary>
		/// Base Assign runs first, so Atom is the newly assigned value. Non-dictionary atoms are
		/// rejected even when the base accepts them, which makes the atom constructor throw.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{

			return Clone<D3DReferenceElement>(this, Indirect);
		}

		#endregion

		#region Internal and Protected Methods

		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new[]
			{
				"3DD",
			});
		}

		/// <summary>
		/// Every listed entry maps to PDF10, the same value that triggers the lookup, so the table
		/// does not change the result.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion baseVersion = base.GetEntryVersion(entry);
			if (baseVersion != PDFVersion.PDF10)
				return baseVersion;

			switch (entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "3DD": return PDFVersion.PDF10;
			}

			return baseVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start("Type");
				{
					var value = EntryType;
					if (value != "3D" && value != null)
						validation.ReportIncorrectEntryValue(value);
				}


				// 3DD is required and should be indirect. An inline value is reported, but it is
				// still validated recursively.
				validation.Start("3DD");
				{
					var value = Entry3DD;
					if (value == null)
						validation.ReportMissingRequiredEntry();
					if (value != null)
					{
						if (value.Ref == null && ValidationContext != null)
							ValidationContext.ReportNotIndirectObject();

						value.Validate(validation);
					}
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Detaches the validation run on every path, including the early return and a
				// caught exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Public Entries

		public String EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}

		/// <summary>
		/// Cached 3DD wrapper, loaded on first get and replaced by each set; ClearCache resets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DStreamElement mEntry3DD;
		public D3DStreamElement Entry3DD
		{
			get
			{
				if (mEntry3DD == null)
					mEntry3DD = GetElement<D3DStreamElement>("3DD", true, null);
				return mEntry3DD;
			}
			set
			{
				mEntry3DD = SetElement("3DD", true, null, value);
			}
		}

		#endregion

		public override void ClearCache()
		{
			base.ClearCache();

			mEntry3DD = null;
		}
	}
}
