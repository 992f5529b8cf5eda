using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Defines the <see cref="JavaScriptActionElement"/> class, for use with the <see cref="ActionElement"/>.
	/// </summary>
	public class JavaScriptActionElement : ActionElement
	{
		#region Members

		/// <summary>
		/// Holds either a plain element over a string atom or a text stream wrapper, depending on
		/// how JS is stored.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryJS;

		#endregion

		#region Constructors

		/// <summary>
		/// Create an <see cref="JavaScriptActionElement"/> instance.
		/// </summary>
		public JavaScriptActionElement()
			: base()
		{
		}

		/// <summary>
		/// Create an <see cref="JavaScriptActionElement"/> for <paramref name="atom"/> in <paramref name="host"/>.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public JavaScriptActionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(AtomAssignExceptionMessage);
		}

		/// <summary>
		/// Create an <see cref="JavaScriptActionElement"/> from <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj"></param>
		public JavaScriptActionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(ObjectAssignExceptionMessage);
		}

		/// <summary>
		/// Create an <see cref="JavaScriptActionElement"/> to relate to <paramref name="relation"/>, using creation <paramref name="options"/>.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options"></param>
		public JavaScriptActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Return a copy of this element. If <see cref="Element.Indirect"/> is <see langword="true"/>, a new indirect object is generated. Object hierarchies are not deep copied.
		/// </summary>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		// required entries
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The action type S and the script JS are both required for a JavaScript action.
			entries.AddRange(new string[] { Entries.Action.S, Entries.Action.JS });
		}

		// min version
		public override PDFVersion GetEntryVersion(string entry)
		{
			if (base.GetEntryVersion(entry) != PDFVersion.NoVersion)
				return base.GetEntryVersion(entry);

			switch (entry)
			{
				case Entries.Action.S: return PDFVersion.PDF10;
				case Entries.Action.JS: return PDFVersion.PDF10;
			}

			return PDFVersion.NoVersion;
		}

		/// <summary>
		/// Validates the <see cref="Element"/> and potentially its entire branch by calling the <see cref="Element.Validate(Validation.Validation)"/> to all 
		/// child <see cref="Element"/>s. Errors and exceptions are registered with the <paramref name="validation"/> and the <see cref="ValidationContext"/> is set 
		/// to <paramref name="validation"/> for the duration of the validation. Validation is considered from the version supported by the attached <see cref="Document"/>; 
		/// if these two versions do not agree then an error will be registered.
		/// </summary>
		/// <param name="validation"></param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips validation of this action; the finally block still pairs it
				// with Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				//
				// validate subtype
				//
				validation.Start(Entries.Action.S);
				string s = EntryS;
				if (s == null)
					validation.ReportMissingRequiredEntry();

				// A present S that is not the JavaScript subtype is reported as incorrect; a
				// missing S was reported just above.
				if (s != SubtypeJavaScript && s != null)
					validation.ReportIncorrectEntryValue(s);

				//
				// validate JS
				//
				validation.Start(Entries.Action.JS);
				var js = EntryJS;
				if (js != null && js.Atom is StringAtom)
				{
					string text = ((StringAtom)js.Atom).Text;
				}
				if (js != null)
				{
					// Whether JS is a string or a stream, the element itself is validated after
					// the optional string check.
					js.Validate(validation);
				}
			}
			catch (Exception e)
			{
				// Exceptions are recorded against this action rather than thrown, so validation
				// continues elsewhere.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entry Properties

		/// <summary>
		/// Gets or sets the object at <see cref="Entries.Action.JS"/> in the PDF object as a <see cref="Element"/>, or null if not present.
		/// </summary>
		/// <value>A string or stream containing the JavaScript script to be executed.</value>
		/// <remarks>If the element does not exist, an empty <see cref="Element"/> is created and the parent object is flagged as having been modified.</remarks>
		public Element EntryJS
		{
			get
			{
				if (mEntryJS == null)
				{
					var atom = DictAtom[Entries.Action.JS];
					// JS may be an indirect reference, so it is resolved before deciding between a
					// string and a stream.
					var obj = Host.Resolve(atom);
					if (obj != null)
					{
						// A string keeps the unresolved atom, so an indirect reference is still
						// wrapped as given; other values are read as a text stream.
						if (obj is StringAtom)
							mEntryJS = new Element(atom, Host);
						else
							mEntryJS = GetElement<TextStreamElement>(Entries.Action.JS, true, null);
					}
				}

				return mEntryJS;
			}

			set
			{
				// A string value is stored without the indirect flag, while streams and other
				// elements are set with it.
				if (value != null && value.Atom is StringAtom)
					mEntryJS = SetElement<Element>(Entries.Action.JS, false, ElementFactories.AutodetectFactory, value);
				else if (value is TextStreamElement)
					mEntryJS = SetElement(Entries.Action.JS, true, null, value as TextStreamElement);
				else if (value != null)
					mEntryJS = SetElement(Entries.Action.JS, true, ElementFactories.AutodetectFactory, value);
				else
					mEntryJS = SetElement<Element>(Entries.Action.JS, false, null, null);
			}
		}

		#endregion

		#region Cache Methods

		/// <summary>
		/// Clear cached <see cref="Element"/> objects, assignments will be refreshed from <see cref="Element.Atom"/> if required.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			mEntryJS = null;
		}
		#endregion
	}
}
