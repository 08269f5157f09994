// Stand-in for PopupControl.Popup (the "simple popup" drop-down host), which can't be had here.
// Written from its caller, 008 Pattern/ucViewDialogSettings.cs: the hosted control finds the popup
// as its Parent and calls Close(). The host shows a control in it with new Popup(control).Show(...).
using System.Windows.Forms;

namespace PopupControl
{
    /// <summary>A drop-down that shows one control; the control's Parent is the popup.</summary>
    public class Popup : ToolStripDropDown
    {
        public Popup(Control content)
        {
            Content = content;
            AutoSize = false;
            Padding = Padding.Empty;
            Margin = Padding.Empty;
            ToolStripControlHost host = new ToolStripControlHost(content) { AutoSize = false, ControlAlign = System.Drawing.ContentAlignment.TopLeft, Padding = Padding.Empty, Margin = Padding.Empty };
            Size = content.Size;
            host.Size = content.Size;
            Items.Add(host);
        }

        public Control Content { get; }

        /// <summary>The content may have grown (font scaling) since construction: the popup takes its size when it opens.</summary>
        protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
        {
            Items[0].Size = Content.Size;
            Size = Content.Size;
            base.OnOpening(e);
        }
    }
}
