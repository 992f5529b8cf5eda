/*
 * Wraps a PDF soft-mask dictionary with a required name S, a required XObject G, an optional
 * number array BC and an optional TR entry that may be a name or a function. G, BC and TR are
 * fetched lazily and cached until ClearCache, while Type and S are read on each access. Validate
 * reports a missing S or G and checks name values against the accepted sets. It also requires G to
 * be indirect and recurses into G and TR. Both the TR getter and setter branch on whether the
 * value is a name atom or a function.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#endregion

namespace WebAlvetor.ABCpdf14.Elements {

	public class SoftMaskElement : Element {
		#region Fields

		#region Protected

		/// <summary>
		/// Cached G element, built with the autodetect factory. ClearCache resets it, along with
		/// the BC and TR fields.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected XObjectElement mEntryG;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBC;

		/// <summary>
		/// Typed as plain Element because TR may hold either a name or a function dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTR;

		#endregion
		#endregion

		#region Constructors

		public SoftMaskElement()
		    : base() {
		}

		public SoftMaskElement(Atom atom, IndirectObject host)
		    : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("Several Chilkat classes require a Dictionary Atom when created like this.");
			}
		}
		/// <summary>
		/// Throws ArgumentException when Assign rejects the object.
		/// </summary>
		public SoftMaskElement(IndirectObject obj)
		    : this() {
			if (!Assign(obj)) {
				throw new ArgumentException("The requested object is not the correct type.");
			}
		}

		public SoftMaskElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }

			Create(relation.Host);
		}

		#endregion

		#region Element Methods

		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		public override object Clone() {
			return Clone<SoftMaskElement>(this, Indirect);
		}

		/// <summary>
		/// S and G are added as required; Type, BC and TR stay optional.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] {
				"S",
				"G",
			});
		}

		/// <summary>
		/// The base result is returned when it differs from PDF10, and every listed key maps to
		/// PDF10.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.PDF10) {
				return ret;
			}
			switch (entry) {
			case "Type":
				ret = PDFVersion.PDF10;
				break;
			case "S":
				ret = PDFVersion.PDF10;
				break;
			case "G":
				ret = PDFVersion.PDF10;
				break;
			case "BC":
				ret = PDFVersion.PDF10;
				break;
			case "TR":
				ret = PDFVersion.PDF10;
				break;
			}
			return ret;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				#region Entries

				#region Entry Type

				validation.Start("Type");
				switch (EntryType) {
				case "Mask":
					break;
				default:
					if (EntryType != null) {
						validation.ReportIncorrectEntryValue(EntryType);
					}
					break;
				}

				#endregion

				#region Entry S

				validation.Start("S");
				string s = EntryS;
				if (s == null) {
					validation.ReportMissingRequiredEntry();
				}

				// Only Alpha and Luminosity are accepted. A missing S was already reported above
				// and is not reported again through the default branch.
				switch (s) {
				case "Alpha":
					break;
				case "Luminosity":
					break;
				default:
					if (s != null) {
						validation.ReportIncorrectEntryValue(s);
					}
					break;
				}

				#endregion

				#region Entry G

				validation.Start("G");
				XObjectElement g = EntryG;
				if (g == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (g != null) {
					// G must be an indirect object; a direct one is reported but still validated.
					if (g.Ref == null) {
						if (ValidationContext != null) {
							ValidationContext.ReportNotIndirectObject();
						}
					}
					g.Validate(validation);
				}

				#endregion

				#region Entry BC

				validation.Start("BC");
				IList<double> f;
				f = EntryBC;
				if (f != null) {
					int c = f.Count;
					try {
						// mEntryBC was filled by the EntryBC getter above, so this context applies
						// to the list being read, and the finally block clears it.
						mEntryBC.ValidationContext = ValidationContext;
						for (var i = 0; i < c; i++) {
							double v = f[i];
						}
					} finally {
						mEntryBC.ValidationContext = null;
					}
				}

				#endregion

				#region Entry TR

				validation.Start("TR");
				Element tr = EntryTR;
				// Only a TR whose own atom is a name is checked against Identity. A function value
				// skips this check and goes straight to Validate below.
				if ((tr != null) && tr.Atom is NameAtom) {
					var trName = ((NameAtom)tr.Atom).Text;

					switch (trName) {
					case "Identity":
						break;
					default:
						if (trName != null) {
							validation.ReportIncorrectEntryValue(trName);
						}
						break;
					}
				}
				if (tr != null) {
					if (tr != null) {
						tr.Validate(validation);
					}
				}

				#endregion

				#endregion
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entries

		public string EntryType {
			get {
				return GetName("Type");
			}

			set {
				SetName("Type", value);
			}
		}

		public string EntryS {
			get {
				return GetName("S");
			}

			set {
				SetName("S", value);
			}
		}

		public XObjectElement EntryG {
			get {
				if (mEntryG == null) {
					mEntryG = GetElement<XObjectElement>("G", true, ElementFactories.AutodetectFactory);
				}
				return mEntryG;
			}

			set {
				mEntryG = SetElement<XObjectElement>("G", true, ElementFactories.AutodetectFactory, value);
			}
		}

		public IList<double> EntryBC {
			get {
				if (mEntryBC == null) {
					mEntryBC = GetAtomicArrayElement<double>("BC", false, AtomicTypes.Numbers);
				}
				return mEntryBC;
			}

			set {
				mEntryBC = SetAtomicArrayElement<double>("BC", AtomicTypes.Numbers, mEntryBC, value);
			}
		}

		public Element EntryTR {
			get {
				if (mEntryTR == null) {
					// The raw atom is resolved through the host so that a reference pointing to a
					// name is treated as a name. When TR is absent, resolved is null, nothing is
					// cached and the next read resolves again.
					var atom = DictAtom["TR"];
					var resolved = Host.Resolve(atom);
					if (resolved != null) {
						if (resolved is NameAtom) {
							// Wraps the original atom rather than the resolved one, so a reference
							// stays a reference.
							mEntryTR = new Element(atom, Host);
						} else {
							// Any value that is not a name is read as a function dictionary using
							// the autodetect factory.
							mEntryTR = GetElement<FunctionElement>("TR", false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryTR;
			}

			set {
				// Names are stored as plain elements and functions through the typed overload. Any
				// other non-null element is stored as Element, and null is passed with no factory.
				if ((value != null) && value.Atom is NameAtom) {
					mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
				} else if (value is FunctionElement) {
					mEntryTR = SetElement<FunctionElement>("TR", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				} else if (value != null) {
					mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryTR = SetElement<Element>("TR", false, null, null);
				}
			}
		}

		#endregion

		/// <summary>
		/// Resets G, BC and TR so the next read fetches each one again from the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryG = null;
			mEntryBC = null;
			mEntryTR = null;
		}
	}
}
