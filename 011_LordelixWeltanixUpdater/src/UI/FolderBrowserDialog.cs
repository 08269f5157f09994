/*
 * Shows a folder picker: on load it adds each ready drive, except CD-ROM and unknown drives, as a
 * root node of a tree. When a node gains focus, it adds that directory's subfolders as children,
 * skipping hidden and system folders. A preset SelectedFolder is matched while nodes are built, so
 * nodes along its path are expanded and selected. OK copies the focused node's full path back into
 * SelectedFolder. The hidden-by-default new-folder button creates "new_folder" under the focused
 * node, and editing such a node's name renames the directory on disk. An optional checkbox row
 * with a parameter textbox appears only when Text_DoAction is given text.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using LORDELIX.Opus;

namespace Lordelix.Weltanix.Updater.UI
{
	public partial class FolderBrowserDialog : XtraForm
	{
		#region privat
		string _selectedFolder;
		private ImageList nodeImages;
		/// <summary>
		/// True while Load appends drive nodes, so the focus handler clears focus instead of
		/// listing subfolders.
		/// </summary>
		private bool _internalCall = false;
		/// <summary>
		/// Stays true until a node exactly matching SelectedFolder is found; after that, folders
		/// that are only prefixes of it are no longer expanded and selected.
		/// </summary>
		bool _searchNode = true;
		#endregion
		#region ctor;
		public FolderBrowserDialog()
		{
			Initialize();

			// Both rows stay hidden until Text_DoAction or Text_Header is set to non-empty text.
			tlpDoAction.Visible = false;
			pnlHeader.Visible = false;
		}
		private void Initialize()
		{
			InitializeComponent();

			// ImageList erstellen.
			nodeImages = new ImageList();
			// The order of adding defines the image indices used later: 0 folder, 1 cdrom, 2
			// fixed, 3 network, 4 ram, 5 removable.
			nodeImages.Images.Add("folder", Lordelix.Weltanix.Updater.Properties.Resources.Folder);
			nodeImages.Images.Add("cdrom", Lordelix.Weltanix.Updater.Properties.Resources.drive_cdrom);
			nodeImages.Images.Add("fixed", Lordelix.Weltanix.Updater.Properties.Resources.drive_fixed);
			nodeImages.Images.Add("network", Lordelix.Weltanix.Updater.Properties.Resources.drive_network);
			nodeImages.Images.Add("ram", Lordelix.Weltanix.Updater.Properties.Resources.drive_ram);
			nodeImages.Images.Add("removeable", Lordelix.Weltanix.Updater.Properties.Resources.drive_removeable);
			nodeImages.ColorDepth = ColorDepth.Depth32Bit;
			tvDirectories.SelectImageList = nodeImages;

			// Sets the parameter label and textbox enabled state to match the checkbox's initial
			// state.
			CheckDoActionCheckbox();
		}
		#endregion
		#region Control
		public string ButtonText_NewDirectory
		{
			get { return this.btnNewDirectory.Text; }
			set { this.btnNewDirectory.Text = value; }
		}
		public string ButtonText_Cancel
		{
			get { return this.btnCancel.Text; }
			set { this.btnCancel.Text = value; }
		}
		public string ButtonText_Ok
		{
			get { return this.btnOk.Text; }
			set { this.btnOk.Text = value; }
		}
		public string SelectedFolder
		{
			get { return _selectedFolder; }
			set { _selectedFolder = value; }
		}
		public string Text_Caption
		{
			get { return this.Text; }
			set { this.Text = value; }
		}
		public string Text_Header
		{
			get { return lblHeader.Text; }
			// A null or empty header hides the header panel.
			set { pnlHeader.Visible = !string.IsNullOrEmpty(value); lblHeader.Text = value; }
		}
		public string Text_DoAction
		{
			set
			{
				tlpDoAction.Visible = !string.IsNullOrEmpty(value);
				lblDoAction.Text = value;
			}
		}
		public string Text_ParamLabel
		{
			// A colon is appended, so "Args" shows as "Args:"; null shows just ":".
			set { lblParams.Text = value + ":"; }
		}
		public string Params
		{
			get { return tbParams.Text; }
			set { tbParams.Text = value; }
		}
		public bool DoAction
		{
			get { return chkDoAction.Checked; }
			set { chkDoAction.Checked = value; }
		}
		#endregion
		private void FolderBrowserDialog_Load(object sender, EventArgs e)
		{
			Cursor cur = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			string[] LogicalDrives = Environment.GetLogicalDrives();
			TreeListNode newNode;
			string volumeLabel = null;

			// Alle logischen Laufwerke im System durchlaufen.
			foreach (string logicalDrive in LogicalDrives)
			{
				try
				{
					_internalCall = true;
					// All backslashes are removed, so "C:\" becomes "C:".
					DriveInfo d = new DriveInfo(logicalDrive.Replace(@"\", null));

					// A drive that fails this test is skipped; _internalCall is then left true
					// until it is reset after the loop.
					if (d.DriveType == DriveType.CDRom || d.DriveType == DriveType.Unknown || !d.IsReady)
						continue;

					// Sollte ein Laufwerk einmal den Namen 'null', ist aber ist es besser,
					// den aktuellen Laufwerkbuchstaben ('C:', 'D:' usw.) zu verwenden.
					volumeLabel = string.IsNullOrEmpty(d.VolumeLabel) ? d.Name : d.Name + "  " + d.VolumeLabel;

					// The values fill the full path column, the shown label and the editable flag;
					// "0" means the name cannot be edited.
					newNode = tvDirectories.AppendNode(new[] { logicalDrive, volumeLabel, "0" }, null);
					_internalCall = false;

					// The image index follows the order the images were added in Initialize.
					switch (d.DriveType)
					{
						case DriveType.CDRom:
							newNode.ImageIndex = 1;
							newNode.SelectImageIndex = 1;
							break;
						case DriveType.Fixed:
							newNode.ImageIndex = 2;
							newNode.SelectImageIndex = 2;
							break;
						case DriveType.Network:
							newNode.ImageIndex = 3;
							newNode.SelectImageIndex = 3;
							break;
						case DriveType.Ram:
							newNode.ImageIndex = 4;
							newNode.SelectImageIndex = 4;
							break;
						case DriveType.Removable:
							newNode.ImageIndex = 5;
							newNode.SelectImageIndex = 5;
							break;
						case DriveType.Unknown:
							continue;
						default:
							break;
					}
					// The comparison ignores case, so a preset "c:\" selects the "C:\" node, but
					// "C:" without the backslash does not.
					if (string.Compare(_selectedFolder, logicalDrive, true) == 0)
					{
						_searchNode = false;
						newNode.Selected = true;
					}
				}
				catch
				{
				}

			}
			_internalCall = false;
			Cursor.Current = cur;
		}
		private void tvDirectories_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			if (_internalCall)
			{
				// Clearing focus here keeps the load loop from triggering a directory scan for
				// each appended drive.
				tvDirectories.FocusedNode = null;
				return;
			}

			// Wenn der Knoten bereits Kinder besitzt, brauchen wir in dieser 
			// Methode nichts mehr machen.
			tlcName.OptionsColumn.AllowEdit = e.Node.GetDisplayText(this.editable) == "1";
			// A node whose subfolders were already added is not read again, so folders created
			// outside the dialog afterwards do not appear. A folder with no subfolders is read
			// again on each focus.
			if (e.Node.HasChildren)
				return;

			// Knoten im TreeView erstellen
			TreeListNode newNode;

			// Das aktuell selektierte Verzeichnis im TreeView
			string sourceDirectory = e.Node.GetDisplayText(tlcPath);

			try
			{
				// If listing fails, for example on access denied, the catch only disables editing
				// and the node stays without children.
				foreach (string dir in Directory.GetDirectories(sourceDirectory))
				{
					DirectoryInfo di = new DirectoryInfo(dir);

					// Verstecktes Verzeichnis?
					FileAttributes dirAttributes = di.Attributes;
					if ((dirAttributes & FileAttributes.Hidden) == FileAttributes.Hidden ||
						 (dirAttributes & FileAttributes.System) == FileAttributes.System)
					{
						continue;
					}

					// Only path and name are given, so the editable flag is empty and existing
					// folders cannot be renamed.
					newNode = tvDirectories.AppendNode(new[] { dir, Path.GetFileName(dir) }, e.Node);
					newNode.ImageIndex = 0;
					newNode.SelectImageIndex = 0;

					if (string.Compare(_selectedFolder, dir, true) == 0)
					{
						newNode.Selected = true;
						_searchNode = false;
					}
					else if (!string.IsNullOrEmpty(_selectedFolder) && _selectedFolder.StartsWith(dir) && _searchNode)
					{
						newNode.Expanded = true;
						newNode.Selected = true;
					}
				}
				// Einfach damit beim Scrollen der Knoten nicht 'unterschlagen' wird.
				e.Node.Expanded = true;

				if (e.Node.GetDisplayText(this.editable) == "1")
					tlcName.OptionsColumn.AllowEdit = true;
				else
					tlcName.OptionsColumn.AllowEdit = false;
			}
			catch
			{
				tlcName.OptionsColumn.AllowEdit = false;
			}
		}
		private void btnOk_Click(object sender, EventArgs e)
		{
			// With no focused node, SelectedFolder keeps its preset value; DialogResult OK comes
			// from the button itself.
			if (tvDirectories.FocusedNode != null)
				_selectedFolder = tvDirectories.FocusedNode.GetDisplayText(tlcPath);
			Close();
		}
		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
		private void btnNewDirectory_Click(object sender, EventArgs e)
		{
			// im Gegensatz zum Programm [Robocopy] springt der Focus hier NICHT zum
			// neu erstellten Verzeichnis.
			TreeListNode parentNode = tvDirectories.Nodes[0];
			// Falls back to the first root node when nothing is focused.
			try { parentNode = tvDirectories.FocusedNode ?? parentNode; }
			catch { }
			string newDirectory = parentNode.GetDisplayText(tlcPath);
			// A focused node "D:\Work" gives "D:\Work\new_folder".
			newDirectory += Path.DirectorySeparatorChar + "new_folder";

			try { Directory.CreateDirectory(newDirectory); }
			catch { return; }

			// "1" marks the node as editable, so the focus handler enables renaming in the name
			// column.
			TreeListNode newNode = tvDirectories.AppendNode(new[] { newDirectory, "new_folder", "1" }, parentNode);
			newNode.ImageIndex = 0;
			newNode.SelectImageIndex = 0;
		}
		private void tvDirectories_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			string oldDirectoryName = e.Node.GetDisplayText(tlcPath);
			string oldFolderName = Path.GetFileName(e.Node.GetDisplayText(tlcPath));

			// Path "D:\Work\new_folder" with the edited name "Reports" becomes "D:\Work\Reports".
			string newDirectoryName = Path.GetDirectoryName(oldDirectoryName) + Path.DirectorySeparatorChar + e.Value;
			try
			{
				Directory.Move(oldDirectoryName, newDirectoryName);
				e.Node.SetValue(tlcPath, newDirectoryName);
				// Resetting the flag to "0" allows renaming only once per node.
				e.Node.SetValue(this.editable, "0");
			}
			catch
			{
				// If the move fails, the old name is shown again and the stored path is unchanged.
				e.Node.SetValue(tlcName, oldFolderName);
			}
		}
		private void CheckDoActionCheckbox()
		{
			// The parameter label and textbox are usable only while the checkbox is checked.
			lblParams.Enabled = chkDoAction.Checked;
			tbParams.Enabled = chkDoAction.Checked;
		}
		private void chkDoAction_CheckedChanged(object sender, EventArgs e)
		{
			CheckDoActionCheckbox();
		}
	}
}
