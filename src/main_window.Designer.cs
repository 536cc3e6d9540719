namespace USB_link
{
    partial class main_window
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.CheckedListBox IDViewList;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button bt_Receive_log;
        private System.Windows.Forms.StatusStrip status_bar;
        private System.Windows.Forms.ToolStripStatusLabel StatusBar;
        private System.Windows.Forms.ToolStripStatusLabel connected_handy;
        private System.Windows.Forms.ToolStripStatusLabel handy_con;
        private System.Windows.Forms.ToolStripProgressBar log_rx_bar;
        private System.Windows.Forms.CheckBox cb_entire_log;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.SaveFileDialog export_csv_data;
        private System.Windows.Forms.DataGridView TheDataTable;
        private System.Windows.Forms.ToolStripMenuItem debugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadDataToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog Load_data;
        private System.Windows.Forms.ComboBox ValuesInLog;
        private System.Windows.Forms.Panel panel1;
        private LogGraphControl Graph;
        private System.Windows.Forms.ToolStripMenuItem legendColorToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip MenuStripDataTable;
        private System.Windows.Forms.ToolStripMenuItem exportToCSVFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyDataToClipboardToolStripMenuItem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripMenuItem dumpMemmoryToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog dump_memmory;
        private System.Windows.Forms.CheckedListBox TableCheckedListBox;
        private System.Windows.Forms.SaveFileDialog export_txt_data;
        private System.Windows.Forms.ToolStripMenuItem exportToTxtFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Label label_startDate;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonAscending;
        private System.Windows.Forms.RadioButton radioButtonDescending;
        private System.Windows.Forms.CheckedListBox CheckedListBoxMainIDs;
        private System.Windows.Forms.Button buttonClearLog;
        private System.Windows.Forms.ToolStripMenuItem clearLogToolStripMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(main_window));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.optionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.legendColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dumpMemmoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.IDViewList = new System.Windows.Forms.CheckedListBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.bt_Receive_log = new System.Windows.Forms.Button();
            this.cb_entire_log = new System.Windows.Forms.CheckBox();
            this.status_bar = new System.Windows.Forms.StatusStrip();
            this.StatusBar = new System.Windows.Forms.ToolStripStatusLabel();
            this.connected_handy = new System.Windows.Forms.ToolStripStatusLabel();
            this.handy_con = new System.Windows.Forms.ToolStripStatusLabel();
            this.log_rx_bar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label_startDate = new System.Windows.Forms.Label();
            this.Graph = new LogGraphControl();
            this.ValuesInLog = new System.Windows.Forms.ComboBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonAscending = new System.Windows.Forms.RadioButton();
            this.radioButtonDescending = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.TheDataTable = new System.Windows.Forms.DataGridView();
            this.MenuStripDataTable = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exportToTxtFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToCSVFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyDataToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.export_csv_data = new System.Windows.Forms.SaveFileDialog();
            this.Load_data = new System.Windows.Forms.OpenFileDialog();
            this.dump_memmory = new System.Windows.Forms.SaveFileDialog();
            this.TableCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.export_txt_data = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.CheckedListBoxMainIDs = new System.Windows.Forms.CheckedListBox();
            this.buttonClearLog = new System.Windows.Forms.Button();
            this.menuStrip.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.status_bar.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TheDataTable)).BeginInit();
            this.MenuStripDataTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.optionToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.debugToolStripMenuItem});
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.Name = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToolStripMenuItem,
            this.toolStripMenuItem1});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportTextToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click_1);
            // 
            // optionToolStripMenuItem
            // 
            this.optionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingToolStripMenuItem,
            this.clearLogToolStripMenuItem});
            this.optionToolStripMenuItem.Name = "optionToolStripMenuItem";
            resources.ApplyResources(this.optionToolStripMenuItem, "optionToolStripMenuItem");
            // 
            // settingToolStripMenuItem
            // 
            this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
            resources.ApplyResources(this.settingToolStripMenuItem, "settingToolStripMenuItem");
            this.settingToolStripMenuItem.Click += new System.EventHandler(this.settingToolStripMenuItem_Click);
            // 
            // clearLogToolStripMenuItem
            // 
            this.clearLogToolStripMenuItem.Name = "clearLogToolStripMenuItem";
            resources.ApplyResources(this.clearLogToolStripMenuItem, "clearLogToolStripMenuItem");
            this.clearLogToolStripMenuItem.Click += new System.EventHandler(this.clearLogToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // debugToolStripMenuItem
            // 
            this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadDataToolStripMenuItem,
            this.legendColorToolStripMenuItem,
            this.dumpMemmoryToolStripMenuItem});
            resources.ApplyResources(this.debugToolStripMenuItem, "debugToolStripMenuItem");
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            // 
            // loadDataToolStripMenuItem
            // 
            this.loadDataToolStripMenuItem.Name = "loadDataToolStripMenuItem";
            resources.ApplyResources(this.loadDataToolStripMenuItem, "loadDataToolStripMenuItem");
            this.loadDataToolStripMenuItem.Click += new System.EventHandler(this.loadDataToolStripMenuItem_Click);
            // 
            // legendColorToolStripMenuItem
            // 
            this.legendColorToolStripMenuItem.Name = "legendColorToolStripMenuItem";
            resources.ApplyResources(this.legendColorToolStripMenuItem, "legendColorToolStripMenuItem");
            this.legendColorToolStripMenuItem.Click += new System.EventHandler(this.legendColorToolStripMenuItem_Click);
            // 
            // dumpMemmoryToolStripMenuItem
            // 
            this.dumpMemmoryToolStripMenuItem.Name = "dumpMemmoryToolStripMenuItem";
            resources.ApplyResources(this.dumpMemmoryToolStripMenuItem, "dumpMemmoryToolStripMenuItem");
            this.dumpMemmoryToolStripMenuItem.Click += new System.EventHandler(this.dumpMemmoryToolStripMenuItem_Click);
            // 
            // IDViewList
            // 
            resources.ApplyResources(this.IDViewList, "IDViewList");
            this.IDViewList.BackColor = System.Drawing.SystemColors.Control;
            this.IDViewList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.IDViewList.CheckOnClick = true;
            this.IDViewList.FormattingEnabled = true;
            this.IDViewList.Name = "IDViewList";
            this.IDViewList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.IDViewList_ItemCheck);
            this.IDViewList.SelectedIndexChanged += new System.EventHandler(this.IDViewList_SelectedIndexChanged_1);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.bt_Receive_log);
            this.flowLayoutPanel1.Controls.Add(this.cb_entire_log);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // bt_Receive_log
            // 
            resources.ApplyResources(this.bt_Receive_log, "bt_Receive_log");
            this.bt_Receive_log.Name = "bt_Receive_log";
            this.bt_Receive_log.UseVisualStyleBackColor = true;
            this.bt_Receive_log.Click += new System.EventHandler(this.transfer_log);
            // 
            // cb_entire_log
            // 
            resources.ApplyResources(this.cb_entire_log, "cb_entire_log");
            this.cb_entire_log.Checked = true;
            this.cb_entire_log.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_entire_log.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.cb_entire_log.Name = "cb_entire_log";
            this.toolTip.SetToolTip(this.cb_entire_log, resources.GetString("cb_entire_log.ToolTip"));
            this.cb_entire_log.UseVisualStyleBackColor = true;
            // 
            // status_bar
            // 
            this.status_bar.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.status_bar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusBar,
            this.connected_handy,
            this.handy_con,
            this.log_rx_bar});
            resources.ApplyResources(this.status_bar, "status_bar");
            this.status_bar.Name = "status_bar";
            // 
            // StatusBar
            // 
            this.StatusBar.Name = "StatusBar";
            resources.ApplyResources(this.StatusBar, "StatusBar");
            // 
            // connected_handy
            // 
            this.connected_handy.Name = "connected_handy";
            resources.ApplyResources(this.connected_handy, "connected_handy");
            // 
            // handy_con
            // 
            this.handy_con.Name = "handy_con";
            resources.ApplyResources(this.handy_con, "handy_con");
            // 
            // log_rx_bar
            // 
            resources.ApplyResources(this.log_rx_bar, "log_rx_bar");
            this.log_rx_bar.Name = "log_rx_bar";
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            this.tabControl.TabIndexChanged += new System.EventHandler(this.tabControl_TabIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label_startDate);
            this.tabPage1.Controls.Add(this.Graph);
            this.tabPage1.Controls.Add(this.ValuesInLog);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label_startDate
            // 
            resources.ApplyResources(this.label_startDate, "label_startDate");
            this.label_startDate.Name = "label_startDate";
            // 
            // Graph
            // 
            resources.ApplyResources(this.Graph, "Graph");
            this.Graph.EditButtons = System.Windows.Forms.MouseButtons.Left;
            this.Graph.IsEnableHPan = false;
            this.Graph.IsEnableHZoom = false;
            this.Graph.IsEnableVPan = false;
            this.Graph.IsEnableVZoom = false;
            this.Graph.Name = "Graph";
            this.Graph.PanModifierKeys = System.Windows.Forms.Keys.None;
            this.Graph.ScrollGrace = 0D;
            this.Graph.ScrollMaxX = 0D;
            this.Graph.ScrollMaxY = 0D;
            this.Graph.ScrollMaxY2 = 0D;
            this.Graph.ScrollMinX = 0D;
            this.Graph.ScrollMinY = 0D;
            this.Graph.ScrollMinY2 = 0D;
            this.Graph.ZoomModifierKeys = System.Windows.Forms.Keys.Shift;
            // 
            // ValuesInLog
            // 
            this.ValuesInLog.FormattingEnabled = true;
            resources.ApplyResources(this.ValuesInLog, "ValuesInLog");
            this.ValuesInLog.Name = "ValuesInLog";
            this.ValuesInLog.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Controls.Add(this.label1);
            this.tabPage2.Controls.Add(this.TheDataTable);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonAscending);
            this.groupBox1.Controls.Add(this.radioButtonDescending);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radioButtonAscending
            // 
            resources.ApplyResources(this.radioButtonAscending, "radioButtonAscending");
            this.radioButtonAscending.Checked = true;
            this.radioButtonAscending.Name = "radioButtonAscending";
            this.radioButtonAscending.TabStop = true;
            this.radioButtonAscending.UseVisualStyleBackColor = true;
            this.radioButtonAscending.CheckedChanged += new System.EventHandler(this.radioButtonAscending_CheckedChanged);
            // 
            // radioButtonDescending
            // 
            resources.ApplyResources(this.radioButtonDescending, "radioButtonDescending");
            this.radioButtonDescending.Name = "radioButtonDescending";
            this.radioButtonDescending.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // TheDataTable
            // 
            resources.ApplyResources(this.TheDataTable, "TheDataTable");
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.TheDataTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.TheDataTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.TheDataTable.ContextMenuStrip = this.MenuStripDataTable;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.TheDataTable.DefaultCellStyle = dataGridViewCellStyle2;
            this.TheDataTable.Name = "TheDataTable";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.TheDataTable.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            // 
            // MenuStripDataTable
            // 
            this.MenuStripDataTable.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.MenuStripDataTable.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToTxtFileToolStripMenuItem,
            this.exportToCSVFileToolStripMenuItem,
            this.copyDataToClipboardToolStripMenuItem});
            this.MenuStripDataTable.Name = "MenuStripDataTable";
            resources.ApplyResources(this.MenuStripDataTable, "MenuStripDataTable");
            // 
            // exportToTxtFileToolStripMenuItem
            // 
            this.exportToTxtFileToolStripMenuItem.Name = "exportToTxtFileToolStripMenuItem";
            resources.ApplyResources(this.exportToTxtFileToolStripMenuItem, "exportToTxtFileToolStripMenuItem");
            this.exportToTxtFileToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // exportToCSVFileToolStripMenuItem
            // 
            this.exportToCSVFileToolStripMenuItem.Name = "exportToCSVFileToolStripMenuItem";
            resources.ApplyResources(this.exportToCSVFileToolStripMenuItem, "exportToCSVFileToolStripMenuItem");
            this.exportToCSVFileToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem1_Click_1);
            // 
            // copyDataToClipboardToolStripMenuItem
            // 
            this.copyDataToClipboardToolStripMenuItem.Name = "copyDataToClipboardToolStripMenuItem";
            resources.ApplyResources(this.copyDataToClipboardToolStripMenuItem, "copyDataToClipboardToolStripMenuItem");
            this.copyDataToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyDataToClipboardToolStripMenuItem_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // export_csv_data
            // 
            this.export_csv_data.DefaultExt = "txt";
            this.export_csv_data.FileName = "usb link log";
            resources.ApplyResources(this.export_csv_data, "export_csv_data");
            this.export_csv_data.InitialDirectory = System.Environment.ExpandEnvironmentVariables("%USERPROFILE%\\desktop");
            this.export_csv_data.FileOk += new System.ComponentModel.CancelEventHandler(this.export_data_CSV_FileOk);
            // 
            // Load_data
            // 
            this.Load_data.FileName = "openFileDialog1";
            resources.ApplyResources(this.Load_data, "Load_data");
            this.Load_data.InitialDirectory = System.Environment.ExpandEnvironmentVariables("%USERPROFILE%\\desktop");
            this.Load_data.FileOk += new System.ComponentModel.CancelEventHandler(this.Load_data_FileOk);
            // 
            // dump_memmory
            // 
            this.dump_memmory.DefaultExt = "bin";
            this.dump_memmory.FileName = "Polaris_memmory_dump";
            resources.ApplyResources(this.dump_memmory, "dump_memmory");
            this.dump_memmory.InitialDirectory = System.Environment.ExpandEnvironmentVariables("%USERPROFILE%\\desktop");
            this.dump_memmory.FileOk += new System.ComponentModel.CancelEventHandler(this.dump_memmory_FileOk);
            // 
            // TableCheckedListBox
            // 
            resources.ApplyResources(this.TableCheckedListBox, "TableCheckedListBox");
            this.TableCheckedListBox.BackColor = System.Drawing.SystemColors.Control;
            this.TableCheckedListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TableCheckedListBox.CheckOnClick = true;
            this.TableCheckedListBox.FormattingEnabled = true;
            this.TableCheckedListBox.Name = "TableCheckedListBox";
            this.TableCheckedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.TableCheckedListBox_ItemCheck);
            this.TableCheckedListBox.SelectedIndexChanged += new System.EventHandler(this.TableCheckedListBox_SelectedIndexChanged);
            // 
            // export_txt_data
            // 
            this.export_txt_data.DefaultExt = "txt";
            this.export_txt_data.FileName = "usb link log";
            resources.ApplyResources(this.export_txt_data, "export_txt_data");
            this.export_txt_data.InitialDirectory = System.Environment.ExpandEnvironmentVariables("%USERPROFILE%\\desktop");
            this.export_txt_data.FileOk += new System.ComponentModel.CancelEventHandler(this.export_data_txt_FileOk);
            // 
            // CheckedListBoxMainIDs
            // 
            this.CheckedListBoxMainIDs.FormattingEnabled = true;
            resources.ApplyResources(this.CheckedListBoxMainIDs, "CheckedListBoxMainIDs");
            this.CheckedListBoxMainIDs.Name = "CheckedListBoxMainIDs";
            this.CheckedListBoxMainIDs.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.CheckedListBoxMainIDs_ItemCheck);
            // 
            // buttonClearLog
            // 
            resources.ApplyResources(this.buttonClearLog, "buttonClearLog");
            this.buttonClearLog.Name = "buttonClearLog";
            this.buttonClearLog.UseVisualStyleBackColor = true;
            this.buttonClearLog.Click += new System.EventHandler(this.buttonClearLog_Click);
            // 
            // main_window
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CheckedListBoxMainIDs);
            this.Controls.Add(this.buttonClearLog);
            this.Controls.Add(this.TableCheckedListBox);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.status_bar);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.IDViewList);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "main_window";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.main_window_FormClosing);
            this.Load += new System.EventHandler(this.main_window_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.status_bar.ResumeLayout(false);
            this.status_bar.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TheDataTable)).EndInit();
            this.MenuStripDataTable.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
