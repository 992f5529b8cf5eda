/*
 * Wraps a PDF dictionary of projection entries (Subtype, CS, F, N, FOV, PS, OS, OB) as typed
 * properties, each reading and writing the dictionary through the base Element helpers.
 * Construction either binds an existing dictionary atom or object, throwing ArgumentException when
 * binding is refused, or creates a fresh object in a related element's host. Validate walks the
 * entries in a fixed order and reports missing or out-of-range values to the supplied Validation
 * while ValidationContext points at it. Only the PS entry is cached, in mEntryPS, which ClearCache
 * drops so the next read goes back to the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class ProjectionElement : Element
    {
        /// <summary>
        /// Cached wrapper for the PS entry, filled lazily by the EntryPS getter, replaced by each
        /// assignment to EntryPS and reset by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryPS;
        public ProjectionElement()
        {
        }

        /// <summary>
        /// Binds to an existing atom inside host; if Assign refuses it, for instance because it is
        /// not a dictionary, this becomes an ArgumentException named atom.
        /// </summary>
        public ProjectionElement(Atom atom, IndirectObject host)
        : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException("atom");
            }
        }

        public ProjectionElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException("obj");
            }
        }

        /// <summary>
        /// Creates a new dictionary in the host of relation, so relation must be non-null. Indirect
        /// and Direct force the Indirect flag before Create runs, while Default leaves whatever the
        /// parameterless constructor set.
        /// </summary>
        public ProjectionElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }

        /// <summary>
        /// Binding succeeds only when the base accepts the atom and it is a dictionary, so arrays,
        /// numbers or names are rejected even if the base took them.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries come first and these three names are appended after them.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[]
            {
                "Subtype",
                "N",
                "FOV"
            });
        }


        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version already decided by the base takes precedence, and the table below applies
            // only when the base answers PDFEarlyVersions. For example "OB" becomes PDF17, while
            // an unlisted key such as "X" stays PDFEarlyVersions.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDFEarlyVersions)
            {
                return version;
            }

            switch (entry)
            {
                case "Subtype": version = PDFVersion.PDF10; break;
                case "CS": version = PDFVersion.PDF10; break;
                case "F": version = PDFVersion.PDF10; break;
                case "N": version = PDFVersion.PDF10; break;
                case "FOV": version = PDFVersion.PDF10; break;
                case "PS": version = PDFVersion.PDF10; break;
                case "OS": version = PDFVersion.PDF10; break;
                case "OB": version = PDFVersion.PDF17; break;
            }

            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element the method returns early, but the finally block
                // still clears ValidationContext and calls Finish, so every Start is paired with a
                // Finish.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);

                // Set only after base.Validate returns, and cleared in finally whether the checks
                // pass, report or throw.
                ValidationContext = validation;

                {
                    validation.Start("Subtype");
                    string value = EntrySubtype;
                    // Subtype is required: absence is reported as missing, and a present name
                    // other than O or P is reported as incorrect. The null test in the second
                    // check keeps an absent value from being reported twice.
                    if (value == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                    if (value != "O"
                    && value != "P"
                    && value != null)
                    {
                        validation.ReportIncorrectEntryValue(value);
                    }
                }

                {
                    validation.Start("CS");
                    string value = EntryCS;
                    // CS is optional, so only a present name outside RGB, SRGB and SGray is
                    // reported.
                    if (value != "RGB"
                    && value != "SRGB"
                    && value != "SGray"
                    && value != null)
                    {
                        validation.ReportIncorrectEntryValue(value);
                    }
                }

                {
                    validation.Start("F");
                    double? value = EntryF;
                }

                {
                    validation.Start("N");
                    double? value = EntryN;
                    // This is a lifted comparison on a nullable double: an absent N gives false
                    // and is not reported, while 0 or -2.5 is reported with its text.
                    if (value <= 0.0)
                    {
                        validation.ReportIncorrectEntryValue(value.ToString());
                    }
                }

                {
                    validation.Start("FOV");
                    double? value = EntryFOV;
                }

                {
                    validation.Start("PS");
                    Element value = EntryPS;
                    // PS may hold either a number or a name, and each form gets its own check. A
                    // number must be positive, so 0 is reported and 0.5 passes.
                    if (value != null && value.Atom is NumAtom)
                    {
                        double? numValue = ((NumAtom)value.Atom).Real;
                        if (numValue != null)
                        {
                            if (numValue <= 0.0)
                            {
                                validation.ReportIncorrectEntryValue(numValue.ToString());
                            }
                        }
                    }

                    if (value != null && value.Atom is NameAtom)
                    {
                        string name = ((NameAtom)value.Atom).Text;

                        // A name must be one of the four listed names; an atom of any other type
                        // gets no check at all.
                        if (name != "Abs"
                        && name != "Rel"
                        && name != "Inv"
                        && name != "RelOnly"
                        && name != null)
                        {
                            validation.ReportIncorrectEntryValue(name);
                        }
                    }
                }

                {
                    validation.Start("OS");
                    double? value = EntryOS;
                    // As with N, an absent OS compares false, and only a present value of zero or
                    // less is reported.
                    if (value <= 0.0)
                    {
                        validation.ReportIncorrectEntryValue(value.ToString());
                    }
                }

                {
                    validation.Start("OB");
                    string value = EntryOB;
                    // OB accepts the same four names as a named PS, plus XBox.
                    if (value != "Abs"
                    && value != "Rel"
                    && value != "Inv"
                    && value != "RelOnly"
                    && value != "XBox"
                    && value != null)
                    {
                        validation.ReportIncorrectEntryValue(value);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception thrown while reading entries is reported against this element
                // instead of escaping to the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntrySubtype
        {
            get
            {
                return GetName("Subtype");
            }
            set
            {
                SetName("Subtype", value);
            }
        }

        public string EntryCS
        {
            get
            {
                return GetName("CS");
            }
            set
            {
                SetName("CS", value);
            }
        }

        public double? EntryF
        {
            get
            {
                return GetReal("F");
            }
            set
            {
                SetReal("F", value);
            }
        }

        public double? EntryN
        {
            get
            {
                return GetReal("N");
            }
            set
            {
                SetReal("N", value);
            }
        }

        public double? EntryFOV
        {
            get
            {
                return GetReal("FOV");
            }
            set
            {
                SetReal("FOV", value);
            }
        }

        public Element EntryPS
        {
            get
            {
                // Only a number or a name is cached. Any other type leaves mEntryPS null, so the
                // getter returns null and looks again on the next read.
                if (mEntryPS == null)
                {
                    Atom atom = DictAtom["PS"];
                    // The type test runs on the resolved atom, but the wrapper is built on the
                    // atom as stored in the dictionary.
                    Atom resolvedAtom = Host.Resolve(atom);
                    if (resolvedAtom != null)
                    {
                        if (resolvedAtom is NumAtom)
                        {
                            mEntryPS = new Element(atom, Host);
                        }
                        else if (resolvedAtom is NameAtom)
                        {
                            mEntryPS = new Element(atom, Host);
                        }
                    }
                }

                return mEntryPS;
            }
            set
            {
                // A non-null value is stored through the autodetect factory, and the element
                // SetElement returns becomes the cache.
                if (value != null && value.Atom is NumAtom)
                {
                    mEntryPS = SetElement<Element>("PS", false, ElementFactories.AutodetectFactory, value);
                }
                else if (value != null && value.Atom is NameAtom)
                {
                    mEntryPS = SetElement<Element>("PS", false, ElementFactories.AutodetectFactory, value);
                }
                else if (value != null)
                {
                    mEntryPS = SetElement<Element>("PS", false, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    // Null removes the entry by passing no factory and no value; the cache takes
                    // whatever SetElement returns in that case.
                    mEntryPS = SetElement<Element>("PS", false, null, null);
                }
            }
        }

        public double? EntryOS
        {
            get
            {
                return GetReal("OS");
            }
            set
            {
                SetReal("OS", value);
            }
        }

        public string EntryOB
        {
            get
            {
                return GetName("OB");
            }
            set
            {
                SetName("OB", value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the PS wrapper makes the next EntryPS read rebuild it from the dictionary.
            mEntryPS = null;
        }
    }
}
