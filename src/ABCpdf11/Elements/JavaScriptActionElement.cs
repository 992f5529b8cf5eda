/*
 * Wraps a JavaScript action dictionary. It checks that S is the name JavaScript and exposes the JS
 * entry, which may hold either a string or a text stream. The getter inspects the resolved entry
 * to choose a wrapper and caches the result until ClearCache. The setter chooses how to store a
 * value from its runtime type.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Diagnostics;
	using System.Text;

	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	public class JavaScriptActionElement : ActionElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryJS;

		public JavaScriptActionElement() : base()
		{
		}
		public JavaScriptActionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Helpers.GetString("CannotCreateWithAtom"));
		}
		public JavaScriptActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Helpers.GetString("CannotCreateWithObject"));
		}
		public JavaScriptActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<JavaScriptActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"S",
				"JS",
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			switch (entry)
			{
			case "S":
				ret = PDFVersion.PDF10;
				break;
			case "JS":
				ret = PDFVersion.PDF10;
				break;
			}
			return ret;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("S");
				var entryS = EntryS;
				// A missing S is reported once, because the equality check skips null. Any other
				// name, such as URI, is reported as an incorrect value.
				if (entryS == null) validation.ReportMissingRequiredEntry();
				// name
				if (entryS != "JavaScript" && entryS != null) validation.ReportIncorrectEntryValue(entryS);

				validation.Start("JS");
				var entryJS = EntryJS;
				// required
				if (entryJS == null) validation.ReportMissingRequiredEntry();
				if (entryJS != null && entryJS.Atom is StringAtom) {var text = ((StringAtom)entryJS.Atom).Text;};
				// string|stream
				// stream|string, not StringElement
				if (entryJS != null) entryJS.Validate(validation);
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

		public Element EntryJS
		{
			get
			{
				// The entry is resolved only to test its kind. A string gets a plain Element built
				// on the unresolved atom, and any other value is read as a TextStreamElement.
				if (mEntryJS == null)
				{
					var entryJSAtom = DictAtom[@"JS"];
					var atom = Host.Resolve(entryJSAtom);
					if (atom != null)
					{
						if (atom is StringAtom) mEntryJS = new Element(entryJSAtom, Host);
						else mEntryJS = GetElement<TextStreamElement>(@"JS", true, null);
					}
				}
				return mEntryJS;
			}
			set
			{
				// A value whose atom is a string is stored through the autodetect factory with the
				// flag false. A TextStreamElement uses the typed overload with true. Null reaches
				// the last branch.
				if (value != null && value.Atom is StringAtom) mEntryJS = SetElement<Element>(@"JS", false, ElementFactories.AutodetectFactory, value);
				else if (value is TextStreamElement) mEntryJS = SetElement<TextStreamElement>(@"JS", true, null, value as TextStreamElement);
				else if (value != null) mEntryJS = SetElement<Element>(@"JS", true, ElementFactories.AutodetectFactory, value);
				else mEntryJS = SetElement<Element>(@"JS", false, null, null);
			}
		}

		/// <summary>
		/// Drops the cached JS wrapper after the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryJS = null;
		}
	}
}
