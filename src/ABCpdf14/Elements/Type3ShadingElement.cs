using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Object model for a radial shading defined by two circles, a parametric domain, colour
	/// functions and extend flags.
	/// </summary>
	public class Type3ShadingElement : ShadingElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCoords;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<bool> mEntryExtend;

		// Constructors
		// ------------
		public Type3ShadingElement() : base() { }
		public Type3ShadingElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(XRefStreamElement.aih(0));
		}
		public Type3ShadingElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRefStreamElement.aih(1));
		}
		public Type3ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Domain and Extend are optional, so they are absent from the required list even
			// though versions are given for them.
			entries.AddRange(new string[] {
				aiv.em,
				aiv.ls,
				aiv.lw
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			if (base.GetEntryVersion(entry) != PDFVersion.None)
				return base.GetEntryVersion(entry);
			switch (entry)
			{
				case aiv.em: // "ShadingType"
					return PDFVersion.PDF10;
				case aiv.ls: // "Coords"
					return PDFVersion.PDF10;
				case aiv.ib: // "Domain"
					return PDFVersion.PDF10;
				case aiv.lw: // "Function"
					return PDFVersion.PDF10;
				case aiv.nm: // "Extend"
					return PDFVersion.PDF10;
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

				// ShadingType : integer, required
				validation.Start(aiv.em); // "ShadingType"
				int? shadingType = EntryShadingType;
				if (shadingType == null)
					validation.ReportMissingRequiredEntry();
				else if (shadingType != 3)
					validation.ReportIncorrectEntryValue(shadingType.ToString());

				// Coords : array[6], required
				validation.Start(aiv.ls); // "Coords"
				{
					var coords = EntryCoords;
					if (coords == null)
						validation.ReportMissingRequiredEntry();
					if (coords != null)
					{
						int count;
						// Coords holds two circles, three numbers each, which gives the six
						// entries; a wrong count is reported while each present item is still
						// read.
						if ((count = coords.Count) != 6)
							validation.ReportIncorrectNumberOfEntries(6, count);

						try
						{
							mEntryCoords.ValidationContext = ValidationContext;

							for (int index = 0; index < count; ++index)
							{
								_ = coords[index];
							}
						}
						finally
						{
							mEntryCoords.ValidationContext = null;
						}
					}
				}
				// Domain : array[2]
				validation.Start(aiv.ib); // "Domain"
				{
					var domain = EntryDomain;
					// Domain is optional, but when present it must hold exactly two numbers, the
					// start and end of the parameter range.
					if (domain != null)
					{
						int count;
						if ((count = domain.Count) != 2)
							validation.ReportIncorrectNumberOfEntries(2, count);

						try
						{
							mEntryDomain.ValidationContext = ValidationContext;

							for (int index = 0; index < count; ++index)
							{
								_ = domain[index];
							}
						}
						finally
						{
							mEntryDomain.ValidationContext = null;
						}
					}
				}
				// Function : array of functions, required
				validation.Start(aiv.lw); // "Function"
				{
					var functions = EntryFunction;
					if (functions == null)
						validation.ReportMissingRequiredEntry();
					if (functions != null)
					{
						int count;
						try
						{
							mEntryFunction.ValidationContext = ValidationContext;

							// Each function in the array is validated in turn, and null items are
							// skipped.
							for (int index = 0; index < (count = functions.Count); ++index)
							{
								var function = functions[index];
								if (function != null)
									function.Validate(validation);
							}
						}
						finally
						{
							mEntryFunction.ValidationContext = null;
						}
					}
				}
				// Extend : array[2]
				validation.Start(aiv.nm); // "Extend"
				{
					var extend = EntryExtend;
					// Extend is optional; when present it needs two booleans, one for each end of
					// the shading.
					if (extend != null)
					{
						int count;
						if ((count = extend.Count) != 2)
							validation.ReportIncorrectNumberOfEntries(2, count);

						try
						{
							mEntryExtend.ValidationContext = ValidationContext;

							for (int index = 0; index < count; ++index)
							{
								_ = extend[index];
							}
						}
						finally
						{
							mEntryExtend.ValidationContext = null;
						}
					}
				}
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

		// Entries
		// -------
		/// <summary>
		/// Gets or sets the value of the <code>"Coords"</code> entry
		/// </summary>
		/// <value>A list of numbers, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public IList<double> EntryCoords
		{
			get
			{
				if (mEntryCoords == null)
					mEntryCoords = GetAtomicArrayElement<double>(aiv.ls, false, AtomicTypes.Numbers);
				return mEntryCoords;
			}
			set { mEntryCoords = SetAtomicArrayElement(aiv.ls, AtomicTypes.Numbers, mEntryCoords, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"Domain"</code> entry
		/// </summary>
		/// <value>A list of numbers, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public IList<double> EntryDomain
		{
			get
			{
				if (mEntryDomain == null)
					mEntryDomain = GetAtomicArrayElement<double>(aiv.ib, false, AtomicTypes.Numbers);
				return mEntryDomain;
			}
			set { mEntryDomain = SetAtomicArrayElement(aiv.ib, AtomicTypes.Numbers, mEntryDomain, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"Function"</code> entry
		/// </summary>
		/// <value>An element corresponding to the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				if (mEntryFunction == null)
					mEntryFunction = GetArrayElement<FunctionElement>(aiv.lw, false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set { mEntryFunction = SetArrayElement(aiv.lw, false, true, false, ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"Extend"</code> entry
		/// </summary>
		/// <value>A boolean array, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public IList<bool> EntryExtend
		{
			get
			{
				if (mEntryExtend == null)
					mEntryExtend = GetAtomicArrayElement<bool>(aiv.nm, false, AtomicTypes.Booleans);
				return mEntryExtend;
			}
			set { mEntryExtend = SetAtomicArrayElement(aiv.nm, AtomicTypes.Booleans, mEntryExtend, value); }
		}

		/// <summary>
		/// All four cached arrays are reset so the next read goes back to the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryCoords = null;
			mEntryDomain = null;
			mEntryFunction = null;
			mEntryExtend = null;
		}
	}
}
