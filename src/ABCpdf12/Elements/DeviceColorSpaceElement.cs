using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents an <see cref="ColorSpaceElement"/> based on device dependent color.
	/// <para>Usually either <see cref="Document.DeviceGray"/> or <see cref="DeviceRGBColorSpaceElement"/> or  <see cref="Document.DeviceCMYK"/>.</para>
	/// </summary>
	public class DeviceColorSpaceElement : ColorSpaceElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceColorSpaceElement"/> class.
		/// </summary>
		public DeviceColorSpaceElement()  { }

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceColorSpaceElement"/> class from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="atom">An <see cref="Atom"/> to construct the element from.</param>
		/// <param name="host">A host <see cref="IndirectObject"/> for the element.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="Atom"/> and host <see cref="IndirectObject"/>.</exception>
		public DeviceColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign failing means the atom is neither a name nor an array, so construction is
			// refused.
			if (!Assign(atom, host)) throw new ArgumentException("Parameter not allowed.");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceColorSpaceElement"/> class from the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">An <see cref="IndirectObject"/> to construct the element from.</param>
		/// <exception cref="ArgumentException">Thrown when element cannot be constructed from the specified <see cref="IndirectObject"/>.</exception>
		public DeviceColorSpaceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException("Parameter not allowed.");
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceColorSpaceElement"/> based upon an existing <see cref="Element"/>.
        /// </summary>
        /// <param name="relation">An <see cref="Element"/> to reference when constructing the new element.</param>
        /// <param name="options">A value from the <see cref="CreationOptions"/> enumeration.</param>
        public DeviceColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the explicit Indirect and Direct options change the flag; Default keeps the
            // base choice.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }


		/// <exclude />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Device spaces are accepted as a plain name or an array; a dictionary or other atom
			// makes Assign return false.
			return base.Assign(atom, host) && (this.Atom is ArrayAtom || this.Atom is NameAtom);
		}
	}
}
