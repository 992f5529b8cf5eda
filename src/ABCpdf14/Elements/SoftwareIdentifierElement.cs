/*
 * Wraps a PDF software identifier dictionary with a required string U, integer arrays L and H,
 * boolean entries LI and HI, and a string array OS. The three arrays are fetched lazily and cached
 * until ClearCache. Strings, names and booleans are read from the dictionary on each access.
 * Validate reports a missing U and checks that Type, when present, is Swid. It also reports every
 * negative number found in L or H.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#endregion

namespace WebAlvetor.ABCpdf14.Elements {

	public class SoftwareIdentifierElement : Element {
		#region Fields

		#region Protected

		/// <summary>
		/// Cached L array. Its setter also receives the current cache, and ClearCache resets it;
		/// the H and OS fields follow the same rule.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryL;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryH;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryOS;

		#endregion
		#endregion

		#region Constructors

		public SoftwareIdentifierElement()
		    : base() {
		}

		/// <summary>
		/// Throws ArgumentException unless the atom is a dictionary, as decided by the Assign
		/// override.
		/// </summary>
		public SoftwareIdentifierElement(Atom atom, IndirectObject host)
		    : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("Several Chilkat classes require a Dictionary Atom when created like this.");
			}
		}
		public SoftwareIdentifierElement(IndirectObject obj)
		    : this() {
			if (!Assign(obj)) {
				throw new ArgumentException("The requested object is not the correct type.");
			}
		}

		/// <summary>
		/// Default options keep the base Indirect setting, and the dictionary is created in
		/// relation's host.
		/// </summary>
		public SoftwareIdentifierElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return Clone<SoftwareIdentifierElement>(this, Indirect);
		}

		/// <summary>
		/// U is the only key this class adds to the required list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] {
				"U",
			});
		}

		/// <summary>
		/// The base result is compared with Unversioned here, not PDF10. Any versioned base answer
		/// is returned as is, the listed keys become PDF10, and unlisted keys stay Unversioned. For
		/// example, "OS" with an Unversioned base result yields PDF10.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unversioned) {
				return ret;
			}
			switch (entry) {
			case "Type":
				ret = PDFVersion.PDF10;
				break;
			case "U":
				ret = PDFVersion.PDF10;
				break;
			case "L":
				ret = PDFVersion.PDF10;
				break;
			case "LI":
				ret = PDFVersion.PDF10;
				break;
			case "H":
				ret = PDFVersion.PDF10;
				break;
			case "HI":
				ret = PDFVersion.PDF10;
				break;
			case "OS":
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
				// Type is optional: a missing name passes silently, and any name other than Swid
				// is reported.
				switch (EntryType) {
				case "Swid":
					break;
				default:
					if (EntryType != null) {
						validation.ReportIncorrectEntryValue(EntryType);
					}
					break;
				}

				#endregion

				#region Entry U

				validation.Start("U");
				var u = EntryU;
				// U is only checked for presence; its text is not parsed.
				if (u == null) {
					validation.ReportMissingRequiredEntry();
				}

				#endregion

				#region Entry L

				validation.Start("L");
				IList<int> e;
				e = EntryL;
				if (e != null) {
					int c = e.Count;
					try {
						// The getter above filled mEntryL, so this context applies to the list
						// being iterated. It is cleared in the finally block even if reporting
						// throws.
						mEntryL.ValidationContext = ValidationContext;
						for (var i = 0; i < c; i++) {
							int v = e[i];
							// Each negative entry is reported with its value. For example, L = [1,
							// -2, -3] produces two reports, "-2" and "-3"; zero passes.
							if (v < 0) {
								validation.ReportIncorrectEntryValue(v.ToString());
							}
						}
					} finally {
						mEntryL.ValidationContext = null;
					}
				}

				#endregion

				#region Entry LI

				validation.Start("LI");
				var li = EntryLI;

				#endregion

				#region Entry H

				validation.Start("H");
				IList<int> f;
				f = EntryH;
				if (f != null) {
					int c = f.Count;
					try {
						mEntryH.ValidationContext = ValidationContext;
						for (var i = 0; i < c; i++) {
							int v = f[i];
							// The same non-negative rule as for L, applied to H.
							if (v < 0) {
								validation.ReportIncorrectEntryValue(v.ToString());
							}
						}
					} finally {
						mEntryH.ValidationContext = null;
					}
				}

				#endregion

				#region Entry HI

				validation.Start("HI");
				var hi = EntryHI;

				#endregion

				#region Entry OS

				validation.Start("OS");
				IList<string> g;
				g = EntryOS;
				if (g != null) {
					int c = g.Count;
					try {
						mEntryOS.ValidationContext = ValidationContext;
						for (var i = 0; i < c; i++) {
							string v = g[i];
						}
					} finally {
						mEntryOS.ValidationContext = null;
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

		public string EntryU {
			get {
				return GetString("U");
			}

			set {
				SetString("U", value);
			}
		}

		public IList<int> EntryL {
			get {
				if (mEntryL == null) {
					mEntryL = GetAtomicArrayElement<int>("L", false, AtomicTypes.Numbers);
				}
				return mEntryL;
			}

			set {
				mEntryL = SetAtomicArrayElement<int>("L", AtomicTypes.Numbers, mEntryL, value);
			}
		}

		/// <summary>
		/// GetBool returns a nullable bool, so callers must handle null as well as true and false;
		/// HI works the same way.
		/// </summary>
		public bool? EntryLI {
			get {
				return GetBool("LI");
			}

			set {
				SetBool("LI", value);
			}
		}

		public IList<int> EntryH {
			get {
				if (mEntryH == null) {
					mEntryH = GetAtomicArrayElement<int>("H", false, AtomicTypes.Numbers);
				}
				return mEntryH;
			}

			set {
				mEntryH = SetAtomicArrayElement<int>("H", AtomicTypes.Numbers, mEntryH, value);
			}
		}

		public bool? EntryHI {
			get {
				return GetBool("HI");
			}

			set {
				SetBool("HI", value);
			}
		}

		public IList<string> EntryOS {
			get {
				if (mEntryOS == null) {
					mEntryOS = GetAtomicArrayElement<string>("OS", false, AtomicTypes.Strings);
				}
				return mEntryOS;
			}

			// The string array is stored with AtomicTypes.Strings, while L and H use Numbers.
			set {
				mEntryOS = SetAtomicArrayElement<string>("OS", AtomicTypes.Strings, mEntryOS, value);
			}
		}

		#endregion

		/// <summary>
		/// Resets the three array caches. Type, U, LI and HI are not cached and need no reset.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryL = null;
			mEntryH = null;
			mEntryOS = null;
		}
	}
}
