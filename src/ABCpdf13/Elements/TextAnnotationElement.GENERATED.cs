using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public partial class TextAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Text notes are indirect objects by default; the Direct creation option can still
		/// override this.
		/// </summary>
		public TextAnnotationElement()
		{
			Indirect = true;
		}
		public TextAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			// A failed Assign means the atom could not be read as this element, so construction
			// throws instead of returning a half-initialised wrapper.
			if (!Assign(atom, host))
				throw new ArgumentException(Names.ExceptionElementParse);
		}
		public TextAnnotationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Names.ExceptionObjectParse);
		}
		/// <summary>
		/// Only the Indirect and Direct options change the flag; any other option keeps the
		/// indirect default set by the parameterless constructor.
		/// </summary>
		public TextAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new dictionary is created in the same host as the relation, so the relation must
			// already belong to a document.
			Create(relation.Host);
		}
		#region ICloneable
		public override System.Object Clone()
		{
			return Element.Clone<TextAnnotationElement>(this, Indirect);
		}
		#endregion
		#region Element
		/// <summary>
		/// Base required entries come first; Subtype and StateModel are then appended for this
		/// annotation type.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[]{Names.Key_Subtype, Names.Key_StateModel});
		}
		/// <summary>
		/// A version known to the base class wins; this class answers only for its own keys and
		/// returns None for unknown ones.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch(entry)
			{
				case Names.Key_Subtype:
					return PDFVersion.PDF10;
				case WebAlvetor.ABCpdf13.Names.Key_Open:
					return PDFVersion.PDF10;
				case WebAlvetor.ABCpdf13.Names.Key_Name:
					return PDFVersion.PDF10;
				case Names.Key_State:
					// State and StateModel both need PDF 1.5 and IT needs PDF 1.6, so setting any
					// of them raises the minimum version of the document.
					return PDFVersion.PDF15;
				case Names.Key_StateModel:
					return PDFVersion.PDF15;
				case Names.Key_IT:
					return PDFVersion.PDF16;
				default:
				break;
			}
			return PDFVersion.None;
		}
		/// <summary>
		/// Validation records an error, not an exception: any exception is reported against this
		/// element, and the finally block always clears the context and finishes.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false means the element is already being validated or was
				// validated, so returning here stops repeated work and endless recursion.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Set after base validation, because the base may clear the shared context in its
				// own finally block.
				ValidationContext = validation;
				// 'Subtype'
				validation.Start(Names.Key_Subtype);
				string _entrySubtype = EntrySubtype;
				// A missing Subtype and a wrong Subtype are reported separately, so a null value
				// never also counts as an incorrect value.
				if (_entrySubtype == null)
					validation.ReportMissingRequiredEntry();
				// Text
				if (_entrySubtype != Names.Value_Text && _entrySubtype != null)
					validation.ReportIncorrectEntryValue(_entrySubtype);
				// 'Open'
				validation.Start(WebAlvetor.ABCpdf13.Names.Key_Open);
				// Optional entries are only read; a read that fails is caught and reported as an
				// exception.
				bool? _entryOpen = EntryOpen;
				// 'Name'
				validation.Start(WebAlvetor.ABCpdf13.Names.Key_Name);
				string _entryName = EntryName;
				// 'State'
				validation.Start(Names.Key_State);
				string _entryState = EntryState;
				// 'StateModel'
				validation.Start(Names.Key_StateModel);
				string _entryStateModel = EntryStateModel;
				// 'IT'
				validation.Start(Names.Key_IT);
				string _entryIT = EntryIT;
			}
			catch(Exception e)
			{
				 validation.ReportException(this, e);
			}
			finally
			{
				// Cleared before Finish, so later property access outside validation has no stale
				// context.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Public Properties
		/// <summary>
		/// <para>
		/// A flag specifying whether the annotation should initially be displayed open. Default value: false (closed).
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional.
		/// </para>
		/// </value>
		public bool? EntryOpen
		{
			get { return GetBool(WebAlvetor.ABCpdf13.Names.Key_Open); }
			set { SetBool(WebAlvetor.ABCpdf13.Names.Key_Open, value); }
		}
		/// <summary>
		/// <para>
		/// The name of an icon that shall be used in displaying the annotation. Standard names for icons are shown in Table 172. When producing annotations, ABCpdf allows clients to specify other names. Any unrecognized names shall cause a viewer application to substitute an arbitrary recognized name (possibly 'Note').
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
		/// <item><description><para>Comment</para></description></item>
		/// <item><description><para>Help</para></description></item>
		/// <item><description><para>Insert</para></description></item>
		/// <item><description><para>Key</para></description></item>
		/// <item><description><para>NewParagraph</para></description></item>
		/// <item><description><para>Note</para></description></item>
		/// <item><description><para>Paragraph</para></description></item>
		/// </list>
		/// </para>
		/// </remarks>
		public string EntryName
		{
			// Name is stored as a PDF name object, while State and StateModel below are stored as
			// strings.
			get { return GetName(WebAlvetor.ABCpdf13.Names.Key_Name); }
			set { SetName(WebAlvetor.ABCpdf13.Names.Key_Name, value); }
		}
		/// <summary>
		/// <para>
		/// The state to which the original annotation belongs (see Table 181). When the <c>StateModel</c> is <c>Marked</c>, <c>State</c> has one of the values <c>Marked</c> or <c>Unmarked</c>. When the <c>StateModel</c> is <c>Review</c>, <c>State</c> has one of the values <c>Accepted</c>, <c>Rejected</c>, <c>Cancelled</c>, <c>Completed</c>, or <c>None</c>.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional; PDF 1.5.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// <list type="bullet">
		/// <item><description><para>Accepted</para></description></item>
		/// <item><description><para>Cancelled</para></description></item>
		/// <item><description><para>Completed</para></description></item>
		/// <item><description><para>Marked</para></description></item>
		/// <item><description><para>None</para></description></item>
		/// <item><description><para>Rejected</para></description></item>
		/// <item><description><para>Unmarked</para></description></item>
		/// </list>
		/// </para>
		/// </remarks>
		public string EntryState
		{
			get { return GetString(Names.Key_State); }
			set { SetString(Names.Key_State, value); }
		}
		/// <summary>
		/// <para>
		/// The state model (see Table 181) corresponding to <c>State</c>.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional; PDF 1.5.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// <list type="bullet">
		/// <item><description><para>Marked</para></description></item>
		/// <item><description><para>Review</para></description></item>
		/// </list>
		/// </para>
		/// </remarks>
		public string EntryStateModel
		{
			get { return GetString(Names.Key_StateModel); }
			set { SetString(Names.Key_StateModel, value); }
		}
		/// <summary>
		/// <para>
		/// Only apply to text box annotations. Defines the intent of the text box.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional; PDF 1.6.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// <list type="bullet">
		/// <item><description><para>TextCallout</para></description></item>
		/// </list>
		/// </para>
		/// </remarks>
		public override string EntryIT
		{
			get { return GetName(Names.Key_IT); }
			set { SetName(Names.Key_IT, value); }
		}
		#endregion
		/// <summary>
		/// No entry is cached here, so only the base cache needs clearing.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
