using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// <para>Provides control over the certificate to be used for signing, corresponding
	/// to the Subject and Issuer entries in an X.509 v3 certificate.</para>
	/// <para>PDF 32000-2008/PDF 1.7.</para>
	/// </summary>
	/// <remarks>
	/// <para>A CertificateSeedValueElement object is an unordered <see cref="DictAtom"/>
	/// that must contain all the <see cref="RequiredEntries"/>.</para>
	/// </remarks>
	public class CertificateSeedValueElement : Element
	{
		/// <summary>
		/// Holds a shared factory slot, left unassigned here.
		/// </summary>
		private static class FactoryHolder
		{
			public static Factory Default;
		}
		/// <summary>
		/// The array fields cache wrappers built on first access; ClearCache resets them so the
		/// next read rebuilds from the atom.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<String> mEntrySubject;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntrySubjectDN;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<String> mEntryKeyUsage;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<String> mEntryIssuer;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<String> mEntryOID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<String> mEntrySignaturePolicyCommitmentType;

	    /// <summary>
		/// <para>Initializes an (unassigned) CertificateSeedValueElement instance.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// <para>To use the CertificateSeedValueElement, set the properties and then assign it to an object:</para>
		/// <code>new CertificateSeedValueElement() { EntryXXX = aValue }.MakePrime(doc);</code>
		/// </summary>
		public CertificateSeedValueElement()
		{
		}
		///	<summary>
		///	<para>Initializes a CertificateSeedValueElement instance assigned to a specific atom and host.</para>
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
		public CertificateSeedValueElement(Atom atom,IndirectObject host) : this()
		{
			if (!Assign(atom,host))
				throw new ArgumentException("Assignment failed");
		}
		///	<summary>
		///	<para>Initializes a CertificateSeedValueElement instance assigned to a specific object.</para>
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
		public CertificateSeedValueElement(IndirectObject obj) : this()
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
		public CertificateSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		///	<exclude />
		public override bool Assign(Atom atom,IndirectObject host)
		{
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		///	<exclude />
		public override object Clone()
		{
			return Element.Clone<CertificateSeedValueElement>(this,Indirect);
		}
		///	<exclude />
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Nothing is added to what the base class requires: the four signature-policy entries,
			// like the others, are optional.
		}
		///	<exclude />
		public override PDFVersion GetEntryVersion(string entry)
		{
			var ver = base.GetEntryVersion(entry);
			// A version from the base class is returned as is; the switch only fills in entries
			// the base left at default.
			if (ver!=default(PDFVersion)) return ver;
			switch (entry)
			{
				case "Type": ver = PDFVersion.PDF10; break;
				case "Ff": ver = PDFVersion.PDF10; break;
				case "Subject": ver = PDFVersion.PDF10; break;
				// SubjectDN, KeyUsage and URLType are reported as needing PDF 1.7, the rest as PDF
				// 1.0.
				case "SubjectDN": ver = PDFVersion.PDF17; break;
				case "KeyUsage": ver = PDFVersion.PDF17; break;
				case "Issuer": ver = PDFVersion.PDF10; break;
				case "OID": ver = PDFVersion.PDF10; break;
				case "URL": ver = PDFVersion.PDF10; break;
				case "URLType": ver = PDFVersion.PDF17; break;
				case "SignaturePolicyOID": ver = PDFVersion.PDF10; break;
				case "SignaturePolicyHashValue": ver = PDFVersion.PDF10; break;
				case "SignaturePolicyHashAlgorithm": ver = PDFVersion.PDF10; break;
				case "SignaturePolicyCommitmentType": ver = PDFVersion.PDF10; break;
				default: break;
			}
			return ver;
		}
		///	<exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				var entryType = EntryType;
				// Type may be absent; when present it must be exactly SVCert, otherwise the
				// actual value is reported.
				if (entryType != "SVCert" && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start("Ff");
				var _1=EntryFf;
				validation.Start("Subject");
				// Reading the getter populates mEntrySubject, so the field is non-null inside this
				// block when the list is non-null.
				if (EntrySubject is IList<String> _25) { var _25Count = _25.Count; try { mEntrySubject.ValidationContext = ValidationContext; for (int i=0; i<_25Count; i++) { var _25Elem = _25[i]; } } finally { mEntrySubject.ValidationContext = null; } }
				validation.Start("SubjectDN");
				// Each non-null SubjectDN entry validates itself; null entries are skipped. The
				// context is always cleared in finally even if an item throws.
				var _2 = EntrySubjectDN; if (_2!=null) { int _2Count = _2.Count; try { mEntrySubjectDN.ValidationContext = ValidationContext; for (int i=0; i<_2Count; i++) { var _2Elem = _2[i]; if (_2Elem!=null) _2Elem.Validate(validation); } } finally { mEntrySubjectDN.ValidationContext = null; } }
				validation.Start("KeyUsage");
				// The loop only indexes each item, so a read that fails surfaces as an exception;
				// no value rules are applied to the strings.
				if (EntryKeyUsage is IList<String> _3) { var _3Count = _3.Count; try { mEntryKeyUsage.ValidationContext = ValidationContext; for (int i=0; i<_3Count; i++) { var _3Elem = _3[i]; } } finally { mEntryKeyUsage.ValidationContext = null; } }
				validation.Start("Issuer");
				if (EntryIssuer is IList<String> _4) { var _4Count = _4.Count; try { mEntryIssuer.ValidationContext = ValidationContext; for (int i=0; i<_4Count; i++) { var _4Elem = _4[i]; } } finally { mEntryIssuer.ValidationContext = null; } }
				validation.Start("OID");
				if (EntryOID is IList<String> _5) { var _5Count = _5.Count; try { mEntryOID.ValidationContext = ValidationContext; for (int i=0; i<_5Count; i++) { var _5Elem = _5[i]; } } finally { mEntryOID.ValidationContext = null; } }
				validation.Start("URL");
				var _6=EntryURL;
				validation.Start("URLType");
				var _7=EntryURLType;
				validation.Start("SignaturePolicyOID");
				// The signature-policy entries are optional, so they are read but not reported as
				// missing when absent.
				var _8=EntrySignaturePolicyOID;
				validation.Start("SignaturePolicyHashValue");
				var _9=EntrySignaturePolicyHashValue;
				validation.Start("SignaturePolicyHashAlgorithm");
				var _10=EntrySignaturePolicyHashAlgorithm;
				validation.Start("SignaturePolicyCommitmentType");
				// As with Subject, the cached field is set by the getter before its validation
				// context is assigned.
				if (EntrySignaturePolicyCommitmentType is IList<String> _17) { var _17Count = _17.Count; try { mEntrySignaturePolicyCommitmentType.ValidationContext = ValidationContext; for (int i=0; i<_17Count; i++) { var _17Elem = _17[i]; } } finally { mEntrySignaturePolicyCommitmentType.ValidationContext = null; } }
			}
			catch (Exception ex) { validation.ReportException(this,ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>Type</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>Ff</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public int? EntryFf
		{
			get { return GetNum("Ff"); }
			set { SetNum("Ff",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>Subject</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public IList<String> EntrySubject
		{
			get
			{
				// Built once and cached; passing false as the second argument is shared by every
				// array getter in this class.
				if (mEntrySubject==null) mEntrySubject = GetAtomicArrayElement<String>("Subject",false,AtomicTypes.Strings);
				return mEntrySubject;
			}
			set
			{
				// The setter stores whatever wrapper SetAtomicArrayElement returns, keeping the
				// cache in step with the written entry.
				mEntrySubject = SetAtomicArrayElement<String>("Subject",AtomicTypes.Strings,mEntrySubject,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets the element <c>SubjectDN</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public ArrayElement<Element> EntrySubjectDN
		{
			get
			{
				// The autodetect factory picks the element type per item, since the array items
				// are typed only as Element.
				if (mEntrySubjectDN==null) mEntrySubjectDN = GetArrayElement<Element>("SubjectDN",factory:ElementFactories.AutodetectFactory);
				return mEntrySubjectDN;
			}
			set
			{
				// Set with the same autodetect factory the getter uses, so reads after a write
				// produce the same item types.
				mEntrySubjectDN = SetArrayElement<Element>("SubjectDN",false,false,false,ElementFactories.AutodetectFactory,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets the element <c>KeyUsage</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public IList<String> EntryKeyUsage
		{
			get
			{
				if (mEntryKeyUsage==null) mEntryKeyUsage = GetAtomicArrayElement<String>("KeyUsage",false,AtomicTypes.Strings);
				return mEntryKeyUsage;
			}
			set
			{
				mEntryKeyUsage = SetAtomicArrayElement<String>("KeyUsage",AtomicTypes.Strings,mEntryKeyUsage,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets the element <c>Issuer</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public IList<String> EntryIssuer
		{
			get
			{
				if (mEntryIssuer==null) mEntryIssuer = GetAtomicArrayElement<String>("Issuer",false,AtomicTypes.Strings);
				return mEntryIssuer;
			}
			set
			{
				mEntryIssuer = SetAtomicArrayElement<String>("Issuer",AtomicTypes.Strings,mEntryIssuer,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets the element <c>OID</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public IList<String> EntryOID
		{
			get
			{
				if (mEntryOID==null) mEntryOID = GetAtomicArrayElement<String>("OID",false,AtomicTypes.Strings);
				return mEntryOID;
			}
			set
			{
				mEntryOID = SetAtomicArrayElement<String>("OID",AtomicTypes.Strings,mEntryOID,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets the element <c>URL</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public string EntryURL
		{
			get { return GetString("URL"); }
			set { SetString("URL",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>URLType</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public string EntryURLType
		{
			get { return GetName("URLType"); }
			set { SetName("URLType",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>SignaturePolicyOID</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public string EntrySignaturePolicyOID
		{
			get { return GetString("SignaturePolicyOID"); }
			set { SetString("SignaturePolicyOID",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>SignaturePolicyHashValue</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public string EntrySignaturePolicyHashValue
		{
			get { return GetString("SignaturePolicyHashValue"); }
			set { SetString("SignaturePolicyHashValue",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>SignaturePolicyHashAlgorithm</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public string EntrySignaturePolicyHashAlgorithm
		{
			get { return GetName("SignaturePolicyHashAlgorithm"); }
			set { SetName("SignaturePolicyHashAlgorithm",value); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>SignaturePolicyCommitmentType</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.7.4.5 Table 244 ; from: 1.1, changed in: 1.7.</remarks>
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
		public IList<String> EntrySignaturePolicyCommitmentType
		{
			get
			{
				if (mEntrySignaturePolicyCommitmentType==null) mEntrySignaturePolicyCommitmentType = GetAtomicArrayElement<String>("SignaturePolicyCommitmentType",false,AtomicTypes.Strings);
				return mEntrySignaturePolicyCommitmentType;
			}
			set
			{
				mEntrySignaturePolicyCommitmentType = SetAtomicArrayElement<String>("SignaturePolicyCommitmentType",AtomicTypes.Strings,mEntrySignaturePolicyCommitmentType,value);
			}
		}
		///	<exclude />
		public override void ClearCache()
		{
			base.ClearCache();
			// All cached array wrappers are dropped so the next access re-reads them from the
			// underlying dictionary.
			mEntrySubject = null;
			mEntrySubjectDN = null;
			mEntryKeyUsage = null;
			mEntryIssuer = null;
			mEntryOID = null;
			mEntrySignaturePolicyCommitmentType = null;
		}
	}
}
