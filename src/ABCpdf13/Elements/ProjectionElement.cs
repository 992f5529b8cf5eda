using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Specifies a projection for a three-dimensional view.
	/// </summary>
	public partial class ProjectionElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectionElement" />  class.
		/// </summary>
		public ProjectionElement()
		{
			
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectionElement" />  class with the specified <paramref name="atom"/> and <paramref name="host"/>.
		/// </summary>
		/// <param name="atom">The <see cref="Atoms.Atom"/> for this <see cref="Element"/>.  Note that the atom is used directly rather than as a copy.</param>
		/// <param name="host">The <see cref="IndirectObject" /> to which this <see cref="Element" /> belongs.</param> 
		public ProjectionElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign can reject the atom, for example when it is not a dictionary, and then the
			// element would be unusable, so construction fails instead of returning a half-bound
			// wrapper.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Cannot create ProjectionElement from atom.");;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectionElement" />  class with the specified <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject" /> from which to initialize this <see cref="Element" />.</param>
		/// <remarks>If there is an indirection, the indirect object will be used.</remarks>
		public ProjectionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Cannot create ProjectionElement from atom.");;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectionElement" />  class from the specified <paramref name="relation"/> with CreationOptions <paramref name="options"/>.  By default, the object is created using the same direct-indirect representation as the <paramref name="relation"/>.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> constraining the new class.</param>
		/// <param name="options">The <see cref="CreationOptions"/> to use when creating the <see cref="Element" />.</param>
		/// <remarks>The <see cref="Atom"/> of the is created within the <paramref name="relation"/> Host.  If the host <see cref="Doc"/> restricts the creation of additional indirect objects, the relation cannot be used.  </remarks>
		public ProjectionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only an explicit Indirect or Direct option overrides the flag; any other option
			// leaves the representation the base class already chose.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new atom lives in the relation's host, so a null relation throws here before
			// anything is created.
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns <paramref name="atom"/> to the <see cref="Element.Host" /> <see cref="IndirectObject" />.
		/// </summary>
		/// <param name="atom">The <see cref="Atoms.Atom" /> for this <see cref="Element" />.</param>
		/// <param name="host">The <see cref="IndirectObject" /> to which this <see cref="Element" /> belongs.</param>
		/// <returns>True if the <see cref="Atom" /> is successfully assigned to the <see cref="IndirectObject" />.</returns>
		/// <remarks>This <see cref="Element" /> must be compatible with the types of <see cref="Atoms.Atom" /> it could aggregate.</remarks>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first and the type test reads the Atom it has just set, so
			// a non-dictionary atom is bound but still reported as a failure.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <summary>
		/// Clones this <see cref="ProjectionElement"/>.
		/// </summary>
		/// <returns>a clone of this <see cref="ProjectionElement"/>.</returns>
		public override object Clone()
		{
			return Clone<ProjectionElement>(this, Indirect);
		}

		/// <summary>
		/// Returns the required entries for the Element.
		/// </summary>
		/// <param name="entries">The <see cref="List"/> of entries to add the required entries to.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype, N and FOV are the entries this element adds to the required list; Validate
			// reports only a missing Subtype by that name.
			entries.AddRange(new string[] { kProjectionEntrySubtype, kProjectionEntryN, kProjectionEntryFOV });
		}

		/// <summary>
		/// Gets the <see cref="PDFVersion"/> of the specifed entry.
		/// </summary>
		/// <param name="entry">The entry to evaluate.</param>
		/// <returns>The PDF version where the entry was introduced.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An entry known to the base class keeps the base version; only entries it reports as
			// None fall through to the projection-specific table below.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
			{
				return version;
			}
			switch (entry)
			{
				case kProjectionEntrySubtype:
				case kProjectionEntryCS:
				case kProjectionEntryF:
				case kProjectionEntryN:
				case kProjectionEntryFOV:
				case kProjectionEntryPS:
				case kProjectionEntryOS:
					version = PDFVersion.PDF10;
					break;
				// OB is the only projection entry dated later than the others, so a document
				// targeting an earlier version can flag it.
				case kProjectionEntryOB:
					// Entries not listed here return None, which callers can read as unknown to
					// this element.
					version = PDFVersion.PDF17;
					break;
			}
			return version;
		}

		/// <summary>
		/// Validates this <see cref="Element"/> with the specified <paramref name="validation"/>.  A <see cref="Document"/> can be validated against each PDF specification using <see cref="Document.Validate" />.
		/// </summary>
        /// <param name="validation"><see cref="Validation"/> reporting configuration options.</param>
		/// <remarks>By default, references in this Element are followed.  The exception is <see cref="Preview" />.</remarks>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false stops validation early, but the finally block still clears
				// the context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after base validation so that nested cached elements can
				// report against this validation run.
				ValidationContext = validation;
				validation.Start(kProjectionEntrySubtype);
				string EntrySubtype = this.EntrySubtype;
				if (EntrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				else
				{
					if (!(EntrySubtype == EntrySubtype_Perspective || EntrySubtype == EntrySubtype_Linear))
					{
						validation.ReportIncorrectEntryValue(EntrySubtype);
					}
				}
				validation.Start(kProjectionEntryCS);
				string EntryCS = this.EntryCS;
				// CS is optional, so a missing value, read as null, is accepted along with the
				// three known names.
				if (!(EntryCS == EntryCS_Standard || EntryCS == EntryCS_NeutralOrSceneReferred || EntryCS == EntryCS_DisplayOriginReferred || EntryCS == null))
				{
					validation.ReportIncorrectEntryValue(EntryCS);
				}

				// F and FOV are read so that a malformed value throws inside the try block and is
				// reported, but their ranges are not checked.
				validation.Start(kProjectionEntryF);
				double? EntryF = this.EntryF;

				validation.Start(kProjectionEntryN);
				double? EntryN = this.EntryN;
				// A missing N passes here; only a present value of zero or less is reported, so 0
				// and -1 both fail.
				if (EntryN != null && EntryN <= 0)
				{
					validation.ReportIncorrectEntryValue(EntryN.ToString());
				}

				validation.Start(kProjectionEntryFOV);
				double? EntryFOV = this.EntryFOV;

				validation.Start(kProjectionEntryPS);
				Element EntryPS = this.EntryPS;
				// PS may be either a number or a name, so each form has its own check and any
				// other atom type passes without a report.
				if (EntryPS != null && EntryPS.Atom is NumAtom)
				{
					double? EntryPSNum = ((NumAtom)EntryPS.Atom).Real;
					if (EntryPSNum != null)
					{
						double v = EntryPSNum.Value;
						// The numeric form must be strictly positive, so a value of 0 is reported.
						if (v <= 0)
						{
							validation.ReportIncorrectEntryValue(EntryPSNum.ToString());
						}
					}
				}
				if (EntryPS != null && EntryPS.Atom is NameAtom)
				{
					string EntryText = ((NameAtom)EntryPS.Atom).Text;
					if (!(EntryText == EntryPS_wf ||  EntryText == EntryPS_CatadioptricParabolic || EntryText == EntryPS_CatadioptricSpherical || EntryText == EntryPS_CatadioptricHyperbolic || EntryText == null))
					{
						validation.ReportIncorrectEntryValue(EntryText);
					}
				}
				validation.Start(kProjectionEntryOS);
				double? EntryOS = this.EntryOS;
				if (EntryOS != null && EntryOS <= 0)
				{
					validation.ReportIncorrectEntryValue(EntryOS.ToString());
				}

				validation.Start(kProjectionEntryOB);
				string EntryOB = this.EntryOB;
				// OB accepts the same names as PS plus the custom catadioptric name.
				if (!(EntryOB == EntryPS_wf || EntryOB == EntryPS_CatadioptricParabolic || EntryOB == EntryPS_CatadioptricSpherical || EntryOB == EntryPS_CatadioptricHyperbolic || EntryOB == EntryPS_CatadioptricCustom || EntryOB == null))
				{
					validation.ReportIncorrectEntryValue(EntryOB);
				}
			}
			catch (Exception xc)
			{
				validation.ReportException(this, xc);
			}
			finally
			{
				// The context is always cleared, even after an exception, so no later access
				// reports into a finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The Subtype <see cref="Elements.Name" /> of the <see cref="ProjectionElement" />.
		/// </summary>
		/// <remarks>
		/// The subtype of projection (required).
		/// </remarks>
		public string EntrySubtype
		{
			get
			{
				return GetName(kProjectionEntrySubtype);
			}
			set
			{
				SetName(kProjectionEntrySubtype, value);
			}
		}

		/// <summary>
		/// The CS <see cref="Elements.Name" /> of the <see cref="ProjectionElement" />.
		/// </summary>
		public string EntryCS
		{
			get
			{
				return GetName(kProjectionEntryCS);
			}
			set
			{
				SetName(kProjectionEntryCS, value);
			}
		}

		/// <summary>
		/// The F <see cref="Elements.Real" /> of the <see cref="ProjectionElement" />.
		/// </summary>
		public double? EntryF
		{
			get
			{
				return GetReal(kProjectionEntryF);
			}
			set
			{
				SetReal(kProjectionEntryF, value);
			}
		}

		/// <summary>
		/// The N <see cref="Elements.Real" /> of the <see cref="ProjectionElement" />.
		/// </summary>
		public double? EntryN
		{
			get
			{
				return GetReal(kProjectionEntryN);
			}
			set
			{
				SetReal(kProjectionEntryN, value);
			}
		}

		/// <summary>
		/// The FOV <see cref="Elements.Real" /> of the <see cref="ProjectionElement" />.
		/// </summary>
		public double? EntryFOV
		{
			get
			{
				return GetReal(kProjectionEntryFOV);
			}
			set
			{
				SetReal(kProjectionEntryFOV, value);
			}
		}

		/// <summary>
		/// The PS <see cref="Elements.Element" /> of the <see cref="ProjectionElement" />.
		/// </summary>
		/// <remarks>
		/// <para>One of the following:</para>
		/// <list type="bullet">
		/// <item><description>a <see cref="Elements.Real" />; or</description> </item>
		/// <item><description>a <see cref="Elements.Name" />.</description> </item>
		/// </list>
		/// </remarks>
		public Element EntryPS
		{
			get
			{
				// The wrapper is cached; ClearCache must be called after the underlying atom is
				// edited directly, or a stale element is returned.
				if (mEntryPS == null)
				{
					Atom _PS = DictAtom[kProjectionEntryPS];
					// The type test uses the resolved atom, but the element wraps the original,
					// possibly indirect, atom so that writes go through the reference.
					Atom a = Host.Resolve(_PS);
					if (a != null)
					{
						if (a is NumAtom)
						{
							mEntryPS = new Element(_PS, Host);
						}					
						else if (a is NameAtom)
						{
							mEntryPS = new Element(_PS, Host);
						}
					}
				}
				return mEntryPS;
			}
			set
			{
				// Every non-null value takes the same path whatever its atom type; only null
				// removes the entry.
				if (value != null && value.Atom is NumAtom)
				{
					mEntryPS = SetElement(kProjectionEntryPS, false, ElementFactories.AutodetectFactory, value);
				}				
				else if (value != null && value.Atom is NameAtom)
				{
					mEntryPS = SetElement(kProjectionEntryPS, false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null)
				{
					mEntryPS = SetElement(kProjectionEntryPS, false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryPS = SetElement(kProjectionEntryPS, false, null, null);
				}
			}
		}

		/// <summary>
		/// The OS <see cref="Elements.Real" /> of the <see cref="ProjectionElement" />.
		/// </summary>
		public double? EntryOS
		{
			get
			{
				return GetReal(kProjectionEntryOS);
			}
			set
			{
				SetReal(kProjectionEntryOS, value);
			}
		}

		/// <summary>
		/// The OB <see cref="Elements.Name" /> of the <see cref="ProjectionElement" />.
		/// </summary>
		public string EntryOB
		{
			get
			{
				return GetName(kProjectionEntryOB);
			}
			set
			{
				SetName(kProjectionEntryOB, value);
			}
		}

		/// <summary>
		/// Clears any cache, forcing evaluation from atoms rather than cached elements.  Use this after directly modifying the atom.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached PS wrapper forces the next read to rebuild it from the
			// dictionary.
			mEntryPS = null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPS;
	}
}
