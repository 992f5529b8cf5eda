using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// <para>Represents the core entries of 3D measurement dictionaries.</para>
	/// </summary>
	public class D3DMeasurementElement : Element
	{
		#region Construction
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DMeasurementElement"/> class.</para>
		/// </summary>
		public D3DMeasurementElement() : base() {}
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DMeasurementElement"/> class underpinned 
		/// by an <see cref="Atom"/> and optionally belonging to an <see cref="IndirectObject"/>.</para>
		/// </summary>
		/// <param name="atom">The underlying <see cref="Atom"/>.</param>
		/// <param name="host">An optional <see cref="IndirectObject"/> host.</param>
		public D3DMeasurementElement(Atom atom,IndirectObject host) : this() {
			// Assign below rejects any atom that is not a dictionary, so this throws for arrays,
			// strings and other atom types.
			if (!Assign(atom,host)) throw new ArgumentException(M.bkh(-420744256));
		}
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DMeasurementElement"/> class that contains 
		/// a reference to an existing <see cref="IndirectObject"/>.</para>
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/>.</param>
		public D3DMeasurementElement(IndirectObject obj) : this() {
			// Fails for an indirect object that does not hold a dictionary, for the same reason as
			// the constructor above.
			if (!Assign(obj)) throw new ArgumentException(M.bkh(-420744436));
		}
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DMeasurementElement"/> class and optionally 
		/// checks its position in a relation to another <see cref="Element"/>.</para>
		/// </summary>
		public D3DMeasurementElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			// Only the explicit options change Indirect; Default keeps whatever the base class
			// chose.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		#endregion
		#region Methods
		/// <summary>
		/// <para>Assigns a pre-existing Atom to this Element.</para>
		/// </summary>
		/// <param name="atom">The Atom to assign. See remarks.</param>
		/// <param name="host">The indirect object instance to use as the Host.</param>
		/// <returns>True if the Atom was assigned and is a dictionary.</returns>
		/// <remarks>
		/// <para>The object must be a valid Atom for this element type.</para>
		/// </remarks>
		public override bool Assign(Atom atom,IndirectObject host) {
			// The base assignment runs first, and the dictionary test reads the Atom it set;
			// reversing the order would test the previous atom.
			return base.Assign(atom,host)&&Atom is DictAtom;
		}
		/// <summary>
		/// <para>Clone this <see cref="D3DMeasurementElement"/>.</para>
		/// </summary>
		/// <returns>A copy of this <see cref="D3DMeasurementElement"/>.</returns>
		public override object Clone() {
			return Element.Clone<D3DMeasurementElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only Subtype is required at this level; subclasses append their own required names
			// to this list.
			entries.AddRange(new string[] {M.bkh(-420772616)});
		}
		/// <summary>
		/// <para>Get the minimum version of PDF that supports a given entry name.</para>
		/// </summary>
		/// <param name="entry">An entry name.</param>
		/// <returns>A <see cref="WebAlvetor.ABCpdf14.PDFVersion"/> for the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret=base.GetEntryVersion(entry);
			// A version known to the base class wins over the list below.
			if (ret!=PDFVersion.Unknown) return ret;
			if (entry==M.bkh(-420760090)||
				entry==M.bkh(-420772616)||
				entry==M.bkh(-420792152))
					return PDFVersion.PDF17Extension3;
			return ret;
		}
		/// <summary>
		/// <para>Validate this <see cref="D3DMeasurementElement"/> for conformance to PDF (ISO32000) standards.</para>
		/// </summary>
		/// <param name="validation">A <see cref="Validation"/> object.</param>
        public override void Validate(Validation validation) {
			try {
				// A false Start means this element was already visited, so validation returns
				// without checking entries again.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				//Type - U - NAME - OPT
				validation.Start(M.bkh(-420760090));
				string eType=this.EntryType;
				// Type is optional, but when present it must equal the single allowed name.
				if (eType!=M.bkh(-420804909)&&eType!=null) validation.ReportIncorrectEntryValue(eType);
				//Subtype - U - NAME - REQ
				validation.Start(M.bkh(-420772616));
				string eSubtype=this.EntrySubtype;
				// Subtype is required but its value is not restricted here; subclasses check the
				// value they accept.
				if (eSubtype==null) validation.ReportMissingRequiredEntry(); //REQUIRED
				//TRL - U - TEXT STRING - OPT
				validation.Start(M.bkh(-420792152));
				string eTRL=this.EntryTRL;
			} catch (Exception x) {
				// Exceptions from reading entries are reported against this element instead of
				// ending the validation.
				validation.ReportException(this,x);
			} finally {
				// The context is cleared in finally so later property reads never report into a
				// finished validation.
				ValidationContext=null;
				validation.Finish(this);
			}
        }
		/// <summary>
		/// <para>Gets or sets the type of the element. See remarks.</para>
		/// <para>Entry name is Type (<c>-420760090</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		/// <remarks>
		/// <para>The type can be one of:</para>
		/// <para><description>Name</description>.<c>3DD</c> (-420804909)</para>
		/// </remarks>
		public string EntryType {
			get {
				return GetName(M.bkh(-420760090));
			}
			set {
				SetName(M.bkh(-420760090),value);
			}
		}
		/// <summary>
		/// <para>Gets or sets the subtype of the element. See remarks.</para>
		/// <para>Entry name is Subtype (<c>-420772616</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		/// <remarks>
		/// <para>The subtype can be one of:</para>
		/// <para><description>Name</description>.<c>3DL</c> (-420792142)</para>
		/// <para><description>Name</description>.<c>3DA</c> (-420801260)</para>
		/// </remarks>
		public string EntrySubtype {
			get {
				return GetName(M.bkh(-420772616));
			}
			set {
				SetName(M.bkh(-420772616),value);
			}
		}
		/// <summary>
		/// <para>The value of this entry is the label text that will be displayed in the 3D annotation.</para>
		/// <para>Entry name is TRL (<c>-420792152</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public string EntryTRL {
			get {
				return GetString(M.bkh(-420792152));
			}
			set {
				SetString(M.bkh(-420792152),value);
			}
		}

		/// <summary>
		/// <para>Clears any <see cref="Element"/>s that are caching their underlying Atoms.</para>
		/// </summary>
		public override void ClearCache() {
			// No cached fields exist at this level; subclasses clear their own and must call this
			// base.
			base.ClearCache();
		}
		#endregion
	}
}
