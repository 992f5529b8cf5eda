/*
 * Models a launch action whose file specification and three platform-specific entries are cached
 * in fields on first read, while the new-window flag is read through on each access. Setters write
 * to the underlying object and keep whatever SetElement returns as the cached value. ClearCache
 * empties all four fields so later reads go back to the object. Validate checks the action type
 * value, recurses into the file specification and the Windows entry, and only marks the Mac and
 * Unix entries as seen by reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
namespace WebAlvetor.ABCpdf13.Elements
{
	public class LaunchActionElement : ActionElement
	{
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;

		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryWin;

		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMac;

		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryUnix;

		
		public FileSpecificationElement EntryF
		{
			get
			{
				// The field is filled only when the lookup returns non-null, so an absent entry is
				// looked up again on every read.
				if (this.mEntryF == null)
				{
					this.mEntryF = this.GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
				}
				return this.mEntryF;
			}
			set
			{
				this.mEntryF = this.SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		
		public Element EntryWin
		{
			get
			{
				if (this.mEntryWin == null)
				{
					this.mEntryWin = this.GetElement<Element>(am.bkh(-420794659), false, null);
				}
				return this.mEntryWin;
			}
			set
			{
				this.mEntryWin = this.SetElement<Element>(am.bkh(-420794659), false, null, value);
			}
		}

		
		public Element EntryMac
		{
			get
			{
				if (this.mEntryMac == null)
				{
					this.mEntryMac = this.GetElement<Element>(am.bkh(-420757874), false, null);
				}
				return this.mEntryMac;
			}
			set
			{
				this.mEntryMac = this.SetElement<Element>(am.bkh(-420757874), false, null, value);
			}
		}

		
		public Element EntryUnix
		{
			get
			{
				if (this.mEntryUnix == null)
				{
					this.mEntryUnix = this.GetElement<Element>(am.bkh(-420757884), false, null);
				}
				return this.mEntryUnix;
			}
			set
			{
				this.mEntryUnix = this.SetElement<Element>(am.bkh(-420757884), false, null, value);
			}
		}

		
		public bool? EntryNewWindow
		{
			get
			{
				return this.GetBool(am.bkh(-420793000));
			}
			set
			{
				this.SetBool(am.bkh(-420793000), value);
			}
		}

		
		public LaunchActionElement()
		{
		}

		
		public LaunchActionElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!base.Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		
		public LaunchActionElement(Objects.IndirectObject obj) : this()
		{
			if (!base.Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		
		public LaunchActionElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this()
		{
			switch (options)
			{
			case Element.CreationOptions.Indirect:
				this.Indirect = true;
				break;
			case Element.CreationOptions.Direct:
				this.Indirect = false;
				break;
			}
			this.Create(relation.Host);
		}

		
		public override object Clone()
		{
			return Element.Clone<LaunchActionElement>(this, this.Indirect);
		}

		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Appends the type key and the file specification key after whatever the base class
			// already listed.
			entries.AddRange(new string[]
			{
				am.bkh(-420750033),
				am.bkh(-420757864)
			});
		}

		
		public override Validation.PDFVersion GetEntryVersion(string entry)
		{
			Validation.PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != 0)
			{
				return entryVersion;
			}
			// Reached only when the base class returns 0. The keys behind EntryWin, EntryMac and
			// EntryUnix get PDF10 combined with the PDF20Deprecated flag, EntryNewWindow's key
			// gets PDF12, and any unlisted key stays 0.
			if (entry == am.bkh(-420750033))
			{
				entryVersion = Validation.PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420757864))
			{
				entryVersion = Validation.PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420794659))
			{
				entryVersion = (Validation.PDFVersion.PDF10 | Validation.PDFVersion.PDF20Deprecated);
			}
			else if (entry == am.bkh(-420757874))
			{
				entryVersion = (Validation.PDFVersion.PDF10 | Validation.PDFVersion.PDF20Deprecated);
			}
			else if (entry == am.bkh(-420757884))
			{
				entryVersion = (Validation.PDFVersion.PDF10 | Validation.PDFVersion.PDF20Deprecated);
			}
			else if (entry == am.bkh(-420793000))
			{
				entryVersion = Validation.PDFVersion.PDF12;
			}
			return entryVersion;
		}

		
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					this.ValidationContext = validation;
					validation.Start(am.bkh(-420750033));
					string entryS = this.EntryS;
					if (entryS == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					// A present value that differs from the one accepted string is reported as
					// incorrect. Null is excluded because the missing-entry case was already
					// reported just above, so one absent value yields one report, not two.
					if (entryS != am.bkh(-420743979) && entryS != null)
					{
						validation.ReportIncorrectEntryValue(entryS);
					}
					validation.Start(am.bkh(-420757864));
					FileSpecificationElement entryF = this.EntryF;
					if (entryF != null)
					{
						entryF.Validate(validation);
					}
					validation.Start(am.bkh(-420794659));
					Element entryWin = this.EntryWin;
					if (entryWin != null)
					{
						entryWin.Validate(validation);
					}
					validation.Start(am.bkh(-420757874));
					Element entryMac = this.EntryMac;
					// Unlike the Windows entry, these two are not validated recursively; their
					// references are only registered with the validation context so they count as
					// seen.
					if (entryMac != null && this.ValidationContext != null)
					{
						this.ValidationContext.Seen(entryMac.Ref);
					}
					validation.Start(am.bkh(-420757884));
					Element entryUnix = this.EntryUnix;
					if (entryUnix != null && this.ValidationContext != null)
					{
						this.ValidationContext.Seen(entryUnix.Ref);
					}
					validation.Start(am.bkh(-420793000));
					bool? entryNewWindow = this.EntryNewWindow;
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Clearing the context in finally resets it even when Start returns false or an
				// exception was reported, and Finish always closes the scope opened by
				// Start(this).
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryF = null;
			this.mEntryWin = null;
			this.mEntryMac = null;
			this.mEntryUnix = null;
		}
	}
}
