/*
 * Wraps a stream object as a typed element whose dictionary carries a type name, two integers read
 * through EntryN and EntryFirst, and an optional EntryExtends link to another element of this
 * class. Unlike the dictionary-backed elements, it defaults to indirect, creates a fresh
 * StreamObject in the host's Soup, and accepts only stream objects in Assign. GetEntryVersion and
 * Validate also consult the StreamElement view of the stream. EntryExtends is cached in a field
 * until ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class ObjectStreamElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ObjectStreamElement mEntryExtends;

		#region Construction

		public ObjectStreamElement()
		{
			// Every constructor chains here, so new instances start indirect; only
			// CreationOptions.Direct in the relation constructor turns that off.
			Indirect = true;
		}

		public ObjectStreamElement(Atom atom, IndirectObject host) :
		this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public ObjectStreamElement(IndirectObject obj) :
		this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public ObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default) :
		this()
		{
			// Example: with CreationOptions.Direct, Indirect goes from true, as set by this(), to
			// false; with Default it stays true.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
		}

		protected override void Create(IndirectObject host)
		{
			// The new StreamObject is placed in the Soup of the relation's host, and Assign
			// attaches this element to it.
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Checks Object rather than Atom. The element must sit on a StreamObject, so any other
			// object makes Assign return false and the IndirectObject constructor throw.
			return
				base.Assign(atom, host) &&
				Object is StreamObject;
		}
		public override object Clone()
		{
			return Clone<ObjectStreamElement>(this, Indirect);
		}
		#endregion

		#region Required Entries
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Three keys are required on top of the base ones: those read by EntryType, EntryN and
			// EntryFirst. EntryExtends is optional.
			entries.AddRange(new[] {
				am.bkh(-420760090),
				am.bkh(-420743424),
				am.bkh(-420796813)
			});
		}
		#endregion

        #region Customization
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Precedence runs from the base, to the stream dictionary's own answer, to this class;
            // the first answer above PDF10 is returned.
            if (version != PDFVersion.PDF10) return version;
            // The StreamElement property calls GetStreamElement on every access, so the value is
            // kept in a local here.
            StreamElement streamElement = StreamElement;
            if (streamElement != null) 
            {
                version = streamElement.GetEntryVersion(entry);
                if (version != PDFVersion.PDF10) return version;
            }
            if (entry == am.bkh(-420760090))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420743424))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420796813))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420796817))
                return PDFVersion.PDF10;
            return version;
        }
        #endregion

		#region Validation
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				
				// Stream
				StreamElement streamElement = StreamElement;
				// Stream-level checks run first. A missing stream is reported before any key is
				// started with Start, so that report is not tied to one of the keys below.
				if (streamElement != null)
					streamElement.Validate(validation);
				if (streamElement == null)
					validation.ReportMissingRequiredEntry();
				
				// Type
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				if (entryType == null)
					validation.ReportMissingRequiredEntry();
				if (entryType != am.bkh(-420790683) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);
				
				// N
				validation.Start(am.bkh(-420743424));
				// Only presence is checked for EntryN and EntryFirst; any integer, including zero
				// or a negative, passes.
				if (!EntryN.HasValue)
					validation.ReportMissingRequiredEntry();
				
				// First
				validation.Start(am.bkh(-420796813));
				if (!EntryFirst.HasValue)
					validation.ReportMissingRequiredEntry();
				
				// Extends
				validation.Start(am.bkh(-420796817));
				ObjectStreamElement entryExtends = EntryExtends;
				if (entryExtends != null)
				{
					// An EntryExtends target without a Ref is reported as not indirect, then
					// validated recursively with the same Validation object.
					if (entryExtends.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					entryExtends.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Element Entries
		public StreamElement StreamElement
		{
			get { return GetStreamElement(); }
		}
		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
		}
		public int? EntryN
		{
			get { return GetNum(am.bkh(-420743424)); }
            set { SetNum(am.bkh(-420743424), value); }
		}
		public int? EntryFirst
		{
			get { return GetNum(am.bkh(-420796813)); }
            set { SetNum(am.bkh(-420796813), value); }
		}
		public ObjectStreamElement EntryExtends
		{
			get
			{
				// Cached after the first non-null read; ClearCache resets it so the next get
				// reloads it.
				if (mEntryExtends == null) mEntryExtends = GetElement<ObjectStreamElement>(am.bkh(-420796817), true, null);
				return mEntryExtends;
			}
			set { mEntryExtends = SetElement(am.bkh(-420796817), true, null, value); }
		}
		#endregion
		
        #region Housekeeping
        public override void ClearCache()
        {
            base.ClearCache();
			mEntryExtends = null;
        }
        #endregion
	}
}
