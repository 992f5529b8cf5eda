using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Halftone Type 6.
	/// </summary>
	public class Type6HalftoneElement : HalftoneElement
	{
		#region Constructors and Disposer

		/// <summary>
		/// Creates an empty element which can assume the properties of any PDF Type 6 entry.
		/// </summary>
		public Type6HalftoneElement() { }
		/// <summary>
		/// Recreate an element from the underlying elemental atom.
		/// </summary>
		/// <param name="atom">The atom to use. See also <see cref="WebAlvetor.ABCpdf12.Element.Atom"/>.</param>
		/// <param name="host">The host object. See also <see cref="WebAlvetor.ABCpdf12.Element.Host"/>.</param>
		/// <exception cref="ArgumentException">The atom and host cannot be used to create an element of the correct type. For example, the atom is the wrong type.</exception>
		public Type6HalftoneElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(Constants.kNoAssign); }
		/// <summary>
		/// Recreate an element from the underlying Indirect Object. 
		/// If you have an ordinary <see cref="WebAlvetor.ABCpdf12.Atoms.Atom"/> then use <see cref="Atom.ToIndirectObject"/> first to get its <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject"/> to use. See also <see cref="Element.Object"/>.</param>
		/// <exception cref="ArgumentException">The indirect object cannot be used to create an element of the correct type. For example, the indirect object is the wrong type.</exception>
		public Type6HalftoneElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(Constants.kNoAssign); }
		/// <summary>
		/// Copy an element.
		/// </summary>
		/// <param name="relation">An element with the same host.</param>
		/// <param name="options">Whether to create the element as direct or indirect. See also <see cref="WebAlvetor.ABCpdf12.CreationOptions"/>.</param>
		public Type6HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		#endregion Constructors and Disposer

		#region Implementation

		/// <summary>
		/// No Create or Assign override is present, so the base handles how this threshold halftone
		/// is backed.
		/// </summary>
		public override Object Clone()
		{
			return Clone<Type6HalftoneElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Constants.kHalftoneType,
				Constants.kWidth,
				Constants.kHeight,
			});
		}
		/// <summary>
		/// TransferFunction is versioned here even though it is missing from the required entries.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			switch (entry) {
				case Constants.kType:
				case Constants.kHalftoneType:
				case Constants.kHalftoneName:
				case Constants.kWidth:
				case Constants.kHeight:
				case Constants.kTransferFunction:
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
				validation.Start(Constants.kType); 
				string entryType = EntryType;
				// Type may be absent; only a present value other than Halftone is reported.
				if (entryType != Constants.kHalftone && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(Constants.kHalftoneType); 
				int? entryHalftoneType = EntryHalftoneType;
				if (!entryHalftoneType.HasValue) validation.ReportMissingRequiredEntry();
				if (entryHalftoneType.HasValue && entryHalftoneType != 6) validation.ReportIncorrectEntryValue(entryHalftoneType.ToString());
				validation.Start(Constants.kHalftoneName); 
				// HalftoneName is read without any check; its absence is not reported.
				string entryHalftoneName = EntryHalftoneName;
				validation.Start(Constants.kWidth);
				if (!EntryWidth.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.kHeight);
				if (!EntryHeight.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.kTransferFunction);
				Element entryTransferFunction = EntryTransferFunction;
				// A name is allowed only when it is Identity; any other name is reported as an
				// incorrect value.
				if (entryTransferFunction != null && entryTransferFunction.Atom is NameAtom) {
					string name = (entryTransferFunction.Atom as NameAtom).Text;
					switch (name) {
						case Constants.kIdentity: break;
						default: if (name != null) validation.ReportIncorrectEntryValue(name); break;
					}
				}
				// Both names and functions are validated as elements once the name check above has
				// run.
				if (entryTransferFunction != null) if (entryTransferFunction != null) entryTransferFunction.Validate(validation);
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

		public string EntryHalftoneName
		{
			get { return GetString(Constants.kHalftoneName); }
			set { SetString(Constants.kHalftoneName, value); }
		}
		public int? EntryWidth
		{
			get { return GetNum(Constants.kWidth); }
			set { SetNum(Constants.kWidth, value); }
		}
		public int? EntryHeight
		{
			get { return GetNum(Constants.kHeight); }
			set { SetNum(Constants.kHeight, value); }
		}
		/// <summary>
		/// TransferFunction may be a name or a function, so the getter wraps a name in a plain
		/// Element and autodetects a function type for anything else.
		/// </summary>
		public Element EntryTransferFunction
		{
			get
			{
				if (mEntryTransferFunction == null) {
					// The raw atom is kept for the wrapper while the resolved value decides its
					// kind, so an indirect reference to a name is still wrapped as a name.
					Atom atom = DictAtom[Constants.kTransferFunction];
					Atom whatever = Host.Resolve(atom);
					// A missing entry leaves the cache null, so the lookup is repeated on every
					// read until a value exists.
					if (whatever != null) {
						if (whatever is NameAtom) {
							mEntryTransferFunction = new Element(atom, Host);
						}
						else {
							mEntryTransferFunction = GetElement<FunctionElement>(Constants.kTransferFunction, false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryTransferFunction;
			}
			// Names and functions are stored as given; null removes the entry and clears the
			// cache.
			set {
				if (value != null && value.Atom is NameAtom) {
					mEntryTransferFunction = SetElement(Constants.kTransferFunction, false, ElementFactories.AutodetectFactory, value);
					return;
				}
				FunctionElement audit = value as FunctionElement;
				if (audit != null) {
					mEntryTransferFunction = SetElement(Constants.kTransferFunction, false, ElementFactories.AutodetectFactory, value as FunctionElement);
					return;
				}
				if (value != null) {
					mEntryTransferFunction = SetElement(Constants.kTransferFunction, false, ElementFactories.AutodetectFactory, value);
					return;
				}
				mEntryTransferFunction = SetElement<Element>(Constants.kTransferFunction, false, null, null);
			}
		}

		#endregion Public Properties

		#region Protected State
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;
		
		#endregion Protected State

		#region Caching

		/// <summary>
		/// The cached transfer function must be dropped here so that it is rebuilt after the
		/// dictionary changes.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryTransferFunction = null;
		}

		#endregion Caching
	}
}
