// Stand-in for SourceGrid 4's views (SourceGrid.Cells.Views), written from the callers listed in Grid.cs.
// A view draws a cell; callers also read its exact type to learn what kind of value a column holds
// (text, check box, combo box, header…), so each kind is its own class.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid.Cells.Views
{
    /// <summary>Draws a cell: background, content, grid lines; and measures it for auto-size.</summary>
    public class ViewBase
    {
        internal const int Padding = 3;

        protected internal virtual void Draw(Graphics g, Rectangle rect, SourceGrid.Cells.Cell cell, bool selected, Font font)
        {
            g.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, rect);
            DrawContent(g, rect, cell, selected ? SystemColors.HighlightText : SystemColors.WindowText, font);
            DrawGridLines(g, rect);
        }

        /// <summary>The value as text, or a picture when the value is an image.</summary>
        protected virtual void DrawContent(Graphics g, Rectangle rect, SourceGrid.Cells.Cell cell, Color color, Font font)
        {
            if (cell.Value is System.Drawing.Image image)
            {
                DrawImage(g, rect, image);
                return;
            }
            DrawText(g, rect, Text(cell), color, font, StringAlignment.Near, FontStyle.Regular);
        }

        protected internal virtual Size Measure(Graphics g, SourceGrid.Cells.Cell cell, Font font)
        {
            if (cell.Value is System.Drawing.Image image) return new Size(image.Width + 2 * Padding, image.Height + 2 * Padding);
            SizeF size = g.MeasureString(Text(cell), font);
            return new Size((int)System.Math.Ceiling(size.Width) + 2 * Padding + 2, (int)System.Math.Ceiling(size.Height) + 2 * Padding);
        }

        internal static string Text(SourceGrid.Cells.Cell cell) => cell.Value == null ? "" : System.Convert.ToString(cell.Value);

        internal static void DrawText(Graphics g, Rectangle rect, string text, Color color, Font font, StringAlignment alignment, FontStyle style)
        {
            if (string.IsNullOrEmpty(text)) return;
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap) { Alignment = alignment, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
            using (SolidBrush brush = new SolidBrush(color))
            using (Font drawFont = style == FontStyle.Regular ? null : new Font(font, style))
                g.DrawString(text, drawFont ?? font, brush, Rectangle.Inflate(rect, -Padding, 0), format);
        }

        internal static void DrawImage(Graphics g, Rectangle rect, System.Drawing.Image image)
        {
            Rectangle inner = Rectangle.Inflate(rect, -1, -1);
            float scale = System.Math.Min(1f, System.Math.Min((float)inner.Width / image.Width, (float)inner.Height / image.Height));
            int width = (int)(image.Width * scale), height = (int)(image.Height * scale);
            g.DrawImage(image, inner.X + (inner.Width - width) / 2, inner.Y + (inner.Height - height) / 2, width, height);
        }

        internal static void DrawGridLines(Graphics g, Rectangle rect)
        {
            using (Pen pen = new Pen(Color.LightGray))
            {
                g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
            }
        }
    }

    /// <summary>A plain text cell.</summary>
    public class Cell : ViewBase
    {
        internal static readonly Cell Default = new Cell();
    }

    /// <summary>A tick box, greyed when the cell's editor does not allow changes, with the caption beside it.</summary>
    public class CheckBox : Cell
    {
        internal new static readonly CheckBox Default = new CheckBox();
        private const int Box = 13;

        protected override void DrawContent(Graphics g, Rectangle rect, SourceGrid.Cells.Cell cell, Color color, Font font)
        {
            string caption = (cell as SourceGrid.Cells.CheckBox)?.Caption;
            bool hasCaption = !string.IsNullOrEmpty(caption);
            int x = hasCaption ? rect.X + Padding : rect.X + (rect.Width - Box) / 2;
            Rectangle box = new Rectangle(x, rect.Y + (rect.Height - Box) / 2, Box, Box);
            ButtonState state = ButtonState.Flat;
            if (cell.Value is bool && (bool)cell.Value) state |= ButtonState.Checked;
            if (cell.Editor != null && !cell.Editor.EnableEdit) state |= ButtonState.Inactive;
            ControlPaint.DrawCheckBox(g, box, state);
            if (hasCaption)
                DrawText(g, Rectangle.FromLTRB(box.Right + 2, rect.Top, rect.Right, rect.Bottom), caption, color, font, StringAlignment.Near, FontStyle.Regular);
        }

        protected internal override Size Measure(Graphics g, SourceGrid.Cells.Cell cell, Font font)
        {
            string caption = (cell as SourceGrid.Cells.CheckBox)?.Caption;
            int width = Box + 2 * Padding;
            if (!string.IsNullOrEmpty(caption)) width += (int)System.Math.Ceiling(g.MeasureString(caption, font).Width) + 2;
            return new Size(width, Box + 2 * Padding);
        }
    }

    /// <summary>A text cell with a drop-down button: its editor offers a list.</summary>
    public class ComboBox : Cell
    {
        protected override void DrawContent(Graphics g, Rectangle rect, SourceGrid.Cells.Cell cell, Color color, Font font)
        {
            int button = System.Math.Min(16, rect.Width / 2);
            base.DrawContent(g, Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right - button, rect.Bottom), cell, color, font);
            if (button > 4)
                ControlPaint.DrawComboButton(g, new Rectangle(rect.Right - button - 1, rect.Top + 1, button, rect.Height - 3), ButtonState.Flat);
        }

        protected internal override Size Measure(Graphics g, SourceGrid.Cells.Cell cell, Font font)
        {
            Size size = base.Measure(g, cell, font);
            return new Size(size.Width + 16, size.Height);
        }
    }

    /// <summary>Blue underlined text.</summary>
    public class Link : Cell
    {
        protected override void DrawContent(Graphics g, Rectangle rect, SourceGrid.Cells.Cell cell, Color color, Font font)
        {
            DrawText(g, rect, Text(cell), Color.Blue, font, StringAlignment.Near, FontStyle.Underline);
        }
    }

    /// <summary>Draws an image value, or each image of a list of them side by side.</summary>
    public class MultiImages : Cell
    {
        protected override void DrawContent(Graphics g, Rectangle rect, SourceGrid.Cells.Cell cell, Color color, Font font)
        {
            if (!(cell.Value is IEnumerable images) || cell.Value is string)
            {
                base.DrawContent(g, rect, cell, color, font);
                return;
            }
            int x = rect.X + 1;
            foreach (object item in images)
            {
                if (!(item is System.Drawing.Image image)) continue;
                int width = System.Math.Min(image.Width, rect.Right - x);
                if (width <= 0) break;
                DrawImage(g, new Rectangle(x, rect.Y, width + 2, rect.Height), image);
                x += width + 2;
            }
        }
    }

    /// <summary>A push button face with the value as its caption.</summary>
    public class Button : ViewBase
    {
        protected internal override void Draw(Graphics g, Rectangle rect, SourceGrid.Cells.Cell cell, bool selected, Font font)
        {
            ControlPaint.DrawButton(g, rect, ButtonState.Normal);
            DrawText(g, rect, Text(cell), SystemColors.ControlText, font, StringAlignment.Center, FontStyle.Regular);
        }
    }

    /// <summary>A caption cell on a button face.</summary>
    public class Header : ViewBase
    {
        internal static readonly Header Default = new Header();

        protected internal override void Draw(Graphics g, Rectangle rect, SourceGrid.Cells.Cell cell, bool selected, Font font)
        {
            g.FillRectangle(SystemBrushes.Control, rect);
            ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);
            DrawContent(g, rect, cell, SystemColors.ControlText, font);
        }
    }

    /// <summary>A column caption (the grid adds the sort arrow to column header cells).</summary>
    public class ColumnHeader : Header
    {
        internal new static readonly ColumnHeader Default = new ColumnHeader();
    }

    public class RowHeader : Header
    {
        internal new static readonly RowHeader Default = new RowHeader();
    }
}
