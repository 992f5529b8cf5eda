/*
 * Models the transform parameters dictionary of a Ur signature, with typed access to its Document,
 * Annots, Form, Signature and EF name arrays and its Msg, V and P values. GetEntryVersion maps
 * each entry to a PDF version. It raises Annots and Form from 1.5 to 1.6 when certain names appear
 * in them. Validate compares every present value against a fixed set of allowed names and reports
 * the rest; this class reports nothing as missing. The five arrays are wrapped lazily and cached
 * in fields that ClearCache resets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
	// The transform parameters for Ur signatures.
	public class UrTransformParametersElement : TransformParametersElement
	{
		public UrTransformParametersElement()
		{
		}
		public UrTransformParametersElement(Atoms.Atom atom, IndirectObject host)
			: this()
		{
			// Throws ArgumentException when the base rejects the atom.
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		public UrTransformParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		public UrTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves the indirect flag as the base set it. Create here is the inherited
			// one, because this class does not override it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Clone<UrTransformParametersElement>(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(String entry)
		{
			// Entries the base class already versions are returned unchanged. Only its NONE
			// answers reach the table below, and unlisted entries stay NONE.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.NONE)
				return version;
			switch (entry)
			{
				//PDFVER: PDF 1.0
				case ABCpdf13.Language.Strings.Type: version = PDFVersion.PDF10; break;
				//PDFVER: PDF 1.0
				case ABCpdf13.Language.Strings.Document: version = PDFVersion.PDF10; break;
				//PDFVER: PDF 1.0
				case ABCpdf13.Language.Strings.Msg: version = PDFVersion.PDF10; break;
				//PDFVER: PDF 1.0
				case ABCpdf13.Language.Strings.V: version = PDFVersion.PDF10; break;
				//PDFVER: PDF 1.5
				case ABCpdf13.Language.Strings.Annots:
					{
						// Annots starts at PDF 1.5 and the first Onward or SummaryView name raises
						// it to 1.6. For example, a list whose second name is Onward stops at
						// index 1 with 1.6.
						version = PDFVersion.PDF15;
						var list = EntryAnnots;
						if (list != null)
						{
							var count = list.Count;
							for (int i = 0; i < count; i++)
							{
								var child = list[i];
								//PDFVER: PDF 1.6
								if (child == ABCpdf13.Language.Strings.Onward || child == ABCpdf13.Language.Strings.SummaryView)
								{
									version = PDFVersion.PDF16;
									// This break leaves only the for loop; the break after the
									// block ends the switch case.
									break;
								}
							}
						}
					}
					break;
				//PDFVER: PDF 1.5
				case ABCpdf13.Language.Strings.Form:
					{
						// Form uses the same rule with BarcodePlaintext or Onward. An absent or
						// empty array leaves it at 1.5.
						version = PDFVersion.PDF15;
						var list = EntryForm;
						if (list != null)
						{
							var count = list.Count;
							for (int i = 0; i < count; i++)
							{
								var child = list[i];
								//PDFVER: PDF 1.6
								if (child == ABCpdf13.Language.Strings.BarcodePlaintext || child == ABCpdf13.Language.Strings.Onward)
								{
									version = PDFVersion.PDF16;
									break;
								}
							}
						}
					}
					break;
				//PDFVER: PDF 1.0
				case ABCpdf13.Language.Strings.Signature: version = PDFVersion.PDF10; break;
				//PDFVER: PDF 1.6
				case ABCpdf13.Language.Strings.EF: version = PDFVersion.PDF16; break;
				//PDFVER: PDF 1.6
				case ABCpdf13.Language.Strings.P: version = PDFVersion.PDF16; break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still runs the finally block, so Finish is called and the
				// context reset.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(ABCpdf13.Language.Strings.Type);
				{
					// Only TransformParams is accepted, and an absent Type produces no report.
					var value = EntryType; switch (value)
					{
						case ABCpdf13.Language.Strings.TransformParams: break;
						default: if (value != null) validation.ReportIncorrectEntryValue(value); break;
					}
				}
				validation.Start(ABCpdf13.Language.Strings.Document);
				{
					var list = EntryDocument;
					if (list != null)
					{
						var count = list.Count;
						try
						{
							// Reading EntryDocument filled mEntryDocument, so the field is
							// non-null here. Every present name must be DocMDP.
							mEntryDocument.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++)
							{
								var child = list[i];
								switch (child)
								{
									case ABCpdf13.Language.Strings.DocMDP: break;
									default: if (child != null) validation.ReportIncorrectEntryValue(child); break;
								}
							}
						}
						finally
						{
							mEntryDocument.ValidationContext = null;
						}
					}
				}
				validation.Start(ABCpdf13.Language.Strings.Msg);
				{
					// Msg and P are only read, so a failure while reading them reaches the catch
					// below and is reported as an exception.
					var value = EntryMsg;
				}
				validation.Start(ABCpdf13.Language.Strings.V);
				{
					var value = EntryV;
					// When present, V must be One.
					switch (value)
					{
						case ABCpdf13.Language.Strings.One: break;
						default: if (value != null) validation.ReportIncorrectEntryValue(value); break;
					}
				}
				validation.Start(ABCpdf13.Language.Strings.Annots);
				{
					var list = EntryAnnots;
					if (list != null)
					{
						var count = list.Count;
						try
						{
							mEntryAnnots.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++)
							{
								var child = list[i]; if (child != null)
								{
									// Length, and then first character, narrow each name to the
									// one constant it could equal before the exact comparison. A
									// name whose length matches no case, such as any
									// five-character name, drops straight to the report.
									switch (child.Length)
									{
										case 6:
											switch (child[0])
											{
												// Inside the switch, continue moves the for loop on
												// to the next name and skips the report.
												case 'C': if (child == ABCpdf13.Language.Strings.Circle) continue; break;
												case 'D': if (child == ABCpdf13.Language.Strings.DocMDP) continue; break;
												case 'E': if (child == ABCpdf13.Language.Strings.Export) continue; break;
												case 'F': break;
												case 'G': break;
												case 'H': break;
												case 'I': if (child == ABCpdf13.Language.Strings.Import) continue; break;
												case 'M': if (child == ABCpdf13.Language.Strings.Modify) continue; break;
												case 'O': if (child == ABCpdf13.Language.Strings.Onward) continue; break;
											}
											break;
										case 4: if (child == ABCpdf13.Language.Strings.Page) continue; break;
										case 11:
											if (child == ABCpdf13.Language.Strings.SummaryView) continue;
											break;
									}
									// Reached only by a non-null name that no case accepted; null
									// items are passed over silently.
									validation.ReportIncorrectEntryValue(child);
								}
							}
						}
						finally
						{
							mEntryAnnots.ValidationContext = null;
						}
					}
				}
				validation.Start(ABCpdf13.Language.Strings.Form);
				{
					var list = EntryForm;
					if (list != null)
					{
						var count = list.Count;
						try
						{
							mEntryForm.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++)
							{
								var child = list[i]; if (child != null)
								{
									// Same length-and-letter dispatch with Form's own allowed
									// names, covering lengths 3, 6, 13 and 16. A name of any other
									// length is reported.
									switch (child.Length)
									{
										case 6:
											switch (child[0])
											{
												case 'D': if (child == ABCpdf13.Language.Strings.DocMDP) continue; break;
												case 'E': if (child == ABCpdf13.Language.Strings.Export) continue; break;
												case 'F': if (child == ABCpdf13.Language.Strings.FillIn) continue; break;
												case 'G': break;
												case 'H': break;
												case 'I': if (child == ABCpdf13.Language.Strings.Import) continue; break;
												case 'O': if (child == ABCpdf13.Language.Strings.Onward) continue; break;
											}
											break;
										case 3:
											switch (child[0])
											{
												case 'A': if (child == ABCpdf13.Language.Strings.All) continue; break;
												case 'T': if (child == ABCpdf13.Language.Strings.Txt) continue; break;
											}
											break;
										case 13: if (child == ABCpdf13.Language.Strings.SubmitOrReset) continue; break;
										case 16:
											switch (child[0])
											{
												case 'B': if (child == ABCpdf13.Language.Strings.BarcodePlaintext) continue; break;
												case 'S': if (child == ABCpdf13.Language.Strings.SubmitStandalone) continue; break;
											}
											break;
									}
									validation.ReportIncorrectEntryValue(child);
								}
							}
						}
						finally
						{
							mEntryForm.ValidationContext = null;
						}
					}
				}
				validation.Start(ABCpdf13.Language.Strings.Signature);
				{
					var list = EntrySignature;
					if (list != null)
					{
						var count = list.Count;
						try
						{
							mEntrySignature.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++)
							{
								var child = list[i];
								// Signature accepts only Modify, and null items are ignored.
								switch (child)
								{
									case ABCpdf13.Language.Strings.Modify: break;
									default: if (child != null) validation.ReportIncorrectEntryValue(child); break;
								}
							}
						}
						finally
						{
							mEntrySignature.ValidationContext = null;
						}
					}
				}
				validation.Start(ABCpdf13.Language.Strings.EF);
				{
					var list = EntryEF;
					if (list != null)
					{
						var count = list.Count;
						try
						{
							mEntryEF.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++)
							{
								var child = list[i];
								// EF accepts only ViewState, with nulls ignored as above.
								switch (child)
								{
									case ABCpdf13.Language.Strings.ViewState: break;
									default: if (child != null) validation.ReportIncorrectEntryValue(child); break;
								}
							}
						}
						finally
						{
							mEntryEF.ValidationContext = null;
						}
					}
				}
				validation.Start(ABCpdf13.Language.Strings.P);
				{
					var value = EntryP;
				}
			}
			catch (Exception ex)
			{
				// The first exception stops all later checks and is reported against this element.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Runs on every exit path, so no validation context outlives this call.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Cached wrapper for the Document name array, created on first read. The Annots, Form,
		/// Signature and EF fields below follow the same pattern.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryDocument;
		public IList<String> EntryDocument
		{
			get
			{
				if (mEntryDocument == null)
					mEntryDocument = GetAtomicArrayElement<String>(ABCpdf13.Language.Strings.Document, false, AtomicTypes.Names);
				return mEntryDocument;
			}
			set
			{
				// The current cache is handed to SetAtomicArrayElement, and the wrapper it returns
				// becomes the cache.
				mEntryDocument = SetAtomicArrayElement<String>(ABCpdf13.Language.Strings.Document, AtomicTypes.Names, mEntryDocument, value);
			}
		}
		public String EntryMsg
		{
			get
			{
				// Msg is read as a string, while V below uses the name accessors.
				return GetString(ABCpdf13.Language.Strings.Msg);
			}
			set
			{
				SetString(ABCpdf13.Language.Strings.Msg, value);
			}
		}
		public String EntryV
		{
			get
			{
				return GetName(ABCpdf13.Language.Strings.V);
			}
			set
			{
				SetName(ABCpdf13.Language.Strings.V, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryAnnots;
		public IList<String> EntryAnnots
		{
			get
			{
				if (mEntryAnnots == null)
					mEntryAnnots = GetAtomicArrayElement<String>(ABCpdf13.Language.Strings.Annots, false, AtomicTypes.Names);
				return mEntryAnnots;
			}
			set
			{
				mEntryAnnots = SetAtomicArrayElement<String>(ABCpdf13.Language.Strings.Annots, AtomicTypes.Names, mEntryAnnots, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryForm;
		public IList<String> EntryForm
		{
			get
			{
				if (mEntryForm == null)
					mEntryForm = GetAtomicArrayElement<String>(ABCpdf13.Language.Strings.Form, false, AtomicTypes.Names);
				return mEntryForm;
			}
			set
			{
				mEntryForm = SetAtomicArrayElement<String>(ABCpdf13.Language.Strings.Form, AtomicTypes.Names, mEntryForm, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntrySignature;
		public IList<String> EntrySignature
		{
			get
			{
				if (mEntrySignature == null)
					mEntrySignature = GetAtomicArrayElement<String>(ABCpdf13.Language.Strings.Signature, false, AtomicTypes.Names);
				return mEntrySignature;
			}
			set
			{
				mEntrySignature = SetAtomicArrayElement<String>(ABCpdf13.Language.Strings.Signature, AtomicTypes.Names, mEntrySignature, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryEF;
		public IList<String> EntryEF
		{
			get
			{
				if (mEntryEF == null)
					mEntryEF = GetAtomicArrayElement<String>(ABCpdf13.Language.Strings.EF, false, AtomicTypes.Names);
				return mEntryEF;
			}
			set
			{
				mEntryEF = SetAtomicArrayElement<String>(ABCpdf13.Language.Strings.EF, AtomicTypes.Names, mEntryEF, value);
			}
		}
		public Boolean? EntryP
		{
			get
			{
				return GetBool(ABCpdf13.Language.Strings.P);
			}
			set
			{
				SetBool(ABCpdf13.Language.Strings.P, value);
			}
		}
		public override void ClearCache()
		{
			// After the base cache is cleared, the five array wrappers are dropped. Msg, V and P
			// have no cache here, because they are fetched anew on every access.
			base.ClearCache();
			mEntryDocument = null;
			mEntryAnnots = null;
			mEntryForm = null;
			mEntrySignature = null;
			mEntryEF = null;
		}
	}
}
