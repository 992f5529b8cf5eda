using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// <para>Contains optional parameters used with the CCITT and JBIG2 filters.</para>
	/// <para>PDF 32000-2008/PDF 1.7.</para>
	/// </summary>
	/// <remarks>
	/// <para>A CcittParametersElement object is an unordered <see cref="DictAtom"/>
	/// that must contain all the <see cref="RequiredEntries"/>.</para>
	/// </remarks>
	public class CcittParametersElement : ParameterElement
	{
	    /// <summary>
		/// <para>Initializes an (unassigned) CcittParametersElement instance.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// <para>To use the CcittParametersElement, set the properties and then assign it to an object:</para>
		/// <code>new CcittParametersElement() { EntryXXX = aValue }.MakePrime(doc);</code>
		/// </summary>
		public CcittParametersElement()
		{
		}
		///	<summary>
		///	<para>Initializes a CcittParametersElement instance assigned to a specific atom and host.</para>
		///	</summary>
		/// <param name="atom">
		/// <para>An atom of type <see cref="DictAtom"/>.</para>
		/// </param>
		/// <param name="host">
		/// <para>An IndirectObject to use as the host object.</para>
		/// </param>
		///	<exception cref="ArgumentException">
		///	<para>
		/// <param name="atom" /> isn't of type <see cref="DictAtom"/>.</para>
		///	<para>- or -</para>
		/// <para>
		/// <param name="atom" /> has a parent.</para>
		///	<para>- or -</para>
		/// <para>
		/// <param name="host" /> already refers to another object.</para>
		/// </exception>
		public CcittParametersElement(Atom atom,IndirectObject host) : this()
		{
			if (!Assign(atom,host))
				throw new ArgumentException("Assignment failed");
		}
		///	<summary>
		///	<para>Initializes a CcittParametersElement instance assigned to a specific object.</para>
		///	</summary>
		/// <param name="obj">
		/// <para>Must be an IndirectObject containing an unparented atom of type <see cref="DictAtom"/>.</para>
		/// </param>
		///	<exception cref="ArgumentException">
		///	<para>
		/// <param name="obj" /> isn't an IndirectObject.</para>
		///	<para>- or -</para>
		/// <para>
		/// <param name="obj" /> doesn't contain an atom of type <see cref="DictAtom"/>.</para>
		/// </exception>
		public CcittParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Assignment failed");
		}
		///	<summary>
		/// <para>Initializes a new relation instance for an Element instance.</para>
		/// </summary>
		/// <param name="relation">
		/// <para>The Element instance that the relation is being made from.</para>
		/// </param>
		/// <param name="options">
		/// <para>The CreationOptions for the new object.</para>
		/// </param>
		///	<exception cref="ArgumentException">
		/// <para><param name="relation" /> didn't refer to a parsed object.</para>
		/// <para>- or -</para>
		/// <para><param name="relation" /> didn't contain an atom of type <see cref="DictAtom"/>.</para>
		/// </exception>
		public CcittParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		///	<exclude />
		public override object Clone()
		{
			return Element.Clone<CcittParametersElement>(this,Indirect);
		}
		///	<exclude />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base-class versions take priority; this switch covers only entries the base did not
			// know.
			var ver = base.GetEntryVersion(entry);
			if (ver!=default(PDFVersion)) return ver;
			switch (entry)
			{
				case "K": ver = PDFVersion.PDF10; break;
				case "EndOfLine": ver = PDFVersion.PDF10; break;
				case "EncodedByteAlign": ver = PDFVersion.PDF10; break;
				case "Columns": ver = PDFVersion.PDF10; break;
				case "Rows": ver = PDFVersion.PDF10; break;
				case "EndOfBlock": ver = PDFVersion.PDF10; break;
				case "BlackIs1": ver = PDFVersion.PDF10; break;
				case "DamagedRowsBeforeError": ver = PDFVersion.PDF10; break;
				default: break;
			}
			// Returns the default version for any entry not listed here or in the base class.
			return ver;
		}
		///	<exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines this element, nothing is checked, yet Finish still runs in the
				// finally block.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// From here on, reads of entries report against this validation until the finally
				// block clears it.
				ValidationContext = validation;
				validation.Start("K");
				// K is only read, not range-checked; any integer, including negative, zero or
				// positive, is accepted here.
				var _0=EntryK;
				validation.Start("EndOfLine");
				var _1=EntryEndOfLine;
				validation.Start("EncodedByteAlign");
				var _2=EntryEncodedByteAlign;
				validation.Start("Columns");
				// Columns must not be negative; a missing value yields null, fails the pattern
				// match and is not reported. Zero passes.
				if (EntryColumns is int _3 && _3<0) validation.ReportIncorrectEntryValue(EntryColumns.ToString());
				validation.Start("Rows");
				// Rows follows the same rule as Columns: null is skipped, zero is accepted, only
				// values below zero are reported.
				if (EntryRows is int _4 && _4<0) validation.ReportIncorrectEntryValue(EntryRows.ToString());
				validation.Start("EndOfBlock");
				var _5=EntryEndOfBlock;
				validation.Start("BlackIs1");
				var _6=EntryBlackIs1;
				validation.Start("DamagedRowsBeforeError");
				// DamagedRowsBeforeError is reported only when present and negative; for example
				// -1 is reported and 0 passes.
				if (EntryDamagedRowsBeforeError is int _7 && _7<0) validation.ReportIncorrectEntryValue(EntryDamagedRowsBeforeError.ToString());
			}
			catch (Exception ex) { validation.ReportException(this,ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>K</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 7.4.6 Table 11 ; from: 1.1, changed in: 1.7.</remarks>
		/// <note>
		/// <para>When setting, the <see cref="Element"/> can be:</para>
		/// <para>An Atom object <c>from</c> its immutable atoms <c>collection</c>, e.g. <c>NameAtom.From('a' creator)</c></para>
		/// <para>- or -</para>
		/// <para>A System object that can be implicitly converted to an Atom, e.g. <c>int</c> or <c>double</c></para>
		/// <para>- or -</para>
		/// <para>A generic Element object <c>from</c> its factory <c>ElementFactories.<i>Type</i></c> such as <c>ElementFactories.Dictionary </c></para>
		/// <para>- or -</para>
		/// <para>A unique Element object <c>from</c> its constructor <c>new <i>Type</i>Element()</c></para>
		/// </note>
		public int? EntryK
		{
			get { return GetNum("K"); }
			set { SetNum("K",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>EndOfLine</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 7.4.6 Table 11 ; from: 1.1, changed in: 1.7.</remarks>
		/// <note>
		/// <para>When setting, the <see cref="Element"/> can be:</para>
		/// <para>An Atom object <c>from</c> its immutable atoms <c>collection</c>, e.g. <c>NameAtom.From('a' creator)</c></para>
		/// <para>- or -</para>
		/// <para>A System object that can be implicitly converted to an Atom, e.g. <c>int</c> or <c>double</c></para>
		/// <para>- or -</para>
		/// <para>A generic Element object <c>from</c> its factory <c>ElementFactories.<i>Type</i></c> such as <c>ElementFactories.Dictionary </c></para>
		/// <para>- or -</para>
		/// <para>A unique Element object <c>from</c> its constructor <c>new <i>Type</i>Element()</c></para>
		/// </note>
		public bool? EntryEndOfLine
		{
			get { return GetBool("EndOfLine"); }
			set { SetBool("EndOfLine",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>EncodedByteAlign</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 7.4.6 Table 11 ; from: 1.1, changed in: 1.7.</remarks>
		/// <note>
		/// <para>When setting, the <see cref="Element"/> can be:</para>
		/// <para>An Atom object <c>from</c> its immutable atoms <c>collection</c>, e.g. <c>NameAtom.From('a' creator)</c></para>
		/// <para>- or -</para>
		/// <para>A System object that can be implicitly converted to an Atom, e.g. <c>int</c> or <c>double</c></para>
		/// <para>- or -</para>
		/// <para>A generic Element object <c>from</c> its factory <c>ElementFactories.<i>Type</i></c> such as <c>ElementFactories.Dictionary </c></para>
		/// <para>- or -</para>
		/// <para>A unique Element object <c>from</c> its constructor <c>new <i>Type</i>Element()</c></para>
		/// </note>
		public bool? EntryEncodedByteAlign
		{
			get { return GetBool("EncodedByteAlign"); }
			set { SetBool("EncodedByteAlign",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>Columns</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 7.4.6 Table 11 ; from: 1.1, changed in: 1.7.</remarks>
		/// <note>
		/// <para>When setting, the <see cref="Element"/> can be:</para>
		/// <para>An Atom object <c>from</c> its immutable atoms <c>collection</c>, e.g. <c>NameAtom.From('a' creator)</c></para>
		/// <para>- or -</para>
		/// <para>A System object that can be implicitly converted to an Atom, e.g. <c>int</c> or <c>double</c></para>
		/// <para>- or -</para>
		/// <para>A generic Element object <c>from</c> its factory <c>ElementFactories.<i>Type</i></c> such as <c>ElementFactories.Dictionary </c></para>
		/// <para>- or -</para>
		/// <para>A unique Element object <c>from</c> its constructor <c>new <i>Type</i>Element()</c></para>
		/// </note>
		public int? EntryColumns
		{
			get { return GetNum("Columns"); }
			set { SetNum("Columns",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>Rows</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 7.4.6 Table 11 ; from: 1.1, changed in: 1.7.</remarks>
		/// <note>
		/// <para>When setting, the <see cref="Element"/> can be:</para>
		/// <para>An Atom object <c>from</c> its immutable atoms <c>collection</c>, e.g. <c>NameAtom.From('a' creator)</c></para>
		/// <para>- or -</para>
		/// <para>A System object that can be implicitly converted to an Atom, e.g. <c>int</c> or <c>double</c></para>
		/// <para>- or -</para>
		/// <para>A generic Element object <c>from</c> its factory <c>ElementFactories.<i>Type</i></c> such as <c>ElementFactories.Dictionary </c></para>
		/// <para>- or -</para>
		/// <para>A unique Element object <c>from</c> its constructor <c>new <i>Type</i>Element()</c></para>
		/// </note>
		public int? EntryRows
		{
			get { return GetNum("Rows"); }
			set { SetNum("Rows",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>EndOfBlock</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 7.4.6 Table 11 ; from: 1.1, changed in: 1.7.</remarks>
		/// <note>
		/// <para>When setting, the <see cref="Element"/> can be:</para>
		/// <para>An Atom object <c>from</c> its immutable atoms <c>collection</c>, e.g. <c>NameAtom.From('a' creator)</c></para>
		/// <para>- or -</para>
		/// <para>A System object that can be implicitly converted to an Atom, e.g. <c>int</c> or <c>double</c></para>
		/// <para>- or -</para>
		/// <para>A generic Element object <c>from</c> its factory <c>ElementFactories.<i>Type</i></c> such as <c>ElementFactories.Dictionary </c></para>
		/// <para>- or -</para>
		/// <para>A unique Element object <c>from</c> its constructor <c>new <i>Type</i>Element()</c></para>
		/// </note>
		public bool? EntryEndOfBlock
		{
			get { return GetBool("EndOfBlock"); }
			set { SetBool("EndOfBlock",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>BlackIs1</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 7.4.6 Table 11 ; from: 1.1, changed in: 1.7.</remarks>
		/// <note>
		/// <para>When setting, the <see cref="Element"/> can be:</para>
		/// <para>An Atom object <c>from</c> its immutable atoms <c>collection</c>, e.g. <c>NameAtom.From('a' creator)</c></para>
		/// <para>- or -</para>
		/// <para>A System object that can be implicitly converted to an Atom, e.g. <c>int</c> or <c>double</c></para>
		/// <para>- or -</para>
		/// <para>A generic Element object <c>from</c> its factory <c>ElementFactories.<i>Type</i></c> such as <c>ElementFactories.Dictionary </c></para>
		/// <para>- or -</para>
		/// <para>A unique Element object <c>from</c> its constructor <c>new <i>Type</i>Element()</c></para>
		/// </note>
		public bool? EntryBlackIs1
		{
			get { return GetBool("BlackIs1"); }
			set { SetBool("BlackIs1",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>DamagedRowsBeforeError</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 7.4.6 Table 11 ; from: 1.1, changed in: 1.7.</remarks>
		/// <note>
		/// <para>When setting, the <see cref="Element"/> can be:</para>
		/// <para>An Atom object <c>from</c> its immutable atoms <c>collection</c>, e.g. <c>NameAtom.From('a' creator)</c></para>
		/// <para>- or -</para>
		/// <para>A System object that can be implicitly converted to an Atom, e.g. <c>int</c> or <c>double</c></para>
		/// <para>- or -</para>
		/// <para>A generic Element object <c>from</c> its factory <c>ElementFactories.<i>Type</i></c> such as <c>ElementFactories.Dictionary </c></para>
		/// <para>- or -</para>
		/// <para>A unique Element object <c>from</c> its constructor <c>new <i>Type</i>Element()</c></para>
		/// </note>
		public int? EntryDamagedRowsBeforeError
		{
			get { return GetNum("DamagedRowsBeforeError"); }
			set { SetNum("DamagedRowsBeforeError",value); }
		}
		///	<exclude />
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
