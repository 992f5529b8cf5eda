using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Provides access to a dictionary which provides unit mapping information enumerated in the 3D Units and Miscellaneous table.
	/// </summary>
	/// <platform>Microsoft Windows, Linux, and macOS</platform>
	/// <supportedVersions>
	/// <version>8</version>
	/// <version>9</version>
	/// <version>10</version>
	/// <version>11</version>
	/// <version>12</version>
	/// <version>13</version>
	/// <version>14</version>
	/// </supportedVersions>
	public class D3DUnitsElement : Element {
		/// <exclude/>
		public D3DUnitsElement() : base() {
		}
		/// <exclude/>
		public D3DUnitsElement(Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
			: this() {
			// The constructor throws unless the atom resolves to a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <exclude/>
		public D3DUnitsElement(IndirectObject obj)
			: this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <exclude/>
		public D3DUnitsElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <exclude/>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Unit mappings must be dictionaries; a stream or a scalar makes Assign fail.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		/// <exclude/>
		public override object Clone() {
			return Element.Clone<D3DUnitsElement>(this, Indirect);
		}
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			// Every unit key requires PDF 1.7 extension level 3, unless the base class already
			// reports a higher version for it.
			if (result != PDFVersion.PDF10) return result;
			if (entry == am.bkh(-420792208))
				result = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420792210))
				result = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420791876))
				result = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420792220))
				result = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420792238))
				result = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420791883))
				result = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420792248))
				result = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420792250))
				result = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420791902))
				result = PDFVersion.PDF17Extension3;
			return result;
		}
		/// <exclude/>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// Each property is read under its own key context, so a type mismatch found while
				// reading is reported against that key. The values are not range-checked.
				validation.Start(am.bkh(-420792208));
				double? temp_TSm = EntryTSm;
				validation.Start(am.bkh(-420792210));
				double? temp_TSn = EntryTSn;
				validation.Start(am.bkh(-420791876));
				string temp_TU = EntryTU;
				validation.Start(am.bkh(-420792220));
				double? temp_USm = EntryUSm;
				validation.Start(am.bkh(-420792238));
				double? temp_USn = EntryUSn;
				validation.Start(am.bkh(-420791883));
				string temp_UU = EntryUU;
				validation.Start(am.bkh(-420792248));
				double? temp_DSm = EntryDSm;
				validation.Start(am.bkh(-420792250));
				double? temp_DSn = EntryDSn;
				validation.Start(am.bkh(-420791902));
				string temp_DU = EntryDU;
			} catch (Exception exception) { validation.ReportException(this, exception);
			} finally {
				// The context is cleared even when a getter throws, so later reads cannot report
				// to a validation run that has already ended.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// (Optional) The scale in 3D units assigned to the distance in PDF user space which is assumed to be one 72nd of an inch in the horizontal dimension.
		/// </summary>
		/// <seealso cref="T:System.Double" />
		/// <seealso cref="T:System.Nullable`1" />
		public double? EntryTSm {
			// The value is null when the key is absent; assigning null removes the key.
			get { return GetReal(am.bkh(-420792208)); }
			set { SetReal(am.bkh(-420792208), value); }
		}
		/// <summary>
		/// (Optional) The scale in 3D units assigned to the distance in PDF user space which is assumed to be one 72nd of an inch in the vertical dimension.
		/// </summary>
		/// <seealso cref="T:System.Double" />
		/// <seealso cref="T:System.Nullable`1" />
		public double? EntryTSn {
			get { return GetReal(am.bkh(-420792210)); }
			set { SetReal(am.bkh(-420792210), value); }
		}
		/// <summary>
		/// (Optional) The units to be used when converting PDF user space to 3D world space coordinates.
		/// </summary>
		/// <seealso cref="T:System.String" />
		public string EntryTU {
			get { return GetString(am.bkh(-420791876)); }
			set { SetString(am.bkh(-420791876), value); }
		}
		/// <summary>
		/// (Optional) The distance in 3D space corresponding to one unit in PDF user space in the horizontal dimension as defined by TU.
		/// </summary>
		/// <seealso cref="T:System.Double" />
		/// <seealso cref="T:System.Nullable`1" />
		public double? EntryUSm {
			get { return GetReal(am.bkh(-420792220)); }
			set { SetReal(am.bkh(-420792220), value); }
		}
		/// <summary>
		/// (Optional) The distance in 3D space corresponding to one unit in PDF user space in the vertical dimension as defined by TU.
		/// </summary>
		/// <seealso cref="T:System.Double" />
		/// <seealso cref="T:System.Nullable`1" />
		public double? EntryUSn {
			get { return GetReal(am.bkh(-420792238)); }
			set { SetReal(am.bkh(-420792238), value); }
		}
		/// <summary>
		/// (Optional) The units to be used when scaling an artwork to match user-defined coordinates specified by property D in a Markup3D annotation.
		/// </summary>
		/// <seealso cref="T:System.String" />
		public string EntryUU {
			get { return GetString(am.bkh(-420791883)); }
			set { SetString(am.bkh(-420791883), value); }
		}
		/// <summary>
		/// (Optional) The scale in 3D units assigned to the distance in default user space which is assumed to be one 72nd of an inch in the horizontal dimension.
		/// </summary>
		/// <seealso cref="T:System.Double" />
		/// <seealso cref="T:System.Nullable`1" />
		public double? EntryDSm {
			get { return GetReal(am.bkh(-420792248)); }
			set { SetReal(am.bkh(-420792248), value); }
		}
		/// <summary>
		/// (Optional) The scale in 3D units assigned to the distance in default user space which is assumed to be one 72nd of an inch in the vertical dimension.
		/// </summary>
		/// <seealso cref="T:System.Double" />
		/// <seealso cref="T:System.Nullable`1" />
		public double? EntryDSn {
			get { return GetReal(am.bkh(-420792250)); }
			set { SetReal(am.bkh(-420792250), value); }
		}
		/// <summary>
		/// (Optional) The units to be used when converting default user space to 3D world space coordinates.
		/// </summary>
		/// <seealso cref="T:System.String" />
		public string EntryDU {
			get { return GetString(am.bkh(-420791902)); }
			set { SetString(am.bkh(-420791902), value); }
		}
		/// <exclude/>
		public override void ClearCache() {
			// This element has no cached fields of its own, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
