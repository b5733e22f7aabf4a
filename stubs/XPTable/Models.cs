// Stand-in for XPTable's models: rows, cells, columns, the table and column models and selections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using XPTable.Events;

namespace XPTable.Models
{
    public enum GridLines
    {
        None,
        Columns
    }

    public enum GridLineStyle
    {
        Solid,
        Dot
    }

    /// <summary>
    /// Space kept free inside a cell around its content.
    /// </summary>
    public struct CellPadding
    {
        public readonly int Left, Top, Right, Bottom;

        public CellPadding(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    /// <summary>
    /// How a cell draws its text; unset values fall back to the table's.
    /// </summary>
    public class CellStyle
    {
        public Color ForeColor { get; set; } = Color.Empty;

        public Font Font { get; set; }
    }

    /// <summary>
    /// Kept for the designer; this stand-in has no data binding.
    /// </summary>
    public class DataSourceColumnBinder
    {
    }

    public class Cell
    {
        private string text;
        private object data;
        private CheckState checkState = CheckState.Unchecked;
        private CellStyle cellStyle;
        private CellPadding padding;
        private int colSpan = 1;
        private bool enabled = true;
        private bool editable = true;

        internal Image Image;

        public Cell()
        {
        }

        public Cell(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// A cell holding a value; without a Text it shows the value's ToString().
        /// </summary>
        public Cell(object data)
        {
            this.data = data;
        }

        public Cell(string text, Image image)
        {
            this.text = text;
            Image = image;
        }

        /// <summary>
        /// The row the cell was added to.
        /// </summary>
        public Row Row { get; internal set; }

        public string Text
        {
            get { return text; }
            set { text = value; OnChanged(); }
        }

        public object Data
        {
            get { return data; }
            set { data = value; OnChanged(); }
        }

        public bool Checked
        {
            get { return checkState == CheckState.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public CheckState CheckState
        {
            get { return checkState; }
            set
            {
                if (checkState != value)
                {
                    checkState = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// The text colour; kept in the cell's CellStyle, which is made when first needed.
        /// </summary>
        public Color ForeColor
        {
            get { return cellStyle == null ? Color.Empty : cellStyle.ForeColor; }
            set
            {
                if (cellStyle == null)
                {
                    cellStyle = new CellStyle();
                }
                cellStyle.ForeColor = value;
                OnChanged();
            }
        }

        public CellStyle CellStyle
        {
            get { return cellStyle; }
            set { cellStyle = value; OnChanged(); }
        }

        public CellPadding Padding
        {
            get { return padding; }
            set { padding = value; OnChanged(); }
        }

        /// <summary>
        /// How many columns the cell covers, starting at its own; the cells it covers are not drawn.
        /// </summary>
        public int ColSpan
        {
            get { return colSpan; }
            set { colSpan = Math.Max(1, value); OnChanged(); }
        }

        /// <summary>
        /// A disabled cell is drawn grey and cannot be checked or edited.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; OnChanged(); }
        }

        public bool Editable
        {
            get { return editable; }
            set { editable = value; }
        }

        /// <summary>
        /// The text drawn: Text, or the Data's ToString() when there is no Text.
        /// </summary>
        internal string DisplayText
        {
            get { return text ?? (data == null ? "" : data.ToString()); }
        }

        internal int Index
        {
            get { return Row == null ? -1 : Row.Cells.IndexOf(this); }
        }

        private void OnChanged()
        {
            if (Row != null && Row.TableModel != null)
            {
                Row.TableModel.RaiseCellChanged(this);
            }
        }
    }

    public class CellCollection : IEnumerable<Cell>
    {
        private readonly Row owner;
        private readonly List<Cell> cells = new List<Cell>();

        internal CellCollection(Row owner)
        {
            this.owner = owner;
        }

        public Cell this[int index]
        {
            get { return cells[index]; }
        }

        public int Count
        {
            get { return cells.Count; }
        }

        public void Add(Cell cell)
        {
            cell.Row = owner;
            cells.Add(cell);
            owner.OnChanged();
        }

        public void AddRange(Cell[] cells)
        {
            foreach (Cell cell in cells)
            {
                Add(cell);
            }
        }

        public void Clear()
        {
            cells.ForEach(cell => cell.Row = null);
            cells.Clear();
            owner.OnChanged();
        }

        internal int IndexOf(Cell cell)
        {
            return cells.IndexOf(cell);
        }

        public IEnumerator<Cell> GetEnumerator()
        {
            return cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return cells.GetEnumerator();
        }
    }

    public class Row
    {
        private int height;
        private Color backColor = Color.Empty;

        public Row()
        {
            Cells = new CellCollection(this);
            SubRows = new RowCollection(this);
        }

        public CellCollection Cells { get; private set; }

        /// <summary>
        /// Rows shown right under this one, in the table model just after it.
        /// </summary>
        public RowCollection SubRows { get; private set; }

        /// <summary>
        /// The row this one is a sub-row of, or null for a top-level row.
        /// </summary>
        public Row Parent { get; internal set; }

        public TableModel TableModel { get; internal set; }

        /// <summary>
        /// The row's position in its table model's rows (sub-rows counted), or -1.
        /// </summary>
        public int Index
        {
            get { return TableModel == null ? -1 : TableModel.Rows.IndexOf(this); }
        }

        /// <summary>
        /// The row's height; until set it is the table model's RowHeight.
        /// </summary>
        public int Height
        {
            get
            {
                if (height > 0)
                {
                    return height;
                }
                return TableModel == null ? TableModel.DefaultRowHeight : TableModel.RowHeight;
            }
            set { height = value; OnChanged(); }
        }

        internal bool HasOwnHeight
        {
            get { return height > 0; }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; OnChanged(); }
        }

        internal void OnChanged()
        {
            if (TableModel != null)
            {
                TableModel.RaiseRowsChanged();
            }
        }

        /// <summary>
        /// This row followed by its sub-rows and theirs, in display order.
        /// </summary>
        internal IEnumerable<Row> SelfAndDescendants()
        {
            yield return this;
            foreach (Row sub in SubRows)
            {
                foreach (Row r in sub.SelfAndDescendants())
                {
                    yield return r;
                }
            }
        }
    }

    /// <summary>
    /// The rows of a table model (sub-rows included, each after its parent), or the sub-rows of a row.
    /// </summary>
    public class RowCollection : IEnumerable<Row>
    {
        private readonly TableModel model;
        private readonly Row parent;
        private readonly List<Row> rows = new List<Row>();

        internal RowCollection(TableModel model)
        {
            this.model = model;
        }

        internal RowCollection(Row parent)
        {
            this.parent = parent;
        }

        public Row this[int index]
        {
            get { return rows[index]; }
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public int IndexOf(Row row)
        {
            return rows.IndexOf(row);
        }

        public void Add(Row row)
        {
            if (model != null)
            {
                Insert(rows.Count, row);
                return;
            }

            // A sub-row: it joins the parent's model too, after the parent's last descendant.
            row.Parent = parent;
            TableModel tm = parent.TableModel;
            int at = -1;
            if (tm != null)
            {
                Row last = parent;
                foreach (Row r in parent.SelfAndDescendants())
                {
                    last = r;
                }
                at = tm.Rows.IndexOf(last) + 1;
            }
            rows.Add(row);
            if (tm != null)
            {
                tm.Rows.InsertFlat(at, row);
            }
        }

        public void Insert(int index, Row row)
        {
            if (model == null)
            {
                Add(row);
                return;
            }
            InsertFlat(index, row);
        }

        internal void InsertFlat(int index, Row row)
        {
            foreach (Row r in row.SelfAndDescendants())
            {
                r.TableModel = model;
                rows.Insert(index++, r);
            }
            model.RaiseRowsChanged();
        }

        public void Remove(Row row)
        {
            if (model == null)
            {
                if (rows.Remove(row))
                {
                    row.Parent = null;
                    if (parent.TableModel != null)
                    {
                        parent.TableModel.Rows.Remove(row);
                    }
                }
                return;
            }

            if (!rows.Contains(row))
            {
                return;
            }
            foreach (Row r in row.SelfAndDescendants())
            {
                rows.Remove(r);
                r.TableModel = null;
                model.Selections.Forget(r);
            }
            if (row.Parent != null)
            {
                row.Parent.SubRows.rows.Remove(row);
                row.Parent = null;
            }
            model.RaiseRowsChanged();
        }

        public void Clear()
        {
            if (model == null)
            {
                foreach (Row r in rows.ToArray())
                {
                    Remove(r);
                }
                return;
            }

            foreach (Row r in rows)
            {
                r.TableModel = null;
            }
            rows.Clear();
            model.Selections.ForgetAll();
            model.RaiseRowsChanged();
        }

        /// <summary>
        /// Puts the top-level rows in the given order, each followed by its sub-rows.
        /// </summary>
        internal void Reorder(IEnumerable<Row> topRows)
        {
            List<Row> ordered = new List<Row>();
            foreach (Row top in topRows)
            {
                ordered.AddRange(top.SelfAndDescendants());
            }
            rows.Clear();
            rows.AddRange(ordered);
            model.RaiseRowsChanged();
        }

        public IEnumerator<Row> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return rows.GetEnumerator();
        }
    }

    /// <summary>
    /// The selected cells of a table model, kept by row so they follow the rows when sorted.
    /// </summary>
    public class Selection
    {
        private readonly TableModel model;
        private readonly Dictionary<Row, HashSet<int>> cells = new Dictionary<Row, HashSet<int>>();

        internal Selection(TableModel model)
        {
            this.model = model;
        }

        /// <summary>
        /// Replaces the selection with the cells from (row1, col1) to (row2, col2).
        /// </summary>
        public void SelectCells(int row1, int col1, int row2, int col2)
        {
            Dictionary<Row, HashSet<int>> old = new Dictionary<Row, HashSet<int>>(cells);
            cells.Clear();
            AddRange(row1, col1, row2, col2);
            bool same = old.Count == cells.Count;
            foreach (KeyValuePair<Row, HashSet<int>> pair in cells)
            {
                HashSet<int> before;
                same = same && old.TryGetValue(pair.Key, out before) && before.SetEquals(pair.Value);
            }
            if (!same)
            {
                model.RaiseSelectionChanged();
            }
        }

        /// <summary>
        /// Adds the cells from (row1, col1) to (row2, col2) to the selection.
        /// </summary>
        public void AddCells(int row1, int col1, int row2, int col2)
        {
            if (AddRange(row1, col1, row2, col2))
            {
                model.RaiseSelectionChanged();
            }
        }

        public void Clear()
        {
            if (cells.Count > 0)
            {
                cells.Clear();
                model.RaiseSelectionChanged();
            }
        }

        /// <summary>
        /// Adds a block of cells; true if any was not selected before.
        /// </summary>
        private bool AddRange(int row1, int col1, int row2, int col2)
        {
            bool added = false;
            int top = Math.Max(0, Math.Min(row1, row2));
            int bottom = Math.Min(model.Rows.Count - 1, Math.Max(row1, row2));
            for (int r = top; r <= bottom; r++)
            {
                Row row = model.Rows[r];
                HashSet<int> cols;
                if (!cells.TryGetValue(row, out cols))
                {
                    cols = new HashSet<int>();
                    cells[row] = cols;
                }
                for (int c = Math.Min(col1, col2); c <= Math.Max(col1, col2); c++)
                {
                    added |= cols.Add(c);
                }
            }
            return added;
        }

        internal void Toggle(Row row, int col)
        {
            HashSet<int> cols;
            if (cells.TryGetValue(row, out cols))
            {
                cells.Remove(row);
            }
            else
            {
                cells[row] = new HashSet<int> { col };
            }
            model.RaiseSelectionChanged();
        }

        internal bool IsRowSelected(Row row)
        {
            return cells.ContainsKey(row);
        }

        internal bool IsCellSelected(Row row, int col)
        {
            HashSet<int> cols;
            return cells.TryGetValue(row, out cols) && cols.Contains(col);
        }

        internal Row[] SelectedRows
        {
            get
            {
                List<Row> result = new List<Row>();
                foreach (Row row in model.Rows)
                {
                    if (cells.ContainsKey(row))
                    {
                        result.Add(row);
                    }
                }
                return result.ToArray();
            }
        }

        internal void Forget(Row row)
        {
            if (cells.Remove(row))
            {
                model.RaiseSelectionChanged();
            }
        }

        internal void ForgetAll()
        {
            Clear();
        }
    }

    public class TableModel
    {
        internal const int DefaultRowHeight = 15;

        private int rowHeight = DefaultRowHeight;

        internal event Action RowsChanged;
        internal event Action<Cell> CellChanged;
        internal event Action SelectionChanged;

        public TableModel()
        {
            Rows = new RowCollection(this);
            Selections = new Selection(this);
        }

        public RowCollection Rows { get; private set; }

        public Selection Selections { get; private set; }

        /// <summary>
        /// The height of rows that have no height of their own.
        /// </summary>
        public int RowHeight
        {
            get { return rowHeight; }
            set { rowHeight = value; RaiseRowsChanged(); }
        }

        internal void RaiseRowsChanged()
        {
            RowsChanged?.Invoke();
        }

        internal void RaiseCellChanged(Cell cell)
        {
            CellChanged?.Invoke(cell);
        }

        internal void RaiseSelectionChanged()
        {
            SelectionChanged?.Invoke();
        }
    }

    public abstract class Column
    {
        private string text = "";
        private int width = 75;
        private bool visible = true;
        private bool enabled = true;
        private Image image;

        internal ColumnModel ColumnModel;

        protected Column()
        {
        }

        protected Column(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// The header text.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; OnChanged(); }
        }

        /// <summary>
        /// The tooltip shown over the column's header.
        /// </summary>
        public string ToolTipText { get; set; }

        /// <summary>
        /// The same text as ToolTipText.
        /// </summary>
        public string Tooltip
        {
            get { return ToolTipText; }
            set { ToolTipText = value; }
        }

        public int Width
        {
            get { return width; }
            set { width = Math.Max(0, value); OnChanged(); }
        }

        /// <summary>
        /// An image drawn in the header, before the text.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set { image = value; OnChanged(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; OnChanged(); }
        }

        /// <summary>
        /// Cells of a disabled column are drawn grey and cannot be checked or edited.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; OnChanged(); }
        }

        public bool Editable { get; set; } = true;

        /// <summary>
        /// Whether text too long for the cell ends in an ellipsis.
        /// </summary>
        public bool IsTextTrimmed { get; set; } = true;

        /// <summary>
        /// Whether the header's right edge can be dragged to change the width.
        /// </summary>
        public bool Resizable { get; set; } = true;

        /// <summary>
        /// Whether a click on the column's cells selects them.
        /// </summary>
        public bool Selectable { get; set; } = true;

        /// <summary>
        /// Whether the table sorts on this column (header click or Table.Sort).
        /// </summary>
        public bool Sortable { get; set; } = true;

        /// <summary>
        /// The type of the comparer to sort with: a ComparerBase subclass with a constructor
        /// (TableModel, int column, SortOrder). Null sorts by the cells' values or text.
        /// </summary>
        public Type Comparer { get; set; }

        private void OnChanged()
        {
            if (ColumnModel != null)
            {
                ColumnModel.RaiseChanged();
            }
        }
    }

    public class TextColumn : Column
    {
        public TextColumn()
        {
        }

        public TextColumn(string text)
            : base(text)
        {
        }
    }

    public class CheckBoxColumn : Column
    {
        /// <summary>
        /// Whether the cell text is drawn beside the check box.
        /// </summary>
        public bool DrawText { get; set; } = true;
    }

    public class ColumnCollection : IEnumerable<Column>
    {
        private readonly ColumnModel owner;
        private readonly List<Column> columns = new List<Column>();

        internal ColumnCollection(ColumnModel owner)
        {
            this.owner = owner;
        }

        public Column this[int index]
        {
            get { return columns[index]; }
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public void Add(Column column)
        {
            column.ColumnModel = owner;
            columns.Add(column);
            owner.RaiseChanged();
            owner.RaiseColumnAdded(column);
        }

        public void AddRange(Column[] columns)
        {
            foreach (Column column in columns)
            {
                Add(column);
            }
        }

        internal int IndexOf(Column column)
        {
            return columns.IndexOf(column);
        }

        public IEnumerator<Column> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return columns.GetEnumerator();
        }
    }

    public class ColumnModel
    {
        internal event Action Changed;

        /// <summary>
        /// Raised for each column added to Columns.
        /// </summary>
        public event ColumnModelEventHandler ColumnAdded;

        public ColumnModel()
        {
            Columns = new ColumnCollection(this);
        }

        public ColumnCollection Columns { get; private set; }

        internal void RaiseChanged()
        {
            Changed?.Invoke();
        }

        internal void RaiseColumnAdded(Column column)
        {
            ColumnAdded?.Invoke(this, new ColumnModelEventArgs(this, column));
        }
    }
}
