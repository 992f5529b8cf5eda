using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// An element representing a SigRef dictionary.
	/// </summary>
	public class SignatureReferenceElement : Element
	{
		/// <summary>
		/// Cached wrappers for TransformParams and Data. They are filled on first access and reset
		/// by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransformParams;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryData;
		/// <summary>
		/// TransformMethod and Data are appended to the base class's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"TransformMethod",
				"Data",
			});
		}
		/// <summary>
		/// Default constructor.
		/// </summary>
		public SignatureReferenceElement()
		{
		}
		/// <summary>
		/// Constructor from raw Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">Raw Atom value.</param>
		/// <param name="host">Host IndirectObject.</param>
		public SignatureReferenceElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("bad params");
		}
		/// <summary>
		/// Constructor from Atom-containing IndirectObject.
		/// </summary>
		/// <param name="obj">Containing IndirectObject.</param>
		public SignatureReferenceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("bad params");
		}
		/// <summary>
		/// Constructor from Element relation.
		/// </summary>
		/// <param name="relation">A related Element.</param>
		/// <param name="options">Creation options.</param>
		public SignatureReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Try to assign to raw Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">Raw Atom value.</param>
		/// <param name="host">Host IndirectObject.</param>
		/// <returns>Boolean indicating success.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The dictionary check runs only after the base assignment has succeeded.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Create a new copy of the object.
		/// </summary>
		/// <returns>New object clone.</returns>
		public override object Clone()
		{
			return Clone<SignatureReferenceElement>(this, Indirect);
		}
		/// <summary>
		/// Return version of PDF element is first appear in (or null if version irrelevant).
		/// </summary>
		/// <param name="entry">entry label</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			switch (entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "TransformMethod":
					{
						// A UR transform adds the PDF 2.0 deprecation flag to the PDF 1.0 base.
						version = PDFVersion.PDF10;
						if (EntryTransformMethod == "UR") version |= PDFVersion.PDF20Deprecated;
						return version;
					}
				case "TransformParams": return PDFVersion.PDF10;
				case "Data": return PDFVersion.PDF10;
				case "DigestMethod":
					{
						// The base version is PDF 1.5. An absent value, MD5 or SHA1 adds the
						// deprecation flag.
						version = PDFVersion.PDF15;
						switch (EntryDigestMethod)
						{
							case null: version |= PDFVersion.PDF20Deprecated; break;
							case "MD5": version |= PDFVersion.PDF20Deprecated; break;
							case "SHA1": version |= PDFVersion.PDF20Deprecated; break;
						}
						// A recognised name replaces the value computed above. SHA256, SHA384,
						// SHA512 and RIPEMD160 give PDF 2.0 alone, while MD5 and SHA1 give PDF15
						// with deprecation. Only null or an unrecognised name returns the value
						// from the first switch; for example, null gives PDF15 combined with
						// PDF20Deprecated.
						switch (EntryDigestMethod)
						{
							case "MD5": return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
							case "SHA1": return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
							case "SHA256": return PDFVersion.PDF20;
							case "SHA384": return PDFVersion.PDF20;
							case "SHA512": return PDFVersion.PDF20;
							case "RIPEMD160": return PDFVersion.PDF20;
						}
						return version;
					}
			}
			return version;
		}
		/// <summary>
		/// Validate element stack.
		/// </summary>
		/// <param name="validation">Validation object containing result.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false this element is skipped, and the finally block still
				// calls Finish.
				if (!validation.Start(this))
				{
					return;
				}

				// base
				base.Validate(validation);
				ValidationContext = validation;

				// --

				validation.Start("Type");
				switch (EntryType)
				{
					case "SigRef":
						break;
					default:
						// Type is optional. Only a present value other than SigRef is reported.
						if (EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
						break;
				}

				// --

				validation.Start("TransformMethod");
				// var
				string EntryTransformMethodLoc = EntryTransformMethod;
				// required entry
				if (EntryTransformMethodLoc == null) validation.ReportMissingRequiredEntry();
				// A missing value is already reported above, and null falls to default without a
				// second report.
				switch (EntryTransformMethodLoc)
				{
					case "DocMDP":
						break;
					case "UR":
						break;
					case "FieldMDP":
						break;
					default:
						if (EntryTransformMethodLoc != null) validation.ReportIncorrectEntryValue(EntryTransformMethodLoc);
						break;
				}

				// --

				validation.Start("TransformParams");
				// var
				Element EntryTransformParamsLoc = EntryTransformParams;
				// validate
				if (EntryTransformParamsLoc != null) EntryTransformParamsLoc.Validate(validation);

				// --

				validation.Start("Data");
				// var
				Element EntryDataLoc = EntryData;
				// indirect
				if (EntryDataLoc != null && ValidationContext != null) ValidationContext.Seen(EntryDataLoc.Ref);

				// --

				validation.Start("DigestMethod");
				// var
				string EntryDigestMethodLoc = EntryDigestMethod;
				// DigestMethod is optional, and only a present name outside the six listed is
				// reported.
				switch (EntryDigestMethodLoc)
				{
					case "MD5":
						break;
					case "SHA1":
						break;
					case "SHA256":
						break;
					case "SHA384":
						break;
					case "SHA512":
						break;
					case "RIPEMD160":
						break;
					default:
						if (EntryDigestMethodLoc != null) validation.ReportIncorrectEntryValue(EntryDigestMethodLoc);
						break;
				}
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				// The context is cleared in finally so it never outlives this validation pass.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Optional element type. Must be SigRef.
		/// </summary>
		public string EntryType
		{
			get => GetName("Type");
			set => SetName("Type", value);
		}
		/// <summary>
		/// Required element transform method. Specifies the transform method to be applied.
		/// </summary>
		public string EntryTransformMethod
		{
			get => GetName("TransformMethod");
			set => SetName("TransformMethod", value);
		}
		/// <summary>
		/// Optional element transform params.
		/// </summary>
		public Element EntryTransformParams
		{
			get
			{
				// The wrapper type is chosen from TransformMethod. UR and UR3 share one type, and
				// a non-dictionary value or any other method gets the generic
				// TransformParametersElement.
				if (mEntryTransformParams == null) mEntryTransformParams = GetElement<Element>("TransformParams", false, (a, b, c) =>
				{
					// The atom is resolved first, so a reference to a dictionary counts as a
					// dictionary.
					if (b.Resolve(a) is DictAtom)
					{
						// TransformMethod is read when the wrapper is made. Changing it later
						// keeps the cached wrapper of the old type until ClearCache or the setter
						// replaces it.
						switch (EntryTransformMethod)
						{
							case "DocMDP": return new DocMDPTransformParametersElement(a, b);
							case "UR":
							case "UR3": return new UrTransformParametersElement(a, b);
							case "FieldMDP": return new FieldMDPTransformParametersElement(a, b);
						}
					}
					return new TransformParametersElement(a, b);
				});
				return mEntryTransformParams;
			}
			set => mEntryTransformParams = SetElement("TransformParams", false, value);
		}
		/// <summary>
		/// Required element data.
		/// </summary>
		public Element EntryData
		{
			get
			{
				// Data is wrapped as a plain Element, with no type specific to its contents.
				if (mEntryData == null) mEntryData = GetElement<Element>("Data", false);
				return mEntryData;
			}
			set => mEntryData = SetElement("Data", false, value);
		}
		/// <summary>
		/// Optional element digest method.
		/// </summary>
		public string EntryDigestMethod
		{
			get => GetName("DigestMethod");
			set => SetName("DigestMethod", value);
		}
		/// <summary>
		/// Clears any intermediary object references that may have been cached for optimization. 
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached wrappers are dropped so the next access rereads the dictionary and picks
			// the wrapper type again.
			mEntryTransformParams = null;
			mEntryData = null;
		}
	}
}
