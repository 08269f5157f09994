/*
 * Hosts the delivery time settings user control so that it fills the whole form. The full
 * constructor first hands the loaded texts to the shared model singleton. It then builds a
 * controller from the service connection details and passes it, with the user id, to the user
 * control. Disposal frees the designer components and then calls CleanUp, which drops the control
 * reference and disposes the controller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;

namespace LORDELIX.Opus.DeliveryTimeSettings
{
    public class frmDeliveryTimeSettings : Form
    {
        private IContainer components;
        private ucDeliveryTimeSettings ucDeliveryTimeSettings1;
        private DeliverytimeController controller;
        

        public frmDeliveryTimeSettings()
        {
            InitializeComponent();
        }

        public frmDeliveryTimeSettings(string serviceUrl, string serviceName, string userIdentity, int userId, int languageIndex, Hashtable loadedTexts, WebProxy proxy, int iTimeout)
        {
            InitializeComponent();
            // Setting LoadedTexts rebuilds the model's type name dictionary from these texts and
            // raises TypeChange before the controller exists.
            DeliverytimeModel.Instanz().LoadedTexts = loadedTexts;
            controller = new DeliverytimeController(serviceUrl, serviceName, userIdentity, userId, languageIndex, loadedTexts, proxy, iTimeout);
            this.ucDeliveryTimeSettings1.SetController(controller, userId);
        }
#region .Net IDisposable Pattern

        public void CleanUp()
        {
            this.ucDeliveryTimeSettings1 = null;
            // The parameterless constructor leaves controller null.
            if (this.controller != null)
            {
                this.controller.Dispose();
            }
            
        }

       protected override void Dispose(bool disposing)
       {
           // If disposing equals true, dispose all managed resources.
           if (disposing)
           {
               if (components != null)
               {
                   components.Dispose();
               }
               
           }
           // Runs whether disposing is true or false.
           CleanUp();

           base.Dispose(disposing);
       }
#endregion
        

        private void InitializeComponent()
        {
            this.ucDeliveryTimeSettings1 = new ucDeliveryTimeSettings();
            this.SuspendLayout();
            this.ucDeliveryTimeSettings1.Dock = DockStyle.Fill;
            this.ucDeliveryTimeSettings1.Location = new Point(0, 0);
            this.ucDeliveryTimeSettings1.Name = "ucDeliveryTimeSettings1";
            this.ucDeliveryTimeSettings1.Size = new Size(1014, 521);
            this.ucDeliveryTimeSettings1.TabIndex = 0;
            this.AutoScaleDimensions = new SizeF(6, 13);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1014, 521);
            this.Controls.Add(this.ucDeliveryTimeSettings1);
            this.Name = "frmDeliveryTimeSettings";
            this.Text = "frmDeliveryTimeSettings";
            this.ResumeLayout(false);
        }
    }
}
