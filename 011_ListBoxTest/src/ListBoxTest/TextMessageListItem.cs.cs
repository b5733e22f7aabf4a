/*
 * Names the two sides, left or right, that a text message can be aligned to.
 */
using System.Windows.Forms;

namespace ListBoxTest
{
    public enum TextMessageAlignment
    {
        Left,
        Right
    }

}
