using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf12.Objects;
/**
  * <summary>
  *   CuePoint specifies a cue point in Rendition Media Clip Data.
  * </summary>
 **/
namespace WebAlvetor.ABCpdf12.Elements
{
	public class CuePointElement : Element
	{
		#region Public Constructors
		public CuePointElement() : base()
		{
		}
		
		public CuePointElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkh(-420744256));
		}
		public CuePointElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
                throw new System.ArgumentException(am.bkh(-420744436));
		}
		public CuePointElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Protected Constructors
		#endregion

		#region Internal Constructors
		#endregion

		#region Public Implementation
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		public override object Clone()
		{
			return Clone<CuePointElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Name, Time and A are added to the keys the base class requires.
			entries.AddRange(new string[] {
				am.bkh(-420805212) /* Name */,
				am.bkh(-420805124) /* Time */,
				am.bkh(-420750951) /* A */
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion basic = base.GetEntryVersion(entry);
			if (basic != PDFVersion.Compatible)
				return basic;
			// Every entry of a cue point needs PDF 1.7 extension level 3, unless the base class
			// already returned a version.
			if (entry == am.bkh(-420760090) /* Type */
				|| entry == am.bkh(-420772616) /* Subtype */
				|| entry == am.bkh(-420805212) /* Name */
				|| entry == am.bkh(-420805124) /* Time */
				|| entry == am.bkh(-420750951) /* A */)
				return PDFVersion.PDF17Extension3;
			return PDFVersion.Compatible;
		}
		
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set only after base validation and is cleared in the finally
				// block.
				ValidationContext = validation;
			
				validation.Start(am.bkh(-420760090) /* Type */);
				string entryType = EntryType;
				// Type is optional. A present value other than CuePoint is reported.
				if (entryType != null && (entryType != am.bkh(-420805141))/* CuePoint */)
					validation.ReportIncorrectEntryValue(entryType);
			
				validation.Start(am.bkh(-420772616) /* Subtype */);
				string entrySubtype = EntrySubtype;
				// Subtype is optional. When present it must be Progress or Event.
				if (entrySubtype != null && (entrySubtype != am.bkh(-420805158))/* Progress */ && (entrySubtype != am.bkh(-420805173))/* Event */)
					validation.ReportIncorrectEntryValue(entrySubtype);
				validation.Start(am.bkh(-420805212) /* Name */);
				string entryName = EntryName;
				// Name, Time and A are required. Each is reported as missing when absent, and
				// validation carries on with the next entry.
				if (entryName == null)
					validation.ReportMissingRequiredEntry();
			
				validation.Start(am.bkh(-420805124) /* Time */);
				double? entryTime = EntryTime;
				// Time is read as a real number. Only its absence is reported, and a negative or
				// zero time passes.
				if (!(entryTime != null))
					validation.ReportMissingRequiredEntry();
			
				validation.Start(am.bkh(-420750951) /* A */);
				ActionElement entryA = EntryA;
				if (entryA == null)
					validation.ReportMissingRequiredEntry();
				// The action is validated only when present, so a missing A is reported but never
				// dereferenced.
				if (entryA is ActionElement)
					entryA.Validate(validation);
			
			}
			catch(System.Exception e)
			{
				// Exceptions are recorded for this element instead of being thrown to the caller.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		
		#region Public Properties
		/**
		 * <summary>
		 *   Gets or sets the <c>Type</c> entry, which (optional) 
		 *   should have name <c>CuePoint</c> for a CuePoint Element.
		 * </summary>
		 */
		public string EntryType
		{
			get
			{
				return GetName(am.bkh(-420760090) /* Type */);
			}
			set
			{
				SetName(am.bkh(-420760090) /* Type */, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>Subtype</c> entry, which (optional) 
		 *   contains the name <c>Progress</c> or <c>Event</c> to 
		 *   indicate what type of cue point it is.
		 * </summary>
		 */
		public string EntrySubtype
		{
			get
			{
				return GetName(am.bkh(-420772616) /* Subtype */);
			}
			set
			{
				SetName(am.bkh(-420772616) /* Subtype */, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>Name</c> entry, which (required) is an
		 *   ASCII string that uniquely identifies the cue point.
		 * </summary>
		 */
		public string EntryName
		{
			get
			{
				return GetString(am.bkh(-420805212) /* Name */);
			}
			set
			{
				SetString(am.bkh(-420805212) /* Name */, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>Time</c> entry, which (required) 
		 *   specifies the location that the cue point represents 
		 *   in the media. This is measured in seconds from the 
		 *   beginning of the media.
		 * </summary>
		 */
		public double? EntryTime
		{
			get
			{
				return GetReal(am.bkh(-420805124) /* Time */);
			}
			set
			{
				SetReal(am.bkh(-420805124) /* Time */, value);
			}
		}
		
		/**
		 * <summary>
		 *   Gets or sets the <c>A</c> entry, which (required) contains
		 *   an <b>Action</b> to be executed when the media play head 
		 *   encounters this cue point.
		 * </summary>
		 */
		public ActionElement EntryA
		{
			get
			{
				// The action is built through the autodetecting factory, so the cached element can
				// be whichever action type the dictionary describes.
				if (mEntryA == null)
					mEntryA = GetElement<ActionElement>(am.bkh(-420750951) /* A */, false, ElementFactoryCache.ActionFactory ?? (ElementFactoryCache.ActionFactory = ElementFactories.AutodetectFactory));
				return mEntryA;
			}
			set
			{
				// The setter stores the element returned by SetElement as the new cache.
				mEntryA = SetElement(am.bkh(-420750951) /* A */, false, ElementFactoryCache.ActionFactory ?? (ElementFactoryCache.ActionFactory = ElementFactories.AutodetectFactory), value);
			}
		}
		#endregion
		
		#region Public Methods
		/**
		  * <summary>
		  *   The <b>ClearCache</b> method removes all local structures cached
		  *   during parsing and creation. This may be called at any point, so
		  *   that the next time the structure is accessed it will be re-extracted
		  *   from its atom.
		  * </summary>
		 */
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the action is cached, so only it is reset here. The next read rebuilds it from
			// the atom.
			mEntryA = null;
		}
		
		#endregion
		
		#region Internal Methods
		#endregion

		#region Protected Implementation
		#endregion
		
		#region Protected Methods
		#endregion
		
		#region Internal Methods
		#endregion
		
		#region Public Fields
		#endregion
		
		#region Protected Properties
		#endregion
		
		#region Internal Properties
		#endregion
		
		#region Protected Fields
		/// <summary>
		/// <b>A</b> element, cached in parsed form.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		#endregion

		/// <summary>
		/// Keeps the action factory delegate, created on first use and shared by all instances.
		/// </summary>
		private static class ElementFactoryCache
        {
			public static Element.Factory ActionFactory;
		}
	}

}
