/*
 * Hosts the country, manufacturer and parameter tabs and hands one controller to each. Save asks
 * the controller to save four data sets and reloads them only if all succeed. Reset and the first
 * Load reload from the controller. SetController must run before Load, because loading uses the
 * controller.
 */
using System;
using System.Windows.Forms;

namespace LORDELIX.Opus.DeliveryTimeSettings
{
    public partial class ucDeliveryTimeSettings : UserControl, IDisposable
    {
        DeliverytimeController _controller;
        int _userID;

        public ucDeliveryTimeSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before the control loads, since ucDeliveryTimeSettings_Load calls
        /// LoadAndRefresh on _controller.
        /// </summary>
        internal void SetController(DeliverytimeController controller, int userID)
        {
            _userID = userID;
            _controller = controller;

            countryTimes.SetController(controller);
            manufacturerTimes.SetController(controller);
            parameterTimes.SetController(controller);
        }

        private void btAccept_Click(object sender, EventArgs e)
        {
            // All four saves run even if an earlier one fails, because the results are collected
            // before they are combined. On any failure nothing is reloaded, so the edits stay on
            // screen.
            var countrysSaved = _controller.SaveCountrys();
            var manufacturersSaved = _controller.SaveManufacturers();
            var ParamSaved = _controller.SaveParameter();
            var ProgramSaved = _controller.SavePrograms();

            if (countrysSaved && manufacturersSaved && ParamSaved && ProgramSaved)
            {
                MessageBox.Show(DeliverytimeModel.Instanz().GetText("configsaved_t"));
                LoadAndRefresh();
            }
            else
            {
                MessageBox.Show(DeliverytimeModel.Instanz().GetText("error_t"));
            }
        }
        
        private void btCancel_Click(object sender, EventArgs e)
        {
            LoadAndRefresh();
        }

        private void ucDeliveryTimeSettings_Load(object sender, EventArgs e)
        {
            // In the designer there is no controller, so loading and translating are skipped.
            if (!this.DesignMode)
            {
                LoadAndRefresh();
                btAccept.Text = DeliverytimeModel.Instanz().GetText("save");
                btCancel.Text = DeliverytimeModel.Instanz().GetText("reset_t");
                tpCountrys.Text = DeliverytimeModel.Instanz().GetText("country_t");
                tpManufacturer.Text = DeliverytimeModel.Instanz().GetText("manufacturer_t");
                tpParameter.Text = "Parameter";
            }
        }
        private void LoadAndRefresh()
        {
            // The user ID is passed as a string.
            _controller.LoadManufacturers(_userID.ToString());
            _controller.LoadCountrys();
            _controller.LoadParameter();
        }

        /// <summary>
        /// This is an explicit re-implementation, so it runs only through an IDisposable reference;
        /// a call on the class type reaches the inherited Component.Dispose. Disposing
        /// parameterTimes runs its Dispose, which unsubscribes the static model events.
        /// </summary>
        void IDisposable.Dispose()
        {
            countryTimes.Dispose();
            manufacturerTimes.Dispose();
            parameterTimes.Dispose();
        }
    }
}
