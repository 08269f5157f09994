/*
 * Gives a TextBox subclass a CheckInput flag that the shown code never reads, plus a handler that
 * resets the background colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LORDELIX.Opus.Nucleus.Controls
{
    public class Textfeld : TextBox 
    {

        private bool _checkInput = false;
        public bool CheckInput
        {
            get { return _checkInput; }
            set { _checkInput = value; }
        }


        public void TextHasChanged(object sender, EventArgs e)
        {
            // The sender is cast to Textfeld, so this handler only works when attached to a
            // Textfeld instance.
            if (((Textfeld)sender).Enabled)
                ((Textfeld)sender).BackColor = System.Drawing.SystemColors.Window;
            else
                ((Textfeld)sender).BackColor = System.Drawing.SystemColors.Control;
        }


    }
}
