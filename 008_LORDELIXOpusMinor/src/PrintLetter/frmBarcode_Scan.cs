/*
 * Runs a barcode scanning dialog. When Enter is released in txtBarcode, the text is split on
 * spaces into three parts and classified by the middle part. Most recognised scans add a grid row
 * and send a ticket array through Data_Load. Middle parts starting with r, z or v, and the number
 * 0, give a ticket at once. The numbers 1 and 2 form a pair: the first scan is held in
 * _scannedPart with _scanPartTwo set until the matching other number arrives. Escape or the reset
 * button clears a pending pair through CancelBarcodeInput.
 */
#region

using System;
using System.Windows.Forms;
using SourceGrid.Cells;
using SourceGrid.Cells.Views;
using Keys = System.Windows.Forms.Keys;
using Cell = SourceGrid.Cells.Cell;
using ColumnHeader = SourceGrid.Cells.Views.ColumnHeader;

#endregion

namespace LORDELIX.Opus.Minor.PrintLetter {
    /// <summary>
    /// Dialog form whose Form_Load override and Data_Load calls rely on the inherited
    /// Minor.Pattern.Dialogs behaviour.
    /// </summary>
    public class frmBarcode_Scan : Minor.Pattern.Dialogs {
        /// <summary>
        /// True while the first half of a 1/2 pair waits for its partner; while set, r, z, v and 0
        /// scans are refused with the barcode_scanparttwo_t message.
        /// </summary>
        private bool _scanPartTwo;
        /// <summary>
        /// The three parts of the pending first half; it is only read while _scanPartTwo is true
        /// and is set back to null when the pair completes or input is cancelled.
        /// </summary>
        private string[] _scannedPart;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_Close;
        private System.Windows.Forms.Label lblBarcode;
        private System.Windows.Forms.TextBox txtBarcode;
        private System.Windows.Forms.Panel pnlScanState;
        private System.Windows.Forms.Label lblScanPartTwo;
        private SourceGrid.Grid dgvData;
        private System.Windows.Forms.Button btnResetInput;
        private System.Windows.Forms.CheckBox chkLetter_Only;

        public frmBarcode_Scan() {
            InitializeComponent();
            // The bottom panel holding btn_Close is hidden from construction on, so that button is
            // not shown.
            panel1.Visible = false;
        }

        protected override void Form_Load(object sender, EventArgs e) {
            base.Form_Load(sender, e);
            // The header row must exist before any scan, because GenerateRow inserts new rows at
            // index 1, directly below it.
            GenerateGridHeader();

            // Hooks Escape on the other controls; txtBarcode is skipped because its own KeyUp
            // handler already handles Escape, and BindKeyUpEvent walks nested controls.
            foreach (Control c in Controls) {
                if (c.Name != txtBarcode.Name) {
                    BindKeyUpEvent(c);
                }
            }
        }

        #region Move GUI

        /// <summary>
        /// Lets Escape cancel pending input wherever focus is in the form.
        /// </summary>
        private void Control_KeyUp(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Escape)
                CancelBarcodeInput();
        }

        #endregion

        #region Barcode KeyUp

