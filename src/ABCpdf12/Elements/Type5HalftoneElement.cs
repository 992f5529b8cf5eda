using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Halftone Type 5.
	/// </summary>
	public class Type5HalftoneElement : HalftoneElement
	{
		#region Constructors and Disposer

		/// <summary>
		/// Creates an empty element which can assume the properties of any PDF Type 5 entry.
		/// </summary>
		public Type5HalftoneElement() { AnyEntryOK = true; }
		/// <summary>
		/// Recreate an element from the underlying elemental atom.
		/// </summary>
		/// <param name="atom">The atom to use. See also <see cref="WebAlvetor.ABCpdf12.Element.Atom"/>.</param>
		/// <param name="host">The host object. See also <see cref="WebAlvetor.ABCpdf12.Element.Host"/>.</param>
		/// <exception cref="ArgumentException">The atom and host cannot be used to create an element of the correct type. For example, the atom is the wrong type.</exception>
		public Type5HalftoneElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(Constants.kNoAssign); }
		/// <summary>
		/// Recreate an element from the underlying Indirect Object. 
		/// If you have an ordinary <see cref="WebAlvetor.ABCpdf12.Atoms.Atom"/> then use <see cref="Atom.ToIndirectObject"/> first to get its <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject"/> to use. See also <see cref="Element.Object"/>.</param>
		/// <exception cref="ArgumentException">The indirect object cannot be used to create an element of the correct type. For example, the indirect object is the wrong type.</exception>
		public Type5HalftoneElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(Constants.kNoAssign); }
		/// <summary>
		/// Copy an element.
		/// </summary>
		/// <param name="relation">An element with the same host.</param>
		/// <param name="options">Whether to create the element as direct or indirect. See also <see cref="WebAlvetor.ABCpdf12.CreationOptions"/>.</param>
		public Type5HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		#endregion Constructors and Disposer

		#region Implementation

		/// <summary>
		/// Unlike the stream-backed types, this halftone has no Create or Assign override, so it
		/// uses the base class behavior for dictionaries.
		/// </summary>
		public override Object Clone()
		{
			return Clone<Type5HalftoneElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Constants.kHalftoneType,
				Constants.kHalftoneName,
				Constants.kDefault,
			});
		}
		/// <summary>
		/// Type, HalftoneType, HalftoneName and Default all map to PDF 1.0 unless the base class
		/// knows the entry already.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			switch (entry) {
				case Constants.kType:
				case Constants.kHalftoneType:
				case Constants.kHalftoneName:
				case Constants.kDefault:
					ver = PDFVersion.PDF10;
					break;
			}
			return ver;
		}
		/// <summary>
		/// Besides the fixed keys, every other key in the dictionary is validated as a nested
		/// halftone, one per colorant.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Constants.kType); 
				string entryType = EntryType;
				// Type is optional, so a missing value is accepted and only a value other than
				// Halftone is reported.
				if (entryType != Constants.kHalftone && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(Constants.kHalftoneType); 
				int? entryHalftoneType = EntryHalftoneType;
				if (!entryHalftoneType.HasValue) validation.ReportMissingRequiredEntry();
				if (entryHalftoneType.HasValue && entryHalftoneType != 5) validation.ReportIncorrectEntryValue(entryHalftoneType.ToString());
				validation.Start(Constants.kHalftoneName); 
				// HalftoneName is read for its type only; any string, or no entry, is accepted.
				string entryHalftoneName = EntryHalftoneName;
				validation.Start(Constants.kDefault);
				HalftoneElement entryDefault = EntryDefault;
				// Default is required; when present it is validated recursively as a halftone of
				// any type.
				if (entryDefault == null) validation.ReportMissingRequiredEntry();
				if (entryDefault != null) entryDefault.Validate(validation);
				// The fixed keys are skipped here because they have been checked above; every
				// other key is treated as a colorant name.
				foreach (KeyValuePair<string, Atom> kv in DictAtom) {
					validation.Start(kv.Key);
					switch (kv.Key) {
						case Constants.kType:
						case Constants.kHalftoneType:
						case Constants.kHalftoneName:
						case Constants.kDefault:
							break;
						default: {
							// A value that cannot be read as a halftone yields null and is
							// skipped, not reported.
							HalftoneElement object_val = Element.FromAtom<HalftoneElement>(ElementFactories.AutodetectFactory, kv.Value, Host, kv.Key);
							if (object_val != null) object_val.Validate(validation);
							break;
						}
					}
				}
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
		/// <summary>
		/// The Default halftone is resolved with autodetection and cached until ClearCache or the
		/// setter runs.
		/// </summary>
		public HalftoneElement EntryDefault
		{
			get
			{
				if (mEntryDefault == null) mEntryDefault = GetElement<HalftoneElement>(Constants.kDefault, false, ElementFactories.AutodetectFactory);
				return mEntryDefault;
			}
			set { mEntryDefault = SetElement(Constants.kDefault, false, ElementFactories.AutodetectFactory, value); }
		}

		#endregion Public Properties

		#region Protected State
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected HalftoneElement mEntryDefault;
		
		#endregion Protected State

		#region Caching

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryDefault = null;
		}

		#endregion Caching
	}
}
