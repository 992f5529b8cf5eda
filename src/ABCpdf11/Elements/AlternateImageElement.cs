/*
 * Wraps a PDF dictionary describing an alternate image and validates it. Construction binds it to
 * an existing dictionary atom or object, or creates a new one in a related element's host.
 * Validate checks the required Image entry, including that it is held as an indirect object, then
 * the DefaultForPrinting and OC entries. The Image and OC elements are cached after first read
 * until ClearCache clears them.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	#region AlternateImageElement
	public class AlternateImageElement : Element
	{
		#region ctors
		public AlternateImageElement()
		{
		}

		public AlternateImageElement(Atom atom, IndirectObject host) : this()
		{
			// Throws instead of returning a bound element when Assign fails, such as for a
			// non-dictionary atom.
			if (!Assign(atom, host))
				throw new ArgumentException(Utility.ThemeResources.AssignAtomToElementIncompatibleError());
		}

		public AlternateImageElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Utility.ThemeResources.AssignIndirectObjectToElementIncompatibleError());
		}

		public AlternateImageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Assign
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Accepts the binding only when the base succeeds and the atom is a dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return Clone<AlternateImageElement>(this, Indirect);
		}
		#endregion

		#region IsValid
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Image is added to the base class's required entries.
			entries.AddRange(new string[]{
											 "Image",
										 });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var v = base.GetEntryVersion(entry);
			if (v != default(PDFVersion))
				return v;

			// Consulted only when the base class has no version for the key; unlisted keys return
			// the default version.
			if (entry == "Image")
				v = PDFVersion.PDF10;
			else if (entry == "DefaultForPrinting")
				v = PDFVersion.PDF10;
			else if (entry == "OC")
				v = PDFVersion.PDF15;
			return v;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still reaches the finally block, which clears the context and
				// calls Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

#region Image
				validation.Start("Image");
				var entryImage = EntryImage;
				if (entryImage == null)
				{ validation.ReportMissingRequiredEntry(); }
				if (entryImage != null)
				{
					// A null Ref marks an image stored directly inside this dictionary, which is
					// reported; the image is still validated afterwards.
					if (entryImage.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					entryImage.Validate(validation);
				}
#endregion
#region DefaultForPrinting
				validation.Start("DefaultForPrinting");
				var entryDefaultForPrinting = EntryDefaultForPrinting;
#endregion
#region OC
				validation.Start("OC");
				var entryOC = EntryOC;
				if (entryOC != null)
					entryOC.Validate(validation);
#endregion
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// Cleared so a later read outside Validate does not see a stale validation
				// context.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries
		/// <summary>
		/// Reads and caches the Image element on first access; assigning stores the value written.
		/// </summary>
		public ImageXObjectElement EntryImage { get { return mEntryImage != null ? mEntryImage : mEntryImage = GetElement<ImageXObjectElement>("Image", true, null); } set { mEntryImage = SetElement<ImageXObjectElement>("Image", true, null, value); } }
		public bool? EntryDefaultForPrinting { get { return GetBool("DefaultForPrinting"); } set { SetBool("DefaultForPrinting", value); } }
		public OptionalContentGroupElement EntryOC { get { return mEntryOC != null ? mEntryOC : mEntryOC = GetElement<OptionalContentGroupElement>("OC", false, null); } set { mEntryOC = SetElement<OptionalContentGroupElement>("OC", false, null, value); } }
		#endregion

		#region ClearCache
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached elements are dropped so the next reads rebuild them from the dictionary.
			mEntryImage = null;
			mEntryOC = null;
		}
		#endregion

		#region Elements
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ImageXObjectElement mEntryImage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentGroupElement mEntryOC;
		#endregion
	}
	#endregion
}
