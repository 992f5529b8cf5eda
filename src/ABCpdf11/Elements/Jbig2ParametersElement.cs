/*
 * Wraps the JBIG2 decode parameters dictionary. Its only entry is an optional JBIG2Globals stream,
 * which is cached on first read. During validation the stream must be an indirect object, and it
 * is then validated as a nested element.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Diagnostics;
	using System.Text;

	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	public class Jbig2ParametersElement : ParameterElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryJBIG2Globals;

		public Jbig2ParametersElement() : base()
		{
		}
		public Jbig2ParametersElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Helpers.GetString("CannotCreateWithAtom"));
		}
		public Jbig2ParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Helpers.GetString("CannotCreateWithObject"));
		}
		public Jbig2ParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<Jbig2ParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Only JBIG2Globals is added here. Every other name keeps the base class's answer.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			switch (entry)
			{
			case "JBIG2Globals":
				ret = PDFVersion.PDF10;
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

				validation.Start("JBIG2Globals");
				var entryJBIG2Globals = EntryJBIG2Globals;
				// optional
				// indirect for stream
				if (entryJBIG2Globals != null)
				{
					// A globals stream without a Ref is reported as not indirect, yet it is still
					// validated on the next line.
					if (entryJBIG2Globals.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryJBIG2Globals.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Type: Stream
		/// </summary>
		public StreamElement EntryJBIG2Globals
		{
			get
			{
				// The lookup runs only while the cache is null. A setter or ClearCache replaces
				// the cached value.
				if (mEntryJBIG2Globals == null) mEntryJBIG2Globals = GetElement<StreamElement>(@"JBIG2Globals", true, null);
				return mEntryJBIG2Globals;
			}
			set { mEntryJBIG2Globals = SetElement(@"JBIG2Globals", true, null, value); }
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the cache makes the next read fetch the stream again from the dictionary.
			mEntryJBIG2Globals = null;
		}
	}
}
