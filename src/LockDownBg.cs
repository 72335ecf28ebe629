/*
 * Tracks how long the signed-in user has left and ends the session when it runs out. A one-second
 * timer drives Timer_tick, which first posts eHello to the gui's slot and reads the gui's own
 * command, then acts on the Action state: eInit does one-time setup and moves to eMonitor, and
 * eMonitor keeps the gui running, saves the per-user Config, warns once under five minutes and
 * forces a logoff once time is gone. Logon and logoff events move Action between eMonitor and
 * eIdle and load or save Config through the shared DataManager. m_guiPid links the launched gui to
 * the session, so LogOff and Stop can kill it.
 */
using System;
using System.Security.Principal;
using System.Diagnostics;
using System.Threading;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Management;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace LockDownSvc
{
   /*************************************************************************************************/
   public class LockDownBg : LockDown
   {
      /***********************************************************************************************/
      public enum Actions
      {
         /// <summary>
         /// eInit is the state the constructor sets, so the first timer tick runs the setup branch.
         /// </summary>
         eInit,
         eIdle,
         eMonitor,
         ePause,
         eContinue,
      }

      /***********************************************************************************************/
      private int m_warningCount;
      /// <summary>
      /// Stays null when building the advisor or wiring its events throws; logon and logoff events
      /// are then never delivered.
      /// </summary>
      private SensAdvisor m_Advisor;
      private System.Media.SoundPlayer m_player;
      private System.Timers.Timer m_sysTimer = new System.Timers.Timer(1000);
      /// <summary>
      /// Starts at -1 so the first read only records the gui slot's sequence number and returns
      /// eNone, ignoring a command left by an earlier run.
      /// </summary>
      private int m_Seq = -1;
      /// <summary>
      /// -1 means no known gui process; LaunchGui starts one only in that case, and LogOff and Stop
      /// reset it to -1 after the kill.
      /// </summary>
      private int m_guiPid = -1;
      /// <summary>
      /// MaxValue makes DateTime.Now minus this negative, so the grace check cannot pass until a
      /// logon or the first tick sets a real time.
      /// </summary>
      private DateTime m_logOnAt = DateTime.MaxValue;
      /// <summary>
      /// MinValue makes the first LaunchGui call run its launch check at once.
      /// </summary>
      private DateTime m_lastGuiCheck = DateTime.MinValue;
      /// <summary>
      /// Starts at Now, not MinValue, so a new gui gets five seconds to send its first eHello
      /// before its pid is checked.
      /// </summary>
      private DateTime m_lastHello = DateTime.Now;
      /// <summary>
      /// MinValue lets the first sound play at once.
      /// </summary>
      private DateTime m_lastSound = DateTime.MinValue;
      private DateTime m_lastCfgSave = DateTime.MinValue;

      /***********************************************************************************************/
      public LockDownBg()
      {
         // Action is set before the timer is enabled, so the first tick already sees eInit.
         Action = Actions.eInit;
         m_sysTimer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_tick);
         m_sysTimer.Enabled = true;
      }

      /***********************************************************************************************/
      public void Start()
      {
         Log.LogEvent("Start");
      }

      /***********************************************************************************************/
      private void InitializeAccountMonitor()
      {
         if (m_Advisor == null)
         {
            try
            {
               m_Advisor = new SensAdvisor();
               m_Advisor.OnShellStarted += new SensAdvisor.PostShellEventHandler(PostShell);
               m_Advisor.OnLogoff += new SensAdvisor.LogoffEventHandler(LogOff);
               // A disconnect is handled like a logoff and a reconnect like a logon, so switching
               // sessions saves the leaving user's Config and reloads it for the one returning.
               m_Advisor.OnSessionDisconnected += new SensAdvisor.SessionDisconnectEventHandler(LogOff);
               m_Advisor.OnLogon += new SensAdvisor.LogonEventHandler(LogOn);
               m_Advisor.OnSessionReconnected += new SensAdvisor.SessionReconnectEventHandler(LogOn);
            }
            catch (Exception)
            {
               Log.LogEvent("LockDown - advisor failed");
               m_Advisor = null;
            }
         }
      }

      /***********************************************************************************************/
      public void PostShell(object sender, SensLogon2EventArgs e)
      {
      }

      /***********************************************************************************************/
      public void LogOff(object sender, SensLogon2EventArgs e)
      {
         LogOff(e.Username);
      }
      public void LogOn(object sender, SensLogon2EventArgs e)
      {
         LogOn(e.Username);
      }

      /***********************************************************************************************/
      public void LogOn(String user)
      {
         // Each logon restarts the two-minute grace period and clears the warning count, so the
         // new session gets its own warning.
         m_logOnAt = DateTime.Now; // for second chance logoff delay
         m_warningCount = 0;
         WinFunc.ForegroundUser = user;
         if (Action != Actions.eIdle)
         {
            Log.LogEvent("LogOn, lost action=" + Action.ToString());
         }
         Action = Actions.eMonitor;     // NOTE: only time able to monitor
         // LoadConfig calls LoadFor on the current Configuration, so a fresh one must exist first;
         // if LoadFor fails it is replaced by another fresh Config.
         Configuration = new Config();  // a new session counts from zero
         LoadConfig();
         Log.LogMessage("LogOn, " + Configuration.ToString());
      }

      /***********************************************************************************************/
      public void LogOff(String user)
      {
         // ForegroundUser is set to the leaving user before SaveConfig, whose user check then
         // compares against that same name.
         WinFunc.ForegroundUser = user;
         Action = Actions.eIdle;
         Log.LogMessage("LogOff, " + Configuration.ToString());
         SaveConfig();
         try
         {
            // GetProcessById throws when the process is already gone; the error is swallowed and
            // the pid is cleared either way.
            if (m_guiPid > 1)
            {
               Process p = Process.GetProcessById(m_guiPid);
               p.Kill();
            }
         }
         catch { }
         m_guiPid = -1;
      }

      /***********************************************************************************************/
      public void Stop()
      {
         // eIdle makes later ticks skip monitoring; the timer keeps running and still reads
         // commands from the gui.
         Action = Actions.eIdle;

         Log.LogEvent("Stop");

         try
         {
            if (m_guiPid > 1)
            {
               Process p = Process.GetProcessById(m_guiPid);
               p.Kill();
            }
         }
         catch { }
         m_guiPid = -1;
      }

      /***********************************************************************************************/
      public static LockDown.Fg2BgCommands ReadBgCommand(ref int lastSeq)
      {
         return (LockDown.Fg2BgCommands)LockDown.ReadCommand(32, ref lastSeq);
      }
      public static void WriteFgCommand(LockDown.Bg2FgCommands cmd)
      {
         LockDown.WriteCommand((byte)cmd, 64);
      }

      /***********************************************************************************************/
      public Actions Action { get; set; }

      /***********************************************************************************************/
      // Main monitor function calls back into this function
      internal void Timer_tick(object sender, System.Timers.ElapsedEventArgs e)
      {
         WriteFgCommand(Bg2FgCommands.eHello);

         // Returns eNone while the gui's sequence number is unchanged, so each gui command is
         // acted on only once.
         switch (ReadBgCommand(ref m_Seq))
         {
            case Fg2BgCommands.eLoadCfg:
               LoadConfig();
               Log.LogMessage("LoadCfg, " + Configuration.ToString());
               break;
            case Fg2BgCommands.eLogOff:
               Log.LogEvent("bg got logoff");
               // A logoff the gui asks for takes the same path as one forced because time ran out.
               ForceLogOff();
               break;
            // Ends monitoring and saves like LogOff(string), but does not kill the gui or change
            // ForegroundUser.
            case Fg2BgCommands.eEndSession:
               Log.LogMessage("EndSession, " + Configuration.ToString());
               Log.LogEvent("EndSession, " + Configuration.ToString());
               Action = Actions.eIdle;
               Log.LogMessage("LogOff, " + Configuration.ToString());
               SaveConfig();
               break;
            case Fg2BgCommands.eHello:
               // The gui's heartbeat; LaunchGui only checks the gui's pid after more than five
               // seconds without one.
               m_lastHello = DateTime.Now;
               break;
         }

         switch (Action)
         {
            case Actions.eInit:     // First Run
               // The timer is stopped while setup runs and restarted at the end of this branch.
               m_sysTimer.Enabled = false;
               Action = Actions.eMonitor;
               m_logOnAt = DateTime.Now;   // a user signed in before the start gets the grace too
               // Order matters here: ForegroundUser must be set and InitializeLockDown must create
               // DataManager before LoadConfig reads the Config for that user.
               WinFunc.ForegroundUser = WinFunc.GetUser();
               LockDown.InitializeLockDown();
               InitializeAccountMonitor();
               Configuration = new Config();
               LoadConfig();
               m_sysTimer.Enabled = true;
               break;
            case Actions.eIdle:     // No one logged on, waiting.
               break;
            case Actions.eMonitor:  // Monitor user time
               // Runs on every tick; LaunchGui limits its own checks to once every five seconds.
               LaunchGui();
               SaveConfig();

               if (Configuration.Left.TotalSeconds <= 0)
               {
                  // A logon with no time left still gets a grace period: logoff is only forced
                  // once more than 2 minutes have passed since LogOn, or the first tick, set
                  // m_logOnAt.
                  TimeSpan elapsed = DateTime.Now - m_logOnAt;
                  // Example: a logon at 10:00 with no time left passes through to the warning
                  // branch on each tick until just after 10:02, when logoff is forced; the break
                  // then skips the warning branch.
                  if (elapsed.TotalMinutes > 2)
                  {
                     PlaySound();
                     ForceLogOff();
                     break;
                  }
               }
               if (Configuration.Left.TotalMinutes < 5)
               {
                  // Post-increment: the first tick under five minutes sees 0 and warns, and later
                  // ticks see 1 or more. The count resets once five minutes or more are left, so
                  // added time that runs low again brings a new warning.
                  if (m_warningCount++ == 0) // only warn once
                  {
                     PlaySound();
                     WriteFgCommand(Bg2FgCommands.eAlmostToast);
                  }
               }
               else
               {
                  m_warningCount = 0;
               }

               break;
            case Actions.ePause:    // having issues, pause monitor
               break;
            case Actions.eContinue: // resume monitoring
               // Sets Configuration.Date to the current time before monitoring resumes.
               Configuration.Date = DateTime.Now;
               Action = Actions.eMonitor;
               break;
         }
      }

      /***********************************************************************************************/
      private void LaunchGui()
      {
         if ((DateTime.Now - m_lastGuiCheck).TotalSeconds > 5)
         {
            m_lastGuiCheck = DateTime.Now;
            if (m_guiPid == -1)
            {
               // Starts this same executable with -gui as the foreground user; Program.Main turns
               // that argument into the gui instead of the service.
               m_guiPid = RunAs.Launch(System.Windows.Forms.Application.ExecutablePath + " -gui", WinFunc.ForegroundUser);
               Log.LogEvent("Launch, guiPid=" + m_guiPid.ToString());
            }
         }

         if ((DateTime.Now - m_lastHello).TotalSeconds > 5)
         {
            try
            {
               // Without a recent eHello, the pid is checked against the live processes;
               // GetProcessById throws for a missing process or for -1, which leaves -1 so the
               // next launch check starts a new gui.
               m_guiPid = Process.GetProcessById(m_guiPid).Id;
            }
            catch
            {
               m_guiPid = -1;
            }
         }
      }

      /***********************************************************************************************/
      private void ForceLogOff()
      {
         Log.LogEvent("ForceLogOff, " + Configuration.ToString());
         SaveConfig();
         // Config is saved and the gui is told about the logoff before the interactive user is
         // signed out.
         WriteFgCommand(Bg2FgCommands.eLogOff);
         WinExitWindows.LogOffInteractiveUser();
      }

      /***********************************************************************************************/
      private void PlaySound()
      {
         // At most one sound every few seconds, so a run of ticks does not stack them.
         if ((DateTime.Now - m_lastSound).TotalSeconds < 5)
         {
            return;
         }
         m_lastSound = DateTime.Now;
         try
         {
            // One player is created when first needed and then reused for later sounds.
            if (m_player == null)
            {
               m_player = new System.Media.SoundPlayer();
            }
            m_player.Stream = Properties.Resources.sonar;
            m_player.Play();
         }
         catch (Exception errMsg)
         {
            Log.LogEvent("Sound error - " + errMsg.Message);
         }
      }

      /***********************************************************************************************/
      public Config Configuration { get; set; }

      /***********************************************************************************************/
      private void LoadConfig()
      {
         // When no stored Config can be loaded for the user, a fresh Config is used in its place.
         if (!Configuration.LoadFor(WinFunc.ForegroundUser, LockDown.DataManager))
         {
            Configuration = new Config();
         }
         m_lastCfgSave = DateTime.Now;
      }
      /***********************************************************************************************/
      private void SaveConfig()
      {
         if ((DateTime.Now - m_lastCfgSave).TotalMinutes > 0)
         {
            m_lastCfgSave = DateTime.Now;
            try
            {
               // A Config is written only under the name it was loaded for, so it never lands
               // under another user; errors are logged, not thrown, because this runs on every
               // monitor tick.
               if (WinFunc.ForegroundUser == Configuration.User)
               {
                  Configuration.SaveFor(WinFunc.ForegroundUser, LockDown.DataManager);
               }
               else
               {
                  Log.LogEvent("Skip save, wrong user");
               }
            }
            catch (Exception errMsg)
            {
               Log.LogEvent("Save Cfg error - " + errMsg.Message);
            }
         }
      }
   }
}
