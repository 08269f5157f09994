/*
 * Lists stored procedures fetched from the server in a tree, shows the selected one's parameters
 * in an editable grid, and runs it in the background, showing each returned table in its own tab.
 * LoadData fetches one DataSet whose second table lists routines and whose first lists their
 * parameters, and ShowData keeps it in the tree's Tag. Selecting a node makes ShowParameter copy
 * that routine's parameter rows into a new table and store the full routine name in the grid's
 * Tag. The execute button reads both Tags on a worker thread and passes the result to ShowResult,
 * which re-enables the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LORDELIX.Opus.Nucleus.Data.DataViewer;
using LORDELIX.Opus.ServerCom;
using LORDELIX.Opus.ServerCom.Server_Requests;

namespace LORDELIX.Opus.Minor.Tools.DatabaseViewer
{
    public partial class ucStoredProcedures : UserControl
    {
        /// <summary>
        /// Used with Invoke so that ShowResult, when called from the worker thread, runs again on
        /// the UI thread.
        /// </summary>
        private delegate void Delegate_ShowResult(DataSet ds);
        /// <summary>
        /// Lets ShowWaitPanel marshal itself onto the UI thread in the same way.
        /// </summary>
        private delegate void Delegate_ShowWaitPanel(bool show, params Control[] parent);

        /// <summary>
        /// Stays null when construction fails in Load; LoadData then returns at once and the tree
        /// stays empty.
        /// </summary>
        private Communication _comObject;
        /// <summary>
        /// Keeps the focus handler from running before ShowData has stored the DataSet in the
        /// tree's Tag; ShowData then calls the handler itself for whichever node is focused.
        /// </summary>
        private bool _initialized;

        public ucStoredProcedures()
        {
            InitializeComponent();

            _comObject = null;
            _initialized = false;
        }

        /// <summary>
        /// Any exception from creating the Communication object is swallowed, leaving _comObject
        /// null.
        /// </summary>
        private void ucStoredProcedures_Load(object sender, EventArgs e)
        {
            try
            {
                _comObject = new Communication(Core.UserIdentity, true) { WebService = Core.WebService };
            }
            catch
            {
                _comObject = null;
            }

            LoadData();
        }

        #region Fill Tree and Results

        private void LoadData()
        {
            if (_comObject == null)
                return;

            // One request object for the listing procedure; Response_Get returns the answered
            // request, or null, in which case nothing is shown.
            ServerRequest sRequest = _comObject.CreateServerRequest();
            RequestObject ro = sRequest.CreateRequestObject("spu_Opus_StoredProcedures_Get", true);
            sRequest.AddRequestObject(ro);

            sRequest = _comObject.Response_Get(sRequest);
            if (sRequest == null)
                return;

            if (sRequest.RequestObjects[0].HasError)
            {
                Core.ShowToolTip(ToolTipIcon.Error, "Fehler", sRequest.RequestObjects[0].Error);
                return;
            }

            ShowData(sRequest);
        }

        private void ShowData(ServerRequest sRequest)
        {
            if (sRequest == null || sRequest.RequestObjects == null || sRequest.RequestObjects.Count == 0)
                return;

            // Adds a "name" column to the routine table itself; because the same DataSet goes into
            // the tree's Tag, ShowParameter can later select routines by this shortened name.
            DataTable dtParameters = sRequest.RequestObjects[0].Result.Tables[1];
            dtParameters.Columns.Add("name", typeof(string));

            foreach (DataRow row in dtParameters.Rows)
            {
                // Drops the first seven characters, so every routinename must have at least seven;
                // a 10-character routinename yields a 3-character name.
                row["name"] = row["routinename"].ToString().Substring(7);
            }

            foreach (DataRow row in dtParameters.Rows)
            {
                tlStoredProcedures.AppendNode(new object[]{row["name"]}, null);
            }

            tlStoredProcedures.Tag = sRequest.RequestObjects[0].Result;
            _initialized = true;

            // Passing null as the old node, this shows parameters for the node focused while the
            // handler was still blocked by _initialized.
            if (tlStoredProcedures.FocusedNode != null)
                tlStoredProcedures_FocusedNodeChanged(tlStoredProcedures, new DevExpress.XtraTreeList.FocusedNodeChangedEventArgs(null, tlStoredProcedures.FocusedNode));
        }

        private void tlStoredProcedures_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            if (!_initialized)
                return;

            if (e.Node == null)
            {
                ShowParameter(null);
                return;
            }

            // The tree shows only the shortened name; ShowParameter maps it back to the full
            // routinename.
            ShowParameter(e.Node.GetDisplayText(tlcName));
        }

        private void ShowParameter(string storedProcedureName)
        {
            // Everything is reset first, so an unmatched name leaves an empty grid, no tabs and a
            // disabled button.
            lblHeader.Text = null;

            dgcData.DataSource = null;
            dgcData.Tag = null;

            simpleButton1.Enabled = false;

            xtcResult.TabPages.Clear();
            
            bool isDefined = true;
            if (string.IsNullOrEmpty(storedProcedureName))
                isDefined = false;

            if (isDefined)
            {
                DataSet dsParameters = tlStoredProcedures.Tag as DataSet;
                if (dsParameters == null)
                    isDefined = false;

                if (isDefined)
                {
                    // If several routines share the shortened name, only the first match is used.
                    DataRow[] rows = dsParameters.Tables[1].Select(string.Format("name='{0}'", storedProcedureName));
                    if (rows.Length == 0)
                        isDefined = false;

                    // The routine name is stored only when a row matched.
                    if (isDefined)
                        dgcData.Tag = rows[0]["routinename"].ToString();

                    if (isDefined)
                    {
                        // Parameter rows are those in the first table whose SPECIFIC_NAME equals
                        // the full routine name.
                        rows = dsParameters.Tables[0].Select(string.Format("SPECIFIC_NAME='{0}'", rows[0]["routinename"]));
                        if (rows.Length == 0)
                            isDefined = false;

                        if (isDefined)
                        {
                            // Clone copies only the schema; matching rows are copied column by
                            // column, then a string "value" column is added for the editable grid
                            // column bound to it.
                            DataTable dtData = dsParameters.Tables[0].Clone();
                            DataRow newRow;
                            foreach (DataRow row in rows)
                            {
                                newRow = dtData.NewRow();
                                foreach (DataColumn column in dtData.Columns)
                                {
                                    newRow[column.ColumnName] = row[column.ColumnName];
                                }
                                dtData.Rows.Add(newRow);
                            }
                            dtData.Columns.Add("value", typeof (string));

                            dgcData.DataSource = dtData;
                        }
                    }
                }
            }

            // A routine that matched but has no parameter rows still enables the button: Tag is
            // set while isDefined is false, so it runs with no parameters and the parameter group
            // collapses.
            simpleButton1.Enabled = (dgcData.Tag != null);
            gcParameters.Expanded = isDefined;
        }

        #endregion

        #region Execute-Button

        /// <summary>
        /// The three controls disabled here stay disabled until ShowResult re-enables them.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            xtcResult.TabPages.Clear();

            tlStoredProcedures.Enabled = false;
            gcParameters.Enabled = false;
            simpleButton1.Enabled = false;

            ShowWaitPanel(true, gcResult);
          
            BackgroundWorker bwExecute = new BackgroundWorker();
            bwExecute.RunWorkerCompleted += BwExecuteSQL_RunWorkerCompleted;
            bwExecute.DoWork += BwExecuteSQL_DoWork;
            bwExecute.RunWorkerAsync();
        }

        private void BwExecuteSQL_DoWork(object sender, DoWorkEventArgs e)
        {
            ServerRequest sRequest = _comObject.CreateServerRequest();
            // Tag holds the full routine name and is non-null here, since the button is enabled
            // only then.
            RequestObject ro = sRequest.CreateRequestObject(dgcData.Tag.ToString(), true);

            if (dgcData.DataSource != null)
            {
                DataTable dtData = dgcData.DataSource as DataTable;
                if (dtData == null)
                    return;
                foreach (DataRow row in dtData.Rows)
                {
                    // Cells left empty are skipped, so those parameters are not sent at all.
                    if (row["value"] == DBNull.Value)
                        continue;

                    // The entered value stays a string; only the declared type is derived from
                    // DATA_TYPE.
                    ro.AddSQLParameter(row["PARAMETER_NAME"].ToString(), HelperCore.GetType(row["DATA_TYPE"].ToString()), row["value"]);
                }
            }

            sRequest.AddRequestObject(ro);

            sRequest = _comObject.Response_Get(sRequest);

            // On a server error the tooltip is shown and ShowResult(null) re-enables the controls
            // without adding tabs.
            if (sRequest.RequestObjects[0].HasError)
            {
                Core.ShowToolTip(ToolTipIcon.Error, "Fehler", sRequest.RequestObjects[0].Error);
                ShowResult(null);
                return;
            }

            DataSet ds = sRequest.RequestObjects[0].Result;

            // A missing or empty DataSet likewise adds no tabs but still re-enables the controls.
            if (ds == null || ds.Tables.Count == 0)
            {
                ShowResult(null);
                return;
            }
            ShowResult(ds);
        }

        /// <summary>
        /// Exceptions thrown in DoWork arrive here as e.Error; the wait panel is removed in every
        /// case.
        /// </summary>
        private void BwExecuteSQL_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Core.ShowToolTip(ToolTipIcon.Error, "Fehler", e.Error.Message);
                ShowResult(null);
            }

            ShowWaitPanel(false);
        }

        private void ShowResult(DataSet ds)
        {
            // Invoke blocks, so the worker waits until the tabs have been built on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new Delegate_ShowResult(ShowResult), new object[] { ds });
                return;
            }

            if (ds != null)
            {
                foreach (DataTable dt in ds.Tables)
                {
                    // Each returned table gets a tab titled with its TableName, holding a ucResult
                    // filled to the page.
                    DevExpress.XtraTab.XtraTabPage tabPage = xtcResult.TabPages.Add(dt.TableName);
                    ucResult result = new ucResult(dt) { Dock = DockStyle.Fill };
                    tabPage.Controls.Add(result);
                }
            }

            tlStoredProcedures.Enabled = true;
            gcParameters.Enabled = true;
            simpleButton1.Enabled = true;
        }

        private void ShowWaitPanel(bool show, params Control[] parent)
        {
            // Call inside thread
            if (InvokeRequired)
            {
                Invoke(new Delegate_ShowWaitPanel(ShowWaitPanel), new object[] { show, parent });
                return;
            }

            // The true argument searches all descendants, so the panel is found whether it was
            // added to gcResult or to this control.
            Control[] controls = Controls.Find("__WAIT__", true);

            // Hide Panel
            if (!show)
            {
                foreach (Control control in controls)
                {
                    // Each panel is removed from whichever parent holds it.
                    control.Parent.Controls.Remove(control);
                }

                return;
            }

            // Bring Panel to Front if still there
            if (controls.Length != 0)
            {
                // A second show request reuses an existing panel instead of adding another.
                controls[0].BringToFront();
                return;
            }

            // No Panel there, create a new one
            uc_Wait wait = new uc_Wait { Name = "__WAIT__", Dock = DockStyle.Fill };

            // Only the first parent passed is used; with none, the panel covers this whole
            // control.
            if (parent.Length != 0)
            {
                parent[0].Controls.Add(wait);
            }
            else
            {
                Controls.Add(wait);
            }

            wait.Show();
            wait.BringToFront();
        }

        #endregion
    }
}
