using WebAlvetor.ABCpdf12.Atoms;
using System;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Abstract callback class inherited by validation implementations.
	/// </summary>
	public abstract class Validation
	{
		/// <summary>
		/// Signals that an element has started processing.
		/// </summary>
		/// <param name="element">Element that started processing.</param>
		/// <returns>False if element has already successfully validated and is indirect, typically meaning the wrapper
		/// should skip validation.</returns>
		public abstract bool Start(Element element);
		/// <summary>
		/// Signals that an entry has started processing.
		/// </summary>
		public abstract void Start(string entry);
		/// <summary>
		/// Signals that an array item has started processing.
		/// </summary>
		public abstract void Start(int index);
		/// <summary>
		/// Signals that it is finished processing an element.
		/// </summary>
		/// <param name="element">Element that finished processing.</param>
		public abstract void Finish(Element element);
		/// <summary>
		/// Notifies that a RefAtom has been encountered.
		/// </summary>
		/// <param name="refAtom">RefAtom encountered.</param>
		public abstract void Seen(RefAtom refAtom);
		/// <summary>
		/// Reports that an invalid PDFVersion was detected for an entry.
		/// </summary>
		/// <param name="entry">Name of entry being processed.</param>
		/// <param name="version">Invalid PDFVersion.</param>
		public abstract void ReportEntryVersion(string entry, PDFVersion version);
		/// <summary>
		/// Reports that an unknown entry name was detected.
		/// </summary>
		/// <param name="entry">Name of entry being processed.</param>
		public abstract void ReportUnknownEntryName(string entry);
		/// <summary>
		/// Reports that an incorrect entry value was detected.
		/// </summary>
		/// <param name="value">Entry's value.</param>
		public abstract void ReportIncorrectEntryValue(string value);
		/// <summary>
		/// Report that a required entry was missing.
		/// </summary>
		public abstract void ReportMissingRequiredEntry();
		/// <summary>
		/// Reports that an Element was not an indirect object.
		/// </summary>
		public abstract void ReportNotIndirectObject();
		/// <summary>
		/// Reports that an Element had an incorrect type within an array.
		/// </summary>
		/// <param name="expectedType">Expected type.</param>
		/// <param name="actualType">Actual type.</param>
		/// <param name="atom">Type as an Atom.</param>
		public abstract void ReportIncorrectItemType(string expectedType, string actualType, Atom atom);
		/// <summary>
		/// Reports that an Element had an incorrect number of entries within an array.
		/// </summary>
		/// <param name="expected">Expected number.</param>
		/// <param name="found">Actual number.</param>
		public abstract void ReportIncorrectNumberOfEntries(int expected, int found);
		/// <summary>
		/// Reports that an Element being processed caused an unexpected exception.
		/// </summary>
		/// <param name="element">Element being processed.</param>
		/// <param name="ex">Exception that was encountered.</param>
		public abstract void ReportException(Element element, Exception ex);
		/// <summary>
		/// Reports that an Element's structure contains a recursive structure.
		/// </summary>
		public abstract void ReportRecursiveStructure();
	}
}
