/*
 * Models a dictionary element whose only typed entry is Type, expected to be TransformParams when
 * present. Assign accepts an atom only when the base assignment succeeds and the resulting Atom is
 * a DictAtom, so the atom-and-host constructor throws for any other kind of atom. Validate checks
 * only the Type value, bracketed by Start and Finish, and does not report a missing Type.
 */
using System;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public partial class TransformParametersElement : Element
	{
		/// <summary>
		/// Indirect is not set here, so the base class value stands unless the relation
		/// constructor's CreationOptions override it.
		/// </summary>
		public TransformParametersElement()
		{
		}
		public TransformParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Names.ExceptionElementParse);
		}
		public TransformParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Names.ExceptionObjectParse);
		}
		public TransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#region Element
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The && short-circuits, so the DictAtom test runs only after base.Assign succeeds. An
			// array or number atom makes this return false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion
		#region ICloneable
		public override System.Object Clone()
		{
			return Element.Clone<TransformParametersElement>(this, Indirect);
		}
		#endregion
		#region Element
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch(entry)
			{
				case Names.Key_Type:
					return PDFVersion.PDF10;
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
				// 'Type'
				validation.Start(Names.Key_Type);
				// Only a Type that is present and differs from TransformParams is reported. Null
				// passes without a report because Type is optional.
				string _entryType = EntryType;
				// TransformParams
				if (_entryType != Names.Value_TransformParams && _entryType != null)
					validation.ReportIncorrectEntryValue(_entryType);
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
		/// <summary>
		/// <para>
		/// The type of PDF object that this dictionary describes; if present, shall be TransformParams.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Optional.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// <list type="bullet">
		/// <item><description><para>TransformParams</para></description></item>
		/// </list>
		/// </para>
		/// </remarks>
		public string EntryType
		{
			get { return GetName(Names.Key_Type); }
			set { SetName(Names.Key_Type, value); }
		}
		#endregion
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
