using System;
using System.IO;

namespace LockDownSvc
{
   /*************************************************************************************************/
   /// <summary>
   /// Appends "time,[user],text" lines. LogMessage writes the history that HistoryDlg reads;
   /// LogEvent writes the program's own events to a file beside it, so they never count as history.
   /// A failed write is dropped and never throws into the caller.
   /// </summary>
   public static class Log
   {
      private static object s_lock = new object();

      /***********************************************************************************************/
      public static string LogFile
      {
         get { return Path.Combine(LockDown.Folder, "LockDown.log"); }
      }

      /***********************************************************************************************/
      public static string EventFile
      {
         get { return Path.Combine(LockDown.Folder, "LockDownEvents.log"); }
      }

      /***********************************************************************************************/
      public static void LogMessage(string text)
      {
         Append(LogFile, text);
      }

      /***********************************************************************************************/
      public static void LogEvent(string text)
      {
         Append(EventFile, text);
      }

      /***********************************************************************************************/
      private static void Append(string file, string text)
      {
         try
         {
            lock (s_lock)
            {
               Directory.CreateDirectory(LockDown.Folder);
               File.AppendAllText(file, DateTime.Now + ",[" + WinFunc.ForegroundUser + "]," + text + Environment.NewLine);
            }
         }
         catch (Exception)
         {
         }
      }
   }
}
