using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Defines the <see cref="Jbig2ParametersElement"/> class, for use with the <see cref="ParameterElement"/>.
	/// </summary>
	public class Jbig2ParametersElement : ParameterElement
	{
		/// <summary>
		/// Cached stream wrapper for JBIG2Globals; cleared by ClearCache so the next read reloads
		/// it from the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryJBIG2Globals;

		#region Constructors

		/// <summary>
		/// Create an <see cref="Jbig2ParametersElement"/> instance.
		/// </summary>
		public Jbig2ParametersElement()
			: base()
		{
		}
		
		/// <summary>
		/// Create an <see cref="Jbig2ParametersElement"/> for <paramref name="atom"/> in <paramref name="host"/>.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public Jbig2ParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(AtomAssignExceptionMessage);
		}

		/// <summary>
		/// Create an <see cref="Jbig2ParametersElement"/> from <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj"></param>
		public Jbig2ParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(ObjectAssignExceptionMessage);
		}

		/// <summary>
		/// Create an <see cref="Jbig2ParametersElement"/> to relate to <paramref name="relation"/>, using creation <paramref name="options"/>.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options"></param>
		public Jbig2ParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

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

		// min version
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries the base class already versions keep that version; only JBIG2Globals is
			// added here.
			if (base.GetEntryVersion(entry) != PDFVersion.NoVersion)
				return base.GetEntryVersion(entry);

			if (entry == Entries.Parameters.JBIG2Globals)
				return PDFVersion.PDF10;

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
				// A false Start skips validation; Finish still runs in the finally block.
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				//
				// validate JBIG2Globals
				//
				validation.Start(Entries.Parameters.JBIG2Globals);

				var jbig2Globals = EntryJBIG2Globals;
				if (jbig2Globals != null)
				{
					// The globals stream is required to be indirect, so a stream without a
					// reference is reported before its content is validated.
					if (jbig2Globals.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();

					jbig2Globals.Validate(validation);
				}
			}
			catch (Exception e)
			{
				// Exceptions are recorded against these parameters rather than thrown, so
				// validation continues elsewhere.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entry Properties

		/// <summary>
		/// Gets or sets the stream at <see cref="Entries.Parameters.JBIG2Globals"/> in the PDF object as a <see cref="StreamElement"/>, or null if not present.
		/// </summary>
		/// <value>A stream whose data is global to a sequence of JBIG2 images. The stream data shall consist of one or more JBIG2 segments in the embedded 
		/// format, all of whose segment numbers are less than the global segment number limit; It must be an indirect <see cref="StreamElement"/>.</value>
		/// <remarks>If the element does not exist, an empty <see cref="StreamElement"/> is created and the parent object is flagged as having been modified.</remarks>
		public StreamElement EntryJBIG2Globals
		{
			get
			{
				if (mEntryJBIG2Globals == null)
					mEntryJBIG2Globals = GetElement<StreamElement>(Entries.Parameters.JBIG2Globals, true, null);

				return mEntryJBIG2Globals;
			}
			set
			{
				mEntryJBIG2Globals = SetElement(Entries.Parameters.JBIG2Globals, true, null, value);
			}
		}

		#endregion

		#region Cache Methods

		/// <summary>
		/// Clear cached <see cref="Element"/> objects, assignments will be refreshed from <see cref="Element.Atom"/> if required.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			mEntryJBIG2Globals = null;
		}
		#endregion
	}
}
