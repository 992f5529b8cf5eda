using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Shading Type 5.
	/// </summary>
	public class Type5ShadingElement : ShadingElement
	{
		#region Constructors and Disposer

		/// <summary>
		/// Creates an empty element which can assume the properties of any PDF Type 5 entry.
		/// </summary>
		public Type5ShadingElement() { Indirect = true; }
		/// <summary>
		/// Recreate an element from the underlying elemental atom.
		/// </summary>
		/// <param name="atom">The atom to use. See also <see cref="WebAlvetor.ABCpdf12.Element.Atom"/>.</param>
		/// <param name="host">The host object. See also <see cref="WebAlvetor.ABCpdf12.Element.Host"/>.</param>
		/// <exception cref="ArgumentException">The atom and host cannot be used to create an element of the correct type. For example, the atom is the wrong type.</exception>
		public Type5ShadingElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(Constants.kNoAssign); }
		/// <summary>
		/// Recreate an element from the underlying Indirect Object. 
		/// If you have an ordinary <see cref="WebAlvetor.ABCpdf12.Atoms.Atom"/> then use <see cref="Atom.ToIndirectObject"/> first to get its <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject"/> to use. See also <see cref="Element.Object"/>.</param>
		/// <exception cref="ArgumentException">The indirect object cannot be used to create an element of the correct type. For example, the indirect object is the wrong type.</exception>
		public Type5ShadingElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(Constants.kNoAssign); }
		/// <summary>
		/// Copy an element.
		/// </summary>
		/// <param name="relation">An element with the same host.</param>
		/// <param name="options">Whether to create the element as direct or indirect. See also <see cref="WebAlvetor.ABCpdf12.CreationOptions"/>.</param>
		public Type5ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		#endregion Constructors and Disposer

		#region Implementation

		/// <summary>
		/// A Type 5 shading is created stream-backed, since its lattice vertex data lives in the
		/// stream.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
		/// <summary>
		/// A non-stream object makes Assign return false, so the atom and object constructors throw
		/// ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Object is StreamObject);
		}
		public override Object Clone()
		{
			return Clone<Type5ShadingElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Constants.kShadingType,
				Constants.kBitsPerCoordinate,
				Constants.kBitsPerComponent,
				Constants.kDecode,
				Constants.kVerticesPerRow,
			});
		}
		/// <summary>
		/// As with the other stream types, the base class is asked first, then the stream
		/// dictionary, then this table.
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
				// Function is optional but still maps to PDF 1.0 here.
				case Constants.kFunction:
				case Constants.kVerticesPerRow:
					ver = PDFVersion.PDF10;
					break;
			}
			return ver;
		}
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
				// A ShadingType that is present but not 5 is reported with its value, so a Type 4
				// mesh given to this class shows up as 4.
				if (entryShadingType.HasValue && entryShadingType != 5) validation.ReportIncorrectEntryValue(entryShadingType.ToString());
				validation.Start(Constants.kBitsPerCoordinate);
				if (!EntryBitsPerCoordinate.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.kBitsPerComponent);
				if (!EntryBitsPerComponent.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.kDecode);
				// Reading the property caches mEntryDecode; the context assignment below relies on
				// it not being null.
				IList<double> entryDecode = EntryDecode;
				if (entryDecode == null) validation.ReportMissingRequiredEntry();
				if (entryDecode != null) {
					int count = entryDecode.Count;
					try {
						// The context is set only around the item reads, so conversion problems
						// are attributed to Decode, and it is cleared in the finally block.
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
				// A missing Function array is allowed; each item that is present is validated, and
				// null items are skipped.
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
				validation.Start(Constants.kVerticesPerRow);
				// VerticesPerRow takes the place of BitsPerFlag as the last required entry for
				// this lattice form.
				if (!EntryVerticesPerRow.HasValue) validation.ReportMissingRequiredEntry();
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
		public int? EntryVerticesPerRow
		{
			get { return GetNum(Constants.kVerticesPerRow); }
			set { SetNum(Constants.kVerticesPerRow, value); }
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
		/// The Decode and Function caches are cleared together with the base cache so that later
		/// reads see the dictionary again.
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
