using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace LockDownSvc.Tests
{
   /// <summary>Starts the program's parts as the README does, and watches what they write.</summary>
   static class Helpers
   {
      public static readonly string Bin = Path.GetDirectoryName(typeof(Helpers).Assembly.Location);
      public static readonly string Exe = Path.Combine(Bin, "LockDownSvc.exe");

      public static Process Start(string file, string args)
      {
         ProcessStartInfo info = new ProcessStartInfo(file, args);
         info.UseShellExecute = false;
         info.RedirectStandardOutput = true;
         info.WorkingDirectory = Bin;
         return Process.Start(info);
      }

      /// <summary>Runs LockDownSvc.exe with the arguments and returns what it printed.</summary>
      public static string Run(string args)
      {
         using (Process process = Start("mono", Exe + " " + args))
         {
            string output = process.StandardOutput.ReadToEnd();
            Assert(process.WaitForExit(60000), "LockDownSvc.exe " + args + " ends");
            return output;
         }
      }

      public static bool WaitFor(Func<bool> condition, int seconds)
      {
         DateTime until = DateTime.Now.AddSeconds(seconds);
         while (!condition())
         {
            if (DateTime.Now > until)
            {
               return false;
            }
            Thread.Sleep(200);
         }
         return true;
      }

      public static bool Running(int pid)
      {
         try
         {
            return !File.ReadAllText("/proc/" + pid + "/stat").Split(')')[1].Trim().StartsWith("Z");
         }
         catch (IOException)
         {
            return false;
         }
      }

      public static string CommandLine(int pid)
      {
         return File.ReadAllText("/proc/" + pid + "/cmdline").Replace('\0', ' ');
      }

      /// <summary>The stand-in for a user's desktop shell: its start is a logon, its end a logoff.</summary>
      public static Process StartExplorer()
      {
         return Start(Path.Combine(Bin, "explorer"), "");
      }

      /// <summary>A service worker whose own timer is stopped, so a test drives its ticks.</summary>
      public static LockDownBg NewWorker()
      {
         LockDownBg worker = new LockDownBg();
         ((System.Timers.Timer)Field("m_sysTimer").GetValue(worker)).Enabled = false;
         worker.Action = LockDownBg.Actions.eMonitor;
         worker.Configuration = new Config();
         return worker;
      }

      public static FieldInfo Field(string name)
      {
         return typeof(LockDownBg).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
      }

      /// <summary>Runs the user's window and, once it runs, the check on it; then closes it.</summary>
      public static void RunGui(Action<LockDownFg> check)
      {
         ExceptionDispatchInfo failure = null;
         System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
         timer.Interval = 500;
         timer.Tick += delegate
         {
            timer.Stop();
            LockDownFg window = Application.OpenForms.OfType<LockDownFg>().First();
            try
            {
               check(window);
            }
            catch (Exception e)
            {
               failure = ExceptionDispatchInfo.Capture(e);
            }
            window.Close();
         };
         timer.Start();
         new LockDownFg();
         timer.Dispose();
         if (failure != null)
         {
            failure.Throw();
         }
      }

      public static T Find<T>(Control parent, string name) where T : Control
      {
         return (T)parent.Controls.Find(name, true).Single();
      }

      static void Assert(bool condition, string what)
      {
         NUnit.Framework.Assert.IsTrue(condition, what);
      }
   }

   /// <summary>The lines that a log file gains from the moment this is made.</summary>
   class LogTail
   {
      string m_file;
      long m_start;

      public LogTail(string file)
      {
         m_file = file;
         m_start = File.Exists(file) ? new FileInfo(file).Length : 0;
      }

      public string[] Lines()
      {
         if (!File.Exists(m_file))
         {
            return new string[0];
         }
         using (FileStream stream = new FileStream(m_file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
         {
            stream.Seek(m_start, SeekOrigin.Begin);
            return new StreamReader(stream).ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
         }
      }

      /// <summary>Whether a line's text after its time and user begins with this.</summary>
      public bool Has(string text)
      {
         return Lines().Any(line => line.Contains("]," + text));
      }
   }
}
