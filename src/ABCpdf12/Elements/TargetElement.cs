/*
 * Wraps a dictionary with a required name entry limited to two accepted values, a string entry,
 * two entries that may hold a number or a string, and an optional nested element of the same type.
 * The P and A entries are cached only when they resolve to a number or string atom, and the nested
 * entry is cached as a TargetElement; ClearCache drops all three. Validate checks the R entry,
 * reads the others so that read errors are reported, and recurses into the nested element, so a
 * chain of them is validated depth-first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Delegates;
using WebAlvetor.ABCpdf12.Interface;
using WebAlvetor.ABCpdf12.Records;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A TargetElement class.
    /// </summary>
    public class TargetElement : Element
    {
        /// <summary>
        /// A TargetElement constructor.
        /// </summary>
        public TargetElement()
        {
        }
        /// <summary>
        /// A TargetElement constructor.
        /// </summary>
        /// <param name="atom">A Atom.</param>
        /// <param name="host">A IndirectObject.</param>
        public TargetElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign is the override below, so a non-dictionary atom makes construction throw
            // ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }
        /// <summary>
        /// A TargetElement constructor.
        /// </summary>
        /// <param name="obj">A IndirectObject.</param>
        public TargetElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }
        /// <summary>
        /// A TargetElement constructor.
        /// </summary>
        /// <param name="relation">A Element.</param>
        /// <param name="options">A CreationOptions. The default value is Default.</param>
        public TargetElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only Indirect and Direct change the flag; Default keeps the base class's setting.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// A TargetElement.Assign function.
        /// </summary>
        /// <param name="atom">A Atom.</param>
        /// <param name="host">A IndirectObject.</param>
        /// <returns>The bool value.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // A non-dictionary atom yields false even when the base accepts it.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// A TargetElement.Clone function.
        /// </summary>
        /// <returns>The object value.</returns>
        public override object Clone()
        {
            return Element.Clone<TargetElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // This key matches the one read by EntryR; the keys read by EntryN, EntryP, EntryA and
            // EntryT are conditional or optional.
            entries.AddRange(new string[] { am.bkh(-420750981) });
        }
        /// <summary>
        /// A TargetElement.GetEntryVersion function.
        /// </summary>
        /// <param name="entry">A String.</param>
        /// <returns>The PDFVersion value.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            if (ret != PDFVersion.Unknown)
                return ret;
            // The keys of EntryR, EntryN, EntryP, EntryA and EntryT all map to PDF10 when the base
            // reports Unknown; other keys stay Unknown.
            if (entry == am.bkh(-420750981))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420743424))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420773322))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420750951))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420746848))
                return PDFVersion.PDF10;
            return PDFVersion.Unknown;
        }
        /// <summary>
        /// A TargetElement.Validate function.
        /// </summary>
        /// <param name="validation">A Validation.</param>
        public override void Validate(Validation validation)
        {

            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420750981));
                string r = EntryR;
                // Null is reported only as missing; a non-null value passes if it equals either
                // compared string and is otherwise reported with the value found.
                if (r == null)
                    validation.ReportMissingRequiredEntry();
                if (r != am.bkh(-420773322) && r != am.bkh(-420743548) && r != null)
                    validation.ReportIncorrectEntryValue(r);
                validation.Start(am.bkh(-420743424));
                // N is read and discarded so GetString runs inside its section and any exception
                // is reported by the catch below.
                _ = EntryN;
                validation.Start(am.bkh(-420773322));
                Element p = EntryP;
                // EntryP is null both when absent and when it resolves to another kind of atom, so
                // such values pass without a report; for a number or string wrapper, reading Num
                // or Text lets read errors reach the catch.
                if (p != null)
                {
                    if (p.Atom is NumAtom) { _ = ((NumAtom)p.Atom).Num; }
                    if (p.Atom is StringAtom) { _ = ((StringAtom)p.Atom).Text; }
                }
                validation.Start(am.bkh(-420750951));
                Element a = EntryA;
                if (a != null)
                {
                    if (a.Atom is NumAtom) { _ = ((NumAtom)a.Atom).Num; }
                    if (a.Atom is StringAtom) { _ = ((StringAtom)a.Atom).Text; }
                }
                validation.Start(am.bkh(-420746848));
                // The nested element validates itself with the same Validation, so recursion stops
                // at one with no T entry or where Start declines the element.
                TargetElement t = EntryT;
                if (t != null)
                    t.Validate(validation);
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                // Runs after the early return as well, keeping Start and Finish paired.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// A TargetElement.R property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string EntryR
        {
            get { return GetName(am.bkh(-420750981)); }
            set { SetName(am.bkh(-420750981), value); }
        }
        /// <summary>
        /// A TargetElement.N property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string EntryN
        {
            get { return GetString(am.bkh(-420743424)); }
            set { SetString(am.bkh(-420743424), value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryP;
        /// <summary>
        /// A TargetElement.P property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Element EntryP
        {
            get
            {
                if (mEntryP == null)
                {
                    // The raw atom is resolved only to decide its kind; the new Element wraps the
                    // unresolved atom, so a reference entry stays a reference. For example an
                    // entry resolving to a number is wrapped and cached, while one resolving to
                    // any other kind leaves mEntryP null and is looked up again on the next read.
                    Atom a = DictAtom[am.bkh(-420773322)];
                    Atom b = Host.Resolve(a);
                    if (b != null)
                    {
                        if (b is NumAtom)
                            mEntryP = new Element(a, Host);
                        else if (b is StringAtom)
                            mEntryP = new Element(a, Host);
                    }
                }
                return mEntryP;
            }
            set
            {
                // Every non-null value, whatever its atom kind, goes through the same SetElement
                // call with AutodetectFactory, and null passes no factory; the number-or-string
                // check is applied only by the getter.
                if (value != null && value.Atom is NumAtom)
                    mEntryP = SetElement<Element>(am.bkh(-420773322), false, ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is StringAtom)
                    mEntryP = SetElement<Element>(am.bkh(-420773322), false, ElementFactories.AutodetectFactory, value);
                else if (value != null)
                    mEntryP = SetElement<Element>(am.bkh(-420773322), false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryP = SetElement<Element>(am.bkh(-420773322), false, null, null);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryA;
        /// <summary>
        /// A TargetElement.A property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Element EntryA
        {
            get
            {
                if (mEntryA == null)
                {
                    // Same rule as EntryP: cached only when the entry resolves to a number or
                    // string atom, otherwise looked up again on each read.
                    Atom a = DictAtom[am.bkh(-420750951)];
                    Atom b = Host.Resolve(a);
                    if (b != null)
                    {
                        if (b is NumAtom)
                            mEntryA = new Element(a, Host);
                        else if (b is StringAtom)
                            mEntryA = new Element(a, Host);
                    }
                }
                return mEntryA;
            }
            set
            {
                // As for EntryP, the branches differ only for null.
                if (value != null && value.Atom is NumAtom)
                    mEntryA = SetElement<Element>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is StringAtom)
                    mEntryA = SetElement<Element>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
                else if (value != null)
                    mEntryA = SetElement<Element>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryA = SetElement<Element>(am.bkh(-420750951), false, null, null);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected TargetElement mEntryT;
        /// <summary>
        /// A TargetElement.T property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public TargetElement EntryT
        {
            get
            {
                // Wrapped with no factory; its own T entry is again a TargetElement, read on
                // demand.
                if (mEntryT == null)
                    mEntryT = GetElement<TargetElement>(am.bkh(-420746848), false, null);
                return mEntryT;
            }
            set { mEntryT = SetElement<TargetElement>(am.bkh(-420746848), false, null, value); }
        }
        /// <summary>
        /// A TargetElement.ClearCache function.
        /// </summary>
        public override void ClearCache()
        {
            // Drops P, A and T; R and N are read from the dictionary on every access.
            base.ClearCache();
            mEntryP = null;
            mEntryA = null;
            mEntryT = null;
        }
    }
}
