/*
 * Wraps a PDF tiling pattern, which must be backed by a stream object: new instances default to
 * indirect, Create builds a fresh StreamObject in the host's soup, and Assign rejects anything
 * that isn't a stream. Entry properties map pattern keys to typed values, with the BBox, Resources
 * and Matrix wrappers cached until ClearCache. GetEntryVersion asks the base, then the stream
 * element, then its own key table. Validate checks the stream, each required key and the Matrix
 * length, reporting problems instead of throwing.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	using Atoms;
	using Objects;

	public class Type1PatternElement : PatternElement
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		/// <summary>
		/// Cached Matrix array; Validate sets its ValidationContext through this field, so it
		/// relies on EntryMatrix having filled it first.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;

		public Type1PatternElement() : base()
		{
			// PDF streams must be indirect objects, so new patterns start indirect; the relation
			// constructor's Direct option can still override this.
			Indirect = true;
		}
	
		public Type1PatternElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new System.ArgumentException(Localize(LocalizableStrings.InternalErrorNotSupported));
		}
 	
		public Type1PatternElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException(Localize(LocalizableStrings.InternalErrorNotSupported));
		}
 	
		public Type1PatternElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}



		protected override void Create(IndirectObject host)
		{
			// Used by the relation constructor to allocate a new stream in the host's soup and
			// bind this element to it.
			Assign(new StreamObject(host.Soup));
		}



		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Succeeds only when the base accepts the atom and the resulting object is a stream; a
			// plain dictionary atom returns false, which makes the atom constructor throw
			// ArgumentException.
			return base.Assign(atom, host) && (Object is StreamObject);
		}



		public override object Clone()
		{
			return Element.Clone<Type1PatternElement>(this, Indirect);
		}



		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "PatternType", "PaintType", "TilingType", "BBox", "XStep", "YStep", "Resources", });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.UnInitVersion)
				return ret;
			// Keys the base doesn't know are next offered to the stream element, so stream keys
			// are answered by its table before the pattern keys below.
			if (StreamElement is StreamElement oStreamElement)
			{
				ret = oStreamElement.GetEntryVersion(entry);
				if (ret != PDFVersion.UnInitVersion)
					return ret;
			}
			switch (entry)
			{
				case "PatternType": 
				case "PaintType": 
				case "TilingType": 
				case "BBox": 
				case "XStep": 
				case "YStep": 
				case "Resources": 
				case "Matrix": 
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
				var oStreamElement = StreamElement;
				if (oStreamElement != null)
					oStreamElement.Validate(validation);
				// A pattern without a stream is reported as a missing required entry.
				if (oStreamElement == null)
					validation.ReportMissingRequiredEntry();

				validation.Start("PatternType");
				var iType = EntryPatternType;
				if (iType == null)
					validation.ReportMissingRequiredEntry();
				if ((iType != null) && (iType != 1))
					validation.ReportIncorrectEntryValue(iType.ToString());

				validation.Start("PaintType");
				var iPaintType = EntryPaintType;
				if (iPaintType == null)
					validation.ReportMissingRequiredEntry();

				validation.Start("TilingType");
				var iTilingType = EntryTilingType;
				if (iTilingType == null)
					validation.ReportMissingRequiredEntry();

				validation.Start("BBox");
				var oBBox = EntryBBox;
				if (oBBox == null)
					validation.ReportMissingRequiredEntry();
				if (oBBox != null)
					oBBox.Validate(validation);

				validation.Start("XStep");
				var dXStep = EntryXStep;
				if (dXStep == null)
					validation.ReportMissingRequiredEntry();

				validation.Start("YStep");
				var dYStep = EntryYStep;
				if (dYStep == null)
					validation.ReportMissingRequiredEntry();
				// A null YStep compares false here under C# lifted comparison, so a missing value
				// is reported only once, as missing; a value of 0 or -12 is reported as incorrect.
				if (dYStep <= 0)
					validation.ReportIncorrectEntryValue(dYStep.ToString());

				validation.Start("Resources");
				var oResources = EntryResources;
				if (oResources == null)
					validation.ReportMissingRequiredEntry();
				if (oResources != null)
					oResources.Validate(validation);

				validation.Start("Matrix");
				var dMatrix = EntryMatrix;
				// Matrix is optional; a length other than 6, for example 4, is reported with
				// expected 6 and actual 4.
				if (dMatrix != null)
				{
					var dCount = dMatrix.Count;
					if (dCount != 6)
						validation.ReportIncorrectNumberOfEntries(6, dCount);
					// Each element is read while the array carries this validation context, and
					// the context is cleared even when a read throws.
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

		public StreamElement StreamElement
		{
			// Not cached; each access calls GetStreamElement again.
			get { return GetStreamElement(); }
		}

		public int? EntryPatternType
		{
			get { return GetNum("PatternType"); }
			set { SetNum("PatternType", value); }
		}

		public int? EntryPaintType
		{
			get { return GetNum("PaintType"); }
			set { SetNum("PaintType", value); }
		}

		public int? EntryTilingType
		{
			get { return GetNum("TilingType"); }
			set { SetNum("TilingType", value); }
		}

		public RectangleElement EntryBBox
		{
			get
			{
				if (mEntryBBox == null)
					mEntryBBox = GetElement<RectangleElement>("BBox", false, null);
				return mEntryBBox;
			}
			set 
			{
				mEntryBBox = SetElement<RectangleElement>("BBox", false, null, value);
			}
		}

		public double? EntryXStep
		{
			get { return GetReal("XStep"); }
			set { SetReal("XStep", value); }
		}

		public double? EntryYStep
		{
			get { return GetReal("YStep"); }
			set { SetReal("YStep", value); }
		}

		public ResourceElement EntryResources
		{
			get
			{
				if (mEntryResources == null)
					mEntryResources = GetElement<ResourceElement>("Resources", false, null);
				return mEntryResources;
			}
			set 
			{
				mEntryResources = SetElement<ResourceElement>("Resources", false, null, value);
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
				// The current cached array is passed in with the new value, and the returned
				// wrapper replaces the cache.
				mEntryMatrix = SetAtomicArrayElement<double>("Matrix", AtomicTypes.Numbers, mEntryMatrix, value);
			}
		}

		/// <summary>
		/// Drops the cached wrappers so the next getter call reads the dictionary again.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryBBox = null;
			mEntryResources = null;
			mEntryMatrix = null;
		}
	}
}
