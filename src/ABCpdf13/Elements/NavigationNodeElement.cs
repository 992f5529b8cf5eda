/*
 * Wraps a dictionary for one node in a doubly linked sequence. Each node holds two optional
 * actions, links to its next and previous nodes, a type name, and a duration. The actions and
 * links are fetched lazily and cached in fields until ClearCache resets them. Validate checks the
 * type value and validates each action and linked node with the same Validation, so following
 * EntryNext or EntryPrev reaches the node's neighbours.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class NavigationNodeElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryNA;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryPA;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NavigationNodeElement mEntryNext;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NavigationNodeElement mEntryPrev;

		public NavigationNodeElement()
		{
		}

		public NavigationNodeElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException("atom");
		}

		public NavigationNodeElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("obj");
		}

		public NavigationNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
		{
			// Only dictionary atoms are accepted, so binding anything else makes the atom and
			// object constructors throw.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<NavigationNodeElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
				// All six entries report PDF10 when the base returns None for them.
				if (entry == cq.from(K.gl)) return PDFVersion.PDF10;
				else if (entry == cq.from(K.fb)) return PDFVersion.PDF10;
				else if (entry == cq.from(K.h3)) return PDFVersion.PDF10;
				else if (entry == cq.from(K.fc)) return PDFVersion.PDF10;
				else if (entry == cq.from(K.fu)) return PDFVersion.PDF10;
				else if (entry == cq.from(K.az)) return PDFVersion.PDF10;
			return v;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(cq.from(K.gl));
				string entryType = EntryType;
				// Only a present type other than the single accepted name is reported, and an
				// absent type passes.
				if (entryType != cq.from(K.h4) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(cq.from(K.fb));
				ActionElement entryNA = EntryNA;
				// Both actions come from AutodetectFactory, so each is validated as whatever
				// concrete action type was detected.
				if (entryNA != null) entryNA.Validate(validation);
				validation.Start(cq.from(K.h3));
				ActionElement entryPA = EntryPA;
				if (entryPA != null) entryPA.Validate(validation);
				validation.Start(cq.from(K.fc));
				NavigationNodeElement entryNext = EntryNext;
				// The linked nodes are validated through this same method, so a neighbour's own
				// Start(this) call decides whether it is checked.
				if (entryNext != null) entryNext.Validate(validation);
				validation.Start(cq.from(K.fu));
				NavigationNodeElement entryPrev = EntryPrev;
				if (entryPrev != null) entryPrev.Validate(validation);
				validation.Start(cq.from(K.az));
				double? entryDur = EntryDur;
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

		// type=Name, enum=NavigationNodeTypes
		public string EntryType
		{
			get { return GetName(cq.from(K.gl)); }
			set { SetName(cq.from(K.gl), value); }
		}

		// type=Action
		public ActionElement EntryNA
		{
			get { return mEntryNA ?? (mEntryNA = GetElement<ActionElement>(cq.from(K.fb), false, ElementFactories.AutodetectFactory)); }
			set { mEntryNA = SetElement<ActionElement>(cq.from(K.fb), false, ElementFactories.AutodetectFactory, value); }
		}

		// type=Action
		public ActionElement EntryPA
		{
			get { return mEntryPA ?? (mEntryPA = GetElement<ActionElement>(cq.from(K.h3), false, ElementFactories.AutodetectFactory)); }
			set { mEntryPA = SetElement<ActionElement>(cq.from(K.h3), false, ElementFactories.AutodetectFactory, value); }
		}

		// type=NavigationNode
		public NavigationNodeElement EntryNext
		{
			// The links are created without a factory, unlike the action entries above, and cached
			// once read.
			get { return mEntryNext ??= GetElement<NavigationNodeElement>(cq.from(K.fc), false, null); }
			set { mEntryNext = SetElement<NavigationNodeElement>(cq.from(K.fc), false, null, value); }
		}

		// type=NavigationNode
		public NavigationNodeElement EntryPrev
		{
			get { return mEntryPrev ??= GetElement<NavigationNodeElement>(cq.from(K.fu), false, null); }
			set { mEntryPrev = SetElement<NavigationNodeElement>(cq.from(K.fu), false, null, value); }
		}

		// type=Float, min=0
		public double? EntryDur
		{
			// EntryDur is read directly from the dictionary each time and has no cached field.
			get { return GetReal(cq.from(K.az)); }
			set { SetReal(cq.from(K.az), value); }
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Resetting the four cached elements makes the next read of each property fetch it
			// again.
			mEntryNA = null;
			mEntryPA = null;
			mEntryNext = null;
			mEntryPrev = null;
		}
	}
}
