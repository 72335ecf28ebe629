/*
 * Runs the per-user window that shows the counted user and the time left, and talks to the
 * background service through the shared command block. A 250 ms timer drives it. Every second tick
 * it writes a hello, unless a recent command must not be overwritten, and then it reads one
 * service command and reacts to the warning or to log off. It then refreshes the time and closes
 * once a scheduled close time has passed. Buttons lead to password-guarded configuration, history
 * and one alarm dialog, and log off is sent to the service. The constructor blocks in
 * Application.Run and undoes its hooks only after the window closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using Microsoft.Win32;

namespace LockDownSvc
{
   /******************************************************************************************************/
   /// <summary>
   /// The user's window: who is counted and the time left, the way to configuration, history and
   /// alarms, and a log off button. It is the gui end of the command block: it reads the service's
   /// commands at offset 64 and writes its own at 32. Constructing it runs the window until it
   /// closes.
   /// </summary>
   public class LockDownFg : Form
   {
      private const string s_password = "Password";
      private const double s_fadedOpacity = 0.6;

      /// <summary>
      /// Passed by ref to ReadFgCommand on every tick, which updates it in place; it starts at -1.
      /// </summary>
      private int m_seq = -1;
      /// <summary>
      /// Counts 250 ms ticks. With the even test in timer_Tick, hellos go out on ticks 2, 4 and 6,
      /// that is every 500 ms.
      /// </summary>
      private int m_ticks;
      /// <summary>
      /// MinValue lets hellos start on the first even tick.
      /// </summary>
      private DateTime m_holdHelloUntil = DateTime.MinValue;
      /// <summary>
      /// MaxValue means no close is scheduled; eLogOff sets it three seconds ahead.
      /// </summary>
      private DateTime m_closeAt = DateTime.MaxValue;
      private AlarmDlg m_alarmDlg;
      private MouseMoveFilter m_mouseFilter = new MouseMoveFilter();
      private SoundPlayer m_player = new SoundPlayer();

      /***************************************************************************************************/
      public LockDownFg()
      {
         InitializeComponent();

         // Comes before LoadConfig, which reads LockDown.DataManager. ForegroundUser is also set
         // first, because LoadConfig loads that user's config.
         LockDown.InitializeLockDown();
         WinFunc.ForegroundUser = Environment.UserName;
         Configuration = new Config();
         LoadConfig();

         // Made once: its timer fires saved alarms while it is hidden, and closing only hides it.
         m_alarmDlg = new AlarmDlg();
         m_alarmDlg.AlarmStateChanged += new EventHandler(AlarmStateChanged);
         m_alarmDlg.AlarmTriggered += new EventHandler(AlarmTriggered);
         // Called once by hand, so the alarm button shows any alarm already set before the first
         // change event arrives.
         AlarmStateChanged(m_alarmDlg, EventArgs.Empty);

         m_mouseFilter.sender = this;
         m_mouseFilter.MouseMove += new EventHandler(MouseMoved);
         // The filter sees the messages of the whole thread, so movement is caught over every
         // control, not only over the bare form.
         Application.AddMessageFilter(m_mouseFilter);
         SystemEvents.SessionEnding += new SessionEndingEventHandler(SessionEnding);

         UpdateTime();
         // Blocks until the form closes; the lines after it run only then.
         Application.Run(this);

         // SystemEvents holds its handlers statically, so the handler is detached here. A new
         // delegate for the same method removes the one added above.
         SystemEvents.SessionEnding -= new SessionEndingEventHandler(SessionEnding);
         Application.RemoveMessageFilter(m_mouseFilter);
      }

      /***************************************************************************************************/
      public Config Configuration { get; set; }

      /***************************************************************************************************/
      public static LockDown.Bg2FgCommands ReadFgCommand(ref int lastSeq)
      {
         // Commands from the service are read at offset 64 and commands to it are written at
         // offset 32, the other way round from LockDownBg.
         return (LockDown.Bg2FgCommands)LockDown.ReadCommand(64, ref lastSeq);
      }
      public static void WriteBgCommand(LockDown.Fg2BgCommands cmd)
      {
         // Commands to the service travel as a single byte.
         LockDown.WriteCommand((byte)cmd, 32);
      }

      /***************************************************************************************************/
      /// <summary>
      /// The service reads one command a second, so the hellos are held back for a moment after a
      /// command, or the next hello could replace it before it is read.
      /// </summary>
      private void SendCommand(LockDown.Fg2BgCommands cmd)
      {
         WriteBgCommand(cmd);
         // Example: a log off written at 0 s holds hellos back until 1.5 s, past the service's
         // next one-second read.
         m_holdHelloUntil = DateTime.Now.AddSeconds(1.5);
      }

      /***************************************************************************************************/
      private void LoadConfig()
      {
         // Reloads into the same config, so the session's Elapsed goes on. A user with nothing
         // stored keeps the fresh config, which has no practical limit.
         Configuration.LoadFor(WinFunc.ForegroundUser, LockDown.DataManager);
      }

      /***************************************************************************************************/
      private void UpdateTime()
      {
         TimeSpan left = Configuration.Left;
         // A negative remainder shows as 0:00:00 instead of with a minus sign.
         if (left < TimeSpan.Zero)
         {
            left = TimeSpan.Zero;
         }
         userLbl.Text = Configuration.User;
         // Hours are the whole total and are not capped at 24, so 26 h 3 min 4 s left shows as
         // 26:03:04.
         leftLbl.Text = string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
      }

      /***************************************************************************************************/
      private void timer_Tick(object sender, EventArgs e)
      {
         // A hello about twice a second tells the service that the window is alive.
         if ((++m_ticks % 2) == 0 && DateTime.Now > m_holdHelloUntil)
         {
            WriteBgCommand(LockDown.Fg2BgCommands.eHello);
         }

         // Any command other than these two is ignored here.
         switch (ReadFgCommand(ref m_seq))
         {
            case LockDown.Bg2FgCommands.eAlmostToast:
               warningLbl.Text = "Less than 5 minutes left";
               warningLbl.Visible = true;
               // The warning brings the window to full opacity and to the front even when the
               // mouse is away, and plays the sonar sound without blocking the tick.
               Opacity = 1;
               Activate();
               m_player.Stream = Properties.Resources.sonar;
               m_player.Play();
               break;
            case LockDown.Bg2FgCommands.eLogOff:
               warningLbl.Text = "Time is up: logging off";
               warningLbl.Visible = true;
               // The close waits three seconds so the message can be read. The timer keeps running
               // and closes the form on the first tick past that time.
               m_closeAt = DateTime.Now.AddSeconds(3);
               break;
         }

         UpdateTime();
         if (DateTime.Now >= m_closeAt)
         {
            // Closing ends Application.Run in the constructor.
            Close();
         }
      }

      /***************************************************************************************************/
      private void SessionEnding(object sender, SessionEndingEventArgs e)
      {
         // SendCommand rather than WriteBgCommand, so the next hellos do not overwrite this
         // command before the service reads it.
         SendCommand(LockDown.Fg2BgCommands.eEndSession);
      }

      /***************************************************************************************************/
      /// <summary>
      /// The stored password guards the configuration; with none stored an empty entry passes.
      /// </summary>
      private void configBtn_Click(object sender, EventArgs e)
      {
         PasswordDlg passwordDlg = new PasswordDlg();
         passwordDlg.Password = LockDown.DataManager.GetString(s_password) ?? string.Empty;
         passwordDlg.Mode = PasswordDlg.PasswordMode.eValidate;
         // Cancel or a failed check leaves the configuration closed.
         if (passwordDlg.ShowDialog(this) != DialogResult.OK)
         {
            return;
         }

         // ConfigDlg receives the password that was checked, and its Password is what gets stored
         // below.
         ConfigDlg configDlg = new ConfigDlg(Configuration.User, passwordDlg.Password);
         if (configDlg.ShowDialog(this) == DialogResult.OK)
         {
            // Saved and applied before eLoadCfg goes out and before this window reloads, so both
            // reloads come after the change.
            LockDown.DataManager.SetString(s_password, configDlg.Password);
            LockDown.DataManager.Apply();
            SendCommand(LockDown.Fg2BgCommands.eLoadCfg);
            LoadConfig();
            UpdateTime();
         }
      }

      /***************************************************************************************************/
      private void historyBtn_Click(object sender, EventArgs e)
      {
         new HistoryDlg(this).ShowDialog(this);
      }

      /***************************************************************************************************/
      private void alarmBtn_Click(object sender, EventArgs e)
      {
         // Shows the one dialog made in the constructor; Activate brings it forward when it is
         // already open.
         m_alarmDlg.Show();
         m_alarmDlg.Activate();
      }

      /***************************************************************************************************/
      private void AlarmStateChanged(object sender, EventArgs e)
      {
         // H:mm gives no leading zero on the hour, as in 7:05 or 19:30.
         alarmBtn.Text = m_alarmDlg.AlarmEnabled ? m_alarmDlg.AlarmAt.ToString("H:mm") : "Alarm";
      }

      /***************************************************************************************************/
      private void AlarmTriggered(object sender, EventArgs e)
      {
         // Restores a minimized window before making it opaque and active.
         WindowState = FormWindowState.Normal;
         Opacity = 1;
         Activate();
      }

      /***************************************************************************************************/
      private void logOffBtn_Click(object sender, EventArgs e)
      {
         SendCommand(LockDown.Fg2BgCommands.eLogOff);
      }

      /***************************************************************************************************/
      /// <summary>
      /// Fully opaque while the mouse is over the window, faded when it leaves.
      /// </summary>
      private void MouseMoved(object sender, EventArgs e)
      {
         // The filter must pass a MouseMoveEvent here; any other EventArgs makes this cast throw.
         MouseMoveFilter.MouseMoveEvent move = (MouseMoveFilter.MouseMoveEvent)e;
         double opacity = (move.mouseAction == MouseMoveFilter.MouseMoveEvent.MouseAction.eEnter) ? 1 : s_fadedOpacity;
         // Set only on change, so each mouse move does not reassign the form's opacity.
         if (Opacity != opacity)
         {
            Opacity = opacity;
         }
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

      /// <summary>
      /// Lays out the fixed, topmost 300 by 126 window. The timer is enabled here with a 250 ms
      /// interval, so ticks begin once Application.Run pumps messages.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.logoPic = new System.Windows.Forms.PictureBox();
         this.userLbl = new System.Windows.Forms.Label();
         this.leftLbl = new System.Windows.Forms.Label();
         this.warningLbl = new System.Windows.Forms.Label();
         this.configBtn = new System.Windows.Forms.Button();
         this.historyBtn = new System.Windows.Forms.Button();
         this.alarmBtn = new System.Windows.Forms.Button();
         this.logOffBtn = new System.Windows.Forms.Button();
         this.timer = new System.Windows.Forms.Timer(this.components);
         ((System.ComponentModel.ISupportInitialize)(this.logoPic)).BeginInit();
         this.SuspendLayout();
         // 
         // logoPic
         // 
         this.logoPic.Image = global::LockDownSvc.Properties.Resources.LockDown;
         this.logoPic.Location = new System.Drawing.Point(9, 9);
         this.logoPic.Name = "logoPic";
         this.logoPic.Size = new System.Drawing.Size(48, 48);
         this.logoPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
         this.logoPic.TabIndex = 0;
         this.logoPic.TabStop = false;
         // 
         // userLbl
         // 
         this.userLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.userLbl.Location = new System.Drawing.Point(63, 9);
         this.userLbl.Name = "userLbl";
         this.userLbl.Size = new System.Drawing.Size(228, 20);
         this.userLbl.TabIndex = 1;
         // 
         // leftLbl
         // 
         this.leftLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.leftLbl.ForeColor = System.Drawing.Color.DarkGreen;
         this.leftLbl.Location = new System.Drawing.Point(63, 29);
         this.leftLbl.Name = "leftLbl";
         this.leftLbl.Size = new System.Drawing.Size(228, 28);
         this.leftLbl.TabIndex = 2;
         // 
         // warningLbl
         // 
         this.warningLbl.ForeColor = System.Drawing.Color.DarkRed;
         this.warningLbl.Location = new System.Drawing.Point(9, 63);
         this.warningLbl.Name = "warningLbl";
         this.warningLbl.Size = new System.Drawing.Size(282, 18);
         this.warningLbl.TabIndex = 3;
         this.warningLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         this.warningLbl.Visible = false;
         // 
         // configBtn
         // 
         this.configBtn.Image = global::LockDownSvc.Properties.Resources.config;
         this.configBtn.Location = new System.Drawing.Point(9, 87);
         this.configBtn.Name = "configBtn";
         this.configBtn.Size = new System.Drawing.Size(66, 30);
         this.configBtn.TabIndex = 4;
         this.configBtn.Text = "Config";
         this.configBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this.configBtn.UseVisualStyleBackColor = true;
         this.configBtn.Click += new System.EventHandler(this.configBtn_Click);
         // 
         // historyBtn
         // 
         this.historyBtn.Image = global::LockDownSvc.Properties.Resources.history;
         this.historyBtn.Location = new System.Drawing.Point(81, 87);
         this.historyBtn.Name = "historyBtn";
         this.historyBtn.Size = new System.Drawing.Size(66, 30);
         this.historyBtn.TabIndex = 5;
         this.historyBtn.Text = "History";
         this.historyBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this.historyBtn.UseVisualStyleBackColor = true;
         this.historyBtn.Click += new System.EventHandler(this.historyBtn_Click);
         // 
         // alarmBtn
         // 
         this.alarmBtn.Image = global::LockDownSvc.Properties.Resources.Alarm;
         this.alarmBtn.Location = new System.Drawing.Point(153, 87);
         this.alarmBtn.Name = "alarmBtn";
         this.alarmBtn.Size = new System.Drawing.Size(66, 30);
         this.alarmBtn.TabIndex = 6;
         this.alarmBtn.Text = "Alarm";
         this.alarmBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this.alarmBtn.UseVisualStyleBackColor = true;
         this.alarmBtn.Click += new System.EventHandler(this.alarmBtn_Click);
         // 
         // logOffBtn
         // 
         this.logOffBtn.Location = new System.Drawing.Point(225, 87);
         this.logOffBtn.Name = "logOffBtn";
         this.logOffBtn.Size = new System.Drawing.Size(66, 30);
         this.logOffBtn.TabIndex = 7;
         this.logOffBtn.Text = "Log Off";
         this.logOffBtn.UseVisualStyleBackColor = true;
         this.logOffBtn.Click += new System.EventHandler(this.logOffBtn_Click);
         // 
         // timer
         // 
         this.timer.Enabled = true;
         this.timer.Interval = 250;
         this.timer.Tick += new System.EventHandler(this.timer_Tick);
         // 
         // LockDownFg
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.Color.Silver;
         this.ClientSize = new System.Drawing.Size(300, 126);
         this.Controls.Add(this.logoPic);
         this.Controls.Add(this.userLbl);
         this.Controls.Add(this.leftLbl);
         this.Controls.Add(this.warningLbl);
         this.Controls.Add(this.configBtn);
         this.Controls.Add(this.historyBtn);
         this.Controls.Add(this.alarmBtn);
         this.Controls.Add(this.logOffBtn);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.MaximizeBox = false;
         this.Name = "LockDownFg";
         this.Text = "LockDown";
         this.TopMost = true;
         ((System.ComponentModel.ISupportInitialize)(this.logoPic)).EndInit();
         this.ResumeLayout(false);
      }

      private System.Windows.Forms.PictureBox logoPic;
      private System.Windows.Forms.Label userLbl;
      private System.Windows.Forms.Label leftLbl;
      private System.Windows.Forms.Label warningLbl;
      private System.Windows.Forms.Button configBtn;
      private System.Windows.Forms.Button historyBtn;
      private System.Windows.Forms.Button alarmBtn;
      private System.Windows.Forms.Button logOffBtn;
      private System.Windows.Forms.Timer timer;
   }
}
