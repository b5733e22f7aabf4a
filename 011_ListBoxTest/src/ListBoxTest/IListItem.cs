/*
 * Contract for owner-drawn list entries: they measure themselves at a given control width, draw
 * into given bounds, handle mouse input and signal size changes.
 */
using System;
using System.Drawing;

namespace ListBoxTest
{
    public interface IListItem
    {
        event Action<IListItem> SizeChanged;
        bool MouseMoved(Point point);
        bool MouseClicked(Point point);
        Size MeasureItem(Graphics g, int controlWidth);
        void Draw(Graphics g, Rectangle bounds, int controlWidth);

    }
}
