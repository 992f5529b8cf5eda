/*
 * Models a text markup annotation dictionary whose Subtype must be one of four markup kinds and
 * whose QuadPoints array is required. The EntryQuadPoints getter loads the array lazily into
 * mEntryQuadPoints, its setter replaces it and ClearCache drops it. Validate relies on that getter
 * having filled the field before it attaches the validation context to the array. Validation runs
 * the base checks first, then Subtype, QuadPoints and IT, and reports any exception through the
 * Validation object instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public partial class TextMarkupAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Cached wrapper for the QuadPoints array. Null means it has not been loaded yet or has
		/// been cleared, and the next EntryQuadPoints read rebuilds it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<double> mEntryQuadPoints;
		public TextMarkupAnnotationElement()
		{
			Indirect = true;
		}
		public TextMarkupAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Names.ExceptionElementParse);
		}
		public TextMarkupAnnotationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Names.ExceptionObjectParse);
		}
		public TextMarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#region ICloneable
		public override System.Object Clone()
		{
			return Element.Clone<TextMarkupAnnotationElement>(this, Indirect);
		}
		#endregion
		#region Element
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[]{Names.Key_Subtype, Names.Key_QuadPoints});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch(entry)
			{
				case Names.Key_Subtype:
					return PDFVersion.PDF10;
				case Names.Key_QuadPoints:
					return PDFVersion.PDF10;
				case Names.Key_IT:
					return PDFVersion.PDF16;
				default:
				break;
			}
			return PDFVersion.None;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// 'Subtype'
				validation.Start(Names.Key_Subtype);
				string _entrySubtype = EntrySubtype;
				// A missing Subtype is reported once, as missing. The null guard in the next test
				// keeps it from also being reported as an incorrect value.
				if (_entrySubtype == null)
					validation.ReportMissingRequiredEntry();
				// Highlight
				// Underline
				// Squiggly
				// StrikeOut
				if (_entrySubtype != Names.Value_Highlight && _entrySubtype != Names.Value_Underline && _entrySubtype != Names.Value_Squiggly && _entrySubtype != Names.Value_StrikeOut && _entrySubtype != null)
					validation.ReportIncorrectEntryValue(_entrySubtype);
				// 'QuadPoints'
				validation.Start(Names.Key_QuadPoints);
				IList<double> _entryQuadPoints = EntryQuadPoints;
				if (_entryQuadPoints == null)
					validation.ReportMissingRequiredEntry();
				// A non-null result came from the getter, which stored the same object in
				// mEntryQuadPoints, so the field can be dereferenced below.
				if (_entryQuadPoints != null)
				{
					int _entryQuadPointsCount = _entryQuadPoints.Count;
					try
					{
						mEntryQuadPoints.ValidationContext = ValidationContext;
						for (int _entryQuadPointsIndex = 0; _entryQuadPointsIndex < _entryQuadPointsCount; _entryQuadPointsIndex++)
						{
							var _entryQuadPointsItem = _entryQuadPoints[_entryQuadPointsIndex];
						}
					}
					finally
					{
						// This runs in finally, so the array does not keep the context after an
						// item read throws. The outer catch then reports that exception.
						mEntryQuadPoints.ValidationContext = null;
					}
				}
				// 'IT'
				validation.Start(Names.Key_IT);
				string _entryIT = EntryIT;
			}
			catch(Exception e)
			{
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
		public IList<double> EntryQuadPoints
		{
			get
			{
				// Loaded on first access with false as the second argument and numeric atoms as
				// the element type. Later reads return the cached object until ClearCache or the
				// setter replaces it.
				if (mEntryQuadPoints == null)
					mEntryQuadPoints = base.GetAtomicArrayElement<double>(Names.Key_QuadPoints, false, AtomicTypes.Numbers);
				return mEntryQuadPoints;
			}
			set { mEntryQuadPoints = base.SetAtomicArrayElement<double>(Names.Key_QuadPoints, AtomicTypes.Numbers, mEntryQuadPoints, value); }
		}
		/// <summary>
		/// <para>
		/// A name describing the intent of the markup annotation.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional; PDF 1.6.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// <list type="bullet">
		/// <item><description><para>HighlightText</para></description></item>
		/// <item><description><para>SquigglyTextEdit</para></description></item>
		/// <item><description><para>UnderlineText</para></description></item>
		/// </list>
		/// </para>
		/// </remarks>
		public override string EntryIT
		{
			get { return GetName(Names.Key_IT); }
			set { SetName(Names.Key_IT, value); }
		}
		#endregion
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached array makes the next EntryQuadPoints read fetch it again from
			// the dictionary.
			mEntryQuadPoints = null;
		}
	}
}
