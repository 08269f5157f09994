using System;
using System.Drawing;
using System.Windows.Forms;

namespace LORDELIX.UI.NotificationWindow
{
    /// <summary>
    /// A small borderless window with a title and a text at the bottom right of the screen. It
    /// closes by itself after a few seconds or when it is clicked.
    /// </summary>
    public class MiniNotification : Form
    {
        private const int DisplayMilliseconds = 3000;

        private readonly Label _lblTitle = new Label();
        private readonly Label _lblText = new Label();
        private readonly Timer _timer = new Timer();

        public MiniNotification(string title, string text)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = Color.FromArgb(255, 249, 241);
            this.Size = new Size(260, 70);
            this.Padding = new Padding(8);
            this.Text = title;

            _lblTitle.Text = title;
            _lblTitle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            _lblTitle.Dock = DockStyle.Top;
            _lblTitle.Height = 18;
            _lblText.Text = text;
            _lblText.Dock = DockStyle.Fill;
            this.Controls.Add(_lblText);
            this.Controls.Add(_lblTitle);

            _lblTitle.Click += delegate { Close(); };
            _lblText.Click += delegate { Close(); };
            this.Click += delegate { Close(); };

            _timer.Interval = DisplayMilliseconds;
            _timer.Tick += delegate { _timer.Stop(); Close(); };
        }

        /// <summary>
        /// Shows the window. With modal the call returns when the window has closed; owner is the
        /// window it belongs to (may be null).
        /// </summary>
        public void ShowNotification(bool modal, object owner)
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point(area.Right - this.Width - 10, area.Bottom - this.Height - 10);
            _timer.Start();
            if (modal)
                this.ShowDialog(owner as IWin32Window);
            else
                this.Show(owner as IWin32Window);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
