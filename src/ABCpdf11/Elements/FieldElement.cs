using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Field Element (See PDF 32000-1:2008 12.7.3.1 Page 436)
	///
	/// Version History
	///
	///     PDF  1.0 The original version of PDF that circulated outside Adobe Systems for review and comment.
	///  
	/// Referencing resources
	///
	/// No extra resources are required.
	/// </summary>
	public class FieldElement : Element
	{
		/// <summary>
		/// Parent.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FieldElement mEntryParent = null;
		/// <summary>
		/// Kids.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryKids = null;
		/// <summary>
		/// V.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryV = null;
		/// <summary>
		/// DV.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDV = null;
		/// <summary>
		/// AA.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormFieldAdditionalActionsElement mEntryAA = null;
		/// <summary>
		/// RV.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryRV = null;
		/// <summary>
		/// Opt.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryOpt = null;

		/// <summary>
		/// Create a new FieldElement.
		/// </summary>
		public FieldElement()
		{
			// Field dictionaries default to indirect objects. Every other constructor chains here,
			// so it starts from this.
			Indirect = true;
		}

		/// <summary>
		/// Create a new FieldElement.
		/// </summary>
		/// <param name="atom">canonical atom</param>
		/// <param name="host">atom's host</param>
		public FieldElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom is not a dictionary (see the override below).
			// That is treated as a caller error.
			if (!Assign(atom, host))
				throw new ArgumentException("Argument is invalid"); //this is a development error rather than a runtime error
		}

		/// <summary>
		/// Create a new FieldElement.
		/// </summary>
		/// <param name="obj">indirect object holding the canonical atom and the host</param>
		public FieldElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Argument is invalid"); //this is a development error rather than a runtime error
		}

		/// <summary>
		/// Create a new FieldElement.
		/// </summary>
		/// <param name="relation">a related Element that we are creating a new form or grid stream as part of</param>
		/// <param name="options">a set of creation options</param>
		public FieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default matches neither test, so it keeps the indirect setting from the
			// parameterless constructor. Only Direct turns it off.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

        /// <summary>
        /// Assigns an atom. This should only be the canonical
        /// atom representation when part of a document.
        /// </summary>
        /// <param name="atom">the canonical atom</param>
		/// <param name="host">the atom's host</param>
        /// <returns>true if the assignment succeeds</returns>
        public override bool Assign(Atom atom, IndirectObject host)
		{
			// base.Assign runs first so that Atom is populated before its type is tested. Any
			// non-dictionary atom is rejected.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clone.
		/// </summary>
		/// <returns>clone</returns>
		public override object Clone()
		{
			return Clone<FieldElement>(this, Indirect);
		}

		/// <summary>
		/// Build list of required entries.
		/// </summary>
		/// <param name = "entries">entries list</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base entries come first, and these four are appended after them. Duplicates are
			// not filtered.
			base.GetRequiredEntries(entries);
			entries.AddRange
			(
				new string[]
				{
					"FT",
					"Parent",
					"Kids",
					"DA"
				}
			);
		}

		/// <summary>
		/// Get entry version.
		/// </summary>
		/// <param name="entry">entry</param>
		/// <returns>version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Lookup order matters. The base table wins, then the merged widget annotation, then
			// this table. An entry known to an earlier source never reaches the switch.
			var result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
				return result;
			var wa = WidgetAnnotationElement;
			if (wa != null)
			{
				result = wa.GetEntryVersion(entry);
				if (result != PDFVersion.None)
					return result;
			}
			switch (entry)
			{
			case "FT":
				result = PDFVersion.PDF10;
				break;
			case "Parent":
				result = PDFVersion.PDF10;
				break;
			case "Kids":
				result = PDFVersion.PDF10;
				break;
			case "T":
				result = PDFVersion.PDF10;
				break;
			case "TU":
				result = PDFVersion.PDF13;
				break;
			case "TM":
				result = PDFVersion.PDF13;
				break;
			case "Ff":
				result = PDFVersion.PDF10;
				break;
			case "V":
				result = PDFVersion.PDF10;
				break;
			case "DV":
				result = PDFVersion.PDF10;
				break;
			case "AA":
				result = PDFVersion.PDF12;
				break;
			case "DA":
				result = PDFVersion.PDF10;
				break;
			case "Q":
				result = PDFVersion.PDF10;
				break;
			case "DS":
				result = PDFVersion.PDF15;
				break;
			case "RV":
				result = PDFVersion.PDF15;
				break;
			case "Opt":
				result = PDFVersion.PDF14;
				break;
			case "MaxLen":
				result = PDFVersion.PDF10;
				break;
			}
			// Entries unknown to all three sources return the base result, which is None here.
			return result;
		}

		/// <summary>
		/// Validate.
		/// </summary>
		/// <param name="validation">validation context</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines, the return still passes through the finally block, so Finish
				// is always paired with this call.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set only after base validation. It is cleared in the finally
				// block even if a child throws.
				ValidationContext = validation;
				// A widget annotation merged into this dictionary is validated as part of the
				// field.
				var wa = WidgetAnnotationElement;
				if (wa != null)
					wa.Validate(validation);
				validation.Start("FT");
				var entryFT = EntryFT;
				// A missing FT is accepted. Only a present name outside Btn, Tx, Ch and Sig is
				// reported.
				if (entryFT != "Btn" && entryFT != "Tx" && entryFT != "Ch" && entryFT != "Sig" && entryFT != null)
					validation.ReportIncorrectEntryValue(entryFT);
				validation.Start("Parent");
				var entryParent = EntryParent;
				if (entryParent != null)
					entryParent.Validate(validation);
				validation.Start("Kids");
				var entryKids = EntryKids;
				if (entryKids != null)
				{
					var count = entryKids.Count;
					try
					{
                        // mEntryKids is the same object that EntryKids just cached. The context is
                        // attached only while the kids are read and is removed even on an
                        // exception.
                        mEntryKids.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							var item = entryKids[i];
							if (item != null)
								item.Validate(validation);
						}
					}
					finally
					{
						mEntryKids.ValidationContext = null;
					}
				}
				validation.Start("T");
				var entryT = EntryT;
				validation.Start("TU");
				var entryTU = EntryTU;
				validation.Start("TM");
				var entryTM = EntryTM;
				validation.Start("Ff");
				var entryFf = EntryFf;
				validation.Start("V");
				var entryV = EntryV;
				if (entryV != null && entryV.Atom is NameAtom)
				{
					var name = ((NameAtom)entryV.Atom).Text;
				}
				if (entryV != null && entryV.GetType().IsGenericType && entryV.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					var isv = (IList<string>)(object)entryV;
					if (isv != null)
					{
						var count = isv.Count;
						for (var i = 0; i < count; i++)
						{
							var item = isv[i];
						}
					}
				}
				if (entryV != null && entryV is Element element)
					element.Validate(validation);
				validation.Start("DV");
				var entryDV = EntryDV;
				if (entryDV != null && entryDV.Atom is NameAtom)
				{
					var name = ((NameAtom)entryDV.Atom).Text;
				}
				if (entryDV != null && entryDV.GetType().IsGenericType && entryDV.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					var isv = (IList<string>)(object)entryDV;
					if (isv != null)
					{
						var count = isv.Count;
						for (var i = 0; i < count; i++)
						{
							var item = isv[i];
						}
					}
				}
				if (entryDV != null && entryDV is Element element2)
					element2.Validate(validation);
				validation.Start("AA");
				var entryAA = EntryAA;
				if (entryAA != null)
					entryAA.Validate(validation);
				validation.Start("DA");
				var entryDA = EntryDA;
				validation.Start("Q");
				var entryQ = EntryQ;
				// Q is nullable, and comparisons with null are false, so a missing Q is never
				// reported. For example, Q = 3 or Q = -1 is reported, and 0, 1 and 2 pass.
				if (entryQ < 0)
					validation.ReportIncorrectEntryValue(entryQ.ToString());
				if (entryQ > 2)
					validation.ReportIncorrectEntryValue(entryQ.ToString());
				validation.Start("DS");
				var entryDS = EntryDS;
				validation.Start("RV");
				var entryRV = EntryRV;
				if (entryRV != null && entryRV.Atom is StringAtom)
				{
					var value = ((StringAtom)entryRV.Atom).Text;
				}
				if (entryRV != null && entryRV is Element element3)
					element3.Validate(validation);
				validation.Start("Opt");
				var entryOpt = EntryOpt;
				if (entryOpt != null)
				{
					var count = entryOpt.Count;
					try
					{
                        // This is attached for the loop and detached in finally, like Kids above.
                        mEntryOpt.ValidationContext = ValidationContext;
						for (var i = 0; i < count; i++)
						{
							var item = entryOpt[i];
							if (item != null)
								item.Validate(validation);
						}
					}
					finally
					{
						mEntryOpt.ValidationContext = null;
					}
				}
				validation.Start("MaxLen");
				var entryMaxLen = EntryMaxLen;
			}
			catch (Exception ex)
			{
				// Exceptions are reported rather than rethrown, so validation of the rest of the
				// document can continue.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Get the widget annotation element.
		/// </summary>
		public WidgetAnnotationElement WidgetAnnotationElement { get { return GetWidgetElement(); } }

		/// <summary>
		/// Get and set entry FT.
		/// </summary>
		public	string	EntryFT { get { return GetName("FT"); } set { SetName("FT", value); } }
		/// <summary>
		/// Get and set entry Parent.
		/// </summary>
		public	FieldElement EntryParent { get { if (mEntryParent == null) mEntryParent = GetElement<FieldElement>("Parent", false, ElementFactories.FieldElementFromAtom); return mEntryParent; } set { mEntryParent = SetElement<FieldElement>("Parent", false, ElementFactories.FieldElementFromAtom, value); } }
		/// <summary>
		/// Get and set entry Kids.
		/// </summary>
		public	ArrayElement<FieldElement> EntryKids { get { if (mEntryKids == null) mEntryKids = GetArrayElement<FieldElement>("Kids", true, false, false, ElementFactories.FieldElementFromAtom); return mEntryKids; } set { mEntryKids = SetArrayElement<FieldElement>("Kids", true, false, false, ElementFactories.FieldElementFromAtom, value); } }
		/// <summary>
		/// Get and set entry T.
		/// </summary>
		public	string	EntryT { get { return GetString("T"); } set { SetString("T", value); } }
		/// <summary>
		/// Get and set entry TU.
		/// </summary>
		public	string	EntryTU { get { return GetString("TU"); } set { SetString("TU", value); } }
		/// <summary>
		/// Get and set entry TM.
		/// </summary>
		public	string	EntryTM { get { return GetString("TM"); } set { SetString("TM", value); } }
		/// <summary>
		/// Get and set entry Ff.
		/// </summary>
		public	int?	EntryFf { get { return GetNum("Ff"); } set { SetNum("Ff", value); } }
		/// <summary>
		/// Get and set entry V.
		/// </summary>
		public	Element EntryV
		{
			get
			{
				// The result is cached. A missing entry or a null object leaves the cache empty,
				// so the lookup is repeated on every read.
				if (mEntryV == null)
				{
					// vatom may be an indirect reference. The type tests use the resolved atom,
					// but a name keeps the unresolved vatom.
					var dict = DictAtom;
					Atom vatom = dict["V"],
					     atom = Host.Resolve(vatom);
					// The rules are checked in order: name, then array or string, then null, then
					// a dictionary with FT, Lock or SV as a signature. Anything else resolved is
					// read as a stream element.
					if (atom != null)
						if (atom is NameAtom)
							mEntryV = new Element(vatom, Host);
						else if ((atom is ArrayAtom || atom is StringAtom))
							mEntryV = GetAtomicArrayElement<string>("V", true, AtomicTypes.Strings);
						else if (atom is NullAtom)
							mEntryV = null;
						else if (atom is DictAtom vdict && (vdict["FT"] != null || vdict["Lock"] != null || vdict["SV"] != null))
							mEntryV = GetElement<SignatureElement>("V", false, null);
						else
							mEntryV = GetElement<StreamElement>("V", false, null);
				}
				return mEntryV;
			}
			set
			{
				// The order decides the factory. A name atom is tested before the element's class,
				// and AtomicArrayElement is tested before SignatureElement and StreamElement.
				if (value != null && value.Atom is NameAtom)
					mEntryV = SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
				else if (value is AtomicArrayElement<string>)
					mEntryV = SetAtomicArrayElement("V", AtomicTypes.Strings, value as AtomicArrayElement<string>, value as IList<string>);
				else if (value != null && value.Atom is NullAtom)
					mEntryV = SetElement<Element>("V", false, null, value);
				else if (value is SignatureElement)
					mEntryV = SetElement<SignatureElement>("V", false, null, value as SignatureElement);
				else if (value is StreamElement) // images are far cheaper to handle via stream elements - discourage the use of image elements
					mEntryV = SetElement<StreamElement>("V", false, null, value as StreamElement);
				else if (value != null) // let component sort out the element type
					mEntryV = SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryV = SetElement<Element>("V", false, null, null);
			}
		}
		/// <summary>
		/// Get and set entry DV.
		/// </summary>
		public	Element EntryDV
		{
			get
			{
				// This uses the same resolution rules and caching as EntryV, applied to DV.
				if (mEntryDV == null)
				{
					Atom vatom = DictAtom["DV"],
					     atom = Host.Resolve(vatom);
					if (atom != null)
						if (atom is NameAtom)
							mEntryDV = new Element(vatom, Host);
						else if (atom is ArrayAtom || atom is StringAtom)
							mEntryDV = GetAtomicArrayElement<string>("DV", true, AtomicTypes.Strings);
						else if (atom is NullAtom)
							mEntryDV = null;
						else if (atom is DictAtom vdict && (vdict["FT"] != null || vdict["Lock"] != null || vdict["SV"] != null))
							mEntryDV = GetElement<SignatureElement>("DV", false, null);
						else
							mEntryDV = GetElement<StreamElement>("DV", false, null);
				}
				return mEntryDV;
			}
			set
			{
				// This follows the same branch order as the EntryV setter.
				if (value != null && value.Atom is NameAtom)
					mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
				else if (value is AtomicArrayElement<string>)
					mEntryDV = SetAtomicArrayElement("DV", AtomicTypes.Strings, value as AtomicArrayElement<string>, value as IList<string>);
				else if (value != null && value.Atom is NullAtom)
					mEntryDV = SetElement<Element>("DV", false, null, value);
				else if (value is SignatureElement)
					mEntryDV = SetElement<SignatureElement>("DV", false, null, value as SignatureElement);
				else if (value is StreamElement) // images are far cheaper to handle via stream elements - discourage the use of image elements
					mEntryDV = SetElement<StreamElement>("DV", false, null, value as StreamElement);
				else if (value != null) // let component sort out the element type
					mEntryDV = SetElement<Element>("DV", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryDV = SetElement<Element>("DV", false, null, null);
			}
		}
		/// <summary>
		/// Get and set entry AA.
		/// </summary>
		public	FormFieldAdditionalActionsElement EntryAA { get
	    {
		    // A new set is built and assigned on every read. It applies only when a widget is
		    // merged here or Owner is non-null, and otherwise keeps any previous set.
		    if (mEntryAA == null)
			    mEntryAA = GetElement<FormFieldAdditionalActionsElement>("AA", false, null);
		    var element = mEntryAA;
		    if (element != null 
                && (WidgetAnnotationElement != null || Owner != null))
			    element.SomeEntriesOK = new HashSet<string>(
				    new []{"K", "F", "V", "C", "E", "PI", "PV", "FS", "D", "U",});
			return element;
	    } set { mEntryAA = SetElement<FormFieldAdditionalActionsElement>("AA", false, null, value); } }
		/// <summary>
		/// Get and set entry DA.
		/// </summary>
		public	string	EntryDA { get { return GetString("DA"); } set { SetString("DA", value); } }
		/// <summary>
		/// Get and set entry Q.
		/// </summary>
		public	int?	EntryQ { get { return GetNum("Q"); } set { SetNum("Q", value); } }
		/// <summary>
		/// Get and set entry DS.
		/// </summary>
		public	string	EntryDS { get { return GetString("DS"); } set { SetString("DS", value); } }
		/// <summary>
		/// Get and set entry RV.
		/// </summary>
		public	Element EntryRV
		{
			get
			{
				// A plain string is wrapped directly. Any other resolved value is read as a text
				// stream, requested as indirect (true).
				if (mEntryRV == null)
				{
					Atom vatom = DictAtom["RV"],
					     atom = Host.Resolve(vatom);
					if (atom != null)
						if (atom is StringAtom)
							mEntryRV = new Element(vatom, Host);
						else
							mEntryRV = GetElement<TextStreamElement>("RV", true, null);
				}
				return mEntryRV;
			}
			set
			{
				// A string is stored directly, while a text stream or other element is stored with
				// the indirect flag. A null value goes through SetElement with null.
				if (value != null && value.Atom is StringAtom)
					mEntryRV = SetElement<Element>("RV", false, ElementFactories.AutodetectFactory, value);
				else if (value is TextStreamElement)
					mEntryRV = SetElement<TextStreamElement>("RV", true, null, value as TextStreamElement);
				else if (value != null) // let the component sort out the element type
					mEntryRV = SetElement<Element>("RV", true, ElementFactories.AutodetectFactory, value);
				else
					mEntryRV = SetElement<Element>("RV", false, null, null);
			}
		}
		/// <summary>
		/// Get and set entry Opt.
		/// </summary>
		public	ArrayElement<Element> EntryOpt { get { if (mEntryOpt == null) mEntryOpt = GetArrayElement<Element>("Opt", false, false, false, null); return mEntryOpt; } set { mEntryOpt = SetArrayElement<Element>("Opt", false, false, false, null, value); } }
		/// <summary>
		/// Get and set entry MaxLen.
		/// </summary>
		public	int?	EntryMaxLen { get { return GetNum("MaxLen"); } set { SetNum("MaxLen", value); } }

		/// <summary>
		/// Clear cache.
		/// </summary>
		public override void ClearCache()
		{
			// Every cached child must be dropped here so the next read re-parses DictAtom. A new
			// cached field needs a line here too.
			base.ClearCache();
			mEntryParent = null;
			mEntryKids = null;
            mEntryV = null;
			mEntryDV = null;
			mEntryAA = null;
			mEntryRV = null;
			mEntryOpt = null;
		}
	}
}
