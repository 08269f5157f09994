/*
 * Puts a label, a text box and a button above a DataGridView. Clicking the button, releasing Enter
 * in the text box, or calling Filter() keeps only the rows in which some cell contains the typed
 * text, ignoring case; the search can be limited to one named column instead. If the grid has a
 * DataSource, which is taken to be a DataSet, the matching rows go into a fresh DataSet that
 * replaces the DataSource. Otherwise the rows that do not match are removed from the grid itself.
 * An empty text restores the full data and OnFilter is raised after every pass.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace LORDELIX.Opus.Nucleus.Controls
{
    public class ucFilter : System.Windows.Forms.UserControl
    {
		public delegate void OnFilterDelegate(object sender, EventArgs e);
		public event OnFilterDelegate OnFilter;

		/// <summary>
		/// The target grid; every filter pass returns at once while this is null.
		/// </summary>
		private System.Windows.Forms.DataGridView _grid = null;
		private string _column = null;
		/// <summary>
		/// The DataSource the grid had at the moment _Grid was assigned, so the grid must be bound
		/// before that assignment; FilterWithDataSource casts it to DataSet, and an empty filter
		/// reassigns it.
		/// </summary>
		private object _orgDataSource = null;
		private bool _onlyVisibleColumns = false;
		private bool _overAllColumns = true;
		/// <summary>
		/// Index into the DataSet's Tables; only FilterWithDataSource reads it.
		/// </summary>
		private int _tableNumber = 0;
		/// <summary>
		/// Cell index used to match rows when an unbound grid is restored; -1 turns that matching
		/// off.
		/// </summary>
		private int _keyColumn = -1;

		/// <summary>
		/// Full copy of an unbound grid's columns and rows, taken on the first click and dropped
		/// when a new grid is assigned; an empty filter rebuilds the grid from it.
		/// </summary>
		private System.Windows.Forms.DataGridView dgv;
		/// <summary>
		/// Scratch grid that holds the currently shown rows during a keyed restore; it is reused
		/// across clicks.
		/// </summary>
		private System.Windows.Forms.DataGridView tmpdgv;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox gbFilter;
		private System.Windows.Forms.Button btnFilter;
		private System.Windows.Forms.TextBox txtFilter;
		private System.Windows.Forms.Label lblFilter;

        public ucFilter()
        {
			InitializeComponent();
		}

		private void ucFilter_Resize(object sender, System.EventArgs e)
		{
			// With the designer sizes and Width 586: the group box becomes 583, the button Left
			// 583-5-75=503, the text Left 6+36+5=47, and the text width 586-47-75-20=444.
			gbFilter.Width = this.Width - 3 ;
			btnFilter.Left  = gbFilter.Width - 5 - btnFilter.Width;
			txtFilter.Left = lblFilter.Left + lblFilter.Width + 5;
			txtFilter.Width = this.Width - txtFilter.Left - btnFilter.Width - 20;
		}	


		#region "Eigenschaften"
		/// <summary>
		/// Text des Buttons
		/// </summary>
		[System.ComponentModel.Description("Der Text des Buttons in diesem Steuerelement.")]
		public string _ButtonText
		{
			get { return this.btnFilter.Text;}
			set { this.btnFilter.Text = value; }
		}
		/// <summary>
		/// Tag des Buttons
		/// </summary>
		[System.ComponentModel.Description("Das Tag-Objekt des Buttons in diesem Steuerelement.")]
		public object _ButtonTag
		{
			get { return this.btnFilter.Tag;}
			set { this.btnFilter.Tag = value; }
		}
		/// <summary>
		/// Text des Labels
		/// </summary>
		[System.ComponentModel.Description("Der Text des Label in diesem Steuerelement.")]
		public string _LabelText
		{
			get { return this.lblFilter.Text;}
			set { this.lblFilter.Text = value; }
		}
		/// <summary>
		/// Tag des Labels
		/// </summary>
		[System.ComponentModel.Description("Das Tag-Objekt des Labels in diesem Steuerelement.")]
		public object _LabelTag
		{
			get { return this.lblFilter.Tag;}
			set { this.lblFilter.Tag = value; }
		}
		/// <summary>
		/// Grid
		/// </summary>
		[System.ComponentModel.Description("Das DataGridView, an dem dieses Steuerelement gebunden werden soll.")]
		public System.Windows.Forms.DataGridView _Grid
		{	
			get { return this._grid; }
			set { 
				this._grid = value;
				try
				{
					// If value is null, reading DataSource throws, and the catch leaves
					// _orgDataSource and dgv unchanged.
					this._orgDataSource = _grid.DataSource;
					this.dgv = null;
				}
				catch{}
			}
		}
		/// <summary>
		/// Nummer der Datatable, sofern einen DataSource vorhanden ist.
		/// 
		/// </summary>
		[System.ComponentModel.Description("Index der an dem DataGridView gebundenen Tabelle.")]
		public int _TableNumber
		{	
			get { return this._tableNumber; }
			set { this._tableNumber = value; }
		}
		/// <summary>
		/// Flag ob der Filter über alle Spalten laufen soll
		/// </summary>
		[System.ComponentModel.Description("Flag, ob der Filter über alle Spalten laufen soll.")]
		public bool _FilterOverAllColumns
		{	
			get { return this._overAllColumns; }
			set { this._overAllColumns = value; }
		}
		/// <summary>
		/// Spaltenname, nur wirksam wenn _FilterOverAllColumns == false
		/// </summary>
		[System.ComponentModel.Description("Name der Spalte, in der das Filterkriterium greifen soll. Nur wirksam, wenn 'FilterOverAllColumns' auf 'False' steht.")]
		public string _Columname
		{	
			get { return this._column; }
			set { this._column = value; }
		}
		/// <summary>
		/// Originales DataSource-Objekt
		/// </summary>
		[System.ComponentModel.Description("Originales DataSource-Objekt des DataGridViews. Kann nur gelesen werden.")]
		public object _OrgGridSource
		{	
			get { return this._orgDataSource; }
		}
		/// <summary>
		/// Nur sichtbaren Spalten des DataGridView durchsuchen
		/// </summary>
		[System.ComponentModel.Description("Flag, ob der Filter nur in den sichtbaren Spalten greifen soll.")]
		public bool  _OnlyVisibleColumns
		{	
			get { return this._onlyVisibleColumns; }
			set { this._onlyVisibleColumns = value; }
		}

		/// <summary>
		/// Die Textbox
		/// </summary>
		public string _Text
		{	
			get { return this.txtFilter.Text; }
			// Pumps pending window messages right after the text changes.
			set { this.txtFilter.Text = value; Application.DoEvents();}
		}

		/// <summary>
		/// Keyspalte
		/// </summary>
		public int _KeyColumn
		{
			get { return this._keyColumn; }
			set { this._keyColumn = value; }
		}

		public Image _FilterImage
		{
			get { return btnFilter.Image; }
			set { this.btnFilter.Image = value; }
		}
		#endregion
		
		//#########################


		/// <summary>
		/// Filterungsmethode
		/// </summary>
		private void btnFilter_Click(object sender, System.EventArgs e)
		{
			if(this._grid == null)
				return;
			// The snapshot is taken before any rows are removed, so it holds the unfiltered rows;
			// it is taken only once per assigned grid.
			if (this._grid.DataSource == null && this.dgv == null)
			{
				dgv = new System.Windows.Forms.DataGridView();
				// Without this the copy would gain an empty placeholder row.
				dgv.AllowUserToAddRows = false;
				//Spalten klonen
				foreach (System.Windows.Forms.DataGridViewColumn dc in this._grid.Columns)
				{
					dgv.Columns.Add((System.Windows.Forms.DataGridViewColumn)dc.Clone());
				}

				//Zeilenkopieren
				foreach (System.Windows.Forms.DataGridViewRow dr in this._grid.Rows)
				{
					object []rowdata = new object[this._grid.Columns.Count];
					for (int i = 0; i < this._grid.Columns.Count; i++)
					{
						rowdata[i] = dr.Cells[i].Value;
					}

					dgv.Rows.Add(rowdata);
				}
			}
			
			// An empty text means restore rather than filter.
			if((this.txtFilter.Text == null) ||(this.txtFilter.Text.Length == 0))
			{
				// A null _orgDataSource means the grid was unbound when assigned, so the dgv
				// snapshot is the source for the restore.
				if(this._orgDataSource == null)
				{
					if(this.dgv != null)
					{
						if(this.tmpdgv != null)
						{
							this.tmpdgv.Rows.Clear();
							this.tmpdgv.Columns.Clear();
						}
						else
						{
							this.tmpdgv = new System.Windows.Forms.DataGridView();
						}
						bool inserted = false;
						// Copies the rows shown now, possibly edited, so they can replace their
						// snapshot counterparts below.
						if(this._keyColumn != -1)
						{
							//Spalten klonen
							foreach(System.Windows.Forms.DataGridViewColumn dc in this._grid.Columns)
							{
								this.tmpdgv.Columns.Add((System.Windows.Forms.DataGridViewColumn)dc.Clone());
							}
							//Zeilenkopieren
							foreach(System.Windows.Forms.DataGridViewRow dr in this._grid.Rows)
							{
								object []rowdata = new object[this.tmpdgv.Columns.Count];
								for (int i = 0; i < this.tmpdgv.Columns.Count; i++)
								{
									rowdata[i] = dr.Cells[i].Value;
								}

								this.tmpdgv.Rows.Add(rowdata);
							}
						}

						// The grid is cleared completely and rebuilt from the snapshot's columns
						// and rows.
						this._grid.Rows.Clear();
						this._grid.Columns.Clear();
						//Spalten klonen
						foreach (System.Windows.Forms.DataGridViewColumn dc in this.dgv.Columns)
						{
							this._grid.Columns.Add((System.Windows.Forms.DataGridViewColumn)dc.Clone());
						}

						//Zeilenkopieren
						foreach (System.Windows.Forms.DataGridViewRow dr in this.dgv.Rows)
						{
							inserted = false;
							if(this._keyColumn != -1)
							{
								foreach (System.Windows.Forms.DataGridViewRow dr1 in this.tmpdgv.Rows)
								{
									// The key cells are compared with the object == operator; the
									// first tmpdgv row that passes this test is added in place of
									// the snapshot row.
									if(dr1.Cells[this._keyColumn].Value == dr.Cells[this._keyColumn].Value)
									{
										object []rowdata = new object[this.tmpdgv.Columns.Count];
										for (int i = 0; i < this.tmpdgv.Columns.Count; i++)
										{
											rowdata[i] = dr1.Cells[i].Value;
										}
										this._grid.Rows.Add(rowdata);
										inserted = true;
										break;
									}
								}
								// A snapshot row with no counterpart among the shown rows, such as
								// one that was filtered out, is added with its snapshot values.
								if(!inserted)
								{
									object []rowdata = new object[this.dgv.Columns.Count];
									for (int i = 0; i < this.dgv.Columns.Count; i++)
									{
										rowdata[i] = dr.Cells[i].Value;
									}
									this._grid.Rows.Add(rowdata);
								}
							}else
							{
								object []rowdata = new object[this.dgv.Columns.Count];
								for (int i = 0; i < this.dgv.Columns.Count; i++)
								{
									rowdata[i] = dr.Cells[i].Value;
								}

								this._grid.Rows.Add(rowdata);
							}
						}
					}
					// The event is raised here even when no snapshot exists and nothing was
					// restored.
					if(this.OnFilter != null)
						this.OnFilter(this, new EventArgs());
					return;
				}
				//########################
				try
				{
					// Any exception from rebinding the original source is swallowed, and the event
					// is still raised.
					this._grid.DataSource = this._orgDataSource;
				}
				catch{}

				if(this.OnFilter != null)
					this.OnFilter(this, new EventArgs());
				return;
			}

			//Wenn ein DataSource vorhanden ist
			if(_grid.DataSource != null)
				FilterWithDataSource();
			else
				FilterWithOutDataSource();

			// Only the filter paths reach this point, after the bound or unbound filter has run.
			if(this.OnFilter != null)
				this.OnFilter(this, new EventArgs());
		}
		//#########################

		/// <summary>
		/// Erstellt einen neuen DataSource und setzt diesen erneut in das DataGridView
		/// </summary>
		private void FilterWithDataSource()
		{
			bool insert = false;
			string filterstring = txtFilter.Text.ToLower();
			DataSet ds = new DataSet();			
			// Throws if _orgDataSource is null or not a DataSet, for example when the DataSource
			// was bound only after _Grid was set.
			DataSet originalData = (DataSet)_orgDataSource;
			//erstellen der neuen Tabelle
			DataRow row;
			// Each pass rebuilds the result from the original table, so a new filter never narrows
			// an earlier one.
			DataTable dt = new DataTable(originalData.Tables[_tableNumber].TableName);
			//Spalten dem neuen DataSource hinzufügen
			foreach(DataColumn dc in originalData.Tables[_tableNumber].Columns)
			{
				// Only names and data types are copied; constraints and keys are not.
				dt.Columns.Add(dc.ColumnName, dc.DataType);			
			}

			//Über die einzelnen Reihen iterieren
			foreach(DataRow dr in originalData.Tables[_tableNumber].Rows)
			{
				insert = false;
				if(this._overAllColumns)
				{
					foreach(DataColumn dc in originalData.Tables[_tableNumber].Columns)
					{
						//Die ausgeblendeten Spalten ausblenden
						if((!_onlyVisibleColumns) ||(_grid.Columns[dc.ColumnName].Visible == true))
						{
							try
							{
								// Example: filter "aB" and cell "XAbY" become "ab" and "xaby", and
								// IndexOf returns 1, so the row is kept. Errors from lookups are
								// swallowed and leave that cell unmatched.
								if(dr[dc.ColumnName].ToString().ToLower().IndexOf(filterstring) != -1)
								{
									insert = true;
									break;	//ein Gefunden reicht ja schon
								}
							}
							catch{}
						}
					}
					if(insert)
					{
						row = dt.NewRow();
						foreach(DataColumn dc in originalData.Tables[_tableNumber].Columns)
						{
							row[dc.ColumnName] = dr[dc.ColumnName];
						}
						dt.Rows.Add(row);
					}
				}else
				{
					// With no column name, the row loop stops at the first row, so the grid gets
					// an empty table.
					if(_column == null || _column.Length == 0)
						break;

					try
					{
						// Any exception, for example from a column name missing in the table, is
						// swallowed and the row is left out.
						if(dr[_column].ToString().ToLower().IndexOf(filterstring) != -1)
						{
							row = dt.NewRow();
							foreach (DataColumn dc in originalData.Tables[_tableNumber].Columns)
							{
								row[dc.ColumnName] = dr[dc.ColumnName];
							}
							dt.Rows.Add(row);
						}
					}
					catch{}
				}
			}
			ds.Tables.Add(dt);
			// The grid now shows the new DataSet; _orgDataSource still holds the original for the
			// restore.
			this._grid.DataSource = ds;
		}

		//#########################

		/// <summary>
		/// Filtern wenn kein DataSource vohanden ist
		/// </summary>
		private void FilterWithOutDataSource()
		{
			// Filters the current rows in place, so successive filters narrow the result: "a" then
			// "b" leaves rows that contain both.
			string filterstring = this.txtFilter.Text.ToLower();
			bool bfound = false;
			ArrayList removerows = new ArrayList();
			DataGridViewColumn gridcolumn = null;
			
			//Spalte ermitteln
			if (!this._overAllColumns)
			{
				// Looked up by name in the grid's columns; only used when searching a single
				// column.
				gridcolumn = this._grid.Columns[this._column];
			}

			//Über die einzelnen Datensätze iterieren
			foreach (DataGridViewRow dr in this._grid.Rows)
			{
				// The placeholder row for new entries is never tested or removed.
				if (dr.IsNewRow)
					continue;
				bfound = false;
				if (this._overAllColumns)
				{
					//über alle Spalten
					foreach(DataGridViewColumn dgvc in this._grid.Columns)
					{
						//Die ausgeblendeten Spalten ausblenden und alle anderen Steuerelemente als Textvergleiche
						if((dgvc.GetType() == typeof (DataGridViewTextBoxColumn)) && ((!this._onlyVisibleColumns) || (dgvc.Visible == true)))
						{
							try
							{
								// Only columns whose exact type is DataGridViewTextBoxColumn are
								// searched. A null cell value throws inside the try and counts as
								// no match.
								if(dr.Cells[dgvc.Index].Value.ToString().ToLower().IndexOf(filterstring) != -1)
								{
									bfound = true;
									break;	//ein Gefunden reicht ja schon
								}
							}
							catch{}
						}
					}
					//nicht enthalten
					if(!bfound)
						removerows.Add(dr.Index);
				}
				else
				{
					// With no column name, the loop stops at the first real row, so no rows are
					// removed.
					if(this._column == null || this._column.Length == 0)
						break;

					//nur in einer Spalte
					try
					{
						// As above, a null cell or a failed lookup counts as no match.
						if(dr.Cells[gridcolumn.Index].Value.ToString().ToLower().IndexOf(filterstring) != -1)
						{
							bfound = true;
						}
					}
					catch{}
					//nicht enthalten
					if(!bfound)
						removerows.Add(dr.Index);
				}
			}
			//die nicht enthaltenen Reihen entfernen
			for (int i = removerows.Count - 1; i >= 0 ; i--)
			{
				// Indices were collected in ascending order, so removing from the end keeps the
				// indices still pending valid.
				_grid.Rows.Remove( _grid.Rows[ (int)removerows[i]]);
			}
			removerows.Clear();			
			
			//Garbage Collection aufrufen und explizit warten, bis das Evt ausgeführt worden ist
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}
		//#########################



		private void txtFilter_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Releasing Enter in the text box runs the same filter as the button.
			if((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Return))
				btnFilter_Click(this, new EventArgs());
		}


		/// <summary>
		/// Filter manuell auslösen
		/// </summary>
		public void  Filter()
		{
			// Runs the same path as a button click, so it needs _Grid set and raises OnFilter.
			btnFilter_Click(this, new EventArgs());
		}




		#region Vom Komponenten-Designer generierter Code
	
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Vom Komponenten-Designer generierter Code
	
		/// <summary>
		/// Builds the child controls and wires Click, KeyUp and Resize to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbFilter = new System.Windows.Forms.GroupBox();
			this.btnFilter = new System.Windows.Forms.Button();
			this.txtFilter = new System.Windows.Forms.TextBox();
			this.lblFilter = new System.Windows.Forms.Label();
			this.gbFilter.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbFilter
			// 
			this.gbFilter.Controls.Add(this.btnFilter);
			this.gbFilter.Controls.Add(this.txtFilter);
			this.gbFilter.Controls.Add(this.lblFilter);
			this.gbFilter.Location = new System.Drawing.Point(3, 0);
			this.gbFilter.Name = "gbFilter";
			this.gbFilter.Size = new System.Drawing.Size(577, 38);
			this.gbFilter.TabIndex = 0;
			this.gbFilter.TabStop = false;
			// 
			// btnFilter
			// 
			this.btnFilter.AutoSize = true;
			this.btnFilter.Location = new System.Drawing.Point(494, 10);
			this.btnFilter.Name = "btnFilter";
			this.btnFilter.Size = new System.Drawing.Size(75, 23);
			this.btnFilter.TabIndex = 2;
			this.btnFilter.Text = "Filtern";
			this.btnFilter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnFilter.UseVisualStyleBackColor = true;
			this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
			// 
			// txtFilter
			// 
			this.txtFilter.Location = new System.Drawing.Point(48, 12);
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.Size = new System.Drawing.Size(440, 20);
			this.txtFilter.TabIndex = 1;
			this.txtFilter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyUp);
			// 
			// lblFilter
			// 
			this.lblFilter.AutoSize = true;
			this.lblFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFilter.Location = new System.Drawing.Point(6, 15);
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.Size = new System.Drawing.Size(36, 13);
			this.lblFilter.TabIndex = 0;
			this.lblFilter.Text = "Text:";
			// 
			// ucFilter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbFilter);
			this.Name = "ucFilter";
			this.Size = new System.Drawing.Size(586, 43);
			this.Resize += new System.EventHandler(this.ucFilter_Resize);
			this.gbFilter.ResumeLayout(false);
			this.gbFilter.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

	

	}
}
//#########################
