/*
 * A ToolStrip subclass bound to a SourceGrid.Grid that offers a text search, a row filter
 * combining search text with an optional per-column extended filter, export to HTML, CSV or image,
 * and captions that change with the language. The default buttons exist only after
 * DefaultItems_Add runs, usually through ShowDefaultItems, and every handler works on the grid
 * held in dgvData, so Grid should be set before a button is used. Filtering hides data rows by
 * setting Row.Visible to false, and ResetFilter shows them all again. Both write row counts to an
 * optional SourceGridFilterDetailView and then raise OnFilter. Captions come from a Hashtable
 * keyed by each control's or item's Tag, and the key itself is used when no entry exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;

using SourceGrid;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Controllers;

namespace LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar
{
	#region Public-Classe

	/// <summary>
	/// Dieses Control ist eine ToolBar, welche die grundlegenden Funktionen eines SourceGrids wie Suchen, Filtern und Exportieren ermöglicht.
	/// </summary>
    [Description("Dieses Control ist eine ToolBar, welche die grundlegenden Funktionen eines SourceGrids wie Suchen, Filtern und Exportieren ermöglicht.")]
	public class SourceGridToolBar : System.Windows.Forms.ToolStrip
	{	
		#region fields
		
		#region internal
		/// <summary>
		/// Base name handed to ExportData. The export handlers read it at click time and fall back
		/// to a timestamp when it is null or empty.
		/// </summary>
		private string						_exportFileName	= null;
		/// <summary>
		/// Grid that search, filter, reset and export operate on. Filter, Search and
		/// tsExpandedFilter_Set_Click test it for null before use.
		/// </summary>
		private SourceGrid.Grid				dgvData;
		/// <summary>
		/// Holds the extended filter's column conditions. It stays null until assigned through the
		/// ExtendedFilter property, and the reset menu item sets it back to null.
		/// </summary>
		private ExtendedFilter				_extendedFilter				= null;
		private bool						_showDefaultItems			= false;
		/// <summary>
		/// Optional view that receives the data, filtered and shown row counts.
		/// </summary>
		private SourceGridFilterDetailView	_filterDetailView			= null;
		#endregion internal

		#region private
		/// <summary>
		/// Maps a Tag key to display text for GetLanguageText.
		/// </summary>
		private Hashtable				languageTexts;
		/// <summary>
		/// Multicast delegate behind the OnFilter event.
		/// </summary>
		private OnFilterDelegate		_onFilter;
		#endregion private
		#endregion fields
	
		#region UI-Elemente
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private IContainer				components = null;
		
		/// <summary>
		/// These fields stay null until DefaultItems_Add runs, and each run replaces them with new
		/// instances.
		/// </summary>
		private ToolStripSplitButton	tsExport;
		private ToolStripMenuItem		tsE_HTML;
		private ToolStripMenuItem		tsE_CSV;
		private ToolStripMenuItem		tsE_Image;
		private ToolStripSeparator		toolStripSeparator1;
		private ToolStripLabel			tslblSearch;
		private ToolStripTextBox		tstxtSearch;
		private ToolStripButton			tsbtnSearch;
		private ToolStripButton			tsSimpleFilter;
		private ToolStripSeparator		toolStripSeparator2;
		private ToolStripDropDownButton tsExpandedFilter;
		private ToolStripMenuItem		tsExpandedFilter_Set;
		private ToolStripMenuItem		tsExpandedFilter_Reset;
		#endregion UI-Elemente
		
		#region events
		/// <summary>
		/// OnFilter fires at the end of tsSimpleFilter_Click and ResetFilter, after row visibility
		/// and counts are written and before grid layout is resumed.
		/// </summary>
		public event OnFilterDelegate OnFilter
		{
			add { _onFilter += value; }
			remove { _onFilter -= value; }
		}
		#endregion events

		#region constructor
		/// <summary>
		/// InitializeComponent is empty, so the toolbar starts with no items.
		/// </summary>
		public SourceGridToolBar()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}
		#endregion constructor

		#region properties
		#region public
        [Description("Das SourceGrid, an dem diese ToolBar gebunden ist.")]
        public SourceGrid.Grid Grid
		{
			get
			{
				return this.dgvData;
			}
			set
			{
				// Setting the grid does not touch row visibility. It only seeds the detail view
				// counts as if nothing were filtered.
				this.dgvData = value;

				if (this.dgvData != null)
				{
					if (this._filterDetailView != null)
					{
						// The count covers data rows only: Rows.Count minus FixedRows. For
						// example, 11 rows with 1 fixed row give "10", passed here in string form.
						this._filterDetailView.CountData_Value	= Convert.ToString(dgvData.Rows.Count - dgvData.FixedRows);
						this._filterDetailView.CountFilter_Value	= 0;
						// The shown count copies the data count; rows already hidden in the new
						// grid are not checked.
						this._filterDetailView.CountView_Value	= this._filterDetailView.CountData_Value;
					}
				}
				else if (this._filterDetailView != null)
				{
					// With no grid, all three counts are set to zero.
					this._filterDetailView.CountData_Value	= 0;
					this._filterDetailView.CountFilter_Value	= 0;
					this._filterDetailView.CountView_Value	= 0;
				}
			}
		}
		
		/// <summary>
		/// Der Name der Datei, welche bei einem Export erzeugt werden soll.
		/// </summary>
        [Description("Der Name der Datei, welche bei einem Export erzeugt werden soll.")]
        public string ExportName
		{
			// Read by each export handler when it is clicked, so a change applies to the next
			// export.
			get
			{
				return this._exportFileName;
			}
			set 
			{
				this._exportFileName = value;
			}
		}
		
		/// <summary>
		/// Setzt die Quelle für die Sprachabhängigen Texte.
		/// </summary>
		[Description("Setzt die Quelle für die Sprachabhängigen Texte.")]
		public Hashtable LanguageTexts
		{
			set
			{
				// Only stores the table. Captions change when SetLanguageTexts() is called
				// afterwards.
				this.languageTexts = value;
			}
		}
		#endregion public

		#region internal
		/// <summary>
		/// Der erweiterte Filter dieses SourceGridToolbar.
		/// Sollte er noch nicht initialisiert sein, so ist er [NULL]
		/// </summary>
		[Description("Der erweiterte Filter dieses SourceGridToolbar. Sollte er noch nicht initialisiert sein, so ist er [NULL]")]
		internal ExtendedFilter ExtendedFilter
		{
			get
			{
				// tsSimpleFilter_Click applies this filter only when it is non-null and holds at
				// least one column.
				return this._extendedFilter;
			}
			set 
			{
				this._extendedFilter = value;
			}
		}
		#endregion internal

		#region UI-Elemente
		/// <summary>
		/// Dies ist der Button zum Exportieren des SourceGrids.
		/// </summary>
		[Description("Dies ist der Button zum Exportieren des SourceGrids.")]
        public ToolStripSplitButton Button_Export
		{
			get
			{
				// Assigning through these UI properties only replaces the field and does not add
				// the item to Items. ShowDefaultItems and DefaultItems_Remove act on whatever the
				// fields hold at that moment.
				return this.tsExport;
			}
			set 
			{
				this.tsExport = value;
			}
		}
		
		/// <summary>
		/// Dieses Label ist das Label vor dem Textfeld für die Such- und Filtereingabe.
		/// </summary>
		[Description("Dieses Label ist das Label vor dem Textfeld für die Such- und Filtereingabe.")]
		public ToolStripLabel Label_SearchText
		{
			get
			{
				return this.tslblSearch;
			}
			set 
			{
				this.tslblSearch = value;
			}
		}
		
		/// <summary>
		/// Dies ist der Button zum Suchen der Eingabe im SourceGrid.
		/// </summary>
		[Description("Dies ist der Button zum Suchen der Eingabe im SourceGrid.")]
		public ToolStripButton Button_Search
		{
			get
			{
				return this.tsbtnSearch;
			}
			set 
			{
				this.tsbtnSearch = value;
			}
		}
		
		/// <summary>
		/// Dies ist der Button zum Filtern der Werte im SourceGrid.
		/// </summary>
		[Description("Dies ist der Button zum Filtern der Werte im SourceGrid.")]
		public ToolStripButton Button_Filter
		{
			get
			{
				return this.tsSimpleFilter;
			}
			set 
			{
				this.tsSimpleFilter = value;
			}
		}
		
		/// <summary>
		/// Dies ist das Textfeld zur Eingabe des zu suchenden / filternden Wertes im SourceGrid. 
		/// </summary>
		[Description("Dies ist das Textfeld zur Eingabe des zu suchenden / filternden Wertes im SourceGrid.")]
		public ToolStripTextBox TextField_Search
		{
			get
			{
				return this.tstxtSearch;
			}
			set 
			{
				this.tstxtSearch = value;
			}
		}
		
		public ToolStripDropDownButton Button_ExtendedFilter
		{
			get
			{
				return this.tsExpandedFilter;	
			}
			set
			{
				this.tsExpandedFilter = value;
			}
		}
		
		public ToolStripSeparator Sepperator1
		{
			get
			{
				return this.toolStripSeparator1;
			}
			set
			{
				this.toolStripSeparator1 = value;
			}
		}
		
		public ToolStripSeparator Sepperator2
		{
			get
			{
				return this.toolStripSeparator2;
			}
			set
			{
				this.toolStripSeparator2 = value;
			}
		}
		
		/// <summary>
		/// Flag, ob die Standart-Elemente angezeigt werden sollen.
		/// </summary>
		[Description("Flag, ob die Standart-Elemente angezeigt werden sollen.")]
		public bool ShowDefaultItems
		{
			get
			{
				return this._showDefaultItems;
			}
			set 
			{
				// The flag is stored before the checks below, so the getter reports the requested
				// state even when nothing is added or removed.
				this._showDefaultItems = value;
				
				// existed records whether the current tsExport is in Items. Repeated true
				// assignments therefore do not add a second set, and false removes items only when
				// they are present.
				bool existed = false;
				
				if (this._showDefaultItems)
				{
					if (this.tsExport != null)
					{
						foreach (ToolStripItem item in this.Items)
						{
							if (item == this.tsExport)
							{
								existed = true;
								break;
							}
						}

						if (!existed)
						{
							this.DefaultItems_Add();
						}
					}
					else
					{
						// With tsExport still null, the items were never created, so they are
						// created and added now.
						this.DefaultItems_Add();
					}
				}
				else
				{
					// Removal is keyed on tsExport alone: if it is null or not in Items, no item
					// is removed.
					if (this.tsExport != null)
					{
						foreach (ToolStripItem item in this.Items)
						{
							if (item == this.tsExport)
							{
								existed = true;
								break;
							}
						}
						if (existed)
						{
							this.DefaultItems_Remove();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Control zum Anzeigen der gefilterten Datensätze.
		/// </summary>
		[Description("Control zum Anzeigen der gefilterten Datensätze.")]
		public SourceGridFilterDetailView FilterDetailView
		{
			get
			{
				return this._filterDetailView;
			}
			set 
			{
				// Setting the view fills no counts. They are written by the Grid setter, the
				// filter and reset methods, and ResetFilterDetailView.
				this._filterDetailView = value;
			}
		}
		#endregion UI-Elemente
		#endregion properties
		
		#region fuctions
		#region protected	
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			base.OnPaint (pe);
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion protected	

		#region private
		private void InitializeComponent()
		{
		}
		#endregion private

		#region public
		/// <summary>
		/// Each call creates a fresh set of default items and appends them to Items in display
		/// order: export, separator, label, text box, search, filter, separator, extended filter.
		/// Images are read from the class resource manager under "&lt;Name&gt;.Image" keys. A
		/// second call without a removal appends another set and repoints the fields to the newest
		/// one.
		/// </summary>
		public void DefaultItems_Add()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SourceGridToolBar));
			this.tsExport = new System.Windows.Forms.ToolStripSplitButton();
			this.tsE_HTML = new System.Windows.Forms.ToolStripMenuItem();
			this.tsE_CSV = new System.Windows.Forms.ToolStripMenuItem();
			this.tsE_Image = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tslblSearch = new System.Windows.Forms.ToolStripLabel();
			this.tstxtSearch = new System.Windows.Forms.ToolStripTextBox();
			this.tsbtnSearch = new System.Windows.Forms.ToolStripButton();
			this.tsSimpleFilter = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsExpandedFilter = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsExpandedFilter_Set = new System.Windows.Forms.ToolStripMenuItem();
			this.tsExpandedFilter_Reset = new System.Windows.Forms.ToolStripMenuItem();
			
			// Layout stays suspended while the items are configured and is applied once by
			// ResumeLayout(false) and PerformLayout at the end.
			this.SuspendLayout();
			
			// 
			// SourceGridToolBar
			// 
			this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.tsExport, this.toolStripSeparator1, this.tslblSearch, this.tstxtSearch, this.tsbtnSearch, this.tsSimpleFilter, this.toolStripSeparator2, this.tsExpandedFilter});
			
			// 
			// tsExport
			// 
			this.tsExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {this.tsE_HTML, this.tsE_CSV, this.tsE_Image});
			this.tsExport.Image = ((System.Drawing.Image)(resources.GetObject("tsExport.Image")));
			this.tsExport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsExport.Name = "tsExport";
			this.tsExport.Size = new System.Drawing.Size(71, 22);
			// The Tag is the key SetLanguageTexts looks up. Once that runs, Text is replaced by
			// the table entry, or by the key itself when the table is empty or lacks it.
			this.tsExport.Tag = "export_t";
			this.tsExport.Text = "Export";
			this.tsExport.ToolTipText = "Export der Tabelle in andere Formate";
			
			//
			// tsE_HTML
			// 
			this.tsE_HTML.Image = ((System.Drawing.Image)(resources.GetObject("tsE_HTML.Image")));
			this.tsE_HTML.Name = "tsE_HTML";
			this.tsE_HTML.Size = new System.Drawing.Size(140, 22);
			this.tsE_HTML.Tag = "file_html_t";
			this.tsE_HTML.Text = "HTML-Datei";
			this.tsE_HTML.Click += new System.EventHandler(this.tsE_HTML_Click);
			
			// 
			// tsE_CSV
			// 
			this.tsE_CSV.Image = ((System.Drawing.Image)(resources.GetObject("tsE_CSV.Image")));
			this.tsE_CSV.Name = "tsE_CSV";
			this.tsE_CSV.Size = new System.Drawing.Size(140, 22);
			this.tsE_CSV.Tag = "file_csv_t";
			this.tsE_CSV.Text = "CSV-Datei";
			this.tsE_CSV.Click += new System.EventHandler(this.tsE_CSV_Click);
			
			// 
			// tsE_Image
			// 
			this.tsE_Image.Image = ((System.Drawing.Image)(resources.GetObject("tsE_Image.Image")));
			this.tsE_Image.Name = "tsE_Image";
			this.tsE_Image.Size = new System.Drawing.Size(140, 22);
			this.tsE_Image.Tag = "file_image_t";
			this.tsE_Image.Text = "Bild-Datei";
			this.tsE_Image.Click += new System.EventHandler(this.tsE_Image_Click);
			
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tslblSearch
			// 
			this.tslblSearch.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.tslblSearch.Name = "tslblSearch";
			this.tslblSearch.Size = new System.Drawing.Size(36, 22);
			this.tslblSearch.Tag = "text";
			this.tslblSearch.Text = "Text:";
			// 
			// tstxtSearch
			// 
			this.tstxtSearch.Name = "tstxtSearch";
			// Keeps the width below: Mono lays the box out at its current width, which drops to 0 while it does not fit.
			this.tstxtSearch.TextBox.MinimumSize = new System.Drawing.Size(200, 0);
			this.tstxtSearch.Size = new System.Drawing.Size(200, 25);
			// Pressing Enter in the box runs the same code as the search button.
			this.tstxtSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tstxtSearch_KeyUp);
			// 
			// tsbtnSearch
			// 
			this.tsbtnSearch.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnSearch.Image")));
			this.tsbtnSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbtnSearch.Name = "tsbtnSearch";
			this.tsbtnSearch.Size = new System.Drawing.Size(62, 22);
			this.tsbtnSearch.Tag = "search_t";
			this.tsbtnSearch.Text = "Suchen";
			this.tsbtnSearch.ToolTipText = "Sucht den eingegebenen Text in allen Zellen der Tabelle.";
			this.tsbtnSearch.Click += new System.EventHandler(this.tsbtnSearch_Click);
			// 
			// tsSimpleFilter
			// 
			this.tsSimpleFilter.Image = ((System.Drawing.Image)(resources.GetObject("tsSimpleFilter.Image")));
			this.tsSimpleFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsSimpleFilter.Name = "tsSimpleFilter";
			this.tsSimpleFilter.Size = new System.Drawing.Size(57, 22);
			this.tsSimpleFilter.Tag = "filter_t";
			this.tsSimpleFilter.Text = "Filtern";
			this.tsSimpleFilter.ToolTipText = "Filtert alle Zeilen der Tabelle heraus, in welchen der angegebene Text nicht vorkommt.";
			this.tsSimpleFilter.Click += new System.EventHandler(this.tsSimpleFilter_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// tsExpandedFilter
			// 
			this.tsExpandedFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {this.tsExpandedFilter_Set, this.tsExpandedFilter_Reset});
			this.tsExpandedFilter.Image = ((System.Drawing.Image)(resources.GetObject("tsExpandedFilter.Image")));
			this.tsExpandedFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsExpandedFilter.Name = "tsExpandedFilter";
			this.tsExpandedFilter.Size = new System.Drawing.Size(117, 22);
			this.tsExpandedFilter.Tag = "extended_filter_t";
			// This drop-down button has no Click handler of its own; only its two menu entries do.
			this.tsExpandedFilter.Text = "Erweiterter Filter";
			// 
			// tsExpandedFilter_Set
			// 
			this.tsExpandedFilter_Set.Image = ((System.Drawing.Image)(resources.GetObject("tsExpandedFilter_Set.Image")));
			this.tsExpandedFilter_Set.Name = "tsExpandedFilter_Set";
			this.tsExpandedFilter_Set.Size = new System.Drawing.Size(152, 22);
			this.tsExpandedFilter_Set.Tag = "set_t";
			this.tsExpandedFilter_Set.Text = "Einrichten";
			this.tsExpandedFilter_Set.Click += new System.EventHandler(this.tsExpandedFilter_Set_Click);
			// 
			// tsExpandedFilter_Reset
			// 
			this.tsExpandedFilter_Reset.Image = ((System.Drawing.Image)(resources.GetObject("tsExpandedFilter_Reset.Image")));
			this.tsExpandedFilter_Reset.Name = "tsExpandedFilter_Reset";
			this.tsExpandedFilter_Reset.Size = new System.Drawing.Size(152, 22);
			this.tsExpandedFilter_Reset.Tag = "reset_t";
			this.tsExpandedFilter_Reset.Text = "Zurücksetzen";
			this.tsExpandedFilter_Reset.Click += new System.EventHandler(this.tsExpandedFilter_Reset_Click);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		/// <summary>
		/// Each removal sits in its own try, so a failing call does not stop the rest. Menu entries
		/// such as tsE_Image belong to their button's DropDownItems, not to Items, so they leave
		/// together with their parent button. The fields keep their references, so
		/// ShowDefaultItems(true) afterwards finds tsExport outside Items and creates a new set.
		/// </summary>
		public void DefaultItems_Remove()
		{
			try{ this.Items.Remove(tsE_Image); }				catch {}
			try{ this.Items.Remove(tsE_CSV); }					catch {}
			try{ this.Items.Remove(tsE_HTML); }					catch {}
			try{ this.Items.Remove(tsExport); }					catch {}
			try{ this.Items.Remove(tslblSearch); }				catch {}
			try{ this.Items.Remove(tstxtSearch); }				catch {}
			try{ this.Items.Remove(tsSimpleFilter); }			catch {}
			try{ this.Items.Remove(tsbtnSearch); }				catch {}
			try{ this.Items.Remove(tsExpandedFilter_Reset); }	catch {}
			try{ this.Items.Remove(tsExpandedFilter_Set); }		catch {}
			try{ this.Items.Remove(tsExpandedFilter); }			catch {}
			try{ this.Items.Remove(toolStripSeparator1); }		catch {}
			try{ this.Items.Remove(toolStripSeparator2); }		catch {}
		}
		
		
		private void tsE_HTML_Click(object sender, System.EventArgs e)
		{
			string exportName = this._exportFileName;
			if (this._exportFileName == null || this._exportFileName.Length == 0)
			{
				// The fallback name is the local time as a 14-digit yyyyMMddHHmmss string. Clicks
				// within the same second therefore yield the same name.
				exportName = DateTime.Now.ToString("yyyyMMddHHmmss");
			}
			ExportData.ExportHTML(dgvData, exportName);
		}
		
		private void tsE_CSV_Click(object sender, System.EventArgs e)
		{
			string exportName = this._exportFileName;
			if (this._exportFileName == null || this._exportFileName.Length == 0)
			{
				exportName = DateTime.Now.ToString("yyyyMMddHHmmss");
			}
			ExportData.ExportCSV(dgvData, exportName);
		}
		
		private void tsE_Image_Click(object sender, System.EventArgs e)
		{
			string exportName = this._exportFileName;
			if (this._exportFileName == null || this._exportFileName.Length == 0)
			{
				exportName = DateTime.Now.ToString("yyyyMMddHHmmss");
			}
			ExportData.ExportIMAGE(dgvData, exportName);
		}
		
		private void tsbtnSearch_Click(object sender, System.EventArgs e)
		{
			// Start column for the search: the column after the last fixed column whose cell in
			// the first data row is a Header or RowHeader. With no such column the value stays at
			// FixedColumns, so for 2 fixed columns and no header cell the search starts at
			// column 2. A failed cell access leaves whatever value was reached.
			int iFirstColumn	= this.dgvData.FixedColumns - 1;
			string searchString	= this.tstxtSearch.Text;

			// Empty text ends the search quietly, without the no-results message.
			if (this.tstxtSearch.Text == null || this.tstxtSearch.Text.Length == 0)
				return;

			try
			{
				// Without fixed columns the search starts at column 0.
				if (this.dgvData.FixedColumns == 0)
				{
					iFirstColumn = 0;
				}
				else
				{	
					for (int i = 0; i < this.dgvData.FixedColumns; i++)
					{
						// Each fixed column is classified by its cell in row FixedRows, the first
						// data row. When several columns qualify, the last matching one sets the
						// start.
						Type type = this.dgvData[this.dgvData.FixedRows, i].GetType();

						if (type == typeof(SourceGrid.Cells.Header) || type == typeof(SourceGrid.Cells.RowHeader))
						{
							iFirstColumn = i;
						}
					}
					iFirstColumn += 1;
				}
			}
			catch 
			{
				;
			}
			
			// With an active cell, the search runs forward from just after that cell to the end of
			// the grid and then wraps to the rows above it. Repeated clicks therefore step through
			// successive matches.
			if (this.dgvData.Selection.ActivePosition.Row != -1 && this.dgvData.Selection.ActivePosition.Column != -1)
			{
				for (int iRow = this.dgvData.Selection.ActivePosition.Row; iRow < this.dgvData.Rows.Count; iRow++)
				{
					if (this.dgvData.Rows[iRow].Visible)
					{
						// On the active row, only columns to the right of the active cell are
						// checked. The rows that follow start at iFirstColumn.
						if (iRow == this.dgvData.Selection.ActivePosition.Row)
						{
							for (int iColumn = (this.dgvData.Selection.ActivePosition.Column + 1); iColumn < this.dgvData.Columns.Count; iColumn++)
							{
								if (this.dgvData.Columns[iColumn].Visible)
								{
									if (this.dgvData[iRow, iColumn].Value != null)
									{
										// The match is a case-insensitive substring test: both
										// texts are lowercased and then searched, so "Ab" matches
										// "xaBy". Focus moves the selection to the hit, and the
										// method returns.
										if (this.dgvData[iRow, iColumn].Value.ToString().ToLower().IndexOf(tstxtSearch.Text.ToLower()) != -1)
										{
											this.dgvData.Selection.Focus(new Position(iRow, iColumn), true);
											return;
										}
									}
								}
							}
						}
						else 
						{
							// Rows after the active row scan every column from iFirstColumn,
							// hidden columns included.
							for (int iColumn = iFirstColumn; iColumn < this.dgvData.Columns.Count; iColumn++)
							{
								if (this.dgvData[iRow, iColumn].Value != null)
								{
									if (this.dgvData[iRow, iColumn].Value.ToString().ToLower().IndexOf(tstxtSearch.Text.ToLower()) != -1)
									{
										this.dgvData.Selection.Focus(new Position(iRow, iColumn), true);
										return;
									}
								}
							}
						}	
					}
				}
				
				// In the wrap-around pass, rows run from the first data row up to, but not
				// including, the active row. The part of the active row left of the active cell is
				// not revisited.
				for (int iRow = this.dgvData.FixedRows; iRow < this.dgvData.Selection.ActivePosition.Row; iRow++)
				{
					if (this.dgvData.Rows[iRow].Visible)
					{
						for (int iColumn = iFirstColumn; iColumn < this.dgvData.Columns.Count; iColumn++)
						{
							if (this.dgvData.Columns[iColumn].Visible)
							{
								if (this.dgvData[iRow, iColumn].Value != null)
								{
									if (this.dgvData[iRow, iColumn].Value.ToString().ToLower().IndexOf(tstxtSearch.Text.ToLower()) != -1)
									{
										this.dgvData.Selection.Focus(new Position(iRow, iColumn), true);
										return;
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// Without an active cell, the grid is scanned from the first data row. In this
				// loop a failed cell access skips only that cell.
				for (int iRow = this.dgvData.FixedRows; iRow < this.dgvData.Rows.Count; iRow++)
				{
					if (this.dgvData.Rows[iRow].Visible)
					{
						for (int iColumn = iFirstColumn; iColumn < this.dgvData.Columns.Count; iColumn++)
						{
							if (this.dgvData.Columns[iColumn].Visible)
							{
								try
								{
									if (this.dgvData[iRow, iColumn].Value != null)
									{
										if (this.dgvData[iRow, iColumn].Value.ToString().ToLower().IndexOf(tstxtSearch.Text.ToLower()) != -1)
										{
											this.dgvData.Selection.Focus(new Position(iRow, iColumn), true);
											return;
										}
									}
								}
								catch 
								{
									;
								}
							}
						}
					}
				}
			}
			// Reached only when no checked cell matched.
			Core.Show_Information("Es wurden keine Ergebnisse gefunden.", "Keine Suchergebnisse");
		}
		
		private void tsSimpleFilter_Click(object sender, System.EventArgs e)
		{
			bool fit				= false;
			int iFirstColumn		= this.dgvData.FixedColumns - 1;
			// iCount counts only the rows hidden by this call. Rows hidden earlier are not part of
			// it.
			int iCount				= 0;

			if (this.tstxtSearch.Text == null || this.tstxtSearch.Text.Length == 0)
			{
				// Empty text first makes every data row visible and then continues. In that case
				// only the extended filter, if present, hides rows.
				ResetFilter();
			}
			
			// Grid layout is suspended during the hide passes and resumed by LayoutRefresh(true)
			// at the end.
			LayoutRefresh(false);
			try
			{
				// The start column follows the same rule as in the search. Here each fixed-column
				// check has its own try, so a failure skips only that column.
				if (this.dgvData.FixedColumns == 0)
				{
					iFirstColumn = 0;
				}
				else
				{	
					for (int i = 0; i < this.dgvData.FixedColumns; i++)
					{
						try
						{
							Type type = this.dgvData[this.dgvData.FixedRows, i].GetType();

							if (type == typeof(SourceGrid.Cells.Header) || type == typeof(SourceGrid.Cells.RowHeader))
							{
								iFirstColumn = i;
							}
						}
						catch 
						{
							;
						}
					}
					iFirstColumn += 1;
				}
			}
			catch 
			{
				;
			}
			
			// The extended filter pass runs only when the filter exists and has at least one
			// column. It inspects visible data rows and can only hide them.
			if (this._extendedFilter != null && this._extendedFilter.Columns.Count > 0)
			{
				// col is reset for each column before its lookup.
				ExtendedFilter.Column col	= null;
				object colValue = null;
				int iFilter = 0;

				for (int iRow = this.dgvData.FixedRows; iRow < this.dgvData.Rows.Count; iRow++)
				{
					if (this.dgvData.Rows[iRow].Visible)
					{
						fit = false;

						for (int iColumn = iFirstColumn; iColumn < this.dgvData.Columns.Count; iColumn++)
						{
							col = null;
							try
							{
								// The filter column is looked up first by the header text in row
								// 0, then by the translated Tag of the grid column, and if neither
								// finds one, by the column index.
								if (this.dgvData[0, iColumn].Value != null && this.dgvData[0, iColumn].Value.ToString().Length > 0)
								{
									col = this._extendedFilter.GetColumn(this.dgvData[0, iColumn].Value.ToString());
								}
								else if (this.dgvData.Columns[iColumn].Tag != null)
								{
									col = this._extendedFilter.GetColumn(GetLanguageText(this.dgvData.Columns[iColumn].Tag.ToString()));
								}
							}
							catch 
							{
								col = null;
							}
							
							if (col == null)
							{
								col = this._extendedFilter.GetColumn(iColumn);
							}

							if (col != null)
							{
								try
								{
									// Image cells are compared by their Tag, all other cells by
									// their Value.
									Type type = this.dgvData[iRow, iColumn].GetType();

									if (type == typeof(SourceGrid.Cells.Image))
									{
										colValue = this.dgvData[iRow, iColumn].Tag;
									}
									else
									{
										colValue = this.dgvData[iRow, iColumn].Value;
									}
								}
								catch
								{
									// If reading the cell fails, this grid column is skipped for
									// the row.
									continue;
								}
								// An empty filter value matches only empty cells: a null value or
								// empty text.
								if (col.Value == null || col.Value.ToString().Length == 0)
								{
									if (colValue == null || colValue.ToString().Length == 0)
									{
										if (!this._extendedFilter.AllValues)
										{
											fit = true;
											break;
										}
										
										iFilter += 1;
									}
								}
								else
								{
									if (colValue != null) 
									{
										// WholeWord compares the full text for equality, otherwise
										// a substring is enough. CaseSensitive decides whether
										// both sides are lowercased first.
										if (col.WholeWord)
										{
											if (col.CaseSensitive)
											{
												if (colValue.ToString() == col.Value.ToString())
												{
													if (!this._extendedFilter.AllValues)
													{
														fit = true;
														break;
													}
													
													iFilter += 1;
												}
											}
											else
											{
												if (colValue.ToString().ToLower() == col.Value.ToString().ToLower())
												{
													if (!this._extendedFilter.AllValues)
													{
														fit = true;
														break;
													}
													iFilter += 1;
												}
											}
										}
										else
										{
											if (col.CaseSensitive)
											{
												if (colValue.ToString().IndexOf(col.Value.ToString()) != -1)
												{
													if (!this._extendedFilter.AllValues)
													{
														fit = true;
														break;
													}
													
													iFilter += 1;
												}
											}
											else
											{
												if (colValue.ToString().ToLower().IndexOf(col.Value.ToString().ToLower()) != -1)
												{
													if (!this._extendedFilter.AllValues)
													{
														fit = true;
														break;
													}
													
													iFilter += 1;
												}
											}
										}
									}
								}
							}
						}
						// With AllValues, every matching grid cell adds to iFilter, and the row
						// stays only if iFilter reaches the number of filter columns. With 2
						// filter columns, one match gives 1 < 2 and hides the row, while two
						// matches keep it. Without AllValues, a single match sets fit and keeps
						// the row.
						if (this._extendedFilter.AllValues)
						{
							if (iFilter < this._extendedFilter.Columns.Count)
							{
								this.dgvData.Rows[iRow].Visible = false;
								iCount += 1;
							}
						}
						else
						{
							if (!fit)
							{
								this.dgvData.Rows[iRow].Visible = false;
								iCount += 1;
							}
						}
						// Reset per row, because in AllValues mode the column loop runs to the end
						// without a break.
						iFilter	= 0;
					}
				}
			}
			
			// The text pass runs on rows still visible after the extended pass. A row stays when
			// any cell from iFirstColumn on contains the text case-insensitively, hidden columns
			// included.
			if (this.tstxtSearch.Text != null && this.tstxtSearch.Text.Length > 0)
			{
				for (int iRow = this.dgvData.FixedRows; iRow < this.dgvData.Rows.Count; iRow++)
				{
					if (this.dgvData.Rows[iRow].Visible)
					{
						fit = false;
						
						for (int iColumn = iFirstColumn; iColumn < this.dgvData.Columns.Count; iColumn++)
						{
							try
							{
								if (this.dgvData[iRow, iColumn].Value != null && this.dgvData[iRow, iColumn].Value.ToString().ToLower().IndexOf(tstxtSearch.Text.ToLower()) != -1)
								{
									fit = true;
									break;
								}
							}
							catch 
							{
								;
							}
						}
						
						if (!fit)
						{
							this.dgvData.Rows[iRow].Visible = false;
							iCount += 1;
						}
					}
				}
			}
			if (this._filterDetailView != null)
			{
				try
				{
					// The shown count is derived from iCount, not from Row.Visible. For example,
					// 101 rows with 1 fixed row and 30 rows hidden by this call give 100 data, 30
					// filtered and 70 shown.
					this._filterDetailView.CountData_Value			= this.dgvData.Rows.Count - this.dgvData.FixedRows;
					this._filterDetailView.CountFilter_Value			= iCount;
					this._filterDetailView.CountView_Value			= this.dgvData.Rows.Count - this.dgvData.FixedRows - iCount;
				}
				catch 
				{
					;
				}
			}
			if (this._onFilter != null)
			{
				// Raised while grid layout is still suspended; it is resumed on the next line.
				this._onFilter(this, new System.EventArgs());
			}
			LayoutRefresh(true);
		}
		
		/// <summary>
		/// Opens the extended filter dialog only when a grid exists and it has at least one data
		/// row. The messages come from GetLanguageText, so the keys appear as-is when no table is
		/// loaded.
		/// </summary>
		private void tsExpandedFilter_Set_Click(object sender, System.EventArgs e)
		{
			if (this.dgvData == null)
			{
				Core.Show_Error(GetLanguageText("inf_nosourcegridcontrol"), GetLanguageText("error_t"));
				return;
			}
			
			if (this.dgvData.Rows.Count - this.dgvData.FixedRows < 1)
			{
				Core.Show_Information(GetLanguageText("inf_nofilterdata"), GetLanguageText("information"));
				return;
			}
			
			// The dialog receives this toolbar. After the modal ShowDialog returns, CancelInput
			// decides whether Filter runs, and Filter also applies any text in the search box.
			frmSetExtendedFilter frmFilter = new frmSetExtendedFilter(this);
			frmFilter.ShowDialog();
			
			if (!frmFilter.CancelInput)
			{
				Filter();
			}
		}

		private void tsExpandedFilter_Reset_Click(object sender, System.EventArgs e)
		{
			// The columns are cleared and all rows shown before the filter object is dropped, so
			// the next filter setup starts from null.
			if (this.ExtendedFilter != null)
			{
				this._extendedFilter.Columns.Clear();
				this.ResetFilter();
				this._extendedFilter = null;
			}
		}
		
		private void tstxtSearch_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Keys.Return and Keys.Enter share one value in Windows Forms, so either test catches
			// the Enter key.
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
            {
            	this.tsbtnSearch_Click(this.tsbtnSearch, new System.EventArgs());
            }
		}
		
		public void ResetFilter()
		{
			// Only row visibility and counts are reset. The search text and the extended filter
			// stay, so a later Filter call applies them again.
			LayoutRefresh(false);
			int iFirstColumn	= this.dgvData.FixedColumns;
			try
			{
				for (int i = 0; i < this.dgvData.FixedColumns; i++)
				{
					try
					{
						Type type = this.dgvData[this.dgvData.FixedRows, i].GetType();

						if (type == typeof(SourceGrid.Cells.Header) || type == typeof(SourceGrid.Cells.RowHeader))
						{
							iFirstColumn = i;
						}
					}
					catch
					{
						;
					}
				}
				iFirstColumn += 1;
			}
			catch 
			{
				;
			}
			
			// Only data rows from FixedRows on are made visible; fixed rows keep their state.
			for (int iRow = this.dgvData.FixedRows; iRow < this.dgvData.Rows.Count; iRow++)
			{
				this.dgvData.Rows[iRow].Visible = true;
			}
			if (this._filterDetailView != null)
			{
				if (this.dgvData != null)
				{
					this._filterDetailView.CountData_Value			= Convert.ToString(this.dgvData.Rows.Count - this.dgvData.FixedRows);
					this._filterDetailView.CountView_Value			= this.dgvData.Rows.Count - this.dgvData.FixedRows;
				}
				else
				{
					this._filterDetailView.CountData_Value			= 0;
					this._filterDetailView.CountView_Value			= 0;
				}
				
				// The filtered count is zeroed in both branches, because every data row is visible
				// again.
				this._filterDetailView.CountFilter_Value			= 0;
			}
			if (this._onFilter != null)
			{
				this._onFilter(this, new System.EventArgs());
			}
			LayoutRefresh(true);
		}
		
		public void ResetFilterDetailView()
		{
			// Zeroes the three counts without touching the grid's rows.
			if (this._filterDetailView != null)
			{
				this._filterDetailView.CountData_Value				= 0;
				this._filterDetailView.CountFilter_Value			= 0;
				this._filterDetailView.CountView_Value			= 0;
			}
		}
		
		public void Filter()
		{
			if (this.dgvData != null)
			{
				// Runs the same code as the filter button, and does nothing when no grid is set.
				tsSimpleFilter_Click(this.tsSimpleFilter, new System.EventArgs());
			}
		}
		
		public void Search()
		{
			if (this.dgvData != null)
			{
				// Searches only when a grid exists and the box holds text.
				if (this.tstxtSearch.Text != null && this.tstxtSearch.Text.Length > 0)
				{
					tsbtnSearch_Click(this.tsbtnSearch, new System.EventArgs());
				}
			}	
		}
		
		public void SetLanguageTexts()
		{
			// Translates this toolbar and its items with the stored table, then sets the detail
			// view's three captions from their tags.
			SetLanguageTexts(this);
			if (this._filterDetailView != null)
			{
				// These tags are converted with ToString outside any try, so each must be set
				// whenever a detail view is attached.
				this._filterDetailView.CountData_Text		= GetLanguageText(this._filterDetailView.CountData_Tag.ToString());
				this._filterDetailView.CountFilter_Text	= GetLanguageText(this._filterDetailView.CountFilter_Tag.ToString());
				this._filterDetailView.CountView_Text		= GetLanguageText(this._filterDetailView.CountView_Tag.ToString());
			}
		}
		
		public void SetLanguageTexts(Hashtable languageTexts)
		{
			// Replaces the stored table, then translates exactly like SetLanguageTexts().
			this.languageTexts = languageTexts;
			SetLanguageTexts(this);
			if (this._filterDetailView != null)
			{
				this._filterDetailView.CountData_Text		= GetLanguageText(this._filterDetailView.CountData_Tag.ToString());
				this._filterDetailView.CountFilter_Text		= GetLanguageText(this._filterDetailView.CountFilter_Tag.ToString());
				this._filterDetailView.CountView_Text		= GetLanguageText(this._filterDetailView.CountView_Tag.ToString());
			}
		}
		
		/// <summary>
		/// Recursive walk over a control tree. Each control's Text is set from its Tag, then its
		/// child controls are visited, then ListView headers and ToolStrip items. A failing lookup,
		/// such as a null Tag on an item, is swallowed, and that element keeps its text.
		/// </summary>
		protected internal void SetLanguageTexts(System.Windows.Forms.Control ctrl)
		{
			if (ctrl.Tag != null)
			{
				try
				{
					ctrl.Text = GetLanguageText(ctrl.Tag.ToString());
				}
				catch 
				{
					;
				}
			}
			foreach (System.Windows.Forms.Control cItem in ctrl.Controls)
			{
				SetLanguageTexts(cItem);
			}
			
			// Only controls whose exact type is ListView get their column headers translated;
			// subclasses do not match this test.
			if (ctrl.GetType() == typeof(System.Windows.Forms.ListView))
			{
				foreach (ColumnHeader colHeader in ((System.Windows.Forms.ListView)ctrl).Columns)
				{
					try
					{
						colHeader.Text = GetLanguageText(colHeader.Tag.ToString());
					}
					catch 
					{
						;
					}
				}
			}
			
			// This also matches subclasses of ToolStrip, so this toolbar's own items are
			// translated by this branch.
			if (ctrl is System.Windows.Forms.ToolStrip)
			{
				foreach (ToolStripItem item in ((System.Windows.Forms.ToolStrip)ctrl).Items)
				{
					try
					{
						item.Text = GetLanguageText(item.Tag.ToString());
					}
					catch 
					{
						;
					}
					
					// Drop-down entries are translated only under items whose exact type is
					// ToolStripSplitButton. The entries of the ToolStripDropDownButton
					// tsExpandedFilter are not reached by this branch.
					if (item.GetType() == typeof(ToolStripSplitButton))
					{
						this.SetLanguageTexts((ToolStripSplitButton)item);
					}
				}
			}
		}
		
		private void SetLanguageTexts(ToolStripSplitButton ctrl)
		{
			// Recurses into nested split buttons, so drop-down entries at any depth under split
			// buttons are translated.
			foreach (ToolStripItem item in ctrl.DropDownItems)
			{
				try
				{
					item.Text = GetLanguageText(item.Tag.ToString());
				}
				catch 
				{
					;
				}
				
				if (item.GetType() == typeof(ToolStripSplitButton))
				{
					this.SetLanguageTexts((ToolStripSplitButton)item);
				}
			}
		}
		
		internal string GetLanguageText(string key, params string[] replaceValues)
		{
			// The key itself is returned when the table is null or empty, or when it has no entry
			// for the key.
			string returnText = key;
			if (this.languageTexts == null || this.languageTexts.Count == 0)
			{
				return returnText;
			}
			if (this.languageTexts[key] == null)
			{
				return returnText;
			}
			
			returnText = this.languageTexts[key].ToString();
			if (replaceValues.Length > 0)
			{
				// Placeholders #1, #2 and so on are replaced in order by replaceValues. For
				// example, "Row #1 of #2" with ("3", "10") becomes "Row 3 of 10".
				for (int i = 0; i < replaceValues.Length; i++)
				{
					returnText = returnText.Replace("#" + Convert.ToString(i + 1), replaceValues[i]);
				}	
			}
			return returnText;
		}
		
		private void LayoutRefresh(bool refresh)
		{
			// false suspends and true resumes the grid's layout, so each false call should be
			// followed by a true call. Without a grid, nothing happens.
			if (this.dgvData != null)
			{
				if (!refresh)
				{
					this.dgvData.SuspendLayout();
				}
				else
				{
					this.dgvData.ResumeLayout();
				}
			}
		}
		
		#endregion public
		#endregion functions
		#region delegates
		/// <summary>
		/// Signature of the OnFilter event: sender is this toolbar, and EventArgs carries no data.
		/// </summary>
		public delegate void OnFilterDelegate(object sender, System.EventArgs e);
		#endregion delegates
	}
    #endregion Public-Classe
}
