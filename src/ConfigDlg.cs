/*
 * Edits one user's daily time limit and lets the configuration password be replaced. The user list
 * comes from WinFunc.GetUsers plus the given user. Each change of the combo text reloads that
 * user's Config from LockDown.DataManager into the hours box. The OK click reloads the same
 * Config, replaces only its Limit and saves it. The password is not saved here; the caller reads
 * Password after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LockDownSvc
{
   /******************************************************************************************************/
   /// <summary>
   /// Sets a user's daily limit and the configuration password. OK saves the user's Config; the
   /// caller stores Password, encoded as PasswordDlg gives it.
   /// </summary>
   public class ConfigDlg : Form
   {
      /***************************************************************************************************/
      public ConfigDlg(string user, string password)
      {
         InitializeComponent();

         // Starts as the given value, so cancelling PasswordDlg, or never opening it, hands the
         // original back.
         Password = password;
         userCombo.Items.AddRange(WinFunc.GetUsers());
         if (!userCombo.Items.Contains(user))
         {
            userCombo.Items.Add(user);
         }
         // Setting Text raises TextChanged, wired in InitializeComponent, which loads this user's
         // stored limit into limitNum.
         userCombo.Text = user;
      }

      /***************************************************************************************************/
      public string Password { get; private set; }

      /***************************************************************************************************/
      /// <summary>Shows the stored limit of the user named in the combo.</summary>
      private void userCombo_TextChanged(object sender, EventArgs e)
      {
         Config config = new Config();
         config.LoadFor(userCombo.Text, LockDown.DataManager);
         // Clamped to the box maximum of 24 hours because the Value setter rejects larger values;
         // a stored 30 hour limit shows as 24.
         limitNum.Value = (decimal)Math.Min(config.Limit.TotalHours, (double)limitNum.Maximum);
      }

      /***************************************************************************************************/
      private void passwordBtn_Click(object sender, EventArgs e)
      {
         PasswordDlg passwordDlg = new PasswordDlg();
         passwordDlg.Password = Password;
         passwordDlg.Mode = PasswordDlg.PasswordMode.eAccept;
         if (passwordDlg.ShowDialog(this) == DialogResult.OK)
         {
            Password = passwordDlg.Password;
         }
      }

      /***************************************************************************************************/
      private void okBtn_Click(object sender, EventArgs e)
      {
         // Loading first keeps every other stored Config field, so only Limit changes. The box
         // steps by 0.25, so 1.75 saves a limit of 1 h 45 min.
         Config config = new Config();
         config.LoadFor(userCombo.Text, LockDown.DataManager);
         config.Limit = TimeSpan.FromHours((double)limitNum.Value);
         config.SaveFor(userCombo.Text, LockDown.DataManager);
      }

      /***************************************************************************************************/
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /***************************************************************************************************/
      private System.ComponentModel.IContainer components = null;

      private void InitializeComponent()
      {
         this.userLbl = new System.Windows.Forms.Label();
         this.userCombo = new System.Windows.Forms.ComboBox();
         this.limitLbl = new System.Windows.Forms.Label();
         this.limitNum = new System.Windows.Forms.NumericUpDown();
         this.passwordBtn = new System.Windows.Forms.Button();
         this.okBtn = new System.Windows.Forms.Button();
         this.cancelBtn = new System.Windows.Forms.Button();
         ((System.ComponentModel.ISupportInitialize)(this.limitNum)).BeginInit();
         this.SuspendLayout();
         // 
         // userLbl
         // 
         this.userLbl.AutoSize = true;
         this.userLbl.Location = new System.Drawing.Point(9, 12);
         this.userLbl.Name = "userLbl";
         this.userLbl.Size = new System.Drawing.Size(32, 13);
         this.userLbl.TabIndex = 0;
         this.userLbl.Text = "User:";
         // 
         // userCombo
         // 
         this.userCombo.Location = new System.Drawing.Point(110, 9);
         this.userCombo.Name = "userCombo";
         this.userCombo.Size = new System.Drawing.Size(150, 21);
         this.userCombo.TabIndex = 1;
         this.userCombo.TextChanged += new System.EventHandler(this.userCombo_TextChanged);
         // 
         // limitLbl
         // 
         this.limitLbl.AutoSize = true;
         this.limitLbl.Location = new System.Drawing.Point(9, 41);
         this.limitLbl.Name = "limitLbl";
         this.limitLbl.Size = new System.Drawing.Size(95, 13);
         this.limitLbl.TabIndex = 2;
         this.limitLbl.Text = "Daily limit (hours):";
         // 
         // limitNum
         // 
         this.limitNum.DecimalPlaces = 2;
         this.limitNum.Increment = new decimal(new int[] { 25, 0, 0, 131072 });
         this.limitNum.Location = new System.Drawing.Point(110, 39);
         this.limitNum.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
         this.limitNum.Name = "limitNum";
         this.limitNum.Size = new System.Drawing.Size(150, 20);
         this.limitNum.TabIndex = 3;
         // 
         // passwordBtn
         // 
         this.passwordBtn.Location = new System.Drawing.Point(110, 67);
         this.passwordBtn.Name = "passwordBtn";
         this.passwordBtn.Size = new System.Drawing.Size(150, 23);
         this.passwordBtn.TabIndex = 4;
         this.passwordBtn.Text = "Set Password...";
         this.passwordBtn.UseVisualStyleBackColor = true;
         this.passwordBtn.Click += new System.EventHandler(this.passwordBtn_Click);
         // 
         // okBtn
         // 
         this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.okBtn.Location = new System.Drawing.Point(104, 102);
         this.okBtn.Name = "okBtn";
         this.okBtn.Size = new System.Drawing.Size(75, 23);
         this.okBtn.TabIndex = 5;
         this.okBtn.Text = "OK";
         this.okBtn.UseVisualStyleBackColor = true;
         this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
         // 
         // cancelBtn
         // 
         this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.cancelBtn.Location = new System.Drawing.Point(185, 102);
         this.cancelBtn.Name = "cancelBtn";
         this.cancelBtn.Size = new System.Drawing.Size(75, 23);
         this.cancelBtn.TabIndex = 6;
         this.cancelBtn.Text = "Cancel";
         this.cancelBtn.UseVisualStyleBackColor = true;
         // 
         // ConfigDlg
         // 
         this.AcceptButton = this.okBtn;
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.cancelBtn;
         this.ClientSize = new System.Drawing.Size(272, 137);
         this.Controls.Add(this.userLbl);
         this.Controls.Add(this.userCombo);
         this.Controls.Add(this.limitLbl);
         this.Controls.Add(this.limitNum);
         this.Controls.Add(this.passwordBtn);
         this.Controls.Add(this.okBtn);
         this.Controls.Add(this.cancelBtn);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "ConfigDlg";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.Text = "LockDown Configuration";
         ((System.ComponentModel.ISupportInitialize)(this.limitNum)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      private System.Windows.Forms.Label userLbl;
      private System.Windows.Forms.ComboBox userCombo;
      private System.Windows.Forms.Label limitLbl;
      private System.Windows.Forms.NumericUpDown limitNum;
      private System.Windows.Forms.Button passwordBtn;
      private System.Windows.Forms.Button okBtn;
      private System.Windows.Forms.Button cancelBtn;
   }
}
