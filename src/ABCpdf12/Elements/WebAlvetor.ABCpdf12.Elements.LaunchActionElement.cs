using System;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Handlers;
using WebAlvetor.ABCpdf12.Xml;
using System.Security;
using System.Diagnostics;
using System.Collections.Generic;


namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Launch Action. Refers to PDF.12.6.4.5
	/// </summary>
	public class LaunchActionElement : ActionElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryWin;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMac;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryUnix;

		/// <summary>
		/// Creates a new element.
		/// </summary>
		public LaunchActionElement()
		{
		}

		/// <summary>
		/// Creates a new element, based on existing atom.
		/// </summary>
		public LaunchActionElement( Atom atom, IndirectObject host ) : this()
		{
			if (!Assign( atom, host ))
				throw new ArgumentException( am.bkh((-420744256)));
		}

		/// <summary>
		/// Creates a new element, based on existing indirect object.
		/// </summary>
		public LaunchActionElement( IndirectObject obj ) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException( am.bkh((-420744436)));
		}

		/// <summary>
		/// Creates a new element, based on an existing element. Creation options can be supplied.
		/// </summary>
		public LaunchActionElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create( relation.Host );
		}

        ///<inheritdoc/>
		public override object Clone()
		{
			return Element.Clone<LaunchActionElement>(this, Indirect);
		}

        ///<inheritdoc/>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Required entries are the key validated for EntryS and the key of EntryF.
			entries.AddRange(new string[]{ am.bkh((-420750033)),am.bkh((-420757864))});
		}

        /// <summary>
        /// Get the required PDF version for the implementation of an entry.
        /// </summary>
		public override PDFVersion GetEntryVersion( string entry )
		{
			var v = base.GetEntryVersion( entry );
			if (v != default(PDFVersion))
				return v;
			if (entry == am.bkh((-420750033)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420757864)))
				return PDFVersion.PDF10;
			// Win, Mac and Unix date from PDF 1.0 but are flagged deprecated in PDF 2.0, while
			// NewWindow needs PDF 1.2.
			if (entry == am.bkh((-420794659)))
				return (PDFVersion.PDF10|PDFVersion.PDF20Deprecated);
			if (entry == am.bkh((-420757874)))
				return (PDFVersion.PDF10|PDFVersion.PDF20Deprecated);
			if (entry == am.bkh((-420757884)))
				return (PDFVersion.PDF10|PDFVersion.PDF20Deprecated);
			if (entry == am.bkh((-420793000)))
				return PDFVersion.PDF12;
			// An entry unknown here returns the base result, which is default(PDFVersion).
			return v;
		}

		/// <summary>
		/// Validates PDF /Launch
		/// </summary>
		/// <param name="validation">Validation information and reporting interface.</param>
		public override void Validate( Validation validation )
		{try {if( !validation.Start( this ) )return;
			base.Validate( validation);

			ValidationContext = validation;

			validation.Start( am.bkh((-420750033)));
			// validate EntryS : string
			{
				var av = EntryS;
				if (av == null)
					validation.ReportMissingRequiredEntry();

				// A null value is left out because it was already reported as missing.
				if (av != am.bkh((-420743979)) && av != null)
					validation.ReportIncorrectEntryValue(av);
			}

			validation.Start( am.bkh((-420757864)));
			// validate EntryF : FileSpecification
			{
				var av = EntryF;
				if (null != av)
					av.Validate( validation);
			}

			validation.Start( am.bkh((-420794659)));
			// validate EntryWin : WindowsLaunchParameters
			{
				var av = EntryWin;
				if (null != av)
					av.Validate( validation);
			}

			validation.Start( am.bkh((-420757874)));
			// validate EntryMac
			{
				var av = EntryMac;
				// Mac and Unix have no typed element, so they are only marked as seen, not
				// validated.
				if (av != null && null != ValidationContext)
					ValidationContext.Seen(av.Ref);
			}

			validation.Start( am.bkh((-420757884)));
			// validate EntryUnix
			{
				var av = EntryUnix;
				if (av != null && null != ValidationContext)
					ValidationContext.Seen(av.Ref);
			}

			validation.Start( am.bkh((-420793000)));
			// validate EntryNewWindow : bool
			_ = EntryNewWindow;

			}
catch ( Exception ex )
{
// An exception is reported, not rethrown, and the entries after the failing one are not checked.
validation.ReportException( this, ex );
}
finally
{
ValidationContext = null;
validation.Finish( this );
			}}




		/// <summary>
		/// /F
		/// </summary>
		public FileSpecificationElement EntryF
		{
			// ?? caches only a non-null result, so a missing entry is looked up again on every
			// read.
			get { return mEntryF = mEntryF??  base.GetElement<FileSpecificationElement>(am.bkh((-420757864)),false, ElementFactories.FileSpecificationFactory ); }
			// Storing what SetElement returns keeps the cache matching what the dictionary now
			// holds.
			set { mEntryF = base.SetElement<FileSpecificationElement>(am.bkh((-420757864))  ,false, ElementFactories.FileSpecificationFactory, value ); }
		}


		/// <summary>
		/// /Win
		/// </summary>
		public Element EntryWin
		{
			get { return mEntryWin = mEntryWin??  base.GetElement<Element>(am.bkh((-420794659)),false, null ); }
			set { mEntryWin = base.SetElement<Element>(am.bkh((-420794659))  ,false, null, value ); }
		}


		/// <summary>
		/// /Mac
		/// </summary>
		public Element EntryMac
		{
			get { return mEntryMac = mEntryMac??  base.GetElement<Element>(am.bkh((-420757874)),false, null ); }
			set { mEntryMac = base.SetElement<Element>(am.bkh((-420757874))  ,false, null, value ); }
		}


		/// <summary>
		/// /Unix
		/// </summary>
		public Element EntryUnix
		{
			get { return mEntryUnix = mEntryUnix??  base.GetElement<Element>(am.bkh((-420757884)),false, null ); }
			set { mEntryUnix = base.SetElement<Element>(am.bkh((-420757884))  ,false, null, value ); }
		}


		/// <summary>
		/// /NewWindow
		/// </summary>
		public bool? EntryNewWindow
		{
			get { return GetBool(am.bkh((-420793000))); }
			set { SetBool( am.bkh((-420793000))  ,  value  ); }
		}

		/// <summary>
		/// Clear internal cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Emptying the caches forces the next read back to the dictionary.
			mEntryF = null;
			mEntryWin = null;
			mEntryMac = null;
			mEntryUnix = null;
		}
	}
}
