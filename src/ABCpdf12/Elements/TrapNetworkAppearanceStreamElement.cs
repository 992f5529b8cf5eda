using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements {
	///<summary> 
	/// A dictionary specifying a trap network annotation's appearance stream with
	/// respect to trap network objects and information.
	///</summary>
	public class TrapNetworkAppearanceStreamElement : FormXObjectElement {
		/// <summary> Initialise a new instance, setting default values</summary>
		public TrapNetworkAppearanceStreamElement() {
			// Appearance streams default to indirect objects, which a stream must be in PDF.
			Indirect = true;
		}
		/// <summary> Initialise a new instance, referring to the existing atom and host</summary>
		public TrapNetworkAppearanceStreamElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(AtomType.AtomResolveFailure);
		}
		/// <summary> Initialise a new instance, referring to the existing IndirectObject instance</summary>
		public TrapNetworkAppearanceStreamElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(AtomType.AtomResolveFailure);
		}
		/// <summary> Initialise a new instance, using relation.Host to create the element</summary>
		public TrapNetworkAppearanceStreamElement(Element relation, CreationOptions options= CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// PCM is added to the base Form XObject's required entries rather than replacing them.
			entries.AddRange(new [] {"PCM"});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version!=default(PDFVersion))
				return version;
            switch (entry) {
            case "PCM":
                version = PDFVersion.PDF10;
                break;
            case "SeparationColorNames":
                version = PDFVersion.PDF10;
                break;
            case "TrapRegions":
                // TrapRegions is flagged both as PDF 1.0 and as deprecated in PDF 2.0, so version
                // checks can warn about it.
                version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                break;
            case "TrapStyles":
                version = PDFVersion.PDF10;
                break;
            }
            return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
                ValidationContext = validation;
				string entryPCM;
				validation.Start("PCM");
				entryPCM = EntryPCM;
				if (entryPCM==null) validation.ReportMissingRequiredEntry();
				// A null PCM has already been reported as missing above, so only a present but
				// unlisted name is reported here.
				if (entryPCM!="DeviceGray" && entryPCM!="DeviceRGB" && entryPCM!="DeviceCMYK" && entryPCM!="CalGray" && entryPCM!="CalRGB" && entryPCM!="Lab" && entryPCM!=null) validation.ReportIncorrectEntryValue(entryPCM);
				validation.Start("SeparationColorNames");
				IList<string> entrySeparationColorNames = EntrySeparationColorNames;
				if (entrySeparationColorNames!=null) {
					int entrySeparationColorNames_Count = entrySeparationColorNames.Count;
					try {
						// The context is attached to the cached wrapper, which the getter call
						// above has created.
						mEntrySeparationColorNames.ValidationContext = ValidationContext;
						for (int i=0; i<entrySeparationColorNames_Count; i++) {
							_ = entrySeparationColorNames[i];;
						}
					} finally {
						mEntrySeparationColorNames.ValidationContext = null;
					}
				}
				validation.Start("TrapRegions");
				ArrayElement<Element> entryTrapRegions = EntryTrapRegions;
				if (entryTrapRegions!=null) {
					int entryTrapRegions_Count = entryTrapRegions.Count;
					try {
						mEntryTrapRegions.ValidationContext = ValidationContext;
						for (int i=0; i<entryTrapRegions_Count; i++) {
							// Region items are validated with the shared Validation, and null
							// items are skipped without a report.
							Element value = entryTrapRegions[i];;
							if (value!=null) value.Validate(validation);
						}
					} finally {
						mEntryTrapRegions.ValidationContext = null;
					}
				}
				validation.Start("TrapStyles");
				// TrapStyles is only read, so only a conversion failure is reported.
				_ = EntryTrapStyles;
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
                ValidationContext = null;
				validation.Finish(this);
			}
		}
        /// <summary>
        /// A name identifying the process color model (or colorant) that was used to
        /// build this element of the trap network.
        ///
        /// DeviceGray
        ///	DeviceRGB
        ///	DeviceCMYK
        ///	CalGray
        ///	CalRGB
        ///	Lab
        ///#Required
        ///</summary>
        public string EntryPCM {
            get {
                return GetName("PCM");
            }
            set {
                SetName("PCM", value);
            }
        }
        /// <summary>
        /// An array that identifies every separation or device colorant used in the
        /// appearance stream of this trap network object.
        ///</summary>
        public IList<string> EntrySeparationColorNames {
            get {
                if (mEntrySeparationColorNames==null)
                    mEntrySeparationColorNames = GetAtomicArrayElement<string>("SeparationColorNames", false, AtomicTypes.Names);
                return mEntrySeparationColorNames;
            }
            set {
                mEntrySeparationColorNames = SetAtomicArrayElement<string>("SeparationColorNames", AtomicTypes.Names, mEntrySeparationColorNames, value);
            }
        }
        /// <summary>
        /// The representation of the page's optimal trapping properties with respect to itself.
        ///#Bounds: [1,∞)
        ///</summary>
        public ArrayElement<Element> EntryTrapRegions {
            get {
                if (mEntryTrapRegions==null)
                    mEntryTrapRegions = GetArrayElement<Element>("TrapRegions", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryTrapRegions;
            }
            set {
                mEntryTrapRegions = SetArrayElement<Element>("TrapRegions", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        /// <summary>
        /// A textural description of how traps for this TrapNetAnnot object were produced,
        /// including intent, trapping tool, and environment data.
        ///</summary>
        public string EntryTrapStyles {
            get {
                return GetString("TrapStyles");
            }
            set {
                SetString("TrapStyles", value);
            }
        }
		/// <summary>
		/// TrapStyles and PCM are not cached, so only the two array wrappers are reset here.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntrySeparationColorNames = null;
			mEntryTrapRegions = null;
		}
		#region Private fields / XML
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySeparationColorNames;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryTrapRegions;
		#endregion
	}
}
