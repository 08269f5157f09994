using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace LORDELIX.Weltanix.UpdaterLib.UI
{
    /// <summary>
    /// Message box of the updater: an icon, a title line, the message and one or two buttons.
    /// Button 1 answers OK, button 2 answers No.
    /// </summary>
    public class BetterDialog : XtraForm
    {
        private PictureBox picIcon;
        private LabelControl lblTitle;
        private LabelControl lblMessage;
        private SimpleButton btn1;
        private SimpleButton btn2;

        public static DialogResult ShowDialog(string caption, string title, string message, string button1, Image icon)
        {
            return ShowDialog(caption, title, message, button1, null, icon);
        }

        public static DialogResult ShowDialog(string caption, string title, string message, string button1, string button2, Image icon)
        {
            // The using block disposes the form, since a form shown with ShowDialog is not
            // disposed on close.
            using (BetterDialog dialog = new BetterDialog(caption, title, message, button1, button2, icon))
            {
                return dialog.ShowDialog();
            }
        }

        private BetterDialog(string caption, string title, string message, string button1, string button2, Image icon)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // Fixed size; all positions below are measured from it.
            ClientSize = new Size(420, 170);

            picIcon = new PictureBox { Image = icon, Location = new Point(12, 12), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.CenterImage };
            lblTitle = new LabelControl { Text = title, Location = new Point(56, 12), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            lblMessage = new LabelControl { Text = message, Location = new Point(56, 40), Size = new Size(352, 80), AutoSize = false };
            btn1 = new SimpleButton { Text = button1, DialogResult = DialogResult.OK, Size = new Size(90, 26) };
            Controls.AddRange(new Control[] { picIcon, lblTitle, lblMessage, btn1 });
            // Enter always answers with button 1.
            AcceptButton = btn1;

            if (button2 == null)
            {
                // 420 - 102 = 318 and 318 + 90 = 408, which leaves a 12-pixel right margin; the
                // top is at 170 - 38 = 132.
                btn1.Location = new Point(ClientSize.Width - 102, ClientSize.Height - 38);
                // With one button, Escape also answers OK.
                CancelButton = btn1;
            }
            else
            {
                btn2 = new SimpleButton { Text = button2, DialogResult = DialogResult.No, Size = new Size(90, 26) };
                btn2.Location = new Point(ClientSize.Width - 102, ClientSize.Height - 38);
                // 420 - 198 = 222 and 222 + 90 = 312, which leaves 6 pixels before button 2 at
                // 318.
                btn1.Location = new Point(ClientSize.Width - 198, ClientSize.Height - 38);
                Controls.Add(btn2);
                // With two buttons, Escape answers No.
                CancelButton = btn2;
            }
        }
    }
}
