/*
 * Wraps a PDF array of four numbers as a rectangle and exposes it both as a list of doubles and as
 * an XRect. The element must sit on an ArrayAtom, and Create starts a new one empty. Elements
 * wraps that same array in a cached AtomicArrayElement, so GetRect, SetRect and the Elements
 * setter all read and write the underlying array. Validate checks that exactly four numbers are
 * present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class RectangleElement : Element
    {
        /// <summary>
        /// Wrapper over this element's own array atom, created lazily by Elements.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AtomicArrayElement<double> mElements;
        public RectangleElement()
        {
        }

        public RectangleElement(Atom atom, IndirectObject host)
        : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException("atom");
            }
        }

        public RectangleElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException("obj");
            }
        }

        public RectangleElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }

        protected override void Create(IndirectObject host)
        {
            // A new rectangle starts as an empty array, so Elements has zero items until four are
            // added.
            Assign(new ArrayAtom(), host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only array atoms are accepted.
            return base.Assign(atom, host) && Atom is ArrayAtom;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);

                ValidationContext = validation;

                {
                    validation.Start("Elements");
                    IList<double> value = Elements;
                    if (value == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                    else if (value.Count != 4)
                    {
                        validation.ReportIncorrectNumberOfEntries(4, value.Count);
                    }
                }
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public IList<double> Elements
        {
            get
            {
                if (mElements == null)
                {
                    // Wraps the element's own atom rather than a dictionary entry, and marks its
                    // items as numbers.
                    mElements = new AtomicArrayElement<double>(Atom, Host);
                    if (mElements != null)
                    {
                        mElements.AtomicTypes = AtomicTypes.Numbers;
                    }
                }
                return mElements;
            }
            set
            {
                if (mElements == null)
                {
                    // Reading the getter fills mElements. If it is still null there is nothing to
                    // write to, and the set is ignored.
                    IList<double> ignore = Elements;
                }
                if (mElements == null)
                {
                    return;
                }
                // Replaces all items: setting null leaves the array empty, and a list of any
                // length is copied as it is, with Validate checking the count later.
                mElements.Clear();

                if (value != null)
                {
                    foreach (double item in value)
                    {
                        mElements.Add(item);
                    }
                }
            }
        }

        public XRect GetRect()
        {
            IList<double> elements = Elements;
            // Index order is Left, Bottom, Right, Top, so [10, 20, 110, 220] gives Left 10, Bottom
            // 20, Right 110 and Top 220. The array must hold at least four items.
            return new XRect
            {
                Left = elements[0],
                Bottom = elements[1],
                Right = elements[2],
                Top = elements[3]
            };
        }

        public XRect SetRect(XRect rect)
        {
            IList<double> elements = Elements;
            // Overwrites the first four items in place, in the same order GetRect reads them, so
            // the array must already hold four items. The given rect is returned unchanged.
            elements[0] = rect.Left;
            elements[1] = rect.Bottom;
            elements[2] = rect.Right;
            elements[3] = rect.Top;
            return rect;
        }
    }
}
