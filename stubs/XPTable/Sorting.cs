// Stand-in for XPTable's sorting: the base of the row comparers the table sorts with.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using XPTable.Models;

namespace XPTable.Sorting
{
    /// <summary>
    /// Compares two rows by their cells in one column; descending order reverses the result.
    /// </summary>
    public abstract class ComparerBase : IComparer
    {
        private readonly int column;
        private readonly SortOrder order;

        protected ComparerBase(TableModel tableModel, int column, SortOrder sortOrder)
        {
            this.column = column;
            order = sortOrder;
        }

        /// <summary>
        /// Compares two rows (or two cells). Missing cells sort first.
        /// </summary>
        public int Compare(object a, object b)
        {
            Cell cell1 = a is Row ra ? CellOf(ra) : a as Cell;
            Cell cell2 = b is Row rb ? CellOf(rb) : b as Cell;
            int result;
            if (cell1 == null || cell2 == null)
            {
                result = (cell1 == null ? 0 : 1) - (cell2 == null ? 0 : 1);
            }
            else
            {
                result = CompareCells(cell1, cell2);
            }
            return order == SortOrder.Descending ? -result : result;
        }

        protected abstract int CompareCells(Cell cell1, Cell cell2);

        private Cell CellOf(Row row)
        {
            return column < row.Cells.Count ? row.Cells[column] : null;
        }
    }

    /// <summary>
    /// Sorts by the cells' values when both are comparable values of one type, else by their text.
    /// </summary>
    internal class DefaultComparer : ComparerBase
    {
        public DefaultComparer(TableModel tableModel, int column, SortOrder sortOrder)
            : base(tableModel, column, sortOrder)
        {
        }

        protected override int CompareCells(Cell cell1, Cell cell2)
        {
            if (cell1.Data is IComparable c1 && cell2.Data != null && cell1.Data.GetType() == cell2.Data.GetType())
            {
                return c1.CompareTo(cell2.Data);
            }
            return string.Compare(cell1.DisplayText, cell2.DisplayText, true, CultureInfo.CurrentCulture);
        }
    }
}
