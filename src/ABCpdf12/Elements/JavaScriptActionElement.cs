/*
 * Wraps a JavaScript action dictionary whose JS entry may be either a text string or a text
 * stream. The EntryJS getter inspects the resolved entry to choose the wrapper. The setter chooses
 * how to store a value by its atom or runtime type. Validate requires S to equal JavaScript and
 * then validates the JS value, whichever form it takes.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class JavaScriptActionElement : ActionElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryJS;
		
		public JavaScriptActionElement() : base()
		{
			
		}

		public JavaScriptActionElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(CR.binErrorAtom);
		}
		
		public JavaScriptActionElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(CR.binErrorObj);
		}
		
		public JavaScriptActionElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			
			Create(relation.Host);
		}

		#region	clone and validate

		
		public override object Clone()
		{
			return WebAlvetor.ABCpdf12.Elements.Element.Clone<JavaScriptActionElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			
			entries.AddRange(new string[] {"S", "JS"});
		}


		public override PDFVersion GetEntryVersion(string entry)
		 {
		 	PDFVersion version = base.GetEntryVersion(entry);
		 	if (version != PDFVersion.None) return version;

			if (entry == "S") { version = PDFVersion.PDF10; }
			else if (entry == "JS") { version = PDFVersion.PDF10; }
			
			return version;
		}
		
		
		#region Validate

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				#region required entries

				validation.Start("S");
				{
					string value = EntryS;
					if (value == null) validation.ReportMissingRequiredEntry();
					// S must be present and be exactly JavaScript. Any other present value is
					// reported as incorrect.
					if (value != null && value != "JavaScript") validation.ReportIncorrectEntryValue(value);
				}
				#endregion
				
				{ 
					validation.Start("JS");
					Element value = EntryJS;
					if (value != null && value.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom)
					{
						// Reading Text forces the string to be decoded. Any exception this throws
						// is caught below and reported for this action.
						_ = ((WebAlvetor.ABCpdf12.Atoms.StringAtom) value.Atom).Text;
					}
					if (value != null) { value.Validate(validation); }
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
			
		}

		#endregion
		
		#endregion
		#region	properties
		
		public Element EntryJS
		{
			get
			{
				if (mEntryJS == null)
				{
					Atom entryAtom = this.DictAtom["JS"];
					Atom resolvedAtom = Host.Resolve(entryAtom);
					if (resolvedAtom != null)
					{
						// A string entry is wrapped as a plain Element around the entry atom as
						// stored in the dictionary, not around the resolved atom.
						if (resolvedAtom is WebAlvetor.ABCpdf12.Atoms.StringAtom)
						{
							mEntryJS = new Element(entryAtom, Host);
						}
						else // may be null, but this is from previous versions
						{
							mEntryJS = GetElement<TextStreamElement>("JS", true, (Factory)null);
						}
					}
				}
				return mEntryJS;
			}
			set
			{
				// String values are stored with the second SetElement argument false, while text
				// streams and other elements pass true. A null value is passed through with no
				// factory.
				if (value != null && value.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom)
				{
					mEntryJS = SetElement<Element>("JS", false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is TextStreamElement)
				{
					mEntryJS = SetElement<TextStreamElement>("JS", true, null, value as TextStreamElement);
				}
				else if (value != null)
				{
					mEntryJS = SetElement<Element>("JS", true, ElementFactories.AutodetectFactory, value);
				}
				else mEntryJS = SetElement<Element>("JS", false, null, null);
			}
		}
		
		#endregion
		#region misc
		
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the cache makes the next EntryJS read recheck whether JS is a string or a
			// stream.
			mEntryJS = null;
		}
		#endregion
	}
}
