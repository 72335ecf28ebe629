/*
 * Drives the desktop window's dialogs in-process on an STA thread. Each form is shown so its
 * controls exist, controls are found by name through Helpers.Find, and buttons are pressed with
 * PerformClick. Private state, such as the alert on screen and the timer handler, is reached by
 * reflection so the tests can check it and drive it directly. The alarm test deletes the current
 * user's alarm key first, so a new dialog reads back only the schedule saved here. Each test
 * disposes the forms it opened so that later tests see only their own windows.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;

namespace LockDownSvc.Tests
{
   /// <summary>The rules of the dialogs that the user's window opens.</summary>
   [TestFixture, RequiresSTA]
   public class DialogTests
   {
      /// <summary>
      /// Returns one column's text for every row, in the list's current display order. Column 0 is
      /// the item text and higher indexes are its subitems.
      /// </summary>
      static string[] Column(ListView view, int column)
      {
         return view.Items.Cast<ListViewItem>().Select(item => item.SubItems[column].Text).ToArray();
      }

      [Test]
      public void HistoryColumnsSortAsNumbersOrTimesAndASecondClickReverses()
      {
         ListView view = new ListView();
         view.Columns.Add("User");
         view.Columns.Add("Today");
         view.Items.Add("a").SubItems.Add("10.25");
         view.Items.Add("b").SubItems.Add("9.50");
         view.Items.Add("c").SubItems.Add("0.75");
         // Automatic mode has the sorter compare cell text as numbers or times. Compared as plain
         // text, "10.25" would sort before "9.50".
         view.ListViewItemSorter = new ListViewColumnSorter(ListViewColumnSorter.SortDataType.eAuto);
         Form form = new Form();
         form.Controls.Add(view);
         // The form is shown so the list view is live when the click handler reorders its items.
         form.Show();

         // A first click on column 1 sorts ascending by number: 0.75, 9.50, 10.25.
         ListViewColumnSorter.SortColumn_Click(view, new ColumnClickEventArgs(1));
         CollectionAssert.AreEqual(new string[] { "0.75", "9.50", "10.25" }, Column(view, 1));
         // A second click on the same column reverses the order.
         ListViewColumnSorter.SortColumn_Click(view, new ColumnClickEventArgs(1));
         CollectionAssert.AreEqual(new string[] { "10.25", "9.50", "0.75" }, Column(view, 1));

         // The cells become day-and-time values, and " 23:00" has no day count. A third click
         // turns the order back to ascending, and " 23:00" comes before 2 days and 10 days.
         view.Items[0].SubItems[1].Text = "10 00:00";
         view.Items[1].SubItems[1].Text = " 23:00";
         view.Items[2].SubItems[1].Text = "2 01:00";
         ListViewColumnSorter.SortColumn_Click(view, new ColumnClickEventArgs(1));
         CollectionAssert.AreEqual(new string[] { " 23:00", "2 01:00", "10 00:00" }, Column(view, 1));
         form.Dispose();
      }

      [Test]
      public void AlarmOptionsOkHandsBackAnEditedCopy()
      {
         // A fresh OptionInfo holds the defaults checked at the end: a black fill and a text
         // position of (-1, -1).
         AlarmDlg.OptionInfo options = new AlarmDlg.OptionInfo();
         AlarmOptionsDlg dlg = new AlarmOptionsDlg(options);
         dlg.Show();
         Helpers.Find<Button>(dlg, "fillColorBtn").BackColor = Color.Red;
         // Centring is unchecked so that the X and Y numbers give the position that OK reports
         // back as (100, 50).
         Helpers.Find<CheckBox>(dlg, "textCenterCk").Checked = false;
         Helpers.Find<NumericUpDown>(dlg, "textXNum").Value = 100;
         Helpers.Find<NumericUpDown>(dlg, "textYNum").Value = 50;
         Helpers.Find<Button>(dlg, "okBtn").PerformClick();

         Assert.AreEqual(Color.Red.ToArgb(), dlg.OptionInfo.imageFillColor.ToArgb());
         Assert.AreEqual(new Point(100, 50), dlg.OptionInfo.textPosition);
         // The layout was never touched, so it keeps Zoom. The edited values appear only in
         // dlg.OptionInfo and never in the object passed in.
         Assert.AreEqual(ImageLayout.Zoom, dlg.OptionInfo.imageLayout);
         Assert.AreEqual(Color.Black, options.imageFillColor, "the options passed in stay as they were");
         Assert.AreEqual(new Point(-1, -1), options.textPosition);
         dlg.Dispose();
      }

      [Test]
      public void AnEditedAlarmFiresAtItsNewTimeAndSurvivesARestart()
      {
         // Passing false means no error is raised when the key is absent, so the test starts from
         // an empty saved schedule.
         Registry.CurrentUser.DeleteSubKeyTree(@"Software\LockDown\Alarm", false);
         AlarmDlg alarm = new AlarmDlg();
         alarm.Show();
         Helpers.Find<ComboBox>(alarm, "durUnits").SelectedIndex = 1;
         Helpers.Find<TextBox>(alarm, "durTbox").Text = "30";
         Helpers.Find<Button>(alarm, "addItemBtn").PerformClick();
         // Repeat and duration mode are set after the item is added. The lookup below expects them
         // to edit that item, leaving it due 30 minutes from now.
         Helpers.Find<CheckBox>(alarm, "repeatCk").Checked = true;
         Helpers.Find<RadioButton>(alarm, "durationBtn").Checked = true;
         DateTime expected = DateTime.Now.AddMinutes(30);

         // Matches an item whose Tag, its due time, lies within 5 seconds of expected. This allows
         // for the time spent clicking.
         Func<AlarmDlg, ListViewItem> edited = dlg => Helpers.Find<ListView>(dlg, "scheduleView").Items.Cast<ListViewItem>()
            .FirstOrDefault(item => Math.Abs(((DateTime)item.Tag - expected).TotalSeconds) < 5);
         ListViewItem editedItem = edited(alarm);
         Assert.IsNotNull(editedItem, "the item fires at the edited time");
         alarm.Close();
         // The unit is changed after Close, so the 30-minute time is what gets saved. The open
         // item is then recomputed, taking the same value as 30 days.
         Helpers.Find<ComboBox>(alarm, "durUnits").SelectedIndex = 3;
         Assert.That(((DateTime)editedItem.Tag - DateTime.Now.AddDays(30)).TotalSeconds, Is.InRange(-5, 5), "in Days the value is days");
         alarm.Dispose();

         AlarmDlg restarted = new AlarmDlg();
         ListViewItem due = edited(restarted);
         Assert.IsNotNull(due, "the saved schedule is loaded again");

         // Once due, the repeating item comes back 30 minutes on. It is made the only item, as a
         // list that was never shown is not sorted here, and a later item would end the tick first.
         Helpers.Find<ListView>(restarted, "scheduleView").Items.Clear();
         Helpers.Find<ListView>(restarted, "scheduleView").Items.Add(due);
         // The due time is pushed one second into the past and the private timer_Tick handler is
         // called by reflection, so the test does not wait for the timer.
         due.Tag = DateTime.Now.AddSeconds(-1);
         typeof(AlarmDlg).GetMethod("timer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(restarted, new object[] { null, EventArgs.Empty });
         // The item repeats, so the tick moves its due time 30 minutes past now and does not drop
         // it.
         Assert.That(((DateTime)due.Tag - DateTime.Now.AddMinutes(30)).TotalSeconds, Is.InRange(-5, 5));
         restarted.Dispose();
      }

      [Test]
      public void ANewAlertReplacesTheOneShowingAndReleasesItsImage()
      {
         string imageFile = Path.Combine(Path.GetTempPath(), "lockdown-alert.png");
         // The using block disposes the bitmap once the file is written, so only the alert holds
         // the image afterwards.
         using (Bitmap bitmap = new Bitmap(8, 8))
         {
            bitmap.Save(imageFile);
         }
         AlarmDlg alarm = new AlarmDlg();
         alarm.Show();
         // An empty sound box means showing the alert plays nothing.
         Helpers.Find<TextBox>(alarm, "soundTbox").Text = "";
         Helpers.Find<TextBox>(alarm, "imageTbox").Text = imageFile;
         Helpers.Find<TextBox>(alarm, "alarmTbox").Text = "Time";
         // m_alertForm holds the alert currently on screen. It is read after each click to reach
         // that alert.
         FieldInfo alertForm = typeof(AlarmDlg).GetField("m_alertForm", BindingFlags.NonPublic | BindingFlags.Instance);

         Helpers.Find<Button>(alarm, "showImgBtn").PerformClick();
         Form first = (Form)alertForm.GetValue(alarm);
         // Keeps the first alert's background image so that its release can be checked after a
         // second click replaces the alert.
         Image image = first.Controls[0].BackgroundImage;
         Helpers.Find<Button>(alarm, "showImgBtn").PerformClick();

         Assert.IsTrue(first.IsDisposed, "the first alert is closed");
         // An ArgumentException from the old image is taken as proof that the image was disposed.
         Assert.Throws<ArgumentException>(() => image.GetFrameCount(FrameDimension.Page), "its image is released");
         // Exactly one topmost form remains, meaning the second alert replaced the first and did
         // not stack on it.
         Assert.AreEqual(1, Application.OpenForms.Cast<Form>().Count(form => form.TopMost));
         ((Form)alertForm.GetValue(alarm)).Close();
         alarm.Dispose();
      }
   }
}
