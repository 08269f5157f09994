using System;
using System.Windows.Forms;

namespace LORDELIX.Opus.DeliveryTimeSettings.AddTimeEntry
{
    /// <summary>
    /// AddTimeForm for a program's delivery time that depends on a parameter: adds the parameter
    /// and its key.
    /// </summary>
    public class AddParameterForm : AddTimeForm
    {
        private TextBox tbParameter = new TextBox();
        private TextBox tbKey = new TextBox();

        /// <summary>
        /// Used for a new entry: all fields start empty.
        /// </summary>
        public AddParameterForm()
            : base(DeliverytimeModel.Instanz().GetText("program"))
        {
            AddRow("Parameter", tbParameter);
            AddRow("Key", tbKey);
        }

        /// <summary>
        /// Used to edit an entry: the fields start with its values, set after AddRow has placed the
        /// boxes.
        /// </summary>
        public AddParameterForm(string program, int time, int type, string parameter, string key)
            : base(program, time, type, DeliverytimeModel.Instanz().GetText("program"))
        {
            AddRow("Parameter", tbParameter);
            AddRow("Key", tbKey);
            tbParameter.Text = parameter;
            tbKey.Text = key;
        }

        /// <summary>
        /// Trimmed, so input of only spaces counts as empty in InputComplete.
        /// </summary>
        public string Parameter { get { return tbParameter.Text.Trim(); } }
        public string Key { get { return tbKey.Text.Trim(); } }

        protected override bool InputComplete()
        {
            // Parameter and Key are both required, on top of the base checks.
            return base.InputComplete() && Parameter.Length > 0 && Key.Length > 0;
        }
    }
}
