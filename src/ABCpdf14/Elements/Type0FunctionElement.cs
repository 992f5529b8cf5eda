using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a Type0 function element.
	/// </summary>
	public class Type0FunctionElement : FunctionElement
	{
		#region constructor

		/// <summary>
		/// Creates an empty element.
		/// </summary>
		public Type0FunctionElement()
		{
			// Sampled functions default to indirect, because they must live in a stream object.
			Indirect = true;
		}

		/// <summary>
		/// Wraps an atom in an element.
		/// </summary>
		/// <param name="atom">The atom to wrap.</param>
		/// <param name="host">The parent indirect object.</param>
		/// <exception cref="System.ArgumentException">The atom cannot be wrapped by the element.</exception>
		public Type0FunctionElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new System.ArgumentException(
StringTable.Get(-420744256));
		}

		/// <summary>
		/// Wraps an indirect object in an element.
		/// </summary>
		/// <param name="obj">The object to wrap.</param>
		/// <exception cref="System.ArgumentException">The object cannot be wrapped by the element.</exception>
		public Type0FunctionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException(
StringTable.Get(-420744436));
		}

		/// <summary>
		/// Creates an element based on another element.
		/// </summary>
		/// <param name="relation">The related element.</param>
		/// <param name="options">Indicates whether an indirect element should be created.</param>
		public Type0FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only an explicit option changes the indirect default before the stream object is
			// created.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Creates the underlying indirect object in the specified host.
		/// </summary>
		/// <param name="host">The host.</param>
		protected override void Create(WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// Always creates a new stream object in the host's soup, because a sampled function
			// carries its samples in stream data.
			Assign(new WebAlvetor.ABCpdf14.Objects.StreamObject(host.Soup));
		}
		
		/// <summary>
		/// Wraps an atom and host in an element.
		/// </summary>
		/// <param name="atom">The atom to wrap.</param>
		/// <param name="host">The parent indirect object.</param>
		/// <returns>True if the atom can be wrapped as this element, otherwise false.</returns>
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// The object must pass the base checks and must also be a stream. A plain dictionary
			// is rejected, so the wrapping constructors throw for it.
			var assigned = base.Assign(atom, host);
			if (!assigned)
				return false;
			if ((object)Object as StreamObject != null)
				return true;
			return false;
		}
		
		/// <summary>
		/// Creates a new element based on the current element.
		/// </summary>
		/// <returns>A copy of the current element.</returns>
		public override object Clone()
		{
			return Clone<Type0FunctionElement>(this, Indirect);
		}
		
		#endregion

		#region DictValidation

		/// <summary>
		/// The required keys are FunctionType, Size and BitsPerSample, on top of those required by
		/// the base function.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				StringTable.Get(-420793201),
				StringTable.Get(-420745463),
				StringTable.Get(-420787638)
			});
		}

		/// <summary>
		/// Returns the minimum PDF version required by an entry.
		/// </summary>
		/// <param name="entry">The entry's dictionary key.</param>
		/// <returns>The minimum PDF Version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Default)
				return result;
			// Stream dictionary keys are resolved through the stream element before the
			// function-specific table. Every function key here needs version 1.0.
			var StreamElem = this.StreamElement;
			if (StreamElem != null)
			{
				result = StreamElem.GetEntryVersion(entry);
				if (result != PDFVersion.Default)
					return result;
			}
			if (entry == StringTable.Get(-420793201))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420745463))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420787638))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420796486))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420787266))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420795135))
				result = PDFVersion.PDF10;
			return result;
		}

		/// <summary>
		/// Validates the element against a specified standard. Results are stored in the supplied Validation object.
		/// </summary>
		/// <param name="validation">Records the validation result.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// The stream is validated first. A missing stream is reported as a missing
				// required entry.
				var StreamElem = this.StreamElement;
				if (StreamElem != null)
					StreamElem.Validate(validation);
				if (StreamElem == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(StringTable.Get(-420793201));
				var FunctionTypeEntryValue = EntryFunctionType;
				if (FunctionTypeEntryValue == null)
					validation.ReportMissingRequiredEntry();
				// FunctionType must be exactly 0 for this element. A null value was already
				// reported as missing.
				if (FunctionTypeEntryValue != 0 && FunctionTypeEntryValue != null)
					validation.ReportIncorrectEntryValue(FunctionTypeEntryValue.ToString());
				validation.Start(StringTable.Get(-420745463));
				var SizeEntryValue = EntrySize;
				if (SizeEntryValue == null)
					validation.ReportMissingRequiredEntry();
				if (SizeEntryValue != null)
				{
					// Size holds one count per input dimension. Each count must be at least 1, so
					// for example [0, 4] reports 0.
					var count = SizeEntryValue.Count;
					try
					{
						mEntrySize.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var SizeEntryItem = SizeEntryValue[i];
							// A sample grid needs at least one sample along each input.
							if (SizeEntryItem < 1)
								validation.ReportIncorrectEntryValue(SizeEntryItem.ToString());
						}
					}
					finally
					{
						mEntrySize.ValidationContext = null;
					}
				}
				validation.Start(StringTable.Get(-420787638));
				var BitsPerSampleEntryValue = EntryBitsPerSample;
				// Only the presence of BitsPerSample is checked. Its value is not compared against
				// a list here.
				if (BitsPerSampleEntryValue == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(StringTable.Get(-420796486));
				var OrderEntryValue = EntryOrder;
				// Order is optional. When present it must lie between 1 and 3 inclusive, so 0 and
				// 4 are both reported.
				if (OrderEntryValue < 1 && OrderEntryValue != null)
					validation.ReportIncorrectEntryValue(OrderEntryValue.ToString());
				if (OrderEntryValue > 3 && OrderEntryValue != null)
					validation.ReportIncorrectEntryValue(OrderEntryValue.ToString());
				validation.Start(StringTable.Get(-420787266));
				var EncodeEntryValue = EntryEncode;
				if (EncodeEntryValue != null)
				{
					var count = EncodeEntryValue.Count;
					try
					{
						mEntryEncode.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var EncodeEntryItem = EncodeEntryValue[i];
						}
					}
					finally
					{
						mEntryEncode.ValidationContext = null;
					}
				}
				validation.Start(StringTable.Get(-420795135));
				var DecodeEntryValue = EntryDecode;
				if (DecodeEntryValue != null)
				{
					var count = DecodeEntryValue.Count;
					try
					{
						mEntryDecode.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var DecodeEntryItem = DecodeEntryValue[i];
						}
					}
					finally
					{
						mEntryDecode.ValidationContext = null;
					}
				}
			}
			catch (System.Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region DictEntries

		/// <summary>
		/// Gets the content stream associated with this element.
        /// </summary>
        /// <value>The content stream associated with this element.</value>
		public StreamElement StreamElement
		{
			get
			{
				// The stream is not cached here. Each read asks the base element again.
				return GetStreamElement();
			}
		}

			/// <summary>
			/// Gets or sets an array of  positive integers that defines the grid of sample values.
            /// A 1-input function has one integer; a 2-input function, two integers; and so on.
            /// </summary>
            /// <value>An array of  positive integers that defines the grid of sample values.</value>
		public System.Collections.Generic.IList<System.Int32> EntrySize
		{
			get
			{
				if (mEntrySize == null)
					mEntrySize = GetAtomicArrayElement<System.Int32>(StringTable.Get(-420745463), false, AtomicTypes.Numbers);
				return mEntrySize;
			}
			set
			{
				// Passing the current wrapper lets the setter reuse or replace it. The result
				// becomes the new cache.
				mEntrySize = SetAtomicArrayElement<System.Int32>(StringTable.Get(-420745463), AtomicTypes.Numbers, mEntrySize, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<System.Int32> mEntrySize = null;

			/// <summary>
			/// Gets or sets the number of bits used to represent each sample value.
            /// </summary>
            /// <value>The number of bits used to represent each sample value.</value>
		public System.Int32? EntryBitsPerSample
		{
			get
			{
				return GetNum(StringTable.Get(-420787638));
			}
			set
			{
				SetNum(StringTable.Get(-420787638), value);
			}
		}

			/// <summary>
			/// Gets or sets the order of interpolation between samples.
            /// </summary>
            /// <value>The order of interpolation between samples.</value>
		public System.Int32? EntryOrder
		{
			get
			{
				return GetNum(StringTable.Get(-420796486));
			}
			set
			{
				SetNum(StringTable.Get(-420796486), value);
			}
		}

			/// <summary>
			/// Gets or sets a collection of 2 X m numbers that map the input values to the domain of the samples.
            /// </summary>
            /// <value>A collection of 2 X m numbers that map the input values to the domain of the samples.</value>
		public System.Collections.Generic.IList<System.Double> EntryEncode
		{
			get
			{
				if (mEntryEncode == null)
					mEntryEncode = GetAtomicArrayElement<System.Double>(StringTable.Get(-420787266), false, AtomicTypes.Numbers);
				return mEntryEncode;
			}
			set
			{
				mEntryEncode = SetAtomicArrayElement<System.Double>(StringTable.Get(-420787266), AtomicTypes.Numbers, mEntryEncode, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<System.Double> mEntryEncode = null;

			/// <summary>
			/// Gets or sets a collection of 2 X n numbers that map the sample output values to the range appropriate for the function's output values.
            /// </summary>
            /// <value>A collection of 2 X n numbers that map the sample output values to the range appropriate for the function's output values.</value>
		public System.Collections.Generic.IList<System.Double> EntryDecode
		{
			get
			{
				if (mEntryDecode == null)
					mEntryDecode = GetAtomicArrayElement<System.Double>(StringTable.Get(-420795135), false, AtomicTypes.Numbers);
				return mEntryDecode;
			}
			set
			{
				mEntryDecode = SetAtomicArrayElement<System.Double>(StringTable.Get(-420795135), AtomicTypes.Numbers, mEntryDecode, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<System.Double> mEntryDecode = null;


		#endregion

		#region ClearCache

		/// <summary>
		/// Clear the object's internal cache of wrapper objects. This method is used internally.
		/// </summary>
		public override void ClearCache()
		{
			// Only array wrappers are cached. BitsPerSample and Order are read from the dictionary
			// each time.
			base.ClearCache();
			mEntrySize = null;
			mEntryEncode = null;
			mEntryDecode = null;
		}

		#endregion

	}
}
