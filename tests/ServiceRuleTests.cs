/*
 * Exercises the service worker and Config in-process. Each test runs under a fresh random user who
 * is set as the foreground user, and that user's registry key is deleted afterwards, so saved
 * configs never carry over. The worker's timer handler is called directly rather than waited for.
 * Private fields such as the logon time are set by reflection to push a session past the grace
 * period. Commands the worker sends to the gui are read with ReadFgCommand through m_fgSeq, which
 * setup primes so that commands from earlier tests are skipped.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;

namespace LockDownSvc.Tests
{
   /// <summary>
   /// The rules the service job rests on: counting a user's time, the command block it shares
   /// with the gui, warning and logging off at the limit, and the history its records make.
   /// </summary>
   [TestFixture]
   public class ServiceRuleTests
   {
      string m_user;
      /// <summary>
      /// The last sequence number read from the service-to-gui command block.
      /// </summary>
      int m_fgSeq;

      [SetUp]
      public void NewUser()
      {
         LockDown.InitializeLockDown();
         // Eight hex characters of a new GUID give a user name no earlier run has used.
         m_user = "test" + Guid.NewGuid().ToString("N").Substring(0, 8);
         WinFunc.ForegroundUser = m_user;
         m_fgSeq = -1;
         LockDownFg.ReadFgCommand(ref m_fgSeq);
      }

      [TearDown]
      public void RemoveUser()
      {
         Registry.LocalMachine.DeleteSubKeyTree(@"Software\LockDown\" + m_user, false);
      }

      /// <summary>
      /// Allows 5 seconds of slack for the time that passes between setting a value and reading it.
      /// </summary>
      static void AssertClose(TimeSpan expected, TimeSpan actual)
      {
         Assert.That(Math.Abs((expected - actual).TotalSeconds), Is.LessThan(5), "expected " + expected + ", was " + actual);
      }

      /// <summary>
      /// Date is set back by counted, so the config has already counted that much. For example, a
      /// 2-hour limit with 30 minutes counted gives an Elapsed of 30 minutes and a Left of 90
      /// minutes.
      /// </summary>
      Config SaveConfig(TimeSpan limit, TimeSpan counted)
      {
         Config config = new Config();
         config.Limit = limit;
         config.Date = DateTime.Now - counted;
         config.SaveFor(m_user, new RegMgr(@"Software\LockDown", Registry.LocalMachine));
         return config;
      }

      [Test]
      public void ConfigSavedByOneStoreIsReadBackByAnotherWithItsCounts()
      {
         Config saved = SaveConfig(TimeSpan.FromHours(2), TimeSpan.FromMinutes(30));
         AssertClose(TimeSpan.FromMinutes(30), saved.Elapsed);
         AssertClose(TimeSpan.FromMinutes(90), saved.Left);

         Config read = new Config();
         Assert.IsTrue(read.LoadFor(m_user, new RegMgr(@"Software\LockDown", Registry.LocalMachine)));
         Assert.AreEqual(m_user, read.User);
         Assert.AreEqual(TimeSpan.FromHours(2), read.Limit);
         AssertClose(TimeSpan.FromMinutes(90), read.Left);
         // After reading back, Elapsed starts at zero while Left stays at 90 minutes. The time
         // already counted lives in Left.
         AssertClose(TimeSpan.Zero, read.Elapsed);

         Config unknown = new Config();
         Assert.IsFalse(unknown.LoadFor(m_user + "x", LockDown.DataManager));
         // LoadFor returns false for a user with no stored config, and the limit falls back to one
         // day.
         Assert.AreEqual(TimeSpan.FromDays(1), unknown.Limit, "a user nobody configured has no practical limit");
      }

      [Test]
      public void ANewDayStartsAFreshDailyCount()
      {
         DateTime now = DateTime.Now;
         Config config = new Config();
         config.Limit = TimeSpan.FromDays(1);
         // Date is one hour before today's midnight, yet only today's time is charged. At 15:00,
         // for example, Left is 9 hours.
         config.Date = now.Date - TimeSpan.FromHours(1);
         config.SaveFor(m_user, LockDown.DataManager);
         AssertClose(TimeSpan.FromDays(1) - now.TimeOfDay, config.Left);

         DataMgr userData = LockDown.DataManager.Clone().SetChild(m_user);
         // Storing a Date from a day earlier, as a ticks string, makes the load treat the stored
         // count as another day's, so Left is the full limit.
         userData.SetString("Date", now.AddDays(-1).Ticks.ToString());
         Config read = new Config();
         read.LoadFor(m_user, LockDown.DataManager);
         AssertClose(TimeSpan.FromDays(1), read.Left);
      }

      [Test]
      public void ACommandIsReadOnceAndAFirstReadSkipsWhatWasLeft()
      {
         LockDownBg.WriteFgCommand(LockDown.Bg2FgCommands.eAlmostToast);
         int seq = -1;
         // This reader's first read skips the command written before it and returns eNone.
         Assert.AreEqual(LockDown.Bg2FgCommands.eNone, LockDownFg.ReadFgCommand(ref seq));

         LockDownBg.WriteFgCommand(LockDown.Bg2FgCommands.eLogOff);
         Assert.AreEqual(LockDown.Bg2FgCommands.eLogOff, LockDownFg.ReadFgCommand(ref seq));
         // A command is returned once; reading again yields eNone.
         Assert.AreEqual(LockDown.Bg2FgCommands.eNone, LockDownFg.ReadFgCommand(ref seq));
      }

      [Test]
      public void UnderFiveMinutesLeftTheServiceWarnsOnceAndPlaysSonar()
      {
         // A 4-minute limit is already under five minutes, so the first tick warns.
         SaveConfig(TimeSpan.FromMinutes(4), TimeSpan.Zero);
         LockDownBg worker = Helpers.NewWorker();
         worker.LogOn(m_user);
         DateTime before = DateTime.Now.AddSeconds(-1);

         worker.Timer_tick(null, null);
         Assert.AreEqual(LockDown.Bg2FgCommands.eAlmostToast, LockDownFg.ReadFgCommand(ref m_fgSeq));
         // Sonar playback shows up as the sound output file being written after the tick.
         Assert.IsTrue(Helpers.WaitFor(() => File.GetLastWriteTime("/tmp/lockdown-sound.raw") > before, 5), "sonar plays");

         worker.Timer_tick(null, null);
         // The second tick writes eHello instead of a second eAlmostToast.
         Assert.AreEqual(LockDown.Bg2FgCommands.eHello, LockDownFg.ReadFgCommand(ref m_fgSeq), "only one warning");
      }

      [Test]
      public void PastTheLimitTheUserIsLoggedOffOnlyAfterTheGrace()
      {
         // A zero limit puts the user past the limit from the start.
         SaveConfig(TimeSpan.Zero, TimeSpan.Zero);
         LogTail events = new LogTail(Log.EventFile);
         using (Process explorer = Helpers.StartExplorer())
         {
            LockDownBg worker = Helpers.NewWorker();
            worker.LogOn(m_user);

            worker.Timer_tick(null, null);
            Assert.AreNotEqual(LockDown.Bg2FgCommands.eLogOff, LockDownFg.ReadFgCommand(ref m_fgSeq));
            // Explorer still running after one second shows that no logoff happened.
            Assert.IsFalse(explorer.WaitForExit(1000), "no logoff within 2 minutes of the logon");

            // Backdating m_logOnAt by 3 minutes moves the session past the 2-minute grace.
            Helpers.Field("m_logOnAt").SetValue(worker, DateTime.Now.AddMinutes(-3));
            worker.Timer_tick(null, null);
            Assert.AreEqual(LockDown.Bg2FgCommands.eLogOff, LockDownFg.ReadFgCommand(ref m_fgSeq), "the gui is told");
            Assert.IsTrue(explorer.WaitForExit(5000), "the session is ended");
            Assert.IsTrue(events.Has("ForceLogOff, User=" + m_user));
         }

         // A service that starts while the user is signed in gives the grace from its start.
         LockDownBg started = Helpers.NewWorker();
         // The eInit action makes the first tick act as a service start that finds the user signed
         // in. The system timer is then disabled so that only the test's direct calls tick.
         started.Action = LockDownBg.Actions.eInit;
         started.Timer_tick(null, null);
         ((System.Timers.Timer)Helpers.Field("m_sysTimer").GetValue(started)).Enabled = false;
         started.Timer_tick(null, null);
         Assert.AreNotEqual(LockDown.Bg2FgCommands.eLogOff, LockDownFg.ReadFgCommand(ref m_fgSeq));
         // The grace time starts at the moment read here, and backdating it by 3 minutes ends the
         // grace.
         DateTime graceFrom = (DateTime)Helpers.Field("m_logOnAt").GetValue(started);
         Helpers.Field("m_logOnAt").SetValue(started, graceFrom.AddMinutes(-3));
         started.Timer_tick(null, null);
         Assert.AreEqual(LockDown.Bg2FgCommands.eLogOff, LockDownFg.ReadFgCommand(ref m_fgSeq), "logged off 2 minutes after the start");
      }

      [Test, RequiresSTA]
      public void ALimitTheGuiSavesIsWhatTheServiceUsesAfterLoadCfg()
      {
         SaveConfig(TimeSpan.FromHours(1), TimeSpan.Zero);
         LockDownBg worker = Helpers.NewWorker();
         worker.LogOn(m_user);
         // Ten minutes are counted before the tick, so the reload can be checked for keeping them.
         worker.Configuration.Date = DateTime.Now.AddMinutes(-10);
         worker.Timer_tick(null, null);

         Config edited = new Config();
         edited.LoadFor(m_user, LockDown.DataManager);
         edited.Limit = TimeSpan.FromHours(2);
         edited.SaveFor(m_user, LockDown.DataManager);
         // eLoadCfg makes the next tick reload the stored config. The new limit must take effect
         // while the 10 counted minutes are kept.
         LockDownFg.WriteBgCommand(LockDown.Fg2BgCommands.eLoadCfg);
         worker.Timer_tick(null, null);

         Assert.AreEqual(TimeSpan.FromHours(2), worker.Configuration.Limit);
         AssertClose(TimeSpan.FromMinutes(10), worker.Configuration.Elapsed);
         Config stored = new Config();
         stored.LoadFor(m_user, LockDown.DataManager);
         Assert.AreEqual(TimeSpan.FromHours(2), stored.Limit);

         // Logging off and on again restarts Elapsed at zero.
         worker.LogOff(m_user);
         worker.LogOn(m_user);
         AssertClose(TimeSpan.Zero, worker.Configuration.Elapsed);

         Helpers.RunGui(window =>
         {
            WinFunc.ForegroundUser = m_user;
            window.Configuration.Date = DateTime.Now.AddMinutes(-10);
            // The gui's private LoadConfig, called by reflection, must also keep the time already
            // counted.
            typeof(LockDownFg).GetMethod("LoadConfig", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
            AssertClose(TimeSpan.FromMinutes(10), window.Configuration.Elapsed);
         });
      }

      [Test, RequiresSTA]
      public void LogOffRecordsShowInHistoryWithTheirUserAndTime()
      {
         SaveConfig(TimeSpan.FromHours(3), TimeSpan.Zero);
         LockDownBg worker = Helpers.NewWorker();
         worker.LogOn(m_user);
         worker.Configuration.Date = DateTime.Now.AddMinutes(-30);
         worker.LogOff(m_user);

         Helpers.RunGui(window =>
         {
            ListView historyView = Helpers.Find<ListView>(new HistoryDlg(window), "historyView");
            ListViewItem row = historyView.Items.Cast<ListViewItem>().Single(item => item.Text == m_user);
            string[] columns = row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
            // Times appear as hours with two decimals, so 30 minutes shows as 0.50. The single
            // record shows as 1.
            CollectionAssert.AreEqual(new string[] { m_user, "0.50", "0.00", "0.50", "0.50", "1", "0.50" }, columns);

            // The session under way counts in the total as in today's time.
            window.Configuration.User = m_user;
            // Counting the 30-minute session under way turns every 0.50 into 1.00, while 0.00 and
            // the count of 1 stay the same.
            window.Configuration.Date = DateTime.Now.AddMinutes(-30);
            historyView = Helpers.Find<ListView>(new HistoryDlg(window), "historyView");
            row = historyView.Items.Cast<ListViewItem>().Single(item => item.Text == m_user);
            columns = row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
            CollectionAssert.AreEqual(new string[] { m_user, "1.00", "0.00", "1.00", "1.00", "1", "1.00" }, columns);
         });
      }
   }
}
