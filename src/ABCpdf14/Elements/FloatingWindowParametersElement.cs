/*
 * Wraps a PDF dictionary of floating-window parameters as a typed element, and each property reads
 * or writes one dictionary key. The constructors either attach to an existing atom or indirect
 * object, throwing ArgumentException when Assign refuses it, or create a new dictionary in a
 * related element's host. The array entries D and TT are cached in fields on first read and
 * dropped by ClearCache, while the scalar entries are fetched from the dictionary on every access.
 * Validate walks the keys in turn and reports a wrong Type name, a missing or wrongly sized D, and
 * negative D values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class FloatingWindowParametersElement : Element
	{
		#region constructors

		public FloatingWindowParametersElement()
			: base()
		{
		}

		/// <summary>
		/// Throws when Assign returns false, which includes the case where the base assignment
		/// succeeds but the atom is not a dictionary.
		/// </summary>
		public FloatingWindowParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Utility.InvalidAssignment);
			}
		}

		public FloatingWindowParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Utility.InvalidAssignment);
			}
		}

		/// <summary>
		/// Default leaves Indirect as the base constructor set it, and Indirect or Direct overrides
		/// it before Create runs. A null relation throws on relation.Host.
		/// </summary>
		public FloatingWindowParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		#endregion

		#region overrides

		/// <summary>
		/// The &amp;&amp; short-circuits, so Atom is only inspected after the base assignment has
		/// succeeded.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Passes the current Indirect setting, so the copy is requested in the same direct or
		/// indirect form.
		/// </summary>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		/// <summary>
		/// Mutates the caller's list in place, adding D after whatever the base class listed.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "D" });
		}

		/// <summary>
		/// The base class answers first, and the local table is consulted only when it gives
		/// PDFNone. The nine listed keys map to PDF10, and any other key, such as "X", stays
		/// PDFNone.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDFNone)
			{
				return version;
			}
			switch (entry)
			{
				case "Type":
				case "D":
				case "RT":
				case "P":
				case "O":
				case "T":
				case "UC":
				case "R":
				case "TT":
					version = PDFVersion.PDF10;
					break;
			}
			return version;
		}

		#endregion

		#region operations

		/// <summary>
		/// When Start returns false the method returns at once, yet the finally block still runs
		/// Finish. Exceptions are reported through ReportException instead of propagating, and
		/// ValidationContext is cleared on every exit.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				#region Type
				validation.Start("Type");
				string _EntryType = EntryType;
				// An absent Type (null) is accepted; only a present value other than FWParams is
				// reported.
				if ((_EntryType != "FWParams") && (_EntryType != null))
				{
					validation.ReportIncorrectEntryValue(_EntryType);
				}
				#endregion

				#region D
				validation.Start("D");
				IList<int> _EntryD = EntryD;
				if (_EntryD == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (_EntryD != null)
				{
					int i, Count;
					Count = _EntryD.Count;
					// A wrong count does not stop the item loop. For example, [3, -1, 5] reports
					// the count of 3 against 2 and also reports -1.
					if (Count != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, Count);
					}
					try
					{
						// Reading EntryD above filled mEntryD, so the field is set here. The
						// context is lent for the item reads and withdrawn in finally even if a
						// read throws.
						this.mEntryD.ValidationContext = ValidationContext;
						for (i = 0; i < Count; i++)
						{
							int o = _EntryD[i];
							if (o < 0)
							{
								validation.ReportIncorrectEntryValue(o.ToString());
							}
						}
					}
					finally
					{
						this.mEntryD.ValidationContext = null;
					}
				}
				#endregion

				#region RT
				// RT, P, O, T, UC and R are only read, with no value rule. A read that throws is
				// caught by the outer handler.
				validation.Start("RT");
				int? _EntryRT = EntryRT;
				#endregion

				#region P
				validation.Start("P");
				int? _EntryP = EntryP;
				#endregion

				#region O
				validation.Start("O");
				int? _EntryO = EntryO;
				#endregion

				#region T
				validation.Start("T");
				bool? _EntryT = EntryT;
				#endregion

				#region UC
				validation.Start("UC");
				bool? _EntryUC = EntryUC;
				#endregion

				#region R
				validation.Start("R");
				int? _EntryR = EntryR;
				#endregion

				#region TT
				validation.Start("TT");
				// This local shadows the field of the same name, so the try block uses
				// this.mEntryTT to reach the cached field.
				IList<string> mEntryTT = EntryTT;
				if (mEntryTT != null)
				{
					int i, Count;
					Count = mEntryTT.Count;
					try
					{
						this.mEntryTT.ValidationContext = ValidationContext;
						for (i = 0; i < Count; i++)
						{
							string _EntryTTi = mEntryTT[i];
						}
					}
					finally
					{
						this.mEntryTT.ValidationContext = null;
					}
				}
				#endregion
			}
			catch (Exception e)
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

		#region entries

		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}

		/// <summary>
		/// Cache for D, where null means not yet read. It is kept only when the lookup returns an
		/// element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryD;
		public IList<int> EntryD
		{
			get
			{
				if (mEntryD == null)
				{
					mEntryD = GetAtomicArrayElement<int>("D", false, AtomicTypes.Numbers);
				}
				return mEntryD;
			}
			set
			{
				// The cache is replaced by whatever SetAtomicArrayElement returns for the new
				// list.
				mEntryD = SetAtomicArrayElement("D", AtomicTypes.Numbers, mEntryD, value);
			}
		}

		public int? EntryRT
		{
			get
			{
				return GetNum("RT");
			}
			set
			{
				SetNum("RT", value);
			}
		}

		public int? EntryP
		{
			get
			{
				return GetNum("P");
			}
			set
			{
				SetNum("P", value);
			}
		}

		public int? EntryO
		{
			get
			{
				return GetNum("O");
			}
			set
			{
				SetNum("O", value);
			}
		}

		public bool? EntryT
		{
			get
			{
				return GetBool("T");
			}
			set
			{
				SetBool("T", value);
			}
		}

		public bool? EntryUC
		{
			get
			{
				return GetBool("UC");
			}
			set
			{
				SetBool("UC", value);
			}
		}

		public int? EntryR
		{
			get
			{
				return GetNum("R");
			}
			set
			{
				SetNum("R", value);
			}
		}

		/// <summary>
		/// Cache for TT, following the same rules as mEntryD.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryTT;
		public IList<string> EntryTT
		{
			get
			{
				if (mEntryTT == null)
				{
					mEntryTT = GetAtomicArrayElement<string>("TT", false, AtomicTypes.Strings);
				}
				return mEntryTT;
			}
			set
			{
				mEntryTT = SetAtomicArrayElement("TT", AtomicTypes.Strings, mEntryTT, value);
			}
		}

		#endregion

		#region cache

		/// <summary>
		/// Dropping the array caches makes the next EntryD or EntryTT access re-read the
		/// dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryD = null;
			mEntryTT = null;
		}

		#endregion
	}
}
