/*
 * Builds per-user usage totals from the log file and shows them in a sortable list that can be
 * exported as comma-separated text. LoadHistory reads every line of Log.LogFile and keeps logoff
 * records carrying an Elapsed time. It sums them per user into UserHist buckets for today,
 * yesterday, the last seven days and all time, and counts days. The current session's Elapsed from
 * the LockDownFg configuration is then added for its user before rows are built. The format button
 * toggles how spans are shown and reloads everything; resizing spreads the width change over the
 * columns.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace LockDownSvc
{
   /******************************************************************************************************/
   public partial class HistoryDlg : Form
   {
      /// <summary>
      /// Supplies the current user and the session time that has not yet been logged.
      /// </summary>
      private LockDownFg m_lockDown;
      /// <summary>
      /// False shows decimal hours and true shows days plus hh:mm; read by FormatTs.
      /// </summary>
      private bool m_formatHHMM;
      /// <summary>
      /// Form width last used to size the columns; zero until the first Resize.
      /// </summary>
      private int m_prevWidth;

      /***************************************************************************************************/
      public HistoryDlg(LockDownFg lockDownFg)
      {
         InitializeComponent();
         historyView.ListViewItemSorter = new ListViewColumnSorter(ListViewColumnSorter.SortDataType.eAuto);
         exportFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

         m_lockDown = lockDownFg;
         LoadHistory();
      }

      /***************************************************************************************************/
      private void closeBtn_Click(object sender, EventArgs e)
      {
         Close();
      }

      /***************************************************************************************************/
      public void LoadHistory()
      {
         // Rebuilds the table from scratch on every call, so it can be rerun after a format
         // change.
         historyView.Items.Clear();
         status.Text = String.Empty;
         try
         {
            Dictionary<string, UserHist> histDict = new Dictionary<string, UserHist>();

            DateTime today = DateTime.Now;
            // Midnight today. prev7Days is six midnights earlier, so the seven-day window covers
            // today plus six earlier days: on the 10th it starts at midnight of the 4th.
            DateTime currDay = new DateTime(today.Year, today.Month, today.Day);
            DateTime prevDay = currDay - TimeSpan.FromDays(1);
            DateTime prev7Days = currDay - TimeSpan.FromDays(6);

            String[] fields;
            foreach (String line in File.ReadLines(Log.LogFile))
            {
               // A line that fails to split or parse is skipped without stopping the scan.
               try
               {
                  // Used fields: 0 is the end timestamp, 1 the bracketed user, 2 the event text
                  // containing logoff, and 7 ends in Elapsed=hh:mm:ss. Lines with fewer than eight
                  // fields or other events are ignored.
                  fields = line.Split(new char[] { ',' });
                  if (fields.Length >= 8 && fields[2].ToLower().Contains("logoff"))
                  {
                     string user = fields[1].Trim('[').Trim(']');

                     int index;
                     if ((index = fields[7].ToLower().IndexOf("elapsed=")) != -1)
                     {    // ends with Elapsed=hh:mm:ss
                        // 8 is the length of "elapsed=", so the substring starts right after the
                        // equals sign; "Elapsed=01:30:00" yields 1 h 30 min.
                        string ts = fields[7].Substring(index + 8);
                        TimeSpan spanTime = TimeSpan.Parse(ts);
                        DateTime endTime = DateTime.Parse(fields[0]);

                        if (!histDict.ContainsKey(user))
                        {
                           histDict.Add(user, new UserHist());
                        }
                        UserHist userHist = histDict[user];

                        // dayCnt counts changes of date between a user's consecutive records, so
                        // it equals the number of distinct days only when that user's lines are in
                        // date order.
                        if (endTime.Date != userHist.day)
                        {   // this is a different day
                           userHist.day = endTime.Date;
                           ++userHist.dayCnt;
                        }

                        userHist.total += spanTime;
                        // The end time alone picks the bucket, so a session crossing midnight
                        // counts entirely on its end day. Today and yesterday exclude each other,
                        // but the seven-day sum takes both.
                        if (endTime >= currDay)
                        {
                           userHist.today += spanTime;
                        }
                        else if (endTime >= prevDay)
                        {
                           userHist.yesterday += spanTime;
                        }
                        if (endTime >= prev7Days)
                        {
                           userHist.n7Days += spanTime;
                        }
                     }
                  }
               }
               catch { }
            }

            // The live session is added even when the log has no records for this user. It raises
            // today, the seven-day sum and total, but not dayCnt.
            if (!histDict.ContainsKey(m_lockDown.Configuration.User))
            {
               histDict.Add(m_lockDown.Configuration.User, new UserHist());
            }
            histDict[m_lockDown.Configuration.User].today += m_lockDown.Configuration.Elapsed;
            histDict[m_lockDown.Configuration.User].n7Days += m_lockDown.Configuration.Elapsed;
            histDict[m_lockDown.Configuration.User].total += m_lockDown.Configuration.Elapsed;

            historyView.BeginUpdate();
            foreach (String user in histDict.Keys)
            {
               UserHist userHist = histDict[user];

               ListViewItem item = historyView.Items.Add(user);

               item.SubItems.Add(FormatTs(userHist.today));
               item.SubItems.Add(FormatTs(userHist.yesterday));
               item.SubItems.Add(FormatTs(userHist.n7Days));
               item.SubItems.Add(FormatTs(userHist.total));
               item.SubItems.Add(userHist.dayCnt.ToString("N0"));

               // Total hours over counted days: 12 h over 4 days shows 3.00. With no counted days
               // it shows 0 instead of dividing by zero.
               double hoursOn = userHist.dayCnt > 0 ? userHist.total.TotalHours/userHist.dayCnt : 0;
               item.SubItems.Add(hoursOn.ToString("N2"));
            }
            historyView.EndUpdate();
         }
         catch (Exception e)
         {
            // A failure such as an unreadable log file is logged and leaves the table empty or
            // partly filled.
            Log.LogEvent("History load failed " + e.Message);
         }
      }

      /***************************************************************************************************/
      private class UserHist
      {
         public int      dayCnt = 0;
         public TimeSpan today = TimeSpan.Zero;
         public TimeSpan yesterday = TimeSpan.Zero;
         public TimeSpan n7Days = TimeSpan.Zero;
         public TimeSpan total = TimeSpan.Zero;
         public DateTime day = DateTime.MinValue;
      }

      /***************************************************************************************************/
      private void exportBtn_Click(object sender, EventArgs e)
      {
         // Writes the column headers, then each row's sub-items in column order, joined by commas
         // without quoting.
         if (exportFileDialog.ShowDialog() == DialogResult.OK)
         {
            try
            {
               using (StreamWriter outFile = File.CreateText(exportFileDialog.FileName))
               {
                  string outLine = String.Empty;
                  foreach (ColumnHeader c in historyView.Columns)
                  {
                     if (outLine.Length != 0)
                        outLine += ",";
                     outLine += c.Text;
                  }
                  outFile.WriteLine(outLine);

                  foreach (ListViewItem item in historyView.Items)
                  {
                     outLine = String.Empty;
                     foreach (ListViewItem.ListViewSubItem i in item.SubItems)
                     {
                        if (outLine.Length != 0)
                           outLine += ",";
                        outLine += i.Text;
                     }
                     outFile.WriteLine(outLine);
                  }
               }
               status.Text = "Exported completed";
            }
            catch (Exception errMsg)
            {
               status.Text = "Failed to export - " + errMsg.Message;
               // On failure the message goes to the status label and the chord sound resource is
               // played.
               System.Media.SoundPlayer player = new System.Media.SoundPlayer();
               player.Stream = global::LockDownSvc.Properties.Resources.chord;
               player.Play();
            }
         }
      }

      /***************************************************************************************************/
      private void SortColumn_Click(object sender, ColumnClickEventArgs e)
      {
         ListViewColumnSorter.SortColumn_Click(sender, e);
      }

          /***************************************************************************************************/
      private void formatBtn_Click(object sender, EventArgs e)
      {
         // Reloads the whole log so every cell is reformatted; the button text names the format
         // the next click switches to.
         m_formatHHMM = !m_formatHHMM;
         formatBtn.Text = m_formatHHMM ? "HH.fff" : "HH:MM";
         LoadHistory();
      }

      /***************************************************************************************************/
      private string FormatTs(TimeSpan ts)
      {
         // 26 h 5 min gives "1 02:05" in this mode; {0:#} prints nothing for zero days, so 2 h 5
         // min gives " 02:05". Decimal mode gives 26.08.
         if (m_formatHHMM)
            return string.Format("{0:#} {1:00}:{2:00}", (int)ts.TotalDays, ts.Hours, ts.Minutes);
         else
            return string.Format("{0:N2}", ts.TotalHours);
      }

      /***************************************************************************************************/
      private void historyView_Resize(object sender, EventArgs e)
      {
         ListView lv = (ListView) sender;
         // Uses the form's width, not the list's. The integer split's remainder is carried over by
         // advancing m_prevWidth only by what was applied: growing by 20 px over 7 columns adds 2
         // to each and advances by 14, leaving 6 for the next resize.
         int delta = (Width - m_prevWidth)/lv.Columns.Count;
         if (m_prevWidth != 0 && delta != 0)
         {
            foreach (ColumnHeader h in lv.Columns)
            {
               h.Width += delta;
            }
            m_prevWidth += delta * lv.Columns.Count;
         }
         else if (m_prevWidth == 0)
         {
            // The first Resize only records the baseline width and leaves the columns alone.
            m_prevWidth = Width;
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

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryDlg));
         this.historyView = new System.Windows.Forms.ListView();
         this.colUser = new System.Windows.Forms.ColumnHeader();
         this.colToday = new System.Windows.Forms.ColumnHeader();
         this.colYesterday = new System.Windows.Forms.ColumnHeader();
         this.col7Day = new System.Windows.Forms.ColumnHeader();
         this.colYearToDate = new System.Windows.Forms.ColumnHeader();
         this.colNdays = new System.Windows.Forms.ColumnHeader();
         this.colDayAvg = new System.Windows.Forms.ColumnHeader();
         this.title = new System.Windows.Forms.Label();
         this.closeBtn = new System.Windows.Forms.Button();
         this.exportBtn = new System.Windows.Forms.Button();
         this.exportFileDialog = new System.Windows.Forms.SaveFileDialog();
         this.status = new System.Windows.Forms.Label();
         this.formatBtn = new System.Windows.Forms.Button();
         this.SuspendLayout();
         // 
         // historyView
         // 
         this.historyView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.historyView.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
         this.historyView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colUser,
            this.colToday,
            this.colYesterday,
            this.col7Day,
            this.colYearToDate,
            this.colNdays,
            this.colDayAvg});
         this.historyView.FullRowSelect = true;
         this.historyView.GridLines = true;
         this.historyView.Location = new System.Drawing.Point(9, 35);
         this.historyView.Name = "historyView";
         this.historyView.Size = new System.Drawing.Size(484, 224);
         this.historyView.TabIndex = 0;
         this.historyView.UseCompatibleStateImageBehavior = false;
         this.historyView.View = System.Windows.Forms.View.Details;
         this.historyView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.SortColumn_Click);
         this.historyView.Resize += new System.EventHandler(this.historyView_Resize);
         // 
         // colUser
         // 
         this.colUser.Text = "User";
         // 
         // colToday
         // 
         this.colToday.Text = "Today";
         this.colToday.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.colToday.Width = 70;
         // 
         // colYesterday
         // 
         this.colYesterday.Text = "Yesterday";
         this.colYesterday.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.colYesterday.Width = 70;
         // 
         // col7Day
         // 
         this.col7Day.Text = "7Days";
         this.col7Day.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.col7Day.Width = 70;
         // 
         // colYearToDate
         // 
         this.colYearToDate.Text = "Year To Date";
         this.colYearToDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.colYearToDate.Width = 70;
         // 
         // colNdays
         // 
         this.colNdays.Text = "# Days";
         this.colNdays.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.colNdays.Width = 70;
         // 
         // colDayAvg
         // 
         this.colDayAvg.Text = "Daily Avg";
         this.colDayAvg.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.colDayAvg.Width = 70;
         // 
         // title
         // 
         this.title.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.title.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.title.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.title.Location = new System.Drawing.Point(83, 9);
         this.title.Name = "title";
         this.title.Size = new System.Drawing.Size(410, 23);
         this.title.TabIndex = 1;
         this.title.Text = "LockDown History Detail (hours)";
         this.title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         // 
         // closeBtn
         // 
         this.closeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.closeBtn.Location = new System.Drawing.Point(418, 278);
         this.closeBtn.Name = "closeBtn";
         this.closeBtn.Size = new System.Drawing.Size(75, 23);
         this.closeBtn.TabIndex = 2;
         this.closeBtn.Text = "Close";
         this.closeBtn.UseVisualStyleBackColor = true;
         this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
         // 
         // exportBtn
         // 
         this.exportBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.exportBtn.Location = new System.Drawing.Point(9, 278);
         this.exportBtn.Name = "exportBtn";
         this.exportBtn.Size = new System.Drawing.Size(75, 23);
         this.exportBtn.TabIndex = 3;
         this.exportBtn.Text = "Export...";
         this.exportBtn.UseVisualStyleBackColor = true;
         this.exportBtn.Click += new System.EventHandler(this.exportBtn_Click);
         // 
         // exportFileDialog
         // 
         this.exportFileDialog.Filter = "csv|*.csv|txt|*.txt";
         this.exportFileDialog.Title = "Export Table to Text File";
         // 
         // status
         // 
         this.status.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.status.Location = new System.Drawing.Point(90, 278);
         this.status.Name = "status";
         this.status.Size = new System.Drawing.Size(322, 23);
         this.status.TabIndex = 4;
         this.status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         // 
         // formatBtn
         // 
         this.formatBtn.Location = new System.Drawing.Point(9, 10);
         this.formatBtn.Name = "formatBtn";
         this.formatBtn.Size = new System.Drawing.Size(75, 23);
         this.formatBtn.TabIndex = 5;
         this.formatBtn.Text = "HH:MM";
         this.formatBtn.UseVisualStyleBackColor = true;
         this.formatBtn.Click += new System.EventHandler(this.formatBtn_Click);
         // 
         // HistoryDlg
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.Color.Silver;
         this.CancelButton = this.closeBtn;
         this.ClientSize = new System.Drawing.Size(501, 313);
         this.Controls.Add(this.formatBtn);
         this.Controls.Add(this.status);
         this.Controls.Add(this.exportBtn);
         this.Controls.Add(this.closeBtn);
         this.Controls.Add(this.title);
         this.Controls.Add(this.historyView);
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.Name = "HistoryDlg";
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
         this.Text = "LockDown History";
         this.ResumeLayout(false);
      }

      private System.Windows.Forms.ListView historyView;
      private System.Windows.Forms.ColumnHeader colUser;
      private System.Windows.Forms.ColumnHeader colToday;
      private System.Windows.Forms.ColumnHeader colYesterday;
      private System.Windows.Forms.ColumnHeader col7Day;
      private System.Windows.Forms.ColumnHeader colYearToDate;
      private System.Windows.Forms.Label title;
      private System.Windows.Forms.Button closeBtn;
      private System.Windows.Forms.ColumnHeader colDayAvg;
      private System.Windows.Forms.ColumnHeader colNdays;
      private System.Windows.Forms.Button exportBtn;
      private System.Windows.Forms.SaveFileDialog exportFileDialog;
      private System.Windows.Forms.Label status;
      private System.Windows.Forms.Button formatBtn;
   }
}
