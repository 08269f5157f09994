/*
 * Base class for tab user controls that read their data through a DeliverytimeController.
 * SetController must be called before the control loads, because tabControl_Load throws when no
 * controller has been set.
 */
using System;
using System.Windows.Forms;

namespace LORDELIX.Opus.DeliveryTimeSettings.tabControls
{
    public abstract class BasisTabControl : UserControl
    {
        protected DeliverytimeController _controller;

        /// <summary>
        /// Knüpft den tabCtroll an den Controller  
        /// </summary>
        /// <param name="controller">Referenz auf den DeliverytimeController</param>
        internal void SetController(DeliverytimeController controller)
        {
            _controller = controller;
        }

        protected void tabControl_Load(object sender, EventArgs e)
        {
            // Design mode is exempt so the designer can show the control without a controller.
            if (_controller == null && !DesignMode)
            {
                Exception ex = new Exception("TabControl needs a Controller");
                throw ex;
            }
        }
    }
}
