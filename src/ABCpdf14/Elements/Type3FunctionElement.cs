using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Object model for a stitching function, which joins several one-input functions over
	/// sub-ranges of a single domain.
	/// </summary>
	public class Type3FunctionElement : FunctionElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunctions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBounds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryEncode;

		// Constructors
		// ------------
		public Type3FunctionElement() : base() { }
		public Type3FunctionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(XRefStreamElement.aih(0));
		}
		public Type3FunctionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRefStreamElement.aih(1));
		}
		public Type3FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			entries.AddRange(new string[] {
				aiq.hg,
				aiq.lu,
				aiq.ua,
				aiq.lv,
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			if (base.GetEntryVersion(entry) != PDFVersion.None)
				return base.GetEntryVersion(entry);
			switch (entry)
			{
				// Every entry of this function dates from the first PDF version.
				case aiq.hg: // "FunctionType"
					return PDFVersion.PDF10;
				case aiq.lu: // "Functions"
					return PDFVersion.PDF10;
				case aiq.ua: // "Bounds"
					return PDFVersion.PDF10;
				case aiq.lv: // "Encode"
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

				// FunctionType : integer, required
				validation.Start(aiq.hg); // "FunctionType"
				int? functionType = EntryFunctionType;
				if (functionType == null)
					validation.ReportMissingRequiredEntry();
				else if (functionType != 3)
					validation.ReportIncorrectEntryValue(functionType.ToString());

				// Functions : array of 1 to k functions, each with m input and n output arguments where the value of m is 1 and the value of n is the same for all functions, required
				validation.Start(aiq.lu); // "Functions"
				{
					var functions = EntryFunctions;
					if (functions == null)
						validation.ReportMissingRequiredEntry();
					if (functions != null)
					{
						int count;
						try
						{
							mEntryFunctions.ValidationContext = ValidationContext;

							// Each sub-function is validated recursively; null items are skipped,
							// and the shared input and output counts described above are not
							// checked.
							for (int index = 0; index < (count = functions.Count); ++index)
							{
								var function = functions[index];
								if (function != null)
									function.Validate(validation);
							}
						}
						finally
						{
							mEntryFunctions.ValidationContext = null;
						}
					}
				}
				// Bounds : array, required
				validation.Start(aiq.ua); // "Bounds"
				{
					var bounds = EntryBounds;
					if (bounds == null)
						validation.ReportMissingRequiredEntry();
					if (bounds != null)
					{
						int count;
						try
						{
							mEntryBounds.ValidationContext = ValidationContext;

							// Bounds and Encode are checked only for numeric items; their lengths
							// are not compared with the number of functions.
							for (int index = 0; index < (count = bounds.Count); ++index)
							{
								_ = bounds[index];
							}
						}
						finally
						{
							mEntryBounds.ValidationContext = null;
						}
					}
				}
				// Encode : array, required
				validation.Start(aiq.lv); // "Encode"
				{
					var encode = EntryEncode;
					if (encode == null)
						validation.ReportMissingRequiredEntry();
					if (encode != null)
					{
						int count;
						try
						{
							mEntryEncode.ValidationContext = ValidationContext;

							for (int index = 0; index < (count = encode.Count); ++index)
							{
								_ = encode[index];
							}
						}
						finally
						{
							mEntryEncode.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are reported against this element so that validation of the
				// surrounding document goes on.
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
		/// Gets or sets the value of the <code>"Functions"</code> entry
		/// </summary>
		/// <value>An element corresponding to the entry, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public ArrayElement<FunctionElement> EntryFunctions
		{
			get
			{
				if (mEntryFunctions == null)
					mEntryFunctions = GetArrayElement<FunctionElement>(aiq.lu, false, false, false, ElementFactories.AutodetectFactory);
				return mEntryFunctions;
			}
			set { mEntryFunctions = SetArrayElement(aiq.lu, false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"Bounds"</code> entry
		/// </summary>
		/// <value>A list of numbers, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public IList<double> EntryBounds
		{
			get
			{
				if (mEntryBounds == null)
					mEntryBounds = GetAtomicArrayElement<double>(aiq.ua, false, AtomicTypes.Numbers);
				return mEntryBounds;
			}
			set { mEntryBounds = SetAtomicArrayElement(aiq.ua, AtomicTypes.Numbers, mEntryBounds, value); }
		}
		/// <summary>
		/// Gets or sets the value of the <code>"Encode"</code> entry
		/// </summary>
		/// <value>A list of numbers, or <code>null</code> if it doesn't exist</value>
		/// <exception cref="Exception">Thrown if an attempt is made to set an invalid entry value</exception>
		public IList<double> EntryEncode
		{
			get
			{
				if (mEntryEncode == null)
					mEntryEncode = GetAtomicArrayElement<double>(aiq.lv, false, AtomicTypes.Numbers);
				return mEntryEncode;
			}
			set { mEntryEncode = SetAtomicArrayElement(aiq.lv, AtomicTypes.Numbers, mEntryEncode, value); }
		}

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryFunctions = null;
			mEntryBounds = null;
			mEntryEncode = null;
		}
	}
}
