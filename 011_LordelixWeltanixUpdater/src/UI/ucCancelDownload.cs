/*
 * User control showing a "Cancelling download" label above a marquee progress bar.
 */
using System.Windows.Forms;

namespace Lordelix.Weltanix.Updater.UI
{
    public partial class ucCancelDownload : UserControl
    {
        public ucCancelDownload()
        {
            InitializeComponent();
        }
    }
}
