/*
 * Wraps a PDF slideshow dictionary whose Type, Subtype, Resources and StartResource entries are
 * all listed as required and tagged as PDF 1.4 keys. Type and Subtype are names and StartResource
 * is a string, all read on each access. Resources is a name tree that is fetched lazily and cached
 * until ClearCache. Validate reports each missing required entry, checks that Type is Slideshow
 * and Subtype is Embedded, and recurses into the Resources tree.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#endregion

namespace WebAlvetor.ABCpdf14.Elements {

	public class SlideshowElement : Element {
		#region Fields

		#region Protected

		/// <summary>
		/// Cached Resources name tree: the getter fills it, the setter replaces it, and ClearCache
		/// resets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryResources;

		#endregion
		#endregion

		#region Constructors

		public SlideshowElement()
		    : base() {
		}

		/// <summary>
		/// Throws ArgumentException unless the atom is a dictionary, as decided by the Assign
		/// override.
		/// </summary>
		public SlideshowElement(Atom atom, IndirectObject host)
		    : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("Several Chilkat classes require a Dictionary Atom when created like this.");
			}
		}
		public SlideshowElement(IndirectObject obj)
		    : this() {
			if (!Assign(obj)) {
				throw new ArgumentException("The requested object is not the correct type.");
			}
		}

		/// <summary>
		/// Default options keep the base Indirect setting. The dictionary is created in the same
		/// host as relation.
		/// </summary>
		public SlideshowElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return Clone<SlideshowElement>(this, Indirect);
		}

		/// <summary>
		/// Appends to the base list rather than replacing it, so any entries the base class
		/// requires are kept.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] {
				"Type",
				"Subtype",
				"Resources",
				"StartResource",
			});
		}

		/// <summary>
		/// A non-PDF10 base value is returned unchanged. Otherwise the four slideshow keys map to
		/// PDF14 and any other key stays PDF10.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.PDF10) {
				return ret;
			}
			switch (entry) {
			case "Type":
				ret = PDFVersion.PDF14;
				break;
			case "Subtype":
				ret = PDFVersion.PDF14;
				break;
			case "Resources":
				ret = PDFVersion.PDF14;
				break;
			case "StartResource":
				ret = PDFVersion.PDF14;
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
				var type = EntryType;
				// A missing Type is reported here. The null guard in the default branch below
				// stops it from also being reported as an incorrect value.
				if (type == null) {
					validation.ReportMissingRequiredEntry();
				}

				switch (type) {
				case "Slideshow":
					break;
				default:
					if (type != null) {
						validation.ReportIncorrectEntryValue(type);
					}
					break;
				}

				#endregion

				#region Entry Subtype

				validation.Start("Subtype");
				var subtype = EntrySubtype;
				if (subtype == null) {
					validation.ReportMissingRequiredEntry();
				}

				// Only the name Embedded is accepted as the Subtype.
				switch (subtype) {
				case "Embedded":
					break;
				default:
					if (subtype != null) {
						validation.ReportIncorrectEntryValue(subtype);
					}
					break;
				}

				#endregion

				#region Entry Resources

				validation.Start("Resources");
				NameTreeNodeElement<Element> resources = EntryResources;
				// A missing Resources tree is reported once, and validation recurses only into a
				// tree that exists.
				if (resources == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (resources != null) {
					resources.Validate(validation);
				}

				#endregion

				#region Entry StartResource

				validation.Start("StartResource");
				var startResource = EntryStartResource;
				// StartResource is only checked for presence; its text is not looked up in the
				// Resources tree.
				if (startResource == null) {
					validation.ReportMissingRequiredEntry();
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

		public string EntrySubtype {
			get {
				return GetName("Subtype");
			}

			set {
				SetName("Subtype", value);
			}
		}

		public NameTreeNodeElement<Element> EntryResources {
			get {
				if (mEntryResources == null) {
					// The factory is cleared once, when the tree is first fetched and cached.
					// Later reads return the same instance until ClearCache.
					mEntryResources = GetElement<NameTreeNodeElement<Element>>("Resources", false, null);
					if (mEntryResources != null) {
						mEntryResources.ElementFactory = null;
					}
				}
				return mEntryResources;
			}

			set {
				mEntryResources = SetElement<NameTreeNodeElement<Element>>("Resources", false, null, value);
			}
		}

		public string EntryStartResource {
			get {
				return GetString("StartResource");
			}

			set {
				SetString("StartResource", value);
			}
		}

		#endregion

		/// <summary>
		/// Resources is the only cached entry, so it is the only field reset.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryResources = null;
		}
	}
}
