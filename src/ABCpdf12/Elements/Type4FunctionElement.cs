using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Function Type 4.
	/// </summary>
	public class Type4FunctionElement : FunctionElement
	{
		#region Constructors and Disposer

		/// <summary>
		/// Creates an empty element which can assume the properties of any PDF Type 4 entry.
		/// </summary>
		public Type4FunctionElement() { Indirect = true; }
		/// <summary>
		/// Recreate an element from the underlying elemental atom.
		/// </summary>
		/// <param name="atom">The atom to use. See also <see cref="WebAlvetor.ABCpdf12.Element.Atom"/>.</param>
		/// <param name="host">The host object. See also <see cref="WebAlvetor.ABCpdf12.Element.Host"/>.</param>
		/// <exception cref="ArgumentException">The atom and host cannot be used to create an element of the correct type. For example, the atom is the wrong type.</exception>
		public Type4FunctionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(Constants.kNoAssign); }
		/// <summary>
		/// Recreate an element from the underlying Indirect Object. 
		/// If you have an ordinary <see cref="WebAlvetor.ABCpdf12.Atoms.Atom"/> then use <see cref="Atom.ToIndirectObject"/> first to get its <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject"/> to use. See also <see cref="Element.Object"/>.</param>
		/// <exception cref="ArgumentException">The indirect object cannot be used to create an element of the correct type. For example, the indirect object is the wrong type.</exception>
		public Type4FunctionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(Constants.kNoAssign); }
		/// <summary>
		/// Copy an element.
		/// </summary>
		/// <param name="relation">An element with the same host.</param>
		/// <param name="options">Whether to create the element as direct or indirect. See also <see cref="WebAlvetor.ABCpdf12.CreationOptions"/>.</param>
		public Type4FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		#endregion Constructors and Disposer

		#region Implementation

		/// <summary>
		/// Creating a fresh element always backs it with a new stream object in the host's soup,
		/// because a Type 4 function keeps its program in the stream data.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
		/// <summary>
		/// Assignment succeeds only when the base accepts the atom and the resolved object is a
		/// stream; a plain dictionary is rejected, so the atom and object constructors throw for
		/// it.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Object is StreamObject);
		}
		public override Object Clone()
		{
			return Clone<Type4FunctionElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Constants.kFunctionType,
			});
		}
		/// <summary>
		/// Lookup order is the base class, then the stream dictionary, then this type's own
		/// entries; the first answer other than Unknown wins.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			StreamElement streamElement = StreamElement;
			if (streamElement != null) {
				ver = streamElement.GetEntryVersion(entry);
				if (ver != PDFVersion.Unknown) return ver;
			}
			// FunctionType is the only entry this type adds, and it dates from PDF 1.0.
			if (entry == Constants.kFunctionType) ver = PDFVersion.PDF10;
			return ver;
		}
		/// <summary>
		/// Validation reports problems into the validation object instead of throwing; any
		/// exception is reported against this element, and Finish always runs.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try {
				// Start returning false means this element should not be validated now, and the
				// finally block still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set only after the base has validated and is always cleared
				// in the finally block, so it never outlives the call.
				ValidationContext = validation;
				StreamElement streamElement = StreamElement;
				if (streamElement != null) streamElement.Validate(validation);
				// With no stream there is no program, so it is reported as a missing required
				// entry.
				if (streamElement == null) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.kFunctionType); 
				int? entryFunctionType = EntryFunctionType;
				if (!entryFunctionType.HasValue) validation.ReportMissingRequiredEntry();
				// Any FunctionType other than 4 is reported with the value as found, for example
				// 2.
				if (entryFunctionType.HasValue && entryFunctionType != 4) validation.ReportIncorrectEntryValue(entryFunctionType.ToString());
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Implementation

		#region Public Properties

		public StreamElement StreamElement
		{
			get { return GetStreamElement(); }
		}
		
		#endregion Public Properties

		#region Caching

		public override void ClearCache()
		{
			base.ClearCache();
		}

		#endregion Caching
	}
}
