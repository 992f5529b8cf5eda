/*
 * Wraps a PDF type 1 shading dictionary whose colours come from functions. Domain and Matrix are
 * optional number arrays and Function is an array of function elements built by the autodetect
 * factory; all three wrappers are cached until ClearCache. Validate checks that ShadingType is 1,
 * that Domain has four numbers and Matrix six, and validates every non-null function.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	using Atoms;
	using Objects;

	public class Type1ShadingElement : ShadingElement
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;
		/// <summary>
		/// Cached Function array; Validate sets its context through this field after EntryFunction
		/// has filled it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;

		public Type1ShadingElement() : base() 
		{
		}
	
		public Type1ShadingElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new System.ArgumentException(Localize(LocalizableStrings.InternalErrorNotSupported));
		}
 	
		public Type1ShadingElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException(Localize(LocalizableStrings.InternalErrorNotSupported));
		}
 	
		/// <summary>
		/// Unlike the pattern element, the default constructor doesn't force indirect, so Default
		/// keeps the base setting.
		/// </summary>
		public Type1ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}



		public override object Clone()
		{
			return Element.Clone<Type1ShadingElement>(this, Indirect);
		}



		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "ShadingType", "Function", });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer wins; only when it is UnInitVersion are this shading's four keys
			// mapped to PDF 1.0.
			var ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.UnInitVersion)
				return ret;
			switch (entry)
			{
				case "ShadingType": 
				case "Domain": 
				case "Matrix": 
				case "Function": 
ret = PDFVersion.PDF10; break;
			}
			return ret;
		}



		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);

				ValidationContext = validation;
				validation.Start("ShadingType");
				var iShadingType = EntryShadingType;
				if (iShadingType == null)
					validation.ReportMissingRequiredEntry();
				// A present ShadingType other than 1, such as 2, is reported as the incorrect
				// value "2".
				if ((iShadingType != null) && (iShadingType != 1))
					validation.ReportIncorrectEntryValue(iShadingType.ToString());

				validation.Start("Domain");
				var dDomain = EntryDomain;
				// Domain is optional; a two-number Domain such as [0 1] is reported with expected
				// 4 and actual 2.
				if (dDomain != null)
				{
					var dCount = dDomain.Count;
					if (dCount != 4)
						validation.ReportIncorrectNumberOfEntries(4, dCount);
					try
					{
						mEntryDomain.ValidationContext = ValidationContext;
						for (var i = 0; i < dCount; i++)
						{
							var dwDomain = dDomain[i];
						}
					}
					finally
					{
						mEntryDomain.ValidationContext = null;
					}
				}

				validation.Start("Matrix");
				var dMatrix = EntryMatrix;
				if (dMatrix != null)
				{
					var dCount = dMatrix.Count;
					if (dCount != 6)
						validation.ReportIncorrectNumberOfEntries(6, dCount);
					try
					{
						mEntryMatrix.ValidationContext = ValidationContext;
						for (var i = 0; i < dCount; i++)
						{
							var dwMatrix = dMatrix[i];
						}
					}
					finally
					{
						mEntryMatrix.ValidationContext = null;
					}
				}

				validation.Start("Function");
				var oFunction = EntryFunction;
				if (oFunction == null)
					validation.ReportMissingRequiredEntry();
				// Function has no length check here; each non-null member is validated with the
				// array carrying this context, and null members are skipped.
				if (oFunction != null)
				{
					var dCount = oFunction.Count;
					try
					{
						mEntryFunction.ValidationContext = ValidationContext;
						for (var i = 0; i < dCount; i++)
						{
							var oFunctionSel = oFunction[i];
							if (oFunctionSel != null)
								oFunctionSel.Validate(validation);
						}
					}
					finally
					{
						mEntryFunction.ValidationContext = null;
					}
				}
			}
			catch (System.Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public IList<double> EntryDomain
		{
			get
			{
				if (mEntryDomain == null)
					mEntryDomain = GetAtomicArrayElement<double>("Domain", false, AtomicTypes.Numbers);
				return mEntryDomain;
			}
			set 
			{				
				// The current cached array is passed in with the new value, and the returned
				// wrapper replaces the cache.
				mEntryDomain = SetAtomicArrayElement<double>("Domain", AtomicTypes.Numbers, mEntryDomain, value);
			}
		}

		public IList<double> EntryMatrix
		{
			get
			{
				if (mEntryMatrix == null)
					mEntryMatrix = GetAtomicArrayElement<double>("Matrix", false, AtomicTypes.Numbers);
				return mEntryMatrix;
			}
			set 
			{				
				mEntryMatrix = SetAtomicArrayElement<double>("Matrix", AtomicTypes.Numbers, mEntryMatrix, value);
			}
		}

		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				// The Function entry is wrapped as an array whose members the autodetect factory
				// turns into FunctionElement instances.
				if (mEntryFunction == null)
					mEntryFunction = GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set 
			{
				mEntryFunction = SetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Drops all three cached wrappers so later reads see the dictionary's current contents.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryDomain = null;
			mEntryMatrix = null;
			mEntryFunction = null;
		}
	}
}
