using System;
using System.IO;
using Microsoft.Win32;

namespace LockDownSvc
{
   /*************************************************************************************************/
   /// <summary>
   /// What the service and the gui share: the folder with the log and the command block, and the
   /// settings store. The command block is a small file that both processes open for each access:
   /// the gui writes its commands at offset 32 and the service writes at offset 64. Each slot holds
   /// a command byte and a sequence number that every write bumps, so a reader sees a command once.
   /// </summary>
   public class LockDown
   {
      /***********************************************************************************************/
      public enum Fg2BgCommands
      {
         eNone,
         eLoadCfg,
         eLogOff,
         eEndSession,
         eHello,
      }

      /***********************************************************************************************/
      public enum Bg2FgCommands
      {
         eNone,
         eHello,
         eAlmostToast,
         eLogOff,
      }

      /***********************************************************************************************/
      private const int s_blockSize = 128;
      private static object s_blockLock = new object();

      /***********************************************************************************************/
      public static DataMgr DataManager { get; set; }

      /***********************************************************************************************/
      public static string Folder
      {
         get
         {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LockDown");
         }
      }

      /***********************************************************************************************/
      private static string CommandFile
      {
         get { return Path.Combine(Folder, "Commands.dat"); }
      }

      /***********************************************************************************************/
      public static void InitializeLockDown()
      {
         Directory.CreateDirectory(Folder);
         using (FileStream block = OpenBlock())
         {
            if (block.Length < s_blockSize)
            {
               block.SetLength(s_blockSize);
            }
         }
         DataManager = new RegMgr(@"Software\LockDown", Registry.LocalMachine);
      }

      /***********************************************************************************************/
      private static FileStream OpenBlock()
      {
         return new FileStream(CommandFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
      }

      /***********************************************************************************************/
      /// <summary>
      /// Returns the command written at offset since the last read, else 0 (eNone). The first read,
      /// with lastSeq -1, only takes the sequence number, so what an earlier run left is not acted on.
      /// </summary>
      public static byte ReadCommand(int offset, ref int lastSeq)
      {
         byte[] slot = new byte[5];
         try
         {
            lock (s_blockLock)
            {
               using (FileStream block = OpenBlock())
               {
                  block.Seek(offset, SeekOrigin.Begin);
                  block.Read(slot, 0, slot.Length);
               }
            }
         }
         catch (Exception e)
         {
            Log.LogEvent("ReadCommand failed - " + e.Message);
            return 0;
         }
         int seq = BitConverter.ToInt32(slot, 1);
         if (seq == lastSeq)
         {
            return 0;
         }
         bool first = (lastSeq == -1);
         lastSeq = seq;
         return first ? (byte)0 : slot[0];
      }

      /***********************************************************************************************/
      public static void WriteCommand(byte cmd, int offset)
      {
         byte[] slot = new byte[5];
         try
         {
            lock (s_blockLock)
            {
               using (FileStream block = OpenBlock())
               {
                  block.Seek(offset, SeekOrigin.Begin);
                  block.Read(slot, 0, slot.Length);
                  slot[0] = cmd;
                  BitConverter.GetBytes(BitConverter.ToInt32(slot, 1) + 1).CopyTo(slot, 1);
                  block.Seek(offset, SeekOrigin.Begin);
                  block.Write(slot, 0, slot.Length);
               }
            }
         }
         catch (Exception e)
         {
            Log.LogEvent("WriteCommand failed - " + e.Message);
         }
      }
   }
}
