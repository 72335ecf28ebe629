/*
 * A modal password dialog that either checks typed text against a stored password or captures a
 * new one. Password always holds the encoded form: validation encodes the typed text and compares
 * it, acceptance stores the encoded text, and accept mode decodes the stored value back into the
 * text box for editing. Pressing Enter in the text box and clicking Accept both go through
 * PasswordDone, which sets DialogResult and closes the dialog on success. Callers must set
 * Password before switching Mode to eAccept, because the setter reads it at that moment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LockDownSvc
{
    public class PasswordDlg : Form
    {
        public enum PasswordMode { eValidate, eAccept };
        private PasswordMode m_mode;

        public PasswordDlg()
        {
            InitializeComponent();
            Mode = PasswordMode.eValidate;
        }

        public string Password { get; set; }

        public PasswordMode Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                m_mode = value;

                switch(m_mode)
                {
                    case PasswordMode.eAccept:
                        Text = "Set new Password";
                        passwordTbox.Text = DecodePassword(Password);
                        passwordTbox.SelectAll();
                        break;

                    case PasswordMode.eValidate:
                        Text = "Enter Password to access Configuration";
                        break;
                }
            }
        }

        private void passwordTbox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                PasswordDone();
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;

            Close();
        }

        private void acceptBtn_Click(object sender, EventArgs e)
        {
            PasswordDone();
        }

        private bool PasswordDone()
        {
            switch (Mode)
            {
                case PasswordMode.eValidate:
                    if (EncodePassword(passwordTbox.Text) == Password)
                    {
                        DialogResult = System.Windows.Forms.DialogResult.OK;

                        Close();

                        return true;
                    }
                    else
                    {
                        // Clicking the Accept button applies its own DialogResult of OK to the
                        // form. Resetting it to None here keeps the dialog open after a wrong
                        // password.
                        DialogResult = System.Windows.Forms.DialogResult.None;
                        // The message is left selected so the next keystroke replaces it.
                        passwordTbox.Text = "Invalid";
                        passwordTbox.SelectAll();
                    
                        return false;
                    }

                case PasswordMode.eAccept:
                    Password = EncodePassword(passwordTbox.Text);

                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                    return true;
            }

            // This is reached only when Mode holds a value other than the two enum members.
            return false;
        }

        /// <summary>
        /// Shifts each character from space (32) to 'z' (122) forward by 11 within that
        /// 91-character ring. For example, 'A' (65) has offset 33, which becomes 44 and gives 'L'
        /// (76). Any other ASCII character gives an offset of 91 or more and throws
        /// IndexOutOfRangeException; control characters get there by wrapping through the byte
        /// cast. A null input returns an empty string.
        /// </summary>
        internal string EncodePassword(string pwdInStr)
        {
            string result = string.Empty;
            byte range = 91;
            byte rotate = 11;

            if (pwdInStr != null)
            {
                foreach (char c in pwdInStr)
                {
                    byte b = (byte)(c - 32);

                    if (b >= range)
                    {
                        throw new IndexOutOfRangeException();
                    }

                    byte i = (byte)((b + rotate) % range);

                    char res = (char)(i + 32);

                    result += res;
                }
            }

            return result;
        }

        internal string DecodePassword(string pwdInStr)
        {
            string result = string.Empty;
            byte range = 91;
            // Adding 80 modulo 91 undoes the forward shift of 11. For example, 'L' has offset 44,
            // 44 + 80 = 124, and 124 % 91 = 33, which gives back 'A'.
            byte rotate = (byte)(range - 11);

            if (pwdInStr != null)
            {
                foreach (char c in pwdInStr)
                {
                    byte b = (byte)(c - 32);

                    if (b >= range)
                    {
                        throw new IndexOutOfRangeException();
                    }

                    byte i = (byte)((b + rotate) % range);

                    char res = (char)(i + 32);

                    result += res;
                }
            }

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose call, not during
            // finalization, and only when it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            passwordTbox = new TextBox();
            passwordLbl = new Label();
            cancelBtn = new Button();
            acceptBtn = new Button();

            SuspendLayout();

            passwordTbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            passwordTbox.Location = new Point(65, 6);
            passwordTbox.Name = "passwordTbox";
            passwordTbox.Size = new Size(211, 20);
            passwordTbox.TabIndex = 0;
            passwordTbox.KeyUp += new KeyEventHandler(passwordTbox_KeyUp);

            passwordLbl.AutoSize = true;
            passwordLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            passwordLbl.Location = new Point(3, 9);
            passwordLbl.Name = "passwordLbl";
            passwordLbl.Size = new Size(65, 13);
            passwordLbl.TabIndex = 1;
            passwordLbl.Text = "Password:";

            cancelBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cancelBtn.DialogResult = DialogResult.Cancel;
            cancelBtn.Location = new Point(342, 4);
            cancelBtn.Name = "cancelBtn";
            cancelBtn.Size = new Size(54, 22);
            cancelBtn.TabIndex = 2;
            cancelBtn.Text = "Cancel";
            cancelBtn.UseVisualStyleBackColor = true;
            cancelBtn.Click += new EventHandler(cancelBtn_Click);

            acceptBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            acceptBtn.DialogResult = DialogResult.OK;
            acceptBtn.Location = new Point(282, 4);
            acceptBtn.Name = "acceptBtn";
            acceptBtn.Size = new Size(54, 22);
            acceptBtn.TabIndex = 3;
            acceptBtn.Text = "Accept";
            acceptBtn.UseVisualStyleBackColor = true;
            acceptBtn.Click += new EventHandler(acceptBtn_Click);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelBtn;
            ClientSize = new Size(397, 32);
            ControlBox = false;
            Controls.Add(acceptBtn);
            Controls.Add(cancelBtn);
            Controls.Add(passwordLbl);
            Controls.Add(passwordTbox);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PasswordDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Enter Password to access Configuration";

            ResumeLayout(false);
            PerformLayout();

        }

        private IContainer components;
        private TextBox passwordTbox;
        private Label passwordLbl;
        private Button cancelBtn;
        private Button acceptBtn;
    }
}
