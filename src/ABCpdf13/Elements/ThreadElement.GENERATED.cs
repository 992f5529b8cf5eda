using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public partial class ThreadElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected BeadElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected DocumentInformationElement mEntryI;
		public ThreadElement()
		{
			// Threads are indirect objects by default.
			Indirect = true;
		}
		public ThreadElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Names.ExceptionElementParse);
		}
		public ThreadElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Names.ExceptionObjectParse);
		}
		public ThreadElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#region Element
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assign fails unless the atom is a dictionary, so a constructor given any other atom
			// throws.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion
		#region ICloneable
		public override System.Object Clone()
		{
			return Element.Clone<ThreadElement>(this, Indirect);
		}
		#endregion
		#region Element
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[]{WebAlvetor.ABCpdf13.Names.Key_F});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch(entry)
			{
				case Names.Key_Type:
					return PDFVersion.PDF10;
				case WebAlvetor.ABCpdf13.Names.Key_F:
					return PDFVersion.PDF10;
				case WebAlvetor.ABCpdf13.Names.Key_I:
					return PDFVersion.PDF10;
				default:
				break;
			}
			return PDFVersion.None;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// 'Type'
				validation.Start(Names.Key_Type);
				string _entryType = EntryType;
				// Thread
				if (_entryType != Names.Value_Thread && _entryType != null)
					validation.ReportIncorrectEntryValue(_entryType);
				// 'F'
				validation.Start(WebAlvetor.ABCpdf13.Names.Key_F);
				BeadElement _entryF = EntryF;
				if (_entryF == null)
					validation.ReportMissingRequiredEntry();
				if (_entryF != null)
				{
					// F must be an indirect reference, so a bead without a Ref is reported even
					// when it is otherwise valid.
					if (_entryF.Ref == null && ValidationContext != null)
						 ValidationContext.ReportNotIndirectObject();
					_entryF.Validate(validation);
				}
				// 'I'
				validation.Start(WebAlvetor.ABCpdf13.Names.Key_I);
				DocumentInformationElement _entryI = EntryI;
				if (_entryI != null)
					_entryI.Validate(validation);
			}
			catch(Exception e)
			{
				 validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Public Properties
		/// <summary>
		/// <para>
		/// The type of PDF object that this dictionary describes; if present, shall be Thread.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// <list type="bullet">
		/// <item><description><para>Thread</para></description></item>
		/// </list>
		/// </para>
		/// </remarks>
		public string EntryType
		{
			get { return GetName(Names.Key_Type); }
			set { SetName(Names.Key_Type, value); }
		}
		/// <summary>
		/// <para>
		/// The first bead in the thread.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Required; shall be an indirect reference.
		/// </para>
		/// </value>
		public BeadElement EntryF
		{
			get
			{
				if (mEntryF == null)
					mEntryF = GetElement<BeadElement>(WebAlvetor.ABCpdf13.Names.Key_F, true, null);
				return mEntryF;
			}
			set { mEntryF = base.SetElement<BeadElement>(WebAlvetor.ABCpdf13.Names.Key_F, true, null, value); }
		}
		/// <summary>
		/// <para>
		/// A ABCpdf13.Elements.DocumentInformationElement containing metadata about the thread.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional; PDF 1.1.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// <list type="bullet">
		/// <item><description><para>An entry refers to a dictionary (metadata object) defining properties peculiar to the particular thread.</para></description></item>
		/// </list>
		/// </para>
		/// </remarks>
		public DocumentInformationElement EntryI
		{
			get
			{
				if (mEntryI == null)
					mEntryI = GetElement<DocumentInformationElement>(WebAlvetor.ABCpdf13.Names.Key_I, false, null);
				return mEntryI;
			}
			set { mEntryI = base.SetElement<DocumentInformationElement>(WebAlvetor.ABCpdf13.Names.Key_I, false, null, value); }
		}
		#endregion
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryI = null;
		}
	}
}
