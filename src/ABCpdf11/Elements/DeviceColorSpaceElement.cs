using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.CodeComments;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// The device color space represents the device's <a href="http://en.wikipedia.org/wiki/List_of_color_spaces">native color space</a>. The actual color space used will depend on the device, or environment, on which the PDF document is being rendered.
    /// </summary>
    public class DeviceColorSpaceElement : ColorSpaceElement {

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DeviceColorSpaceElement() {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException">Argument could not be assigned.</exception>
        public DeviceColorSpaceElement(Atom atom, IndirectObject host)
            : this() {
            // Assign fails when the base rejects the atom or when the atom is neither an array nor
            // a name, giving an ArgumentException.
            if (!this.Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="System.ArgumentException">Argument could not be assigned.</exception>
        public DeviceColorSpaceElement(IndirectObject obj)
            : this() {
            if (!this.Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="relation">The relation to the object.</param>
        /// <param name="options">Creation options</param>
        public DeviceColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                this.Indirect = false;
            }
            this.Create(relation.Host);
        }

        /// <summary>
        /// Assigns the {WebAlvetor.ABCpdf11.Atoms.Atom} to the element.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <returns>
        /// 	<c>true</c> if the specified atom can be assigned to the instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Assign(Atom atom, IndirectObject host) {
            // A device colour space may be written either as a bare name or as an array form, so
            // both atom types are accepted; any other atom makes the assignment fail.
            return base.Assign(atom, host) && (this.Atom is ArrayAtom || this.Atom is NameAtom);
        }
    } // class: DeviceColorSpaceElement

} // namespace: WebAlvetor.ABCpdf11.Elements
