/*
 * Wraps five PDF object kinds in typed elements: a type 4 function, type 4 and type 5 shadings,
 * and type 5 and type 6 halftones. Each class is built in one of two ways: by binding to an
 * existing atom or indirect object, where a rejected Assign throws ArgumentException, or by
 * calling Create with a relation's host. Entry properties read and write dictionary keys, and some
 * keep the wrapped array or element in a protected field that ClearCache drops. Validate checks
 * entries in a fixed order under validation.Start labels, and GetEntryVersion asks the base class,
 * then the stream where there is one, then a local table.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Function element backed by a stream object; Assign rejects anything whose bound Object is
	/// not a StreamObject.
	/// </summary>
	public class Type4FunctionElement:
		FunctionElement
	{
		public Type4FunctionElement(): base()
		{
			this.Indirect = true; // must be indirect
		}
		/// <summary>
		/// Throws when Assign returns false, for instance when base.Assign succeeds but the bound
		/// Object is not a StreamObject.
		/// </summary>
		public Type4FunctionElement(Atom atom,IndirectObject host): this()
		{
			if(!Assign(atom,host))
			{
				throw new ArgumentException("Atom cannot be assigned to element");
			}
		}
		public Type4FunctionElement(IndirectObject obj): this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException("Object cannot be assigned to element");
			}
		}
		public Type4FunctionElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// CreationOptions.Default matches neither case, so Indirect keeps the true set by the
			// parameterless constructor; Create runs only after the flag is settled.
			switch(options)
			{
				case CreationOptions.Indirect: 
					this.Indirect = true; 
					break;
				case CreationOptions.Direct: 
					this.Indirect = false; 
					break;
			}
			Create(relation.Host);
		}
		/// <summary>
		/// A newly created element always gets a fresh StreamObject in the host's soup, so it
		/// passes the stream test in Assign.
		/// </summary>
		override protected void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom,IndirectObject host)
		{
			// The && short-circuits, so the stream test is made only after base.Assign succeeds; a
			// false result becomes an ArgumentException in the binding constructors.
			return base.Assign(atom,host) &&
				this.Object is StreamObject;
		}
		public override object Clone()
		{
			// Passes the current Indirect flag to the generic clone helper.
			return Element.Clone<Type4FunctionElement>(this,this.Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Extends the base list rather than replacing it; only Domain is added here.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				"Domain",
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Lookup order is base, then stream, then the local table. For "Domain" with base and
			// stream both returning None the result is PDF10; an unlisted key returns None.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
			{
				return version;
			}
			StreamElement stream = StreamElement;
			if(stream != null)
			{
				version = stream.GetEntryVersion(entry);
				if(version != PDFVersion.None)
				{
					return version;
				}
			}
			switch(entry)
			{
				case "Domain": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext is cleared even when Start declines.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate and cleared in finally, so the context is non-null only
				// while this element's own entries are checked.
				ValidationContext = validation;
				StreamElement stream = StreamElement;
				if(stream != null)
				{
					stream.Validate(validation);
				}
				else
				{
					// A null stream is reported as a missing required entry and validation
					// continues.
					validation.ReportMissingRequiredEntry();
				}
				{
					// Under the Domain label, a null EntryFunctionType is reported as missing and
					// any other value but 4 as incorrect; for example 0 produces an
					// incorrect-entry report with text "0".
					validation.Start("Domain");
					int? c1 = EntryFunctionType;
					if(c1 == null) {validation.ReportMissingRequiredEntry();}
					if(c1 != null && c1.GetValueOrDefault()!=4) {validation.ReportIncorrectEntryValue(c1.ToString());}
				}
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Recomputed by GetStreamElement on every access and never cached, so ClearCache has no
		/// field of its own to reset here.
		/// </summary>
		public StreamElement StreamElement {get{return GetStreamElement();}}

		override public void ClearCache()
		{
			base.ClearCache();
		}
	}

	/// <summary>
	/// Stream-backed shading of type 4; the Decode and Function wrappers are cached in fields that
	/// ClearCache resets.
	/// </summary>
	public class Type4ShadingElement:
		ShadingElement
	{
		/// <summary>
		/// Filled lazily by EntryDecode; Validate reads EntryDecode before touching this field, so
		/// the field is non-null whenever the Decode list is.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		/// <summary>
		/// Filled lazily by EntryFunction, with the same read-before-use order in Validate.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		public Type4ShadingElement(): base()
		{
			this.Indirect = true; // must be indirect
		}
		public Type4ShadingElement(Atom atom,IndirectObject host): this()
		{
			if(!Assign(atom,host))
			{
				throw new ArgumentException("Atom cannot be assigned to element");
			}
		}
		public Type4ShadingElement(IndirectObject obj): this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException("Object cannot be assigned to element");
			}
		}
		public Type4ShadingElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			switch(options)
			{
				case CreationOptions.Indirect: 
					this.Indirect = true; 
					break;
				case CreationOptions.Direct: 
					this.Indirect = false; 
					break;
			}
			Create(relation.Host);
		}
		override protected void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom,IndirectObject host)
		{
			return base.Assign(atom,host) &&
				this.Object is StreamObject;
		}
		public override object Clone()
		{
			return Element.Clone<Type4ShadingElement>(this,this.Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Function is not listed, and Validate gives no missing-entry report for it.
			entries.AddRange(new string[]{
				"ShadingType",
				"BitsPerCoordinate",
				"BitsPerComponent",
				"Decode",
				"BitsPerFlag",
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Same lookup order as the function element: base, then stream, then this table, which
			// also covers the optional Function key.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
			{
				return version;
			}
			StreamElement stream = StreamElement;
			if(stream != null)
			{
				version = stream.GetEntryVersion(entry);
				if(version != PDFVersion.None)
				{
					return version;
				}
			}
			switch(entry)
			{
				case "ShadingType": version = PDFVersion.PDF10; break;
				case "BitsPerCoordinate": version = PDFVersion.PDF10; break;
				case "BitsPerComponent": version = PDFVersion.PDF10; break;
				case "Decode": version = PDFVersion.PDF10; break;
				case "Function": version = PDFVersion.PDF10; break;
				case "BitsPerFlag": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				StreamElement stream = StreamElement;
				if(stream != null)
				{
					stream.Validate(validation);
				}
				else
				{
					validation.ReportMissingRequiredEntry();
				}
				{
					validation.Start("ShadingType");
					int? c1 = EntryShadingType;
					if(c1 == null) {validation.ReportMissingRequiredEntry();}
					// ShadingType must be present and equal 4; for example 5 is reported as
					// incorrect with text "5".
					if(c1 != null && c1.GetValueOrDefault()!=4) {validation.ReportIncorrectEntryValue(c1.ToString());}
				}
				{
					validation.Start("BitsPerCoordinate");
					int? c2 = EntryBitsPerCoordinate;
					// BitsPerCoordinate and BitsPerComponent are checked only for presence; no
					// range is enforced.
					if(c2 == null) {validation.ReportMissingRequiredEntry();}
				}
				{
					validation.Start("BitsPerComponent");
					int? c3 = EntryBitsPerComponent;
					if(c3 == null) {validation.ReportMissingRequiredEntry();}
				}
				{
					validation.Start("Decode");
					IList<double> coll = EntryDecode;
					if(coll == null) {validation.ReportMissingRequiredEntry();}
					if(coll != null)
					{
						int count = coll.Count;
						try
						{
							// The validation context is attached to the cached array while its
							// items are read, and the finally block detaches it even if an indexer
							// throws.
							mEntryDecode.ValidationContext = ValidationContext;
							for(int i=0; i<count; ++i)
							{
								// Each item is read and discarded, so no range or count check is
								// applied to the values.
								double a1 = coll[i];
							}
						}
						finally
						{
							mEntryDecode.ValidationContext = null;
						}
					}
				}
				{
					validation.Start("Function");
					ArrayElement<FunctionElement> coll = EntryFunction;
					// Function is optional: a null array produces no report, and null items inside
					// it are skipped.
					if(coll != null)
					{
						int count = coll.Count;
						try
						{
							mEntryFunction.ValidationContext = ValidationContext;
							for(int i=0; i<count; ++i)
							{
								FunctionElement a1 = coll[i];
								if(a1 != null)
								{
									a1.Validate(validation);
								}
							}
						}
						finally
						{
							mEntryFunction.ValidationContext = null;
						}
					}
				}
				{
					validation.Start("BitsPerFlag");
					int? c6 = EntryBitsPerFlag;
					if(c6 == null) {validation.ReportMissingRequiredEntry();}
				}
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public StreamElement StreamElement {get{return GetStreamElement();}}
		/// <summary>
		/// These integer properties go straight to the dictionary with no cache.
		/// </summary>
		public int? EntryBitsPerCoordinate {get{return GetNum("BitsPerCoordinate");} set{SetNum("BitsPerCoordinate",value);}}
		public int? EntryBitsPerComponent {get{return GetNum("BitsPerComponent");} set{SetNum("BitsPerComponent",value);}}
		public IList<double> EntryDecode
		{
			get
			{
				if(mEntryDecode==null)
				{
					// Built once and cached; later reads return the same wrapper until ClearCache
					// or the setter replaces it.
					mEntryDecode = GetAtomicArrayElement<double>("Decode",false,AtomicTypes.Numbers);
				}
				return mEntryDecode;
			}
			set
			{
				// The setter passes the old wrapper in and stores whatever SetAtomicArrayElement
				// returns as the new cache.
				mEntryDecode = SetAtomicArrayElement<double>("Decode",AtomicTypes.Numbers,mEntryDecode,value);
			}
		}
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				if(mEntryFunction==null)
				{
					// Items are produced by the autodetect factory, so each may be any
					// FunctionElement subtype.
					mEntryFunction = GetArrayElement<FunctionElement>("Function",false,true,false,ElementFactories.AutodetectFactory);
				}
				return mEntryFunction;
			}
			set
			{
				mEntryFunction = SetArrayElement<FunctionElement>("Function",false,true,false,ElementFactories.AutodetectFactory,value);
			}
		}
		public int? EntryBitsPerFlag {get{return GetNum("BitsPerFlag");} set{SetNum("BitsPerFlag",value);}}

		override public void ClearCache()
		{
			// Dropping the cached wrappers makes the next property read rebuild them from the
			// dictionary.
			base.ClearCache();
			mEntryDecode = null;
			mEntryFunction = null;
		}
	}

	/// <summary>
	/// Halftone of type 5; the constructor does not set Indirect, and Create is inherited.
	/// </summary>
	public class Type5HalftoneElement:
		HalftoneElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected HalftoneElement mEntryDefault;
		public Type5HalftoneElement(): base()
		{
			// Extra dictionary keys are allowed; Validate treats each extra key as a nested
			// halftone.
			this.AnyEntryOK = true;
		}
		public Type5HalftoneElement(Atom atom,IndirectObject host): this()
		{
			if(!Assign(atom,host))
			{
				throw new ArgumentException("Atom cannot be assigned to element");
			}
		}
		public Type5HalftoneElement(IndirectObject obj): this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException("Object cannot be assigned to element");
			}
		}
		public Type5HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			switch(options)
			{
				case CreationOptions.Indirect: 
					this.Indirect = true; 
					break;
				case CreationOptions.Direct: 
					this.Indirect = false; 
					break;
			}
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Element.Clone<Type5HalftoneElement>(this,this.Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				"HalftoneType",
				"HalftoneName",
				"Default",
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
			{
				return version;
			}
			// No stream step here, unlike the stream-backed classes above.
			switch(entry)
			{
				case "Type": version = PDFVersion.PDF10; break;
				case "HalftoneType": version = PDFVersion.PDF10; break;
				case "HalftoneName": version = PDFVersion.PDF10; break;
				case "Default": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				{
					validation.Start("Type");
					string a1 = EntryType;
					// Type is optional: null passes, "Halftone" passes, and any other non-null
					// value is reported as incorrect.
					switch(a1)
					{
						case "Halftone":
							break;
						default:
							if(a1 != null)
							{
								validation.ReportIncorrectEntryValue(a1);
							}
							break;
					}
				}
				{
					validation.Start("HalftoneType");
					int? c2 = EntryHalftoneType;
					if(c2 == null) {validation.ReportMissingRequiredEntry();}
					// HalftoneType must be present and equal 5.
					if(c2 != null && c2.GetValueOrDefault()!=5) {validation.ReportIncorrectEntryValue(c2.ToString());}
				}
				{
					validation.Start("HalftoneName");
					// HalftoneName is read without any report, whether present or not.
					string a2 = EntryHalftoneName;
				}
				{
					validation.Start("Default");
					HalftoneElement c3 = EntryDefault;
					// Default must be present; when it is, it is validated recursively as a
					// halftone.
					if(c3 == null) {validation.ReportMissingRequiredEntry();}
					if(c3 != null)
					{
						c3.Validate(validation);
					}
				}
				// Every dictionary key gets its own Start, including the four named ones, which
				// are skipped here because they were checked above. Any other key is decoded by
				// the autodetect factory as a HalftoneElement and validated when that yields
				// non-null.
				foreach(KeyValuePair<string,Atom> de in this.DictAtom)
				{
					validation.Start(de.Key);
					switch(de.Key)
					{
						case "Type":
							break;
						case "HalftoneType":
							break;
						case "HalftoneName":
							break;
						case "Default":
							break;
						default:
						{
							HalftoneElement a7 = FromAtom<HalftoneElement>(ElementFactories.AutodetectFactory,de.Value,this.Host,de.Key);
							if(a7 != null)
							{
								a7.Validate(validation);
							}
						}
							break;
					}
				}
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryHalftoneName {get{return GetString("HalftoneName");} set{SetString("HalftoneName",value);}}
		public HalftoneElement EntryDefault
		{
			get
			{
				if(mEntryDefault==null)
				{
					// Cached after the first read until ClearCache or the setter runs.
					mEntryDefault = GetElement<HalftoneElement>("Default",false,ElementFactories.AutodetectFactory);
				}
				return mEntryDefault;
			}
			set
			{
				mEntryDefault = SetElement<HalftoneElement>("Default",false,ElementFactories.AutodetectFactory,value);
			}
		}

		override public void ClearCache()
		{
			base.ClearCache();
			mEntryDefault = null;
		}
	}

	/// <summary>
	/// Stream-backed shading of type 5; it has the same structure as the type 4 shading, but
	/// VerticesPerRow replaces BitsPerFlag.
	/// </summary>
	public class Type5ShadingElement:
		ShadingElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		public Type5ShadingElement(): base()
		{
			this.Indirect = true; // must be indirect
		}
		public Type5ShadingElement(Atom atom,IndirectObject host): this()
		{
			if(!Assign(atom,host))
			{
				throw new ArgumentException("Atom cannot be assigned to element");
			}
		}
		public Type5ShadingElement(IndirectObject obj): this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException("Object cannot be assigned to element");
			}
		}
		public Type5ShadingElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			switch(options)
			{
				case CreationOptions.Indirect: 
					this.Indirect = true; 
					break;
				case CreationOptions.Direct: 
					this.Indirect = false; 
					break;
			}
			Create(relation.Host);
		}
		override protected void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom,IndirectObject host)
		{
			return base.Assign(atom,host) &&
				this.Object is StreamObject;
		}
		public override object Clone()
		{
			return Element.Clone<Type5ShadingElement>(this,this.Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Function is not listed, and Validate gives no missing-entry report for it.
			entries.AddRange(new string[]{
				"ShadingType",
				"BitsPerCoordinate",
				"BitsPerComponent",
				"Decode",
				"VerticesPerRow",
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
			{
				return version;
			}
			StreamElement stream = StreamElement;
			if(stream != null)
			{
				version = stream.GetEntryVersion(entry);
				if(version != PDFVersion.None)
				{
					return version;
				}
			}
			switch(entry)
			{
				case "ShadingType": version = PDFVersion.PDF10; break;
				case "BitsPerCoordinate": version = PDFVersion.PDF10; break;
				case "BitsPerComponent": version = PDFVersion.PDF10; break;
				case "Decode": version = PDFVersion.PDF10; break;
				case "Function": version = PDFVersion.PDF10; break;
				case "VerticesPerRow": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				StreamElement stream = StreamElement;
				if(stream != null)
				{
					stream.Validate(validation);
				}
				else
				{
					validation.ReportMissingRequiredEntry();
				}
				{
					validation.Start("ShadingType");
					int? c1 = EntryShadingType;
					if(c1 == null) {validation.ReportMissingRequiredEntry();}
					// ShadingType must be present and equal 5.
					if(c1 != null && c1.GetValueOrDefault()!=5) {validation.ReportIncorrectEntryValue(c1.ToString());}
				}
				{
					validation.Start("BitsPerCoordinate");
					int? c2 = EntryBitsPerCoordinate;
					if(c2 == null) {validation.ReportMissingRequiredEntry();}
				}
				{
					validation.Start("BitsPerComponent");
					int? c3 = EntryBitsPerComponent;
					if(c3 == null) {validation.ReportMissingRequiredEntry();}
				}
				{
					validation.Start("Decode");
					IList<double> coll = EntryDecode;
					if(coll == null) {validation.ReportMissingRequiredEntry();}
					if(coll != null)
					{
						int count = coll.Count;
						try
						{
							// The validation context is attached to the cached array only for the
							// duration of the read loop.
							mEntryDecode.ValidationContext = ValidationContext;
							for(int i=0; i<count; ++i)
							{
								double a1 = coll[i];
							}
						}
						finally
						{
							mEntryDecode.ValidationContext = null;
						}
					}
				}
				{
					validation.Start("Function");
					ArrayElement<FunctionElement> coll = EntryFunction;
					// A null Function array and null items inside it are skipped without a report.
					if(coll != null)
					{
						int count = coll.Count;
						try
						{
							mEntryFunction.ValidationContext = ValidationContext;
							for(int i=0; i<count; ++i)
							{
								FunctionElement a1 = coll[i];
								if(a1 != null)
								{
									a1.Validate(validation);
								}
							}
						}
						finally
						{
							mEntryFunction.ValidationContext = null;
						}
					}
				}
				{
					validation.Start("VerticesPerRow");
					int? c6 = EntryVerticesPerRow;
					// VerticesPerRow is checked only for presence; no lower bound is enforced.
					if(c6 == null) {validation.ReportMissingRequiredEntry();}
				}
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public StreamElement StreamElement {get{return GetStreamElement();}}
		public int? EntryBitsPerCoordinate {get{return GetNum("BitsPerCoordinate");} set{SetNum("BitsPerCoordinate",value);}}
		public int? EntryBitsPerComponent {get{return GetNum("BitsPerComponent");} set{SetNum("BitsPerComponent",value);}}
		public IList<double> EntryDecode
		{
			get
			{
				if(mEntryDecode==null)
				{
					mEntryDecode = GetAtomicArrayElement<double>("Decode",false,AtomicTypes.Numbers);
				}
				return mEntryDecode;
			}
			set
			{
				mEntryDecode = SetAtomicArrayElement<double>("Decode",AtomicTypes.Numbers,mEntryDecode,value);
			}
		}
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				if(mEntryFunction==null)
				{
					mEntryFunction = GetArrayElement<FunctionElement>("Function",false,true,false,ElementFactories.AutodetectFactory);
				}
				return mEntryFunction;
			}
			set
			{
				mEntryFunction = SetArrayElement<FunctionElement>("Function",false,true,false,ElementFactories.AutodetectFactory,value);
			}
		}
		public int? EntryVerticesPerRow {get{return GetNum("VerticesPerRow");} set{SetNum("VerticesPerRow",value);}}

		override public void ClearCache()
		{
			base.ClearCache();
			// Both cached wrappers are dropped so the next read rebuilds them.
			mEntryDecode = null;
			mEntryFunction = null;
		}
	}

	/// <summary>
	/// Halftone of type 6; unlike the other classes, the constructor sets neither Indirect nor
	/// AnyEntryOK.
	/// </summary>
	public class Type6HalftoneElement:
		HalftoneElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;
		public Type6HalftoneElement()
		{
		}
		public Type6HalftoneElement(Atom atom,IndirectObject host): this()
		{
			if(!Assign(atom,host))
			{
				throw new ArgumentException("Atom cannot be assigned to element");
			}
		}
		public Type6HalftoneElement(IndirectObject obj): this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException("Object cannot be assigned to element");
			}
		}
		public Type6HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			switch(options)
			{
				case CreationOptions.Indirect: 
					this.Indirect = true; 
					break;
				case CreationOptions.Direct: 
					this.Indirect = false; 
					break;
			}
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Element.Clone<Type6HalftoneElement>(this,this.Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				"HalftoneType",
				"Width",
				"Height",
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
			{
				return version;
			}
			// No stream step, so versions come from the base class or this table.
			switch(entry)
			{
				case "Type": version = PDFVersion.PDF10; break;
				case "HalftoneType": version = PDFVersion.PDF10; break;
				case "HalftoneName": version = PDFVersion.PDF10; break;
				case "Width": version = PDFVersion.PDF10; break;
				case "Height": version = PDFVersion.PDF10; break;
				case "TransferFunction": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				{
					validation.Start("Type");
					string a1 = EntryType;
					switch(a1)
					{
						case "Halftone":
							break;
						default:
							if(a1 != null)
							{
								validation.ReportIncorrectEntryValue(a1);
							}
							break;
					}
				}
				{
					validation.Start("HalftoneType");
					int? c2 = EntryHalftoneType;
					if(c2 == null) {validation.ReportMissingRequiredEntry();}
					// HalftoneType must be present and equal 6.
					if(c2 != null && c2.GetValueOrDefault()!=6) {validation.ReportIncorrectEntryValue(c2.ToString());}
				}
				{
					validation.Start("HalftoneName");
					string a2 = EntryHalftoneName;
				}
				{
					validation.Start("Width");
					int? c3 = EntryWidth;
					// Width and Height are checked only for presence.
					if(c3 == null) {validation.ReportMissingRequiredEntry();}
				}
				{
					validation.Start("Height");
					int? c4 = EntryHeight;
					if(c4 == null) {validation.ReportMissingRequiredEntry();}
				}
				{
					validation.Start("TransferFunction");
					Element a5 = EntryTransferFunction;
					{
						string a3; 
						// When TransferFunction is a name, only "Null" is accepted and any other
						// name is reported as incorrect. Whether it is a name or not, the element
						// is then validated as well.
						if(a5!=null && a5.Atom is NameAtom && null != (a3=((NameAtom)a5.Atom).Text))
						{
							switch(a3)
							{
								case "Null":
									break;
								default:
									if(a3!=null)
									{
										validation.ReportIncorrectEntryValue(a3);
									}
									break;
							}
						}
					}
					if(a5!=null)
					{
						a5.Validate(validation);
					}
				}
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryHalftoneName {get{return GetString("HalftoneName");} set{SetString("HalftoneName",value);}}
		public int? EntryWidth {get{return GetNum("Width");} set{SetNum("Width",value);}}
		public int? EntryHeight {get{return GetNum("Height");} set{SetNum("Height",value);}}
		public Element EntryTransferFunction
		{
			get
			{
				// Cached only once a value is found; when Resolve returns null the field stays
				// null, so the lookup repeats on every access.
				if(mEntryTransferFunction==null)
				{
					Atom atom = DictAtom["TransferFunction"];
					Atom tr = Host.Resolve(atom);
					if(tr!=null)
					{
						// name or function
						if(tr is NameAtom)
						{
							// The plain Element is built from the unresolved atom, so an indirect
							// reference to a name stays a reference.
							mEntryTransferFunction = new Element(atom,Host);
						}
						else
						{
							// Any non-name value is read through the autodetect factory as a
							// FunctionElement.
							mEntryTransferFunction = GetElement<FunctionElement>("TransferFunction",false,ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryTransferFunction;
			}
			set
			{
				// Branch order matters: a name-atom value is stored as a plain Element even if it
				// is also a FunctionElement. Functions go next, then any other element, and null
				// clears the entry through a null factory and value.
				if(value!=null && value.Atom is NameAtom)
				{
					mEntryTransferFunction = SetElement<Element>("TransferFunction",false,ElementFactories.AutodetectFactory,value);
				}
				else if(value is FunctionElement)
				{
					mEntryTransferFunction = SetElement<FunctionElement>("TransferFunction",false,ElementFactories.AutodetectFactory,value as FunctionElement);
				}
				else if(value!=null)
				{
					mEntryTransferFunction = SetElement<Element>("TransferFunction",false,ElementFactories.AutodetectFactory,value);
				}
				else
				{
					mEntryTransferFunction = SetElement<Element>("TransferFunction",false,null,null);
				}
			}
		}

		override public void ClearCache()
		{
			base.ClearCache();
			// Only the transfer-function cache is held here; Width, Height and HalftoneName are
			// read live.
			mEntryTransferFunction = null;
		}
	}
}
