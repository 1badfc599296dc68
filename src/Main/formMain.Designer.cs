namespace EzDisplay
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip_Hint = new System.Windows.Forms.ToolTip(this.components);
            this.button_ClosePort = new System.Windows.Forms.Button();
            this.button_Connect = new System.Windows.Forms.Button();
            this.cbBaudRate = new System.Windows.Forms.ComboBox();
            this.comboBox_UartPort = new System.Windows.Forms.ComboBox();
            this.But_ReCheck = new System.Windows.Forms.Button();
            this.listView_CommHistory = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.listViewDeviceCommandsTable = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.button_CancelBatchSend = new System.Windows.Forms.Button();
            this.numericUpDown_BatchSendDelay = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.button_Insert = new System.Windows.Forms.Button();
            this.button_SendAll = new System.Windows.Forms.Button();
            this.button_Clear = new System.Windows.Forms.Button();
            this.textBox_Path = new System.Windows.Forms.TextBox();
            this.button_Save = new System.Windows.Forms.Button();
            this.button_Load = new System.Windows.Forms.Button();
            this.StopSingleAnimation = new System.Windows.Forms.Button();
            this.btPageSet_3 = new System.Windows.Forms.Button();
            this.btPageSet_2 = new System.Windows.Forms.Button();
            this.btPageSet_5 = new System.Windows.Forms.Button();
            this.btPageSet_6 = new System.Windows.Forms.Button();
            this.btPageSet_4 = new System.Windows.Forms.Button();
            this.btPageSet_7 = new System.Windows.Forms.Button();
            this.btPageSet_1 = new System.Windows.Forms.Button();
            this.StartPageSliding = new System.Windows.Forms.Button();
            this.StopMultiAnimation = new System.Windows.Forms.Button();
            this.comboBox_FontNames = new System.Windows.Forms.ComboBox();
            this.checkedListBox_Style = new System.Windows.Forms.CheckedListBox();
            this.numericUpDown_FontSzie = new System.Windows.Forms.NumericUpDown();
            this.textBox_Text2Image = new System.Windows.Forms.TextBox();
            this.button_TxtImageLoad = new System.Windows.Forms.Button();
            this.comboBox_Resolution = new System.Windows.Forms.ComboBox();
            this.button_TxtImageSave = new System.Windows.Forms.Button();
            this.button_Fnt_Clear = new System.Windows.Forms.Button();
            this.listView_TextCommandList = new ListViewEx();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.button_Append = new System.Windows.Forms.Button();
            this.button_Delete = new System.Windows.Forms.Button();
            this.nmQRSize = new System.Windows.Forms.NumericUpDown();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPage5 = new Utility.myPageClass();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.cb_OFFLine = new System.Windows.Forms.CheckBox();
            this.comboLanguage = new System.Windows.Forms.ComboBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.propertyGrid_Comm = new System.Windows.Forms.PropertyGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.splitContainer6 = new System.Windows.Forms.SplitContainer();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabPage1 = new Utility.myPageClass();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.checkBox_LoopSend = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new Utility.myPageClass();
            this.labelColor = new System.Windows.Forms.Label();
            this.buttonShowContent = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.nudSingleAniSpeed = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.combo_AnimationEffect = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SinglePageAnimation = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.nudMultiPageInterval = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.nudMultiAniSpeed = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.combo_ColorEffect = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.MultiPageAnimation = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.MultiPagesSwitchingCounter = new System.Windows.Forms.NumericUpDown();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.but_LoadCode = new System.Windows.Forms.Button();
            this.but_ClearDisplay = new System.Windows.Forms.Button();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.nud_NewColor = new System.Windows.Forms.NumericUpDown();
            this.nud_OldColor = new System.Windows.Forms.NumericUpDown();
            this.but_ReplaceColor = new System.Windows.Forms.Button();
            this.but_ReadFromDisplay = new System.Windows.Forms.Button();
            this.but_UpdateBG = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.Arrow_D = new ArrowButton.ArrowButton();
            this.Arrow_L = new ArrowButton.ArrowButton();
            this.Arrow_R = new ArrowButton.ArrowButton();
            this.Arrow_U = new ArrowButton.ArrowButton();
            this.but_RestoreBG = new System.Windows.Forms.Button();
            this.but_SaveToEeprom = new System.Windows.Forms.Button();
            this.but_ReadFromEeprom = new System.Windows.Forms.Button();
            this.numUDY = new System.Windows.Forms.NumericUpDown();
            this.numUDX = new System.Windows.Forms.NumericUpDown();
            this.numUDID = new System.Windows.Forms.NumericUpDown();
            this.cb_ColorSet = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btQRCode = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.button_ImageSend = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.pb_Color = new System.Windows.Forms.PictureBox();
            this.pictureBox_PageA = new System.Windows.Forms.PictureBox();
            this.buttonResolutionConfig = new System.Windows.Forms.Button();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_BatchSendDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_FontSzie)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmQRSize)).BeginInit();
            this.tabControlMain.SuspendLayout();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).BeginInit();
            this.splitContainer6.Panel1.SuspendLayout();
            this.splitContainer6.Panel2.SuspendLayout();
            this.splitContainer6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSingleAniSpeed)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.tabPage7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiPageInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiAniSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MultiPagesSwitchingCounter)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_NewColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_OldColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDID)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Color)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_PageA)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
            // 
            // toolTip_Hint
            // 
            this.toolTip_Hint.AutomaticDelay = 250;
            this.toolTip_Hint.AutoPopDelay = 5000;
            this.toolTip_Hint.InitialDelay = 250;
            this.toolTip_Hint.ReshowDelay = 50;
            this.toolTip_Hint.ShowAlways = true;
            // 
            // button_ClosePort
            // 
            resources.ApplyResources(this.button_ClosePort, "button_ClosePort");
            this.button_ClosePort.Name = "button_ClosePort";
            this.toolTip_Hint.SetToolTip(this.button_ClosePort, resources.GetString("button_ClosePort.ToolTip"));
            this.button_ClosePort.UseVisualStyleBackColor = true;
            this.button_ClosePort.Click += new System.EventHandler(this.button_ClosePort_Click);
            // 
            // button_Connect
            // 
            resources.ApplyResources(this.button_Connect, "button_Connect");
            this.button_Connect.Name = "button_Connect";
            this.toolTip_Hint.SetToolTip(this.button_Connect, resources.GetString("button_Connect.ToolTip"));
            this.button_Connect.UseVisualStyleBackColor = true;
            this.button_Connect.Click += new System.EventHandler(this.button_Connect_Click);
            // 
            // cbBaudRate
            // 
            resources.ApplyResources(this.cbBaudRate, "cbBaudRate");
            this.cbBaudRate.FormattingEnabled = true;
            this.cbBaudRate.Items.AddRange(new object[] {
            resources.GetString("cbBaudRate.Items"),
            resources.GetString("cbBaudRate.Items1"),
            resources.GetString("cbBaudRate.Items2"),
            resources.GetString("cbBaudRate.Items3")});
            this.cbBaudRate.Name = "cbBaudRate";
            this.toolTip_Hint.SetToolTip(this.cbBaudRate, resources.GetString("cbBaudRate.ToolTip"));
            // 
            // comboBox_UartPort
            // 
            resources.ApplyResources(this.comboBox_UartPort, "comboBox_UartPort");
            this.comboBox_UartPort.FormattingEnabled = true;
            this.comboBox_UartPort.Name = "comboBox_UartPort";
            this.toolTip_Hint.SetToolTip(this.comboBox_UartPort, resources.GetString("comboBox_UartPort.ToolTip"));
            this.comboBox_UartPort.SelectedIndexChanged += new System.EventHandler(this.comboBox_UartPort_SelectedIndexChanged);
            // 
            // But_ReCheck
            // 
            resources.ApplyResources(this.But_ReCheck, "But_ReCheck");
            this.But_ReCheck.Name = "But_ReCheck";
            this.toolTip_Hint.SetToolTip(this.But_ReCheck, resources.GetString("But_ReCheck.ToolTip"));
            this.But_ReCheck.UseVisualStyleBackColor = true;
            this.But_ReCheck.Click += new System.EventHandler(this.But_ReCheck_Click);
            // 
            // listView_CommHistory
            // 
            this.listView_CommHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8});
            resources.ApplyResources(this.listView_CommHistory, "listView_CommHistory");
            this.listView_CommHistory.HideSelection = false;
            this.listView_CommHistory.Name = "listView_CommHistory";
            this.toolTip_Hint.SetToolTip(this.listView_CommHistory, resources.GetString("listView_CommHistory.ToolTip"));
            this.listView_CommHistory.UseCompatibleStateImageBehavior = false;
            this.listView_CommHistory.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Tag = "columnHeader5";
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            this.columnHeader6.Tag = "columnHeader6";
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // columnHeader7
            // 
            this.columnHeader7.Tag = "columnHeader7";
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            // 
            // columnHeader8
            // 
            this.columnHeader8.Tag = "columnHeader8";
            resources.ApplyResources(this.columnHeader8, "columnHeader8");
            // 
            // listViewDeviceCommandsTable
            // 
            this.listViewDeviceCommandsTable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            resources.ApplyResources(this.listViewDeviceCommandsTable, "listViewDeviceCommandsTable");
            this.listViewDeviceCommandsTable.FullRowSelect = true;
            this.listViewDeviceCommandsTable.HideSelection = false;
            this.listViewDeviceCommandsTable.MultiSelect = false;
            this.listViewDeviceCommandsTable.Name = "listViewDeviceCommandsTable";
            this.toolTip_Hint.SetToolTip(this.listViewDeviceCommandsTable, resources.GetString("listViewDeviceCommandsTable.ToolTip"));
            this.listViewDeviceCommandsTable.UseCompatibleStateImageBehavior = false;
            this.listViewDeviceCommandsTable.View = System.Windows.Forms.View.Details;
            this.listViewDeviceCommandsTable.DoubleClick += new System.EventHandler(this.listViewDeviceCommandsTable_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Tag = "columnHeader1";
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            this.columnHeader2.Tag = "columnHeader2";
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            this.columnHeader3.Tag = "columnHeader3";
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            this.columnHeader4.Tag = "columnHeader4";
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // button_CancelBatchSend
            // 
            resources.ApplyResources(this.button_CancelBatchSend, "button_CancelBatchSend");
            this.button_CancelBatchSend.Name = "button_CancelBatchSend";
            this.toolTip_Hint.SetToolTip(this.button_CancelBatchSend, resources.GetString("button_CancelBatchSend.ToolTip"));
            this.button_CancelBatchSend.UseVisualStyleBackColor = true;
            this.button_CancelBatchSend.Click += new System.EventHandler(this.button_CancelBatchSend_Click);
            // 
            // numericUpDown_BatchSendDelay
            // 
            resources.ApplyResources(this.numericUpDown_BatchSendDelay, "numericUpDown_BatchSendDelay");
            this.numericUpDown_BatchSendDelay.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.numericUpDown_BatchSendDelay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_BatchSendDelay.Name = "numericUpDown_BatchSendDelay";
            this.toolTip_Hint.SetToolTip(this.numericUpDown_BatchSendDelay, resources.GetString("numericUpDown_BatchSendDelay.ToolTip"));
            this.numericUpDown_BatchSendDelay.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.toolTip_Hint.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // button_Insert
            // 
            resources.ApplyResources(this.button_Insert, "button_Insert");
            this.button_Insert.Name = "button_Insert";
            this.toolTip_Hint.SetToolTip(this.button_Insert, resources.GetString("button_Insert.ToolTip"));
            this.button_Insert.UseVisualStyleBackColor = true;
            this.button_Insert.Click += new System.EventHandler(this.button_Insert_Click);
            // 
            // button_SendAll
            // 
            resources.ApplyResources(this.button_SendAll, "button_SendAll");
            this.button_SendAll.Name = "button_SendAll";
            this.toolTip_Hint.SetToolTip(this.button_SendAll, resources.GetString("button_SendAll.ToolTip"));
            this.button_SendAll.UseVisualStyleBackColor = true;
            this.button_SendAll.Click += new System.EventHandler(this.button_SendAll_Click);
            // 
            // button_Clear
            // 
            resources.ApplyResources(this.button_Clear, "button_Clear");
            this.button_Clear.ForeColor = System.Drawing.Color.Red;
            this.button_Clear.Name = "button_Clear";
            this.toolTip_Hint.SetToolTip(this.button_Clear, resources.GetString("button_Clear.ToolTip"));
            this.button_Clear.UseVisualStyleBackColor = true;
            this.button_Clear.Click += new System.EventHandler(this.button_Clear_Click);
            // 
            // textBox_Path
            // 
            resources.ApplyResources(this.textBox_Path, "textBox_Path");
            this.textBox_Path.Name = "textBox_Path";
            this.textBox_Path.ReadOnly = true;
            this.toolTip_Hint.SetToolTip(this.textBox_Path, resources.GetString("textBox_Path.ToolTip"));
            // 
            // button_Save
            // 
            resources.ApplyResources(this.button_Save, "button_Save");
            this.button_Save.Name = "button_Save";
            this.toolTip_Hint.SetToolTip(this.button_Save, resources.GetString("button_Save.ToolTip"));
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
            // 
            // button_Load
            // 
            resources.ApplyResources(this.button_Load, "button_Load");
            this.button_Load.Name = "button_Load";
            this.toolTip_Hint.SetToolTip(this.button_Load, resources.GetString("button_Load.ToolTip"));
            this.button_Load.UseVisualStyleBackColor = true;
            this.button_Load.Click += new System.EventHandler(this.button_Load_Click);
            // 
            // StopSingleAnimation
            // 
            resources.ApplyResources(this.StopSingleAnimation, "StopSingleAnimation");
            this.StopSingleAnimation.Name = "StopSingleAnimation";
            this.StopSingleAnimation.Tag = "6";
            this.toolTip_Hint.SetToolTip(this.StopSingleAnimation, resources.GetString("StopSingleAnimation.ToolTip"));
            this.StopSingleAnimation.UseVisualStyleBackColor = false;
            this.StopSingleAnimation.Click += new System.EventHandler(this.StopSingleAnimation_Click);
            // 
            // btPageSet_3
            // 
            resources.ApplyResources(this.btPageSet_3, "btPageSet_3");
            this.btPageSet_3.Name = "btPageSet_3";
            this.btPageSet_3.Tag = "2";
            this.toolTip_Hint.SetToolTip(this.btPageSet_3, resources.GetString("btPageSet_3.ToolTip"));
            this.btPageSet_3.UseVisualStyleBackColor = false;
            // 
            // btPageSet_2
            // 
            resources.ApplyResources(this.btPageSet_2, "btPageSet_2");
            this.btPageSet_2.Name = "btPageSet_2";
            this.btPageSet_2.Tag = "1";
            this.toolTip_Hint.SetToolTip(this.btPageSet_2, resources.GetString("btPageSet_2.ToolTip"));
            this.btPageSet_2.UseVisualStyleBackColor = false;
            // 
            // btPageSet_5
            // 
            resources.ApplyResources(this.btPageSet_5, "btPageSet_5");
            this.btPageSet_5.Name = "btPageSet_5";
            this.btPageSet_5.Tag = "4";
            this.toolTip_Hint.SetToolTip(this.btPageSet_5, resources.GetString("btPageSet_5.ToolTip"));
            this.btPageSet_5.UseVisualStyleBackColor = false;
            // 
            // btPageSet_6
            // 
            resources.ApplyResources(this.btPageSet_6, "btPageSet_6");
            this.btPageSet_6.Name = "btPageSet_6";
            this.btPageSet_6.Tag = "5";
            this.toolTip_Hint.SetToolTip(this.btPageSet_6, resources.GetString("btPageSet_6.ToolTip"));
            this.btPageSet_6.UseVisualStyleBackColor = false;
            // 
            // btPageSet_4
            // 
            resources.ApplyResources(this.btPageSet_4, "btPageSet_4");
            this.btPageSet_4.Name = "btPageSet_4";
            this.btPageSet_4.Tag = "3";
            this.toolTip_Hint.SetToolTip(this.btPageSet_4, resources.GetString("btPageSet_4.ToolTip"));
            this.btPageSet_4.UseVisualStyleBackColor = false;
            // 
            // btPageSet_7
            // 
            resources.ApplyResources(this.btPageSet_7, "btPageSet_7");
            this.btPageSet_7.Name = "btPageSet_7";
            this.btPageSet_7.Tag = "6";
            this.toolTip_Hint.SetToolTip(this.btPageSet_7, resources.GetString("btPageSet_7.ToolTip"));
            this.btPageSet_7.UseVisualStyleBackColor = false;
            // 
            // btPageSet_1
            // 
            this.btPageSet_1.BackColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.btPageSet_1, "btPageSet_1");
            this.btPageSet_1.Name = "btPageSet_1";
            this.btPageSet_1.Tag = "0";
            this.toolTip_Hint.SetToolTip(this.btPageSet_1, resources.GetString("btPageSet_1.ToolTip"));
            this.btPageSet_1.UseVisualStyleBackColor = false;
            // 
            // StartPageSliding
            // 
            resources.ApplyResources(this.StartPageSliding, "StartPageSliding");
            this.StartPageSliding.Name = "StartPageSliding";
            this.StartPageSliding.Tag = "6";
            this.toolTip_Hint.SetToolTip(this.StartPageSliding, resources.GetString("StartPageSliding.ToolTip"));
            this.StartPageSliding.UseVisualStyleBackColor = false;
            this.StartPageSliding.Click += new System.EventHandler(this.StartPageSliding_Click);
            // 
            // StopMultiAnimation
            // 
            resources.ApplyResources(this.StopMultiAnimation, "StopMultiAnimation");
            this.StopMultiAnimation.Name = "StopMultiAnimation";
            this.StopMultiAnimation.Tag = "6";
            this.toolTip_Hint.SetToolTip(this.StopMultiAnimation, resources.GetString("StopMultiAnimation.ToolTip"));
            this.StopMultiAnimation.UseVisualStyleBackColor = false;
            this.StopMultiAnimation.Click += new System.EventHandler(this.StopMultiAnimation_Click);
            // 
            // comboBox_FontNames
            // 
            this.comboBox_FontNames.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBox_FontNames.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBox_FontNames.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_FontNames, "comboBox_FontNames");
            this.comboBox_FontNames.Name = "comboBox_FontNames";
            this.toolTip_Hint.SetToolTip(this.comboBox_FontNames, resources.GetString("comboBox_FontNames.ToolTip"));
            this.comboBox_FontNames.SelectedIndexChanged += new System.EventHandler(this.comboBox_FontNames_SelectedIndexChanged);
            // 
            // checkedListBox_Style
            // 
            this.checkedListBox_Style.CheckOnClick = true;
            this.checkedListBox_Style.FormattingEnabled = true;
            this.checkedListBox_Style.Items.AddRange(new object[] {
            resources.GetString("checkedListBox_Style.Items"),
            resources.GetString("checkedListBox_Style.Items1"),
            resources.GetString("checkedListBox_Style.Items2"),
            resources.GetString("checkedListBox_Style.Items3"),
            resources.GetString("checkedListBox_Style.Items4")});
            resources.ApplyResources(this.checkedListBox_Style, "checkedListBox_Style");
            this.checkedListBox_Style.Name = "checkedListBox_Style";
            this.toolTip_Hint.SetToolTip(this.checkedListBox_Style, resources.GetString("checkedListBox_Style.ToolTip"));
            this.checkedListBox_Style.SelectedIndexChanged += new System.EventHandler(this.checkedListBox_Style_SelectedValueChanged);
            // 
            // numericUpDown_FontSzie
            // 
            resources.ApplyResources(this.numericUpDown_FontSzie, "numericUpDown_FontSzie");
            this.numericUpDown_FontSzie.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDown_FontSzie.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.numericUpDown_FontSzie.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_FontSzie.Name = "numericUpDown_FontSzie";
            this.toolTip_Hint.SetToolTip(this.numericUpDown_FontSzie, resources.GetString("numericUpDown_FontSzie.ToolTip"));
            this.numericUpDown_FontSzie.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.numericUpDown_FontSzie.ValueChanged += new System.EventHandler(this.numericUpDown_FontSzie_ValueChanged);
            // 
            // textBox_Text2Image
            // 
            resources.ApplyResources(this.textBox_Text2Image, "textBox_Text2Image");
            this.textBox_Text2Image.Name = "textBox_Text2Image";
            this.toolTip_Hint.SetToolTip(this.textBox_Text2Image, resources.GetString("textBox_Text2Image.ToolTip"));
            this.textBox_Text2Image.TextChanged += new System.EventHandler(this.textBox_Text2Image_TextChanged);
            // 
            // button_TxtImageLoad
            // 
            this.button_TxtImageLoad.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.button_TxtImageLoad.FlatAppearance.BorderSize = 2;
            resources.ApplyResources(this.button_TxtImageLoad, "button_TxtImageLoad");
            this.button_TxtImageLoad.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button_TxtImageLoad.Name = "button_TxtImageLoad";
            this.toolTip_Hint.SetToolTip(this.button_TxtImageLoad, resources.GetString("button_TxtImageLoad.ToolTip"));
            this.button_TxtImageLoad.UseVisualStyleBackColor = true;
            this.button_TxtImageLoad.Click += new System.EventHandler(this.button_TxtImageLoad_Click);
            // 
            // comboBox_Resolution
            // 
            this.comboBox_Resolution.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBox_Resolution.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBox_Resolution.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_Resolution, "comboBox_Resolution");
            this.comboBox_Resolution.Name = "comboBox_Resolution";
            this.toolTip_Hint.SetToolTip(this.comboBox_Resolution, resources.GetString("comboBox_Resolution.ToolTip"));
            this.comboBox_Resolution.SelectedIndexChanged += new System.EventHandler(this.comboBox_Resolution_SelectedIndexChanged);
            // 
            // button_TxtImageSave
            // 
            this.button_TxtImageSave.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.button_TxtImageSave.FlatAppearance.BorderSize = 2;
            resources.ApplyResources(this.button_TxtImageSave, "button_TxtImageSave");
            this.button_TxtImageSave.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button_TxtImageSave.Name = "button_TxtImageSave";
            this.toolTip_Hint.SetToolTip(this.button_TxtImageSave, resources.GetString("button_TxtImageSave.ToolTip"));
            this.button_TxtImageSave.UseVisualStyleBackColor = true;
            this.button_TxtImageSave.Click += new System.EventHandler(this.button_TxtImageSave_Click);
            // 
            // button_Fnt_Clear
            // 
            resources.ApplyResources(this.button_Fnt_Clear, "button_Fnt_Clear");
            this.button_Fnt_Clear.Name = "button_Fnt_Clear";
            this.toolTip_Hint.SetToolTip(this.button_Fnt_Clear, resources.GetString("button_Fnt_Clear.ToolTip"));
            this.button_Fnt_Clear.UseVisualStyleBackColor = true;
            this.button_Fnt_Clear.Click += new System.EventHandler(this.button_Fnt_Clear_Click);
            // 
            // listView_TextCommandList
            // 
            this.listView_TextCommandList.CheckBoxes = true;
            this.listView_TextCommandList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader9,
            this.columnHeader10,
            this.columnHeader11});
            resources.ApplyResources(this.listView_TextCommandList, "listView_TextCommandList");
            this.listView_TextCommandList.HideSelection = false;
            this.listView_TextCommandList.Name = "listView_TextCommandList";
            this.toolTip_Hint.SetToolTip(this.listView_TextCommandList, resources.GetString("listView_TextCommandList.ToolTip"));
            this.listView_TextCommandList.UseCompatibleStateImageBehavior = false;
            this.listView_TextCommandList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Tag = "columnHeader9";
            resources.ApplyResources(this.columnHeader9, "columnHeader9");
            // 
            // columnHeader10
            // 
            this.columnHeader10.Tag = "columnHeader10";
            resources.ApplyResources(this.columnHeader10, "columnHeader10");
            // 
            // columnHeader11
            // 
            this.columnHeader11.Tag = "columnHeader11";
            resources.ApplyResources(this.columnHeader11, "columnHeader11");
            // 
            // button_Append
            // 
            resources.ApplyResources(this.button_Append, "button_Append");
            this.button_Append.Name = "button_Append";
            this.toolTip_Hint.SetToolTip(this.button_Append, resources.GetString("button_Append.ToolTip"));
            this.button_Append.UseVisualStyleBackColor = true;
            this.button_Append.Click += new System.EventHandler(this.button_Append_Click);
            // 
            // button_Delete
            // 
            resources.ApplyResources(this.button_Delete, "button_Delete");
            this.button_Delete.Name = "button_Delete";
            this.toolTip_Hint.SetToolTip(this.button_Delete, resources.GetString("button_Delete.ToolTip"));
            this.button_Delete.UseVisualStyleBackColor = true;
            this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
            // 
            // nmQRSize
            // 
            resources.ApplyResources(this.nmQRSize, "nmQRSize");
            this.nmQRSize.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nmQRSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmQRSize.Name = "nmQRSize";
            this.toolTip_Hint.SetToolTip(this.nmQRSize, resources.GetString("nmQRSize.ToolTip"));
            this.nmQRSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPage5);
            this.tabControlMain.Controls.Add(this.tabPage1);
            this.tabControlMain.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControlMain, "tabControlMain");
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.splitContainer3);
            resources.ApplyResources(this.tabPage5, "tabPage5");
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // splitContainer3
            // 
            this.splitContainer3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.cb_OFFLine);
            this.splitContainer3.Panel1.Controls.Add(this.comboLanguage);
            this.splitContainer3.Panel1.Controls.Add(this.lblLanguage);
            this.splitContainer3.Panel1.Controls.Add(this.propertyGrid_Comm);
            this.splitContainer3.Panel1.Controls.Add(this.label1);
            this.splitContainer3.Panel1.Controls.Add(this.button_ClosePort);
            this.splitContainer3.Panel1.Controls.Add(this.button_Connect);
            this.splitContainer3.Panel1.Controls.Add(this.label5);
            this.splitContainer3.Panel1.Controls.Add(this.cbBaudRate);
            this.splitContainer3.Panel1.Controls.Add(this.comboBox_UartPort);
            this.splitContainer3.Panel1.Controls.Add(this.But_ReCheck);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer6);
            // 
            // cb_OFFLine
            // 
            resources.ApplyResources(this.cb_OFFLine, "cb_OFFLine");
            this.cb_OFFLine.Name = "cb_OFFLine";
            this.cb_OFFLine.UseVisualStyleBackColor = true;
            this.cb_OFFLine.CheckedChanged += new System.EventHandler(this.cb_OFFLine_CheckedChanged);
            // 
            // comboLanguage
            // 
            this.comboLanguage.FormattingEnabled = true;
            this.comboLanguage.Items.AddRange(new object[] {
            resources.GetString("comboLanguage.Items"),
            resources.GetString("comboLanguage.Items1"),
            resources.GetString("comboLanguage.Items2")});
            resources.ApplyResources(this.comboLanguage, "comboLanguage");
            this.comboLanguage.Name = "comboLanguage";
            this.comboLanguage.SelectedIndexChanged += new System.EventHandler(this.comboLanguage_SelectedIndexChanged);
            // 
            // lblLanguage
            // 
            resources.ApplyResources(this.lblLanguage, "lblLanguage");
            this.lblLanguage.Name = "lblLanguage";
            // 
            // propertyGrid_Comm
            // 
            resources.ApplyResources(this.propertyGrid_Comm, "propertyGrid_Comm");
            this.propertyGrid_Comm.Name = "propertyGrid_Comm";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // splitContainer6
            // 
            resources.ApplyResources(this.splitContainer6, "splitContainer6");
            this.splitContainer6.Name = "splitContainer6";
            // 
            // splitContainer6.Panel1
            // 
            this.splitContainer6.Panel1.Controls.Add(this.pictureBox1);
            // 
            // splitContainer6.Panel2
            // 
            this.splitContainer6.Panel2.Controls.Add(this.listView_CommHistory);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::EzDisplay.Properties.Resources.alritix_logo;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listViewDeviceCommandsTable);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer4);
            // 
            // splitContainer4
            // 
            resources.ApplyResources(this.splitContainer4, "splitContainer4");
            this.splitContainer4.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.button_Delete);
            this.splitContainer4.Panel1.Controls.Add(this.button_Append);
            this.splitContainer4.Panel1.Controls.Add(this.button_CancelBatchSend);
            this.splitContainer4.Panel1.Controls.Add(this.checkBox_LoopSend);
            this.splitContainer4.Panel1.Controls.Add(this.numericUpDown_BatchSendDelay);
            this.splitContainer4.Panel1.Controls.Add(this.label7);
            this.splitContainer4.Panel1.Controls.Add(this.button_Insert);
            this.splitContainer4.Panel1.Controls.Add(this.button_SendAll);
            this.splitContainer4.Panel1.Controls.Add(this.button_Clear);
            this.splitContainer4.Panel1.Controls.Add(this.textBox_Path);
            this.splitContainer4.Panel1.Controls.Add(this.button_Save);
            this.splitContainer4.Panel1.Controls.Add(this.button_Load);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.listView_TextCommandList);
            // 
            // checkBox_LoopSend
            // 
            resources.ApplyResources(this.checkBox_LoopSend, "checkBox_LoopSend");
            this.checkBox_LoopSend.Name = "checkBox_LoopSend";
            this.checkBox_LoopSend.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.labelColor);
            this.tabPage2.Controls.Add(this.buttonShowContent);
            this.tabPage2.Controls.Add(this.tabControl1);
            this.tabPage2.Controls.Add(this.cb_ColorSet);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.button_Fnt_Clear);
            this.tabPage2.Controls.Add(this.pb_Color);
            this.tabPage2.Controls.Add(this.pictureBox_PageA);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.tabPage2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabPage2_MouseDown);
            this.tabPage2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tabPage2_MouseMove);
            this.tabPage2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabPage2_MouseUp);
            // 
            // labelColor
            // 
            resources.ApplyResources(this.labelColor, "labelColor");
            this.labelColor.Name = "labelColor";
            // 
            // buttonShowContent
            // 
            this.buttonShowContent.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.buttonShowContent.FlatAppearance.BorderSize = 2;
            resources.ApplyResources(this.buttonShowContent, "buttonShowContent");
            this.buttonShowContent.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonShowContent.Name = "buttonShowContent";
            this.buttonShowContent.UseVisualStyleBackColor = true;
            this.buttonShowContent.Click += new System.EventHandler(this.buttonShowCCode_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Controls.Add(this.tabPage7);
            this.tabControl1.Controls.Add(this.tabPage3);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.nudSingleAniSpeed);
            this.tabPage6.Controls.Add(this.label19);
            this.tabPage6.Controls.Add(this.label10);
            this.tabPage6.Controls.Add(this.combo_AnimationEffect);
            this.tabPage6.Controls.Add(this.StopSingleAnimation);
            this.tabPage6.Controls.Add(this.label3);
            this.tabPage6.Controls.Add(this.SinglePageAnimation);
            this.tabPage6.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.tabPage6, "tabPage6");
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // nudSingleAniSpeed
            // 
            resources.ApplyResources(this.nudSingleAniSpeed, "nudSingleAniSpeed");
            this.nudSingleAniSpeed.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudSingleAniSpeed.Name = "nudSingleAniSpeed";
            this.nudSingleAniSpeed.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSingleAniSpeed.ValueChanged += new System.EventHandler(this.ncSingleAniSpeed_ValueChanged);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // combo_AnimationEffect
            // 
            this.combo_AnimationEffect.FormattingEnabled = true;
            resources.ApplyResources(this.combo_AnimationEffect, "combo_AnimationEffect");
            this.combo_AnimationEffect.Name = "combo_AnimationEffect";
            this.combo_AnimationEffect.SelectedIndexChanged += new System.EventHandler(this.combo_AnimationEffect_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // SinglePageAnimation
            // 
            this.SinglePageAnimation.FormattingEnabled = true;
            this.SinglePageAnimation.Items.AddRange(new object[] {
            resources.GetString("SinglePageAnimation.Items"),
            resources.GetString("SinglePageAnimation.Items1"),
            resources.GetString("SinglePageAnimation.Items2"),
            resources.GetString("SinglePageAnimation.Items3"),
            resources.GetString("SinglePageAnimation.Items4"),
            resources.GetString("SinglePageAnimation.Items5"),
            resources.GetString("SinglePageAnimation.Items6"),
            resources.GetString("SinglePageAnimation.Items7"),
            resources.GetString("SinglePageAnimation.Items8"),
            resources.GetString("SinglePageAnimation.Items9"),
            resources.GetString("SinglePageAnimation.Items10"),
            resources.GetString("SinglePageAnimation.Items11"),
            resources.GetString("SinglePageAnimation.Items12"),
            resources.GetString("SinglePageAnimation.Items13"),
            resources.GetString("SinglePageAnimation.Items14"),
            resources.GetString("SinglePageAnimation.Items15")});
            resources.ApplyResources(this.SinglePageAnimation, "SinglePageAnimation");
            this.SinglePageAnimation.Name = "SinglePageAnimation";
            this.SinglePageAnimation.SelectedIndexChanged += new System.EventHandler(this.SinglePageAnimation_SelectedIndexChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btPageSet_3);
            this.groupBox3.Controls.Add(this.btPageSet_2);
            this.groupBox3.Controls.Add(this.btPageSet_5);
            this.groupBox3.Controls.Add(this.btPageSet_6);
            this.groupBox3.Controls.Add(this.btPageSet_4);
            this.groupBox3.Controls.Add(this.btPageSet_7);
            this.groupBox3.Controls.Add(this.btPageSet_1);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.nudMultiPageInterval);
            this.tabPage7.Controls.Add(this.label18);
            this.tabPage7.Controls.Add(this.nudMultiAniSpeed);
            this.tabPage7.Controls.Add(this.label12);
            this.tabPage7.Controls.Add(this.label11);
            this.tabPage7.Controls.Add(this.combo_ColorEffect);
            this.tabPage7.Controls.Add(this.StartPageSliding);
            this.tabPage7.Controls.Add(this.StopMultiAnimation);
            this.tabPage7.Controls.Add(this.label15);
            this.tabPage7.Controls.Add(this.label16);
            this.tabPage7.Controls.Add(this.MultiPageAnimation);
            this.tabPage7.Controls.Add(this.label17);
            this.tabPage7.Controls.Add(this.MultiPagesSwitchingCounter);
            resources.ApplyResources(this.tabPage7, "tabPage7");
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // nudMultiPageInterval
            // 
            resources.ApplyResources(this.nudMultiPageInterval, "nudMultiPageInterval");
            this.nudMultiPageInterval.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudMultiPageInterval.Name = "nudMultiPageInterval";
            this.nudMultiPageInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMultiPageInterval.ValueChanged += new System.EventHandler(this.ncMultiPageInterval_ValueChanged);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // nudMultiAniSpeed
            // 
            resources.ApplyResources(this.nudMultiAniSpeed, "nudMultiAniSpeed");
            this.nudMultiAniSpeed.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudMultiAniSpeed.Name = "nudMultiAniSpeed";
            this.nudMultiAniSpeed.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMultiAniSpeed.ValueChanged += new System.EventHandler(this.ncMultiAniSpeed_ValueChanged);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // combo_ColorEffect
            // 
            this.combo_ColorEffect.FormattingEnabled = true;
            resources.ApplyResources(this.combo_ColorEffect, "combo_ColorEffect");
            this.combo_ColorEffect.Name = "combo_ColorEffect";
            this.combo_ColorEffect.SelectedIndexChanged += new System.EventHandler(this.combo_ColorEffect_SelectedIndexChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // MultiPageAnimation
            // 
            this.MultiPageAnimation.FormattingEnabled = true;
            this.MultiPageAnimation.Items.AddRange(new object[] {
            resources.GetString("MultiPageAnimation.Items"),
            resources.GetString("MultiPageAnimation.Items1"),
            resources.GetString("MultiPageAnimation.Items2"),
            resources.GetString("MultiPageAnimation.Items3"),
            resources.GetString("MultiPageAnimation.Items4"),
            resources.GetString("MultiPageAnimation.Items5"),
            resources.GetString("MultiPageAnimation.Items6"),
            resources.GetString("MultiPageAnimation.Items7"),
            resources.GetString("MultiPageAnimation.Items8"),
            resources.GetString("MultiPageAnimation.Items9"),
            resources.GetString("MultiPageAnimation.Items10"),
            resources.GetString("MultiPageAnimation.Items11"),
            resources.GetString("MultiPageAnimation.Items12"),
            resources.GetString("MultiPageAnimation.Items13"),
            resources.GetString("MultiPageAnimation.Items14"),
            resources.GetString("MultiPageAnimation.Items15")});
            resources.ApplyResources(this.MultiPageAnimation, "MultiPageAnimation");
            this.MultiPageAnimation.Name = "MultiPageAnimation";
            this.MultiPageAnimation.SelectedIndexChanged += new System.EventHandler(this.MultiPageAnimation_SelectedIndexChanged);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // MultiPagesSwitchingCounter
            // 
            resources.ApplyResources(this.MultiPagesSwitchingCounter, "MultiPagesSwitchingCounter");
            this.MultiPagesSwitchingCounter.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.MultiPagesSwitchingCounter.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.MultiPagesSwitchingCounter.Name = "MultiPagesSwitchingCounter";
            this.MultiPagesSwitchingCounter.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.but_LoadCode);
            this.tabPage3.Controls.Add(this.but_ClearDisplay);
            this.tabPage3.Controls.Add(this.label21);
            this.tabPage3.Controls.Add(this.label20);
            this.tabPage3.Controls.Add(this.nud_NewColor);
            this.tabPage3.Controls.Add(this.nud_OldColor);
            this.tabPage3.Controls.Add(this.but_ReplaceColor);
            this.tabPage3.Controls.Add(this.but_ReadFromDisplay);
            this.tabPage3.Controls.Add(this.but_UpdateBG);
            this.tabPage3.Controls.Add(this.label13);
            this.tabPage3.Controls.Add(this.label14);
            this.tabPage3.Controls.Add(this.Arrow_D);
            this.tabPage3.Controls.Add(this.Arrow_L);
            this.tabPage3.Controls.Add(this.Arrow_R);
            this.tabPage3.Controls.Add(this.Arrow_U);
            this.tabPage3.Controls.Add(this.but_RestoreBG);
            this.tabPage3.Controls.Add(this.but_SaveToEeprom);
            this.tabPage3.Controls.Add(this.but_ReadFromEeprom);
            this.tabPage3.Controls.Add(this.numUDY);
            this.tabPage3.Controls.Add(this.numUDX);
            this.tabPage3.Controls.Add(this.numUDID);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // but_LoadCode
            // 
            resources.ApplyResources(this.but_LoadCode, "but_LoadCode");
            this.but_LoadCode.Name = "but_LoadCode";
            this.but_LoadCode.UseVisualStyleBackColor = true;
            this.but_LoadCode.Click += new System.EventHandler(this.but_LoadCode_Click);
            // 
            // but_ClearDisplay
            // 
            resources.ApplyResources(this.but_ClearDisplay, "but_ClearDisplay");
            this.but_ClearDisplay.Name = "but_ClearDisplay";
            this.but_ClearDisplay.UseVisualStyleBackColor = true;
            this.but_ClearDisplay.Click += new System.EventHandler(this.but_ClearDisplay_Click);
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // nud_NewColor
            // 
            resources.ApplyResources(this.nud_NewColor, "nud_NewColor");
            this.nud_NewColor.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nud_NewColor.Name = "nud_NewColor";
            // 
            // nud_OldColor
            // 
            resources.ApplyResources(this.nud_OldColor, "nud_OldColor");
            this.nud_OldColor.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nud_OldColor.Name = "nud_OldColor";
            // 
            // but_ReplaceColor
            // 
            resources.ApplyResources(this.but_ReplaceColor, "but_ReplaceColor");
            this.but_ReplaceColor.Name = "but_ReplaceColor";
            this.but_ReplaceColor.UseVisualStyleBackColor = true;
            this.but_ReplaceColor.Click += new System.EventHandler(this.but_ReplaceColor_Click);
            // 
            // but_ReadFromDisplay
            // 
            resources.ApplyResources(this.but_ReadFromDisplay, "but_ReadFromDisplay");
            this.but_ReadFromDisplay.Name = "but_ReadFromDisplay";
            this.but_ReadFromDisplay.UseVisualStyleBackColor = true;
            this.but_ReadFromDisplay.Click += new System.EventHandler(this.but_ReadFromDisplay_Click);
            // 
            // but_UpdateBG
            // 
            resources.ApplyResources(this.but_UpdateBG, "but_UpdateBG");
            this.but_UpdateBG.Name = "but_UpdateBG";
            this.but_UpdateBG.UseVisualStyleBackColor = true;
            this.but_UpdateBG.Click += new System.EventHandler(this.but_UpdateBG_Click);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // Arrow_D
            // 
            this.Arrow_D.ArrowEnabled = true;
            this.Arrow_D.HoverEndColor = System.Drawing.Color.Blue;
            this.Arrow_D.HoverStartColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.Arrow_D, "Arrow_D");
            ((System.Windows.Forms.Control)this.Arrow_D).Name = "Arrow_D";
            this.Arrow_D.NormalEndColor = System.Drawing.Color.DarkGray;
            this.Arrow_D.NormalStartColor = System.Drawing.Color.DimGray;
            this.Arrow_D.Rotation = 180;
            ((System.Windows.Forms.Control)this.Arrow_D).Click += new System.EventHandler(this.Arrow_D_Click);
            // 
            // Arrow_L
            // 
            this.Arrow_L.ArrowEnabled = true;
            this.Arrow_L.HoverEndColor = System.Drawing.Color.Blue;
            this.Arrow_L.HoverStartColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.Arrow_L, "Arrow_L");
            ((System.Windows.Forms.Control)this.Arrow_L).Name = "Arrow_L";
            this.Arrow_L.NormalEndColor = System.Drawing.Color.DarkGray;
            this.Arrow_L.NormalStartColor = System.Drawing.Color.DimGray;
            this.Arrow_L.Rotation = 270;
            ((System.Windows.Forms.Control)this.Arrow_L).Click += new System.EventHandler(this.Arrow_L_Click);
            // 
            // Arrow_R
            // 
            this.Arrow_R.ArrowEnabled = true;
            this.Arrow_R.HoverEndColor = System.Drawing.Color.Blue;
            this.Arrow_R.HoverStartColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.Arrow_R, "Arrow_R");
            ((System.Windows.Forms.Control)this.Arrow_R).Name = "Arrow_R";
            this.Arrow_R.NormalEndColor = System.Drawing.Color.DarkGray;
            this.Arrow_R.NormalStartColor = System.Drawing.Color.DimGray;
            this.Arrow_R.Rotation = 90;
            ((System.Windows.Forms.Control)this.Arrow_R).Click += new System.EventHandler(this.Arrow_R_Click);
            // 
            // Arrow_U
            // 
            this.Arrow_U.ArrowEnabled = true;
            this.Arrow_U.HoverEndColor = System.Drawing.Color.Blue;
            this.Arrow_U.HoverStartColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.Arrow_U, "Arrow_U");
            ((System.Windows.Forms.Control)this.Arrow_U).Name = "Arrow_U";
            this.Arrow_U.NormalEndColor = System.Drawing.Color.DarkGray;
            this.Arrow_U.NormalStartColor = System.Drawing.Color.DimGray;
            this.Arrow_U.Rotation = 0;
            ((System.Windows.Forms.Control)this.Arrow_U).Click += new System.EventHandler(this.Arrow_U_Click);
            // 
            // but_RestoreBG
            // 
            resources.ApplyResources(this.but_RestoreBG, "but_RestoreBG");
            this.but_RestoreBG.Name = "but_RestoreBG";
            this.but_RestoreBG.UseVisualStyleBackColor = true;
            this.but_RestoreBG.Click += new System.EventHandler(this.but_RestoreBG_Click);
            // 
            // but_SaveToEeprom
            // 
            resources.ApplyResources(this.but_SaveToEeprom, "but_SaveToEeprom");
            this.but_SaveToEeprom.Name = "but_SaveToEeprom";
            this.but_SaveToEeprom.UseVisualStyleBackColor = true;
            this.but_SaveToEeprom.Click += new System.EventHandler(this.but_SaveToEeprom_Click);
            // 
            // but_ReadFromEeprom
            // 
            resources.ApplyResources(this.but_ReadFromEeprom, "but_ReadFromEeprom");
            this.but_ReadFromEeprom.Name = "but_ReadFromEeprom";
            this.but_ReadFromEeprom.UseVisualStyleBackColor = true;
            this.but_ReadFromEeprom.Click += new System.EventHandler(this.but_ReadFromEeprom_Click);
            // 
            // numUDY
            // 
            resources.ApplyResources(this.numUDY, "numUDY");
            this.numUDY.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numUDY.Name = "numUDY";
            this.numUDY.ValueChanged += new System.EventHandler(this.numUDY_ValueChanged);
            // 
            // numUDX
            // 
            resources.ApplyResources(this.numUDX, "numUDX");
            this.numUDX.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numUDX.Name = "numUDX";
            this.numUDX.ValueChanged += new System.EventHandler(this.numUDX_ValueChanged);
            // 
            // numUDID
            // 
            resources.ApplyResources(this.numUDID, "numUDID");
            this.numUDID.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numUDID.Name = "numUDID";
            this.numUDID.ValueChanged += new System.EventHandler(this.numUDID_ValueChanged);
            // 
            // cb_ColorSet
            // 
            resources.ApplyResources(this.cb_ColorSet, "cb_ColorSet");
            this.cb_ColorSet.Name = "cb_ColorSet";
            this.cb_ColorSet.UseVisualStyleBackColor = true;
            this.cb_ColorSet.CheckedChanged += new System.EventHandler(this.cb_ColorSet_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonResolutionConfig);
            this.groupBox2.Controls.Add(this.nmQRSize);
            this.groupBox2.Controls.Add(this.btQRCode);
            this.groupBox2.Controls.Add(this.comboBox_FontNames);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.checkedListBox_Style);
            this.groupBox2.Controls.Add(this.numericUpDown_FontSzie);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.textBox_Text2Image);
            this.groupBox2.Controls.Add(this.button_TxtImageLoad);
            this.groupBox2.Controls.Add(this.comboBox_Resolution);
            this.groupBox2.Controls.Add(this.button_ImageSend);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.button_TxtImageSave);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // btQRCode
            // 
            resources.ApplyResources(this.btQRCode, "btQRCode");
            this.btQRCode.Name = "btQRCode";
            this.btQRCode.UseVisualStyleBackColor = true;
            this.btQRCode.Click += new System.EventHandler(this.btQRCode_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // button_ImageSend
            // 
            this.button_ImageSend.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.button_ImageSend.FlatAppearance.BorderSize = 2;
            resources.ApplyResources(this.button_ImageSend, "button_ImageSend");
            this.button_ImageSend.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button_ImageSend.Name = "button_ImageSend";
            this.button_ImageSend.UseVisualStyleBackColor = true;
            this.button_ImageSend.Click += new System.EventHandler(this.button_ImageSend_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // pb_Color
            // 
            this.pb_Color.BackColor = System.Drawing.Color.White;
            this.pb_Color.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.pb_Color, "pb_Color");
            this.pb_Color.Name = "pb_Color";
            this.pb_Color.TabStop = false;
            this.pb_Color.Click += new System.EventHandler(this.pb_Color_Click);
            // 
            // pictureBox_PageA
            // 
            this.pictureBox_PageA.BackColor = System.Drawing.Color.White;
            this.pictureBox_PageA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBox_PageA, "pictureBox_PageA");
            this.pictureBox_PageA.Name = "pictureBox_PageA";
            this.pictureBox_PageA.TabStop = false;
            // 
            // buttonResolutionConfig
            // 
            resources.ApplyResources(this.buttonResolutionConfig, "buttonResolutionConfig");
            this.buttonResolutionConfig.Name = "buttonResolutionConfig";
            this.buttonResolutionConfig.UseVisualStyleBackColor = true;
            this.buttonResolutionConfig.Click += new System.EventHandler(this.buttonResolutionConfig_Click);
            // 
            // FormMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.statusStrip);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_BatchSendDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_FontSzie)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmQRSize)).EndInit();
            this.tabControlMain.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer6.Panel1.ResumeLayout(false);
            this.splitContainer6.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).EndInit();
            this.splitContainer6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPage1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel1.PerformLayout();
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSingleAniSpeed)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.tabPage7.ResumeLayout(false);
            this.tabPage7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiPageInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiAniSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MultiPagesSwitchingCounter)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_NewColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_OldColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDID)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Color)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_PageA)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.TabControl tabControlMain;
        private Utility.myPageClass tabPage1;
        private Utility.myPageClass tabPage2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Utility.myPageClass tabPage5;
        private System.Windows.Forms.ListView listView_CommHistory;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private ListViewEx listView_TextCommandList;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.TextBox textBox_Path;
        private System.Windows.Forms.Button button_Save;
        private System.Windows.Forms.Button button_Load;
        private System.Windows.Forms.ComboBox comboBox_UartPort;
        private System.Windows.Forms.Button button_SendAll;
        private System.Windows.Forms.Button button_Clear;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.Button button_Insert;
        private System.Windows.Forms.ToolTip toolTip_Hint;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.SplitContainer splitContainer6;
        private System.Windows.Forms.ListView listViewDeviceCommandsTable;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox checkBox_LoopSend;
        private System.Windows.Forms.NumericUpDown numericUpDown_BatchSendDelay;
        private System.Windows.Forms.Button button_CancelBatchSend;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button But_ReCheck;
        private System.Windows.Forms.CheckBox cb_ColorSet;
        private System.Windows.Forms.PictureBox pictureBox_PageA;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.PictureBox pb_Color;
        private System.Windows.Forms.Label labelColor;
        private System.Windows.Forms.ComboBox comboBox_FontNames;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckedListBox checkedListBox_Style;
        private System.Windows.Forms.NumericUpDown numericUpDown_FontSzie;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBox_Text2Image;
        private System.Windows.Forms.Button button_Fnt_Clear;
        private System.Windows.Forms.Button button_TxtImageLoad;
        private System.Windows.Forms.ComboBox comboBox_Resolution;
        private System.Windows.Forms.Button button_ImageSend;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button button_TxtImageSave;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.Button StopSingleAnimation;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox SinglePageAnimation;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btPageSet_3;
        private System.Windows.Forms.Button btPageSet_2;
        private System.Windows.Forms.Button btPageSet_5;
        private System.Windows.Forms.Button btPageSet_6;
        private System.Windows.Forms.Button btPageSet_4;
        private System.Windows.Forms.Button btPageSet_7;
        private System.Windows.Forms.Button btPageSet_1;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.Button StartPageSliding;
        private System.Windows.Forms.Button StopMultiAnimation;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox MultiPageAnimation;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.NumericUpDown MultiPagesSwitchingCounter;
        private System.Windows.Forms.ComboBox cbBaudRate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonShowContent;
        private System.Windows.Forms.Button button_ClosePort;
        private System.Windows.Forms.Button button_Connect;
        private System.Windows.Forms.PropertyGrid propertyGrid_Comm;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboLanguage;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.CheckBox cb_OFFLine;
        private System.Windows.Forms.Button button_Append;
        private System.Windows.Forms.Button button_Delete;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox combo_AnimationEffect;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox combo_ColorEffect;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button but_ReadFromDisplay;
        private System.Windows.Forms.Button but_UpdateBG;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private ArrowButton.ArrowButton Arrow_D;
        private ArrowButton.ArrowButton Arrow_L;
        private ArrowButton.ArrowButton Arrow_R;
        private ArrowButton.ArrowButton Arrow_U;
        private System.Windows.Forms.Button but_RestoreBG;
        private System.Windows.Forms.Button but_SaveToEeprom;
        private System.Windows.Forms.Button but_ReadFromEeprom;
        private System.Windows.Forms.NumericUpDown numUDY;
        private System.Windows.Forms.NumericUpDown numUDX;
        private System.Windows.Forms.NumericUpDown numUDID;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.NumericUpDown nud_NewColor;
        private System.Windows.Forms.NumericUpDown nud_OldColor;
        private System.Windows.Forms.Button but_ReplaceColor;
        private System.Windows.Forms.Button but_ClearDisplay;
        private System.Windows.Forms.NumericUpDown nmQRSize;
        private System.Windows.Forms.Button btQRCode;
        private System.Windows.Forms.NumericUpDown nudMultiPageInterval;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown nudMultiAniSpeed;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown nudSingleAniSpeed;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Button but_LoadCode;
        private System.Windows.Forms.Button buttonResolutionConfig;
    }
}
