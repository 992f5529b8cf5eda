using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Element for entry PL in Play parameters dictionary.
	/// </summary>
	public class MediaPlayParametersElement : Element
	{

		/// <summary>
		/// Initializes a new instance of the MediaPlayParametersElement class.
		/// </summary>
		public MediaPlayParametersElement() { }

		/// <summary>
		/// Initializes a new instance of the MediaPlayParametersElement class.
		/// </summary>
		/// <param name="atom">Base atom.</param>
		/// <param name="host">Base host.</param>
		public MediaPlayParametersElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) { throw new ArgumentException(@"Invalid atom or host"); } }

		/// <summary>
		/// Initializes a new instance of the MediaPlayParametersElement class.
		/// </summary>
		/// <param name="obj">Base IndirectObject.</param>
		public MediaPlayParametersElement(IndirectObject obj)
			: this() { if (!Assign(obj)) { throw new ArgumentException(@"Invalid IndirectObject"); } }

		/// <summary>
		/// Initializes a new instance of the MediaPlayParametersElement class.
		/// </summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public MediaPlayParametersElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
			// CreationOptions.Default matches neither test, so Indirect keeps whatever value the
			// base class gives a new element. Indirect is set before Create so the new dictionary
			// is made direct or indirect as asked.
			if (options==CreationOptions.Indirect) Indirect = true;
			if (options==CreationOptions.Direct) Indirect = false;
			// The new element is created in the relation's host, not attached to the relation. The
			// caller still has to store it in an entry.
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns an atom and host. All assignment routes end up here.
		/// </summary>
		/// <param name="atom">Base atom.</param>
		/// <param name="host">Base host.</param>
		/// <returns>True if successful, false if atom is invalid.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// base.Assign can succeed for any atom, so this also requires a dictionary. The atom
			// and host constructors turn a false result into an ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<MediaPlayParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Returns a minimum PDFVersion required for a named entry.
		/// </summary>
		/// <param name="entry">An entry name to check.</param>
		/// <returns>A minimum required version. Zero for incorrectly named entries. 1.1 is automatically downlevelled.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An entry the base class already knows keeps the base version. Only a zero result
			// falls through to the names below, and an unknown name returns that zero.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result!=0) return result;
			if (entry=="Type") return PDFVersion.PDF10;
			if (entry=="PL") return PDFVersion.PDF10;
			if (entry=="MH") return PDFVersion.PDF10;
			if (entry=="BE") return PDFVersion.PDF10;
			return result;
		}

		/// <summary>
		/// Validate element.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start refuses this element, the method returns early, but the finally block
				// still clears ValidationContext and calls Finish. Start and Finish therefore
				// always come in pairs.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set only after base.Validate has run, so the base checks
				// run without it. It stays set only while the entries below are checked.
				ValidationContext=validation;

				// entries

				validation.Start("Type");
				// check that entry type is correct
				string ZZ_TYPE=EntryType;
				// Type is optional, so a missing (null) Type passes. Only a present value other
				// than MediaPlayParams is reported.
				if (ZZ_TYPE!=@"MediaPlayParams" && ZZ_TYPE!=null) validation.ReportIncorrectEntryValue(ZZ_TYPE);

				// Each entry's Start comes before its check, so a report made by the check is
				// filed under that entry name.
				validation.Start("PL");
				// validate child
				MediaPlayersElement ZZ_PL=EntryPL;
				// Missing children are skipped, so an absent PL, MH or BE is never reported here.
				if (ZZ_PL!=null) ZZ_PL.Validate(validation);

				validation.Start("MH");
				// validate child
				MediaPlayParametersMhBeElement ZZ_MH=EntryMH;
				if (ZZ_MH!=null) ZZ_MH.Validate(validation);

				validation.Start("BE");
				// validate child
				MediaPlayParametersMhBeElement ZZ_BE=EntryBE;
				if (ZZ_BE!=null) ZZ_BE.Validate(validation);

			}

			catch (Exception exc)
			{
				// An exception from any entry check is reported against this element rather than
				// rethrown. Entries after the failing one are not checked in that pass.
				validation.ReportException(this, exc);
			}
			finally
			{
				// This clears the context even after an exception, so a later call is never left
				// with a stale validation.
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the Type entry.
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the PL entry.
		/// </summary>
		public MediaPlayersElement EntryPL
		{
			// A null result is not cached, so while PL is absent every read queries the dictionary
			// again. Once PL is found, later reads return the same cached object until ClearCache
			// runs.
			get { if (mEntryPL==null) mEntryPL=GetElement<MediaPlayersElement>("PL", false, null); return mEntryPL;} 
			// The cache takes whatever SetElement returns, not the passed value. This keeps the
			// cache consistent with what was actually stored.
			set { mEntryPL=SetElement<MediaPlayersElement>("PL", false, null, value); }
		}
		/// <summary>
		/// Stores EntryPL.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayersElement mEntryPL;

		/// <summary>
		/// Gets or sets the MH entry.
		/// </summary>
		public MediaPlayParametersMhBeElement EntryMH
		{
			get { if (mEntryMH==null) mEntryMH=GetElement<MediaPlayParametersMhBeElement>("MH", false, null); return mEntryMH;} 
			set { mEntryMH=SetElement<MediaPlayParametersMhBeElement>("MH", false, null, value); }
		}
		/// <summary>
		/// Stores EntryMH.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayParametersMhBeElement mEntryMH;

		/// <summary>
		/// Gets or sets the BE entry.
		/// </summary>
		public MediaPlayParametersMhBeElement EntryBE
		{
			get { if (mEntryBE==null) mEntryBE=GetElement<MediaPlayParametersMhBeElement>("BE", false, null); return mEntryBE;} 
			set { mEntryBE=SetElement<MediaPlayParametersMhBeElement>("BE", false, null, value); }
		}
		/// <summary>
		/// Stores EntryBE.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayParametersMhBeElement mEntryBE;

		/// <summary>
		/// Resets entry cache.
		/// </summary>
		public override void ClearCache()
		{
			// Call this after the underlying dictionary changes by any route other than these
			// setters. Otherwise the getters keep returning the old child objects.
			base.ClearCache();
			mEntryPL=null;
			mEntryMH=null;
			mEntryBE=null;
		}
	}

	/// <summary>
	/// Element for entry MH in Play parameters dictionary, or entry BE in Play parameters dictionary.
	/// </summary>
	public class MediaPlayParametersMhBeElement : Element
	{

		/// <summary>
		/// Initializes a new instance of the MediaPlayParametersMhBeElement class.
		/// </summary>
		public MediaPlayParametersMhBeElement() { }

		/// <summary>
		/// Initializes a new instance of the MediaPlayParametersMhBeElement class.
		/// </summary>
		/// <param name="atom">Base atom.</param>
		/// <param name="host">Base host.</param>
		public MediaPlayParametersMhBeElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) { throw new ArgumentException(@"Invalid atom or host"); } }

		/// <summary>
		/// Initializes a new instance of the MediaPlayParametersMhBeElement class.
		/// </summary>
		/// <param name="obj">Base IndirectObject.</param>
		public MediaPlayParametersMhBeElement(IndirectObject obj)
			: this() { if (!Assign(obj)) { throw new ArgumentException(@"Invalid IndirectObject"); } }

		/// <summary>
		/// Initializes a new instance of the MediaPlayParametersMhBeElement class.
		/// </summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public MediaPlayParametersMhBeElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
			if (options==CreationOptions.Indirect) Indirect = true;
			if (options==CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns an atom and host. All assignment routes end up here.
		/// </summary>
		/// <param name="atom">Base atom.</param>
		/// <param name="host">Base host.</param>
		/// <returns>True if successful, false if atom is invalid.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both MH and BE entries use this type, so it accepts any dictionary; nothing here
			// tells the two apart.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<MediaPlayParametersMhBeElement>(this, Indirect);
		}

		/// <summary>
		/// Returns a minimum PDFVersion required for a named entry.
		/// </summary>
		/// <param name="entry">An entry name to check.</param>
		/// <returns>A minimum required version. Zero for incorrectly named entries. 1.1 is automatically downlevelled.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result!=0) return result;
			if (entry=="V") return PDFVersion.PDF10;
			if (entry=="C") return PDFVersion.PDF10;
			if (entry=="F") return PDFVersion.PDF10;
			if (entry=="D") return PDFVersion.PDF10;
			if (entry=="A") return PDFVersion.PDF10;
			if (entry=="RC") return PDFVersion.PDF10;
			return result;
		}

		/// <summary>
		/// Validate element.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;

				// entries

				validation.Start("V");
				// These "allow any" reads still run the getter, so a value that cannot be
				// converted throws and is reported by the catch below. A null result is accepted.
				int ? ZZ_V=EntryV; // allow any

				validation.Start("C");
				bool ? ZZ_C=EntryC; // allow any

				validation.Start("F");
				int ? ZZ_F=EntryF; // allow any

				validation.Start("D");
				// validate child
				MediaDurationElement ZZ_D=EntryD;
				if (ZZ_D!=null) ZZ_D.Validate(validation);

				validation.Start("A");
				bool ? ZZ_A=EntryA; // allow any

				validation.Start("RC");
				// RC is read as a real number, unlike V and F, which are read as integers.
				double ? ZZ_RC=EntryRC; // allow any

			}

			catch (Exception exc)
			{
				validation.ReportException(this, exc);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the V entry.
		/// </summary>
		public int ? EntryV
		{
			get { return GetNum("V"); }
			set { SetNum("V", value); }
		}

		/// <summary>
		/// Gets or sets the C entry.
		/// </summary>
		public bool ? EntryC
		{
			get { return GetBool("C"); }
			set { SetBool("C", value); }
		}

		/// <summary>
		/// Gets or sets the F entry.
		/// </summary>
		public int ? EntryF
		{
			get { return GetNum("F"); }
			set { SetNum("F", value); }
		}

		/// <summary>
		/// Gets or sets the D entry.
		/// </summary>
		public MediaDurationElement EntryD
		{
			get { if (mEntryD==null) mEntryD=GetElement<MediaDurationElement>("D", false, null); return mEntryD;} 
			set { mEntryD=SetElement<MediaDurationElement>("D", false, null, value); }
		}
		/// <summary>
		/// Stores EntryD.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaDurationElement mEntryD;

		/// <summary>
		/// Gets or sets the A entry.
		/// </summary>
		public bool ? EntryA
		{
			get { return GetBool("A"); }
			set { SetBool("A", value); }
		}

		/// <summary>
		/// Gets or sets the RC entry.
		/// </summary>
		public double ? EntryRC
		{
			get { return GetReal("RC"); }
			set { SetReal("RC", value); }
		}

		/// <summary>
		/// Resets entry cache.
		/// </summary>
		public override void ClearCache()
		{
			// Only D is cached here; V, C, F, A and RC are read straight from the dictionary on
			// every access.
			base.ClearCache();
			mEntryD=null;
		}
	}

	/// <summary>
	/// Element for member of array in entry PL in Play parameters dictionary.
	/// </summary>
	public class MediaPlayerInfoElement : Element
	{

		/// <summary>
		/// Initializes a new instance of the MediaPlayerInfoElement class.
		/// </summary>
		public MediaPlayerInfoElement() { }

		/// <summary>
		/// Initializes a new instance of the MediaPlayerInfoElement class.
		/// </summary>
		/// <param name="atom">Base atom.</param>
		/// <param name="host">Base host.</param>
		public MediaPlayerInfoElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) { throw new ArgumentException(@"Invalid atom or host"); } }

		/// <summary>
		/// Initializes a new instance of the MediaPlayerInfoElement class.
		/// </summary>
		/// <param name="obj">Base IndirectObject.</param>
		public MediaPlayerInfoElement(IndirectObject obj)
			: this() { if (!Assign(obj)) { throw new ArgumentException(@"Invalid IndirectObject"); } }

		/// <summary>
		/// Initializes a new instance of the MediaPlayerInfoElement class.
		/// </summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public MediaPlayerInfoElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
			if (options==CreationOptions.Indirect) Indirect = true;
			if (options==CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns an atom and host. All assignment routes end up here.
		/// </summary>
		/// <param name="atom">Base atom.</param>
		/// <param name="host">Base host.</param>
		/// <returns>True if successful, false if atom is invalid.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<MediaPlayerInfoElement>(this, Indirect);
		}

		/// <summary>
		/// PID is added after the base entries, so the list holds the inherited required names
		/// first.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string [] { @"PID" });
		}

		/// <summary>
		/// Returns a minimum PDFVersion required for a named entry.
		/// </summary>
		/// <param name="entry">An entry name to check.</param>
		/// <returns>A minimum required version. Zero for incorrectly named entries. 1.1 is automatically downlevelled.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result!=0) return result;
			if (entry=="Type") return PDFVersion.PDF10;
			if (entry=="PID") return PDFVersion.PDF10;
			if (entry=="MH") return PDFVersion.PDF10;
			if (entry=="BE") return PDFVersion.PDF10;
			return result;
		}

		/// <summary>
		/// Validate element.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;

				// entries

				validation.Start("Type");
				// check that entry type is correct
				string ZZ_TYPE=EntryType;
				if (ZZ_TYPE!=@"MediaPlayerInfo" && ZZ_TYPE!=null) validation.ReportIncorrectEntryValue(ZZ_TYPE);

				validation.Start("PID");
				// validate child
				SoftwareIdentifierElement ZZ_PID=EntryPID;
				// PID is required. A missing PID is reported, and the null check on the next line
				// then skips validating it.
				if (ZZ_PID==null) validation.ReportMissingRequiredEntry();
				if (ZZ_PID!=null) ZZ_PID.Validate(validation);

				validation.Start("MH");
				// validate child
				Element ZZ_MH=EntryMH;
				if (ZZ_MH!=null) ZZ_MH.Validate(validation);

				validation.Start("BE");
				// validate child
				Element ZZ_BE=EntryBE;
				if (ZZ_BE!=null) ZZ_BE.Validate(validation);

			}

			catch (Exception exc)
			{
				validation.ReportException(this, exc);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the Type entry.
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the PID entry.
		/// </summary>
		public SoftwareIdentifierElement EntryPID
		{
			get { if (mEntryPID==null) mEntryPID=GetElement<SoftwareIdentifierElement>("PID", false, null); return mEntryPID;} 
			set { mEntryPID=SetElement<SoftwareIdentifierElement>("PID", false, null, value); }
		}
		/// <summary>
		/// Stores EntryPID.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected SoftwareIdentifierElement mEntryPID;

		/// <summary>
		/// Gets or sets the MH entry.
		/// </summary>
		public Element EntryMH
		{
			// This uses the same caching rule as the other getters: only a non-null result is
			// kept.
			get { if (mEntryMH==null) mEntryMH=GetElement<Element>("MH", false, null); return mEntryMH;} 
			set { mEntryMH=SetElement<Element>("MH", false, null, value); }
		}
		/// <summary>
		/// Stores EntryMH.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryMH;

		/// <summary>
		/// Gets or sets the BE entry.
		/// </summary>
		public Element EntryBE
		{
			get { if (mEntryBE==null) mEntryBE=GetElement<Element>("BE", false, null); return mEntryBE;} 
			set { mEntryBE=SetElement<Element>("BE", false, null, value); }
		}
		/// <summary>
		/// Stores EntryBE.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryBE;

		/// <summary>
		/// Resets entry cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryPID=null;
			mEntryMH=null;
			mEntryBE=null;
		}
	}

	/// <summary>
	/// Element for entry PL in Play parameters dictionary.
	/// </summary>
	public class MediaPlayersElement : Element
	{

		/// <summary>
		/// Initializes a new instance of the MediaPlayersElement class.
		/// </summary>
		public MediaPlayersElement() { }

		/// <summary>
		/// Initializes a new instance of the MediaPlayersElement class.
		/// </summary>
		/// <param name="atom">Base atom.</param>
		/// <param name="host">Base host.</param>
		public MediaPlayersElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) { throw new ArgumentException(@"Invalid atom or host"); } }

		/// <summary>
		/// Initializes a new instance of the MediaPlayersElement class.
		/// </summary>
		/// <param name="obj">Base IndirectObject.</param>
		public MediaPlayersElement(IndirectObject obj)
			: this() { if (!Assign(obj)) { throw new ArgumentException(@"Invalid IndirectObject"); } }

		/// <summary>
		/// Initializes a new instance of the MediaPlayersElement class.
		/// </summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public MediaPlayersElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
			if (options==CreationOptions.Indirect) Indirect = true;
			if (options==CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns an atom and host. All assignment routes end up here.
		/// </summary>
		/// <param name="atom">Base atom.</param>
		/// <param name="host">Base host.</param>
		/// <returns>True if successful, false if atom is invalid.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<MediaPlayersElement>(this, Indirect);
		}

		/// <summary>
		/// Returns a minimum PDFVersion required for a named entry.
		/// </summary>
		/// <param name="entry">An entry name to check.</param>
		/// <returns>A minimum required version. Zero for incorrectly named entries. 1.1 is automatically downlevelled.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result!=0) return result;
			if (entry=="Type") return PDFVersion.PDF10;
			if (entry=="MU") return PDFVersion.PDF10;
			if (entry=="A") return PDFVersion.PDF10;
			if (entry=="NU") return PDFVersion.PDF10;
			return result;
		}

		/// <summary>
		/// Validate element.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;

				// entries

				validation.Start("Type");
				// check that entry type is correct
				string ZZ_TYPE=EntryType;
				// Only a present Type other than MediaPlayers is reported; absence is allowed.
				if (ZZ_TYPE!=@"MediaPlayers" && ZZ_TYPE!=null) validation.ReportIncorrectEntryValue(ZZ_TYPE);

				validation.Start("MU");
				// validate array elements
				{
					// Reading EntryMU fills mEntryMU, which is why the next lines can use the
					// field directly once zzar is non-null.
					ArrayElement<MediaPlayerInfoElement> zzar=EntryMU;
					if (zzar!=null)
					{
						// Count is read once before the loop, so the loop runs over the array as
						// it stood when it started.
						int zzn=zzar.Count;
						try
						{
							// The array element gets this element's context only for the loop, and
							// the finally clears it even if a member's validation throws.
							mEntryMU.ValidationContext=ValidationContext;
							for (int zzi=0; zzi<zzn; zzi++)
							{
								MediaPlayerInfoElement zz_curr=zzar[zzi];
								// A member that is not a dictionary comes back null and is
								// skipped, so this loop does not report it.
								if (zz_curr!=null) zz_curr.Validate(validation);
							}
						}
						finally { mEntryMU.ValidationContext=null; }
					}
				}

				validation.Start("A");
				// validate array elements
				{
					// A is checked the same way as MU: the context is lent to the array, null
					// members are skipped, and the context is cleared in finally.
					ArrayElement<MediaPlayerInfoElement> zzar=EntryA;
					if (zzar!=null)
					{
						int zzn=zzar.Count;
						try
						{
							mEntryA.ValidationContext=ValidationContext;
							for (int zzi=0; zzi<zzn; zzi++)
							{
								MediaPlayerInfoElement zz_curr=zzar[zzi];
								if (zz_curr!=null) zz_curr.Validate(validation);
							}
						}
						finally { mEntryA.ValidationContext=null; }
					}
				}

				validation.Start("NU");
				// validate array elements
				{
					// NU is checked the same way as MU and A.
					ArrayElement<MediaPlayerInfoElement> zzar=EntryNU;
					if (zzar!=null)
					{
						int zzn=zzar.Count;
						try
						{
							mEntryNU.ValidationContext=ValidationContext;
							for (int zzi=0; zzi<zzn; zzi++)
							{
								MediaPlayerInfoElement zz_curr=zzar[zzi];
								if (zz_curr!=null) zz_curr.Validate(validation);
							}
						}
						finally { mEntryNU.ValidationContext=null; }
					}
				}

			}

			catch (Exception exc)
			{
				validation.ReportException(this, exc);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the Type entry.
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the MU entry.
		/// </summary>
		public ArrayElement<MediaPlayerInfoElement> EntryMU
		{
			// The array getter also caches only a non-null result. Replacing the array through the
			// setter replaces the cache with what SetArrayElement returns.
			get { if (mEntryMU==null) mEntryMU=GetArrayElement<MediaPlayerInfoElement>("MU", false, false, false, null); return mEntryMU;} 
			set { mEntryMU=SetArrayElement<MediaPlayerInfoElement>("MU", false, false, false, null, value); }
		}
		/// <summary>
		/// Stores EntryMU.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<MediaPlayerInfoElement> mEntryMU;

		/// <summary>
		/// Gets or sets the A entry.
		/// </summary>
		public ArrayElement<MediaPlayerInfoElement> EntryA
		{
			get { if (mEntryA==null) mEntryA=GetArrayElement<MediaPlayerInfoElement>("A", false, false, false, null); return mEntryA;} 
			set { mEntryA=SetArrayElement<MediaPlayerInfoElement>("A", false, false, false, null, value); }
		}
		/// <summary>
		/// Stores EntryA.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<MediaPlayerInfoElement> mEntryA;

		/// <summary>
		/// Gets or sets the NU entry.
		/// </summary>
		public ArrayElement<MediaPlayerInfoElement> EntryNU
		{
			get { if (mEntryNU==null) mEntryNU=GetArrayElement<MediaPlayerInfoElement>("NU", false, false, false, null); return mEntryNU;} 
			set { mEntryNU=SetArrayElement<MediaPlayerInfoElement>("NU", false, false, false, null, value); }
		}
		/// <summary>
		/// Stores EntryNU.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<MediaPlayerInfoElement> mEntryNU;

		/// <summary>
		/// Resets entry cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// All three array caches are dropped together, so the next read rebuilds each from the
			// dictionary.
			mEntryMU=null;
			mEntryA=null;
			mEntryNU=null;
		}
	}

	/// <summary>
	/// Element for a rendition action element of type Media.
	/// </summary>
	public class MediaRenditionElement : RenditionElement
	{

        private static class FactoryCache
        {
            public static Element.Factory Default;
        }

		/// <summary>
		/// Initializes a new instance of the MediaRenditionElement class.
		/// </summary>
		public MediaRenditionElement() { }

		/// <summary>
		/// Initializes a new instance of the MediaRenditionElement class.
		/// </summary>
		/// <param name="atom">Base atom.</param>
		/// <param name="host">Base host.</param>
		public MediaRenditionElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) { throw new ArgumentException(@"Invalid atom or host"); } }

		/// <summary>
		/// Initializes a new instance of the MediaRenditionElement class.
		/// </summary>
		/// <param name="obj">Base IndirectObject.</param>
		public MediaRenditionElement(IndirectObject obj)
			: this() { if (!Assign(obj)) { throw new ArgumentException(@"Invalid IndirectObject"); } }

		/// <summary>
		/// Initializes a new instance of the MediaRenditionElement class.
		/// </summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public MediaRenditionElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
			if (options==CreationOptions.Indirect) Indirect = true;
			if (options==CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// There is no Assign override here, so the check that this is a dictionary comes from
		/// RenditionElement.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<MediaRenditionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and P are added after whatever RenditionElement requires.
			entries.AddRange(new string [] { @"S", @"P" });
		}

		/// <summary>
		/// Returns a minimum PDFVersion required for a named entry.
		/// </summary>
		/// <param name="entry">An entry name to check.</param>
		/// <returns>A minimum required version. Zero for incorrectly named entries. 1.1 is automatically downlevelled.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result!=0) return result;
			if (entry=="Type") return PDFVersion.PDF10;
			if (entry=="S") return PDFVersion.PDF10;
			if (entry=="C") return PDFVersion.PDF10;
			if (entry=="P") return PDFVersion.PDF10;
			if (entry=="SP") return PDFVersion.PDF10;
			return result;
		}

		/// <summary>
		/// Validate element.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;

				// entries

				validation.Start("Type");
				// check that entry type is correct
				string ZZ_TYPE=EntryType;
				// The expected Type here is Rendition, not a Media-specific name, since this class
				// is a kind of rendition.
				if (ZZ_TYPE!=@"Rendition" && ZZ_TYPE!=null) validation.ReportIncorrectEntryValue(ZZ_TYPE);

				validation.Start("S");
				// check entry value is required and fixed
				string ZZ_S=EntryS;
				// S is required and fixed. A missing S is reported as missing, and any present
				// value other than MR is reported as incorrect; a null value triggers only the
				// first report.
				if (ZZ_S==null) validation.ReportMissingRequiredEntry();
				if (ZZ_S!=@"MR" && ZZ_S!=null) validation.ReportIncorrectEntryValue(ZZ_S);

				validation.Start("C");
				// validate child
				MediaClipElement ZZ_C=EntryC;
				// An absent clip is not reported here.
				if (ZZ_C!=null) ZZ_C.Validate(validation);

				validation.Start("P");
				// validate child
				MediaPlayParametersElement ZZ_P=EntryP;
				if (ZZ_P!=null) ZZ_P.Validate(validation);

				validation.Start("SP");
				// validate child
				MediaScreenParametersElement ZZ_SP=EntrySP;
				if (ZZ_SP!=null) ZZ_SP.Validate(validation);

			}

			catch (Exception exc)
			{
				validation.ReportException(this, exc);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the C entry.
		/// </summary>
		public MediaClipElement EntryC
		{
			// Unlike the other entries, C is read with the autodetect factory rather than null, so
			// the factory chooses how the clip object is built.
			get { if (mEntryC==null) mEntryC=GetElement<MediaClipElement>("C", false, ElementFactories.AutodetectFactory); return mEntryC;} 
			// The setter passes the same factory as the getter, so values written and read back go
			// through one path.
			set { mEntryC=SetElement<MediaClipElement>("C", false, ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>
		/// Stores EntryC.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaClipElement mEntryC;

		/// <summary>
		/// Gets or sets the P entry.
		/// </summary>
		public MediaPlayParametersElement EntryP
		{
			get { if (mEntryP==null) mEntryP=GetElement<MediaPlayParametersElement>("P", false, null); return mEntryP;} 
			set { mEntryP=SetElement<MediaPlayParametersElement>("P", false, null, value); }
		}
		/// <summary>
		/// Stores EntryP.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayParametersElement mEntryP;

		/// <summary>
		/// Gets or sets the SP entry.
		/// </summary>
		public MediaScreenParametersElement EntrySP
		{
			get { if (mEntrySP==null) mEntrySP=GetElement<MediaScreenParametersElement>("SP", false, null); return mEntrySP;} 
			set { mEntrySP=SetElement<MediaScreenParametersElement>("SP", false, null, value); }
		}
		/// <summary>
		/// Stores EntrySP.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaScreenParametersElement mEntrySP;

		/// <summary>
		/// Resets entry cache.
		/// </summary>
		public override void ClearCache()
		{
			// C, P and SP are the only entries this class caches; the base cache is cleared first.
			base.ClearCache();
			mEntryC=null;
			mEntryP=null;
			mEntrySP=null;
		}
	}

	/// <summary>
	/// Element for entry SP in a MediaRendition element.
	/// </summary>
	public class MediaScreenParametersElement : Element
	{

		/// <summary>
		/// Initializes a new instance of the MediaScreenParametersElement class.
		/// </summary>
		public MediaScreenParametersElement() { }

		/// <summary>
		/// Initializes a new instance of the MediaScreenParametersElement class.
		/// </summary>
		/// <param name="atom">Base atom.</param>
		/// <param name="host">Base host.</param>
		public MediaScreenParametersElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) { throw new ArgumentException(@"Invalid atom or host"); } }

		/// <summary>
		/// Initializes a new instance of the MediaScreenParametersElement class.
		/// </summary>
		/// <param name="obj">Base IndirectObject.</param>
		public MediaScreenParametersElement(IndirectObject obj)
			: this() { if (!Assign(obj)) { throw new ArgumentException(@"Invalid IndirectObject"); } }

		/// <summary>
		/// Initializes a new instance of the MediaScreenParametersElement class.
		/// </summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public MediaScreenParametersElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
			if (options==CreationOptions.Indirect) Indirect = true;
			if (options==CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns an atom and host. All assignment routes end up here.
		/// </summary>
		/// <param name="atom">Base atom.</param>
		/// <param name="host">Base host.</param>
		/// <returns>True if successful, false if atom is invalid.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom is accepted as screen parameters.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<MediaScreenParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Returns a minimum PDFVersion required for a named entry.
		/// </summary>
		/// <param name="entry">An entry name to check.</param>
		/// <returns>A minimum required version. Zero for incorrectly named entries. 1.1 is automatically downlevelled.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result!=0) return result;
			if (entry=="Type") return PDFVersion.PDF10;
			if (entry=="MH") return PDFVersion.PDF10;
			if (entry=="BE") return PDFVersion.PDF10;
			return result;
		}

		/// <summary>
		/// Validate element.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;

				// entries

				validation.Start("Type");
				// check that entry type is correct
				string ZZ_TYPE=EntryType;
				// As in the other classes, Type may be absent; only a wrong present value is
				// reported.
				if (ZZ_TYPE!=@"MediaScreenParams" && ZZ_TYPE!=null) validation.ReportIncorrectEntryValue(ZZ_TYPE);

				validation.Start("MH");
				// validate child
				Element ZZ_MH=EntryMH;
				// MH and BE are plain Element here, so no screen-specific checks run on their
				// contents.
				if (ZZ_MH!=null) ZZ_MH.Validate(validation);

				validation.Start("BE");
				// validate child
				Element ZZ_BE=EntryBE;
				if (ZZ_BE!=null) ZZ_BE.Validate(validation);

			}

			catch (Exception exc)
			{
				validation.ReportException(this, exc);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the Type entry.
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the MH entry.
		/// </summary>
		public Element EntryMH
		{
			get { if (mEntryMH==null) mEntryMH=GetElement<Element>("MH", false, null); return mEntryMH;} 
			set { mEntryMH=SetElement<Element>("MH", false, null, value); }
		}
		/// <summary>
		/// Stores EntryMH.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryMH;

		/// <summary>
		/// Gets or sets the BE entry.
		/// </summary>
		public Element EntryBE
		{
			get { if (mEntryBE==null) mEntryBE=GetElement<Element>("BE", false, null); return mEntryBE;} 
			set { mEntryBE=SetElement<Element>("BE", false, null, value); }
		}
		/// <summary>
		/// Stores EntryBE.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryBE;

		/// <summary>
		/// Resets entry cache.
		/// </summary>
		public override void ClearCache()
		{
			// Only MH and BE are cached, so these two fields are all that need resetting after the
			// base cache.
			base.ClearCache();
			mEntryMH=null;
			mEntryBE=null;
		}
	}
}
