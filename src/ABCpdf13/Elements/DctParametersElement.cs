/*
 * Presents a parameters dictionary as a typed element that adds one entry of its own, a nullable
 * integer exposed as EntryColorTransform. GetEntryVersion adds that key to the base version map,
 * and Validate checks that its value lies in 0..1.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using am = WebAlvetor.ABCpdf13.Internal.Internal.AutomaticResourceManager;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class DctParametersElement : ParameterElement
	{
		#region Construction
		/// <summary>
		/// Sets no indirect flag, unlike D3DViewElement, so the relation constructor changes it
		/// only for explicit Indirect or Direct options.
		/// </summary>
		public DctParametersElement() { }

		public DctParametersElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		public DctParametersElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		
		public DctParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region ICloneable
		public override object Clone() { return Clone(this, Indirect); }
		#endregion
		#region Internal methods
		/// <summary>
		/// Base answers win. The single key added here needs PDF10, and anything else gives None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion baseVersion = base.GetEntryVersion(entry);
			if (baseVersion != PDFVersion.None) return baseVersion;
			if (entry == am.bkh(-420792055)) return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420792055));
				int? ELNCT = EntryColorTransform;
				// These are lifted comparisons, so an absent entry passes. For example, 0 and 1
				// pass, while -1 or 2 is reported.
				if (ELNCT < 0 || ELNCT > 1) validation.ReportIncorrectEntryValue(ELNCT.ToString());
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
		#endregion
		#region Typed entries
		public int? EntryColorTransform { get { return GetNum(am.bkh(-420792055)); } set { SetNum(am.bkh(-420792055), value); } }
		#endregion
		#region Cleanup
		/// <summary>
		/// Adds nothing to the base cleanup, because EntryColorTransform reads the atom each time
		/// and nothing is cached here.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
		#endregion
	}
}
