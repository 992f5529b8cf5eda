using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements {

	/// <summary>
	/// Represents a media criteria element in a document.
	/// Refer to the documentation for element behaviour and further information.
	/// </summary>

	public class MediaCriteriaElement : Element {

		// protected

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryZ;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<SoftwareIdentifierElement> mEntryV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryL;

		// constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaCriteriaElement"/> class.
		/// </summary>
		public MediaCriteriaElement() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaCriteriaElement"/> class from an existing atom.
		/// </summary>
		/// <param name="atom">The <see cref="Atom"/> to reference.</param>
		/// <param name="host">The <see cref="IndirectObject"/> to use as a host element.</param>
		/// <exception cref="ArgumentException">The atom and/or host are invalid.</exception>

		public MediaCriteriaElement(Atom atom,IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the MediaCriteriaElement class from an existing indirect object.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> to reference.</param>
		/// <exception cref="ArgumentException">The object is invalid.</exception>
		public MediaCriteriaElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the MediaCriteriaElement class as a relation to another element.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> providing the host of the new element.</param>
		/// <param name="options">Options for the new element.</param>

		public MediaCriteriaElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			// Default leaves Indirect at whatever the element already has; only the explicit
			// options force it either way before Create uses the relation's host.
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns the <see cref="MediaCriteriaElement"/> instance to a specified <see cref="Atom"/>.
		/// </summary>
		/// <param name="atom">The <see cref="Atom"/> to reference.</param>
		/// <param name="host">The <see cref="IndirectObject"/> to use as a host element.</param>
		/// <returns>True if the atom and host were valid, otherwise false.</returns>
		/// <seealso cref="Create"/>

		public override bool Assign(Atom atom,IndirectObject host) {
			// Both the base checks and a dictionary atom are required; an atom of any other kind
			// makes Assign return false and the constructors throw ArgumentException.
			return base.Assign(atom,host) && Atom is DictAtom;
		}

		/// <summary>
		/// Gets a newly allocated object with the same value as this element.
		/// </summary>
		/// <returns>The new object.</returns>

		public override object Clone() {
			// Cloning keeps the current indirectness, so a copy of an indirect element is itself
			// indirect.
			return Element.Clone<MediaCriteriaElement>(this,Indirect);
		}

		/// <summary>
		/// Gets the earliest version of the PDF specification that supports an entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries the base class already knows keep the base version; only unknown ones fall
			// through to this list, and anything not listed stays Unknown.
			PDFVersion retval=base.GetEntryVersion(entry);
			if(retval!=PDFVersion.Unknown) return retval;
			switch(entry) {
				case "A": retval=PDFVersion.PDF10; break;
				case "R": retval=PDFVersion.PDF10; break;
				case "C": retval=PDFVersion.PDF10; break;
				case "D": retval=PDFVersion.PDF10; break;
				case "V": retval=PDFVersion.PDF10; break;
				case "Z": retval=PDFVersion.PDF10; break;
				case "L": retval=PDFVersion.PDF10; break;
				case "O": retval=PDFVersion.PDF10; break;
				case "P": retval=PDFVersion.PDF10; break;
				case "S": retval=PDFVersion.PDF10; break;
				// The type entry is matched after the fixed single-letter keys so it still
				// resolves to the same version.
				default: if(entry==am.bkh(-420760090)) retval=PDFVersion.PDF10; break;
			}
			return retval;
		}

		/// <summary>Performs validation within the supplied <see cref="Validation"/> scope.</summary>
		/// <param name="validation">The <see cref="Validation"/> scope to validate within.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returning false ends validation here, yet the finally block still calls
				// Finish, so every Start for this element is paired with a Finish.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkh(-420760090)); {
					string TEMP=EntryType;
					if(!(TEMP==am.bkh(-420793694) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}

				// The boolean and integer entries are read only so that a value of the wrong type
				// surfaces through the catch block; no range or value rule is applied to them.
				validation.Start(am.bkh(-420750951)); {
					bool? TEMP=EntryA;
				}
				validation.Start(am.bkh(-420743548)); {
					bool? TEMP=EntryC;
				}
				validation.Start(am.bkh(-420747089)); {
					bool? TEMP=EntryO;
				}
				validation.Start(am.bkh(-420750033)); {
					bool? TEMP=EntryS;
				}
				validation.Start(am.bkh(-420750981)); {
					int? TEMP=EntryR;
				}

				validation.Start(am.bkh(-420743909)); {
					Element TEMP=EntryD;
					if(TEMP!=null) TEMP.Validate(validation);
				}
				validation.Start(am.bkh(-420798000)); {
					Element TEMP=EntryZ;
					if(TEMP!=null) TEMP.Validate(validation);
				}
				validation.Start(am.bkh(-420746856)); {
					ArrayElement<SoftwareIdentifierElement> TEMP=EntryV;
					if(TEMP!=null) {
						int pVal2=TEMP.Count;
						try {
							// The array borrows this element's validation context only for the
							// duration of the loop and always has it cleared in the finally block,
							// so a failing child cannot leave a stale context behind. Null items
							// are skipped, not reported.
							mEntryV.ValidationContext=ValidationContext;
							for(int pI2=0;pI2<pVal2;pI2++) {
								SoftwareIdentifierElement TEMP2=TEMP[pI2];
								if(TEMP2!=null) TEMP2.Validate(validation);
							}
						} finally {
							mEntryV.ValidationContext=null;
						}
					}
				}
				validation.Start(am.bkh(-420773322)); {
					IList<string> TEMP=EntryP;
					if(TEMP!=null) {
						int pVal2=TEMP.Count;
						try {
							// The context is set on the backing field, which the EntryP getter on
							// the line above has just filled; the loop reads each name but reports
							// nothing about it, so only retrieval failures reach the outer catch.
							mEntryP.ValidationContext=ValidationContext;
							for(int pI2=0;pI2<pVal2;pI2++) {
								string TEMP2=TEMP[pI2];
							}
						} finally {
							mEntryP.ValidationContext=null;
						}
					}
				}
				validation.Start(am.bkh(-420805267)); {
					IList<string> TEMP=EntryL;
					if(TEMP!=null) {
						int pVal2=TEMP.Count;
						try {
							// The context is set on the backing field filled by the EntryL getter
							// above; the items are only read, so nothing is reported unless
							// retrieving an item throws.
							mEntryL.ValidationContext=ValidationContext;
							for(int pI2=0;pI2<pVal2;pI2++) {
								string TEMP2=TEMP[pI2];
							}
						} finally {
							mEntryL.ValidationContext=null;
						}
					}
				}
			} catch(Exception exception) {
				validation.ReportException(this,exception);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		// properties

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// This entry is optional.
		/// A conforming writer shall ensure that the value is 1.7.3.3 or later.
		/// </remarks>
		/// <value>A string representing the value of the entry.</value>
		public string EntryType {
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090),value);  }
		}

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// Indicates whether the device supports all common media-clip formats.
		/// </remarks>
		/// <value>A <c>bool?</c> representing the value of the entry.</value>
		public bool? EntryA {
			get { return GetBool(am.bkh(-420750951)); }
			set { SetBool(am.bkh(-420750951),value);  }
		}
		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// Shall indicate whether the device supports cropping of media clips (B.2.1.2), set to true if it does or false if it does not.
		/// </remarks>
		/// <value>A <c>bool?</c> representing the value of the entry.</value>
		public bool? EntryC {
			get { return GetBool(am.bkh(-420743548)); }
			set { SetBool(am.bkh(-420743548),value);  }
		}
		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// Indicates whether the player supports an overlay, set to true if it does or false if it does not.
		/// </remarks>
		/// <value>A <c>bool?</c> representing the value of the entry.</value>
		public bool? EntryO {
			get { return GetBool(am.bkh(-420747089)); }
			set { SetBool(am.bkh(-420747089),value);  }
		}
		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// Indicates whether the device supports Screen annotations, set to true if it does or false if it does not.
		/// </remarks>
		/// <value>A <c>bool?</c> representing the value of the entry.</value>
		public bool? EntryS {
			get { return GetBool(am.bkh(-420750033)); }
			set { SetBool(am.bkh(-420750033),value);  }
		}
		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// Indicates the rectangle enclosing all Screen annotations (B.2.1.5) that reference media play dictionaries for the current presentation.
		/// </remarks>
		/// <value>A <c>int?</c> representing the value of the entry.</value>
		public int? EntryR {
			get { return GetNum(am.bkh(-420750981)); }
			set { SetNum(am.bkh(-420750981),value);  }
		}

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// The media clip dictionary corresponding to the media renditions that are available for playback (B.5.1.1). If this entry is absent, the device shall attempt to play all known media renditions and choose the best for playback.
		/// A conforming writer shall ensure that the value is 1.7.3.3 or later.
		/// </remarks>
		/// <value>An <see cref="Element"/> representing the value of the entry.</value>
		public Element EntryD {
			get {
				// The element is cached on first read and reused until the setter or ClearCache
				// replaces it, so repeated reads return the same wrapper.
				if(mEntryD==null) mEntryD=GetElement<Element>(am.bkh(-420743909),false,null);
				return mEntryD;
			} set {
				mEntryD=SetElement(am.bkh(-420743909),false,null,value);
			}
		}
		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// A dictionary containing software-specific data (as described in 7.2, "Extension Dictionaries").
		/// A conforming writer shall ensure that the value is 1.7.3.3 or later.
		/// </remarks>
		/// <value>An <see cref="Element"/> representing the value of the entry.</value>
		public Element EntryZ {
			get {
				if(mEntryZ==null) mEntryZ=GetElement<Element>(am.bkh(-420798000),false,null);
				return mEntryZ;
			} set {
				mEntryZ=SetElement(am.bkh(-420798000),false,null,value);
			}
		}
		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// An array specifying one or more software identifiers for optional media players that should be used (i.e. rather than any default media players) if they are available.
		/// A conforming writer shall ensure that the value is 1.7.3.3 or later.
		/// </remarks>
		/// <value>An <see cref="ArrayElement{T}"/> where T is an <see cref="SoftwareIdentifierElement"/> representing the value of the entry.</value>
		public ArrayElement<SoftwareIdentifierElement> EntryV {
			get {
				if(mEntryV==null) mEntryV=GetArrayElement<SoftwareIdentifierElement>(am.bkh(-420746856),false,false,false,null);
				return mEntryV;
			} set {
				mEntryV=SetArrayElement(am.bkh(-420746856),false,false,false,null,value);
			}
		}
		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// An array specifying the software identifier (B.5.1.3) of one or more media players that should not be used if any other suitable player exists.
		/// A conforming writer shall ensure that the value is 1.7.3.3 or later.
		/// </remarks>
		/// <value>An <see cref="AtomicArrayElement{T}"/> where T is an <see cref="string"/> representing the value of the entry.</value>
		public IList<string> EntryP {
			get {
				if(mEntryP==null) mEntryP=GetAtomicArrayElement<string>(am.bkh(-420773322),false,AtomicTypes.Names);
				return mEntryP;
			} set {
				// The current backing list is passed into the setter along with the new value, and
				// the result replaces the cache.
				mEntryP=SetAtomicArrayElement<string>(am.bkh(-420773322),AtomicTypes.Names,mEntryP,value);
			}
		}
		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// An array of text strings specifying one or more preferred languages. The media players shall select a media rendition with one of the specified languages if specified. If no such selections exist, they shall play a media rendition with a user-defined language, and if there is none of those, the default language.
		/// For information on rules for how players shall make the selection, see B.2.2.4, "MCD Preference Processing Rules".
		/// A conforming writer shall ensure that the value is 1.7.3.3 or later.
		/// </remarks>
		/// <value>An <see cref="AtomicArrayElement{T}"/> where T is an <see cref="string"/> representing the value of the entry.</value>
		public IList<string> EntryL {
			get {
				if(mEntryL==null) mEntryL=GetAtomicArrayElement<string>(am.bkh(-420805267),false,AtomicTypes.Strings);
				return mEntryL;
			} set {
				mEntryL=SetAtomicArrayElement<string>(am.bkh(-420805267),AtomicTypes.Strings,mEntryL,value);
			}
		}
		/// <summary>
		/// Every cached wrapper is dropped so the next read rebuilds it from the dictionary; a
		/// field added to this class has to be reset here too.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryD=null;
			mEntryZ=null;
			mEntryV=null;
			mEntryP=null;
			mEntryL=null;
		}
	}
	/// <summary>
	/// Represents a media duration element in a document.
	/// Refer to the documentation for element behaviour and further information.
	/// </summary>

	public class MediaDurationElement : Element {

		// protected

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TimespanElement mEntryT;

		// constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaDurationElement"/> class.
		/// </summary>
		public MediaDurationElement() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaDurationElement"/> class from an existing atom.
		/// </summary>
		/// <param name="atom">The <see cref="Atom"/> to reference.</param>
		/// <param name="host">The <see cref="IndirectObject"/> to use as a host element.</param>
		/// <exception cref="ArgumentException">The atom and/or host are invalid.</exception>

		public MediaDurationElement(Atom atom,IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the MediaDurationElement class from an existing indirect object.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> to reference.</param>
		/// <exception cref="ArgumentException">The object is invalid.</exception>
		public MediaDurationElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the MediaDurationElement class as a relation to another element.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> providing the host of the new element.</param>
		/// <param name="options">Options for the new element.</param>

		public MediaDurationElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns the <see cref="MediaDurationElement"/> instance to a specified <see cref="Atom"/>.
		/// </summary>
		/// <param name="atom">The <see cref="Atom"/> to reference.</param>
		/// <param name="host">The <see cref="IndirectObject"/> to use as a host element.</param>
		/// <returns>True if the atom and host were valid, otherwise false.</returns>
		/// <seealso cref="Create"/>

		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}

		/// <summary>
		/// Gets a newly allocated object with the same value as this element.
		/// </summary>
		/// <returns>The new object.</returns>

		public override object Clone() {
			return Element.Clone<MediaDurationElement>(this,Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Subtype and timespan are both listed as required, although Validate reports only a
			// missing subtype and treats the timespan as optional.
			entries.AddRange(new string[]{am.bkh(-420750033),am.bkh(-420746848)});
		}

		/// <summary>
		/// Gets the earliest version of the PDF specification that supports an entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion retval=base.GetEntryVersion(entry);
			if(retval!=PDFVersion.Unknown) return retval;
			if(entry==am.bkh(-420760090)) retval=PDFVersion.PDF10;
			else if(entry==am.bkh(-420750033)) retval=PDFVersion.PDF10;
			else if(entry==am.bkh(-420746848)) retval=PDFVersion.PDF10;
			return retval;
		}

		/// <summary>Performs validation within the supplied <see cref="Validation"/> scope.</summary>
		/// <param name="validation">The <see cref="Validation"/> scope to validate within.</param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkh(-420760090)); {
					string TEMP=EntryType;
					if(!(TEMP==am.bkh(-420793606) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}
				// The subtype is required and limited to three values, one of which is also the
				// key of the timespan entry; the timespan itself stays optional here and is only
				// validated when present.
				validation.Start(am.bkh(-420750033)); {
					string TEMP=EntryS;
					if(TEMP==null) validation.ReportMissingRequiredEntry();
					if(!(TEMP==am.bkh(-420743416) || TEMP==am.bkh(-420757864) || TEMP==am.bkh(-420746848) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}

				validation.Start(am.bkh(-420746848)); {
					TimespanElement TEMP=EntryT;
					if(TEMP!=null) TEMP.Validate(validation);
				}
			} catch(Exception exception) {
				validation.ReportException(this,exception);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		// properties

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// This entry is optional.
		/// A conforming writer shall ensure that the value is 1.7.3.3 or later.
		/// </remarks>
		/// <value>A string representing the value of the entry.</value>
		public string EntryType {
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090),value);  }
		}

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// Shall indicate how the playback duration of the multimedia presentation should be determined.
		/// </remarks>
		/// <value>A string representing the value of the entry.</value>
		public string EntryS {
			get { return GetName(am.bkh(-420750033)); }
			set { SetName(am.bkh(-420750033),value);  }
		}

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// The duration, measured in seconds, of each repetition of the multimedia presentation.
		/// </remarks>
		/// <value>An <see cref="Element"/> representing the value of the entry.</value>
		public TimespanElement EntryT {
			get {
				// Cached like the other element entries; ClearCache drops this wrapper so it is
				// rebuilt on the next read.
				if(mEntryT==null) mEntryT=GetElement<TimespanElement>(am.bkh(-420746848),false,null);
				return mEntryT;
			} set {
				mEntryT=SetElement(am.bkh(-420746848),false,null,value);
			}
		}
		public override void ClearCache() {
			base.ClearCache();
			mEntryT=null;
		}
	}
	/// <summary>
	/// Represents a media offset element in a document.
	/// Refer to the documentation for element behaviour and further information.
	/// </summary>

	public class MediaOffsetElement : Element {

		// constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaOffsetElement"/> class.
		/// </summary>
		public MediaOffsetElement() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaOffsetElement"/> class from an existing atom.
		/// </summary>
		/// <param name="atom">The <see cref="Atom"/> to reference.</param>
		/// <param name="host">The <see cref="IndirectObject"/> to use as a host element.</param>
		/// <exception cref="ArgumentException">The atom and/or host are invalid.</exception>

		public MediaOffsetElement(Atom atom,IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the MediaOffsetElement class from an existing indirect object.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> to reference.</param>
		/// <exception cref="ArgumentException">The object is invalid.</exception>
		public MediaOffsetElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the MediaOffsetElement class as a relation to another element.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> providing the host of the new element.</param>
		/// <param name="options">Options for the new element.</param>

		public MediaOffsetElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns the <see cref="MediaOffsetElement"/> instance to a specified <see cref="Atom"/>.
		/// </summary>
		/// <param name="atom">The <see cref="Atom"/> to reference.</param>
		/// <param name="host">The <see cref="IndirectObject"/> to use as a host element.</param>
		/// <returns>True if the atom and host were valid, otherwise false.</returns>
		/// <seealso cref="Create"/>

		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}

		/// <summary>
		/// Gets a newly allocated object with the same value as this element.
		/// </summary>
		/// <returns>The new object.</returns>

		public override object Clone() {
			return Element.Clone<MediaOffsetElement>(this,Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The base offset requires only the subtype; each subclass appends its own value entry
			// after calling this.
			entries.AddRange(new string[]{am.bkh(-420750033)});
		}

		/// <summary>
		/// Gets the earliest version of the PDF specification that supports an entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion retval=base.GetEntryVersion(entry);
			if(retval!=PDFVersion.Unknown) return retval;
			if(entry==am.bkh(-420760090)) retval=PDFVersion.PDF10;
			else if(entry==am.bkh(-420750033)) retval=PDFVersion.PDF10;
			return retval;
		}

		/// <summary>Performs validation within the supplied <see cref="Validation"/> scope.</summary>
		/// <param name="validation">The <see cref="Validation"/> scope to validate within.</param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkh(-420760090)); {
					string TEMP=EntryType;
					if(!(TEMP==am.bkh(-420798008) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}
				// The base offset accepts any of three subtype values, the keys the time, frame
				// and marker subclasses require; each subclass narrows this to its own single
				// value after this check has run through base.Validate.
				validation.Start(am.bkh(-420750033)); {
					string TEMP=EntryS;
					if(TEMP==null) validation.ReportMissingRequiredEntry();
					if(!(TEMP==am.bkh(-420746848) || TEMP==am.bkh(-420757864) || TEMP==am.bkh(-420743540) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}
			} catch(Exception exception) {
				validation.ReportException(this,exception);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		// properties

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// This entry is optional.
		/// A conforming writer shall ensure that the value is 1.7.3.3 or later.
		/// </remarks>
		/// <value>A string representing the value of the entry.</value>
		public string EntryType {
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090),value);  }
		}

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// Shall indicate how the time offset should be determined
		/// </remarks>
		/// <value>A string representing the value of the entry.</value>
		public string EntryS {
			get { return GetName(am.bkh(-420750033)); }
			set { SetName(am.bkh(-420750033),value);  }
		}
		public override void ClearCache() {
			base.ClearCache();
		}
	}
	/// <summary>
	/// Represents a media offset frame element in a document.
	/// Refer to the documentation for element behaviour and further information.
	/// </summary>

	public class MediaOffsetFrameElement : MediaOffsetElement {

		// constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaOffsetFrameElement"/> class.
		/// </summary>
		public MediaOffsetFrameElement() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaOffsetFrameElement"/> class from an existing atom.
		/// </summary>
		/// <param name="atom">The <see cref="Atom"/> to reference.</param>
		/// <param name="host">The <see cref="IndirectObject"/> to use as a host element.</param>
		/// <exception cref="ArgumentException">The atom and/or host are invalid.</exception>

		public MediaOffsetFrameElement(Atom atom,IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the MediaOffsetFrameElement class from an existing indirect object.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> to reference.</param>
		/// <exception cref="ArgumentException">The object is invalid.</exception>
		public MediaOffsetFrameElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the MediaOffsetFrameElement class as a relation to another element.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> providing the host of the new element.</param>
		/// <param name="options">Options for the new element.</param>

		public MediaOffsetFrameElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>
		/// Gets a newly allocated object with the same value as this element.
		/// </summary>
		/// <returns>The new object.</returns>

		public override object Clone() {
			return Element.Clone<MediaOffsetFrameElement>(this,Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The subtype is listed again after the base call, so the list holds it twice; the
			// frame number is the added requirement.
			entries.AddRange(new string[]{am.bkh(-420750033),am.bkh(-420757864)});
		}

		/// <summary>
		/// Gets the earliest version of the PDF specification that supports an entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion retval=base.GetEntryVersion(entry);
			if(retval!=PDFVersion.Unknown) return retval;
			if(entry==am.bkh(-420760090)) retval=PDFVersion.PDF10;
			else if(entry==am.bkh(-420750033)) retval=PDFVersion.PDF10;
			else if(entry==am.bkh(-420757864)) retval=PDFVersion.PDF10;
			return retval;
		}

		/// <summary>Performs validation within the supplied <see cref="Validation"/> scope.</summary>
		/// <param name="validation">The <see cref="Validation"/> scope to validate within.</param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				// Runs the base offset checks first, so a subtype that passes both here and in the
				// base is accepted, while one that fails either is reported.
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkh(-420760090)); {
					string TEMP=EntryType;
					if(!(TEMP==am.bkh(-420798008) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}
				// A frame offset accepts only one subtype value, checked against the same key that
				// holds the frame number; null is excluded from the value test so an absent entry
				// is reported once, as missing.
				validation.Start(am.bkh(-420750033)); {
					string TEMP=EntryS;
					if(TEMP==null) validation.ReportMissingRequiredEntry();
					if(!(TEMP==am.bkh(-420757864) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}
				validation.Start(am.bkh(-420757864)); {
					// The frame number is required; no range is applied to it.
					int? TEMP=EntryF;
					if(TEMP==null) validation.ReportMissingRequiredEntry();
				}
			} catch(Exception exception) {
				validation.ReportException(this,exception);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		// properties

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// Shall specify the frame from which to begin presentation.
		/// </remarks>
		/// <value>A <c>int?</c> representing the value of the entry.</value>
		public int? EntryF {
			get { return GetNum(am.bkh(-420757864)); }
			set { SetNum(am.bkh(-420757864),value);  }
		}
		public override void ClearCache() {
			base.ClearCache();
		}
	}
	/// <summary>
	/// Represents a media offset marker element in a document.
	/// Refer to the documentation for element behaviour and further information.
	/// </summary>

	public class MediaOffsetMarkerElement : MediaOffsetElement {

		// constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaOffsetMarkerElement"/> class.
		/// </summary>
		public MediaOffsetMarkerElement() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaOffsetMarkerElement"/> class from an existing atom.
		/// </summary>
		/// <param name="atom">The <see cref="Atom"/> to reference.</param>
		/// <param name="host">The <see cref="IndirectObject"/> to use as a host element.</param>
		/// <exception cref="ArgumentException">The atom and/or host are invalid.</exception>

		public MediaOffsetMarkerElement(Atom atom,IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the MediaOffsetMarkerElement class from an existing indirect object.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> to reference.</param>
		/// <exception cref="ArgumentException">The object is invalid.</exception>
		public MediaOffsetMarkerElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the MediaOffsetMarkerElement class as a relation to another element.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> providing the host of the new element.</param>
		/// <param name="options">Options for the new element.</param>

		public MediaOffsetMarkerElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>
		/// Gets a newly allocated object with the same value as this element.
		/// </summary>
		/// <returns>The new object.</returns>

		public override object Clone() {
			return Element.Clone<MediaOffsetMarkerElement>(this,Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The subtype is listed again after the base call, so it appears twice; the marker
			// name is the added requirement.
			entries.AddRange(new string[]{am.bkh(-420750033),am.bkh(-420743540)});
		}

		/// <summary>
		/// Gets the earliest version of the PDF specification that supports an entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion retval=base.GetEntryVersion(entry);
			if(retval!=PDFVersion.Unknown) return retval;
			if(entry==am.bkh(-420760090)) retval=PDFVersion.PDF10;
			else if(entry==am.bkh(-420750033)) retval=PDFVersion.PDF10;
			else if(entry==am.bkh(-420743540)) retval=PDFVersion.PDF10;
			return retval;
		}

		/// <summary>Performs validation within the supplied <see cref="Validation"/> scope.</summary>
		/// <param name="validation">The <see cref="Validation"/> scope to validate within.</param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkh(-420760090)); {
					string TEMP=EntryType;
					if(!(TEMP==am.bkh(-420798008) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}
				// A marker offset accepts only one subtype value, checked against the same key
				// that holds the marker name; null is excluded from the value test so an absent
				// entry is reported once, as missing.
				validation.Start(am.bkh(-420750033)); {
					string TEMP=EntryS;
					if(TEMP==null) validation.ReportMissingRequiredEntry();
					if(!(TEMP==am.bkh(-420743540) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}

				validation.Start(am.bkh(-420743540)); {
					// The marker name is required; any string, including an empty one, passes.
					string TEMP=EntryM;
					if(TEMP==null) validation.ReportMissingRequiredEntry();
				}
			} catch(Exception exception) {
				validation.ReportException(this,exception);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		// properties

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// Shall specify the name of a preceding timeline marker.
		/// </remarks>
		/// <value>A string representing the value of the entry.</value>
		public string EntryM {
			// Read and written as a string entry, unlike the name-typed subtype above it.
			get { return GetString(am.bkh(-420743540)); }
			set { SetString(am.bkh(-420743540),value);  }
		}
		public override void ClearCache() {
			base.ClearCache();
		}
	}
	/// <summary>
	/// Represents a media offset time element in a document.
	/// Refer to the documentation for element behaviour and further information.
	/// </summary>

	public class MediaOffsetTimeElement : MediaOffsetElement {

		// protected

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TimespanElement mEntryT;

		// constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaOffsetTimeElement"/> class.
		/// </summary>
		public MediaOffsetTimeElement() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaOffsetTimeElement"/> class from an existing atom.
		/// </summary>
		/// <param name="atom">The <see cref="Atom"/> to reference.</param>
		/// <param name="host">The <see cref="IndirectObject"/> to use as a host element.</param>
		/// <exception cref="ArgumentException">The atom and/or host are invalid.</exception>

		public MediaOffsetTimeElement(Atom atom,IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the MediaOffsetTimeElement class from an existing indirect object.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> to reference.</param>
		/// <exception cref="ArgumentException">The object is invalid.</exception>
		public MediaOffsetTimeElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the MediaOffsetTimeElement class as a relation to another element.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> providing the host of the new element.</param>
		/// <param name="options">Options for the new element.</param>

		public MediaOffsetTimeElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>
		/// Gets a newly allocated object with the same value as this element.
		/// </summary>
		/// <returns>The new object.</returns>

		public override object Clone() {
			return Element.Clone<MediaOffsetTimeElement>(this,Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The subtype is listed again after the base call, so it appears twice; the timespan
			// is the added requirement.
			entries.AddRange(new string[]{am.bkh(-420750033),am.bkh(-420746848)});
		}

		/// <summary>
		/// Gets the earliest version of the PDF specification that supports an entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion retval=base.GetEntryVersion(entry);
			if(retval!=PDFVersion.Unknown) return retval;
			if(entry==am.bkh(-420760090)) retval=PDFVersion.PDF10;
			else if(entry==am.bkh(-420750033)) retval=PDFVersion.PDF10;
			else if(entry==am.bkh(-420746848)) retval=PDFVersion.PDF10;
			return retval;
		}

		/// <summary>Performs validation within the supplied <see cref="Validation"/> scope.</summary>
		/// <param name="validation">The <see cref="Validation"/> scope to validate within.</param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkh(-420760090)); {
					string TEMP=EntryType;
					if(!(TEMP==am.bkh(-420798008) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}
				// A time offset accepts only one subtype value, checked against the same key that
				// holds the timespan; a missing subtype is reported as missing and not also as an
				// incorrect value, because null passes the value test.
				validation.Start(am.bkh(-420750033)); {
					string TEMP=EntryS;
					if(TEMP==null) validation.ReportMissingRequiredEntry();
					if(!(TEMP==am.bkh(-420746848) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}
				// The time offset requires its timespan: a missing entry is reported, and a
				// present one is validated in place so its own required entries are checked within
				// the same scope.
				validation.Start(am.bkh(-420746848)); {
					TimespanElement TEMP=EntryT;
					// Both checks run, so a missing timespan is reported and a present one
					// descends into its own validation.
					if(TEMP==null) validation.ReportMissingRequiredEntry();
					if(TEMP!=null) TEMP.Validate(validation);
				}
			} catch(Exception exception) {
				validation.ReportException(this,exception);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		// properties

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// Shall specify the playback time offset.
		/// </remarks>
		/// <value>An <see cref="Element"/> representing the value of the entry.</value>
		public TimespanElement EntryT {
			get {
				// Uses the same key as one of the subtype values checked in Validate; the cache is
				// cleared in ClearCache.
				if(mEntryT==null) mEntryT=GetElement<TimespanElement>(am.bkh(-420746848),false,null);
				return mEntryT;
			} set {
				mEntryT=SetElement(am.bkh(-420746848),false,null,value);
			}
		}
		public override void ClearCache() {
			base.ClearCache();
			mEntryT=null;
		}
	}
	/// <summary>
	/// Represents a media permissions element in a document.
	/// Refer to the documentation for element behaviour and further information.
	/// </summary>

	public class MediaPermissionsElement : Element {

		// constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaPermissionsElement"/> class.
		/// </summary>
		public MediaPermissionsElement() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaPermissionsElement"/> class from an existing atom.
		/// </summary>
		/// <param name="atom">The <see cref="Atom"/> to reference.</param>
		/// <param name="host">The <see cref="IndirectObject"/> to use as a host element.</param>
		/// <exception cref="ArgumentException">The atom and/or host are invalid.</exception>

		public MediaPermissionsElement(Atom atom,IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the MediaPermissionsElement class from an existing indirect object.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> to reference.</param>
		/// <exception cref="ArgumentException">The object is invalid.</exception>
		public MediaPermissionsElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the MediaPermissionsElement class as a relation to another element.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> providing the host of the new element.</param>
		/// <param name="options">Options for the new element.</param>

		public MediaPermissionsElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns the <see cref="MediaPermissionsElement"/> instance to a specified <see cref="Atom"/>.
		/// </summary>
		/// <param name="atom">The <see cref="Atom"/> to reference.</param>
		/// <param name="host">The <see cref="IndirectObject"/> to use as a host element.</param>
		/// <returns>True if the atom and host were valid, otherwise false.</returns>
		/// <seealso cref="Create"/>

		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}

		/// <summary>
		/// Gets a newly allocated object with the same value as this element.
		/// </summary>
		/// <returns>The new object.</returns>

		public override object Clone() {
			return Element.Clone<MediaPermissionsElement>(this,Indirect);
		}

		/// <summary>
		/// Gets the earliest version of the PDF specification that supports an entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion retval=base.GetEntryVersion(entry);
			if(retval!=PDFVersion.Unknown) return retval;
			if(entry==am.bkh(-420760090)) retval=PDFVersion.PDF10;
			else if(entry==am.bkh(-420798146)) retval=PDFVersion.PDF10;
			return retval;
		}

		/// <summary>Performs validation within the supplied <see cref="Validation"/> scope.</summary>
		/// <param name="validation">The <see cref="Validation"/> scope to validate within.</param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkh(-420760090)); {
					string TEMP=EntryType;
					if(!(TEMP==am.bkh(-420793967) || TEMP==null)) validation.ReportIncorrectEntryValue(TEMP);
				}

				// The entry is read only so that a value of the wrong type surfaces through the
				// catch block; any string content is accepted.
				validation.Start(am.bkh(-420798146)); {
					string TEMP=EntryTF;
				}
			} catch(Exception exception) {
				validation.ReportException(this,exception);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		// properties

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// This entry is optional.
		/// A conforming writer shall ensure that the value is 1.7.3.3 or later.
		/// </remarks>
		/// <value>A string representing the value of the entry.</value>
		public string EntryType {
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090),value);  }
		}

		/// <summary>
		/// Gets or sets an entry in the element's dictionary.
		/// </summary>
		/// <remarks>
		/// A string indicating a license to use third-party proprietary technologies or codecs (e.g. the AVC codec contained by many 3GP media-clips).
		/// A conforming writer shall ensure that the value is 1.7.3.3 or later.
		/// </remarks>
		/// <value>A string representing the value of the entry.</value>
		public string EntryTF {
			get { return GetString(am.bkh(-420798146)); }
			set { SetString(am.bkh(-420798146),value);  }
		}
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
