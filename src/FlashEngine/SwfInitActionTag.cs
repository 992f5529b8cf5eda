/*
 * An abstract do-action tag subtype with no members of its own.
 */
namespace WebAlvetor.FlashEngine {

    internal abstract class SwfInitActionTag : SwfDoActionBaseTag {

        // methods
        protected SwfInitActionTag() { }

    }

}
