using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;

namespace LockDownSvc.Tests
{
   /// <summary>The rules of the dialogs that the user's window opens.</summary>
   [TestFixture, RequiresSTA]
   public class DialogTests
   {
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
         view.ListViewItemSorter = new ListViewColumnSorter(ListViewColumnSorter.SortDataType.eAuto);
         Form form = new Form();
         form.Controls.Add(view);
         form.Show();

         ListViewColumnSorter.SortColumn_Click(view, new ColumnClickEventArgs(1));
         CollectionAssert.AreEqual(new string[] { "0.75", "9.50", "10.25" }, Column(view, 1));
         ListViewColumnSorter.SortColumn_Click(view, new ColumnClickEventArgs(1));
         CollectionAssert.AreEqual(new string[] { "10.25", "9.50", "0.75" }, Column(view, 1));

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
         AlarmDlg.OptionInfo options = new AlarmDlg.OptionInfo();
         AlarmOptionsDlg dlg = new AlarmOptionsDlg(options);
         dlg.Show();
         Helpers.Find<Button>(dlg, "fillColorBtn").BackColor = Color.Red;
         Helpers.Find<CheckBox>(dlg, "textCenterCk").Checked = false;
         Helpers.Find<NumericUpDown>(dlg, "textXNum").Value = 100;
         Helpers.Find<NumericUpDown>(dlg, "textYNum").Value = 50;
         Helpers.Find<Button>(dlg, "okBtn").PerformClick();

         Assert.AreEqual(Color.Red.ToArgb(), dlg.OptionInfo.imageFillColor.ToArgb());
         Assert.AreEqual(new Point(100, 50), dlg.OptionInfo.textPosition);
         Assert.AreEqual(ImageLayout.Zoom, dlg.OptionInfo.imageLayout);
         Assert.AreEqual(Color.Black, options.imageFillColor, "the options passed in stay as they were");
         Assert.AreEqual(new Point(-1, -1), options.textPosition);
         dlg.Dispose();
      }

      [Test]
      public void AnEditedAlarmFiresAtItsNewTimeAndSurvivesARestart()
      {
         Registry.CurrentUser.DeleteSubKeyTree(@"Software\LockDown\Alarm", false);
         AlarmDlg alarm = new AlarmDlg();
         alarm.Show();
         Helpers.Find<ComboBox>(alarm, "durUnits").SelectedIndex = 1;
         Helpers.Find<TextBox>(alarm, "durTbox").Text = "30";
         Helpers.Find<Button>(alarm, "addItemBtn").PerformClick();
         Helpers.Find<RadioButton>(alarm, "durationBtn").Checked = true;
         DateTime expected = DateTime.Now.AddMinutes(30);

         Func<AlarmDlg, bool> hasEdited = dlg => Helpers.Find<ListView>(dlg, "scheduleView").Items.Cast<ListViewItem>()
            .Any(item => Math.Abs(((DateTime)item.Tag - expected).TotalSeconds) < 5);
         Assert.IsTrue(hasEdited(alarm), "the item fires at the edited time");
         alarm.Close();
         alarm.Dispose();

         AlarmDlg restarted = new AlarmDlg();
         Assert.IsTrue(hasEdited(restarted), "the saved schedule is loaded again");
         restarted.Dispose();
      }
   }
}
