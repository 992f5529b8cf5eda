using System;
using System.ComponentModel;
using System.Diagnostics;
using Debugger = System.Diagnostics.Debugger;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Text;
using WebAlvetor.ABCpdf14.Tags;
namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Text objects appear in text chains on each page.
	/// </summary>
	[Category("Component")]
	[Description("A multistyled text object appearing on a page.")]
	public class TextLayer : Layer
	{
		#region (construction)

		internal TextLayer(
			NIndirectObject inIndirectObject,
			ObjectSoup objects)
			: base(inIndirectObject, objects) { }

		#endregion

        /// <summary>
        /// Number of characters in this text segment.
        /// </summary>
        [Category("Settings"), Description("The number of characters appearing on the page.")]
        public int Characters
        {
            get
            {
                // Argument 0 is passed to the native getter with every property request in these
                // layers.
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0));
            }
        }

        /// <summary>
        /// Number of lines in this text segment.
        /// </summary>
        [Category("Settings"), Description("The number of lines appearing on the page.")]
        public Int32 Lines
        {
            get
            {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0));
            }
        }

        /// <summary>
        /// True if this text object had to be truncated to fit in the text chain.
        /// </summary>
        [Category("Settings"), Description("Whether the text had to be truncated.")]
        public Boolean Truncated
        {
            get
            {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0));
            }
        }

        /// <summary>
        /// Previous text segment in text chain. May be null.
        /// </summary>
        [Category("Settings"), Description("The previous text object in the text chain.")]
        public TextLayer Previous
        {
            get
            {
                if (mObjects != null)
                {
                    // The native property gives an object ID; the result is null when the soup is
                    // absent or that ID is not a TextLayer.
                    return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0))] as TextLayer;
                }
                return null;
            }
        }

		/// <summary>
		/// Xml description of the text's location on page.
		/// </summary>
        [Category("Settings"), Description("Whether the text had to be truncated.")]
        public XPoint EndPos
		{
			get
			{
				// The position comes back as a string and is parsed by XPoint.
				return new XPoint(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.EndPos, 0)));
			}
		}
		#region Internals

		/// <summary>
		/// Casts the generic helper's result to TextLayer[] for typed callers.
		/// </summary>
		internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return (TextLayer[])MakeArray<TextLayer>(inIDs, inObjects);
		}

		#endregion
	}
}
