using SysDebug = System.Diagnostics.Debug;
using System;
using System.Reflection.Emit;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using SysInt = System.Int32;
using SysFlo = System.Single;
using SysDou = System.Double;
using SysRegex = System.Text.RegularExpressions.Regex;
using SysEncoding = System.Text.Encoding;
using SysMath = WebAlvetor.ABCpdf11.SysMathInternal;
using SysMathB = System.Math;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A PDF transition action element.
	/// </summary>
	public class TransitionActionElement : ActionElement
	{
		/// <summary>
		/// Initializes a new instance of the TransitionActionElement class.
		/// </summary>
		public TransitionActionElement() {}

		/// <summary>
		/// Initializes a new instance of the TransitionActionElement class with an Atom and a host.
		/// </summary>
		/// <param name="atom">The Atom containing the PDF transition action.</param>
		/// <param name="host">The IndirectObject that is host the TransitionActionElement.</param>
		/// <exception cref="ArgumentException">atom is not a valid DictAtom for this class or host is null.</exception>
		public TransitionActionElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false rather than throwing, so this constructor turns a rejected atom
			// or a null host into an ArgumentException.
			if (!Assign(atom, host))
				throw new ArgumentException("atom is not a valid DictAtom for this class or host is null.");
		}

		/// <summary>
		/// Initializes a new instance of the TransitionActionElement class with an IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject containing the PDF transition action.</param>
		/// <exception cref="ArgumentException">obj is not a valid DictAtom for this class or obj is null.</exception>
		public TransitionActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj is not a valid DictAtom for this class or obj is null.");
		}

		/// <summary>
		/// Initializes a new instance of the TransitionActionElement class with a Element and a CreationOptions.
		/// </summary>
		/// <param name="relation">The Element that will host this TransitionActionElement.</param>
		/// <param name="options">Creation options for the Element.</param>
		/// <exception cref="ArgumentNullException">relation is null.</exception>
		/// <exception cref="ArgumentException">relation.Host is not set.</exception>
		public TransitionActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect at whatever the parameterless constructor set; only an
			// explicit Indirect or Direct option overrides it before Create runs.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// relation is dereferenced without a check, so a null relation surfaces as a
			// NullReferenceException from this line.
			Create(relation.Host);
		}

		/// <summary>
		/// Returns a copy of the TransitionActionElement.
		/// The copy may be edited without affecting the original, but must be added to a document's resources to take affect.
		/// </summary>
		/// <returns>A copy of the TransitionActionElement.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// S and Trans are appended after the base list, so a caller sees the inherited
			// required entries first and these two last.
			entries.AddRange(new string[]{"S", "Trans"});
		}


		/// <summary>
		/// Get the PDF version that an entry was added in.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>PDF version that the entry was introduced in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero version from the base class wins, so an entry known to ActionElement is
			// never answered by the switch below.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0) return result;
			switch(entry)
			{
				case "S" : return PDFVersion.PDF10; 
				case "Trans" : return PDFVersion.PDF10; 
			}
			// Unknown entries fall through with the base result, which is zero here.
			return result;
		}

		/// <summary>
		/// Check an TransitionActionElement and all sub-elements are PDF specification compliant.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false means this element is not to be checked now, and the
				// finally block still calls Finish.
				if (!validation.Start(this)) return;

				base.Validate(validation);

				// set validation context (temporarily) to the element's 
				// host document for the purpose of resolving named destinations
				ValidationContext = validation;

				// if this entry is found...
				validation.Start("S");
				// A missing S is reported as missing and then passes the switch through its null
				// case, so it is never also reported as an incorrect value.
				String objEntryS = EntryS;
				// check it is available
				if (objEntryS == null)
					validation.ReportMissingRequiredEntry();
				// check it has fixed values
				switch(objEntryS)
				{
					case "Trans" : break;
					case null: break;
					default: validation.ReportIncorrectEntryValue(objEntryS); break;
				}

				// if this element is found
				validation.Start("Trans");
				// The nested transition dictionary is validated only when present; its absence is
				// reported once as a missing required entry.
				TransitionElement objEntryTrans = EntryTrans;
				// check it is available
				if (objEntryTrans == null)
					validation.ReportMissingRequiredEntry();
				// check its sub-elements
				if (objEntryTrans != null) objEntryTrans.Validate(validation);

			}
			catch(Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		/// <summary>
		/// Gets or sets the 'Trans' entry.
		/// </summary>
		/// <remarks>This entry is required.</remarks>
		public TransitionElement EntryTrans
		{
			// The element is cached on first read, so later changes to the underlying dictionary
			// are not seen until ClearCache resets the field.
			get
			{
				// check if cached element exists
				if (mEntryTrans == null)
					// if not, create new one and cache it in member field
					// get referenced/indirect element
					mEntryTrans = GetElement<TransitionElement>("Trans", false, null);
				return mEntryTrans;
			}
			set
			{
				// The setter refreshes the cache with what SetElement returns, keeping the getter
				// consistent with the stored entry.
				mEntryTrans = SetElement<TransitionElement>("Trans", false, null, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cached instance for EntryTrans.
		/// </summary>
		protected TransitionElement mEntryTrans;
		/// <summary>
		/// Removes all references to cached elements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// Only the Trans cache is held by this class; the base call clears the inherited
			// caches.
			mEntryTrans = null;
		}
	}
}
