/*
 * Lets the user edit one manufacturer's roles, nation or programs by ticking rows in a
 * three-column grid: a hidden id column, a checkbox column and a text column. In role mode a combo
 * box switches between a nation view (key 1) and a configuration view (key 2). In program mode the
 * combo is hidden and programs are listed instead. ShowData rebuilds the grid from the lookup
 * dictionaries and the current ManufacturerInfo, and GenerateGridRow attaches a CheckBoxCellEvent
 * to each checkbox. That controller writes every click straight back into the same
 * ManufacturerInfo object, and closing the form raises _OnClosed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Printing;
using System.Xml.Serialization;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Models;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Controllers;
using SourceGrid.Selection;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList.Columns;
using LORDELIX.Opus;
using LORDELIX.UI;
using LORDELIX.Opus.Minor;

namespace LORDELIX.Opus.Minor.Pattern.SubForm
{
	/// <summary>
	/// Formular zur Bearbeitung von Hersteller-Rollen.
	/// </summary>
	public class frmSelectManufacturerInfo : Dialogs
	{
		#region delegate:OnClosed.

		public delegate void OnClosedDelegate();
		/// <summary>
		/// Raised with no arguments from Form_Closing after the base handling, so subscribers read
		/// the edited ManufacturerInfo they passed to the constructor.
		/// </summary>
		public event OnClosedDelegate _OnClosed;

		#endregion

		#region class:ManufacturerInfo.

		/// <summary>
		/// Informationen über Hersteller.
		/// </summary>
		public class ManufacturerInfo
		{
			#region Public Members.

			/// <summary>
			/// ID des Herstellers.
			/// </summary>
			public int _ID = 0;

			/// <summary>
			/// Nation-ID des Herstellers.
			/// </summary>
			public int _Country = 0;

			/// <summary>
			/// Rollen des Herstellers.
			/// </summary>
			public ManufacturerRoles _Roles = new ManufacturerRoles();

			/// <summary>
			/// Programme des Herstellers.
			/// </summary>
			public ManufacturerPrograms _Programs = new ManufacturerPrograms();

			#endregion

			#region Public Functions.

			/// <summary>
			/// Erstellt ein neues Objekt mit entsprechenden Werten.
			/// </summary>
			/// <returns>Objekt von frmSelectManufacturerInfo.ManufacturerInfo.</returns>
			public ManufacturerInfo Clone()
			{
                // Role and program ids are copied into new lists, so changing the copy's lists
                // leaves the original untouched; ID and Country are plain value copies.
                ManufacturerInfo modelConfigList = new ManufacturerInfo();
				modelConfigList._ID = this._ID;
                modelConfigList._Country = this._Country;

				foreach (int id in _Roles)
				{
					modelConfigList._Roles.Add(id);
				}
				foreach (int id in _Programs)
				{
					modelConfigList._Programs.Add(id);
				}
                return modelConfigList;
			}
			
			#endregion
		}
		
		#endregion

		#region class:ManufacturerRoles.

		/// <summary>
		/// Rollen des Herstellers.
		/// </summary>
		public class ManufacturerRoles : List<int>
		{
		}

		#endregion

		#region class:ManufacturerPrograms.

		/// <summary>
		/// Programme des Herstellers.
		/// </summary>
		public class ManufacturerPrograms : List<int>
		{
		}

		#endregion

		#region class:ManufacturerInfoList.

		/// <summary>
		/// Hersteller Liste.
		/// </summary>
		public class ManufacturerInfoList : Dictionary<int, ManufacturerInfo>
		{
		}
		
		#endregion

		#region class:RoleInfo.

		/// <summary>
		/// Rolle für internes Dictionary.
		/// </summary>
		public class RoleInfo
		{
			#region Public Members.

			/// <summary>
			/// ID der Rolle.
			/// </summary>
			public int _ID = 0;

			/// <summary>
            /// Name der Rolle.
			/// </summary>
			public string _Name;

			/// <summary>
			/// IDs der Nation bei welcher die Rolle zur auswahl steht.
			/// </summary>
			public List<int> _CountryList = new List<int>();

			#endregion
		}

		#endregion

		#region CellEvent:CheckBox.

		/// <summary>
		/// Every checkbox row gets its own instance, but the two static fields below are shared by
		/// all instances and act as a guard while one click unchecks the other rows.
		/// </summary>
		private class CheckBoxCellEvent : SourceGrid.Cells.Controllers.CheckBox
		{
			#region Vars.

			private frmSelectManufacturerInfo _parent = null;
			private static bool _fChangeFromProgram = false;
			/// <summary>
			/// Holds the row being processed by the single-choice loop in OnClick; it is -1 at all
			/// other times.
			/// </summary>
			private static int _row = -1;

			#endregion

			#region Constructor.

			/// <summary>
			/// Dieser Konstruktor soll immer aufgerufen werden um an
			/// den übergeordneten Container zu kommen.
			/// </summary>
			/// <param name="parent">Formular, welches die Controls beinhaltet.</param>
			public CheckBoxCellEvent(frmSelectManufacturerInfo parent)
			{
				this._parent = parent;
			}

			#endregion

			#region Public Functions.

			/// <summary>
			/// Neu überschriebene Funktion für das Klick-Ereigniss.
			/// </summary>
			/// <param name="sender">Quelle des Ereignisses.</param>
			/// <param name="e">Auslösendes Sender-Objekt beim Klick.</param>
			public override void OnClick(CellContext sender, EventArgs e)
			{
				// Only matches while the unchecking loop below is running, because _row is reset
				// to -1 right after it, so outside that loop no click is skipped here.
				if (_row == sender.Position.Row)
				{
					return;
				}

				base.OnClick(sender, e);

				#region generelle aktion.

				sender.Value = !Convert.ToBoolean(sender.Value);

				// In role mode a newly checked box makes the column single-choice: every data row
				// from FixedRows (just past the header) except the clicked one is set false. For
				// example, checking row 3 of rows 1 to 5 clears rows 1, 2, 4 and 5.
				if ((Convert.ToBoolean(sender.Value)) && (_parent._editRoles))
				{
					_fChangeFromProgram = true;
					_row = sender.Position.Row;

					for (int row = _parent.grid1.FixedRows; row < _parent.grid1.Rows.Count; row++)
					{
						if (row != _row)
						{
							_parent.grid1[row, sender.Position.Column].Value = false;
						}
					}

					_fChangeFromProgram = false;
					_row = -1;
				}

				#endregion

				#region Roles / Programs

				// The flag is true only during the loop above, so this return applies only to a
				// call made while that loop runs.
				if (_fChangeFromProgram)
				{
					return;
				}
				else if (_parent._editRoles)
				{
					string nationtext = "";
					bool unvalid = false;

					// Nation view: the country id is found by matching the text in column 2
					// against the _countries names, and the first match wins. The country is set
					// before the check state is read, so unchecking a nation still leaves its id
					// in _Country. If no name matches, the country becomes 0, the roles are
					// emptied and nothing else changes.
					if (Convert.ToInt32(_parent.cbSelectType.SelectedValue) == 1)
					{
						#region Nation.

						nationtext = _parent.grid1[sender.Position.Row, 2].Value.ToString();
						unvalid = false;

						foreach (int countryid in _parent._countries.Keys)
						{
							if (_parent._countries[countryid] == nationtext)
							{
								_parent._mInfo._Country = countryid;
								unvalid = true;
								break;
							}
						}

						if (!unvalid)
						{
							_parent._mInfo._Country = 0;
							_parent._mInfo._Roles.Clear();
							return;
                        }

						// Checking replaces all roles with the single role id held in hidden
						// column 0. If that value does not convert, the catch leaves the roles
						// empty.
						if (Convert.ToBoolean(sender.Value))
						{
							_parent._mInfo._Roles.Clear();
							try
							{
								_parent._mInfo._Roles.Add(Convert.ToInt32(_parent.grid1[sender.Position.Row, 0].Value));
							}
							catch
							{
							}
						}
						else
						{
							try
							{
								_parent._mInfo._Roles.Remove(Convert.ToInt32(_parent.grid1[sender.Position.Row, 0].Value));
							}
							catch
							{
							}
						}

						#endregion
					}
					else
					{
						#region Configurations.

						// Configuration view: checking a role makes it the only role and takes the
						// first entry of its _CountryList as the country. For example, role 7 with
						// countries [49, 43] sets _Country to 49. An empty list, or a role missing
						// from _manufacturerRoles, sets the country to 0.
						if (Convert.ToBoolean(sender.Value) == true)
						{
							#region Check Nation.

							bool fHasNationAllowed = false;

							_parent._mInfo._Roles.Clear();
							try
							{
								_parent._mInfo._Roles.Add(Convert.ToInt32(_parent.grid1[sender.Position.Row, 0].Value));

								foreach (int id in _parent._manufacturerRoles.Keys)
								{
									if (id == Convert.ToInt32(_parent.grid1[sender.Position.Row, 0].Value))
									{
										if (_parent._manufacturerRoles[id]._CountryList.Count > 0)
										{
											fHasNationAllowed = true;
											_parent._mInfo._Country = _parent._manufacturerRoles[id]._CountryList[0];
										}

										break;
									}
								}

								if (!fHasNationAllowed)
								{
									_parent._mInfo._Country = 0;
								}
							}
							catch
							{
							}
						}
						else
						{
							#endregion

							try
							{
								_parent._mInfo._Roles.Remove(Convert.ToInt32(_parent.grid1[sender.Position.Row, 0].Value));
							}
							catch
							{
							}
						}

						#endregion
					}
				}
				else
				{
					#region Programs

					// Programs are multi-choice because the unchecking loop only runs in role
					// mode, so each click just adds or removes that program id.
					if (Convert.ToBoolean(sender.Value))
					{
						try
						{
							_parent._mInfo._Programs.Add(Convert.ToInt32(_parent.grid1[sender.Position.Row, 0].Value));
						}
						catch
						{
						}
					}
					else
					{
						try
						{
							_parent._mInfo._Programs.Remove(Convert.ToInt32(_parent.grid1[sender.Position.Row, 0].Value));
						}
						catch
						{
						}
					}

					#endregion
				}

				#endregion
			}

			#endregion
		}

		#endregion

		#region Constructor.


		/// <summary>
		/// The combo box is bound to keys 1 and 2, so SelectedValue yields the number that
		/// ShowData, GenerateGridHeader and the controller switch on.
		/// </summary>
		internal frmSelectManufacturerInfo(
            bool editRoles,
            Dictionary<int, string> countries,
            Dictionary<int, RoleInfo> manufacturerRoles,
            Dictionary<int, string> manufacturerPrograms,
            ManufacturerInfo mInfo)
		{
			InitializeComponent();

            System.Data.DataTable dtSelect = new System.Data.DataTable();
            dtSelect.Columns.Add("key", typeof(int));
            dtSelect.Columns.Add("value", typeof(string));

            System.Data.DataRow dr = dtSelect.NewRow();
            dr["key"] = 1;
            dr["value"] = Core.GetLoadedText("country_t");
            dtSelect.Rows.Add(dr);

            dr = dtSelect.NewRow();
            dr["key"] = 2;
            dr["value"] = Core.GetLoadedText("configuration_t");
            dtSelect.Rows.Add(dr);

			cbSelectType.DataSource = dtSelect;
			cbSelectType.DisplayMember = "value";
			cbSelectType.ValueMember = "key";

			_countries = countries;
			_manufacturerPrograms = manufacturerPrograms;
			_manufacturerRoles = manufacturerRoles;
			// The caller's object is kept itself rather than a copy, so every checkbox click
			// changes it immediately. A caller that needs the old state must keep its own Clone().
			_mInfo = mInfo;
			this._editRoles = editRoles;

			// In program mode the label and combo are hidden, and SelectedValue is never
			// consulted.
			lblSelectType.Visible = this._editRoles;
			cbSelectType.Visible = this._editRoles;
		}

		#endregion

		#region Private Members.

		/// <summary>
		/// Maps country id to display name. It is used both to build nation rows and to map a
		/// clicked row's name back to its id.
		/// </summary>
		private Dictionary<int, string> _countries = new Dictionary<int, string>();
		private Dictionary<int, RoleInfo> _manufacturerRoles = new Dictionary<int, RoleInfo>();
		private Dictionary<int, string> _manufacturerPrograms = new Dictionary<int, string>();
		private ManufacturerInfo _mInfo = new ManufacturerInfo();
		private bool _editRoles = true;

		#endregion


		protected override void Form_Load(object sender, EventArgs e)
		{
			// Event aus Basisklasse ausführen.
			base.Form_Load(sender, e);

			// The grid is first filled on load, after the base form handling.
			ShowData();
		}

		/// <summary>
		/// Rebuilds the grid from scratch for the current mode and view, so calling it again
		/// discards all rows and their controllers.
		/// </summary>
		private void ShowData()
		{
			grid1.Rows.Clear();
			grid1.Columns.Clear();

			int currentGridRow = 0;
			int actualRoleId = 0;
			bool isMarked = false;

			GenerateGridHeader();

			if (_editRoles == true)
			{
				#region Edit Roles.

				int showType = Convert.ToInt32(cbSelectType.SelectedValue);
				switch (showType)
				{
					case 1: // Nation
						#region Show Nations

						// For each country, the first role whose _CountryList contains it supplies
						// the hidden id, and countries without such a role get no row. The row is
						// checked only if that country equals _mInfo._Country. For example,
						// country 49 covered by role 3, with _Country 49, gives the row [3,
						// checked, name].
						foreach (int countryId in _countries.Keys)
						{
							actualRoleId = 0;
							isMarked = false;

							foreach (RoleInfo ri in _manufacturerRoles.Values)
							{
								if (ri._CountryList.Contains(countryId))
								{
									actualRoleId = ri._ID;

									if (_mInfo._Country != countryId)
									{
										break;
									}

									isMarked = true;

									break;
								}
							}

							if (actualRoleId > 0)
							{
								currentGridRow = GenerateGridRow();

								grid1[currentGridRow, 0].Value = actualRoleId;

								if (isMarked)
								{
									grid1[currentGridRow, 1].Value = true;
								}

								grid1[currentGridRow, 2].Value = _countries[countryId];
							}
						}

						#endregion
						break;
					case 2: // Configurations
						#region Show Configurations.

						// Configuration view: one row per role, checked when its id is in
						// _mInfo._Roles.
						foreach (int roleId in _manufacturerRoles.Keys)
						{
							currentGridRow = GenerateGridRow();

							grid1[currentGridRow, 0].Value = roleId;

							if (_mInfo._Roles.Contains(roleId))
							{
								grid1[currentGridRow, 1].Value = true;
							}

							grid1[currentGridRow, 2].Value = _manufacturerRoles[roleId]._Name;
						}

						#endregion
						break;
				}

				#endregion
			}
			else
			{
				#region Edit Programs.

				// One row per program, checked when its id is in _mInfo._Programs.
				foreach (int programId in _manufacturerPrograms.Keys)
				{
					currentGridRow = GenerateGridRow();

					grid1[currentGridRow, 0].Value = programId;

					if (_mInfo._Programs.Contains(programId))
					{
						grid1[currentGridRow, 1].Value = true;
					}

					grid1[currentGridRow, 2].Value = _manufacturerPrograms[programId];
				}

				#endregion
			}

			// Columns 0 and 1 were set to AutoSizeMode.None in GenerateGridHeader, so they keep
			// their sizes here.
			grid1.Columns.StretchToFit();
		}

		private void GenerateGridHeader()
		{
			// Resets the grid to the single header row and three columns. Column 0 is hidden and
			// holds ids, and column 1 is fixed at 40 pixels for the checkbox. If SelectedValue is
			// neither 1 nor 2, column 2 gets no header cell.
			grid1.Redim(1, 3);

			int currentCol = 0;
			int currentRow = 0;

			grid1[currentRow, currentCol] = new SourceGrid.Cells.ColumnHeader();
			grid1.Columns[0].Visible = false;
			grid1.Columns[0].AutoSizeMode = SourceGrid.AutoSizeMode.None;
			currentCol++;

			grid1[currentRow, currentCol] = new SourceGrid.Cells.ColumnHeader();
            grid1.Columns[1].AutoSizeMode = SourceGrid.AutoSizeMode.None;
			grid1.Columns[1].Width = 40;
			currentCol++;

			if (_editRoles == true)
			{
				switch (Convert.ToInt32(cbSelectType.SelectedValue))
				{
					case 1: // Nation.
						grid1[currentRow, currentCol] = new SourceGrid.Cells.ColumnHeader(Core.GetLoadedText("country_t"));
						break;
					case 2: // Configurations.
						grid1[currentRow, currentCol] = new SourceGrid.Cells.ColumnHeader(Core.GetLoadedText("configuration_t"));
						break;
				}
			}
			else
			{
				grid1[currentRow, currentCol] = new SourceGrid.Cells.ColumnHeader(Core.GetLoadedText("name_t"));
			}
		}

		/// <summary>
		/// Grows the grid by one row and returns its index. With only the header present,
		/// Rows.Count becomes 2 and row 1 is returned.
		/// </summary>
		private int GenerateGridRow()
		{
			grid1.Redim(grid1.Rows.Count + 1, grid1.Columns.Count);
			int currentGridRow = grid1.Rows.Count - 1;

			int currentGridCol = 0;

			grid1[currentGridRow, currentGridCol] = new SourceGrid.Cells.Cell();
			currentGridCol++;

			grid1[currentGridRow, currentGridCol] = new SourceGrid.Cells.CheckBox("", false);
			// Each controller is bound to this form, which it needs in order to reach grid1,
			// _mInfo and the lookup dictionaries.
			grid1[currentGridRow, currentGridCol].AddController(new CheckBoxCellEvent(this));
			currentGridCol++;

			grid1[currentGridRow, currentGridCol] = new SourceGrid.Cells.Cell();

			return currentGridRow;
		}

		protected override void Form_Closing(object sender, FormClosingEventArgs e)
		{
			// Event der Basisklasse ausführen.
			base.Form_Closing(sender, e);

			// The check skips raising when no handler has subscribed.
			if (_OnClosed != null)
			{
				this._OnClosed();
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Edits have already been written into _mInfo by the checkbox controller, so closing
			// only triggers Form_Closing and _OnClosed.
			this.Close();
		}

		/// <summary>
		/// Switching the view rebuilds the grid for the newly selected key. Any exception from
		/// ShowData is caught here, so the combo change itself does not throw.
		/// </summary>
		private void cbSelectType_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				ShowData();
			}
			catch
			{
			}
		}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label lblSelectType;
		private System.Windows.Forms.ComboBox cbSelectType;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnOk;
		private SourceGrid.Grid grid1;
		private System.Windows.Forms.Panel panel1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out three rows: the combo row, the grid filling the remaining height, and a
		/// 30-pixel row for the close button. The grid's FixedRows of 1 is the header row that the
		/// controller's loop starts after.
		/// </summary>
		private void InitializeComponent()
		{
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblSelectType = new System.Windows.Forms.Label();
            this.cbSelectType = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.grid1 = new SourceGrid.Grid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblSelectType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbSelectType, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.grid1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(380, 230);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblSelectType
            // 
            this.lblSelectType.AutoSize = true;
            this.lblSelectType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSelectType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelectType.Location = new System.Drawing.Point(3, 0);
            this.lblSelectType.Name = "lblSelectType";
            this.lblSelectType.Size = new System.Drawing.Size(57, 27);
            this.lblSelectType.TabIndex = 0;
            this.lblSelectType.Tag = "selecttype_t";
            this.lblSelectType.Text = "auswahl:";
            this.lblSelectType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbSelectType
            // 
            this.cbSelectType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbSelectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSelectType.FormattingEnabled = true;
            this.cbSelectType.Location = new System.Drawing.Point(66, 3);
            this.cbSelectType.Name = "cbSelectType";
            this.cbSelectType.Size = new System.Drawing.Size(311, 21);
            this.cbSelectType.TabIndex = 1;
            this.cbSelectType.SelectedIndexChanged += new System.EventHandler(this.cbSelectType_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel2, 2);
            this.panel2.Controls.Add(this.btnOk);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 203);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(374, 24);
            this.panel2.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.AutoSize = true;
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOk.Location = new System.Drawing.Point(296, 0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(78, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Tag = "close_t";
            this.btnOk.Text = "Schließen";
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // grid1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.grid1, 2);
            this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid1.FixedRows = 1;
            this.grid1.Location = new System.Drawing.Point(3, 30);
            this.grid1.Name = "grid1";
            this.grid1.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid1.Size = new System.Drawing.Size(374, 167);
            this.grid1.TabIndex = 4;
            this.grid1.TabStop = true;
            this.grid1.ToolTipText = "";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(382, 232);
            this.panel1.TabIndex = 1;
            // 
            // frmSelectManufacturerInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(382, 232);
            this.Controls.Add(this.panel1);
            this.Name = "frmSelectManufacturerInfo";
            this.Text = "frmSelectRole";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
		}
	}
}
