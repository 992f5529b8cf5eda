using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements {
	///<summary> 
	/// A page transition dictionary (PDF 1.1) describing the transition effect to be applied
	/// when moving to a page during a presentation.
	///</summary>
	public class TransitionElement : Element {
		/// <summary> Initialise a new instance, setting default values</summary>
		public TransitionElement() {
		}
		/// <summary> Initialise a new instance, referring to the existing atom and host</summary>
		public TransitionElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(AtomType.AtomResolveFailure);
		}
		/// <summary> Initialise a new instance, referring to the existing IndirectObject instance</summary>
		public TransitionElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(AtomType.AtomResolveFailure);
		}
		/// <summary> Initialise a new instance, using relation.Host to create the element</summary>
		public TransitionElement(Element relation, CreationOptions options= CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Binding succeeds only when the resolved atom is a dictionary; any other atom type makes
		/// the constructors throw.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// Entries the base class versions are returned unchanged; SS and B are marked PDF 1.5
			// here while the other styles stay at PDF 1.0.
			if (version!=default(PDFVersion))
				return version;
            switch (entry) {
            case "Type":
                version = PDFVersion.PDF10;
                break;
            case "Dm":
                version = PDFVersion.PDF10;
                break;
            case "M":
                version = PDFVersion.PDF10;
                break;
            case "D":
                version = PDFVersion.PDF10;
                break;
            case "Di":
                version = PDFVersion.PDF10;
                break;
            case "S":
                version = PDFVersion.PDF10;
                break;
            case "SS":
                version = PDFVersion.PDF15;
                break;
            case "B":
                version = PDFVersion.PDF15;
                break;
            }
            return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
                ValidationContext = validation;
				string entryType, entryS, entryDm, entryM;
				Element entryDi;
				validation.Start("Type");
				entryType = EntryType;
				if (entryType!="Trans" && entryType!=null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start("S");
				entryS = EntryS;
				// A null S is allowed because the style is optional. The switch on length narrows
				// the names to compare; for example "Fade" has length 4, so it is tested only
				// against Fade, Push and Wipe.
				if (entryS!=null)
					switch (entryS.Length) {
					case 1: if (entryS!="R") validation.ReportIncorrectEntryValue(entryS); break;
					case 3: if (entryS!="Box"&&entryS!="Fly") validation.ReportIncorrectEntryValue(entryS); break;
					case 4: if (entryS!="Fade"&&entryS!="Push"&&entryS!="Wipe") validation.ReportIncorrectEntryValue(entryS); break;
					case 5: if (entryS!="Split"&&entryS!="Cover") validation.ReportIncorrectEntryValue(entryS); break;
					case 6: if (entryS!="Blinds") validation.ReportIncorrectEntryValue(entryS); break;
					case 7: if (entryS!="Glitter"&&entryS!="Uncover") validation.ReportIncorrectEntryValue(entryS); break;
					case 8: if (entryS!="Dissolve") validation.ReportIncorrectEntryValue(entryS); break;
					// Any length with no matching style, such as 2 or 9, is reported at once.
					default: validation.ReportIncorrectEntryValue(entryS); break;
					}
				validation.Start("D");
				// Reading D without checking it still runs the getter inside the try, so a
				// malformed value is reported as an exception.
				_ = EntryD;
				validation.Start("Dm");
				entryDm = EntryDm;
				// Dm and M accept only their two single-letter names, or absence.
				if (entryDm!="H" && entryDm!="V" && entryDm!=null) validation.ReportIncorrectEntryValue(entryDm);
				validation.Start("M");
				entryM = EntryM;
				if (entryM!="I" && entryM!="O" && entryM!=null) validation.ReportIncorrectEntryValue(entryM);
				validation.Start("Di");
				entryDi = EntryDi;
				// Di may be a number or a name. A number is read only to surface conversion
				// errors, and its range is not checked here.
				if (entryDi!=null && entryDi.Atom is NumAtom)
					_ = ((NumAtom)entryDi.Atom).Real;
				if (entryDi!=null && entryDi.Atom is NameAtom) {
					string value = ((NameAtom)entryDi.Atom).Text;
					// The only name allowed for Di is None.
					if (value!="None" && value!=null) validation.ReportIncorrectEntryValue(value);
				}
				validation.Start("SS");
				_ = EntrySS;
				validation.Start("B");
				_ = EntryB;
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
                ValidationContext = null;
				validation.Finish(this);
			}
		}
        /// <summary>
        /// The type of this object for a transition dictionary this shall be Trans.
        /// </summary>
        public string EntryType {
            get {
                return GetName("Type");
            }
            set {
                SetName("Type", value);
            }
        }
        /// <summary>
        /// The name of the transition style to be used when moving to this page from another
        /// during a presentation (see Transition effects):
        /// R Replace The new page simply replaces the old. (default)
        /// Split (PDF 1.5) Two lines sweep across the screen, revealing the new page.
        /// Blinds (PDF 1.5) Multiple lines, evenly spaced across the screen,
        ///                  synchronously sweep in the same direction to reveal the new page.
        /// Box (PDF 1.5) A rectangular box sweeps inward from the edges of the page
        ///               or outward from the center, revealing the new page.
        /// Wipe (PDF 1.5) A single line sweeps across the screen from one edge to the
        ///                other, revealing the new page.
        /// Dissolve (PDF 1.5) The old page dissolves gradually to reveal the new one.
        /// Glitter (PDF 1.5) Similar to Dissolve, except that the effect sweeps across the screen in
        ///                   a wide band moving from one side to the other.
        /// Fly (PDF 1.5) (Acrobat 4.0) Changes are flown out or in to reveal the new page.
        /// Push (PDF 1.5) The new page slides across the screen horizontally or
        ///                vertically, pushing the old page off the opposite edge.
        /// Cover (PDF 1.5) The new page slides on to the screen from an
        ///                 edge or corner, covering the old page.
        /// Uncover (PDF 1.5) The new page gradually becomes visible by
        ///                   revealing the old one in sections
        ///                   in from the edge or corner.
        /// Fade (PDF 1.5) The new page gradually fades in over the old one.
        ///</summary>

        public string EntryS {
            get {
                return GetName("S");
            }
            set {
                SetName("S", value);
            }
        }
        /// <summary>
        /// The duration in seconds, of the transition effect.
        ///</summary>

        public double? EntryD {
            get {
                return GetReal("D");
            }
            set {
                SetReal("D", value);
            }
        }
        /// <summary>
        /// (Used only for Split and Blinds transitions) The dimension in which the effect
        /// occurs: H Horizontal (default) V Vertical
        ///</summary>

        public string EntryDm {
            get {
                return GetName("Dm");
            }
            set {
                SetName("Dm", value);
            }
        }
        /// <summary>
        /// (Used only for Split and Box transitions) The direction of motion for the effect:
        /// I Inward from the edges of the page (default)
        /// O Outward from the center of the page
        ///</summary>

        public string EntryM {
            get {
                return GetName("M");
            }
            set {
                SetName("M", value);
            }
        }
        /// <summary>
        /// The direction in which the effect shall move:
        /// (Wipe and Glitter transitions) An angle, measured in degrees counter clockwise from
        ///                                the vertical: 0 Left-to-right
        ///                                270 Top-to-bottom
        ///                                315 Top-left to bottom-right
        /// (Push, Cover, Uncover, and Fly transitions) Degree (0, 90, 180, 270) indicating the
        ///                                direction of motion according to Quadrant system:
        ///                                0 Left-to-right
        ///                                90 Bottom-to-top (Push and Fly transitions only)
        ///                                180 Right-to-left
        ///                                270 Top-to-bottom
        ///                                None (Fly only) No direction
        /// #Range: [0,359], Default: 0
        ///</summary>

        public Element EntryDi {
            get {
                // The raw atom is kept in the element, not the resolved one, so an indirect
                // reference stays a reference when it is written back.
                if (mEntryDi==null) {
                    Atom atom = DictAtom["Di"];
                    Atom final = Host.Resolve(atom);
                    // Any Di that resolves to something other than a number or a name leaves the
                    // cache null, and the getter then returns null.
                    if (final!=null) {
                        if (final is NumAtom) {
                            mEntryDi = new Element(atom, Host);
                        } else if (final is NameAtom) {
                            mEntryDi = new Element(atom, Host);
                        }
                    }
                }
                return mEntryDi;
            }
            set {
                // Every non-null value is written the same way whatever its atom type; only null
                // removes the entry.
                if (value != null && value.Atom is NumAtom) {
                    mEntryDi = SetElement<Element>("Di", false, ElementFactories.AutodetectFactory, value);
                } else if (value != null && value.Atom is NameAtom) {
                    mEntryDi = SetElement<Element>("Di", false, ElementFactories.AutodetectFactory, value);
                } else if (value!=null) {
                    mEntryDi = SetElement<Element>("Di", false, ElementFactories.AutodetectFactory, value);
                } else {
                    mEntryDi = SetElement<Element>("Di", false, null, null);
                }
            }
        }
        /// <summary>
        /// The starting or ending scale at which the changes shall be drawn (PDF 1.5):
        /// (Glitter and Fly transitions) If Di has the value None, the scale factor is 1.0.
        /// Otherwise, the scale shall change from SS to 1.0 during the transition effect.
        /// With the Split, Box, and Fly transitions, the change in scale shall take
        /// place only in the direction perpendicular to the direction of motion; the
        /// scale in the direction of motion shall remain 1.0 throughout the effect.
        /// (Fade transition) The change in scale shall take place about the center of the
        /// page.  With a scale of 2.0, the buildup to the crossfade shall consist of
        /// doubling the size of the old page, while the new page starts out at half
        /// size and builds up to full size.
        ///#Range: (0,∞), Default: 1.0
        ///</summary>
        public double? EntrySS {
            get {
                return GetReal("SS");
            }
            set {
                SetReal("SS", value);
            }
        }
        /// <summary>
        /// A flag specifying whether the old page shall be dimmed (by drawing a semiopaque black
        /// rectangle over it) as the transition effect proceeds (Acrobat 4.0):
        /// true Dim the old page.
        /// false Do not dim the old page. (default)
        /// At the conclusion of the effect, the old page shall be completely obscured. The
        /// transition dictionary may define both a B and a Di entry, although that is not
        /// currently a common practice.
        ///#Default: false.
        ///</summary>
        public bool? EntryB {
            get {
                return GetBool("B");
            }
            set {
                SetBool("B", value);
            }
        }
		/// <summary>
		/// Only Di is cached in this class; the other entries are read from the dictionary on each
		/// access.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryDi = null;
		}
        #region Private fields / XML
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected Element mEntryDi;
		#endregion
	}
}
