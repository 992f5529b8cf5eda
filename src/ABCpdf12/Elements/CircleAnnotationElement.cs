using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// <para>Defines a CircleAnnotationElement.</para>
	/// <para>PDF 32000-2008/PDF 1.7.</para>
	/// </summary>
	/// <remarks>
	/// <para>A CircleAnnotationElement object is an unordered <see cref="DictAtom"/>
	/// that must contain all the <see cref="RequiredEntries"/>.</para>
	/// </remarks>
	public class CircleAnnotationElement : MarkupAnnotationElement
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected BorderStyleElement mEntryBS;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryIC;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected BorderEffectElement mEntryBE;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected RectangleElement mEntryRD;

	    public CircleAnnotationElement()
		{
			// Circle annotations default to indirect; only CreationOptions.Direct makes them
			// direct.
			Indirect = true;
		}
		public CircleAnnotationElement(Atom atom,IndirectObject host) : this()
		{
			if (!Assign(atom,host))
				throw new ArgumentException("Assignment failed");
		}
		public CircleAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Assignment failed");
		}
		public CircleAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Element.Clone<CircleAnnotationElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is added to the required entries inherited from the markup annotation base.
			entries.AddRange(new string[]{"Subtype"});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			var ver = base.GetEntryVersion(entry);
			// Versions known to the base class take priority over those listed in this switch.
			if (ver!=default(PDFVersion)) return ver;
			switch (entry)
			{
				case "Subtype": ver = PDFVersion.PDF10; break;
				case "BS": ver = PDFVersion.PDF10; break;
				case "IC": ver = PDFVersion.PDF14; break;
				// BE and RD are reported as needing PDF 1.5, IC PDF 1.4 and IT PDF 1.6.
				case "BE": ver = PDFVersion.PDF15; break;
				case "RD": ver = PDFVersion.PDF15; break;
				case "IT": ver = PDFVersion.PDF16; break;
				default: break;
			}
			return ver;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Subtype");
				var entrySubtype = EntrySubtype;
				// A missing Subtype is reported as missing, and the next check skips null so it is
				// not reported twice.
				if (entrySubtype == null) validation.ReportMissingRequiredEntry();
				// Any Subtype present other than Circle is reported with its actual value.
				if (entrySubtype != "Circle" && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);
				validation.Start("BS");
				var _9 = EntryBS; if (_9!=null) _9.Validate(validation);
				validation.Start("IC");
				// Every IC component must lie in 0 to 1 inclusive; for example 1.2 and -0.1 are
				// each reported, 0 and 1 pass. An empty array reports nothing.
				if (EntryIC is IList<Double> _10) { var _10Count = _10.Count; try { mEntryIC.ValidationContext = ValidationContext; for (int i=0; i<_10Count; i++) { var _10Elem = _10[i]; if (_10Elem<0) validation.ReportIncorrectEntryValue(_10Elem.ToString()); if (_10Elem>1) validation.ReportIncorrectEntryValue(_10Elem.ToString()); } } finally { mEntryIC.ValidationContext = null; } }
				validation.Start("BE");
				var _17 = EntryBE; if (_17!=null) _17.Validate(validation);
				validation.Start("RD");
				var _22 = EntryRD; if (_22!=null) _22.Validate(validation);
				validation.Start("IT");
				// IT is only read; any name value is accepted.
				var _32=EntryIT;
			}
			catch (Exception ex) { validation.ReportException(this,ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>BS</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.5.4.5 Table 179 ; from: 1.1, changed in: 1.7.</remarks>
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
		public BorderStyleElement EntryBS
		{
			get
			{
				// The border style is read once and cached in mEntryBS until ClearCache or the
				// setter replaces it.
				if (mEntryBS==null) mEntryBS = GetElement<BorderStyleElement>("BS",false,null);
				return mEntryBS;
			}
			set
			{
				mEntryBS = SetElement<BorderStyleElement>("BS",false,null,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets the element <c>IC</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.5.4.5 Table 179 ; from: 1.1, changed in: 1.7.</remarks>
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
		public IList<Double> EntryIC
		{
			get
			{
				if (mEntryIC==null) mEntryIC = GetAtomicArrayElement<Double>("IC",false,AtomicTypes.Numbers);
				return mEntryIC;
			}
			set
			{
				mEntryIC = SetAtomicArrayElement<Double>("IC",AtomicTypes.Numbers,mEntryIC,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets the element <c>BE</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.5.4.5 Table 179 ; from: 1.1, changed in: 1.7.</remarks>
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
		public BorderEffectElement EntryBE
		{
			get
			{
				if (mEntryBE==null) mEntryBE = GetElement<BorderEffectElement>("BE",false,null);
				return mEntryBE;
			}
			set
			{
				mEntryBE = SetElement<BorderEffectElement>("BE",false,null,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets the element <c>RD</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.5.4.5 Table 179 ; from: 1.1, changed in: 1.7.</remarks>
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
		public RectangleElement EntryRD
		{
			get
			{
				if (mEntryRD==null) mEntryRD = GetElement<RectangleElement>("RD",false,null);
				return mEntryRD;
			}
			set
			{
				mEntryRD = SetElement<RectangleElement>("RD",false,null,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets the element <c>IT</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.5.4.5 Table 179 ; from: 1.1, changed in: 1.7.</remarks>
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
		public override string EntryIT
		{
			get { return GetName("IT"); }
			set { SetName("IT",value); }
		}
		///	<exclude />
		public override void ClearCache()
		{
			base.ClearCache();
			// Cached sub-elements are dropped so later reads rebuild them from the current
			// dictionary.
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryRD = null;
		}
	}
}
