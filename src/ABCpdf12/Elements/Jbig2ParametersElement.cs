/*
 * Wraps a JBIG2 decode parameter dictionary with a single entry, JBIG2Globals, which holds a
 * stream. The getter caches the stream wrapper until a setter or ClearCache replaces it. Validate
 * checks that the stream is stored as an indirect object and then validates it.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class Jbig2ParametersElement : ParameterElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement mEntryJBIG2Globals;
		
		public Jbig2ParametersElement() : base()
		{
			
		}

		public Jbig2ParametersElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(CR.binErrorAtom);
		}
		
		public Jbig2ParametersElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(CR.binErrorObj);
		}
		
		public Jbig2ParametersElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			
			Create(relation.Host);
		}

		#region	clone and validate

		
		public override object Clone()
		{
			return WebAlvetor.ABCpdf12.Elements.Element.Clone<Jbig2ParametersElement>(this, Indirect);
		}


		public override PDFVersion GetEntryVersion(string entry)
		 {
		 	PDFVersion version = base.GetEntryVersion(entry);
		 	// Only JBIG2Globals is dated locally. Other keys keep the base version or None.
		 	if (version != PDFVersion.None) return version;

			if (entry == "JBIG2Globals") { version = PDFVersion.PDF10; }
			
			return version;
		}
		

		#region Validate

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				{ 
					validation.Start("JBIG2Globals");
					StreamElement value = EntryJBIG2Globals;
					if (value != null)
					{
						// A stream with no Ref is reported as not indirect, and validation of the
						// stream itself still goes ahead.
						if (value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						value.Validate(validation);
					}
				}
			}
			catch (Exception exception)
			{
				// Exceptions from reading or validating the globals stream are reported against
				// this dictionary instead of propagating.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
			
		}

		#endregion
		
		#endregion
		#region	properties
		
		public StreamElement EntryJBIG2Globals
		{
			get
			{
				if (mEntryJBIG2Globals == null)
					mEntryJBIG2Globals = GetElement<StreamElement>("JBIG2Globals", true, (Factory)null);
				return mEntryJBIG2Globals;
			}
			set
			{
				mEntryJBIG2Globals = SetElement<StreamElement>("JBIG2Globals", true, (Factory)null, value);
			}
		}
		
		#endregion
		#region misc
		
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached stream makes the next read fetch the entry from the dictionary
			// again.
			mEntryJBIG2Globals = null;
		}
		#endregion
	}
}
