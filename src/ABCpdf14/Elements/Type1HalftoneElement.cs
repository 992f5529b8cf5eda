/*
 * Wraps a PDF type 1 halftone dictionary, exposing its keys as typed properties that read and
 * write through inherited dictionary helpers. SpotFunction and TransferFunction can hold either a
 * name or a function object, so their getters resolve the entry and cache a plain Element for a
 * name or a FunctionElement otherwise. ClearCache drops both caches so the next read resolves the
 * dictionary again. Validate walks the keys in a fixed order, opening a validation context per key
 * and reporting missing required values, a wrong type number and unrecognised names before
 * recursing into function values.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	using Atoms;
	using Objects;

	public class Type1HalftoneElement : HalftoneElement
	{
		/// <summary>
		/// Cached SpotFunction wrapper; stays null until first read and after ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntrySpotFunction;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;

		public Type1HalftoneElement() : base() 
		{
		}
	
		/// <summary>
		/// Wraps an existing atom of the given host; throws ArgumentException when Assign rejects
		/// it.
		/// </summary>
		public Type1HalftoneElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new System.ArgumentException(Localize(LocalizableStrings.InternalErrorNotSupported));
		}
 	
		public Type1HalftoneElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException(Localize(LocalizableStrings.InternalErrorNotSupported));
		}
 	
		/// <summary>
		/// Creates a new halftone in the same host as relation; Default keeps the Indirect setting
		/// from the base constructor, while Indirect and Direct force it.
		/// </summary>
		public Type1HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}



		/// <summary>
		/// The copy keeps this element's current Indirect setting.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<Type1HalftoneElement>(this, Indirect);
		}



		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base keys come first in the list, then this dictionary's four required keys.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "HalftoneType", "Frequency", "Angle", "SpotFunction", });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer wins; the switch runs only when the base returns UnInitVersion, and
			// a key not listed here stays UnInitVersion.
			var ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.UnInitVersion)
				return ret;
			switch (entry)
			{
				case "HalftoneType": 
				case "HalftoneName": 
				case "Frequency": 
				case "Angle": 
				case "SpotFunction": 
				case "Type": 
				case "AccurateScreens": 
				case "TransferFunction": 
ret = PDFVersion.PDF10; break;
			}
			return ret;
		}



		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called even when
				// validation is skipped.
				if (!validation.Start(this))
					return;
				base.Validate(validation);

				ValidationContext = validation;
				validation.Start("Type");
				var token = EntryType;
				// A missing Type is accepted; only a value other than "Halftone" is reported.
				switch (token)
				{
					case "Halftone": break;
					case null: break;
					default: validation.ReportIncorrectEntryValue(token); break;
				}

				validation.Start("HalftoneType");
				var iType = EntryHalftoneType;
				// A missing HalftoneType is reported as missing, and a present value other than 1,
				// such as 5, is reported as the incorrect value "5".
				if (iType == null)
					validation.ReportMissingRequiredEntry();
				if ((iType != null) && (iType != 1))
					validation.ReportIncorrectEntryValue(iType.ToString());

				validation.Start("HalftoneName");
				var sHalftoneName = EntryHalftoneName;

				validation.Start("Frequency");
				var dFrequency = EntryFrequency;
				if (dFrequency == null)
					validation.ReportMissingRequiredEntry();

				validation.Start("Angle");
				var dAngle = EntryAngle;
				if (dAngle == null)
					validation.ReportMissingRequiredEntry();

				validation.Start("SpotFunction");
				var oSpotFunction = EntrySpotFunction;
				// Only name values are checked against the known spot function names; function
				// values skip this list and are validated below.
				if ((oSpotFunction != null) && (oSpotFunction.Atom is NameAtom))
				{
					token = ((NameAtom)oSpotFunction.Atom).Text;
					switch (token)
					{
						case "SimpleDot": break;
						case "DoubleDot": break;
						case "CosineDot": break;
						case "InvertedSimpleDot": break;
						case "InvertedDoubleDot": break;
						case "Double": break;
						case "Square": break;
						case "LineX": break;
						case "LineY": break;
						case "Round": break;
						case "Cross": break;
						case "Ellipse": break;
						case "Diamond": break;
						case "EllipseA": break;
						case "EllipseB": break;
						case "EllipseC": break;
						case "Rhomboid": break;
						case "InvertedEllipseA": break;
						case "InvertedEllipseC": break;
						case "InvertedDouble": break;
						case "Line": break;
						case null: break;
						default: validation.ReportIncorrectEntryValue(token); break;
					}
				}
				if ((oSpotFunction != null) && (oSpotFunction != null))
					oSpotFunction.Validate(validation);

				validation.Start("AccurateScreens");
				var bAccurateScreens = EntryAccurateScreens;

				validation.Start("TransferFunction");
				var oTransferFunction = EntryTransferFunction;
				if ((oTransferFunction != null) && (oTransferFunction.Atom is NameAtom))
				{
					// The only name accepted for a transfer function is "Identity".
					token = ((NameAtom)oTransferFunction.Atom).Text;
					switch (token)
					{
						case "Identity": break;
						case null: break;
						default: validation.ReportIncorrectEntryValue(token); break;
					}
				}
				if ((oTransferFunction != null) && (oTransferFunction != null))
					oTransferFunction.Validate(validation);
			}
			catch (System.Exception ex)
			{
				// An exception from any getter or nested validation is reported against this
				// element instead of propagating to the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Runs on every path, including the early return, so the context is cleared and
				// Finish always pairs with Start.
				ValidationContext = null;
				validation.Finish(this);
			}
		}



		public string EntryHalftoneName
		{
			get { return GetString("HalftoneName"); }
			set { SetString("HalftoneName", value); }
		}

		public double? EntryFrequency
		{
			get { return GetReal("Frequency"); }
			set { SetReal("Frequency", value); }
		}

		public double? EntryAngle
		{
			get { return GetReal("Angle"); }
			set { SetReal("Angle", value); }
		}

		/// <summary>
		/// Resolving through Host means an indirect reference to a name is still treated as a name,
		/// but the Element wraps the original atom, not the resolved value. An absent entry leaves
		/// the cache null, so the lookup repeats on the next read.
		/// </summary>
		public Element EntrySpotFunction
		{
			get
			{
				if (mEntrySpotFunction == null)
				{
					var atom = DictAtom["SpotFunction"];
					var oValue = Host.Resolve(atom);
					if (oValue != null)
					{
						if (oValue is NameAtom)
							mEntrySpotFunction = new Element(atom, Host);
						else
							mEntrySpotFunction = GetElement<FunctionElement>("SpotFunction", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntrySpotFunction;
			}
			// Name values and plain elements are stored as Element, FunctionElement values keep
			// their type, and null goes through with no factory; the returned element replaces the
			// cache.
			set 
			{
				if ((value != null) && (value.Atom is NameAtom))
					mEntrySpotFunction = SetElement<Element>("SpotFunction", false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement)
					mEntrySpotFunction = SetElement<FunctionElement>("SpotFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null)
					mEntrySpotFunction = SetElement<Element>("SpotFunction", false, ElementFactories.AutodetectFactory, value);
				else
					mEntrySpotFunction = SetElement<Element>("SpotFunction", false, null, (Element)null);
			}
		}

		public bool? EntryAccurateScreens
		{
			get { return GetBool("AccurateScreens"); }
			set { SetBool("AccurateScreens", value); }
		}

		public Element EntryTransferFunction
		{
			// Same resolution as EntrySpotFunction, applied to the TransferFunction key.
			get
			{
				if (mEntryTransferFunction == null)
				{
					var atom = DictAtom["TransferFunction"];
					var oValue = Host.Resolve(atom);
					if (oValue != null)
					{
						if (oValue is NameAtom)
							mEntryTransferFunction = new Element(atom, Host);
						else
							mEntryTransferFunction = GetElement<FunctionElement>("TransferFunction", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTransferFunction;
			}
			set 
			{
				if ((value != null) && (value.Atom is NameAtom))
					mEntryTransferFunction = SetElement<Element>("TransferFunction", false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement)
					mEntryTransferFunction = SetElement<FunctionElement>("TransferFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null)
					mEntryTransferFunction = SetElement<Element>("TransferFunction", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryTransferFunction = SetElement<Element>("TransferFunction", false, null, (Element)null);
			}
		}

		/// <summary>
		/// Getters re-read the dictionary only while their field is null, so this is needed after
		/// the dictionary changes by other means to avoid returning stale wrappers.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntrySpotFunction = null;
			mEntryTransferFunction = null;
		}
	}
}
