using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar
{
	/// <summary>
	/// Zeigt unter einem SourceGrid an, wie viele Datensätze es hat, wie viele herausgefiltert und wie viele angezeigt werden.
	/// </summary>
	[Description("Zeigt unter einem SourceGrid an, wie viele Datensätze es hat, wie viele herausgefiltert und wie viele angezeigt werden.")]
	public class SourceGridFilterDetailView : System.Windows.Forms.UserControl
	{
		#region UI-Elemente
		private Label lblCountData;
		private Label lblCountDataValue;
		private Label lblCountFilter;
		private Label lblCountFilterValue;
		private Label lblCountView;
		private Label lblCountViewValue;
		#endregion UI-Elemente

		#region constructor
		public SourceGridFilterDetailView()
		{
			InitializeComponent();
		}
		#endregion constructor

		#region properties
		// Each count is a text label followed by its value. The values are shown as text, so numbers
		// and strings assigned to them read back as text. The tags are the language-table keys of the
		// texts (SourceGridToolBar.SetLanguageTexts).
		public string CountData_Text
		{
			get { return this.lblCountData.Text; }
			set { this.lblCountData.Text = value; }
		}

		/// <summary>
		/// The getter returns the label text, not the object assigned: 1234 reads back as "1234".
		/// Null becomes an empty text.
		/// </summary>
		public object CountData_Value
		{
			get { return this.lblCountDataValue.Text; }
			set { this.lblCountDataValue.Text = Convert.ToString(value); }
		}

		/// <summary>
		/// The key is looked up by the caller; the value labels carry no tag.
		/// </summary>
		public object CountData_Tag
		{
			get { return this.lblCountData.Tag; }
			set { this.lblCountData.Tag = value; }
		}

		public string CountFilter_Text
		{
			get { return this.lblCountFilter.Text; }
			set { this.lblCountFilter.Text = value; }
		}

		public object CountFilter_Value
		{
			get { return this.lblCountFilterValue.Text; }
			set { this.lblCountFilterValue.Text = Convert.ToString(value); }
		}

		public object CountFilter_Tag
		{
			get { return this.lblCountFilter.Tag; }
			set { this.lblCountFilter.Tag = value; }
		}

		public string CountView_Text
		{
			get { return this.lblCountView.Text; }
			set { this.lblCountView.Text = value; }
		}

		public object CountView_Value
		{
			get { return this.lblCountViewValue.Text; }
			set { this.lblCountViewValue.Text = Convert.ToString(value); }
		}

		public object CountView_Tag
		{
			get { return this.lblCountView.Tag; }
			set { this.lblCountView.Tag = value; }
		}
		#endregion properties

		#region private
		/// <summary>
		/// All labels size to their text, so the row widens with longer texts and values. The
		/// height stays at 18.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblCountData = new Label();
			this.lblCountDataValue = new Label();
			this.lblCountFilter = new Label();
			this.lblCountFilterValue = new Label();
			this.lblCountView = new Label();
			this.lblCountViewValue = new Label();
			this.SuspendLayout();

			InitLabel(this.lblCountData, "lblCountData", "count_data", "Anzahl der Datensätze:", false);
			InitLabel(this.lblCountDataValue, "lblCountDataValue", null, "0", true);
			InitLabel(this.lblCountFilter, "lblCountFilter", "count_filterdata", "Anzahl der gefilterten Datensätze:", false);
			InitLabel(this.lblCountFilterValue, "lblCountFilterValue", null, "0", true);
			InitLabel(this.lblCountView, "lblCountView", "count_viewdata", "Anzahl der angezeigten Datensätze:", false);
			InitLabel(this.lblCountViewValue, "lblCountViewValue", null, "0", true);

			// Docked left, the last added label stands leftmost.
			this.Controls.Add(this.lblCountViewValue);
			this.Controls.Add(this.lblCountView);
			this.Controls.Add(this.lblCountFilterValue);
			this.Controls.Add(this.lblCountFilter);
			this.Controls.Add(this.lblCountDataValue);
			this.Controls.Add(this.lblCountData);
			this.Name = "SourceGridFilterDetailView";
			this.Size = new System.Drawing.Size(600, 18);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Value labels get bold text and 12 pixels of right padding. Text labels stay plain with
		/// no right padding.
		/// </summary>
		private static void InitLabel(Label label, string name, string tag, string text, bool value)
		{
			label.AutoSize = true;
			label.Dock = DockStyle.Left;
			label.Name = name;
			label.Tag = tag;
			label.Text = text;
			label.TextAlign = ContentAlignment.MiddleLeft;
			// The values stand apart from the following text.
			label.Padding = new Padding(0, 2, value ? 12 : 0, 0);
			if (value)
				label.Font = new Font(label.Font, FontStyle.Bold);
		}
		#endregion private
	}
}
