using System;
using System.Drawing;
using System.Windows.Forms;

namespace LORDELIX.Opus.Minor.Tools
{
    /// <summary>
    /// Waiting overlay laid over a control while data loads: a text and a running bar in the
    /// middle. Every instance has the same name, so callers find a shown overlay with
    /// Controls.Find(new uc_Wait().Name, …).
    /// </summary>
    public class uc_Wait : UserControl
    {
        private Label lblWait;
        private ProgressBar pbWait;
        private TableLayoutPanel tlpLayout;

        public uc_Wait()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Text shown above the bar.
        /// </summary>
        public string WaitText
        {
            get { return lblWait.Text; }
            set { lblWait.Text = value; }
        }

        /// <summary>
        /// Rows 0 and 3 take half the spare height each. That centres the label and bar in rows 1
        /// and 2 vertically, and Anchor None centres them across.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblWait = new Label();
            this.pbWait = new ProgressBar();
            this.tlpLayout = new TableLayoutPanel();
            this.tlpLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblWait
            // 
            this.lblWait.Anchor = AnchorStyles.None;
            this.lblWait.AutoSize = true;
            this.lblWait.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.lblWait.Name = "lblWait";
            this.lblWait.Text = "Daten werden geladen...";
            // 
            // pbWait
            // 
            this.pbWait.Anchor = AnchorStyles.None;
            this.pbWait.MarqueeAnimationSpeed = 50;
            this.pbWait.Name = "pbWait";
            this.pbWait.Size = new Size(220, 16);
            this.pbWait.Style = ProgressBarStyle.Marquee;
            // 
            // tlpLayout
            // 
            this.tlpLayout.ColumnCount = 1;
            this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpLayout.Controls.Add(this.lblWait, 0, 1);
            this.tlpLayout.Controls.Add(this.pbWait, 0, 2);
            this.tlpLayout.Dock = DockStyle.Fill;
            this.tlpLayout.Name = "tlpLayout";
            this.tlpLayout.RowCount = 4;
            this.tlpLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tlpLayout.RowStyles.Add(new RowStyle());
            this.tlpLayout.RowStyles.Add(new RowStyle());
            this.tlpLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            // 
            // uc_Wait
            // 
            this.BackColor = SystemColors.ControlLight;
            this.Controls.Add(this.tlpLayout);
            this.Name = "__WAIT__";
            this.Size = new Size(300, 120);
            this.tlpLayout.ResumeLayout(false);
            this.tlpLayout.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
