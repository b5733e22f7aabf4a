using System.Drawing;

namespace Selravel
{
    /// <summary>
    /// ImageWrapper keeps its current image when null is returned, so implementations must return
    /// null only after changing img itself.
    /// </summary>
    public interface IImageModifier
    {
        /// <summary>
        /// Modifies the image with whatever dark sorcery we have here.
        /// 
        /// By "dark sorcery", I mean image rotation.
        /// </summary>
        /// <param name="img">If canCopyInplace is false, make a duplicate of this before modifying it</param>
        /// <param name="canCopyInplace">If true, you may change this in place and return null.  Otherwise,
        /// you must return a new Image.</param>
        /// <returns>The new image, or null if true was passed as `canCopyInplace`</returns>
        Image ModifyImage(Image img, bool canCopyInplace);
    }
}