        /// <summary>
        /// Acts only when Enter is released, so the scanned characters build up the text first;
        /// every other key except Escape is ignored. Most branches end with SelectAll, so the next
        /// scan overwrites the previous text.
        /// </summary>
        private void txtBarcode_KeyUp(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return) {
                // Blank or whitespace-only input is refused before splitting, with red state, the
                // not-identified text and the error sound.
                if (txtBarcode.Text.Trim().Length == 0) {
                    pnlScanState.BackColor = System.Drawing.Color.Red;
                    lblScanPartTwo.Text = Core.GetLoadedText("barcode_notidentified_t");
                    if (Core.PlaySound("barcode_error"))
                        e.Handled = true;
                    return;
                }

                // RemoveEmptyEntries collapses runs of spaces, so "A  0  B" still gives three
                // parts.
                var parts = txtBarcode.Text.Split(new[] {" "}, StringSplitOptions.RemoveEmptyEntries);

                // Exactly three parts are required; parts[0] and parts[2] identify the item and
                // parts[1] selects the scan type.
                if (parts == null || parts.Length != 3) {
                    pnlScanState.BackColor = System.Drawing.Color.Red;
                    lblScanPartTwo.Text = Core.GetLoadedText("barcode_notidentified_t");
                    if (Core.PlaySound("barcode_error"))
                        e.Handled = true;
                    return;
                }

                // Letter prefixes are tested case-insensitively and before any numeric parse, so
                // "R7" never reaches Convert.ToInt32; a pending pair blocks these single-step
                // scans.
                if (parts[1].ToLower().StartsWith("r")) {
                    if (_scanPartTwo) {
                        pnlScanState.BackColor = System.Drawing.Color.Red;
                        lblScanPartTwo.Text = Core.GetLoadedText("barcode_scanparttwo_t");
                        if (Core.PlaySound("barcode_error"))
                            e.Handled = true;
                        return;
                    }

                    lblScanPartTwo.Text = Core.GetLoadedText("barcode_bill_t");
                    pnlScanState.BackColor = System.Drawing.Color.Green;
                    if (Core.PlaySound("barcode_success"))
                        e.Handled = true;

               

                    // parts[2] goes to the first grid column, the raw scanned text to the second
                    // and the status text just set to the third.
                    GenerateRow(parts[2], txtBarcode.Text, lblScanPartTwo.Text);
                    txtBarcode.SelectAll();
                   
                   // This ident adds the barcode rebuilt with single spaces as the ticket's fourth
                   // element.
                   GenerateAutomaticTicket("248fa698-e8d8-49a2-bd02-142699e7f816", parts);
                    return;
                }

                // Same flow as the r branch with its own label text and ident, except that the
                // sound plays after the ticket is sent.
                if (parts[1].ToLower().StartsWith("z")) {
                    if (_scanPartTwo) {
                        pnlScanState.BackColor = System.Drawing.Color.Red;
                        lblScanPartTwo.Text = Core.GetLoadedText("barcode_scanparttwo_t");
                        if (Core.PlaySound("barcode_error"))
                            e.Handled = true;
                        return;
                    }

                    lblScanPartTwo.Text = Core.GetLoadedText("barcode_billremind_t");
                    pnlScanState.BackColor = System.Drawing.Color.Green;

                 
                    GenerateRow(parts[2], txtBarcode.Text, lblScanPartTwo.Text);
                    txtBarcode.SelectAll();

                  GenerateAutomaticTicket("9a9dcf54-084b-4fee-80d1-e585bc2e4e03", parts);
                    if (Core.PlaySound("barcode_success"))
                        e.Handled = true;
                    return;
                }

                // The ticket for this ident holds only three elements, without the barcode text.
                if (parts[1].ToLower().StartsWith("v")) {
                    if (_scanPartTwo) {
                        pnlScanState.BackColor = System.Drawing.Color.Red;
                        lblScanPartTwo.Text = Core.GetLoadedText("barcode_scanparttwo_t");
                        if (Core.PlaySound("barcode_error"))
                            e.Handled = true;
                        return;
                    }

                    lblScanPartTwo.Text = Core.GetLoadedText("barcode_billremind_t");
                    pnlScanState.BackColor = System.Drawing.Color.Green;

                    GenerateRow(parts[2], txtBarcode.Text, lblScanPartTwo.Text);
                    txtBarcode.SelectAll();

                    GenerateAutomaticTicket("f7148daa-fe24-4c58-bda8-3ab87dda3bbb", parts);

                    if (Core.PlaySound("barcode_success"))
                        e.Handled = true;
                    return;
                }

                // A non-numeric middle part makes Convert.ToInt32 throw, and numbers other than 0,
                // 1 and 2 are thrown explicitly; both end in the catch below.
                try {
                    int scannedValue = Convert.ToInt32(parts[1]);
                    // 0 is a single-step letter scan and, like the letter prefixes, is refused
                    // while a pair is pending.
                    if (scannedValue == 0) {
                        if (_scanPartTwo) {
                            pnlScanState.BackColor = System.Drawing.Color.Red;
                            lblScanPartTwo.Text = Core.GetLoadedText("barcode_scanparttwo_t");
                            if (Core.PlaySound("barcode_error"))
                                e.Handled = true;
                            return;
                        }

                        pnlScanState.BackColor = System.Drawing.Color.Green;
                        lblScanPartTwo.Text = Core.GetLoadedText("barcode_letter_t");
                        txtBarcode.SelectAll();

                        GenerateRow(parts[2], txtBarcode.Text, lblScanPartTwo.Text);

                        // Copies the three parts into a four-slot array whose last slot is the
                        // ident. Example: {"A","0","B"} becomes {"A","0","B",ident}, and the
                        // ticket is {ident,"B","A",ident}.
                        string[] sendPart = new string[parts.Length + 1];
                        for (int i = 0; i < parts.Length; i++) {
                            sendPart[i] = parts[i];
                        }

                        sendPart[sendPart.Length - 1] = "f26a38f9-6357-4437-84e1-e34231e5b2ad";

                        GenerateAutomaticTicket("f26a38f9-6357-4437-84e1-e34231e5b2ad", sendPart);

                        if (Core.PlaySound("barcode_success"))
                            e.Handled = true;
                    }
                    else if (scannedValue == 1) {
                        if (_scanPartTwo) {
                            // The pair completes only when both outer parts equal the held scan's.
                            // Scanning the same half again gives a yellow warning and keeps
                            // waiting. If the outer parts differ, nothing returns and control
                            // falls to the refocus after the try, leaving the pending pair and the
                            // indicator as they were.
                            if (_scannedPart[0] == parts[0] && _scannedPart[2] == parts[2]) {
                                if (Convert.ToInt32(_scannedPart[1]) == scannedValue) {
                                    pnlScanState.BackColor = System.Drawing.Color.Yellow;
                                    lblScanPartTwo.Text = Core.GetLoadedText("barcode_samepart_t");
                                    if (Core.PlaySound("barcode_scan"))
                                        e.Handled = true;
                                    return;
                                }

                                // A held 2 followed by 1 completes the pair: state is cleared
                                // before the row and ticket are produced.
                                if (Convert.ToInt32(_scannedPart[1]) == 2) {
                                    pnlScanState.BackColor = System.Drawing.Color.Green;
                                    lblScanPartTwo.Text = Core.GetLoadedText("barcode_delivery_t");
                                    _scanPartTwo = false;
                                    _scannedPart = null;

                                    GenerateRow(parts[2], txtBarcode.Text, lblScanPartTwo.Text);
                                    txtBarcode.SelectAll();

                                  GenerateAutomaticTicket("ff776877-e769-4d12-80fa-79d7f0a0cee5", parts);

                                    if (Core.PlaySound("barcode_success"))
                                        e.Handled = true;
                                    return;
                                }
                            }
                        }
                        else {
                            // With chkLetter_Only checked, a 1 or 2 is sent at once as a letter
                            // ticket shaped like the 0 case, and no pair is started; colour and
                            // sound stay unchanged.
                            if (chkLetter_Only.Checked) {
                                GenerateRow(parts[2], txtBarcode.Text, lblScanPartTwo.Text);


                                string[] sendPart = new string[parts.Length + 1];
                                for (int i = 0; i < parts.Length; i++) {
                                    sendPart[i] = parts[i];
                                }

                                sendPart[sendPart.Length - 1] = "f26a38f9-6357-4437-84e1-e34231e5b2ad";

                                GenerateAutomaticTicket("f26a38f9-6357-4437-84e1-e34231e5b2ad", sendPart);

                            } else {
                                // Stores the array reference as the first half and shows yellow
                                // until the partner scan arrives.
                                _scannedPart = parts;
                                _scanPartTwo = true;
                                pnlScanState.BackColor = System.Drawing.Color.Yellow;
                                lblScanPartTwo.Text = Core.GetLoadedText("barcode_scanparttwo_t");
                                txtBarcode.SelectAll();
                                if (Core.PlaySound("barcode_scan"))
                                    e.Handled = true;
                            }
                           
                            return;
                        }
                    }
                    else if (scannedValue == 2) {
                        if (_scanPartTwo) {
                            if (_scannedPart[0] == parts[0] && _scannedPart[2] == parts[2]) {
                                // Here the middle parts are compared as strings, while the 1
                                // branch compares them as numbers after parsing.
                                if (_scannedPart[1] == parts[1]) {
                                    pnlScanState.BackColor = System.Drawing.Color.Yellow;
                                    lblScanPartTwo.Text = Core.GetLoadedText("barcode_samepart_t");
                                    if (Core.PlaySound("barcode_scan"))
                                        e.Handled = true;
                                    return;
                                }

                                // A held 1 followed by 2 completes the pair with the same ident as
                                // the 2-then-1 order.
                                if (Convert.ToInt32(_scannedPart[1]) == 1) {
                                    pnlScanState.BackColor = System.Drawing.Color.Green;
                                    lblScanPartTwo.Text = Core.GetLoadedText("barcode_delivery_t");
                                    _scanPartTwo = false;
                                    _scannedPart = null;

                                    GenerateRow(parts[2], txtBarcode.Text, lblScanPartTwo.Text);
                                    txtBarcode.SelectAll();

                                    GenerateAutomaticTicket("ff776877-e769-4d12-80fa-79d7f0a0cee5",parts);
                                   
                                    if (Core.PlaySound("barcode_success"))
                                        e.Handled = true;
                                    return;
                                }
                            }
                        }
                        else {
                            if (chkLetter_Only.Checked) {
                                GenerateRow(parts[2], txtBarcode.Text, lblScanPartTwo.Text);

                                string[] sendPart = new string[parts.Length + 1];
                                for (int i = 0; i < parts.Length; i++) {
                                    sendPart[i] = parts[i];
                                }

                                sendPart[sendPart.Length - 1] = "f26a38f9-6357-4437-84e1-e34231e5b2ad";
                                txtBarcode.SelectAll();
                                GenerateAutomaticTicket("f26a38f9-6357-4437-84e1-e34231e5b2ad", sendPart);

                            } else {
                                _scannedPart = parts;
                                _scanPartTwo = true;
                                pnlScanState.BackColor = System.Drawing.Color.Yellow;
                                lblScanPartTwo.Text = Core.GetLoadedText("barcode_scanparttwo_t");
                                txtBarcode.SelectAll();
                                if (Core.PlaySound("barcode_scan"))
                                    e.Handled = true;
                            }
                           
                            return;
                        }
                    }
                    else {
                        // Routes every number other than 0, 1 or 2 to the catch, where it is
                        // reported as not identified.
                        throw new Exception();
                    }
                }
                catch {
                    // The bare catch also takes any exception from Core calls or from
                    // GenerateAutomaticTicket and Data_Load inside the try, shows it as an
                    // unrecognised barcode and leaves a pending pair in place.
                    pnlScanState.BackColor = System.Drawing.Color.Red;
                    lblScanPartTwo.Text = Core.GetLoadedText("barcode_notidentified_t");
                    txtBarcode.SelectAll();
                    if (Core.PlaySound("barcode_error"))
                        e.Handled = true;
                    return;
                }

                // Reached only by the 1/2 paths with mismatched outer parts; it just returns focus
                // and selection to the input box.
                txtBarcode.Select();
                txtBarcode.Focus();
                txtBarcode.SelectAll();
            } else {
                // Escape inside txtBarcode is handled here, because BindKeyUpEvent never hooks
                // this box.
                if (e.KeyCode == Keys.Escape)
                    CancelBarcodeInput();
            }
        }

        #endregion

        #region Reset Inputs

        private void btnResetInput_Click(object sender, EventArgs e) {
            CancelBarcodeInput();
        }

        #endregion

        private void btn_Close_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Adds Control_KeyUp to the control, then recurses into its children, skipping txtBarcode
        /// by name at any depth.
        /// </summary>
        private void BindKeyUpEvent(Control control) {
            control.KeyUp += Control_KeyUp;
            if (control.Controls.Count != 0) {
                foreach (Control c in control.Controls) {
                    if (c.Name != txtBarcode.Name) {
                        BindKeyUpEvent(c);
                    }
                }
            }
        }

        #region Generate Grid

        /// <summary>
        /// Makes a one-row, three-column grid and fills row 0 with headers. SourceGrid's indexer
        /// takes the row first, so the first index stays 0 while the second walks columns 0 to 2.
        /// The third header is blank and sits above the status text.
        /// </summary>
        private void GenerateGridHeader() {
            dgvData.Redim(1, 3);

            int col = 0;
            int row = 0;

            dgvData[col, row] = new Cell(Core.GetLoadedText("kdnr_t"));
            dgvData[col, row].View = new ColumnHeader();
            row++;
            dgvData[col, row] = new Cell(Core.GetLoadedText("barcode_t"));
            dgvData[col, row].View = new ColumnHeader();
            row++;
            dgvData[col, row] = new Cell();
            dgvData[col, row].View = new ColumnHeader();

            dgvData.Columns.AutoSize(true);
        }

        /// <summary>
        /// Inserts at index 1, just under the header, so the latest scan is listed first. Row 1
        /// then gets the value, the raw barcode and the status text in columns 0 to 2. Grid rows
        /// are never removed here.
        /// </summary>
        private void GenerateRow(string kdnr, string barcode, string text) {
            dgvData.Rows.Insert(1);

            int col = 1;
            int row = 0;

            dgvData[col, row] = new Cell(kdnr);
            row++;
            dgvData[col, row] = new Cell(barcode);
            row++;

            dgvData[col, row] = new Cell(text);

            dgvData.Columns.AutoSize(true);
        }

        #endregion

        #region Reset Operations

        /// <summary>
        /// Returns to idle: clears input and status, resets the indicator colour, drops any held
        /// first half and puts focus back in txtBarcode. Grid rows are kept.
        /// </summary>
        private void CancelBarcodeInput() {
            txtBarcode.Text = null;
            pnlScanState.BackColor = System.Drawing.SystemColors.Control;
            lblScanPartTwo.Text = null;
            _scannedPart = null;
            _scanPartTwo = false;
            txtBarcode.Select();
            txtBarcode.Focus();
        }

        #endregion
        #region Generate Automatic Ticket

        /// <summary>
        /// Builds a ticket whose first three elements are the ident, barcodeParts[2] and
        /// barcodeParts[0]. The r and z idents add the rebuilt barcode, and the letter ident adds
        /// the array's last element. Example: {"K1","R3","X9"} gives {ident,"X9","K1","K1 R3 X9"}.
        /// An unmatched ident leaves ticket null, so nothing is sent.
        /// </summary>
        private void GenerateAutomaticTicket(string ident, string[] barcodeParts)
        {
            string[] ticket = null;

            switch (ident)
            {
                case "f26a38f9-6357-4437-84e1-e34231e5b2ad": //UNE
                    ticket = new[] {ident, barcodeParts[2], barcodeParts[0], barcodeParts[barcodeParts.Length - 1]}
                        ;
                    break;
                case "248fa698-e8d8-49a2-bd02-142699e7f816": //Rechnung
                    ticket = new[] {ident, barcodeParts[2], barcodeParts[0], barcodeParts[0] +" " + barcodeParts[1] + " " + barcodeParts[2]};
                    break;
                case "9a9dcf54-084b-4fee-80d1-e585bc2e4e03": //Erinnerung
                    ticket = new[] {ident, barcodeParts[2], barcodeParts[0], barcodeParts[0] +" " + barcodeParts[1] + " " + barcodeParts[2]};
                    break;
                case "f7148daa-fe24-4c58-bda8-3ab87dda3bbb": //Versand
                    ticket = new[] {ident, barcodeParts[2], barcodeParts[0]};
                    break;
                case "ff776877-e769-4d12-80fa-79d7f0a0cee5": //Zustellung
                    ticket = new[] {ident, barcodeParts[2], barcodeParts[0]};
                    break;
            }
            

            if (ticket != null)
            {
                // Sends the ticket as an INSERT request of main type TALBUSS through the inherited
                // Data_Load.
                Data_Load(Nucleus.Core.Request.MainType.TALBUSS, Nucleus.Core.Request.Type.INSERT, true, ticket);
            }
        }

        #endregion

        /// <summary>
        /// Disposes designer components only on explicit disposal, then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a six-column table holds the label, text box, state panel, reset
        /// button and checkbox in row 0, the status label spanning row 1 and the grid spanning row
        /// 2, with btn_Close in a bottom-docked panel. txtBarcode's KeyUp is wired here, while the
        /// Escape handlers for other controls are added at Form_Load.
        /// </summary>
        private void InitializeComponent() {
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            lblBarcode = new System.Windows.Forms.Label();
            txtBarcode = new System.Windows.Forms.TextBox();
            pnlScanState = new System.Windows.Forms.Panel();
            dgvData = new SourceGrid.Grid();
            btnResetInput = new System.Windows.Forms.Button();
            lblScanPartTwo = new System.Windows.Forms.Label();
            chkLetter_Only = new System.Windows.Forms.CheckBox();
            panel1 = new System.Windows.Forms.Panel();
            btn_Close = new System.Windows.Forms.Button();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 6;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 265F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(lblBarcode, 0, 0);
            tableLayoutPanel1.Controls.Add(txtBarcode, 1, 0);
            tableLayoutPanel1.Controls.Add(pnlScanState, 2, 0);
            tableLayoutPanel1.Controls.Add(dgvData, 0, 2);
            tableLayoutPanel1.Controls.Add(btnResetInput, 3, 0);
            tableLayoutPanel1.Controls.Add(lblScanPartTwo, 3, 1);
            tableLayoutPanel1.Controls.Add(chkLetter_Only, 5, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(656, 367);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // lblBarcode
            // 
            lblBarcode.AutoSize = true;
            lblBarcode.Dock = System.Windows.Forms.DockStyle.Fill;
            lblBarcode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblBarcode.Location = new System.Drawing.Point(3, 0);
            lblBarcode.Name = "lblBarcode";
            lblBarcode.Size = new System.Drawing.Size(58, 29);
            lblBarcode.TabIndex = 0;
            lblBarcode.Tag = "barcode";
            lblBarcode.Text = "Barcode:";
            lblBarcode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtBarcode
            // 
            txtBarcode.Dock = System.Windows.Forms.DockStyle.Fill;
            txtBarcode.Location = new System.Drawing.Point(67, 3);
            txtBarcode.Name = "txtBarcode";
            txtBarcode.Size = new System.Drawing.Size(259, 20);
            txtBarcode.TabIndex = 1;
            txtBarcode.KeyUp += txtBarcode_KeyUp;
            // 
            // pnlScanState
            // 
            pnlScanState.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlScanState.Location = new System.Drawing.Point(332, 3);
            pnlScanState.Name = "pnlScanState";
            pnlScanState.Size = new System.Drawing.Size(25, 23);
            pnlScanState.TabIndex = 2;
            // 
            // dgvData
            // 
            tableLayoutPanel1.SetColumnSpan(dgvData, 6);
            dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvData.EnableSort = true;
            dgvData.Location = new System.Drawing.Point(3, 52);
            dgvData.Name = "dgvData";
            dgvData.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            dgvData.SelectionMode = SourceGrid.GridSelectionMode.Row;
            dgvData.Size = new System.Drawing.Size(650, 312);
            dgvData.TabIndex = 4;
            dgvData.TabStop = true;
            dgvData.ToolTipText = "";
            // 
            // btnResetInput
            // 
            btnResetInput.AutoSize = true;
            btnResetInput.Dock = System.Windows.Forms.DockStyle.Left;
            btnResetInput.Location = new System.Drawing.Point(363, 3);
            btnResetInput.Name = "btnResetInput";
            btnResetInput.Size = new System.Drawing.Size(82, 23);
            btnResetInput.TabIndex = 5;
            btnResetInput.Tag = "reset_t";
            btnResetInput.Text = "Zurücksetzen";
            btnResetInput.UseVisualStyleBackColor = true;
            btnResetInput.Click += btnResetInput_Click;
            // 
            // lblScanPartTwo
            // 
            tableLayoutPanel1.SetColumnSpan(lblScanPartTwo, 6);
            lblScanPartTwo.Dock = System.Windows.Forms.DockStyle.Fill;
            lblScanPartTwo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblScanPartTwo.Location = new System.Drawing.Point(3, 29);
            lblScanPartTwo.Name = "lblScanPartTwo";
            lblScanPartTwo.Size = new System.Drawing.Size(650, 20);
            lblScanPartTwo.TabIndex = 3;
            lblScanPartTwo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chkLetter_Only
            // 
            chkLetter_Only.AutoSize = true;
            chkLetter_Only.Dock = System.Windows.Forms.DockStyle.Fill;
            chkLetter_Only.Location = new System.Drawing.Point(471, 3);
            chkLetter_Only.Name = "chkLetter_Only";
            chkLetter_Only.Size = new System.Drawing.Size(182, 23);
            chkLetter_Only.TabIndex = 6;
            chkLetter_Only.Tag = "letter_only_t";
            chkLetter_Only.Text = "Nur Anschreiben";
            chkLetter_Only.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            panel1.Controls.Add(btn_Close);
            panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 367);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(656, 25);
            panel1.TabIndex = 1;
            // 
            // btn_Close
            // 
            btn_Close.AutoSize = true;
            btn_Close.Dock = System.Windows.Forms.DockStyle.Right;
            btn_Close.Location = new System.Drawing.Point(581, 0);
            btn_Close.Name = "btn_Close";
            btn_Close.Size = new System.Drawing.Size(75, 25);
            btn_Close.TabIndex = 0;
            btn_Close.Tag = "close_t";
            btn_Close.Text = "Schließen";
            btn_Close.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btn_Close.UseVisualStyleBackColor = true;
            btn_Close.Click += btn_Close_Click;
            // 
            // frmBarcode_Scan
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(656, 392);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(panel1);
            Name = "frmBarcode_Scan";
            Text = "frmBarcode_Scan";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
