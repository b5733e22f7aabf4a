// Stand-in for XPTable's events: the event arguments and handlers of the table and column model.
using System;
using System.Drawing;
using System.Windows.Forms;
using XPTable.Models;

namespace XPTable.Events
{
    public delegate void CellMouseEventHandler(object sender, CellMouseEventArgs e);

    public delegate void CellFocusEventHandler(object sender, CellFocusEventArgs e);

    public delegate void CellEventHandler(object sender, CellEventArgs e);

    public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);

    public delegate void ColumnModelEventHandler(object sender, ColumnModelEventArgs e);

    public delegate void PaintCellEventHandler(object sender, PaintCellEventArgs e);

    /// <summary>
    /// A mouse event on a cell; Location is in the table's client coordinates.
    /// </summary>
    public class CellMouseEventArgs : MouseEventArgs
    {
        public CellMouseEventArgs(Cell cell, int row, MouseEventArgs mouse)
            : base(mouse.Button, mouse.Clicks, mouse.X, mouse.Y, mouse.Delta)
        {
            Cell = cell;
            Row = row;
        }

        public Cell Cell { get; private set; }

        /// <summary>
        /// The index of the cell's row in the table model's rows.
        /// </summary>
        public int Row { get; private set; }
    }

    public class CellFocusEventArgs : EventArgs
    {
        public CellFocusEventArgs(Cell cell)
        {
            Cell = cell;
        }

        public Cell Cell { get; private set; }
    }

    /// <summary>
    /// A change of a cell's value or look.
    /// </summary>
    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(Cell cell, int column)
        {
            Cell = cell;
            Column = column;
        }

        public Cell Cell { get; private set; }

        /// <summary>
        /// The index of the cell in its row, which is its column's index in the column model.
        /// </summary>
        public int Column { get; private set; }
    }

    public class SelectionEventArgs : EventArgs
    {
    }

    public class ColumnModelEventArgs : EventArgs
    {
        public ColumnModelEventArgs(ColumnModel source, Column column)
        {
            Column = column;
        }

        public Column Column { get; private set; }
    }

    /// <summary>
    /// A cell about to be drawn, after its background; a handler that draws it itself sets Handled.
    /// </summary>
    public class PaintCellEventArgs : EventArgs
    {
        public PaintCellEventArgs(Graphics graphics, Cell cell, Rectangle cellRect, bool selected)
        {
            Graphics = graphics;
            Cell = cell;
            CellRect = cellRect;
            Selected = selected;
        }

        public Graphics Graphics { get; private set; }

        public Cell Cell { get; private set; }

        public Rectangle CellRect { get; private set; }

        public bool Selected { get; private set; }

        public bool Handled { get; set; }
    }
}
