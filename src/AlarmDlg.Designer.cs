namespace LockDownSvc
{
    partial class AlarmDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmDlg));
            this.durTrackBar = new System.Windows.Forms.TrackBar();
            this.durationGrp = new System.Windows.Forms.GroupBox();
            this.durUnits = new System.Windows.Forms.ComboBox();
            this.durTbox = new System.Windows.Forms.TextBox();
            this.butGrp = new System.Windows.Forms.GroupBox();
            this.atTimeBtn = new System.Windows.Forms.RadioButton();
            this.durationBtn = new System.Windows.Forms.RadioButton();
            this.atGrp = new System.Windows.Forms.GroupBox();
            this.minNum = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.hourNum = new System.Windows.Forms.NumericUpDown();
            this.timeLbl = new System.Windows.Forms.Label();
            this.quickPickCompo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.closelBtn = new System.Windows.Forms.Button();
            this.tableSet2a = new System.Windows.Forms.TableLayoutPanel();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.alarmAtLbl = new System.Windows.Forms.Label();
            this.elapsedLbl = new System.Windows.Forms.Label();
            this.elapsedLeftBtn = new System.Windows.Forms.Button();
            this.soundTbox = new System.Windows.Forms.TextBox();
            this.soundBtn = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.playSndBtn = new System.Windows.Forms.Button();
            this.repeatCk = new System.Windows.Forms.CheckBox();
            this.imageBtn = new System.Windows.Forms.Button();
            this.showImgBtn = new System.Windows.Forms.Button();
            this.imageTbox = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.fontBtn = new System.Windows.Forms.Button();
            this.exeBtn = new System.Windows.Forms.Button();
            this.alarmAtCk = new System.Windows.Forms.CheckBox();
            this.runExeBtn = new System.Windows.Forms.Button();
            this.alarmTbox = new System.Windows.Forms.TextBox();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.executeTbox = new System.Windows.Forms.TextBox();
            this.tableBtns3a = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.elapsedLeftTitle = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelSchd = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.scheduleView = new System.Windows.Forms.ListView();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.colLeft = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colRepeat = new System.Windows.Forms.ColumnHeader();
            this.colSnd = new System.Windows.Forms.ColumnHeader();
            this.colImage = new System.Windows.Forms.ColumnHeader();
            this.colText = new System.Windows.Forms.ColumnHeader();
            this.colExe = new System.Windows.Forms.ColumnHeader();
            this.colDur = new System.Windows.Forms.ColumnHeader();
            this.colDurUnit = new System.Windows.Forms.ColumnHeader();
            this.label4 = new System.Windows.Forms.Label();
            this.delItemBtn = new System.Windows.Forms.Button();
            this.addItemBtn = new System.Windows.Forms.Button();
            this.panel1a = new System.Windows.Forms.Panel();
            this.optionsBtn = new System.Windows.Forms.Button();
            this.animateTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.durTrackBar)).BeginInit();
            this.durationGrp.SuspendLayout();
            this.butGrp.SuspendLayout();
            this.atGrp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.minNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hourNum)).BeginInit();
            this.tableSet2a.SuspendLayout();
            this.tableBtns3a.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.tableMain.SuspendLayout();
            this.panelSchd.SuspendLayout();
            this.panel1a.SuspendLayout();
            this.SuspendLayout();
            // 
            // durTrackBar
            // 
            this.durTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.durTrackBar.AutoSize = false;
            this.durTrackBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.durTrackBar.Location = new System.Drawing.Point(6, 43);
            this.durTrackBar.Maximum = 100;
            this.durTrackBar.Name = "durTrackBar";
            this.durTrackBar.Size = new System.Drawing.Size(395, 30);
            this.durTrackBar.TabIndex = 0;
            this.durTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.toolTip.SetToolTip(this.durTrackBar, "Adjust duration");
            this.durTrackBar.Scroll += new System.EventHandler(this.trackBar_Scroll);
            // 
            // durationGrp
            // 
            this.durationGrp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.durationGrp.Controls.Add(this.durUnits);
            this.durationGrp.Controls.Add(this.durTbox);
            this.durationGrp.Controls.Add(this.durTrackBar);
            this.durationGrp.Location = new System.Drawing.Point(3, 66);
            this.durationGrp.Name = "durationGrp";
            this.durationGrp.Size = new System.Drawing.Size(408, 79);
            this.durationGrp.TabIndex = 2;
            this.durationGrp.TabStop = false;
            this.durationGrp.Text = "Duration";
            // 
            // durUnits
            // 
            this.durUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.durUnits.FormattingEnabled = true;
            this.durUnits.Items.AddRange(new object[] {
            "Seconds",
            "Minutes",
            "Hours",
            "Days"});
            this.durUnits.Location = new System.Drawing.Point(337, 19);
            this.durUnits.Name = "durUnits";
            this.durUnits.Size = new System.Drawing.Size(64, 21);
            this.durUnits.TabIndex = 2;
            this.durUnits.Text = "Minutes";
            this.durUnits.SelectedIndexChanged += new System.EventHandler(this.durUnits_SelectedIndexChanged);
            // 
            // durTbox
            // 
            this.durTbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.durTbox.Location = new System.Drawing.Point(6, 19);
            this.durTbox.Name = "durTbox";
            this.durTbox.Size = new System.Drawing.Size(314, 20);
            this.durTbox.TabIndex = 1;
            this.durTbox.TextChanged += new System.EventHandler(this.durTbox_TextChanged);
            // 
            // butGrp
            // 
            this.butGrp.BackColor = System.Drawing.Color.Transparent;
            this.butGrp.Controls.Add(this.atTimeBtn);
            this.butGrp.Controls.Add(this.durationBtn);
            this.butGrp.Location = new System.Drawing.Point(6, 3);
            this.butGrp.Name = "butGrp";
            this.butGrp.Size = new System.Drawing.Size(150, 36);
            this.butGrp.TabIndex = 4;
            this.butGrp.TabStop = false;
            // 
            // atTimeBtn
            // 
            this.atTimeBtn.AutoSize = true;
            this.atTimeBtn.Location = new System.Drawing.Point(77, 10);
            this.atTimeBtn.Name = "atTimeBtn";
            this.atTimeBtn.Size = new System.Drawing.Size(61, 17);
            this.atTimeBtn.TabIndex = 1;
            this.atTimeBtn.TabStop = true;
            this.atTimeBtn.Text = "At Time";
            this.atTimeBtn.UseVisualStyleBackColor = true;
            this.atTimeBtn.CheckedChanged += new System.EventHandler(this.atTimeBtn_CheckedChanged);
            // 
            // durationBtn
            // 
            this.durationBtn.AutoSize = true;
            this.durationBtn.Location = new System.Drawing.Point(6, 10);
            this.durationBtn.Name = "durationBtn";
            this.durationBtn.Size = new System.Drawing.Size(65, 17);
            this.durationBtn.TabIndex = 0;
            this.durationBtn.TabStop = true;
            this.durationBtn.Text = "Duration";
            this.durationBtn.UseVisualStyleBackColor = true;
            this.durationBtn.CheckedChanged += new System.EventHandler(this.durationBtn_CheckedChanged);
            // 
            // atGrp
            // 
            this.atGrp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.atGrp.Controls.Add(this.minNum);
            this.atGrp.Controls.Add(this.label2);
            this.atGrp.Controls.Add(this.label1);
            this.atGrp.Controls.Add(this.hourNum);
            this.atGrp.Location = new System.Drawing.Point(3, 3);
            this.atGrp.Name = "atGrp";
            this.atGrp.Size = new System.Drawing.Size(408, 57);
            this.atGrp.TabIndex = 5;
            this.atGrp.TabStop = false;
            this.atGrp.Text = "At Time";
            // 
            // minNum
            // 
            this.minNum.Location = new System.Drawing.Point(134, 26);
            this.minNum.Name = "minNum";
            this.minNum.Size = new System.Drawing.Size(50, 20);
            this.minNum.TabIndex = 3;
            this.minNum.ValueChanged += new System.EventHandler(this.minNum_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(101, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(27, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Min:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Hour:";
            // 
            // hourNum
            // 
            this.hourNum.Location = new System.Drawing.Point(45, 26);
            this.hourNum.Name = "hourNum";
            this.hourNum.Size = new System.Drawing.Size(50, 20);
            this.hourNum.TabIndex = 0;
            this.hourNum.ValueChanged += new System.EventHandler(this.hourNum_ValueChanged);
            // 
            // timeLbl
            // 
            this.timeLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.timeLbl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.timeLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.timeLbl.Location = new System.Drawing.Point(12, 9);
            this.timeLbl.Name = "timeLbl";
            this.timeLbl.Size = new System.Drawing.Size(426, 41);
            this.timeLbl.TabIndex = 6;
            this.timeLbl.Text = "HH:MM:ss am";
            this.timeLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.timeLbl.Click += new System.EventHandler(this.timeLbl_Click);
            // 
            // quickPickCompo
            // 
            this.quickPickCompo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.quickPickCompo.FormattingEnabled = true;
            this.quickPickCompo.Items.AddRange(new object[] {
            "In 5 minutes",
            "In 10 minutes",
            "In 30 minutes",
            "In 1 hour",
            "In 2 hours",
            "",
            "At 8am",
            "At 10 am",
            "At Noon",
            "At 2 pm",
            "At 4 pm",
            "At 6 pm",
            "At 8 pm",
            "At 10 pm",
            "At Midnight"});
            this.quickPickCompo.Location = new System.Drawing.Point(77, 82);
            this.quickPickCompo.Name = "quickPickCompo";
            this.quickPickCompo.Size = new System.Drawing.Size(361, 21);
            this.quickPickCompo.TabIndex = 7;
            this.quickPickCompo.SelectedIndexChanged += new System.EventHandler(this.quickPickCompo_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 82);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "QuickPicks:";
            // 
            // closelBtn
            // 
            this.closelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closelBtn.Location = new System.Drawing.Point(363, 791);
            this.closelBtn.Name = "closelBtn";
            this.closelBtn.Size = new System.Drawing.Size(75, 23);
            this.closelBtn.TabIndex = 10;
            this.closelBtn.Text = "Close";
            this.closelBtn.UseVisualStyleBackColor = true;
            this.closelBtn.Click += new System.EventHandler(this.closeBtn_Click);
            // 
            // tableSet2a
            // 
            this.tableSet2a.AutoSize = true;
            this.tableSet2a.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.tableSet2a.ColumnCount = 1;
            this.tableSet2a.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableSet2a.Controls.Add(this.durationGrp, 0, 1);
            this.tableSet2a.Controls.Add(this.atGrp, 0, 0);
            this.tableSet2a.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableSet2a.Location = new System.Drawing.Point(6, 196);
            this.tableSet2a.Name = "tableSet2a";
            this.tableSet2a.RowCount = 2;
            this.tableSet2a.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableSet2a.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableSet2a.Size = new System.Drawing.Size(414, 148);
            this.tableSet2a.TabIndex = 12;
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // alarmAtLbl
            // 
            this.alarmAtLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.alarmAtLbl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.alarmAtLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alarmAtLbl.Location = new System.Drawing.Point(3, 29);
            this.alarmAtLbl.Name = "alarmAtLbl";
            this.alarmAtLbl.Size = new System.Drawing.Size(398, 41);
            this.alarmAtLbl.TabIndex = 13;
            this.alarmAtLbl.Text = "HH:MM:ss am";
            this.alarmAtLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.alarmAtLbl.Click += new System.EventHandler(this.alarmAtLbl_Click);
            // 
            // elapsedLbl
            // 
            this.elapsedLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.elapsedLbl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.elapsedLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.elapsedLbl.Location = new System.Drawing.Point(1, 24);
            this.elapsedLbl.Name = "elapsedLbl";
            this.elapsedLbl.Size = new System.Drawing.Size(400, 41);
            this.elapsedLbl.TabIndex = 15;
            this.elapsedLbl.Text = "HH:MM:ss";
            this.elapsedLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // elapsedLeftBtn
            // 
            this.elapsedLeftBtn.AutoSize = true;
            this.elapsedLeftBtn.Location = new System.Drawing.Point(0, 0);
            this.elapsedLeftBtn.Margin = new System.Windows.Forms.Padding(0);
            this.elapsedLeftBtn.Name = "elapsedLeftBtn";
            this.elapsedLeftBtn.Size = new System.Drawing.Size(78, 24);
            this.elapsedLeftBtn.TabIndex = 18;
            this.elapsedLeftBtn.Text = "Elapsed/Left";
            this.toolTip.SetToolTip(this.elapsedLeftBtn, "Toggle between Elapsed and time Left.");
            this.elapsedLeftBtn.UseVisualStyleBackColor = true;
            this.elapsedLeftBtn.Click += new System.EventHandler(this.elapsedLeftBtn_Click);
            // 
            // soundTbox
            // 
            this.soundTbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.soundTbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.soundTbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.soundTbox.Location = new System.Drawing.Point(116, 6);
            this.soundTbox.Name = "soundTbox";
            this.soundTbox.Size = new System.Drawing.Size(281, 20);
            this.soundTbox.TabIndex = 20;
            this.soundTbox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.soundTbox_PreviewKeyDown);
            // 
            // soundBtn
            // 
            this.soundBtn.Location = new System.Drawing.Point(3, 3);
            this.soundBtn.Name = "soundBtn";
            this.soundBtn.Size = new System.Drawing.Size(75, 23);
            this.soundBtn.TabIndex = 22;
            this.soundBtn.Text = "Sound...";
            this.toolTip.SetToolTip(this.soundBtn, "Load sound to play when alarm triggers");
            this.soundBtn.UseVisualStyleBackColor = true;
            this.soundBtn.Click += new System.EventHandler(this.soundBtn_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "alarm.wav";
            this.openFileDialog.Filter = "Wav|*.wav";
            this.openFileDialog.Title = "Open Sound Wav File";
            // 
            // playSndBtn
            // 
            this.playSndBtn.Location = new System.Drawing.Point(84, 4);
            this.playSndBtn.Name = "playSndBtn";
            this.playSndBtn.Size = new System.Drawing.Size(26, 23);
            this.playSndBtn.TabIndex = 23;
            this.playSndBtn.Text = ">";
            this.toolTip.SetToolTip(this.playSndBtn, "Play sound file");
            this.playSndBtn.UseVisualStyleBackColor = true;
            this.playSndBtn.Click += new System.EventHandler(this.playBtn_Click);
            // 
            // repeatCk
            // 
            this.repeatCk.AutoSize = true;
            this.repeatCk.Location = new System.Drawing.Point(165, 13);
            this.repeatCk.Name = "repeatCk";
            this.repeatCk.Size = new System.Drawing.Size(61, 17);
            this.repeatCk.TabIndex = 24;
            this.repeatCk.Text = "Repeat";
            this.toolTip.SetToolTip(this.repeatCk, "Repeat Alarm or Play once and disable.");
            this.repeatCk.UseVisualStyleBackColor = true;
            this.repeatCk.CheckedChanged += new System.EventHandler(this.repeatCk_CheckedChanged);
            // 
            // imageBtn
            // 
            this.imageBtn.Location = new System.Drawing.Point(3, 3);
            this.imageBtn.Name = "imageBtn";
            this.imageBtn.Size = new System.Drawing.Size(75, 23);
            this.imageBtn.TabIndex = 25;
            this.imageBtn.Text = "Image...";
            this.toolTip.SetToolTip(this.imageBtn, "Load image to splash on screen when alarm triggers.");
            this.imageBtn.UseVisualStyleBackColor = true;
            this.imageBtn.Click += new System.EventHandler(this.imageBtn_Click);
            // 
            // showImgBtn
            // 
            this.showImgBtn.Location = new System.Drawing.Point(84, 4);
            this.showImgBtn.Name = "showImgBtn";
            this.showImgBtn.Size = new System.Drawing.Size(26, 23);
            this.showImgBtn.TabIndex = 26;
            this.showImgBtn.Text = ">";
            this.toolTip.SetToolTip(this.showImgBtn, "Show image");
            this.showImgBtn.UseVisualStyleBackColor = true;
            this.showImgBtn.Click += new System.EventHandler(this.showImgBtn_Click);
            // 
            // imageTbox
            // 
            this.imageTbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.imageTbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.imageTbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.imageTbox.Location = new System.Drawing.Point(116, 6);
            this.imageTbox.Name = "imageTbox";
            this.imageTbox.Size = new System.Drawing.Size(281, 20);
            this.imageTbox.TabIndex = 27;
            this.imageTbox.Text = "red";
            // 
            // fontBtn
            // 
            this.fontBtn.Location = new System.Drawing.Point(3, 3);
            this.fontBtn.Name = "fontBtn";
            this.fontBtn.Size = new System.Drawing.Size(75, 23);
            this.fontBtn.TabIndex = 30;
            this.fontBtn.Text = "Font...";
            this.toolTip.SetToolTip(this.fontBtn, "Load image to splash on screen when alarm triggers.");
            this.fontBtn.UseVisualStyleBackColor = true;
            this.fontBtn.Click += new System.EventHandler(this.fontBtn_Click);
            // 
            // exeBtn
            // 
            this.exeBtn.Location = new System.Drawing.Point(3, 3);
            this.exeBtn.Name = "exeBtn";
            this.exeBtn.Size = new System.Drawing.Size(75, 23);
            this.exeBtn.TabIndex = 31;
            this.exeBtn.Text = "Execute...";
            this.toolTip.SetToolTip(this.exeBtn, "Load image to splash on screen when alarm triggers.");
            this.exeBtn.UseVisualStyleBackColor = true;
            this.exeBtn.Click += new System.EventHandler(this.exeBtn_Click);
            // 
            // alarmAtCk
            // 
            this.alarmAtCk.AutoSize = true;
            this.alarmAtCk.Checked = true;
            this.alarmAtCk.CheckState = System.Windows.Forms.CheckState.Checked;
            this.alarmAtCk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alarmAtCk.ForeColor = System.Drawing.Color.Green;
            this.alarmAtCk.Location = new System.Drawing.Point(12, 56);
            this.alarmAtCk.Name = "alarmAtCk";
            this.alarmAtCk.Size = new System.Drawing.Size(120, 20);
            this.alarmAtCk.TabIndex = 18;
            this.alarmAtCk.Text = "Enable Alarm";
            this.toolTip.SetToolTip(this.alarmAtCk, "Enable Alarm");
            this.alarmAtCk.UseVisualStyleBackColor = true;
            this.alarmAtCk.CheckedChanged += new System.EventHandler(this.alarmAtCk_CheckedChanged);
            // 
            // runExeBtn
            // 
            this.runExeBtn.Location = new System.Drawing.Point(84, 4);
            this.runExeBtn.Name = "runExeBtn";
            this.runExeBtn.Size = new System.Drawing.Size(26, 23);
            this.runExeBtn.TabIndex = 33;
            this.runExeBtn.Text = ">";
            this.toolTip.SetToolTip(this.runExeBtn, "Show image");
            this.runExeBtn.UseVisualStyleBackColor = true;
            this.runExeBtn.Click += new System.EventHandler(this.runExeBtn_Click);
            // 
            // alarmTbox
            // 
            this.alarmTbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.alarmTbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.alarmTbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.alarmTbox.Location = new System.Drawing.Point(116, 6);
            this.alarmTbox.Name = "alarmTbox";
            this.alarmTbox.Size = new System.Drawing.Size(281, 20);
            this.alarmTbox.TabIndex = 29;
            this.alarmTbox.Text = "Alarm!";
            this.alarmTbox.TextChanged += new System.EventHandler(this.alarmTbox_TextChanged);
            // 
            // fontDialog
            // 
            this.fontDialog.Font = new System.Drawing.Font("Microsoft Sans Serif", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // executeTbox
            // 
            this.executeTbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.executeTbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.executeTbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.executeTbox.Location = new System.Drawing.Point(116, 6);
            this.executeTbox.Name = "executeTbox";
            this.executeTbox.Size = new System.Drawing.Size(281, 20);
            this.executeTbox.TabIndex = 32;
            // 
            // tableBtns3a
            // 
            this.tableBtns3a.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.tableBtns3a.AutoSize = true;
            this.tableBtns3a.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Outset;
            this.tableBtns3a.ColumnCount = 1;
            this.tableBtns3a.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableBtns3a.Controls.Add(this.panel1, 0, 0);
            this.tableBtns3a.Controls.Add(this.panel2, 0, 1);
            this.tableBtns3a.Controls.Add(this.panel3, 0, 2);
            this.tableBtns3a.Controls.Add(this.panel4, 0, 3);
            this.tableBtns3a.Controls.Add(this.panel5, 0, 4);
            this.tableBtns3a.Controls.Add(this.panel6, 0, 5);
            this.tableBtns3a.Location = new System.Drawing.Point(6, 353);
            this.tableBtns3a.Name = "tableBtns3a";
            this.tableBtns3a.RowCount = 6;
            this.tableBtns3a.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableBtns3a.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableBtns3a.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableBtns3a.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableBtns3a.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableBtns3a.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableBtns3a.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableBtns3a.Size = new System.Drawing.Size(414, 310);
            this.tableBtns3a.TabIndex = 33;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.alarmAtLbl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(5, 5);
            this.panel1.MinimumSize = new System.Drawing.Size(0, 70);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(404, 70);
            this.panel1.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(396, 18);
            this.label5.TabIndex = 20;
            this.label5.Text = "Alarm At";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.elapsedLeftBtn);
            this.panel2.Controls.Add(this.elapsedLeftTitle);
            this.panel2.Controls.Add(this.elapsedLbl);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(5, 83);
            this.panel2.MinimumSize = new System.Drawing.Size(0, 70);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(404, 70);
            this.panel2.TabIndex = 1;
            // 
            // elapsedLeftTitle
            // 
            this.elapsedLeftTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.elapsedLeftTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.elapsedLeftTitle.Location = new System.Drawing.Point(0, 0);
            this.elapsedLeftTitle.Name = "elapsedLeftTitle";
            this.elapsedLeftTitle.Size = new System.Drawing.Size(396, 18);
            this.elapsedLeftTitle.TabIndex = 19;
            this.elapsedLeftTitle.Text = "Elapsed";
            this.elapsedLeftTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Silver;
            this.panel3.Controls.Add(this.soundBtn);
            this.panel3.Controls.Add(this.playSndBtn);
            this.panel3.Controls.Add(this.soundTbox);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(5, 161);
            this.panel3.MinimumSize = new System.Drawing.Size(0, 30);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(404, 30);
            this.panel3.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panel4.Controls.Add(this.imageBtn);
            this.panel4.Controls.Add(this.showImgBtn);
            this.panel4.Controls.Add(this.imageTbox);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(5, 199);
            this.panel4.MinimumSize = new System.Drawing.Size(0, 30);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(404, 30);
            this.panel4.TabIndex = 3;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Silver;
            this.panel5.Controls.Add(this.fontBtn);
            this.panel5.Controls.Add(this.alarmTbox);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(5, 237);
            this.panel5.MinimumSize = new System.Drawing.Size(0, 30);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(404, 30);
            this.panel5.TabIndex = 4;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panel6.Controls.Add(this.runExeBtn);
            this.panel6.Controls.Add(this.exeBtn);
            this.panel6.Controls.Add(this.executeTbox);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(5, 275);
            this.panel6.MaximumSize = new System.Drawing.Size(0, 30);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(404, 30);
            this.panel6.TabIndex = 5;
            // 
            // tableMain
            // 
            this.tableMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableMain.AutoScroll = true;
            this.tableMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.tableMain.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.OutsetPartial;
            this.tableMain.ColumnCount = 1;
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableMain.Controls.Add(this.panelSchd, 0, 0);
            this.tableMain.Controls.Add(this.tableBtns3a, 0, 3);
            this.tableMain.Controls.Add(this.panel1a, 0, 1);
            this.tableMain.Controls.Add(this.tableSet2a, 0, 2);
            this.tableMain.Location = new System.Drawing.Point(12, 109);
            this.tableMain.Name = "tableMain";
            this.tableMain.RowCount = 5;
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableMain.Size = new System.Drawing.Size(426, 676);
            this.tableMain.TabIndex = 34;
            // 
            // panelSchd
            // 
            this.panelSchd.AutoScroll = true;
            this.panelSchd.AutoSize = true;
            this.panelSchd.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelSchd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelSchd.Controls.Add(this.splitter1);
            this.panelSchd.Controls.Add(this.scheduleView);
            this.panelSchd.Controls.Add(this.label4);
            this.panelSchd.Controls.Add(this.delItemBtn);
            this.panelSchd.Controls.Add(this.addItemBtn);
            this.panelSchd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSchd.Location = new System.Drawing.Point(6, 6);
            this.panelSchd.Name = "panelSchd";
            this.panelSchd.Size = new System.Drawing.Size(414, 130);
            this.panelSchd.TabIndex = 34;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.Gray;
            this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 124);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(414, 6);
            this.splitter1.TabIndex = 4;
            this.splitter1.TabStop = false;
            this.splitter1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.splitter1_MouseMove);
            // 
            // scheduleView
            // 
            this.scheduleView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scheduleView.CheckBoxes = true;
            this.scheduleView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTime,
            this.colLeft,
            this.colType,
            this.colRepeat,
            this.colSnd,
            this.colImage,
            this.colText,
            this.colExe,
            this.colDur,
            this.colDurUnit});
            this.scheduleView.FullRowSelect = true;
            this.scheduleView.GridLines = true;
            this.scheduleView.HideSelection = false;
            this.scheduleView.Location = new System.Drawing.Point(2, 29);
            this.scheduleView.MultiSelect = false;
            this.scheduleView.Name = "scheduleView";
            this.scheduleView.Size = new System.Drawing.Size(409, 101);
            this.scheduleView.TabIndex = 3;
            this.scheduleView.UseCompatibleStateImageBehavior = false;
            this.scheduleView.View = System.Windows.Forms.View.Details;
            this.scheduleView.SelectedIndexChanged += new System.EventHandler(this.scheduleView_SelectedIndexChanged);
            this.scheduleView.Resize += new System.EventHandler(this.scheduleView_Resize);
            // 
            // colTime
            // 
            this.colTime.Text = "Time";
            this.colTime.Width = 80;
            // 
            // colLeft
            // 
            this.colLeft.Text = "Left";
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 50;
            // 
            // colRepeat
            // 
            this.colRepeat.Text = "Repeat";
            this.colRepeat.Width = 50;
            // 
            // colSnd
            // 
            this.colSnd.Text = "Sound";
            this.colSnd.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colSnd.Width = 80;
            // 
            // colImage
            // 
            this.colImage.Text = "Image";
            this.colImage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colText
            // 
            this.colText.Text = "Text";
            // 
            // colExe
            // 
            this.colExe.Text = "Execute";
            this.colExe.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colDur
            // 
            this.colDur.Text = "Duration";
            this.colDur.Width = 0;
            // 
            // colDurUnit
            // 
            this.colDurUnit.Text = "Dur Unit";
            this.colDurUnit.Width = 0;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(80, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(246, 23);
            this.label4.TabIndex = 2;
            this.label4.Text = "Alarm Schedule";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // delItemBtn
            // 
            this.delItemBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.delItemBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.delItemBtn.Location = new System.Drawing.Point(361, 3);
            this.delItemBtn.Name = "delItemBtn";
            this.delItemBtn.Size = new System.Drawing.Size(50, 23);
            this.delItemBtn.TabIndex = 1;
            this.delItemBtn.Text = "-";
            this.delItemBtn.UseVisualStyleBackColor = true;
            this.delItemBtn.Click += new System.EventHandler(this.DelSchdItem_Click);
            // 
            // addItemBtn
            // 
            this.addItemBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addItemBtn.Location = new System.Drawing.Point(3, 3);
            this.addItemBtn.Name = "addItemBtn";
            this.addItemBtn.Size = new System.Drawing.Size(50, 23);
            this.addItemBtn.TabIndex = 0;
            this.addItemBtn.Text = "+";
            this.addItemBtn.UseVisualStyleBackColor = true;
            this.addItemBtn.Click += new System.EventHandler(this.AddSchdItem_Click);
            // 
            // panel1a
            // 
            this.panel1a.AutoSize = true;
            this.panel1a.BackColor = System.Drawing.Color.Silver;
            this.panel1a.Controls.Add(this.butGrp);
            this.panel1a.Controls.Add(this.repeatCk);
            this.panel1a.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1a.Location = new System.Drawing.Point(6, 145);
            this.panel1a.MinimumSize = new System.Drawing.Size(0, 40);
            this.panel1a.Name = "panel1a";
            this.panel1a.Size = new System.Drawing.Size(414, 42);
            this.panel1a.TabIndex = 0;
            // 
            // optionsBtn
            // 
            this.optionsBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.optionsBtn.Image = global::LockDownSvc.Properties.Resources.options;
            this.optionsBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.optionsBtn.Location = new System.Drawing.Point(134, 51);
            this.optionsBtn.Margin = new System.Windows.Forms.Padding(0);
            this.optionsBtn.Name = "optionsBtn";
            this.optionsBtn.Size = new System.Drawing.Size(78, 28);
            this.optionsBtn.TabIndex = 35;
            this.optionsBtn.Text = "Options";
            this.optionsBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.optionsBtn.UseVisualStyleBackColor = true;
            this.optionsBtn.Click += new System.EventHandler(this.optionsBtn_Click);
            // 
            // animateTimer
            // 
            this.animateTimer.Tick += new System.EventHandler(this.animateTimer_Tick);
            // 
            // AlarmDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(450, 826);
            this.Controls.Add(this.optionsBtn);
            this.Controls.Add(this.alarmAtCk);
            this.Controls.Add(this.tableMain);
            this.Controls.Add(this.closelBtn);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.quickPickCompo);
            this.Controls.Add(this.timeLbl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "AlarmDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Alarm";
            ((System.ComponentModel.ISupportInitialize)(this.durTrackBar)).EndInit();
            this.durationGrp.ResumeLayout(false);
            this.durationGrp.PerformLayout();
            this.butGrp.ResumeLayout(false);
            this.butGrp.PerformLayout();
            this.atGrp.ResumeLayout(false);
            this.atGrp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.minNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hourNum)).EndInit();
            this.tableSet2a.ResumeLayout(false);
            this.tableBtns3a.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            this.panelSchd.ResumeLayout(false);
            this.panel1a.ResumeLayout(false);
            this.panel1a.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TrackBar durTrackBar;
        private System.Windows.Forms.GroupBox durationGrp;
        private System.Windows.Forms.ComboBox durUnits;
        private System.Windows.Forms.TextBox durTbox;
        private System.Windows.Forms.GroupBox butGrp;
        private System.Windows.Forms.RadioButton atTimeBtn;
        private System.Windows.Forms.RadioButton durationBtn;
        private System.Windows.Forms.GroupBox atGrp;
        private System.Windows.Forms.NumericUpDown minNum;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown hourNum;
        private System.Windows.Forms.Label timeLbl;
        private System.Windows.Forms.ComboBox quickPickCompo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button closelBtn;
        private System.Windows.Forms.TableLayoutPanel tableSet2a;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Label alarmAtLbl;
        private System.Windows.Forms.Label elapsedLbl;
        private System.Windows.Forms.Button elapsedLeftBtn;
        private System.Windows.Forms.TextBox soundTbox;
        private System.Windows.Forms.Button soundBtn;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Button playSndBtn;
        private System.Windows.Forms.CheckBox repeatCk;
        private System.Windows.Forms.Button imageBtn;
        private System.Windows.Forms.Button showImgBtn;
        private System.Windows.Forms.TextBox imageTbox;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TextBox alarmTbox;
        private System.Windows.Forms.Button fontBtn;
        private System.Windows.Forms.FontDialog fontDialog;
        private System.Windows.Forms.Button exeBtn;
        private System.Windows.Forms.TextBox executeTbox;
        private System.Windows.Forms.TableLayoutPanel tableBtns3a;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TableLayoutPanel tableMain;
        private System.Windows.Forms.Panel panel1a;
        private System.Windows.Forms.Panel panelSchd;
        private System.Windows.Forms.ListView scheduleView;
        private System.Windows.Forms.ColumnHeader colTime;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button delItemBtn;
        private System.Windows.Forms.Button addItemBtn;
        private System.Windows.Forms.ColumnHeader colSnd;
        private System.Windows.Forms.ColumnHeader colImage;
        private System.Windows.Forms.ColumnHeader colText;
        private System.Windows.Forms.ColumnHeader colExe;
        private System.Windows.Forms.ColumnHeader colLeft;
        private System.Windows.Forms.CheckBox alarmAtCk;
        private System.Windows.Forms.Button optionsBtn;
        private System.Windows.Forms.ColumnHeader colRepeat;
        private System.Windows.Forms.Button runExeBtn;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ColumnHeader colDur;
        private System.Windows.Forms.ColumnHeader colDurUnit;
        private System.Windows.Forms.Label elapsedLeftTitle;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Timer animateTimer;
    }
}
