// Stand-in for SourceGrid 4's cell controllers (SourceGrid.Cells.Controllers), written from the callers
// listed in Grid.cs. Controllers added to a cell with AddController hear its clicks and value changes.
using System;

namespace SourceGrid.Cells.Controllers
{
    public class ControllerBase
    {
        /// <summary>The cell was clicked (or Space was pressed on it).</summary>
        public virtual void OnClick(CellContext sender, EventArgs e)
        {
        }

        /// <summary>The cell took a new value, from an editor or from code.</summary>
        public virtual void OnValueChanged(CellContext sender, EventArgs e)
        {
        }
    }

    /// <summary>
    /// Marks a check box cell whose clicks its subclass handles: the grid then leaves the value
    /// alone, and the subclass's OnClick sets the new value (every caller flips it after base.OnClick).
    /// </summary>
    public class CheckBox : ControllerBase
    {
        public CheckBox()
        {
        }
    }
}
