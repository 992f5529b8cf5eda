using System;
using System.Collections.Generic;
using System.Reflection;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>		
	/// Contains a record of where a page came from and the settings used when it was added to the document.
	/// A single page may yield fewer or more pages in the capture queue.
	/// This is because a page may redirect to another, or have meta refresh content, or the maximum number
	/// of frames to be ingested may have been reached.
	/// </summary>
	public class WebCaptureCommandElement : Element
	{
		#region Constructor/Destructor

		/// <summary>Initializes a new instance of WebCaptureCommandElement.</summary>
		public WebCaptureCommandElement()
		{
			// Commands default to indirect objects; an explicit Direct option in the relation
			// constructor overrides this.
			Indirect = true;
		}

		/// <summary>Initializes a new instance of WebCaptureCommandElement.</summary>
		/// <param name="atom">Atom to assign.</param>
		/// <param name="host">Host this element belongs to.</param>
		public WebCaptureCommandElement(Atom atom, IndirectObject host)
		: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.ToString() + Res.InvalidAssignment);
			}
		}

		/// <summary>Initializes a new instance of WebCaptureCommandElement.</summary>
		/// <param name="obj">Indirect object to assign to this Element.</param>
		public WebCaptureCommandElement(IndirectObject obj)
		: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.ToString() + Res.InvalidAssignment);
			}
		}

		/// <summary>Initializes a new instance of WebCaptureCommandElement.</summary>
		/// <param name="relation">Related element to create this one from.</param>
		/// <param name="options">Creation options.</param>
		public WebCaptureCommandElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			
			Create(relation.Host);
		}
		#endregion

		#region Element overrides

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted, so DictAtom is non-null in the P getter once
			// assignment succeeds.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Url is the only entry added to the required list; validation reports it missing when
			// absent.
			entries.AddRange(new[]
			   {
					PdfKeys.Url,
				});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) return result;
			
			//core
			switch (entry)
			{
				case PdfKeys.Url:
				case PdfKeys.F:
				case PdfKeys.L:
				case PdfKeys.P:
				case PdfKeys.CT:
				case PdfKeys.H:
				case PdfKeys.S:
					result = PDFVersion.PDF10;
					break;
			}
			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				#region Basics
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				#endregion

				#region <URL>;
				validation.Start(PdfKeys.Url);
				if (EntryURL == null) validation.ReportMissingRequiredEntry();
				#endregion

				#region <L>;
				validation.Start(PdfKeys.L);
				var l = EntryL;
				#endregion

				#region <F>;
				validation.Start(PdfKeys.F);
				var f = EntryF;
				#endregion

				#region <P>;
				validation.Start(PdfKeys.P);
				var p = EntryP;
				// P may be a string or an object; only a present value is validated, whatever its
				// form.
				if (p != null && p.Atom is StringAtom)
				{
					var ename = ((StringAtom)p.Atom).Text;
				}
				if (p != null) p.Validate(validation);
				#endregion

				#region <CT>;
				validation.Start(PdfKeys.CT);
				var ctype = EntryCT;
				#endregion

				#region <H>;
				validation.Start(PdfKeys.H);
				var h = EntryH;
				#endregion

				#region <S>;
				validation.Start(PdfKeys.S);
				// S is read twice; after the first read the getter returns the cached wrapper.
				if (EntryS != null) EntryS.Validate(validation);
				#endregion
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries

		#region <URL>;
		/// <summary>Required. The URL of a captured web page.</summary>
		public string EntryURL
		{
			get
			{
				return GetString(PdfKeys.Url);
			}
			set
			{
				SetString(PdfKeys.Url, value);
			}
		}
		#endregion

		#region <L>;
		/// <summary>An integer representing the level of the page captured in the web capture hierarchy of web capture commands. Level 1 is the top level corresponding to the captured page, with higher levels corresponding to framed pages.</summary>
		public int? EntryL
		{
			get
			{
				return GetNum(PdfKeys.L);
			}
			set
			{
				SetNum(PdfKeys.L, value);
			}
		}
		#endregion

		#region <F>;
		/// <summary>An integer representing the ID of the captured web page corresponding to the command. That same ID value will be found in the ID entry of the corresponding web capture page information dictionary.</summary>
		public int? EntryF
		{
			get
			{
				return GetNum(PdfKeys.F);
			}
			set
			{
				SetNum(PdfKeys.F, value);
			}
		}
		#endregion

		#region <P>;
		/// <summary>Specifies the parent of the captured page. Might be an entity name, string, or a page object/index.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryP = null;
		public Element EntryP
		{
			get
			{
				// P is resolved by hand because it may be either a string or an object, which one
				// typed GetElement call cannot express.
				if (mEntryP == null)
				{
					var pdirect = DictAtom[PdfKeys.P];
					// Resolving follows an indirect reference so the test checks the real value,
					// not the reference.
					var presolved = Host.Resolve(pdirect);
					if (presolved != null)
					{
						if (presolved is StringAtom)
						{
							// A string is wrapped around the unresolved atom, so a reference to a
							// string stays a reference.
							mEntryP = new Element(pdirect, Host);
						}
						else
						{
							// Any other value is read as a stream element; if P is absent the
							// cache stays null and the lookup repeats on the next read.
							mEntryP = GetElement<StreamElement>(PdfKeys.P, true, null);
						}
					}
				}
				return mEntryP;
			}
			set
			{
				// Strings are written as direct values; stream and other elements are written as
				// indirect references.
				if (value != null && value.Atom is StringAtom)
				{
					mEntryP = SetElement<Element>(PdfKeys.P, false, ElementFactories.AutodetectFactory, value);
					return;
				}
				else if (value is StreamElement)
				{
					mEntryP = SetElement<StreamElement>(PdfKeys.P, true, null, value as StreamElement);
				}
				else if (value != null)
				{
					mEntryP = SetElement<Element>(PdfKeys.P, true, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					// Null removes the P entry and clears the cache.
					mEntryP = SetElement<Element>(PdfKeys.P, false, null, null);
				}
			}
		}
		#endregion

		#region <CT>;
		/// <summary>ASCII text string specifying the content type in the header of the result of the web capture GET command.</summary>
		public string EntryCT
		{
			get
			{
				return GetString(PdfKeys.CT);
			}
			set
			{
				SetString(PdfKeys.CT, value);
			}
		}
		#endregion

		#region <H>;
		/// <summary>ASCII text string specifying the entire header of the result of the web capture GET command.</summary>
		public string EntryH
		{
			get
			{
				return GetString(PdfKeys.H);
			}
			set
			{
				SetString(PdfKeys.H, value);
			}
		}
		#endregion

		#region <S>;
		/// <summary>A dictionary specifying the settings that were in force when this command was issued, such as page size and preferred image format.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected WebCaptureCommandSettingsElement mEntryS = null;
		public WebCaptureCommandSettingsElement EntryS
		{
			get
			{
				if (mEntryS == null) mEntryS = GetElement<WebCaptureCommandSettingsElement>(PdfKeys.S, false, null);
				return mEntryS;
			}
			set
			{
				mEntryS = SetElement<WebCaptureCommandSettingsElement>(PdfKeys.S, false, null, value);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Resets P and S so they are rebuilt from the current dictionary on the next read.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryP = null;
			mEntryS = null;
		}
	}

}
