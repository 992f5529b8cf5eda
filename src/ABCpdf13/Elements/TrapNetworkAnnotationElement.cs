using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
	///<summary>Represents a trap network annotation that's used as PDF entry value.</summary>
	public class TrapNetworkAnnotationElement : AnnotationElement
	{
		#region Fields ////////////////////////////////////////////////////////////
		/// <summary>
		/// Lazily cached wrappers for the array entries; ClearCache drops all three.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> 	mEntryVersion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryAnnotStates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FontElement> mEntryFontFauxing;
		#endregion

		#region Construction //////////////////////////////////////////////////////
		///<summary>See also: 
		/// <see cref="Element()"/></summary>
		public TrapNetworkAnnotationElement() : base()
		{
			// This annotation defaults to an indirect object; only CreationOptions.Direct in the
			// relation constructor turns that off.
			Indirect = true;
		}
		///<summary>See also: 
		/// <see cref="Element(Atoms.Atom, Objects.IndirectObject)"/></summary>
		public TrapNetworkAnnotationElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Assign failure on the given atom makes the constructor throw.
			if (!Assign(atom, host))
				throw new ArgumentException(Resources.Errors.AtomWrongTypeForInit);
		}
		///<summary>See also: 
		/// <see cref="Element(Objects.IndirectObject)"/></summary>
		public TrapNetworkAnnotationElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Resources.Errors.AtomWrongTypeForInit);
		}
		///<summary>See also: 
		/// <see cref="Element(Element, CreationOptions)"/></summary>
		public TrapNetworkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// The constructor default of Indirect is kept unless an explicit option overrides it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Element ///////////////////////////////////////////////////////////
		///<summary>Returns a copy of this Element.</summary>
		///<remarks>If this instance exists outside any document, the returned Element will be added to 
		/// a new empty document. If this instance is a direct Element, the returned Element will also 
		/// be direct.</remarks>
		///<returns></returns>
		public override object Clone()
		{
			// Cloning preserves the direct or indirect state.
			return Element.Clone<TrapNetworkAnnotationElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype, LastModified, Version and AnnotStates are required, added after the base
			// annotation entries; FontFauxing stays optional.
			entries.AddRange(new string[]
			{
				Literals.TrapNetworkAnnotationElement.Entries._entry_Subtype.Boxed, 
				Literals.TrapNetworkAnnotationElement.Entries._entry_LastModified.Boxed, 
				Literals.TrapNetworkAnnotationElement.Entries._entry_Version.Boxed, 
				Literals.TrapNetworkAnnotationElement.Entries._entry_AnnotStates.Boxed
			});
		}
		///<summary>See base class method.</summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unspecified) return version;
			if (entry ==  Literals.TrapNetworkAnnotationElement.Entries._entry_Subtype.Boxed) return PDFVersion.PDF10;
			// LastModified is the only entry here that needs PDF 1.4; the rest date from PDF 1.0.
			if (entry ==  Literals.TrapNetworkAnnotationElement.Entries._entry_LastModified.Boxed) return PDFVersion.PDF14;
			if (entry ==  Literals.TrapNetworkAnnotationElement.Entries._entry_Version.Boxed) return PDFVersion.PDF10;
			if (entry ==  Literals.TrapNetworkAnnotationElement.Entries._entry_AnnotStates.Boxed) return PDFVersion.PDF10;
			if (entry ==  Literals.TrapNetworkAnnotationElement.Entries._entry_FontFauxing.Boxed) return PDFVersion.PDF10;
			return version;
		}
		public override void Validate(Validation validation)
		{
			try { if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				//----------- Requirement 0
				validation.Start(Literals.TrapNetworkAnnotationElement.Entries._entry_Subtype);
				string _subtype = EntrySubtype;
				// Subtype must be present and equal TrapNet.
				if (_subtype == null) validation.ReportMissingRequiredEntry();
				if (_subtype != null && _subtype !=  Literals.TrapNetworkAnnotationElement.Entry_Subtype_.Values._TrapNet
				) validation.ReportIncorrectEntryValue(_subtype);
				//----------- Requirement 1
				validation.Start(Literals.TrapNetworkAnnotationElement.Entries._entry_LastModified);
				// LastModified is read but its format is not checked.
				string _lastModified = EntryLastModified;
				//----------- Requirement 2
				validation.Start(Literals.TrapNetworkAnnotationElement.Entries._entry_Version);
				ArrayElement<Element> _version = EntryVersion;
				// A missing Version array is not reported here; when present, each non-null item
				// is validated in turn.
				if (_version != null)
				{
				int _versionCount = _version.Count;
				// The array wrapper is given this validation context for the loop and has it
				// cleared in finally, even if an item throws.
				try { mEntryVersion.ValidationContext = ValidationContext;
					for (int i0 = 0; i0 < _versionCount; i0++)
					{
						Element _versionItem = _version[i0];
						if (_versionItem != null) _versionItem.Validate(validation);
					}
				} finally { mEntryVersion.ValidationContext = null; }
				}
				//----------- Requirement 3
				validation.Start(Literals.TrapNetworkAnnotationElement.Entries._entry_AnnotStates);
				IList<string> _annotStates = EntryAnnotStates;
				// AnnotStates items are only read; names are not checked against any list.
				if (_annotStates != null)
				{
				int _annotStatesCount = _annotStates.Count;
				try { mEntryAnnotStates.ValidationContext = ValidationContext;
					for (int i0 = 0; i0 < _annotStatesCount; i0++)
					{
						string _annotStatesItem = _annotStates[i0];
					}
				} finally { mEntryAnnotStates.ValidationContext = null; }
				}
				//----------- Requirement 4
				validation.Start(Literals.TrapNetworkAnnotationElement.Entries._entry_FontFauxing);
				ArrayElement<FontElement> _fontFauxing = EntryFontFauxing;
				// Each font in FontFauxing that is not null is validated as a font dictionary.
				if (_fontFauxing != null)
				{
				int _fontFauxingCount = _fontFauxing.Count;
				try { mEntryFontFauxing.ValidationContext = ValidationContext;
					for (int i0 = 0; i0 < _fontFauxingCount; i0++)
					{
						FontElement _fontFauxingItem = _fontFauxing[i0];
						if (_fontFauxingItem != null) _fontFauxingItem.Validate(validation);
					}
				} finally { mEntryFontFauxing.ValidationContext = null; }
				}
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Types /////////////////////////////////////////////////////////////
		#endregion

		#region Properties ////////////////////////////////////////////////////////
		///<summary>Gets or sets Entry LastModified (String).</summary>
		///<remarks>Gets or sets  the date and time when this trap network annotation was last modified.
		///-<para>PDF 1.4, set ABC.PDF.Global.SetIntegerFromMajorAndMinor(1, 4).</para>
		///-<para>(Required)</para></remarks>
		public string 											EntryLastModified
		{
			// LastModified is stored as a string; no date parsing happens in these accessors.
			get { return GetString(Literals.TrapNetworkAnnotationElement.Entries._entry_LastModified); }
			set { SetString(Literals.TrapNetworkAnnotationElement.Entries._entry_LastModified, value); }
		}
		///<summary>Gets or sets Entry Version (ArrayElement&lt;Element&gt;).</summary>
		///<remarks>Gets or sets  the array of objects whose state this trap network annotation depends on.
		///-<para>(Required)</para></remarks>
		public ArrayElement<Element>							EntryVersion
		{
			// The array wrapper is created on first read and reused afterwards.
			get { if (mEntryVersion == null) mEntryVersion = GetArrayElement<Element>(Literals.TrapNetworkAnnotationElement.Entries._entry_Version, false, false, false, ElementFactories.AutodetectFactory); return mEntryVersion; }
			set { mEntryVersion = SetArrayElement<Element>(Literals.TrapNetworkAnnotationElement.Entries._entry_Version, false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		///<summary>Gets or sets Entry AnnotStates (IList&lt;String&gt;).</summary>
		///<remarks>Gets or sets  the name array listing the appearance states of the annotations this trap network annotation depends on.
		///-<para>(Required)</para></remarks>
		public IList<string> 									EntryAnnotStates
		{
			get { if (mEntryAnnotStates == null) mEntryAnnotStates = GetAtomicArrayElement<string>(Literals.TrapNetworkAnnotationElement.Entries._entry_AnnotStates, false, AtomicTypes.Names); return mEntryAnnotStates; }
			// The current cached wrapper is passed to the setter so the new value can be written
			// through it.
			set { mEntryAnnotStates = SetAtomicArrayElement<string>(Literals.TrapNetworkAnnotationElement.Entries._entry_AnnotStates, AtomicTypes.Names, mEntryAnnotStates, value); }
		}
		///<summary>Gets or sets Entry FontFauxing (ArrayElement&lt;FontElement&gt;).</summary>
		///<remarks>Gets or sets  the font dictionaries used as replacement fonts for this trap network annotation.
		///-<para>(Optional)</para></remarks>
		public ArrayElement<FontElement>						EntryFontFauxing
		{
			get { if (mEntryFontFauxing == null) mEntryFontFauxing = GetArrayElement<FontElement>(Literals.TrapNetworkAnnotationElement.Entries._entry_FontFauxing, false, false, false, ElementFactories.AutodetectFactory); return mEntryFontFauxing; }
			set { mEntryFontFauxing = SetArrayElement<FontElement>(Literals.TrapNetworkAnnotationElement.Entries._entry_FontFauxing, false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		#endregion

		#region Enums /////////////////////////////////////////////////////////////
		#endregion

		#region Methods ///////////////////////////////////////////////////////////
		/// <summary>See base class method.</summary>
		public override void ClearCache()
		{
			// Base caches first, then the three array wrappers, so every array is read afresh on
			// next access.
			base.ClearCache();
			mEntryVersion = null;
			mEntryAnnotStates = null;
			mEntryFontFauxing = null;
		}
		#endregion

		#region Operators /////////////////////////////////////////////////////////
		#endregion
	}
}
