using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Shading Type 4.
	/// </summary>
	public class Type4ShadingElement : ShadingElement
	{
		#region Constructors and Disposer

		/// <summary>
		/// Creates an empty element which can assume the properties of any PDF Type 4 entry.
		/// </summary>
		public Type4ShadingElement() { Indirect = true; }
		/// <summary>
		/// Recreate an element from the underlying elemental atom.
		/// </summary>
		/// <param name="atom">The atom to use. See also <see cref="WebAlvetor.ABCpdf12.Element.Atom"/>.</param>
		/// <param name="host">The host object. See also <see cref="WebAlvetor.ABCpdf12.Element.Host"/>.</param>
		/// <exception cref="ArgumentException">The atom and host cannot be used to create an element of the correct type. For example, the atom is the wrong type.</exception>
		public Type4ShadingElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(Constants.kNoAssign); }
		/// <summary>
		/// Recreate an element from the underlying Indirect Object. 
		/// If you have an ordinary <see cref="WebAlvetor.ABCpdf12.Atoms.Atom"/> then use <see cref="Atom.ToIndirectObject"/> first to get its <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject"/> to use. See also <see cref="Element.Object"/>.</param>
		/// <exception cref="ArgumentException">The indirect object cannot be used to create an element of the correct type. For example, the indirect object is the wrong type.</exception>
		public Type4ShadingElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(Constants.kNoAssign); }
		/// <summary>
		/// Copy an element.
		/// </summary>
		/// <param name="relation">An element with the same host.</param>
		/// <param name="options">Whether to create the element as direct or indirect. See also <see cref="WebAlvetor.ABCpdf12.CreationOptions"/>.</param>
		public Type4ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		#endregion Constructors and Disposer

		#region Implementation

		/// <summary>
		/// A new shading is backed by a stream object, because the mesh vertex data lives in the
		/// stream.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
		/// <summary>
		/// Only stream-backed objects are accepted; a plain dictionary makes Assign return false.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Object is StreamObject);
		}
		public override Object Clone()
		{
			return Clone<Type4ShadingElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Constants.kShadingType,
				Constants.kBitsPerCoordinate,
				Constants.kBitsPerComponent,
				Constants.kDecode,
				Constants.kBitsPerFlag,
			});
		}
		/// <summary>
		/// Entries are resolved first through the base, then the stream dictionary, and only then
		/// this table, so stream keys such as Length never fall through to it.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			StreamElement streamElement = StreamElement;
			if (streamElement != null) {
				ver = streamElement.GetEntryVersion(entry);
				if (ver != PDFVersion.Unknown) return ver;
			}
			switch (entry) {
				case Constants.kShadingType:
				case Constants.kBitsPerCoordinate:
				case Constants.kBitsPerComponent:
				case Constants.kDecode:
				// Function is listed here for versioning even though it is optional and missing
				// from the required list.
				case Constants.kFunction:
				case Constants.kBitsPerFlag:
					ver = PDFVersion.PDF10;
					break;
			}
			return ver;
		}
		/// <summary>
		/// Each entry is checked after its own Start call, so a report is attributed to that entry;
		/// the order follows the required-entry list, with Function in between.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				StreamElement streamElement = StreamElement;
				if (streamElement != null) streamElement.Validate(validation);
				if (streamElement == null) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.kShadingType); 
				int? entryShadingType = EntryShadingType;
				if (!entryShadingType.HasValue) validation.ReportMissingRequiredEntry();
				// A ShadingType that is present but not 4 is reported with its value, for example
				// 5.
				if (entryShadingType.HasValue && entryShadingType != 4) validation.ReportIncorrectEntryValue(entryShadingType.ToString());
				validation.Start(Constants.kBitsPerCoordinate);
				if (!EntryBitsPerCoordinate.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.kBitsPerComponent);
				if (!EntryBitsPerComponent.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.kDecode);
				// Reading EntryDecode fills mEntryDecode, which the block below depends on when it
				// sets the context on the cached field.
				IList<double> entryDecode = EntryDecode;
				if (entryDecode == null) validation.ReportMissingRequiredEntry();
				if (entryDecode != null) {
					int count = entryDecode.Count;
					try {
						// The context is pushed onto the cached array only while its items are
						// read, so problems found in conversion are attributed here, and it is
						// cleared even on exceptions.
						mEntryDecode.ValidationContext = ValidationContext;
						for ( int i = 0 ; i < count ; i++ ) {
							double val = entryDecode[i];
						}
					}
					finally {
						mEntryDecode.ValidationContext = null;
					}
				}
				validation.Start(Constants.kFunction);
				// Function is optional, so a null array reports nothing; null items inside the
				// array are skipped.
				ArrayElement<FunctionElement> entryFunction = EntryFunction;
				if (entryFunction != null) {
					int count = entryFunction.Count;
					try {
						mEntryFunction.ValidationContext = ValidationContext;
						for ( int i = 0 ; i < count ; i++ ) {
							FunctionElement val = entryFunction[i];
							if (val != null) val.Validate(validation);
						}
					}
					finally {
						mEntryFunction.ValidationContext = null;
					}
				}
				validation.Start(Constants.kBitsPerFlag);
				if (!EntryBitsPerFlag.HasValue) validation.ReportMissingRequiredEntry();
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Implementation

		#region Public Properties

		public StreamElement StreamElement
		{
			get { return GetStreamElement(); }
		}
		public int? EntryBitsPerCoordinate
		{
			get { return GetNum(Constants.kBitsPerCoordinate); }
			set { SetNum(Constants.kBitsPerCoordinate, value); }
		}
		public int? EntryBitsPerComponent
		{
			get { return GetNum(Constants.kBitsPerComponent); }
			set { SetNum(Constants.kBitsPerComponent, value); }
		}
		/// <summary>
		/// The array wrapper is built once and cached; assigning through the setter replaces both
		/// the dictionary entry and the cache.
		/// </summary>
		public IList<double> EntryDecode
		{
			get
			{
				if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>(Constants.kDecode, false, AtomicTypes.Numbers);
				return mEntryDecode;
			}
			set { mEntryDecode = SetAtomicArrayElement(Constants.kDecode, AtomicTypes.Numbers, mEntryDecode, value); }
		}
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				if (mEntryFunction == null) mEntryFunction = GetArrayElement(Constants.kFunction, false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set { mEntryFunction = SetArrayElement(Constants.kFunction, false, true, false, ElementFactories.AutodetectFactory, value); }
		}
		public int? EntryBitsPerFlag
		{
			get { return GetNum(Constants.kBitsPerFlag); }
			set { SetNum(Constants.kBitsPerFlag, value); }
		}
		
		#endregion Public Properties

		#region Protected State

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;

		#endregion Protected State

		#region Caching

		/// <summary>
		/// The cached array wrappers must be dropped along with the base cache, otherwise they
		/// would go on showing the old dictionary entries after it changes.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryDecode = null;
			mEntryFunction = null;
		}

		#endregion Caching
	}
}
