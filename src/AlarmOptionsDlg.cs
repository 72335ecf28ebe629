/*
 * Lets the user edit the image and text placement fields of an AlarmDlg.OptionInfo in a modal
 * form. The constructor keeps the given options and copies them into the controls. The OK click
 * builds a new OptionInfo from the controls plus the source's unedited fields and exposes it
 * through OptionInfo, which stays null if the dialog is cancelled. The centre-text checkbox stands
 * for the s_centerTextPointX/Y text position and disables the text coordinate boxes while checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LockDownSvc
{
    /// <summary>
    /// Edits how the full-screen alert shows its image and text. OK hands back an edited copy
    /// through OptionInfo; the options passed in are never changed.
    /// </summary>
    public class AlarmOptionsDlg : Form
    {
        /// <summary>
        /// Kept so that the OK click can copy the fields this form has no controls for.
        /// </summary>
        AlarmDlg.OptionInfo m_source;

        public AlarmOptionsDlg(AlarmDlg.OptionInfo optionInfo)
        {
            InitializeComponent();

            m_source = optionInfo;
            // Every ImageLayout value is added as an item, so the stored layout can be selected by
            // value in the next step.
            foreach (ImageLayout layout in Enum.GetValues(typeof(ImageLayout)))
            {
                layoutCombo.Items.Add(layout);
            }
            layoutCombo.SelectedItem = optionInfo.imageLayout;
            fillMarginCk.Checked = optionInfo.isFillMargin;
            fillColorBtn.BackColor = optionInfo.imageFillColor;
            // NumericUpDown.Value rejects values outside Minimum..Maximum, which
            // InitializeComponent leaves at 0..10000, so stored positions must lie in that range.
            imageXNum.Value = optionInfo.imagePosition.X;
            imageYNum.Value = optionInfo.imagePosition.Y;
            // A text X equal to the centre value marks centred text, and the coordinate boxes then
            // keep their defaults.
            textCenterCk.Checked = optionInfo.textPosition.X == AlarmDlg.OptionInfo.s_centerTextPointX;
            if (!textCenterCk.Checked)
            {
                textXNum.Value = optionInfo.textPosition.X;
                textYNum.Value = optionInfo.textPosition.Y;
            }
            // Called directly because CheckedChanged fires only when Checked actually changes, so
            // an unchecked box would otherwise leave the enabled state unset.
            textCenterCk_CheckedChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Null until OK is clicked; callers read it after ShowDialog returns OK.
        /// </summary>
        public AlarmDlg.OptionInfo OptionInfo { get; private set; }

        private void fillColorBtn_Click(object sender, EventArgs e)
        {
            // The button's BackColor is the only place the chosen fill colour is held until OK
            // reads it.
            colorDialog.Color = fillColorBtn.BackColor;
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                fillColorBtn.BackColor = colorDialog.Color;
            }
        }

        private void textCenterCk_CheckedChanged(object sender, EventArgs e)
        {
            textXNum.Enabled = textYNum.Enabled = !textCenterCk.Checked;
        }

        /// <summary>
        /// Fields this dialog does not edit are carried over from the options it was given.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            var info = new AlarmDlg.OptionInfo();
            info.textMode = m_source.textMode;
            info.imageMotionTs = m_source.imageMotionTs;
            info.imageMotionDir = m_source.imageMotionDir;
            info.imageFillPixel = m_source.imageFillPixel;
            info.imageLayout = (ImageLayout)layoutCombo.SelectedItem;
            info.isFillMargin = fillMarginCk.Checked;
            info.imageFillColor = fillColorBtn.BackColor;
            info.imagePosition = new Point((int)imageXNum.Value, (int)imageYNum.Value);
            // A centred choice writes both centre coordinates, which is how the constructor
            // recognises it on the next edit.
            info.textPosition = textCenterCk.Checked ?
                new Point(AlarmDlg.OptionInfo.s_centerTextPointX, AlarmDlg.OptionInfo.s_centerTextPointY) :
                new Point((int)textXNum.Value, (int)textYNum.Value);
            OptionInfo = info;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.layoutLbl = new System.Windows.Forms.Label();
            this.layoutCombo = new System.Windows.Forms.ComboBox();
            this.fillMarginCk = new System.Windows.Forms.CheckBox();
            this.fillColorBtn = new System.Windows.Forms.Button();
            this.imagePosLbl = new System.Windows.Forms.Label();
            this.imageXNum = new System.Windows.Forms.NumericUpDown();
            this.imageYNum = new System.Windows.Forms.NumericUpDown();
            this.textCenterCk = new System.Windows.Forms.CheckBox();
            this.textXNum = new System.Windows.Forms.NumericUpDown();
            this.textYNum = new System.Windows.Forms.NumericUpDown();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.imageXNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageYNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textXNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textYNum)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutLbl
            // 
            this.layoutLbl.AutoSize = true;
            this.layoutLbl.Location = new System.Drawing.Point(9, 12);
            this.layoutLbl.Name = "layoutLbl";
            this.layoutLbl.Size = new System.Drawing.Size(72, 13);
            this.layoutLbl.TabIndex = 0;
            this.layoutLbl.Text = "Image layout:";
            // 
            // layoutCombo
            // 
            this.layoutCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.layoutCombo.Location = new System.Drawing.Point(110, 9);
            this.layoutCombo.Name = "layoutCombo";
            this.layoutCombo.Size = new System.Drawing.Size(150, 21);
            this.layoutCombo.TabIndex = 1;
            // 
            // fillMarginCk
            // 
            this.fillMarginCk.AutoSize = true;
            this.fillMarginCk.Location = new System.Drawing.Point(12, 41);
            this.fillMarginCk.Name = "fillMarginCk";
            this.fillMarginCk.Size = new System.Drawing.Size(92, 17);
            this.fillMarginCk.TabIndex = 2;
            this.fillMarginCk.Text = "Fill the margin";
            this.fillMarginCk.UseVisualStyleBackColor = true;
            // 
            // fillColorBtn
            // 
            this.fillColorBtn.Location = new System.Drawing.Point(110, 37);
            this.fillColorBtn.Name = "fillColorBtn";
            this.fillColorBtn.Size = new System.Drawing.Size(150, 23);
            this.fillColorBtn.TabIndex = 3;
            this.fillColorBtn.Text = "Fill colour...";
            this.fillColorBtn.Click += new System.EventHandler(this.fillColorBtn_Click);
            // 
            // imagePosLbl
            // 
            this.imagePosLbl.AutoSize = true;
            this.imagePosLbl.Location = new System.Drawing.Point(9, 72);
            this.imagePosLbl.Name = "imagePosLbl";
            this.imagePosLbl.Size = new System.Drawing.Size(80, 13);
            this.imagePosLbl.TabIndex = 4;
            this.imagePosLbl.Text = "Image position:";
            // 
            // imageXNum
            // 
            this.imageXNum.Location = new System.Drawing.Point(110, 70);
            this.imageXNum.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.imageXNum.Name = "imageXNum";
            this.imageXNum.Size = new System.Drawing.Size(70, 20);
            this.imageXNum.TabIndex = 5;
            // 
            // imageYNum
            // 
            this.imageYNum.Location = new System.Drawing.Point(190, 70);
            this.imageYNum.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.imageYNum.Name = "imageYNum";
            this.imageYNum.Size = new System.Drawing.Size(70, 20);
            this.imageYNum.TabIndex = 6;
            // 
            // textCenterCk
            // 
            this.textCenterCk.AutoSize = true;
            this.textCenterCk.Location = new System.Drawing.Point(12, 101);
            this.textCenterCk.Name = "textCenterCk";
            this.textCenterCk.Size = new System.Drawing.Size(85, 17);
            this.textCenterCk.TabIndex = 7;
            this.textCenterCk.Text = "Centre text";
            this.textCenterCk.UseVisualStyleBackColor = true;
            this.textCenterCk.CheckedChanged += new System.EventHandler(this.textCenterCk_CheckedChanged);
            // 
            // textXNum
            // 
            this.textXNum.Location = new System.Drawing.Point(110, 99);
            this.textXNum.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.textXNum.Name = "textXNum";
            this.textXNum.Size = new System.Drawing.Size(70, 20);
            this.textXNum.TabIndex = 8;
            // 
            // textYNum
            // 
            this.textYNum.Location = new System.Drawing.Point(190, 99);
            this.textYNum.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.textYNum.Name = "textYNum";
            this.textYNum.Size = new System.Drawing.Size(70, 20);
            this.textYNum.TabIndex = 9;
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(104, 134);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 10;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(185, 134);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 11;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // AlarmOptionsDlg
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(272, 169);
            this.Controls.Add(this.layoutLbl);
            this.Controls.Add(this.layoutCombo);
            this.Controls.Add(this.fillMarginCk);
            this.Controls.Add(this.fillColorBtn);
            this.Controls.Add(this.imagePosLbl);
            this.Controls.Add(this.imageXNum);
            this.Controls.Add(this.imageYNum);
            this.Controls.Add(this.textCenterCk);
            this.Controls.Add(this.textXNum);
            this.Controls.Add(this.textYNum);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlarmOptionsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Alarm Options";
            ((System.ComponentModel.ISupportInitialize)(this.imageXNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageYNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textXNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textYNum)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label layoutLbl;
        private System.Windows.Forms.ComboBox layoutCombo;
        private System.Windows.Forms.CheckBox fillMarginCk;
        private System.Windows.Forms.Button fillColorBtn;
        private System.Windows.Forms.Label imagePosLbl;
        private System.Windows.Forms.NumericUpDown imageXNum;
        private System.Windows.Forms.NumericUpDown imageYNum;
        private System.Windows.Forms.CheckBox textCenterCk;
        private System.Windows.Forms.NumericUpDown textXNum;
        private System.Windows.Forms.NumericUpDown textYNum;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.ColorDialog colorDialog;
    }
}
