/*
 * Keeps a list of alarms in a ListView, where each row's Tag holds the DateTime it fires at and
 * its subitems hold the type, repeat flag, sound, image, text, executable and duration. The list
 * is read from the current user's registry when the form is built and written back on each close.
 * The editor controls feed Parse, which computes m_alarmAt and, through SetSchedule, writes every
 * editor value into the selected row. Selecting a row runs LoadFromSchedule, which pushes the row
 * into the editors with m_skipParse raised so those changes are not written back. A one-second
 * timer sorts the rows by Tag, refreshes the clocks and the Left column, and fires each due row:
 * it loops a sound, shows a full-screen topmost alert, starts an executable, then re-arms or
 * removes the row. A user close only hides the form, so alarms keep firing.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Media;
using Microsoft.Win32;

namespace LockDownSvc
{
    public partial class AlarmDlg : Form
    {
        /// <summary>
        /// Registry path under the current user that m_regMgr opens; the schedule lives in its
        /// Schedule child and the font is stored under the name in s_font.
        /// </summary>
        const string s_alarm        = @"Software\LockDown\Alarm";
        const string s_font         = @"Font";
        const string s_yes          = "Yes";
        const string s_no           = "No";
        const string s_dur          = "Dur";
        const string s_at           = "At";
        const string s_ElapsedTitle = "Elapsed";
        const string s_LeftTitle    = "Left";
        /// <summary>
        /// Subitem count of a full row, one per column in this order: Time, Left, Type, Repeat,
        /// Sound, Image, Text, Execute, Duration, Dur Unit. LoadFromSchedule needs at least 8 of
        /// them to fill the editors, and all 10 before it reads the duration fields.
        /// </summary>
        const int    s_subFieldCnt  = 10;
        RegMgr m_regMgr;
        /// <summary>
        /// Points at the Schedule child, where each alarm is stored as one value named by its Tag
        /// time.
        /// </summary>
        DataMgr m_regSchdMgr;
        /// <summary>
        /// m_alarmAt is the time the editors currently describe, which SetSchedule copies into the
        /// selected row's Tag. m_startAt is reset by each Parse and each quick pick, and the
        /// Elapsed display counts from it.
        /// </summary>
        DateTime m_alarmAt = DateTime.MinValue, m_startAt = DateTime.Now;
        /// <summary>
        /// Two formats, 24-hour and 12-hour with AM/PM. m_timeFmt picks the one for the clock label
        /// and m_alarmFmt the one for the alarm label, and clicking a label cycles its format.
        /// </summary>
        string [] timeFmts = new string [] { "H:mm:ss", "hh:mm:ss tt" };
        int m_timeFmt = 0;
        int m_alarmFmt = 0;
        /// <summary>
        /// AlarmTriggered is raised once for each due row that fires while the alarm is enabled and
        /// the row is checked. AlarmStateChanged is raised when the enable box changes, after the
        /// schedule loads, and after each due row is handled.
        /// </summary>
        public EventHandler AlarmTriggered;
        public EventHandler AlarmStateChanged;
        /// <summary>
        /// Display settings for the alert window, which AlarmOptionsDlg edits. ShowAlertImage reads
        /// imageLayout, imagePosition, isFillMargin, imageFillColor and textPosition.
        /// </summary>
        public class OptionInfo
        {
            public enum TextMode
            {
                eText,
                eTimeLeft,
                eTimeAt
            };
            public TextMode     textMode;
            public ImageLayout  imageLayout = ImageLayout.Zoom;
            public Point        imagePosition = Point.Empty;
            public TimeSpan     imageMotionTs = TimeSpan.Zero;
            public PointF       imageMotionDir = PointF.Empty;
            public bool         isFillMargin = true;
            public Point        imageFillPixel = new Point(-1, -1);
            public Color        imageFillColor = Color.Black;
            /// <summary>
            /// The default (-1, -1) equals both s_centerText constants, so alert text is centered
            /// on both axes. Any other X or Y aligns the text to the near edge, starting at that
            /// point.
            /// </summary>
            public Point        textPosition = new Point(-1, -1);

            public const int        s_centerTextPointX = -1;
            public const int        s_centerTextPointY = -1;
        };
        OptionInfo  m_optionInfo = new OptionInfo();
        /// <summary>
        /// One player serves the alarm loop, the preview button and the chord that SetSchedule
        /// plays. Alert_Click stops it.
        /// </summary>
        SoundPlayer m_soundPlayer = new SoundPlayer();
        /// <summary>
        /// Sets up the form, loads the saved schedule and font, then selects a row so the editors
        /// show it. An empty schedule gets a fresh row through AddSchdItem_Click.
        /// </summary>
        public AlarmDlg()
        {
            InitializeComponent();

            // The designer text is "Elapsed"; setting "Left" here makes the time-remaining view
            // the starting mode.
            elapsedLeftTitle.Text = s_LeftTitle;

            // The comparer orders rows by their Tag DateTimes, whatever column it is given.
            // timer_Tick depends on this order to stop at the first row that is not yet due.
            this.scheduleView.ListViewItemSorter = new ListViewItemComparer(0);
            this.scheduleView.Sorting = SortOrder.Ascending;

            soundTbox.Text = @"C:\Windows\Media\chimes.wav";
            durationGrp.Enabled = durationBtn.Checked = true;
            atGrp.Enabled = atTimeBtn.Checked = false;
            m_regMgr = new RegMgr(s_alarm, Microsoft.Win32.Registry.CurrentUser);
            m_regSchdMgr = m_regMgr.Clone().SetChild("Schedule");

            // Rows are added here without a selection, so no editor event writes into them while
            // they load.
            LoadSchedule();
            LoadOptions();

            if (scheduleView.Items.Count == 0)
            {
                // Initial button state
                AddSchdItem_Click(null, EventArgs.Empty);
            }
            else
            {
                // Load first schedule
                scheduleView.Items[0].Selected = true;
            }

            // alarmAtCk starts checked in the designer, so the setter finds no difference and
            // raises nothing.
            AlarmEnabled = true;
            // Fills the clock and the remaining-time labels, and handles rows already past due,
            // without waiting for the timer's first second.
            timer_Tick(null, EventArgs.Empty);
        }
        public bool AlarmEnabled
        {
            // Needs both the box ticked and at least one row checked. Each row must also be
            // checked itself before timer_Tick fires it.
            get
            {
                return alarmAtCk.Checked && (scheduleView.CheckedItems.Count != 0);
            }
            set
            {
                // Only a real change of the box raises AlarmStateChanged from here.
                if (alarmAtCk.Checked != value)
                {
                    alarmAtCk.Checked = value;
                    TriggerStateChange();
                }
            }
        }
        private void durationBtn_CheckedChanged(object sender, EventArgs e)
        {
            durationGrp.Enabled = durationBtn.Checked;
        }

        private void atTimeBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons sit in butGrp, so switching either one also raises this handler.
            // That makes Parse recompute m_alarmAt for the new mode in both directions.
            atGrp.Enabled = atTimeBtn.Checked;

            Parse();
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The user's close is cancelled and the window is only hidden, so the form and its timers
        /// stay alive; an application exit or the end of the session closes it. The schedule and
        /// font are saved on every close.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Runs on every close, including the user close that only hides the window.
            SaveSchedule();
            SaveOptions();
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Keeping the form alive keeps both timers running, so alarms still fire while it
                // is hidden.
                e.Cancel = true;
                this.Visible = false;
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Fire time of the earliest row that is not yet due, set during each tick. It keeps its
        /// last value once no such row is left.
        /// </summary>
        public DateTime AlarmAt { get; private set; }

        private void timer_Tick(object sender, EventArgs e)
        {
            var timenow = DateTime.Now;
            timeLbl.Text = timenow.ToString(timeFmts[m_timeFmt]);
            // Sorting first makes the walk go in fire order, so the break below leaves only rows
            // later than the first future one unvisited.
            scheduleView.Sort();

            foreach (ListViewItem fld in scheduleView.Items)
            {
                // Every row gets a DateTime Tag in AddSchdItem_Click, LoadSchedule or SetSchedule;
                // the cast relies on that.
                var fldtm = (DateTime)fld.Tag;

                if (fld.Selected)
                {
                    if (elapsedLeftTitle.Text == s_ElapsedTitle)
                    {
                        // Counts from the last edit or quick pick, not from the row's own time.
                        var span = timenow - m_startAt;
                        elapsedLbl.Text = string.Format("{0}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
                        this.Text = elapsedLbl.Text;
                    }
                    else
                    {
                        // A wait longer than a day shows as fractional days; for example, 36 hours
                        // shows "1.50 days". A shorter wait shows as H:MM:SS, and a negative one
                        // shows "Alarm!". The window title mirrors the label.
                        var span = fldtm - timenow;
                        if (span.TotalSeconds >= 0)
                        {
                            if (span.TotalDays > 1)
                            {
                                elapsedLbl.Text = string.Format("{0:N2} days", span.TotalDays);
                            }
                            else
                            {
                                elapsedLbl.Text = string.Format("{0}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
                            }
                            this.Text = elapsedLbl.Text;
                        }
                        else
                        {
                            this.Text = elapsedLbl.Text = "Alarm!";
                        }
                    }
                }
                if (timenow >= fldtm)
                {
                    // The repeat flag decides below whether the row is re-armed or dropped,
                    // whether or not it fired.
                    var repeat = fld.SubItems[colRepeat.Index].Text == s_yes;

                    // A due row that is unchecked, or that comes due while the alarm is disabled,
                    // skips the sound, alert and job but is still re-armed or removed.
                    if (AlarmEnabled && fld.Checked)
                    {
                        var sndPath = fld.SubItems[colSnd.Index].Text;
                        var imgPath = fld.SubItems[colImage.Index].Text;
                        var txtMsg = fld.SubItems[colText.Index].Text;
                        var exePath = fld.SubItems[colExe.Index].Text;

                        // Loops until Alert_Click stops the player, either on a click or after 60
                        // seconds.
                        SoundAlarm(sndPath, true);
                        ShowAlertImage(imgPath,txtMsg);
                        ExecuteJob(exePath);

                        // Parse puts this color back when the editors change.
                        elapsedLbl.BackColor = Color.Red;

                        if (AlarmTriggered != null)
                        {
                            AlarmTriggered(this, EventArgs.Empty);
                        }
                    }
                    // A Dur row is re-armed from now by its stored duration; for example, "15"
                    // with unit "1" gives now plus 15 minutes. An At row moves exactly one day
                    // past its previous fire time, so it keeps the same clock time each day.
                    if (repeat)
                    {
                        if (fld.SubItems[colType.Index].Text == s_dur)
                        {
                            try
                            {
                                var val = double.Parse(fld.SubItems[colDur.Index].Text);
                                var units = int.Parse(fld.SubItems[colDurUnit.Index].Text);
                                // Duration() turns unit index 0, 1, 2 or 3 into seconds, minutes,
                                // hours or days.
                                fldtm = DateTime.Now + Duration(val, units);
                            }
                            catch
                            {
                                // An unreadable duration or unit falls back to one hour. Writing
                                // "1" and "2" into the row keeps later repeats, and the editors
                                // when the row is loaded, in line with that hour.
                                fldtm = DateTime.Now + TimeSpan.FromHours(1);
                                fld.SubItems[colDur.Index].Text = "1";
                                fld.SubItems[colDurUnit.Index].Text = "2";
                            }
                        }
                        else
                        {
                            fldtm = fldtm + TimeSpan.FromDays(1);
                        }
                        fld.Tag = fldtm;
                        // The Time column shows the new fire time in the same format SetSchedule
                        // writes.
                        fld.SubItems[colTime.Index].Text = fldtm.ToString(@"dd-MMM-yy HH:mm:ss tt");
                    }
                    else
                    {
                        scheduleView.Items.Remove(fld);
                    }

                    // Raised once for each due row handled in this tick.
                    TriggerStateChange();
                }
                else
                {
                    // Because the rows are sorted, the first future row is the next alarm, and the
                    // rows after it are later still.
                    AlarmAt = fldtm;
                    break;
                }
            }
            // Refreshes the Left column of every remaining row, including rows re-armed in this
            // tick.
            UpdateSchedule();
        }

        /// <summary>
        /// Flips between Elapsed (dark green) and Left (dark red), then ticks at once so the label
        /// changes immediately.
        /// </summary>
        private void elapsedLeftBtn_Click(object sender, EventArgs e)
        {
            if (elapsedLeftTitle.Text == s_ElapsedTitle)
            {
                elapsedLbl.ForeColor = elapsedLeftTitle.ForeColor = Color.DarkRed;
                elapsedLeftTitle.Text = s_LeftTitle;
            }
            else
            {
                elapsedLbl.ForeColor = elapsedLeftTitle.ForeColor = Color.DarkGreen;
                elapsedLeftTitle.Text = s_ElapsedTitle;
            }
            timer_Tick(null, EventArgs.Empty);
        }

        /// <summary>
        /// Duration picks switch to Duration mode and choose the unit by size: "In 2 hours" gives
        /// unit 2 and "2.00", and "In 30 minutes" gives unit 1 and "30.00". Clock picks switch to
        /// At Time with minute 0, and Parse moves a time already past to tomorrow. The blank entry
        /// matches no case, so it leaves span zero and hr 0 and acts like "At Midnight".
        /// </summary>
        private void quickPickCompo_SelectedIndexChanged(object sender, EventArgs e)
        {
            var key = quickPickCompo.SelectedItem.ToString();
            var span = TimeSpan.Zero;
            var hr = (uint)0;
            switch (key)
            {
                case "In 5 minutes": span = new TimeSpan(0, 5, 0); break;
                case "In 10 minutes": span = new TimeSpan(0, 10, 0); break;
                case "In 30 minutes": span = new TimeSpan(0, 30, 0); break;
                case "In 1 hour": span = new TimeSpan(1, 0, 0); break;
                case "In 2 hours": span = new TimeSpan(2, 0, 0); break;
                case "At 8am": hr = 8; break;
                case "At 10 am": hr = 10; break;
                case "At Noon": hr = 12; break;
                case "At 2 pm": hr = 14; break;
                case "At 4 pm": hr = 16; break;
                case "At 6 pm": hr = 18; break;
                case "At 8 pm": hr = 20; break;
                case "At 10 pm": hr = 22; break;
                case "At Midnight": hr = 0; break;
            }
            if (span != TimeSpan.Zero)
            {
                durationBtn.Checked = true;
                if (span.TotalHours >= 1)
                {
                    // Setting the unit and then the text each raise an event that runs Parse, and
                    // the second run sees both new values.
                    durUnits.SelectedIndex = 2;
                    durTbox.Text = span.TotalHours.ToString("N2");
                }
                else if (span.TotalMinutes >= 1)
                {
                    durUnits.SelectedIndex = 1;
                    durTbox.Text = span.TotalMinutes.ToString("N2");
                }
                else
                {
                    durUnits.SelectedIndex = 0;
                    durTbox.Text = span.TotalMinutes.ToString("N2");
                }
            }
            else
            {
                atTimeBtn.Checked = true;
                hourNum.Value = hr;
                minNum.Value = 0;
            }
            m_startAt = DateTime.Now;
        }
        /// <summary>
        /// Unit indexes follow the durUnits items: 0 seconds, 1 minutes, 2 hours, 3 days. Any other
        /// index gives a zero span.
        /// </summary>
        private TimeSpan Duration(double val, int units)
        {
            var duration = TimeSpan.Zero;
            switch (units)
            {
                case 0: duration = TimeSpan.FromSeconds(val); break;
                case 1: duration = TimeSpan.FromMinutes(val); break;
                case 2: duration = TimeSpan.FromHours(val); break;
                case 3: duration = TimeSpan.FromDays(val); break;
            }
            return duration;
        }
        /// <summary>
        /// Raised by LoadFromSchedule while it copies a row into the editors, so the change events
        /// this causes do not recompute m_alarmAt or overwrite the row being loaded.
        /// </summary>
        bool m_skipParse = false;
        /// <summary>
        /// Turns the editors into m_alarmAt, restarts the Elapsed base, refreshes the alarm label
        /// and clears the fired color. If a row is selected, it writes everything into that row.
        /// </summary>
        private void Parse()
        {
            if (m_skipParse)
            {
                return;
            }
            if (durationBtn.Checked)
            {
                try
                {
                    // An empty box counts as 0, so the alarm time becomes now.
                    var val = String.IsNullOrEmpty(durTbox.Text) ? 0 : Double.Parse(durTbox.Text);
                    switch (durUnits.SelectedIndex)
                    {
                        // The track bar runs 0 to 100 over 60 seconds, minutes or days, or over
                        // 24 hours. For example, 30 minutes gives 30*100/60 = 50 and 6 hours gives
                        // 25. Values at or above the range set it to 0.
                        case 0: m_alarmAt = DateTime.Now + TimeSpan.FromSeconds(val); durTrackBar.Value = ((val < 60) ? ((int)val * 100) / 60 : 0); break;
                        case 1: m_alarmAt = DateTime.Now + TimeSpan.FromMinutes(val); durTrackBar.Value = ((val < 60) ? ((int)val * 100) / 60 : 0); break;
                        case 2: m_alarmAt = DateTime.Now + TimeSpan.FromHours(val); durTrackBar.Value = ((val < 24) ? ((int)val * 100) / 24 : 0); break;
                        case 3: m_alarmAt = DateTime.Now + TimeSpan.FromDays(val); durTrackBar.Value = ((val < 60) ? ((int)val * 100) / 60 : 0); break;
                    }
                }
                catch
                {
                    // Setting the text raises TextChanged, which runs Parse again with 0.
                    durTbox.Text = "0";
                }
            }
            else
            {
                var now = DateTime.Now;
                // Today's date at the chosen hour and minute. For example, at 15:00 a choice of
                // hour 8 becomes 08:00 tomorrow.
                m_alarmAt = new DateTime(now.Year, now.Month, now.Day, (int)hourNum.Value, (int)minNum.Value, 0);
                if (m_alarmAt < now)
                {
                    m_alarmAt += TimeSpan.FromDays(1);
                }
            }
            // Any edit restarts the Elapsed count.
            m_startAt = DateTime.Now;

            alarmAtLbl.Text = m_alarmAt.ToString(timeFmts[m_alarmFmt]);
            elapsedLbl.BackColor = alarmAtLbl.BackColor;

            // With no row selected, the computed time only reaches the labels.
            if (scheduleView.SelectedIndices.Count != 0)
            {
                SetSchedule(scheduleView.SelectedIndices[0]);
            }
        }
        private void durTbox_TextChanged(object sender, EventArgs e)
        {
            Parse();
        }
        private void durUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            Parse();
        }

        private void hourNum_ValueChanged(object sender, EventArgs e)
        {
            Parse();
        }

        private void minNum_ValueChanged(object sender, EventArgs e)
        {
            Parse();
        }

        private void trackBar_Scroll(object sender, EventArgs e)
        {
            // Maps the bar's 0 to 100 onto 0 to 60, or 0 to 24 for hours, using integer division.
            // For example, 50 gives 30 minutes or 12 hours, and 99 gives 59.
            var multiplier = (durUnits.SelectedIndex != 2) ? 60 : 24;

            durTbox.Text = ((durTrackBar.Value * multiplier) / 100).ToString("N0");
            Parse();
        }

        /// <summary>
        /// The sound, image and execute boxes have no TextChanged handler, so a typed sound path
        /// reaches the row only on Return, through a browse, or with another Parse.
        /// </summary>
        void soundTbox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                // Marking Tab as an input key sends it to the text box instead of moving focus.
                e.IsInputKey = true;
            }
            else if (e.KeyCode == Keys.Return)
            {
                Parse();
            }
        }

        /// <summary>
        /// Opens in the folder of the current path; an empty path opens My Music instead. If that
        /// setup throws or leaves no folder, the executable's folder is used. Only a confirmed
        /// choice is stored and written to the row.
        /// </summary>
        private void soundBtn_Click(object sender, EventArgs e)
        {
            openFileDialog.Title = "Select Wav Sound File";
            openFileDialog.Filter = "wav|*.wav";
            openFileDialog.InitialDirectory = string.Empty;
            {
                try
                {
                    openFileDialog.FileName = soundTbox.Text;
                    if (string.IsNullOrEmpty(openFileDialog.FileName))
                    {
                        openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                    }
                    else
                    {
                        openFileDialog.InitialDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                    }
                }
                catch
                {
                }
                if (openFileDialog.InitialDirectory.Length == 0)
                {
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                }
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    soundTbox.Text = openFileDialog.FileName;
                    Parse();
                }
            }
        }
        /// <summary>
        /// A blank path plays nothing. Errors from a missing or unreadable file, or from a null
        /// path, are swallowed, so a bad sound never stops an alarm from firing.
        /// </summary>
        public void SoundAlarm(string soundWav, bool loop)
        {
            try
            {
                if (soundWav.Trim().Length != 0)
                {
                    m_soundPlayer.SoundLocation = soundWav;
                    if (loop)
                    {
                        m_soundPlayer.PlayLooping();
                    }
                    else
                    {
                        m_soundPlayer.Play();
                    }
                }
            }
            catch
            {
            }
        }
        private void playBtn_Click(object sender, EventArgs e)
        {
            // Plays once, as a preview.
            SoundAlarm(soundTbox.Text, false);
        }

        /// <summary>
        /// Works like soundBtn_Click but for images, falling back to My Pictures. The default text
        /// "red" has no folder, so the browse starts in the executable's folder.
        /// </summary>
        private void imageBtn_Click(object sender, EventArgs e)
        {
            openFileDialog.Title = "Select Image File";
            openFileDialog.Filter = "any|*.*|png|*.png|jpg|*.jpg|bmp|*.bmp|gif|*.gif";
            openFileDialog.InitialDirectory = string.Empty;
            {
                try
                {
                    openFileDialog.FileName = imageTbox.Text;
                    if (string.IsNullOrEmpty(openFileDialog.FileName))
                    {
                        openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    }
                    else
                    {
                        openFileDialog.InitialDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                    }
                }
                catch
                {
                }
                if (openFileDialog.InitialDirectory.Length == 0)
                {
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                }
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    imageTbox.Text = openFileDialog.FileName;
                    Parse();
                }
            }
        }

        private void showImgBtn_Click(object sender, EventArgs e)
        {
            // Previews the full alert with a looping sound, which ends the same way a real alarm
            // does.
            ShowAlertImage(imageTbox.Text, alarmTbox.Text);
            SoundAlarm(soundTbox.Text, true);
        }
        /// <summary>
        /// m_alertForm is the one alert currently open. m_imageDimensions and m_frameCnt describe
        /// the loaded image's frames, and m_frameIdx is the frame shown. m_alertImageTm is when the
        /// alert appeared, used by the 5-second click guard and the 60-second auto-close.
        /// </summary>
        Form m_alertForm = null;
        PictureBox m_alertPbox = null;
        System.Drawing.Imaging.FrameDimension
            m_imageDimensions = null;
        int m_frameCnt = 0;
        int m_frameIdx = 0;
        DateTime m_alertImageTm;
        /// <summary>
        /// Called on each animateTimer tick. With 4 frames the index goes 1, 2, 3, 0 and repeats.
        /// m_frameCnt is 0 when the image failed to load, which skips animation.
        /// </summary>
        void AnimateNextFrame()
        {
            if (m_frameCnt != 0)
            {
                if (m_alertForm != null)
                {
                    m_frameIdx = ++m_frameIdx % m_frameCnt;
                    m_alertPbox.BackgroundImage.SelectActiveFrame(m_imageDimensions, m_frameIdx);
                    m_alertForm.Refresh();
                }
            }
        }
        /// <summary>
        /// Each call builds a new borderless, maximized, topmost form holding a docked picture box.
        /// The image goes in BackgroundImage and any text is drawn into a separate screen-sized
        /// bitmap in Image, layered over it.
        /// </summary>
        void ShowAlertImage(string imagePath, string textMsg)
        {
            // Sizes the fallback and text bitmaps.
            var sz = Screen.PrimaryScreen.Bounds.Size;

            // An alert still showing is closed, or no click could reach it any more.
            if (m_alertForm != null)
            {
                m_alertForm.Close();
            }
            m_alertForm = new Form();
            m_alertForm.WindowState = FormWindowState.Maximized;
            m_alertForm.FormBorderStyle = FormBorderStyle.None;
            m_alertForm.TopMost = true;
            // With isFillMargin the fill color shows around the image. Otherwise LimeGreen becomes
            // the transparency key, so uncovered areas let the desktop show through.
            m_alertForm.BackColor = m_optionInfo.isFillMargin ? m_optionInfo.imageFillColor : Color.LimeGreen;
            m_alertForm.TransparencyKey = m_optionInfo.isFillMargin ? Color.Empty : m_alertForm.BackColor;
            m_alertForm.Opacity = 1;
            m_alertForm.AllowTransparency = !m_optionInfo.isFillMargin;
            m_alertPbox = new PictureBox();
            m_alertPbox.Dock = DockStyle.Fill;
            m_alertPbox.Location = m_optionInfo.imagePosition;
            m_alertPbox.Click += new EventHandler(Alert_Click);
            m_alertForm.Controls.Add(m_alertPbox);
            m_alertForm.FormClosed += new FormClosedEventHandler(AlertForm_FormClosed);

            m_frameIdx = 0;
            try
            {
                m_alertPbox.BackgroundImageLayout = m_optionInfo.imageLayout;
                m_alertPbox.BackgroundImage = Image.FromFile(imagePath);
                // The frame count is taken along the image's first frame dimension; a still image
                // gives a count of 1.
                m_imageDimensions = new System.Drawing.Imaging.FrameDimension(
                   m_alertPbox.BackgroundImage.FrameDimensionsList[0]);
                m_frameCnt = m_alertPbox.BackgroundImage.GetFrameCount(m_imageDimensions);
                m_frameIdx = 0;
            }
            catch (Exception)
            {
                // Any load failure, such as a missing file or a plain word like the default "red",
                // gives a screen-sized bitmap cleared to the fill color, or to transparent.
                m_alertPbox.BackgroundImageLayout = ImageLayout.Stretch;
                m_alertPbox.Image = new Bitmap(sz.Width, sz.Height);
                var gr = Graphics.FromImage(m_alertPbox.Image);
                gr.Clear(m_optionInfo.isFillMargin ? m_optionInfo.imageFillColor : Color.Transparent);
                gr.Dispose();
                m_frameCnt = 0;
            }

            // Blank or whitespace text leaves the image, or the fallback bitmap, as it is.
            if (textMsg.Trim().Length != 0)
            {
                var font = fontDialog.Font;
                var format = new StringFormat();
                format.Alignment = m_optionInfo.textPosition.X == OptionInfo.s_centerTextPointX ? StringAlignment.Center : StringAlignment.Near;
                format.LineAlignment = m_optionInfo.textPosition.Y == OptionInfo.s_centerTextPointY ? StringAlignment.Center : StringAlignment.Near;
                format.Trimming = StringTrimming.Character;

                // The fallback bitmap is released before the text bitmap replaces it.
                if (m_alertPbox.Image != null)
                {
                    m_alertPbox.Image.Dispose();
                }
                m_alertPbox.Image = new Bitmap(sz.Width, sz.Height);
                m_alertPbox.SizeMode = PictureBoxSizeMode.CenterImage;
                var gr = Graphics.FromImage(m_alertPbox.Image);
                gr.Clear(Color.Transparent);
                // The rectangle starts at textPosition and spans the screen size. With the default
                // (-1, -1) it sits one pixel off the corner, and the centered format puts the text
                // mid-screen.
                var rectf = new Rectangle(m_optionInfo.textPosition, m_alertPbox.Image.Size);
                gr.DrawString(textMsg, font, Brushes.White, rectf, format);
                gr.Dispose();
            }

            // Starts both the 5-second click guard and the 60-second auto-close.
            m_alertImageTm = DateTime.Now;
            m_alertForm.Show();
            m_alertForm.BringToFront();
            // Runs even for still images, because its tick also closes the alert after 60 seconds.
            animateTimer.Enabled = true;
        }
        /// <summary>
        /// The picture box does not own its images, so they are released with the alert, and the
        /// image file with them.
        /// </summary>
        private void AlertForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The picture box is the only control the alert form holds.
            var pbox = (PictureBox)((Form)sender).Controls[0];
            if (pbox.BackgroundImage != null)
            {
                pbox.BackgroundImage.Dispose();
            }
            if (pbox.Image != null)
            {
                pbox.Image.Dispose();
            }
        }
        /// <summary>
        /// A click in the first 5 seconds does nothing. A later click closes the alert, clears
        /// m_alertForm, stops the looping sound and stops the animation timer. The 60-second
        /// auto-close also calls this method, and always passes the 5-second check.
        /// </summary>
        private void Alert_Click(object sender, EventArgs e)
        {
            var timeSinceDisplay = DateTime.Now - m_alertImageTm;
            if (timeSinceDisplay.TotalSeconds > 5)
            {
                m_alertForm.Close();
                m_alertForm = null;
                m_soundPlayer.Stop();
                animateTimer.Stop();
            }
        }
        /// <summary>
        /// Starts the file only if it exists, so an empty or missing path does nothing; errors from
        /// starting it are swallowed.
        /// </summary>
        private void ExecuteJob(string exePath)
        {
            try
            {
                if (File.Exists(exePath))
                {
                    Process.Start(exePath);
                }
            }
            catch
            {
            }
        }

        private void fontBtn_Click(object sender, EventArgs e)
        {
            // The chosen font is used for the next alert's text and is saved to the registry on
            // close; cancelling keeps the current font.
            fontDialog.ShowDialog();
        }

        private void alarmAtCk_CheckedChanged(object sender, EventArgs e)
        {
            // Green when enabled, red when disabled; owners learn of the change through
            // AlarmStateChanged.
            alarmAtCk.ForeColor = alarmAtCk.Checked ? Color.DarkGreen : Color.DarkRed;
            TriggerStateChange();
        }

        /// <summary>
        /// Like soundBtn_Click but with no special folder: if the folder setup fails or comes out
        /// empty, the executable's folder is used.
        /// </summary>
        private void exeBtn_Click(object sender, EventArgs e)
        {
            openFileDialog.Title = "Select Executable";
            openFileDialog.Filter = "exe|*.exe|any|*.*";
            openFileDialog.InitialDirectory = string.Empty;
            {
                try
                {
                    openFileDialog.FileName = executeTbox.Text;
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                }
                catch
                {
                }
                if (openFileDialog.InitialDirectory.Length == 0)
                {
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                }
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    executeTbox.Text = openFileDialog.FileName;
                    Parse();
                }
            }
        }

        private void runExeBtn_Click(object sender, EventArgs e)
        {
            ExecuteJob(executeTbox.Text);
        }

        /// <summary>
        /// Returns the path unchanged, so the schedule columns hold full paths.
        /// </summary>
        private string GetFilename(string path)
        {
            try
            {
                return path;
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Left text is "days h:mm:ss", where {0:#} prints nothing for zero. For example, 2 h 5 min
        /// gives " 2:05:00" and 1 day 3 h gives "1 3:00:00". A time already past gives "past".
        /// </summary>
        private void UpdateSchedule()
        {
            foreach (ListViewItem item in scheduleView.Items)
            {
                var alarmAt = (DateTime)item.Tag;
                var remainingTm = alarmAt - DateTime.Now;

                string remainTxt = (remainingTm.TotalDays > 0) ?
                    string.Format("{0:#} {1}:{2:00}:{3:00}", (int)remainingTm.TotalDays, remainingTm.Hours, remainingTm.Minutes, remainingTm.Seconds) :
                    "past";

                item.SubItems[colLeft.Index].Text = remainTxt;
            }
        }

        /// <summary>
        /// Pads the row up to the column count, so rows loaded from shorter registry values can be
        /// indexed by every column. It then copies the editors and m_alarmAt into the row and plays
        /// a chord. Parse calls it on each edit, including each keystroke in the duration box.
        /// </summary>
        private void SetSchedule(int idx)
        {
            var item = scheduleView.Items[idx];
            while (item.SubItems.Count < scheduleView.Columns.Count)
            {
                item.SubItems.Add("");
            }
            // Tag is the time the alarm fires on and is saved under, so it takes the edited time.
            item.Tag = m_alarmAt;
            var remainingTm = m_alarmAt - DateTime.Now;
            var remainingTmS = (remainingTm.TotalDays > 0) ?
                    string.Format("{0:#} {1}:{2:00}:{3:00}", (int)remainingTm.TotalDays, remainingTm.Hours, remainingTm.Minutes, remainingTm.Seconds) :
                    "past";
            item.SubItems[colTime.Index].Text = m_alarmAt.ToString(@"dd-MMM-yy HH:mm:ss tt");
            item.SubItems[colLeft.Index].Text = remainingTmS;
            item.SubItems[colType.Index].Text = durationBtn.Checked ? s_dur : s_at;
            item.SubItems[colRepeat.Index].Text = repeatCk.Checked ? s_yes : s_no;
            item.SubItems[colSnd.Index].Text = GetFilename(soundTbox.Text);
            item.SubItems[colImage.Index].Text = GetFilename(imageTbox.Text);
            item.SubItems[colText.Index].Text = alarmTbox.Text;
            item.SubItems[colExe.Index].Text = GetFilename(executeTbox.Text);
            // The stored duration is the text box value, which a repeat adds again and
            // LoadFromSchedule puts back into the text box.
            item.SubItems[colDur.Index].Text = durTbox.Text;
            item.SubItems[colDurUnit.Index].Text = durUnits.SelectedIndex.ToString();
            // The chord takes over the shared player's source; SoundAlarm sets the source again
            // before each alarm.
            m_soundPlayer.Stream = Properties.Resources.chord;
            m_soundPlayer.Play();
        }
        /// <summary>
        /// Deselecting first makes the new row the only selection, so the Parse at the end writes
        /// the editors' time and settings into it.
        /// </summary>
        private void AddSchdItem_Click(object sender, EventArgs e)
        {
            scheduleView.SelectedIndices.Clear();
            var item = new ListViewItem("?");
            while (item.SubItems.Count < s_subFieldCnt)
            {
                item.SubItems.Add("");
            }
            // A provisional fire time, so sorting and timer_Tick find a DateTime before Parse
            // replaces it.
            item.Tag = DateTime.Now + TimeSpan.FromMinutes(5);
            scheduleView.Items.Add(item);
            item.Selected = true;
            Parse();
        }

        private void DelSchdItem_Click(object sender, EventArgs e)
        {
            if (scheduleView.SelectedIndices.Count == 1)
            {
                scheduleView.Items.RemoveAt(scheduleView.SelectedIndices[0]);
                if (scheduleView.Items.Count != 0)
                {
                    // Selecting the last row loads it into the editors through
                    // scheduleView_SelectedIndexChanged.
                    scheduleView.Items[scheduleView.Items.Count - 1].Selected = true;
                }
            }
        }
        void TriggerStateChange()
        {
            if (AlarmStateChanged != null)
            {
                AlarmStateChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Each registry value name is parsed as the row's DateTime Tag, and its data is split on
        /// ';' into subitems in column order. An entry that fails to parse or read is skipped and
        /// makes the result false, while the rest still load.
        /// </summary>
        private bool LoadSchedule()
        {
            var ret = true;
            var keys = m_regSchdMgr.GetKeys();
            foreach (var regKey in keys)
            {
                try
                {
                    var dt = DateTime.Parse(regKey);

                    var text = m_regSchdMgr.GetString(regKey);
                    var fields = text.Split(new char[] { ';' });
                    var item = new ListViewItem();
                    item.Tag = dt;

                    for (int i = 0; i != fields.Length; i++)
                    {
                        if (item.SubItems.Count > i)
                        {
                            item.SubItems[i].Text = fields[i];
                        }
                        else
                        {
                            item.SubItems.Add(fields[i]);
                        }
                    }
                    scheduleView.Items.Add(item);
                }
                catch
                {
                    ret = false;
                }
            }
            // Raised once after loading, since the checked rows decide AlarmEnabled.
            TriggerStateChange();

            return ret;
        }

        /// <summary>
        /// Deleting every stored value first keeps removed rows from coming back. Each row is then
        /// saved under its Tag's text, with all subitem texts, Left included, joined by ';'. Rows
        /// whose Tags print the same text share one value name, so the last one written is kept.
        /// </summary>
        private void SaveSchedule()
        {
            m_regSchdMgr.DeleteKeys(m_regSchdMgr.GetKeys());

            foreach (ListViewItem item in scheduleView.Items)
            {
                try
                {
                    var fields = string.Empty;
                    foreach (ListViewItem.ListViewSubItem field in item.SubItems)
                    {
                        if (fields.Length != 0)
                        {
                            fields += ';';
                        }
                        fields += field.Text;
                    }
                    var tag = (DateTime)item.Tag;
                    m_regSchdMgr.SetString(tag.ToString(), fields);
                }
                catch
                {
                }
            }
            m_regSchdMgr.Apply();
        }
        /// <summary>
        /// The font is stored as "family;size;style". For example, "Arial;48;Bold" gives a 48-point
        /// bold Arial, and a combined style such as "Bold, Italic" parses through Enum.Parse. A
        /// missing value keeps the designer's 48-point font.
        /// </summary>
        private bool LoadOptions()
        {
            var fontField = m_regMgr.GetString(s_font);
            if (fontField != null)
            {
                var fontParts = fontField.Split(new char[] { ';' });
                var fntstyle = (FontStyle)Enum.Parse(typeof(System.Drawing.FontStyle), fontParts[2]);
                var fnt = new Font(
                                fontParts[0],
                                float.Parse(fontParts[1]),
                                fntstyle);
                fontDialog.Font = fnt;
            }
            return false;
        }

        private void SaveOptions()
        {
            // The size is saved in points, which LoadOptions reads back as the Font size.
            var fontParts = fontDialog.Font.FontFamily.Name + ";";
            fontParts += fontDialog.Font.SizeInPoints.ToString() + ";";
            fontParts += fontDialog.Font.Style.ToString();

            m_regMgr.SetString(s_font, fontParts);
        }

        /// <summary>
        /// Copies the row's Tag into m_alarmAt and its fields into the editors. The duration fields
        /// are read only for Dur rows that have all 10 subitems, so At rows keep whatever duration
        /// was last shown.
        /// </summary>
        private void LoadFromSchedule(int idx)
        {
            if (idx < scheduleView.Items.Count)
            {
                var item = scheduleView.Items[idx];
                m_alarmAt = (DateTime)item.Tag;
                if (item.SubItems.Count >= s_subFieldCnt - 2)
                {
                    m_skipParse = true;
                    // Both radio buttons are set explicitly because the events that would toggle
                    // their groups run while m_skipParse is raised.
                    durationBtn.Checked = item.SubItems[colType.Index].Text == s_dur;
                    atTimeBtn.Checked = !durationBtn.Checked;
                    repeatCk.Checked = item.SubItems[colRepeat.Index].Text == s_yes;
                    soundTbox.Text = item.SubItems[colSnd.Index].Text;
                    imageTbox.Text = item.SubItems[colImage.Index].Text;
                    alarmTbox.Text = item.SubItems[colText.Index].Text;
                    executeTbox.Text = item.SubItems[colExe.Index].Text;

                    // only enable duration nums for Duration type entries
                    //
                    if (durationBtn.Checked && item.SubItems.Count >= s_subFieldCnt)
                    {
                        durUnits.SelectedIndex = int.Parse(item.SubItems[colDurUnit.Index].Text);
                        durTbox.Text = item.SubItems[colDur.Index].Text;
                    }
                    m_skipParse = false;
                }
            }
        }

        /// <summary>
        /// A deselection with no new row leaves the editors as they are.
        /// </summary>
        private void scheduleView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (scheduleView.SelectedIndices.Count != 0)
            {
                LoadFromSchedule(scheduleView.SelectedIndices[0]);
            }
        }
        /// <summary>
        /// Spreads each change in form width evenly over all columns, the zero-width Duration and
        /// Dur Unit columns included. Only what was spread is added to m_prevWidth, so the
        /// remainder carries over: growing by 95 with 10 columns adds 9 to each, moves m_prevWidth
        /// by 90 and keeps 5 pending. The first call only records the width.
        /// </summary>
        int m_prevWidth = 0;
        private void scheduleView_Resize(object sender, EventArgs e)
        {
            var view = (ListView)sender;

            var sizeadd = (this.Width - m_prevWidth) / view.Columns.Count;
            if (m_prevWidth != 0 && sizeadd != 0)
            {
                foreach (ColumnHeader header in view.Columns)
                {
                    header.Width += sizeadd;
                }
                m_prevWidth += (sizeadd * view.Columns.Count);
            }
            else if (m_prevWidth == 0)
            {
                m_prevWidth = this.Width;
            }
        }

        private void splitter1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var loc = scheduleView.PointToClient(Cursor.Position);
                // Sets the panel height to the average of its current height and the pointer
                // position plus 38, so it eases toward the pointer. For example, a height of 130
                // with the pointer at 200 gives 184.
                panelSchd.Height = (loc.Y + panelSchd.Height + 38) / 2;
            }
        }

        private void optionsBtn_Click(object sender, EventArgs e)
        {
            var optionsDlg = new AlarmOptionsDlg(m_optionInfo);
            if (optionsDlg.ShowDialog() == DialogResult.OK)
            {
                // Only OK replaces the settings; the next alert uses them.
                m_optionInfo = optionsDlg.OptionInfo;
            }
        }

        private void timeLbl_Click(object sender, EventArgs e)
        {
            // The new format shows on the next timer tick.
            m_timeFmt = (m_timeFmt + 1) % timeFmts.Length;
        }

        private void alarmAtLbl_Click(object sender, EventArgs e)
        {
            m_alarmFmt = (m_alarmFmt + 1) % timeFmts.Length;
            // Refreshes the label at once, unlike the clock label.
            alarmAtLbl.Text = m_alarmAt.ToString(timeFmts[m_alarmFmt]);
        }

        private void animateTimer_Tick(object sender, EventArgs e)
        {
            AnimateNextFrame();

            // After 60 seconds the alert closes as if clicked.
            var timeSinceDisplay = DateTime.Now - m_alertImageTm;
            if (timeSinceDisplay.TotalSeconds > 60)
            {
                Alert_Click(sender, e);
            }
        }

        /// <summary>
        /// Writes the message straight into the selected row, without Parse, so editing it neither
        /// moves the alarm time nor plays the chord.
        /// </summary>
        private void alarmTbox_TextChanged(object sender, EventArgs e)
        {
            if (scheduleView.SelectedItems.Count != 0)
            {
                var item = scheduleView.SelectedItems[0];
                item.SubItems[colText.Index].Text = alarmTbox.Text;
            }
        }

        /// <summary>
        /// Writes the flag straight into the selected row, without Parse; timer_Tick reads it when
        /// the row comes due.
        /// </summary>
        private void repeatCk_CheckedChanged(object sender, EventArgs e)
        {
            if (scheduleView.SelectedItems.Count != 0)
            {
                var item = scheduleView.SelectedItems[0];
                item.SubItems[colRepeat.Index].Text = repeatCk.Checked ? s_yes : s_no;
            }
        }


        /////////////////////////
        //
        // sort tag by alarm time values
        //
        class ListViewItemComparer : IComparer
        {
            private int m_column;

            public ListViewItemComparer()
            {
                m_column = 0;
            }
            public ListViewItemComparer(int column)
            {
                m_column = column;
            }

            /// <summary>
            /// Compares the two rows' Tags as DateTimes, so an Ascending sort puts the earliest
            /// fire time first. Each row must carry a DateTime Tag or the cast throws.
            /// </summary>
            public int Compare(object x, object y)
            {
                ListViewItem itemx = (ListViewItem)x;
                ListViewItem itemy = (ListViewItem)y;
                var tagx = (DateTime)itemx.Tag;
                var tagy = (DateTime)itemy.Tag;

                return tagx.CompareTo(tagy);
            }
        }
    }
}
