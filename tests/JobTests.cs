/*
 * Runs the built program as separate processes with its command-line switches. It checks their
 * console output, the service record file, and the event and history logs read through LogTail.
 * Helpers.WaitFor polls a condition for up to a number of seconds, because the service and gui act
 * on their own schedule. The fixture setup initializes the program's shared state once, before
 * tests use the log paths or the command block. Any process a test starts is killed in a finally
 * block, so a failed assertion does not leave it running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NUnit.Framework;

namespace LockDownSvc.Tests
{
   /// <summary>Each job, started as the README starts it.</summary>
   [TestFixture]
   public class JobTests
   {
      /// <summary>
      /// This is where the service record is written on install. The test reads its key=value lines
      /// and expects the file to be gone after uninstall.
      /// </summary>
      const string s_record = "/var/lib/win32stub/services/LockDownSvc.service";

      [TestFixtureSetUp]
      public void InitializeLockDown()
      {
         LockDown.InitializeLockDown();
      }

      [Test]
      public void AboutPrintsNameVersionAuthorAndAddress()
      {
         string output = Helpers.Run("-about");

         StringAssert.Contains("LockDown 1.0.0.0", output);
         StringAssert.Contains("LockDown - Alex Example - Dec 2010", output);
         StringAssert.Contains("http://lockdown.example/", output);
      }

      [Test]
      public void InstallRegistersAndStartsTheServiceAndUninstallStopsAndRemovesIt()
      {
         LogTail events = new LogTail(Log.EventFile);

         string output = Helpers.Run("-install");
         StringAssert.Contains("Service LockDownSvc installed", output);
         StringAssert.Contains("Service LockDownSvc started", output);
         string record = File.ReadAllText(s_record);
         StringAssert.Contains("DisplayName=LockDown\n", record);
         StringAssert.Contains("Description=Limit User Time\n", record);
         StringAssert.Contains("BinaryPath=" + Helpers.Exe + "\n", record);
         Assert.IsTrue(Helpers.WaitFor(() => events.Has("Start"), 30), "the service logs Start");
         // A second install reports that the service already exists.
         StringAssert.Contains("the service exists already", Helpers.Run("-install"));

         output = Helpers.Run("-uninstall");
         StringAssert.Contains("Service LockDownSvc stopped", output);
         StringAssert.Contains("Service LockDownSvc removed", output);
         // Stop is checked without waiting, because the uninstall output has already reported the
         // service stopped.
         Assert.IsTrue(events.Has("Stop"), "the service logs Stop");
         Assert.IsFalse(File.Exists(s_record));
         StringAssert.Contains("the service does not exist", Helpers.Run("-uninstall"));
      }

      [Test]
      public void ServiceLaunchesTheGuiInTheSessionAndRecordsItsEnd()
      {
         LogTail events = new LogTail(Log.EventFile);
         LogTail history = new LogTail(Log.LogFile);
         string lockFile = Path.Combine(Path.GetTempPath(), "LockDownSvc-test.lock");
         Process explorer = Helpers.StartExplorer();
         // mono-service runs the program as a service. -l names the lock file where the service's
         // process id is written, which the finally block reads to kill it. -d sets the working
         // directory.
         Helpers.Start("mono-service", "-l:" + lockFile + " -d:" + Helpers.Bin + " " + Helpers.Exe).WaitForExit();
         try
         {
            int guiPid = 0;
            // guiPid is assigned inside the condition, so it keeps the matched id once WaitFor
            // succeeds.
            Assert.IsTrue(Helpers.WaitFor(() => (guiPid = LaunchedPid(events)) > 0, 30), "the service launches the gui");
            Assert.IsTrue(Helpers.WaitFor(() => Helpers.CommandLine(guiPid).Contains("LockDownSvc.exe -gui"), 5));

            // Ending explorer ends the session. The history must then gain a LogOff line whose
            // Elapsed value is made of digits, colons and dots.
            explorer.Kill();
            Assert.IsTrue(Helpers.WaitFor(() => history.Lines().Any(line => Regex.IsMatch(line, @"\],LogOff, .*, Elapsed=[0-9:.]+$")), 15),
                          "the end of the session is recorded with its time");
            Assert.IsTrue(Helpers.WaitFor(() => !Helpers.Running(guiPid), 10), "the gui ends with the session");
         }
         finally
         {
            if (!explorer.HasExited)
            {
               explorer.Kill();
            }
            Process.Start("kill", File.ReadAllText(lockFile).Trim()).WaitForExit();
         }
         Assert.IsTrue(Helpers.WaitFor(() => events.Has("Stop"), 15), "the service logs Stop");
      }

      /// <summary>
      /// Takes the pid from the last Launch line in the event log. It returns 0 while there is
      /// none, which the caller's condition treats as not yet launched.
      /// </summary>
      static int LaunchedPid(LogTail events)
      {
         Match launch = events.Lines().Select(line => Regex.Match(line, @"\],Launch, guiPid=(\d+)")).LastOrDefault(m => m.Success);
         return (launch == null) ? 0 : int.Parse(launch.Groups[1].Value);
      }

      [Test]
      public void GuiGreetsTheServiceAndClosesWhenTheServiceLogsTheUserOff()
      {
         int seq = -1;
         // A first read with seq -1 passes over whatever command was left, so only the new gui's
         // hello counts.
         LockDownBg.ReadBgCommand(ref seq);
         Process gui = Helpers.Start("mono", Helpers.Exe + " -gui");
         try
         {
            Assert.IsTrue(Helpers.WaitFor(() => LockDownBg.ReadBgCommand(ref seq) == LockDown.Fg2BgCommands.eHello, 30),
                          "the gui says hello");
            // The gui must exit within 15 seconds of receiving eLogOff.
            LockDownBg.WriteFgCommand(LockDown.Bg2FgCommands.eLogOff);
            Assert.IsTrue(gui.WaitForExit(15000), "the gui closes");
         }
         finally
         {
            if (!gui.HasExited)
            {
               gui.Kill();
            }
         }
      }
   }
}
