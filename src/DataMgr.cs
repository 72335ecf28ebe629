using System;
using Microsoft.Win32;

namespace LockDownSvc
{
   /*************************************************************************************************/
   /// <summary>
   /// A store of named strings under one path, which the program reads and writes by key.
   /// </summary>
   public abstract class DataMgr
   {
      /// <summary>A manager of its own on the same path.</summary>
      public abstract DataMgr Clone();
      /// <summary>Moves this manager one level down, to path\name, and returns it.</summary>
      public abstract DataMgr SetChild(string name);
      public abstract string[] GetKeys();
      /// <summary>The stored string, or null when the key is absent.</summary>
      public abstract string GetString(string key);
      public abstract void SetString(string key, string value);
      public abstract void DeleteKeys(string[] keys);
      /// <summary>Writes what is pending to lasting storage.</summary>
      public abstract void Apply();
   }

   /*************************************************************************************************/
   /// <summary>
   /// The registry form of DataMgr: the values of root\path. Each access opens and closes the key,
   /// so another process (the service, the gui) sees a change at its next access.
   /// </summary>
   public class RegMgr : DataMgr
   {
      private string m_path;
      private RegistryKey m_root;

      /***********************************************************************************************/
      public RegMgr(string path, RegistryKey root)
      {
         m_path = path;
         m_root = root;
      }

      /***********************************************************************************************/
      public override DataMgr Clone()
      {
         return new RegMgr(m_path, m_root);
      }

      /***********************************************************************************************/
      public override DataMgr SetChild(string name)
      {
         m_path = m_path + "\\" + name;
         return this;
      }

      /***********************************************************************************************/
      public override string[] GetKeys()
      {
         using (RegistryKey key = m_root.OpenSubKey(m_path))
         {
            return (key == null) ? new string[0] : key.GetValueNames();
         }
      }

      /***********************************************************************************************/
      public override string GetString(string key)
      {
         using (RegistryKey regKey = m_root.OpenSubKey(m_path))
         {
            return (regKey == null) ? null : regKey.GetValue(key) as string;
         }
      }

      /***********************************************************************************************/
      public override void SetString(string key, string value)
      {
         using (RegistryKey regKey = m_root.CreateSubKey(m_path))
         {
            regKey.SetValue(key, value);
         }
      }

      /***********************************************************************************************/
      public override void DeleteKeys(string[] keys)
      {
         using (RegistryKey regKey = m_root.OpenSubKey(m_path, true))
         {
            if (regKey != null)
            {
               foreach (string key in keys)
               {
                  regKey.DeleteValue(key, false);
               }
            }
         }
      }

      /***********************************************************************************************/
      public override void Apply()
      {
         using (RegistryKey regKey = m_root.CreateSubKey(m_path))
         {
            regKey.Flush();
         }
      }
   }
}
