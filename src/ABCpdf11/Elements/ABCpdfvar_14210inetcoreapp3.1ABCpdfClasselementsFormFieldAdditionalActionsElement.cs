using System.Collections.Generic;

#pragma warning disable 1591 // missing XML comment

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary><para>FormFieldAdditionalActionsElement wraps the form field additional actions element.</para></summary>
	public class FormFieldAdditionalActionsElement : Element
	{
		/// <summary>Cache for EntryK.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryK;
		/// <summary>Cache for EntryF.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryF;
		/// <summary>Cache for EntryV.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryV;
		/// <summary>Cache for EntryC.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryC;
		/// <summary>Creates a new instance of the wrapper.</summary>
		public FormFieldAdditionalActionsElement()
		{}
		/// <summary>Creates a wrapper from a given <link WebAlvetor.ABCpdf11.Atoms.Atom, atom> and <link WebAlvetor.ABCpdf11.Objects.IndirectObject, host>.</summary>
		public FormFieldAdditionalActionsElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			// The atom must be a dictionary, otherwise construction fails.
			if (!Assign(atom, host))
				throw new System.ArgumentException("Incorrect atom or host");
		}
		/// <summary>Creates a wrapper from a given <link WebAlvetor.ABCpdf11.Objects.IndirectObject, obj>.</summary>
		public FormFieldAdditionalActionsElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException("Incorrect indirect object");
		}
		/// <summary>Creates a wrapper from a given relation.</summary>
		public FormFieldAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Unlike the font wrappers, the parameterless constructor leaves Indirect at its base
			// default, so Default keeps that setting.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <exclude />
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			// Rejects anything but a dictionary atom.
			if (!base.Assign(atom, host))
				return false;
			if (!(Atom is Atoms.DictAtom))
				return false;
			return true;
		}
		/// <exclude />
		public override object Clone()
		{
			return Element.Clone<FormFieldAdditionalActionsElement>(this, Indirect);
		}
		/// <summary>
		///  Returns the version of PDF that added or removed the given entry.
		/// </summary>
		/// <param name="entry">Dictionary entry name.</param>
		public override WebAlvetor.ABCpdf11.PDFVersion GetEntryVersion(string entry)
		{
			WebAlvetor.ABCpdf11.PDFVersion retval = base.GetEntryVersion(entry);
			// Base entries take priority; all four trigger entries here were added in PDF 1.3.
			if (retval != 0)
				return retval;
			switch (entry)
			{
				case "K": retval = PDFVersion.PDF13; break;
				case "F": retval = PDFVersion.PDF13; break;
				case "V": retval = PDFVersion.PDF13; break;
				case "C": retval = PDFVersion.PDF13; break;
			}
			// Names other than K, F, V and C return zero.
			return retval;
		}

		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				// None of the four entries is required; a false Start skips the checks while
				// Finish still runs.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext=validation;
				#region K
				validation.Start("K");
				// Each action is validated only when present; absent triggers produce no report.
				var el=EntryK;
				if (el!=null)
					el.Validate(validation);
				#endregion
				#region F
				validation.Start("F");
				var el2=EntryF;
				if (el2!=null)
					el2.Validate(validation);
				#endregion
				#region V
				validation.Start("V");
				var el3=EntryV;
				if (el3!=null)
					el3.Validate(validation);
				#endregion
				#region C
				validation.Start("C");
				var el4=EntryC;
				if (el4!=null)
					el4.Validate(validation);
				#endregion
			}
			catch (System.Exception exception)
			{
				// An exception while reading or validating an action is recorded against this
				// element.
				validation.ReportException(this,exception);
			}
			finally
			{
				// The context is cleared on every exit path, including early return and exception.
				ValidationContext=null;validation.Finish(this);
			}
		}

		#region Entries
		/// <summary>Gets/sets the K parameter (see the PDF manual for more details).</summary>
		public JavaScriptActionElement EntryK{get{if (mEntryK==null) mEntryK=GetElement<JavaScriptActionElement>("K",false,null);return mEntryK;}set{mEntryK=SetElement<JavaScriptActionElement>("K",false,null,value);}}
		/// <summary>Gets/sets the F parameter (see the PDF manual for more details).</summary>
		public JavaScriptActionElement EntryF{get{if (mEntryF==null) mEntryF=GetElement<JavaScriptActionElement>("F",false,null);return mEntryF;}set{mEntryF=SetElement<JavaScriptActionElement>("F",false,null,value);}}
		/// <summary>Gets/sets the V parameter (see the PDF manual for more details).</summary>
		public JavaScriptActionElement EntryV{get{if (mEntryV==null) mEntryV=GetElement<JavaScriptActionElement>("V",false,null);return mEntryV;}set{mEntryV=SetElement<JavaScriptActionElement>("V",false,null,value);}}
		/// <summary>Gets/sets the C parameter (see the PDF manual for more details).</summary>
		public JavaScriptActionElement EntryC{get{if (mEntryC==null) mEntryC=GetElement<JavaScriptActionElement>("C",false,null);return mEntryC;}set{mEntryC=SetElement<JavaScriptActionElement>("C",false,null,value);}}
		#endregion

		/// <summary>Resets internal caches. Any newly added child elements must be cleared here.</summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Clears the four cached action wrappers so they are re-read from the dictionary on
			// next access.
			mEntryK=null;
			mEntryF=null;
			mEntryV=null;
			mEntryC=null;
		}
	}
}
