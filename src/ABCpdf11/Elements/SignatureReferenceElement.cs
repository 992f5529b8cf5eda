using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Element that encapsulates a signature reference dictionary.
	/// </summary>
	public class SignatureReferenceElement : Element
	{
		/// <summary>
		/// Constructs a new element.
		/// </summary>
		public SignatureReferenceElement()
		{
		}
		/// <summary>
		/// Constructs a element that points to an existing object represented by an atom.
		/// </summary>
		/// <param name="atom">The atom representing the element to work with.</param>
		/// <param name="host">The indirect object that hosts the original atom.</param>
		/// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
		public SignatureReferenceElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		/// <summary>
		/// Constructs an element that points to an existing resolvable indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to work with. The content should be a dictionary.</param>
		/// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
		public SignatureReferenceElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		/// <summary>
		/// Constructs an element that points to a new object created in the same document as the relation element.
		/// </summary>
		/// <param name="relation">The relation element that will be used to determine the document that will host the new element.</param>
		/// <param name="options">The options for creation.</param>
		/// <seealso cref="Element.Create(Doc)"/>
		public SignatureReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Sets the atom that is the focus for this element.
		/// </summary>
		/// <param name="atom">The atom to work with. The content should be a dictionary.</param>
		/// <param name="host">The indirect object that hosts the atom.</param>
		/// <returns>True if the atom is a dictionary.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Clones the element - an alternative to <see cref="WebAlvetor.ABCpdf11.Doc.Clone(Element)"/>.
		/// </summary>
		/// <returns>A new element.</returns>
		/// <seealso cref="WebAlvetor.ABCpdf11.Doc.Clone(Element)"/>
		public override object Clone()
		{
			return Clone<SignatureReferenceElement>(this, Indirect);
		}
		#region Operations
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// TransformMethod and Data are required; only a missing TransformMethod is reported in
			// Validate.
			entries.AddRange(new string[] { am.bkh(-420785442), am.bkh(-420792175), });
		}
		/// <summary>
		/// Gets the lowest PDF version in which the given entry was used.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if(version != 0) return version;
			if(entry == am.bkh(-420760090))
			{
				version = PDFVersion.PDF10;
			}
			else if(entry == am.bkh(-420785442))
			{
				version = PDFVersion.PDF10;
				// The deprecation flag depends on the value currently stored, so the version of
				// the same key can change when the method changes.
				if(EntryTransformMethod == am.bkh(-420785472)) version |= PDFVersion.PDF20Deprecated;
			}
			else if(entry == am.bkh(-420791161))
			{
				version = PDFVersion.PDF10;
			}
			else if(entry == am.bkh(-420792175))
			{
				version = PDFVersion.PDF10;
			}
			else if(entry == am.bkh(-420785888))
			{
				version = PDFVersion.PDF12;
				var value = EntryDigestMethod;
				// An absent digest method also counts as deprecated, as do two particular names.
				if((value == null) || (value == am.bkh(-420804693)) || (value == am.bkh(-420785491))) version |= PDFVersion.PDF20Deprecated;
			}
			return version;
		}
		/// <summary>
		/// Tests the element according to the rules of PDF ISO-32000 or a particular validation regime, reporting the results.
		/// </summary>
		/// <param name="validation">The validation object with which to report the progress.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				var EntryType = this.EntryType;
				if(EntryType != am.bkh(-420790717) && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
				validation.Start(am.bkh(-420785442));
				var EntryTransformMethod = this.EntryTransformMethod;
				if(EntryTransformMethod == null) validation.ReportMissingRequiredEntry();
				// A null method is already reported as missing, so it is excluded from the
				// incorrect-value check.
				if(EntryTransformMethod != am.bkh(-420783153) && EntryTransformMethod != am.bkh(-420785472) && EntryTransformMethod != am.bkh(-420785607) && EntryTransformMethod != null) validation.ReportIncorrectEntryValue(EntryTransformMethod);
				validation.Start(am.bkh(-420791161));
				var EntryTransformParams = this.EntryTransformParams;
				if(EntryTransformParams != null) { EntryTransformParams.Validate(validation); }
				validation.Start(am.bkh(-420792175));
				var EntryData = this.EntryData;
				// Data is only marked as seen, not validated, so the referenced object is not
				// walked again from here.
				if((EntryData != null) && (ValidationContext != null)) { ValidationContext.Seen(EntryData.Ref); }
				validation.Start(am.bkh(-420785888));
				var EntryDigestMethod = this.EntryDigestMethod;
				// Only two digest names are accepted, and absence is not reported.
				if(EntryDigestMethod != am.bkh(-420804693) && EntryDigestMethod != am.bkh(-420785491) && EntryDigestMethod != null) validation.ReportIncorrectEntryValue(EntryDigestMethod);
			}
			catch(Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries
		/// <summary>
		/// Gets and sets the Type entry.
		/// </summary>
		/// <seealso cref="AATypes.SigRef()"/>
		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}
		/// <summary>
		/// Gets and sets the TransformMethod entry.
		/// </summary>
		public string EntryTransformMethod
		{
			get { return GetName(am.bkh(-420785442)); }
			set { SetName(am.bkh(-420785442), value); }
		}
		/// <summary>
		/// Gets and sets the TransformParams entry.
		/// </summary>
		public Element EntryTransformParams
		{
			// The wrapper type for TransformParams depends on TransformMethod when the value
			// resolves to a dictionary, and falls back to the generic wrapper otherwise.
			get { if(mEntryTransformParams == null)mEntryTransformParams = GetElement<Element>(am.bkh(-420791161), false, (atom,host,context)=>
			{
				if(host.Resolve(atom) is DictAtom)
				{
					// The method is read when the params are first read; changing it later does
					// not rewrap the cached params until ClearCache runs.
					var mEntryTransformMethodValue = EntryTransformMethod;
					if(mEntryTransformMethodValue == am.bkh(-420783153))
					{
						return new DocMDPTransformParametersElement(atom,host);
					}
					else if(mEntryTransformMethodValue == am.bkh(-420785472) || mEntryTransformMethodValue == am.bkh(-420783304))
					{
						return new UrTransformParametersElement(atom,host);
					}
					else if(mEntryTransformMethodValue == am.bkh(-420785607))
					{
						return new FieldMDPTransformParametersElement(atom,host);
					}
				}
				return new TransformParametersElement(atom,host);
			}); return mEntryTransformParams; }
			// The setter installs the given element as it is, without choosing a wrapper type from
			// the method.
			set { mEntryTransformParams = SetElement<Element>(am.bkh(-420791161), false, null, value); }
		}
		/// <summary>
		/// Gets and sets the Data entry.
		/// </summary>
		public Element EntryData
		{
			get { if(mEntryData == null) mEntryData = GetElement<Element>(am.bkh(-420792175), false, null); return mEntryData; }
			set { mEntryData = SetElement<Element>(am.bkh(-420792175), false, null, value); }
		}
		/// <summary>
		/// Gets and sets the DigestMethod entry.
		/// </summary>
		public string EntryDigestMethod
		{
			get { return GetName(am.bkh(-420785888)); }
			set { SetName(am.bkh(-420785888), value); }
		}
		#endregion

		#region Caching
		/// <summary>
		/// Clears any local caches, allowing another element to take ownership using the same underlying atoms.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the params cache is also what allows a changed TransformMethod to pick a
			// different wrapper on the next read.
			mEntryTransformParams = null;
			mEntryData = null;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransformParams;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryData;
		#endregion
	}
}
