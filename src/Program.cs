/*
 * Chooses the process's role from its command-line arguments. With no arguments it runs as the
 * Windows service. With arguments it attaches to the parent console, sets up the shared folder and
 * settings store, logs each argument and handles it: -gui creates the foreground LockDownFg and
 * skips the service, -install and -uninstall register or remove the service and return at once,
 * and -about prints product details.
 */
using System;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Runtime.InteropServices;

namespace LockDownSvc
{
   /*******************************************************************************************/
   static class Program
   {
      const int ATTACH_PARENT_PROCESS = -1;           // Use the parent's command window if available
      [DllImport("kernel32.dll")]
      static extern bool AttachConsole(int dwProcessId);

      /*******************************************************************************************/
      [STAThread]
      static void Main()
      {
         bool runService = true;

         string[] args = System.Environment.GetCommandLineArgs();
         if (args.Length > 1)
         {
            // Lets the console output below show in the command window that started the process.
            AttachConsole(ATTACH_PARENT_PROCESS);
            LockDown.InitializeLockDown();
         }

         // Arguments are handled in order; unknown ones are only logged, and after them the
         // service still runs unless -gui was seen.
         for (int iArg = 1; iArg < args.Length; ++iArg)
         {
            Log.LogEvent(args[iArg]);
            switch (args[iArg].ToLower())
            {
               case "-about":
                  Console.WriteLine(Application.ProductName + " " + Application.ProductVersion);
                  Console.WriteLine("LockDown - Alex Example - Dec 2010");
                  Console.WriteLine("http://lockdown.example/");
                  break;
               case "-gui":
                  new LockDownFg();
                  runService = false;
                  break;
               case "-install":
                  IntSvcInstaller.InstallService("LockDownSvc", "LockDown", "Limit User Time", true);
                  return;
               case "-uninstall":
                  IntSvcInstaller.UnInstallService("LockDownSvc", true);
                  return;
            }
         }
         if (runService)
         {
            ServiceBase[] ServicesToRun = new ServiceBase[] { new LockDownSvc() };
            ServiceBase.Run(ServicesToRun);
         }
      }
   }
}
