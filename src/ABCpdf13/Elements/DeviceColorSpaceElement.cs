/*
 * Colour space element that accepts either a bare name atom or an array atom and refuses any other
 * atom kind in Assign. The constructors throw ArgumentException when an existing atom or object is
 * refused, and otherwise create a new element in a related element's host.
 */
using System;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.References;

namespace WebAlvetor.ABCpdf13.Elements {
    public class DeviceColorSpaceElement : ColorSpaceElement {
        public DeviceColorSpaceElement() {
        }

        public DeviceColorSpaceElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        public DeviceColorSpaceElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        public DeviceColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        /// <summary>
        /// The base assignment runs first, so its own checks still apply before the name-or-array
        /// test.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom);
        }
    }
}
