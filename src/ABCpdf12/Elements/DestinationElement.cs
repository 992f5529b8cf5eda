using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.KeyCompatibility;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents the destination of a <see cref="DestElement"/>.
	/// </summary>
	public class DestinationElement : Element
	{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryTarget;

		/// <summary>
		/// Initializes a new instance of the <see cref="DestinationElement"/> class.
		/// </summary>
		public DestinationElement() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="DestinationElement"/> class from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="atom">An <see cref="Atom"/> to construct the element from.</param>
		/// <param name="host">A host <see cref="IndirectObject"/> for the element.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.</exception>
		public DestinationElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign failing leaves no usable element, so the constructor throws rather than
			// return a half-built destination.
			if (!Assign(atom, host)) throw new ArgumentException("Parameter not allowed.");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DestinationElement"/> class from the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">An <see cref="IndirectObject"/> to construct the element from.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="IndirectObject"/>.</exception>
		public DestinationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException("Parameter not allowed.");
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="DestinationElement"/> referring to a destination object based upon the existing <see cref="Element"/>.
        /// </summary>
        /// <param name="relation">An <see cref="Element"/> to reference when constructing the new element.</param>
        /// <param name="options">A value from the <see cref="CreationOptions"/> enumeration.</param>
        public DestinationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the explicit Indirect and Direct options change the flag; Default keeps
            // whatever the base class chose.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new destination shares the host of the relation element, which must therefore
            // not be null.
            Create(relation.Host);
        }


		/// <exclude />
		protected override void Create(IndirectObject host)
		{
			// A destination is always an array, so creation starts from an empty one.
			this.Assign(new ArrayAtom(), host);
		}


		/// <exclude />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only array atoms are accepted; a named or string destination makes Assign return
			// false.
			return base.Assign(atom, host) && this.Atom is ArrayAtom;
		}


		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);

				// The target is required; a missing one is reported, and a present one is checked
				// for version and validated in turn.
				validation.Start("Entry.Target");
				Element entryTarget = this.EntryTarget;
				if (entryTarget == null) validation.ReportMissingRequiredEntry();
				if (entryTarget != null)
				{
					// A page object target needs only PDF 1.0, while any other target kind is
					// reported as needing PDF 1.2.
					validation.ReportEntryVersion("Entry.Target", entryTarget is PageObjectElement ? PDFVersion.PDF10 : PDFVersion.PDF12);
					entryTarget.Validate(validation);
				}
			
				// The context is set only after the target is validated, and the finally block
				// clears it whether or not validation threw.
				this.ValidationContext = validation;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Clearing the context in finally keeps it from outliving this pass even after an
				// exception or early return.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Rewrites the whole array: page reference, then type name, then zeroed parameters sized
		/// for that type.
		/// </summary>
		public void SetTarget(PageObjectElement page, DestinationType type)
		{
			// Clearing first drops any old page and parameters; for None the destination is left
			// as an empty array.
			this.ArrayAtom.Clear();
			if (type == DestinationType.None) return;
			
			RefAtom ra = new RefAtom();
			// With a null page the reference keeps its default ID instead of naming a page.
			if (page != null) ra.ID = page.Object.ID;
			this.ArrayAtom.Add(ra);
			// The type name is the enum member name, so it matches the names GetDestinationType
			// parses back.
			this.ArrayAtom.Add(new NameAtom(type.ToString()));

			switch (type)
			{
				// XYZ gets three zero parameters, giving a five-entry array; FitR gets four,
				// giving a six-entry array.
				case DestinationType.XYZ:
				case DestinationType.FitR:
					this.ArrayAtom.Add(new NumAtom(0));
					this.ArrayAtom.Add(new NumAtom(0));
					this.ArrayAtom.Add(new NumAtom(0));
					if (type == DestinationType.FitR) this.ArrayAtom.Add(new NumAtom(0));
					break;

				// The horizontal and vertical fit types each take one coordinate, giving a
				// three-entry array.
				case DestinationType.FitBH:
				case DestinationType.FitH:
				case DestinationType.FitV:
				case DestinationType.FitBV:
					this.ArrayAtom.Add(new NumAtom(0));
					break;
				
				// Fit and FitB take no parameters, so the array holds only page and name.
				default:
					break;
			}
		}

		/// <summary>
		/// Represents the <c>Target</c> entry of the destination, which may be a reference to a page object.
		/// </summary>
		public Element EntryTarget
		{
			get
			{
				if (this.mEntryTarget == null)
				{
					// Index 0 of the array holds the target; the result is cached until ClearCache
					// or the setter replaces it.
					this.mEntryTarget = GetElement<Element>(0, true, ElementFactories.DestinationTargetFactory);
				}
				return this.mEntryTarget;
			}
			set
			{
				this.mEntryTarget = SetElement<Element>(0, true, ElementFactories.DestinationTargetFactory, value);
			}
		}

		/// <summary>
		/// Represents the <c>Type</c> entry of the destination.
		/// </summary>
		/// <remarks>Use one of the predefined values from <see cref="DestinationType"/>.</remarks>
		public string EntryType
		{
			// Index 1 of the array holds the type name, after the target at index 0.
			get { return GetName(this.ArrayAtom, 1); }
			set { SetName(this.ArrayAtom, 1, value); }
		}

		/// <summary>
		/// Represents the first parameter to <c>Type</c>.
		/// </summary>
		/// <remarks>Depending on the <see cref="DestinationType"/>, this value could be in the <see cref="KeyCompatibility.Unit.Unspecified"/> unit (<see cref="DestinationType.XYZ"/> and <see cref="DestinationType.FitR"/>), or else the <see cref="KeyCompatibility.Unit.Point"/> unit (<see cref="DestinationType.FitH"/>, <see cref="DestinationType.FitV"/>, <see cref="DestinationType.FitBH"/>, <see cref="DestinationType.FitBV"/>).</remarks>
		public double? EntryParameter1
		{
			// Parameters start at index 2; for example XYZ stores left, top and zoom at 2, 3 and
			// 4.
			get { return GetReal(this.ArrayAtom, 2); }
			set { SetReal(this.ArrayAtom, 2, value); }
		}

		/// <summary>
		/// Represents the second parameter to <c>Type</c>.
		/// </summary>
		/// <remarks>Depending on the <see cref="DestinationType"/>, this value could be in the <see cref="KeyCompatibility.Unit.Unspecified"/> unit (<see cref="DestinationType.XYZ"/> and <see cref="DestinationType.FitR"/>).</remarks>
		public double? EntryParameter2
		{
			get { return GetReal(this.ArrayAtom, 3); }
			set { SetReal(this.ArrayAtom, 3, value); }
		}

		/// <summary>
		/// Represents the third parameter to <c>Type</c>.
		/// </summary>
		/// <remarks>Depending on the <see cref="DestinationType"/>, this value could be in the <see cref="KeyCompatibility.Unit.Unspecified"/> unit (<see cref="DestinationType.XYZ"/> and <see cref="DestinationType.FitR"/>).</remarks>
		public double? EntryParameter3
		{
			get { return GetReal(this.ArrayAtom, 4); }
			set { SetReal(this.ArrayAtom, 4, value); }
		}

		/// <summary>
		/// Represents the fourth parameter to <c>Type</c>.
		/// </summary>
		/// <remarks>Depending on the <see cref="DestinationType"/>, this value could be in the <see cref="KeyCompatibility.Unit.Unspecified"/> unit (<see cref="DestinationType.FitR"/>).</remarks>
		public double? EntryParameter4
		{
			get { return GetReal(this.ArrayAtom, 5); }
			set { SetReal(this.ArrayAtom, 5, value); }
		}
		

		/// <exclude/>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached target makes the next read rebuild it from the array.
			this.mEntryTarget = null;
		}



		/// <exclude />
		internal static DestinationType GetDestinationType(Atom atom, IndirectObject host)
		{
			// Anything other than an array has no type name to read, so it maps to None.
			if (atom is ArrayAtom) return GetDestinationType(atom as ArrayAtom, host);
			return DestinationType.None;
		}


		/// <exclude />
		internal static DestinationType GetDestinationType(ArrayAtom array, IndirectObject host)
		{
			// At least two entries are needed, because the type name sits at index 1.
			if (array != null && array.Count >= 2)
			{
				// The type entry is resolved first, so an indirect reference to a name is still
				// recognised.
				Atom typeAtom = host.Resolve(array[1]);
				if (typeAtom is NameAtom) return GetDestinationType(typeAtom as NameAtom, host);
			}
			return DestinationType.None;
		}


		/// <exclude />
		internal static DestinationType GetDestinationType(NameAtom atom, IndirectObject host)
		{
			string name = Atom.GetName(atom);
			if (name != null) return GetDestinationType(name);
			return DestinationType.None;
		}


		/// <exclude />
		internal static DestinationType GetDestinationType(string name)
		{
			// Matching is exact and case-sensitive; null, empty or unknown names all give None.
			if (!String.IsNullOrEmpty(name))
				switch (name)
				{
					case "XYZ": return DestinationType.XYZ;
					case "Fit": return DestinationType.Fit;
					case "FitH": return DestinationType.FitH;
					case "FitV": return DestinationType.FitV;
					case "FitR": return DestinationType.FitR;
					case "FitB": return DestinationType.FitB;
					case "FitBH": return DestinationType.FitBH;
					case "FitBV": return DestinationType.FitBV;
					default: break;
				}

			return DestinationType.None;
		}
	}
}
