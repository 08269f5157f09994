// Stand-in for SourceGrid 4's cells (SourceGrid.Cells), written from the callers listed in Grid.cs:
// Cell, Header, ColumnHeader, RowHeader, CheckBox and Image. A cell holds a Value, the View that draws
// it, an optional Editor, a free Tag and its controllers; callers tell the kinds apart by exact type.
using System;
using System.Collections.Generic;

namespace SourceGrid.Cells
{
    /// <summary>A plain cell: its value is shown as text (or as a picture when it is an image).</summary>
    public class Cell
    {
        private object _value;
        private Views.ViewBase _view;
        internal readonly List<Controllers.ControllerBase> Controllers = new List<Controllers.ControllerBase>();

        public Cell()
        {
        }

        public Cell(object value)
        {
            _value = value;
        }

        internal Grid Grid { get; private set; }
        internal RowInfo Row { get; private set; }
        internal int Column { get; private set; }

        internal Position Position => Grid == null ? Position.Empty : new Position(Row.Index, Column);

        /// <summary>
        /// The value. Setting a new value on a cell of a grid redraws it and raises OnValueChanged
        /// on its controllers.
        /// </summary>
        public object Value
        {
            get => _value;
            set
            {
                if (Equals(_value, value)) return;
                _value = value;
                if (Grid == null) return;
                Grid.Invalidate();
                CellContext context = new CellContext(Grid, Position, this);
                foreach (Controllers.ControllerBase controller in Controllers.ToArray())
                    controller.OnValueChanged(context, EventArgs.Empty);
            }
        }

        public Views.ViewBase View
        {
            get => _view ?? DefaultView;
            set
            {
                _view = value;
                Grid?.Invalidate();
            }
        }

        internal virtual Views.ViewBase DefaultView => Views.Cell.Default;

        /// <summary>Lets the user change the value in place; null leaves the cell read-only.</summary>
        public Editors.EditorBase Editor { get; set; }

        public object Tag { get; set; }

        public void AddController(Controllers.ControllerBase controller)
        {
            if (controller == null) throw new ArgumentNullException(nameof(controller));
            if (!Controllers.Contains(controller)) Controllers.Add(controller);
        }

        internal void Attach(Grid grid, RowInfo row, int column)
        {
            Grid = grid;
            Row = row;
            Column = column;
        }

        internal void Detach()
        {
            Grid = null;
            Row = null;
            Column = -1;
        }
    }

    /// <summary>A header cell (a corner or caption), drawn as a button face.</summary>
    public class Header : Cell
    {
        internal override Views.ViewBase DefaultView => Views.Header.Default;
    }

    /// <summary>A column caption; a click on it sorts the rows by the column while AutomaticSortEnabled.</summary>
    public class ColumnHeader : Cell
    {
        public ColumnHeader()
        {
            AutomaticSortEnabled = true;
        }

        public ColumnHeader(object caption) : base(caption)
        {
            AutomaticSortEnabled = true;
        }

        public bool AutomaticSortEnabled { get; set; }

        internal override Views.ViewBase DefaultView => Views.ColumnHeader.Default;
    }

    public class RowHeader : Cell
    {
        internal override Views.ViewBase DefaultView => Views.RowHeader.Default;
    }

    /// <summary>A tick box; Value is the bool. A click flips it unless a check box controller takes the click.</summary>
    public class CheckBox : Cell
    {
        public CheckBox(string caption, bool checkValue) : base(checkValue)
        {
            Caption = caption;
            Editor = new Editors.EditorBase(typeof(bool));
        }

        public string Caption { get; set; }

        internal override Views.ViewBase DefaultView => Views.CheckBox.Default;
    }

    /// <summary>A picture cell: Value holds the image, and the text it stands for is kept in Tag.</summary>
    public class Image : Cell
    {
    }
}

namespace SourceGrid.Cells.Models
{
    /// <summary>
    /// Orders cell values for sorting: empty first, numbers, dates and bools by value (also numbers
    /// held as text), anything else as text without regard to case.
    /// </summary>
    internal class ValueComparer : IComparer<object>
    {
        public int Compare(object x, object y)
        {
            bool xEmpty = x == null || x is DBNull, yEmpty = y == null || y is DBNull;
            if (xEmpty || yEmpty) return xEmpty == yEmpty ? 0 : (xEmpty ? -1 : 1);
            if (x is DateTime dx && y is DateTime dy) return dx.CompareTo(dy);
            if (x is bool bx && y is bool by) return bx.CompareTo(by);
            if (TryNumber(x, out double nx) && TryNumber(y, out double ny)) return nx.CompareTo(ny);
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        private static bool TryNumber(object value, out double number)
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    number = Convert.ToDouble(value);
                    return true;
                case TypeCode.String:
                    return double.TryParse((string)value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out number);
                default:
                    number = 0;
                    return false;
            }
        }
    }
}
