/*
 * Delegate signatures for add, insert and item-click notifications, and a message-type enum where
 * None is -1 and Info starts at 0.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ListBox
{
    public delegate void AddedEventHandler();

    public delegate void ClickItem(object sender, Point point, MouseButtons button, object item);

    public delegate void InsertEventHandler(int index);

    public enum ParseMessageType
    {
        None = -1,
        Info,
        Warning,
        Error,
        Question
    }
}
